/*
 * Connects one existing main duct to two air terminals through a four-way cross fitting, in three
 * overloads of DuctConnectAirTerminalCross. Each overload draws an infinite line from each
 * terminal connector through an offset point and intersects it with the main duct's infinite line.
 * If both lines meet the main at the same point, branches run straight from that point, the main
 * is separated there, and a cross joins both halves and both branches. If neither line meets the
 * main, GetIntersectionPoints gives each terminal a point on the main and a corner point; the
 * terminal is then reached by a duct, an elbow and a stub before the main is split or teed. The
 * last overload does all of this inside a SubTransaction, supports flex ducts, orders the cross
 * connectors by a direction, and hands back the stubs while moving the caller's duct and endPoint
 * on along the main.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Plumbing;

    using WelviVio.Revit;
    using WelviVio.Revit.RevitExtension;

    /// <summary>
    /// 风管与设备连接
    /// 与设备连接时一般有以下几种情况
    /// 1 递进直连
    /// 2 十字四通
    /// 3 下返 弯头
    /// 4 上返 弯头
    /// 5 绕弯
    /// </summary>
    public partial class HYDuctConnect
    {
        #region 支管与主管,风口十字连接
        #region 一根风管连接两个风口,形式为十字连接
        /// <summary>
        /// 风管与两个风口连接，形成十字四通连接 处理好了线管与主管问题
        /// 此方法的风管，需要已经创建好了，需要判断
        /// 此种状态的方法，是考虑了一个风管需要与两个风口，以十字四通的形式，进行连接
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="airTerminal"></param>
        /// <param name="airTerminal2"></param>
        /// <param name="alignType">末端连接时，对齐的角度。
        ///    1 自动判断，连接时尽量中心对齐
        ///    2 底部对齐
        ///    3 顶部对齐
        /// </param>
        /// <param name="connMSG">连接结果信息</param>
        /// <param name="globalPoint">设备（末端）连接点的中间点坐标，用于判断</param>
        /// <returns>是否连接成功</returns>

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool DuctConnectAirTerminalCross(Duct duct, FamilyInstance airTerminal, FamilyInstance airTerminal2, ref string connMSG,
            int alignType, XYZ globalPoint)
        {
            // Result is set to true only after a cross fitting is requested, so every path that
            // creates no fitting ends with false.
            bool result = false;
            try
            {
                Document curDoc = duct.Document;
                // GetValidConnector chooses the connector on each terminal that the branch will
                // attach to.
                Connector airConnector = GetValidConnector(airTerminal);
                Connector airConnector2 = GetValidConnector(airTerminal2);

                // The already-connected test runs only when both connectors were found; a terminal
                // that is already connected stops the method with a message before any element is
                // created.
                if (airConnector != null && airConnector2 != null)
                {
                    if (airConnector.IsConnected || airConnector2.IsConnected)
                    {
                        connMSG = "风口已经连接";
                        return false;
                    }
                }
                // Each terminal gets two points, its connector origin and an offset point, which
                // together give the direction the branch leaves the terminal.
                IList<XYZ> airConnPoints = new List<XYZ>();
                IList<XYZ> airConnPoints2 = new List<XYZ>();
                airConnPoints.Add(airConnector.Origin);
                airConnPoints.Add(GetConnectorOffsetPoint(airConnector));
                airConnPoints2.Add(airConnector2.Origin);
                airConnPoints2.Add(GetConnectorOffsetPoint(airConnector2));

                HYPiping<Duct> hyduct = new HYPiping<Duct>(duct);

                // These bounded lines are made unbound below so an intersection is found even when
                // a terminal lies beyond the ends of the main duct segment.
                Curve airTerminalConnCurve = airConnPoints[0].HYGetBound(airConnPoints[1]);                            // 支管与主管
                Curve ductConnCurve = (hyduct.StartConnector.Origin).HYGetBound(hyduct.EndConnector.Origin);            //主管
                Curve airTerminalConnCurve2 = airConnPoints2[0].HYGetBound(airConnPoints2[1]);                         // 支管与设备

                airTerminalConnCurve.MakeUnbound();
                ductConnCurve.MakeUnbound();
                airTerminalConnCurve2.MakeUnbound();

                //1 是否末端风口方向，在主管方向上 是否有交点。
                XYZ splitPoint = GetCurveIntersection(airTerminalConnCurve, ductConnCurve);
                // If this point matches splitPoint, both terminals face the same spot on the main,
                // which is the straight cross case.
                XYZ splitPoint2 = GetCurveIntersection(airTerminalConnCurve2, ductConnCurve);

                //获取主管的连接器名称
                string sharpShortName = BradaDor.GetConnectorSharpName(hyduct.StartConnector.Connector);

                //如果风口连接的方向，都在主管方向上，说明是在一条直线上
                if (splitPoint != null && splitPoint.IsAlmostEqualTo(splitPoint2))
                {
                    //创建两根管道，分别于分出来的支管进行连接
                    Duct newDuct = CreateDuctToConnector(splitPoint, airConnector, hyduct);
                    // Both branch ducts start at the same splitPoint so that their ends meet where
                    // the cross will sit.
                    Duct newDuct2 = CreateDuctToConnector(splitPoint, airConnector2, hyduct);

                    //转换为HYduct
                    HYPiping<Duct> hyductNew = new HYPiping<Duct>(newDuct);
                    HYPiping<Duct> hyductNew2 = new HYPiping<Duct>(newDuct2);

                    //断开主管
                    IList<Duct> splitElements = hyduct.Separate(splitPoint);
                    //主管切割后再生
                    curDoc.Regenerate();

                    //方向问题
                    if (!hyduct.IsYAxis())
                    {
                        double angel = hyduct.GetXAxisAngle();
                    }

                    // Separate returns null when the main cannot be split; result then stays
                    // false, and the branch ducts already created are not removed here.
                    if (splitElements != null)
                    {
                        //重新排列 分割开的风管
                        splitElements = OrderSplitDucts(splitElements, globalPoint);

                        // After OrderSplitDucts sorts the halves against globalPoint, index 0 and
                        // index 1 become the two run connectors of the cross. The shape name
                        // passed with them was read from the main before it was separated.
                        HYPiping<Duct> splitPiping = new HYPiping<Duct>(splitElements[0]);
                        HYPiping<Duct> splitPiping2 = new HYPiping<Duct>(splitElements[1]);
                        //十字四通连接
                        ConnectFourWayFitting(splitPiping, splitPiping2, hyductNew, hyductNew2, sharpShortName);
                        // Success is reported only after ConnectFourWayFitting returns without
                        // throwing.
                        result = true;

                    }
                    else
                    {
                        // 断开主管失败
                        result = false;
                    }
                }

                //一根风管对齐两个风口 其中有个风口正对主管
                //一个风口正对主管，一个不正对主管
                else if (splitPoint == null && splitPoint2 == null)
                {
                    //创建风口连接
                    int hasSplitPoint = 1;
                    // Both flags start at 1 and GetIntersectionPoints may change them through ref.
                    // Only when both are still 1 is the main split and a cross placed.
                    int hasSplitPoint2 = 1;
                    // In each returned list, index 0 is the point where the main will be split and
                    // index 1 is the corner where the terminal duct turns into the stub.
                    IList<XYZ> arcGrids = GetIntersectionPoints(airConnPoints[0], airConnPoints[1], hyduct, ref hasSplitPoint);
                    IList<XYZ> arcGrids2 = GetIntersectionPoints(airConnPoints2[0], airConnPoints2[1], hyduct, ref hasSplitPoint2);

                    // Both lists need at least two points and must share the same point on the
                    // main. Otherwise nothing is created and the method returns false.
                    if (arcGrids != null && arcGrids.Count > 1 &&
                        arcGrids2 != null && arcGrids2.Count > 1 &&
                        arcGrids[0].IsAlmostEqualTo(arcGrids2[0]))
                    {
                        // 一个风口正对主管，一个不正对主管
                        Duct newDuct = CreateDuctToConnector(arcGrids[1], airConnector, hyduct);
                        // The stub runs from the main point to the corner and takes the main duct
                        // as its template. ApplyConnectorSize then sizes it from the terminal's
                        // connector.
                        Duct duct1 = BradaDor.NewDuct(hyduct.Piping, arcGrids[0], arcGrids[1]);
                        ApplyConnectorSize(airConnector, duct1, false);

                        // 竖直风口
                        Duct newDuct2 = CreateDuctToConnector(arcGrids2[1], airConnector2, hyduct);
                        Duct duct2 = BradaDor.NewDuct(hyduct.Piping, arcGrids2[0], arcGrids2[1]);
                        ApplyConnectorSize(airConnector2, duct2, false);

                        // Regenerate is called so the new ducts have current connector positions
                        // before they are wrapped and fitted.
                        curDoc.Regenerate();

                        HYPiping<Duct> hYPipingNewDuct = new HYPiping<Duct>(newDuct);
                        HYPiping<Duct> hYPipingDuct1 = new HYPiping<Duct>(duct1);
                        HYPiping<Duct> hYPipingNewDuct2 = new HYPiping<Duct>(newDuct2);
                        HYPiping<Duct> hYPipingDuct2 = new HYPiping<Duct>(duct2);

                        //方向问题
                        if (!hyduct.IsYAxis())
                        {
                            hyduct.GetXAxisAngle();
                        }

                        // A rectangular stub that lies along the X axis is turned 90 degrees. Each
                        // stub is checked separately.
                        if (hYPipingDuct1.IsXAxis() && hYPipingDuct1.IsRect())
                        {
                            hYPipingDuct1.Rotate90();
                        }

                        if (hYPipingDuct2.IsXAxis() && hYPipingDuct2.IsRect())
                        {
                            hYPipingDuct2.Rotate90();
                        }

                        // Each elbow is placed at that terminal's corner point, joining the
                        // terminal duct to its stub.
                        PlaceElbowFitting(hYPipingNewDuct, hYPipingDuct1, arcGrids[1], curDoc);
                        PlaceElbowFitting(hYPipingNewDuct2, hYPipingDuct2, arcGrids2[1], curDoc);

                        // Stub heights are adjusted against the main by alignType before the main
                        // is split, so the stubs reach the cross at the aligned elevation.
                        AlignDuctHeight(hyduct.Piping, hYPipingDuct1.Piping, alignType);
                        AlignDuctHeight(hyduct.Piping, hYPipingDuct2.Piping, alignType);
                        // Any other flag value ends with a message and false. The terminal ducts,
                        // stubs and elbows made above are already in the document by then.
                        if (hasSplitPoint == 1 && hasSplitPoint2 == 1)//这也应该是主要的情况
                        {
                            //分割主管
                            IList<Duct> splitElements = hyduct.Separate(arcGrids[0]);
                            // Regenerate after separating so the two halves have valid end
                            // connectors at the split point.
                            curDoc.Regenerate();

                            if (splitElements != null)
                            {
                                //重新排列 分割开的风管
                                splitElements = OrderSplitDucts(splitElements, globalPoint);

                                // The cross joins the two ordered halves of the main with the two
                                // stubs, not with the terminal ducts.
                                HYPiping<Duct> splitPiping = new HYPiping<Duct>(splitElements[0]);
                                HYPiping<Duct> splitPiping2 = new HYPiping<Duct>(splitElements[1]);
                                //十字四通连接
                                ConnectFourWayFitting(splitPiping, splitPiping2, hYPipingDuct1, hYPipingDuct2, sharpShortName);
                                result = true;
                            }
                            else
                            {
                                result = false;
                            }

                        }
                        else
                        {
                            connMSG = "连接方向有问题，请联系管理员";
                            return false;
                        }

                    }
                }
                // If only one terminal line meets the main, neither branch above runs and this
                // returns false.
                return result;
            }
            catch (Exception excep)
            {
                // Any exception ends with false; its message is kept in a local and is not copied
                // into connMSG.
                result = false;
                string sss = excep.Message;
            }
            return result;
        }


        #endregion

        #region 一根风管连接两个风口,形式为十字连接
        /// <summary>
        /// 风管与两个风口连接，形成十字四通连接 处理好了线管与主管问题
        /// 此方法的风管，需要已经创建好了，需要判断
        /// 此种状态的方法，是考虑了一个风管需要与两个风口，以十字四通的形式，进行连接
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="airTerminal"></param>
        /// <param name="airTerminal2"></param>
        /// <param name="connMSG">连接结果信息</param>
        /// <returns>是否连接成功</returns>

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool DuctConnectAirTerminalCross(Duct duct, FamilyInstance airTerminal, FamilyInstance airTerminal2, ref string connMSG)
        {
            // This overload does no height alignment and places the fittings directly through the
            // document's creation API.
            bool result = false;
            try
            {
                Document curDoc = duct.Document;
                Connector airConnector = GetValidConnector(airTerminal);
                Connector airConnector2 = GetValidConnector(airTerminal2);

                if (airConnector != null && airConnector2 != null)
                {
                    if (airConnector.IsConnected || airConnector2.IsConnected)
                    {
                        connMSG = "风口已经连接";
                        return false;
                    }
                }
                IList<XYZ> airConnPoints = new List<XYZ>();
                IList<XYZ> airConnPoints2 = new List<XYZ>();
                airConnPoints.Add(airConnector.Origin);
                airConnPoints.Add(GetConnectorOffsetPoint(airConnector));
                airConnPoints2.Add(airConnector2.Origin);
                airConnPoints2.Add(GetConnectorOffsetPoint(airConnector2));

                HYPiping<Duct> hyduct = new HYPiping<Duct>(duct);

                // These are the same unbound-line intersections as in the first overload, used to
                // choose between the straight case and the corner case.
                Curve airTerminalConnCurve = airConnPoints[0].HYGetBound(airConnPoints[1]);                            // 支管与主管
                Curve ductConnCurve = (hyduct.StartConnector.Origin).HYGetBound(hyduct.EndConnector.Origin);            //主管
                Curve airTerminalConnCurve2 = airConnPoints2[0].HYGetBound(airConnPoints2[1]);                         // 支管与设备

                airTerminalConnCurve.MakeUnbound();
                ductConnCurve.MakeUnbound();
                airTerminalConnCurve2.MakeUnbound();

                //1 是否末端风口方向，在主管方向上 是否有交点。
                XYZ splitPoint = GetCurveIntersection(airTerminalConnCurve, ductConnCurve);
                XYZ splitPoint2 = GetCurveIntersection(airTerminalConnCurve2, ductConnCurve);

                //如果风口连接的方向，都在主管方向上，说明是在一条直线上
                if (splitPoint != null && splitPoint2 != null && splitPoint.IsAlmostEqualTo(splitPoint2))
                {
                    // The branch runs from splitPoint to the terminal origin and uses the main
                    // duct as its template. It is sized and regenerated before
                    // ConnectDuctToNearConnector attaches it, so its end exists at the origin
                    // first.
                    Duct duct1 = BradaDor.NewDuct(hyduct.Piping, splitPoint, airConnector.Origin);
                    ApplyConnectorSize(airConnector, duct1, false);
                    curDoc.Regenerate();
                    ConnectDuctToNearConnector(airConnector, duct1);
                    Duct duct2 = BradaDor.NewDuct(hyduct.Piping, splitPoint, airConnector2.Origin);
                    ApplyConnectorSize(airConnector2, duct2, false);
                    curDoc.Regenerate();
                    ConnectDuctToNearConnector(airConnector2, duct2);
                    HYPiping<Duct> hyduct1 = new HYPiping<Duct>(duct1);
                    HYPiping<Duct> hyduct2 = new HYPiping<Duct>(duct2);

                    // The main is separated only after both branches exist, so a failed split
                    // leaves the branches in place.
                    IList<Duct> splitElements = hyduct.Separate(splitPoint);

                    curDoc.Regenerate();

                    //方向问题
                    if (!hyduct.IsYAxis())
                    {
                        // When the main is not along Y, both branches are rotated by π/2 minus the
                        // main's angle to X. For example, a main at π/6 gives a turn of π/3.
                        double angel = hyduct.GetXAxisAngle();
                        hyduct1.Rotate(Math.PI / 2 - angel);
                        hyduct2.Rotate(Math.PI / 2 - angel);
                    }

                    if (splitElements != null)
                    {
                        // splitElements[1] is taken as the other half, while hyduct keeps wrapping
                        // the original duct. The connector of each duct is chosen at splitPoint.
                        HYPiping<Duct> splitPiping = new HYPiping<Duct>(splitElements[1]);
                        // Connectors are passed as the two main halves first, then the two
                        // branches.
                        curDoc.Create.NewCrossFitting(hyduct.GetAppropriateConnector(splitPoint),
                            splitPiping.GetAppropriateConnector(splitPoint),
                            hyduct1.GetAppropriateConnector(splitPoint),
                            hyduct2.GetAppropriateConnector(splitPoint));
                        result = true;
                    }
                    else
                    {
                        // 断开主管失败
                        result = false;
                    }
                }
                else if (splitPoint == null && splitPoint2 == null)
                {
                    int hasSplitPoint = 1;
                    int hasSplitPoint2 = 1;
                    IList<XYZ> arcGrids = GetIntersectionPoints(airConnPoints[0], airConnPoints[1], hyduct, ref hasSplitPoint);
                    IList<XYZ> arcGrids2 = GetIntersectionPoints(airConnPoints2[0], airConnPoints2[1], hyduct, ref hasSplitPoint2);
                    if (arcGrids != null && arcGrids.Count > 1 &&
                        arcGrids2 != null && arcGrids2.Count > 1 &&
                        arcGrids[0].IsAlmostEqualTo(arcGrids2[0]))
                    {
                        // The duct from the corner to the terminal is created and connected first,
                        // and the stub from the main point to the corner is created second. Both
                        // are sized from the same terminal connector.
                        Duct duct1 = BradaDor.NewDuct(hyduct.Piping, arcGrids[1], airConnector.Origin);
                        ApplyConnectorSize(airConnector, duct1, false);
                        curDoc.Regenerate();
                        ConnectDuctToNearConnector(airConnector, duct1);

                        Duct duct3 = BradaDor.NewDuct(hyduct.Piping, arcGrids[0], arcGrids[1]);
                        ApplyConnectorSize(airConnector, duct3, false);

                        // The same pair of ducts is built for the second terminal, from its own
                        // corner and main point.
                        Duct duct2 = BradaDor.NewDuct(hyduct.Piping, arcGrids2[1], airConnector2.Origin);
                        ApplyConnectorSize(airConnector2, duct2, false);
                        curDoc.Regenerate();
                        ConnectDuctToNearConnector(airConnector2, duct2);

                        Duct duct4 = BradaDor.NewDuct(hyduct.Piping, arcGrids2[0], arcGrids2[1]);
                        ApplyConnectorSize(airConnector2, duct4, false);

                        // One Regenerate after all four ducts exist updates them before rotation
                        // and fitting placement.
                        curDoc.Regenerate();

                        HYPiping<Duct> hyduct1 = new HYPiping<Duct>(duct1);
                        HYPiping<Duct> hyduct2 = new HYPiping<Duct>(duct2);

                        HYPiping<Duct> hyduct3 = new HYPiping<Duct>(duct3);
                        HYPiping<Duct> hyduct4 = new HYPiping<Duct>(duct4);

                        //方向问题
                        if (!hyduct.IsYAxis())
                        {
                            // Only the terminal ducts get the angle-based rotation. The stubs are
                            // handled by the Rotate90 checks below.
                            double angel = hyduct.GetXAxisAngle();
                            hyduct1.Rotate(Math.PI / 2 - angel);
                            hyduct2.Rotate(Math.PI / 2 - angel);
                        }

                        if (hyduct3.IsXAxis() && hyduct3.IsRect())
                        {
                            hyduct3.Rotate90();
                        }

                        if (hyduct4.IsXAxis() && hyduct4.IsRect())
                        {
                            hyduct4.Rotate90();
                        }

                        // Each elbow joins a terminal duct to its stub at that terminal's corner
                        // point.
                        curDoc.Create.NewElbowFitting(hyduct1.GetAppropriateConnector(arcGrids[1]),
                            hyduct3.GetAppropriateConnector(arcGrids[1]));

                        curDoc.Create.NewElbowFitting(hyduct2.GetAppropriateConnector(arcGrids2[1]),
                            hyduct4.GetAppropriateConnector(arcGrids2[1]));


                        // When either flag is not 1, the method returns false with a message, but
                        // the ducts and elbows already placed stay in the document.
                        if (hasSplitPoint == 1 && hasSplitPoint2 == 1)//这也应该是主要的情况
                        {
                            //分割主管
                            IList<Duct> splitElements = hyduct.Separate(arcGrids[0]);

                            curDoc.Regenerate();

                            if (splitElements != null)
                            {
                                // After the split, the cross joins the original half, the new half
                                // and the two stubs at the shared main point.
                                HYPiping<Duct> splitPiping = new HYPiping<Duct>(splitElements[1]);

                                //连接四通
                                curDoc.Create.NewCrossFitting(hyduct.GetAppropriateConnector(arcGrids[0]),
                                splitPiping.GetAppropriateConnector(arcGrids[0]),
                                hyduct3.GetAppropriateConnector(arcGrids[0]),
                                hyduct4.GetAppropriateConnector(arcGrids[0]));

                                result = true;
                            }
                            else
                            {
                                result = false;
                            }
                        }
                        else
                        {
                            connMSG = "连接方向有问题，请联系管理员";
                            return false;
                        }

                    }
                }
                return result;
            }
            catch (Exception excep)
            {
                result = false;
                // Unlike the first overload, the exception is rethrown, so callers receive it
                // instead of false.
                throw excep;
            }
        }


        #endregion

        #region 一根风管连接两个风口,获取十字四通中间部分的管道段

        /// <summary>
        /// 风管与两个风口连接，形成十字四通连接 处理好了线管与主管问题
        /// 此方法目前将所有情况都汇总了一下，不需要判断
        /// 此种状态的方法，是考虑了一个风管需要与两个风口，以十字四通的形式，进行连接
        /// </summary>
        /// <param name="duct">在函数体内，此值已经被修改，需要修改的原因是，连接完成后，主管会被打断，得到1号主管 2号主管.此处会返回2号主管</param>
        /// <param name="airTerminal"></param>
        /// <param name="airTerminal2"></param>
        /// <param name="endPoint">根据是否打断主管，该点的值也会修改</param>
        /// <param name="terminalConnType">0为"水平接口", 1为"下侧接口"</param>
        /// <param name="crossDirection">四通连接器排序时参照的方向</param>
        /// <returns></returns>

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<Duct> DuctConnectAirTerminalCross(ref Duct duct,
            FamilyInstance airTerminal, FamilyInstance airTerminal2, ref XYZ endPoint, int terminalConnType, XYZ crossDirection = null)
        {
            // A null result signals failure and causes a rollback. An empty list, which is
            // returned when neither geometric case matches, still commits.
            IList<Duct> result = new List<Duct>();
            // Declared outside the try block so that finally can roll back anything not committed.
            SubTransaction subTrans = null;
            try
            {
                Document curDoc = duct.Document;
                Connector airConnector = GetValidConnector(airTerminal);
                Connector airConnector2 = GetValidConnector(airTerminal2);
                // The SubTransaction is started before any element is created, so a failure undoes
                // every duct and fitting made by this call.
                subTrans = new SubTransaction(curDoc);
                subTrans.Start();
                IList<XYZ> airConnPoints = new List<XYZ>();
                IList<XYZ> airConnPoints2 = new List<XYZ>();
                airConnPoints.Add(airConnector.Origin);
                airConnPoints.Add(GetConnectorOffsetPoint(airConnector));
                airConnPoints2.Add(airConnector2.Origin);
                airConnPoints2.Add(GetConnectorOffsetPoint(airConnector2));

                HYPiping<Duct> hyduct = new HYPiping<Duct>(duct);

                Curve airTerminalConnCurve = airConnPoints[0].HYGetBound(airConnPoints[1]);                            // 支管与主管
                Curve ductConnCurve = (hyduct.StartConnector.Origin).HYGetBound(hyduct.EndConnector.Origin);            //主管
                Curve airTerminalConnCurve2 = airConnPoints2[0].HYGetBound(airConnPoints2[1]);                         // 支管与设备

                airTerminalConnCurve.MakeUnbound();
                ductConnCurve.MakeUnbound();
                airTerminalConnCurve2.MakeUnbound();

                //1 是否末端风口方向，在主管方向上 是否有交点。
                XYZ splitPoint = GetCurveIntersection(airTerminalConnCurve, ductConnCurve);
                XYZ splitPoint2 = GetCurveIntersection(airTerminalConnCurve2, ductConnCurve);

                //如果风口连接的方向，都在主管方向上，说明是在一条直线上
                if (splitPoint != null && splitPoint.IsAlmostEqualTo(splitPoint2))
                {
                    Duct duct1 = null;
                    // A terminalConnType of 0 builds a rigid branch attached with
                    // ConnectDuctToNearConnector. Any other value goes through ConnectFlexDuct.
                    if (terminalConnType == 0)
                    {
                        duct1 = BradaDor.NewDuct(hyduct.Piping, splitPoint, airConnector.Origin);
                        curDoc.Regenerate();
                        ApplyConnectorSize(airConnector, duct1, false);
                        ConnectDuctToNearConnector(airConnector, duct1);
                    }
                    else
                    {
                        // The flex path is regenerated before sizing, and no separate connect call
                        // follows it.
                        duct1 = ConnectFlexDuct(curDoc, splitPoint, airConnector, hyduct);
                        curDoc.Regenerate();
                        ApplyConnectorSize(airConnector, duct1, false);
                    }
                    Duct duct2 = null;

                    if (terminalConnType == 0)
                    {
                        duct2 = BradaDor.NewDuct(hyduct.Piping, splitPoint, airConnector2.Origin);
                        curDoc.Regenerate();
                        ApplyConnectorSize(airConnector2, duct2, false);
                        ConnectDuctToNearConnector(airConnector2, duct2);
                    }
                    else
                    {
                        duct2 = ConnectFlexDuct(curDoc, splitPoint, airConnector2, hyduct);
                        curDoc.Regenerate();
                        ApplyConnectorSize(airConnector2, duct2, false);
                    }

                    HYPiping<Duct> hyduct1 = new HYPiping<Duct>(duct1);
                    HYPiping<Duct> hyduct2 = new HYPiping<Duct>(duct2);


                    // The main is separated only after both branches exist.
                    IList<Duct> splitElements = hyduct.Separate(splitPoint);
                    curDoc.Regenerate();

                    if (splitElements != null)
                    {
                        HYPiping<Duct> splitPiping = new HYPiping<Duct>(splitElements[1]);

                        // The four connectors at splitPoint are the original half, the new half
                        // and the two branches. SortConnectorsByBasisZ reorders them against
                        // crossDirection, which may be null, before the cross is placed.
                        List<Connector> crossConnectors = new List<Connector>();
                        crossConnectors.Add(hyduct.GetAppropriateConnector(splitPoint));
                        crossConnectors.Add(splitPiping.GetAppropriateConnector(splitPoint));
                        crossConnectors.Add(hyduct1.GetAppropriateConnector(splitPoint));
                        crossConnectors.Add(hyduct2.GetAppropriateConnector(splitPoint));
                        IList<Connector> newOrderConnector = SortConnectorsByBasisZ(crossConnectors, crossDirection);

                        curDoc.Create.NewCrossFitting(newOrderConnector[0],
                            newOrderConnector[1],
                            newOrderConnector[2],
                            newOrderConnector[3]);

                        // Regenerate so the new cross and the ducts returned to the caller reflect
                        // the fitting.
                        curDoc.Regenerate();

                        #region 输出的结果，前两根是标注总长的结果

                        // The two branch ducts are listed first in the result.
                        result.Add(hyduct1.Piping);
                        result.Add(hyduct2.Piping);
                        #endregion

                        #region 下面返回的是endpoint 和 Duct，两个值，这个结果需要内部修改主管 2023-03-20
                        // FindNearerDuct chooses between the original half and the new half and
                        // updates endPoint. The ref duct is replaced so the caller continues on
                        // the chosen half.
                        duct = FindNearerDuct(hyduct, splitPiping, ref endPoint);
                        #endregion

                    }
                    else
                    {
                        // A null result here means the commit below is skipped, and finally rolls
                        // back.
                        result = null;
                    }

                }
                //一根风管对齐两个风口 其中有个风口正对主管
                //一个风口正对主管，一个不正对主管
                else if (splitPoint == null && splitPoint2 == null)
                {
                    //创建风口连接
                    int hasSplitPoint = 1;
                    int hasSplitPoint2 = 1;
                    // The corner case repeats the earlier logic, with either a rigid duct or a
                    // flex duct from each corner to its terminal.
                    IList<XYZ> arcGrids = GetIntersectionPoints(airConnPoints[0], airConnPoints[1], hyduct, ref hasSplitPoint);
                    IList<XYZ> arcGrids2 = GetIntersectionPoints(airConnPoints2[0], airConnPoints2[1], hyduct, ref hasSplitPoint2);

                    if (arcGrids != null && arcGrids.Count > 1 &&
                        arcGrids2 != null && arcGrids2.Count > 1 &&
                        arcGrids[0].IsAlmostEqualTo(arcGrids2[0]))
                    {
                        // 一个风口正对主管，一个不正对主管
                        Duct newDuct = null;
                        if (terminalConnType == 0)
                        {
                            newDuct = BradaDor.NewDuct(hyduct.Piping, arcGrids[1], airConnector.Origin);
                            ApplyConnectorSize(airConnector, newDuct, false);
                            curDoc.Regenerate();
                            ConnectDuctToNearConnector(airConnector, newDuct);
                        }
                        else
                        {
                            newDuct = ConnectFlexDuct(curDoc, arcGrids[1], airConnector, hyduct);
                            ApplyConnectorSize(airConnector, newDuct, false);
                            curDoc.Regenerate();
                        }

                        // The stub from the main point to the corner is always a rigid duct,
                        // whatever terminalConnType is.
                        Duct duct1 = BradaDor.NewDuct(hyduct.Piping, arcGrids[0], arcGrids[1]);
                        ApplyConnectorSize(airConnector, duct1, false);

                        // 竖直风口
                        Duct newDuct2 = null;
                        if (terminalConnType == 0)
                        {
                            newDuct2 = BradaDor.NewDuct(hyduct.Piping, arcGrids2[1], airConnector2.Origin);
                            ApplyConnectorSize(airConnector2, newDuct2, false);
                            curDoc.Regenerate();
                            ConnectDuctToNearConnector(airConnector2, newDuct2);
                        }
                        else
                        {
                            newDuct2 = ConnectFlexDuct(curDoc, arcGrids2[1], airConnector2, hyduct);
                            ApplyConnectorSize(airConnector2, newDuct2, false);
                            curDoc.Regenerate();
                        }

                        Duct duct2 = BradaDor.NewDuct(hyduct.Piping, arcGrids2[0], arcGrids2[1]);
                        ApplyConnectorSize(airConnector2, duct2, false);
                        // Regenerate after all four ducts exist so the Rotate90 checks and elbows
                        // use current geometry.
                        curDoc.Regenerate();


                        HYPiping<Duct> hYPipingNewDuct = new HYPiping<Duct>(newDuct);
                        HYPiping<Duct> hYPipingDuct1 = new HYPiping<Duct>(duct1);
                        HYPiping<Duct> hYPipingNewDuct2 = new HYPiping<Duct>(newDuct2);
                        HYPiping<Duct> hYPipingDuct2 = new HYPiping<Duct>(duct2);


                        if (hYPipingDuct1.IsXAxis() && hYPipingDuct1.IsRect())
                        {
                            hYPipingDuct1.Rotate90();
                        }

                        if (hYPipingDuct2.IsXAxis() && hYPipingDuct2.IsRect())
                        {
                            hYPipingDuct2.Rotate90();
                        }

                        // The elbows join each terminal duct to its stub at the corner point.
                        // There is no angle-based rotation in this overload.
                        curDoc.Create.NewElbowFitting(hYPipingNewDuct.GetAppropriateConnector(arcGrids[1]),
                           hYPipingDuct1.GetAppropriateConnector(arcGrids[1]));

                        curDoc.Create.NewElbowFitting(hYPipingNewDuct2.GetAppropriateConnector(arcGrids2[1]),
                            hYPipingDuct2.GetAppropriateConnector(arcGrids2[1]));


                        if (hasSplitPoint == 1 && hasSplitPoint2 == 1)//这也应该是主要的情况
                        {
                            //分割主管
                            IList<Duct> splitElements = hyduct.Separate(arcGrids[0]);
                            curDoc.Regenerate();

                            if (splitElements != null)
                            {
                                HYPiping<Duct> splitPiping = new HYPiping<Duct>(splitElements[1]);

                                // The connectors are gathered and sorted the same way as in the
                                // straight case, but at the shared main point arcGrids[0].
                                List<Connector> crossConnectors = new List<Connector>();
                                crossConnectors.Add(hyduct.GetAppropriateConnector(arcGrids[0]));
                                crossConnectors.Add(splitPiping.GetAppropriateConnector(arcGrids[0]));
                                crossConnectors.Add(hYPipingDuct1.GetAppropriateConnector(arcGrids[0]));
                                crossConnectors.Add(hYPipingDuct2.GetAppropriateConnector(arcGrids[0]));
                                IList<Connector> newOrderConnector = SortConnectorsByBasisZ(crossConnectors, crossDirection);

                                //连接四通
                                curDoc.Create.NewCrossFitting(newOrderConnector[0],
                                newOrderConnector[1],
                                newOrderConnector[2],
                                newOrderConnector[3]);

                                #region 输出的结果，前两根是标注总长的结果
                                // The stubs, not the terminal ducts, are returned as the first two
                                // results.
                                result.Add(hYPipingDuct1.Piping);
                                result.Add(hYPipingDuct2.Piping);
                                #endregion

                                #region 下面返回的是endpoint 和 Duct，两个值，这个结果需要内部修改主管 2023-03-20
                                // As above, the caller's duct and endPoint move on to the half
                                // chosen by FindNearerDuct.
                                duct = FindNearerDuct(hyduct, splitPiping, ref endPoint);
                                #endregion

                            }
                            else
                            {
                                result = null;
                            }

                        }
                        else
                        {
                            // When a flag is not 1, the main is not split. A tee joins the two
                            // stubs to the main at arcGrids[0] instead of a cross.
                            curDoc.Create.NewTeeFitting(
                                   hYPipingDuct1.GetAppropriateConnector(arcGrids[0]),
                                   hYPipingDuct2.GetAppropriateConnector(arcGrids[0]),
                                   hyduct.GetAppropriateConnector(arcGrids[0]));

                            #region 输出的结果，前两根是标注总长的结果
                            result.Add(hYPipingDuct1.Piping);
                            result.Add(hYPipingDuct2.Piping);
                            #endregion

                            #region 下面返回的是endpoint 和 Duct，两个值，这个结果需要内部修改主管 2023-03-20
                            // Because the main is still whole, GetDuctAndNearerEnd keeps it and
                            // sets endPoint to one of its ends.
                            duct = GetDuctAndNearerEnd(hyduct, ref endPoint);
                            #endregion
                        }

                    }
                }


                // The commit happens only for a non-null result, so failed splits never commit.
                if (result != null)
                {
                    subTrans.Commit();
                }
                return result;
            }
            catch (Exception excep)
            {
                // Any exception returns null, and the finally block rolls back everything created.
                result = null;
                return result;
            }
            finally
            {
                // Anything still uncommitted is rolled back, whether from a null result or an
                // exception.
                if (subTrans != null && subTrans.GetStatus() != TransactionStatus.Committed)
                {
                    subTrans.RollBack();
                }
            }
        }


        #endregion
        #endregion
    }
}
