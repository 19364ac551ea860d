/*
 * Builds a Legend of 2D curves from a family document. GetFamily2DImg picks a plan view through
 * GetFirstView, sorts that view's elements into symbolic curves, instances of four categories and
 * a wall, and keeps visible symbolic curves as black entries, falling back to the instances' type
 * geometry only when none qualify. A wall then adds construction rectangles at the extreme X
 * points through ExplodeViewsXZ and ConstructionLine, and the Column type adds extrusion outlines
 * through ExplodeViews3D. Any exception, a missing plan view or an empty result yields null.
 */
using NorvaDor;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System.Windows.Interop;
using Autodesk.Revit.UI;
namespace AlnoVia.Utils
{
    public class LegendCommon
    {
        /// <summary>
        /// 获取图示的曲线
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="sourceDocument"></param>
        /// <param name="type"></param>
        public static Legend GetFamily2DImg(UIApplication uiApp,Document sourceDocument, LegendType type)
        {
            // Everything runs inside one try, so any exception here or in the helpers called below
            // ends in a null return, just like an empty result.
            try
            {
                Legend legend = new Legend();
                List<CurList.CurveInfo> curves = new List<CurList.CurveInfo>();
                // Without a non-template floor or ceiling plan there is nothing to collect from,
                // so the method returns null at once.
                View firstView = GetFirstView(sourceDocument);
                if (firstView == null)
                    return null;
                List<Element> lineList = new List<Element>();
                List<Element> InstList = new List<Element>();
                // Only one wall is kept; if the view holds several, the last one the collector
                // returns wins.
                Element wallElem = null;

                foreach (Element item in new FilteredElementCollector(sourceDocument, firstView.Id).ToElements())
                {
                    // Elements without a category are skipped, which also keeps the Category.Id
                    // reads below from failing.
                    if (item.Category == null)
                        continue;
                    if (item is SymbolicCurve)
                        lineList.Add(item);
                    else if (item is FamilyInstance)
                    {
                        if (item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors ||
                            item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows ||
                            item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Columns ||
                            item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DetailComponents)
                            InstList.Add(item);
                    }
                    else if (item is Wall)//取墙元素中心线确定梁、柱位置
                        wallElem = item;
                }

                foreach (Element curElement in lineList)
                {
                // Each curve has its own try, so an element lacking the visibility parameter or a
                // LocationCurve is skipped without stopping the rest.
                try
                    {
                        int WorkPlane_Visibility = curElement.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM).AsInteger();
                        // The explicit -1 test matters because -1 has every bit set and would pass
                        // IsFront's mask check on its own.
                        if (!IsFront(WorkPlane_Visibility) || WorkPlane_Visibility == -1)
                            continue;

                        Curve curCurve = (curElement.Location as LocationCurve).Curve;
                        // Unbound curves are dropped here and wherever curves are collected, so
                        // every entry has the two endpoints ExplodeViewsXZ reads.
                        if (curCurve.IsBound)
                            curves.Add(new CurList.CurveInfo(curCurve, CurList.PenColor.PC_Black, 1));
                    }
                    catch (Exception) { }

                }

                Options options = new Options();
                // The geometry options take the family view found above, so the geometry returned
                // does not depend on which view the user has open.
                options.View = firstView;//revit 默认的是false，2D模型拿不到curves
                options.ComputeReferences = true;
                // Instance geometry is read only when no symbolic curve passed the filters, so a
                // family with both contributes only its symbolic curves.
                if (curves.Count == 0)
                {
                    foreach (FamilyInstance curElement in InstList)
                    {
                        bool isFront = false;
                        // Detail components are tested with IS_VISIBLE_PARAM and IsFront, other
                        // categories with GEOM_VISIBILITY_PARAM and IsBack; -1 is excluded in both
                        // branches.
                        if (curElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DetailComponents)
                        {
                            int WorkPlane_Visibility = curElement.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM).AsInteger();
                            if (IsFront(WorkPlane_Visibility) && WorkPlane_Visibility != -1)
                                isFront = true;
                        }
                        else
                        {
                            int WorkPlane_Visibility = curElement.get_Parameter(BuiltInParameter.GEOM_VISIBILITY_PARAM).AsInteger();
                            if (IsBack(WorkPlane_Visibility) && WorkPlane_Visibility != -1)
                                isFront = true;
                        }

                        if (isFront)
                        {
                            List<GeometryObject> objList = new List<GeometryObject>();
                            foreach (GeometryObject item in (curElement as FamilyInstance).Symbol.get_Geometry(options))
                                objList.Add(item);

                            foreach (GeometryObject geomObj in objList)
                            {
                                // Only top-level lines, arcs and solids are used; every other
                                // geometry object type is ignored.
                                if (geomObj is Arc || geomObj is Line)
                                {
                                    Curve curve = geomObj as Curve;
                                    if (curve.IsBound)
                                        curves.Add(new CurList.CurveInfo(curve, CurList.PenColor.PC_Black, 1));
                                }
                                else if (geomObj is Solid)
                                {
                                    Solid solid = geomObj as Solid;
                                    if (solid != null)
                                    {
                                        foreach (Edge iEdge in solid.Edges)
                                        {
                                            Curve curve = iEdge.AsCurve();
                                            if (curve.IsBound)
                                                curves.Add(new CurList.CurveInfo(curve, CurList.PenColor.PC_Black, 1));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (wallElem != null)
                    curves = ExplodeViewsXZ(curves, wallElem);//通过墙取中心线 辅助显示梁，柱位置
                // Extrusion outlines are added for the Column type only and after the wall
                // rectangles, so they take no part in the extreme-point search.
                if(type == LegendType.Column)
                    ExplodeViews3D(sourceDocument, firstView, options, ref curves);//从3D视图获取图范围线
                legend.Curves = curves;
                if (curves.Count == 0)
                    return null;
                return legend;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Projects both endpoints of every curve onto the wall's location line and, at each
        /// curve's start height, intersects a copy of that line with the curve; the smallest-X and
        /// largest-X of all these points each get a construction rectangle. A non-Line wall
        /// location or an empty curve list throws, so GetFamily2DImg returns null.
        /// </summary>
        private static List<CurList.CurveInfo> ExplodeViewsXZ(List<CurList.CurveInfo> curves, Element wallElem)
        {
            List<XYZ> leftPtList = new List<XYZ>();
            Line wallCenter = (wallElem.Location as LocationCurve).Curve as Line;
            XYZ p0 = wallCenter.GetEndPoint(0);
            XYZ p1 = wallCenter.GetEndPoint(1);
            Line wallCenterNew;
            foreach (CurList.CurveInfo curInfo in curves)
            {
                Curve curve = curInfo.CurveObj;
                //curve 两点投影到墙center上
                XYZ p2 = wallCenter.Project(curve.GetEndPoint(0)).XYZPoint;
                XYZ p3 = wallCenter.Project(curve.GetEndPoint(1)).XYZPoint;
                leftPtList.Add(p2);
                leftPtList.Add(p3);

                IntersectionResultArray iResult;
                // The copy keeps the wall line's plan endpoints but takes the curve's start Z, so
                // the intersection is tested at the curve's own height.
                wallCenterNew = Line.CreateBound(new XYZ(p0.X,p0.Y,curve.GetEndPoint(0).Z), new XYZ(p1.X, p1.Y, curve.GetEndPoint(0).Z));
                //参考线与传入的曲线集做交
                if (wallCenterNew.Intersect(curve, out iResult) == SetComparisonResult.Overlap)
                {
                    foreach (IntersectionResult item in iResult)
                    {
                        leftPtList.Add(item.XYZPoint);//取相交点集
                    }
                }
            }
            // The order uses X alone, so the extremes are the leftmost and rightmost points in
            // model X whatever the wall's direction.
            leftPtList.Sort(new XYZComparer());//按照点的x坐标排序
            //排序后的顶点
            XYZ firstPt = leftPtList[0];
            XYZ lastPt = leftPtList[leftPtList.Count - 1];

            ConstructionLine(wallElem, wallCenter, firstPt, ref curves);
            // The first rectangle extends toward -X from the leftmost point and the second toward
            // +X from the rightmost, so they flank the collected extent.
            ConstructionLine(wallElem, wallCenter, lastPt, ref curves, true);
            return curves;
        }

        /// <summary>
        /// Two passes over all views: the first non-template floor plan wins, and only without one
        /// does a second pass take the first non-template ceiling plan; otherwise null.
        /// </summary>
        private static View GetFirstView(Document doc)
        {
            //查找楼层平面或者天花板平面
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            FilteredElementIterator iter = collector.OfClass(typeof(View)).GetElementIterator();
            iter.Reset();
            View firstView = null;
            while (iter.MoveNext())
            {
                View tempView = iter.Current as View;
                if (tempView != null && !tempView.IsTemplate && tempView.ViewType == ViewType.FloorPlan)
                {
                    firstView = tempView;
                    break;
                }
            }
            if (firstView == null)
            {
                iter.Reset();
                while (iter.MoveNext())
                {
                    View tempView = iter.Current as View;
                    if (tempView != null && !tempView.IsTemplate && tempView.ViewType == ViewType.CeilingPlan)
                    {
                        firstView = tempView;
                        break;
                    }
                }
            }
            return firstView;
        }

        /// <summary>
        /// Appends to the caller's list every bound edge with equal endpoint Z from planar faces
        /// whose FaceNormal() is almost +Z, taken from the solids of each extrusion in the plan
        /// view; other faces are skipped.
        /// </summary>
        private static void ExplodeViews3D(Document doc, View firstView, Options options, ref List<CurList.CurveInfo> curves)
        {
            List<Element> extrusionList = new List<Element>();
            foreach (Element item in new FilteredElementCollector(doc, firstView.Id).ToElements())
            {
                if (item is Extrusion)//图框
                    extrusionList.Add(item);
            }
            foreach (Element curElem in extrusionList)
            {
                GeometryElement geoElem = curElem.get_Geometry(options);
                List<GeometryObject> objList = new List<GeometryObject>();
                foreach (var item in geoElem)
                    objList.Add(item);
                foreach (GeometryObject geomObj in objList)
                {
                    if (geomObj is Solid)
                    {
                        foreach (Face iFace in (geomObj as Solid).Faces)
                        {
                            PlanarFace iPlanarFace = iFace as PlanarFace;
                            if (iPlanarFace != null && iPlanarFace.FaceNormal().IsAlmostEqualTo(XYZ.BasisZ))
                            {
                                foreach (EdgeArray edgeArray in iPlanarFace.EdgeLoops)
                                {
                                    foreach (Edge edge in edgeArray)
                                    {
                                        Curve curve = edge.AsCurve();
                                        //等标高的线，在2d图例中使用
                                        if (Geometry.IsEqual(curve.GetEndPoint(0).Z, curve.GetEndPoint(1).Z))
                                        {
                                            if (curve.IsBound)
                                                curves.Add(new CurList.CurveInfo(curve, CurList.PenColor.PC_Black, 1));
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds four lines forming a rectangle aligned to model X and Y, with long edges at plus
        /// and minus half the wall width in Y and a span of 3 along X. Example: firstPt (10,0,0),
        /// width 0.5, not last: corners (7,±0.25) and (10,±0.25); with isLast the span runs from 10
        /// to 13.
        /// </summary>
        private static void ConstructionLine(Element wallElem, Line wallCenter, XYZ firstPt, ref List<CurList.CurveInfo> curves, bool isLast = false)
        {
            double wallWidth = (wallElem as Wall).Width / 2;
            double offset = 3;//根据外观，偏移为3
            XYZ topPt = null;
            XYZ bottomPt = null;
            XYZ leftTopPt = null;
            XYZ leftBottomPt = null;
            if (!isLast)
            {
                topPt = firstPt + XYZ.BasisY * wallWidth;
                bottomPt = firstPt + -XYZ.BasisY * wallWidth;
                leftTopPt = topPt + -XYZ.BasisX * offset;
                leftBottomPt = bottomPt + -XYZ.BasisX * offset;
            }
            else
            {
                leftTopPt = firstPt + XYZ.BasisY * wallWidth;
                leftBottomPt = firstPt + -XYZ.BasisY * wallWidth;
                topPt = leftTopPt + XYZ.BasisX * offset;
                bottomPt = leftBottomPt + XYZ.BasisX * offset;
            }
            curves.Add(new CurList.CurveInfo(Line.CreateBound(leftTopPt, topPt), CurList.PenColor.PC_Black, 1));
            curves.Add(new CurList.CurveInfo(Line.CreateBound(leftBottomPt, bottomPt), CurList.PenColor.PC_Black, 1));
            curves.Add(new CurList.CurveInfo(Line.CreateBound(leftTopPt, leftBottomPt), CurList.PenColor.PC_Black, 1));
            curves.Add(new CurList.CurveInfo(Line.CreateBound(topPt, bottomPt), CurList.PenColor.PC_Black, 1));
        }

        /// <summary>
        /// Compares X only; points with equal X compare as 0, and List.Sort does not keep their
        /// input order.
        /// </summary>
        internal class XYZComparer : IComparer<XYZ>
        {
            public int Compare(XYZ a, XYZ b)
            {
                return a.X.CompareTo(b.X);
            }
        }



        /// <summary>
        /// 判断是否为正视图，是则可以
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        static bool IsBack(int value)
        {
            // Every bit of the mask must be set in value and extra bits do not matter, so -1
            // passes too, which is why callers test -1 separately.
            if ((value & 8206) == 8206) //平面图
                return true;
            return false;
        }

        static bool IsFront(int value)
        {
            // Same all-bits test as IsBack, here with a single-bit mask; -1 also passes.
            if ((value & 8192) == 8192) //平面图
                return true;

            return false;
        }

    }

}
