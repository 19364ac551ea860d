using System.Runtime.CompilerServices;

namespace WelviVio.BIM
{
    /// <summary>
    /// Revit被选择的墙体和其热工参数之间的绑定类
    /// </summary>
    public class HeatRatio
    {
        /// <summary>
        /// 设置墙体类型的名称
        /// </summary>
        public string WallName { get; set; }
        /// <summary>
        /// 设置墙体类型的K值
        /// </summary>
        public double KValue { get; set; }
        /// <summary>
        /// 设置被选择的墙体类型，再进行标准构造设置的checkBox的选择状态
        /// </summary>
        public bool IsChecked { get; set; }
        /// <summary>
        /// 设置标准构造的层厚
        /// </summary>
        public int LayerThick { get; set; }
        /// <summary>
        /// 设置标准构造的热传系数K值
        /// </summary>
        public double StandardValue { get; set; }
        
    }
}
