/*
 * Starts a spreadsheet application through COM, records the process that owns its main window, and
 * switches off a list of display and prompt properties so it runs in the background. Workbooks
 * hands out a fresh wrapper over the application's Workbooks collection. Quit asks the application
 * to quit through ComInvoker's retrying invoke and then kills the process id found during
 * construction. The constructor therefore has to finish first, because it sets the instance and
 * the process id that both Quit steps rely on.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ComInterop;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

namespace ZalreNor.ExcelUtility.ModelLayer
{
    /// <summary>
    /// 包含 Walkbook 对象的集合
    /// </summary>
    public class Application
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Application()
        {
            try
            {
                // The interop assembly's Application class starts Excel (or, where Excel cannot be
                // had, the stand-in). Any failure here is rethrown as the ArgumentException below.
                _application_Instance = Activator.CreateInstance(typeof(ApplicationClass));
                // Hwnd is read from the new instance, and its window handle leads to the owning
                // process id that Quit later kills.
                _app_hWmd = new IntPtr(Hwnd);
                // The return value (the thread id) is discarded; only the process id written to
                // the out parameter is kept.
                GetWindowThreadProcessId(_app_hWmd, out _app_process_id);
            }
            catch
            {
                //安装Excel2013后，会出现没有此com组件的问题
                //网上推荐的做法是安装office2013兼容包，解决这个问题。
                //https://support.office.com/en-us/article/Microsoft-Office-compatibility-pack-for-Word--Excel--and-PowerPoint-File-Formats-f18a5ca2-66e8-4c15-8b1b-c3a298f5eb0b
                //但是，实际情况是：
                //兼容包是放在c:\\program file\\microsoft office\\office14下面的
                //Excel.exe仍然在office15下面，它不认识兼容包的注册信息。
                //所以，还需要在注册表里把office15的安装信息补充完成
                throw new ArgumentException("请参考API说明，安装兼容包并修正注册表");
            }

            //尽量在后台运行Excel

            string[] propertortosetfalse = {
                "Visible",//打不打开用户界面
                "ScreenUpdating",//屏幕更新
                "DisplayAlerts",//是否显示警告信息，选择“否”将自动选择缺省值
                "DisplayClipboardWindow",//是否显示剪贴板内容
                "PromptForConvert",//是否提示打开或者关闭的文件类型和Excel当前文件的格式不一致。
                "RecordRelative"//是否记录macro中的相对路径
                ,"SheetsInNewWorkbook"//New Excel指令时，会自动新建几个空白的Sheet
                ,"UserControl"//此应用程序是不是被最终用户操作
                ,"DisplayPasteOptions"//是否显示复制粘贴选项（单元格：仅公式/仅格式/转置）
                ,"DisplayInsertOptions"//是否显示插入选项（分享行的格式/清除格式）
                ,"DisplayRecentFiles"//是否显示Excel启动界面上列出的最近文件
            };

            // Each property is set in its own try block, so a property that does not exist on this
            // version is skipped without stopping the rest.
            foreach (string property in propertortosetfalse)
            {
                try
                {
                    _application_Instance.GetType().InvokeMember(property, System.Reflection.BindingFlags.SetProperty, null, _application_Instance, new object[] { false });
                }
                catch (Exception)
                {
                    //该程序集不存在该属性
                }
            }
        }

        #region API
        #region 子页面
        /// <summary>
        /// “工作簿”类
        /// </summary>
        public Workbooks Workbooks
        {
            get
            {
                // Each read builds a new Workbooks wrapper around the COM collection.
                return new Workbooks(_application_Instance.GetType().InvokeMember("Workbooks", System.Reflection.BindingFlags.GetProperty, null, _application_Instance, null));
            }
        }
        #endregion

        #region 退出
        /// <summary>
        /// 退出
        /// </summary>
        public void Quit()
        {
            // 2018年8月29日 BUG：新建，如果选择不保存，则应用程序实例中余留的UI会阻止可执行文件关闭。

            ComInvoker.InvokeMethodWithRetry(_application_Instance, "Quit", null);
            try
            {
                // The process found in the constructor is killed even after a normal Quit. If it
                // has already exited, GetProcessById throws and the catch below swallows it.
                Process.GetProcessById(_app_process_id).Kill();
            }
            catch
            {
                //在无痕窗口中运行程序，会产生报错，程序未结束
            }
        }

        #endregion
        #endregion

        #region 内部实现
        /// <summary>
        /// Set once in the constructor and used by Hwnd.
        /// </summary>
        private IntPtr _app_hWmd = IntPtr.Zero;
        /// <summary>
        /// Filled by GetWindowThreadProcessId in the constructor and read by Quit.
        /// </summary>
        private int _app_process_id = 0;
        /// <summary>
        /// The late-bound application object that every member of this class calls into.
        /// </summary>
        private object _application_Instance=null;

        private int Hwnd
        {
            // The unboxing cast requires the COM call to return a boxed int.
            get { return (int)_application_Instance.GetType().InvokeMember("Hwnd", System.Reflection.BindingFlags.GetProperty, null, _application_Instance, null); }
        }

        /// <summary>
        /// Returns the id of the thread that created the window and writes the owning process id to
        /// processid.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowThreadProcessId(IntPtr hWnd, out int processid);

        [DllImport("kernel32.dll")]
        private static extern int OpenProcess(int dwDesiredAccess, bool bInheritHandle, int dwProcessId);

        #endregion
    }
}
