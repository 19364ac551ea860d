/*
 * Wraps a Revit Curve, caches its end points when it is bound, and offers helpers for
 * intersection, projection and laying out points. The three GetLayLineXYZList overloads place
 * points along the curve starting from whichever tessellated end is nearer a reference point. They
 * work by count with a fractional start, by fixed spacing along the length, or by stepping
 * fixed-radius circles along the curve. Most results keep the curve's X and Y and take a supplied
 * Z, or the level elevation plus an offset. The end-point helpers read the cached isBound flag and
 * end points, which GetProject's unBound option does not update.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    public class HYCurve
    {
        /// <summary>
        /// The same Curve instance is kept, so MakeUnBound and GetProject with unBound set change
        /// it in place.
        /// </summary>
        private Curve curve;

        /// <summary>
        /// Cached flag: the IsBound getter refreshes it, but GetEndPointNearProject and
        /// PointIsOnCurve read the field directly.
        /// </summary>
        private bool isBound;

        /// <summary>
        /// StartXYZ and EndXYZ stay at the origin for a curve that was unbound at construction, and
        /// are not refreshed later.
        /// </summary>
        private XYZ StartXYZ;

        private XYZ EndXYZ;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HYCurve(Curve curve)
        {
            this.isBound = true;
            this.StartXYZ = new XYZ(0.0, 0.0, 0.0);
            this.EndXYZ = new XYZ(0.0, 0.0, 0.0);
            this.curve = curve;
            if (curve.IsBound)
            {
                this.StartXYZ = RevitDocumentExtension.GetHYEndPoint(curve, 0);
                this.EndXYZ = RevitDocumentExtension.GetHYEndPoint(curve, 1);
                return;
            }
            this.isBound = false;
        }

        public XYZ StartPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.StartXYZ;
            }
        }

        public XYZ EndPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.EndXYZ;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MakeUnBound()
        {
            this.isBound = false;
            this.Curve.MakeUnbound();
        }

        public bool IsBound
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Reading the property re-syncs the cached flag with the curve's current state.
                this.isBound = this.Curve.IsBound;
                return this.isBound;
            }
        }

        public Curve Curve
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.curve;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ IntersectionPoint(Curve otherCurve)
        {
            XYZ result = new XYZ();
            // Null means the curves are disjoint or no intersection was reported.
            result = null;
            IntersectionResultArray intersectionResultArray = new IntersectionResultArray();
            SetComparisonResult setComparisonResult = this.Curve.Intersect(otherCurve, out intersectionResultArray);
            if (SetComparisonResult.Disjoint != setComparisonResult && intersectionResultArray != null && !intersectionResultArray.IsEmpty)
            {
                // Only the first reported intersection is returned.
                result = intersectionResultArray[0].XYZPoint;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> IntersectionAllPoint(Curve otherCurve)
        {
            List<XYZ> list = new List<XYZ>();
            IntersectionResultArray intersectionResultArray = new IntersectionResultArray();
            SetComparisonResult setComparisonResult = this.Curve.Intersect(otherCurve, out intersectionResultArray);
            if (SetComparisonResult.Disjoint != setComparisonResult && intersectionResultArray != null && !intersectionResultArray.IsEmpty)
            {
                IntersectionResultArrayIterator intersectionResultArrayIterator = null;
                intersectionResultArrayIterator = intersectionResultArray.ForwardIterator();
                while (intersectionResultArrayIterator.MoveNext())
                {
                    // Returns every intersection in array order, skipping null points. The list is
                    // empty when the curves do not meet.
                    XYZ xYZPoint = (intersectionResultArrayIterator.Current as IntersectionResult).XYZPoint;
                    if (xYZPoint != null)
                    {
                        list.Add(xYZPoint);
                    }
                }
            }
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, int count, double radio, double offSet)
        {
            List<XYZ> list = new List<XYZ>();
            // Throws on a null reference point, a count below one, or a negative radio beyond
            // tolerance.
            if (globalPoint == null || count < 1 || radio < -0.0001)
            {
                throw new Exception("参入的数据有误，请检查");
            }
            // Positions below are measured in vertex indices, not arc length, so spacing follows
            // how the curve was tessellated.
            List<XYZ> vertices = this.Curve.Tessellate().ToList<XYZ>();
            double vertexCount = vertices.Count;
            // For a single point, a radio near zero picks the nearer end vertex. These points keep
            // the vertex's own Z and do not use offSet.
            if (count == 1)
            {
                if (radio < 0.0001)
                {
                    if (globalPoint.DistanceTo(vertices[0]) < globalPoint.DistanceTo(vertices[(int)vertexCount - 1]))
                    {
                        list.Add(vertices[0]);
                    }
                    else
                    {
                        list.Add(vertices[(int)vertexCount - 1]);
                    }
                }
                else if (globalPoint.DistanceTo(vertices[0]) < globalPoint.DistanceTo(vertices[(int)vertexCount - 1]))
                {
                    // radio is a fraction of the vertex count here; an index past the last vertex
                    // is held to the last vertex.
                    list.Add(vertices[Math.Max(0, Math.Min((int)(vertices.Count * radio + 0.5), vertices.Count - 1))]);
                }
                else
                {
                    // Measured from the last vertex by using 1 - radio. For example, with 11
                    // vertices and radio 0.2, the index is (int)(8.8 + 0.5) = 9.
                    list.Add(vertices[Math.Max(0, Math.Min((int)(vertices.Count * (1.0 - radio) + 0.5), vertices.Count - 1))]);
                }
            }
            else
            {
                // Spacing is in index units. For example, 10 vertices, count 3 and radio 0.5 give
                // 10/3.5 ≈ 2.857, so the positions are about 1.43, 4.29 and 7.14.
                double indexSpacing = vertexCount / (count + radio);
                XYZ xYZ = null;
                XYZ xYZ2 = null;
                int lowerIndex = 0;
                int upperIndex = 0;
                double fraction = 0.0;
                if (globalPoint.DistanceTo(vertices[0]) < globalPoint.DistanceTo(vertices[(int)vertexCount - 1]))
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Each position is split into the floor and ceiling vertex and a fraction
                        // between them. Both indices are clamped to the last vertex, and the point
                        // is interpolated linearly.
                        lowerIndex = (int)Math.Floor(indexSpacing * (i + radio));
                        upperIndex = (int)Math.Ceiling(indexSpacing * (i + radio));
                        fraction = indexSpacing * (i + radio) - lowerIndex;
                        if (upperIndex > vertexCount - 1.0)
                        {
                            upperIndex = (int)vertexCount - 1;
                        }
                        if (lowerIndex > vertexCount - 1.0)
                        {
                            lowerIndex = (int)vertexCount - 1;
                        }
                        xYZ = vertices[lowerIndex];
                        xYZ2 = vertices[upperIndex];
                        XYZ xYZ3 = xYZ2 - xYZ;
                        XYZ xYZ4 = xYZ + xYZ3.GetLength() * fraction * xYZ3.Normalize();
                        // Z is replaced by offSet.
                        list.Add(new XYZ(xYZ4.X, xYZ4.Y, offSet));
                    }
                }
                else
                {
                    // From the far end, each index is mirrored about the middle. For example, with
                    // 10 vertices the middle is 4.5, lower 1 maps to 8 and upper 2 maps to 7, and
                    // the point is interpolated from vertex 8 toward 7.
                    double middleIndex = (vertexCount - 1.0) / 2.0;
                    int lowerMirrorShift = 0;
                    int upperMirrorShift = 0;
                    for (int j = 0; j < count; j++)
                    {
                        lowerIndex = (int)Math.Floor(indexSpacing * (j + radio));
                        upperIndex = (int)Math.Ceiling(indexSpacing * (j + radio));
                        fraction = indexSpacing * (j + radio) - lowerIndex;
                        if (upperIndex > vertexCount - 1.0)
                        {
                            upperIndex = (int)vertexCount - 1;
                        }
                        if (lowerIndex > vertexCount - 1.0)
                        {
                            lowerIndex = (int)vertexCount - 1;
                        }
                        lowerMirrorShift = (int)((middleIndex - lowerIndex) * 2.0);
                        upperMirrorShift = (int)((middleIndex - upperIndex) * 2.0);
                        xYZ = vertices[upperIndex + upperMirrorShift];
                        xYZ2 = vertices[lowerIndex + lowerMirrorShift];
                        XYZ xYZ5 = xYZ - xYZ2;
                        XYZ xYZ6 = xYZ2 + xYZ5.GetLength() * fraction * xYZ5.Normalize();
                        list.Add(new XYZ(xYZ6.X, xYZ6.Y, offSet));
                    }
                }
            }
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, double distance, double sideDistance, double offSet)
        {
            List<XYZ> list = new List<XYZ>();
            // Throws on a null reference point, a negative distance or side distance, or a spacing
            // near zero.
            if (globalPoint == null || distance < -0.0001 || sideDistance < -0.0001 || Math.Abs(distance) < 1E-05)
            {
                throw new Exception("参入的数据有误，请检查");
            }
            XYZ xYZ = null;
            XYZ xYZ2 = null;
            List<XYZ> vertices = this.Curve.Tessellate().ToList<XYZ>();
            double length = this.Curve.Length;
            // For example, length 10, side 1 and spacing 3 give ceil(3) = 3 points at 1, 4 and 7.
            // Spacing 4 gives ceil(2.25) = 3 points at 1, 5 and 9.
            int pointCount = (int)Math.Ceiling((length - sideDistance) / distance);
            if (length > sideDistance)
            {
                double targetDistance = sideDistance;
                if (globalPoint.DistanceTo(vertices[0]) < globalPoint.DistanceTo(vertices[vertices.Count - 1]))
                {
                    for (int i = 0; i < pointCount; i++)
                    {
                        targetDistance = sideDistance + distance * i;
                        double walkedLength = 0.0;
                        // Walks the polyline, adding up segment lengths until the total passes the
                        // target. The point is then placed on that segment. For example, a segment
                        // spanning 4..6 with target 5 gives offset 2 - (6 - 5) = 1 from its start.
                        for (int j = 0; j < vertices.Count; j++)
                        {
                            if (j > 0)
                            {
                                walkedLength += vertices[j - 1].DistanceTo(vertices[j]);
                            }
                            if (targetDistance < walkedLength && j > 0)
                            {
                                xYZ = vertices[j - 1];
                                xYZ2 = vertices[j];
                                double segmentOffset = xYZ.DistanceTo(xYZ2) - (walkedLength - targetDistance);
                                XYZ xYZ3 = (xYZ2 - xYZ).Normalize();
                                XYZ xYZ4 = xYZ + xYZ3 * segmentOffset;
                                list.Add(new XYZ(xYZ4.X, xYZ4.Y, offSet));
                                break;
                            }
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < pointCount; k++)
                    {
                        targetDistance = sideDistance + distance * k;
                        double walkedLength = 0.0;
                        // The same walk runs from the last vertex backward when the reference
                        // point is nearer that end.
                        for (int vertexIndex = vertices.Count - 1; vertexIndex >= 0; vertexIndex--)
                        {
                            if (vertexIndex < vertices.Count - 1)
                            {
                                walkedLength += vertices[vertexIndex].DistanceTo(vertices[vertexIndex + 1]);
                            }
                            if (targetDistance < walkedLength && vertexIndex < vertices.Count - 1)
                            {
                                xYZ = vertices[vertexIndex + 1];
                                xYZ2 = vertices[vertexIndex];
                                double segmentOffset = xYZ2.DistanceTo(xYZ) - (walkedLength - targetDistance);
                                XYZ xYZ3 = (xYZ2 - xYZ).Normalize();
                                XYZ xYZ5 = xYZ + xYZ3 * segmentOffset;
                                list.Add(new XYZ(xYZ5.X, xYZ5.Y, offSet));
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Thrown when the side distance is not shorter than the curve length.
                throw new Exception("作图的尺寸设定比曲线的长度还长，出现该错误的原因一般是线缺失单位导致的");
            }
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, double distance, double sideDistance, double offSet, Document doc)
        {
            List<XYZ> list = new List<XYZ>();
            // Z is the active view's level elevation plus offSet.
            double elevation = doc.ActiveView.GenLevel.Elevation + offSet;
            if (globalPoint == null || distance < -0.0001 || sideDistance < -0.0001 || Math.Abs(distance) < 1E-05)
            {
                throw new Exception("参入的数据有误，请检查");
            }
            // The side distance must be smaller than the spacing.
            if (sideDistance >= distance)
            {
                throw new Exception("边距离应该小于线之间间距的值");
            }
            XYZ xYZ = null;
            XYZ xYZ3 = null;
            List<XYZ> vertices = this.Curve.Tessellate().ToList<XYZ>();
            // xYZ is the current circle centre. xYZ3 is the reference used to choose the forward
            // hit, and both start at the nearer end.
            if (globalPoint.DistanceTo(vertices[0]) < globalPoint.DistanceTo(vertices[vertices.Count - 1]))
            {
                xYZ = vertices[0];
                xYZ3 = vertices[0];
            }
            else
            {
                xYZ = vertices[vertices.Count - 1];
                xYZ3 = vertices[vertices.Count - 1];
            }
            // The first circle uses the side distance and later circles use the spacing.
            double radius = sideDistance;
            int iteration = 0;
            do
            {
                if (iteration > 0)
                {
                    radius = distance;
                }
                Arc arc;
                List<XYZ> hits;
                // On the first pass, a radius at or below a fixed threshold takes the start point
                // itself instead of intersecting.
                if (radius <= 0.16404199475065617 && iteration == 0)
                {
                    hits = new List<XYZ>();
                    hits.Add(xYZ);
                }
                else
                {
                    // A full circle in the XY plane around the current centre. Its intersections
                    // with the curve are the candidates for the next point.
                    arc = RevitDocumentExtension.CreatHYArc(doc, xYZ, radius, 0.0, Math.PI * 2, XYZ.BasisX, XYZ.BasisY);
                    hits = this.IntersectionAllPoint(arc);
                }
                if (hits == null)
                {
                    throw new Exception("参入的数据有误，请检查");
                }
                // With no hit, if at most one point has been collected, the list is replaced by
                // the middle tessellated vertex. For example, with 7 vertices that is index 3. The
                // loop then continues.
                if (hits.Count < 1)
                {
                    if (list.Count <= 1)
                    {
                        list = new List<XYZ>();
                        XYZ xYZ4 = vertices[(vertices.Count - vertices.Count % 2) / 2];
                        list.Add(new XYZ(xYZ4.X, xYZ4.Y, elevation));
                        continue;
                    }
                    continue;
                }
                // A single hit ends the walk once more than one point exists. Before that, the hit
                // becomes the next centre.
                if (hits.Count == 1)
                {
                    if (list.Count > 1)
                    {
                        break;
                    }
                    xYZ = hits[0];
                    list.Add(new XYZ(hits[0].X, hits[0].Y, elevation));
                    continue;
                }

                // More than two hits stops the walk.
                if (hits.Count != 2)
                {
                    break;
                }
                // Of two hits, the one farther from the point two places back is taken, so the
                // walk keeps moving away from where it came. Before two points exist, the starting
                // end is used as that reference.
                if (list.Count > 1)
                {
                    xYZ3 = list[list.Count - 2];
                }
                if (xYZ3.DistanceTo(hits[0]) > xYZ3.DistanceTo(hits[1]))
                {
                    list.Add(new XYZ(hits[0].X, hits[0].Y, elevation));
                    xYZ = hits[0];
                }
                else
                {
                    list.Add(new XYZ(hits[1].X, hits[1].Y, elevation));
                    xYZ = hits[1];
                }
            }
            while (++iteration < 1000);
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetProject(XYZ point, bool unBound = false)
        {
            // With unBound set, the wrapped curve becomes unbound in place before projecting. This
            // changes neither isBound nor the cached end points.
            if (unBound)
            {
                this.Curve.MakeUnbound();
            }
            IntersectionResult intersectionResult = new IntersectionResult();
            intersectionResult = this.Curve.Project(point);
            XYZ zYZPoint = null;
            if (intersectionResult != null)
            {
                zYZPoint = intersectionResult.XYZPoint;
            }
            return zYZPoint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetEndPointNearProject(XYZ point)
        {
            XYZ result = null;
            XYZ project = GetProject(point);
            // For a bound curve, returns the cached end nearer the projection. Returns null when
            // the cached flag is false.
            if (this.isBound)
            {
                if (project.DistanceTo(this.StartXYZ) < project.DistanceTo(this.EndXYZ))
                {
                    result = this.StartXYZ;
                }
                else
                {
                    result = this.EndXYZ;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PointIsOnCurve(XYZ point)
        {
            bool result = true;
            XYZ project = GetProject(point);
            // Returns false when the projection coincides with either end within IsAlmostEqualTo's
            // tolerance, and true otherwise or when the curve is unbound. The point's distance
            // from the curve is never checked.
            if (this.isBound)
            {
                if (project.IsAlmostEqualTo(this.StartXYZ) || project.IsAlmostEqualTo(this.EndXYZ))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
