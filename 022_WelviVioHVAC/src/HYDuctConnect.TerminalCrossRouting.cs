/*
 * Joins two air terminals to one duct through a single four-way or three-way fitting, inside a
 * sub-transaction that is rolled back unless it commits. DuctCrossConnTerminal builds an axis line
 * from each terminal's connector and goes on only when neither axis line meets the duct's unbound
 * line. It then needs, for each terminal, a point on the duct and a turning point, and both
 * terminals must share the duct point. CreateConnectedDucts draws a terminal duct and a branch
 * duct per terminal, TransRoute and AlignDuctHeight turn and move them, and PlaceElbowFitting
 * joins each pair at its turning point. The main duct is then either split there and given a
 * cross, or kept whole and given a tee, chosen by the connect types and the connector shape name.
 */
namespace WelviVio.HVAC
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using WelviVio.Public;
    using WelviVio.Revit;
    using WelviVio.Revit.RevitExtension;

    public partial class HYDuctConnect
    {
        /// <summary>
        /// Returns the two branch ducts made for the terminals, or null when the geometry does not
        /// fit or any step throws. On success, duct and endPoint are replaced through their ref
        /// parameters with the main-duct piece chosen by FindNearerDuct or GetDuctAndNearerEnd. If
        /// either terminal's axis line does meet the duct line, nothing is drawn, and an empty list
        /// is committed and returned. crossDirection may stay null; it is only handed on to
        /// SortConnectorsByBasisZ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Duct> DuctCrossConnTerminal(
            ref Duct duct,
            FamilyInstance airTerminal,
            FamilyInstance airTerminal2,
            ref XYZ endPoint,
            int terminalConnType,
            XYZ globePnt,
            int alignType,
            XYZ crossDirection = null)
        {
            IList<Duct> result = new List<Duct>();
            // Declared outside the try so the finally block can roll it back after an early return
            // or an exception.
            SubTransaction subTransaction = null;
            try
            {
                Document document = duct.Document;
                Connector validConnector = this.GetValidConnector(airTerminal);
                Connector validConnector2 = this.GetValidConnector(airTerminal2);
                subTransaction = new SubTransaction(document);
                subTransaction.Start();
                // Each axis is two points: the terminal connector origin and the point from
                // GetConnectorOffsetPoint, so the axis line passes through the connector along
                // that offset.
                IList<XYZ> firstAxisPoints = new List<XYZ>();
                IList<XYZ> secondAxisPoints = new List<XYZ>();
                firstAxisPoints.Add(validConnector.Origin);
                firstAxisPoints.Add(this.GetConnectorOffsetPoint(validConnector));
                secondAxisPoints.Add(validConnector2.Origin);
                secondAxisPoints.Add(this.GetConnectorOffsetPoint(validConnector2));
                HYPiping<Duct> hyduct = new HYPiping<Duct>(duct);
                // Every line here is made unbound, so the intersection tests below work on
                // infinite lines rather than on the finite segments between the points.
                Curve firstAxisLine = firstAxisPoints[0].HYGetBound(firstAxisPoints[1]);
                firstAxisLine.MakeUnbound();
                Curve ductLine = hyduct.StartConnector.Origin.HYGetBound(hyduct.EndConnector.Origin);
                ductLine.MakeUnbound();
                Curve secondAxisLine = secondAxisPoints[0].HYGetBound(secondAxisPoints[1]);
                secondAxisLine.MakeUnbound();
                IList<Duct> ducts = new List<Duct>();
                IList<XYZ> ductMidpoints = new List<XYZ>();
                string fittingMsg = "";
                List<string> fittingNames = new List<string>();
                // A non-null point means that terminal's axis meets the duct's line; the routing
                // below runs only when both results are null.
                XYZ crossPoint = this.GetCurveIntersection(firstAxisLine, ductLine);
                XYZ crossPoint2 = this.GetCurveIntersection(secondAxisLine, ductLine);
                HYRotateFamilyInstance hyrotateFamilyInstance = new HYRotateFamilyInstance();
                ConnectDuctsByFitting connectDuctsByFitting = new ConnectDuctsByFitting();
                // The shape name of the duct's start connector picks the fitting families below. A
                // name matching neither catalog entry 7278 nor 7286 throws, which ends in a null
                // result.
                string connectorSharpName = BradaDor.GetConnectorSharpName(hyduct.StartConnector.Connector);
                if (crossPoint == null && crossPoint2 == null)
                {
                    // GetIntersectionPoints can change these through ref; the cross is made only
                    // when both are still 1 afterwards.
                    int connectType = 1;
                    int connectType2 = 1;
                    IList<XYZ> intersectionPoints = this.GetIntersectionPoints(firstAxisPoints[0], firstAxisPoints[1], hyduct, ref connectType);
                    IList<XYZ> intersectionPoints2 = this.GetIntersectionPoints(secondAxisPoints[0], secondAxisPoints[1], hyduct, ref connectType2);
                    // Each list needs at least two points: index 0 is where the branch meets the
                    // main duct, and index 1 is where it turns toward the terminal.
                    if (intersectionPoints == null || intersectionPoints.Count < 2 || intersectionPoints2 == null || intersectionPoints2.Count < 2)
                    {
                        result = null;
                        return result;
                    }
                    // Both branches must reach the main duct at one point, within 0.0001, so that
                    // a single cross or tee can join them; otherwise null is returned and finally
                    // rolls back.
                    if (!intersectionPoints[0].IsAlmostEqualTo(intersectionPoints2[0], 0.0001))
                    {
                        result = null;
                        return result;
                    }
                    Duct connectTee_duct_M = null;
                    Duct connectTee_duct_N = null;
                    // The M duct runs from the turning point to the first terminal, and the N duct
                    // runs from the main-duct point to the turning point. The second call does the
                    // same for the second terminal into duct2 and duct3.
                    this.CreateConnectedDucts(ref connectTee_duct_M, ref connectTee_duct_N, hyduct, validConnector, intersectionPoints, terminalConnType, alignType);
                    Duct duct2 = null;
                    Duct duct3 = null;
                    this.CreateConnectedDucts(ref duct2, ref duct3, hyduct, validConnector2, intersectionPoints2, terminalConnType, alignType);
                    HYPiping<Duct> hypiping = new HYPiping<Duct>(connectTee_duct_M);
                    HYPiping<Duct> hypiping2 = new HYPiping<Duct>(connectTee_duct_N);
                    HYPiping<Duct> hypiping3 = new HYPiping<Duct>(duct2);
                    HYPiping<Duct> hypiping4 = new HYPiping<Duct>(duct3);
                    // TransRoute turns the terminal ducts and any rectangular branch ducts before
                    // PlaceElbowFitting joins each terminal duct to its branch at the turning
                    // point.
                    this.TransRoute(hyduct, hypiping, hypiping3, hypiping2, hypiping4, alignType);
                    this.PlaceElbowFitting(hypiping, hypiping2, intersectionPoints[1], document);
                    this.PlaceElbowFitting(hypiping3, hypiping4, intersectionPoints2[1], document);
                    // With both connect types equal to 1, the main duct is cut in two at the
                    // shared point and four ducts meet there. Any other mix gives a tee of the
                    // uncut main duct and the two branch ducts.
                    if (connectType == 1 && connectType2 == 1)
                    {
                        // Separate cuts at intersectionPoints[0]. Regenerate then updates the
                        // model, so the new halves give current geometry to the connector lookups
                        // and curve reads that follow.
                        IList<Duct> splitDucts = hyduct.Separate(intersectionPoints[0]);
                        document.Regenerate();
                        if (splitDucts == null)
                        {
                            result = null;
                            return result;
                        }
                        else
                        {
                            hyrotateFamilyInstance.MovePiping(splitDucts[0]);
                            hyrotateFamilyInstance.MovePiping(splitDucts[1]);
                            HYPiping<Duct> hypiping5 = new HYPiping<Duct>(splitDucts[1]);
                            List<Connector> crossConnectors = new List<Connector>();
                            // One connector from each of the four ducts meeting at the shared
                            // point, the one nearest that point, gathered for
                            // SortConnectorsByBasisZ.
                            crossConnectors.Add(hyduct.GetNearConnectorToPoint(intersectionPoints[0]));
                            crossConnectors.Add(hypiping5.GetNearConnectorToPoint(intersectionPoints[0]));
                            crossConnectors.Add(hypiping2.GetNearConnectorToPoint(intersectionPoints[0]));
                            crossConnectors.Add(hypiping4.GetNearConnectorToPoint(intersectionPoints[0]));
                            this.SortConnectorsByBasisZ(crossConnectors, crossDirection);
                            ducts = new List<Duct>();
                            ductMidpoints = new List<XYZ>();
                            // The half nearer globePnt goes first in ducts and becomes hyduct.
                            // Each entry in ductMidpoints is the midpoint of its duct's curve, matching
                            // ducts by index, which the fitting calls use to tell the ducts apart.
                            if (this.IsFirstDuctCloser(splitDucts[0], splitDucts[1], globePnt))
                            {
                                ducts.Add(splitDucts[0]);
                                hyduct = new HYPiping<Duct>(splitDucts[0]);
                                ductMidpoints.Add((BradaDor.GetElementCurve(splitDucts[0], 0) + BradaDor.GetElementCurve(splitDucts[0], 1)) / 2.0);
                                ducts.Add(splitDucts[1]);
                                hypiping5 = new HYPiping<Duct>(splitDucts[1]);
                                ductMidpoints.Add((BradaDor.GetElementCurve(splitDucts[1], 0) + BradaDor.GetElementCurve(splitDucts[1], 1)) / 2.0);
                            }
                            else
                            {
                                ducts.Add(splitDucts[1]);
                                hyduct = new HYPiping<Duct>(splitDucts[1]);
                                ductMidpoints.Add((BradaDor.GetElementCurve(splitDucts[1], 0) + BradaDor.GetElementCurve(splitDucts[1], 1)) / 2.0);
                                ducts.Add(splitDucts[0]);
                                hypiping5 = new HYPiping<Duct>(splitDucts[0]);
                                ductMidpoints.Add((BradaDor.GetElementCurve(splitDucts[0], 0) + BradaDor.GetElementCurve(splitDucts[0], 1)) / 2.0);
                            }
                            ducts.Add(hypiping2.Piping);
                            ductMidpoints.Add((BradaDor.GetElementCurve(hypiping2.Piping, 0) + BradaDor.GetElementCurve(hypiping2.Piping, 1)) / 2.0);
                            ducts.Add(hypiping4.Piping);
                            ductMidpoints.Add((BradaDor.GetElementCurve(hypiping4.Piping, 0) + BradaDor.GetElementCurve(hypiping4.Piping, 1)) / 2.0);
                            fittingNames = new List<string>();
                            // For catalog entry 7278, the cross names come from ConnectDuctManage
                            // and ConnectDuctsByFitting places the fitting. For entry 7286, three
                            // named families go to NewCrossFitting.
                            if (connectorSharpName == MessageCatalog.StringTable.GetString(7278))
                            {
                                ConnectDuctManage connectDuctManage = new ConnectDuctManage();
                                fittingNames = connectDuctManage.GetRoundAngleCrossNames();
                                connectDuctsByFitting.IsConnecteddByCross(ducts, ductMidpoints, fittingNames, ref fittingMsg);
                            }
                            else if (connectorSharpName == MessageCatalog.StringTable.GetString(7286))
                            {
                                fittingNames.Add(MessageCatalog.StringTable.GetString(7534));
                                fittingNames.Add(MessageCatalog.StringTable.GetString(7558));
                                fittingNames.Add(MessageCatalog.StringTable.GetString(7584));
                                this.NewCrossFitting(ducts, ductMidpoints, fittingNames, ref fittingMsg);
                            }
                            else
                            {
                                throw new Exception(MessageCatalog.StringTable.GetString(6052));
                            }
                            // Only the two branch ducts are returned; the chosen main-duct half
                            // goes back to the caller through the duct parameter.
                            result.Add(hypiping2.Piping);
                            result.Add(hypiping4.Piping);
                            hyrotateFamilyInstance.MovePiping(hypiping2.Piping);
                            hyrotateFamilyInstance.MovePiping(hypiping4.Piping);
                            // FindNearerDuct picks one of the two halves and sets endPoint through
                            // ref, and the picked half replaces the caller's duct.
                            duct = this.FindNearerDuct(hyduct, hypiping5, ref endPoint);
                            hyrotateFamilyInstance.MovePiping(duct);
                        }
                    }
                    else
                    {
                        // Tee case, with the main duct left uncut. For entry 7278, the main duct
                        // is listed first and the Y-shape tee call places the fitting. For entry
                        // 7286, the two branches come first and the main duct last, before
                        // NewTeeFittingT.
                        fittingNames = new List<string>();
                        if (connectorSharpName == MessageCatalog.StringTable.GetString(7278))
                        {
                            ducts = new List<Duct>();
                            ductMidpoints = new List<XYZ>();
                            ducts.Add(hyduct.Piping);
                            ductMidpoints.Add((BradaDor.GetElementCurve(hyduct.Piping, 0) + BradaDor.GetElementCurve(hyduct.Piping, 1)) / 2.0);
                            ducts.Add(hypiping2.Piping);
                            ductMidpoints.Add((BradaDor.GetElementCurve(hypiping2.Piping, 0) + BradaDor.GetElementCurve(hypiping2.Piping, 1)) / 2.0);
                            ducts.Add(hypiping4.Piping);
                            ductMidpoints.Add((BradaDor.GetElementCurve(hypiping4.Piping, 0) + BradaDor.GetElementCurve(hypiping4.Piping, 1)) / 2.0);
                            ConnectDuctManage connectDuctManage2 = new ConnectDuctManage();
                            fittingNames = connectDuctManage2.GetYShapeTeeNames();
                            connectDuctsByFitting.IsConnecteddByYShapeTee(ducts, ductMidpoints, fittingNames, ref fittingMsg);
                        }
                        else if (connectorSharpName == MessageCatalog.StringTable.GetString(7286))
                        {
                            ducts = new List<Duct>();
                            ductMidpoints = new List<XYZ>();
                            ducts.Add(hypiping2.Piping);
                            ductMidpoints.Add((BradaDor.GetElementCurve(hypiping2.Piping, 0) + BradaDor.GetElementCurve(hypiping2.Piping, 1)) / 2.0);
                            ducts.Add(hypiping4.Piping);
                            ductMidpoints.Add((BradaDor.GetElementCurve(hypiping4.Piping, 0) + BradaDor.GetElementCurve(hypiping4.Piping, 1)) / 2.0);
                            ducts.Add(hyduct.Piping);
                            ductMidpoints.Add((BradaDor.GetElementCurve(hyduct.Piping, 0) + BradaDor.GetElementCurve(hyduct.Piping, 1)) / 2.0);
                            fittingNames.Add(MessageCatalog.StringTable.GetString(5978));
                            fittingNames.Add(MessageCatalog.StringTable.GetString(6002));
                            fittingNames.Add(MessageCatalog.StringTable.GetString(6028));
                            this.NewTeeFittingT(ducts, ductMidpoints, fittingNames, ref fittingMsg);
                        }
                        else
                        {
                            throw new Exception(MessageCatalog.StringTable.GetString(6052));
                        }
                        result.Add(hypiping2.Piping);
                        result.Add(hypiping4.Piping);
                        // GetDuctAndNearerEnd hands back the uncut main duct and sets endPoint
                        // through ref.
                        duct = this.GetDuctAndNearerEnd(hyduct, ref endPoint);
                        hyrotateFamilyInstance.MovePiping(duct);
                    }
                }
                // Reached only after every fitting is made. The early returns above skip the
                // commit, so finally rolls their work back.
                subTransaction.Commit();
                return result;
            }
            catch (Exception)
            {
                result = null;
                return result;
            }
            finally
            {
                // Runs on every exit: whatever is not committed, from an early return or an
                // exception, is rolled back, so no partial ducts or fittings stay in the document.
                if (subTransaction != null && TransactionStatus.Committed != subTransaction.GetStatus())
                {
                    subTransaction.RollBack();
                }
            }
        }

        #region 辅助方法

        /// <summary>
        /// 四通连接并返回错误信息
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="C"></param>
        /// <param name="D"></param>
        /// <param name="operateInfo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ConnectFourWayFitting(HYPiping<Duct> A, HYPiping<Duct> B, HYPiping<Duct> C, HYPiping<Duct> D, string operateInfo)
        {
            // Builds a four-duct cross from four given ducts, taking each midpoint from the duct's
            // connectors rather than its curve. Returns the fitting call's message; when
            // operateInfo matches neither shape name, it returns the text of catalog entry 6052
            // instead of throwing.
            string result = "";
            List<string> fittingNames = new List<string>();
            IList<Duct> ducts = new List<Duct>();
            IList<XYZ> ductMidpoints = new List<XYZ>();
            // A, B, C and D go into both lists in the same order, so each midpoint stays at its
            // duct's index.
            ducts.Add(A.Piping);
            ductMidpoints.Add(this.GetConnectorMidpoint(A));
            ducts.Add(B.Piping);
            ductMidpoints.Add(this.GetConnectorMidpoint(B));
            ducts.Add(C.Piping);
            ductMidpoints.Add(this.GetConnectorMidpoint(C));
            ducts.Add(D.Piping);
            ductMidpoints.Add(this.GetConnectorMidpoint(D));
            if (operateInfo == MessageCatalog.StringTable.GetString(7278))
            {
                ConnectDuctManage connectDuctManage = new ConnectDuctManage();
                fittingNames = connectDuctManage.GetRoundAngleCrossNames();
                new ConnectDuctsByFitting().IsConnecteddByCross(ducts, ductMidpoints, fittingNames, ref result);
            }
            else if (operateInfo == MessageCatalog.StringTable.GetString(7286))
            {
                fittingNames.Add(MessageCatalog.StringTable.GetString(7534));
                fittingNames.Add(MessageCatalog.StringTable.GetString(7558));
                fittingNames.Add(MessageCatalog.StringTable.GetString(7584));
                this.NewCrossFitting(ducts, ductMidpoints, fittingNames, ref result);
            }
            else
            {
                result = MessageCatalog.StringTable.GetString(6052);
            }
            return result;
        }

        /// <summary>
        /// 获取中点
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetConnectorMidpoint(HYPiping<Duct> duct)
        {
            // Averages the start and end connector origins; for example, origins (0,0,0) and
            // (10,0,2) give (5,0,1).
            XYZ origin = duct.StartConnector.Origin;
            XYZ origin2 = duct.EndConnector.Origin;
            return origin.Add(origin2) / 2.0;
        }

        /// <summary>
        /// 获取切断两点和分割管道
        /// </summary>
        /// <param name="connSplitPipeM"></param>
        /// <param name="connSplitPipeN"></param>
        /// <param name="myDuct"></param>
        /// <param name="connector"></param>
        /// <param name="pnts"></param>
        /// <param name="terminalConnType"></param>
        /// <param name="alignType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateConnectedDucts(
            ref Duct connSplitPipeM,
            ref Duct connSplitPipeN,
            HYPiping<Duct> myDuct,
            Connector connector,
            IList<XYZ> pnts,
            int terminalConnType,
            int alignType
        )
        {
            // Fills both ref ducts from pnts: pnts[1] is the turning point and pnts[0] the point
            // on myDuct, so pnts needs at least two entries.
            Document document = myDuct.Piping.Document;
            // Type 0 draws a rigid duct of myDuct's kind to the terminal; any other value asks
            // ConnectFlexDuct for the terminal duct instead.
            if (terminalConnType == 0)
            {
                connSplitPipeM = BradaDor.NewDuct(myDuct.Piping, pnts[1], connector.Origin);
                // The new duct takes its size from the terminal connector.
                this.ApplyConnectorSize(connector, connSplitPipeM, false);
                HYPiping<Duct> hypiping = new HYPiping<Duct>(connSplitPipeM);
                Connector closeConnector = hypiping.GetCloseConnector(connector.Origin, false);
                // When the new duct's near connector is not aligned in Y with the terminal
                // connector, a quarter turn is made before ConnectTo joins the two.
                if (!this.AreYAxesAligned(connector, closeConnector))
                {
                    hypiping.Rotate(Math.PI / 2);
                }
                closeConnector.ConnectTo(connector);
            }
            else
            {
                connSplitPipeM = this.ConnectFlexDuct(document, pnts[1], connector, myDuct);
            }
            // The branch duct is also sized from the terminal connector, not from myDuct, so its
            // section matches the terminal.
            connSplitPipeN = BradaDor.NewDuct(myDuct.Piping, pnts[0], pnts[1]);
            this.ApplyConnectorSize(connector, connSplitPipeN, false);
            // Regenerate comes before AlignDuctHeight so that the new duct's offset and size read
            // current values.
            document.Regenerate();
            this.AlignDuctHeight(myDuct.Piping, connSplitPipeN, alignType);
        }

        /// <summary>
        /// 移动管道
        /// </summary>
        /// <param name="ductA"></param>
        /// <param name="ductB"></param>
        /// <param name="alignType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AlignDuctHeight(Duct ductA, Duct ductB, int alignType)
        {
            HYPiping<Duct> hypiping = new HYPiping<Duct>(ductA);
            HYPiping<Duct> hypiping2 = new HYPiping<Duct>(ductB);
            // A riser (the take-off's duct straight down or up to a terminal) has no top or bottom
            // to line up: moved along its own axis, it would leave the terminal.
            if (hypiping2.PipingPositionType == 1)
            {
                return;
            }
            // alignType 0 moves ductB so that offSet2 + heightOrDiameter2/2 equals offSet +
            // heightOrDiameter/2. alignType 2 makes offSet2 - heightOrDiameter2/2 equal offSet -
            // heightOrDiameter/2. Any other value leaves ductB where it is.
            double heightOrDiameter = hypiping.GetHeightOrDiameter();
            double offSet = hypiping.GetOffSet();
            double heightOrDiameter2 = hypiping2.GetHeightOrDiameter();
            double offSet2 = hypiping2.GetOffSet();
            // Moves go along world Z only, so ductB's plan position is kept.
            XYZ direction = new XYZ(0.0, 0.0, 1.0);
            HYRotateFamilyInstance hyrotateFamilyInstance = new HYRotateFamilyInstance();
            if (alignType == 0)
            {
                // Example: offSet 3.0, heightOrDiameter 1.0, offSet2 2.5 and heightOrDiameter2 0.5
                // give 3.0 + 0.5 - 0.25 - 2.5 = 0.75. ductB rises 0.75, and 2.5 + 0.75 + 0.25 =
                // 3.5 = 3.0 + 0.5.
                double height = offSet + heightOrDiameter / 2.0 - heightOrDiameter2 / 2.0 - offSet2;
                hyrotateFamilyInstance.MoveElement(height * direction, ductB);
                // Regenerate so later reads of ductB see the move.
                ductA.Document.Regenerate();
            }
            if (alignType == 2)
            {
                // With the same numbers: 3.0 - 0.5 + 0.25 - 2.5 = 0.25, and then 2.5 + 0.25 - 0.25
                // = 2.5 = 3.0 - 0.5.
                double height2 = offSet - heightOrDiameter / 2.0 + heightOrDiameter2 / 2.0 - offSet2;
                hyrotateFamilyInstance.MoveElement(height2 * direction, ductB);
                ductA.Document.Regenerate();
            }
        }

        /// <summary>
        /// 执行变换
        /// </summary>
        /// <param name="hyDuct"></param>
        /// <param name="connectTee_PipeM"></param>
        /// <param name="connectTee_PipeR"></param>
        /// <param name="connectTee_PipeN"></param>
        /// <param name="connectTee_PipeS"></param>
        /// <param name="alignType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TransRoute(
            HYPiping<Duct> hyDuct,
            HYPiping<Duct> connectTee_PipeM,
            HYPiping<Duct> connectTee_PipeR,
            HYPiping<Duct> connectTee_PipeN,
            HYPiping<Duct> connectTee_PipeS,
            int alignType
        )
        {
            // When the main duct does not lie along the Y axis, both terminal ducts are turned by
            // pi minus the main duct's X-axis angle; for example, an angle of pi/2 turns them by
            // pi/2.
            if (!hyDuct.IsYAxis())
            {
                double xAxisAngle = hyDuct.GetXAxisAngle();
                connectTee_PipeM.Rotate(Math.PI - xAxisAngle);
                connectTee_PipeR.Rotate(Math.PI - xAxisAngle);
            }
            // A rectangular branch duct lying along X gets a quarter turn and is then
            // height-aligned to the main duct again with the same alignType.
            if (connectTee_PipeN.IsXAxis() && connectTee_PipeN.IsRect())
            {
                connectTee_PipeN.Rotate90();
                this.AlignDuctHeight(hyDuct.Piping, connectTee_PipeN.Piping, alignType);
            }
            if (connectTee_PipeS.IsXAxis() && connectTee_PipeS.IsRect())
            {
                connectTee_PipeS.Rotate90();
                this.AlignDuctHeight(hyDuct.Piping, connectTee_PipeS.Piping, alignType);
            }
        }

        /// <summary>
        /// 操作异径管
        /// </summary>
        /// <param name="hyDuctM"></param>
        /// <param name="hyDuctN"></param>
        /// <param name="cutPnt"></param>
        /// <param name="doc"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PlaceElbowFitting(HYPiping<Duct> hyDuctM, HYPiping<Duct> hyDuctN, XYZ cutPnt, Document doc)
        {
            // Reads the first elbow rule of hyDuctM's duct type. If that rule's part id gives no
            // FamilySymbol, it falls back to FindElbowFamilySymbol, then to loading a symbol by
            // catalog name 6088, and sets the result as the type's first elbow.
            RoutingPreferenceRule rule = hyDuctM.Piping.DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0);
            string empty = string.Empty;
            FamilySymbol familySymbol = doc.GetElementById(rule.MEPPartId) as FamilySymbol;
            if (familySymbol == null)
            {
                if (!this.FindElbowFamilySymbol(doc, out familySymbol))
                {
                    // The load runs in its own sub-transaction. On failure it is rolled back while
                    // still started, and the exception is rethrown, so the outer catch in
                    // DuctCrossConnTerminal turns it into a null result.
                    SubTransaction subTransaction = null;
                    try
                    {
                        subTransaction = new SubTransaction(doc);
                        subTransaction.Start();
                        ConnectDuctManage connectDuctManage = new ConnectDuctManage();
                        familySymbol = connectDuctManage.GetFamilySymbol(MessageCatalog.StringTable.GetString(6088), doc, ref empty);
                        if (familySymbol == null)
                        {
                            throw new Exception(MessageCatalog.StringTable.GetString(6586));
                        }
                        // The symbol is activated and the document regenerated before
                        // ChangeFirstElbow uses it.
                        UnifiedModified.ActivateFamilySymbol(familySymbol);
                        doc.Regenerate();
                        subTransaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (subTransaction.GetStatus() != TransactionStatus.Committed && subTransaction.GetStatus() == TransactionStatus.Started)
                        {
                            subTransaction.RollBack();
                        }
                        throw ex;
                    }
                }
                if (!hyDuctM.ChangeFirstElbow(familySymbol))
                {
                    throw new Exception(MessageCatalog.StringTable.GetString(862));
                }
            }
            // If hyDuctN's own elbow rule gives no symbol, it takes the symbol chosen for hyDuctM,
            // whether that came from hyDuctM's rule or from the fallback above.
            RoutingPreferenceRule rule2 = hyDuctN.Piping.DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0);
            FamilySymbol familySymbol2 = doc.GetElementById(rule2.MEPPartId) as FamilySymbol;
            if (familySymbol2 == null)
            {
                familySymbol2 = familySymbol;
                if (!hyDuctN.ChangeFirstElbow(familySymbol2))
                {
                    throw new Exception(MessageCatalog.StringTable.GetString(862));
                }
            }
            // When GetWeightOrDiameter or GetHeightOrDiameter differs by more than 0.0001 between
            // the two ducts, both duct types get a transition symbol. It comes from hyDuctM's
            // first transition rule or is loaded by catalog name 6622.
            if (Math.Abs(hyDuctM.GetWeightOrDiameter() - hyDuctN.GetWeightOrDiameter()) > 0.0001
                || Math.Abs(hyDuctM.GetHeightOrDiameter() - hyDuctN.GetHeightOrDiameter()) > 0.0001)
            {
                RoutingPreferenceRule rule3 = hyDuctM.Piping.DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0);
                FamilySymbol familySymbol3 = doc.GetElementById(rule3.MEPPartId) as FamilySymbol;
                if (familySymbol3 == null)
                {
                    ConnectDuctManage connectDuctManage2 = new ConnectDuctManage();
                    familySymbol3 = connectDuctManage2.GetFamilySymbol(MessageCatalog.StringTable.GetString(6622), doc, ref empty);
                    if (familySymbol3 == null)
                    {
                        throw new Exception(MessageCatalog.StringTable.GetString(6634));
                    }
                }
                hyDuctM.ChangeFirstTransition(familySymbol3);
                hyDuctN.ChangeFirstTransition(familySymbol3);
            }
            // The elbow joins each duct's connector nearest cutPnt, the turning point where the
            // terminal duct meets its branch.
            Connector nearConnectorToPoint = hyDuctM.GetNearConnectorToPoint(cutPnt);
            Connector nearConnectorToPoint2 = hyDuctN.GetNearConnectorToPoint(cutPnt);
            doc.Create.NewElbowFitting(nearConnectorToPoint, nearConnectorToPoint2);
        }

        #endregion 辅助方法
    }
}
