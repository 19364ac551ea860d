/*
 * Groups Revit curves into connected clusters, and tests or builds end-to-end chains and closed
 * loops. The intersection grouping asks FastCurveIntersection for intersecting pairs and builds a
 * symmetric adjacency dictionary from them. It then peels off connected components with a
 * recursive walk. The extended variant first lengthens lines and arcs, groups those copies, and
 * maps each copy back to its ICurveGeter. The link checks share one structure from GroupCurves: a
 * dictionary from each endpoint (merged by a precision-aware XYZEqualityComparer) to the curves
 * ending there, which TryCheckCurveLink validates, TryOrderCurveByLink walks to fix order and
 * direction, and TryTransToCloseCurveLoop appends to a CurveLoop.
 */
using Autodesk.Revit.DB;
using ZalreNor.Math;
using VelbeNex.CurveUtility.IntersectionUtility;
using VelbeNex.RevitObjectCompareUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace VelbeNex.CurveUtility.CurveGroupSuite
{
    /// <summary>
    /// Holds no static fields: every method works only on its arguments and local collections, so
    /// calls need no set-up order.
    /// </summary>
    public static class CurveGroupManger
    {
        /// <summary>
        /// 通过方法
        /// </summary>
        /// <param name="lstInputCurves"></param>
        /// <returns></returns>
        static public List<List<Curve>> GroupCurvesByIntersection(List<Curve> lstInputCurves)
        {
            // The result comes in two parts. First comes each input curve that intersects nothing,
            // as a one-element list. Then comes one list per connected cluster, where curves
            // joined only through a chain of intersections still share a group.
            List<List<Curve>> result = new List<List<Curve>>();

            // Distinct removes repeated curves before intersecting; this deferred sequence is
            // enumerated again by the singleton loop below.
            var lstRealInputCurves = lstInputCurves.Distinct();
            // 求解交点
            HashSet<Curve> intersectedCurves = new HashSet<Curve>();
            // Each result is a pair of curves (LeftValue, RightValue) found to intersect; one
            // curve can appear in many pairs.
            var intersectionResult = FastCurveIntersectionUtility.FastCurveIntersection(lstRealInputCurves.ToList());
            List<Curve> intersectionCurve = new List<Curve>();

            // 收集相交的线
            foreach (var item in intersectionResult)
            {
                // 加入
                intersectionCurve.Add(item.LeftValue);
                intersectionCurve.Add(item.RightValue);
            }
            // 相交线去重
            intersectionCurve = intersectionCurve.Distinct().ToList();
            // 取出做好标记
            intersectionCurve.ForEach(x => intersectedCurves.Add(x));


            // 只有1根线
            foreach (var item in lstRealInputCurves)
            {
                // 没有相交
                if (!intersectedCurves.Contains(item))
                {
                    // A curve found in no pair forms its own group of one.
                    result.Add(new List<Curve>() { item });
                }
            }
            // 没有交接线
            if (intersectionCurve.Count == 0)
            {
                // With no intersecting pairs, every curve is already in a singleton group, so
                // there is no adjacency to build.
                return result;
            }


            // 创建依附字典
            Dictionary<Curve, HashSet<Curve>> curveGroupDic = new Dictionary<Curve, HashSet<Curve>>();
            // Both directions are recorded, so for a pair A–B, A lists B and B lists A; this
            // symmetry ensures every neighbour reached later is itself a key.
            foreach (var item in intersectionResult)
            {
                AddResurveIntoDic(curveGroupDic, item, true);
                AddResurveIntoDic(curveGroupDic, item, false);
            }

            // Each pass removes one whole connected component, so the loop runs once per cluster.
            // Example: pairs A–B, B–C, D–E give A{B}, B{A,C}, C{B}, D{E}, E{D}; the first pass
            // collects A, B, C and the second collects D, E.
            while (curveGroupDic.Count != 0)
            {
                var beginKey = curveGroupDic.ElementAt(0).Key;
                HashSet<Curve> begin = new HashSet<Curve>();
                GetGurveToDic(beginKey, begin, curveGroupDic);
                result.Add(begin.ToList());
                foreach (var item in begin)
                {
                    // Removing the collected curves cannot break later walks, because components
                    // are disjoint: no remaining key lists a removed curve.
                    curveGroupDic.Remove(item);
                }

            }
            return result;
        }


        //递归所有的相关线段
        static void GetGurveToDic(Curve inputCurve, HashSet<Curve> inputStorageContainer, Dictionary<Curve, HashSet<Curve>> dicCurveDuringtion)
        {
            // Depth-first walk in which the container doubles as the visited set, so cycles such
            // as A–B–C–A stop instead of recursing forever.
            if (inputStorageContainer.Contains(inputCurve))
            {
                return;
            }
            inputStorageContainer.Add(inputCurve);
            // The indexer finds every neighbour because the adjacency dictionary was filled in
            // both directions.
            foreach (var item in dicCurveDuringtion[inputCurve])
            {
                GetGurveToDic(item, inputStorageContainer, dicCurveDuringtion);
            }

        }

        //增加相关依附的曲线
        static void AddResurveIntoDic(Dictionary<Curve, HashSet<Curve>> inputDic, CurveIntersectionResult inputIntersectionResult, bool inputtemp)
        {
            // inputtemp selects the direction: true stores Left→Right and false stores Right→Left;
            // the caller invokes both to make the adjacency symmetric.
            Curve key = inputIntersectionResult.LeftValue;
            Curve value = inputIntersectionResult.RightValue;
            if (!inputtemp)
            {
                key = inputIntersectionResult.RightValue;
                value = inputIntersectionResult.LeftValue;
            }

            if (!inputDic.ContainsKey(key))
            {
                //没有就初始化
                inputDic.Add(key, new HashSet<Curve>());
            }
            //加入
            if (!inputDic[key].Contains(value))
            {
                // A pair reported more than once leaves the set unchanged.
                inputDic[key].Add(value);
            }
        }

        /// <summary>
        /// 延长方法
        /// </summary>
        /// <param name="lstInputCurveGeters"></param>
        /// <param name="dExtendLength"></param>
        /// <returns></returns>
        static public List<List<ICurveGeter>> GroupCurvesByIntersection(List<ICurveGeter> lstInputCurveGeters, double dExtendLength)
        {
            // Keys are new extended curves and values are the ICurveGeter each came from. Grouping
            // runs on the keys, so curves within the extension of each other count as
            // intersecting, while callers get back their own objects.
            var dicNewCurveToOldCurve = MakeExtendCurve(lstInputCurveGeters, dExtendLength);
            var curveGroupByExtend = GroupCurvesByIntersection(dicNewCurveToOldCurve.Keys.ToList());
            List<List<ICurveGeter>> result = new List<List<ICurveGeter>>();
            foreach (var item in curveGroupByExtend)
            {
                // 通过新值取老值
                List<ICurveGeter> tempList = new List<ICurveGeter>();
                foreach (var item2 in item)
                {
                    // Each extended curve maps to exactly one source, so each group translates
                    // one-to-one.
                    tempList.Add(dicNewCurveToOldCurve[item2]);
                }
                result.Add(tempList);
            }

            return result;
        }

        /// <summary>
        /// 创建延长曲线的延长值
        /// </summary>
        /// <param name="lstInputCurveGeters"></param>
        /// <param name="dExtendLength"></param>
        /// <returns></returns>
        public static Dictionary<Curve, ICurveGeter> MakeExtendCurve(List<ICurveGeter> lstInputCurveGeters, double dExtendLength)
        {
            Dictionary<Curve, ICurveGeter> dicNewCurveToOldCurve = new Dictionary<Curve, ICurveGeter>();
            lstInputCurveGeters.ForEach(innerCG =>
            {
                var tempOldCurve = innerCG.UseCurve;
                // The source curve is cloned so that MakeUnbound and MakeBound change only the
                // copy.
                var tempNewCurve = tempOldCurve.Clone();
                // 封印曲线
                tempNewCurve.MakeUnbound();
                // 计算计数参数
                double dTempNewCurveStart = tempNewCurve.Project(tempOldCurve.GetEndPoint(0)).Parameter;
                double dTempNewCurveEnd = tempNewCurve.Project(tempOldCurve.GetEndPoint(1)).Parameter;
                // 计算单位
                double dTemp = (dTempNewCurveEnd - dTempNewCurveStart) * UnitUtility.MMToFeet(dExtendLength) / tempOldCurve.Length;
                // Only Line and Arc are extended; any other curve type keeps its original extent.
                if (tempOldCurve is Line)
                {
                    // Widening both bounds by dTemp lengthens the line by the extension at each
                    // end.
                    tempNewCurve.MakeBound(
                        dTempNewCurveStart - dTemp,
                        dTempNewCurveEnd + dTemp);
                }
                else if (tempOldCurve is Arc)
                {
                    Arc innerArc = tempOldCurve as Arc;
                    // The original arc's normalized midpoint fixes which side the rebuilt
                    // three-point arc passes through.
                    XYZ middle = innerArc.Evaluate(0.5, true);
                    // For an arc the raw parameter is an angle, so dTemp equals extension /
                    // radius. For radius 2 ft, a span of π/2 and length π, a 1 ft extension gives
                    // dTemp = 0.5.
                    XYZ start = innerArc.Evaluate(dTempNewCurveStart - dTemp, false);
                    XYZ end = innerArc.Evaluate(dTempNewCurveEnd + dTemp, false);

                    tempNewCurve = Arc.Create(start, end, middle);

                    // If offsetting outward in parameter space produced an arc shorter than the
                    // original, the offsets are applied with opposite signs and the arc is rebuilt
                    // through the same midpoint.
                    if (MathUtility.LessThan(tempNewCurve.Length, innerArc.Length))
                    {
                        start = innerArc.Evaluate(dTempNewCurveStart + dTemp, false);
                        end = innerArc.Evaluate(dTempNewCurveEnd - dTemp, false);
                        tempNewCurve = Arc.Create(start, end, middle);
                    }

                }
                else
                {
                    // Other curve types are stored as an unextended clone, so they only group with
                    // curves they already intersect.
                    tempNewCurve = tempOldCurve.Clone();
                }
                dicNewCurveToOldCurve.Add(tempNewCurve, innerCG);
            });
            return dicNewCurveToOldCurve;
        }

        /// <summary>
        /// 如果是封闭曲线，将线段转换为封闭的 CurveLoop
        /// </summary>
        /// <param name="inputCurves"></param>
        /// <param name="inputUsePrecision"></param>
        /// <param name="creatResult"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryTransToCloseCurveLoop(
            List<Curve> inputCurves, uint inputUsePrecision, out CurveLoop creatResult)
        {
            // Each curve is wrapped in a new CurveGeterBean, so reversal below replaces UseCurve
            // on these wrappers rather than changing the caller's list.
            List<ICurveGeter> lstInputCurveGeter = inputCurves.Select(input => new CurveGeterBean() { UseCurve = input })
                .ToList<ICurveGeter>();

            creatResult = null;
            // 条件1，全部都闭合的没意见
            if (TryTransCurveGetersToCloseCurveLoop(inputUsePrecision, ref creatResult, lstInputCurveGeter))
            {
                return true;
            }

            // The second attempt orders the curves into a chain, each entry flagged true when its
            // curve must be reversed to continue from the previous end.
            if (TryOrderCurveByLink(lstInputCurveGeter, inputUsePrecision, out var orderCurveGeters))
            {
                lstInputCurveGeter = new List<ICurveGeter>();
                // 做顺序调整
                foreach (var innerRes in orderCurveGeters)
                {
                    if (!innerRes.Value)
                    {
                        lstInputCurveGeter.Add(innerRes.Key);
                    }
                    else
                    {
                        // 扭转线头尾
                        if (innerRes.Key.UseCurve is Line)
                        {
                            // A Line is reversed by rebuilding it with its endpoints swapped.
                            innerRes.Key.UseCurve = Line.CreateBound(
                                innerRes.Key.UseCurve.GetEndPoint(1),
                                innerRes.Key.UseCurve.GetEndPoint(0));
                            lstInputCurveGeter.Add(innerRes.Key);
                        }
                        else if (innerRes.Key.UseCurve is Arc innerArc)
                        {
                            // An arc is reversed by swapping its endpoints while keeping its
                            // normalized midpoint, so it traces the same path backward.
                            var mid = innerRes.Key.UseCurve.Evaluate(0.5, true);
                            innerRes.Key.UseCurve = Arc.Create(innerRes.Key.UseCurve.GetEndPoint(1),
                                innerRes.Key.UseCurve.GetEndPoint(0), mid);
                            lstInputCurveGeter.Add(innerRes.Key);
                        }
                        else
                        {
                            // Any other curve type that would need reversing ends the attempt with
                            // false.
                            return false;
                        }

                    }
                }
                // The reordered, redirected list goes through the same polygon check and CurveLoop
                // build as the first attempt.
                return TryTransCurveGetersToCloseCurveLoop(inputUsePrecision, ref creatResult, lstInputCurveGeter);
            }

            return false;

        }



        #region---判断首尾相接

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IfInputIsCurvePolygon(List<ICurveGeter> lstInputCurveGeter, uint inputUsePrecision)
        {
            // Requires zero dangling ends and exactly two curve ends at every merged point; a
            // curve whose two ends fall on one point counts twice there. Example: a triangle of
            // three lines gives three points with two curves each.
            if (CalculateNoneLinkEnd(lstInputCurveGeter, inputUsePrecision).Count != 0)
            {
                return false;
            }
            foreach (var item in GroupCurves(lstInputCurveGeter, inputUsePrecision))
            {
                if (item.Value.Count != 2)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion---判断首尾相接

        #region ---判断线延续性及排序

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IfInputIsLinkCurve(List<ICurveGeter> lstInputCurveGeter, uint inputUsePrecision)
        {
            // True for a single open chain (two dangling ends) or a ring where every point holds
            // two ends; the out values are discarded.
            return TryCheckCurveLink(lstInputCurveGeter, inputUsePrecision, out var dic, out var disconnectResult);
        }


        /// <summary>
        /// 检查首尾相接的线
        /// </summary>
        /// <param name="lstInputCurveGeter"></param>
        /// <param name="inputUsePrecision"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryOrderCurveByLink(List<ICurveGeter> lstInputCurveGeter, uint inputUsePrecision,
            out List<KeyValuePair<ICurveGeter, bool>> lstOrederValue)
        {

            lstOrederValue = null;
            // On success the dictionary maps each merged endpoint to the curves ending there, and
            // disconnectResult holds the dangling ends.
            if (!TryCheckCurveLink(lstInputCurveGeter, inputUsePrecision,
                out var curveGeterGroupInDic,
                out var disconnectResult))
            {
                return false;
            }


            // The comparer uses the same precision as GroupCurves, so points match here the same
            // way they were grouped.
            XYZEqualityComparer comparer = new XYZEqualityComparer();
            comparer.SetPrecision(inputUsePrecision);

            lstOrederValue = new List<KeyValuePair<ICurveGeter, bool>>();

            XYZ temp = null;
            ICurveGeter lastCurve = null;
            ICurveGeter find = null;

            // 角，优先角开始
            if (disconnectResult.Count != 0)
            {
                // For an open chain the walk starts at a dangling end, so it can run through to
                // the other end.
                temp = disconnectResult.ElementAt(0).Key;
            }
            // 封闭，随便一个点
            else
            {
                // For a ring every point holds two curves, so any point works as the start.
                temp = curveGeterGroupInDic.ElementAt(0).Key;
            }
            bool reverse;
            int safeCounter = 0;

            while (lstOrederValue.Count != lstInputCurveGeter.Count)
            {
                // 防止死循环
                safeCounter++;
                // The cap of twice the curve count stops a walk that never reaches the full count;
                // the final count comparison then reports failure.
                if (safeCounter > 2 * lstInputCurveGeter.Count)
                {
                    break;
                }

                var tempG = curveGeterGroupInDic[temp];

                // A point with one curve is a dangling end. At a shared point the walk takes the
                // curve that was not just used, compared by reference.
                if (tempG.Count == 1)
                {
                    find = tempG[0];
                }
                else
                {
                    // 找哪个不是重复的
                    find = tempG[0];
                    if (tempG[0] == lastCurve)
                    {
                        find = tempG[1];
                    }
                }

                // reverse is true when the walk enters find at its end rather than its start.
                // Example: from (0,0), line A (0,0)-(1,0) is not reversed; B (2,0)-(1,0) is
                // entered at (1,0), its end, so it is reversed.
                reverse = !IfInputPointIsStartPoint(comparer, temp, find);

                lstOrederValue.Add(new KeyValuePair<ICurveGeter, bool>(find, reverse));

                // The walk moves to the far end of the chosen curve, which becomes the next lookup
                // key.
                temp = TransCurveGeterToEndPoint(find, temp, comparer);

                lastCurve = find;
            }

            return lstOrederValue.Count == lstInputCurveGeter.Count;
        }


        /// <summary>
        /// 通过比对坐标计算线条首位协同性
        /// </summary>
        /// <param name="lstInputCurveGeter"></param>
        /// <param name="inputUsePrecision"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool TryCheckCurveLink(List<ICurveGeter> lstInputCurveGeter,
            uint inputUsePrecision, out Dictionary<XYZ, List<ICurveGeter>> curveGeterGroupInDic
            , out Dictionary<XYZ, ICurveGeter> disconnectResult)
        {
            // 首尾相接
            curveGeterGroupInDic = GroupCurves(lstInputCurveGeter, inputUsePrecision);

            // none link
            disconnectResult = CalculateNoneLinkEnd(curveGeterGroupInDic);

            // ifOrderdCurve
            var doubledCurveCount = curveGeterGroupInDic.Where(input => input.Value.Count == 2).Count();
            // Only the number of curve ends at each point is checked. For an open chain, two
            // points hold one end each and all others hold two; three lines in a row give four
            // points, and 2 + 2 = 4. A point where three or more ends meet breaks the count.
            if (2 == disconnectResult.Count)
            {
                if (curveGeterGroupInDic.Count != doubledCurveCount + 2)
                {
                    return false;
                }
            }
            else if (disconnectResult.Count == 0)
            {
                // For a ring, every point must hold exactly two curve ends.
                if (curveGeterGroupInDic.Count != doubledCurveCount)
                {
                    return false;
                }
            }
            else
            {
                // One dangling end, or more than two, cannot form a single chain.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 计算某个曲线组的起点或者终点是否是独立存在的断点
        /// </summary>
        /// <param name="curveGroupByEndPoint"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dictionary<XYZ, ICurveGeter> CalculateNoneLinkEnd(Dictionary<XYZ, List<ICurveGeter>> curveGroupByEndPoint)
        {
            // Points where only one curve end lands are dangling ends; each maps to that single
            // curve.
            Dictionary<XYZ, ICurveGeter> outputDic =
                curveGroupByEndPoint.Where(input => input.Value.Count == 1)
                .ToDictionary(input => input.Key, input => input.Value[0]);
            return outputDic;
        }

        /// <summary>
        /// 计算某个曲线组的起点或者终点是否是独立存在的断点
        /// </summary>
        /// <param name="lstInputCurveGeter"></param>
        /// <param name="inputUsePrecision"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<XYZ, ICurveGeter> CalculateNoneLinkEnd(
            List<ICurveGeter> lstInputCurveGeter, uint inputUsePrecision)
        {
            // Builds the endpoint grouping first, then extracts the dangling ends from it.
            return CalculateNoneLinkEnd(GroupCurves(lstInputCurveGeter, inputUsePrecision));
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<XYZ, List<ICurveGeter>> GroupCurves(List<ICurveGeter> inputCurves, uint inputUsePrecision)
        {
            // Build start and end point pairs, using a precision tolerance to overcome floating point issues.
            XYZEqualityComparer comparer = new XYZEqualityComparer();
            // Points the comparer treats as equal at this precision share one key, so
            // near-coincident ends count as joined.
            comparer.SetPrecision(inputUsePrecision);

            // 建图
            Dictionary<XYZ, List<ICurveGeter>> conCurveByEndPoint = new Dictionary<XYZ, List<ICurveGeter>>(comparer);
            foreach (var item in inputCurves)
            {
                var tempCurve = item.UseCurve;

                // Both ends are registered, so each curve appears in two lists, or twice in one
                // list when its ends coincide.
                AddCurveGetterToDic(conCurveByEndPoint, tempCurve, item, 0);
                AddCurveGetterToDic(conCurveByEndPoint, tempCurve, item, 1);
            }

            return conCurveByEndPoint;
        }

        #endregion---判断线延续性

        #region ---图调整--- 别动

        static private void AddCurveGetterToDic(Dictionary<XYZ, List<ICurveGeter>> inputDic, Curve curve, ICurveGeter curveGeter, int inputEndPointIndex)
        {
            // The first XYZ inserted for a merged point becomes the key; later near-equal points
            // add to its list.
            if (!inputDic.ContainsKey(curve.GetEndPoint(inputEndPointIndex)))
            {
                inputDic.Add(curve.GetEndPoint(inputEndPointIndex), new List<ICurveGeter>());
            }
            inputDic[curve.GetEndPoint(inputEndPointIndex)].Add(curveGeter);
        }

        static private bool IfInputPointIsStartPoint(XYZEqualityComparer comparer, XYZ temp, ICurveGeter find)
        {
            return IfInputPointIsStartPoint(comparer, temp, find.UseCurve);
        }

        /// <summary>
        /// 计算该点是不是起点
        /// </summary>
        /// <param name="inputComparer"></param>
        /// <param name="inputPoint"></param>
        /// <param name="inputCurve"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IfInputPointIsStartPoint(XYZEqualityComparer inputComparer,
            XYZ inputPoint, Curve inputCurve)
        {
            // Points count as the same here when the comparer gives them equal hash codes at its
            // precision; Equals is not consulted.
            return inputComparer.GetHashCode(inputPoint) == inputComparer.GetHashCode(inputCurve.GetEndPoint(0));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static private XYZ TransCurveGeterToEndPoint(ICurveGeter find, XYZ temp, XYZEqualityComparer comparer)
        {
            // Returns the end of find opposite temp: the end point if temp matches the start,
            // otherwise the start.
            var outpoint = find.UseCurve.GetEndPoint(0);
            if (comparer.GetHashCode(temp) == comparer.GetHashCode(outpoint))
            {
                outpoint = find.UseCurve.GetEndPoint(1);
            }
            return outpoint;
        }

        #endregion---图调整---

        #region ---工具函数---
        /// <summary>
        /// 试图转换为闭合的Curve Loop
        /// </summary>
        /// <param name="inputUsePrecision"></param>
        /// <param name="creatResult"></param>
        /// <param name="inputCurveGeter"></param>
        private static bool TryTransCurveGetersToCloseCurveLoop(uint inputUsePrecision, ref CurveLoop creatResult, List<ICurveGeter> inputCurveGeter)
        {
            // Any exception while appending, such as from non-contiguous curves, is turned into
            // false.
            try
            {
                // Curves are appended in list order, so passing the polygon check is not enough;
                // the list must already run head to tail.
                if (IfInputIsCurvePolygon(inputCurveGeter, inputUsePrecision))
                {
                    creatResult = new CurveLoop();
                    foreach (var item in inputCurveGeter)
                    {
                        creatResult.Append(item.UseCurve);
                    }
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
