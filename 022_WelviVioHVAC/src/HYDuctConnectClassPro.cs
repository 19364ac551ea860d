/*
 * Joins an air terminal to an existing duct inside a Revit sub-transaction. A line along the
 * terminal connector and a line through the duct's two connector origins are made unbound and
 * intersected. If they cross, a branch duct runs from the crossing to the terminal and the duct is
 * split there with a tee. If they don't, GetIntersectionPoints gives a point on the duct and a
 * corner point; a temporary duct and an elbow bridge the offset, then a tee or an elbow joins the
 * main duct. Both methods return the branch or temporary duct, replace duct by ref with a nearer
 * segment, and on any exception return null after rolling back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Public;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

using static MessageCatalog.StringTable;

namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {
        #region 风管与风口三通连接

        #region 风管与风口三通连接
        /// <summary>
        /// 风管与风口三通连接
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="airTerminal"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Duct DuctConnectAirTerminalTee(ref Duct duct, FamilyInstance airTerminal, ref XYZ endPoint,
            int terminalConnType)
        {
            // res stays null unless the fittings are placed, and is the value returned after the
            // commit.
            Duct res = null;
            // Declared outside the try so the finally block can roll back whatever was started if
            // a later step throws.
            SubTransaction subTrans = null;
            try
            {
                Document doc = duct.Document;
                Connector terminalConn = GetValidConnector(airTerminal);
                subTrans = new SubTransaction(doc);
                subTrans.Start();
                // The terminal's axis is defined by two points: index 0 is the connector origin
                // and index 1 its offset point, and later calls rely on this order.
                IList<XYZ> terminalPnts = new List<XYZ>();
                terminalPnts.Add(terminalConn.Origin);
                terminalPnts.Add(GetConnectorOffsetPoint(terminalConn));
                HYPiping<Duct> pipeOri = new HYPiping<Duct>(duct);
                Curve curve1 = ObmeMexEx.HYGetBound(terminalPnts[0], terminalPnts[1]);
                Curve curve2 = ObmeMexEx.HYGetBound(pipeOri.StartConnector.Origin,
                    pipeOri.EndConnector.Origin);
                // Unbinding turns both segments into infinite lines, so a crossing is found even
                // beyond the duct's ends or past the offset point.
                curve1.MakeUnbound();
                curve2.MakeUnbound();
                //相交点
                XYZ intersectPnt = GetCurveIntersection(curve1, curve2);
                // A non-null point means the terminal axis meets the duct's centerline, so one
                // straight branch reaches it; otherwise an offset route through an elbow is built.
                if (intersectPnt != null)
                {
                    //相交
                    Duct pipeBra = null;
                    // terminalConnType 0 draws a rigid duct of the main duct's type; any other
                    // value goes through ConnectFlexDuct.
                    if (terminalConnType == 0)
                    {
                        pipeBra = BradaDor.NewDuct(pipeOri.Piping, intersectPnt,
                            terminalConn.Origin);
                    }
                    else
                    {
                        pipeBra = ConnectFlexDuct(doc, intersectPnt, terminalConn,
                            pipeOri);
                    }
                    // Regenerate before sizing so the new branch's connectors exist at their final
                    // positions.
                    doc.Regenerate();
                    // The branch takes the terminal connector's size so its far end matches the
                    // terminal.
                    ApplyConnectorSize(terminalConn, pipeBra, false);
                    HYPiping<Duct> pipeBraPen = new HYPiping<Duct>(pipeBra);
                    // Separate splits the duct at the crossing; pipeOri keeps one piece and
                    // separatePipes[1] is the other, and these two form the run of the tee.
                    IList<Duct> separatePipes = pipeOri.Separate(intersectPnt);
                    doc.Regenerate();
                    if (separatePipes != null)
                    {
                        HYPiping<Duct> pipeOriPen = new HYPiping<Duct>(separatePipes[1]);
                        // Tee connectors are passed as run, run, branch, each taken as the
                        // connector of that duct at the crossing point.
                        doc.Create.NewTeeFitting(pipeOri.GetAppropriateConnector(intersectPnt), pipeOriPen.GetAppropriateConnector(intersectPnt),
                            pipeBraPen.GetAppropriateConnector(intersectPnt));
                        doc.Regenerate();
                        res = pipeBraPen.Piping;
                        // FindNearerDuct picks one of the two halves using endPoint and may update
                        // endPoint, and duct is replaced by that half for the caller.
                        duct = FindNearerDuct(pipeOri, pipeOriPen, ref endPoint);
                    }
                    else
                    {
                        // When the split returns null the method returns null, yet the
                        // sub-transaction below still commits the branch already drawn.
                        res = null;
                    }
                }
                else
                {
                    //不相交
                    int connType = 1;//1 = TEE 2 = ELBOW
                    // connType starts at 1 (tee) and may be changed by ref; pnts[0] is where the
                    // route meets the main duct and pnts[1] is the corner that leads straight to
                    // the terminal.
                    IList<XYZ> pnts = GetIntersectionPoints(terminalPnts[0], terminalPnts[1],
                        pipeOri, ref connType);
                    //Pnt大端 终端中心点         
                    if (pnts != null && pnts.Count > 1)
                    {
                        //大端在末端2 末端1
                        Duct pipeBra = null;
                        if (terminalConnType == 0)
                        {
                            // The branch runs from the corner point pnts[1] to the terminal
                            // connector.
                            pipeBra = BradaDor.NewDuct(pipeOri.Piping, pnts[1], terminalConn.Origin);
                        }
                        else
                        {
                            pipeBra = ConnectFlexDuct(doc, pnts[1], terminalConn,
                                pipeOri);
                        }
                        doc.Regenerate();
                        ApplyConnectorSize(terminalConn, pipeBra, false);
                        // pipeTemp bridges from the duct point pnts[0] to the corner pnts[1] and
                        // is sized to the terminal connector too.
                        Duct pipeTemp = BradaDor.NewDuct(pipeOri.Piping, pnts[0], pnts[1]);
                        ApplyConnectorSize(terminalConn, pipeTemp, false);
                        doc.Regenerate();
                        HYPiping<Duct> pipeBraPen = new HYPiping<Duct>(pipeBra);
                        HYPiping<Duct> pipeTempPen = new HYPiping<Duct>(pipeTemp);
                        // A rectangular temporary duct lying along the X axis is turned with
                        // Rotate90 before the elbow is placed.
                        if (pipeTempPen.IsXAxis() && pipeTempPen.IsRect())
                        {
                            pipeTempPen.Rotate90();
                        }
                        // The elbow at the corner joins the branch and the temporary duct.
                        doc.Create.NewElbowFitting(pipeBraPen.GetAppropriateConnector(pnts[1]),
                            pipeTempPen.GetAppropriateConnector(pnts[1]));
                        // connType 1 splits the main duct at pnts[0] and places a tee; any other
                        // value joins the main duct and temporary duct with an elbow and no split.
                        if (connType == 1)
                        {
                            //TEE
                            IList<Duct> separatePipes = pipeOri.Separate(pnts[0]);
                            doc.Regenerate();
                            if (separatePipes != null)
                            {
                                HYPiping<Duct> pipeOriPen = new HYPiping<Duct>(separatePipes[1]);
                                doc.Create.NewTeeFitting(pipeOri.GetAppropriateConnector(pnts[0]), pipeOriPen.GetAppropriateConnector(pnts[0]),
                                    pipeTempPen.GetAppropriateConnector(pnts[0]));
                                doc.Regenerate();
                                res = pipeTempPen.Piping;
                                duct = FindNearerDuct(pipeOri, pipeOriPen, ref endPoint);
                            }
                            else
                            {
                                res = null;
                            }
                        }
                        else
                        {
                            //ELBOW
                            doc.Create.NewElbowFitting(pipeOri.GetAppropriateConnector(pnts[0]),
                                pipeTempPen.GetAppropriateConnector(pnts[0]));
                            // No split happens here, so GetDuctAndNearerEnd reports the original
                            // duct and sets endPoint by ref.
                            res = pipeTempPen.Piping;
                            duct = GetDuctAndNearerEnd(pipeOri, ref endPoint);
                        }
                    }
                }
                // Reached only when nothing threw; the commit here is what keeps the finally block
                // from rolling back.
                doc.Regenerate();
                subTrans.Commit();
                return res;
            }
            catch (Exception)
            {
                // Any exception yields null, and the finally block then undoes the
                // sub-transaction's changes.
                res = null;
                return res;
            }
            finally
            {
                //空值判断
                TransactionStatus state = subTrans != null ? subTrans.GetStatus() : TransactionStatus.Uninitialized;
                // Rolls back whenever the sub-transaction exists but Commit did not complete.
                if (subTrans != null && TransactionStatus.Committed != state)
                {
                    subTrans.RollBack();
                }
            }
        }
        #endregion

        #region 风管与短尾三通连接风口*
        /// <summary>
        /// 风管与短尾三通连接风口
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="airTerminal"></param>
        /// <param name="originPnt"></param>
        /// <param name="terminalConnType"></param>
        /// <param name="alignType"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Duct DuctTeeConnTerminal(ref Duct duct, FamilyInstance airTerminal, ref XYZ endPoint,
            int terminalConnType, XYZ originPnt, int alignType)
        {
            // Same contract as the plain tee method, but the tee family is chosen from the duct's
            // connector shape.
            Duct res = null;
            SubTransaction subTrans = null;
            try
            {
                Document doc = duct.Document;
                Connector terminalConn = GetValidConnector(airTerminal);
                //开启子事务
                subTrans = new SubTransaction(doc);
                subTrans.Start();
                IList<XYZ> terminalPnts = new List<XYZ>();
                terminalPnts.Add(terminalConn.Origin);
                // Same two-point terminal axis: origin first, offset point second.
                terminalPnts.Add(GetConnectorOffsetPoint(terminalConn));
                HYPiping<Duct> pipe = new HYPiping<Duct>(duct);
                Curve curve1 = ObmeMexEx.HYGetBound(terminalPnts[0], terminalPnts[1]);
                Curve curve2 = ObmeMexEx.HYGetBound(pipe.StartConnector.Origin, pipe.EndConnector.Origin);
                curve1.MakeUnbound();
                curve2.MakeUnbound();
                // These two lists are index-aligned: the duct at index i has its center point at
                // index i of connectCenterPoints, while connectNames holds candidate fitting
                // family names.
                IList<Duct> connectPipes = new List<Duct>();//连接风管
                List<string> connectNames = new List<string>();//连接风管族名
                IList<XYZ> connectCenterPoints = new List<XYZ>();//连接风管的中心点
                // connName is filled by ref by the tee helpers and is not read again in this
                // method.
                string connName = "";
                //相交点
                XYZ intersectPnt = GetCurveIntersection(curve1, curve2);
                //旋转类
                HYRotateFamilyInstance rotate = new HYRotateFamilyInstance();
                //连接转换类
                ConnectDuctsByFitting connectTool = new ConnectDuctsByFitting();
                // The shape name is read from the original duct's start connector before Separate
                // replaces it, and decides which tee families are tried.
                string sharpName = BradaDor.GetConnectorSharpName(pipe.StartConnector.Connector);
                if (intersectPnt != null)
                {
                    //相交
                    Duct pipeBra = null;
                    // A rigid branch is drawn, sized, rotated to line up with the main duct and
                    // the terminal, then connected to the terminal directly.
                    if (terminalConnType == 0)
                    {
                        pipeBra = BradaDor.NewDuct(pipe.Piping, intersectPnt, terminalConn.Origin);
                        ApplyConnectorSize(terminalConn, pipeBra, false);
                        HYPiping<Duct> pipeBraPen = new HYPiping<Duct>(pipeBra);
                        // For a duct not along the Y axis the branch turns by π minus the duct's
                        // X-axis angle; for example an angle of π/6 gives a turn of 5π/6.
                        if (!pipe.IsYAxis())
                        {
                            var pi = pipe.GetXAxisAngle();
                            pipeBraPen.Rotate(Math.PI - pi);
                        }
                        // The branch connector nearest the terminal origin; when its Y axis
                        // differs from the terminal's, a further quarter turn is applied before
                        // ConnectTo.
                        Connector conn = pipeBraPen.GetCloseConnector(terminalConn.Origin, false);
                        if (!AreYAxesAligned((terminalConn), (conn)))
                        {
                            pipeBraPen.Rotate(Math.PI / 2);
                        }
                        conn.ConnectTo(terminalConn);

                        doc.Regenerate();
                    }
                    else
                    {
                        // The flex path skips the rotation and direct connection done for rigid
                        // branches.
                        pipeBra = ConnectFlexDuct(doc, intersectPnt, terminalConn, pipe);
                    }
                    HYPiping<Duct> pipeBraPen1 = new HYPiping<Duct>(pipeBra);
                    // Splitting at the crossing yields the two run pieces that the tee helpers
                    // join.
                    IList<Duct> separatePipes = pipe.Separate(intersectPnt);
                    doc.Regenerate();
                    if (separatePipes != null)
                    {
                        // MovePiping is applied to both new pieces, and later to the result and
                        // the returned duct.
                        rotate.MovePiping(separatePipes[0]);
                        rotate.MovePiping(separatePipes[1]);
                        connectPipes = new List<Duct>();
                        connectCenterPoints = new List<XYZ>();
                        // The piece closer to originPnt goes first, the other second and the
                        // branch third; the tee helpers and the later FindNearerDuct call depend
                        // on this order.
                        if (IsFirstDuctCloser(separatePipes[0],
                            separatePipes[1], originPnt))
                        {
                            //0为大端
                            connectPipes.Add(separatePipes[0]);
                            connectPipes.Add(separatePipes[1]);
                        }
                        else
                        {
                            connectPipes.Add(separatePipes[1]);
                            connectPipes.Add(separatePipes[0]);
                        }
                        connectPipes.Add(pipeBra);
                        connectNames = new List<string>();
                        // pipe now wraps the piece nearer originPnt, so later calls see that piece
                        // rather than the original duct.
                        pipe = new HYPiping<Duct>(connectPipes[0]);
                        // Each center point is the midpoint (start + end)/2 of the duct's curve.
                        connectCenterPoints.Add((BradaDor.GetElementCurve(connectPipes[0], 0) + BradaDor.GetElementCurve(connectPipes[0], 1)) / 2);
                        connectCenterPoints.Add((BradaDor.GetElementCurve(connectPipes[1], 0) + BradaDor.GetElementCurve(connectPipes[1], 1)) / 2);//大端与短尾三通
                        connectCenterPoints.Add((BradaDor.GetElementCurve(connectPipes[2], 0) + BradaDor.GetElementCurve(connectPipes[2], 1)) / 2);
                        // One shape name uses the round-angle tee family list through
                        // ConnectDuctsByFitting; the second uses three fixed family names; any
                        // other shape throws, which the catch turns into null and a rollback.
                        if (sharpName == m3miotXHVd(7278))
                        {
                            ConnectDuctManage manageRoundAngleTee = new ConnectDuctManage();
                            connectNames = manageRoundAngleTee.GetRoundAngleTeeNames();//圆形风管圆角三通族
                            connectTool.IsConnecteddByRoundAngleTee(connectPipes, connectCenterPoints, connectNames, ref connName);
                        }
                        else if (sharpName == m3miotXHVd(7286))
                        {
                            // Three candidate tee families are listed in this fixed order for the
                            // helpers to try.
                            connectNames.Add(m3miotXHVd(6194));
                            connectNames.Add(m3miotXHVd(6218));
                            connectNames.Add(m3miotXHVd(6244));
                            // A riser branch is joined with NewTeeFittingHT, any other branch with
                            // NewTeeFittingT.
                            if (BradaDor.IsRiserDuct(pipeBra))
                            {
                                NewTeeFittingHT(connectPipes, connectCenterPoints, connectNames, ref connName);//连接风管转换为三通
                            }
                            else
                            {
                                NewTeeFittingT(connectPipes, connectCenterPoints, connectNames, ref connName);//连接风管转换为三通
                            }
                        }
                        else
                        {
                            //如果管道类型设置为其他则提示并报错返回
                            throw (new Exception(m3miotXHVd(6052)));
                        }
                        // connectPipes[1] is the piece farther from originPnt; paired with pipe,
                        // it gives FindNearerDuct the two run pieces.
                        HYPiping<Duct> pipeOriPen = new HYPiping<Duct>(connectPipes[1]);
                        doc.Regenerate();
                        res = pipeBraPen1.Piping;
                        // The returned branch and the chosen duct both go through MovePiping after
                        // the tee is placed.
                        rotate.MovePiping(res);
                        duct = FindNearerDuct(pipe, pipeOriPen, ref endPoint);
                        rotate.MovePiping(duct);
                    }
                    else
                    {
                        res = null;
                    }
                }
                else
                {
                    //不相交
                    int connType = 1;//1 = TEE 2 = ELBOW
                    // pnts[0] lies on the main duct and pnts[1] is the corner; connType may be
                    // switched to elbow by ref.
                    IList<XYZ> pnts = GetIntersectionPoints(terminalPnts[0], terminalPnts[1],
                        pipe, ref connType);
                    //Pnt大端 终端中心点   
                    if (pnts == null || pnts.Count < 2)
                    {
                        // With fewer than two points the method returns early; Commit never runs,
                        // so the finally block rolls back.
                        res = null;
                        return res;
                    }
                    //大端在末端2 末端1
                    Duct pipeBra = null;
                    Duct pipeTemp = null;
                    // CreateConnectedDucts fills both the branch and temporary duct by ref, using
                    // terminalConnType and alignType.
                    CreateConnectedDucts(ref pipeBra, ref pipeTemp, pipe, terminalConn, pnts,
                        terminalConnType, alignType);
                    HYPiping<Duct> pipeBraPen = new HYPiping<Duct>(pipeBra);
                    HYPiping<Duct> pipeTempPen = new HYPiping<Duct>(pipeTemp);
                    //预处理
                    if (pipeTempPen.IsXAxis() && pipeTempPen.IsRect())
                    {
                        // After the quarter turn, AlignDuctHeight adjusts the temporary duct
                        // against the main duct according to alignType.
                        pipeTempPen.Rotate90();
                        AlignDuctHeight(pipe.Piping, pipeTemp, alignType);
                    }

                    // The branch gets the same π minus X-axis angle turn as in the crossing case.
                    if (!pipe.IsYAxis())
                    {
                        //Y轴为水平0 不用旋转 顺时针为正 X 轴沿顺时针旋转至与 Y 轴方向重合所转过的最小正角 
                        var pi = pipe.GetXAxisAngle();
                        pipeBraPen.Rotate(Math.PI - pi);
                    }
                    // PlaceElbowFitting joins branch and temporary duct at the corner pnts[1].
                    PlaceElbowFitting(pipeBraPen, pipeTempPen, pnts[1], doc);
                    if (connType == 1)
                    {
                        //TEE
                        IList<Duct> separatePipes = pipe.Separate(pnts[0]);
                        doc.Regenerate();
                        // A failed split returns null before the commit, so the branch, temporary
                        // duct and elbow are all rolled back.
                        if (separatePipes == null)
                        {
                            res = null;
                            return res;
                        }
                        rotate.MovePiping(separatePipes[0]);
                        rotate.MovePiping(separatePipes[1]);
                        connectPipes = new List<Duct>();
                        connectCenterPoints = new List<XYZ>();
                        if (IsFirstDuctCloser(separatePipes[0],
                            separatePipes[1], originPnt))
                        {
                            //0为大端
                            connectPipes.Add(separatePipes[0]);
                            connectPipes.Add(separatePipes[1]);
                        }
                        else
                        {
                            connectPipes.Add(separatePipes[1]);
                            connectPipes.Add(separatePipes[0]);
                        }
                        // Here the temporary duct, not the branch, is the third tee member.
                        connectPipes.Add(pipeTemp);
                        connectNames = new List<string>();
                        pipe = new HYPiping<Duct>(connectPipes[0]);
                        connectCenterPoints.Add((BradaDor.GetElementCurve(connectPipes[0], 0) + BradaDor.GetElementCurve(connectPipes[0], 1)) / 2);
                        connectCenterPoints.Add((BradaDor.GetElementCurve(connectPipes[1], 0) + BradaDor.GetElementCurve(connectPipes[1], 1)) / 2);//大端与短尾三通
                        connectCenterPoints.Add((BradaDor.GetElementCurve(connectPipes[2], 0) + BradaDor.GetElementCurve(connectPipes[2], 1)) / 2);
                        if (sharpName == m3miotXHVd(7278))
                        {
                            ConnectDuctManage manageRoundAngleTee = new ConnectDuctManage();
                            connectNames = manageRoundAngleTee.GetRoundAngleTeeNames();//圆形风管圆角三通族
                            connectTool.IsConnecteddByRoundAngleTee(connectPipes, connectCenterPoints, connectNames, ref connName);
                        }
                        else if (sharpName == m3miotXHVd(7286))
                        {
                            connectNames.Add(m3miotXHVd(6194));
                            connectNames.Add(m3miotXHVd(6218));
                            connectNames.Add(m3miotXHVd(6244));
                            // The riser test uses pipeTemp because it is the duct that meets the
                            // tee.
                            if (BradaDor.IsRiserDuct(pipeTemp))
                            {
                                NewTeeFittingHT(connectPipes, connectCenterPoints, connectNames, ref connName);//连接风管转换为三通
                            }
                            else
                            {
                                NewTeeFittingT(connectPipes, connectCenterPoints, connectNames, ref connName);//连接风管转换为三通
                            }
                        }
                        else
                        {
                            //如果管道类型设置为其他则提示并报错返回
                            throw (new Exception(m3miotXHVd(6052)));
                        }
                        HYPiping<Duct> pipeOriPen = new HYPiping<Duct>(connectPipes[1]);
                        doc.Regenerate();
                        // The result is the temporary duct that meets the tee, not the branch that
                        // reaches the terminal.
                        res = pipeTempPen.Piping;
                        rotate.MovePiping(res);
                        duct = FindNearerDuct(pipe, pipeOriPen, ref endPoint);
                        rotate.MovePiping(duct);
                    }
                    else
                    {
                        //ELBOW
                        doc.Create.NewElbowFitting(pipe.GetNearConnectorToPoint(pnts[0]),
                            pipeTempPen.GetNearConnectorToPoint(pnts[0]));
                        // In the elbow case the main duct is not split and the elbow joins it
                        // directly to the temporary duct at pnts[0].
                        res = pipeTempPen.Piping;
                        duct = GetDuctAndNearerEnd(pipe, ref endPoint);
                    }
                }
                // Reached only when nothing threw; committing here keeps the finally block from
                // rolling back.
                doc.Regenerate();
                subTrans.Commit();

                return res;
            }
            catch (Exception)
            {
                // Any exception, including the unknown-shape throw, yields null, and the finally
                // block rolls back.
                res = null;
                return res;
            }
            finally
            {
                //空值判断
                TransactionStatus state = subTrans != null ? subTrans.GetStatus() : TransactionStatus.Uninitialized;
                // Rolls back whenever the sub-transaction exists and is not committed, which
                // covers exceptions and both early returns.
                if (subTrans != null && TransactionStatus.Committed != state)
                {
                    subTrans.RollBack();//子事务回滚
                }
            }
        }
        #endregion

        #endregion

    }
}
