/*
 * Offsets pipes interactively inside one transaction in the same way as the duct command:
 * FormRoundBeamUseHand supplies distance, angle, direction and mode, and the first picked pipe's
 * clicked point becomes the base point for SoldeDex.NewPipePIANYI. In the "管线之间" mode a reference
 * pick at the same plan position leads to an offset of the first pipe, followed by a loop that
 * offsets further parallel pipes at the projections of the same points. In the "绘制偏心参照弯" mode a
 * second click near the first either repeats on parallel pipes, when it hits the same pipe, or
 * makes one two-pipe call. The record variables passed by ref link successive NewPipePIANYI calls,
 * and one commit at the end keeps everything.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using Assist;
using System.Windows.Forms;


namespace WelviVio.HVAC
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class PipingSJAndPYNew : IExternalCommand
    {
        /// <summary>
        /// Returns Succeeded after committing, Cancelled when a pick outside a repeat loop is
        /// cancelled, and Failed with the exception text in message for any other error.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            if (null == commandData) { throw new ArgumentNullException("commandData"); }

            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            Autodesk.Revit.UI.Selection.Selection sel = uiDoc.Selection;

            List<ViewType> wantedViewTypeList = BradaDor.ListViewNeed(PublicEnumerator.AllViewCanDrawHVAC);
            // The view is checked before the transaction is created, so a wrong view returns with
            // nothing to roll back.
            if (!BradaDor.ViewCheck(uiDoc, wantedViewTypeList, false, ""))
            {
                return Result.Cancelled;
            }

            Transaction tran = null;
            try
            {
                string strPipingalignment = "管道偏心";

                tran = new Transaction(doc, strPipingalignment);
                // One transaction spans every offset in the run and is committed only after all
                // picking ends.
                tran.Start();

                RevitVersionFuncs.ClearSelection(sel);

                // PipeFilter limits every pick in this command.
                ISelectionFilter PS1 = new WelviVio.Revit.PipeFilter();

                //透过指定属性修改偏移参数
                FormRoundBeamUseHand form = new FormRoundBeamUseHand();
                // When the dialog is not confirmed, the empty transaction is committed and the
                // command returns Succeeded.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    //获取界面传来的数值
                    double disrecord = form.distance;
                    //选择第一根参照的管道
                    Reference refe1 = sel.PickObject(ObjectType.Element, PS1
                        , "选择要偏移的管道"
                        );
                    Pipe pipe0 = doc.GetElement(refe1) as Pipe;
                    HYPiping<Pipe> h1 = new HYPiping<Pipe>(pipe0);
                    // The clicked point is the base point of the first offset and is projected
                    // onto every later pipe.
                    XYZ xyz1 = refe1.GlobalPoint;
                    //管线之间的偏心
                    if (form.model == "管线之间")
                    {
                        //获取历史记录偏心点
                        ObmeMex l1 = new ObmeMex(h1.StartConnector.Origin, h1.EndConnector.Origin);
                        XYZ xyz3 = null;

                        while (true)
                        {
                            //选择第二根参照用的管道
                            Reference ref3 = sel.PickObject(ObjectType.Element, PS1
                                , "选择参照管道"
                                );
                            //选择第二根管道后的点作为历史记录点
                            xyz3 = ref3.GlobalPoint;
                            //将其设定成与第一个管道全局点的z轴同一水平，以排除有坡度的情况，如果不排除则会导致相对位置不精准
                            XYZ xyzRecord = new XYZ(xyz3.X, xyz3.Y, xyz1.Z);
                            //z轴坐标相等时，如果得到的值小于0.06561679790026247，则合格（程序停止并偏心），否则要求重新选取
                            if (xyzRecord.DistanceTo(xyz1) >= 0.06561679790026247)
                            {
                                // Example: clicks at (0,0,10) and (0.05,0,9.5) are compared as
                                // (0,0,10) and (0.05,0,10), which are 0.05 apart and within the
                                // tolerance, so they are accepted; a larger plan gap shows this
                                // notice and asks again.
                                WelviVio.Controls.BelbeTec.Show(
                                    "请选中相同位置的管道"
                                    );
                            }
                            else
                            {
                                // One SoldeDex and one set of record variables serve the whole
                                // mode, so each NewPipePIANYI call receives the record values
                                // written by the call before it.
                                SoldeDex pipe = new SoldeDex();

                                double _line_record = 0;
                                XYZ _point_record = XYZ.Zero;
                                bool _isrecord_make = false;
                                // Offsets the first pipe using xyz1 as base point and xyz3 as
                                // reference point.
                                pipe.NewPipePIANYI(pipe0, xyz1, form.distance, form.angle, form.SJORPY, xyz3, ref _line_record, ref _point_record, ref _isrecord_make);

                                // Each pass offsets one more pipe until Esc raises
                                // OperationCanceledException, which breaks out; the break after
                                // the loop then ends the pick loop, leading to the commit.
                                while (true)
                                {
                                 try
                                 {
                                        //选择第二根管道
                                        Reference refe3 = sel.PickObject(ObjectType.Element, PS1
                                            , "选择要重新偏心的管道"
                                            );
                                        Pipe PipeaModify = doc.GetElement(refe3) as Pipe;
                                    HYPiping<Pipe> h2 = new HYPiping<Pipe>(PipeaModify);
                                        ObmeMex l2 = new ObmeMex(h2.StartConnector.Origin, h2.EndConnector.Origin);
                                       
                                        // Both original points are projected onto the newly picked
                                        // pipe so its offset matches the first one's position.
                                        XYZ pointB = h2.GetProject(xyz1, true);
                                        XYZ pointE = h2.GetProject(xyz3, true);

                                    // l1 is the line through the first pipe's connector origins; a
                                    // pipe not parallel to it within 0.0001 gets a notice and the
                                    // loop continues.
                                    if (l1.IsParallel(l2.Line, 0.0001))
                                        {
                                            //判断是否为水平上的平行管道
                                            if (form.SJORPY == "水平上")
                                            {
                                                HYCreatePipeHelper hydcph = new HYCreatePipeHelper();
                                                // disrecord holds the dialog's distance as first
                                                // read, and its sign chooses the direction in which
                                                // pointB is moved.
                                                form.distance = disrecord;
                                                // Example: with l1 from (0,0,0) to (10,0,0), pointB
                                                // at (5,2,0) and pointE at (3,2,0), projectdistance
                                                // is 2 and the unit vector of pointB minus pointE is
                                                // (1,0,0), so pointB moves to (7,2,0) or (3,2,0).
                                                double projectdistance = l1.Line.Distance(pointB);
                                                    if (disrecord > 0)
                                                    {
                                                        // The side test here takes the start connector of
                                                        // the first pipe, h1, together with the line l1.
                                                        if (hydcph.judgePointIsAnotherLine(l1.Line, h1.StartConnector.Origin))
                                                        {
                                                            pointB = pointB + (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                        else
                                                        {

                                                            pointB = pointB - (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (hydcph.judgePointIsAnotherLine(l1.Line, h1.StartConnector.Origin))
                                                        {
                                                            pointB = pointB - (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                        else
                                                        {
                                                            pointB = pointB + (pointB - pointE).Normalize() * projectdistance;

                                                        }
                                                    }
                                                    
                                            }

                                            //如果参照点和被操作点在被操作管道上，执行偏心操作
                                            if (h2.IsPointOnPipingCurve(pointB) && h2.IsPointOnPipingCurve(pointE))
                                            {
                                                // This runs only when both projected points lie on
                                                // the picked pipe's curve; otherwise a notice is
                                                // shown and the pipe is left unchanged.
                                                pipe.NewPipePIANYI(PipeaModify, pointB, form.distance, form.angle, form.SJORPY, pointE, ref _line_record, ref _point_record, ref _isrecord_make);
                                            }
                                            else
                                            {
                                                WelviVio.Controls.BelbeTec.Show(
                                                    "点选位置错误，请点选到管道上"
                                                    );
                                            }
                                        }
                                        else
                                        {
                                            //如果不是平行则提示
                                            WelviVio.Controls.BelbeTec.Show(
                                                "选择的两根管道不平行"
                                                );
                                        }
                                    }
                                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                                    {
                                        break;
                                    }
                                }
                                // Leaves the pick loop after the repeat loop ends, so execution
                                // moves on to the commit.
                                break;
                            }
                        }
                    }
                    //绘制偏心参照弯
                    if (form.model == "绘制偏心参照弯")
                    {
                        Reference ref3 = null;

                        //暂存的偏心点
                        XYZ xyz3 = null;
                        while (true)
                        {
                            //选择偏心点
                            ref3 = sel.PickObject(ObjectType.Element, PS1
                                , "选择需偏心的管道"
                                );
                            xyz3 = ref3.GlobalPoint;
                            // Z is not flattened in this mode, so the second click must be within
                            // the tolerance of the first in all three coordinates.
                            if (xyz3.DistanceTo(xyz1) >= 0.06561679790026247)
                            {
                                WelviVio.Controls.BelbeTec.Show(
                                    "请选中相同位置的管道"
                                    );
                            }
                            else
                            {
                                break;
                            }
                        }
                        Pipe pipe2 = doc.GetElement(ref3) as Pipe;
                        HYPiping<Pipe> h2 = new HYPiping<Pipe>(pipe2);
                        ObmeMex l1 = new ObmeMex(h1.StartConnector.Origin, h1.EndConnector.Origin);
                        SoldeDex pipe = new SoldeDex();
                        // When the second click hits the first pipe again, the offset runs between
                        // the two clicked points and a repeat loop follows; a different pipe gets
                        // one call instead.
                        if (pipe0.Id == pipe2.Id)
                        {
                            double _line_record = 0;
                            XYZ _point_record = XYZ.Zero;
                            bool _isrecord_make = false;
                            // The two points come before the distance in this overload, unlike the
                            // call in the "管线之间" mode.
                            pipe.NewPipePIANYI(pipe0, xyz1, xyz3, form.distance, form.angle, form.SJORPY, ref _line_record, ref _point_record, ref _isrecord_make);
                            while (true)
                            {
                                try
                                {
                                    //选择要偏心的参照管道
                                    Reference refe = sel.PickObject(ObjectType.Element, PS1
                                        , "选择要重新偏心的管道"
                                        );
                                    Pipe q1 = doc.GetElement(refe) as Pipe;
                                    HYPiping<Pipe> h3 = new HYPiping<Pipe>(q1);

                                    ObmeMex l2 = new ObmeMex(h3.StartConnector.Origin, h3.EndConnector.Origin);
                                    XYZ pointB = h3.GetProject(xyz1, true);
                                    XYZ pointE = h3.GetProject(xyz3, true);

                                    // Uses the same parallel test, horizontal shift and on-curve
                                    // check as the other mode, all measured against the first
                                    // pipe's line l1.
                                    if (l1.IsParallel(l2.Line, 0.0001))
                                    {
                                        //判断是否为水平上的平行管道
                                        if (form.SJORPY == "水平上")
                                        {
                                            HYCreatePipeHelper hydcph = new HYCreatePipeHelper();
                                            form.distance = disrecord;
                                            double projectdistance = l1.Line.Distance(pointB);
                                                if (disrecord > 0)
                                                    {
                                                        if (hydcph.judgePointIsAnotherLine(l1.Line, h1.StartConnector.Origin))
                                                        {
                                                            pointB = pointB + (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                        else
                                                        {

                                                            pointB = pointB - (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (hydcph.judgePointIsAnotherLine(l1.Line, h1.StartConnector.Origin))
                                                        {
                                                            pointB = pointB - (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                        else
                                                        {
                                                            pointB = pointB + (pointB - pointE).Normalize() * projectdistance;

                                                        }
                                                    }
                                                    
                                            }
                                        //如果参照点和被操作点在被操作管道上，执行偏心操作
                                        if (h3.IsPointOnPipingCurve(pointB) && h3.IsPointOnPipingCurve(pointE))
                                        {
                                            // Offsets each further pipe between its projected
                                            // points, passing the shared record variables.
                                            pipe.NewPipePIANYI(q1, pointB, pointE, form.distance, form.angle, form.SJORPY, ref _line_record, ref _point_record, ref _isrecord_make);
                                        }
                                        else
                                        {
                                            WelviVio.Controls.BelbeTec.Show(
                                                "点选位置错误，请点选到管道上"
                                                );
                                        }
                                    }
                                    else
                                    {
                                        //如果不是平行则提示
                                        WelviVio.Controls.BelbeTec.Show(
                                            "选择的两根管道不平行"
                                            );
                                    }
                                }
                                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // This two-pipe call receives both pipes and both points plus a final
                            // true argument; it takes no record variables, and no repeat loop
                            // follows.
                            pipe.NewPipePIANYI(pipe0, xyz1, pipe2, xyz3, form.distance, form.angle, form.SJORPY, true);
                        }
                   }
                }

                // Reached after either mode, after Esc ends a repeat loop, or when the dialog was
                // dismissed or the mode matched neither string.
                tran.Commit();

                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A cancel outside the repeat loops, such as at the first pick, returns here, and
                // the whole run is rolled back in the finally block.
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                message = ex.Message;

                return Result.Failed;
            }
            finally
            {
                //出错后善后处理
                if (TransactionStatus.Started == tran.GetStatus())
                {
                    // A committed transaction is no longer Started, so this rollback happens only
                    // after an exception.
                    tran.RollBack();
                }
            }
        }
    }
}
