/*
 * Builds two conduit layouts between a pair of picked conduits inside a Revit subtransaction: a
 * jog that lifts or sideshifts one part of each conduit, and a two-leg elbow route that joins the
 * conduits directly. Both methods project each pick point onto its conduit and split the conduit
 * there. They then sort the two pieces by how far each lies from both projections, so the farther
 * piece stays and the nearer piece is moved or deleted. New conduits are drawn between the cut
 * points, and ConnectWithElbow joins every new joint. Each method opens its own SubTransaction on
 * the conduits' document, so it must run inside an open Revit transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Runtime.CompilerServices;

using WelviVio.Controls;
using WelviVio.Revit;
using WelviVio.HVAC.DuctSideAirVent;

namespace WelviVio.HVAC
{
    public partial class HYCableTrayRoundBeam
    {
        /// <summary>
        /// Offsets each conduit at its pick point by distance, using a vertical offset when model
        /// is "垂直" and a horizontal one otherwise, and joins the moved pieces back with risers
        /// sloped at angle in radians. The distance check and the user prompts all run before the
        /// subtransaction starts, so cancelling them changes nothing in the document.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void NewConduitPIANYI(Conduit pipe1, XYZ ptPick1, Conduit pipe2, XYZ ptPick2, double distance, double angle, string model, bool bIsSJPY = true)
        {
            Document doc = pipe1.Document;
            SubTransaction sub = new SubTransaction(doc);
            XYZ _ptMove = XYZ.Zero;
            if (model == "垂直")
            {
                // A distance under three times pipe1.Diameter is too short for a vertical
                // offset. Yes snaps it to plus or minus three times that size and keeps the sign,
                // so a size of 0.1 gives 0.3 or -0.3. No keeps the entered value. Any other
                // answer, such as closing the dialog, ends the command before the subtransaction
                // starts.
                if (Math.Abs(distance) < 3 * pipe1.Diameter )
                {
                    DialogResult result = ShowMessageBox("生成调平，调垂距离不能小于3倍管道的" + Environment.NewLine + "是否对管道进行3倍管道的调平、调垂？");
                    if (result == DialogResult.Yes)
                    {
                        if (distance < 0)
                            distance = -3 * pipe1.Diameter;
                        else
                            distance = 3 * pipe1.Diameter;
                    }
                    else if (result != DialogResult.No)
                        return;
                }

            }
            else
            {
                #region 新增调平调垂功能

                // When bIsSJPY is set, an interactive jig at the midpoint of the two picks
                // supplies the move vector _ptMove and a new distance, which replaces the one
                // passed in. Cancelling the jig ends the command.
                if (bIsSJPY)
                {
                    double distanceduiqi = 0;
                    XYZ m_vPoint = (ptPick1 + ptPick2) / 2;
                    if (!MoveDirectionJigUtil.GetMepMoveDirAndDis(new UIDocument(pipe1.Document), pipe1, m_vPoint, ref _ptMove, ref distanceduiqi))
                    {
                        MessageBox.Show("您没有选择避让方式，请重新选择", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    distance = distanceduiqi;
                }
                #endregion
                // This repeats the three-diameter check on the distance that is now in force,
                // which may be the one the jig returned.
                if (Math.Abs(distance) < 3 *pipe1.Diameter)
                {
                    DialogResult result = ShowMessageBox("生成调平，调垂距离不能小于3倍管道的" + Environment.NewLine + "是否对管道进行3倍管道的调平、调垂？");
                    if (result == DialogResult.Yes)
                    {
                        if (distance < 0)
                            distance = -3 * pipe1.Diameter;
                        else
                            distance = 3 * pipe1.Diameter;
                    }
                    else if (result != DialogResult.No)
                        return;
                }
            }
            try
            {
                sub.Start();
                // Picking the same conduit twice leaves the document unchanged and only shows a
                // message.
                if (pipe1.Id != pipe2.Id)
                {
                    HYPiping<Conduit> line1 = new HYPiping<Conduit>(pipe1, ptPick1);
                    HYPiping<Conduit> line2 = new HYPiping<Conduit>(pipe2, ptPick2);
                    // line1Pro and line2Pro are the cut points; every later point and split is
                    // measured from them.
                    XYZ line1Pro = line1.GetProject(ptPick1);
                    XYZ line2Pro = line2.GetProject(ptPick2);
                    // A probe point is needed off line1's curve. If the first choice lies on the
                    // curve, the second is used so that the perpendicular below is never zero
                    // length.
                    XYZ distanceByPoint = new XYZ(100, 100, 100);//随便取个点
                    if (line1.IsPointOnPipingCurve(distanceByPoint))
                        distanceByPoint = new XYZ(177, 258, 0);
                    XYZ distanceLine1Pro = line1.GetProject(distanceByPoint, false);
                    // Copying the projection's Z onto the probe removes any height difference, so
                    // pipInitial is a horizontal unit vector at right angles to line1.
                    XYZ pipInitial = (new XYZ(distanceByPoint.X, distanceByPoint.Y, distanceLine1Pro.Z) - distanceLine1Pro).Normalize();
                    XYZ point = line1.StartConnector.Connector.Origin + pipInitial * 10;
                    HYCreatePipeHelper _pipe = new HYCreatePipeHelper();
                    // A point 10 units from line1's start connector along pipInitial is tested,
                    // and pipInitial is reversed when judgePointIsAnotherLine returns false. The
                    // sign of distance then chooses the side.
                    bool judge = _pipe.judgePointIsAnotherLine((line1.GetLocationCurve() as Line), point);
                    if (judge)
                    {
                        //保持方向
                    }
                    else
                        pipInitial = (-1 * pipInitial).Normalize();

                    XYZ finalDistance = null;//移动距离
                    // For parallel conduits either mode works. In the parallel mode the jig's
                    // vector is used as is, or else ±pipInitial by the sign of distance.
                    // Non-parallel conduits accept only the vertical mode, and the other mode
                    // stops with a message.
                    if (line1.IsParallel(line2.Piping))
                    {
                        if (model == "垂直")//垂直
                        {
                            if (distance > 0)
                                finalDistance = new XYZ(0, 0, 1);
                            else
                                finalDistance = new XYZ(0, 0, -1);
                        }
                        else if (model == "平行")//平行
                        {
                            if (bIsSJPY)
                                finalDistance = _ptMove;
                            else
                            {
                                if (distance > 0)
                                    finalDistance = pipInitial;
                                else
                                    finalDistance = -1 * pipInitial;
                            }
                        }
                    }
                    else
                    {
                        if (model == "垂直")
                        {
                            if (distance > 0)
                                finalDistance = new XYZ(0, 0, 1);
                            else
                                finalDistance = new XYZ(0, 0, -1);
                        }
                        else
                        {
                            BelbeTec.Show("不能使用平行创建带调平调垂的弯头,请使用垂直进行创建");
                            return;
                        }
                    }
                    // Each Separate call returns two pieces. The branches below read index 0 and
                    // index 1 of each result.
                    List<Conduit> sepLine1 = line1.Separate(line1Pro);
                    List<Conduit> sepLine2 = line2.Separate(line2Pro);

                    Conduit c1 = null;//和线1连接的线
                    Conduit c2 = null;//另外一段线1
                    Conduit c3 = null;//和线2连接的线
                    Conduit c4 = null;//另外一段线2

                    // The piece whose GetCenSerPoint result has the larger summed distance to both
                    // cut points becomes c1 (or c3) and stays in place. The other piece, c2 (or
                    // c4), lies toward the other pick and is the one that moves.
                    if ((GetCenSerPoint(sepLine1.ElementAt(0)).DistanceTo(line1Pro) + GetCenSerPoint(sepLine1.ElementAt(0)).DistanceTo(line2Pro)) > ((GetCenSerPoint(sepLine1.ElementAt(1)).DistanceTo(line1Pro) + GetCenSerPoint(sepLine1.ElementAt(1)).DistanceTo(line2Pro))))
                    {
                        c1 = sepLine1.ElementAt(0);
                        c2 = sepLine1.ElementAt(1);
                    }
                    else
                    {
                        c1 = sepLine1.ElementAt(1);
                        c2 = sepLine1.ElementAt(0);
                    }
                    if ((GetCenSerPoint(sepLine2.ElementAt(0)).DistanceTo(line2Pro) + GetCenSerPoint(sepLine2.ElementAt(0)).DistanceTo(line1Pro)) > ((GetCenSerPoint(sepLine2.ElementAt(1)).DistanceTo(line2Pro) + GetCenSerPoint(sepLine2.ElementAt(1)).DistanceTo(line1Pro))))
                    {
                        c3 = sepLine2.ElementAt(0);
                        c4 = sepLine2.ElementAt(1);
                    }
                    else
                    {
                        c3 = sepLine2.ElementAt(1);
                        c4 = sepLine2.ElementAt(0);
                    }
                    List<ElementId> id = new List<ElementId>();
                    id.Add(c2.Id);
                    id.Add(c4.Id);
                    // The sign has already set the direction through finalDistance, so only the
                    // size is kept. For example, -0.5 in vertical mode moves the pieces by
                    // (0,0,-1)*0.5.
                    distance = Math.Abs(distance);
                    //移动
                    ElementTransformUtils.MoveElements(doc, id, finalDistance * Math.Abs(distance));
                    // Regenerating updates the moved pieces' geometry, which the on-curve check
                    // below reads.
                    doc.Regenerate();
                    Conduit makePipe2 = null;
                    Conduit makePipe4 = null;
                    XYZ newPick2 = null;
                    XYZ newPick4 = null;
                    #region 修改为角度
                    // For a slope other than 90 degrees, the riser's far end also runs along c2's
                    // direction, pointing away from the cut, by |distance|/tan(angle). With
                    // distance 1 and angle π/4 that run is 1. With π/6 it is about 1.732.
                    if (angle != Math.PI / 2)
                    {
                        newPick2 = line1Pro + finalDistance * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle)) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(c2, line1Pro).Normalize();
                        newPick4 = line2Pro + finalDistance * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle)) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(c4, line2Pro).Normalize();
                        // The new riser runs from the fixed cut point to the shifted point and is
                        // created from c1, or from c3 on the other side.
                        makePipe2 = WelviVio.Revit.BradaDor.NewMepCurve(c1, line1Pro, newPick2) as Conduit;
                        makePipe4 = WelviVio.Revit.BradaDor.NewMepCurve(c3, line2Pro, newPick4) as Conduit;
                    }
                    else
                    {

                        newPick2 = line1Pro + finalDistance * Math.Abs(distance);
                        newPick4 = line2Pro + finalDistance * Math.Abs(distance);
                        makePipe2 = WelviVio.Revit.BradaDor.NewMepCurve(c1, line1Pro, newPick2) as Conduit;
                        makePipe4 = WelviVio.Revit.BradaDor.NewMepCurve(c3, line2Pro, newPick4) as Conduit;
                    }

                    #endregion
                    var Line2 = new HYPiping<Conduit>(c2);
                    var Line4 = new HYPiping<Conduit>(c4);
                    // If a shifted end point falls off its moved piece, that piece is too short to
                    // hold the riser. The user can roll everything back, or keep the result and go
                    // on to the elbows.
                    if (!Line2.IsPointOnPipingCurve(newPick2) || !Line4.IsPointOnPipingCurve(newPick4))
                    {
                        DialogResult dr = MessageBox.Show("已生成的调平,管道对象长度过短！" + Environment.NewLine + "是否需要回滚？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dr == DialogResult.Yes)
                        {
                            sub.RollBack();
                            return;
                        }
                    }

                    // The four elbows chain each fixed piece to its riser at the cut point, and
                    // each riser to its moved piece at the shifted point.
                    ConnectWithElbow(c1, makePipe2, line1Pro, line1Pro);//连接调平左侧管道
                    ConnectWithElbow(makePipe2, c2, newPick2, line1Pro);//连接调平左侧管道
                    ConnectWithElbow(c3, makePipe4, line2Pro, line2Pro);//连接调平右侧管道
                    ConnectWithElbow(makePipe4, c4, newPick4, line2Pro);//连接调平右侧管道
                }
                else
                {
                    BelbeTec.Show("请选择不同管道连接！");
                }
                return;
            }
            catch (Exception)
            {
                // Any exception from the Revit calls ends here and is not passed on to the caller.
                SubTransactionSubCommit(sub, false);
                return;
            }
            finally
            {
                SubTransactionSubCommit(sub, true);
            }
        }
        /// <summary>
        /// Joins two conduits with two new legs that meet at a corner point, and adds an elbow at
        /// each of the three joints. The distance and angle arguments are not read anywhere in this
        /// method.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void NewConduitElbowPIANYI(Conduit duct1,
            XYZ ptPick1, Conduit duct2, XYZ ptPick2,
            double distance, double angle)                
        {
            Document doc = duct1.Document;
            SubTransaction sub = new SubTransaction(doc);
            try
            {
                sub.Start();
                if (duct1.Id != duct2.Id)
                {
                    HYPiping<Conduit> line1 = new HYPiping<Conduit>(duct1, ptPick1);
                    HYPiping<Conduit> line2 = new HYPiping<Conduit>(duct2, ptPick2);
                    XYZ line1Pro = line1.GetProject(ptPick1);
                    XYZ line2Pro = line2.GetProject(ptPick2);
                    // The split and the choice of pieces match NewConduitPIANYI. Here the nearer
                    // pieces, c2 and c4, are deleted instead of moved.
                    List<Conduit> sepLine1 = line1.Separate(line1Pro);
                    List<Conduit> sepLine2 = line2.Separate(line2Pro);

                    Conduit c1 = null;//和线1连接的线
                    Conduit c2 = null;//另外一段线1
                    Conduit c3 = null;//和线2连接的线
                    Conduit c4 = null;//另外一段线2

                    if ((GetCenSerPoint(sepLine1.ElementAt(0)).DistanceTo(line1Pro) + GetCenSerPoint(sepLine1.ElementAt(0)).DistanceTo(line2Pro)) >
                        ((GetCenSerPoint(sepLine1.ElementAt(1)).DistanceTo(line1Pro) + GetCenSerPoint(sepLine1.ElementAt(1)).DistanceTo(line2Pro))))
                    {
                        c1 = sepLine1.ElementAt(0);
                        c2 = sepLine1.ElementAt(1);
                    }
                    else
                    {
                        c1 = sepLine1.ElementAt(1);
                        c2 = sepLine1.ElementAt(0);
                    }
                    if ((GetCenSerPoint(sepLine2.ElementAt(0)).DistanceTo(line2Pro) + GetCenSerPoint(sepLine2.ElementAt(0)).DistanceTo(line1Pro)) >
                        ((GetCenSerPoint(sepLine2.ElementAt(1)).DistanceTo(line2Pro) + GetCenSerPoint(sepLine2.ElementAt(1)).DistanceTo(line1Pro))))
                    {
                        c3 = sepLine2.ElementAt(0);
                        c4 = sepLine2.ElementAt(1);
                    }
                    else
                    {
                        c3 = sepLine2.ElementAt(1);
                        c4 = sepLine2.ElementAt(0);
                    }
                    RevitDocumentExtension.DeleteElement(doc, c2);
                    RevitDocumentExtension.DeleteElement(doc, c4);

                    // Regenerating makes the deletions take effect before the location curves of
                    // c1 and c3 are read.
                    doc.Regenerate();

                    // Each unbounded line passes through one cut point and runs along the other
                    // conduit. For example, take c1 along X cut at (0,0,0) and c3 along Y cut at
                    // (5,3,0). The line through (0,0,0) along Y meets the line through (5,3,0)
                    // along X at (0,3,0).
                    Line c1Line1 = Line.CreateUnbound(line1Pro, ((((c3 as Element).Location) as LocationCurve).Curve as Line).Direction);
                    Line c3Line2 = Line.CreateUnbound(line2Pro, ((((c1 as Element).Location) as LocationCurve).Curve as Line).Direction);

                    IntersectionResultArray iResult = new IntersectionResultArray();

                    SetComparisonResult result;
                    XYZ point = new XYZ();
                    result = c1Line1.Intersect(c3Line2, out iResult);

                    // When the lines do not meet, as with parallel conduits, no corner point
                    // exists and the changes are rolled back.
                    if (SetComparisonResult.Disjoint != result && iResult != null && !iResult.IsEmpty)
                    {
                        point = iResult[0].XYZPoint;
                    }
                    else
                    {
                        sub.RollBack();
                        return;
                    }
                    // The two new legs run from each cut point to the shared corner. Each is
                    // created from the kept piece on its own side.
                    Conduit makePipe2 = WelviVio.Revit.BradaDor.NewMepCurve(c1, line1Pro, point) as Conduit;
                    Conduit makePipe4 = WelviVio.Revit.BradaDor.NewMepCurve(c3, line2Pro, point) as Conduit;
                    ConnectWithElbow(c1, makePipe2, line1Pro, line1Pro);
                    ConnectWithElbow(c3, makePipe4, line2Pro, line2Pro);
                    // The elbows join c1 to its leg and c3 to its leg at the cut points, then join
                    // the two legs at the corner.
                    ConnectWithElbow(makePipe2, makePipe4, point, point);
                }
                else
                {
                    BelbeTec.Show("请选择不同管道连接！");
                }
                return;
            }
            catch (Exception)
            {
                SubTransactionSubCommit(sub, false);
                return;
            }
            finally
            {
                SubTransactionSubCommit(sub, true);
            }
        }
    }
}
