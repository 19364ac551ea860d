/*
 * Holds one column's bottom outline as a point loop plus the column's location, and tests whether
 * a point lies inside it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using NorvaDor;

namespace AlnoVia.ColumnProfileAnalyze
{
    public class ColumnProfileInfo
    {
        /// <summary>
        /// The copy shares the source's loop list rather than copying its points.
        /// </summary>
        public ColumnProfileInfo(ColumnProfileInfo profile)
        {
            _loop = new List<XYZ>();
            _location = profile.Location;
            _loop = profile.Loop;
            _factor = profile._factor;
        }
        public ColumnProfileInfo(XYZ location, List<XYZ> loop)
        {
            _loop = new List<XYZ>();
            _location = location;
            _loop = loop;

            // _factor ends as the largest distance from the location to any loop point; with an
            // empty loop it stays zero.
            foreach (var pt in _loop)
            {
                var dist = pt.DistanceTo(Location);
                if (Geometry.GreaterThan(dist, _factor)) _factor = dist;
            }
        }
        /// <summary>
        /// 点是否在柱子内
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="includeEdge"></param>
        /// <returns></returns>
        public bool IsInside(XYZ pt, bool includeEdge = true)
        {
            // Points farther from the location than _factor cannot lie in the loop, so the polygon
            // test is skipped for them; -1 from PointInPloygon means outside.
            if (Geometry.GreaterThan(pt.DistanceTo(Location), _factor)) return false;

            if (Geometry.PointInPloygon(Loop, pt) == -1)    //无论是点落在边上，还是非边上，只要落在里边，均返回true
                return false;
            else
                return true;
        }
        public XYZ Location { get { return _location; } }
        public List<XYZ> Loop { get { return _loop; } }
        private XYZ _location;          //所在位置
        private List<XYZ> _loop;        //该位置处的轮廓
        private double _factor;
    }
}
