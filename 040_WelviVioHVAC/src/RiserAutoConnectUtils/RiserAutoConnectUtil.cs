/*
 * Joins two to four selected MEP curves in a Revit document by extending, splitting, copying and
 * connecting them with elbow, tee, cross and transition fittings. AutoConnectRiser dispatches on
 * the curve count, and for two curves it tries a chain of handlers in a fixed order, each
 * returning whether it took the case. The document, the curve list and the _bHasAction flag are
 * shared by all instance handlers, and that flag becomes the result. Split points are handled by
 * LinkPipeEx, GetLinkedConnectors and FixedMepCurveForMove, and the public static angle methods
 * build sloped links between offset horizontal curves. Every edit needs a Revit transaction opened
 * by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using WelviVio.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.HVAC.RiserAutoConnectUtils
{
    /// <summary>
    /// 自动连接操作闭合回路的两根立管
    /// </summary>
    public class RiserAutoConnectUtil
    {
        /// <summary>
        /// 文档
        /// </summary>
        private Document _doc;

        /// <summary>
        /// 操作的元素
        /// </summary>
        private List<MEPCurve> _lstMepCurve = new List<MEPCurve>();

        /// <summary>
        /// 距离阈值（20mm）
        /// </summary>
        private static double _dMinDis = 0.06561679790026247;

        /// <summary>
        /// 方向比较容差
        /// </summary>
        private static double _dRiserMep = 0.02;

        /// <summary>
        /// 变为被连接管的元素
        /// </summary>
        private List<ElementId> _ids = new List<ElementId>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="lstPipe"></param>
        public RiserAutoConnectUtil(List<MEPCurve> lstPipe)
        {
            // The list is stored by reference, not copied. First() throws on an empty list, so a
            // caller must pass at least one curve even though AutoConnectRiser later rejects fewer
            // than two.
            _lstMepCurve = lstPipe;
            _doc = lstPipe.First().Document;
        }

        /// <summary>
        /// 获取连接元素id
        /// </summary>
        /// <returns></returns>
        public List<ElementId> GetUnionId()
        {
            return _ids;
        }

        /// <summary>
        /// 是否执行了操作
        /// </summary>
        private bool _bHasAction = false;

        /// <summary>
        /// 角度。单位弧度
        /// </summary>
        public double m_dAngle = Math.PI * 0.5;

        /// <summary>
        /// 执行操作代码
        /// </summary>
        /// <returns></returns>
        public bool AutoConnectRiser()
        {
            #region 检查两根立管是否连在一起
            // With fewer than two curves nothing is touched and false is returned. Counts above
            // four match no case and return _bHasAction as it stands.
            int iCount = _lstMepCurve.Count;
            if (iCount < 2)
            {
                return false;
            }
            // Any exception thrown inside a handler is caught and reported as false, even when
            // earlier steps of that handler have already changed the document. Undoing those
            // changes is left to the caller's transaction.
            try
            {
                //判断各种情况
                switch (iCount)
                {
                    // The order of the two-curve handlers matters because they share _bHasAction.
                    // Each of the first two sets it when both curves are risers.
                    // DealHasLevelOffset sets it for any riser, and its main branch only runs
                    // while the flag is still false, so it acts only on two non-vertical curves. A
                    // riser paired with a horizontal curve falls through to DealNoLevelOffset.
                    case 2:
                        //相连的两根管在同一条直线上
                        bool bIsHandle = DealTwoRiserOnSameLine();
                        if (!bIsHandle)
                        {
                            bIsHandle = DealTwoPipeDiffDia();
                        }

                        //是否有偏移
                        if (!bIsHandle)
                        {
                            // Reached for pairs that are not both risers, or for two risers the
                            // earlier handlers declined. For a riser plus a horizontal curve, this
                            // call returns false after setting the flag.
                            bIsHandle = DealHasLevelOffset();
                        }

                        if (!bIsHandle)
                        {
                            // Last fallback for two curves. Its own outcome is not checked;
                            // whatever it decides shows up only through _bHasAction.
                            DealNoLevelOffset();//两根立管
                        }
                        break;
                    // Three curves go to the tee-or-cross handler. Four go to the cross handler,
                    // which pairs opposite connectors by their axes.
                    case 3://三根管
                        Dal3ForNoIntersection();
                        break;
                    case 4://两根立管与两根水平管相连
                        Deal4ForMoreIntersection();

                        break;
                }

            }
            catch (Exception)
            {
                return false;
            }


            #endregion 检查两根立管是否连在一起

            // True once any handler has claimed the case, even if that handler then created no
            // fitting; HasAction exposes the same value.
            return _bHasAction;
        }

        /// <summary>
        /// 5-4 两根立管与两根水平管相连
        /// </summary>
        private void Deal4ForMoreIntersection()
        {
            // The curves are taken in list order, and each location is read as a Line. Which two
            // form the straight run of the cross is worked out later from connector axes, not from
            // this order.
            MEPCurve pipe1 = _lstMepCurve.ElementAt(0);
            MEPCurve pipe2 = _lstMepCurve.ElementAt(1);
            MEPCurve pipe3 = _lstMepCurve.ElementAt(2);
            MEPCurve pipe4 = _lstMepCurve.ElementAt(3);

            Line line1 = (pipe1.Location as LocationCurve).Curve as Line;
            Line line2 = (pipe2.Location as LocationCurve).Curve as Line;
            Line line3 = (pipe3.Location as LocationCurve).Curve as Line;
            Line line4 = (pipe4.Location as LocationCurve).Curve as Line;
            ObmeMex obmeMex1 = new ObmeMex(line1);
            ObmeMex obmeMex2 = new ObmeMex(line2);
            ObmeMex obmeMex3 = new ObmeMex(line3);
            ObmeMex obmeMex4 = new ObmeMex(line4);

            List<XYZ> lst = new List<XYZ>();

            // Only curve 1 is intersected with the other three, each within _dMinDis. A null
            // result means ObmeMex found no meeting point for that pair, and the pair is dropped.
            XYZ pt1 = obmeMex1.IntersectionPoint(line2, _dMinDis);
            XYZ pt2 = obmeMex1.IntersectionPoint(line3, _dMinDis);
            XYZ pt3 = obmeMex1.IntersectionPoint(line4, _dMinDis);

            if (pt1 != null) lst.Add(pt1);
            if (pt2 != null) lst.Add(pt2);
            if (pt3 != null) lst.Add(pt3);

            // At least two hits are needed, and the first and last must lie within _dMinDis of
            // each other, so all hits describe one shared point. Example: if curve 1 meets curves
            // 3 and 4 at points 10 mm apart, both are kept and ptInter is the first. A single hit
            // is not enough and leaves the model unchanged.
            if (1 < lst.Count && lst.First().DistanceTo(lst.Last()) < _dMinDis)
            {
                XYZ ptInter = lst.First();
                // The cross is only built when the shared point lies on none of the four curves
                // per IsPointOnLine. Each curve must stop short of the point so its end connector
                // can take the fitting; no curve is split in this handler.
                if (!obmeMex1.IsPointOnLine(ptInter) && !obmeMex2.IsPointOnLine(ptInter) && !obmeMex3.IsPointOnLine(ptInter) && !obmeMex4.IsPointOnLine(ptInter))
                {
                    double dEndToMinDis = 0;
                    // Each call returns the curve connector whose origin is closest to ptInter.
                    // dEndToMinDis is overwritten every time and is not read afterwards.
                    Connector connect1 = GetNearPointConnector(pipe1, ptInter, out dEndToMinDis);
                    Connector connect2 = GetNearPointConnector(pipe2, ptInter, out dEndToMinDis);
                    Connector connect3 = GetNearPointConnector(pipe3, ptInter, out dEndToMinDis);
                    Connector connect4 = GetNearPointConnector(pipe4, ptInter, out dEndToMinDis);

                    if (connect1 != null && connect2 != null && connect3 != null && connect4 != null)
                    {

                        // The flag is set once all four end connectors are found, before the
                        // IsConnected test below. An already-connected end therefore still yields
                        // a true result without any cross being made.
                        _bHasAction = true;
                        Connector c1 = connect1;
                        Connector c2 = connect2;
                        Connector c3 = connect3;
                        Connector c4 = connect4;
                        // Puts first the pair whose connector z axes are parallel or opposite to
                        // connector 1's, within _dRiserMep. That pair forms the straight run given
                        // first to NewCrossFitting, and the other two become the branch pair. If
                        // no connector matches, list order is kept.
                        if (connect1.CoordinateSystem.BasisZ.IsAlmostEqualTo(connect2.CoordinateSystem.BasisZ, _dRiserMep) || connect1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-connect2.CoordinateSystem.BasisZ, _dRiserMep))
                        {
                            c1 = connect1;
                            c2 = connect2;
                            c3 = connect3;
                            c4 = connect4;
                        }
                        else if (connect1.CoordinateSystem.BasisZ.IsAlmostEqualTo(connect3.CoordinateSystem.BasisZ, _dRiserMep) || connect1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-connect3.CoordinateSystem.BasisZ, _dRiserMep))
                        {
                            c1 = connect1;
                            c2 = connect3;
                            c3 = connect2;
                            c4 = connect4;
                        }
                        else if (connect1.CoordinateSystem.BasisZ.IsAlmostEqualTo(connect4.CoordinateSystem.BasisZ, _dRiserMep) || connect1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-connect4.CoordinateSystem.BasisZ, _dRiserMep))
                        {
                            c1 = connect1;
                            c2 = connect4;
                            c3 = connect2;
                            c4 = connect3;
                        }

                        // A single already-connected end blocks the whole cross; no existing
                        // connection is broken to make room for it.
                        if (!c1.IsConnected && !c2.IsConnected && !c3.IsConnected && !c4.IsConnected)
                        {
                            _doc.Create.NewCrossFitting(c1, c2, c3, c4);                            
                        }
                    }
                }

            }
        }

        /// <summary>
        /// 5-3 三根管，两根平行、另一根与之相交
        /// </summary>
        private void Dal3ForNoIntersection()
        {
            // Handles three curves where two are parallel and the third crosses them at a single
            // point. The handler either splits one curve and makes a cross, or extends all three
            // and makes a tee.
            XYZ ptInter = null;
            MEPCurve pipe1 = _lstMepCurve.ElementAt(0);
            MEPCurve pipe2 = _lstMepCurve.ElementAt(1);
            MEPCurve pipe3 = _lstMepCurve.ElementAt(2);

            Line line1 = (pipe1.Location as LocationCurve).Curve as Line;
            Line line2 = (pipe2.Location as LocationCurve).Curve as Line;
            Line line3 = (pipe3.Location as LocationCurve).Curve as Line;

            ObmeMex obmeMex1 = new ObmeMex(line1);
            ObmeMex obmeMex2 = new ObmeMex(line2);
            ObmeMex obmeMex3 = new ObmeMex(line3);

            // Intersections are only taken between non-parallel pairs, since the parallel pair
            // cannot meet. Example: with curves 1 and 2 parallel, pt2 is curve 2 against curve 3
            // and pt3 is curve 3 against curve 1. If no pair is parallel, all three points stay
            // null and nothing is done.
            XYZ pt1 = null;
            XYZ pt2 = null;
            XYZ pt3 = null;

            //两根管平行
            if (IsTwoPipeParallel(pipe1, pipe2, _dRiserMep))
            {
                pt2 = obmeMex2.IntersectionPoint(line3, _dMinDis);
                pt3 = obmeMex3.IntersectionPoint(line1, _dMinDis);
            }
            else if (IsTwoPipeParallel(pipe1, pipe3, _dRiserMep))
            {
                pt1 = obmeMex1.IntersectionPoint(line2, _dMinDis);
                pt2 = obmeMex2.IntersectionPoint(line3, _dMinDis);
            }
            else if (IsTwoPipeParallel(pipe2, pipe3, _dRiserMep))
            {
                pt1 = obmeMex1.IntersectionPoint(line2, _dMinDis);
                pt3 = obmeMex3.IntersectionPoint(line1, _dMinDis);
            }

            List<XYZ> lst = new List<XYZ>();
            if (pt1 != null) lst.Add(pt1);
            if (pt2 != null) lst.Add(pt2);
            if (pt3 != null) lst.Add(pt3);

            // Both hits must coincide within _dRiserMep, here used as a length, for the three
            // curves to share one point. ptInter stays null otherwise and the method ends without
            // changes.
            if (1 < lst.Count && lst.First().DistanceTo(lst.Last()) < _dRiserMep)
            {
                ptInter = lst.First();
            }

            if (ptInter != null)
            {
                double dEndToMinDis = 0;
                Connector connect1 = GetNearPointConnector(pipe1, ptInter, out dEndToMinDis);
                Connector connect2 = GetNearPointConnector(pipe2, ptInter, out dEndToMinDis);
                Connector connect3 = GetNearPointConnector(pipe3, ptInter, out dEndToMinDis);

                // Each distance runs from a curve's nearest end to the shared point. It decides
                // whether that curve passes through the point (distance above _dMinDis) or merely
                // ends at it.
                double dis1 = connect1.Origin.DistanceTo(ptInter);
                double dis2 = connect2.Origin.DistanceTo(ptInter);
                double dis3 = connect3.Origin.DistanceTo(ptInter);

                // Cross case: some curve passes through the point and reaches more than _dMinDis
                // beyond its nearest end. That curve is split and the other two become branches.
                // Otherwise the point is treated as an end of every curve and a tee is made.
                if (obmeMex1.IsPointOnLine(ptInter) && dis1 > _dMinDis || (obmeMex2.IsPointOnLine(ptInter) && dis2 > _dMinDis || obmeMex3.IsPointOnLine(ptInter) && dis3 > _dMinDis))
                {
                    //交点在管道中间，打断后连四通
                    MEPCurve pipeMain = null;
                    Connector connectBranch1 = null;
                    Connector connectBranch2 = null;
                    // The main curve is the first, in list order, that IsPointOnLine reports as
                    // containing the point. The near connectors of the other two curves become the
                    // cross's branch pair.
                    if (obmeMex1.IsPointOnLine(ptInter))
                    {
                        pipeMain = pipe1;
                        connectBranch1 = connect2;
                        connectBranch2 = connect3;
                    }
                    else if (obmeMex2.IsPointOnLine(ptInter))
                    {
                        pipeMain = pipe2;
                        connectBranch1 = connect1;
                        connectBranch2 = connect3;
                    }
                    else
                    {
                        pipeMain = pipe3;
                        connectBranch1 = connect1;
                        connectBranch2 = connect2;
                    }

                    // Connectors of neighbours attached to the main curve are recorded before the
                    // split. LinkPipeEx moves the original's near end to the split point, and
                    // FixedMepCurveForMove later reattaches any neighbour left unconnected to the
                    // new copy at the same spot.
                    List<Connector> lstLinked = GetLinkedConnectors(pipeMain);
                    List<Connector> lstAppro = new List<Connector>();
                    MEPCurve mepNew = null;
                    MEPCurve mepOld = null;
                    LinkPipeEx(pipeMain, ptInter, lstAppro, out mepNew, out mepOld);
                    // LinkPipeEx returns exactly two facing connectors at the split when it
                    // succeeds. With any other count the method ends with no fitting, but the
                    // split it may already have made remains.
                    if (2 == lstAppro.Count)
                    {
                        this._bHasAction = true;
                        // The two halves of the split curve form the straight run; the two branch
                        // curves' connectors form the crossing pair.
                        pipeMain.Document.Create.NewCrossFitting(lstAppro.First(), lstAppro.Last(), connectBranch1, connectBranch2);
                        FixedMepCurveForMove(lstLinked, mepNew);
                        return;
                    }
                }
                else
                {
                    // Tee case: the parallel pair goes first as the run and the crossing curve
                    // last as the branch. The same parallel tests as above pick this order, and
                    // the final else covers curves 2 and 3 being parallel.
                    this._bHasAction = true;
                    Connector c1 = null;
                    Connector c2 = null;
                    Connector c3 = null;
                    if (IsTwoPipeParallel(pipe1, pipe2, _dRiserMep))
                    {
                        c1 = connect1;
                        c2 = connect2;
                        c3 = connect3;
                    }
                    else if (IsTwoPipeParallel(pipe1, pipe3, _dRiserMep))
                    {
                        c1 = connect1;
                        c2 = connect3;
                        c3 = connect2;
                    }
                    else
                    {
                        c1 = connect2;
                        c2 = connect3;
                        c3 = connect1;
                    }

                    // Nothing is extended unless all three chosen ends are free. Each curve then
                    // has its end nearest the shared point moved onto it, and the tee is built
                    // from the connectors looked up before the move.
                    if (!c1.IsConnected && !c2.IsConnected && !c3.IsConnected)
                    {
                        ExtendMepToPoint(ptInter, ref pipe1);
                        ExtendMepToPoint(ptInter, ref pipe2);
                        ExtendMepToPoint(ptInter, ref pipe3);
                        pipe1.Document.Create.NewTeeFitting(c1, c2, c3);
                    }
                }
            }

        }

        /// <summary>
        /// 两根管方向是否平行
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="dTolerance"></param>
        /// <returns></returns>
        private bool IsTwoPipeParallel(MEPCurve pipe1, MEPCurve pipe2, double dTolerance = 0)
        {
            // Only straight locations count. If either location is not a Line, the result is
            // false. Directions are compared both ways, so curves drawn in opposite senses still
            // count as parallel.
            Line line1 = (pipe1.Location as LocationCurve).Curve as Line;
            Line line2 = (pipe2.Location as LocationCurve).Curve as Line;
            if (null != line1 && null != line2)
            {
                if (line1.Direction.Normalize().IsAlmostEqualTo(line2.Direction.Normalize(), dTolerance) || line1.Direction.Normalize().IsAlmostEqualTo(-line2.Direction.Normalize(), dTolerance))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 恢复原有的连接
        /// </summary>
        /// <param name="lstConnectMep">原来相连的连接件</param>
        /// <param name="mep">新的管道</param>
        private static void FixedMepCurveForMove(List<Connector> lstConnectMep, MEPCurve mep)
        {
            // Each neighbour connector recorded before a split is checked. If it is now
            // unconnected, it is joined to mep's connector nearest it, but only when the two
            // origins coincide under IsAlmostEqualTo's default tolerance. Neighbours still
            // connected, or lying at the other half's ends, are left as they are.
            double dEndToMinDis = 0;
            foreach (Connector tempConnect in lstConnectMep)
            {
                if (!tempConnect.IsConnected)
                {
                    Connector connect = GetNearPointConnector(mep, tempConnect.Origin, out dEndToMinDis);
                    if (connect != null && connect.Origin.IsAlmostEqualTo(tempConnect.Origin))
                    {
                        tempConnect.ConnectTo(connect);
                    }
                }
            }
        }

        /// <summary>
        /// 5-2 处理立管与水平管不相连的情况
        /// </summary>
        private void DealNoLevelOffset()
        {
            // Handles a riser and a horizontal curve whose axes either cross or pass each other.
            // The order of the pair does not matter, as both arrangements are tested below.
            MEPCurve pipe1 = _lstMepCurve.First();
            MEPCurve pipe2 = _lstMepCurve.Last();

            // The flag is set for any riser/horizontal pair, even if none of the geometric cases
            // below ends up creating anything.
            if (IsRiserMepCurve(pipe1) && IsHoriMepCurve(pipe2) || IsRiserMepCurve(pipe2) && IsHoriMepCurve(pipe1))
            {
                _bHasAction = true;
                // Clones are made unbound so that Curve.Intersect tests the infinite axes, while
                // the real locations stay untouched. A single result means the axes truly meet in
                // 3D, and DealIntersection takes over.
                Curve curve1 = (pipe1.Location as LocationCurve).Curve;
                Curve c1 = curve1.Clone();
                c1.MakeUnbound();
                Curve curve2 = (pipe2.Location as LocationCurve).Curve;
                Curve c2 = curve2.Clone();
                c2.MakeUnbound();

                // Results of Intersect are only trusted when exactly one point comes back.
                // Parallel or overlapping axes give no usable result and fall through to the skew
                // handling.
                IntersectionResultArray results = null;
                c1.Intersect(c2, out results);
                if (null != results && results.Size == 1)
                {
                    DealIntersection(pipe1, pipe2, curve1, curve2, results);
                    return;
                }

                // Skew axes: a plane through curve 1's start, spanned by both directions, contains
                // curve 1 and is parallel to curve 2. Projecting curve 2's ends into it and
                // intersecting with curve 1 gives the point where the common perpendicular meets
                // curve 1.
                Line line1 = curve1 as Line;
                Line line2 = curve2 as Line;
                Plane plane = Assist.RevitVersionFuncs.CreatePlanByOriginAndBasis(line1.GetEndPoint(0), line1.Direction, line2.Direction);
                if (null != plane)
                {
                    // CalcProjPointByPlane drops each end of curve 2 straight onto the plane. The
                    // projected line keeps curve 2's direction, so its crossing with curve 1 is
                    // well defined unless the two directions are parallel.
                    XYZ ptProj1 = CalcProjPointByPlane(line2.GetEndPoint(0), plane);
                    XYZ ptProj2 = CalcProjPointByPlane(line2.GetEndPoint(1), plane);
                    Line lnProj = Line.CreateBound(ptProj1, ptProj2);
                    lnProj.MakeUnbound();

                    Curve c1Unbound = curve1.Clone();
                    c1Unbound.MakeUnbound();
                    IntersectionResultArray resultsProj = null;
                    c1Unbound.Intersect(lnProj, out resultsProj);
                    if (null != resultsProj && resultsProj.Size == 1)
                    {
                        XYZ ptInter = resultsProj[0].XYZPoint;
                        Curve c2Unbound = line2.Clone();
                        c2Unbound.MakeUnbound();
                        // ptInter1 and ptInter2 are the feet of the common perpendicular on each
                        // axis, that is, the ends of the shortest segment joining the two curves.
                        XYZ ptInter1 = c1Unbound.Project(ptInter).XYZPoint;
                        XYZ ptInter2 = c2Unbound.Project(ptInter).XYZPoint;

                        // These connector distances and the on-line tests below are taken before
                        // any angle shift, so the case chosen later is decided by the unshifted
                        // feet.
                        double dEndToMinDis = 0;
                        Connector connect1 = GetNearPointConnector(pipe1, ptInter1, out dEndToMinDis);
                        Connector connect2 = GetNearPointConnector(pipe2, ptInter2, out dEndToMinDis);
                        double dis1 = connect1.Origin.DistanceTo(ptInter1);
                        double dis2 = connect2.Origin.DistanceTo(ptInter2);

                        ObmeMex obmeMex1 = new ObmeMex(line1);
                        ObmeMex obmeMex2 = new ObmeMex(line2);
                        bool bOnLine1 = obmeMex1.IsPointOnLine(ptInter1);
                        bool bOnLine2 = obmeMex2.IsPointOnLine(ptInter2);

                        // For a connection angle other than 90 degrees (compared within 0.01 rad),
                        // ptInter2 is pushed along curve 2 by the gap times tan(m_dAngle), so the
                        // link slopes. Example: a 1 ft gap at π/4 moves the point 1 ft.
                        if (!NorvaDor.Geometry.IsEqual(m_dAngle, Math.PI * 0.5, 0.01))
                        {
                            // The shift direction follows curve 2's stored direction: if any
                            // component is negative the point moves backwards along it, otherwise
                            // forwards.
                            double dRiserZ = ptInter1.DistanceTo(ptInter2) * Math.Tan(m_dAngle);
                            if (line2.Direction.X < 0 || line2.Direction.Y < 0 || line2.Direction.Z < 0)
                            {
                                ptInter2 -= dRiserZ * line2.Direction.Normalize();
                            }
                            else
                            {
                                ptInter2 += dRiserZ * line2.Direction.Normalize();
                            }
                        }

                        // Both feet lie inside their curves. If both are far from the ends, each
                        // curve is split and two tees carry a link. If both are at ends, the
                        // curves are extended and joined by elbows. Mixed cases get a tee on one
                        // curve and an elbow on the other.
                        if (bOnLine1 && bOnLine2)
                        {
                            if (dis1 > _dMinDis && dis2 > _dMinDis)
                            {
                                CreateTwoTee(pipe1, pipe2, ptInter1, ptInter2);
                                return;
                            }
                            if (dis2 < _dMinDis && dis1 < _dMinDis)
                            {
                                CreateTransElbow(ref pipe1, ref pipe2, ptInter1, ptInter2);
                                return;
                            }
                            CreateTeeElbow(pipe1, pipe2, ptInter1, ptInter2, obmeMex1);
                            return;
                        }

                        // Both feet lie beyond the curves' ends, so both curves are stretched and
                        // joined by a link with two elbows.
                        if (!bOnLine1 && !bOnLine2)
                        {
                            CreateTransElbow(ref pipe1, ref pipe2, ptInter1, ptInter2);
                            return;
                        }

                        // Exactly one foot lies inside its curve. If that foot is well away from
                        // the curve's end, the curve is split for a tee; otherwise the case falls
                        // through to the elbow-only link.
                        if (bOnLine1 && dis1 > _dMinDis || bOnLine2 && dis2 > _dMinDis)
                        {
                            CreateTeeElbow(pipe1, pipe2, ptInter1, ptInter2, obmeMex1);
                            return;
                        }

                        // Remaining case: the inside foot sits within _dMinDis of an end, so it is
                        // treated like an end.
                        CreateTransElbow(ref pipe1, ref pipe2, ptInter1, ptInter2);
                    }
                }
            }
        }

        /// <summary>
        /// 在一根管上三通连接，另一根管弯头连接
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="ptInter1"></param>
        /// <param name="ptInter2"></param>
        /// <param name="obmeMex"></param>
        /// <returns></returns>
        private double CreateTeeElbow(MEPCurve pipe1, MEPCurve pipe2, XYZ ptInter1, XYZ ptInter2, ObmeMex obmeMex)
        {
            // Builds a tee on one curve and an elbow on the other. The working points come from
            // GetExtend3DMep using m_dAngle, not from the feet passed in.
            double dEndToMinDis;
            // The link is a copy of the smallest-diameter curve in the whole selection, so the new
            // segment takes the smaller size.
            MEPCurve pipeMinDia = GetLessDiaMepCurve(_lstMepCurve);

            MEPCurve notSplitMep = null;
            MEPCurve splitMep = null;
            XYZ ptExtend = null, ptSplit = null;

            // GetExtend3DMep chooses which curve is split and which is stretched, and computes
            // both points. A false result throws, which AutoConnectRiser reports as false.
            if (!GetExtend3DMep(new List<MEPCurve>() { pipe1, pipe2 }, m_dAngle, ref ptExtend, ref ptSplit, ref notSplitMep, ref splitMep))
            {
                throw (new Exception("计算数据参数不正确"));
            }
            // The link runs from the point on the stretched curve to the split point. The
            // stretched curve is then made to reach its point, so the elbow can join there.
            MEPCurve ext = CreateDirectionMepCurve(pipeMinDia, ptExtend, ptSplit);
            //延长到交点
            ExtendMepToPoint(ptExtend, ref notSplitMep);

            // Neighbours are recorded before the split so they can be reattached to the copy. The
            // tee takes the two halves as the run and the link's end as the branch.
            List<Connector> lstLinked = GetLinkedConnectors(splitMep);
            List<Connector> lstAppro = new List<Connector>();
            MEPCurve mepNew = null, mepOld = null;
            LinkPipeEx(splitMep, ptSplit, lstAppro, out mepNew, out mepOld);

            Connector cnctSplit = GetNearPointConnector(ext, ptSplit, out dEndToMinDis);
            if (cnctSplit != null && 2 == lstAppro.Count)
            {
                _doc.Create.NewTeeFitting(lstAppro.First(), lstAppro.Last(), cnctSplit);
                FixedMepCurveForMove(lstLinked, mepNew);
            }

            //延长的线连弯头点
            Connector cnctExtend = GetNearPointConnector(notSplitMep, ptExtend, out dEndToMinDis);
            // The elbow joins the stretched curve's moved end with the link's other end; both
            // connectors are found by position.
            Connector cnctExtNew = GetNearPointConnector(ext, ptExtend, out dEndToMinDis);
            if (cnctExtend != null && cnctExtNew != null)
            {
                _doc.Create.NewElbowFitting(cnctExtend, cnctExtNew);
            }
            // Returns the distance from the last nearest-connector lookup; callers ignore it.
            return dEndToMinDis;
        }

        /// <summary>
        /// 用一根最小管径的连接管和两个弯头连接两根管
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="ptInter1"></param>
        /// <param name="ptInter2"></param>
        private void CreateTransElbow(ref MEPCurve pipe1, ref MEPCurve pipe2, XYZ ptInter1, XYZ ptInter2)
        {
            // Joins two curves whose target points are at or past their ends. Both are stretched
            // to their points and bridged by a copy of the smallest-diameter curve, with one elbow
            // at each end.
            double dEndToMinDis = 0;
            // GetLessDiaMepCurve returns null only for an empty list, which cannot occur here
            // since at least two curves are present.
            MEPCurve pipe = GetLessDiaMepCurve(_lstMepCurve);

            if (pipe != null)
            {
                //按照交点位置，延长相应mep管到交点位置
                Connector connect1 = GetNearPointConnector(pipe1, ptInter1, out dEndToMinDis);
                // Both ends nearest their target points must be free. If either is already
                // connected, the method does nothing, leaving the flag set by the caller.
                Connector connect2 = GetNearPointConnector(pipe2, ptInter2, out dEndToMinDis);

                if (connect1 != null && !connect1.IsConnected && connect2 != null && !connect2.IsConnected)
                {
                    // ExtendMepToPoint keeps each curve's far end and moves the near end onto its
                    // point, so the curve grows or shrinks to reach it.
                    ExtendMepToPoint(ptInter1, ref pipe1);
                    ExtendMepToPoint(ptInter2, ref pipe2);

                    // Connectors are looked up again after the stretch, so the elbows are built
                    // from the connectors sitting at the moved ends.
                    connect1 = GetNearPointConnector(pipe1, ptInter1, out dEndToMinDis);
                    connect2 = GetNearPointConnector(pipe2, ptInter2, out dEndToMinDis);

                    // The bridge starts at ptInter1 and ends at ptInter2, so its two connectors
                    // are matched to the two curves by proximity.
                    MEPCurve pipeTemp = CreateDirectionMepCurve(pipe, ptInter1, ptInter2);
                    Connector connectTemp1 = GetNearPointConnector(pipeTemp, ptInter1, out dEndToMinDis);
                    if (connectTemp1 != null)
                    {
                        _doc.Create.NewElbowFitting(connect1, connectTemp1);
                    }

                    Connector connectTemp2 = GetNearPointConnector(pipeTemp, ptInter2, out dEndToMinDis);
                    if (connectTemp2 != null)
                    {
                        _doc.Create.NewElbowFitting(connect2, connectTemp2);
                    }
                }
            }
        }

        /// <summary>
        /// 是否执行了操作
        /// </summary>
        public bool HasAction
        {
            // Mirrors the flag that AutoConnectRiser returns; it stays true once any handler has
            // claimed a case.
            get { return _bHasAction; }
        }

        /// <summary>
        /// 5-1 两根相连的管，不再同一条直线且存在偏移
        /// </summary>
        public bool DealHasLevelOffset()
        {
            // Public entry, also run as the third two-curve handler. It only acts on two
            // non-vertical curves at different heights whose plan projections cross.
            MEPCurve pipe1 = _lstMepCurve.First();
            MEPCurve pipe2 = _lstMepCurve.Last();

            // A riser in the pair sets the flag, and the main branch below then requires the flag
            // to be false. So such pairs return false, and on a reused instance a flag left true
            // also makes this return false.
            XYZ ptInter = null;
            double dOffset = 0;

            //立管
            if (IsRiserMepCurve(pipe1) || IsRiserMepCurve(pipe2))
            {
                _bHasAction = true;
            }

            // IsTwoPipeHasLevelOffset needs different start heights or a sloped curve.
            // IsTwoPipeIntersection returns the plan crossing point with Z set to 0, and later
            // steps restore heights from the curves.
            if (!_bHasAction && IsHoriMepCurve(pipe1) && IsHoriMepCurve(pipe2) &&
                 IsTwoPipeHasLevelOffset(_lstMepCurve, out dOffset) && IsTwoPipeIntersection(_lstMepCurve, out ptInter))
            {
                _bHasAction = true;
                MEPCurve pipeExt = null;
                // pipeMinDis is the curve that passes over the crossing well away from its ends,
                // and is the one to split. pipeExt is a curve that stops short of the crossing and
                // is to be stretched. A null pipeMinDis leads to the elbow-only branch further
                // down.
                MEPCurve pipeMinDis = GetFarUnPointMepCurve(_lstMepCurve, ptInter, out pipeExt);

                if (pipeMinDis != null)
                {
                    #region 两根管两端不在同一标高才处理
                    // The sloped test uses each curve's own start and end heights with a tolerance
                    // of 0.001.
                    Curve curve1 = (pipe1.Location as LocationCurve).Curve;
                    Curve curve2 = (pipe2.Location as LocationCurve).Curve;
                    // A sloped pipe at either end is handled by SoldeDex, which builds a tee
                    // instead of the angle geometry below.
                    if (!NorvaDor.Geometry.IsEqual(curve1.GetEndPoint(0).Z, curve1.GetEndPoint(1).Z, 0.001) || !NorvaDor.Geometry.IsEqual(curve2.GetEndPoint(0).Z, curve2.GetEndPoint(1).Z, 0.001))
                    {
                        // Both curves are handed over as Pipe through HYPiping; NewTeeFitting then
                        // sorts them into branch and run.
                        HYPiping<Pipe> riserPipe1 = new HYPiping<Pipe>(pipe1 as Pipe);
                        HYPiping<Pipe> riserPipe2 = new HYPiping<Pipe>(pipe2 as Pipe);
                        IList<Pipe> pipes = new List<Pipe>();
                        pipes.Add(riserPipe1.Piping);
                        pipes.Add(riserPipe2.Piping);

                        // When SoldeDex finds a third pipe, it is appended as the tee's
                        // horizontal branch.
                        Pipe pointOnPipe = SoldeDex.GetPointOnPipe(pipes);
                        // NewTeeFitting needs three pipes and throws with two. If no third pipe is
                        // found, the exception reaches AutoConnectRiser and becomes false.
                        if (pointOnPipe != null)
                        {
                            pipes.Add(pointOnPipe);
                        }

                        var connect = riserPipe1.IntersectionPoint(riserPipe2.Piping);
                        // Runs inside its own subtransaction, and may split a pipe and rewrite the
                        // list. True is returned here whatever NewTeeFitting reports, as long as
                        // it does not throw.
                        NewTeeFitting(ref pipes, true);
                        return true;
                    }

                    #endregion

                    // Both curves pass over the crossing. Each is split at the crossing, at its
                    // own start height, and a link with a tee on each curve joins them.
                    if (pipeExt == null)
                    {
                        Curve curveTemp1 = (pipe1.Location as LocationCurve).Curve;
                        Curve curveTemp2 = (pipe2.Location as LocationCurve).Curve;
                        double dZ1 = curveTemp1.GetEndPoint(0).Z;
                        double dZ2 = curveTemp2.GetEndPoint(0).Z;
                        XYZ ptInter1 = new XYZ(ptInter.X, ptInter.Y, dZ1);
                        XYZ ptInter2 = new XYZ(ptInter.X, ptInter.Y, dZ2);
                        CreateTwoTee(pipe1, pipe2, ptInter1, ptInter2);
                        return true;
                    }

                    // pipeExt stops short. pt is the crossing at pipeExt's start height, and ptEnd
                    // becomes pipeExt's end farther from pt, which stays fixed while the near part
                    // is rebuilt.
                    XYZ ptEnd = null;
                    XYZ ptInterTemp = null;
                    Curve curveExt = (pipeExt.Location as LocationCurve).Curve;
                    XYZ ptExtStart = curveExt.GetEndPoint(0);
                    XYZ ptExtEnd = curveExt.GetEndPoint(1);
                    XYZ pt = new XYZ(ptInter.X, ptInter.Y, ptExtStart.Z);
                    double dist1 = ptExtStart.DistanceTo(pt);
                    double dist2 = ptExtEnd.DistanceTo(pt);
                    if (dist1 > dist2)
                    {
                        ptEnd = ptExtStart;
                        ptInterTemp = pt;
                    }
                    else
                    {
                        ptEnd = ptExtEnd;
                        ptInterTemp = pt;
                    }
                    Line.CreateBound(ptEnd, ptInterTemp);

                    XYZ ptInterExt = ptEnd;
                    // dir points from the crossing back along pipeExt toward its far end; the
                    // sloped link's top is moved along this direction.
                    XYZ dir = (ptEnd - ptInterTemp).Normalize();

                    // Neighbours of the curve to be split are recorded before LinkPipeEx runs, so
                    // FixedMepCurveForMove can reattach them to the copy afterwards.
                    List<Connector> lstConnectMep = GetLinkedConnectors(pipeMinDis);
                    List<Connector> lstAppro = new List<Connector>();
                    MEPCurve mep1 = null;
                    MEPCurve mep2 = null;
                    // ptInter has Z set to 0, but LinkPipeEx projects it onto the curve's own
                    // axis, so the split lands at that curve's height above the crossing.
                    if (LinkPipeEx(pipeMinDis, ptInter, lstAppro, out mep1, out mep2))
                    {
                        // ptEnd and ptInterTemp are now the crossing at pipeExt's height and at
                        // the split height; their distance dl is the height difference.
                        ptEnd = new XYZ(ptInter.X, ptInter.Y, ptExtStart.Z);
                        ptInterTemp = new XYZ(ptInter.X, ptInter.Y, lstAppro.First().Origin.Z);

                        // The angle is taken as measured from horizontal, so the link's horizontal
                        // run is dl × tan(π/2 − m_dAngle). Example: dl = 2 ft with m_dAngle = π/3
                        // gives tan(π/6) ≈ 0.577, a run of about 1.15 ft; at π/2 the run is 0 and
                        // the link is vertical.
                        double dAngle = Math.PI * 0.5 - m_dAngle;//角度
                        double dl = ptEnd.DistanceTo(ptInterTemp);
                        double dHeight = Math.Tan(dAngle) * dl;

                        // ptEnd11 is the link's upper end: the crossing point at pipeExt's height,
                        // moved along pipeExt toward its far end by the run.
                        XYZ ptEnd11 = pt + dir.Multiply(dHeight);//终点
                        XYZ dir2 = (ptInterExt - ptEnd11).Normalize();
                        // When ptEnd11 lies on pipeExt's line toward the far end, pipeExt is
                        // reshaped to span from its far end to ptEnd11, keeping its stored
                        // direction through ExchangePoint.
                        if (dir.IsAlmostEqualTo(dir2) || dir.IsAlmostEqualTo(-dir2))
                        {
                            ExchangePoint(pipeExt, ptInterExt, ptEnd11);
                        }

                        // The link defaults to a vertical segment above the split point. In the
                        // collinear case it starts at ptEnd11 instead, and ptEnd follows so the
                        // elbow lookup uses the new top.
                        Line newLn = Line.CreateBound(ptEnd, ptInterTemp);
                        if (dir.IsAlmostEqualTo(dir2) || dir.IsAlmostEqualTo(-dir2))
                        {
                            newLn = Line.CreateBound(ptEnd11, ptInterTemp);
                            ptEnd = ptEnd11;
                        }

                        // The link is a zero-offset copy of pipeExt, so it shares that curve's
                        // type and size; its location is then replaced by the sloped line.
                        MEPCurve mepRiser = _doc.GetElement(ElementTransformUtils.CopyElement(_doc, pipeExt.Id, XYZ.Zero).First()) as MEPCurve;
                        (mepRiser.Location as LocationCurve).Curve = newLn;

                        double dEndToMinDis = 0;
                        Connector connectRiser1 = GetNearPointConnector(mepRiser, ptEnd, out dEndToMinDis);
                        Connector connectRiser2 = GetNearPointConnector(mepRiser, ptInterTemp, out dEndToMinDis);
                        Connector connectExt = GetNearPointConnector(pipeExt, pt, out dEndToMinDis);
                        // The elbow joins pipeExt's end near the crossing to the link's top. The
                        // tee takes the split halves as the run and the link's bottom as the
                        // branch, and the split curve's neighbours are then reattached.
                        if (connectExt != null && connectRiser1 != null)
                        {
                            _doc.Create.NewElbowFitting(connectExt, connectRiser1);
                        }
                        if (connectRiser2 != null)
                        {
                            _doc.Create.NewTeeFitting(lstAppro.First(), lstAppro.Last(), connectRiser2);
                            FixedMepCurveForMove(lstConnectMep, mep1);
                        }
                        return true;
                    }
                }
                else
                {
                    #region 两根管两端不在一起只连接直角弯头
                    // No curve passes over the crossing well away from its ends, so both end near
                    // it. ptInter1 and ptInter2 place the crossing at each curve's start height.
                    Curve curve1 = (pipe1.Location as LocationCurve).Curve;
                    Curve curve2 = (pipe2.Location as LocationCurve).Curve;
                    double dZ1 = curve1.GetEndPoint(0).Z;
                    double dZ2 = curve2.GetEndPoint(0).Z;
                    XYZ ptInter1 = new XYZ(ptInter.X, ptInter.Y, dZ1);
                    XYZ ptInter2 = new XYZ(ptInter.X, ptInter.Y, dZ2);

                    // If either curve is sloped, their ends nearest the plan crossing are joined
                    // directly by one elbow, and false is returned only when an end is missing.
                    if (!NorvaDor.Geometry.IsEqual(curve1.GetEndPoint(0).Z, curve1.GetEndPoint(1).Z, 0.001) || !NorvaDor.Geometry.IsEqual(curve2.GetEndPoint(0).Z, curve2.GetEndPoint(1).Z, 0.001))
                    {
                        double dEndToMinDis1 = 0;
                        Connector connect1 = GetNearPointConnector(pipe1, ptInter, out dEndToMinDis1);
                        Connector connect2 = GetNearPointConnector(pipe2, ptInter, out dEndToMinDis1);

                        // The lookup uses ptInter at Z = 0, which still finds each curve's nearer
                        // end in this configuration.
                        if (connect1 != null && connect2 != null)
                        {
                            _doc.Create.NewElbowFitting(connect2, connect1);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Level curves at two heights: OneLevelKonw stretches the first to the
                        // crossing and builds a sloped link with two elbows.
                        OneLevelKonw(ref pipe1, ref pipe2, ptInter1, ptInter2);
                        return true;
                    }

                    #endregion
                }
            }
            return false;
        }

        /// <summary>
        /// 创建三通
        /// </summary>
        /// <param name="pipes">依次sourcePipe, targetPipe, teeHorPipe</param>
        /// <param name="beReginerate"></param>
        /// <returns></returns>
        public bool NewTeeFitting(ref IList<Pipe> pipes, bool beReginerate = true)
        {
            // Public. On success the list passed by ref is replaced with the source, target and
            // tee pieces.
            bool result = false;
            SubTransaction subTrans = null;
            try
            {
                // Fewer than three pipes throws here; the catch below turns every exception into a
                // generic one, so callers only see that message.
                if (pipes.Count < 3)
                {
                    throw (new ArgumentNullException("参数错误", "管道数量不正确"));
                }
                Document doc = pipes[0].Document;

                // sortGeomDirect puts the odd pipe first and the aligned pair after it, so source
                // is the branch and target is the run pipe.
                IList<Pipe> sortedPipes = sortGeomDirect(pipes);
                HYPiping<Pipe> source = new HYPiping<Pipe>(sortedPipes[0]);
                HYPiping<Pipe> target = new HYPiping<Pipe>(sortedPipes[1]);
                HYPiping<Pipe> teeHor = new HYPiping<Pipe>(sortedPipes[2]);
                HYPiping<Pipe> resultTee = null;

                // With beReginerate set, the work runs in a SubTransaction, which Revit only
                // allows inside an open transaction. The finally block rolls it back unless it was
                // committed.
                if (beReginerate)
                {
                    subTrans = new SubTransaction(doc);
                    subTrans.Start();
                }
                // The branch must meet the run within 0.03. With no meeting point, nothing is
                // created and the list is left as it was.
                XYZ connectPoint = source.IntersectionPoint(target.Piping, 0.03);
                if (connectPoint != null)
                {
                    // If target and teeHor are the same pipe, target is split at the point and the
                    // second returned piece becomes the other half of the run. If teeHor continues
                    // target on the same line, teeHor itself is used.
                    if (target.Piping.UniqueId == teeHor.Piping.UniqueId)
                    {
                        resultTee = new HYPiping<Pipe>(target.Separate(connectPoint)[1]);
                    }
                    else if (target.IsPipingOnLine(teeHor.Piping))
                    {
                        resultTee = new HYPiping<Pipe>(teeHor.Piping);
                    }

                    if (resultTee != null)
                    {
                        // The run's two connectors at the point are ordered with the
                        // larger-diameter pipe first. The branch's connector nearest the point
                        // must still be free.
                        Connector cnctEndSource = source.GetCloseConnector(connectPoint, false);
                        Connector cnctEndTarget_TeePipec = null;
                        Connector cnctEndTeeOrigin = null;
                        getConnectorInTee(target, resultTee, connectPoint, out cnctEndTarget_TeePipec, out cnctEndTeeOrigin);

                        if (cnctEndSource != null && cnctEndSource.IsConnected == false)
                        {
                            doc.Create.NewTeeFitting(cnctEndTarget_TeePipec, cnctEndTeeOrigin, cnctEndSource);
                            result = true;
                        }
                    }
                    // The caller's list now holds source, target and the second run piece, so
                    // later code works on the pieces that exist after the split.
                    pipes.Clear();
                    pipes.Add(source.Piping);
                    pipes.Add(target.Piping);
                    pipes.Add(resultTee.Piping);
                }
                // The document is regenerated before the commit, so geometry reflects the new
                // fitting when the subtransaction closes.
                if (beReginerate)
                {
                    doc.Regenerate();

                    subTrans.Commit();
                }
                return result;
            }
            catch (Exception)
            {
                // The original exception is dropped. Because this throw leaves the try, the
                // finally block still rolls back the uncommitted subtransaction.
                result = false;
                throw new Exception("计算数据参数不正确");
            }
            finally
            {
                // A subtransaction that was not committed, whether after an exception or an early
                // exit, is rolled back here.
                if (subTrans != null)
                {
                    TransactionStatus status = subTrans.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        subTrans.RollBack();
                    }
                }
            }
        }

        private bool getConnectorInTee(HYPiping<Pipe> source, HYPiping<Pipe> target, XYZ defPoint, out Connector baseConn, out Connector other)
        {
            // The pipe with the strictly larger diameter supplies the first connector. With equal
            // diameters target goes first, and the method always returns true.
            if (isBaseSource(source, target))
            {
                baseConn = source.GetAppropriateConnector(defPoint);
                other = target.GetAppropriateConnector(defPoint);
            }
            else
            {
                baseConn = target.GetAppropriateConnector(defPoint);
                other = source.GetAppropriateConnector(defPoint);
            }
            return true;
        }

        private bool isBaseSource(HYPiping<Pipe> source, HYPiping<Pipe> target)
        {
            // True only when source's diameter is strictly greater; equal diameters give false.
            bool result = false;
            if (source.GetDiameter() > target.GetDiameter())
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        private IList<Pipe> sortGeomDirect(IList<Pipe> pipes)
        {
            // The result is a new list, except in the unmatched cases where the input list itself
            // is returned.
            IList<Pipe> result = new List<Pipe>();

            HYPiping<Pipe> p1 = new HYPiping<Pipe>(pipes[0]);
            HYPiping<Pipe> p2 = new HYPiping<Pipe>(pipes[1]);
            HYPiping<Pipe> p3 = new HYPiping<Pipe>(pipes[2]);
            // All three wrappers are built before the count is checked, so at least three pipes
            // are needed. With exactly three, the pipe aligned with p1 follows it and the
            // remaining one goes first: if p1 aligns with p2 the order is p3, p1, p2.
            if (pipes.Count == 3)
            {
                if (p1.IsPipingOnLine(p2.Piping) || p1.IsXYParallel(p2.Piping))
                {
                    result.Add(p3.Piping);
                    result.Add(p1.Piping);
                    result.Add(p2.Piping);
                }
                else if (p1.IsPipingOnLine(p3.Piping) || p1.IsXYParallel(p3.Piping))
                {
                    result.Add(p2.Piping);
                    result.Add(p1.Piping);
                    result.Add(p3.Piping);
                }
                else
                {
                    result = pipes;
                }
            }
            else if (pipes.Count == 4)
            {
                // For four pipes, p1 stays first and its aligned partner is moved to second place,
                // the others keeping their relative order. Any other count returns an empty list.
                HYPiping<Pipe> p4 = new HYPiping<Pipe>(pipes[3]);
                if (p1.IsPipingOnLine(p2.Piping) || p1.IsXYParallel(p2.Piping))
                {
                    result = pipes;
                }
                else if (p1.IsPipingOnLine(p3.Piping) || p1.IsXYParallel(p3.Piping))
                {
                    result.Add(p1.Piping);
                    result.Add(p3.Piping);
                    result.Add(p2.Piping);
                    result.Add(p4.Piping);
                }
                else if (p1.IsPipingOnLine(p4.Piping) || p1.IsXYParallel(p4.Piping))
                {
                    result.Add(p1.Piping);
                    result.Add(p4.Piping);
                    result.Add(p2.Piping);
                    result.Add(p3.Piping);
                }
                else
                {
                    result = pipes;
                }
            }
            return result;
        }

        /// <summary>
        /// 两根立管不在同一直线上时的连接
        /// </summary>
        /// <returns></returns>
        private bool DealTwoPipeDiffDia()
        {
            // Handles two risers that are not on one line. It joins them with a transition fitting
            // when SoldeDex reports their faces touching, and otherwise with a horizontal or
            // sloped leg and two elbows.
            MEPCurve pipe1 = _lstMepCurve.First();
            MEPCurve pipe2 = _lstMepCurve.Last();

            //立管
            if (IsRiserMepCurve(pipe1) && IsRiserMepCurve(pipe2))
            {
                // Only a riser pair sets the flag. Since DealTwoRiserOnSameLine already set it for
                // the same pair, the test below effectively checks riser pair and not collinear.
                _bHasAction = true;
            }

            if (_bHasAction && !IsTwoPipeOnSameLine(_lstMepCurve))
            {
                // The planar faces of both risers are compared through SoldeDex along the Z axis
                // to pick the kind of joint.
                SoldeDex soldeDex = new SoldeDex();

                PlanarFace face1 = SoldeDex.GetPlanarFace(pipe1);
                PlanarFace face2 = SoldeDex.GetPlanarFace(pipe2);
                var result = soldeDex.SelectConnectTypeZAxis(face1, face2, _doc, pipe1, pipe2);
                // On Touches, the two curves are passed as Pipe to SoldeDex's transition builder
                // and the method returns true without making any leg.
                if (result.Equals(ZalreNor.TopologySuite.TopologyRelateKindEnum.Touches))
                {
                    IList<Pipe> pipers = new List<Pipe>();
                    pipers.Add(pipe1 as Pipe);
                    pipers.Add(pipe2 as Pipe);
                    soldeDex.NewTransitionFitting(pipers, 1);
                    return true;
                }

                Connector cnct1 = null;
                Connector cnct2 = null;

                // Every connector pair is compared, and cnct1 and cnct2 become the closest ends of
                // pipe1 and pipe2.
                double dMinDis = double.MaxValue;
                foreach (Connector cntr1 in pipe1.ConnectorManager.Connectors)
                {
                    foreach (Connector cntr2 in pipe2.ConnectorManager.Connectors)
                    {
                        double dis = cntr1.Origin.DistanceTo(cntr2.Origin);
                        if (dis < dMinDis)
                        {
                            cnct1 = cntr1;
                            cnct2 = cntr2;
                            dMinDis = dis;
                        }
                    }
                }

                // pt is cnct2's position lowered or raised to cnct1's height, so the first leg is
                // horizontal.
                XYZ pt = new XYZ(cnct2.Origin.X, cnct2.Origin.Y, cnct1.Origin.Z);
                //构造一条直线
                Line ln = Line.CreateBound(cnct1.Origin, pt);
                //构造一个临时管道
                MEPCurve pipeTemp = _doc.GetElement(ElementTransformUtils.CopyElement(_doc, pipe1.Id, XYZ.Zero).First()) as MEPCurve;
                // The temporary leg is a copy of pipe1 relocated onto that line; its end is moved
                // again once the slope is known.
                LocationCurve lc = pipeTemp.Location as LocationCurve;
                lc.Curve = ln;

                // dOffset is the horizontal gap. For m_dAngle not exactly π/2, the leg's far end
                // moves vertically by dOffset × tan(m_dAngle); for example a 1 ft gap at π/4 gives
                // 1 ft.
                double dOffset = cnct1.Origin.DistanceTo(pt);
                double dZ = 0;
                // This is an exact floating-point comparison, unlike the 0.01 rad tolerance used
                // in DealNoLevelOffset.
                if (!this.m_dAngle.Equals(Math.PI * 0.5))
                {
                    dZ = dOffset * Math.Tan(m_dAngle);
                }

                // dMidZ is pipe1's mid height. dfactor is +1 when cnct2 is at or above it, so the
                // leg climbs toward pipe2, and −1 when below.
                double dMidZ = (pipe1.Location as LocationCurve).Curve.GetEndPoint(0).Z + (pipe1.Location as LocationCurve).Curve.GetEndPoint(1).Z;
                dMidZ /= 2;
                // The two tests that follow repeat this same comparison.
                double dfactor = cnct2.Origin.Z >= dMidZ ? 1 : -1;
                if (dfactor == 1)
                {
                    if (cnct2.Origin.Z < dMidZ)
                    {
                        return false;
                    }
                }
                else
                {
                    if (cnct2.Origin.Z > dMidZ)
                    {
                        return false;
                    }
                }

                // The leg ends at cnct2's plan position, at cnct1's height shifted by ±dZ, and
                // pipe2 is stretched so its near end reaches that point.
                XYZ ptProjZ = new XYZ(cnct2.Origin.X, cnct2.Origin.Y, cnct1.Origin.Z + dZ * dfactor);
                lc.Curve = Line.CreateBound(cnct1.Origin, ptProjZ);
                // pipe2's far end stays fixed and the end nearest ptProjZ moves onto it.
                ExtendMepToPoint(ptProjZ, ref pipe2);
                double dEndToMinDis = 0;

                // The leg's connectors are matched by position to cnct1 and the leg's far end, and
                // each is elbowed to the neighbouring riser end.
                Connector connect2_0 = GetNearPointConnector(pipeTemp, cnct1.Origin, out dEndToMinDis);
                Connector connect2_1 = GetNearPointConnector(pipeTemp, ptProjZ, out dEndToMinDis);
                if (cnct1 != null && cnct2 != null)
                {
                    this._doc.Create.NewElbowFitting(connect2_0, cnct1);
                    this._doc.Create.NewElbowFitting(connect2_1, cnct2);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 两根立管在同一直线上时的连接
        /// </summary>
        /// <returns></returns>
        private bool DealTwoRiserOnSameLine()
        {
            // Handles two risers lying on one line; ObmeMex.IsLineOnLine decides collinearity.
            MEPCurve pipe1 = _lstMepCurve.First();
            MEPCurve pipe2 = _lstMepCurve.Last();

            // The flag is set for any riser pair, so the next handlers see it already true even
            // when this one declines.
            if (IsRiserMepCurve(pipe1) && IsRiserMepCurve(pipe2))
            {
                _bHasAction = true;
            }

            if (_bHasAction && IsTwoPipeOnSameLine(_lstMepCurve))
            {
                //最近的两个端口
                Connector cnctNear1 = null;
                // Nearest and farthest connector pairs are found by comparing every pair. Example:
                // risers spanning heights 0–10 and 12–20 give near ends at 10 and 12 and far ends
                // at 0 and 20.
                Connector cnctNear2 = null;
                double dMinDis = double.MaxValue;
                foreach (Connector cntr1 in pipe1.ConnectorManager.Connectors)
                {
                    foreach (Connector cntr2 in pipe2.ConnectorManager.Connectors)
                    {
                        double dis = cntr1.Origin.DistanceTo(cntr2.Origin);
                        if (dis < dMinDis)
                        {
                            cnctNear1 = cntr1;
                            cnctNear2 = cntr2;
                            dMinDis = dis;
                        }
                    }
                }

                //最远的两个端口
                Connector cnctFar1 = null;
                // Starting from double.MinValue ensures the first pair is always taken, so the far
                // pair is set whenever both curves have connectors.
                Connector cnctFar2 = null;
                double dMaxDis = double.MinValue;
                foreach (Connector cntr1 in pipe1.ConnectorManager.Connectors)
                {
                    foreach (Connector cntr2 in pipe2.ConnectorManager.Connectors)
                    {
                        double dis = cntr1.Origin.DistanceTo(cntr2.Origin);
                        if (dis > dMaxDis)
                        {
                            cnctFar1 = cntr1;
                            cnctFar2 = cntr2;
                            dMaxDis = dis;
                        }
                    }
                }

                // Equal radii (within 1e-07) merge the two risers into one copy spanning the far
                // ends. Different radii get a transition fitting between the near ends.
                if (cnctNear1 != null && cnctNear2 != null)
                {
                    //管径相同，合并为一根管
                    if (Math.Abs(cnctNear2.Radius - cnctNear1.Radius) < 1e-07)
                    {
                        // The neighbours at the far ends are read before the originals are
                        // deleted, because deleting an element removes its connectors and their
                        // links.
                        Connector cnctLinked1 = GetLinkedConnector(cnctFar1);
                        Connector cnctLinked2 = GetLinkedConnector(cnctFar2);
                        XYZ ptStart = cnctFar1.Origin;
                        XYZ ptEnd = cnctFar2.Origin;
                        Line.CreateBound(ptStart, ptEnd);
                        // The merged curve is a copy of pipe1 laid from far end to far end, so it
                        // keeps pipe1's type and size.
                        MEPCurve mepNew = CreateDirectionMepCurve(pipe1, ptStart, ptEnd);
                        if (mepNew != null)
                        {
                            // Each former neighbour is reattached to the merged curve's connector
                            // nearest it, which is the end at the same spot.
                            if (cnctLinked1 != null)
                            {
                                Connector connect1 = GetNearPointConnector(mepNew, cnctLinked1.Origin, out dMinDis);
                                if (connect1 != null)
                                {
                                    connect1.ConnectTo(cnctLinked1);
                                }
                            }
                            if (cnctLinked2 != null)
                            {
                                Connector connect2 = GetNearPointConnector(mepNew, cnctLinked2.Origin, out dMinDis);
                                if (connect2 != null)
                                {
                                    connect2.ConnectTo(cnctLinked2);
                                }
                            }
                            // Both originals are removed only after the merged curve exists; if
                            // the copy fails, nothing is deleted and true is still returned.
                            _doc.Delete(pipe1.Id);
                            _doc.Delete(pipe2.Id);
                        }
                        return true;
                    }

                    //管径不同，连变径
                    _doc.Create.NewTransitionFitting(cnctNear1, cnctNear2);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否包含立管
        /// </summary>
        /// <param name="lstMep"></param>
        /// <returns></returns>
        private bool HasRiserMepCurve(List<MEPCurve> lstMep)
        {
            foreach (MEPCurve tempMep in lstMep)
            {
                if (IsRiserMepCurve(tempMep))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取最小管径的管道
        /// </summary>
        /// <param name="lstMep"></param>
        /// <returns></returns>
        public MEPCurve GetLessDiaMepCurve(List<MEPCurve> lstMep)
        {
            // Returns the first curve with the strictly smallest Diameter, keeping the earlier one
            // on ties, and null for an empty list.
            MEPCurve mepCurveMinDia = null;
            double dMinDia = Double.MaxValue;
            foreach (MEPCurve tempMep in lstMep)
            {
                if (tempMep.Diameter < dMinDia)
                {
                    mepCurveMinDia = tempMep;
                    dMinDia = tempMep.Diameter;
                }
            }
            return mepCurveMinDia;
        }

        /// <summary>
        /// 求点在平面上的投影点：取点关于平面的对称点，与原点的中点即为投影点
        /// </summary>
        /// <param name="ptTest">待投影的点</param>
        /// <param name="planeProj">投影平面</param>
        /// <returns></returns>
        public static XYZ CalcProjPointByPlane(XYZ ptTest, Plane planeProj)
        {
            // Reflecting a point across the plane and taking the midpoint gives the foot of the
            // perpendicular. Example: a point 3 ft above the plane reflects to 3 ft below, and the
            // midpoint lies on the plane.
            Transform transform = Transform.CreateReflection(planeProj);

            //关于平面对称的对称点
            XYZ ptOfSym = transform.OfPoint(ptTest);

            //求投影点
            XYZ ptProj = new XYZ((ptOfSym.X + ptTest.X) * 0.5, (ptOfSym.Y + ptTest.Y) * 0.5, (ptOfSym.Z + ptTest.Z) * 0.5);

            // A point already on the plane reflects onto itself, so it is returned unchanged.
            return ptProj;
        }

        /// <summary>
        /// 两根管延长线相交时的连接
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <param name="results"></param>
        private void DealIntersection(MEPCurve pipe1, MEPCurve pipe2, Curve curve1, Curve curve2, IntersectionResultArray results)
        {
            // The axes meet at one point. Which fitting is made depends on whether the point lies
            // on each curve and how far it is from that curve's nearest end.
            XYZ ptInter = results[0].XYZPoint;
            double dEndToMinDis = 0;
            // Nearest ends to the meeting point; their distances separate "ends here" from "passes
            // through".
            Connector connect1 = GetNearPointConnector(pipe1, ptInter, out dEndToMinDis);
            Connector connect2 = GetNearPointConnector(pipe2, ptInter, out dEndToMinDis);
            double dis1 = connect1.Origin.DistanceTo(ptInter);
            double dis2 = connect2.Origin.DistanceTo(ptInter);

            // Both locations are treated as lines; ObmeMex then reports whether the meeting point
            // lies within each curve.
            ObmeMex obmeMex1 = new ObmeMex(curve1 as Line);
            ObmeMex obmeMex2 = new ObmeMex(curve2 as Line);
            bool bOnLine1 = obmeMex1.IsPointOnLine(ptInter);
            bool bOnLine2 = obmeMex2.IsPointOnLine(ptInter);

            //交点都不在管上
            if (!bOnLine1 && !bOnLine2)
            {
                // The point lies beyond both curves, so both are stretched to it and joined by one
                // elbow.
                CreateElbowAtPoint(pipe1, pipe2, ptInter);
                return;
            }

            //交点在一根管上
            if (bOnLine1 && !bOnLine2 || !bOnLine1 && bOnLine2)
            {
                // The point lies on one curve. If it is more than _dMinDis from that curve's
                // nearest end, that curve is split and the other tees into it; otherwise one elbow
                // is made.
                if (bOnLine1 && dis1 > _dMinDis || bOnLine2 && dis2 > _dMinDis)
                {
                    MEPCurve pipeMain = null;
                    MEPCurve pipeBranch = null;
                    if (bOnLine1)
                    {
                        pipeMain = pipe1;
                        pipeBranch = pipe2;
                    }
                    else
                    {
                        pipeMain = pipe2;
                        pipeBranch = pipe1;
                    }
                    CreateTeeAtPoint(pipeBranch as Pipe, pipeMain as Pipe, ptInter);
                    return;
                }
                CreateElbowAtPoint(pipe1, pipe2, ptInter);
                return;
            }

            //交点在两根管上
            if (bOnLine1 && bOnLine2)
            {
                // The point lies on both curves. If it is near the ends of both, they already meet
                // at their ends and only need an elbow.
                if (dis1 < _dMinDis && dis2 < _dMinDis)
                {
                    CreateElbowAtPoint(pipe1, pipe2, ptInter);
                    return;
                }

                // Both curves pass through the point away from their ends. Both are split, the
                // four facing connectors get a cross, and each curve's former neighbours are
                // reattached to its copy.
                if (dis1 > _dMinDis && dis2 > _dMinDis)
                {
                    List<Connector> lstAppro1 = new List<Connector>();
                    List<Connector> lstAppro2 = new List<Connector>();
                    MEPCurve mep1New = null;
                    MEPCurve mep1Old = null;
                    MEPCurve mep2New = null;
                    MEPCurve mep2Old = null;
                    // Neighbours of both curves are recorded before either split, since each split
                    // moves one end of the original.
                    List<Connector> lstLinked1 = GetLinkedConnectors(pipe1);
                    List<Connector> lstLinked2 = GetLinkedConnectors(pipe2);
                    LinkPipeEx(pipe1, ptInter, lstAppro1, out mep1New, out mep1Old);
                    LinkPipeEx(pipe2, ptInter, lstAppro2, out mep2New, out mep2Old);
                    // The cross is only made if both splits succeeded; a failed split leaves any
                    // successful one in place without a fitting.
                    if (lstAppro2.Count == 2 && lstAppro1.Count == 2)
                    {
                        _doc.Create.NewCrossFitting(lstAppro1.First(), lstAppro1.Last(), lstAppro2.First(), lstAppro2.Last());
                        FixedMepCurveForMove(lstLinked1, mep1New);
                        FixedMepCurveForMove(lstLinked2, mep2New);
                        return;
                    }
                }
                else if (dis1 > _dMinDis && dis2 < _dMinDis || dis1 < _dMinDis && dis2 > _dMinDis)
                {
                    // One curve passes through the point and the other ends at it. The passing one
                    // is split as the main run and the other becomes the branch; exact ties at
                    // _dMinDis match neither case.
                    MEPCurve pipeMain = null;
                    MEPCurve pipeBranch = null;
                    if (dis2 < _dMinDis)
                    {
                        pipeMain = pipe1;
                        pipeBranch = pipe2;
                    }
                    else if (dis1 < _dMinDis)
                    {
                        pipeMain = pipe2;
                        pipeBranch = pipe1;
                    }
                    CreateTeeAtPoint(pipeBranch, pipeMain, ptInter);
                }
            }
        }

        /// <summary>
        /// 在主管上打断并连接三通
        /// </summary>
        /// <param name="pipeBranch">支管</param>
        /// <param name="pipeMain">主管</param>
        /// <param name="ptInter">交点</param>
        private void CreateTeeAtPoint(MEPCurve pipeBranch, MEPCurve pipeMain, XYZ ptInter)
        {
            // Splits pipeMain at the point, stretches pipeBranch so its near end reaches the
            // point, and joins them with a tee. If the split fails, nothing else happens.
            MEPCurve mepOld = null;
            MEPCurve mepNew = null;
            // Neighbours are captured before the split, so the one whose end moved to the copy can
            // be reattached there.
            List<Connector> lstLinked = GetLinkedConnectors(pipeMain);
            List<Connector> lstAppro = new List<Connector>();
            if (LinkPipeEx(pipeMain, ptInter, lstAppro, out mepNew, out mepOld))
            {
                // pipeBranch keeps its far end and has its near end moved exactly onto the split
                // point, so its connector matches the tee position.
                ExtendMepToPoint(ptInter, ref pipeBranch);
                double dEndToMinDis = 0;
                Connector connect = GetNearPointConnector(pipeBranch, ptInter, out dEndToMinDis);
                if (connect != null)
                {
                    _doc.Create.NewTeeFitting(lstAppro.First(), lstAppro.Last(), connect);
                    FixedMepCurveForMove(lstLinked, mepNew);
                }
            }
        }

        /// <summary>
        /// 两根管延长到交点后连弯头
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="ptInter"></param>
        private void CreateElbowAtPoint(MEPCurve pipe1, MEPCurve pipe2, XYZ ptInter)
        {
            // Both curves are stretched to the meeting point and joined by one elbow, but only if
            // both nearest ends are free.
            double dEndToMinDis = 0;
            Connector connect1 = GetNearPointConnector(pipe1, ptInter, out dEndToMinDis);
            Connector connect2 = GetNearPointConnector(pipe2, ptInter, out dEndToMinDis);
            if (!connect1.IsConnected && !connect2.IsConnected)
            {
                // The other end of each curve stays fixed and the near end is moved to the point,
                // keeping the curve's stored direction.
                ExtendConnectorToPoint(pipe1, ptInter, connect1);
                ExtendConnectorToPoint(pipe2, ptInter, connect2);
                // Connectors are looked up again because the ends have moved; the elbow uses the
                // connectors now at the point.
                connect1 = GetNearPointConnector(pipe1, ptInter, out dEndToMinDis);
                connect2 = GetNearPointConnector(pipe2, ptInter, out dEndToMinDis);
                _doc.Create.NewElbowFitting(connect1, connect2);
            }
        }

        /// <summary>
        /// 把指定端口延长到点
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <param name="pt"></param>
        /// <param name="connect"></param>
        private static void ExtendConnectorToPoint(MEPCurve mepCurve, XYZ pt, Connector connect)
        {
            // The connector not passed in is treated as the fixed end. The curve is assumed to
            // have two connectors; with only one, the lookup returns null.
            Connector connectOther = GetOtherConnector(mepCurve, connect);
            // ExchangePoint builds the line between the fixed end and the point, in whichever
            // order matches the curve's current direction.
            ExchangePoint(mepCurve, connectOther.Origin, pt);
        }

        /// <summary>
        /// 在两个点处分别打断两根管并连三通
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="ptInter1"></param>
        /// <param name="ptInter2"></param>
        /// <returns></returns>
        private double CreateTwoTee(MEPCurve pipe1, MEPCurve pipe2, XYZ ptInter1, XYZ ptInter2)
        {
            // Splits each curve at its own point and joins the two split points with a copy of the
            // smallest-diameter curve, using a tee on each side.
            double dEndToMinDis = 0;
            MEPCurve pipeMinDia = GetLessDiaMepCurve(_lstMepCurve);
            if (pipeMinDia != null)
            {
                // The link is created before the splits, so its end connectors already sit on
                // ptInter1 and ptInter2 when the tees look for them.
                MEPCurve pipeTemp = CreateDirectionMepCurve(pipeMinDia, ptInter1, ptInter2);
                // Neighbours of both curves are recorded first, because each split moves one end
                // of the original onto the split point.
                List<Connector> lstLinked1 = GetLinkedConnectors(pipe1);
                List<Connector> lstLinked2 = GetLinkedConnectors(pipe2);

                List<Connector> lstAppro1 = new List<Connector>();
                MEPCurve mep1New = null;
                MEPCurve mep1Old = null;
                // A failed split leaves lstAppro1 short of two entries, and the tee on that side
                // is skipped; the other side is still attempted.
                LinkPipeEx(pipe1, ptInter1, lstAppro1, out mep1New, out mep1Old);

                List<Connector> lstAppro2 = new List<Connector>();
                MEPCurve mep2New = null;
                MEPCurve mep2Old = null;
                LinkPipeEx(pipe2, ptInter2, lstAppro2, out mep2New, out mep2Old);

                // Each tee is made only when both the link's end and the split's two facing
                // connectors exist.
                Connector connectTemp1 = GetNearPointConnector(pipeTemp, ptInter1, out dEndToMinDis);
                if (connectTemp1 != null && 2 == lstAppro1.Count)
                {
                    _doc.Create.NewTeeFitting(lstAppro1.First(), lstAppro1.Last(), connectTemp1);
                    FixedMepCurveForMove(lstLinked1, mep1New);
                }

                Connector connectTemp2 = GetNearPointConnector(pipeTemp, ptInter2, out dEndToMinDis);
                if (connectTemp2 != null && 2 == lstAppro2.Count)
                {
                    _doc.Create.NewTeeFitting(lstAppro2.First(), lstAppro2.Last(), connectTemp2);
                    FixedMepCurveForMove(lstLinked2, mep2New);
                }
            }
            // Returns the distance from the last connector lookup; the callers in this class
            // ignore it.
            return dEndToMinDis;
        }

        /// <summary>
        /// 生成新的管道
        /// </summary>
        /// <param name="mep">为复制的mepCurve</param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        public MEPCurve CreateDirectionMepCurve(MEPCurve mep, XYZ ptStart, XYZ ptEnd)
        {
            // Line.CreateBound throws when the two points are closer than Revit's short-curve
            // tolerance, so the start and end must be distinct.
            Line ln = Line.CreateBound(ptStart, ptEnd);
            // A zero-offset copy keeps the source element's type and size; only its location is
            // then replaced.
            MEPCurve ret = mep.Document.GetElement(ElementTransformUtils.CopyElement(mep.Document, mep.Id, XYZ.Zero).First()) as MEPCurve;
            LocationCurve lc = ret.Location as LocationCurve;
            lc.Curve = ln;
            return ret;
        }

        /// <summary>
        /// 两根水平管有标高差时，按角度连接
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="ptInter1"></param>
        /// <param name="ptInter2"></param>
        private void OneLevelKonw(ref MEPCurve pipe1, ref MEPCurve pipe2, XYZ ptInter1, XYZ ptInter2)
        {
            // Two level curves at different heights both end near the plan crossing. The first is
            // stretched to its crossing point, and a sloped copy of the second descends or rises
            // to meet the second's moved end.
            double dEndToMinDis = 0;
            Connector connect1 = GetNearPointConnector(pipe1, ptInter1, out dEndToMinDis);
            Connector connect2 = GetNearPointConnector(pipe2, ptInter2, out dEndToMinDis);
            // Nothing is changed unless both nearest ends are free.
            if (connect1 != null && !connect1.IsConnected && connect2 != null && !connect2.IsConnected)
            {
                // pipe1's far end stays put and its near end moves onto ptInter1.
                ExtendMepToPoint(ptInter1, ref pipe1);

                //构造一个临时管道
                MEPCurve pipeTemp = _doc.GetElement(ElementTransformUtils.CopyElement(_doc, pipe2.Id, XYZ.Zero).First()) as MEPCurve;
                // The temporary link starts as a vertical segment between the two crossing points
                // and is then tilted.
                LocationCurve lc1 = pipeTemp.Location as LocationCurve;
                lc1.Curve = Line.CreateBound(ptInter1, ptInter2);

                // The horizontal run is the height difference times tan(π/2 − m_dAngle). Example:
                // 2 ft of height at π/3 gives about 1.15 ft; at π/2 the run is 0 and the link
                // stays vertical.
                double dOffset = Math.Abs(ptInter1.Z - ptInter2.Z) * Math.Tan(Math.PI * 0.5 - m_dAngle);
                // dir runs from the crossing toward pipe2's near end, read before pipe2 is moved,
                // so the lower end of the link shifts back along pipe2.
                XYZ dir = (connect2.Origin - ptInter2).Normalize();
                XYZ ptProjZ = new XYZ(ptInter2.X + dOffset * dir.X, ptInter2.Y + dOffset * dir.Y, ptInter2.Z + dOffset * dir.Z);
                lc1.Curve = Line.CreateBound(ptInter1, ptProjZ);

                // pipe2's near end is moved to the link's shifted end so the elbow can join them
                // there.
                ExtendMepToPoint(ptProjZ, ref pipe2);

                // Elbows are looked up by position: the link's top meets pipe1's connector and its
                // bottom meets pipe2's.
                Connector connect1_0 = GetNearPointConnector(pipeTemp, ptInter1, out dEndToMinDis);
                if (connect1_0 != null)
                {
                    this._doc.Create.NewElbowFitting(connect1, connect1_0);
                }

                Connector connect1_1 = GetNearPointConnector(pipeTemp, ptProjZ, out dEndToMinDis);
                if (connect1_1 != null)
                {
                    this._doc.Create.NewElbowFitting(connect2, connect1_1);
                }
            }
        }

        /// <summary>
        /// 计算延长点与打断点
        /// </summary>
        /// <param name="lstMepCurve"></param>
        /// <param name="dCalcAngle"></param>
        /// <param name="ptExtend"></param>
        /// <param name="ptSplit"></param>
        /// <param name="notSplitMep"></param>
        /// <param name="splitMep"></param>
        /// <returns></returns>
        public static bool GetExtend3DMep(List<MEPCurve> lstMepCurve, double dCalcAngle, ref XYZ ptExtend, ref XYZ ptSplit, ref MEPCurve notSplitMep, ref MEPCurve splitMep)
        {
            // Static. Works out where the link meets each curve for a chosen angle, and which
            // curve will be split and which extended.
            XYZ normal = null;
            //两条不可变的线
            HYPiping<MEPCurve> pipe1 = new HYPiping<MEPCurve>(lstMepCurve[0]);
            // Each wrapper supplies, through GetDefPlaneInterPoint, the point on its own curve
            // facing the other curve.
            HYPiping<MEPCurve> pipe2 = new HYPiping<MEPCurve>(lstMepCurve[1]);

            var mep1 = pipe1.Piping as MEPCurve;
            var mep2 = pipe2.Piping as MEPCurve;

            // The on-line test is made only against the first curve. If its point lies on it, that
            // curve is split; otherwise the second curve is split and the first extended.
            ObmeMex line = new ObmeMex((mep1.Location as LocationCurve).Curve as Line);
            XYZ ptSplit1 = pipe1.GetDefPlaneInterPoint(mep2);
            XYZ ptSplit2 = pipe2.GetDefPlaneInterPoint(mep1);

            // In both cases ptSplit is on the split curve and ptExtend on the extended one.
            if (line.IsPointOnLine(ptSplit1))
            {
                splitMep = mep1;
                notSplitMep = mep2;
                ptExtend = ptSplit2;
                ptSplit = ptSplit1;
            }
            else
            {
                splitMep = mep2;
                notSplitMep = mep1;
                ptExtend = ptSplit1;
                ptSplit = ptSplit2;
            }

            // The extend point is pushed along its curve by the distance between the two points
            // times tan(π/2 − angle); at π/2 the push is 0.
            double dAngle = Math.PI * 0.5 - dCalcAngle;//角度
            double dlenOffset = ptExtend.DistanceTo(ptSplit);
            double dHeight = Math.Tan(dAngle) * dlenOffset;

            // dir1 runs from the extend point toward the extended curve's nearest connector, so
            // the push moves the point back onto the curve.
            Connector cnctEnd2 = new HYPiping<MEPCurve>(notSplitMep).GetNearConnectorToPoint(ptExtend);
            XYZ dir1 = (cnctEnd2.Origin - ptExtend).Normalize();
            normal = dir1;

            // ptEnd lies a full curve length beyond that connector, so the check below only fails
            // when the push overshoots it.
            double length = (notSplitMep.Location as LocationCurve).Curve.ApproximateLength;

            XYZ ptEnd = cnctEnd2.Origin + dir1.Multiply(length);//终点

            XYZ ptExtHeight = ptExtend + dir1.Multiply(dHeight);//起点

            // The push is accepted only while the moved point stays before ptEnd. Example: with
            // the connector 1 ft from the extend point and a 5 ft curve, any push under 6 ft is
            // accepted; otherwise false is returned and the ref outputs keep the unpushed points.
            XYZ dir2 = (ptEnd - ptExtHeight).Normalize();
            if (dir1.IsAlmostEqualTo(dir2))
            {
                ptExtend = ptExtHeight;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据角度生成新的立管
        /// </summary>
        /// <param name="lstMepCv"></param>
        /// <param name="dAngle"></param>
        /// <returns></returns>
        public bool AutoConnectTwoMepWithAngle(List<MEPCurve> lstMepCv, double dAngle)
        {
            // Public variant of the tee-and-elbow join with a caller-supplied list and angle. The
            // link is copied from the split curve itself, and this method never sets _bHasAction.
            try
            {
                XYZ ptExtend = null, ptSplit = null;//切出立管的点

                MEPCurve notSplitMep = null;
                MEPCurve splitMep = null;

                // GetExtend3DMep fixes the roles and points; a false result throws and is returned
                // as false by the catch below.
                bool bRet = GetExtend3DMep(lstMepCv, dAngle, ref ptExtend, ref ptSplit, ref notSplitMep, ref splitMep);

                if (!bRet)
                {
                    throw (new Exception("计算数据参数不正确"));
                }
                // The link runs from the pushed extend point to the split point; then the other
                // curve's near end is moved onto the extend point.
                MEPCurve ext = CreateDirectionMepCurve(splitMep, ptExtend, ptSplit);
                //延长到交点
                ExtendMepToPoint(ptExtend, ref notSplitMep);

                //断开全连接
                List<Connector> lstConnectSplitMep = GetLinkedConnectors(splitMep);

                // Neighbours of the split curve were recorded just above, before LinkPipeEx moves
                // its near end onto the split point.
                List<Connector> lstAppro = new List<Connector>();
                MEPCurve Mep1 = null, Mep2 = null;
                LinkPipeEx(splitMep, ptSplit, lstAppro, out Mep1, out Mep2);

                // The tee is made only if the link has a connector at the split point and the
                // split produced two facing connectors.
                double dlenOffset = 0;
                Connector cnctSplit = GetNearPointConnector(ext, ptSplit, out dlenOffset);
                if (cnctSplit != null && 2 == lstAppro.Count)
                {
                    _doc.Create.NewTeeFitting(lstAppro.First(), lstAppro.Last(), cnctSplit);

                    //原始线连接三通开口点
                    FixedMepCurveForMove(lstConnectSplitMep, Mep1);
                }

                //延长的线连弯头点
                Connector cnctExtend = GetNearPointConnector(notSplitMep, ptExtend, out dlenOffset);
                Connector cnctExtNew = GetNearPointConnector(ext, ptExtend, out dlenOffset);
                if (cnctExtend != null && cnctExtNew != null)
                {
                    _doc.Create.NewElbowFitting(cnctExtend, cnctExtNew);
                }

                // Regenerate brings the model's geometry up to date after all the edits before
                // true is returned.
                _doc.Regenerate();
            }
            catch (Exception)
            {
                // Any failure, including the throw above, returns false; edits made before the
                // failure are left for the caller's transaction.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据角度生成三通连接
        /// </summary>
        /// <param name="lstMepCv"></param>
        /// <param name="dTeeAngle"></param>
        /// <param name="doc"></param>
        /// <param name="bCreteHoriMep"></param>
        /// <returns></returns>
        public static bool ConnectMepTeeFittingForAngle(List<MEPCurve> lstMepCv, double dTeeAngle,Document doc, bool bCreteHoriMep = false)
        {
            // Static and public, working in the given document without touching instance state. It
            // links two level-offset curves with a sloped segment that tees into the split lower
            // curve, optionally through a horizontal stub.
            try
            {
                #region Tee内容

                // Only the first and last list entries are used.
                MEPCurve pipeHori1 = lstMepCv.First();
                MEPCurve pipeHori2 = lstMepCv.Last();

                XYZ ptInter = null;
                double dLevelOffset = 0;

                //水平管的偏移并且相交才处理
                if (IsHoriMepCurve(pipeHori1) && IsHoriMepCurve(pipeHori2) && IsTwoPipeHasLevelOffset(lstMepCv, out dLevelOffset) && IsTwoPipeIntersection(lstMepCv, out ptInter))
                {
                    //高的管
                    MEPCurve pipehHighMep = null;
                    // GetFarUnPointMepCurve returns the curve to split (passing over the crossing
                    // away from its ends) and, through the out parameter, the curve that stops
                    // short of the crossing.
                    MEPCurve pipeLowMep = GetFarUnPointMepCurve(lstMepCv, ptInter, out pipehHighMep);

                    // Both roles must be found, or the method returns false with no changes made.
                    if (null != (object)pipeLowMep && null != (object)pipehHighMep)
                    {
                        XYZ ptEnd = null;
                        XYZ ptInterTemp = null;
                        LocationCurve locationCurve = (pipehHighMep.Location as LocationCurve);
                        XYZ ptHighHoriEnd = locationCurve.Curve.GetEndPoint(0);
                        XYZ ptHighHoriEndOth = locationCurve.Curve.GetEndPoint(1);

                        // dir1 is the high curve's stored direction; later reshapes use it to keep
                        // the curve running the same way.
                        XYZ dir1 = (ptHighHoriEndOth - ptHighHoriEnd).Normalize();

                        // pt is the plan crossing at the high curve's start height.
                        XYZ pt = new XYZ(ptInter.X, ptInter.Y, ptHighHoriEnd.Z);

                        double dPtDis = ptHighHoriEnd.DistanceTo(pt);
                        double dPtHightDis = ptHighHoriEndOth.DistanceTo(pt);

                        Line ln = Line.CreateBound(ptHighHoriEnd, ptHighHoriEndOth);
                        // The high curve is trimmed to run between its end farther from the
                        // crossing and the crossing itself, keeping its start-to-end order.
                        if (dPtDis > dPtHightDis)
                        {
                            ptEnd = ptHighHoriEnd;
                            ptInterTemp = pt;
                            ln = Line.CreateBound(ptEnd, ptInterTemp);
                        }
                        else
                        {
                            ptEnd = ptHighHoriEndOth;
                            ptInterTemp = pt;
                            ln = Line.CreateBound(ptInterTemp, ptEnd);
                        }

                        // Neighbours are read before the trim is applied on the next line.
                        List<Connector> lstConnectHoriMep = GetLinkedConnectors(pipehHighMep);
                        locationCurve.Curve = ln;
                        //交点
                        XYZ ptInter1 = ptEnd;
                        //立管方向
                        XYZ dir = (ptEnd - ptInterTemp).Normalize();

                        // dir points from the crossing back toward the high curve's far end; the
                        // link's top slides along it.
                        List<Connector> lstConnectLowMep = GetLinkedConnectors(pipeLowMep);
                        List<Connector> lstAppro = new List<Connector>();
                        MEPCurve Mep1 = null;
                        MEPCurve Mep2 = null;
                        // The low curve is split where the crossing projects onto its axis;
                        // failure skips everything below and still returns true.
                        if (LinkPipeEx(pipeLowMep, ptInter, lstAppro, out Mep1, out Mep2))
                        {
                            // ptEnd and ptInterTemp are the crossing at the high curve's height
                            // and at the split height; their gap dl is the height difference.
                            ptEnd = new XYZ(ptInter.X, ptInter.Y, ptHighHoriEnd.Z);
                            ptInterTemp = new XYZ(ptInter.X, ptInter.Y, lstAppro.First().Origin.Z);

                            // Horizontal run dl × tan(π/2 − dTeeAngle). Example: dl = 3 ft at π/4
                            // gives a 3 ft run.
                            double dAngle1 = Math.PI * 0.5 - dTeeAngle;//角度
                            double dl1 = ptEnd.DistanceTo(ptInterTemp);
                            double dHeight = System.Math.Tan(dAngle1) * dl1;

                            // ptEnd11 is the link's top: the crossing moved the run's length
                            // toward the high curve's far end.
                            XYZ ptEnd11 = pt + dir.Multiply(dHeight);//终点
                            XYZ dir2 = (ptInter1 - ptEnd11).Normalize();

                            // dir2 matches dir only while the run is shorter than the distance
                            // from the crossing to the far end. Otherwise false is returned, and
                            // the trim and split already made stay for the caller's transaction.
                            if (dir.IsAlmostEqualTo(dir2))
                            {
                                if (dir2.IsAlmostEqualTo(dir1, 1E-3))
                                {
                                    locationCurve.Curve = Line.CreateBound(ptEnd11, ptInter1);
                                }
                                else
                                {
                                    locationCurve.Curve = Line.CreateBound(ptInter1, ptEnd11);
                                }
                            }
                            else
                            {
                                return false;
                            }

                            // A vertical default that the next step replaces, since dir equals
                            // dir2 whenever execution reaches here.
                            Line newLn = Line.CreateBound(ptEnd, ptInterTemp);

                            // So the link always spans from ptEnd11 down or up to the split point.
                            if (dir.IsAlmostEqualTo(dir2))
                            {
                                newLn = Line.CreateBound(ptEnd11, ptInterTemp);
                                ptEnd = ptEnd11;
                            }

                            #region 生成斜向连接管

                            // The link starts as a copy of the high curve laid from the split
                            // point along dir, keeping the high curve's length.
                            MEPCurve mepLowMep = doc.GetElement(ElementTransformUtils.CopyElement(doc, pipehHighMep.Id, XYZ.Zero).First()) as MEPCurve;
                            LocationCurve lc22 = mepLowMep.Location as LocationCurve;
                            lc22.Curve = Line.CreateBound(ptInterTemp, ptInterTemp + dir.Multiply(lc22.Curve.Length));

                            // dir22 points vertically from the split point toward the high curve's
                            // height.
                            XYZ dir22 = (pt - ptInterTemp).Normalize();
                            // Rotating the copy 90° about dir22 turns its line into a horizontal
                            // axis through the split point, perpendicular to dir.
                            Transform trans = Transform.CreateRotationAtPoint(dir22, Math.PI * 0.5, ptInterTemp);
                            Line lineAxis = lc22.Curve.CreateTransformed(trans) as Line;

                            // The copy is turned about that axis by the angle from dir to dir22,
                            // tilting it from horizontal to vertical before its location is
                            // replaced by the sloped line.
                            double difKK = dir.AngleOnPlaneTo(dir22, lineAxis.Direction);
                            ElementTransformUtils.RotateElement(doc, mepLowMep.Id, lineAxis, difKK);
                            lc22.Curve = newLn;
                            #endregion

                            MEPCurve tempMep = null;
                            Connector stubStartConnector = null, stubEndConnector = null;

                            #region 创建水平管

                            // Optional stub from the split point along dir. Its length is width
                            // plus height plus mmToFeet(200). Ducts get at least half of
                            // mmToFeet(1000), and cable trays double the sum with a floor of
                            // mmToFeet(1000). Example: a 100 × 50 duct gives 350 mm, raised to 500
                            // mm.
                            if (bCreteHoriMep)
                            {
                                HYPiping<MEPCurve> pipeTemp = new HYPiping<MEPCurve>(Mep2);
                                // The size is read from the low curve's half (Mep2 is the original
                                // element after the split).
                                double Diameter = pipeTemp.GetWeightOrDiameter() + pipeTemp.GetHeightOrDiameter() + Assist.AssistFunc.mmToFeet(200);
                                double Diameter1 = Assist.AssistFunc.mmToFeet(1000);
                                if (Mep2 is Autodesk.Revit.DB.Mechanical.Duct)
                                {
                                    if (Diameter < Diameter1 / 2)
                                    {
                                        Diameter = Diameter1 / 2;
                                    }
                                }
                                else if (Mep2 is Autodesk.Revit.DB.Electrical.CableTray)
                                {
                                    Diameter *= 2;
                                    if (Diameter < Diameter1)
                                    {
                                        Diameter = Diameter1;
                                    }
                                }

                                // The stub is a copy of the high curve, from the split point
                                // outward by the computed length.
                                tempMep = doc.GetElement(ElementTransformUtils.CopyElement(doc, pipehHighMep.Id, XYZ.Zero).First()) as MEPCurve;
                                LocationCurve lc2 = tempMep.Location as LocationCurve;
                                XYZ tempStart = ptInterTemp;
                                XYZ tempEnd = ptInterTemp + dir.Multiply(Diameter);
                                lc2.Curve = Line.CreateBound(tempStart, tempEnd);
                                // The link's top, and the high curve's end, move out by the stub
                                // length, so the link runs parallel to its old position from the
                                // stub's end.
                                ptEnd += dir.Multiply(Diameter);
                                XYZ ptOutLocation = tempEnd;

                                lc22.Curve = Line.CreateBound(ptEnd, ptOutLocation);

                                // The high curve is reshaped to reach the new top, its endpoint
                                // order chosen to match its original direction.
                                if ((ptInter1 - ptEnd).Normalize().IsAlmostEqualTo(dir1, 1E-3))
                                {
                                    locationCurve.Curve = Line.CreateBound(ptEnd, ptInter1);
                                }
                                else
                                {
                                    locationCurve.Curve = Line.CreateBound(ptInter1, ptEnd);
                                }
                                double dEndToMinDis = 0;
                                stubStartConnector = GetNearPointConnector(tempMep, tempStart, out dEndToMinDis);
                                stubEndConnector = GetNearPointConnector(tempMep, tempEnd, out dEndToMinDis);
                            }
                            #endregion

                            // Connectors are found by position: the link's top and bottom, and the
                            // high curve's end at the top.
                            double connectTemp0 = 0;
                            Connector connect = GetNearPointConnector(mepLowMep, ptEnd, out connectTemp0);
                            Connector connectTemp2 = GetNearPointConnector(mepLowMep, ptInterTemp, out connectTemp0);
                            Connector connectTemp1 = GetNearPointConnector(pipehHighMep, ptEnd, out connectTemp0);

                            #region 弯头
                            // The elbow joins the high curve to the link's top.
                            if (null != connectTemp1 && null != connect)
                            {
                                doc.Create.NewElbowFitting(connectTemp1, connect);
                            }
                            #endregion

                            #region tee通
                            // Without a stub, the tee's branch is the link's bottom; with a stub,
                            // the tee takes the stub start and an elbow joins the stub end to the
                            // link. Neighbours of the low curve are reattached to its copy, and
                            // those of the high curve to the high curve itself.
                            if (null != connectTemp2)
                            {
                                if (null == tempMep)
                                {
                                    doc.Create.NewTeeFitting(lstAppro.First(), lstAppro.Last(), connectTemp2);
                                    FixedMepCurveForMove(lstConnectLowMep, Mep1);
                                    FixedMepCurveForMove(lstConnectHoriMep, pipehHighMep);
                                }
                                else
                                {
                                    doc.Create.NewTeeFitting(lstAppro.First(), lstAppro.Last(), stubStartConnector);
                                    doc.Create.NewElbowFitting(connectTemp2, stubEndConnector);
                                    FixedMepCurveForMove(lstConnectLowMep, Mep1);
                                    FixedMepCurveForMove(lstConnectHoriMep, pipehHighMep);
                                }
                            }
                            #endregion
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                #endregion
            }
            catch (Exception)
            {
                // Any exception ends in false, with earlier edits left for the caller's
                // transaction.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据角度生成弯头连接
        /// </summary>
        /// <param name="lstMepCv"></param>
        /// <param name="dTeeAngle"></param>
        /// <param name="doc"></param>
        /// <param name="bCreteHoriMep"></param>
        /// <returns></returns>
        public static bool ConnectMepElbowFittingForAngle(List<MEPCurve> lstMepCv, double dTeeAngle,Document doc, bool bCreteHoriMep = false)
        {
            // Static counterpart of the tee variant. The low curve is not split; its connector
            // nearest the crossing is joined by an elbow, either directly or through a stub.
            try
            {
                #region 弯头内容

                MEPCurve pipeHori1 = lstMepCv.First();
                MEPCurve pipeHori2 = lstMepCv.Last();

                XYZ ptInter = null;
                double dLevelOffset = 0;

                //水平管的偏移并且相交才处理
                if (IsHoriMepCurve(pipeHori1) && IsHoriMepCurve(pipeHori2) && IsTwoPipeHasLevelOffset(lstMepCv, out dLevelOffset) && IsTwoPipeIntersection(lstMepCv, out ptInter))
                {
                    //高的管
                    MEPCurve pipehHighMep = null;

                    // Roles come purely from list order: the first entry is low and the second is
                    // high, whatever their actual heights.
                    MEPCurve pipeLowMep = lstMepCv[0];
                    pipehHighMep = lstMepCv[1];

                    if (pipeLowMep != null && pipehHighMep != null)
                    {
                        XYZ ptEnd = null;
                        XYZ ptInterTemp = null;
                        // ptLowStart's height fixes where the lower joint sits.
                        XYZ ptLowStart = (pipeLowMep.Location as LocationCurve).Curve.GetEndPoint(0);
                        LocationCurve locationCurve = (pipehHighMep.Location as LocationCurve);
                        XYZ ptHighHoriEnd = locationCurve.Curve.GetEndPoint(0);
                        XYZ ptHighHoriEndOth = locationCurve.Curve.GetEndPoint(1);

                        XYZ dir1 = (ptHighHoriEndOth - ptHighHoriEnd).Normalize();
                        XYZ pt = new XYZ(ptInter.X, ptInter.Y, ptHighHoriEnd.Z);
                        double dPtDis = ptHighHoriEnd.DistanceTo(pt);
                        double dPtHightDis = ptHighHoriEndOth.DistanceTo(pt);

                        // The high curve's far end is chosen as in the tee variant, but its
                        // location is only changed in the steps below.
                        Line ln = Line.CreateBound(ptHighHoriEnd, ptHighHoriEndOth);
                        if (dPtDis > dPtHightDis)
                        {
                            ptEnd = ptHighHoriEnd;
                            ptInterTemp = pt;
                            ln = Line.CreateBound(ptEnd, ptInterTemp);
                        }
                        else
                        {
                            ptEnd = ptHighHoriEndOth;
                            ptInterTemp = pt;
                            ln = Line.CreateBound(ptInterTemp, ptEnd);
                        }

                        List<Connector> lstConnectHoriMep = GetLinkedConnectors(pipehHighMep);
                        // ptInter1 is the high curve's far end and stays fixed while the near part
                        // is reshaped.
                        XYZ ptInter1 = ptEnd;
                        //立管方向
                        XYZ dir = (ptEnd - ptInterTemp).Normalize();

                        List<Connector> lstConnectMep = GetLinkedConnectors(pipeLowMep);

                        // ptEnd and ptInterTemp are the crossing at the high curve's start height
                        // and at the low curve's start height.
                        ptEnd = new XYZ(ptInter.X, ptInter.Y, ptHighHoriEnd.Z);
                        ptInterTemp = new XYZ(ptInter.X, ptInter.Y, ptLowStart.Z);

                        // Horizontal run dl × tan(π/2 − dTeeAngle); at π/2 the link is vertical.
                        double dAngle1 = Math.PI * 0.5 - dTeeAngle;//角度
                        double dl1 = ptEnd.DistanceTo(ptInterTemp);
                        double dHeight = System.Math.Tan(dAngle1) * dl1;

                        // The link's top moves that far from the crossing toward the high curve's
                        // far end.
                        XYZ ptEnd11 = pt + dir.Multiply(dHeight);//终点
                        XYZ dir2 = (ptInter1 - ptEnd11).Normalize();

                        // If the run reaches past the high curve's far end, false is returned;
                        // otherwise the high curve is trimmed to the top, keeping its original
                        // direction.
                        if (dir.IsAlmostEqualTo(dir2))
                        {
                            if (dir2.IsAlmostEqualTo(dir1, 1E-3))
                            {
                                locationCurve.Curve = Line.CreateBound(ptEnd11, ptInter1);
                            }
                            else
                            {
                                locationCurve.Curve = Line.CreateBound(ptInter1, ptEnd11);
                            }
                        }
                        else
                        {
                            return false;
                        }

                        Line newLn = Line.CreateBound(ptEnd, ptInterTemp);

                        if (dir.IsAlmostEqualTo(dir2))
                        {
                            newLn = Line.CreateBound(ptEnd11, ptInterTemp);
                            ptEnd = ptEnd11;
                        }

                        #region 生成斜向连接管

                        // The same copy, lay-out, rotate and relocate sequence as in the tee
                        // variant builds the sloped link from the high curve.
                        MEPCurve mepLowMep = doc.GetElement(ElementTransformUtils.CopyElement(doc, pipehHighMep.Id, XYZ.Zero).First()) as MEPCurve;
                        LocationCurve lc22 = mepLowMep.Location as LocationCurve;
                        lc22.Curve = Line.CreateBound(ptInterTemp, ptInterTemp + dir.Multiply(lc22.Curve.Length));

                        XYZ dir22 = (pt - ptInterTemp).Normalize();

                        Transform trans = Transform.CreateRotationAtPoint(dir22, Math.PI * 0.5, ptInterTemp);
                        Line lineAxis = lc22.Curve.CreateTransformed(trans) as Line;

                        double difKK = dir.AngleOnPlaneTo(dir22, lineAxis.Direction);
                        ElementTransformUtils.RotateElement(doc, mepLowMep.Id, lineAxis, difKK);
                        lc22.Curve = newLn;
                        #endregion

                        Connector stubStartConnector = null, stubEndConnector = null;

                        #region 创建水平管

                        // The stub length follows the same sizing rules as in the tee variant, but
                        // is read from the low curve.
                        if (bCreteHoriMep)
                        {
                            HYPiping<MEPCurve> pipeTemp = new HYPiping<MEPCurve>(pipeLowMep);
                            double Diameter = pipeTemp.GetWeightOrDiameter() + pipeTemp.GetHeightOrDiameter() + Assist.AssistFunc.mmToFeet(200);
                            double Diameter1 = Assist.AssistFunc.mmToFeet(1000);
                            if (pipeLowMep is Autodesk.Revit.DB.Mechanical.Duct)
                            {
                                if (Diameter < Diameter1 / 2)
                                {
                                    Diameter = Diameter1 / 2;
                                }
                            }
                            else if (pipeLowMep is Autodesk.Revit.DB.Electrical.CableTray)
                            {
                                Diameter *= 2;
                                if (Diameter < Diameter1)
                                {
                                    Diameter = Diameter1;
                                }
                            }

                            MEPCurve tempMep = doc.GetElement(ElementTransformUtils.CopyElement(doc, pipehHighMep.Id, XYZ.Zero).First()) as MEPCurve;
                            LocationCurve lc2 = tempMep.Location as LocationCurve;
                            XYZ tempStart = ptInterTemp;
                            XYZ tempEnd = ptInterTemp + dir.Multiply(Diameter);
                            lc2.Curve = Line.CreateBound(tempStart, tempEnd);
                            ptEnd += dir.Multiply(Diameter);
                            XYZ ptOutLocation = tempEnd;

                            // With a stub, the link runs from the shifted top to the stub's far
                            // end.
                            lc22.Curve = Line.CreateBound(ptEnd, ptOutLocation);

                            if ((ptInter1 - ptEnd).Normalize().IsAlmostEqualTo(dir1, 1E-3))
                            {
                                locationCurve.Curve = Line.CreateBound(ptEnd, ptInter1);
                            }
                            else
                            {
                                locationCurve.Curve = Line.CreateBound(ptInter1, ptEnd);
                            }

                            double dEndToMinDis = 0;
                            stubStartConnector = GetNearPointConnector(tempMep, tempStart, out dEndToMinDis);
                            stubEndConnector = GetNearPointConnector(tempMep, tempEnd, out dEndToMinDis);
                        }
                        #endregion

                        double connectTemp0 = 0;
                        Connector connect = GetNearPointConnector(mepLowMep, ptEnd, out connectTemp0);
                        Connector connectTemp2 = GetNearPointConnector(mepLowMep, ptInterTemp, out connectTemp0);
                        Connector connectTemp1 = GetNearPointConnector(pipehHighMep, ptEnd, out connectTemp0);

                        #region 弯头【1】
                        if (null != connectTemp1 && null != connect)
                        {
                            doc.Create.NewElbowFitting(connectTemp1, connect);
                        }
                        #endregion

                        #region 弯头【2】
                        // The lower joint is the low curve's connector nearest the crossing at its
                        // start height. With a stub there are two elbows, link to stub end and
                        // stub start to low curve; otherwise one elbow joins link and low curve
                        // directly.
                        if (null != connectTemp2)
                        {
                            // This point repeats ptInterTemp; only the lookup of the low curve's
                            // end uses it.
                            XYZ lottTempTee = new XYZ(ptInter.X, ptInter.Y, ptLowStart.Z);
                            Connector connectTemp3 = GetNearPointConnector(pipeLowMep, lottTempTee, out connectTemp0);
                            if (null != stubStartConnector && null != stubEndConnector)
                            {
                                doc.Create.NewElbowFitting(connectTemp2, stubEndConnector);
                                doc.Create.NewElbowFitting(connectTemp3, stubStartConnector);
                            }
                            else
                            {
                                doc.Create.NewElbowFitting(connectTemp2, connectTemp3);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                #endregion
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据角度生成新的弯头
        /// </summary>
        /// <param name="lstMepCv"></param>
        /// <param name="dEblowAngle"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool ConnectMepEblowFittingForAngle(List<MEPCurve> lstMepCv, double dEblowAngle, Document doc)
        {
            // Static. Joins the first curve's end to the second curve with a sloped copy of the
            // first curve and two elbows; the two original curves are not reshaped.
            try
            {
                #region 直角弯头内容

                MEPCurve pipeHori1 = lstMepCv.First();
                MEPCurve pipeHori2 = lstMepCv.Last();

                // Both curves are wrapped so HYPiping can supply the connector pair, the
                // projection and the distance point.
                HYPiping<MEPCurve> pipe1 = new HYPiping<MEPCurve>(pipeHori1);
                HYPiping<MEPCurve> pipe2 = new HYPiping<MEPCurve>(pipeHori2);

                // The first curve supplies both the fixed end and the copy used for the link.
                MEPCurve mepRiser = pipeHori1;


                IList<Connector> cnct = pipe1.GetAppropriateConnector(pipe2.Piping);
                // pt1 is the midpoint of the connector pair that SoldeDex picks between the
                // two pipes. Pipe 1's end nearer this midpoint becomes ptEnd.
                XYZ pt1 = (cnct[0].Origin + cnct[1].Origin) / 2.0;

                // ptEnd is the first curve's end closer to the connector-pair midpoint, and
                // ptInter is that end projected onto the second curve's line.
                XYZ ptEnd = null, ptInter = null;
                LocationCurve curve1 = (mepRiser.Location as LocationCurve);
                LocationCurve curve2 = (pipeHori2.Location as LocationCurve);

                XYZ pt3 = curve1.Curve.GetEndPoint(0);
                XYZ pt4 = curve1.Curve.GetEndPoint(1);

                double dist1 = pt3.DistanceTo(pt1);
                double dist2 = pt4.DistanceTo(pt1);

                // Ties go to the start point, since only a strictly greater start distance picks
                // the end point.
                if (dist1 > dist2)
                {
                    ptEnd = pt4;
                    ptInter = pipe2.GetLineProject(ptEnd);
                }
                else
                {
                    ptEnd = pt3;
                    ptInter = pipe2.GetLineProject(ptEnd);
                }

                // dir1 is taken from the projection toward the point HYPiping.GetDistancePoint
                // supplies on the second curve; the link's foot moves along it.
                XYZ ptEnd2 = pipe2.GetDistancePoint(ptInter);
                XYZ ptStart = ptInter;

                //沿水平管2的方向
                XYZ dir1 = (ptEnd2 - ptStart).Normalize();
                // normal points from the first curve's end to its projection on the second curve.
                XYZ normal = (ptInter - ptEnd).Normalize();

                // The foot moves dlenOffset × tan(π/2 − dEblowAngle) along the second curve.
                // Example: a 2 ft gap at π/3 moves it about 1.15 ft.
                double dAngle = Math.PI * 0.5 - dEblowAngle;//角度

                double dlenOffset = ptEnd.DistanceTo(ptInter);
                double dHeight = System.Math.Tan(dAngle) * dlenOffset;

                // ptTemp is the link's foot on the second curve; the check below rejects it when
                // it moves past ptEnd2.
                XYZ ptTemp = ptStart + dir1.Multiply(dHeight);
                XYZ ptTemp2 = (ptEnd2 - ptTemp).Normalize();

                //判断是否在同一条直线方向上
                if (false == dir1.IsAlmostEqualTo(ptTemp2))
                {
                    // False is returned before any element is created, so this rejection leaves
                    // the document unchanged.
                    return false;
                }

                // The link is a copy of the first curve, laid from its end along dir1 with the
                // copy's own length.
                MEPCurve minDiaMep = doc.GetElement(ElementTransformUtils.CopyElement(doc, mepRiser.Id, XYZ.Zero).First()) as MEPCurve;
                LocationCurve lc = minDiaMep.Location as LocationCurve;
                lc.Curve = Line.CreateBound(ptEnd, ptEnd + dir1.Multiply(lc.Curve.Length));
                XYZ dir = (ptInter - ptEnd).Normalize();

                // The axis through ptEnd along dir1 × normal is perpendicular to both dir1 and
                // normal. The copy is turned about it by the angle from dir1 to the gap direction,
                // then given its final line.
                XYZ cross = dir1.CrossProduct(normal);
                Line ax = Line.CreateBound(ptEnd, ptEnd + cross.Multiply(0.5));
                double difKK = dir1.AngleOnPlaneTo(dir, ax.Direction);
                ElementTransformUtils.RotateElement(doc, minDiaMep.Id, ax, difKK);

                // Final link: from the foot on the second curve to the first curve's end.
                lc.Curve = Line.CreateBound(ptTemp, ptEnd);

                // Regenerate updates geometry so the connector origins read next reflect the
                // relocated link.
                doc.Regenerate();
                double count = 0;
                Connector connect1 = GetNearPointConnector(minDiaMep, ptTemp, out count);
                Connector connect2 = GetNearPointConnector(minDiaMep, ptEnd, out count);
                Connector connect3 = GetNearPointConnector(mepRiser, ptEnd, out count);
                Connector connect4 = GetNearPointConnector(pipe2.Piping, ptTemp, out count);
                // The elbows are made independently: link foot to the second curve, link top to
                // the first curve. A missing connector skips only its own elbow.
                if (null != connect1 && null != connect4)
                {
                    doc.Create.NewElbowFitting(connect1, connect4);
                }

                if (null != connect3 && null != connect2)
                {
                    doc.Create.NewElbowFitting(connect2, connect3);
                }
                #endregion
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #region 工具方法

        /// <summary>
        /// 是否为立管
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <returns></returns>
        public static bool IsRiserMepCurve(MEPCurve mepCurve)
        {
            // A connector's z axis points along the curve at that end, so a match with ±Z within
            // _dRiserMep means the curve runs vertically. One matching connector is enough, and
            // any exception gives false.
            try
            {
                foreach (Connector cnct in mepCurve.ConnectorManager.Connectors)
                {
                    // Both senses are tested because the two ends of a straight curve have
                    // opposite axes.
                    if (cnct.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, _dRiserMep) || cnct.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, _dRiserMep))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// 是否为水平管
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <returns></returns>
        public static bool IsHoriMepCurve(MEPCurve mepCurve)
        {
            // True as soon as any connector axis is not vertical, so sloped curves count as
            // horizontal too. A curve with no connectors is neither riser nor horizontal.
            try
            {
                foreach (Connector cnct in mepCurve.ConnectorManager.Connectors)
                {
                    // The test is the exact negation of the riser test, so for a straight curve
                    // the two results are opposite.
                    if (!cnct.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, _dRiserMep) && !cnct.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, _dRiserMep))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// 2个管道是不是在同一直线上
        /// </summary>
        /// <param name="lstPipe"></param>
        /// <returns></returns>
        public static bool IsTwoPipeOnSameLine(List<MEPCurve> lstPipe)
        {
            // Uses the first and last list entries; ObmeMex decides collinearity. Any exception,
            // for example from a non-line location, gives false.
            try
            {
                Line line1 = (lstPipe.First().Location as LocationCurve).Curve as Line;
                Line line2 = (lstPipe.Last().Location as LocationCurve).Curve as Line;

                ObmeMex obmeMex1 = new ObmeMex(line1);
                // Only the first curve is wrapped; the second is passed as its raw Line.
                return obmeMex1.IsLineOnLine(line2);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 两管道在水平面上投影相交的点
        /// </summary>
        /// <param name="lstPipe"></param>
        /// <param name="ptInter"></param>
        /// <returns></returns>
        public static bool IsTwoPipeIntersection(List<MEPCurve> lstPipe, out XYZ ptInter)
        {
            // Both curves are flattened onto Z = 0 and intersected as infinite lines. The returned
            // point has Z = 0, so callers supply heights themselves.
            ptInter = null;
            try
            {
                Line line1 = (lstPipe.First().Location as LocationCurve).Curve as Line;
                Line line2 = (lstPipe.Last().Location as LocationCurve).Curve as Line;

                // Any point on each line serves as the anchor for an unbound line, so anchoring
                // curve 1 at its start and curve 2 at its end gives the same lines.
                XYZ pt1 = line1.GetEndPoint(0);
                XYZ pt1Other = new XYZ(pt1.X, pt1.Y, 0);
                XYZ dir1 = ((line1.GetEndPoint(1) - line1.GetEndPoint(0)).Normalize());
                dir1 = new XYZ(dir1.X, dir1.Y, 0);

                XYZ pt2 = line2.GetEndPoint(1);
                XYZ pt2Other = new XYZ(pt2.X, pt2.Y, 0);
                XYZ dir2 = ((line2.GetEndPoint(1) - line2.GetEndPoint(0)).Normalize());
                dir2 = new XYZ(dir2.X, dir2.Y, 0);

                // The flattened directions keep their original lengths; only the line through each
                // anchor matters for the intersection.
                Line matchLine1 = Line.CreateUnbound(pt1Other, dir1);
                Line matchLine2 = Line.CreateUnbound(pt2Other, dir2);
                IntersectionResultArray results = null;
                matchLine1.Intersect(matchLine2, out results);
                // Parallel plan directions produce no single intersection, and false is returned.
                if (null != results && results.Size == 1)
                {
                    ptInter = results[0].XYZPoint;
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// 是否有标高偏移
        /// </summary>
        public static bool IsTwoPipeHasLevelOffset(List<MEPCurve> lstPipe,out double dOffset)
        {
            // dOffset is the absolute difference of the two start heights. Example: starts at 10
            // ft and 8.5 ft give 1.5 ft and true.
            dOffset = 0;
            try
            {
                XYZ pt1 = (lstPipe.First().Location as LocationCurve).Curve.GetEndPoint(0);
                XYZ pt2 = (lstPipe.First().Location as LocationCurve).Curve.GetEndPoint(1);

                XYZ pt3 = (lstPipe.Last().Location as LocationCurve).Curve.GetEndPoint(0);
                XYZ pt4 = (lstPipe.Last().Location as LocationCurve).Curve.GetEndPoint(1);

                // Only the starts are compared here; an equal-start, sloped pair still reports
                // dOffset as 0.
                if (pt1.Z > pt3.Z)
                {
                    dOffset = pt1.Z - pt3.Z;
                }
                else
                {
                    dOffset = pt3.Z - pt1.Z;
                }

                // Start heights differing by 0.001 or more count as an offset.
                if (!(Math.Abs(pt1.Z - pt3.Z) < 0.001))
                {
                    return true;
                }

                //起点标高相同时，判断管道自身是否倾斜
                if (!NorvaDor.Geometry.IsEqual(pt1.Z, pt2.Z, 0.001) || !NorvaDor.Geometry.IsEqual(pt3.Z, pt4.Z, 0.001))
                {
                    // With equal starts, either curve sloping by 0.001 or more end to end still
                    // counts as an offset.
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// 在交点处把管道打断为两段
        /// </summary>
        /// <param name="pipe1">被打断的管道</param>
        /// <param name="ptInter">交点</param>
        /// <param name="results">交点处的两个端口</param>
        /// <param name="pipeElbow1">新复制的管道</param>
        /// <param name="pipeElbow2">原管道</param>
        /// <returns></returns>
        private static bool LinkPipeEx(MEPCurve pipe1, XYZ ptInter, List<Connector> results, out MEPCurve pipeElbow1, out MEPCurve pipeElbow2)
        {
            // Splits a curve into two pieces meeting at the point's projection on its axis. The
            // copy takes the part nearer the point's nearest end, the original keeps the rest.
            // Example: a curve from 0 to 10 split at 4 becomes a copy 0–4 and the original 4–10.
            pipeElbow1 = null;
            pipeElbow2 = null;
            try
            {
                // curve1 is the original's live LocationCurve; it is reshaped further down.
                LocationCurve curve1 = (pipe1.Location as LocationCurve);
                Autodesk.Revit.DB.Curve c1 = curve1.Curve.Clone();
                c1.MakeUnbound();

                // The point is projected onto the unbound axis first, so a point off the axis
                // (such as a Z = 0 crossing point) lands at the curve's own height.
                XYZ ptInterWithC1 = c1.Project(ptInter).XYZPoint;

                // Returns the nearest and farthest connectors to the projected point, which mark
                // the two pieces' outer ends.
                List<Connector> lstInterYeah = GetLstCntrNear(pipe1, ptInterWithC1);
                // GetLstCntrNear yields two entries whenever the curve has any connector, so this
                // rejects connector-less curves. A split point at or beyond an end makes
                // Line.CreateBound throw, which the catch turns into false.
                if (lstInterYeah.Count != 2)
                {
                    return false;
                }

                // newLn1 is the piece toward the nearest end and newLn2 the piece toward the
                // farthest end.
                Line newLn1 = Line.CreateBound(lstInterYeah.First().Origin, ptInterWithC1);
                Line newLn2 = Line.CreateBound(ptInterWithC1, lstInterYeah.Last().Origin);

                //复制管道
                pipeElbow1 = pipe1.Document.GetElement(ElementTransformUtils.CopyElement(pipe1.Document, pipe1.Id, XYZ.Zero).First()) as MEPCurve;
                // The copy is a zero-offset duplicate of the original, so it keeps the same type
                // and size.
                LocationCurve lc1 = pipeElbow1.Location as LocationCurve;

                #region 管管连接

                // The copy's line is flipped if needed so it keeps the original's direction.
                Line tempLin = lc1.Curve as Line;
                if (null != tempLin && !tempLin.Direction.IsAlmostEqualTo(newLn1.Direction))
                {
                    newLn1 = Line.CreateBound(ptInterWithC1, lstInterYeah.First().Origin);
                }
                lc1.Curve = newLn1;
                #endregion

                // The original takes the far piece, again keeping its direction; its end at the
                // near side now sits on the split point.
                LocationCurve lc2 = curve1 as LocationCurve;

                #region 管管连接

                // If the location is not a Line, tempLin is null and the piece is applied
                // unflipped.
                tempLin = lc2.Curve as Line;
                if (null != tempLin && !tempLin.Direction.IsAlmostEqualTo(newLn2.Direction))
                {
                    newLn2 = Line.CreateBound(lstInterYeah.Last().Origin, ptInterWithC1);
                }
                lc2.Curve = newLn2;
                #endregion

                // The second out parameter is the original element, now the far piece.
                pipeElbow2 = pipe1;
                double dEndToMinDis = 0;
                Connector connect2 = GetNearPointConnector(pipeElbow2, ptInterWithC1, out dEndToMinDis);
                Connector connect1 = GetNearPointConnector(pipeElbow1, ptInterWithC1, out dEndToMinDis);
                // The results list receives the original's connector at the split, then the
                // copy's; callers pass the pair straight to tee and cross creation as the run.
                if (connect2 != null && connect1 != null)
                {
                    results.Add(connect2);
                    results.Add(connect1);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取距指定点最近和最远的端口
        /// </summary>
        /// <param name="mepElem">管道元素</param>
        /// <param name="pt">指定点</param>
        /// <returns></returns>
        private static List<Connector> GetLstCntrNear(MEPCurve mepElem, XYZ pt)
        {
            // Returns a nearest and a farthest connector. For a curve with one connector both
            // entries are that same connector; with none the list is empty.
            List<Connector> lstCntrs = new List<Connector>();

            // The nearest search uses a strict comparison, so on ties the first connector found
            // wins.
            double dDis = double.MaxValue;
            Connector cntrNear = null;
            foreach (Connector cntr in mepElem.ConnectorManager.Connectors)
            {
                double dis = pt.DistanceTo(cntr.Origin);
                if (dis < dDis)
                {
                    dDis = dis;
                    cntrNear = cntr;
                }
            }

            // The farthest search uses >=, so on ties the last connector found wins; an
            // equidistant pair therefore yields two different connectors.
            dDis = double.MinValue;
            Connector cntrFar = null;
            foreach (Connector cntr in mepElem.ConnectorManager.Connectors)
            {
                double dis = pt.DistanceTo(cntr.Origin);
                if (dis >= dDis)
                {
                    dDis = dis;
                    cntrFar = cntr;
                }
            }

            // Both found or neither, since both loops see the same connectors.
            if (cntrNear != null && cntrFar != null)
            {
                lstCntrs.Add(cntrNear);
                lstCntrs.Add(cntrFar);
            }
            return lstCntrs;
        }

        /// <summary>
        /// 把管道延长到指定点
        /// </summary>
        /// <param name="ptInter"></param>
        /// <param name="mepNotSplit"></param>
        public static void ExtendMepToPoint(XYZ ptInter, ref MEPCurve mepNotSplit)
        {
            // The end farther from the point stays fixed and the other end is replaced by the
            // point, growing or shrinking the curve. Example: a curve from 0 to 10 with point 12
            // becomes 0 to 12, with point 6 becomes 0 to 6, and with point −3 becomes −3 to 10.
            LocationCurve curveNot = mepNotSplit.Location as LocationCurve;

            XYZ StartPoint = null;
            XYZ EndPoint = null;
            var Curve1 = curveNot.Curve.GetEndPoint(0);
            var Curve2 = curveNot.Curve.GetEndPoint(1);
            // Ties keep the end point and move the start.
            if (Curve1.DistanceTo(ptInter) > Curve2.DistanceTo(ptInter))
            {
                StartPoint = Curve1;
                EndPoint = ptInter;
            }
            else
            {
                StartPoint = Curve2;
                EndPoint = ptInter;
            }

            // ExchangePoint keeps the curve's stored direction; the ref parameter itself is never
            // reassigned.
            ExchangePoint(mepNotSplit, StartPoint, EndPoint);
        }

        /// <summary>
        /// 根据两点设置管道位置，且保证与原方向一致
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        private static void ExchangePoint(MEPCurve mepCurve, XYZ pt1, XYZ pt2)
        {
            // Sets the curve to the segment between the two points, ordered so it runs the same
            // way as before. Example: a curve stored from +X to −X, given points in +X order, is
            // stored reversed.
            LocationCurve curve = mepCurve.Location as LocationCurve;
            XYZ ptStart = curve.Curve.GetEndPoint(0);
            XYZ dircur = (curve.Curve.GetEndPoint(1) - ptStart).Normalize();
            // The match uses _dRiserMep; if the new segment is not close to the current direction,
            // the reverse order is used without further checks.
            if ((pt2 - pt1).Normalize().IsAlmostEqualTo(dircur, _dRiserMep))
            {
                curve.Curve = Line.CreateBound(pt1, pt2);
                return;
            }
            curve.Curve = Line.CreateBound(pt2, pt1);
        }

        /// <summary>
        /// 获取距指定点最近的端口
        /// </summary>
        /// <param name="mepElem"></param>
        /// <param name="pt"></param>
        /// <param name="dMinDis"></param>
        /// <returns></returns>
        public static Connector GetNearPointConnector(MEPCurve mepElem, XYZ pt, out double dMinDis)
        {
            // Null inputs return null and set the distance to −1; a curve without connectors
            // returns null with the distance left at double.MaxValue.
            if (mepElem == null || pt == null)
            {
                dMinDis = -1;
                return null;
            }

            double dDis = double.MaxValue;
            Connector cntrNear = null;
            // Every connector of the element is scanned, and the strict comparison keeps the first
            // one found on ties.
            ConnectorSetIterator it = mepElem.ConnectorManager.Connectors.ForwardIterator();
            while (it.MoveNext())
            {
                Connector cntr = it.Current as Connector;
                if (cntr != null)
                {
                    XYZ ptOrigin = cntr.Origin;
                    double dis = pt.DistanceTo(ptOrigin);
                    if (dis < dDis)
                    {
                        dDis = dis;
                        cntrNear = cntr;
                    }
                }
            }
            // The out value is the distance to the returned connector.
            dMinDis = dDis;
            return cntrNear;
        }

        /// <summary>
        /// 获取经过交点的管道，以及不经过交点的管道
        /// </summary>
        /// <param name="lstMep"></param>
        /// <param name="ptInter"></param>
        /// <param name="pipeExt">不经过交点的管道</param>
        /// <returns></returns>
        private static MEPCurve GetFarUnPointMepCurve(List<MEPCurve> lstMep, XYZ ptInter, out MEPCurve pipeExt)
        {
            // Decides which curve gets split and which gets extended around a plan crossing point.
            // The return value is the curve to split and the out parameter the one to extend;
            // either may be null.
            pipeExt = null;
            MEPCurve pipeMinDis = null;
            // Later curves overwrite earlier assignments, so with more than two curves the last
            // qualifying one wins each role.
            foreach (MEPCurve mep in lstMep)
            {
                Line line = (mep.Location as LocationCurve).Curve as Line;
                Line lineUnbound = line.Clone() as Line;
                lineUnbound.MakeUnbound();
                // Projecting the Z = 0 crossing onto each curve's unbound axis gives the crossing
                // at that curve's height.
                XYZ ptProj = lineUnbound.Project(ptInter).XYZPoint;
                double dis = GetMinEndDistance(mep, ptProj);
                // A curve containing the projection is a split candidate only when the projection
                // is more than _dMinDis from both ends. One containing it near an end gets neither
                // role in this loop.
                if (new ObmeMex(line).IsPointOnLine(ptProj))
                {
                    // GetMinEndDistance gives the smaller of the two end distances, so being far
                    // from both ends is required.
                    if (dis > _dMinDis)
                    {
                        pipeMinDis = mep;
                    }
                }
                else
                {
                    pipeExt = mep;
                }
            }

            // Fallback when every curve contains the crossing: a curve with an end within _dMinDis
            // of the crossing in plan becomes the one to extend, and the others are set as the one
            // to split.
            if (pipeExt == null)
            {
                foreach (MEPCurve mep in lstMep)
                {
                    Line line = (mep.Location as LocationCurve).Curve as Line;
                    XYZ pt1 = line.GetEndPoint(0);
                    XYZ pt2 = line.GetEndPoint(1);
                    // Heights are dropped on both sides so only plan distance counts.
                    if (new XYZ(pt1.X, pt1.Y, 0).DistanceTo(new XYZ(ptInter.X, ptInter.Y, 0)) < _dMinDis || new XYZ(pt2.X, pt2.Y, 0).DistanceTo(new XYZ(ptInter.X, ptInter.Y, 0)) < _dMinDis)
                    {
                        pipeExt = mep;
                        break;
                    }
                }

                // In this fallback the split curve is chosen without the distance-from-ends test
                // used above.
                if (pipeExt != null)
                {
                    foreach (MEPCurve mep in lstMep)
                    {
                        if (mep != pipeExt)
                        {
                            pipeMinDis = mep;
                        }
                    }
                }
            }
            return pipeMinDis;
        }

        /// <summary>
        /// 管道两端点到指定点的较小距离
        /// </summary>
        /// <param name="mep"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        private static double GetMinEndDistance(MEPCurve mep, XYZ pt)
        {
            // Returns the smaller end distance; on ties the start's distance is returned.
            Curve curve = (mep.Location as LocationCurve).Curve;
            XYZ pt1 = curve.GetEndPoint(0);
            XYZ pt2 = curve.GetEndPoint(1);
            double dis1 = pt1.DistanceTo(pt);
            double dis2 = pt2.DistanceTo(pt);
            // dis1 is kept unless it is strictly greater than dis2.
            if (!(dis1 > dis2))
            {
                return dis1;
            }
            return dis2;
        }

        /// <summary>
        /// 获取管道的另一个端口
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <param name="connect"></param>
        /// <returns></returns>
        private static Connector GetOtherConnector(MEPCurve mepCurve, Connector connect)
        {
            // Returns the first connector whose Id differs from the given one, which for a
            // two-ended curve is the opposite end; null if there is no other.
            foreach (Connector cnct in mepCurve.ConnectorManager.Connectors)
            {
                if (cnct.Id != connect.Id)
                {
                    return cnct;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取与端口相连的其他元素的端口
        /// </summary>
        /// <param name="connect"></param>
        /// <returns></returns>
        private static Connector GetLinkedConnector(Connector connect)
        {
            // Returns a connector on another element that this connector is joined to, or null if
            // it is not connected.
            Connector cntrLinked = null;
            if (connect != null && connect.IsConnected)
            {
                // AllRefs can include connectors of the same element, and of other connector
                // types, which are skipped below.
                ConnectorSetIterator itset = connect.AllRefs.ForwardIterator();
                while (itset.MoveNext())
                {
                    Connector cntrOnOwner = itset.Current as Connector;
                    // Only connectors owned by a different element, compared by UniqueId, qualify.
                    if (cntrOnOwner != null && cntrOnOwner.Owner.UniqueId != connect.Owner.UniqueId)
                    {
                        // End, Curve and Physical connectors are accepted, other types such as
                        // logical links are ignored, and the first accepted one ends the search.
                        if (cntrOnOwner.ConnectorType == ConnectorType.End || cntrOnOwner.ConnectorType == ConnectorType.Curve || cntrOnOwner.ConnectorType == ConnectorType.Physical)
                        {
                            cntrLinked = cntrOnOwner;
                            break;
                        }
                    }
                }
            }
            return cntrLinked;
        }

        /// <summary>
        /// 获取与管道相连的所有端口
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <returns></returns>
        private static List<Connector> GetLinkedConnectors(MEPCurve mepCurve)
        {
            // Collects one linked neighbour connector per connected end, in ConnectorManager
            // order; free ends add nothing, so the list may be empty.
            List<Connector> lstRet = new List<Connector>();
            foreach (Connector cnct in mepCurve.ConnectorManager.Connectors)
            {
                Connector cntrLinked = GetLinkedConnector(cnct);
                if (cntrLinked != null)
                {
                    lstRet.Add(cntrLinked);
                }
            }
            return lstRet;
        }
        #endregion
    }
}
