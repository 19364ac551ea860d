using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using WelviVio.Controls;

using Application = Autodesk.Revit.ApplicationServices.Application;

namespace WelviVio.Revit
{
    /// <summary>
    /// 高度类
    /// </summary>
    public class BraleZaRange
    {
        /// <summary>
        /// 标高类型
        /// MidFloor【中间层】
        /// TopFloor【顶层】
        /// ButtonFloor【底层】
        /// NoDefFloor【没有默认值】
        /// </summary>
        public enum FloorMark
        {
            /// <summary>
            /// Default for a new BraleZaRange, so a fresh instance never claims a real floor
            /// position until one is assigned.
            /// </summary>
            MidFloor,
            TopFloor,
            ButtonFloor,
            NoDefFloor
        }

        /// <summary>
        /// 楼层标注
        /// </summary>
        public FloorMark floorM;

        /// <summary>
        /// 高度
        /// </summary>
        public double height;

        #region 构造函数
        /// <summary>
        /// 高度类
        /// </summary>
        public BraleZaRange()
        {
            // Starts as NoDefFloor rather than the enum's zero value MidFloor; height is left at
            // 0.
            floorM = FloorMark.NoDefFloor;
        }
        #endregion
    }
}
