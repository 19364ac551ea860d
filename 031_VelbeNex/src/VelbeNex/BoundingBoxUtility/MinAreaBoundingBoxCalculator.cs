/*
 * Finds the smallest-area rectangle enclosing a point list by trying each edge between consecutive
 * points as the rectangle's X direction and keeping the best fit. The public MinAreaRect calls the
 * private overload, which fills an OrientedBox holding centre, axes and half extents.
 * GetBoundingBox then turns that box into four corner points, and the full side lengths are
 * returned by reference. A zero or negative area, such as from collinear points, makes the call
 * return false.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZalreNor.Math;
using System.Runtime.CompilerServices;
using Assist;

namespace VelbeNex.BoundingBoxUtility
{
    /// <summary>
    /// boundingbox计算类
    /// </summary>
    public class MinAreaBoundingBoxCalculator
    {
        static double LESS_MAX_FLOAT = 1.1754943508222875e-38;
        /// <summary>
        /// Starting value for the best area, so the first real edge always replaces it.
        /// </summary>
        static double GREATER_MIN_FLOAT = float.MaxValue;
        struct OrientedBox
        {
            public XYZ AxisX;
            public XYZ AxisY;
            public XYZ Center;
            public double HalfLength;
            public double HalfWidth;
            public OrientedBox(XYZ axisX, XYZ axisY, XYZ center, double halfLength, double halfWidth) { AxisX = axisX; AxisY = axisY; Center = center; HalfLength = halfLength; HalfWidth = halfWidth; }
        };
        /// <summary>
        /// On success, length runs along the chosen edge direction and width across it, both as
        /// full sides (twice the half extents).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool MinAreaRect(List<XYZ> vertexes, ref List<XYZ> boxVertexes, ref double length, ref double width)
        {
            var minRect = new OrientedBox();
            if (!MathUtility.GreaterThan(MinAreaRect(vertexes, ref minRect), 0))
                return false;
            length = minRect.HalfLength * 2;
            width = minRect.HalfWidth * 2;
            boxVertexes = GetBoundingBox(minRect);
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static double MinAreaRect(List<XYZ> points, ref OrientedBox rect)
        {
            var currArea = GREATER_MIN_FLOAT;
            var finalLengthx = 0.0;
            var finalLengthy = 0.0;
            var i = 0;
            // j trails i, so the first edge tested closes the loop from the last point back to the
            // first; edges are taken only between neighbours in list order.
            var j = points.Count - 1;
            for (; i < points.Count; i++)
            {
                var dirX = points[i] - points[j];
                // Repeated points give no direction; setting j = i makes the next edge start here
                // instead.
                if (dirX.IsZeroLength()) { j = i; continue; }
                dirX = dirX.Normalize();
                var dirY = RotateVectorZEx(dirX, Math.PI / 2, XYZ.BasisZ);
                // Zero is a safe start because points[j] itself projects to 0 on both axes.
                var minX = 0.0;
                var maxX = 0.0;
                var minY = 0.0;
                var maxY = 0.0;
                int k;
                double Area;
                for (k = 0; k < points.Count; k++)
                {
                    var offset = points[k] - points[j];
                    double proj = offset.DotProduct(dirX);
                    if (MathUtility.LessThan(proj, minX)) minX = proj;
                    if (MathUtility.GreaterThan(proj, maxX)) maxX = proj;
                    proj = offset.DotProduct(dirY);
                    if (MathUtility.LessThan(proj, minY)) minY = proj;
                    if (MathUtility.GreaterThan(proj, maxY)) maxY = proj;
                }
                Area = (maxX - minX) * (maxY - minY);
                // Near-equal areas (within 0.0001) keep whichever box is closer to square; e.g. a
                // best of 4×1 (difference 3) is replaced by an equal-area 2×2 (difference 0).
                if (MathUtility.IsEqual(Area, currArea, 0.0001))
                {
                    var diff = Math.Abs(finalLengthx - finalLengthy);
                    if (MathUtility.LessThan(Math.Abs(maxX - minX - (maxY - minY)), diff))
                    {
                        finalLengthx = maxX - minX;
                        finalLengthy = maxY - minY;
                        currArea = Area;
                        // The centre is points[j] moved to the middle of each projected range,
                        // e.g. X range [-1,3] gives +1 along dirX.
                        rect.Center = points[j] + (dirX * (maxX + minX) + dirY * (maxY + minY)) * 0.5;
                        rect.AxisX = dirX;
                        rect.AxisY = dirY;
                        rect.HalfLength = (maxX - minX) * 0.5;
                        rect.HalfWidth = (maxY - minY) * 0.5;
                    }
                }
                else if (MathUtility.LessThan(Area, currArea))
                {
                    finalLengthx = maxX - minX;
                    finalLengthy = maxY - minY;
                    currArea = Area;
                    rect.Center = points[j] + (dirX * (maxX + minX) + dirY * (maxY + minY)) * 0.5;
                    rect.AxisX = dirX;
                    rect.AxisY = dirY;
                    rect.HalfLength = (maxX - minX) * 0.5;
                    rect.HalfWidth = (maxY - minY) * 0.5;
                }
                j = i;
            }
            // If no edge had length, such as with an empty list, the starting sentinel comes back
            // unchanged.
            return currArea;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static List<XYZ> GetBoundingBox(OrientedBox rect)
        {
            // Corners run (-X,-Y), (+X,-Y), (+X,+Y), (-X,+Y), counterclockwise when AxisY is AxisX
            // turned +90° about Z.
            var p = new List<XYZ>();
            p.Add(rect.Center - (rect.AxisX * rect.HalfLength + rect.AxisY * rect.HalfWidth));
            p.Add(rect.Center + (rect.AxisX * rect.HalfLength - rect.AxisY * rect.HalfWidth));
            p.Add(rect.Center + (rect.AxisX * rect.HalfLength + rect.AxisY * rect.HalfWidth));
            p.Add(rect.Center + (rect.AxisY * rect.HalfWidth - rect.AxisX * rect.HalfLength));
            return p;
        }
        /// <summary>
        /// 绕轴旋转(必须为单位向量，enEx:1,0,0；0,0,1)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static XYZ RotateVectorZEx(XYZ vector, double angle, XYZ axis)
        {
            // The rotation passes through the origin, so rotating the vector as a point gives the
            // rotated direction.
            return RevitVersionFuncs.CreateRotationAtPoint(axis, angle, new XYZ()).OfPoint(vector);
        }
    }
}
