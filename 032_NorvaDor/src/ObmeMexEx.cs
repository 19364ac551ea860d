using Autodesk.Revit.DB;

namespace WelviVio.Revit.RevitExtension
{
    /// <summary>
    /// Unbound lines, for the callers of 032_NorvaDor.
    /// </summary>
    public static partial class ObmeMexEx
    {
        /// <summary>
        /// 由起点和方向生成无界直线
        /// </summary>
        public static Line HYGetUnBound(this XYZ origin, XYZ direction)
        {
            return Line.CreateUnbound(origin, direction);
        }
    }
}
