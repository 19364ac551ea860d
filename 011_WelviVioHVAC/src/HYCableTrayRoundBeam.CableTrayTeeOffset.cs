/*
 * Builds an offset jog on three picked cable trays at once. After an optional prompt that raises a
 * too-small offset to three times the first tray's width, each tray is split at its projected pick
 * point and one piece of each is moved vertically by the offset. A connecting segment is then
 * drawn from the original pick point to the shifted one, and elbows join each tray's three pieces.
 * All changes run in one SubTransaction, which is committed on normal exit and rolled back on an
 * exception or when the user declines a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;

using WelviVio;
using WelviVio.Revit;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    public partial class HYCableTrayRoundBeam
    {
        /// <summary>
        /// 新建PIANYI三通
        /// </summary>
        /// <param name="distance">偏移距离</param>
        /// <param name="angle">偏移角度</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NewCableTrayPIANYITee(CableTray pipe1, XYZ ptPick1, CableTray pipe2, XYZ ptPick2, CableTray pipe3, XYZ ptPick3, double distance, double angle, FamilyInstance familyInstance, bool bIsSJPY = true)
        {
            //事务
            Document Doc = pipe1.Document;
            // A SubTransaction can only start inside an already open Transaction, so the caller
            // must have one open; nothing is changed before st.Start() below.
            SubTransaction st = new SubTransaction(Doc);

            //判断偏移距离是否在合理范围内
            if (Math.Abs(distance) < 3 * pipe1.Width)
            {
                // Only the first tray's width sets the minimum. Yes keeps the sign and snaps the
                // magnitude, so a width of 0.5 and a distance of -1 give -1.5. No keeps the
                // entered distance. Cancel or closing the box returns before any transaction
                // starts.
                DialogResult dialogResult = MessageBox.Show("偏移距离小于3倍管径，是否修改偏移距离为3倍管径？", "提示", MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    if (distance < 0)
                        distance = -3 * pipe1.Width;
                    else
                        distance = 3 * pipe1.Width;
                }
                else if(dialogResult != DialogResult.No)
                {
                    return;
                }           
            }

            try
            {
                st.Start();

                //判断拾取管道是否相同
                if (pipe1.Id != pipe2.Id && pipe1.Id != pipe3.Id && pipe2.Id != pipe3.Id)
                {
                    //获取上部管道
                    #region 获取上部管道
                    HYPiping<CableTray> HYPipe1 = new HYPiping<CableTray>(pipe1, ptPick1);
                    HYPiping<CableTray> HYPipe2 = new HYPiping<CableTray>(pipe2, ptPick2);
                    HYPiping<CableTray> HYPipe3 = new HYPiping<CableTray>(pipe3, ptPick3);

                    // The pick points are projected onto each tray's curve; these projected points
                    // are where each tray is split and where the new segments start.
                    XYZ pickPoint1 = HYPipe1.GetProject(ptPick1);
                    XYZ pickPoint2 = HYPipe2.GetProject(ptPick2);
                    XYZ pickPoint3 = HYPipe3.GetProject(ptPick3);
                    #endregion

                    #region 切断管道
                    //处理三通拾取点构成的几何度量
                    XYZ pickPoint = new XYZ(100, 100, 100);
                    if (HYPipe1.IsPointOnPipingCurve(pickPoint))
                    {
                        pickPoint = new XYZ(177, 258, 0);
                    }

                    XYZ projectpoint = HYPipe1.GetProject(pickPoint, false);
                    XYZ dir = new XYZ(pickPoint.X, pickPoint.Y, projectpoint.Z) - projectpoint;
                    dir = dir.Normalize();

                    XYZ checkpoint = HYPipe1.StartConnector.Connector.Origin + dir * 10;
                    if (!new HYCreatePipeHelper().judgePointIsAnotherLine(HYPipe1.GetLocationCurve() as Line, checkpoint))
                    {
                        dir = (-1) * dir.Normalize();
                    }

                    XYZ half = null;
                    if (distance > 0)
                    {
                        half = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        half = new XYZ(0, 0, -1);
                    }

                    ///将最近的拾取点移动到远离三个方向的端点上
                    ///将距离较近的两点和主管分开,将距离较远的一段分开,
                    List<CableTray> pipelist1 = HYPipe1.Separate(pickPoint1);
                    List<CableTray> pipelist2 = HYPipe2.Separate(pickPoint2);
                    List<CableTray> pipelist3 = HYPipe3.Separate(pickPoint3);

                    //管道上拾取点的两个端点  1:靠近端点的管道  2:远离端点的管道
                    CableTray curve1 = null;
                    CableTray curve1_far = null;

                    CableTray curve2 = null;
                    CableTray curve2_far = null;

                    CableTray curve3 = null;
                    CableTray curve3_far = null;

                    // Each Separate result is read by index as exactly two pieces, so fewer pieces
                    // throw and end in the catch. For tray 1, the piece whose GetCenSerPoint
                    // result has the larger summed distance to pickPoint1 and pickPoint2 stays in
                    // place as curve1, and the other becomes curve1_far, the piece that gets
                    // moved. Tray 2 uses the same rule with the two pick points swapped.
                    if (GetCenSerPoint(pipelist1.ElementAt(0)).DistanceTo(pickPoint1) + GetCenSerPoint(pipelist1.ElementAt(0)).DistanceTo(pickPoint2) >
                        GetCenSerPoint(pipelist1.ElementAt(1)).DistanceTo(pickPoint1) + GetCenSerPoint(pipelist1.ElementAt(1)).DistanceTo(pickPoint2))
                    {
                        curve1 = pipelist1.ElementAt(0);
                        curve1_far = pipelist1.ElementAt(1);
                    }
                    else
                    {
                        curve1 = pipelist1.ElementAt(1);
                        curve1_far = pipelist1.ElementAt(0);
                    }

                    if (GetCenSerPoint(pipelist2.ElementAt(0)).DistanceTo(pickPoint2) + GetCenSerPoint(pipelist2.ElementAt(0)).DistanceTo(pickPoint1) >
                        GetCenSerPoint(pipelist2.ElementAt(1)).DistanceTo(pickPoint2) + GetCenSerPoint(pipelist2.ElementAt(1)).DistanceTo(pickPoint1))
                    {
                        curve2 = pipelist2.ElementAt(0);
                        curve2_far = pipelist2.ElementAt(1);
                    }
                    else
                    {
                        curve2 = pipelist2.ElementAt(1);
                        curve2_far = pipelist2.ElementAt(0);
                    }

                    // Tray 3 measures against the location point of familyInstance instead of
                    // another pick point, so familyInstance must have a LocationPoint; otherwise
                    // the cast gives null and the resulting exception ends in a rollback.
                    if (GetCenSerPoint(pipelist3.ElementAt(0)).DistanceTo(pickPoint3) + GetCenSerPoint(pipelist3.ElementAt(0)).DistanceTo((familyInstance.Location as LocationPoint).Point) >
                        GetCenSerPoint(pipelist3.ElementAt(1)).DistanceTo(pickPoint3) + GetCenSerPoint(pipelist3.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                    {
                        curve3 = pipelist3.ElementAt(0);
                        curve3_far = pipelist3.ElementAt(1);
                    }
                    else
                    {
                        curve3 = pipelist3.ElementAt(1);
                        curve3_far = pipelist3.ElementAt(0);
                    }

                    //将距离较远部分分离后移动
                    List<ElementId> ids = new List<ElementId>();
                    // Only the three far pieces move; the kept pieces stay where they are and are
                    // reconnected later through the new segments.
                    ids.Add(curve1_far.Id);
                    ids.Add(curve2_far.Id);
                    ids.Add(curve3_far.Id);

                    // The sign of distance now lives in the direction held in half, so from here
                    // on only its magnitude is used; for example, a distance of -1.5 moves the far
                    // pieces by (0, 0, -1.5).
                    distance = Math.Abs(distance);

                    ElementTransformUtils.MoveElements(Doc, ids, half * Math.Abs(distance));

                    // Regeneration updates the moved pieces' geometry before their location curves
                    // are read below for directions and point checks.
                    Doc.Regenerate();

                    //拾取点移动到正确的位置上
                    CableTray new1 = null;
                    CableTray new2 = null;
                    CableTray new3 = null;

                    XYZ pickPoint1_new = null;
                    XYZ pickPoint2_new = null;
                    XYZ pickPoint3_new = null;

                    // Exact equality with π/2 picks the vertical case, where each new end point
                    // sits straight above or below its pick point. Any other angle also shifts
                    // each end point horizontally by |distance| / tan(angle), along the direction
                    // getLocationCurveDirectionfarAwayfromXYZ returns for the moved piece. For
                    // example, a distance of 1.5 and an angle of π/4 add 1.5 horizontally.
                    if (angle == Math.PI / 2)
                    {
                        //三个拾取点实际生成坐标
                        pickPoint1_new = pickPoint1 + half * Math.Abs(distance);
                        pickPoint2_new = pickPoint2 + half * Math.Abs(distance);
                        pickPoint3_new = pickPoint3 + half * Math.Abs(distance);

                        // NewMepCurve is given the kept piece plus the original and shifted
                        // points; the returned elements are the connecting segments that the
                        // elbows below join.
                        new1 = (BradaDor.NewMepCurve(curve1, pickPoint1, pickPoint1_new)) as CableTray;
                        new2 = (BradaDor.NewMepCurve(curve2, pickPoint2, pickPoint2_new)) as CableTray;
                        new3 = (BradaDor.NewMepCurve(curve3, pickPoint3, pickPoint3_new)) as CableTray;
                    }
                    else
                    {
                        //三个拾取点实际生成坐标
                        pickPoint1_new = pickPoint1 + half * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(curve1_far, pickPoint1).Normalize();
                        pickPoint2_new = pickPoint2 + half * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(curve2_far, pickPoint2).Normalize();
                        pickPoint3_new = pickPoint3 + half * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(curve3_far, pickPoint3).Normalize();


                        new1 = (BradaDor.NewMepCurve(curve1, pickPoint1, pickPoint1_new)) as CableTray;
                        new2 = (BradaDor.NewMepCurve(curve2, pickPoint2, pickPoint2_new)) as CableTray;
                        new3 = (BradaDor.NewMepCurve(curve3, pickPoint3, pickPoint3_new)) as CableTray;
                    }
                    #endregion

                    #region 判断拾取点在管道线上的情况
                    // These wrappers are built on the moved pieces, so the shifted points are
                    // tested against the trays' new positions.
                    HYPiping<CableTray> HYPipe1new = new HYPiping<CableTray>(curve1_far);
                    HYPiping<CableTray> HYPipe2new = new HYPiping<CableTray>(curve2_far);
                    HYPiping<CableTray> HYPipe3new = new HYPiping<CableTray>(curve3_far);

                    bool bPickPointOnpipe1_new = HYPipe1new.IsPointOnPipingCurve(pickPoint1_new);
                    bool bPickPointOnpipe2_new = HYPipe2new.IsPointOnPipingCurve(pickPoint2_new);
                    bool bPickPointOnpipe3_new = HYPipe3new.IsPointOnPipingCurve(pickPoint3_new);
                    // If any shifted point misses its moved piece, the user decides: any answer
                    // but Yes rolls back the split, the move and the new segments, then returns.
                    if (!bPickPointOnpipe1_new || !bPickPointOnpipe2_new || !bPickPointOnpipe3_new)
                    {
                        if (MessageBox.Show("拾取点不在管道线上，请注意实际的偏移方向与拾取方向！", "提示!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                        {
                            st.RollBack();
                            return;
                        }
                    }
                    #endregion

                    #region 绑定被分离出来的链接
                    //上部到管道
                    CreateElbowBetweenMep(curve1, new1, pickPoint1, pickPoint1);
                    // Each tray gets two elbows. The first joins the kept piece to the new segment
                    // at the original pick point; the second joins the new segment to the moved
                    // piece at the shifted point. Both need the segments created above.
                    CreateElbowBetweenMep(new1, curve1_far, pickPoint1_new, pickPoint1);

                    CreateElbowBetweenMep(curve2, new2, pickPoint2, pickPoint2);
                    CreateElbowBetweenMep(new2, curve2_far, pickPoint2_new, pickPoint2);

                    CreateElbowBetweenMep(curve3, new3, pickPoint3, pickPoint3);
                    CreateElbowBetweenMep(new3, curve3_far, pickPoint3_new, pickPoint3);
                    #endregion


                }
                else
                {
                    // When two picks share a tray, nothing is modified and the finally block
                    // commits the still-empty SubTransaction.
                    BelbeTec.Show("拾取三点时不能点击同一位置，请重新开始");
                }

                return;
            }
            catch (Exception)
            {
                // Any exception, such as a failed cast or too few separated pieces, rolls back the
                // whole edit. After that the status is no longer Started, so the finally block
                // does not commit.
                if (st.GetStatus() == TransactionStatus.Started)
                    st.RollBack();
                return;
            }
            finally
            {
                // Runs on every exit path, but commits only when the SubTransaction is still open,
                // which happens after a normal return.
                if (st.GetStatus() == TransactionStatus.Started)
                    st.Commit();
            }
        }

    }
}
