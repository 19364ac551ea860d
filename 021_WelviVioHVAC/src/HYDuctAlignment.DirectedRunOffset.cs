/*
 * Offsets part of a Revit duct sideways inside a sub-transaction. The duct is split at the feet of
 * picked points, one piece is moved by a direction times a distance, new ducts bridge the gap,
 * elbows join the chain, and side air vents read from the original duct are re-attached to the
 * resulting ducts. The two-point overload of NewPipePIANYI moves the middle piece between two
 * points and bridges both ends; the one-point overload moves everything past one point and bridges
 * once, taking direction and distance from an interactive jig for some models. When a bridge would
 * not fit, the user is asked, and the work is rolled back and rerun with right-angle bridges, with
 * the shared ref flag bIsGroupReCmdValue marking the rerun. FinishSubTransaction commits or rolls
 * back by the sub-transaction's status, and a static helper class reads points and lines from
 * ducts and side air vents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.HVAC;
using WelviVio.HVAC.DuctSideAirVent;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    #region HYDuctAlignment
    public partial class HYDuctAlignment
    {
        /// <summary>
        /// 管平移
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewPipePIANYI(Duct pipe, XYZ xyz1, XYZ xyz2, double distance, double angle, XYZ vecDir, string model, 
            ref double dPyDis,ref XYZ vecPyMove,ref bool bIsGroupReCmdValue,bool isDirect=false,bool bIsNotXHPYJig=true)
        {
            // The id is kept so the original duct can be fetched again after a rollback for the
            // right-angle retry.
            ElementId elementId = pipe.Id;
            bool bIsPipYui = false;
            Document doc = pipe.Document;
            XYZ xyzLoc = XYZ.Zero;
            Curve lineSel = (pipe.Location as LocationCurve).Curve.Clone();

            // All edits below live in one sub-transaction, so a rollback restores the unsplit
            // duct; Revit requires an enclosing Transaction to be open for Start to succeed.
            SubTransaction subTran = new SubTransaction(doc);
            try
            {
                subTran.Start();

                //管下的圆形喷口,支管平移后，喷口需重新连接上
                List<SideAirVentData> pipSideAirVents = null;

                // Vent data is read from the whole duct before it is split, because at the end it
                // is re-attached to the pieces that make up the new route.
                pipSideAirVents = DuctSideAirVent.ModifySideAirVentManager.GetOneDuctSideAirVents(pipe);

                //根据点与线判断
                HYPiping<Duct> pipOutPip = new HYPiping<Duct>(pipe);
                XYZ pipSrtXYZ = pipOutPip.StartConnector.Connector.CoordinateSystem.BasisX;
                pipSrtXYZ = pipSrtXYZ.Normalize();

                //判断方向是否一致
                XYZ pipSrtOrEndPt = pipOutPip.StartConnector.Connector.Origin + pipSrtXYZ * 10;

                if (!new HYCreatePipeHelper().judgePointIsAnotherLine(pipOutPip.GetLocationCurve() as Line, pipSrtOrEndPt))
                {
                    pipSrtXYZ = -1 * pipSrtXYZ.Normalize();
                }

                // Both picked points are projected to feet on the duct's location curve; every
                // split, offset and elbow below is placed relative to these two feet.
                XYZ ptOutPipToFootPt = pipOutPip.GetProject(xyz1);
                XYZ pt1OutPipToFootPt = pipOutPip.GetProject(xyz2);
                List<Duct> spiltOneOutPip = new List<Duct>();
                spiltOneOutPip = pipOutPip.Separate(ptOutPipToFootPt);
                // Regenerate after each split so later geometry queries see the new pieces.
                doc.Regenerate();
                Duct pipeLongOut = null;
                Duct pipeShorOut = null;
                HYPiping<Duct> pipSXTwoOut = new HYPiping<Duct>(spiltOneOutPip.ElementAt(0));
                // The piece containing the second foot (tolerance 1e-6 in Revit's internal feet)
                // runs past both points and becomes the long piece to split again; the other stays
                // in place as pipeShorOut.
                if (new HYPiping<Duct>(spiltOneOutPip.ElementAt(1)).IsPointOnPipingCurve(pt1OutPipToFootPt, 0.000001))
                {
                    pipeShorOut = spiltOneOutPip.ElementAt(0);                    
                    pipeLongOut = spiltOneOutPip.ElementAt(1);
                }
                else
                {
                    pipeShorOut = spiltOneOutPip.ElementAt(1);
                    pipeLongOut = spiltOneOutPip.ElementAt(0);
                }

                List<Duct> spiltTheeOutPip = new List<Duct>();
                spiltTheeOutPip = new HYPiping<Duct>(pipeLongOut).Separate(pt1OutPipToFootPt);
                doc.Regenerate();

                Duct pipeleftEndpt = null;
                Duct pipeRightEndpt = null;

                // The middle piece lies between the two feet, so its midpoint has the smaller
                // summed distance to them; the piece with the larger sum is the outer remainder.
                // For feet at 0 and 4 on a run to 10, the middle midpoint at 2 sums 4, while the
                // outer one at 7 sums 10.
                if ((DuctMidPoint(spiltTheeOutPip.ElementAt(0)).DistanceTo(pt1OutPipToFootPt) +
                    DuctMidPoint(spiltTheeOutPip.ElementAt(0)).DistanceTo(ptOutPipToFootPt)) >
                    (DuctMidPoint(spiltTheeOutPip.ElementAt(1)).DistanceTo(pt1OutPipToFootPt) +
                    DuctMidPoint(spiltTheeOutPip.ElementAt(1)).DistanceTo(ptOutPipToFootPt)))
                {

                    pipeleftEndpt = spiltTheeOutPip.ElementAt(0);
                    pipeRightEndpt = spiltTheeOutPip.ElementAt(1);
                }
                else
                {
                    pipeleftEndpt = spiltTheeOutPip.ElementAt(1);
                    pipeRightEndpt = spiltTheeOutPip.ElementAt(0);
                }

                XYZ dirMove = vecDir;
                HYPiping<Duct> newBendPip = new HYPiping<Duct>(pipeRightEndpt);
                // From here the sign of distance is dropped; the side is set by vecDir alone.
                distance = Math.Abs(distance);
                doc.Regenerate();
                // Only the middle piece is moved, leaving it detached from the two fixed pieces
                // until the bridges and elbows are added.
                ElementTransformUtils.MoveElement(doc, pipeRightEndpt.Id, dirMove * Math.Abs(distance));
                doc.Regenerate();
                Duct pipeMovePipDown = null;
                Duct pipeMovePipUpper = null;
                XYZ pipeMovePipDownPt1 = null;
                XYZ pipeMovePipDownPt2 = null;
                // Exact comparison: only an angle equal to Math.PI / 2, as the retry passes,
                // builds square bridges.
                if (angle == Math.PI / 2)
                {
                    pipeMovePipDownPt1 = new XYZ(ptOutPipToFootPt.X + dirMove.X * Math.Abs(distance)
                        , ptOutPipToFootPt.Y + dirMove.Y * Math.Abs(distance), ptOutPipToFootPt.Z + dirMove.Z * Math.Abs(distance));
                    pipeMovePipDownPt2 = new XYZ(pt1OutPipToFootPt.X + dirMove.X * Math.Abs(distance)
                        , pt1OutPipToFootPt.Y + dirMove.Y * Math.Abs(distance), pt1OutPipToFootPt.Z + dirMove.Z * Math.Abs(distance));
                    // Both bridges are created by BradaDor.NewDuct from pipeShorOut and run from
                    // each foot to its offset point.
                    pipeMovePipDown = BradaDor.NewDuct(pipeShorOut, ptOutPipToFootPt, pipeMovePipDownPt1);
                    pipeMovePipUpper = BradaDor.NewDuct(pipeShorOut, pt1OutPipToFootPt, pipeMovePipDownPt2);
                    doc.Regenerate();
                }
                else
                {
                    // For other angles each offset end is pulled toward the other foot by distance
                    // / tan(angle) along the run, giving slanted bridges; distance 2 at π/4 shifts
                    // each end by 2, at π/3 by about 1.155.
                    pipeMovePipDownPt1 = new XYZ(ptOutPipToFootPt.X + dirMove.X * Math.Abs(distance)
                            , ptOutPipToFootPt.Y + dirMove.Y * Math.Abs(distance), ptOutPipToFootPt.Z + dirMove.Z * Math.Abs(distance)) +
                        (Math.Abs(distance) / Math.Tan(angle)) * (pt1OutPipToFootPt - ptOutPipToFootPt).Normalize();
                    pipeMovePipDownPt2 = new XYZ(pt1OutPipToFootPt.X + dirMove.X * Math.Abs(distance)
                        , pt1OutPipToFootPt.Y + dirMove.Y * Math.Abs(distance), pt1OutPipToFootPt.Z + dirMove.Z * Math.Abs(distance)) +
                        (Math.Abs(distance) / Math.Tan(angle)) * (ptOutPipToFootPt - pt1OutPipToFootPt).Normalize();
                    pipeMovePipDown = BradaDor.NewDuct(pipeShorOut, ptOutPipToFootPt, pipeMovePipDownPt1);
                    pipeMovePipUpper = BradaDor.NewDuct(pipeShorOut, pt1OutPipToFootPt, pipeMovePipDownPt2);
                    doc.Regenerate();
                }

                HYPiping<Duct> pipeMoveDown = new HYPiping<Duct>(pipeMovePipDown);
                HYPiping<Duct> pipeRightHY = new HYPiping<Duct>(pipeRightEndpt);
                HYPiping<Duct> pipeMoveUpper = new HYPiping<Duct>(pipeMovePipUpper);

                // Vertical rectangular bridges are turned to suit the moved duct: by 90 degrees
                // when it runs along X, or by π/2 minus its X-axis angle when it runs along
                // neither X nor Y; a Y-aligned moved duct leaves them as created.
                if ((pipeMoveDown.IsZAxis() && pipeMoveDown.IsRect() && pipeRightHY.IsXAxis())) 
                {
                    pipeMoveDown.Rotate90();
                    pipeMoveUpper.Rotate90();
                }
                else if (pipeMoveDown.IsZAxis() && pipeMoveDown.IsRect() && !pipeRightHY.IsYAxis())
                {
                    double xAxisAngle = pipeRightHY.GetXAxisAngle();
                    pipeMoveDown.Rotate(Math.PI / 2 - xAxisAngle);
                    pipeMoveUpper.Rotate(Math.PI / 2 - xAxisAngle);
                }

                doc.Regenerate();               

                HYPiping<Duct> lineMoveAfter = new HYPiping<Duct>(pipeRightEndpt);

                // Midpoint of the moved middle piece, taken from its connector origins after the
                // move.
                XYZ ptMoveUpperMidpt = (lineMoveAfter.EndConnector.Origin + lineMoveAfter.StartConnector.Origin) / 2;
                XYZ ptOutheMoveDisPt = ptOutPipToFootPt + dirMove * Math.Abs(distance);
                // The test is true when the first bridge end is not between the offset foot and
                // the moved midpoint, so the inward shift passed the middle. With feet 3 apart,
                // distance 2 and angle π/4, each end shifts 2, past the midpoint at 1.5: 0.5 + 2 =
                // 2.5 > 1.5. The non-short-circuit | also sends every retry, whose flag is already
                // set, into this branch.
                if (pipeMovePipDownPt1.DistanceTo(ptMoveUpperMidpt) + ptOutheMoveDisPt.DistanceTo(pipeMovePipDownPt1) 
                    > (ptOutheMoveDisPt.DistanceTo(ptMoveUpperMidpt)) + 1e-06
                    | bIsGroupReCmdValue)
                {
                    
                    // Only the first attempt asks the user; on the retry the flag is already true
                    // and the code goes straight to connecting.
                    if (!bIsGroupReCmdValue)
                    {
                        FormPYSJWrong formPYSJWrong = new FormPYSJWrong("无法平移图示位置管段于原管段之上，请验证空间管段是否已经达到极限平移空间，是否继续平移该空间管段图示位置。");
                        formPYSJWrong.Text = "dalrovan";
                        if (formPYSJWrong.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Setting the ref flag before recursing marks the nested call, and
                            // tells the caller, that this run is a group retry.
                            bIsGroupReCmdValue = true;
                            // Rolling back first restores the original unsplit duct, which is why
                            // it is fetched again by its id.
                            subTran.RollBack();

                            Duct pipSRT = doc.GetElementById(elementId) as Duct;

                            #region 平移 

                            // The retry uses a right angle so the bridges are perpendicular with
                            // no inward shift; afterwards the finally block finds this
                            // sub-transaction rolled back and leaves it.
                            bool bResult = NewPipePIANYI(pipSRT, xyz1, xyz2, distance, Math.PI / 2, vecDir, model,
                               ref dPyDis, ref vecPyMove,ref bIsGroupReCmdValue,isDirect,false);
                            doc.Regenerate();
                            return bResult;

                            #endregion
                        }
                        else
                        {
                            // Declining undoes every change and reports failure.
                            subTran.RollBack();
                            return false;
                        }
                    }

                    // Elbows join the chain in order: short piece, first bridge, moved middle,
                    // second bridge, outer piece; each call uses the connector nearest the given
                    // point on each duct.
                    ConnectDuctsWithElbow(pipeShorOut, pipeMovePipDown, ptOutPipToFootPt, ptOutPipToFootPt);
                    ConnectDuctsWithElbow(pipeMovePipDown, pipeRightEndpt, pipeMovePipDownPt1, ptOutPipToFootPt);
                    ConnectDuctsWithElbow(pipeRightEndpt, pipeMovePipUpper, pt1OutPipToFootPt, pipeMovePipDownPt2);
                    ConnectDuctsWithElbow(pipeMovePipUpper, pipeleftEndpt, pt1OutPipToFootPt, pt1OutPipToFootPt);
                    doc.Regenerate();
                    List<Duct> DuctOut = new List<Duct>();
                    DuctOut.Add(pipeShorOut);
                    DuctOut.Add(pipeMovePipDown);
                    DuctOut.Add(pipeRightEndpt);
                    DuctOut.Add(pipeMovePipUpper);
                    DuctOut.Add(pipeleftEndpt);
                    // The vents read at the start are re-attached across the five ducts of the new
                    // route.
                    ModifySideAirVentManager.ModifyDuctSideAirVents(pipSideAirVents, DuctOut);
                    bIsPipYui = true;
                    // The return value is fixed here, then the finally block commits the
                    // sub-transaction.
                    return bIsPipYui;
                }
                else
                {
                    new HYDuctConnect();
                    doc.Regenerate();

                    // Same five-duct elbow chain as in the branch above, reached when the bridges
                    // fit without overshoot.
                    ConnectDuctsWithElbow(pipeShorOut, pipeMovePipDown, ptOutPipToFootPt, ptOutPipToFootPt);
                    ConnectDuctsWithElbow(pipeMovePipDown, pipeRightEndpt, pipeMovePipDownPt1, ptOutPipToFootPt);
                    ConnectDuctsWithElbow(pipeRightEndpt, pipeMovePipUpper, pt1OutPipToFootPt, pipeMovePipDownPt2);
                    ConnectDuctsWithElbow(pipeMovePipUpper, pipeleftEndpt, pt1OutPipToFootPt, pt1OutPipToFootPt);

                    List<Duct> routeDucts = new List<Duct>();
                    routeDucts.Add(pipeShorOut);
                    routeDucts.Add(pipeMovePipDown);
                    routeDucts.Add(pipeRightEndpt);
                    routeDucts.Add(pipeMovePipUpper);
                    routeDucts.Add(pipeleftEndpt);

                    doc.Regenerate();
                    ModifySideAirVentManager.ModifyDuctSideAirVents(pipSideAirVents, routeDucts);
                    bIsPipYui = true;
                    return bIsPipYui;
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and the sub-transaction is rolled back; the
                // finally call then finds it no longer started and leaves it.
                MessageBox.Show(ex.Message, "dalrovan", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FinishSubTransaction(subTran, false);

                return bIsPipYui;
            }
            finally
            {
                FinishSubTransaction(subTran, true);
            }
        }

        private void OrderCurvesByDirection(out MEPCurve pipeShor, out MEPCurve pipeLong, List<MEPCurve> spiltOutPip, XYZ ptStartNotPro, XYZ ptEndNotPro)
        { 
            pipeShor = null;
            pipeLong = null;
            // Run direction points from the first foot toward the second.
            XYZ runDirection = (ptEndNotPro - ptStartNotPro).Normalize();
            HYPiping<MEPCurve> hypMepCurve = new HYPiping<MEPCurve>(spiltOutPip[0]);
            XYZ xyzRet = (hypMepCurve.GetDistancePoint(ptStartNotPro) - ptStartNotPro).Normalize();
            // If the point GetDistancePoint returns for piece 0, seen from the first foot, lies
            // less than 90° from the run direction, piece 0 is on the second foot's side and is
            // the long piece; otherwise piece 1 is. The list must hold at least two curves.
            if (xyzRet.AngleTo(runDirection) < Math.PI / 2)
            {
                pipeShor = spiltOutPip[1];
                pipeLong = spiltOutPip[0];
            }
            else
            {
                pipeShor = spiltOutPip[0];
                pipeLong = spiltOutPip[1];
            }
        }

        /// <summary>
        /// 管平移
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewPipePIANYI(Duct pipe, XYZ xyz1, double distance, double angle, string model, XYZ xyzDirection,
            ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue,bool bIsNotXHPYJig=true)
        {
            ElementId elementId = pipe.Id;
            bool bIsPipYui = false;
            Document doc = pipe.Document;
            XYZ xyzLoc = XYZ.Zero;
            // On a retry (bIsNotXHPYJig false) the direction saved in vecPyMove by the first run
            // is reused instead of asking again.
            if (!bIsNotXHPYJig)
            { 
                xyzLoc = vecPyMove;
            }
            Curve lineSel = (pipe.Location as LocationCurve).Curve.Clone();
            // For any model but "管道" and not on a retry, the jig asks for direction and distance,
            // seeded at the midpoint of the two points; its results replace distance and are
            // handed back through dPyDis and vecPyMove for reuse.
            if (!(model == "管道"))
            {
                if (bIsNotXHPYJig)
                {
                    double distanceOut = 0;
                    XYZ xyzOutDirection = (xyz1 + xyzDirection) / 2;
                    bool bresualt = DuctSideAirVent.MoveDirectionJigUtil.GetMepMoveDirAndDis(
                        new Autodesk.Revit.UI.UIDocument(pipe.Document), pipe, xyzOutDirection, ref xyzLoc, ref distanceOut);
                    // A cancelled jig returns false before any sub-transaction is opened, so
                    // nothing needs rolling back.
                    if (!bresualt)
                    {
                        MessageBox.Show("用户未选择或未确认本平移段平移参数，非预期情况！", "dalrovan", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    distance = distanceOut;
                    dPyDis = distanceOut;
                    vecPyMove = xyzLoc;
                }
            }                               
            SubTransaction subTran = new SubTransaction(doc);
            try
            {
                subTran.Start();

                //管下的翻牌,支管平移后，翻牌需重新连接上
                List<SideAirVentData> pipSideAirVents = null;

                // Vent data is read from the whole duct before the split so it can be re-attached
                // to the resulting pieces at the end.
                pipSideAirVents = DuctSideAirVent.ModifySideAirVentManager.GetOneDuctSideAirVents(pipe);
                #region 添加
                //根据点与线判断
                HYPiping<Duct> pipOutPip = new HYPiping<Duct>(pipe);
                XYZ pipSrtXYZ = pipOutPip.StartConnector.Connector.CoordinateSystem.BasisX;
                pipSrtXYZ = pipSrtXYZ.Normalize();

                //判断方向是否一致
                XYZ pipSrtOrEndPt = pipOutPip.StartConnector.Connector.Origin + pipSrtXYZ * 10;

                if (!new HYCreatePipeHelper().judgePointIsAnotherLine(pipOutPip.GetLocationCurve() as Line, pipSrtOrEndPt))
                {
                    pipSrtXYZ = -1 * pipSrtXYZ.Normalize();
                }
                // The first point gives the split foot; the foot of xyzDirection only fixes which
                // side of that foot is moved.
                XYZ ptOutPipToFootPt = pipOutPip.GetProject(xyz1);
                XYZ pt1OutPipToFootPt = pipOutPip.GetProject(xyzDirection, true);
                List<Duct> spiltOneOutPip = new List<Duct>();
                spiltOneOutPip = pipOutPip.Separate(ptOutPipToFootPt);
                doc.Regenerate();
                Duct pipeLongOut = null;
                Duct pipeShorOut = null;
                HYPiping<Duct> pipSXTwoOut = new HYPiping<Duct>(spiltOneOutPip.ElementAt(0));
                if (new HYPiping<Duct>(spiltOneOutPip.ElementAt(1)).IsPointOnPipingCurve(pt1OutPipToFootPt, 0.000001))
                {
                    pipeShorOut = spiltOneOutPip.ElementAt(0);
                    pipeLongOut = spiltOneOutPip.ElementAt(1);
                }
                else
                {
                    pipeShorOut = spiltOneOutPip.ElementAt(1);
                    pipeLongOut = spiltOneOutPip.ElementAt(0);
                }

                MEPCurve pipeShoOut = null;
                MEPCurve pipeSLongOut = null;
                // The containment test above is overridden here: the piece lying toward the second
                // foot is taken as the long piece that will be moved.
                OrderCurvesByDirection(out pipeShoOut, out pipeSLongOut, spiltOneOutPip.Cast<MEPCurve>().ToList(), ptOutPipToFootPt, pt1OutPipToFootPt);
                pipeShorOut = pipeShoOut as Duct;
                pipeLongOut = pipeSLongOut as Duct;
                XYZ PYdirection = null;
                // For "航空管线" the jig direction is used whatever the sign of distance, so the side
                // comes from the jig; for "管道" the sign chooses between the two perpendiculars of
                // the original line.
                if (model == "航空管线")
                {
                    if (distance > 0)
                    {
                        PYdirection = xyzLoc;
                    }
                    else
                    {
                        PYdirection = xyzLoc;
                    }
                }
                if (model == "管道")
                {
                    if (distance > 0)
                    {
                        PYdirection = GetPerpendicularDirection(lineSel, true);
                    }
                    else
                    {
                        PYdirection = GetPerpendicularDirection(lineSel, false);
                    }
                }

                HYPiping<Duct> newBendPip = new HYPiping<Duct>(pipeLongOut);
                // The sign has already chosen the side, so only the size of the distance is kept
                // from here on; the signed value is kept for a retry.
                double signedDistance = distance;
                distance = Math.Abs(distance);
                doc.Regenerate();

                // Everything past the first foot moves as one piece; pipeShorOut stays in place.
                ElementTransformUtils.MoveElement(doc, pipeLongOut.Id, PYdirection * Math.Abs(distance));
                doc.Regenerate();
                Duct pipeMovePipDown = null;
                XYZ pipeMovePipDownPt1 = null;

                // Exact comparison, so only the retry's Math.PI / 2 gives a square bridge.
                if (angle == Math.PI / 2)
                {
                    pipeMovePipDownPt1 = new XYZ(ptOutPipToFootPt.X + PYdirection.X * Math.Abs(distance)
                        , ptOutPipToFootPt.Y + PYdirection.Y * Math.Abs(distance)
                        , ptOutPipToFootPt.Z + PYdirection.Z * Math.Abs(distance));
                    pipeMovePipDown = BradaDor.NewDuct(
                        pipeShorOut,
                        ptOutPipToFootPt,
                        pipeMovePipDownPt1);
                    doc.Regenerate();
                }
                else
                {
                    // A non-right angle pulls the offset end toward the second foot by distance /
                    // tan(angle); distance 3 at π/4 shifts it 3 along the run.
                    pipeMovePipDownPt1 = new XYZ(ptOutPipToFootPt.X + PYdirection.X * Math.Abs(distance)
                        , ptOutPipToFootPt.Y + PYdirection.Y * Math.Abs(distance)
                        , ptOutPipToFootPt.Z + PYdirection.Z * Math.Abs(distance)) +
                        (Math.Abs(distance) / Math.Tan(angle)) * (pt1OutPipToFootPt - ptOutPipToFootPt).Normalize();

                    pipeMovePipDown = BradaDor.NewDuct(pipeShorOut, ptOutPipToFootPt, pipeMovePipDownPt1);
                    doc.Regenerate();
                }

                HYPiping<Duct> pipeMoveDown = new HYPiping<Duct>(pipeMovePipDown);
                HYPiping<Duct> pipeMovePipEndHY = new HYPiping<Duct>(pipeLongOut);
                // Vertical rectangular bridges are turned by the same rule as in the two-point
                // overload, using the moved long piece's axis.
                if ((pipeMoveDown.IsZAxis() && pipeMoveDown.IsRect()
                && pipeMovePipEndHY.IsXAxis()))
                {
                    pipeMoveDown.Rotate90();

                }
                else if (pipeMoveDown.IsZAxis() && pipeMoveDown.IsRect()
                    && !pipeMovePipEndHY.IsYAxis())
                {
                    double xAxisAngle = pipeMovePipEndHY.GetXAxisAngle();
                    pipeMoveDown.Rotate(Math.PI / 2 - xAxisAngle);
                }
                doc.Regenerate();
                /* 画管及连接件 */
                if (
                    !new HYPiping<Duct>(pipeLongOut)
                    .IsPointOnPipingCurve(pipeMovePipDownPt1)
                    | bIsGroupReCmdValue
                    )
                {
                    // Reached when the offset end is off the moved long piece, for example shifted
                    // past its far end, or on any retry; only the first attempt asks the user.
                    if (!bIsGroupReCmdValue)
                    {
                        FormPYSJWrong formPYSJWrong = new FormPYSJWrong("无法平移图示位置管段于原管段之上，请验证空间管段是否已经达到极限平移空间，是否继续平移该空间管段图示位置。");
                        formPYSJWrong.Text = "dalrovan";
                        if (formPYSJWrong.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            bIsGroupReCmdValue = true;
                            // Rolling back restores the unsplit duct, which is then fetched again
                            // by its id.
                            subTran.RollBack();
                            Duct pipSRT = doc.GetElementById(elementId) as Duct;

                            #region 平移 
                            // The retry passes the signed distance so "管道" picks the same side, a
                            // right angle, and bIsNotXHPYJig false so the jig is skipped and
                            // vecPyMove supplies the direction.
                            bool bResult = NewPipePIANYI(pipSRT, xyz1, signedDistance, Math.PI / 2, model, xyzDirection, 
                                ref dPyDis, ref vecPyMove,ref bIsGroupReCmdValue,false);
                            doc.Regenerate();
                            return bResult;
                            #endregion
                        }
                        else
                        {
                            // Declining undoes every change and reports failure.
                            subTran.RollBack();
                            return false;
                        }
                    }

                    new HYDuctConnect();
                    doc.Regenerate();
                    // Two elbows: short piece to bridge at the foot, then bridge to moved long
                    // piece at the offset end.
                    ConnectDuctsWithElbow(pipeShorOut, pipeMovePipDown, ptOutPipToFootPt, ptOutPipToFootPt);
                    ConnectDuctsWithElbow(pipeMovePipDown, pipeLongOut, pipeMovePipDownPt1, ptOutPipToFootPt);
                    doc.Regenerate();

                    List<Duct> DuctOut = new List<Duct>();
                    DuctOut.Add(pipeShorOut);
                    DuctOut.Add(pipeMovePipDown);
                    DuctOut.Add(pipeLongOut);
                    // The vents read at the start are re-attached across the three ducts of the
                    // new route.
                    ModifySideAirVentManager.ModifyDuctSideAirVents(pipSideAirVents, DuctOut);
                    bIsPipYui = true;
                    return bIsPipYui;
                }
                else
                {
                    new HYDuctConnect();
                    doc.Regenerate();

                    ConnectDuctsWithElbow(pipeShorOut, pipeMovePipDown, ptOutPipToFootPt, ptOutPipToFootPt);
                    ConnectDuctsWithElbow(pipeMovePipDown, pipeLongOut, pipeMovePipDownPt1, ptOutPipToFootPt);
                    doc.Regenerate();
                    ModifySideAirVentManager.ModifyDuctSideAirVents(pipSideAirVents,
                        new List<Duct> { pipeShorOut, pipeMovePipDown, pipeLongOut });
                    bIsPipYui = true;
                    return bIsPipYui;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure is shown and the sub-transaction is rolled back; the finally call
                // then leaves it alone.
                MessageBox.Show(ex.Message, "dalrovan", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FinishSubTransaction(subTran, false);
                return bIsPipYui;
            }
            finally
            {
                FinishSubTransaction(subTran, true);
            }
        }

        /// <summary>
        /// 用弯头连接两根风管上离给定点最近的连接件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConnectDuctsWithElbow(Duct firstDuct, Duct secondDuct, XYZ firstPoint, XYZ secondPoint)
        {
            HYPiping<Duct> firstPiping = new HYPiping<Duct>(firstDuct);
            HYPiping<Duct> secondPiping = new HYPiping<Duct>(secondDuct);
            // The connector nearest each given point is chosen, so the points must sit at the ends
            // to be joined; an exception from NewElbowFitting reaches the callers' catch blocks,
            // which roll back the sub-transaction.
            firstDuct.Document.Create.NewElbowFitting(firstPiping.GetCloseConnector(firstPoint, false),
                secondPiping.GetCloseConnector(secondPoint, false));
        }

        /// <summary>
        /// 结束子事务：已启动时按参数提交或回滚，出错时回滚
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FinishSubTransaction(SubTransaction subTran, bool commit)
        {
            if (subTran != null)
            {
                TransactionStatus status = subTran.GetStatus();
                // Only a started sub-transaction is committed or rolled back as asked, and one in
                // error is rolled back; committed, rolled-back and other states are left alone,
                // which lets a catch block and then a finally block both call this without a
                // second commit or rollback.
                if (status == TransactionStatus.Started)
                {
                    if (commit)
                    {
                        subTran.Commit();
                        return;
                    }
                    subTran.RollBack();
                    return;
                }
                if (status == TransactionStatus.Error)
                {
                    subTran.RollBack();
                }
            }
        }
    }
    #endregion
}
namespace WelviVio.HVAC.DuctSideAirVent
{
    /// <summary>
    /// Static helpers that read geometry from ducts and side air vent family instances, returning
    /// null or a zero vector instead of throwing.
    /// </summary>
    public class DuctAndSideAirVentUtil
    {
        /// <summary>
        /// 获取侧送风口的定位点
        /// </summary>
        /// <param name="famSideAirVent">侧送风口族实例</param>
        /// <returns>定位点</returns>
        public static XYZ GetSideAirVentLocPt(FamilyInstance famSideAirVent)
        {
            try
            {
                // Only a point-located instance gives a point; any other location, or an
                // exception, yields null.
                LocationPoint locPt = famSideAirVent.Location as LocationPoint;
                if (locPt != null)
                {
                    return locPt.Point;
                }
            }
            catch ( Exception )
            {

                return null;
            }
            
            return null;
        }
        /// <summary>
        /// 从风管获取直线
        /// </summary>
        /// <param name="duct">风管</param>
        /// <returns>风管定位线</returns>
        public static Line GetDuctLocLine(Autodesk.Revit.DB.Mechanical.Duct duct)
        {
            try
            {
                LocationCurve locCur = duct.Location as LocationCurve;
                if (locCur != null)
                {
                    // An arc or other non-line location curve yields null.
                    Line line = locCur.Curve as Line;
                    return line == null ? null : line;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }
        /// <summary>
        /// 从风管获取直线
        /// </summary>
        /// <param name="duct">风管</param>
        /// <returns>风管定位线</returns>
        public static Line GetMepCurveLocLine(MEPCurve duct)
        {
            try
            {
                LocationCurve locCur = duct.Location as LocationCurve;
                if (locCur != null)
                {
                    // The curve is cloned, so callers can change the returned line without
                    // touching the element's own location curve.
                    Line line = locCur.Curve.Clone() as Line;
                    return line == null ? null : line;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// 获取两直线的向量
        /// </summary>
        /// <param name="lineS">起始线</param>
        /// <param name="lineE">终止线</param>
        /// <returns>返回两条直线的向量</returns>
        public static XYZ GetTwoLineVector(Line lineS, Line lineE)
        {
            XYZ resultXYZ = XYZ.Zero;
            try
            {
                // The copy of lineE is made unbound so the projection lands on its infinite line
                // and never clamps to an end. With lineS starting at (0,0,0) and lineE along X at
                // y = 5, the result is (0,5,0).
                Curve curveE = lineE.Clone();
                curveE.MakeUnbound();
                XYZ startXYZ = lineS.GetEndPoint(0);
                return curveE.Project(startXYZ).XYZPoint - startXYZ;
            }
            catch (Exception)
            {
                // Any exception gives the zero vector.
                return resultXYZ;
            }
        }

        /// <summary>
        /// 获取翻牌过圆心下的宽线
        /// </summary>
        /// <param name="famSideAirVent">翻牌</param>
        /// <returns>翻牌圆心下方的宽线</returns>
        public static Line GetSideAirVentWidthLine(FamilyInstance famSideAirVent)
        {
            try
            {
                XYZ locPtXYZ = GetSideAirVentLocPt(famSideAirVent);
                // The line is centred on the location point along the facing direction, with the
                // length of the "宽度" parameter: a width of 2 puts the ends one unit either side.
                // Any exception on the way gives null.
                double widthParameter = famSideAirVent.GetParameter("宽度").AsDouble();
                XYZ facingXYZ = famSideAirVent.FacingOrientation.Normalize();
                XYZ startWidthXYZ = locPtXYZ + facingXYZ.Multiply(widthParameter / 2);
                XYZ endWidthXYZ = locPtXYZ - facingXYZ.Multiply(widthParameter / 2);

                return Line.CreateBound(startWidthXYZ, endWidthXYZ);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
