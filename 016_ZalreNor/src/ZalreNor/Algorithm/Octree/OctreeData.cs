/*
 * Single-precision 3D value types for the octree: Point gives component-wise addition, subtraction
 * and scaling, and BoundingBox is an axis-aligned box built from a centre and an edge length,
 * whose overlap and containment tests both count touching faces as a hit.
 */
using System;

namespace ZalreNor.Algorithm.Octree.Data
{
    /// <summary>
    /// 三维点（单精度）
    /// </summary>
    public struct Point
    {
        public float X;
        public float Y;
        public float Z;

        public Point(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Builds a fresh origin on each read.
        /// </summary>
        public static Point Zero
        {
            get { return new Point(0f, 0f, 0f); }
        }

        public static Point operator +(Point a, Point b)
        {
            return new Point(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Point operator -(Point a, Point b)
        {
            return new Point(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Point operator *(Point a, float factor)
        {
            return new Point(a.X * factor, a.Y * factor, a.Z * factor);
        }
    }

    /// <summary>
    /// 轴对齐包围盒（最小点、最大点）
    /// </summary>
    public struct BoundingBox
    {
        public Point Min;
        public Point Max;

        public BoundingBox(Point center, float size)
        {
            // Half the edge length is used on every axis, so the box is always a cube; size 4
            // around centre (1,1,1) gives Min (-1,-1,-1) and Max (3,3,3).
            Point half = new Point(size / 2f, size / 2f, size / 2f);
            Min = center - half;
            Max = center + half;
        }

        public Point Center
        {
            // Midpoint of the two corners; for the cube above, (-1 + 3) * 0.5 = 1 on each axis,
            // which gives back the centre.
            get { return (Min + Max) * 0.5f; }
        }

        public void SetMinMax(Point min, Point max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// 两盒相交（含边界接触）
        /// </summary>
        public bool Intersects(BoundingBox other)
        {
            return Min.X <= other.Max.X && Max.X >= other.Min.X
                && Min.Y <= other.Max.Y && Max.Y >= other.Min.Y
                && Min.Z <= other.Max.Z && Max.Z >= other.Min.Z;
        }

        /// <summary>
        /// 本盒完全包含另一盒
        /// </summary>
        public bool Encapsulates(BoundingBox other)
        {
            // The comparisons are inclusive, so a box encapsulates an identical box.
            return Min.X <= other.Min.X && Min.Y <= other.Min.Y && Min.Z <= other.Min.Z
                && Max.X >= other.Max.X && Max.Y >= other.Max.Y && Max.Z >= other.Max.Z;
        }
    }
}
