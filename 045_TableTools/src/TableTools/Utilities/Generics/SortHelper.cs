/*
 * Comparers that order Revit levels by elevation and points by distance from a reference point or
 * by angle around a center.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using TableTools.Utilities.Generics;

namespace TableTools.Utilities.Generics
{
    public class LevelComparer : IComparer<Level>
    {
        public int Compare(Level x, Level y)
        {
            return x.Elevation.CompareTo(y.Elevation);
        }
    }

    public class DistanceComparer : IComparer<XYZ>
    {
        private XYZ RefPoint;

        public DistanceComparer(XYZ refPoint)
        {
            this.RefPoint = refPoint;
        }

        public int Compare(XYZ pt1, XYZ pt2)
        {
            return pt1.DistanceTo(RefPoint).CompareTo(pt2.DistanceTo(RefPoint));
        }
    }

    public class AngleComparer : IComparer<XYZ>
    {
        private XYZ RefVec;
        private XYZ Center;

        public AngleComparer(XYZ refPoint, XYZ center)
        {
            this.RefVec = refPoint;
            this.Center = center;
        }

        /// <summary>
        /// Orders points by the counterclockwise angle about Z from center-to-reference to
        /// center-to-point; with the center at the origin and the reference at (1,0,0), (0,1,0)
        /// gives π/2 and sorts before (-1,0,0) at π.
        /// </summary>
        public int Compare(XYZ pt1, XYZ pt2)
        {
            XYZ refVector = RefVec - Center;
            XYZ subVector1 = pt1 - Center;
            XYZ subVector2 = pt2 - Center;

            double angle1 = refVector.AngleOnPlaneTo(subVector1, XYZ.BasisZ);
            // AngleOnPlaneTo gives values in [0, 2π); one within 1e-6 of 2π is taken as 0, so a
            // point on the reference direction sorts first, not last.
            if (Math.Abs(angle1 - Math.PI * 2) < 1e-6)
            {
                angle1 = 0;
            }

            double angle2 = refVector.AngleOnPlaneTo(subVector2, XYZ.BasisZ);
            if (Math.Abs(angle2 - Math.PI * 2) < 1e-6)
            {
                angle2 = 0;
            }

            return angle1.CompareTo(angle2);
        }
    }
}
