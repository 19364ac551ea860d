/*
 * Builds a network of straight connector lines over a set of walkable boundary curves, then finds
 * a route between a start and an end point. The constructor joins endpoints of different boundary
 * curves. SetStartPoint and SetEndPoint add lines from each point to the boundary curves' start
 * points, cached per endpoint. Every candidate line is filtered the same way: it is rejected if it
 * overlaps a blocked curve, if the midpoint predicate refuses its midpoint, or if it crosses a
 * boundary curve away from its own ends. TryCalculate returns the direct segment when it survives
 * that filter, and otherwise hands all collected curves to the path-search delegate, so both
 * endpoints must be set first.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.ShortPathSuite
{
    public class BaseWapMapCalculater<X> where X : BaseEndPointPacker
    {
        /// <summary>
        /// Path search used when the direct segment is rejected; CalculatePath restores
        /// CalculaterEdge if this has been set to null.
        /// </summary>
        protected GenericShortWayCalculatDel<X> m_useCalculaterDel;
        /// <summary>
        /// Optional filter on a candidate line's midpoint; when null, every midpoint passes.
        /// </summary>
        protected MidPointUsefulDel m_useMidPointDel;
        /// <summary>
        /// Distance within which two points count as the same in the endpoint and intersection
        /// comparisons that pass a tolerance.
        /// </summary>
        protected double m_dUseTolerance = 0.00001;
        /// <summary>
        /// Slot 0 holds the start point and slot 1 the end point; both stay null until the setters
        /// run.
        /// </summary>
        protected List<X> m_lstEndPoints = new List<X>() { null, null };
        /// <summary>
        /// Connector lines for the start (slot 0) and the end (slot 1); CalculaterAllCurve
        /// enumerates both slots, so both endpoints must be set before a path is calculated.
        /// </summary>
        protected List<List<BaseCurveBean>> m_lstWayMap = new List<List<BaseCurveBean>>() { null, null };
        protected UseGraphCalculater m_useCalculater = new UseGraphCalculater();
        protected List<BaseCurveBean> m_lstAllCanGoBoundaryCurves = new List<BaseCurveBean>();
        protected List<BaseCurveBean> m_lstAllCanNotGoCurves = new List<BaseCurveBean>();


        /// <summary>
        /// Filtered lines between endpoints of different boundary curves, filled by the public
        /// constructor.
        /// </summary>
        protected List<BaseCurveBean> m_lstAllCanGoBuildingLinkCurve = new List<BaseCurveBean>();
        /// <summary>
        /// Filtered connector lines per start point, keyed as the dictionary compares X; setting a
        /// start that is already a key reuses its lines without rebuilding them.
        /// </summary>
        protected Dictionary<X, List<BaseCurveBean>> m_dicStartPointCurves = new Dictionary<X, List<BaseCurveBean>>();
        
        /// <summary>
        /// The same cache for end points, kept apart from the start cache so each slot has its own
        /// entries.
        /// </summary>
        protected Dictionary<X, List<BaseCurveBean>> m_dicEndPointCurves = new Dictionary<X, List<BaseCurveBean>>();

        /// <summary>
        /// Sets only the default search; the curve lists stay empty and the midpoint filter stays
        /// null.
        /// </summary>
        protected BaseWapMapCalculater()
        {
            m_useCalculaterDel = CalculaterEdge;
        }
        /// <summary>
        /// The input curves are copied into new lists, so adding to or removing from the caller's
        /// lists later does not change this instance.
        /// </summary>
        public BaseWapMapCalculater(List<BaseCurveBean> lstInputAllCanGoCurve, List<BaseCurveBean> lstInputAllCanNotGoCurve, MidPointUsefulDel inputDel)
        {
            m_useCalculaterDel = CalculaterEdge;
            m_lstAllCanNotGoCurves = new List<BaseCurveBean>();
            m_lstAllCanNotGoCurves.AddRange(lstInputAllCanNotGoCurve);
            m_lstAllCanGoBoundaryCurves = new List<BaseCurveBean>();
            m_lstAllCanGoBoundaryCurves.AddRange(lstInputAllCanGoCurve);

            List<XYZPoint> lstUse = new List<XYZPoint>();
            List<Line> lstLinks = new List<Line>();
            int nId = 0;

            m_useMidPointDel = inputDel;

            // Each boundary curve contributes both of its endpoints, tagged with the curve's index
            // so that CalculaterLinkWay can skip pairs from the same curve; for curves A and B
            // this gives a0 and a1 with flag 0, and b0 and b1 with flag 1.
            foreach (BaseCurveBean use in m_lstAllCanGoBoundaryCurves)
            {
                for (int nI = 0; nI < 2; nI++)
                {
                    lstUse.Add(new XYZPoint(use.ThisCurve.GetEndPoint(nI), nId));
                }
                nId++;
            }
            // lstLinks starts empty and collects the candidate lines before they are filtered into
            // m_lstAllCanGoBuildingLinkCurve.
            CalculaterLinkWay(lstUse, lstLinks);
        }
        public void SetStartPoint(X inputStartPoint)
        {
            SetUseEndPoint(inputStartPoint, 0);
        }
        public void SetEndPoint(X inputEndPoint)
        {
            SetUseEndPoint(inputEndPoint, 1);
        }
        /// <summary>
        /// Returns false with a null result when the endpoints coincide or no route is found; on
        /// success the result carries both endpoints and the route points.
        /// </summary>
        public bool TryCalculate(out ResultBean result)
        {
            result = null;
            CalculatePath(out List<XYZ> lstUsePoints, out bool returnValue);
            if (returnValue)
            {
                result = new ResultBean(m_lstEndPoints[0], m_lstEndPoints[1], lstUsePoints);
            }
            return returnValue;
        }

        /// <summary>
        /// Forms a candidate line for every unordered pair of points from different curves; with
        /// the four points above that is a0-b0, a0-b1, a1-b0 and a1-b1. Coincident pairs are
        /// skipped, and a pair for which Line.CreateBound throws, for example because the points
        /// are too close, is silently dropped.
        /// </summary>
        protected void CalculaterLinkWay(List<XYZPoint> lstXYZPoint, List<Line> lstLine)
        {
            for (int nI = 0; nI < lstXYZPoint.Count; nI++)
            {
                XYZPoint currentPoint = lstXYZPoint[nI];
                for (int nJ = nI + 1; nJ < lstXYZPoint.Count; nJ++)
                {
                    XYZPoint useOjb = lstXYZPoint[nJ];
                    if (currentPoint.nFlag == useOjb.nFlag || currentPoint.point.IsAlmostEqualTo(useOjb.point))
                    {
                        continue;
                    }
                    try
                    {
                        Line lineBounder = Line.CreateBound(currentPoint.point, useOjb.point);
                        lstLine.Add(lineBounder);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            AddBuildingLinkCurves(lstLine);
        }
        /// <summary>
        /// The curve list holds both endpoints' connector lines, the curve-to-curve links and the
        /// boundary curves, in that order.
        /// </summary>
        protected void CalculatePath(out List<XYZ> lstPoints, out bool returnValue)
        {
            List<Curve> lstCurveOfAll = CalculaterAllCurve(m_lstWayMap, m_lstAllCanGoBuildingLinkCurve, m_lstAllCanGoBoundaryCurves);
            returnValue = false;
            lstPoints = null;
            // Coincident endpoints give false with a null point list rather than a zero-length
            // route.
            if (m_lstEndPoints[0].UseEndPoint.IsAlmostEqualTo(m_lstEndPoints[1].UseEndPoint, m_dUseTolerance))
            {
                return;
            }
            // The straight segment goes through the same filter as the connector lines; if it
            // survives, the route is just the two endpoints and no graph search runs.
            Line lineForTest = Line.CreateBound(m_lstEndPoints[0].UseEndPoint, m_lstEndPoints[1].UseEndPoint);

            List<BaseCurveBean> lstValid = CalculateUsableCurve(new List<Line>() { lineForTest });
            if (lstValid.Count != 0)
            {
                returnValue = true;
                lstPoints = new List<XYZ> { m_lstEndPoints[0].UseEndPoint, m_lstEndPoints[1].UseEndPoint };
                return;
            }
            if (m_useCalculaterDel == null)
            {
                m_useCalculaterDel = CalculaterEdge;
            }
            returnValue = m_useCalculaterDel(m_lstEndPoints[0], m_lstEndPoints[1], lstCurveOfAll, out lstPoints);
        }
        private List<Curve> CalculaterAllCurve(List<List<BaseCurveBean>> lstWayMap, List<BaseCurveBean> lstFirstWayPoint, List<BaseCurveBean> lstEndPoints)
        {
            List<Curve> lstCurves = new List<Curve>();

            foreach (List<BaseCurveBean> useBaseCurveBean in lstWayMap)
            {
                foreach (BaseCurveBean baseCurveBean in useBaseCurveBean)
                {
                    lstCurves.Add(baseCurveBean.ThisCurve);
                }
            }
            foreach (BaseCurveBean baseCurveBean in lstFirstWayPoint)
            {
                lstCurves.Add(baseCurveBean.ThisCurve);
            }
            foreach (BaseCurveBean baseCurveBean in lstEndPoints)
            {
                lstCurves.Add(baseCurveBean.ThisCurve);
            }
            return lstCurves;
        }
        /// <summary>
        /// Index 0 is the start and 1 is the end; both the endpoint slot and the way-map slot for
        /// that index are updated, and cached lines are reused when present.
        /// </summary>
        private void SetUseEndPoint(X inputEndPoint, int nIndex)
        {
            m_lstEndPoints[nIndex] = inputEndPoint;
            List<Line> lstLines = new List<Line>();
            List<XYZ> lstAll = new List<XYZ>();
            Dictionary<X, List<BaseCurveBean>> dicCurve;
            if (nIndex == 0)
            {
                dicCurve = m_dicStartPointCurves;
            }
            else
            {
                dicCurve = m_dicEndPointCurves;
            }
            if (dicCurve.ContainsKey(inputEndPoint))
            {
                SetWayMap(nIndex, dicCurve, inputEndPoint);
                return;
            }
            // Only the first endpoint of each boundary curve is a target, so three boundary curves
            // give up to three candidate lines; a target within m_dUseTolerance of the endpoint is
            // skipped because a zero-length line cannot be bound.
            foreach (BaseCurveBean item in m_lstAllCanGoBoundaryCurves)
            {
                lstAll.Add(item.ThisCurve.GetEndPoint(0));
            }
            foreach (XYZ point in lstAll)
            {
                if (inputEndPoint.UseEndPoint.IsAlmostEqualTo(point, m_dUseTolerance))
                {
                    continue;
                }
                Line lineBounder = Line.CreateBound(inputEndPoint.UseEndPoint, point);
                lstLines.Add(lineBounder);
            }

            dicCurve.Add(inputEndPoint, CalculateUsableCurve(lstLines));
            SetWayMap(nIndex, dicCurve, inputEndPoint);
        }
        /// <summary>
        /// Does nothing when the endpoint has no cache entry; SetUseEndPoint always adds the entry
        /// before calling this.
        /// </summary>
        private void SetWayMap(int nIndex, Dictionary<X, List<BaseCurveBean>> dicCurve, X inputEndPoint)
        {
            if (dicCurve.ContainsKey(inputEndPoint))
            {
                m_lstWayMap[nIndex] = dicCurve[inputEndPoint];
            }
        }
        /// <summary>
        /// Applies the blocked-curve filter first, then runs the midpoint and boundary-crossing
        /// filter on the lines that survive.
        /// </summary>
        private List<BaseCurveBean> CalculateUsableCurve(List<Line> lstLines)
        {
            List<Line> lstCanBelievve = CalculaterIntersectMultiCurveLine(lstLines);

            return CalculateBoundaryUsableCurve(lstCanBelievve);
        }
        /// <summary>
        /// A line is kept only when the midpoint filter accepts it and no boundary curve crosses it
        /// away from its ends. bIntersect starts false, so with no boundary curves the inner loop
        /// never runs and every line is dropped.
        /// </summary>
        private List<BaseCurveBean> CalculateBoundaryUsableCurve(List<Line> lstLinks)
        {
            List<BaseCurveBean> lstReturn = new List<BaseCurveBean>();
            bool bIntersect = false;
            XYZ point;

            foreach (Line useLine in lstLinks)
            {
                bIntersect = false;
                // A normalized parameter of 0.5 gives the line's midpoint.
                point = useLine.Evaluate(0.5, true);
                if (m_useMidPointDel == null || m_useMidPointDel(point))
                {
                    foreach (BaseCurveBean oBean in m_lstAllCanGoBoundaryCurves)
                    {
                        SetComparisonResult iResult = useLine.Intersect(oBean.ThisCurve, out IntersectionResultArray intersectionResultArray);
                        // The first boundary curve that rejects the line stops the scan and leaves
                        // bIntersect false.
                        bIntersect = RedirectToClosePoint(iResult, intersectionResultArray, useLine.GetEndPoint(0), useLine.GetEndPoint(1));
                        if (!bIntersect)
                        {
                            break;
                        }
                    }
                    if (bIntersect)
                    {
                        lstReturn.Add(new BaseCurveBean(useLine, true, false));
                    }
                }
            }
            return lstReturn;
        }
        private void AddBuildingLinkCurves(List<Line> lstLinks)
        {

            List<BaseCurveBean> lstUseable = CalculateUsableCurve(lstLinks);
            m_lstAllCanGoBuildingLinkCurve.AddRange(lstUseable);
        }

        /// <summary>
        /// Keeps each line that does not overlap any blocked curve; the first Overlap result
        /// rejects it.
        /// </summary>
        private List<Line> CalculaterIntersectMultiCurveLine(List<Line> lstLines)
        {
            List<Line> lstReturn = new List<Line>();
            bool bIntersect = false;

            foreach (Line useLine in lstLines)
            {
                bIntersect = true;
                foreach (BaseCurveBean oBean in m_lstAllCanNotGoCurves)
                {
                    // Any result other than Overlap is accepted, so touching or collinear contact
                    // with a blocked curve does not reject the line. With an empty blocked list
                    // the loop never runs and every line is accepted.
                    if (useLine.Intersect(oBean.ThisCurve) != SetComparisonResult.Overlap)
                    {
                        bIntersect = true;
                        continue;
                    }
                    else
                    {
                        bIntersect = false;
                        break;
                    }
                }
                if (bIntersect)
                {
                    lstReturn.Add(useLine);
                }
            }
            return lstReturn;
        }
        /// <summary>
        /// Returns false only for an Overlap whose first intersection point lies away from both
        /// line ends; Disjoint and all other results pass, and only the first entry of the array is
        /// checked. For a line P-Q that crosses a boundary at an interior point R it returns false,
        /// while a line that meets the boundary exactly at Q returns true.
        /// </summary>
        private bool RedirectToClosePoint(SetComparisonResult iResult, IntersectionResultArray intersectionResultArray, XYZ pointA, XYZ pointB)
        {
            bool bIntersect2 = true;
            //不接触
            if (iResult != SetComparisonResult.Disjoint)
            {
                //交错
                if (iResult == SetComparisonResult.Overlap)
                {
                    if (!pointA.IsAlmostEqualTo(intersectionResultArray[0].XYZPoint, m_dUseTolerance)
                        && !pointB.IsAlmostEqualTo(intersectionResultArray[0].XYZPoint, m_dUseTolerance)
                        )
                    {
                        bIntersect2 = false;
                    }
                }
            }
            return bIntersect2;
        }

        /// <summary>
        /// The default search runs UseGraphCalculater between the two endpoints' points over the
        /// collected curves.
        /// </summary>
        private bool CalculaterEdge(X startPoint, X endPoint, List<Curve> lstAllCanGoCurve, out List<XYZ> ptsAll)
        {
            return m_useCalculater.TryCalculateShortestPath(startPoint.UseEndPoint, endPoint.UseEndPoint, lstAllCanGoCurve, out ptsAll);
        }
    }
}
