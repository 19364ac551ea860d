/*
 * Lifts four pipes away from a crossing by a vertical offset and rejoins them with new pipes and
 * elbows, plus small geometry helpers. NewPipePIANYICross first checks the offset against three
 * diameters of pipe1 and stops on any sloped pipe; these checks run before any sub-transaction
 * starts. Inside the sub-transaction it splits each pipe at the projection of its pick point and
 * keeps the outer segment in place. It moves each inner segment up or down by the offset, draws a
 * connecting pipe from each split point, and joins both ends with ConnectWithElbow. The helpers
 * below convert degrees, compare doubles with a tolerance, compute a bend offset and give a
 * direction at right angles to a curve.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using WelviVio.Revit;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    /// 主管和支管连接
    public partial class SoldeDex
    {
        /// 绘制四通
        /// 管道
        /// 点击点
        /// 管道
        /// 点击点
        /// 管道
        /// 点击点
        /// 管道
        /// 点击点
        /// 穿越距离
        /// 角度
        /// 族
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NewPipePIANYICross(Pipe pipe1, XYZ ptPick1, Pipe pipe2, XYZ ptPick2, Pipe pipe3, XYZ ptPick3, Pipe pipe4, XYZ ptPick4,
                                            double distance, double angle, FamilyInstance familyInstance, bool bIsSJPY = true)
        {
            //获取文档
            Document doc = pipe1.Document;
            // The sub-transaction is created here but only started inside the try, so the early
            // returns from the checks below leave the model untouched.
            SubTransaction trans = new SubTransaction(doc);
            // A short offset prompts the user. Yes clamps the offset to three diameters and keeps
            // its sign, No keeps the value as given, and any other answer aborts. Example: with a
            // diameter of 0.1 and a distance of -0.2, the offset is under 0.3, and Yes sets it to
            // -0.3.
            if (Math.Abs(distance) < 3 * GetPipeDiameter(pipe1))
            {
                DialogResult iswhte = ShowYesNoCancelQuestion(MessageCatalog.StringTable.GetString(3128));
                if (iswhte == DialogResult.Yes)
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
                else if (iswhte == DialogResult.No)
                {
                }
                else
                {
                    return;
                }
            }
            // The slope parameter of each of the four pipes is read. If any of them holds a double
            // greater than zero, a message is shown and the method returns before anything is
            // split or moved.
            Parameter pipeBreakText1 = pipe1.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE);
            Parameter pipeBreakText2 = pipe2.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE);
            Parameter pipeBreakText3 = pipe3.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE);
            Parameter pipeBreakText4 = pipe4.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE);
            if ((pipeBreakText1.StorageType == StorageType.Double && pipeBreakText1.AsDouble() > 0) ||
                pipeBreakText2.StorageType == StorageType.Double && pipeBreakText2.AsDouble() > 0 ||
                pipeBreakText3.StorageType == StorageType.Double && pipeBreakText3.AsDouble() > 0 ||
                pipeBreakText4.StorageType == StorageType.Double && pipeBreakText4.AsDouble() > 0)
            {
                BelbeTec.Show(MessageCatalog.StringTable.GetString(8646));
                return;
            }
            //3.修改
            try
            {
                //开启事物
                trans.Start();

                // The work runs only when all four element ids differ. If the same pipe was picked
                // twice, the else branch shows a message instead.
                if (!(pipe1.Id == pipe2.Id || pipe1.Id == pipe3.Id || pipe1.Id == pipe4.Id || pipe2.Id == pipe3.Id || pipe2.Id == pipe4.Id || pipe3.Id == pipe4.Id))
                {
                    // Each helper is built from a pipe and its pick point. GetProject maps the
                    // pick onto that pipe, and the resulting points ptP1 to ptP4 become the split
                    // points.
                    HYPiping<Pipe> pipingHelperP1 = new HYPiping<Pipe>(pipe1, ptPick1);
                    HYPiping<Pipe> pipingHelperP2 = new HYPiping<Pipe>(pipe2, ptPick2);
                    HYPiping<Pipe> pipingHelperP3 = new HYPiping<Pipe>(pipe3, ptPick3);
                    HYPiping<Pipe> pipingHelperP4 = new HYPiping<Pipe>(pipe4, ptPick4);
                    XYZ ptP1 = pipingHelperP1.GetProject(ptPick1);
                    XYZ ptP2 = pipingHelperP2.GetProject(ptPick2);
                    XYZ ptP3 = pipingHelperP3.GetProject(ptPick3);
                    XYZ ptP4 = pipingHelperP4.GetProject(ptPick4);

                    XYZ ptPoint = new XYZ(100, 100, 100);
                    if (pipingHelperP1.IsPointOnPipingCurve(ptPoint))
                    {
                        ptPoint = new XYZ(177, 258, 0);
                    }
                    XYZ ptProject = pipingHelperP1.GetProject(ptPoint, false);
                    XYZ normalizePipeDirection = (new XYZ(ptPoint.X, ptPoint.Y, ptProject.Z) - ptProject).Normalize();
                    XYZ ptVector = pipingHelperP1.StartConnector.Connector.Origin + (10 * normalizePipeDirection);
                    WelviVio.Revit.HYCreatePipeHelper createPipeHelper = new WelviVio.Revit.HYCreatePipeHelper();
                    if (!createPipeHelper.judgePointIsAnotherLine(pipingHelperP1.GetLocationCurve() as Line, ptVector))
                    {
                        normalizePipeDirection = -1 * normalizePipeDirection.Normalize();
                    }
                    XYZ DistanceDirection = null;
                    // The sign of distance only picks the move direction: positive moves up along
                    // +Z, and zero or negative moves down along -Z. From the move onward only the
                    // magnitude is used.
                    if (distance > 0)
                    {
                        DistanceDirection = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        DistanceDirection = new XYZ(0, 0, -1);
                    }

                    #region 分离4根管道
                    // Each pipe is split at its projected point. The matching code below reads
                    // elements 0 and 1 of each list, so each split must yield at least two
                    // segments.
                    List<Pipe> separatePipeList1 = pipingHelperP1.Separate(ptP1);
                    List<Pipe> separatePipeList2 = pipingHelperP2.Separate(ptP2);
                    List<Pipe> separatePipeList3 = pipingHelperP3.Separate(ptP3);
                    List<Pipe> separatePipeList4 = pipingHelperP4.Separate(ptP4);
                    #endregion 分离4根管道

                    #region 匹配靠近连接的管道
                    // Odd-numbered results hold the outer segment kept in place, and even-numbered
                    // results hold the inner segment that gets moved and rejoined.
                    Pipe testPipe1 = null;
                    Pipe testPipe2 = null;
                    Pipe testPipe3 = null;
                    Pipe testPipe4 = null;
                    Pipe testPipe5 = null;
                    Pipe testPipe6 = null;
                    Pipe testPipe7 = null;
                    Pipe testPipe8 = null;
                    // For pipes 1 and 2, the segment whose midpoint has the larger summed distance
                    // to ptP1 and ptP2 counts as outer. Example: if the sums are 5 and 3, the
                    // segment with 5 becomes testPipe1 and the one with 3 becomes testPipe2.
                    if (PipeMidPoint(separatePipeList1.ElementAt(0)).DistanceTo(ptP1) + PipeMidPoint(separatePipeList1.ElementAt(0)).DistanceTo(ptP2) > PipeMidPoint(separatePipeList1.ElementAt(1)).DistanceTo(ptP1) + PipeMidPoint(separatePipeList1.ElementAt(1)).DistanceTo(ptP2))
                    {
                        testPipe1 = separatePipeList1.ElementAt(0);
                        testPipe2 = separatePipeList1.ElementAt(1);
                    }
                    else
                    {
                        testPipe1 = separatePipeList1.ElementAt(1);
                        testPipe2 = separatePipeList1.ElementAt(0);
                    }
                    if (PipeMidPoint(separatePipeList2.ElementAt(0)).DistanceTo(ptP2) + PipeMidPoint(separatePipeList2.ElementAt(0)).DistanceTo(ptP1) > PipeMidPoint(separatePipeList2.ElementAt(1)).DistanceTo(ptP2) + PipeMidPoint(separatePipeList2.ElementAt(1)).DistanceTo(ptP1))
                    {
                        testPipe3 = separatePipeList2.ElementAt(0);
                        testPipe4 = separatePipeList2.ElementAt(1);
                    }
                    else
                    {
                        testPipe3 = separatePipeList2.ElementAt(1);
                        testPipe4 = separatePipeList2.ElementAt(0);
                    }
                    // Pipes 3 and 4 are measured against the family instance's location instead of
                    // the other pick point, so the instance must be point-based for the
                    // LocationPoint cast to yield a point.
                    if (PipeMidPoint(separatePipeList3.ElementAt(0)).DistanceTo(ptP3) + PipeMidPoint(separatePipeList3.ElementAt(0)).DistanceTo((familyInstance.Location as LocationPoint).Point) > PipeMidPoint(separatePipeList3.ElementAt(1)).DistanceTo(ptP3) + PipeMidPoint(separatePipeList3.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                    {
                        testPipe5 = separatePipeList3.ElementAt(0);
                        testPipe6 = separatePipeList3.ElementAt(1);
                    }
                    else
                    {
                        testPipe5 = separatePipeList3.ElementAt(1);
                        testPipe6 = separatePipeList3.ElementAt(0);
                    }
                    if (PipeMidPoint(separatePipeList4.ElementAt(0)).DistanceTo(ptP4) + PipeMidPoint(separatePipeList4.ElementAt(0)).DistanceTo((familyInstance.Location as LocationPoint).Point) > PipeMidPoint(separatePipeList4.ElementAt(1)).DistanceTo(ptP4) + PipeMidPoint(separatePipeList4.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                    {
                        testPipe7 = separatePipeList4.ElementAt(0);
                        testPipe8 = separatePipeList4.ElementAt(1);
                    }
                    else
                    {
                        testPipe7 = separatePipeList4.ElementAt(1);
                        testPipe8 = separatePipeList4.ElementAt(0);
                    }
                    #endregion 匹配靠近连接的管道

                    //6. 偏离距离
                    List<ElementId> pipeIdList = new List<ElementId>();
                    // Only the inner segments are moved; the outer segments and their connections
                    // stay where they were.
                    pipeIdList.Add(testPipe2.Id);
                    pipeIdList.Add(testPipe4.Id);
                    pipeIdList.Add(testPipe6.Id);
                    pipeIdList.Add(testPipe8.Id);

                    // The direction vector already carries the sign, so from here on the offset is
                    // used as a positive length.
                    distance = Math.Abs(distance);
                    ElementTransformUtils.MoveElements(doc, pipeIdList, DistanceDirection * Math.Abs(distance));

                    //重新生成
                    doc.Regenerate();

                    //判断角度方向
                    Pipe newPipe1 = null;
                    Pipe newPipe2 = null;
                    Pipe newPipe3 = null;
                    Pipe newPipe4 = null;
                    XYZ newPipe1End = null;
                    XYZ newPipe2End = null;
                    XYZ newPipe3End = null;
                    XYZ newPipe4End = null;
                    // The angle is in radians and compared exactly with π/2. At π/2 each new pipe
                    // rises straight from its split point. Any other angle adds a horizontal run
                    // of distance/tan(angle) along the moved segment, pointing away from the split
                    // point. Example: distance 1 and angle π/4 give tan = 1, so the end lies 1 up
                    // and 1 along the pipe.
                    if (angle == 0.5 * Math.PI)
                    {
                        //角度 90度
                        newPipe1End = ptP1 + Math.Abs(distance) * DistanceDirection;
                        newPipe2End = ptP2 + Math.Abs(distance) * DistanceDirection;
                        newPipe3End = ptP3 + Math.Abs(distance) * DistanceDirection;
                        newPipe4End = ptP4 + Math.Abs(distance) * DistanceDirection;

                        // Each new pipe is created from the outer segment's element, running from
                        // the split point to its computed end.
                        newPipe1 = BradaDor.NewPipe(testPipe1, ptP1, newPipe1End);
                        newPipe2 = BradaDor.NewPipe(testPipe3, ptP2, newPipe2End);
                        newPipe3 = BradaDor.NewPipe(testPipe5, ptP3, newPipe3End);
                        newPipe4 = BradaDor.NewPipe(testPipe7, ptP4, newPipe4End);
                    }
                    else
                    {
                        #region  计算绘制管道的起点和终点

                        //终点 保存原来的方向
                        newPipe1End = ptP1 + Math.Abs(distance) * DistanceDirection + (Math.Abs(distance) / Math.Tan(angle)) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(testPipe2, ptP1).Normalize();
                        newPipe2End = ptP2 + Math.Abs(distance) * DistanceDirection + (Math.Abs(distance) / Math.Tan(angle)) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(testPipe4, ptP2).Normalize();
                        newPipe3End = ptP3 + Math.Abs(distance) * DistanceDirection + (Math.Abs(distance) / Math.Tan(angle)) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(testPipe6, ptP3).Normalize();
                        newPipe4End = ptP4 + Math.Abs(distance) * DistanceDirection + (Math.Abs(distance) / Math.Tan(angle)) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(testPipe8, ptP4).Normalize();

                        #endregion  计算绘制管道的起点和终点

                        // Same creation as in the vertical case, but with the inclined end points
                        // computed above.
                        newPipe1 = BradaDor.NewPipe(testPipe1, ptP1, newPipe1End);
                        newPipe2 = BradaDor.NewPipe(testPipe3, ptP2, newPipe2End);
                        newPipe3 = BradaDor.NewPipe(testPipe5, ptP3, newPipe3End);
                        newPipe4 = BradaDor.NewPipe(testPipe7, ptP4, newPipe4End);
                    }

                    //8. 升降断头管道生成倾斜管道(起点和终点)

                    #region 检查连接管道或者设备是否存在

                    HYPiping<Pipe> connectPipe1 = new HYPiping<Pipe>(testPipe2);
                    HYPiping<Pipe> connectPipe2 = new HYPiping<Pipe>(testPipe4);
                    HYPiping<Pipe> connectPipe3 = new HYPiping<Pipe>(testPipe6);
                    HYPiping<Pipe> connectPipe4 = new HYPiping<Pipe>(testPipe8);

                    // Each computed end must lie on the curve of its moved inner segment. If any
                    // end misses, for example because the horizontal run is longer than the moved
                    // segment, the user is asked whether to continue. Any answer other than Yes
                    // rolls back the sub-transaction and returns.
                    if (!(connectPipe1.IsPointOnPipingCurve(newPipe1End) &&
                        connectPipe2.IsPointOnPipingCurve(newPipe2End) &&
                        connectPipe3.IsPointOnPipingCurve(newPipe3End) &&
                        connectPipe4.IsPointOnPipingCurve(newPipe4End)))
                    {
                        DialogResult continueResult = MessageBox.Show(MessageCatalog.StringTable.GetString(8718), MessageCatalog.StringTable.GetString(780), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (continueResult != DialogResult.Yes)
                        {
                            trans.RollBack();
                            return;
                        }
                    }
                    //检查
                    #endregion 检查连接管道或者设备是否存在

                    //连接管道
                    ConnectWithElbow(testPipe1, newPipe1, ptP1, ptP1);
                    // For each pipe, the outer segment joins the new pipe at the split point, then
                    // the new pipe joins the moved segment at the computed end. The pipe's split
                    // point is passed as the last argument in both calls.
                    ConnectWithElbow(newPipe1, testPipe2, newPipe1End, ptP1);
                    ConnectWithElbow(testPipe3, newPipe2, ptP2, ptP2);
                    ConnectWithElbow(newPipe2, testPipe4, newPipe2End, ptP2);
                    ConnectWithElbow(testPipe5, newPipe3, ptP3, ptP3);
                    ConnectWithElbow(newPipe3, testPipe6, newPipe3End, ptP3);
                    ConnectWithElbow(testPipe7, newPipe4, ptP4, ptP4);
                    ConnectWithElbow(newPipe4, testPipe8, newPipe4End, ptP4);
                }
                else
                {
                    // Reached when any two of the four inputs are the same pipe.
                    BelbeTec.Show(MessageCatalog.StringTable.GetString(8782));
                }

                return;
            }
            catch (Exception)
            {
                //回退事物
                EndSubTransaction(trans, false);
                return;
            }
            finally
            {
                //提交事物
                EndSubTransaction(trans, true);
            }
        }

        /// 角度转弧度
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ToRadians(double degrees)
        {
            // Example: 90 degrees gives 90 × π / 180 = π/2.
            return degrees * Math.PI / 180.0;
        }

        /// 判断两个数据相等
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsEqual(double a, double b, double tolerance = 1E-09)
        {
            // The comparison is strict, so a difference exactly equal to the tolerance counts as
            // not equal.
            if (Math.Abs(a - b) < tolerance)
                return true;
            return false;
        }
        /// <summary>
        /// 计算扇弧水平方向或奇曲面旋转90度的横向中点投影距离
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="angle"></param>
        /// <returns></returns> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CalculateBendOffset(Pipe pipe, double angle)
        {
            // The result is the diameter times (1 − cos angle) times 2. Angle 0 gives 0, π/3 gives
            // one diameter (cos = 0.5), and π/2 gives two diameters.
            return GetPipeDiameter(pipe) * (1.0 - Math.Cos(angle)) * 2.0;
        }

        /// <summary>
        /// 获取位置线的方向(或者偏移90度的线的方向)
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetCurveNormal(Curve curve, bool positive = true)
        {
            // The zero vector is only a starting value; every branch below overwrites it.
            XYZ vOffsetDir1 = XYZ.Zero;
            XYZ v1 = curve.GetEndPoint(0);
            XYZ v2 = curve.GetEndPoint(1);
            XYZ vPipeDir = (v2 - v1).Normalize();
            //计算与管道方向垂直的管道
            XYZ v01 = new XYZ(v1.X, v1.Y, 0);
            XYZ v02 = new XYZ(v2.X, v2.Y, 0);
            // vVertical is the curve's direction flattened onto the XY plane. Rotating it 90°
            // about Z gives a horizontal perpendicular, and crossing that with the true 3D
            // direction gives a vector perpendicular to the curve in its vertical plane.
            XYZ vVertical = (v02 - v01).Normalize();
            XYZ vVertical1 = Transform.CreateRotation(XYZ.BasisZ, 0.5 * Math.PI).OfVector(vVertical);
            XYZ vVertical2 = vVertical1.CrossProduct(vPipeDir);
            //需要判断新生成的管道的偏移方向，若方向为正则，管道的正偏移方向
            if (vVertical2.AngleOnPlaneTo(XYZ.BasisZ, vVertical1) < 0.5 * Math.PI)
            {
                // The positive flag picks one of the two opposite signs, and the angle test flips
                // the pairing. Example: a level curve along +X gives vVertical1 = (0,1,0) and
                // vVertical2 = (0,0,-1). The angle from vVertical2 to +Z about vVertical1 is π, so
                // the else branch runs and positive returns (0,0,1), while negative returns
                // (0,0,-1).
                if (positive)
                {
                    vOffsetDir1 = vVertical2;
                }
                else
                {
                    vOffsetDir1 = -1 * vVertical2;
                }
            }
            else
            {
                if (positive)
                {
                    vOffsetDir1 = -1 * vVertical2;
                }
                else
                {
                    vOffsetDir1 = vVertical2;
                }
            }

            return vOffsetDir1;
        }

    }

}
