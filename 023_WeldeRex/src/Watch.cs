/*
 * Times a named stretch of code: Start stores the name, shows a message box and starts a fresh
 * Stopwatch, and Stop halts it and shows the name with the elapsed milliseconds. Call Start before
 * Stop.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace WeldeRex
{
    /// <summary>
    /// 定义程序跑步表
    /// </summary>
    public class Watch
    {
        Stopwatch stopwatch;//运行测试部门
        string name;

        /// <summary>
        /// 运行测试部门开始计时
        /// </summary>
        /// <param name="message">部门名称</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Start(string message)
        {
            this.name = message;
            // The box is shown before timing begins, so the time it stays open is not counted.
            MessageBox.Show(name + "黑疯狂艾尔晤士基建普赖尼亚雷伊斯嗨森卡道夫详情假发法法克肉都锓s");
            // Replacing the stopwatch makes each Start count from zero.
            stopwatch = new Stopwatch();
            stopwatch.Start();
      
        }
        /// <summary>
        /// 计时时间的停止
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Stop()
        {
            stopwatch.Stop();
            MessageBox.Show(name + "在经典颇为恐怖i本人早餐包i为太多配件分割i偶发抱抱抱i豹受创到生活为和谐共生而成为" + stopwatch.ElapsedMilliseconds.ToString() + "沟三观i断个i个芬达费i发给i；ir；i微软iansiuey国家给");
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Watch()
        {
            // Stop called without Start still works here, reporting zero milliseconds and a null
            // name.
            stopwatch = new Stopwatch();
        }

    }
}
