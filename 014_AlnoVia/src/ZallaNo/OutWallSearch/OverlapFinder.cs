/*
 * Tests whether two plan edges overlap and where, after flattening them to z = 0. Only line–line
 * and arc–arc pairs are tested, and arcs are first brought to a common direction.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using NorvaDor;
namespace ZallaNo.OutWallSearch
{
    public class OverlapFinder
    {
        /// <summary>
        /// 公差
        /// </summary>
        public static double m_Tolerance = 0.01;

        /// <summary>
        /// Every point passes through Point2d, so curves at different heights are compared as if
        /// they lay in one plane. The public static m_Tolerance is passed as each tolerance
        /// argument, so changing it affects every caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Geometry.OverlapType OverlapFind(EdgeInfo edgeInfo1, EdgeInfo edgeInfo2, ref XYZ ptStart, ref XYZ ptEnd)
        {
            Geometry.OverlapType overlapType = Geometry.OverlapType._OT_None;
            // A line is never compared with an arc, so that pair always reports no overlap.
            if (edgeInfo1.IsArc != edgeInfo2.IsArc)
            {
                // ptStart and ptEnd are left as they were.
                return overlapType;
            }

            //弧线
            if (edgeInfo1.IsArc)
            {
                // Both arcs are normalized the same way, so two arcs drawn in opposite directions
                // are compared in one direction.
                EdgeInfo arc1 = ConvertArcToEdgeInfo(edgeInfo1);
                EdgeInfo arc2 = ConvertArcToEdgeInfo(edgeInfo2);
                overlapType = Geometry.IsOverlapOfTwoArc(
                    Point2d(arc1.StartPoint), Point2d(arc1.EndPoint), Point2d(arc1.Center), arc1.Normal,
                    Point2d(arc2.StartPoint), Point2d(arc2.EndPoint), Point2d(arc2.Center), arc2.Normal,
                     ref ptStart, ref ptEnd, m_Tolerance);

            }
            else
            {
                overlapType = Geometry.IsOverlapOfTwoLine(
                    Point2d(edgeInfo1.StartPoint), Point2d(edgeInfo1.EndPoint),
                    Point2d(edgeInfo2.StartPoint), Point2d(edgeInfo2.EndPoint),
                    ref ptStart, ref ptEnd, true, m_Tolerance, m_Tolerance);
            }

            return overlapType;
        }

        /// <summary>
        /// 将弧线进行数据格式处理：使弧线为逆时针
        /// </summary>
        /// <param name="edgeInfo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static EdgeInfo ConvertArcToEdgeInfo(EdgeInfo edgeInfo)
        {
            //如果不是Arc类型的线段，直接返回
            if (!edgeInfo.IsArc)
            {
                return edgeInfo;
            }
            //如果bulge>0，说明线是顺时针
            if (Geometry.GreaterThan(edgeInfo.Bulge, 0.0))
            {
                //取得反向的边
                return edgeInfo.ReverseTo();
            }
            // Arcs with zero or negative bulge pass unchanged; only a positive bulge leads to the
            // reversed edge above.
            return edgeInfo;
        }

        /// <summary>
        /// 设置二维坐标系
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ Point2d(XYZ pt)
        {
            // Z is set to 0 so overlap tests work in plan only.
            return new XYZ(pt.X, pt.Y, 0);
        }

    }

}
