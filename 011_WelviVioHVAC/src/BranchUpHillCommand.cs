/*
 * Lets the user repeatedly pick a duct or pipe run and raise or lower it, together with the
 * elements the manager collects as connected to it, by a relative height or to a target level
 * under a chosen datum. Execute checks the licence, opens a modeless form and then loops. Each
 * pass opens a transaction, may read a reference run's level into the form, and picks the run to
 * move, rejecting vertical runs. It then asks for a direction point through
 * ReplacePointEventHandle, computes the shift and lets SystemUpDownManager move the elements. The
 * helper methods supply the outer size and insulation thickness in feet and detect vertical runs.
 * The loop ends only through a return inside one of the exception handlers.
 */
namespace WelviVio.HVAC
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using Assist;
    using WelviVio.HVAC.SystemBranchUpDown;
    using WelviVio.LIB;
    using WelviVio.Revit;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Events;
    using WelviVio.Controls;
    using ZalreNor.Math;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;

    /// <summary>
    /// Manual transaction mode means the command opens its own Transaction on every loop pass, and
    /// each pass is committed or rolled back before the next one starts.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class BranchUpHillCommand : IExternalCommand
    {
        // 获取Revit窗体句柄
        public static HYWindowHandle hWndRevit;

        /// <summary>
        /// 执行外部命令
        /// </summary>
        /// <param name="commandData">命令数据</param>
        /// <param name="message">返回消息</param>
        /// <param name="elements">元素集合</param>
        /// <returns>执行结果</returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // 检查授权状态
            bool isOk = false;
            // When IsMEIPRO is true the HVAC module authorization check is skipped entirely;
            // otherwise that check alone decides whether the command runs.
            if (Product.IsMEIPRO())
            {
                isOk = true;
            }
            else
            {
                isOk = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.HVAC);
            }
            if (!isOk)
            {
                return Result.Failed;
            }

            // 初始化Revit窗体句柄
            if (hWndRevit == null)
            {
                // The handle is static, so it is created from the current process's main window on
                // the first run and reused by later runs in the same session.
                hWndRevit = new HYWindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
            }

            // 获取当前文档和选择
            Document doc = commandData.Application.ActiveUIDocument.Document;
            Selection sel = commandData.Application.ActiveUIDocument.Selection;

            // 检查视图类型是否支持
            if (doc.ActiveView.ViewType == ViewType.ProjectBrowser)
            {
                // A project browser view ends with Failed and a sheet view with Cancelled; both
                // stop before the form is created.
                BelbeTec.Information("无法在当前视图进行上下坡命令操作。" + "\r\n" + "请切换到平面图或剖面图进行操作。");
                return Result.Failed;
            }
            if (doc.ActiveView.ViewType == ViewType.DrawingSheet)
            {
                BelbeTec.Information("无法在当前视图进行设置管道支路上/下坡操作：" + "\r\n" + "请切换到平面图或剖面图进行操作。");
                return Result.Cancelled;
            }
            // The form is shown modeless, so the user can change its fields between picks, and
            // every pass reads its values afresh.
            FormBranchUpHill fBUpHill = new FormBranchUpHill(hWndRevit);
            // A zero handle means there is no owner window, so the form is shown unowned.
            if (hWndRevit.Handle != IntPtr.Zero) fBUpHill.Show(hWndRevit); else fBUpHill.Show();
            while (true)
            {
                // EscFlag is reset on every pass; the Escape handlers check it together with
                // blExtractPipe to decide whether Escape ends the command or only restarts the
                // pass.
                fBUpHill.EscFlag = true;
                // Clearing here removes the previous pass's highlight of the elements that moved.
                RevitVersionFuncs.ClearSelection(sel);
                // A fresh transaction per pass makes each move a separate undo step.
                Transaction tx = new Transaction(doc, "Branch Down Hill");
                try
                {
                    tx.Start();

                    if (fBUpHill.blExtractPipe)
                    {
                        try
                        {
                            // The flag is cleared before picking, so a cancelled or failed
                            // extraction is not repeated on the next pass; any exception in this
                            // block, Escape included, rolls back and restarts the loop.
                            fBUpHill.blExtractPipe = false;
                            Reference picked_extract = sel.PickObject(ObjectType.Element, new DuctAndPipeFilter(), "选择要基于其标高的管道");
                            Element dbpipe = doc.GetElement(picked_extract);
                            double dbpipe_level_offset = 0;
                            double heat_preservation = 0;
                            double diameter_width = 0;
                            if (dbpipe is Duct)
                            {
                                double dbpipe_level = (dbpipe as Duct).ReferenceLevel.Elevation;
                                dbpipe_level_offset = (dbpipe as Duct).LevelOffset;
                                // Half the diameter or height is the centre-to-surface distance in
                                // feet, used to shift the level to the bottom or top datum.
                                diameter_width = GetDiameterOrWidth(dbpipe) / 2.0;
                            }
                            else if (dbpipe is Pipe)
                            {
                                double dbpipe_level = (dbpipe as Pipe).ReferenceLevel.Elevation;
                                dbpipe_level_offset = (dbpipe as Pipe).LevelOffset;
                                diameter_width = GetDiameterOrWidth(dbpipe) / 2.0;
                            }
                            // Insulation counts only while the checkbox is ticked; otherwise it
                            // stays 0.
                            if (fBUpHill.chkInsulation.Checked)
                            {
                                heat_preservation = ObtainElemInsulationThickness(dbpipe);
                            }
                            //最终绝对标高类型
                            if(fBUpHill.cmbLevelDatum.Text == "中心")
                            {
                                // LevelOffset is in feet and 304.8 converts to millimetres.
                                // Example: offset 10 ft gives 10 * 304.8 = 3048. The datum
                                // text decides the sign of radius and insulation; the target run
                                // is later computed with the same rule, so the two must stay in
                                // step.
                                double finalLevel = dbpipe_level_offset * 304.8;
                                // The millimetre value is rounded to a whole number, with halves
                                // rounded away from zero, before it is written to the target level
                                // box.
                                fBUpHill.hytbFinalLevel.Text = Math.Round( (decimal)finalLevel, MidpointRounding.AwayFromZero).ToString();
                            }
                            else if (fBUpHill.cmbLevelDatum.Text == "管底")
                            {
                                // Example: offset 10 ft, radius 0.5 ft and insulation 0.1 ft give
                                // (10 - 0.1 - 0.5) * 304.8 = 2865.12, shown as 2865.
                                double finalLevel = (dbpipe_level_offset - heat_preservation - diameter_width)*304.8;
                                fBUpHill.hytbFinalLevel.Text = Math.Round((decimal)finalLevel, MidpointRounding.AwayFromZero).ToString();
                            }
                            else
                            {
                                // For the remaining datum (top), radius and insulation are added.
                                double finalLevel = (dbpipe_level_offset + heat_preservation + diameter_width)*304.8;
                                fBUpHill.hytbFinalLevel.Text = Math.Round((decimal)finalLevel, MidpointRounding.AwayFromZero).ToString();
                            }
                        }
                        catch
                        {
                            tx.RollBack();
                            continue;
                        }
                    }

                    // This is the run to move; pressing Escape here is handled by the outer catch,
                    // which decides between ending the command and restarting the pass.
                    Reference picked_main = sel.PickObject(ObjectType.Element, new DuctAndPipeFilter(), "请选择要设置上/下坡的管段(不选择则设置所有)");
                    Element elem_main = doc.GetElement(picked_main);
                    // A vertical run is rolled back with a message, and the loop starts the next
                    // pass.
                    if (IsRiser(elem_main))
                    {
                        if (tx != null)
                        {
                            tx.RollBack();
                        }
                        BelbeTec.Show("无法对立管进行上/下升班任务。" + "\r\n" + "要进行上/下坡班任务，请选择属于上/下坡任务的管段。");
                        continue;
                    }

                    double offser_heatpreservation = 0;
                    double diameter = 0;
                    // The picked run's radius and insulation matter only for the bottom and top
                    // datum formulas below.
                    diameter = GetDiameterOrWidth(elem_main) / 2.0;
                    if (fBUpHill.chkInsulation.Checked)
                    {
                        offser_heatpreservation = ObtainElemInsulationThickness(elem_main);

                    }


                    Line pickline = null;
                    XYZ project = null;
                    XYZ projectpoint = null;
                    double main_level_offset = 0;
                    if (elem_main is Duct)
                    {
                        pickline = (elem_main.Location as LocationCurve).Curve as Line;
                        // The picked point is passed to HYPiping's GetProject, and the result is
                        // given both to the point handler and to SystemUpDownManager.
                        project = new HYPiping<Duct>(elem_main as Duct).GetProject(picked_main.GlobalPoint, true);
                        double main_level = (elem_main as Duct).ReferenceLevel.Elevation;
                        main_level_offset = (elem_main as Duct).LevelOffset;
                    }
                    else if (elem_main is Pipe)
                    {
                        pickline = (elem_main.Location as LocationCurve).Curve as Line;
                        project = new HYPiping<Pipe>(elem_main as Pipe).GetProject(picked_main.GlobalPoint, true);
                        double main_level = (elem_main as Pipe).ReferenceLevel.Elevation;
                        main_level_offset = (elem_main as Pipe).LevelOffset;
                    }

                    View avtiveView = commandData.Application.ActiveUIDocument.ActiveView;
                    // In section and elevation views, Revit's PickPoint needs a work plane, so one
                    // is built from the view's origin, right direction and up direction when the
                    // view has none.
                    if (avtiveView.ViewType == ViewType.Section || avtiveView.ViewType == ViewType.Elevation)
                    {
                        ViewSection vSection = avtiveView as ViewSection;
                        Plane plane = RevitVersionFuncs.CreatePlanByOriginAndBasis(vSection.Origin, vSection.RightDirection, vSection.UpDirection);
                        if (vSection.SketchPlane == null)
                        {
                            // A subtransaction nested in the pass transaction means the new sketch
                            // plane is kept or discarded along with the rest of the pass.
                            SubTransaction subtran = new SubTransaction(doc);
                            subtran.Start();
                            SketchPlane sk = RevitVersionFuncs.NewSketchPlane(doc, plane);
                            avtiveView.SketchPlane = sk;
                            subtran.Commit();
                        }
                    }

                    //选择替换点
                    if (pickline != null)
                    {
                        // The handler is configured with the base point, the run's line and the
                        // view before PickPoint, and its resulting properties are read after the
                        // pick; only CenterPoint is carried forward, as projectpoint.
                        using (ReplacePointEventHandle wait = new ReplacePointEventHandle(new UIDocument(doc), elem_main))
                        {
                            bool isCirclePick = false;
                            // 绑定事件
                            try
                            {
                                wait.SetBaseDistance(project);
                                wait.DlineMain = pickline;
                                wait.Dview = avtiveView;
                                // The returned point itself is not kept; the results come from the
                                // handler's properties.
                                new UIDocument(doc).Selection.PickPoint("请确定上/下坡管段移动的延伸方向");
                                // isCirclePick becomes true only after PickPoint returns, so an
                                // Escape during the point pick restarts the pass instead of ending
                                // the command.
                                isCirclePick = true;
                                XYZ newDirection = wait.NewDirection;
                                XYZ orginalPoint = wait.OrginalPoint;
                                XYZ ovDirection = wait.OvDirection;
                                projectpoint = wait.CenterPoint;
                                Line new_line = wait.NewLine;
                                wait.Dispose();

                            }
                            catch (Autodesk.Revit.Exceptions.OperationCanceledException) //Escape错误捕获
                            {
                                // Escape ends the command, committing the pass, only when all
                                // three conditions hold; otherwise the handler is disposed, the
                                // pass is rolled back and the loop continues.
                                if (fBUpHill.EscFlag && !fBUpHill.blExtractPipe && isCirclePick)
                                {
                                    fBUpHill.Close();
                                    tx.Commit();
                                    return Result.Succeeded;
                                }
                                if (wait != null)
                                {
                                    wait.Dispose();
                                }
                                tx.RollBack();
                                continue;
                            }
                            catch (Exception)//其他错误捕获
                            {
                                // Any other failure in the point step closes the form, commits
                                // whatever the pass has changed so far, such as a new sketch
                                // plane, and ends with Succeeded.
                                fBUpHill.Close();
                                tx.Commit();
                                return Result.Succeeded;
                            }
                        }
                    }

                    //管道移动
                    SystemUpDownManager upDownManager = new SystemUpDownManager(elem_main as MEPCurve, project, 0.0);
                    // The manager gathers the ids of the elements that move with the run, using
                    // the form settings and projectpoint; when the run has no straight line,
                    // projectpoint is still null here.
                    List<ElementId> ductConnectIds = upDownManager.GetUpDownElemId(fBUpHill, projectpoint, doc);
                    List<Element> ductConnectElems = new List<Element>();
                    foreach (ElementId id in ductConnectIds)
                    {
                        ductConnectElems.Add(doc.GetElement(id));
                    }
                    // Selecting these elements highlights what the move will affect while it runs.
                    RevitVersionFuncs.SetSelection(sel, ductConnectElems);

                    //升坡
                    if (fBUpHill.radLiftRelativeHeifht.Checked)
                    {
                        // In relative mode the lift height text is taken as millimetres and
                        // converted to feet; text that does not parse gives 0, so the run is moved
                        // by zero.
                        upDownManager.UpDownValue = UnitUtility.MMToFeet(fBUpHill.hytbLiftHeight.Text.ToDouble(0));
                    }
                    else if (fBUpHill.cmbLevelDatum.Text == "中心")
                    {
                        // The shift is target minus the picked run's current centre-datum value,
                        // both in millimetres, then converted to feet. Example: target 3078 with
                        // offset 10 ft gives 3078 - 3048 = 30
                        // mm up. A target text that does not parse becomes 0, which is read as a
                        // target level of zero.
                        upDownManager.UpDownValue = UnitUtility.MMToFeet(fBUpHill.hytbFinalLevel.Text.ToDouble(0) - main_level_offset * 304.8);
                    }
                    else if (fBUpHill.cmbLevelDatum.Text == "管底")
                    {
                        // Example: target 2900 with offset 10 ft, radius 0.5 ft and insulation 0.1
                        // ft gives a current bottom of 2865.12, so the shift is 34.88 mm up.
                        upDownManager.UpDownValue = UnitUtility.MMToFeet(fBUpHill.hytbFinalLevel.Text.ToDouble(0) - (main_level_offset - diameter - offser_heatpreservation) * 304.8);
                    }
                    else
                    {
                        // For the remaining datum (top), radius and insulation are added, as at
                        // extraction.
                        upDownManager.UpDownValue = UnitUtility.MMToFeet(fBUpHill.hytbFinalLevel.Text.ToDouble(0) - (main_level_offset + diameter + offser_heatpreservation) * 304.8);
                    }

                    // A false result from DoUpDown rolls the pass back and restarts it; a true
                    // result reaches the commit below.
                    if (!upDownManager.DoUpDown(fBUpHill, ductConnectElems, doc, elem_main))
                    {
                        tx.RollBack();
                        continue;
                    }

                    tx.Commit();

                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException) //Escape错误捕获
                {
                    // Escape during a pick ends the command and commits the pass while no
                    // extraction is pending; otherwise the pass is rolled back and the loop
                    // continues.
                    if (fBUpHill.EscFlag && !fBUpHill.blExtractPipe)
                    {
                        fBUpHill.Close();
                        tx.Commit();
                        return Result.Succeeded;
                    }

                    tx.RollBack();

                }
                catch (Exception)//其他错误捕获
                {
                    // Any other exception rolls back the pass, closes the form and still returns
                    // Succeeded.
                    fBUpHill.Close();
                    tx.RollBack();
                    return Result.Succeeded;
                }
            }
        }

        /// <summary>
        /// 获取投影点基于平面
        /// </summary>
        /// <param name="ptTest">测试点</param>
        /// <param name="pl">平面</param>
        /// <returns>投影点</returns>
        public static XYZ GetProjectPointByPlane(XYZ ptTest, Plane pl)
        {
            // Reflecting the point across the plane and taking the midpoint of the point and its
            // mirror gives its orthogonal projection. Example: plane z = 0 and point (1, 2, 4)
            // mirror to (1, 2, -4), with midpoint (1, 2, 0).
            Transform trf = Transform.CreateReflection(pl);
            XYZ ptMirrored = trf.OfPoint(ptTest);
            return (ptTest + ptMirrored) * 0.5;

        }

        /// <summary>
        /// 获取元素的直径或宽度
        /// </summary>
        /// <param name="elem">元素</param>
        /// <returns>直径或宽度</returns>
        public double GetDiameterOrWidth(Element elem)
        {
            // The result stays -1 for other categories, and for a duct that lacks both parameters;
            // any other result is in Revit's internal feet.
            double diameter = -1;
            switch ((BuiltInCategory)elem.Category.Id.IntegerValue)
            {

                case BuiltInCategory.OST_PipeCurves: // 管道
                    // The outer diameter is used, so the centre-to-surface distance includes the
                    // pipe wall.
                    diameter = elem.GetParameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                    break;

                case BuiltInCategory.OST_DuctCurves: // 风管

                    Parameter diaParam = elem.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                    Parameter widthParam = elem.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);

                    // Round ducts carry a diameter parameter; rectangular ones fall back to height,
                    // so the size measured is vertical.
                    if (diaParam != null)
                    {
                        diameter = diaParam.AsDouble();
                    }
                    else if (widthParam != null)
                    {
                        diameter = widthParam.AsDouble();
                    }
                    break;
            }
            return diameter;
        }

        // 获取元素的保温层厚度
        private double ObtainElemInsulationThickness(Element e)
        {
            double insulationThickness = 0.0;
            if (e is Pipe || e is Duct)
            {
                // A missing parameter, or one with no value, leaves the thickness at 0.
                Parameter pIT = e.GetParameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS);
                if (pIT != null && pIT.HasValue)
                {
                    insulationThickness = pIT.AsDouble();
                }
            }
            return insulationThickness;
        }



        // 检查元素是否为立管
        public bool IsRiser(Element pipe)
        {
            bool isRiser = false;
            // An element without a curve location is never treated as a riser.
            LocationCurve lc = pipe.Location as LocationCurve;
            if (lc == null)
            {
                return false;
            }
            Line line = lc.Curve as Line;
            XYZ endpoint0 = line.GetHYEndPoint(0);
            XYZ endpoint1 = line.GetHYEndPoint(1);
            // The run counts as a riser when both ends share X and Y within 0.0001 ft, meaning it
            // runs vertically.
            if (Math.Abs(endpoint0.X - endpoint1.X) < 0.0001 && Math.Abs(endpoint0.Y - endpoint1.Y) < 0.0001)
            {
                isRiser = true;
            }

            return isRiser;
        }
    }
}
