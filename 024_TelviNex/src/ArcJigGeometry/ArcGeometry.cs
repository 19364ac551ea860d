/*
 * Fits a circle through three integer screen points and describes the arc among them so that it
 * passes through the third point. CircleSolver finds an integer center and a radius from the
 * circumcenter equations. TryGetArcAngles then uses the turn direction of the three points to
 * decide which end the counterclockwise sweep starts from. Any exception is reported as false. By
 * then rcBounds may already have been written.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Point = System.Drawing.Point;
using RectangleF = System.Drawing.RectangleF;

namespace ArcJigGeometry
{
    internal class ArcGeometry
    {
        /// <summary>
        /// 由屏幕上的三点求圆弧的外接矩形、起始角度和扫掠角度（单位：度）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetArcAngles(Point ptStart, Point ptEnd, Point ptOnArc,
            ref RectangleF rcBounds, ref double startAngle, ref double sweepAngle)
        {
            try
            {
                // If the three points are collinear the solver divides by zero; the checked center
                // cast then throws, and the catch turns that into false.
                CircleSolver circle = CircleSolver.FromThreePoints(ptStart, ptEnd, ptOnArc);

                XYZ start = new XYZ(ptStart.X, ptStart.Y, 0.0);
                XYZ end = new XYZ(ptEnd.X, ptEnd.Y, 0.0);
                XYZ center = new XYZ(circle.Center.X, circle.Center.Y, 0.0);
                XYZ onArc = new XYZ(ptOnArc.X, ptOnArc.Y, 0.0);
                XYZ normal = -XYZ.BasisZ;

                rcBounds = new RectangleF((float)(center.X - circle.Radius), (float)(center.Y - circle.Radius),
                    (float)(2.0 * circle.Radius), (float)(2.0 * circle.Radius));

                XYZ from = start;
                XYZ to = end;
                // If start, end, onArc turn toward -Z, going counterclockwise about +Z from start
                // reaches onArc before end, so start stays first; otherwise the ends swap.
                // Example: start (10,0), end (-10,0), onArc (0,10) gives cross Z -200, no swap,
                // start angle 0, sweep 180.
                if (!(end - start).CrossProduct(onArc - start).Normalize().IsAlmostEqualTo(normal))
                {
                    from = end;
                    to = start;
                }

                startAngle = XYZ.BasisX.AngleOnPlaneTo(from - center, -normal);
                sweepAngle = (from - center).AngleOnPlaneTo(to - center, -normal);

                startAngle = startAngle * 180.0 / Math.PI;
                sweepAngle = sweepAngle * 180.0 / Math.PI;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private class CircleSolver
        {
            public Point Center;
            public double Radius;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static CircleSolver FromThreePoints(Point p1, Point p2, Point p3)
            {
                CircleSolver circle = new CircleSolver();

                int sq1 = p1.X * p1.X + p1.Y * p1.Y;
                int sq2 = p2.X * p2.X + p2.Y * p2.Y;
                int sq3 = p3.X * p3.X + p3.Y * p3.Y;

                double numX = (sq2 - sq1) * (2 * (p3.Y - p1.Y)) - (sq3 - sq1) * (2 * (p2.Y - p1.Y));
                double numY = 2 * (p2.X - p1.X) * (sq3 - sq1) - 2 * (p3.X - p1.X) * (sq2 - sq1);
                double denom = 4 * ((p2.X - p1.X) * (p3.Y - p1.Y) - (p3.X - p1.X) * (p2.Y - p1.Y));

                // Cramer's rule on the two perpendicular-bisector equations; each quotient is
                // truncated toward zero, so the center is integral.
                circle.Center.X = checked((int)(numX / denom));
                circle.Center.Y = checked((int)(numY / denom));

                int dx = p1.X - circle.Center.X;
                int dy = p1.Y - circle.Center.Y;
                // Radius is taken from p1 to the truncated center, so p2 and p3 can lie slightly
                // off this circle.
                circle.Radius = Math.Sqrt((double)(dx * dx + dy * dy));

                return circle;
            }
        }
    }
}
