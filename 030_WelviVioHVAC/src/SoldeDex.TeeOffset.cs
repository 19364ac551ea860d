/*
 * Splits three unsloped pipes at the projections of their pick points and turns each split into a
 * raised or lowered jog. One half of each pipe is moved vertically by the offset, a new riser pipe
 * joins the split point to the moved height, and elbows connect each riser to both halves. First
 * the offset is checked against three pipe diameters, and any sloped pipe ends the command.
 * HYPiping does the projecting, splitting and on-curve tests, BradaDor draws the risers, and all
 * model changes run inside one SubTransaction that EndSubTransaction closes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Controls;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 管道连接类
    /// </summary>
    public partial class SoldeDex
    {
        #region 新建虫型三通
        /// <summary>
        /// 新建虫型三通
        /// </summary>
        /// <param name="pipe1">三个管道</param>
        /// <param name="ptPick1">三个选择点</param>
        /// <param name="distance">虫型三通距离</param>
        /// <param name="angle">角度</param>
        /// <param name="bIsSJPY">是否是上升偏移，false为下降偏移</param>
        public void NewPipePIANYITee(Pipe pipe1, XYZ ptPick1, Pipe pipe2, XYZ ptPick2, Pipe pipe3, XYZ ptPick3,
            double distance, double angle, FamilyInstance familyInstance, bool bIsSJPY = true)
        {
            Document doc = pipe1.Document;
            // The subtransaction is created here but only started inside the try, so the returns
            // after the prompt and the slope check leave it unstarted and the model untouched.
            SubTransaction st = new SubTransaction(doc);

            // Offsets smaller than three times GetPipeDiameter(pipe1) trigger the prompt. Yes raises the
            // magnitude to exactly 3× while keeping its sign, No keeps the entered value, and any
            // other answer exits before anything in the model changes.
            if (Math.Abs(distance) < 3 * GetPipeDiameter(pipe1))
            {
                DialogResult result = ShowYesNoCancelQuestion("距离过小,是否工具自动做大处理？");
                if (result == DialogResult.Yes)
                {
                    if (distance < 0)
                    {
                        distance = -3 * GetPipeDiameter(pipe1);
                    }
                    else
                    {
                        distance = 3 * GetPipeDiameter(pipe1);
                    }
                }
                else if (result != DialogResult.No)
                {
                    return;
                }
            }

            #region 解决选中管道有坡度的问题
            // A pipe counts as sloped when its slope parameter is stored as a double and is
            // greater than zero; one such pipe among the three stops the command.
            Parameter p1 = pipe1.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE);
            Parameter p2 = pipe2.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE);
            Parameter p3 = pipe3.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE);
            bool b1 = p1.StorageType == StorageType.Double && p1.AsDouble() > 0;
            bool b2 = p2.StorageType == StorageType.Double && p2.AsDouble() > 0;
            bool b3 = p3.StorageType == StorageType.Double && p3.AsDouble() > 0;
            if (b1 || b2 || b3)
            {
                BelbeTec.Show("请点选没有坡度的管道");
                return;
            }
            #endregion

            try
            {
                st.Start();
                // All three element ids must differ; otherwise only a message is shown and no pipe
                // is split.
                if (pipe1.Id != pipe2.Id && pipe1.Id != pipe3.Id && pipe2.Id != pipe3.Id)
                {
                    //三个管道是1、2、3，点击的点分别是a、b、c

                    var hypipingClass1 = new HYPiping<Pipe>(pipe1, ptPick1);
                    var hypipingClass2 = new HYPiping<Pipe>(pipe2, ptPick2);
                    var hypipingClass3 = new HYPiping<Pipe>(pipe3, ptPick3);
                    //求出点击的点在管道上的投影点
                    XYZ Ptplot1 = hypipingClass1.GetProject(ptPick1);
                    XYZ Ptplot2 = hypipingClass2.GetProject(ptPick2);
                    XYZ Ptplot3 = hypipingClass3.GetProject(ptPick3);

                    // This is a fixed helper point for building a horizontal vector off pipe 1; if
                    // it lies on pipe 1's curve, a second fixed point is used so the projection
                    // below is not the point itself.
                    XYZ pt0 = new XYZ(100, 100, 100);
                    if (hypipingClass1.IsPointOnPipingCurve(pt0))
                    {
                        pt0 = new XYZ(177, 258, 0);
                    }
                    //求出辅助点在管道1上的投影点
                    XYZ ptPointOnPipe = hypipingClass1.GetProject(pt0, false);

                    //垂直方向踩点
                    XYZ verify_pt = new XYZ(pt0.X, pt0.Y, ptPointOnPipe.Z);
                    //从管道上的投影点到垂直方向上的点的向量
                    XYZ poiontToAnotherline = (verify_pt - ptPointOnPipe).Normalize();

                    //验证向量指向水平管道的另一侧
                    XYZ piontVeryfyChuiZhi = hypipingClass1.StartConnector.Connector.Origin + poiontToAnotherline * 10;
                    // If a point 10 units from pipe 1's start connector along the vector is not
                    // judged to be on the other side of pipe 1's line, the vector is reversed.
                    if (!new HYCreatePipeHelper().judgePointIsAnotherLine(hypipingClass1.GetLocationCurve()
                        as Line, piontVeryfyChuiZhi))
                    {
                        poiontToAnotherline = -1 * poiontToAnotherline.Normalize();
                    }

                    // Only the sign of distance chooses up or down; distance is made positive
                    // later, so this is the only place the sign matters.
                    XYZ vertical_Direction = null;
                    if (distance > 0)
                    {
                        vertical_Direction = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        vertical_Direction = new XYZ(0, 0, -1);
                    }

                    // Each pipe is split at its projected pick point, and both resulting pieces
                    // are read by index 0 and 1.
                    List<Pipe> pipe1Result = hypipingClass1.Separate(Ptplot1);
                    List<Pipe> pipe2Result = hypipingClass2.Separate(Ptplot2);
                    List<Pipe> pipe3Result = hypipingClass3.Separate(Ptplot3);

                    Pipe scpipe1 = null;
                    Pipe scpipe2 = null;
                    Pipe scpipe3 = null;
                    Pipe scpipe4 = null;
                    Pipe scpipe5 = null;
                    Pipe scpipe6 = null;
                    // The piece whose midpoint has the larger summed distance to Ptplot1 and
                    // Ptplot2 stays in place as scpipe1, and the nearer piece becomes scpipe2 and
                    // is moved. For example, with sums of 12 and 7, piece 0 stays and piece 1
                    // moves.
                    if (PipeMidPoint(pipe1Result.ElementAt(0)).DistanceTo(Ptplot1) + PipeMidPoint(pipe1Result.ElementAt(0)).DistanceTo(Ptplot2) >
                        PipeMidPoint(pipe1Result.ElementAt(1)).DistanceTo(Ptplot1) + PipeMidPoint(pipe1Result.ElementAt(1)).DistanceTo(Ptplot2))
                    {
                        scpipe1 = pipe1Result.ElementAt(0);
                        scpipe2 = pipe1Result.ElementAt(1);
                    }
                    else
                    {
                        scpipe1 = pipe1Result.ElementAt(1);
                        scpipe2 = pipe1Result.ElementAt(0);
                    }
                    if (PipeMidPoint(pipe2Result.ElementAt(0)).DistanceTo(Ptplot2) + PipeMidPoint(pipe2Result.ElementAt(0)).DistanceTo(Ptplot1) >
                       PipeMidPoint(pipe2Result.ElementAt(1)).DistanceTo(Ptplot2) + PipeMidPoint(pipe2Result.ElementAt(1)).DistanceTo(Ptplot1))
                    {
                        scpipe3 = pipe2Result.ElementAt(0);
                        scpipe4 = pipe2Result.ElementAt(1);
                    }
                    else
                    {
                        scpipe3 = pipe2Result.ElementAt(1);
                        scpipe4 = pipe2Result.ElementAt(0);
                    }
                    // Pipe 3 uses the family instance's location point instead of the other pick.
                    // If its Location is not a LocationPoint, the cast gives null and reading
                    // Point throws into the catch below.
                    if (PipeMidPoint(pipe3Result.ElementAt(0)).DistanceTo(Ptplot3) + PipeMidPoint(pipe3Result.ElementAt(0)).DistanceTo((familyInstance.Location
                        as LocationPoint).Point) > PipeMidPoint(pipe3Result.ElementAt(1)).DistanceTo(Ptplot3) + PipeMidPoint(pipe3Result.ElementAt(1)).DistanceTo((familyInstance.Location
                        as LocationPoint).Point))
                    {
                        scpipe5 = pipe3Result.ElementAt(0);
                        scpipe6 = pipe3Result.ElementAt(1);
                    }
                    else
                    {
                        scpipe5 = pipe3Result.ElementAt(1);
                        scpipe6 = pipe3Result.ElementAt(0);
                    }

                    // Only the nearer piece of each pipe is moved, so the risers bridge the gap
                    // between the stationary and moved pieces.
                    List<ElementId> elementIds = new List<ElementId>();
                    elementIds.Add(scpipe2.Id);
                    elementIds.Add(scpipe4.Id);
                    elementIds.Add(scpipe6.Id);

                    distance = Math.Abs(distance);

                    // The moved pieces shift by |distance| along the chosen vertical. For example,
                    // -0.5 moves them 0.5 down.
                    ElementTransformUtils.MoveElements(doc, elementIds, vertical_Direction * Math.Abs(distance));

                    // Regenerating updates the moved geometry before the risers are drawn against
                    // it and tested.
                    doc.Regenerate();

                    Pipe NewPipe1 = null;
                    Pipe NewPipe2 = null;
                    Pipe NewPipe3 = null;

                    XYZ vert1 = null;
                    XYZ vert2 = null;
                    XYZ vert3 = null;

                    // The angle is compared for exact equality, so only exactly π/2 gives purely
                    // vertical risers.
                    if (angle == Math.PI / 2)
                    {
                        vert1 = Ptplot1 + vertical_Direction * Math.Abs(distance);
                        vert2 = Ptplot2 + vertical_Direction * Math.Abs(distance);
                        vert3 = Ptplot3 + vertical_Direction * Math.Abs(distance);

                        NewPipe1 = BradaDor.NewPipe(scpipe1, Ptplot1, vert1);
                        NewPipe2 = BradaDor.NewPipe(scpipe3, Ptplot2, vert2);
                        NewPipe3 = BradaDor.NewPipe(scpipe5, Ptplot3, vert3);
                    }
                    else
                    {
                        // For other angles the riser top is also pushed horizontally by |distance|
                        // / tan(angle), in the direction away from the split point along the moved
                        // piece. For example, with angle π/4 and distance 1, tan is 1, so vert1 is
                        // 1 up and 1 along that direction.
                        vert1 = Ptplot1 + vertical_Direction * Math.Abs(distance) +
                            Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(scpipe2, Ptplot1).Normalize();

                        vert2 = Ptplot2 + vertical_Direction * Math.Abs(distance) +
                            Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(scpipe4, Ptplot2).Normalize();

                        vert3 = Ptplot3 + vertical_Direction * Math.Abs(distance) +
                            Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(scpipe6, Ptplot3).Normalize();

                        NewPipe1 = BradaDor.NewPipe(scpipe1, Ptplot1, vert1);
                        NewPipe2 = BradaDor.NewPipe(scpipe3, Ptplot2, vert2);
                        NewPipe3 = BradaDor.NewPipe(scpipe5, Ptplot3, vert3);
                    }
                    #region 若是斜管，因为revit的问题，有时候回出现解决不了约束问题
                    // Each riser top must lie on the curve of its moved piece. If any misses, the
                    // user may continue or roll back the subtransaction and stop.
                    HYPiping<Pipe> hYPipingClass1 = new HYPiping<Pipe>(scpipe2);
                    HYPiping<Pipe> hYPipingClass2 = new HYPiping<Pipe>(scpipe4);
                    HYPiping<Pipe> hYPipingClass3 = new HYPiping<Pipe>(scpipe6);
                    if ((!hYPipingClass1.IsPointOnPipingCurve(vert1)) ||
                        (!hYPipingClass2.IsPointOnPipingCurve(vert2)) ||
                        (!hYPipingClass3.IsPointOnPipingCurve(vert3)))
                    {
                        if (MessageBox.Show("可能软件解决不了该处斜面但垂直的链接问题，请修改该处！是否继续执行命令？",
                            "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            st.RollBack();
                            return;
                        }

                    }
                    #endregion
                    // Each pipe gets two elbows: the stationary piece to the riser at the split
                    // point, then the riser to the moved piece at the riser top.
                    ConnectWithElbow(scpipe1, NewPipe1, Ptplot1, Ptplot1);
                    ConnectWithElbow(NewPipe1, scpipe2, vert1, Ptplot1);

                    ConnectWithElbow(scpipe3, NewPipe2, Ptplot2, Ptplot2);
                    ConnectWithElbow(NewPipe2, scpipe4, vert2, Ptplot2);

                    ConnectWithElbow(scpipe5, NewPipe3, Ptplot3, Ptplot3);
                    ConnectWithElbow(NewPipe3, scpipe6, vert3, Ptplot3);
                }
                else
                {
                    BelbeTec.Show("您没有选择3条不同的管");
                }
                return;
            }
            catch (Exception)
            {
                // Any exception in the block ends the subtransaction with false.
                EndSubTransaction(st, false);
                return;
            }
            finally
            {
                // This runs on every exit from the try, including the rollback return, the normal
                // return and after the catch.
                EndSubTransaction(st, true);
            }
        }

        #endregion
    }
}
