/*
 * Describes a planar curve segment as a start point, an end point and a bulge value: a bulge of
 * zero means a straight line, and any other value means an arc whose center is derived from the
 * three. FindCurveInfo builds that form from a Revit Line or Arc. It then compares two segments,
 * tests them for overlap and measures offsets between them in the XY plane, flattening every point
 * to z = 0 first. Locator moves a curve or point through a Transform into that flattened form and
 * reverses arc ends when the result is mirrored. MirrorOperater mirrors Revit elements, finds the
 * copies by comparing element counts before and after, copies parameters onto them and optionally
 * deletes the source.
 */
using ZalreNor.Math;
using VelbeNex.XYZUtility;
using NorvaDor;
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using WelviVio.Revit;

namespace Transfer.CommonUnit
{
    /// <summary>
    /// Only the constructors set the three private fields, apart from the temporary copies that
    /// IsParallel2ndOverlap moves.
    /// </summary>
    public class FindCurveInfo
    {
        /// <summary>
        /// Copies the two point references and the bulge; IsParallel2ndOverlap uses it to get a
        /// copy it can move without touching this instance.
        /// </summary>
        public FindCurveInfo(FindCurveInfo rhs)
        {
            startPoint = rhs.startPoint;
            endPoint = rhs.endPoint;
            bulge = rhs.bulge;
        }
        public FindCurveInfo(XYZ ptStart, XYZ ptEnd, double bulge)
        {
            startPoint = ptStart;
            endPoint = ptEnd;
            this.bulge = bulge;
        }
        /// <summary>
        /// Only Line and Arc are handled; for any other curve type the points stay null and the
        /// bulge stays 0. Arcs whose normal is not +Z have their ends taken in reverse before
        /// Geometry.GetBulge, so start and end come out swapped relative to the Revit curve.
        /// </summary>
        public FindCurveInfo(Curve curve)
        {
            XYZ pt0 =curve.GetHYEndPoint(0);
            XYZ pt1 = curve.GetHYEndPoint(1);
            if (null !=( curve as Line))
            {
                startPoint = pt0;
                endPoint = pt1;
                bulge = 0;
            }

            if (null != (curve as Arc))
            {
                if (!(curve as Arc).Normal.IsAlmostEqualTo(XYZ.BasisZ))
                {
                    pt0 = curve.GetHYEndPoint(1);
                    pt1 = curve.GetHYEndPoint(0);
                }
                double tmpBulge = Geometry.GetBulge(pt0, pt1, (curve as Arc).Center, true);
                startPoint = pt0;
                endPoint = pt1;
                bulge = tmpBulge;
            }
        }
        /// <summary>
        /// True whenever the bulge differs from zero under IsEqual's tolerance; the methods below
        /// use it to decide between line and arc handling.
        /// </summary>
        public bool IsArc
        {
            get
            {
                return !(bulge.IsEqual(0));
            }
        }
        public XYZ StartPoint
        {
            get
            {
                return startPoint;
            }
        }
        public XYZ EndPoint
        {
            get
            {
                return endPoint;
            }
        }
        public double Bulge
        {
            get
            {
                return bulge;
            }
        }
        /// <summary>
        /// Recomputed on every read from the ends and bulge through Geometry.GetCenterWithBulge,
        /// and null for a straight segment, so callers check IsArc first.
        /// </summary>
        public XYZ Center
        {
            get
            {
                if (bulge.IsEqual(0))
                {
                    return null;
                }
                XYZ center = null;
                Geometry.GetCenterWithBulge(startPoint, endPoint, bulge, ref center);
                return center;
            }
        }
        /// <summary>
        /// Treats a segment and its reverse as the same, because reversing the ends also flips the
        /// bulge sign. For example, A→B with bulge 0.5 matches B→A with bulge -0.5, but not B→A
        /// with bulge 0.5.
        /// </summary>
        public bool SameAs(FindCurveInfo rhs)
        {
            if (startPoint.IsAlmostEqualTo(rhs.startPoint) && endPoint.IsAlmostEqualTo(rhs.endPoint) && bulge.IsEqual(rhs.bulge))
            {
                return true;
            }
            if (startPoint.IsAlmostEqualTo(rhs.endPoint) && endPoint.IsAlmostEqualTo(rhs.startPoint) && (-bulge).IsEqual(rhs.bulge))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Unlike SameAs, arcs must match in the same direction with the same bulge. Lines match in
        /// either direction, since a line has no bulge to flip.
        /// </summary>
        public bool IsEqual(FindCurveInfo rhs)
        {
            if (IsArc)
            {
                if (startPoint.IsAlmostEqualTo(rhs.startPoint) && endPoint.IsAlmostEqualTo(rhs.endPoint) && bulge.IsEqual(rhs.bulge))
                {
                    return true;
                }
            }
            else
            {
                if (startPoint.IsAlmostEqualTo(rhs.startPoint) && endPoint.IsAlmostEqualTo(rhs.endPoint))
                {
                    return true;
                }
                if (startPoint.IsAlmostEqualTo(rhs.endPoint) && endPoint.IsAlmostEqualTo(rhs.startPoint))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Both segments must be the same kind, so an arc against a line is always false. The
        /// results _OT_None and _OT_Linked both count as no overlap. For any other result the
        /// answer still depends on whether point falls on this segment.
        /// </summary>
        public bool IsOverlap(FindCurveInfo rhs,XYZ point)
        {
            if (IsArc && rhs.IsArc)
            {
                XYZ startOverlapPoint = null, endOverlapPoint = null;

                Geometry.OverlapType ret = Geometry.IsOverlapOfTwoArc(copy3DXYZ2XYin2DXYZ(StartPoint), copy3DXYZ2XYin2DXYZ(EndPoint), copy3DXYZ2XYin2DXYZ(Center),
                                                                     copy3DXYZ2XYin2DXYZ(rhs.StartPoint), copy3DXYZ2XYin2DXYZ(rhs.EndPoint), copy3DXYZ2XYin2DXYZ(rhs.Center), ref startOverlapPoint, ref endOverlapPoint);
                if (ret != Geometry.OverlapType._OT_None && ret != Geometry.OverlapType._OT_Linked)
                {
                    if (IsOnTheCurve(point))
                    {
                        return true;
                    }
                }
                else
                {
                    return false;

                }
            }
            
            else if (!IsArc && !rhs.IsArc)
            {
                XYZ startOverlapPoint = null, endOverlapPoint = null;
                Geometry.OverlapType ret = Geometry.IsOverlapOfTwoLine(copy3DXYZ2XYin2DXYZ(StartPoint), copy3DXYZ2XYin2DXYZ(EndPoint),
                                                                copy3DXYZ2XYin2DXYZ(rhs.StartPoint), copy3DXYZ2XYin2DXYZ(rhs.EndPoint), ref startOverlapPoint, ref endOverlapPoint);
                if (ret != Geometry.OverlapType._OT_None && ret != Geometry.OverlapType._OT_Linked)
                {
                    if (IsOnTheCurve(point))
                    {
                        return true;
                    }
                }
                else
                {
                    return false;

                }
            }
            return false;
        }
        /// <summary>
        /// Drops Z so every comparison happens in the XY plane; for example, (3, 4, 7) becomes (3,
        /// 4, 0).
        /// </summary>
        private XYZ copy3DXYZ2XYin2DXYZ(XYZ p)
        {
            return new XYZ(p.X, p.Y, 0);
        }
        /// <summary>
        /// Projects the flattened point onto this segment and tests whether the foot point lies
        /// within it. For arcs the normal is +Z for a positive bulge and -Z for a negative one, so
        /// the orientation given to Geometry.Is_Point_OnSegment follows the bulge sign.
        /// </summary>
        private bool IsOnTheCurve(XYZ pointTmp)
        {
            
            XYZ point = copy3DXYZ2XYin2DXYZ(pointTmp);
            XYZ localStartPoint = copy3DXYZ2XYin2DXYZ(StartPoint);
            XYZ localEndPoint = copy3DXYZ2XYin2DXYZ(EndPoint);
            if (IsArc)
            {
                XYZ localCenter= copy3DXYZ2XYin2DXYZ(Center);

                XYZ normalVector = XYZ.BasisZ;
                if ((Bulge).LessThan(0))
                {
                    normalVector = -normalVector;
                }

                XYZ footPoint = Geometry.CalculateFootPoint(localStartPoint, localEndPoint,
                                        localCenter, point);
                
                if (Geometry.Is_Point_OnSegment(
                                        localStartPoint, localEndPoint, localCenter,
                                        normalVector, footPoint))
                {
                    return true;
                }
            }
            else
            {
                XYZ footPoint = Geometry.CalculateFootPoint(localStartPoint,
                                                         localEndPoint, point);
                if (Geometry.Is_Point_OnSegment(localStartPoint, localEndPoint, 
                                                         footPoint))
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Tests whether this segment, moved onto rhs, overlaps it and contains pt, and writes the
        /// move distance to offset only when it returns true. Arcs must share a center, and lines
        /// must be parallel according to Geometry.IsParallel.
        /// </summary>
        public bool IsParallel2ndOverlap(FindCurveInfo rhs, XYZ pt,ref double offset)
        {
            XYZ ptCopy = copy3DXYZ2XYin2DXYZ(pt);
            XYZ thisStartPoint = copy3DXYZ2XYin2DXYZ(StartPoint);
            XYZ thisEndPoint = copy3DXYZ2XYin2DXYZ(EndPoint);

            XYZ rhsStartPoint = copy3DXYZ2XYin2DXYZ(rhs.StartPoint);
            XYZ rhsEndPoint = copy3DXYZ2XYin2DXYZ(rhs.EndPoint);

            if (IsArc && rhs.IsArc)
            {
                XYZ rhsCent = rhs.Center;
                XYZ thisCent = Center;
                // Only concentric arcs are handled; two arcs with different centers fall through
                // to false.
                if (rhsCent.IsAlmostEqualTo(thisCent))
                {

                    double oldRadius = Center.DistanceTo(thisStartPoint);
                    double newRadius = rhsCent.DistanceTo(rhsStartPoint);

                    // This arc is pushed radially to rhs's radius: each end keeps its direction
                    // from the center but takes the new radius. With radii 5 and 7 the ends move
                    // out by 2, and offset becomes |5 − 7| = 2.
                    FindCurveInfo tmpFCI = new FindCurveInfo(this);
                    tmpFCI.startPoint = thisCent + (thisStartPoint - thisCent).Normalize() * newRadius;
                    tmpFCI.endPoint = thisCent + (thisEndPoint - thisCent).Normalize() * newRadius;
                    XYZ startOverlapPoint = null, endOverlapPoint = null;
                    Geometry.OverlapType ret = Geometry.IsOverlapOfTwoArc(copy3DXYZ2XYin2DXYZ(rhsStartPoint), copy3DXYZ2XYin2DXYZ(rhsEndPoint), copy3DXYZ2XYin2DXYZ(rhsCent),
                                                                         copy3DXYZ2XYin2DXYZ(tmpFCI.startPoint), copy3DXYZ2XYin2DXYZ(tmpFCI.endPoint), copy3DXYZ2XYin2DXYZ(thisCent), ref startOverlapPoint, ref endOverlapPoint);
                    if (ret != Geometry.OverlapType._OT_None && ret != Geometry.OverlapType._OT_Linked)
                    {
                        if (tmpFCI.IsOnTheCurve(ptCopy))
                        {
                            offset = Math.Abs(oldRadius - newRadius);
                            return true;
                        }
                    }
                    else
                    {
                        return false;

                    }
                }
            }
            else if (!IsArc && !rhs.IsArc)
            {
                if (Geometry.IsParallel(rhsStartPoint - rhsEndPoint, thisStartPoint - thisEndPoint))
                {
                    // The shift takes this start point to the point Geometry.CalculateFootPoint
                    // returns on rhs's line. Both ends get the same shift, which keeps the copy
                    // parallel. If this start is (0,1,0) and that point is (0,0,0), the shift is
                    // (0,-1,0) and offset becomes 1.
                    XYZ vectorOffset = Geometry.CalculateFootPoint(rhsStartPoint, rhsEndPoint, thisStartPoint) - thisStartPoint;
                    FindCurveInfo tmpFCI = new FindCurveInfo(this);
                    tmpFCI.startPoint += vectorOffset;
                    tmpFCI.endPoint += vectorOffset;

                    XYZ startOverlapPoint = null, endOverlapPoint = null;
                    Geometry.OverlapType ret = Geometry.IsOverlapOfTwoLine(copy3DXYZ2XYin2DXYZ(rhsStartPoint), copy3DXYZ2XYin2DXYZ(rhsEndPoint),
                                                                    copy3DXYZ2XYin2DXYZ(tmpFCI.StartPoint), copy3DXYZ2XYin2DXYZ(tmpFCI.EndPoint), ref startOverlapPoint, ref endOverlapPoint);
                    if (ret != Geometry.OverlapType._OT_None && ret != Geometry.OverlapType._OT_Linked)
                    {
                        if (tmpFCI.IsOnTheCurve(ptCopy))
                        {
                            offset = vectorOffset.GetLength();

                            return true;
                        }
                    }
                    else
                    {
                        return false;

                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the vector that carries testPoint from this segment toward rhs, or null when one
        /// is an arc and the other a line. Points are not flattened here.
        /// </summary>
        public XYZ GetOffset(FindCurveInfo rhs, XYZ testPoint)
        {
            XYZ offset = null;
            if (IsArc && rhs.IsArc)
            {
                double newRadius = rhs.Center.DistanceTo(rhs.StartPoint);
                double oldRadius = Center.DistanceTo(StartPoint);
                // For radii 5 (this) and 7 (rhs) this is 2, giving a length-2 vector along
                // Center→testPoint. A smaller rhs gives a negative value, which points back toward
                // the center.
                double offsetValue = newRadius - oldRadius;
                offset = (testPoint - Center).Normalize() * offsetValue;
            }
            else if (!IsArc && !rhs.IsArc)
            {
                // For lines testPoint is ignored, and the result is the same start-point shift
                // that IsParallel2ndOverlap uses.
                offset = Geometry.CalculateFootPoint(rhs.StartPoint, rhs.EndPoint, StartPoint) - StartPoint;
            }
            return offset;

        }
        private XYZ startPoint;
        private XYZ endPoint;
        private double bulge;
    }

    /// <summary>
    /// Maps curves, points and directions through a Transform and drops Z, giving results in the
    /// flattened plane that FindCurveInfo compares in.
    /// </summary>
    public class Locator
    {
        public static FindCurveInfo GetNewPosition(Curve curve, Transform transform,
                                                bool isMirrored)
        {
            FindCurveInfo fci = new FindCurveInfo(curve);

            return GetNewPosition(fci, transform, isMirrored);
        }

        public static XYZ GetNewPosition(XYZ ptLocation, Transform transform)
        {
            XYZ pt = ptLocation.TransformPoint(transform);
            return new XYZ(pt.X, pt.Y, 0);
        }

        /// <summary>
        /// Subtracting the transformed origin removes the translation. With a pure shift of
        /// (5,0,0), direction (1,2,3) maps to (6,2,0) − (5,0,0) = (1,2,0), with Z dropped.
        /// </summary>
        public static XYZ GetNewDirection(XYZ ptDirection, Transform transform)
        {
            XYZ ptOrigin = GetNewPosition(XYZ.Zero, transform);
            return GetNewPosition(ptDirection, transform) - ptOrigin;
        }

        /// <summary>
        /// For arcs the center comes from the untransformed ends and bulge and is then transformed.
        /// The bulge is recomputed from the new ends and that center.
        /// </summary>
        static FindCurveInfo GetNewPosition(FindCurveInfo fci, Transform transform,
                                         bool isMirrored)
        {
            XYZ startPoint = fci.StartPoint.TransformPoint(transform);
            XYZ endPoint = fci.EndPoint.TransformPoint(transform);

            // Z is dropped after the transform, so any height the transform adds is discarded.
            startPoint = new XYZ(startPoint.X, startPoint.Y, 0);
            endPoint = new XYZ(endPoint.X, endPoint.Y, 0);

            double bulge = 0;
            FindCurveInfo newCurve = null;

            if (fci.IsArc)
            {
                XYZ center = null;
                Geometry.GetCenterWithBulge(fci.StartPoint, fci.EndPoint, fci.Bulge, ref center);

                //Bulge need re calculat;
                center = center.TransformPoint(transform);
                // A mirror reverses the arc's turning direction, so mirrored results swap their
                // ends before the bulge is recomputed.
                if (isMirrored)
                {
                    bulge = Geometry.GetBulge(endPoint, startPoint, center, true);
                    newCurve = new FindCurveInfo(endPoint, startPoint, bulge);
                }
                else
                {
                    bulge = Geometry.GetBulge(startPoint, endPoint, center, true);
                    newCurve = new FindCurveInfo(startPoint, endPoint, bulge);
                }
            }
            else
            {
                // Straight segments keep bulge 0 and keep their ends in the original order even
                // when mirrored.
                newCurve = new FindCurveInfo(startPoint, endPoint, bulge);
            }

            return newCurve;
        }
    }

    public class MirrorOperater
    {
        /// <summary>
        /// Mirrors one element and copies the source's parameters onto every element that appears
        /// past the old count, returning null if none appear. With isCopy false the source is
        /// deleted only after its parameters have been copied.
        /// </summary>
        public static List<Element> MirrorElement(Document document, Element element, Plane plane, bool isCopy)
        {
            int oldCount = GetElementCount(document);
            ElementTransformUtils.MirrorElement(document, element.Id, plane);
            List<Element> ElementsAfter = GetElementsAfter(oldCount, document);
            if (ElementsAfter.Count < 1)
            {
                return null;
            }
            for (int i = 0; i < ElementsAfter.Count; ++i)
            {
                Element ele = ElementsAfter[i];
                ParameterCopier.CopyParameters(element, ref ele);
            }

            if (!isCopy)
            {
                document.Delete(element.Id);
            }

            return ElementsAfter;

        }
        /// <summary>
        /// Follows the same flow for one family instance and returns the first new element. If the
        /// instance has a sill height and bSetParamater is true, the sill height is set to 0 for
        /// the mirror and then written back to both the original and the copy.
        /// </summary>
        public static FamilyInstance MirrorParasiticElement(Document document, FamilyInstance instance, Plane plane, bool isCopy, bool bSetParamater = true)
        {
            double sillHeight = 0;
            bool isSillExist = ParameterCopier.GetSillHeightParam(instance, ref sillHeight);

            if (isSillExist&&bSetParamater)
            {
                ParameterCopier.SetSillHeightParam(ref instance, 0);
            }

            int oldCount = GetElementCount(document);
            ElementTransformUtils.MirrorElement(document,
                                    instance.Id, plane);

            List<Element> ElementsAfter = GetElementsAfter(oldCount, document);

            if (ElementsAfter.Count < 1)
            {
                return null;
            }

            FamilyInstance newInstance = ElementsAfter[0] as FamilyInstance;
            if (isSillExist&&bSetParamater)
            {
                ParameterCopier.SetSillHeightParam(ref newInstance, sillHeight);
                ParameterCopier.SetSillHeightParam(ref instance, sillHeight);
            }

            ParameterCopier.CopyParameters(instance, ref newInstance);

            if (!isCopy)
            {
                document.Delete(instance.Id);
            }

            return newInstance;
        }
        /// <summary>
        /// Counts only element instances, not element types, so a mirror that creates instances
        /// raises the count.
        /// </summary>
        private static FilteredElementCollector GetFilterElements(Document document)
        {
            return new FilteredElementCollector(document).WhereElementIsNotElementType();
        }
        public static int GetElementCount(Document document)
        {
            FilteredElementCollector eleCollector = GetFilterElements(document);
            return eleCollector.ToElements().Count;
        }
        /// <summary>
        /// Skips the first start elements in the collector's enumeration and returns the ids of the
        /// rest; with start 10 and 12 elements it returns the 11th and 12th. It picks out new
        /// elements only when the collector lists them after the older ones.
        /// </summary>
        public static List<ElementId> GetElementsIdAfter(int start, Document document)
        {
            List<ElementId> newElemtsIds = new List<ElementId>();
            FilteredElementCollector eleCollector = GetFilterElements(document);
            int elemCount = 0;
            foreach (Element elem in eleCollector)
            {
                elemCount++;
                if (start < elemCount)
                {
                    newElemtsIds.Add(elem.Id);
                }
            }
            return newElemtsIds;
        }
        /// <summary>
        /// Works the same way as GetElementsIdAfter but returns the elements instead of their ids.
        /// </summary>
        private static List<Element> GetElementsAfter(int start, Document document)
        {
            List<Element> newElemts = new List<Element>();
            FilteredElementCollector eleCollector = GetFilterElements(document);
            int elemCount = 0;
            foreach (Element elem in eleCollector)
            {
                elemCount++;
                if (start < elemCount)
                {
                    newElemts.Add(elem);
                }
            }
            return newElemts;
        }
    }
}
