/*
 * Turns a closed chain of Revit curves into a loop offset by a distance given in millimetres, and
 * finds closed loops formed by walls. GetOuterOffsetCurves runs the steps in order. MergeCurves
 * joins neighbouring curves that combine, and GetOffsetCurves shifts each curve sideways after
 * EdgeLoopAnalyser judges which way the loop turns. GetLinkCurves then trims or bridges the
 * shifted pieces so they meet end to end, and GetOuterClosedAreaCurves hands the result to
 * StructureLoopSearcher. The wall methods pass wall location curves, with half the wall width on
 * each side, to the same searcher, and GetOuterWallByPoint picks the first loop that contains a
 * given point.
 */
using NorvaDor;
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using AlnoVia.Utils;
using VelbeNex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TopologySearch;

namespace AlnoVia.Common
{
    /// <summary>
    /// 曲线列表类
    /// </summary>
    public class CurveListHandle
    {
        /// <summary>
        /// 获取曲线闭合区域的向外偏移的曲线列表
        /// </summary>
        /// <param name="oriCurves">曲线闭合区域</param>
        /// <param name="offset">正偏移为区域外偏移，负偏移为区域内偏移</param>
        /// <returns>闭合的曲线列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Curve> GetOuterOffsetCurves(ExternalCommandData cmdData, List<Curve> oriCurves, double offset)
        {
            // With fewer than three curves null is returned before any work, so callers must
            // handle null here and at each later failure.
            if (oriCurves.Count < 3)
            {
                return null;
            }
            var uiApp = cmdData.Application;
            // The sign of offset is dropped, so -500 and 500 both give a 500 mm magnitude; the
            // side the curves move to is decided later from the loop's turning direction.
            if (offset < 0.0)
            {
                offset = -offset;
            }
            // Revit geometry works in feet, so the magnitude is converted before it reaches the
            // offset calls.
            offset = AssistFunc.mmToFeet(offset);

            // 合并共线曲线
            var mergeCurves = MergeCurves(uiApp, oriCurves);

            // 对各曲线向外偏移得到新的偏移曲线列表
            var offsetCurves = GetOffsetCurves(uiApp, mergeCurves, offset);
            // Null here means JudgeRightHandwise could not settle the loop's direction from the
            // curves' start points.
            if (offsetCurves == null)
            {
                return null;
            }

            // 相邻的曲线进行关联，使曲线首位相连
            var resultCurves = GetLinkCurves(uiApp, offsetCurves);

            // Only the first loop from the searcher is returned; an empty result returns null.
            var loops = GetOuterClosedAreaCurves(cmdData, resultCurves);
            if (loops == null || loops.Count == 0)
            {
                return null;
            }
            return loops[0];
        }

        /// <summary>
        /// 合并相连曲线列表中的共线曲线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Curve> MergeCurves(UIApplication uiApp, List<Curve> curves)
        {
            // With fewer than two curves there is nothing to merge, and the same list instance is
            // returned rather than a copy.
            if (curves.Count < 2)
            {
                return curves;
            }
            // intermediateCurve holds the run being grown. Each curve that Combine2Curve can join
            // to it extends the run, and the first curve that cannot join saves the run into
            // goalCurves and starts a new one. Example: for A, B, C, D where only A and B combine,
            // goalCurves ends as [AB, C] with D still pending.
            Curve intermediateCurve = curves[0];
            List<Curve> goalCurves = new List<Curve>();
            for (var i = 1; i < curves.Count; i++)
            {
                Curve mergeCurve = CurveAssistFunc.Combine2Curve(uiApp, intermediateCurve, curves[i]);
                if (null == mergeCurve)
                {
                    goalCurves.Add(intermediateCurve);
                    intermediateCurve = curves[i];
                    continue;
                }
                intermediateCurve = mergeCurve;
            }
            // The loop is closed, so the last run may continue the first one. If goalCurves is
            // empty, because every curve merged into one, that single curve is returned.
            if (goalCurves.Count == 0)
            {
                goalCurves.Add(intermediateCurve);
                return goalCurves;
            }
            // The pending last run is tried against the first saved run across the loop's seam. In
            // the example, if D and AB combine, AB is removed from the front and the merged curve
            // is appended, giving [C, D+AB], so the list is rotated by one.
            Curve finalCurve = CurveAssistFunc.Combine2Curve(uiApp, intermediateCurve, goalCurves[0]);
            if (null == finalCurve)
            {
                goalCurves.Add(intermediateCurve);
                return goalCurves;
            }
            goalCurves.RemoveAt(0);
            goalCurves.Add(finalCurve);
            return goalCurves;
        }

