/*
 * Reroutes cable trays around an obstacle inside a Revit sub-transaction. NewCableTrayPIANYI
 * splits both picked trays at their projected pick points and moves the pieces nearer both picks
 * by a checked distance. It then adds connecting segments, straight or at a given angle, and joins
 * each pair with elbows. The distance is first compared with three times the tray size and may be
 * enlarged after a Yes/No/Cancel prompt; in some modes the direction and distance come from an
 * interactive jig instead of the arguments. The static NewPipe overloads copy a cable tray or
 * conduit in place and give the copy a new straight location between two points; the offset method
 * does not call them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 参考条件：无
    /// </summary>
    public partial class HYCableTrayRoundBeam
    {
        /// <summary>
        /// Sets no state; every shown method works from its arguments and the Revit document of the
        /// elements passed in.
        /// </summary>
        public HYCableTrayRoundBeam()
        {
        }

        #region 自定义事件区
        /// <summary>
        /// 弹窗
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private DialogResult ShowMessageBox(string info)
        {
            // Appends a fixed explanatory text to info and asks a Yes/No/Cancel question. The
            // offset method treats Yes as accepting the adjustment, No as keeping the value, and
            // any other result as abort.
            return MessageBox.Show(
                info + "要地质勘察就是要指在建筑设计规划阶段按照相关政策，法律对建筑用地地质（岩土和土山作用与地质灾害等）状况按要求进行原位测试、取样，\n" 
                + "室内测试、鉴别分析等测试而编制（地质）勘查报告的全过程。“地质勘察”由“地质勘查”发展而来。",
                "关联碰撞",
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question);
        }
        /// <summary>
        /// 获取CableTray的中点
        /// </summary>
        /// <param name="cableTray"></param>
        /// <returns></returns>
        private XYZ GetCenSerPoint(CableTray cableTray)
        {
            // The midpoint is the average of the location curve's two end points; for example,
            // (0,0,0) and (10,4,2) give (5,2,1). For an arc this is the chord midpoint, not a
            // point on the curve. Location is assumed to be a LocationCurve.
            XYZ ptS = (cableTray.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ ptE = (cableTray.Location as LocationCurve).Curve.GetHYEndPoint(1);
            return new XYZ((ptS.X + ptE.X) / 2, (ptS.Y + ptE.Y) / 2, (ptS.Z + ptE.Z) / 2);
        }
        /// <summary>
        /// 获取Conduit的中点
        /// </summary>
        /// <param name="conduit"></param>
        /// <returns></returns>
        private XYZ GetCenSerPoint(Conduit conduit)
        {
            // Same endpoint averaging as the cable tray overload, applied to conduits.
            XYZ ptS = (conduit.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ ptE = (conduit.Location as LocationCurve).Curve.GetHYEndPoint(1);
            return new XYZ((ptS.X + ptE.X) / 2, (ptS.Y + ptE.Y) / 2, (ptS.Z + ptE.Z) / 2);
        }
        #endregion

        #region 方法区
        #region 复制CableTray
        /// <summary>
        /// 根据两点复制CableTray
        /// </summary>
        /// <param name="sourcePipe"></param>
        /// <param name="startXYZ"></param>
        /// <param name="endXYZ"></param>
        /// <returns></returns>
        public static CableTray NewPipe(CableTray sourcePipe, XYZ startXYZ, XYZ endXYZ)
        {
            CableTray curNewPipe = null;
            // Any null argument returns null before anything is copied, so the document is left
            // unchanged.
            if (sourcePipe == null || startXYZ == null || endXYZ == null)
            {
                return null;
            }
            #region 复制一个CableTray
            Autodesk.Revit.DB.Document document = sourcePipe.Document;
            HYDocument xDocument = new HYDocument(document);
            // Copying with a zero translation places the duplicate exactly over the source. The
            // loop keeps the result for the last returned id, which is null if that element is not
            // a cable tray.
            ICollection<Autodesk.Revit.DB.ElementId> ids1 = Autodesk.Revit.DB.ElementTransformUtils.CopyElement(document, sourcePipe.Id, new XYZ(0, 0, 0));
            foreach (Autodesk.Revit.DB.ElementId item in ids1)
            {
                curNewPipe = xDocument.GetElement(item) as Autodesk.Revit.DB.Electrical.CableTray;
            }
            document.Regenerate();
            #endregion
            #region 修改起点和终点
            if (curNewPipe != null)
            {
                // The copy's location is replaced by the line HYGetBound builds from startXYZ to
                // endXYZ, so the source's own length and direction are not kept.
                Autodesk.Revit.DB.Line line = startXYZ.HYGetBound(endXYZ);
                (curNewPipe.Location as Autodesk.Revit.DB.LocationCurve).Curve = line;
            }
            #endregion
            document.Regenerate();
            //这一步操作用于刷新不可显示线的风管连接边界。
            Autodesk.Revit.DB.ElementTransformUtils.MoveElement(curNewPipe.Document, curNewPipe.Id, new Autodesk.Revit.DB.XYZ(1 / 1000d, 1 / 1000d, 1 / 1000d));
            // The second move is the exact negative of the first (0.001 on each axis, in Revit
            // internal units), so the net displacement is zero.
            Autodesk.Revit.DB.ElementTransformUtils.MoveElement(curNewPipe.Document, curNewPipe.Id,
                -1 * new Autodesk.Revit.DB.XYZ(1 / 1000d, 1 / 1000d, 1 / 1000d));
            return curNewPipe;
        }
        /// <summary>
        /// 根据两点复制Conduit
        /// </summary>
        /// <param name="sourcePipe"></param>
        /// <param name="startXYZ"></param>
        /// <param name="endXYZ"></param>
        /// <returns></returns>
        public static Conduit NewPipe(Conduit sourcePipe, XYZ startXYZ, XYZ endXYZ)
        {
            // Mirrors the cable tray overload step for step, with the copy cast to Conduit.
            Conduit curNewPipe = null;
            if (sourcePipe == null || startXYZ == null || endXYZ == null)
            {
                return null;
            }
            #region 复制一个Conduit
            Document document = sourcePipe.Document;
            HYDocument xDocument = new HYDocument(document);
            ICollection<ElementId> ids1 = ElementTransformUtils.CopyElement(document, sourcePipe.Id, new XYZ(0, 0, 0));
            foreach (Autodesk.Revit.DB.ElementId item in ids1)
            {
                curNewPipe = xDocument.GetElement(item) as Autodesk.Revit.DB.Electrical.Conduit;
            }
            document.Regenerate();
            #endregion
            #region 修改起点和终点
            if (curNewPipe != null)
            {
                var line = startXYZ.HYGetBound(endXYZ);
                (curNewPipe.Location as Autodesk.Revit.DB.LocationCurve).Curve = line;
            }
            #endregion
            document.Regenerate();
            //这一步操作用于刷新不可显示线的风管连接边界。
            Autodesk.Revit.DB.ElementTransformUtils.MoveElement(curNewPipe.Document, curNewPipe.Id, new Autodesk.Revit.DB.XYZ(1 / 1000d, 1 / 1000d, 1 / 1000d));
            Autodesk.Revit.DB.ElementTransformUtils.MoveElement(curNewPipe.Document, curNewPipe.Id,
                -1 * new Autodesk.Revit.DB.XYZ(1 / 1000d, 1 / 1000d, 1 / 1000d));
            return curNewPipe;
        }
        #endregion
        #region 创建CableTray平行或圆弧
        /// <summary>
        /// 创建一根CableTray平行或圆弧
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="ptPick1"></param>
        /// <param name="pipe2"></param>
        /// <param name="ptPick2"></param>
        /// <param name="distance"></param>
        /// <param name="angle"></param>
        /// <param name="model"></param>
        /// <param name="bIsSJPY">true:管道三角Y方向偏移 false：管道三角Z偏移 默认为true</param>
        public void NewCableTrayPIANYI(CableTray pipe1, XYZ ptPick1, CableTray pipe2, XYZ ptPick2, double distance, double angle, string model, bool bIsSJPY = true)
        {
            #region 0参数检测和高度相关检查
            // The SubTransaction is only created here and is started inside the try block after
            // all prompts, so an early return before that leaves nothing to roll back.
            Autodesk.Revit.DB.Document document = pipe1.Document;
            Autodesk.Revit.DB.SubTransaction trans = new Autodesk.Revit.DB.SubTransaction(document);
            // XYZDir is filled only by the jig call. It stays zero in triangle mode and when
            // bIsSJPY is false.
            XYZ XYZDir = XYZ.Zero;
            if (model == "管道三角")
            {
                // Triangle mode requires the distance to be at least three times the value
                // GetDiameterOrWidth gives for pipe1. For example, with size 0.5 and distance
                // -1.2, |-1.2| < 1.5, so Yes sets distance to -1.5 and keeps its sign. No keeps
                // the original distance and continues; Cancel, or closing the box, returns.
                if (Math.Abs(distance) < 3 * GetDiameterOrWidth(pipe1))
                {
                    DialogResult result = ShowMessageBox("管道之间距离小于三倍管道直径,是否令管道三角距离为三倍管道直径(Yes:是 No:调整后重试)?");
                    if (result == DialogResult.Yes)
                    {
                        if (distance < 0)
                        {
                            distance = -3 * GetDiameterOrWidth(pipe1);
                        }
                        else
                        {
                            distance = 3 * GetDiameterOrWidth(pipe1);
                        }
                    }
                    else if (result != DialogResult.No)
                    {
                        return;
                    }
                }
            }
            else
            {
                if (bIsSJPY)
                {
                    double dis = 0;
                    XYZ XYZ = (ptPick1 + ptPick2) / 2;
                    // With bIsSJPY, the jig at the midpoint of the two picks supplies both the
                    // move direction and the distance, overriding the distance argument. A failed
                    // or cancelled jig ends the command before any change.
                    if (WelviVio.HVAC.DuctSideAirVent.MoveDirectionJigUtil.GetMepMoveDirAndDis(new Autodesk.Revit.UI.UIDocument(pipe1.Document), pipe1, XYZ, ref XYZDir, ref dis) == false)
                    {
                        MessageBox.Show("后续操作，过程已经取消！操作终止！", "关联碰撞", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    distance = dis;
                }

                // Same three-times check as the triangle branch. It runs after the jig, so the
                // jig's distance is checked too.
                if (Math.Abs(distance) < 3 * GetDiameterOrWidth(pipe1))
                {
                    DialogResult result = ShowMessageBox("管道之间距离小于三倍管道直径,是否令管道三角距离为三倍管道直径(Yes:是 No:调整后重试)?");
                    if (result == DialogResult.Yes)
                    {
                        if (distance < 0)
                        {
                            distance = -3 * GetDiameterOrWidth(pipe1);
                        }
                        else
                        {
                            distance = 3 * GetDiameterOrWidth(pipe1);
                        }
                    }
                    else if (result != DialogResult.No)
                    {
                        return;
                    }
                }
            }
            #endregion
            // Every return inside the try still passes through finally, so
            // SubTransactionSubCommit(trans, true) runs even after the early returns and after a
            // rollback. On an exception, the catch call with false runs first, then the finally
            // call.
            try
            {
                trans.Start();
                // When both picks are on one element, nothing is changed and only a message is
                // shown.
                if (pipe1.Id != pipe2.Id)
                {
                    #region 数据初始化
                    HYPiping<CableTray> curHYpipe = new HYPiping<CableTray>(pipe1, ptPick1);
                    HYPiping<CableTray> destHYpipe = new HYPiping<CableTray>(pipe2, ptPick2);
                    // Picks are projected onto their trays' location curves. These projected
                    // points are where the trays are split and where the connecting segments
                    // start.
                    XYZ ptPick1OnlocationCurve = curHYpipe.GetProject(ptPick1);
                    XYZ ptPick2OnlocationCurve = destHYpipe.GetProject(ptPick2);
                    // ptTemp is a reference point, replaced by a second one if it lies on the
                    // tray's curve, so that a non-zero offset from the curve exists.
                    XYZ ptTemp = new XYZ(100, 100, 100);
                    if (curHYpipe.IsPointOnPipingCurve(ptTemp))
                    {
                        ptTemp = new XYZ(177, 258, 0);
                    }
                    XYZ ptProject = curHYpipe.GetProject(ptTemp, false);
                    // vec runs from the projection of ptTemp to ptTemp, taken at the projection's
                    // height, so its Z component is zero.
                    XYZ vec = (new XYZ(ptTemp.X, ptTemp.Y, ptProject.Z) - ptProject).Normalize();
                    XYZ MoveStartConnectorOrign = curHYpipe.StartConnector.Connector.Origin + vec * 10;
                    // vec is reversed when the start connector shifted 10 units along it fails
                    // judgePointIsAnotherLine. This fixes which horizontal side a positive
                    // distance means when bIsSJPY is false.
                    if (!new HYCreatePipeHelper().judgePointIsAnotherLine(curHYpipe.GetLocationCurve() as Autodesk.Revit.DB.Line, MoveStartConnectorOrign))
                    {
                        vec = (-1 * vec).Normalize();
                    }
                    XYZ dir = null;
                    // 创建互相平行的CableTray
                    if (curHYpipe.IsParallel(destHYpipe.Piping))
                    {
                        if (model == "两侧绕障")
                        {
                            if (bIsSJPY)
                            {
                                dir = XYZDir;
                            }
                            else
                            {
                                if (distance > 0)
                                {
                                    dir = vec;
                                }
                                else
                                {
                                    dir = -1 * vec;
                                }
                            }
                        }
                        else if (model == "管道三角")
                        {
                            if (distance > 0)
                            {
                                dir = new XYZ(0, 0, 1);
                            }
                            else
                            {
                                dir = new XYZ(0, 0, -1);
                            }
                        }
                    }
                    //模式为两侧绕障时，选择的两个管道必须平行，不平行时，则模式暂时和管道三角模式相同
                    else if (model == "管道三角")
                    {
                        if (distance > 0)
                        {
                            dir = new XYZ(0, 0, 1);
                        }
                        else
                        {
                            dir = new XYZ(0, 0, -1);
                        }
                    }
                    else
                    {
                        WelviVio.Controls.BelbeTec.Show("不支持此模式!");
                        return;
                    }
                    // Separate splits each tray at its projected pick; the code reads the first
                    // two pieces it returns.
                    List<CableTray> tempList1 = curHYpipe.Separate(ptPick1OnlocationCurve);
                    List<CableTray> tempList2 = destHYpipe.Separate(ptPick2OnlocationCurve);
                    CableTray pipe1_new1 = null;
                    CableTray pipe1_new2 = null;
                    CableTray pipe2_new1 = null;
                    CableTray pipe2_new2 = null;
                    // The piece whose midpoint has the larger summed distance to both picks
                    // becomes new1 and stays put; the other, new2, is moved. Example: a tray from
                    // x=0 to 10 with picks at x=4 and x=16 has piece midpoints 2 and 7, giving
                    // sums 16 and 12, so 0–4 is new1 and 4–10 is new2. Equal sums make the second
                    // piece new1.
                    if (GetCenSerPoint(tempList1.ElementAt(0)).DistanceTo(ptPick1OnlocationCurve) + GetCenSerPoint(tempList1.ElementAt(0)).DistanceTo(ptPick2OnlocationCurve) > GetCenSerPoint(tempList1.ElementAt(1)).DistanceTo(ptPick1OnlocationCurve) + GetCenSerPoint(tempList1.ElementAt(1)).DistanceTo(ptPick2OnlocationCurve))
                    {

                        pipe1_new1 = tempList1.ElementAt(0);
                        pipe1_new2 = tempList1.ElementAt(1);

                    }
                    else
                    {
                        pipe1_new1 = tempList1.ElementAt(1);
                        pipe1_new2 = tempList1.ElementAt(0);
                    }

                    // Same selection for the second tray, using the same two pick points.
                    if (GetCenSerPoint(tempList2.ElementAt(0)).DistanceTo(ptPick2OnlocationCurve) + GetCenSerPoint(tempList2.ElementAt(0)).DistanceTo(ptPick1OnlocationCurve) > GetCenSerPoint(tempList2.ElementAt(1)).DistanceTo(ptPick2OnlocationCurve) + GetCenSerPoint(tempList2.ElementAt(1)).DistanceTo(ptPick1OnlocationCurve))
                    {

                        pipe2_new1 = tempList2.ElementAt(0);
                        pipe2_new2 = tempList2.ElementAt(1);

                    }
                    else
                    {
                        pipe2_new1 = tempList2.ElementAt(1);
                        pipe2_new2 = tempList2.ElementAt(0);
                    }
                    //pipe1_new1 与 pipe2_new1 邻近
                    //pipe1_new2 与 pipe2_new2 邻近
                    List<ElementId> ids2 = new List<ElementId>();
                    ids2.Add(pipe1_new2.Id);
                    ids2.Add(pipe2_new2.Id);
                    //以防万一，distance 绝对值赋值防止出现负数
                    distance = Math.Abs(distance);
                    // From here the sign is carried by dir alone, so both new2 pieces move by
                    // exactly |distance| along dir. Regenerating updates them before the new
                    // segments are placed.
                    ElementTransformUtils.MoveElements(document, ids2, dir * Math.Abs(distance));
                    document.Regenerate();
                    Autodesk.Revit.DB.Electrical.CableTray pipetemp1 = null;
                    Autodesk.Revit.DB.Electrical.CableTray pipetemp2 = null;
                    Autodesk.Revit.DB.XYZ position1 = null;
                    Autodesk.Revit.DB.XYZ position2 = null;
                    // Only exact equality with Math.PI / 2 selects segments that rise straight
                    // along dir. Any other angle, in radians, takes the sloped branch.
                    if (angle == Math.PI / 2)
                    {
                        position1 = ptPick1OnlocationCurve + dir * Math.Abs(distance);
                        position2 = ptPick2OnlocationCurve + dir * Math.Abs(distance);
                        // Both branches build each connecting segment from the stationary piece
                        // new1, running from the projected pick to the offset position.
                        pipetemp1 = BradaDor.NewMepCurve(pipe1_new1, ptPick1OnlocationCurve, position1) as Autodesk.Revit.DB.Electrical.CableTray;
                        pipetemp2 = BradaDor.NewMepCurve(pipe2_new1, ptPick2OnlocationCurve, position2) as Autodesk.Revit.DB.Electrical.CableTray;
                    }
                    else
                    {
                        //计算管道三角的偏移后点
                        position1 = ptPick1OnlocationCurve + dir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(pipe1_new2, ptPick1OnlocationCurve).Normalize();
                        // Sloped ends are also shifted by |distance| / tan(angle) along the
                        // direction getLocationCurveDirectionfarAwayfromXYZ gives for the moved
                        // piece and the pick. For example, distance 1 adds 1 at angle π/4 and
                        // about 0.577 at π/3.
                        position2 = ptPick2OnlocationCurve + dir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(pipe2_new2, ptPick2OnlocationCurve).Normalize();

                        pipetemp1 = BradaDor.NewMepCurve(pipe1_new1, ptPick1OnlocationCurve, position1) as Autodesk.Revit.DB.Electrical.CableTray;
                        pipetemp2 = BradaDor.NewMepCurve(pipe2_new1, ptPick2OnlocationCurve, position2) as Autodesk.Revit.DB.Electrical.CableTray;

                    }
                    HYPiping<CableTray> movepipe2 = new HYPiping<CableTray>(pipe1_new2);
                    HYPiping<CableTray> movepipe22 = new HYPiping<CableTray>(pipe2_new2);
                    // Each offset position must lie on its moved piece's curve. If either does
                    // not, any answer but Yes rolls back and returns, while Yes goes on to place
                    // elbows with the positions unchanged.
                    if (!movepipe2.IsPointOnPipingCurve(position1) || !movepipe22.IsPointOnPipingCurve(position2))
                    {
                        if (MessageBox.Show("管道发生重叠、绕障失败,调整绕障距离？", "关联碰撞", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            trans.RollBack();
                            return;
                        }
                    }
                    // Each tray gets two elbows: one from the stationary piece to the connecting
                    // segment at the pick, and one from the segment to the moved piece at the
                    // offset position. The last argument is always the projected pick.
                    CreateElbowBetweenMep(pipe1_new1, pipetemp1, ptPick1OnlocationCurve, ptPick1OnlocationCurve);
                    CreateElbowBetweenMep(pipetemp1, pipe1_new2, position1, ptPick1OnlocationCurve);
                    CreateElbowBetweenMep(pipe2_new1, pipetemp2, ptPick2OnlocationCurve, ptPick2OnlocationCurve);
                    CreateElbowBetweenMep(pipetemp2, pipe2_new2, position2, ptPick2OnlocationCurve);
                    #endregion
                }
                else
                {
                    WelviVio.Controls.BelbeTec.Show("拾取的管道不是相同管道,请调整拾取点!");
                }
            }
            catch (Exception)
            {
                // Runs only when the body throws; the finally call with true follows it.
                SubTransactionSubCommit(trans, false);
            }
            finally
            {
                SubTransactionSubCommit(trans, true);
            }
        }
        #endregion
        #endregion

    }
}
