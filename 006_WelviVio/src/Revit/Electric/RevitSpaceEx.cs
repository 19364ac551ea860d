/*
 * Adds a check on Revit spaces that reports whether a space has any boundary segments.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using System.Collections.Generic;

namespace WelviVio.Revit.Electric
{
    /// <summary>
    /// 空间扩展方法
    /// </summary>
    public static class RevitSpaceEx
    {
        /// <summary> 判断空间是否有边界 </summary>
        /// <param name="revitSpace"></param>
        /// <returns></returns>
        public static bool IsHasBoundary(this Space revitSpace)
        {
            // Uses default boundary options.
            IList<IList<BoundarySegment>> boundarySegList = revitSpace.GetBoundarySegments(new SpatialElementBoundaryOptions());
            // A null result and an empty result both count as having no boundary.
            return !(boundarySegList == null || boundarySegList.Count==0);
        }
    }
}
