using Autodesk.Revit.DB.Mechanical;
using System.Windows.Controls;

namespace WelviVio.LIB
{
    /// <summary>
    /// Options for connecting heating pipes. Distance is the elbow height and applies only when
    /// DistanceEnable is true. Manifold and ChangeDouble are independent switches.
    /// </summary>
    public class ConnectMultiOnlineParam
    {
        /// <summary>
        /// 连接分水器
        /// </summary>
        public bool Manifold { get; set; }

        /// <summary>
        /// 是否变径
        /// </summary>
        public bool ChangeDouble { get; set; }

        /// <summary>
        /// 弯头高度
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// 是否启用弯高
        /// </summary>
        public bool DistanceEnable { get; set; }
    }
}
