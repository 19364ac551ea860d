/*
 * Represents a point or vector used in topology-search calculations; its coordinates are set only
 * in the constructors, and every operator returns a new KeyPoint. The arithmetic operators work on
 * all three coordinates, but length, distance, normalization and the dot product in the angle
 * method use only X and Y, so those treat values as planar. Equality checks compare each
 * coordinate through Geometry.IsEqual, with either its own default or a caller-supplied tolerance.
 */
using NorvaDor;
using System;

namespace TopologySearch.LoopSearch
{
    /// <summary>
    /// 拓补搜索中用于计算的关键点
    /// </summary>
    public class KeyPoint
    {
        private double m_dx;
        private double m_dy;
        private double m_dz;

        /// <summary>
        /// Copies the private fields directly; a null pt throws NullReferenceException.
        /// </summary>
        public KeyPoint(KeyPoint pt)
        {
            m_dx = pt.m_dx;
            m_dy = pt.m_dy;
            m_dz = pt.m_dz;
        }

        public KeyPoint(double x, double y, double z)
        {
            m_dx = x;
            m_dy = y;
            m_dz = z;
        }

        public static KeyPoint operator -(KeyPoint source)
        {
            return new KeyPoint(-source.X, -source.Y, -source.Z);
        }

        public static KeyPoint operator -(KeyPoint left, KeyPoint right)
        {
            return new KeyPoint(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
        }

        public static KeyPoint operator *(double value, KeyPoint right)
        {
            return new KeyPoint(right.X * value, right.Y * value, right.Z * value);
        }

        public static KeyPoint operator *(KeyPoint left, double value)
        {
            return new KeyPoint(left.X * value, left.Y * value, left.Z * value);
        }

        /// <summary>
        /// Dividing by zero gives infinity or NaN coordinates, as double arithmetic does, rather
        /// than an exception.
        /// </summary>
        public static KeyPoint operator /(KeyPoint left, double value)
        {
            return new KeyPoint(left.X / value, left.Y / value, left.Z / value);
        }

        public static KeyPoint operator +(KeyPoint left, KeyPoint right)
        {
            return new KeyPoint(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        }

        public double X
        {
            get { return m_dx; }
        }

        public double Y
        {
            get { return m_dy; }
        }

        public double Z
        {
            get { return m_dz; }
        }

        /// <summary>
        /// Returns an angle in radians from this vector to right, from 0 up to 2π. Example:
        /// this=(1,0,0), right=(0,-1,0), normal=(0,0,1): acos(0/1) is π/2, side is 1·(-1)−0 = −1,
        /// so if Geometry.LessThan reports it below zero the result is 3π/2.
        /// </summary>
        public double AngleOnPlaneTo(KeyPoint right, KeyPoint normal)
        {
            // Planar: Z is ignored by the dot product and lengths. If either vector has zero
            // length, vt is zero and the result is NaN.
            double nDot = this.X * right.X + this.Y * right.Y;
            double vt = Math.Sqrt(Math.Pow(this.X, 2) + Math.Pow(this.Y, 2)) * Math.Sqrt(Math.Pow(right.X, 2) + Math.Pow(right.Y, 2));
            double value = Math.Acos(nDot / vt);
            // The side follows the sign of the cross product projected on normal. When it is
            // negative, the 0..π acos result is replaced by its reflex angle 2π minus it.
            double side = (this.Y * right.Z - this.Z * right.Y) * normal.X + (this.Z * right.X - this.X * right.Z) * normal.Y + (this.X * right.Y - this.Y * right.X) * normal.Z;
            if (Geometry.LessThan(side, 0))  /*弧度*/
            {
                value = 2 * Math.PI - value;
            }
            return value;
        }

        /// <summary>
        /// Planar distance that ignores Z; for example, (0,0,5) to (3,4,0) gives 5.
        /// </summary>
        public double DistanceTo(KeyPoint source)
        {
            return Math.Sqrt(Math.Pow(this.X - source.X, 2) + Math.Pow(this.Y - source.Y, 2));
        }


        /// <summary>
        /// 返回向量长度
        /// </summary>
        /// <returns></returns>
        public double GetLength()
        {
            // Ignores Z, so (3,4,7) has length 5.
            return Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2));
        }

        public bool IsAlmostEqualTo(KeyPoint source)
        {
            // Unlike length and distance, Z takes part in this comparison.
            if (Geometry.IsEqual(X, source.X)
                && Geometry.IsEqual(Y, source.Y)
                && Geometry.IsEqual(Z, source.Z))
                return true;
            return false;
        }

        public bool IsAlmostEqualTo(KeyPoint source,double tolerance)
        {
            if (Geometry.IsEqual(X, source.X, tolerance)
                && Geometry.IsEqual(Y, source.Y, tolerance)
                && Geometry.IsEqual(Z, source.Z, tolerance))
                return true;
            return false;
        }
        /// <summary>
        /// 向量归一化
        /// </summary>
        /// <returns></returns>
        public KeyPoint Normalize()
        {
            // Z is dropped to 0, so (3,4,7) becomes (0.6,0.8,0); a zero-length vector gives NaN
            // components.
            double length = GetLength();
            double x = X / length;
            double y = Y / length;
            return new KeyPoint(x, y, 0);
        }

    }
}
