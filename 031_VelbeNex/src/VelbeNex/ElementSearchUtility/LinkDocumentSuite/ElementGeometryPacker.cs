/*
 * Holds an element's extreme points along each axis, plus a centre point and a usable flag, all
 * supplied by the caller and fixed after construction. Each scalar bound is taken from the
 * matching coordinate of its point, so a bound and its point always agree. Nothing here computes
 * the points or checks that the minimum values lie below the maximum ones.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace VelbeNex.ElementSearchUtility.LinkDocumentSuite
{
    public class ElementGeometryPacker
    {
        public double MaxZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return maxZ; }
        }
        public double MinZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return minZ; }
        }
        public double MaxY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return maxY; }
        }
        public double MinY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return minY; }
        }
        public double MaxX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return maxX; }
        }
        public double MinX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return minX; }
        }
        public XYZ CenterPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return centerPoint; }
        }
        public XYZ MaxZPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return maxZPoint; }
        }
        public XYZ MinZPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return minZPoint; }
        }
        public XYZ MaxYPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return maxYPoint; }
        }
        public XYZ MinYPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return minYPoint; }
        }
        public XYZ MaxXPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return maxXPoint; }
        }
        public XYZ MinXPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return minXPoint; }
        }
        /// <summary>
        /// Returns the flag exactly as passed to the constructor; the packer never derives it from
        /// the points.
        /// </summary>
        public bool IfCanUse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ifCanUse; }
        }

        private bool ifCanUse;

        private double  maxZ;
        private double  minZ;
        private XYZ maxZPoint;
        private XYZ minZPoint;

        private double  maxY;
        private double  minY;
        private XYZ maxYPoint;
        private XYZ minYPoint;

        private double maxX;
        private double minX;
        private XYZ maxXPoint;
        private XYZ minXPoint;

        private XYZ centerPoint;

        /// <summary>
        /// Each of the six axis points is dereferenced, so passing null for any of them throws
        /// NullReferenceException; the centre point and the flag are stored without checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ElementGeometryPacker(XYZ inputMaxZ, XYZ inputMinZ, XYZ inputMaxY, XYZ inputMinY, XYZ inputMaxX, XYZ inputMinX, XYZ inputCenterPoint, bool ifCanUse)
        {
            this.maxZPoint = inputMaxZ;
            // Example: inputMaxZ at (1, 2, 5) gives MaxZPoint (1, 2, 5) and MaxZ 5; the point's X
            // and Y are kept only in MaxZPoint.
            this.maxZ = inputMaxZ.Z;

            this.minZPoint = inputMinZ;
            this.minZ = inputMinZ.Z;

            this.maxYPoint = inputMaxY;
            this.maxY = inputMaxY.Y;

            this.minYPoint = inputMinY;
            this.minY = inputMinY.Y;

            this.maxXPoint = inputMaxX;
            this.maxX = inputMaxX.X;

            this.minXPoint = inputMinX;
            this.minX = inputMinX.X;

            // The centre is kept independently and is not checked against the bounds.
            this.centerPoint = inputCenterPoint;
            this.ifCanUse = ifCanUse;
        }
    }
}
