using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace NorvaDor
{
    /// <summary>
    /// The plan-geometry calls 014_AlnoVia and 019_LanviLia make on Geometry in forms Geometry.cs lacks.
    /// </summary>
    public partial class Geometry
    {
        /// <summary>
        /// The angle (0 to 2π) from the reference direction to the direction from the centre to the point, turning
        /// about the normal (e.g. a view's right direction and view direction).
        /// </summary>
        public static double getAngle(XYZ ptCenter, XYZ ptOut, XYZ referenceDirection, XYZ normal)
        {
            XYZ direction = ptOut - ptCenter;
            double angle = referenceDirection.AngleOnPlaneTo(direction, normal);
            return angle < 0.0 ? angle + 2.0 * System.Math.PI : angle;
        }

        /// <summary>How two arcs in the XY plane overlap, both turning counter-clockwise about +Z.</summary>
        public static OverlapType IsOverlapOfTwoArc(XYZ ptS1, XYZ ptE1, XYZ ptCenter1, XYZ ptS2, XYZ ptE2, XYZ ptCenter2, ref XYZ ptS, ref XYZ ptE)
        {
            return IsOverlapOfTwoArc(ptS1, ptE1, ptCenter1, XYZ.BasisZ, ptS2, ptE2, ptCenter2, XYZ.BasisZ, ref ptS, ref ptE);
        }

        /// <summary>Whether the three points lie on one line.</summary>
        public static bool Is_Points_Collinear(XYZ pt1, XYZ pt2, XYZ pt3)
        {
            return VelbeNex.XYZUtility.XYZUtilityMethod.Is_Points_Collinear(pt1, pt2, pt3);
        }

        /// <summary>
        /// 1 when the point is inside the polygon, -1 outside, and 0 when it lies within the distance tolerance of
        /// one of its sides (an edge point is neither inside nor outside).
        /// </summary>
        public static int PointInPloygon(List<XYZ> vecPolypt, XYZ pt, double distanceTolerance, double angleTolerance)
        {
            for (int i = 0; i < vecPolypt.Count; i++)
            {
                XYZ start = vecPolypt[i];
                XYZ end = vecPolypt[(i + 1) % vecPolypt.Count];
                if (start.DistanceTo(end) <= angleTolerance)
                {
                    continue;
                }
                if (Line.CreateBound(new XYZ(start.X, start.Y, 0), new XYZ(end.X, end.Y, 0)).Distance(new XYZ(pt.X, pt.Y, 0)) <= distanceTolerance)
                {
                    return 0;
                }
            }
            return PointInPloygon(vecPolypt, pt);
        }
    }
}
