/*
 * Runs an interactive Revit command that moves pipes, ducts and cable trays so they line up with a
 * picked reference element. Execute checks the licence and the active view, fills and shows a
 * modeless form, then loops. Each pass reads the form's tab and options, has the user pick a
 * reference with PickObject or GetDatumLineSpider and the elements with
 * GetElementsByRectangleSpider, and moves them inside one transaction. In the 水平 mode,
 * getPipingReferenceLine builds the reference's offset edge line and a side vector, and
 * getPipingReference reuses that vector for every moved element; the other modes hand each element
 * to HYPipeAlign.PipeAlign. The loop ends only when a pick is cancelled while the form's EscFlag
 * is set, or when any other exception escapes; both paths close the form.
 */
#region 命名空间
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.Revit;
using VelbeNex;
using VelbeNex.RevitObjectCompareUtility;

#endregion

namespace WelviVio.HVAC
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for the command, so each alignment
    /// pass in Execute must start and commit its own Transaction before it changes the model.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class PipeAlign : IExternalCommand
    {
        #region 全局变量

        /// <summary>
        ///     UI应用
        /// </summary>
        private UIApplication _uiApp;

        /// <summary>
        ///     文档
        /// </summary>
        private Document _doc;

        /// <summary>
        ///     选择
        /// </summary>
        private Selection _sel;

        /// <summary>
        ///     UI活动文档
        /// </summary>
        private UIDocument m_ActiveUIDocument;

        /// <summary>
        /// Static, so it is created on the first run and reused by later runs of the command in the
        /// same Revit process; it wraps the main window handle of the current process and is used
        /// as the owner of the form.
        /// </summary>
        public static HYWindowHandle wndRevit;

        #endregion

        /// <summary>
        ///     主方法
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Either product check is enough; when both fail, the command returns Failed before it
            // touches the document or shows any UI.
            var isLicenceOk = false;
            if (Product.IsMEIPRO())
                isLicenceOk = true;
            else
                isLicenceOk = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.MEI_Plumbing);

            if (!isLicenceOk) return Result.Failed;
            /******************** 外部程序窗口Handle赋值开始 ********************/
            _uiApp = commandData.Application;
            // The document, the selection and the UI document are cached in fields, because the
            // helper methods below read _doc and _sel instead of taking them as parameters.
            _doc = _uiApp.ActiveUIDocument.Document;
            _sel = _uiApp.ActiveUIDocument.Selection;
            m_ActiveUIDocument = commandData.Application.ActiveUIDocument;
            if (wndRevit == null) wndRevit = new HYWindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            /******************** 外部程序窗口Handle赋值结束 ********************/
            if (_doc.ActiveView.ViewType == ViewType.ProjectBrowser)
            {
                // The project browser has no drawing area in which to pick elements, so the
                // command stops here.
                BelbeTec.Information("不能在项目浏览器等非绘图区域使用本模块。");
                return Result.Failed;
            }

            // Sheet views are refused with Cancelled rather than Failed.
            if (_doc.ActiveView.ViewType == ViewType.DrawingSheet)
            {
                BelbeTec.Information("当前视图为3D视图,无法进行管线对齐");
                return Result.Cancelled;
            }

            #region 初始化界面

            // The first entry, 当前平面视图, is always added before the levels, so Items[0] exists and
            // can serve as the fallback selection below.
            var frmPipeAlign = new FrmPipeAlign(wndRevit);
            frmPipeAlign.cmbDatumLevel.Items.Add("当前平面视图");
            // 查询出所有的Level
            var eleCol = new FilteredElementCollector(_doc);
            // The levels are collected once per run; the same sorted list is later passed to
            // HYPipeAlign.PipeAlign in the non-水平 branch.
            var listLevel = eleCol.OfClass(typeof(Level)).Cast<Level>().ToList();
            // 按标高排序
            listLevel.Sort(new LevelComparer());
            foreach (var level in listLevel) frmPipeAlign.cmbDatumLevel.Items.Add(level.Name);
            // FindString returns the index of the first item that starts with the saved level
            // text, or -1; when it is -1 the combo box falls back to 当前平面视图.
            var selectIndex = frmPipeAlign.cmbDatumLevel.FindString(frmPipeAlign.strDatumLevel);
            if (selectIndex != -1)
                frmPipeAlign.cmbDatumLevel.SelectedItem = frmPipeAlign.cmbDatumLevel.Items[selectIndex];
            else
                frmPipeAlign.cmbDatumLevel.SelectedItem = frmPipeAlign.cmbDatumLevel.Items[0];

            // The form is shown modeless with Show, not ShowDialog, so Revit stays free for the
            // PickObject calls in the loop while the form is open; it gets the Revit window as its
            // owner only when a handle was found.
            if (wndRevit.Handle != IntPtr.Zero) frmPipeAlign.Show(wndRevit); else frmPipeAlign.Show();
            #endregion
            // HookStop is called on this picker on every exit path of the loop below.
            var oEntPicker = new VelbeNex.EntQuickSel();
            // Each pass handles one complete alignment and then starts over, reading the form's
            // tab and options again. The loop has no other exit: it ends only through the return
            // statements in the catch blocks.
            while (true)
                try
                {
                    // EscFlag is set before every pick. A cancelled pick then ends the command,
                    // unless the form clears the flag first; in that case the cancel is swallowed
                    // and the loop starts a new pass.
                    frmPipeAlign.EscFlag = true;

                    #region 选择或框选
                    if (frmPipeAlign.tabControl1.SelectedTab.Text == "管线对齐")
                    {
                        // The datum stays null when the box-select option is used instead of
                        // radSelPipe, which is why the non-水平 branch checks it for null before
                        // comparing ids.
                        Element nDatumElement = null;
                        var moveElementFeature = new HYPipeAlign();
                        Reference myRef = null;
                        var lstElement = new List<Element>();
                        var mes = string.Empty;

                        //如果选择参照选项
                        if (frmPipeAlign.radSelPipe.Checked)
                        {
                            //将选择的对齐参照线记录下来

                            if (frmPipeAlign.strSelHoriRad == "水平")
                            {
                                // The 水平 path picks the reference directly, because it needs
                                // myRef.GlobalPoint later to tell on which side of the reference
                                // the user clicked.
                                var filter = new PipeSelectFilter();
                                myRef = _sel.PickObject(ObjectType.Element, filter, "选择对齐参照线");
                                // The first clause repeats the enclosing test, so only the view
                                // type decides here; the pick is already made when the view is
                                // rejected, and continue restarts the whole pass.
                                if (frmPipeAlign.strSelHoriRad == "水平" && _doc.ActiveView.ViewType != ViewType.FloorPlan && _doc.ActiveView.ViewType != ViewType.EngineeringPlan)
                                {
                                    BelbeTec.Information("垂直对齐操作请在平面图或楼层平面中执行");
                                    continue;
                                }

                                nDatumElement = _doc.GetElement(myRef);
                                // IsVerticalPipe is true when the reference's ends share X and Y,
                                // and such an element is rejected as a reference in this mode.
                                if (IsVerticalPipe(nDatumElement))
                                {
                                    BelbeTec.Information("参照线不能选择斜管。");
                                    continue;
                                }
                            }
                            else
                            {
                                // The reference line that GetDatumLineSpider returns is not used
                                // here; only its out element and reference are kept.
                                GetDatumLineSpider(frmPipeAlign, out nDatumElement, out myRef);
                                if (IsVerticalPipe(nDatumElement))
                                {
                                    BelbeTec.Information("参照线不能选择斜管。");
                                    continue;
                                }
                            }

                            if (frmPipeAlign.strSelHoriRad == "水平")
                                mes = "选择管线,按Esc或右键完成";
                            else
                                mes = "选择垂直管线";
                        }
                        else
                        {
                            mes = "请框选待对齐管线。";
                        }

                        // GetElementsByRectangleSpider keeps prompting until at least one element
                        // is picked, so lstElement is never empty here.
                        lstElement = GetElementsByRectangleSpider(mes);
                        //若要移动垂直管线
                        if (frmPipeAlign.strSelHoriRad == "水平")
                        {
                            XYZ DistanceConnectorOrigin = null;
                            XYZ ReferenceVertical = null;
                            XYZ GlobalPoint = null;
                            GlobalPoint = myRef.GlobalPoint;
                            // The side vector is computed once from the reference and the pick
                            // point, and it is then applied to every moved element, so all of them
                            // are offset toward the same side as the reference's edge.
                            var nDatumLine = getPipingReferenceLine(frmPipeAlign, nDatumElement, GlobalPoint, out ReferenceVertical);
                            Transaction transaction2 = null;
                            transaction2 = new Transaction(_doc, "移动管线");
                            // One transaction covers the whole batch, so all moves of this pass
                            // are committed together as a single undo step named 移动管线.
                            transaction2.Start();
                            // This flag limits the not-parallel message to one box per pass,
                            // however many elements fail the test.
                            var IsShow = true;
                            foreach (var eachElement in lstElement)
                            {
                                // The view type is checked for each element, but break only ends
                                // the loop; the transaction below is still committed.
                                if (_doc.ActiveView.ViewType != ViewType.FloorPlan && _doc.ActiveView.ViewType != ViewType.EngineeringPlan)
                                {
                                    BelbeTec.Information("垂直对齐操作请在平面图或楼层平面中执行");
                                    break;
                                }

                                // Skips the reference itself if it was picked again together with
                                // the other elements.
                                if (eachElement.Id == nDatumElement.Id) continue;
                                if (IsVerticalPipe(eachElement)) continue;
                                // Builds the element's own offset line on the same side as the
                                // reference's edge; its start point is used as the point that the
                                // alignment methods move onto the reference line.
                                var getObmeMex = getPipingReference(frmPipeAlign, eachElement, ReferenceVertical);
                                var Line = getObmeMex.Line;
                                DistanceConnectorOrigin = Line.GetHYEndPoint(0);

                                // The tolerance passed equals 0.2 degrees in radians, since 0.2 ×
                                // π / 180 ≈ 0.0034907. Elements that fail the test are left where
                                // they are.
                                if (nDatumLine.IsParallel(Line, 0.003490658503988659))
                                {
                                    //若对齐元素是管道
                                    if (eachElement is Pipe)
                                        moveElementFeature.PipeAlignmentReference(frmPipeAlign, nDatumLine, eachElement as Pipe, DistanceConnectorOrigin);

                                    //若对齐元素是风管
                                    else if (eachElement is Duct)
                                        moveElementFeature.DuctAlignmentReference(nDatumLine, eachElement as Duct, DistanceConnectorOrigin);

                                    //若对齐元素是线管
                                    else if (eachElement is CableTray) moveElementFeature.CableTrayAlignmentReference(nDatumLine, eachElement as CableTray, DistanceConnectorOrigin);
                                }
                                else if (IsShow)
                                {
                                    IsShow = false;
                                    MessageBox.Show("选取参照线与待对齐元素不平行，无法进行操作。", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }

                            #region 事务结束
                            transaction2.Commit();
                            m_ActiveUIDocument.RefreshActiveView();
                            // Rolls back only if the transaction is still in the Started state
                            // after Commit.
                            if (TransactionStatus.Started == transaction2.GetStatus()) transaction2.RollBack();
                            #endregion
                        }
                        //若要移动水平管线
                        else
                        {
                            // In this branch HYPipeAlign.PipeAlign takes the datum, the element
                            // and the level list and decides the move itself; a false result shows
                            // a message for that element, and the batch carries on.
                            Transaction transaction = null;
                            transaction = new Transaction(_doc, "移动管线");
                            transaction.Start();
                            foreach (var eachElement in lstElement)
                            {
                                // The null check matters here, because in box-select mode no datum
                                // was picked.
                                if (nDatumElement != null && eachElement.Id == nDatumElement.Id) continue;
                                if (IsVerticalPipe(eachElement)) continue;
                                if (!moveElementFeature.PipeAlign(frmPipeAlign, nDatumElement, eachElement, listLevel)) MessageBox.Show("所选元素对齐失败", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                            #region 事务结束
                            transaction.Commit();
                            if (TransactionStatus.Started == transaction.GetStatus()) transaction.RollBack();
                            #endregion
                        }
                    }
                    else
                    {
                        // The other tab aligns elements whose ends share X and Y, so here the
                        // reference must pass IsVerticalPipe, which is the opposite of the test
                        // used on the 管线对齐 tab.
                        Element nDatumElement = null;
                        Reference myRef = null;
                        GetDatumLineSpider(frmPipeAlign, out nDatumElement, out myRef);
                        if (!IsVerticalPipe(nDatumElement))
                        {
                            BelbeTec.Information("请选择非斜管作为对齐参照线");
                            continue;
                        }

                        // The view is checked after the reference pick, so the user picks again on
                        // the next pass if the view is not a floor or engineering plan.
                        if (_doc.ActiveView.ViewType != ViewType.FloorPlan && _doc.ActiveView.ViewType != ViewType.EngineeringPlan)
                        {
                            BelbeTec.Information("垂直对齐操作请在平面图或楼层平面中执行");
                            continue;
                        }

                        var lstElement = GetElementsByRectangleSpider("选择垂直管线");
                        Transaction transaction3 = null;
                        transaction3 = new Transaction(_doc, "移动垂直管线");
                        transaction3.Start();
                        foreach (var eachElement in lstElement)
                        {
                            if (eachElement.Id == nDatumElement.Id) continue;
                            // Only elements whose ends share X and Y are moved; every other picked
                            // element is skipped without a message.
                            if (!IsVerticalPipe(eachElement)) continue;
                            // A new HYPipeAlign is created for each element and is passed no level
                            // list.
                            if (!new HYPipeAlign().PipeAlign(frmPipeAlign, nDatumElement, eachElement, null)) MessageBox.Show("所选元素对齐失败", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        #region 事务结束
                        transaction3.Commit();
                        if (TransactionStatus.Started == transaction3.GetStatus()) transaction3.RollBack();
                        #endregion
                    }
                    #endregion
                }
                #region 异常处理
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    // When EscFlag is false, the cancel is swallowed and the while loop starts a
                    // new pass with the form still open.
                    if (frmPipeAlign.EscFlag)
                    {
                        oEntPicker.HookStop();
                        frmPipeAlign.Close();
                        return Result.Succeeded;
                    }
                }

                catch (Exception)
                {
                    // Any other exception also ends the command, and it reports Succeeded, so an
                    // error partway through is not reported to Revit as a failure.
                    oEntPicker.HookStop();
                    frmPipeAlign.Close();
                    return Result.Succeeded;
                }
                #endregion
        }


        /// <summary>
        /// 立管判断
        /// </summary>
        /// <param name="e">判断对象</param>
        /// <returns></returns>
        private bool IsVerticalPipe(Element e)
        {
            // Returns true when both ends of the element's line share X and Y within 0.0001
            // internal units, that is, when the line runs straight along Z. For example, (1,2,0)
            // to (1,2,10) gives true, while (1,2,0) to (1,2.001,10) gives false. An element whose
            // Location is not a LocationCurve makes the .Curve access throw a
            // NullReferenceException.
            var result = false;
            var curve = ((e.Location as LocationCurve).Curve as Line);
            var startPonit = curve.GetHYEndPoint(0);
            var endPonit = curve.GetHYEndPoint(1);
            if (Math.Abs(startPonit.X - endPonit.X) < 0.0001 && Math.Abs(startPonit.Y - endPonit.Y) < 0.0001) result = true;
            return result;
        }

        /// <summary>
        /// 获取参照线
        /// </summary>
        /// <param name="frmPipeAlign"></param>
        /// <param name="selectElement"></param>
        /// <param name="myRef"></param>
        /// <returns></returns>
        public ObmeMex GetDatumLineSpider(FrmPipeAlign frmPipeAlign, out Element selectElement, out Reference myRef)
        {
            // Keeps prompting until an element passes the view test, then returns the reference
            // flattened onto the active view's plane, plus the picked element and reference
            // through the out parameters.
            ObmeMex nDatumLine = null;
            var Wendtan1 = true;
            Reference myRef1 = null;
            Element nDatumElement1 = null;
            while (Wendtan1)
            {
                var pipedatum = new PipeSelectFilter();
                // A cancelled pick throws OperationCanceledException out of this method, and
                // Execute handles it.
                myRef1 = _sel.PickObject(ObjectType.Element, pipedatum, "选择对齐参照线");
                nDatumElement1 = _doc.GetElement(myRef1);
                // Unlike the check in Execute, this one runs before the element is used, and
                // continue asks for a new pick without leaving the method.
                if (frmPipeAlign.strSelHoriRad == "水平" && _doc.ActiveView.ViewType != ViewType.FloorPlan && _doc.ActiveView.ViewType != ViewType.EngineeringPlan)
                {
                    BelbeTec.Information("垂直对齐操作请在平面图或楼层平面中执行");
                    continue;
                }

                var lNDatumElement = (nDatumElement1.Location as LocationCurve);
                var point1 = (nDatumElement1.Location as LocationCurve).Curve.GetHYEndPoint(0);
                var point2 = (nDatumElement1.Location as LocationCurve).Curve.GetHYEndPoint(1);
                // The plane passes through the view origin and is normal to the view direction, so
                // both ends are projected onto the view plane. In a plan view this flattens the
                // reference to the height of the view origin.
                var plane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(_doc.ActiveView.ViewDirection, _doc.ActiveView.Origin);
                var transferPoint1 = GetProjectPointByPlane(lNDatumElement.Curve.GetEndPoint(0), plane);
                var transferPoint2 = GetProjectPointByPlane(lNDatumElement.Curve.GetEndPoint(1), plane);
                nDatumLine = new ObmeMex(transferPoint1, transferPoint2);
                // GetElement is called with a reference that PickObject returned, so the loop
                // normally ends after the first pick that passes the view test.
                if (nDatumElement1 != null) Wendtan1 = false;
            }

            selectElement = nDatumElement1;
            myRef = myRef1;
            return nDatumLine;
        }

        /// <summary>
        ///     获取参照线
        /// </summary>
        /// <param name="frmPipeAlign"></param>
        /// <param name="ele"></param>
        /// <param name="vector1"></param>
        /// <returns></returns>
        public ObmeMex getPipingReference(FrmPipeAlign frmPipeAlign, Element ele, XYZ vector1)
        {
            #region 局部变量

            // Stays 0 for any element that is not a Duct, Pipe or CableTray, so such an element
            // gets no offset and its line runs through its own centre.
            var size = 0.0;
            var curve = (ele.Location as LocationCurve).Curve as Line;
            // Both ends are flattened to Z = 0, so the offset and parallel tests that follow work
            // in plan only.
            var ConnectorOrigin = new XYZ(curve.GetHYEndPoint(0).X, curve.GetHYEndPoint(0).Y, 0);
            var ReferenceEndPointOrigin = new XYZ(curve.GetHYEndPoint(1).X, curve.GetHYEndPoint(1).Y, 0);
            var Line1 = new ObmeMex(ConnectorOrigin, ReferenceEndPointOrigin).Line;
            // Points from the end toward the start; this becomes the direction of the unit-length
            // line returned at the end.
            var vector2 = (ConnectorOrigin - ReferenceEndPointOrigin).Normalize();
            var getLine1 = new ObmeMex(Line1);
            // Passes the midpoint of the flattened segment to GetProject, so the offset starts
            // from the middle of the element.
            var DistanceConnectorOrigin = getLine1.GetProject((getLine1.EndPoint + getLine1.StartPoint) / 2);

            #endregion

            if (ele is Duct)
            {
                if ((ele as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM) != null)
                    size = (ele as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                else
                    size = (ele as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();

                // With insulation ticked, both sides of insulation are added: a 0.5 duct width
                // plus 0.05 insulation gives a size of 0.6.
                if (frmPipeAlign.chkHeatInsulation.Checked && (ele as Duct).get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                    size = (ele as Duct).get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble() * 2 + size;
            }
            else if (ele is Pipe)
            {
                // Pipes use the outer diameter, not the nominal diameter, so the edge falls on the
                // pipe wall.
                size = (ele as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                if (frmPipeAlign.chkHeatInsulation.Checked && (ele as Pipe).get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                    size = (ele as Pipe).get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble() * 2 + size;
            }
            else if (ele is CableTray)
            {
                if ((ele as CableTray).get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM) != null)
                    size = (ele as CableTray).get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).AsDouble();
            }

            // Shifts half the size along the side vector taken from the reference. For example, a
            // pipe of outer diameter 0.2 with 0.1 insulation and the box ticked has size 0.4, so
            // the point moves 0.2 toward the reference's side, onto the element's outer edge.
            var orign = DistanceConnectorOrigin + size / 2 * vector1;
            // Returns a line of length 1 along the element's plan direction, starting at its edge
            // point; its start is what Execute moves onto the reference line.
            return new ObmeMex(orign, orign + 1 * vector2);
        }

        /// <summary>
        ///     获取参照线
        /// </summary>
        /// <param name="frmPipeAlign"></param>
        /// <param name="elem"></param>
        /// <param name="globalPoint"></param>
        /// <param name="Outvector"></param>
        /// <returns></returns>
        public ObmeMex getPipingReferenceLine(FrmPipeAlign frmPipeAlign, Element elem, XYZ globalPoint, out XYZ Outvector)
        {
            #region 局部变量

            ObmeMex Result = null;
            XYZ vectorzero = null;
            // With no pick point, both the result and Outvector stay null.
            if (globalPoint != null)
            {
                var referenceOrign = new XYZ(globalPoint.X, globalPoint.Y, 0);
                var size = 0.0;
                var curve = (elem.Location as LocationCurve).Curve as Line;
                var ConnectorOrigin = new XYZ(curve.GetHYEndPoint(0).X, curve.GetHYEndPoint(0).Y, 0);
                var ReferenceEndPointOrigin = new XYZ(curve.GetHYEndPoint(1).X, curve.GetHYEndPoint(1).Y, 0);
                var Line1 = new ObmeMex(ConnectorOrigin, ReferenceEndPointOrigin).Line;
                var vector1 = (ConnectorOrigin - ReferenceEndPointOrigin).Normalize();
                var getLine1 = new ObmeMex(Line1);
                // Projects the clicked point, flattened to Z = 0, onto the reference's line;
                // vector2 then points from the centreline toward the side where the user clicked.
                var DistanceConnectorOrigin = getLine1.GetProject(referenceOrign);
                var vector2 = (referenceOrign - DistanceConnectorOrigin).Normalize();
                // This side vector is also handed back through Outvector, so the moved elements
                // take their edge on the same side as the reference.
                vectorzero = vector2;

                #endregion

                if (elem is Duct)
                {
                    if ((elem as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM) != null)
                        size = (elem as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                    else
                        size = (elem as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();

                    if (frmPipeAlign.chkHeatInsulation.Checked && (elem as Duct).get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                        size = (elem as Duct).get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble() * 2 + size;

                    //若对齐参照线离管线距离小于管径一半 不对齐管道
                    if (Math.Abs(globalPoint.Y - ConnectorOrigin.Y) < size / 2 / 2)
                        vectorzero = new XYZ(0, 0, 0);
                }
                else if (elem is Pipe)
                {
                    size = (elem as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                    if (frmPipeAlign.chkHeatInsulation.Checked && (elem as Pipe).get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                        size = (elem as Pipe).get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble() * 2 + size;
                }
                else if (elem is CableTray)
                {
                    if ((elem as CableTray).get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM) != null)
                        size = (elem as CableTray).get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).AsDouble();
                }

                // Moves from the projected click point to the reference's outer edge on the
                // clicked side; the line runs along the reference, with length 1.
                var orign = DistanceConnectorOrigin + size / 2 * vectorzero;
                Result = new ObmeMex(orign, orign + 1 * vector1);
            }

            Outvector = vectorzero;
            return Result;
        }

        /// <summary>
        /// 获取点在面上投影
        /// </summary>
        /// <param name="ptTest"></param>
        /// <param name="pl"></param>
        /// <returns></returns>
        public static XYZ GetProjectPointByPlane(XYZ ptTest, Plane pl)
        {
            // Reflecting the point across the plane and taking the midpoint of the point and its
            // mirror gives the orthogonal projection. For example, with the plane z = 0, (1,2,4)
            // reflects to (1,2,-4), and the midpoint is (1,2,0).
            var trf = Transform.CreateReflection(pl);
            var tranResult = trf.OfPoint(ptTest);
            tranResult = (ptTest + tranResult) * 0.5;
            return tranResult;
        }

        /// <summary>
        /// 元素列表
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public List<Element> GetElementsByRectangleSpider(string message)
        {
            // The same selection filter as the reference picks, so only elements it accepts can be
            // picked.
            var filter = new PipeSelectFilter();
            var lstElement = new List<Element>();
            var IsSelect = true;
            while (IsSelect)
            {
                // A cancelled PickObjects throws out of this method and ends the pass in Execute;
                // an empty pick shows a message and prompts again.
                var refs = _sel.PickObjects(ObjectType.Element, filter, message);
                foreach (var myRef2 in refs) lstElement.Add(_doc.GetElement(myRef2));
                if (lstElement.Count == 0)
                    BelbeTec.Show("未选择任何元素，请重新选择。");
                else if (lstElement.Count > 0) IsSelect = false;
            }

            return lstElement;
        }

        /// <summary>
        /// 水平对齐
        /// </summary>
        /// <param name="self"></param>
        /// <param name="Connectpipe"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private bool AlignPipeHorizontally(Pipe self, Pipe Connectpipe, Document doc )
        {
            // Moves Connectpipe in plan onto the line of self, then gives it the same slope as
            // self; it returns false if the nominal diameters differ by more than 0.05 or if any
            // step throws.
            var result = false;
            try
            {
                var oHypipe1 = new HYPiping<Pipe>(self);
                var oHypipe2 = new HYPiping<Pipe>(Connectpipe);
                var oriSize11 = self.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                var oriSize22 = Connectpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                if (Math.Abs(oriSize11 - oriSize22) > 0.05) return false;
                var distanceNew = oHypipe1.GetXYDistance(oHypipe2.Piping);
                var vcnew = oHypipe1.GetXYVector(oHypipe2.Piping);
                var lc = oHypipe2.Piping.Location as LocationCurve;

                if (lc != null)
                {
                    // Moves by the product of GetXYDistance and GetXYVector, measured between the
                    // two pipes in plan.
                    lc.Move(distanceNew * vcnew);
                    var oloSelfc = oHypipe1.GetCloseConnector(oHypipe2.StartConnector.Origin, false).Origin;
                    var oFarSelfc = oHypipe1.GetDistanceConnector(oHypipe2.StartConnector.Origin).Origin;
                    var oCloseOtherc = oHypipe2.GetCloseConnector(oHypipe1.StartConnector.Origin, false).Origin;
                    var oFarOtherc = oHypipe2.GetDistanceConnector(oHypipe1.StartConnector.Origin).Origin;
                    // New Z values are interpolated along self's slope from its far end: z =
                    // (zClose − zFar) × distance from the far end / self's length + zFar. For
                    // example, with self's close end at z = 10, its far end at z = 0 and a length
                    // of 20, a point 30 from the far end gets z = 10 × 30 / 20 = 15.
                    var dNewCloseOtherz = (oloSelfc.Z - oFarSelfc.Z) * oFarSelfc.DistanceTo(oCloseOtherc) / oloSelfc.DistanceTo(oFarSelfc) + oFarSelfc.Z;
                    var dNewFarOtherz = (oloSelfc.Z - oFarSelfc.Z) * oFarSelfc.DistanceTo(oFarOtherc) / oloSelfc.DistanceTo(oFarSelfc) + oFarSelfc.Z;
                    var oNewCloseOther = new XYZ(oCloseOtherc.X, oCloseOtherc.Y, dNewCloseOtherz);
                    var oNewFarOther = new XYZ(oFarOtherc.X, oFarOtherc.Y, dNewFarOtherz);
                    var oLine = Autodesk.Revit.DB.Line.CreateBound(oNewCloseOther, oNewFarOther);
                    // Replaces the location curve with the interpolated line, which keeps the plan
                    // position reached by the move above.
                    lc.Curve = oLine;
                }

                // These two moves are equal and opposite, so the pipe's net position does not
                // change.
                ElementTransformUtils.MoveElement(doc, Connectpipe.Id, new XYZ(0.00001, 0.00001, 0.00001));
                ElementTransformUtils.MoveElement(doc, Connectpipe.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));
                result = true;
            }
            catch (Exception)
            {
                return false;
            }

            return result;
        }
    }
}
