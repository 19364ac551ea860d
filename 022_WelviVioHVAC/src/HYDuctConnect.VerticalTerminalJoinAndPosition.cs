/*
 * Connects a terminal family instance's HVAC connector to a horizontal duct inside a Revit
 * sub-transaction. CheckRelatePosition sorts the terminal's position and facing relative to the
 * duct into a numeric PositionType and sets reference points. ConnectVerticalTerminal turns each
 * supported type into new duct legs plus a direct connection, transition, elbow, takeoff or tee,
 * and rejects the other types with a message in connMSG. The tee and cross input helpers build the
 * same duct, midpoint and junction-name lists that the tee branches build inline. Lengths are
 * written in millimetres and divided by 304.8 to get Revit's internal feet.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB.Mechanical;


namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {
        /// <summary>
        /// Joins terminal1 to duct only when terminal1 yields an HVAC connector and terminal2
        /// yields none; every other combination returns false. All model changes run in one
        /// SubTransaction. Returns inside the try and any caught exception leave it uncommitted, so
        /// the finally block rolls back every duct and fitting created so far. A PositionType that
        /// matches none of the branches falls through to Commit with blnRet still true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ConnectVerticalTerminal(Duct duct, FamilyInstance terminal1, FamilyInstance terminal2, ref string connMSG)
        {
            bool blnRet = true;
            Document document = duct.Document;

            // Wraps the target duct to supply its shape, size, end connectors and
            // nearest-connector lookups for every branch below.
            HYPiping<Duct> ductPiping = new HYPiping<Duct>(duct);
            Connector ductConnector1 = null;
            Connector ductConnector2 = null;

            ConnVerticalTerminal retData = new ConnVerticalTerminal();
            // The whole join is started, committed or rolled back as one unit; a Revit
            // SubTransaction needs an outer Transaction already open on the document.
            SubTransaction transaction = new SubTransaction(document);

            Connector conn = null;
            Duct tempDuct;
            Duct ductNew1;
            HYRotateFamilyInstance instanceRot = new HYRotateFamilyInstance();
            Duct terminalDuct = null;

            Connector terminalConnector = null;

            #region try
            try
            {
                transaction.Start();

                #region 执行逻辑
                // A null terminal leaves its connector null, which the dispatch below treats as
                // absent.
                if (terminal1 != null)
                {
                    ductConnector1 = WelviVio.Revit.BradaDor.GetElementConnector(Domain.DomainHvac, terminal1);
                }

                if (terminal2 != null)
                {
                    ductConnector2 = WelviVio.Revit.BradaDor.GetElementConnector(Domain.DomainHvac, terminal2);
                }

                #region 连接末端的逻辑
                #region 终端连接居于风管首末端
                // Only the single-terminal case is handled: terminal1 must give a connector and
                // terminal2 must not.
                if (ductConnector1 != null && ductConnector2 == null)//连接
                {
                    // Besides PositionType, CheckRelatePosition sets Connector, PointOnDuct and
                    // PointOnFace, and which of these are filled depends on the type returned.
                    retData = this.CheckRelatePosition(duct, terminal1);

                    if (retData.PositionType == -1)
                    {
                        // duct and terminal1 are non-null by this point, so -1 here means
                        // IsRiserDuct flagged the duct.
                        blnRet = false;
                        connMSG = "该管段不存在竖直方向";
                        return false;
                    }
                    else if (retData.PositionType == 0)
                    {
                        // 0 means the duct's two end points differ in Z by more than 0.0001 ft.
                        blnRet = false;
                        connMSG = "该管段方向与末端连接口风管不平行";
                        return false;
                    }
                    else if (retData.PositionType == 11)
                    {
                        // 11: the terminal faces a duct end head-on and lies within 5 mm of the
                        // duct's axis line, so a terminal duct is built and its connector is
                        // joined directly to the duct end nearest the terminal.
                        terminalConnector = this.CreatTerminalDuct(duct, retData.Connector, ref terminalDuct);//已生成连接风管

                        conn = ductPiping.GetCloseConnector(retData.Connector.Origin, false);

                        conn.ConnectTo(terminalConnector);
                        blnRet = true;

                        // Regenerate so the new connection is applied before the terminal is moved
                        // along its connector's X axis.
                        document.Regenerate();

                        instanceRot.MoveFamilyInstance(terminal1, retData.Connector.CoordinateSystem.BasisX);

                    }
                    else if (retData.PositionType == 12)
                    {
                        // 12: head-on, but more than 5 mm and at most three duct sizes off the
                        // axis; a transition between the terminal duct and the nearest duct end
                        // bridges the offset.
                        terminalConnector = this.CreatTerminalDuct(duct, retData.Connector, ref terminalDuct);//已生成连接风管

                        conn = ductPiping.GetCloseConnector(retData.Connector.Origin, false);

                        document.Create.NewTransitionFitting(terminalConnector, conn);
                        blnRet = true;

                        document.Regenerate();
                    }
                    else if (retData.PositionType == 13)
                    {
                        // 13: head-on, but more than three duct sizes off the axis. The route runs
                        // from the terminal origin to PointOnFace, 500 mm out along the terminal's
                        // facing, then to PointOnDuct, which is PointOnFace projected on the duct
                        // axis, with an elbow at each bend.
                        terminalConnector = this.CreatTerminalDuct(duct, retData.Connector, ref terminalDuct);

                        conn = ductPiping.GetCloseConnector(retData.Connector.Origin, false);

                        tempDuct = WelviVio.Revit.BradaDor.NewDuct(ductPiping.Piping, retData.PointOnFace, retData.Connector.Origin);
                        // The leg touching the terminal takes the terminal connector's size, and
                        // the second leg takes the terminal duct connector's size.
                        this.ApplyConnectorSize(retData.Connector, tempDuct, false);

                        ductNew1 = WelviVio.Revit.BradaDor.NewDuct(ductPiping.Piping, retData.PointOnFace, retData.PointOnDuct);
                        this.ApplyConnectorSize(terminalConnector, ductNew1, false);

                        instanceRot.MovePiping(tempDuct);

                        HYPiping<Duct> tempDuctHYC = new HYPiping<Duct>(tempDuct);
                        HYPiping<Duct> ductNew1Piping = new HYPiping<Duct>(ductNew1);

                        // Both legs end at PointOnFace, so their connectors nearest that point
                        // feed the first elbow.
                        Connector conn2 = tempDuctHYC.GetCloseConnector(retData.PointOnFace, false);
                        Connector conn3 = ductNew1Piping.GetCloseConnector(retData.PointOnFace, false);

                        document.Create.NewElbowFitting(conn2, conn3);

                        // Re-query ductNew1 at its other end so the second elbow joins it to the
                        // main duct's end nearest the terminal.
                        conn3 = ductNew1Piping.GetCloseConnector(retData.PointOnDuct, false);

                        document.Create.NewElbowFitting(conn, conn3);
                        blnRet = true;

                        document.Regenerate();
                    }
                    else if (retData.PositionType == 10 || retData.PositionType == 29)
                    {
                        // 10: collinear with a duct end but not facing back at it. 29:
                        // perpendicular to the duct but not facing its axis.
                        blnRet = false;
                        connMSG = "末端连接口朝向与风管方向一致";
                        return false;
                    }
                    else if (retData.PositionType == 20 || retData.PositionType == 27 || retData.PositionType == 28)
                    {
                        // 20: within 5 mm of the duct's height and inside half the duct size
                        // horizontally. 28: vertical offset over 5 mm and at most three duct
                        // sizes, horizontal distance within three duct sizes. 27: vertical offset
                        // over three duct sizes, horizontal distance within three duct sizes. None
                        // of these are built.
                        blnRet = false;
                        connMSG = "末端的连接口和风管重叠，末端连接件朝向风管方向";
                        return false;
                    }
                    else if (retData.PositionType == 21)
                    {
                        // 21: within 5 mm of the duct's height and less than 500 mm from the duct
                        // surface. A 50 mm stub is drawn from the terminal origin along its
                        // facing; for example, facing (1,0,0) at origin (0,0,0) gives point
                        // (0.164,0,0) ft.
                        XYZ point = retData.Connector.Origin + retData.Connector.CoordinateSystem.BasisZ * 50 / 304.8;

                        tempDuct = WelviVio.Revit.BradaDor.NewDuct(ductPiping.Piping, point, retData.Connector.Origin);
                        this.ApplyConnectorSize(retData.Connector, tempDuct, false);

                        instanceRot.MovePiping(tempDuct);

                        HYPiping<Duct> newDuct = new HYPiping<Duct>(tempDuct);

                        // If the projection on the axis lies on the duct curve within a 500 mm
                        // tolerance, a takeoff joins the stub's tip into the duct side. Otherwise
                        // the stub is elbowed to the duct end nearest its tip.
                        if (ductPiping.IsPointOnPipingCurve(retData.PointOnDuct, 500 / 304.8))
                        {
                            document.Create.NewTakeoffFitting(newDuct.GetCloseConnector(point, false), ductPiping.Piping);
                            blnRet = true;

                            document.Regenerate();
                        }
                        else
                        {
                            conn = ductPiping.GetCloseConnector(point, false);
                            Connector conn2 = newDuct.GetCloseConnector(point, false);
                            document.Create.NewElbowFitting(conn, conn2);
                            blnRet = true;

                            document.Regenerate();
                        }
                    }
                    else if (retData.PositionType == 23)
                    {
                        // 23: within 5 mm of the duct's height but 500 mm or more from its
                        // surface. The same 50 mm stub is built, then joined by a tee when the
                        // projection lies on the duct.
                        XYZ point = retData.Connector.Origin + retData.Connector.CoordinateSystem.BasisZ * 50 / 304.8;

                        tempDuct = WelviVio.Revit.BradaDor.NewDuct(ductPiping.Piping, point, retData.Connector.Origin);
                        this.ApplyConnectorSize(retData.Connector, tempDuct, false);

                        instanceRot.MovePiping(tempDuct);

                        HYPiping<Duct> newDuct = new HYPiping<Duct>(tempDuct);

                        if (ductPiping.IsPointOnPipingCurve(retData.PointOnDuct, 500 / 304.8))
                        {
                            // The main duct fills both run slots and the stub fills the branch
                            // slot. Each start point is the midpoint of that duct's two end
                            // connectors; for example, ends (0,0,0) and (10,0,0) give (5,0,0).
                            List<Duct> ducts = new List<Duct>();

                            ducts.Add(duct);
                            ducts.Add(duct);
                            ducts.Add(tempDuct);

                            List<XYZ> startPoints = new List<XYZ>();
                            startPoints.Add(ductPiping.StartConnector.Origin.Add(ductPiping.EndConnector.Origin) / 2);
                            startPoints.Add(ductPiping.StartConnector.Origin.Add(ductPiping.EndConnector.Origin) / 2);
                            startPoints.Add(newDuct.StartConnector.Origin.Add(newDuct.EndConnector.Origin) / 2);

                            List<string> JunctionTypes = new List<string>();

                            // Junction type names are chosen by cross-section. Any shape other
                            // than round or rectangular throws, and the catch turns that into
                            // false and a rollback.
                            if (ductPiping.Shape == ConnectorSharp.Round)
                            {
                                JunctionTypes.Add("Y注");
                                JunctionTypes.Add("侧接圆形Y");
                                JunctionTypes.Add("顺流三通");
                            }
                            else if (ductPiping.Shape == ConnectorSharp.Rect)
                            {
                                JunctionTypes.Add("Y形三通");
                                JunctionTypes.Add("侧接矩形Y");
                                JunctionTypes.Add("顺流三通");
                            }
                            else
                            {
                                throw new Exception("风管枉管段截面类型不支持连接关系生成!");
                            }

                            // NewTeeFittingT's outcome is read only through connMSG, and an empty
                            // message counts as success.
                            this.NewTeeFittingT(ducts, startPoints, JunctionTypes, ref connMSG);

                            if (String.IsNullOrEmpty(connMSG))
                            {
                                blnRet = true;
                            }
                            else
                            {
                                blnRet = false;
                            }

                            document.Regenerate();
                        }
                        else
                        {
                            // The projection lies off the duct, so the stub falls back to an
                            // elbow, as in type 21.
                            conn = ductPiping.GetCloseConnector(point, false);
                            Connector conn2 = newDuct.GetCloseConnector(point, false);
                            document.Create.NewElbowFitting(conn, conn2);
                            blnRet = true;

                            document.Regenerate();
                        }
                    }
                    else if (retData.PositionType == 24)
                    {
                        // 24: vertical offset over 5 mm and at most three duct sizes, horizontal
                        // distance over three duct sizes. point is PointOnDuct shifted half the
                        // duct size along the terminal's facing; a 400 mm duct gives a 200 mm
                        // shift. The terminal leg runs from point to the terminal origin.
                        XYZ point = retData.PointOnDuct + ductPiping.GetWeightOrDiameter() / 2 * retData.Connector.CoordinateSystem.BasisZ;
                        tempDuct = WelviVio.Revit.BradaDor.NewDuct(ductPiping.Piping, point, retData.Connector.Origin);
                        this.ApplyConnectorSize(retData.Connector, tempDuct, false);

                        // point2 mirrors point across PointOnDuct, and ductNew1 spans PointOnDuct
                        // to point2 with the terminal connector's size.
                        XYZ point2 = retData.PointOnDuct - ductPiping.GetWeightOrDiameter() / 2 * retData.Connector.CoordinateSystem.BasisZ;

                        ductNew1 = WelviVio.Revit.BradaDor.NewDuct(ductPiping.Piping, retData.PointOnDuct, point2);
                        this.ApplyConnectorSize(retData.Connector, ductNew1, false);

                        instanceRot.MovePiping(tempDuct);
                        instanceRot.MovePiping(ductNew1);

                        HYPiping<Duct> ductPiping2 = new HYPiping<Duct>(ductNew1);

                        List<Duct> ducts = new List<Duct>();

                        ducts.Add(duct);
                        ducts.Add(duct);
                        // The tee takes the terminal leg as its branch duct, but the third start
                        // point is ductNew1's midpoint.
                        ducts.Add(tempDuct);

                        List<XYZ> startPoints = new List<XYZ>();
                        startPoints.Add(ductPiping.StartConnector.Origin.Add(ductPiping.EndConnector.Origin) / 2);
                        startPoints.Add(ductPiping.StartConnector.Origin.Add(ductPiping.EndConnector.Origin) / 2);
                        startPoints.Add(ductPiping2.StartConnector.Origin.Add(ductPiping2.EndConnector.Origin) / 2);

                        List<string> JunctionTypes = new List<string>();

                        if (ductPiping.Shape == ConnectorSharp.Round)
                        {
                            JunctionTypes.Add("Y注");
                            JunctionTypes.Add("侧接圆形Y");
                            JunctionTypes.Add("顺流三通");
                        }
                        else if (ductPiping.Shape == ConnectorSharp.Rect)
                        {
                            JunctionTypes.Add("Y形三通");
                            JunctionTypes.Add("侧接矩形Y");
                            JunctionTypes.Add("顺流三通");
                        }
                        else
                        {
                            throw new Exception("风管枉管段截面类型不支持连接关系生成!");
                        }

                        this.NewTeeFittingT(ducts, startPoints, JunctionTypes, ref connMSG);

                        if (String.IsNullOrEmpty(connMSG))
                        {
                            blnRet = true;
                        }
                        else
                        {
                            blnRet = false;
                        }

                        document.Regenerate();

                        //末端件到立管顶端风管的变径
                        HYPiping<Duct> ductPiping3 = new HYPiping<Duct>(tempDuct);
                        // The transition joins each leg's connector nearest point: the terminal
                        // leg's end at point and ductNew1's end at PointOnDuct.
                        document.Create.NewTransitionFitting(ductPiping3.GetCloseConnector(point, false), ductPiping2.GetCloseConnector(point, false));
                        document.Regenerate();
                    }
                    else if (retData.PositionType == 25)
                    {
                        // 25: vertical offset and horizontal distance both exceed three duct
                        // sizes. The terminal leg is built as in type 24.
                        XYZ point = retData.PointOnDuct + ductPiping.GetWeightOrDiameter() / 2 * retData.Connector.CoordinateSystem.BasisZ;
                        tempDuct = WelviVio.Revit.BradaDor.NewDuct(ductPiping.Piping, point, retData.Connector.Origin);
                        this.ApplyConnectorSize(retData.Connector, tempDuct, false);

                        // point2 steps from PointOnDuct away from PointOnFace. Both points share X
                        // and Y, so ductNew1 is vertical and points away from the terminal's
                        // height.
                        XYZ point2 = retData.PointOnDuct - ductPiping.GetWeightOrDiameter() / 2 * retData.PointOnFace.Subtract(retData.PointOnDuct).Normalize();
                        ductNew1 = WelviVio.Revit.BradaDor.NewDuct(ductPiping.Piping, retData.PointOnDuct, point2);
                        this.ApplyConnectorSize(retData.Connector, ductNew1, false);

                        instanceRot.MovePiping(tempDuct);
                        instanceRot.MovePiping(ductNew1);

                        HYPiping<Duct> ductPiping2 = new HYPiping<Duct>(ductNew1);

                        List<Duct> ducts = new List<Duct>();

                        ducts.Add(duct);
                        ducts.Add(duct);
                        ducts.Add(tempDuct);

                        List<XYZ> startPoints = new List<XYZ>();
                        startPoints.Add(ductPiping.StartConnector.Origin.Add(ductPiping.EndConnector.Origin) / 2);
                        startPoints.Add(ductPiping.StartConnector.Origin.Add(ductPiping.EndConnector.Origin) / 2);
                        startPoints.Add(ductPiping2.StartConnector.Origin.Add(ductPiping2.EndConnector.Origin) / 2);

                        List<string> JunctionTypes = new List<string>();

                        if (ductPiping.Shape == ConnectorSharp.Round)
                        {
                            JunctionTypes.Add("Y注");
                            JunctionTypes.Add("侧接圆形Y");
                            JunctionTypes.Add("顺流三通");
                        }
                        else if (ductPiping.Shape == ConnectorSharp.Rect)
                        {
                            JunctionTypes.Add("Y形三通");
                            JunctionTypes.Add("侧接矩形Y");
                            JunctionTypes.Add("顺流三通");
                        }
                        else
                        {
                            throw new Exception("风管枉管段截面类型不支持连接关系生成!");
                        }

                        // This branch calls NewTeeFittingHT instead of NewTeeFittingT, and success
                        // is again judged by an empty connMSG.
                        this.NewTeeFittingHT(ducts, startPoints, JunctionTypes, ref connMSG);

                        if (String.IsNullOrEmpty(connMSG))
                        {
                            blnRet = true;
                        }
                        else
                        {
                            blnRet = false;
                        }

                        document.Regenerate();

                        HYPiping<Duct> ductPiping3 = new HYPiping<Duct>(tempDuct);
                        // An elbow, not a transition, joins the terminal leg to the vertical
                        // ductNew1.
                        document.Create.NewElbowFitting(ductPiping3.GetCloseConnector(point, false), ductPiping2.GetCloseConnector(point, false));
                        document.Regenerate();
                    }

                }
                #endregion
                else
                {
                    // Nothing is built when terminal1 has no connector or terminal2 has one; the
                    // finally block rolls back the started sub-transaction.
                    return false;
                }
                #endregion

                #endregion
                // Reached only by branches that did not return; the finally check then leaves the
                // commit in place.
                transaction.Commit();

            }
            #endregion
            catch (Exception)
            {
                // Any exception, including the unsupported-shape throw, returns false without
                // setting connMSG, and the rollback happens in finally.
                blnRet = false;
                return blnRet;
            }
            finally
            {
                TransactionStatus ts = TransactionStatus.Uninitialized;
                ts = transaction.GetStatus();
                // Anything not committed, including early returns from the try block, is rolled
                // back here.
                if (TransactionStatus.Committed != ts)
                {
                    transaction.RollBack();
                }
            }

            return blnRet;

        }

        /// <summary>
        /// Loads the terminal connector family symbol that matches the duct's cross-section, by
        /// family file name, through ConnectDuctManage. Shapes other than rectangular or round
        /// return null, and the message from GetFamilySymbol is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilySymbol GetDuctFamilySymbol(Duct duct)
        {
            FamilySymbol ret = null;
            HYPiping<Duct> ductPiping = new HYPiping<Duct>(duct);

            string msg = "";
            ConnectDuctManage manage = new ConnectDuctManage();

            if (ductPiping.Shape == ConnectorSharp.Rect)
            {
                ret = manage.GetFamilySymbol("风管末端连接件.rfa", duct.Document, ref msg);
            }
            if (ductPiping.Shape == ConnectorSharp.Round)
            {
                ret = manage.GetFamilySymbol("风管末端连接件_圆风管.rfa", duct.Document, ref msg);
            }

            return ret;
        }

        /// <summary>
        /// Builds the three tee inputs: the ducts in the order given, each duct's connector
        /// midpoint, and junction type names. With piping_type 1 the name list is always replaced
        /// and filled only for rectangular ducts. Otherwise rectangular ducts get a new list, round
        /// ducts append to the caller's list, which must then be non-null, and other shapes leave
        /// the list unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetTeeFittingInputs(Duct duct1, Duct duct2, Duct duct3, ref IList<Duct> listDucts, ref IList<XYZ> startPoints, ref List<string> JunctionTypes, int piping_type = 0)
        {
            HYPiping<Duct> ductPiping = new HYPiping<Duct>(duct1);
            HYPiping<Duct> ductPiping2 = new HYPiping<Duct>(duct2);
            HYPiping<Duct> ductPiping3 = new HYPiping<Duct>(duct3);

            listDucts = new List<Duct>();
            listDucts.Add(duct1);
            listDucts.Add(duct2);
            listDucts.Add(duct3);

            startPoints = new List<XYZ>();
            // Each start point is the midpoint of the two end connector origins; for example,
            // (0,0,3) and (8,0,3) give (4,0,3).
            startPoints.Add(ductPiping.StartConnector.Origin.Add(ductPiping.EndConnector.Origin) / 2);
            startPoints.Add(ductPiping2.StartConnector.Origin.Add(ductPiping2.EndConnector.Origin) / 2);
            startPoints.Add(ductPiping3.StartConnector.Origin.Add(ductPiping3.EndConnector.Origin) / 2);

            if (piping_type == 1)
            {
                JunctionTypes = new List<string>();
                if (ductPiping.Shape == ConnectorSharp.Rect)
                {
                    JunctionTypes.Add("Y形三通");
                    JunctionTypes.Add("侧接矩形Y");
                    JunctionTypes.Add("顺流三通");
                }
                return;
            }
            else
            {
                if (ductPiping.Shape == ConnectorSharp.Round)
                {
                    JunctionTypes.Add("Y注");
                    JunctionTypes.Add("侧接圆形Y");
                    JunctionTypes.Add("顺流三通");
                }
                if (ductPiping.Shape == ConnectorSharp.Rect)
                {
                    JunctionTypes = new List<string>();
                    JunctionTypes.Add("Y形三通");
                    JunctionTypes.Add("侧接矩形Y");
                    JunctionTypes.Add("顺流三通");
                }
            }
        }

        /// <summary>
        /// Works like GetTeeFittingInputs for four ducts. Here piping_type 1 fills a new list for
        /// both round and rectangular ducts, and the default path appends round names to the
        /// caller's list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetCrossFittingInputs(Duct duct1, Duct duct2, Duct duct3, Duct duct4, ref IList<Duct> listDucts, ref IList<XYZ> startPoints, ref List<string> JunctionTypes, int piping_type = 0)
        {
            HYPiping<Duct> ductPiping = new HYPiping<Duct>(duct1);
            HYPiping<Duct> ductPiping2 = new HYPiping<Duct>(duct2);
            HYPiping<Duct> ductPiping3 = new HYPiping<Duct>(duct3);
            HYPiping<Duct> ductPiping4 = new HYPiping<Duct>(duct4);

            listDucts = new List<Duct>();
            listDucts.Add(duct1);
            listDucts.Add(duct2);
            listDucts.Add(duct3);
            listDucts.Add(duct4);

            startPoints = new List<XYZ>();
            startPoints.Add(ductPiping.StartConnector.Origin.Add(ductPiping.EndConnector.Origin) / 2);
            startPoints.Add(ductPiping2.StartConnector.Origin.Add(ductPiping2.EndConnector.Origin) / 2);
            startPoints.Add(ductPiping3.StartConnector.Origin.Add(ductPiping3.EndConnector.Origin) / 2);
            startPoints.Add(ductPiping4.StartConnector.Origin.Add(ductPiping4.EndConnector.Origin) / 2);

            if (piping_type == 1)
            {
                JunctionTypes = new List<string>();

                if (ductPiping.Shape == ConnectorSharp.Round)
                {
                    JunctionTypes.Add("Y注");
                    JunctionTypes.Add("侧接圆形Y");
                    JunctionTypes.Add("顺流三通");
                }
                if (ductPiping.Shape == ConnectorSharp.Rect)
                {
                    JunctionTypes.Add("Y形三通");
                    JunctionTypes.Add("侧接矩形Y");
                    JunctionTypes.Add("顺流三通");
                }
                return;
            }

            if (ductPiping.Shape == ConnectorSharp.Round)
            {
                JunctionTypes.Add("Y注");
                JunctionTypes.Add("侧接圆形Y");
                JunctionTypes.Add("顺流三通");
            }
            if (ductPiping.Shape == ConnectorSharp.Rect)
            {
                JunctionTypes = new List<string>();
                JunctionTypes.Add("Y形三通");
                JunctionTypes.Add("侧接矩形Y");
                JunctionTypes.Add("顺流三通");
            }

        }

        /// <summary>
        /// Sorts terminal relative to duct into a PositionType and sets Connector, PointOnDuct and
        /// PointOnFace for ConnectVerticalTerminal. It returns -1 for null input or a riser duct,
        /// and 0 for a duct whose ends differ in Z. Codes 10 to 13 come from the collinear test and
        /// codes 20 to 29 from the perpendicular test. The thresholds are 5 mm, 500 mm and three
        /// times the duct's largest size. It also builds a terminal duct through CreatTerminalDuct
        /// and stores it in ConnDuct, so calling it changes the model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConnVerticalTerminal CheckRelatePosition(Duct duct, FamilyInstance terminal)
        {
            ConnVerticalTerminal retData = new ConnVerticalTerminal();
            if (duct == null || terminal == null || WelviVio.Revit.BradaDor.IsRiserDuct(duct))
            {
                retData.PositionType = -1;
                return retData;
            }
            Duct ductTerminal = null;//已生成连接风管

            HYPiping<Duct> ductPiping = new HYPiping<Duct>(duct);
            XYZ startPoint = ductPiping.StartConnector.Origin;
            XYZ endPoint = ductPiping.EndConnector.Origin;
            // The line through both duct ends is made unbounded, so projections and distances also
            // work past the duct's ends.
            ObmeMex verticalLine = new WelviVio.Revit.ObmeMex(startPoint, endPoint);
            verticalLine.MakeUnBound();//确认为无界限直线

            double disLinePointOrg;
            double ductDiameterOrWeight;
            Connector on3_Connector;
            // The duct counts as horizontal only if its end points share Z within 0.0001 ft.
            if (Math.Abs(endPoint.Z - startPoint.Z) > 0.0001)//判断管段是否水平
            {
                retData.PositionType = 0;

                return retData;
            }

            Connector connector = WelviVio.Revit.BradaDor.GetElementConnector(Domain.DomainHvac, terminal);//获取末端件连接件

            this.CreatTerminalDuct(duct, connector, ref ductTerminal);//已生成连接风管
            retData.ConnDuct = ductTerminal;

            HYPiping<Duct> ductTerminalPiping = new HYPiping<Duct>(ductTerminal);//已生成连接风管


            double w11 = ductPiping.GetDuctWidthOrHeight(0);//被连接风管的宽度－－立管
            double h11 = ductPiping.GetDuctWidthOrHeight(1);//被连接风管的高度－－立管

            double w22 = ductTerminalPiping.GetDuctWidthOrHeight(0);//其他组件连接件对应风管宽度－－横管
            double h22 = ductTerminalPiping.GetDuctWidthOrHeight(1);//其他组件连接件对应风管高度－－横管

            // Perpendicular distance from the terminal connector to the duct axis.
            disLinePointOrg = verticalLine.GetDistance(connector.Origin);//计算末端连接件到风管的最短距离
            ductDiameterOrWeight = ductPiping.GetWeightOrDiameter();//风管最大尺寸  r－－圆形 宽度－－矩形
            on3_Connector = ductPiping.GetCloseConnector(connector.Origin, false);//与末端连接件最近的风管连接件

            // For example, a 400 mm wide duct allows 1200 mm.
            double canCreatTransitionMaxDistance = 3 * ductDiameterOrWeight;//允许创建风管变径的最大距离

            //判断终端连接口与被连接点管段是否共线
            if (connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(ductPiping.EndConnector.Direction) ||
                connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(ductPiping.StartConnector.Direction))//终端连接口与被连接点管段共线
            {
                //判断终端连接口的朝向方向
                if (on3_Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(connector.CoordinateSystem.BasisZ * (-1)))//连接口方向相反
                {
                    // Reached when the terminal's facing matches a duct end direction and the
                    // nearest duct-end connector faces straight back at it. 5 / 304.8 is 5 mm in
                    // feet, about 0.0164.
                    if (disLinePointOrg <= 5 / 304.8)//小于5mm 微调
                    {
                        retData.PositionType = 11;
                        retData.Connector = connector;
                        retData.PointOnDuct = on3_Connector.Origin;
                    }
                    else if (disLinePointOrg <= canCreatTransitionMaxDistance)//小于3倍连接件的尺寸
                    {
                        retData.PositionType = 12;
                        retData.Connector = connector;
                        // PointOnDuct is the axis projection of a point 500 mm out along the
                        // terminal's facing.
                        XYZ moveVector = connector.Origin + connector.CoordinateSystem.BasisZ * 500 / 304.8;
                        retData.PointOnDuct = verticalLine.GetProject(moveVector);
                    }
                    else if (disLinePointOrg > canCreatTransitionMaxDistance)//大于3倍连接件的尺寸，斜接一下
                    {
                        retData.PositionType = 13;
                        retData.Connector = connector;
                        XYZ point1 = connector.Origin + connector.CoordinateSystem.BasisZ * 500 / 304.8;
                        retData.PointOnFace = point1;
                        retData.PointOnDuct = verticalLine.GetProject(point1);
                    }
                }
                else//连接口方向一致或法向
                {
                    // Collinear but not facing back; ConnectVerticalTerminal rejects this type.
                    retData.PositionType = 10;//在考虑拉伸线修改位置
                }
            }

            //判断终端连接口与被连接点管段是否垂直
            double angle = connector.CoordinateSystem.BasisZ.AngleTo(ductPiping.StartConnector.Direction);
            // Perpendicular when the angle between the terminal's facing and the duct's start
            // direction is within 0.0001 rad of 90 degrees.
            if (Math.Abs(angle - Math.PI / 2) <= 0.0001 || Math.Abs(angle - 3 * Math.PI / 2) <= 0.0001)
            {
                XYZ point0 = verticalLine.GetProject(connector.Origin);

                // direction is the horizontal unit vector from the connector toward the axis at
                // the connector's height. The terminal must face along it, or the type is 29.
                XYZ direction = new XYZ(point0.X, point0.Y, connector.Origin.Z).Subtract(connector.Origin).Normalize();
                if (!direction.IsAlmostEqualTo(connector.CoordinateSystem.BasisZ, 0.0001))
                {
                    retData.PositionType = 29;
                    return retData;
                }

                // Vertical offset is measured against the duct's start height, which equals its
                // end height after the horizontal check.
                double disCntA_CntP = Math.Abs(connector.Origin.Z - ductPiping.StartConnector.Origin.Z);//末端连接件到被连接风管的垂直距离，当0.5cm时，直接连接。
                if (disCntA_CntP <= 5 / 304.8)//0.5cm,可以考虑调长 管段
                {
                    retData.Connector = connector;
                    retData.PointOnDuct = point0;

                    // Horizontal distance minus half the duct size is the gap to the duct surface;
                    // 450 mm from a 400 mm duct's axis leaves 250 mm, which gives type 21.
                    if (disLinePointOrg - ductDiameterOrWeight / 2 <= 0.001)//管段直接接入
                    {
                        retData.PositionType = 20;
                    }
                    else if (disLinePointOrg - ductDiameterOrWeight / 2 < 500 / 304.8) //在500mm范围内，可建立弯头。
                    {
                        retData.PositionType = 21;
                    }
                    else//大于500mm范围,必须建立拉伸线。
                    {
                        retData.PositionType = 23;
                    }
                }
                else if (disCntA_CntP <= canCreatTransitionMaxDistance)//可以拉伸线的处理，因为末端连接件到被连接风管的垂直距离 > 5mm，<= canCreatTransitionMaxDistance
                {
                    // PointOnFace is the axis projection moved to the connector's height, so the
                    // DistanceTo below is purely horizontal.
                    retData.PointOnFace = new XYZ(point0.X, point0.Y, connector.Origin.Z);
                    if (connector.Origin.DistanceTo(retData.PointOnFace) > canCreatTransitionMaxDistance)
                    {
                        retData.PositionType = 24;//末端件底部继续向下添加拉伸为竖直拉伸线
                    }
                    else
                    {
                        retData.PositionType = 28;//拉伸变径接入管段
                    }
                    // PointOnDuct keeps the same X and Y at the duct's height.
                    retData.PointOnDuct = new XYZ(point0.X, point0.Y, startPoint.Z);
                    retData.Connector = connector;
                }
                else if (disCntA_CntP > canCreatTransitionMaxDistance)//末端连接件到被连接风管的垂直距离 > canCreatTransitionMaxDistance
                {
                    retData.PointOnFace = new XYZ(point0.X, point0.Y, connector.Origin.Z);
                    if (connector.Origin.DistanceTo(retData.PointOnFace) > canCreatTransitionMaxDistance)
                    {
                        retData.PositionType = 25;//添加斜向拉伸线后，还是较远
                    }
                    else
                    {
                        retData.PositionType = 27;//添加斜向拉伸线后，较近
                    }
                    retData.PointOnDuct = new XYZ(point0.X, point0.Y, startPoint.Z);
                    retData.Connector = connector;
                }
            }

            // A terminal that is neither collinear nor perpendicular leaves PositionType as it was
            // when retData was created.
            return retData;
        }

    }

}
