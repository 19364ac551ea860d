using System;
using Autodesk.Revit.DB;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// The geometry helpers of the system diagram: NorvaDor's Geometry, with the few plan-view
    /// helpers the diagram adds (points flattened to the XY plane, projected lines and arcs).
    /// </summary>
    public class Geometry : NorvaDor.Geometry
    {
        public const double PAI = Math.PI;
        public const double HALF_PAI = Math.PI / 2;

        /// <summary>The point (or vector) laid flat on the XY plane.</summary>
        public static XYZ GetXY(XYZ point)
        {
            return new XYZ(point.X, point.Y, 0);
        }

        /// <summary>The vector turned a quarter turn anticlockwise in the XY plane.</summary>
        public static XYZ GetPerpendicularVector(XYZ vector)
        {
            return new XYZ(-vector.Y, vector.X, 0);
        }

        /// <summary>The angle between two directions given as angles, folded into [0, π/2].</summary>
        public static double IntersectionAngle(double angle1, double angle2)
        {
            double angle = Math.Abs(angle1 - angle2) % PAI;
            return angle > HALF_PAI ? PAI - angle : angle;
        }

        /// <summary>A bound line between two points, or null where they are too close for one.</summary>
        public static Line CreateLine(XYZ start, XYZ end)
        {
            if (start.DistanceTo(end) < _epsPoint)
            {
                return null;
            }
            return Line.CreateBound(start, end);
        }

        /// <summary>The line joining the two points after the transform.</summary>
        public static Line JointProjLine(XYZ start, XYZ end, Transform transform)
        {
            return CreateLine(TransformPoint(start, transform), TransformPoint(end, transform));
        }

        /// <summary>The arc of the given bulge between the two points after the transform.</summary>
        public static Arc Arc(XYZ start, XYZ end, double bulge, Transform transform)
        {
            XYZ ptStart = TransformPoint(start, transform);
            XYZ ptEnd = TransformPoint(end, transform);
            XYZ center = null;
            GetCenterWithBulge(ptStart, ptEnd, bulge, ref center);
            XYZ ptMid = CalculatMidPoint(ptStart, ptEnd, center, bulge > 0 ? XYZ.BasisZ : -XYZ.BasisZ);
            return Autodesk.Revit.DB.Arc.Create(ptStart, ptEnd, ptMid);
        }
    }
}
