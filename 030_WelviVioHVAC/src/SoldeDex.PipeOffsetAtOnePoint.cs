/*
 * Breaks a Revit pipe at a picked point, moves the far piece aside, and joins the two pieces with
 * a new link pipe and two elbows. NewPipePIANYI first settles the offset direction and distance:
 * from the user's jig, from the pre-split curve normal, or from the sign of the distance. It
 * checks that distance against CalculateBendOffset and then makes every model edit inside one
 * SubTransaction. ConnectWithElbow builds each elbow from the connectors nearest given points, and
 * EndSubTransaction closes whatever state the sub-transaction is left in. CollectElementNodes
 * separately flattens an ElementNode tree into a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using Autodesk.Revit.DB.Mechanical;
using System.Runtime.CompilerServices;
using WelviVio.Revit;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.HVAC.DuctSideAirVent;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// 给管道打断点并偏移
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewPipePIANYI(Pipe pipe, XYZ xyz1, double distance, double angle, string model, XYZ xyzDirection, ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue, bool bIsSJPY = true, bool bIsNotXHPYJig = true)
        {
            // The id is taken before the split so that, after a rollback, the retry can fetch the
            // pipe again from the document.
            ElementId PipeId = pipe.Id;  //打断点之前的风管的ID
            bool isDone = false;
            Document doc = pipe.Document;
            // Stays zero unless a retry passes bIsNotXHPYJig as false, in which case the caller's
            // vecPyMove is reused and no jig runs.
            XYZ XHPYMovevector = XYZ.Zero;
            if (!bIsNotXHPYJig)
            {
                XHPYMovevector = vecPyMove;
            }
            // The curve is cloned before splitting and moving change the pipe's location, so the
            // normal-based mode below measures against the pipe's original axis.
            Curve CurveBefore = (pipe.Location as LocationCurve).Curve.Clone();
            SubTransaction subTransaction = null;
            if (model == "垂直偏移")
            {
                // Only the magnitude is checked: an offset shorter than the bend offset for this
                // angle asks the user, and any answer but Yes aborts before anything is edited.
                double newdistance = Math.Abs(distance);
                double minDistance = this.CalculateBendOffset(pipe, angle);
                if (newdistance < minDistance)
                {
                    DialogResult result = ShowYesNoQuestion("抱歉，勾选的管道偏移量过小，偏移是否继续？");
                    if (result != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // Only the hand-drawn first pass asks the jig for a direction; the chosen distance
                // and vector are written back through the ref parameters for the caller and for a
                // retry.
                if (bIsSJPY && bIsNotXHPYJig)
                {
                    double distanceNew = 0.0f;
                    // The jig is anchored at the midpoint of the two picked points.
                    XYZ pipeCenter = (xyz1 + xyzDirection) / 2;
                    if (MoveDirectionJigUtil.GetMepMoveDirAndDis(new UIDocument(pipe.Document), pipe as MEPCurve, pipeCenter, ref XHPYMovevector, ref distanceNew))
                    {
                        distance = distanceNew;
                        dPyDis = distanceNew;
                        vecPyMove = XHPYMovevector;
                    }
                    else
                    {
                        MessageBox.Show("无效偏移方向", "管道连接", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }

                double newdistance = Math.Abs(distance);
                double minDistance = this.CalculateBendOffset(pipe, angle);
                if (newdistance < minDistance)
                {
                    DialogResult result = ShowYesNoQuestion("抱歉，勾选的管道偏移量过小，偏移是否继续？");
                    if (result != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            subTransaction = new SubTransaction(doc);
            try
            {
                //获取管道的所有打断点
                subTransaction.Start();

                HYPiping<Pipe> pipingPipe = new HYPiping<Pipe>(pipe);

                //获取随便另一个点
                XYZ node = new XYZ(100, 100, 100);

                // If the helper point lay on the pipe, its projection would equal the point itself
                // and the direction below would be a zero vector, so another point is used.
                if (pipingPipe.IsPointOnPipingCurve(node)) //判断 点是否在 管线上
                {
                    node = new XYZ(177, 258, 00);
                }
                XYZ pipeBreakPointProject = pipingPipe.GetProject(node);//获取管道上的投影点

                //用上面投影的z轴坐标获取投影点
                XYZ pipeBreakPointProject2 = new XYZ(node.X, node.Y, pipeBreakPointProject.Z);


                // Both points share the projection's Z, so this is a horizontal unit vector from
                // the pipe toward the helper point.
                XYZ pipeDirection = (pipeBreakPointProject2 - pipeBreakPointProject).Normalize();
                //获取管道最大方向上的坐标
                XYZ sPipeDir = pipingPipe.StartConnector.Connector.Origin + (pipeDirection * 10);

                HYCreatePipeHelper createPipeHelper = new HYCreatePipeHelper();

                //判断条件是否为同一条管线
                if (!createPipeHelper.judgePointIsAnotherLine(pipingPipe.GetLocationCurve() as Line, sPipeDir))
                {
                    // When the probe 10 units from the start connector fails the helper's test,
                    // the direction is reversed.
                    pipeDirection = -1 * (pipeDirection.Normalize());
                }

                //在以前的管道上面打 断点, 断点之间有2个点
                XYZ UpToDown = pipingPipe.GetProject(xyz1);
                // The two picked points are projected onto the pipe; the first becomes the break
                // point and the second marks which side is the far piece.
                XYZ DownToUp = pipingPipe.GetProject(xyzDirection, true);

                List<Pipe> BreakPipe = new List<Pipe>();

                // Separate splits at the break point, and the code then reads exactly two pieces,
                // at indices 0 and 1.
                BreakPipe = pipingPipe.Separate(UpToDown); //管道一分为二

                Pipe pipe1 = null;
                Pipe pipe2 = null;

                HYPiping<Pipe> HYpipe1 = new HYPiping<Pipe>(BreakPipe.ElementAt(0));
                if (new HYPiping<Pipe>(BreakPipe.ElementAt(1)).IsPointOnPipingCurve(DownToUp))
                {
                    pipe1 = BreakPipe.ElementAt(0) as Pipe;
                    pipe2 = BreakPipe.ElementAt(1) as Pipe;
                }
                else
                {
                    pipe1 = BreakPipe.ElementAt(1) as Pipe;
                    pipe2 = BreakPipe.ElementAt(0) as Pipe;
                }

                // 按照管道的打断点位置将管道区分开来
                MEPCurve pipe1Mep = null;
                MEPCurve pipe2Mep = null;
                // OrderByDirection sets the final near (pipe1) and far (pipe2) pieces from the
                // break point and the direction point.
                OrderByDirection(out pipe1Mep, out pipe2Mep, BreakPipe.Cast<MEPCurve>().ToList(), UpToDown, DownToUp);
                pipe1 = pipe1Mep as Pipe;
                pipe2 = pipe2Mep as Pipe;


                XYZ Move = null;
                // In this mode a hand-drawn offset takes the jig vector as it is; otherwise a
                // positive distance moves along pipeDirection and zero or negative moves against
                // it.
                if (model == "偏移")
                {
                    if (bIsSJPY)// 手绘偏移
                    {
                        Move = vecPyMove;
                    }
                    else
                    {
                        if (distance > 0.0f)
                        {
                            Move = pipeDirection;
                        }
                        else
                        {
                            Move = -1 * pipeDirection;
                        }

                    }
                }

                if (model == "垂直偏移")
                {
                    if (distance > 0.0f)
                    {
                        // The sign of the distance picks which side of the original curve the
                        // normal points to.
                        Move = GetCurveNormal(CurveBefore as Curve, true);
                    }
                    else
                    {
                        Move = GetCurveNormal(CurveBefore as Curve, false);
                    }
                }
                // The sign has already chosen Move, so from here on only the magnitude is used;
                // the signed value is kept for a retry.
                double signedDistance = distance;
                distance = Math.Abs(distance);
                //pipe2
                ElementTransformUtils.MoveElement(doc, pipe2.Id, Move * Math.Abs(distance));


                //创建连接的管道


                Pipe newPipe = null;
                //管道垂直偏移
                XYZ xyzNewPipeEnd = null;
                // At exactly a right angle the link pipe runs straight along Move; at other angles
                // it also advances along the pipe axis by distance / tan(angle). For example,
                // angle π/4 and distance 2 give 2 along Move plus 2 along the axis.
                if (angle == Math.PI / 2)
                {
                    xyzNewPipeEnd = UpToDown + Move * Math.Abs(distance);
                    newPipe = BradaDor.NewPipe(pipe1, UpToDown, xyzNewPipeEnd);
                }
                else
                {
                    //垂直偏移 角度不定
                    xyzNewPipeEnd = UpToDown + Move * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (DownToUp - UpToDown).Normalize();
                    newPipe = BradaDor.NewPipe(pipe1, UpToDown, xyzNewPipeEnd);
                }


                //根据点是否在管道上判断是否找到参照对象
                if (!new HYPiping<Pipe>(pipe2).IsPointOnPipingCurve(xyzNewPipeEnd) || bIsGroupReCmdValue)
                {
                    // With the retry flag clear, the user chooses between retrying and giving up;
                    // with the flag already set, the elbows are made even if the end point misses
                    // pipe2.
                    if (!bIsGroupReCmdValue)
                    {
                        FormPYSJWrong formPYSJWrongWarm = new FormPYSJWrong("寻找参照对象失败, 是否退回页面重新选择打断点起始点参照对象");
                        formPYSJWrongWarm.Text = "管道连接";
                        if (formPYSJWrongWarm.ShowDialog() == DialogResult.OK)
                        {
                            // The flag is set before the recursive call, so the nested run takes
                            // the connect branch and cannot prompt again.
                            bIsGroupReCmdValue = true;
                            subTransaction.RollBack();
                            //调用自身执行方法
                            Element element = doc.GetElementById(PipeId) as Element;
                            // The retry passes the signed distance so the same sign rules choose
                            // Move, forces a right angle, and passes false so the nested run skips
                            // the jig and reuses vecPyMove.
                            var value = NewPipePIANYI(element as Pipe, xyz1, signedDistance, Math.PI / 2, model, xyzDirection, ref dPyDis, ref vecPyMove, ref bIsGroupReCmdValue, bIsSJPY, false);
                            doc.Regenerate();//更新视图
                            return value;
                        }
                        else
                        {
                            subTransaction.RollBack();
                            return false;
                        }
                    }
                    else
                    {
                        // The first elbow joins pipe1 and the link pipe at their connectors
                        // nearest the break point; the second joins the link pipe's far end to
                        // pipe2's connector nearest the break point.
                        ConnectWithElbow(pipe1, newPipe, UpToDown, UpToDown);
                        ConnectWithElbow(newPipe, pipe2, xyzNewPipeEnd, UpToDown);
                        subTransaction.Commit();
                        doc.Regenerate();//更新视图
                        isDone = true;
                        return isDone;
                    }
                }
                else
                {
                    ConnectWithElbow(pipe1, newPipe, UpToDown, UpToDown);
                    ConnectWithElbow(newPipe, pipe2, xyzNewPipeEnd, UpToDown);
                    subTransaction.Commit();
                    doc.Regenerate();//更新视图
                    isDone = true;
                    return isDone;
                }
            }
            catch (Exception e)
            {
                // On an exception a still-open sub-transaction is rolled back before rethrowing.
                EndSubTransaction(subTransaction, false);
                throw e;
            }
            finally
            {
                // This commits only if the sub-transaction is still Started; after the commits and
                // rollbacks above it has no effect.
                EndSubTransaction(subTransaction, true);
            }
        }
        /// <summary>
        /// 生成连接件魔术方法
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="pipe1point"></param>
        /// <param name="pipe2point"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectWithElbow(Pipe pipe1, Pipe pipe2, XYZ pipe1point, XYZ pipe2point)
        {
            // Each connector is chosen as the one on its pipe closest to the given point, and
            // NewElbowFitting joins those two.
            HYPiping<Pipe> pp1 = new HYPiping<Pipe>(pipe1);
            HYPiping<Pipe> pp2 = new HYPiping<Pipe>(pipe2);
            Connector pipe1c = pp1.GetCloseConnector(pipe1point, false);
            Connector pipe2c = pp2.GetCloseConnector(pipe2point, false);
            {
                pipe1.Document.Create.NewElbowFitting(pipe1c, pipe2c);
            }
        }

        /// <summary>
        /// Only a Started sub-transaction is ended, by Commit when the flag is true and by RollBack
        /// when it is false; one in Error is rolled back whatever the flag; a null or already ended
        /// one is left alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EndSubTransaction(SubTransaction subTransaction, bool isError)
        {
            if (null != subTransaction)
            {
                TransactionStatus status = TransactionStatus.Uninitialized;
                status = subTransaction.GetStatus();
                if (status == TransactionStatus.Started)
                {
                    if (isError)
                    {
                        subTransaction.Commit();
                    }
                    else
                    {
                        subTransaction.RollBack();
                    }
                }
                else if (status == TransactionStatus.Error)
                {
                    subTransaction.RollBack();
                }

            }
        }
        /// <summary>
        /// Walks depth-first in pre-order, adding each node, then its whole Next chain, then each
        /// sub-node tree, into the same list, which is also returned; a null node adds nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ElementNode> CollectElementNodes(ElementNode node, ref List<ElementNode> lst)
        {
            if (null == node)
            {
                return lst;
            }
            lst.Add(node);

            CollectElementNodes(node.Next, ref lst);

            if (null != node.SubElementNode)
            {
                foreach (var item in node.SubElementNode)
                {
                    CollectElementNodes(item, ref lst);
                }
            }
            return lst;
        }
    }
}
