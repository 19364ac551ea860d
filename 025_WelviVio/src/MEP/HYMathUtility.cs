/*
 * Static numeric helpers: tolerance-based comparisons, area, circumference and diameter of round,
 * rectangular and oval sections, mass and volume from density, and degree–radian conversion.
 */
using System;
using System.Linq;

namespace WelviVio.MEP
{
    public static class HYMathUtility
    {
        /// <summary>
        /// Tolerances from 0.1 down to 1e-9; PRECISION3 (0.001) is the default comparison
        /// tolerance.
        /// </summary>
        public const double PRECISION1 = 0.1;
        public const double PRECISION2 = 0.01;
        public const double PRECISION3 = 0.001;
        public const double PRECISION4 = 0.0001;
        public const double PRECISION5 = 0.00001;
        public const double PRECISION6 = 0.000001;
        public const double PRECISION7 = 0.0000001;
        public const double PRECISION8 = 0.00000001;
        public const double PRECISION9 = 0.000000001;
        /// <summary>
        /// The comparison is strict, so with the default tolerance 0.001 counts as non-zero and
        /// 0.0009 as zero.
        /// </summary>
        public static bool IsZero(double d, double prec = PRECISION3)
        {
            return Math.Abs(d) < prec;
        }
        public static bool IsEqual(double a, double b, double prec = PRECISION3)
        {
            return IsZero(a - b, prec);
        }
        public static double Volume(double mass, double density)
        {
            // A density within 0.001 of zero gives a volume of 0 instead of dividing by it.
            if (IsZero(density))
            {
                return 0.0;
            }
            return mass / density;
        }
        public static double Mass(double volume, double density)
        {
            return volume * density;
        }
        public static double Area_Rectangular(double w, double h)
        {
            return w * h;
        }
        public static double Circumference_Rectangular(double w, double h)
        {
            return 2.0 * (w + h);
        }
        /// <summary>
        /// Diameter 2 gives π·4/4 = π.
        /// </summary>
        public static double Area_Round(double diameter)
        {
            return Math.PI * diameter * diameter / 4.0;
        }
        public static double Circumference_Round(double diameter)
        {
            return Math.PI * diameter;
        }
        /// <summary>
        /// Inverse of Area_Round: an area of π gives 2·√1 = 2.
        /// </summary>
        public static double Diameter(double area)
        {
            return 2.0 * Math.Sqrt(area / Math.PI);
        }
        public static double Circumference_Oval(double longAxis, double shortAxis)
        {
            // The axes may be passed in either order; the larger is always treated as the long
            // one.
            double maxAxis = Math.Max(longAxis, shortAxis);
            double minAxis = Math.Min(longAxis, shortAxis);
            // Two half circles of diameter minAxis joined by straight sides of length maxAxis −
            // minAxis. For axes 4 and 2: 2π + 4 ≈ 10.28.
            return Math.PI * minAxis + 2 * (maxAxis - minAxis);
        }
        public static double Area_Oval(double longAxis, double shortAxis)
        {
            double maxAxis = Math.Max(longAxis, shortAxis);
            double minAxis = Math.Min(longAxis, shortAxis);
            // A circle of diameter minAxis plus a rectangle (maxAxis − minAxis) × minAxis. For
            // axes 4 and 2: π + 4 ≈ 7.14.
            return Area_Round(minAxis) + Area_Rectangular(maxAxis - minAxis, minAxis);
        }
        public static double RToD(double r)
        {
            // π radians give 180 degrees; DToR reverses this.
            return 180.0 * r / Math.PI;
        }
        public static double DToR(double d)
        {
            return d * Math.PI / 180.0;
        }
    }
}
