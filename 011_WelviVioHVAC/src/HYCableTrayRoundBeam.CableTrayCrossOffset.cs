/*
 * Builds offset crossings for four cable trays. Each tray is cut at a picked point, one piece of
 * each is lifted or lowered, and the gap is bridged by a vertical or sloped link tray with two
 * elbows. NewCableTrayPIANYICross runs the whole edit inside one SubTransaction. It uses HYPiping
 * for projection, splitting and connector lookup, BradaDor to create the link trays, and
 * newCableTrayElbowUtils for every elbow. The moved pieces are shifted and the document
 * regenerated before any link tray or elbow is made, so connector positions already reflect the
 * new geometry. The remaining methods rotate a tray about its axis, read a conduit size parameter,
 * and join two conduits with an elbow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.ApplicationServices;
using WelviVio.Controls;
using System.Windows.Forms;
using WelviVio.Revit;
using Autodesk.Revit.DB.Electrical;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public partial class HYCableTrayRoundBeam
    {
        #region 铜排三通等-上
        /// <summary>
        /// Offsets four distinct trays by |distance| (Revit internal units) at their pick points,
        /// using angle in radians for the link slope. For trays 1 and 2 the moved piece is chosen
        /// relative to both pick points. For trays 3 and 4 it is chosen relative to familyInstance,
        /// whose Location must be a LocationPoint. The Document comes from pipe1, so all four trays
        /// are expected to be in it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NewCableTrayPIANYICross(CableTray pipe1, XYZ ptPick1, CableTray pipe2, XYZ ptPick2, CableTray pipe3, XYZ ptPick3, CableTray pipe4, XYZ ptPick4, double distance, double angle, Autodesk.Revit.DB.FamilyInstance familyInstance, bool bIsSJPY = true)
        {
            Document doc = pipe1.Document;
            // Created here but started only inside the try, so the early returns from the spacing
            // prompt leave it unstarted.
            SubTransaction transaction = new SubTransaction(doc);

            // Spacing below three tray widths triggers a prompt. Yes clamps the value to three
            // widths and keeps the sign, so with width 0.5 and distance -0.8 it becomes -1.5,
            // while 0 becomes +1.5. No keeps the original value, and any other answer aborts.
            if (System.Math.Abs(distance) < 3 * pipe1.Width)
            {
                DialogResult result = BelbeTec.Show("当前排布间距为0，是否按照最小间距3倍桥架宽度进行排布?", MessageBoxButtons.YesNo);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    if (distance < 0)
                    {
                        distance = -3 * pipe1.Width;
                    }
                    else
                    {
                        distance = 3 * pipe1.Width;
                    }
                }
                else if (result != System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
            }

            try
            {
                transaction.Start();

                // All six pairwise Id comparisons must differ. Otherwise the same tray would be
                // split and moved more than once.
                if (pipe1.Id != pipe2.Id && pipe1.Id != pipe3.Id && pipe1.Id != pipe4.Id && pipe2.Id != pipe3.Id && pipe2.Id != pipe4.Id && pipe3.Id != pipe4.Id)
                {
                    HYPiping<CableTray> pipingOne = new HYPiping<CableTray>(pipe1, ptPick1);
                    HYPiping<CableTray> pipingTwo = new HYPiping<CableTray>(pipe2, ptPick2);
                    HYPiping<CableTray> pipingThree = new HYPiping<CableTray>(pipe3, ptPick3);
                    HYPiping<CableTray> pipingFour = new HYPiping<CableTray>(pipe4, ptPick4);

                    // Each pick point is projected onto its own tray's curve. That projection is
                    // both the cut location and the base of the link tray.
                    XYZ projected = pipingOne.GetProject(ptPick1);
                    XYZ projectet2 = pipingTwo.GetProject(ptPick2);
                    XYZ projectet3 = pipingThree.GetProject(ptPick3);
                    XYZ projectet4 = pipingFour.GetProject(ptPick4);

                    // A fixed reference point is projected onto tray 1 to derive a horizontal side
                    // direction. Another point is substituted when the first lies on the tray's
                    // own curve, since a zero vector cannot be normalized.
                    XYZ pointForLine = new XYZ(100, 100, 100);
                    if (pipingOne.IsPointOnPipingCurve(pointForLine))
                    {
                        pointForLine = new XYZ(177, 258, 0);
                    }

                    XYZ pointProject = pipingOne.GetProject(pointForLine, false);
                    XYZ dir4 = new XYZ(pointForLine.X, pointForLine.Y, pointProject.Z);
                    XYZ sideDir = (dir4 - pointProject).Normalize();
                    XYZ pointGet = pipingOne.StartConnector.Connector.Origin + sideDir * 10.0;


                    if (!new HYCreatePipeHelper().judgePointIsAnotherLine(pipingOne.GetLocationCurve() as Line, pointGet))
                    {
                        sideDir = -1 * sideDir.Normalize();
                    }

                    // A positive distance lifts the moved pieces (+Z). Zero or a negative distance
                    // lowers them.
                    XYZ direction = null;
                    if (distance > 0)
                    {
                        direction = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        direction = new XYZ(0, 0, -1);
                    }

                    // Each Separate call is expected to yield exactly two pieces. The code reads
                    // indices 0 and 1 only.
                    List<CableTray> cp1 = pipingOne.Separate(projected);
                    List<CableTray> cp2 = pipingTwo.Separate(projectet2);
                    List<CableTray> cp3 = pipingThree.Separate(projectet3);
                    List<CableTray> cp4 = pipingFour.Separate(projectet4);

                    CableTray cpOne1 = null;
                    CableTray cpTwo1 = null;
                    CableTray cpThree1 = null;
                    CableTray cpFour1 = null;
                    CableTray cpOne2 = null;
                    CableTray cpTwo2 = null;
                    CableTray cpThree2 = null;
                    CableTray cpFour2 = null;

                    #region one
                    // The piece whose centre point, as returned by GetCenSerPoint, has the larger
                    // summed distance to both pick points stays put as cpOne1. The nearer piece
                    // becomes cpTwo1 and is moved. Tray 2 below uses the same test with the points
                    // swapped.
                    if (GetCenSerPoint(cp1.ElementAt(0)).DistanceTo(projected) + GetCenSerPoint(cp1.ElementAt(0)).DistanceTo(projectet2) > GetCenSerPoint(cp1.ElementAt(1)).DistanceTo(projected) + GetCenSerPoint(cp1.ElementAt(1)).DistanceTo(projectet2))
                    {
                        cpOne1 = cp1.ElementAt(0);
                        cpTwo1 = cp1.ElementAt(1);
                    }
                    else
                    {
                        cpOne1 = cp1.ElementAt(1);
                        cpTwo1 = cp1.ElementAt(0);
                    }

                    if (GetCenSerPoint(cp2.ElementAt(0)).DistanceTo(projectet2) + GetCenSerPoint(cp2.ElementAt(0)).DistanceTo(projected) > GetCenSerPoint(cp2.ElementAt(1)).DistanceTo(projectet2) + GetCenSerPoint(cp2.ElementAt(1)).DistanceTo(projected))
                    {
                        cpOne2 = cp2.ElementAt(0);
                        cpTwo2 = cp2.ElementAt(1);
                    }
                    else
                    {
                        cpOne2 = cp2.ElementAt(1);
                        cpTwo2 = cp2.ElementAt(0);
                    }

                    // For trays 3 and 4 the reference is the family instance location instead of
                    // the other pick point. The piece nearer to it is the one that gets moved.
                    if (GetCenSerPoint(cp3.ElementAt(0)).DistanceTo(projectet3) + GetCenSerPoint(cp3.ElementAt(0)).DistanceTo((familyInstance.Location as LocationPoint).Point) > GetCenSerPoint(cp3.ElementAt(1)).DistanceTo(projectet3) + GetCenSerPoint(cp3.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                    {
                        cpThree1 = cp3.ElementAt(0);
                        cpThree2 = cp3.ElementAt(1);
                    }
                    else
                    {
                        cpThree1 = cp3.ElementAt(1);
                        cpThree2 = cp3.ElementAt(0);
                    }

                    if (GetCenSerPoint(cp4.ElementAt(0)).DistanceTo(projectet4) + GetCenSerPoint(cp4.ElementAt(0)).DistanceTo((familyInstance.Location as LocationPoint).Point) > GetCenSerPoint(cp4.ElementAt(1)).DistanceTo(projectet4) + GetCenSerPoint(cp4.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                    {
                        cpFour1 = cp4.ElementAt(0);
                        cpFour2 = cp4.ElementAt(1);
                    }
                    else
                    {
                        cpFour1 = cp4.ElementAt(1);
                        cpFour2 = cp4.ElementAt(0);
                    }
                    #endregion
                    // Only the second piece of each tray is moved. The first pieces keep their
                    // original ends at the projected points.
                    List<ElementId> pipeIds = new List<ElementId>();
                    pipeIds.Add(cpTwo1.Id);
                    pipeIds.Add(cpTwo2.Id);
                    pipeIds.Add(cpThree2.Id);
                    pipeIds.Add(cpFour2.Id);

                    distance = System.Math.Abs(distance);

                    //桥架三通方案，移动四根桥架
                    ElementTransformUtils.MoveElements(doc, pipeIds, direction * System.Math.Abs(distance));
                    // Regenerate updates the moved pieces' curves and connectors before the link
                    // trays are placed against them.
                    doc.Regenerate();


                    CableTray cp251 = null;
                    CableTray cp261 = null;
                    CableTray cp271 = null;
                    CableTray cp281 = null;
                    XYZ newpoint1 = null;
                    XYZ newpoint2 = null;
                    XYZ newpoint3 = null;
                    XYZ newpoint4 = null;
                    // At exactly a right angle the link tray is vertical, from the projected point
                    // straight up or down by the distance.
                    if (angle == System.Math.PI / 2)
                    {
                        newpoint1 = projected + direction * System.Math.Abs(distance);
                        newpoint2 = projectet2 + direction * System.Math.Abs(distance);
                        newpoint3 = projectet3 + direction * System.Math.Abs(distance);
                        newpoint4 = projectet4 + direction * System.Math.Abs(distance);
                        cp251 = BradaDor.NewMepCurve(cpOne1, projected, newpoint1) as CableTray;
                        cp261 = BradaDor.NewMepCurve(cpOne2, projectet2, newpoint2) as CableTray;
                        cp271 = BradaDor.NewMepCurve(cpThree1, projectet3, newpoint3) as CableTray;
                        cp281 = BradaDor.NewMepCurve(cpFour1, projectet4, newpoint4) as CableTray;
                    }
                    else
                    {
                        // For other angles the link's far end also runs horizontally by distance /
                        // tan(angle), along the moved piece's direction away from the cut. For
                        // example, distance 3 and angle π/4 give a horizontal run of 3, which is a
                        // 45° slope.
                        newpoint1 = projected + direction * System.Math.Abs(distance) + System.Math.Abs(distance) / System.Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(cpTwo1, projected).Normalize();
                        newpoint2 = projectet2 + direction * System.Math.Abs(distance) + System.Math.Abs(distance) / System.Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(cpTwo2, projectet2).Normalize();
                        newpoint3 = projectet3 + direction * System.Math.Abs(distance) + System.Math.Abs(distance) / System.Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(cpThree2, projectet3).Normalize();
                        newpoint4 = projectet4 + direction * System.Math.Abs(distance) + System.Math.Abs(distance) / System.Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(cpFour2, projectet4).Normalize();
                        cp251 = BradaDor.NewMepCurve(cpOne1, projected, newpoint1) as CableTray;
                        cp261 = BradaDor.NewMepCurve(cpOne2, projectet2, newpoint2) as CableTray;
                        cp271 = BradaDor.NewMepCurve(cpThree1, projectet3, newpoint3) as CableTray;
                        cp281 = BradaDor.NewMepCurve(cpFour1, projectet4, newpoint4) as CableTray;
                    }
                    HYPiping<CableTray> cp252piping = new HYPiping<CableTray>(cpTwo1);
                    HYPiping<CableTray> cp262piping = new HYPiping<CableTray>(cpTwo2);
                    HYPiping<CableTray> cp272piping = new HYPiping<CableTray>(cpThree2);
                    HYPiping<CableTray> cp282piping = new HYPiping<CableTray>(cpFour2);

                    // Each link end must land on the moved piece's curve. If any does not, the
                    // user is asked whether to continue, and anything but Yes rolls back and
                    // returns.
                    if (!cp252piping.IsPointOnPipingCurve(newpoint1) || !cp262piping.IsPointOnPipingCurve(newpoint2) || !cp272piping.IsPointOnPipingCurve(newpoint3) || !cp282piping.IsPointOnPipingCurve(newpoint4))
                    {
                        if (System.Windows.Forms.MessageBox.Show("请检查，待连接的管道可能不符合要求，是否继续?", "IXTETIA", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                        {
                            transaction.RollBack();
                            return;
                        }
                    }

                    // First elbow joins the stationary piece and the link tray, both taking the
                    // connector nearest the cut point.
                    newCableTrayElbowUtils(cpOne1, cp251, projected, projected);
                    // Second elbow takes the link's connector nearest its far end and the moved
                    // piece's connector nearest the original cut point. After the vertical shift,
                    // that is still the moved piece's inner end.
                    newCableTrayElbowUtils(cp251, cpTwo1, newpoint1, projected);

                    newCableTrayElbowUtils(cpOne2, cp261, projectet2, projectet2);
                    newCableTrayElbowUtils(cp261, cpTwo2, newpoint2, projectet2);

                    newCableTrayElbowUtils(cpThree1, cp271, projectet3, projectet3);
                    newCableTrayElbowUtils(cp271, cpThree2, newpoint3, projectet3);

                    newCableTrayElbowUtils(cpFour1, cp281, projectet4, projectet4);
                    newCableTrayElbowUtils(cp281, cpFour2, newpoint4, projectet4);
                }
                else
                {
                    BelbeTec.Show("四根空调水管管线必须各不相同.");
                    return;
                }
            }
            catch (Exception)
            {
                // The exception path passes false to SubTransactionSubCommit.
                SubTransactionSubCommit(transaction, false);
                return;
            }
            finally
            {
                // The finally block passes true to SubTransactionSubCommit. It runs on every exit
                // from the try, including the returns and the catch.
                SubTransactionSubCommit(transaction, true);
            }
        }
        /// <summary>
        /// Turns the tray a quarter turn (π/2) about its own location line, changing its
        /// orientation around its axis. The tray's Location must be a LocationCurve whose curve is
        /// a Line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Rotate90(Document doc, CableTray cableTray)
        {
            Line axis = (cableTray.Location as LocationCurve).Curve as Line;
            ElementTransformUtils.RotateElement(
            doc, cableTray.Id, axis, Math.PI / 2);
        }
        /// <summary>
        /// Returns the raw value of the conduit's RBS_CONDUIT_DIAMETER_PARAM parameter in Revit
        /// internal units, with no halving or conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        double GetRadius(Conduit e)
        {
            return e.GetParameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM).AsDouble();
        }
        /// <summary>
        /// Joins two conduits with an elbow fitting. It uses the connector on pipe001 closest to
        /// input1 and the connector on pipe002 closest to input2, as selected by
        /// HYPiping.GetCloseConnector.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void newConduitElbowUtils(Conduit pipe001, Conduit pipe002, XYZ input1, XYZ input2)
        {
            HYPiping<Conduit> pipingOne = new HYPiping<Conduit>(pipe001);
            HYPiping<Conduit> pipingTwo = new HYPiping<Conduit>(pipe002);
            pipe001.Document.Create.NewElbowFitting(pipingOne.GetCloseConnector(input1, false), pipingTwo.GetCloseConnector(input2, false));
        }
        /// <summary>
        /// Cable tray counterpart of the conduit elbow helper. The crossing method calls it twice
        /// per tray, and both trays must already be positioned so that their chosen connectors
        /// meet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void newCableTrayElbowUtils(CableTray pipe001, CableTray pipe002, XYZ input1, XYZ input2)
        {
            HYPiping<CableTray> pipingOne = new HYPiping<CableTray>(pipe001);
            HYPiping<CableTray> pipingTwo = new HYPiping<CableTray>(pipe002);
            pipe001.Document.Create.NewElbowFitting(pipingOne.GetCloseConnector(input1, false), pipingTwo.GetCloseConnector(input2, false));
        }
        #endregion

    }
}
