/*
 * Finds intersection points in plan, either between straight wall location lines or between grid
 * lines; OpeningViewDataSetForm.BRadSelGrid chooses which. TryCollectOpeningData stores the view
 * heights and runs a two-step path. First it gathers curves, from host elements as they are and
 * from linked items transformed into host coordinates. Then it tests each unordered pair of
 * non-cyclic curves and records every hit in a dictionary the caller supplies, keyed by the
 * intersection point. The viewHeights field is set by TryCollectOpeningData and read by
 * GetTypWidth, so the wall path relies on that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using BrideRex;

namespace WallOpeningAnalysis
{
    class WallOpeningAnalyzer
    {
      
        /// <summary>
        /// Holds the heights from the last TryCollectOpeningData call; GetTypWidth passes it to the
        /// view-range filter helper.
        /// </summary>
        List<double> viewHeights = null;


        public bool TryCollectOpeningData(Autodesk.Revit.DB.Document doc, ViewPlan viewPlan, List<double> lstViewHeights, ref Dictionary<XYZ, DataWall>  IntersectingWalls  , ref Dictionary<XYZ, List<Curve>> DicInterCurves)
        {
            viewHeights = lstViewHeights;
            // Each call fills only one of the two dictionaries; the other one is left untouched.
            if (!OpeningViewDataSetForm.BRadSelGrid)  //墙
            {
                Dictionary<Curve, double> iCurTypeWall = new Dictionary<Curve, double>();
                // Either step failing returns false at once; points already added before a failure
                // stay in the caller's dictionary.
                if (!GetTypWidth(doc, viewPlan, ref iCurTypeWall))
                    return false;

                if (!GetIntTypWidth(iCurTypeWall, ref IntersectingWalls))
                    return false;
            }
            else   //轴网
            {
                List<Curve> iCurTypeGrid = new List<Curve>();
                if (!Get_Grid(doc, ref iCurTypeGrid))
                    return false;
                if (!Get_IntGrid(iCurTypeGrid, ref DicInterCurves))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 获取所有轴线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="iCurTypeGrid"></param>
        /// <returns></returns>
        bool Get_Grid(Autodesk.Revit.DB.Document doc, ref List<Curve> iCurTypeGrid)
        {
            // Each result bean pairs an element with UseLinkeInstance; a non-null instance means
            // the curve must go through GetTotalTransform before use.
            VelbeNex.ElementSearchUtility.LinkDocumentSuite.FilteredElementCollectorLinkDocument FEC = new VelbeNex.ElementSearchUtility.LinkDocumentSuite.FilteredElementCollectorLinkDocument(doc);
            List<VelbeNex.ElementSearchUtility.LinkDocumentSuite.BaseLinkDocumentResultBean> selGrid = null;
            selGrid = FEC.OfCalss(typeof(Grid)).OfCategory(BuiltInCategory.OST_Grids).ToBeans();
            if (selGrid.Count < 0)
            {
                return false;
            }
            Curve zxCurve = null;
            foreach (var eachBean in selGrid)
            {
                Grid strWall = eachBean.UseElement as Grid;
                if (strWall != null)
                {
                    // Host grids are used as they are; a linked grid whose total transform is null
                    // is dropped.
                    if (eachBean.UseLinkeInstance == null)
                    {
                        zxCurve = strWall.Curve;
                        iCurTypeGrid.Add(zxCurve);
                    }
                    else
                    {
                        var linkTrans = eachBean.GetTotalTransform();
                        if (linkTrans != null)
                        {
                            zxCurve = strWall.Curve;
                            zxCurve = zxCurve.CreateTransformed(linkTrans);
                            iCurTypeGrid.Add(zxCurve);
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 获取轴线相交
        /// </summary>
        bool Get_IntGrid(List<Curve> iCurTypeWall, ref Dictionary<XYZ, List<Curve>> IntersectingWalls)
        {
            try
            {
                if (IntersectingWalls == null)
                {
                    return false;
                }
                //循环墙线
                XYZ pIntersects = null;  //找到相交的点
                // j starts at i + 1, so each unordered pair is tested once; 4 grids give 6 tests.
                for (int i = 0; i < iCurTypeWall.Count; i++)
                {
                    // Cyclic curves are skipped both as the first and as the second member of a
                    // pair.
                    if (iCurTypeWall[i].IsCyclic == false)//非封闭墙
                    {
                        WelviVio.Revit.HYCurve curve = new WelviVio.Revit.HYCurve(iCurTypeWall[i]);
                        for (int j = i + 1; j < iCurTypeWall.Count; j++)
                        {
                            if (iCurTypeWall[j].IsCyclic == false)//非封闭墙
                            {
                                List<Curve> iCurlist = new List<Curve>();
                                pIntersects = curve.IntersectionPoint(iCurTypeWall[j]);  //找到相交的点
                                if (pIntersects != null)
                                {
                                    iCurlist.Add(iCurTypeWall[i]);
                                    iCurlist.Add(iCurTypeWall[j]);
                                    // An exception from the intersection call or from Add is
                                    // caught below and turns into false.
                                    IntersectingWalls.Add(pIntersects, iCurlist);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

                return false;
            }

            return true;
        }


        /// <summary>
        /// 获取符合条件的墙
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="viewPlan"></param>
        /// <param name="iCurTypeWall"></param>
        /// <returns></returns>
        bool GetTypWidth(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ViewPlan viewPlan, ref Dictionary<Autodesk.Revit.DB.Curve, double> iCurTypeWall)

        {
            BoundingBoxIntersectsFilter boxFilter = null;
            // The helper fills boxFilter from the plan view and the stored heights; the collector
            // is then limited by it, so only walls that pass it are gathered.
            Geometry2.GeometryHelper.SetViewRangeFilter(viewPlan, viewHeights, ref boxFilter, true);
            VelbeNex.ElementSearchUtility.LinkDocumentSuite.FilteredElementCollectorLinkDocument FEC = new VelbeNex.ElementSearchUtility.LinkDocumentSuite.FilteredElementCollectorLinkDocument(doc);
            FEC.AddViewLimit(boxFilter);

            List<VelbeNex.ElementSearchUtility.LinkDocumentSuite.BaseLinkDocumentResultBean> selwall =  FEC.OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType().ToBeans();
            // An empty wall result counts as failure, so the wall path returns false before any
            // intersection test.
            if (selwall != null && selwall.Count < 1)
            {
                return false;
            }
            
            foreach (var eachBean in selwall)
            {
                Wall strWall = eachBean.UseElement as Wall;
                // Stacked and curtain wall types are excluded; the thickness is read before the
                // location curve is checked for being a Line.
                if (strWall != null && strWall.WallType.Kind != WallKind.Stacked && strWall.WallType.Kind != WallKind.Curtain)
                {
                    double thickness = Geometry2.GeometryHelper.GetWallThickness(strWall);
                    if (eachBean.UseLinkeInstance == null)
                    {
                        Curve curve = (strWall.Location as LocationCurve).Curve;
                        // Only Line locations are kept, so arc walls are left out of intersection
                        // testing.
                        if (curve is Line)//筛选直线墙
                        {
                            iCurTypeWall.Add(curve, thickness);
                        }
                    }
                    else
                    {
                        var linkTrans = eachBean.GetTotalTransform();
                        Curve curve = (strWall.Location as LocationCurve).Curve;
                        if (linkTrans != null)
                        {
                            // Linked curves are transformed before the Line check, so they are
                            // stored in host coordinates.
                            curve = curve.CreateTransformed(linkTrans);
                            if (curve is Line)//筛选直线墙
                            {
                                iCurTypeWall.Add(curve, thickness);
                            }
                        }

                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 获取墙相交
        /// </summary>
        bool GetIntTypWidth(Dictionary<Curve, double> iCurTypeWall, ref Dictionary<XYZ, DataWall> IntersectingWalls)
        {
            try
            {
                if (IntersectingWalls == null)
                {
                    return false;
                }
                //循环墙线
                XYZ pIntersects = null;  //找到相交的点

                // ElementAt walks the dictionary's enumeration order, so i and j index the same
                // sequence on every pass.
                for (int i = 0; i < iCurTypeWall.Count; i++)
                {
                    var eTmp1 = iCurTypeWall.ElementAt(i);
                    WelviVio.Revit.HYCurve curve = new WelviVio.Revit.HYCurve(eTmp1.Key);
                    if (eTmp1.Key.IsCyclic == false)//非封闭墙
                    {
                        for (int j = i + 1; j < iCurTypeWall.Count; j++)
                        {
                            // A new DataWall is made for each pair but stored only when an
                            // intersection point is found.
                            DataWall dataWall = new DataWall();
                            var eTmp2 = iCurTypeWall.ElementAt(j);
                            if (eTmp2.Key.IsCyclic == false)//非封闭墙
                            {
                                pIntersects = curve.IntersectionPoint(eTmp2.Key);  //找到相交的点
                                if (pIntersects != null)
                                {
                                    // The first and second curve keep their pair order, and each
                                    // thickness goes with its own curve: for values 0.5 and 0.33,
                                    // dFirstWallWidth is 0.5 and dSecondWallWidth is 0.33.
                                    dataWall.curvrFirst = eTmp1.Key;
                                    dataWall.curveSecond = eTmp2.Key;
                                    dataWall.dFirstWallWidth = eTmp1.Value;
                                    dataWall.dSecondWallWidth = eTmp2.Value;
                                    IntersectingWalls.Add(pIntersects, dataWall);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

                return false;
            }

            return true;
        }
    }
}
