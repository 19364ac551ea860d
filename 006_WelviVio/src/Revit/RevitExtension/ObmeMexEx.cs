using Autodesk.Revit.DB;

namespace WelviVio.Revit.RevitExtension
{
    /// <summary>
    /// Line construction from two points, for callers that build ObmeMex-style segments.
    /// </summary>
    public static partial class ObmeMexEx
    {
        /// <summary>
        /// 由两点生成有界直线
        /// </summary>
        public static Line HYGetBound(this XYZ start, XYZ end)
        {
            return Line.CreateBound(start, end);
        }
    }
}
