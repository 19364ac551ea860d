using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    /// <summary>
    /// Wraps a Revit curve, caching its end points when bound, and lays out points along its
    /// tessellation.
    /// </summary>
    public class HYCurve
    {
        private Curve curve;

        private bool isBound;

        private XYZ StartXYZ;

        private XYZ EndXYZ;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HYCurve(Curve curve)
        {
            // Unbound curves keep both cached end points at the origin.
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
            // Changes the wrapped curve in place, so other holders of the same Curve see it
            // unbound.
            this.Curve.MakeUnbound();
        }

        public bool IsBound
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Refreshes the cached flag from the curve, since GetProject can unbind it without
                // updating the flag.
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
            result = null;
            IntersectionResultArray intersectionResultArray = new IntersectionResultArray();
            SetComparisonResult setComparisonResult = this.Curve.Intersect(otherCurve, out intersectionResultArray);
            if (SetComparisonResult.Disjoint != setComparisonResult && intersectionResultArray != null && !intersectionResultArray.IsEmpty)
            {
                // Only the first of possibly several intersections is returned; null when disjoint
                // or empty.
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
                    XYZ xYZPoint = (intersectionResultArrayIterator.Current as IntersectionResult).XYZPoint;
                    // Overlap results may carry no point and are dropped, so the list can be
                    // shorter than the result array.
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
            if (globalPoint == null || count < 1 || radio < -0.0001)
            {
                throw new Exception("参入的数据有误，请检查");
            }
            List<XYZ> list2 = this.Curve.Tessellate().ToList<XYZ>();
            double count2 = list2.Count;
            if (count == 1)
            {
                if (radio < 0.0001)
                {
                    if (globalPoint.DistanceTo(list2[0]) < globalPoint.DistanceTo(list2[(int)count2 - 1]))
                    {
                        list.Add(list2[0]);
                    }
                    else
                    {
                        list.Add(list2[(int)count2 - 1]);
                    }
                }
                else if (globalPoint.DistanceTo(list2[0]) < globalPoint.DistanceTo(list2[(int)count2 - 1]))
                {
                    // radio is a fraction of the vertex count here; an index past the last vertex
                    // is held to the last vertex.
                    list.Add(list2[Math.Max(0, Math.Min((int)(list2.Count * radio + 0.5), list2.Count - 1))]);
                }
                else
                {
                    list.Add(list2[Math.Max(0, Math.Min((int)(list2.Count * (1.0 - radio) + 0.5), list2.Count - 1))]);
                }
            }
            else
            {
                // Spacing in vertex-index units: 11 vertices, count 4, radio 0.5 gives 11/4.5 ≈
                // 2.44, so the first point sits at index 1.22.
                double num = count2 / (count + radio);
                XYZ xYZ = null;
                XYZ xYZ2 = null;
                int num2 = 0;
                int num3 = 0;
                double num4 = 0.0;
                if (globalPoint.DistanceTo(list2[0]) < globalPoint.DistanceTo(list2[(int)count2 - 1]))
                {
                    for (int i = 0; i < count; i++)
                    {
                        num2 = (int)Math.Floor(num * (i + radio));
                        num3 = (int)Math.Ceiling(num * (i + radio));
                        num4 = num * (i + radio) - num2;
                        if (num3 > count2 - 1.0)
                        {
                            num3 = (int)count2 - 1;
                        }
                        if (num2 > count2 - 1.0)
                        {
                            num2 = (int)count2 - 1;
                        }
                        xYZ = list2[num2];
                        xYZ2 = list2[num3];
                        XYZ xYZ3 = xYZ2 - xYZ;
                        // Interpolates between neighbouring vertices by the fractional part; when
                        // both indices are equal the difference is zero and Normalize yields a
                        // zero vector, leaving the vertex itself.
                        XYZ xYZ4 = xYZ + xYZ3.GetLength() * num4 * xYZ3.Normalize();
                        list.Add(new XYZ(xYZ4.X, xYZ4.Y, offSet));
                    }
                }
                else
                {
                    double num5 = (count2 - 1.0) / 2.0;
                    int num6 = 0;
                    int num7 = 0;
                    for (int j = 0; j < count; j++)
                    {
                        num2 = (int)Math.Floor(num * (j + radio));
                        num3 = (int)Math.Ceiling(num * (j + radio));
                        num4 = num * (j + radio) - num2;
                        if (num3 > count2 - 1.0)
                        {
                            num3 = (int)count2 - 1;
                        }
                        if (num2 > count2 - 1.0)
                        {
                            num2 = (int)count2 - 1;
                        }
                        // Mirrors the indices about the middle vertex so positions are counted
                        // from the far end; with 11 vertices index 2 maps to 8.
                        num6 = (int)((num5 - num2) * 2.0);
                        num7 = (int)((num5 - num3) * 2.0);
                        xYZ = list2[num3 + num7];
                        xYZ2 = list2[num2 + num6];
                        XYZ xYZ5 = xYZ - xYZ2;
                        XYZ xYZ6 = xYZ2 + xYZ5.GetLength() * num4 * xYZ5.Normalize();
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
            if (globalPoint == null || distance < -0.0001 || sideDistance < -0.0001 || Math.Abs(distance) < 1E-05)
            {
                throw new Exception("参入的数据有误，请检查");
            }
            XYZ xYZ = null;
            XYZ xYZ2 = null;
            List<XYZ> list2 = this.Curve.Tessellate().ToList<XYZ>();
            double length = this.Curve.Length;
            // Ceiling can include a position at or past the end; no vertex then exceeds it and
            // that point is silently omitted.
            int num = (int)Math.Ceiling((length - sideDistance) / distance);
            if (length > sideDistance)
            {
                double num2 = sideDistance;
                if (globalPoint.DistanceTo(list2[0]) < globalPoint.DistanceTo(list2[list2.Count - 1]))
                {
                    for (int i = 0; i < num; i++)
                    {
                        num2 = sideDistance + distance * i;
                        double num3 = 0.0;
                        for (int j = 0; j < list2.Count; j++)
                        {
                            if (j > 0)
                            {
                                num3 += list2[j - 1].DistanceTo(list2[j]);
                            }
                            if (num2 < num3 && j > 0)
                            {
                                xYZ = list2[j - 1];
                                xYZ2 = list2[j];
                                // Distance back from the later vertex converted to distance
                                // forward from the earlier one within the segment.
                                double num4 = xYZ.DistanceTo(xYZ2) - (num3 - num2);
                                XYZ xYZ3 = (xYZ2 - xYZ).Normalize();
                                XYZ xYZ4 = xYZ + xYZ3 * num4;
                                list.Add(new XYZ(xYZ4.X, xYZ4.Y, offSet));
                                break;
                            }
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < num; k++)
                    {
                        num2 = sideDistance + distance * k;
                        double num5 = 0.0;
                        for (int num6 = list2.Count - 1; num6 >= 0; num6--)
                        {
                            if (num6 < list2.Count - 1)
                            {
                                num5 += list2[num6].DistanceTo(list2[num6 + 1]);
                            }
                            if (num2 < num5 && num6 < list2.Count - 1)
                            {
                                xYZ = list2[num6 + 1];
                                xYZ2 = list2[num6];
                                double num7 = xYZ2.DistanceTo(xYZ) - (num5 - num2);
                                XYZ xYZ3 = (xYZ2 - xYZ).Normalize();
                                XYZ xYZ5 = xYZ + xYZ3 * num7;
                                list.Add(new XYZ(xYZ5.X, xYZ5.Y, offSet));
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                throw new Exception("作图的尺寸设定比曲线的长度还长，出现该错误的原因一般是线缺失单位导致的");
            }
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, double distance, double sideDistance, double offSet, Document doc)
        {
            List<XYZ> list = new List<XYZ>();
            double elevation = doc.ActiveView.GenLevel.Elevation + offSet;
            if (globalPoint == null || distance < -0.0001 || sideDistance < -0.0001 || Math.Abs(distance) < 1E-05)
            {
                throw new Exception("参入的数据有误，请检查");
            }
            if (sideDistance >= distance)
            {
                throw new Exception("边距离应该小于线之间间距的值");
            }
            XYZ xYZ = null;
            XYZ xYZ3 = null;
            List<XYZ> list2 = this.Curve.Tessellate().ToList<XYZ>();
            // xYZ is the current circle centre; xYZ3 is the reference used to pick the forward of
            // two intersections.
            if (globalPoint.DistanceTo(list2[0]) < globalPoint.DistanceTo(list2[list2.Count - 1]))
            {
                xYZ = list2[0];
                xYZ3 = list2[0];
            }
            else
            {
                xYZ = list2[list2.Count - 1];
                xYZ3 = list2[list2.Count - 1];
            }
            double num = sideDistance;
            int num2 = 0;
            do
            {
                if (num2 > 0)
                {
                    num = distance;
                }
                Arc arc;
                List<XYZ> list3;
                // A first margin at or below this small length uses the end point itself instead
                // of a tiny circle.
                if (num <= 0.16404199475065617 && num2 == 0)
                {
                    list3 = new List<XYZ>();
                    list3.Add(xYZ);
                }
                else
                {
                    arc = RevitDocumentExtension.CreatHYArc(doc, xYZ, num, 0.0, 6.283185307179586, XYZ.BasisX, XYZ.BasisY);
                    list3 = this.IntersectionAllPoint(arc);
                }
                if (list3 == null)
                {
                    throw new Exception("参入的数据有误，请检查");
                }
                // A circle missing the curve restarts the list with the middle vertex only while
                // at most one point exists; later misses just spend iterations until the 1000 cap.
                if (list3.Count < 1)
                {
                    if (list.Count <= 1)
                    {
                        list = new List<XYZ>();
                        XYZ xYZ4 = list2[(list2.Count - list2.Count % 2) / 2];
                        list.Add(new XYZ(xYZ4.X, xYZ4.Y, elevation));
                        continue;
                    }
                    continue;
                }
                if (list3.Count == 1)
                {
                    if (list.Count > 1)
                    {
                        // A single hit after two or more points is taken as reaching the end of
                        // the curve.
                        break;
                    }
                    xYZ = list3[0];
                    list.Add(new XYZ(list3[0].X, list3[0].Y, elevation));
                    continue;
                }

                if (list3.Count != 2)
                {
                    break;
                }
                if (list.Count > 1)
                {
                    // The point two back lies behind the current centre, so the intersection
                    // farther from it moves forward.
                    xYZ3 = list[list.Count - 2];
                }
                if (xYZ3.DistanceTo(list3[0]) > xYZ3.DistanceTo(list3[1]))
                {
                    list.Add(new XYZ(list3[0].X, list3[0].Y, elevation));
                    xYZ = list3[0];
                }
                else
                {
                    list.Add(new XYZ(list3[1].X, list3[1].Y, elevation));
                    xYZ = list3[1];
                }
            }
            while (++num2 < 1000);
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetProject(XYZ point, bool unBound = false)
        {
            if (unBound)
            {
                // Unbinding is permanent on the wrapped curve and also affects later calls.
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
            // Returns null for unbound curves; GetProject returning null on a bound curve would
            // throw here.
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
            // Returns false only when the projection lands on an end point; any other projection,
            // including an unbound curve, counts as on the curve without checking distance to it.
            bool result = true;
            XYZ project = GetProject(point);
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
