/*
 * Builds pipe offsets between two picked pipes inside a Revit sub-transaction. NewPipePIANYI
 * breaks each pipe at the projection of its pick point and moves the piece lying toward the other
 * pick, either vertically (PY) or sideways (DK). It then bridges each gap with a new pipe at the
 * chosen angle, joined by elbows. NewPipeElbowPIANYI shares the same split and main/less selection
 * step, but deletes the inner pieces and routes both remaining pipes to one corner where lines
 * through the break points cross. All model changes happen between subTrans.Start and
 * EndSubTransaction, relying on HYPiping, BradaDor and ConnectWithElbow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using WelviVio.Revit;
using WelviVio.Controls;
using WelviVio.HVAC.DuctSideAirVent;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 水管直接连接类
    /// </summary>
    public partial class SoldeDex
    {
        /// <summary>
        /// 两个管道PIANYI
        /// </summary>
        /// <param name="pipe1">第一根管道</param>
        /// <param name="ptPick1">第一根管道点取点</param>
        /// <param name="pipe2">第二根管道</param>
        /// <param name="ptPick2">第二根管道点取点</param>
        /// <param name="distance">连接距离,model == "PY" 正数上，负数下</param>
        /// <param name="angle">弯头角度</param>
        /// <param name="model">PY----偏移，DK-----低矮</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NewPipePIANYI(Autodesk.Revit.DB.Plumbing.Pipe pipe1, XYZ ptPick1, Autodesk.Revit.DB.Plumbing.Pipe pipe2, XYZ ptPick2,
            double distance, double angle, string model, bool bIsSJPY = true)
        {
            Document doc = pipe1.Document;
            // The sub-transaction is started only inside the try, so any return before that point
            // leaves the document untouched.
            SubTransaction subTrans = new SubTransaction(doc);

            XYZ xyzDir = XYZ.Zero;

            if(model == "PY")
            {
                // A distance under three diameters of pipe1 prompts the user. Yes replaces the
                // value with three diameters, keeping its sign (for example -0.5 with a 0.4
                // diameter becomes -1.2). No keeps the entered value, and Cancel aborts.
                if(Math.Abs(distance) < 3 * GetPipeDiameter2(pipe1))
                {
                    DialogResult result = ShowYesNoCancelQuestion("管道距离过近，偏移距离建议设为3倍管径，是否继续以此距离偏移");
                    if(result == DialogResult.Yes)
                    {
                        if(distance < 0)
                        {
                            distance = -3 * GetPipeDiameter2(pipe1);
                        }
                        else
                        {
                            distance = 3 * GetPipeDiameter2(pipe1);
                        }
                    }
                    else if(result == DialogResult.No)
                    {

                    }
                    else
                    {
                        return;
                    }
                }
              
            }
            else
            {
                // With bIsSJPY set, the direction and distance come from an interactive jig
                // started at the midpoint of the two pick points, replacing the passed distance.
                // xyzDir is kept for the parallel DK case below.
                if (bIsSJPY)
                {
                    double dis = 0;
                    XYZ pt = (ptPick1 + ptPick2) / 2;
                    if (!MoveDirectionJigUtil.GetMepMoveDirAndDis(new UIDocument(pipe1.Document), pipe1, pt, ref xyzDir, ref dis))
                    {
                        MessageBox.Show("获取偏移距离失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    distance = dis;
                }

                // This is the same three-diameter prompt as the PY branch, applied to the jig
                // result or to the passed distance.
                if (Math.Abs(distance) < 3 * GetPipeDiameter2(pipe1))
                {
                    DialogResult result = ShowYesNoCancelQuestion("管道距离过近，垂直距离建议设为3倍管径，是否继续以此距离连接");
                    if (result == DialogResult.Yes)
                    {
                        if (distance < 0)
                        {
                            distance = -3 * GetPipeDiameter2(pipe1);
                        }
                        else
                        {
                            distance = 3 * GetPipeDiameter2(pipe1);
                        }
                    }
                    else if (result == DialogResult.No)
                    {

                    }
                    else
                    {
                        return;
                    }
                }
            }
         

            // PY mode refuses to continue when either pipe's horizontal offset parameter holds a
            // positive double, showing a message before any change is made.
            if (model == "PY")
            {
                Parameter parameter1 = pipe1.GetParameter(BuiltInParameter.RBS_H_OFFSET_PARAM);
                Parameter parameter2 = pipe2.GetParameter(BuiltInParameter.RBS_H_OFFSET_PARAM);
                if ((parameter1.StorageType == StorageType.Double && parameter1.AsDouble() > 0) ||
                    (parameter2.StorageType == StorageType.Double && parameter2.AsDouble() > 0))
                {
                    BelbeTec.Show("请先解除与墙体的吸附关系，再进行操作！");
                    return;
                }
            }
            try
            {
                subTrans.Start();
                // Picking the same pipe twice is rejected in the else branch; returning there
                // still runs finally.
                if (pipe1.Id != pipe2.Id)
                {
                    HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p1 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe1, ptPick1);
                    HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p2 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe2, ptPick2);

                    // The break points are the pick points projected onto each pipe's curve; both
                    // pipes are split there further down.
                    XYZ p1ptBreak = p1.GetProject(ptPick1);
                    XYZ p2ptBreak = p2.GetProject(ptPick2);


                    // A fixed reference point is projected onto pipe1. If it lies on the curve, an
                    // alternate fixed point is used instead, since a point on the curve would give
                    // a zero vector below.
                    XYZ pickProjectOnP2 = new XYZ(100, 100, 100);
                    if (p1.IsPointOnPipingCurve(pickProjectOnP2))
                    {
                        pickProjectOnP2 = new XYZ(177, 258, 0);
                    }

                    XYZ projectPoint = p1.GetProject(pickProjectOnP2, false);


                    // Lifting the reference point to the projection's Z makes p1Direction
                    // horizontal, pointing from pipe1's line toward that point. It is the sideways
                    // direction DK mode uses when no jig direction is taken.
                    XYZ p1Direction = (new XYZ(pickProjectOnP2.X, pickProjectOnP2.Y, projectPoint.Z) - projectPoint).Normalize();



                    // A point 10 units from pipe1's start connector along p1Direction is tested
                    // with judgePointIsAnotherLine, and the direction is reversed when the test
                    // returns false.
                    XYZ pTempConnected = p1.StartConnector.Connector.Origin + p1Direction * 10;
                    HYCreatePipeHelper helper = new HYCreatePipeHelper();
                    if (!helper.judgePointIsAnotherLine(p1.GetLocationCurve() as Line, pTempConnected))
                    {
                        p1Direction = -1 * p1Direction.Normalize();
                    }

                    XYZ direction = null;
                    // For parallel pipes, DK uses the jig direction or the sideways vector signed
                    // by distance, while PY uses world up or down by sign. For non-parallel pipes
                    // only PY proceeds; DK aborts before any pipe is split.
                    if (p1.IsParallel(p2.Piping))
                    { 
                        if(model == "DK")
                        {
                            if (bIsSJPY)
                            {
                                direction = xyzDir;
                            }
                            else
                            {
                                if (distance > 0)
                                {
                                    direction = p1Direction;
                                }
                                else
                                {
                                    direction = -1 * p1Direction;
                                }
                            }
                        }

                        if (model == "PY")
                        {
                            if (distance > 0)
                            {
                                direction = new XYZ(0, 0, 1);
                            }
                            else
                            {
                                direction = new XYZ(0, 0, -1);
                            }

                        }
                    }
                    else
                    {
                        if (model == "PY")
                        {
                            if (distance > 0)
                            {
                                direction = new XYZ(0, 0, 1);
                            }
                            else
                            {
                                direction = new XYZ(0, 0, -1);
                            }

                        }
                        else
                        {
                            BelbeTec.Show("管道方向不在同一个坐标空间，请以线段连接方式连接！");
                            return;
                        }

                    }

                    // Separate returns the pieces on each side of the break. ElementAt(1) below
                    // needs at least two pieces, and an exception there is handled by the catch.
                    List<Autodesk.Revit.DB.Plumbing.Pipe> ps = p1.Separate(p1ptBreak);
                    List<Autodesk.Revit.DB.Plumbing.Pipe> ps2 = p2.Separate(p2ptBreak);

                    Autodesk.Revit.DB.Plumbing.Pipe mainPipe1 = null;
                    Autodesk.Revit.DB.Plumbing.Pipe lessPipe1 = null;
                    Autodesk.Revit.DB.Plumbing.Pipe mainPipe2 = null;
                    Autodesk.Revit.DB.Plumbing.Pipe lessPipe2 = null;
                    // The piece whose midpoint has the larger summed distance to both break points
                    // stays in place as mainPipe. The other piece, lying toward the other pipe,
                    // becomes lessPipe and is moved. Example: sums of 20 and 10 make the first
                    // piece main and the second less.
                    if (PipeMidPoint(ps.ElementAt(0)).DistanceTo(p1ptBreak) + PipeMidPoint(ps.ElementAt(0)).DistanceTo(p2ptBreak) >
                        PipeMidPoint(ps.ElementAt(1)).DistanceTo(p1ptBreak) + PipeMidPoint(ps.ElementAt(1)).DistanceTo(p2ptBreak))
                    {
                        mainPipe1 = ps.ElementAt(0);
                        lessPipe1 = ps.ElementAt(1);
                    }
                    else
                    {
                        mainPipe1 = ps.ElementAt(1);
                        lessPipe1 = ps.ElementAt(0);
                    }

                    if (PipeMidPoint(ps2.ElementAt(0)).DistanceTo(p2ptBreak) + PipeMidPoint(ps2.ElementAt(0)).DistanceTo(p1ptBreak) >
                        PipeMidPoint(ps2.ElementAt(1)).DistanceTo(p2ptBreak) + PipeMidPoint(ps2.ElementAt(1)).DistanceTo(p1ptBreak))
                    {
                        mainPipe2 = ps2.ElementAt(0);
                        lessPipe2 = ps2.ElementAt(1);
                    }
                    else
                    {
                        mainPipe2 = ps2.ElementAt(1);
                        lessPipe2 = ps2.ElementAt(0);
                    }

                    List<ElementId> eids = new List<ElementId>();
                    eids.Add(lessPipe1.Id);
                    eids.Add(lessPipe2.Id);

                    // Distance becomes a magnitude here because its sign is already carried by
                    // direction; both inner pieces move by the same vector.
                    distance = Math.Abs(distance);
                    ElementTransformUtils.MoveElements(doc, eids, direction * Math.Abs(distance));
                    // Regenerate so the moved pieces' location curves are current before their
                    // directions are read below.
                    doc.Regenerate();

               

                    Autodesk.Revit.DB.Plumbing.Pipe pNew1 = null;
                    Autodesk.Revit.DB.Plumbing.Pipe pNew2 = null;
                    XYZ PointMovePS1 = null;
                    XYZ PointMovePS2 = null;
                    // Only an angle exactly equal to Math.PI/2 gives straight risers along
                    // direction. Otherwise each riser end also runs distance / tan(angle) along
                    // the moved piece, away from the break. With distance 1 and angle PI/4 the end
                    // is 1 along direction and 1 along the pipe; with PI/6 it is about 1.73 along
                    // the pipe.
                    if (angle == Math.PI/2)
                    {
                        PointMovePS1 = p1ptBreak + direction * Math.Abs(distance);
                        PointMovePS2 = p2ptBreak + direction * Math.Abs(distance);

                        pNew1 = BradaDor.NewPipe(mainPipe1, p1ptBreak, PointMovePS1);
                        pNew2 = BradaDor.NewPipe(mainPipe2, p2ptBreak, PointMovePS2);

                    }
                    else
                    {
                        PointMovePS1 = p1ptBreak + direction * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle) *
                        BradaDor.getLocationCurveDirectionfarAwayfromXYZ(lessPipe1, p1ptBreak).Normalize());

                        PointMovePS2 = p2ptBreak + direction * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle) *
                        BradaDor.getLocationCurveDirectionfarAwayfromXYZ(lessPipe2, p2ptBreak).Normalize());

                        pNew1 = BradaDor.NewPipe(mainPipe1, p1ptBreak, PointMovePS1);
                        pNew2 = BradaDor.NewPipe(mainPipe2, p2ptBreak, PointMovePS2);
                    }


                    // If either computed end point is not on its moved piece's curve, the user may
                    // roll back. Answering No keeps the result and goes on to the elbows.
                    HYPiping < Autodesk.Revit.DB.Plumbing.Pipe > hYPiping = new HYPiping < Autodesk.Revit.DB.Plumbing.Pipe>(lessPipe1);
                    HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> hYPiping2 = new HYPiping < Autodesk.Revit.DB.Plumbing.Pipe > (lessPipe2);
                    if (!hYPiping.IsPointOnPipingCurve(PointMovePS1)||
                        !hYPiping2.IsPointOnPipingCurve(PointMovePS2))
                    {
                        DialogResult diaResult = MessageBox.Show("请注意短连接位置，可能生成不在直线上，是否回滚操作？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (diaResult == DialogResult.Yes)
                        {
                            subTrans.RollBack();
                            return;
                        }
                    }

                    // Each side gets two elbows: the main piece to the connector pipe at the break
                    // point, then the connector pipe to the moved piece at the moved end point.
                    ConnectWithElbow(mainPipe1, pNew1, p1ptBreak, p1ptBreak);
                    ConnectWithElbow(pNew1, lessPipe1, PointMovePS1, p1ptBreak);
                   
                    ConnectWithElbow(mainPipe2, pNew2, p2ptBreak, p2ptBreak);
                    ConnectWithElbow(pNew2, lessPipe2, PointMovePS2, p2ptBreak);



                }
                else
                {
                    BelbeTec.Show("选择的两根管道不能为同一根管道，请重选！");
                    return;
                }

            }
            catch (Exception)
            {
                // Any exception ends the sub-transaction with false and is not rethrown.
                EndSubTransaction(subTrans, false);
            }
            finally
            {
                // This runs on every exit from the try, including the early returns and the
                // rollback path.
                EndSubTransaction(subTrans, true);
            }
        }

        /// <summary>
        /// 两根管道直连
        /// </summary>
        /// <param name="pipe1">第一根管道</param>
        /// <param name="ptPick1">第一根管道选点点啊</param>
        /// <param name="pipe2">第二根管道</param>
        /// <param name="ptPick2">第二根管道选点点啊</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NewPipeElbowPIANYI(Autodesk.Revit.DB.Plumbing.Pipe pipe1, XYZ ptPick1, Autodesk.Revit.DB.Plumbing.Pipe pipe2, XYZ ptPick2,
            double distance, double angle)
        {
            Document doc = pipe1.Document;
            // As in NewPipePIANYI, edits run in a sub-transaction that is started inside the try.
            SubTransaction subTrans = new SubTransaction(doc);
            try
            {
                subTrans.Start();
                if (pipe1.Id != pipe2.Id)
                {
                    HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p1 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe1, ptPick1);
                    HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p2 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe2, ptPick2);



                    XYZ p1ptBreak = p1.GetProject(ptPick1);
                    XYZ p2ptBreak = p2.GetProject(ptPick2);
                  
                    // Splitting and the main/less choice match NewPipePIANYI, so lessPipe is the
                    // piece lying toward the other pick.
                    List<Autodesk.Revit.DB.Plumbing.Pipe> ps = p1.Separate(p1ptBreak);
                    List<Autodesk.Revit.DB.Plumbing.Pipe> ps2 = p2.Separate(p2ptBreak);

                    Autodesk.Revit.DB.Plumbing.Pipe mainPipe1 = null;
                    Autodesk.Revit.DB.Plumbing.Pipe lessPipe1 = null;
                    Autodesk.Revit.DB.Plumbing.Pipe mainPipe2 = null;
                    Autodesk.Revit.DB.Plumbing.Pipe lessPipe2 = null;
                    if (PipeMidPoint(ps.ElementAt(0)).DistanceTo(p1ptBreak) + PipeMidPoint(ps.ElementAt(0)).DistanceTo(p2ptBreak) >
                        PipeMidPoint(ps.ElementAt(1)).DistanceTo(p1ptBreak) + PipeMidPoint(ps.ElementAt(1)).DistanceTo(p2ptBreak))
                    {
                        mainPipe1 = ps.ElementAt(0);
                        lessPipe1 = ps.ElementAt(1);
                    }
                    else
                    {
                        mainPipe1 = ps.ElementAt(1);
                        lessPipe1 = ps.ElementAt(0);
                    }

                    if (PipeMidPoint(ps2.ElementAt(0)).DistanceTo(p2ptBreak) + PipeMidPoint(ps2.ElementAt(0)).DistanceTo(p1ptBreak) >
                        PipeMidPoint(ps2.ElementAt(1)).DistanceTo(p2ptBreak) + PipeMidPoint(ps2.ElementAt(1)).DistanceTo(p1ptBreak))
                    {
                        mainPipe2 = ps2.ElementAt(0);
                        lessPipe2 = ps2.ElementAt(1);
                    }
                    else
                    {
                        mainPipe2 = ps2.ElementAt(1);
                        lessPipe2 = ps2.ElementAt(0);
                    }

                    // Here the inner pieces are deleted rather than moved, and Regenerate runs
                    // before the main pieces' curves are read.
                    doc.DeleteElement(lessPipe1);
                    doc.DeleteElement(lessPipe2);
                    doc.Regenerate();

                    // Each line passes through one break point along the other main pipe's
                    // direction. Example: pipe1 along X broken at (0,0,0) and pipe2 along Y broken
                    // at (5,3,0) give the lines x=0 and y=3, meeting at (0,3,0).
                    Line directLine1 = Line.CreateUnbound(p1ptBreak, ((mainPipe2.Location as LocationCurve).Curve as Line).Direction);
                    Line directLine2 = Line.CreateUnbound(p2ptBreak, ((mainPipe1.Location as LocationCurve).Curve as Line).Direction);

                    IntersectionResultArray ira = new IntersectionResultArray();
                    SetComparisonResult comparisonResult;
                    // If the lines do not intersect, for example when they are parallel or skew,
                    // no corner exists and the changes are rolled back.
                    XYZ intersect = new XYZ();
                    comparisonResult = directLine1.Intersect(directLine2, out ira);
                    if (SetComparisonResult.Disjoint != comparisonResult && ira != null && !ira.IsEmpty)
                    {
                        // Only the first intersection point is used as the corner.
                        intersect = ira[0].XYZPoint;
                    }
                    else
                    {
                        subTrans.RollBack();
                        return;
                    }

                    // The two new pipes run from each break point to the shared corner. In the
                    // example, pNew1 goes from (0,0,0) to (0,3,0) and pNew2 goes from (5,3,0) to
                    // (0,3,0).
                    Autodesk.Revit.DB.Plumbing.Pipe pNew1 = BradaDor.NewPipe(mainPipe1, p1ptBreak, intersect);
                    Autodesk.Revit.DB.Plumbing.Pipe pNew2 = BradaDor.NewPipe(mainPipe2, p2ptBreak, intersect);

                    // Three elbows close the route: one at each break point and one joining the
                    // two new pipes at the corner.
                    ConnectWithElbow(mainPipe1, pNew1, p1ptBreak, p1ptBreak);
                    ConnectWithElbow(mainPipe2, pNew2, p2ptBreak, p2ptBreak);
                    ConnectWithElbow(pNew1, pNew2, intersect, intersect);

                }
                else
                {
                    BelbeTec.Show("选择的两根管道不能为同一根管道，请重选！");
                    return;
                }
            }
            catch (Exception)
            {
                // As in the first method, an exception ends the sub-transaction with false and is
                // not rethrown, and finally runs afterwards on every exit.
                EndSubTransaction(subTrans, false);
            }
            finally
            {
                EndSubTransaction(subTrans, true);
            }
        }
    }
}