        /// <summary>
        /// 将曲线进行偏移
        /// </summary>
        /// <param name="offset">+为向外偏移</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Curve> GetOffsetCurves(UIApplication uiApp, List<Curve> curves, double offset)
        {
            // Only each curve's start point becomes a vertex, so an arc adds its start to the
            // direction test but nothing of its bulge.
            List<XYZ> vertex = new List<XYZ>();
            foreach (Curve curve in curves)
            {
                vertex.Add(curve.GetEndPoint(0));
            }
            // direction is overwritten by JudgeRightHandwise whenever it returns true, and is not
            // used when it returns false.
            var direction = EdgeLoopAnalyser.RightHandwise._AntiClockwise;
            bool handwise = EdgeLoopAnalyser.JudgeRightHandwise(vertex, ref direction);
            if (!handwise)
            {
                return null;
            }
            return GetOffsetCurves(uiApp, curves, offset, direction);
        }


        /// <summary>
        /// 将曲线进行偏移
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Curve> GetOffsetCurves(UIApplication uiApp, List<Curve> curves, double offset, EdgeLoopAnalyser.RightHandwise direction)
        {
            // 如果是右手螺旋顺时针，则应该是包含，外圈偏移
            if (EdgeLoopAnalyser.RightHandwise._AntiClockwise == direction)
            {
                // The offset helpers take a signed distance, so negating it for a loop judged
                // _AntiClockwise moves the curves to the opposite side from a _Clockwise loop with
                // the same magnitude.
                offset = -offset;
            }
            List<Curve> reslutCurves = new List<Curve>();
            // Only Line and Arc are handled. Any other curve type is dropped, so the result can
            // hold fewer curves than the input.
            foreach (Curve curve in curves)
            {

                // 线的偏移；
                if (curve is Line line)
                {
                    reslutCurves.Add(Geometry.OffsetLine(line, offset));
                }

                // 圆弧偏移
                if (curve is Arc arc)
                {
                    Arc offsetArc;
                    // An arc that Geometry.OffsetArc cannot build is skipped rather than failing
                    // the whole offset.
                    try
                    {
                        offsetArc = Geometry.OffsetArc(arc, offset, uiApp.Application);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    // An offset arc whose XDirection or YDirection no longer matches the
                    // original's is also dropped, so only arcs that keep their local axes survive.
                    if (!offsetArc.XDirection.IsAlmostEqualTo(arc.XDirection) ||
                        !offsetArc.YDirection.IsAlmostEqualTo(arc.YDirection))
                    {
                        continue;
                    }
                    reslutCurves.Add(offsetArc);
                }
            }
            return reslutCurves;
        }

        /// <summary>
        /// 将所有曲线进行关联（首位相连）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Curve> GetLinkCurves(UIApplication uiApp, List<Curve> curves)
        {
            // Clones of the first two curves are appended to the caller's own list, which grows by
            // two; the list needs at least two curves. The clone of curve 0 lets the last curve be
            // trimmed against the first, and the clone of curve 1 is the neighbour used to trim
            // that clone.
            curves.Add(curves[0].Clone());
            curves.Add(curves[1].Clone());
            List<Curve> resultCurves = new List<Curve>();
            // startPoint begins at curve 0's untrimmed start, and the piece built from it is
            // discarded at the end.
            XYZ startPoint = curves[0].GetEndPoint(0);
            XYZ endPoint = curves[0].GetEndPoint(1);
            for (int i = 0; i < curves.Count - 1; i++)
            {
                // 求出两曲线交点
                XYZ nextEndPoint = curves[i + 1].GetEndPoint(0);
                // The current curve's end becomes its intersection with the next curve, sought
                // near the next curve's start. When there is no intersection, the current curve
                // keeps its own end and a bridging line is added below.
                nextEndPoint = Geometry.IntersectWithTwoCurves(curves[i], curves[i + 1], nextEndPoint, true, true, uiApp.Application);
                endPoint = nextEndPoint;
                if (nextEndPoint is null)
                {
                    endPoint = curves[i].GetEndPoint(1);
                }
                // 根据交点生成上一条曲线
                if (curves[i] is Line line)
                {

                    // Line.CreateBound throws for points too close together, and such a piece is
                    // skipped. The continue also skips the bridge and the startPoint update below,
                    // so the next piece starts from the same startPoint.
                    try
                    {
                        resultCurves.Add(Line.CreateBound(startPoint, endPoint));
                    }
                    catch
                    {
                        continue;
                    }
                }

                if (curves[i] is Arc arc)
                {
                    try
                    {
                        // Geometry.CalculatMidPoint uses the arc's centre and normal to give a
                        // third point, so Arc.Create can pass through the new start and end. A
                        // failure skips the piece, as for lines.
                        XYZ midPoint = Geometry.CalculatMidPoint(startPoint, endPoint, arc.Center, arc.Normal);
                        resultCurves.Add(Arc.Create(startPoint, endPoint, midPoint));
                    }
                    catch
                    {
                        continue;
                    }
                }
                // 如果是两条线直接交叉的情况，生成偏移偏移上一线段的末端点为起点，下一线段的始端点为终点的直线
                if (nextEndPoint is null)
                {
                    // The bridge runs from the current curve's end to the next curve's start, and
                    // that start becomes the next piece's startPoint.
                    resultCurves.Add(Line.CreateBound(endPoint, curves[i + 1].GetEndPoint(0)));
                    endPoint = curves[i + 1].GetEndPoint(0);
                }
                startPoint = endPoint;
            }
            // Example: the four offset lines L0..L3 of a square become L0..L3, L0', L1'. The
            // passes build L0.start→P01, P01→P12, P12→P23, P23→P30 and, from L0', P30→P01, where
            // Pij is the corner of Li and Lj. Removing the first piece leaves four edges that
            // close.
            resultCurves.RemoveAt(0);
            return resultCurves;
        }


        /// <summary>
        /// 根据曲线列表获得结构闭合环区域(外环区域)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<List<Curve>> GetOuterClosedAreaCurves(ExternalCommandData cmdData, List<Curve> curves)
        {
            // Each curve becomes a Pole2D with zero on both sides and an ElementId from a counter
            // starting at 0. The ids number the curves in list order and do not name document
            // elements.
            List<Pole2D> paras = new List<Pole2D>();
            int id = 0;
            foreach (var curve in curves)
            {
                Pole2D pole = Pole2D.TransformWallToStructure2DPole(curve, new ElementId(id++), 0, 0);
                paras.Add(pole);
            }
            StructureLoopSearcher search = new StructureLoopSearcher(cmdData);
            // The searcher is asked for SEL_Inside loops, and GetOuterOffsetCurves keeps only the
            // first of them.
            var loops = search.GetFullFloorEdgeLoops(paras, StructureLoopSearcher.SearchEdgeLocation.SEL_Inside);
            return loops;
        }

        /// <summary>
        /// 根据墙列表获得结构闭合环区域(内环区域)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<List<Curve>> GetClosedAreaOuterWallCurves(ExternalCommandData cmdData, List<Wall> walls)
        {
            int id = 0;
            List<Pole2D> paras = new List<Pole2D>();
            foreach (var wall in walls)
            {
                // Each wall's location curve is passed with half its width as both side values.
                // The counter ids number the walls in list order, not by their own ElementId.
                Pole2D pole = Pole2D.TransformWallToStructure2DPole((wall.Location as LocationCurve).Curve, new ElementId(id++), wall.Width / 2, wall.Width / 2);
                paras.Add(pole);
            }
            StructureLoopSearcher search = new StructureLoopSearcher(cmdData);
            var loops = search.GetFullFloorEdgeLoops(paras, StructureLoopSearcher.SearchEdgeLocation.SEL_Inside);
            return loops;
        }


        /// <summary>
        /// 获取点所在的外墙面
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Curve> GetOuterWallByPoint(ExternalCommandData cmdData, XYZ ptInArea)
        {
            // Every loop from the wall search is tried in order, and the first one containing the
            // point is returned; null means none did.
            var curvesList = GetAllOuterWallCurves(cmdData);
            foreach (var curves in curvesList)
            {
                List<XYZ> ptListInArea = new List<XYZ>();
                foreach (var curve in curves)
                {
                    // The tessellated points of all curves are joined into one polygon, so arcs
                    // are approximated and shared endpoints appear twice.
                    ptListInArea.AddRange(curve.Tessellate());
                }
                // Only a result of 1 from Geometry.PointInPloygon counts as inside, with 0.0001 as
                // both tolerances.
                if (Geometry.PointInPloygon(ptListInArea, ptInArea, 0.0001, 0.0001) == 1)
                {
                    return curves;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取所有的外墙面
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<List<Curve>> GetAllOuterWallCurves(ExternalCommandData cmdData)
        {
            // All Wall elements of the active document are collected, with no filter by view or
            // level.
            FilteredElementCollector collector = new FilteredElementCollector(cmdData.Application.ActiveUIDocument.Document);
            collector.OfClass(typeof(Wall));
            var walls = collector.Cast<Wall>().ToList();
            int id = 0;
            List<Pole2D> paras = new List<Pole2D>();
            foreach (var wall in walls)
            {
                Pole2D pole = Pole2D.TransformWallToStructure2DPole((wall.Location as LocationCurve).Curve, new ElementId(id++), wall.Width / 2, wall.Width / 2);
                paras.Add(pole);
            }
            StructureLoopSearcher search = new StructureLoopSearcher(cmdData);
            return search.GetFullFloorEdgeLoops(paras, StructureLoopSearcher.SearchEdgeLocation.SEL_Inside);
        }

    }
}
