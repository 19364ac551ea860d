using Autodesk.Revit.DB;

namespace WelviVio.LIB
{
    /// <summary>
    /// Plain settings holder for garage lighting layout. Every value, distances included, is kept
    /// as a string, so whoever reads these must parse them and handle empty or non-numeric text.
    /// </summary>
    public class GarageLineParam
    {
        /// <summary>
        /// 安装位置
        /// </summary>
        public string InstallOffset { get; set; }
        /// <summary>
        /// 灯具布置方式
        /// </summary>
        public string LightLayStyle { get; set; }
        /// <summary>
        /// 机械外侧到灯距离
        /// </summary>
        public string JZLDistance { get; set; }

        /// <summary>
        /// 边灯与机械方向
        /// </summary>
        public string YZLDirection { get; set; }

        /// <summary>
        /// 边灯与机械距离（多灯时用到）
        /// </summary>
        public string YZLDistance { get; set; }

        /// <summary>
        /// 剩余灯布置方式
        /// </summary>
        public string SZLLayStyle { get; set; }

        /// <summary>
        /// 奇数行间距
        /// </summary>
        public string OddNumDistance { get; set; }

        /// <summary>
        /// 偶数行间距
        /// </summary>
        public string EvenNumDistance { get; set; }
    }
}
