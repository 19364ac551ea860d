/*
 * Adds two methods to the partial class that reroute cable trays in a Revit document, each inside
 * its own SubTransaction, so a transaction must already be open. NewPipePIANYI splits one tray at
 * two projected pick points, moves the middle piece sideways, draws two link trays and joins the
 * four pieces with elbows. If its geometry check fails, it can roll back and call itself again
 * with a right angle. NewCableTrayElbowPIANYI splits two different trays, deletes the pieces
 * between the picks, and joins the kept pieces through two new trays that meet where two unbound
 * lines cross.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using WelviVio.Revit;
using WelviVio.HVAC;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public partial class HYCableTrayRoundBeam
    {
        /// <summary>
        /// Returns true once the offset is built. The ref parameters pass state out and back in:
        /// dPyDis and vecPyMove receive the distance and direction picked interactively, and
        /// bIsGroupReCmdValue, once true, skips the confirmation dialog and forces the elbow build.
        /// With bIsNotXHPYJig false, the incoming vecPyMove is used instead of asking the user.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewPipePIANYI(CableTray pipe, XYZ xyz1, XYZ xyz2, double distance, double angle, string model, ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue, bool isDirect = false, bool bIsNotXHPYJig = true)
        {
            // The id is kept so the retry after a rollback can fetch the tray again from the
            // document, because the split replaces the element this reference points to.
            ElementId id = pipe.Id;
            bool result = false;
            Document doc = pipe.Document;
            XYZ vecMove = XYZ.Zero;
            if (!bIsNotXHPYJig)
            {
                vecMove = vecPyMove;
            }
            // The curve is cloned before any split, so the offset direction below is worked out
            // from the tray's original, unsplit geometry.
            Curve curve = (pipe.Location as LocationCurve).Curve.Clone();
            // The user is asked for a direction and distance only when the call is not direct and
            // the model is not the value looked up by key 4656. That model derives its own
            // direction later.
            if (!isDirect && model != ObfuscationDictionary.Get(4656))
            {
                if (bIsNotXHPYJig)
                {
                    double dis = 0;
                    // The midpoint of the two picks is the reference point for choosing the move
                    // direction.
                    XYZ quDian = (xyz1 + xyz2) / 2;
                    if (!WelviVio.HVAC.DuctSideAirVent.MoveDirectionJigUtil.GetMepMoveDirAndDis(new UIDocument(pipe.Document), pipe as MEPCurve, quDian, ref vecMove, ref dis))
                    {
                        System.Windows.Forms.MessageBox.Show(ObfuscationDictionary.Get(8878), ObfuscationDictionary.Get(6014), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                        return false;
                    }
                    // The picked distance replaces the argument and is also returned through the
                    // ref parameters, so a retry can reuse it without asking again.
                    distance = dis;
                    dPyDis = dis;
                    vecPyMove = vecMove;
                }
            }
            SubTransaction subTransaction = new SubTransaction(doc);
            try
            {
                subTransaction.Start();
                HYCableTray pipe1 = new HYCableTray(pipe);
                ElementId typeId = pipe.GetTypeId();
                XYZ startBasis = pipe1.CustomConnectorStart.Connector.CoordinateSystem.BasisX.Normalize();
                XYZ outerPoint = pipe1.CustomConnectorStart.Connector.Origin + startBasis * 10;
                if (!new HYCreatePipeHelper().judgePointIsAnotherLine(pipe1.GetLocationCurve() as Line, outerPoint))
                {
                    startBasis = -1 * startBasis.Normalize();
                }
                // Both picks are projected onto the tray's curve, so the split points and all
                // derived points lie on its axis.
                XYZ projention1 = pipe1.GetProject(xyz1, true);
                XYZ projention2 = pipe1.GetProject(xyz2, true);
                System.Collections.Generic.IList<CableTray> cableTrays = new System.Collections.Generic.List<CableTray>();
                cableTrays = pipe1.Separate(projention1);
                CableTray cableTray1 = null;
                CableTray cableTray2 = null;
                CableTray cableTray3 = null;
                CableTray cableTray4 = null;
                HYCableTray pipe11 = new HYCableTray(cableTrays.ElementAt(0));
                HYCableTray pipe2 = new HYCableTray(cableTrays.ElementAt(1));
                // The piece that contains the second projection lies between the picks and is
                // split again. The other piece, cableTray1, is one outer end that stays in place.
                if (pipe2.IsPointOnCableTrayCurve(projention2, 1e-06))
                {
                    cableTray1 = cableTrays.ElementAt(0);
                    cableTray4 = cableTrays.ElementAt(1);
                }
                else
                {
                    cableTray1 = cableTrays.ElementAt(1);
                    cableTray4 = cableTrays.ElementAt(0);
                }
                List<CableTray> cableTray22 = new List<CableTray>();
                cableTray22 = new HYPiping<CableTray>(cableTray4).Separate(projention2);
                // Of the two new pieces, the one whose centre is farther from both projections in
                // total is the outer end, cableTray3; the other, cableTray2, is the middle piece
                // to move. Example: with projections at x=0 and x=10, a piece centred at x=5 sums
                // to 10 and one at x=15 sums to 20, so the x=15 piece becomes cableTray3.
                if (GetCenSerPoint(cableTray22.ElementAt(0)).DistanceTo(projention2) + GetCenSerPoint(cableTray22.ElementAt(0)).DistanceTo(projention1) > GetCenSerPoint(cableTray22.ElementAt(1)).DistanceTo(projention2) + GetCenSerPoint(cableTray22.ElementAt(1)).DistanceTo(projention1))
                {
                    cableTray3 = cableTray22.ElementAt(0);
                    cableTray2 = cableTray22.ElementAt(1);
                }
                else
                {
                    cableTray3 = cableTray22.ElementAt(1);
                    cableTray2 = cableTray22.ElementAt(0);
                }
                XYZ vertex = null;
                // vertex is the unit offset direction: the user's vector for one model, or a side
                // of the original curve chosen by the sign of distance for the other.
                if (model == ObfuscationDictionary.Get(4978))
                {
                    if (distance > 0)
                    {
                        vertex = vecMove;
                    }
                    else
                    {
                        vertex = vecMove;
                    }
                }
                if (model == ObfuscationDictionary.Get(4656))
                {
                    if (distance > 0)
                    {
                        vertex = CalculateOffsetDirection(curve, true);
                    }
                    else
                    {
                        vertex = CalculateOffsetDirection(curve, false);
                    }
                }
                CableTray ptAddpipe1 = null;
                CableTray ptAddpipe2 = null;
                XYZ point1 = null;
                XYZ point2 = null;
                // From here distance is unsigned; its sign chooses the vector above and is kept
                // for a retry.
                double signedDistance = distance;
                distance = Math.Abs(distance);
                // The middle piece is shifted by the offset; the link trays below are drawn to its
                // new ends.
                ElementTransformUtils.MoveElement(doc, cableTray2.Id, vertex * Math.Abs(distance));
                // Only an angle of exactly π/2 gives perpendicular links. Otherwise each link's
                // far end is pulled toward the middle by distance/tan(angle). Example: distance 1
                // and angle π/4 pull each end 1 unit inward, giving 45° links.
                if (angle == Math.PI / 2)
                {
                    point1 = projention1 + vertex * Math.Abs(distance);
                    point2 = projention2 + vertex * Math.Abs(distance);
                    // cableTray1 is passed for both new links, and the links run from each
                    // projection to its offset point.
                    ptAddpipe1 = NewPipe(cableTray1, projention1, point1);
                    ptAddpipe2 = NewPipe(cableTray1, projention2, point2);
                }
                else
                {
                    point1 = projention1 + vertex * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (projention2 - projention1).Normalize();
                    point2 = projention2 + vertex * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (projention1 - projention2).Normalize();
                    ptAddpipe1 = NewPipe(cableTray1, projention1, point1);
                    ptAddpipe2 = NewPipe(cableTray1, projention2, point2);
                }
                HYCableTray add1 = new HYCableTray(ptAddpipe1);
                HYCableTray move2 = new HYCableTray(cableTray2);
                HYCableTray add2 = new HYCableTray(ptAddpipe2);
                // When the links are vertical, they are turned about their axis to line up with
                // the moved piece: by 90° if that piece runs along X, or by π/2 minus its angle to
                // X if it runs along neither X nor Y.
                if (add1.IsZAxis() && move2.IsXAxis())
                {
                    add1.Rotate90();
                    add2.Rotate90();
                }
                else if (add1.IsZAxis() && !move2.IsYAxis())
                {
                    double angle1 = move2.GetXAxisAngle();
                    add1.Rotate(Math.PI / 2 - angle1);
                    add2.Rotate(Math.PI / 2 - angle1);
                }
                if (add1.IsZAxis())
                {
                    IList<Connector> add1Connectors = add1.GetAppropriateConnector(move2.CableTray);
                    // When BasisY of one facing connector equals BasisZ of the other, the link is
                    // turned a half turn. The same test is made for the second link.
                    if (add1Connectors != null && add1Connectors.Count > 1 && add1Connectors[0].CoordinateSystem.BasisY.IsAlmostEqualTo(add1Connectors[1].CoordinateSystem.BasisZ))
                    {
                        add1.Rotate(Math.PI);
                    }
                    IList<Connector> add2Connectors = add2.GetAppropriateConnector(move2.CableTray);
                    if (add2Connectors != null && add2Connectors.Count > 1 && add2Connectors[0].CoordinateSystem.BasisY.IsAlmostEqualTo(add2Connectors[1].CoordinateSystem.BasisZ))
                    {
                        add2.Rotate(Math.PI);
                    }
                }
                // Regenerate so the moved tray's end points are read after the move.
                doc.Regenerate();
                HYCableTray pipe3 = new HYCableTray(cableTray2);
                XYZ midPoint1 = ((pipe3.EndXYZ + pipe3.StartXYZ) / 2);
                XYZ midPoint2 = projention1 + vertex * Math.Abs(distance);
                // Checks that point1 lies on the segment from the shifted first projection to the
                // moved piece's midpoint. Example: with projections 10 apart, that segment is 5
                // long, so distance 10 at 30° pulls the end in about 17.3 and fails the check.
                if (point1.DistanceTo(midPoint1) + midPoint2.DistanceTo(point1) > midPoint2.DistanceTo(midPoint1) + 1e-06 || bIsGroupReCmdValue)
                {
                    // On a failed check, the user is asked first. Once the flag is set, the elbows
                    // are built despite the check.
                    if (!bIsGroupReCmdValue)
                    {
                        FormPYSJWrong form = new FormPYSJWrong(ObfuscationDictionary.Get(9078))
                        {
                            Text = ObfuscationDictionary.Get(6014)
                        };
                        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // On OK, everything in this subtransaction is undone and the method
                            // runs again with a right angle. It gets the signed distance, so the
                            // side chosen from the sign stays the same, and bIsNotXHPYJig false,
                            // so the saved direction is reused without asking again.
                            bIsGroupReCmdValue = true;
                            subTransaction.RollBack();
                            bool b = NewPipePIANYI(doc.GetElementById(id) as CableTray, xyz1, xyz2, signedDistance, Math.PI / 2, model, ref dPyDis, ref vecPyMove, ref bIsGroupReCmdValue, isDirect, false);
                            doc.Regenerate();
                            return b;
                        }
                        else
                        {
                            // On cancel, the subtransaction is undone and no change remains.
                            subTransaction.RollBack();
                            return false;
                        }
                    }
                    HYCableTrayConnect connect = new HYCableTrayConnect();
                    // Elbows are chained in order along the run: outer end to first link, first
                    // link to the moved piece, the moved piece to second link, and second link to
                    // the other outer end.
                    connect.NewElbowFitting(new List<CableTray>() { cableTray1, ptAddpipe1 });
                    CreateElbowBetweenMep(ptAddpipe1, cableTray2, point1, projention1);
                    CreateElbowBetweenMep(cableTray2, ptAddpipe2, projention2, point2);
                    connect.NewElbowFitting(new List<CableTray>() { ptAddpipe2, cableTray3 });
                    result = true;
                    doc.Regenerate();
                    return result;
                }
                else
                {
                    #region 简单打弯处理
                    HYCableTrayConnect connect = new HYCableTrayConnect();
                    connect.NewElbowFitting(new List<CableTray>() { cableTray1, ptAddpipe1 });
                    CreateElbowBetweenMep(ptAddpipe1, cableTray2, point1, projention1);
                    CreateElbowBetweenMep(cableTray2, ptAddpipe2, projention2, point2);
                    connect.NewElbowFitting(new List<CableTray>() { ptAddpipe2, cableTray3 });
                    result = true;
                    return result;
                    #endregion
                }
            }
            catch (Exception)
            {
                SubTransactionSubCommit(subTransaction, false);
                return result;
            }
            finally
            {
                SubTransactionSubCommit(subTransaction, true);
            }
        }
        /// <summary>
        /// Joins two different trays with a corner. Each is cut at its pick, the pieces between the
        /// picks are removed, and two new trays run from the picks to the point where they meet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NewCableTrayElbowPIANYI(CableTray duct1, XYZ ptPick1, CableTray duct2, XYZ ptPick2, double distance, double angle)
        {
            Document doc = duct1.Document;
            SubTransaction st = new SubTransaction(doc);
            try
            {
                st.Start();
                // Picking the same tray twice only shows a message and changes nothing.
                if (duct1.Id != duct2.Id)
                {
                    HYPiping<CableTray> pipe1 = new HYPiping<CableTray>(duct1, ptPick1);
                    HYPiping<CableTray> pipe2 = new HYPiping<CableTray>(duct2, ptPick2);
                    XYZ ptPick11 = pipe1.GetProject(ptPick1);
                    XYZ ptPick22 = pipe2.GetProject(ptPick2);
                    List<CableTray> cableTrayList1 = pipe1.Separate(ptPick11);
                    List<CableTray> cableTrayList2 = pipe2.Separate(ptPick22);
                    CableTray cableTray1 = null;
                    CableTray cableTray2 = null;
                    CableTray cableTray3 = null;
                    CableTray cableTray4 = null;
                    // For each tray, the piece whose centre is farther from both picks in total is
                    // kept (cableTray1, cableTray3); the nearer piece faces the other tray and is
                    // deleted.
                    if (GetCenSerPoint(cableTrayList1.ElementAt(0)).DistanceTo(ptPick11) + GetCenSerPoint(cableTrayList1.ElementAt(0)).DistanceTo(ptPick22) > GetCenSerPoint(cableTrayList1.ElementAt(1)).DistanceTo(ptPick11) + GetCenSerPoint(cableTrayList1.ElementAt(1)).DistanceTo(ptPick22))
                    {
                        cableTray1 = cableTrayList1.ElementAt(0);
                        cableTray2 = cableTrayList1.ElementAt(1);
                    }
                    else
                    {
                        cableTray1 = cableTrayList1.ElementAt(1);
                        cableTray2 = cableTrayList1.ElementAt(0);
                    }
                    if (GetCenSerPoint(cableTrayList2.ElementAt(0)).DistanceTo(ptPick22) + GetCenSerPoint(cableTrayList2.ElementAt(0)).DistanceTo(ptPick11) > GetCenSerPoint(cableTrayList2.ElementAt(1)).DistanceTo(ptPick22) + GetCenSerPoint(cableTrayList2.ElementAt(1)).DistanceTo(ptPick11))
                    {
                        cableTray3 = cableTrayList2.ElementAt(0);
                        cableTray4 = cableTrayList2.ElementAt(1);
                    }
                    else
                    {
                        cableTray3 = cableTrayList2.ElementAt(1);
                        cableTray4 = cableTrayList2.ElementAt(0);
                    }
                    // Regenerate after deleting so the kept pieces' geometry is current before
                    // their directions are read.
                    doc.DeleteElement(cableTray2);
                    doc.DeleteElement(cableTray4);
                    doc.Regenerate();
                    // Each line starts at one pick and follows the other tray's kept direction.
                    // Their crossing is the corner, so each new tray runs parallel to the opposite
                    // tray.
                    Line line1 = Autodesk.Revit.DB.Line.CreateUnbound(ptPick11, ((cableTray3.Location as LocationCurve).Curve as Autodesk.Revit.DB.Line).Direction);
                    Line line2 = Autodesk.Revit.DB.Line.CreateUnbound(ptPick22, ((cableTray1.Location as LocationCurve).Curve as Autodesk.Revit.DB.Line).Direction);
                    IntersectionResultArray results = new IntersectionResultArray();
                    SetComparisonResult result = ((Curve)line1).Intersect(line2, out results);
                    // If the lines do not meet, the subtransaction is rolled back and no
                    // new trays are drawn.
                    XYZ intersect = null;
                    if (result != SetComparisonResult.Disjoint)
                    {
                        if (results != null && !results.IsEmpty)
                        {
                            intersect = results[0].XYZPoint;
                        }
                    }
                    if (intersect == null)
                    {
                        SubTransactionSubCommit(st, false);
                        return;
                    }
                    CableTray newCableTray1 = null;
                    CableTray newCableTray2 = null;
                    // Each new tray runs from its pick to the corner, with the kept piece of the
                    // same tray passed as the first argument.
                    newCableTray1 = BradaDor.NewMepCurve(cableTray1, ptPick11, intersect) as CableTray;
                    newCableTray2 = BradaDor.NewMepCurve(cableTray3, ptPick22, intersect) as CableTray;
                    // Three elbows are made: one at each pick joining the kept piece to its new
                    // tray, and one at the corner joining the two new trays.
                    CreateElbowBetweenMep(cableTray1, newCableTray1, ptPick11, ptPick11);
                    CreateElbowBetweenMep(cableTray3, newCableTray2, ptPick22, ptPick22);
                    CreateElbowBetweenMep(newCableTray1, newCableTray2, intersect, intersect);
                }
                else
                {
                    WelviVio.Controls.BelbeTec.Show(ObfuscationDictionary.Get(9020));
                }
            }
            catch (Exception)
            {
                SubTransactionSubCommit(st, false);
                return;
            }
            finally
            {
                SubTransactionSubCommit(st, true);
            }
        }
    }
}
