/*
 * Cuts a Revit conduit at one or two projected points, moves the cut-off piece sideways by an
 * offset, and joins the pieces back with new connecting runs and elbow fittings. Each public
 * overload opens a SubTransaction, splits with HYConduit.Separate, moves a piece with
 * ElementTransformUtils.MoveElement, builds the links through NewPipe and joins them through
 * ConnectWithElbow. When a sloped layout fails its geometry check, the user is asked to retry; the
 * SubTransaction is rolled back and the same overload calls itself with a right angle. The ref
 * flag bIsGroupReCmdValue carries the user's answer into that recursive call and back to the
 * caller, and vecPyMove carries the picked direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using WelviVio.CommonCode;
using WelviVio.Revit;
using WelviVio.HVAC.DuctSideAirVent;

namespace WelviVio.HVAC
{
    public partial class HYCableTrayRoundBeam
    {
        /// <summary>
        /// Offsets the stretch of conduit between the projections of xyz1 and xyz2, giving head,
        /// moved middle and tail joined by two links. Returns true only when all four elbows are
        /// placed without an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewPipePIANYI(Conduit pipe, XYZ xyz1, XYZ xyz2, double distance, double angle, string model, ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue, bool isDirect = false, bool bIsNotXHPYJig = true)
        {
            ElementId id = pipe.Id;
            bool succeeded = false;
            Document document = pipe.Document;
            LocationCurve locationCurve = pipe.Location as LocationCurve;
            Curve curve = locationCurve.Curve.Clone();
            XYZ dirction = XYZ.Zero;
            // A false bIsNotXHPYJig means a direction was picked earlier (for example, before a
            // retry), so that vector is reused and the jig is skipped.
            if (!bIsNotXHPYJig)
            {
                dirction = vecPyMove;
            }
            if (!isDirect)
            {
                // For any model other than PerpDirections, and only when isDirect is false, the
                // jig supplies both the offset direction and the distance, and the distance
                // overrides the argument.
                if (!(model == Resource.PerpDirections))
                {
                    if (bIsNotXHPYJig)
                    {
                        double dPY = 0;
                        XYZ midPos1 = (xyz1 + xyz2) / 2;
                        // The jig is given the midpoint of the two picked points; if it reports
                        // failure, a prompt is shown and the method returns before any transaction
                        // starts.
                        if (!MoveDirectionJigUtil.GetMepMoveDirAndDis(new UIDocument(pipe.Document), pipe, midPos1, ref dirction, ref dPY))
                        {
                            MessageBox.Show("请确定桥架与风管平行或垂直！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }

                        // The picked distance and direction are also written to the ref outputs so
                        // the caller, or a retry with bIsNotXHPYJig false, can reuse them.
                        distance = dPY;
                        dPyDis = dPY;
                        vecPyMove = dirction;
                    }
                    
                }
            }

            // All model edits below happen in this SubTransaction, so a retry or a failure can
            // discard the splits, moves and new elements together.
            SubTransaction subTransaction = new SubTransaction(document);
            try
            {
                subTransaction.Start();
                HYConduit hyconduit = new HYConduit(pipe);
                XYZ pointToProject = new XYZ(100.0, 100.0, 100.0);
                hyconduit.GetProject(pointToProject, true);
                XYZ xyz3 = hyconduit.CustomConnectorStart.Connector.CoordinateSystem.BasisX.Normalize();
                XYZ pointOnCurve = hyconduit.CustomConnectorStart.Connector.Origin + xyz3 * 10.0;
                if (!new HYCreatePipeHelper().judgePointIsAnotherLine(hyconduit.GetLocationCurve() as Line, pointOnCurve))
                {
                    xyz3 = -1.0 * xyz3.Normalize();
                }
                // pnt and pnt2 are the picked points projected onto the conduit; the offset
                // stretch lies between them.
                XYZ pnt = hyconduit.GetProject(xyz1, true);
                XYZ pnt2 = hyconduit.GetProject(xyz2, true);
                IList<Conduit> mEPCurveList = new List<Conduit>();
                // The first split is at pnt. The piece that still contains pnt2 is tested on
                // element 1 and kept as p4 for the second split; the other piece is the untouched
                // head p.
                mEPCurveList = hyconduit.Separate(pnt);
                Conduit p = null;
                Conduit p2 = null;
                Conduit p3 = null;
                Conduit p4 = null;
                new HYConduit(mEPCurveList.ElementAt(0));
                HYConduit p5 = new HYConduit(mEPCurveList.ElementAt(1));
                if (p5.IsPointOnCableTrayCurve(pnt2, 1E-06))
                {
                    p = mEPCurveList.ElementAt(0);
                    p4 = mEPCurveList.ElementAt(1);
                }
                else
                {
                    p = mEPCurveList.ElementAt(1);
                    p4 = mEPCurveList.ElementAt(0);
                }
                IList<Conduit> mEPCurveList2 = new List<Conduit>();
                HYConduit p6 = new HYConduit(p4);
                // Splitting p4 at pnt2 gives two pieces. The one whose centre is closer in total
                // to pnt and pnt2 lies between them and becomes the moved middle p2, and the other
                // becomes the tail p3.
                mEPCurveList2 = p6.Separate(pnt2);
                // Example: with pnt at 0 and pnt2 at 10 along the run, a piece centred at 5 scores
                // 5+5=10. A piece centred at 15 scores 5+15=20, so the one centred at 5 is chosen
                // as the middle.
                if (this.GetCenSerPoint(mEPCurveList2.ElementAt(0)).DistanceTo(pnt2) + this.GetCenSerPoint(mEPCurveList2.ElementAt(0)).DistanceTo(pnt) > this.GetCenSerPoint(mEPCurveList2.ElementAt(1)).DistanceTo(pnt2) + this.GetCenSerPoint(mEPCurveList2.ElementAt(1)).DistanceTo(pnt))
                {
                    p3 = mEPCurveList2.ElementAt(0);
                    p2 = mEPCurveList2.ElementAt(1);
                }
                else
                {
                    p3 = mEPCurveList2.ElementAt(1);
                    p2 = mEPCurveList2.ElementAt(0);
                }
                XYZ xyzDir = null;
                // Under PerpDirectionNormalTask both branches take the jig or reused direction, so
                // the sign of distance does not change the direction here.
                if (model == Resource.PerpDirectionNormalTask)
                {
                    if (distance > 0.0)
                    {
                        xyzDir = dirction;
                    }
                    else
                    {
                        xyzDir = dirction;
                    }
                }
                // Under PerpDirections the direction comes from the original curve, and the sign
                // of distance selects which side of the curve it points to.
                if (model == Resource.PerpDirections)
                {
                    if (distance > 0.0)
                    {
                        xyzDir = this.CalculateOffsetDirection(curve, true);
                    }
                    else
                    {
                        xyzDir = this.CalculateOffsetDirection(curve, false);
                    }
                }
                Conduit p7 = null;
                Conduit p8 = null;
                XYZ xyz5 = null;
                XYZ xyz6 = null;
                // The signed value is kept for the retry call, because PerpDirections needs its
                // sign again to choose a side, while the code below only uses the magnitude.
                double signedDistance = distance;
                distance = Math.Abs(distance);
                // Only the middle piece is moved; head and tail stay where they were, so the two
                // links must bridge exactly this displacement.
                ElementTransformUtils.MoveElement(document, p2.Id, xyzDir * Math.Abs(distance));
                // At exactly pi/2 the link ends sit straight across from pnt and pnt2. Any other
                // angle is compared to pi/2 with exact floating-point equality.
                if (angle == Math.PI / 2)
                {
                    xyz5 = pnt + xyzDir * Math.Abs(distance);
                    xyz6 = pnt2 + xyzDir * Math.Abs(distance);
                    p7 = NewPipe(p, pnt, xyz5);
                    p8 = NewPipe(p, pnt2, xyz6);
                }
                else
                {
                    // For a sloped link, each offset end is pulled inward along the run by
                    // distance/tan(angle). Example: distance 1 at 45 degrees shifts it by 1, and
                    // at 60 degrees by about 0.577.
                    xyz5 = pnt + xyzDir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (pnt2 - pnt).Normalize();
                    xyz6 = pnt2 + xyzDir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (pnt - pnt2).Normalize();
                    p7 = NewPipe(p, pnt, xyz5);
                    p8 = NewPipe(p, pnt2, xyz6);
                }
                HYConduit hyconduit2 = new HYConduit(p2);
                XYZ xyz7 = (hyconduit2.EndXYZ + hyconduit2.StartXYZ) / 2.0;
                XYZ xyz8 = pnt + xyzDir * Math.Abs(distance);
                // xyz8 is the straight-across end and xyz7 the midpoint of the moved middle. The
                // sum exceeds xyz8-to-xyz7 only when xyz5 is not between them. Example: with pnt
                // and pnt2 2 apart, distance 1.5 at 45 degrees puts xyz5 past the midpoint and
                // triggers the prompt.
                if (xyz5.DistanceTo(xyz7) + xyz8.DistanceTo(xyz5) > xyz8.DistanceTo(xyz7) + 1e-06 || bIsGroupReCmdValue)
                {
                    // When the flag is already set, as on the retry, this block is entered but
                    // does nothing, so the retry skips the check and goes on to place elbows.
                    if (!bIsGroupReCmdValue)
                    {
                        FormPYSJWrong formPYSJWrong = new FormPYSJWrong("没有线路不接近的地方，选择第二种方式");
                        formPYSJWrong.Text = "提示";
                        if (formPYSJWrong.ShowDialog() == DialogResult.OK)
                        {
                            bIsGroupReCmdValue = true;
                            // Rolling back before recursing restores the unsplit conduit, so the
                            // retry looks it up again by the saved id instead of using the
                            // now-split pipe reference.
                            subTransaction.RollBack();
                            // The retry passes pi/2 and bIsNotXHPYJig false, so it reuses
                            // vecPyMove instead of running the jig again.
                            bool result = this.NewPipePIANYI(document.GetElementById(id) as Conduit, xyz1, xyz2, signedDistance, Math.PI / 2, model, ref dPyDis, ref vecPyMove, ref bIsGroupReCmdValue, isDirect, false);
                            document.Regenerate();
                            return result;
                        }
                        subTransaction.RollBack();
                        // When the user declines, everything done in this call is discarded and
                        // false is returned.
                        return false;
                    }
                }
                // The elbows are placed in order along the run: head to first link at pnt, first
                // link to middle, middle to second link, and second link to tail at pnt2.
                this.ConnectWithElbow(p, p7, pnt, pnt);
                this.ConnectWithElbow(p7, p2, xyz5, pnt);
                this.ConnectWithElbow(p2, p8, pnt2, xyz6);
                this.ConnectWithElbow(p8, p3, pnt2, pnt2);
                // succeeded becomes true only after all four elbows exist; an exception from any
                // earlier step leaves it false.
                succeeded = true;
                if (bIsGroupReCmdValue)
                {
                    document.Regenerate();
                }
            }
            catch (Exception)
            {
                // The catch discards the exception and passes false to SubTransactionSubCommit;
                // the finally block below still runs after it.
                this.SubTransactionSubCommit(subTransaction, false);
            }
            finally
            {
                // This finally block runs on every exit from the try, including the early returns
                // after RollBack and the exception path, and each time it passes true.
                this.SubTransactionSubCommit(subTransaction, true);
            }
            return succeeded;
        }
        /// <summary>
        /// Same two-point offset as the overload above, but the caller supplies the offset
        /// direction vecDir, so no jig is used and model, dPyDis and vecPyMove are only forwarded
        /// to the retry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewPipePIANYI(Conduit pipe, XYZ xyz1, XYZ xyz2, double distance, double angle, XYZ vecDir, string model, ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue, bool isDirect = false, bool bIsNotXHPYJig = true)
        {
            ElementId id = pipe.Id;
            bool succeeded = false;
            Document document = pipe.Document;
            LocationCurve locationCurve = pipe.Location as LocationCurve;
            Curve curve = locationCurve.Curve.Clone();

            SubTransaction subTransaction = new SubTransaction(document);
            try
            {
                subTransaction.Start();
                HYConduit hyconduit = new HYConduit(pipe);
                XYZ pointToProject = new XYZ(100.0, 100.0, 100.0);
                hyconduit.GetProject(pointToProject, true);
                XYZ xyz3 = hyconduit.CustomConnectorStart.Connector.CoordinateSystem.BasisX.Normalize();
                XYZ pointOnCurve = hyconduit.CustomConnectorStart.Connector.Origin + xyz3 * 10.0;
                if (!new HYCreatePipeHelper().judgePointIsAnotherLine(hyconduit.GetLocationCurve() as Line, pointOnCurve))
                {
                    xyz3 = -1.0 * xyz3.Normalize();
                }
                XYZ pnt = hyconduit.GetProject(xyz1, true);
                XYZ pnt2 = hyconduit.GetProject(xyz2, true);
                IList<Conduit> mEPCurveList = new List<Conduit>();
                mEPCurveList = hyconduit.Separate(pnt);
                Conduit p = null;
                Conduit p2 = null;
                Conduit p3 = null;
                Conduit p4 = null;
                new HYConduit(mEPCurveList.ElementAt(0));
                HYConduit p5 = new HYConduit(mEPCurveList.ElementAt(1));
                if (p5.IsPointOnCableTrayCurve(pnt2, 1E-06))
                {
                    p = mEPCurveList.ElementAt(0);
                    p4 = mEPCurveList.ElementAt(1);
                }
                else
                {
                    p = mEPCurveList.ElementAt(1);
                    p4 = mEPCurveList.ElementAt(0);
                }
                IList<Conduit> mEPCurveList2 = new List<Conduit>();
                HYConduit p6 = new HYConduit(p4);
                mEPCurveList2 = p6.Separate(pnt2);
                if (this.GetCenSerPoint(mEPCurveList2.ElementAt(0)).DistanceTo(pnt2) + this.GetCenSerPoint(mEPCurveList2.ElementAt(0)).DistanceTo(pnt) > this.GetCenSerPoint(mEPCurveList2.ElementAt(1)).DistanceTo(pnt2) + this.GetCenSerPoint(mEPCurveList2.ElementAt(1)).DistanceTo(pnt))
                {
                    p3 = mEPCurveList2.ElementAt(0);
                    p2 = mEPCurveList2.ElementAt(1);
                }
                else
                {
                    p3 = mEPCurveList2.ElementAt(1);
                    p2 = mEPCurveList2.ElementAt(0);
                }
                // vecDir is used unscaled, so the move equals vecDir times the distance magnitude,
                // and it is a pure distance only if vecDir has unit length.
                XYZ xyzDir = vecDir;
                Conduit p7 = null;
                Conduit p8 = null;
                XYZ xyz5 = null;
                XYZ xyz6 = null;
                // The sign of distance is dropped here and the magnitude goes to the retry, since
                // vecDir alone fixes the side.
                distance = Math.Abs(distance);
                ElementTransformUtils.MoveElement(document, p2.Id, xyzDir * Math.Abs(distance));
                if (angle == Math.PI / 2)
                {
                    xyz5 = pnt + xyzDir * Math.Abs(distance);
                    xyz6 = pnt2 + xyzDir * Math.Abs(distance);
                    p7 = NewPipe(p, pnt, xyz5);
                    p8 = NewPipe(p, pnt2, xyz6);
                }
                else
                {
                    xyz5 = pnt + xyzDir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (pnt2 - pnt).Normalize();
                    xyz6 = pnt2 + xyzDir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (pnt - pnt2).Normalize();
                    p7 = NewPipe(p, pnt, xyz5);
                    p8 = NewPipe(p, pnt2, xyz6);
                }
                HYConduit hyconduit2 = new HYConduit(p2);
                XYZ xyz7 = (hyconduit2.EndXYZ + hyconduit2.StartXYZ) / 2.0;
                XYZ xyz8 = pnt + xyzDir * Math.Abs(distance);
                // Same geometry check as in the overload above: a sloped end lying past the moved
                // middle's midpoint asks the user to retry at a right angle.
                if (xyz5.DistanceTo(xyz7) + xyz8.DistanceTo(xyz5) > xyz8.DistanceTo(xyz7) + 1e-06 || bIsGroupReCmdValue)
                {
                    if (!bIsGroupReCmdValue)
                    {
                        FormPYSJWrong formPYSJWrong = new FormPYSJWrong("没有线路不接近的地方，选择第二种方式");
                        formPYSJWrong.Text = "提示";
                        if (formPYSJWrong.ShowDialog() == DialogResult.OK)
                        {
                            bIsGroupReCmdValue = true;
                            subTransaction.RollBack();
                            // The retry keeps the caller's vecDir and passes bIsNotXHPYJig false,
                            // with angle set to pi/2.
                            bool result = this.NewPipePIANYI(document.GetElementById(id) as Conduit, xyz1, xyz2, distance, Math.PI / 2, vecDir, model, ref dPyDis, ref vecPyMove, ref bIsGroupReCmdValue, isDirect, false);
                            document.Regenerate();
                            return result;
                        }
                        subTransaction.RollBack();
                        return false;

                    }
                }
                this.ConnectWithElbow(p, p7, pnt, pnt);
                this.ConnectWithElbow(p7, p2, xyz5, pnt);
                this.ConnectWithElbow(p2, p8, pnt2, xyz6);
                this.ConnectWithElbow(p8, p3, pnt2, pnt2);
                succeeded = true;
                if (bIsGroupReCmdValue)
                {
                    document.Regenerate();
                }
            }
            catch (Exception ex)
            {
                this.SubTransactionSubCommit(subTransaction, false);
            }
            finally
            {
                this.SubTransactionSubCommit(subTransaction, true);
            }
            return succeeded;
        }
        /// <summary>
        /// Joins two conduits with an elbow by choosing, on each, the end connector nearer to a
        /// given point: xyz1 for pipe1 and xyz2 for pipe2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectWithElbow(Conduit pipe1, Conduit pipe2, XYZ xyz1, XYZ xyz2)
        {
            HYConduit hyconduit = new HYConduit(pipe1);
            HYConduit hyconduit2 = new HYConduit(pipe2);
            // Uses a strict less-than, so when both ends are equally far from xyz1 the end
            // connector is chosen.
            Connector origin = (hyconduit.CustomConnectorStart.Connector.Origin.DistanceTo(xyz1) < hyconduit.CustomConnectorEnd.Connector.Origin.DistanceTo(xyz1)) ? hyconduit.CustomConnectorStart.Connector : hyconduit.CustomConnectorEnd.Connector;
            Connector connector = (hyconduit2.CustomConnectorStart.Connector.Origin.DistanceTo(xyz2) < hyconduit2.CustomConnectorEnd.Connector.Origin.DistanceTo(xyz2)) ? hyconduit2.CustomConnectorStart.Connector : hyconduit2.CustomConnectorEnd.Connector;
            // NewElbowFitting edits the document, so callers must already be inside an open
            // transaction, as all three overloads are.
            pipe1.Document.Create.NewElbowFitting(origin, connector);
        }

		/// <summary>
		/// Offsets the conduit from one projected point onward: the part past xyz1 on the
		/// xyzDirection side is moved as a whole and joined to the head by a single link. Here
		/// xyzDirection is a second picked point and not a vector.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewPipePIANYI(Conduit pipe, XYZ xyz1, double distance, double angle, string model,XYZ xyzDirection, ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue, bool bIsNotXHPYJig = true)
        {
            ElementId id = pipe.Id;
            bool succeeded = false;
            Document document = pipe.Document;
            XYZ dirction = XYZ.Zero;
            // As in the two-point overload, a false bIsNotXHPYJig reuses the direction from an
            // earlier pick.
            if (!bIsNotXHPYJig)
            {
                dirction = vecPyMove;
            }
            LocationCurve locationCurve = pipe.Location as LocationCurve;
            Curve curve = locationCurve.Curve.Clone();


            if (!(model == Resource.PerpDirections))
            {
                if (bIsNotXHPYJig)
                {
                    double dPY = 0;
                    // The jig midpoint is taken between xyz1 and the second picked point
                    // xyzDirection.
                    XYZ midPos1 = (xyz1 + xyzDirection) / 2;
                    if (!MoveDirectionJigUtil.GetMepMoveDirAndDis(new UIDocument(pipe.Document), pipe, midPos1, ref dirction, ref dPY))
                    {
                        MessageBox.Show("请确定桥架与风管平行或垂直！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }

                    distance = dPY;
                    dPyDis = dPY;
                    vecPyMove = dirction;

                }
            }
            SubTransaction subTransaction = new SubTransaction(document);
            try
            {
                subTransaction.Start();

                HYConduit hyconduit = new HYConduit(pipe);
                XYZ xyz2 = hyconduit.CustomConnectorStart.Connector.CoordinateSystem.BasisX.Normalize();
                XYZ pointOnCurve = hyconduit.CustomConnectorStart.Connector.Origin + xyz2 * 10.0;
                if (!new HYCreatePipeHelper().judgePointIsAnotherLine(hyconduit.GetLocationCurve() as Line, pointOnCurve))
                {
                    xyz2 = -1.0 * xyz2.Normalize();
                }
                XYZ pnt = hyconduit.GetProject(xyz1, true);
                // vec is the second picked point projected onto the conduit, and it is used to
                // tell which split piece is the one to move.
                XYZ vec = hyconduit.GetProject(xyzDirection, true);
                IList<Conduit> mEPCurveList = new List<Conduit>();
                mEPCurveList = hyconduit.Separate(pnt);
                Conduit p = null;
                Conduit p3 = null;
                new HYConduit(mEPCurveList.ElementAt(0));
                HYConduit p5 = new HYConduit(mEPCurveList.ElementAt(1));
                // This first guess puts the piece containing vec as the moved part p3, but the
                // call below overrides it.
                if (p5.IsPointOnCableTrayCurve(vec, 1E-06))
                {
                    p = mEPCurveList.ElementAt(0);
                    p3 = mEPCurveList.ElementAt(1);
                }
                else
                {
                    p = mEPCurveList.ElementAt(1);
                    p3 = mEPCurveList.ElementAt(0);
                }
              
                MEPCurve a;
                MEPCurve a2;
                // This result replaces the head and tail chosen just above, so p and p3 end up as
                // GetOffsetCableTrays decides from pnt and vec.
                this.GetOffsetCableTrays(out a, out a2, mEPCurveList.Cast<MEPCurve>().ToList<MEPCurve>(), pnt, pnt + vec);
                p = (a as Conduit);
                p3 = (a2 as Conduit);

                XYZ xyzDir2 = null;
                if (model == Resource.PerpDirectionNormalTask)
                {
                    if (distance > 0.0)
                    {
                        xyzDir2 = dirction;
                    }
                    else
                    {
                        xyzDir2 = dirction;
                    }
                }
                if (model == Resource.PerpDirections)
                {
                    if (distance > 0.0)
                    {
                        xyzDir2 = this.CalculateOffsetDirection(curve, true);
                    }
                    else
                    {
                        xyzDir2 = this.CalculateOffsetDirection(curve, false);
                    }
                }
                Conduit p7 = null;

                XYZ xyz3 = null;
                double signedDistance = distance;
                distance = Math.Abs(distance);
                // The whole far piece p3 moves, so only one link from pnt to xyz3 is needed.
                ElementTransformUtils.MoveElement(document, p3.Id, xyzDir2 * Math.Abs(distance));
                if (angle == Math.PI / 2)
                {
                    xyz3 = pnt + xyzDir2 * Math.Abs(distance);
                    p7 = NewPipe(p, pnt, xyz3);
                }
                else
                {
                    // The sloped end is pulled along the run toward the projected second point by
                    // distance/tan(angle), as in the two-point case.
                    xyz3 = pnt + xyzDir2 * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (vec - pnt).Normalize();
                    p7 = NewPipe(p, pnt, xyz3);
                }
                HYConduit hyconduit2 = new HYConduit(p3);
                // The check here requires the link end xyz3 to lie on the moved piece's curve. The
                // prompt appears when it does not, unless a retry has already set the flag.
                if (!hyconduit2.IsPointOnCableTrayCurve(xyz3) || bIsGroupReCmdValue)
                {
                    if (!bIsGroupReCmdValue)
                    {
                        FormPYSJWrong formPYSJWrong = new FormPYSJWrong("没有线路接近的地方，选择第二种方式");
                        formPYSJWrong.Text = "提示";
                        if (formPYSJWrong.ShowDialog() == DialogResult.OK)
                        {
                            bIsGroupReCmdValue = true;
                            subTransaction.RollBack();
                            // The retry rolls back first, then reloads the conduit by id and
                            // passes the signed distance, pi/2 and the reused direction.
                            bool result = this.NewPipePIANYI(document.GetElementById(id) as Conduit, xyz1, signedDistance, Math.PI / 2, model, xyzDirection, ref dPyDis, ref vecPyMove, ref bIsGroupReCmdValue, false);
                            document.Regenerate();
                            return result;
                        }
                        subTransaction.RollBack();
                        return false;
                    }
                }
                // Two elbows are placed: head to link at pnt, then link to the moved piece, using
                // the moved piece's end nearest pnt.
                this.ConnectWithElbow(p, p7, pnt, pnt);
                this.ConnectWithElbow(p7, p3, xyz3, pnt);
                
                succeeded = true;
                if (bIsGroupReCmdValue)
                {
                    document.Regenerate();
                }
            }
            catch (Exception ex)
            {
                this.SubTransactionSubCommit(subTransaction, false);
            }
            finally
            {
                this.SubTransactionSubCommit(subTransaction, true);
            }
            return succeeded;
        }

        
    }

}
