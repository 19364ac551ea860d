/*
 * Splits a straight cable tray at picked points, moves one resulting piece sideways by an offset,
 * and bridges the gap with new connecting trays and elbow fittings, all inside one
 * sub-transaction. The two-point overload offsets only the stretch between the two points and
 * needs two connecting trays. The one-point overload offsets everything on the side of a direction
 * point and needs one. Both overloads split, classify the pieces, move one, create the connectors
 * with NewPipe and turn vertical ones to match, regenerate, and then check where the connector
 * ends landed. When that check fails, the user may accept a group offset, which rolls everything
 * back and repeats the call with a 90 degree angle; the private helpers pick the offset direction,
 * pick connectors for elbows and close the sub-transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using Autodesk.Revit.UI;
using System.Collections;
using System.Windows.Forms;
using Autodesk.Revit.Creation;
using WelviVio.HVAC;
using WelviVio.HVAC.DuctSideAirVent;

namespace WelviVio.HVAC
{
    public partial class HYCableTrayRoundBeam
    {
        #region 新导偏移方法（Add）
        /// <summary>
        /// 导偏移方法
        /// </summary>
        /// <param name="pipe">管</param>
        /// <param name="xyz1">第一个点</param>
        /// <param name="xyz2">第二个点</param>
        /// <param name="distance">距离</param>
        /// <param name="vecDir">试触动</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public Boolean NewPipePIANYI(CableTray pipe, XYZ xyz1, XYZ xyz2, double distance, double angle, XYZ vecDir, string model, ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue, bool isDirect = false, bool bIsNotXHPYJig = true) //新前夹直管
        {
            // The id is kept so the retry after a rollback can fetch the restored tray from the
            // document again.
            ElementId pipeId = pipe.Id;
            Boolean succeeded = false;

            var document = pipe.Document;

            Curve curve = (pipe.Location as LocationCurve).Curve.Clone();

            // Every edit below belongs to this sub-transaction, so one rollback undoes the split,
            // the move and the new trays; Revit only lets it start while an outer transaction is
            // open.
            SubTransaction subT = new SubTransaction(document);

            try
            {
                subT.Start();

                HYCableTray pipe01 = new HYCableTray(pipe);
                var typeId = ((Element)pipe01.CableTray).GetTypeId(); //获取风管类型
                XYZ xyz = pipe01.CustomConnectorStart.Connector.CoordinateSystem.BasisX.Normalize(); //获取与风管方向单位向量
                XYZ pointOnDirectionLine = pipe01.CustomConnectorStart.Connector.Origin + xyz * 10;
                if (!new HYCreatePipeHelper().judgePointIsAnotherLine(pipe01.GetLocationCurve() as Line, pointOnDirectionLine))
                {
                    xyz = -1 * xyz.Normalize();
                }
                // Both picked points are projected onto the tray's curve, so the splits and later
                // distance checks work on the centerline.
                XYZ projectXYZ1 = pipe01.GetProject(xyz1);
                XYZ projectXYZ2 = pipe01.GetProject(xyz2);
                IList<CableTray> sList = new List<CableTray>();
                // The code below expects Separate to return exactly two trays, read at index 0 and
                // 1.
                sList = pipe01.Separate(projectXYZ1);

                CableTray oldPipe = null;
                CableTray oldPipe1 = null;
                CableTray newPipe2 = null;
                CableTray newPipe = null;

                HYCableTray pipe201 = new HYCableTray(sList.ElementAt(0));
                HYCableTray pipe202 = new HYCableTray(sList.ElementAt(1));
                // The piece that contains the second projected point, within 0.000001, is split
                // again; the other piece stays where it is as oldPipe.
                if (pipe202.IsPointOnCableTrayCurve(projectXYZ2, 0.000001))
                {
                    oldPipe = sList.ElementAt(0);
                    newPipe = sList.ElementAt(1);
                }
                else
                {
                    oldPipe = sList.ElementAt(1);
                    newPipe = sList.ElementAt(0);
                }
                var sList21 = new List<CableTray>();
                sList21 = new HYPiping<CableTray>(newPipe).Separate(projectXYZ2);
                // For a point on the piece between the two split points, its distances to both
                // points add up to the gap length, and for a point on the outer piece they add up
                // to more. Example: split points at 0 and 10 along the tray, a point at 4 gives 4
                // + 6 = 10, a point at 20 gives 20 + 10 = 30, so the larger sum marks the outer
                // piece newPipe2 and the smaller one the middle piece oldPipe1.
                if (GetCenSerPoint(sList21.ElementAt(0)).DistanceTo(projectXYZ2) + GetCenSerPoint(sList21.ElementAt(0)).DistanceTo(projectXYZ1) > GetCenSerPoint(sList21.ElementAt(1)).DistanceTo(projectXYZ2) + GetCenSerPoint(sList21.ElementAt(1)).DistanceTo(projectXYZ1))
                {
                    newPipe2 = sList21.ElementAt(0);
                    oldPipe1 = sList21.ElementAt(1);
                }
                else
                {
                    newPipe2 = sList21.ElementAt(1);
                    oldPipe1 = sList21.ElementAt(0);
                }

                XYZ offsetEvaluateDir = vecDir;
                CableTray pipenew = null;
                CableTray pipenew2 = null;
                XYZ projX = null;
                XYZ projY = null;
                // The side of the offset comes only from vecDir, so the sign of distance is
                // dropped here; the move length equals distance only when vecDir has unit length.
                distance = Math.Abs(distance);
                // Only the middle piece is moved; oldPipe and newPipe2 stay in place and are
                // joined to it below.
                ElementTransformUtils.MoveElement(document, oldPipe1.Id, offsetEvaluateDir * Math.Abs(distance));
                // The exact comparison only matches an angle computed as Math.PI * 0.5; any other
                // value uses the tangent branch, where a value near 90 degrees gives an along-tray
                // shift close to zero.
                if (angle == Math.PI * 0.5)
                {
                    // At 90 degrees each connector runs straight across from a split point to the
                    // same point moved by the offset.
                    projX = projectXYZ1 + offsetEvaluateDir * Math.Abs(distance);
                    projY = projectXYZ2 + offsetEvaluateDir * Math.Abs(distance);
                    pipenew = NewPipe(oldPipe, projectXYZ1, projX);
                    pipenew2 = NewPipe(oldPipe, projectXYZ2, projY);
                }
                else
                {
                    // Each far end is also shifted along the tray toward the other split point by
                    // distance / tan(angle). Example: distance 2 and angle PI/4 give tan = 1, so
                    // projX lies 2 sideways and 2 along the tray, making a 45 degree run; projY is
                    // shifted the same amount in the opposite direction.
                    projX = projectXYZ1 + offsetEvaluateDir * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle)) * (projectXYZ2 - projectXYZ1).Normalize();
                    projY = projectXYZ2 + offsetEvaluateDir * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle)) * (projectXYZ1 - projectXYZ2).Normalize();
                    pipenew = NewPipe(oldPipe, projectXYZ1, projX);
                    pipenew2 = NewPipe(oldPipe, projectXYZ2, projY);
                }
                HYCableTray pip1 = new HYCableTray(pipenew);
                HYCableTray pip2 = new HYCableTray(oldPipe1);
                HYCableTray pip3 = new HYCableTray(pipenew2);
                // A vertical connector is turned about its own axis to line up with the moved
                // piece: by 90 degrees when that piece runs along X, by 90 degrees less its angle
                // to X otherwise, and not at all when it runs along Y.
                if (pip1.IsZAxis() && pip2.IsXAxis())
                {
                    pip1.Rotate90();
                    pip3.Rotate90();
                }
                else if (pip1.IsZAxis() && !pip2.IsYAxis())
                {
                    double angl = pip2.GetXAxisAngle();
                    pip1.Rotate(Math.PI * 0.5 - angl);
                    pip3.Rotate(Math.PI * 0.5 - angl);
                }
                if (pip1.IsZAxis())
                {
                    IList<Connector> conns = pip1.GetAppropriateConnector(pip2.CableTray);
                    // When the matched connectors show the first one's BasisY equal to the second
                    // one's BasisZ, the vertical connector is turned a further half turn.
                    if (conns != null && conns.Count > 1 && conns[0].CoordinateSystem.BasisY.IsAlmostEqualTo(conns[1].CoordinateSystem.BasisZ))
                    {
                        pip1.Rotate(Math.PI);
                    }
                    IList<Connector> conns2 = pip3.GetAppropriateConnector(pip2.CableTray);
                    if (conns2 != null && conns2.Count > 1 && conns2[0].CoordinateSystem.BasisY.IsAlmostEqualTo(conns2[1].CoordinateSystem.BasisZ))
                    {
                        pip3.Rotate(Math.PI);
                    }
                }

                // The document is regenerated so the moved and new trays report up-to-date ends
                // before they are read.
                document.Regenerate();
                var cableTray04 = new HYCableTray(oldPipe1);
                XYZ OldStartEndXYZ = (cableTray04.EndXYZ + cableTray04.StartXYZ)/2;
                XYZ pipe01StartEndXYZ = projectXYZ1 + offsetEvaluateDir * Math.Abs(distance);
                // projX lies on the segment from the moved first split point to the moved piece's
                // midpoint exactly when the two partial distances add up to the whole; any excess
                // above 0.000001 means it lies beyond. At 90 degrees projX equals
                // pipe01StartEndXYZ, so the excess is 0; with a 10 long gap and a shift of 6,
                // projX passes the midpoint and the test fails.
                if (projX.DistanceTo(OldStartEndXYZ) + pipe01StartEndXYZ.DistanceTo(projX) - pipe01StartEndXYZ.DistanceTo(OldStartEndXYZ) > 0.000001 || bIsGroupReCmdValue == true)
                {

                    if (bIsGroupReCmdValue != true)
                    {
                        // Outside a group retry the user is asked whether to restart as a group
                        // offset.
                        var Dia = new FormPYSJWrong(@"是否确认开启成组偏移，点击【是】将重新进行一次成组偏移");
                        Dia.Text = "提示信息";
                        if (Dia.ShowDialog() == DialogResult.OK)
                        {
                            bIsGroupReCmdValue = true;
                            subT.RollBack();
                            // The retry forces a 90 degree angle and passes false for
                            // bIsNotXHPYJig; since the flag is now true, it skips this dialog and
                            // always builds the elbows.
                            var value = NewPipePIANYI(document.GetElementById(pipeId) as CableTray, xyz1, xyz2, distance, Math.PI * 0.5, vecDir, model, ref dPyDis, ref vecPyMove, ref bIsGroupReCmdValue, isDirect, false);
                            document.Regenerate();
                            return value;
                        }
                        else
                        {
                            // Declining leaves the document as it was before the call and reports
                            // failure.
                            subT.RollBack();
                            return false;
                        }
                    }

                    // Four elbows form the chain oldPipe, first connector, moved middle piece,
                    // second connector, newPipe2; CreateElbowBetweenMep picks the ends nearest the
                    // given points.
                    var hyCableTrayConnect3 = new HYCableTrayConnect();
                    hyCableTrayConnect3.NewElbowFitting(new List<CableTray>() { oldPipe, pipenew });
                    CreateElbowBetweenMep(pipenew, oldPipe1, projX, projectXYZ1);
                    CreateElbowBetweenMep(oldPipe1, pipenew2, projectXYZ2, projY);
                    hyCableTrayConnect3.NewElbowFitting(new List<CableTray>() { pipenew2, newPipe2 });
                    succeeded = true;
                    document.Regenerate();
                    // Returning here still runs the finally block, which commits the
                    // sub-transaction.
                    return succeeded;
                }
                else
                {
                    var hyCableTrayConnect3 = new HYCableTrayConnect();
                    hyCableTrayConnect3.NewElbowFitting(new List<CableTray>() { oldPipe, pipenew });
                    CreateElbowBetweenMep(pipenew, oldPipe1, projX, projectXYZ1);
                    CreateElbowBetweenMep(oldPipe1, pipenew2, projectXYZ2, projY);
                    hyCableTrayConnect3.NewElbowFitting(new List<CableTray>() { pipenew2, newPipe2 });
                    succeeded = true;
                }
               
            }
            catch (Exception)
            {
                // On any exception the sub-transaction is rolled back here, so the split, move and
                // new trays are all undone, and succeeded stays false.
                this.SubTransactionSubCommit(subT, false);              
            }
            finally
            {
                // After the catch has rolled back, the status is no longer Started, so this call
                // changes nothing; otherwise it commits the edits.
                this.SubTransactionSubCommit(subT);
            }
            
            return succeeded;
        }

        #endregion

        /// <summary>
        /// 获取管道管径。
        /// </summary>
        /// <param name="cableTray">管道。</param>
        /// <returns>管径。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetDiameterOrWidth(CableTray cableTray)
        {
            double diameter = 0;
            HYCableTray hyCableTray = new HYCableTray(cableTray);
            // A round start connector means Diameter is read; any other shape returns Width.
            if (hyCableTray.CustomConnectorStart.Connector.Shape == ConnectorSharp.Round)
            {
                diameter = cableTray.Diameter;
            }
            else
            {
                diameter = cableTray.Width;
            }
            return diameter;
        }
        /// <summary>
        /// 获取管道管径。
        /// </summary>
        /// <param name="cableTray">管道。</param>
        /// <returns>管径。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetDiameterOrHeight(CableTray cableTray)
        {
            double diameter = 0;
            HYCableTray hyCableTray = new HYCableTray(cableTray);
            // Same rule as GetDiameterOrWidth, but a non-round tray returns Height.
            if (hyCableTray.CustomConnectorStart.Connector.Shape == ConnectorSharp.Round)
            {
                diameter = cableTray.Diameter;
            }
            else
            {
                diameter = cableTray.Height;
            }
            return diameter;
        }
        /// <summary>
        /// 跳出子事务。
        /// </summary>
        /// <param name="subTransaction">子事务。</param>
        /// <param name="isCommit">是否提交。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SubTransactionSubCommit(SubTransaction subTransaction, Boolean isCommit = true)
        {
            if (subTransaction != null)
            {
                TransactionStatus subTranStatus = TransactionStatus.Uninitialized;
                subTranStatus = subTransaction.GetStatus();
                // Only a started sub-transaction is committed or rolled back as asked; one in
                // Error is always rolled back, and any other status is left alone, so a second
                // call after a rollback does nothing.
                if (subTranStatus == TransactionStatus.Started)
                {
                    if (isCommit)
                    {
                        subTransaction.Commit();
                    }
                    else
                    {
                        subTransaction.RollBack();
                    }
                }
                else if (subTranStatus == TransactionStatus.Error)
                {
                    subTransaction.RollBack();
                }
            }
        }
        /// <summary>
        /// 创建直管之间的直弯。
        /// </summary>
        /// <param name="cableTrayA">直管A。</param>
        /// <param name="cableTrayB">直管B。</param>
        /// <param name="originA">管道A的原点。</param>
        /// <param name="originB">管道B的原点。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateElbowBetweenMep(CableTray cableTrayA, CableTray cableTrayB, XYZ originA, XYZ originB)
        {
            HYCableTray hyCableTrayCurveA= new HYCableTray(cableTrayA);
            HYCableTray hyCableTrayCurveB = new HYCableTray(cableTrayB);
            // For each tray the end connector nearer the given point is chosen; equal distances
            // pick the end connector because the comparison is strict. Example: originA 0.1 from
            // the start and 5 from the end selects the start.
            var connectionA = hyCableTrayCurveA.CustomConnectorStart.Connector.Origin.DistanceTo(originA) <
            hyCableTrayCurveA.CustomConnectorEnd.Connector.Origin.DistanceTo(originA) ?
            hyCableTrayCurveA.CustomConnectorStart.Connector : hyCableTrayCurveA.CustomConnectorEnd.Connector;
            var connectionB = hyCableTrayCurveB.CustomConnectorStart.Connector.Origin.DistanceTo(originB) <
            hyCableTrayCurveB.CustomConnectorEnd.Connector.Origin.DistanceTo(originB) ?
            hyCableTrayCurveB.CustomConnectorStart.Connector : hyCableTrayCurveB.CustomConnectorEnd.Connector;
            cableTrayA.Document.Create.NewElbowFitting(connectionA, connectionB);
        }
        /// <summary>
        /// 计算偏移方向。（垂直导偏移）。
        /// </summary>
        /// <param name="vecPyCurve">偏移曲线。</param>
        /// <param name="isClockWise">是否顺时针。</param>
        /// <returns>偏移方向。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ CalculateOffsetDirection(Curve vecPyCurve, bool isClockWise = true)
        {
            XYZ vecPyMove = XYZ.Zero;
            XYZ startPoint = vecPyCurve.GetEndPoint(0);
            XYZ endPoint = vecPyCurve.GetEndPoint(1);
            // The method builds a vector that is square to the curve and to its horizontal normal,
            // then flips it by isClockWise.
            XYZ originDir = (endPoint - startPoint).Normalize();
            XYZ point1 = new XYZ(startPoint.X, startPoint.Y, 0);
            XYZ point2 = (new XYZ(endPoint.X, endPoint.Y, 0) - point1).Normalize();
            // z is the curve's horizontal direction turned 90 degrees about the Z axis.
            XYZ z = Transform.CreateRotation(XYZ.BasisZ, Math.PI * 0.5).OfVector(point2);
            XYZ evaluateDir = z.CrossProduct(originDir);
            // Example: a horizontal curve along +X gives z = (0,1,0) and evaluateDir = (0,0,-1),
            // whose angle to BasisZ about z is PI, so the else branch runs and isClockWise true
            // returns (0,0,1), upward, and false returns downward.
            if (evaluateDir.AngleOnPlaneTo(XYZ.BasisZ, z) < Math.PI * 0.5)
            {
                if (isClockWise)
                {
                    vecPyMove = evaluateDir;
                }
                else
                {
                    vecPyMove = -evaluateDir;
                }
            }
            else
            {
                if (isClockWise)
                {
                    vecPyMove = -evaluateDir;
                }
                else
                {
                    vecPyMove = evaluateDir;
                }
            }
            return vecPyMove;
        }
        /// <summary>
        /// 获取创建弯头位置的之后的部分。
        /// </summary>
        /// <param name="cableTrayNew">需要偏移的直管。</param>
        /// <param name="cableTrayOld">创建弯头位置之后的直管。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetOffsetCableTrays(out MEPCurve cableTrayNew, out MEPCurve cableTrayOld, List<MEPCurve> cableTrays, XYZ projectXYZ1, XYZ projectXYZ2)
        {
            cableTrayNew = null;
            cableTrayOld = null;
            XYZ dirDesignDir = (projectXYZ2 - projectXYZ1).Normalize();
            // If the point GetDistancePoint returns for cableTrays[0] lies within 90 degrees of
            // the direction from projectXYZ1 to projectXYZ2, that piece is on the direction
            // point's side and goes to the second out parameter; exactly 90 degrees falls to the
            // else branch.
            if ((new HYPiping<MEPCurve>(cableTrays[0]).GetDistancePoint(projectXYZ1) - projectXYZ1).Normalize().AngleTo(dirDesignDir) < Math.PI * 0.5)
            {
                cableTrayNew = cableTrays[1];
                cableTrayOld = cableTrays[0];
            }
            else
            {
                cableTrayNew = cableTrays[0];
                cableTrayOld = cableTrays[1];
            }
        }

        #region 新的导偏移方法
        /// <summary>
        /// Offsets the part of the tray on the side of xyzDirection, split at xyz1, and joins it
        /// back with one connecting tray; it returns false on cancel, on a declined group offset or
        /// on an exception, and it writes the chosen distance and direction back through dPyDis and
        /// vecPyMove.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean NewPipePIANYI(CableTray pipe, XYZ xyz1, double distance, double angle, string model,XYZ xyzDirection, ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue, Boolean bIsNotXHPYJig = true) //新前夹直管
        {
            ElementId pipeId = pipe.Id;
            Boolean succeeded = false;

            var document = pipe.Document;

            XYZ vecMove = XYZ.Zero;
            // A group retry passes false here, so the direction from the first run is reused
            // instead of asking again.
            if (bIsNotXHPYJig == false) vecMove = vecPyMove;

            Curve curve = ((pipe.Location as LocationCurve).Curve).Clone();
            if (!(model == "垂直导偏移"))
            {
                if (bIsNotXHPYJig)
                {
                    double x = 0;
                    var center = (xyz1 + xyzDirection) / 2;
                    // Except in the "垂直导偏移" model, the user chooses a direction and distance with
                    // a jig at the midpoint of the two picked points; cancelling ends the call
                    // before any edit.
                    if (!MoveDirectionJigUtil.GetMepMoveDirAndDis(new UIDocument(pipe.Document), pipe, center, ref vecMove, ref x))
                    {
                        System.Windows.Forms.MessageBox.Show("操作有误，请重新执行", @"提示信息", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    // The jig's distance replaces the argument, and both results go back to the
                    // caller through the ref parameters.
                    distance = x;
                    dPyDis = x;
                    vecPyMove = vecMove;
                }
            }



            SubTransaction subT = new SubTransaction(document);
            try
            {
                subT.Start();

                HYCableTray pipe01 = new HYCableTray(pipe);
                XYZ xyz = pipe01.CustomConnectorStart.Connector.CoordinateSystem.BasisX.Normalize(); //获取与风管方向单位向量
                XYZ pointOnDirectionLine = pipe01.CustomConnectorStart.Connector.Origin + xyz * 10;
                if (!new HYCreatePipeHelper().judgePointIsAnotherLine(pipe01.GetLocationCurve() as Line, pointOnDirectionLine))
                {
                    xyz = -1 * xyz.Normalize();
                }
                XYZ projectXYZ1 = pipe01.GetProject(xyz1);
                // The projected direction point marks which side of the split is moved.
                XYZ projectXYZDirection = pipe01.GetProject(xyzDirection);
                IList<CableTray> sList = new List<CableTray>();
                sList = pipe01.Separate(projectXYZ1);

                CableTray oldPipe = null;
                CableTray oldPipe1 = null;

                HYCableTray pipe201 = new HYCableTray(sList.ElementAt(0));
                HYCableTray pipe202 = new HYCableTray(sList.ElementAt(1));
                if (pipe202.IsPointOnCableTrayCurve(projectXYZDirection, 0.000001))
                {
                    oldPipe = sList.ElementAt(0);
                    oldPipe1 = sList.ElementAt(1);
                }
                else
                {
                    oldPipe = sList.ElementAt(1);
                    oldPipe1 = sList.ElementAt(0);
                }
                MEPCurve OldMepCurve = null;
                MEPCurve NewMepCurve = null;
                // This result decides the roles: the piece on the direction point's side becomes
                // oldPipe1 and is moved, and the other piece stays as oldPipe.
                GetOffsetCableTrays(out OldMepCurve, out NewMepCurve, sList.Cast<MEPCurve>().ToList(), projectXYZ1, projectXYZDirection);
                oldPipe = OldMepCurve as CableTray;
                oldPipe1 = NewMepCurve as CableTray;
                XYZ offsetEvaluateDir = null;
                // The "垂直断线导偏移" model moves along the jig or retry direction.
                if (model == "垂直断线导偏移")
                {
                    if (distance > 0)
                    {
                        offsetEvaluateDir = vecMove;
                    }
                    else
                    {
                        offsetEvaluateDir = vecMove;
                    }
                }
                // The "垂直导偏移" model derives the direction from the tray's curve; a positive
                // distance uses the clockwise side, and zero or a negative distance uses the
                // opposite side.
                if (model == "垂直导偏移")
                {
                    if (distance > 0)
                    {
                        offsetEvaluateDir = CalculateOffsetDirection(curve);
                    }
                    else
                    {
                        offsetEvaluateDir = CalculateOffsetDirection(curve, false);
                    }
                }



                CableTray pipenew = null;
                XYZ projX = null;

                double signedDistance = distance;
                distance = Math.Abs(distance);
                // The whole piece on the direction point's side moves, so only one connector is
                // needed at the split point.
                ElementTransformUtils.MoveElement(document, oldPipe1.Id, offsetEvaluateDir * Math.Abs(distance));
                if (angle == Math.PI * 0.5)
                {
                    projX = projectXYZ1 + offsetEvaluateDir * Math.Abs(distance);
                    pipenew = NewPipe(oldPipe, projectXYZ1, projX);
                }
                else
                {
                    // For angles other than 90 degrees, the connector's far end is shifted toward
                    // the direction point by distance / tan(angle), as in the two-point overload.
                    projX = projectXYZ1 + offsetEvaluateDir * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle)) * (projectXYZDirection - projectXYZ1).Normalize();
                    pipenew = NewPipe(oldPipe, projectXYZ1, projX);
                }
                HYCableTray pip1 = new HYCableTray(pipenew);
                HYCableTray pip2 = new HYCableTray(oldPipe1);

                // Same alignment of a vertical connector with the moved piece as in the two-point
                // overload.
                if (pip1.IsZAxis() && pip2.IsXAxis())
                {
                    pip1.Rotate90();
                }
                else if (pip1.IsZAxis() && !pip2.IsYAxis())
                {
                    double angl = pip2.GetXAxisAngle();
                    pip1.Rotate(Math.PI * 0.5 - angl);
                }
                if (pip1.IsZAxis())
                {
                    IList<Connector> conns = pip1.GetAppropriateConnector(pip2.CableTray);
                    if (conns != null && conns.Count > 1 && conns[0].CoordinateSystem.BasisY.IsAlmostEqualTo(conns[1].CoordinateSystem.BasisZ))
                    {
                        pip1.Rotate(Math.PI);
                    }
                }

                // Regeneration updates the moved tray's curve before the test below reads it.
                document.Regenerate();
                HYCableTray hyCableTrayNewPipe = new HYCableTray(oldPipe1);

                // At 90 degrees projX is the moved split point and lies on the moved tray; a shift
                // that leaves the tray's curve starts the group offset prompt.
                if (!hyCableTrayNewPipe.IsPointOnCableTrayCurve(projX) || bIsGroupReCmdValue == true)
                {
                    if (bIsGroupReCmdValue != true)
                    {
                        var Dia = new FormPYSJWrong(@"是否确认开启成组偏移，点击【是】将重新进行一次成组偏移");
                        Dia.Text = "提示信息";
                        if (Dia.ShowDialog() == DialogResult.OK)
                        {
                            bIsGroupReCmdValue = true;
                            subT.RollBack();
                            // vecMove is passed in, so the retry reuses the same direction, and
                            // distance keeps its original sign so the same side is chosen.
                            var value = NewPipePIANYI(document.GetElementById(pipeId) as CableTray, xyz1, signedDistance, Math.PI * 0.5, model, xyzDirection, ref dPyDis, ref vecMove, ref bIsGroupReCmdValue,false);
                            document.Regenerate();
                            return value;
                        }
                        else
                        {
                            subT.RollBack();
                            return false;
                        }
                    }

                    // One elbow joins the fixed piece to the connector, and one joins the
                    // connector to the moved piece at projX.
                    var hyCableTrayConnect3 = new HYCableTrayConnect();
                    hyCableTrayConnect3.NewElbowFitting(new List<CableTray>() { oldPipe, pipenew });
                    CreateElbowBetweenMep(pipenew, oldPipe1, projX, projectXYZ1);

                    succeeded = true;
                    document.Regenerate();
                    return succeeded;
                }
                else
                {
                    var hyCableTrayConnect3 = new HYCableTrayConnect();
                    hyCableTrayConnect3.NewElbowFitting(new List<CableTray>() { oldPipe, pipenew });
                    CreateElbowBetweenMep(pipenew, oldPipe1, projX, projectXYZ1);

                    succeeded = true;
                }

            }
            catch (Exception)
            {
                this.SubTransactionSubCommit(subT, false);
                
            }
            finally
            {
                // After the catch has rolled back, this does nothing; on the normal path it
                // commits the sub-transaction.
                this.SubTransactionSubCommit(subT);
            }
           
            return succeeded;
        }
        #endregion

    }
}
