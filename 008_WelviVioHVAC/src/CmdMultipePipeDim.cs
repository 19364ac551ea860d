/*
 * Runs a tagging command that places multi-line labels on pipes, ducts and cable trays. The user
 * picks a segment in a supported view, and the command tags the elements it crosses. Execute
 * checks authorization and view type, makes sure a work plane exists, adds shared parameters and
 * fills the DimDate lists, then shows a modeless MultipePipeForm. It then loops through pick,
 * element search, parameter writing and tagging until a pick yields nothing. The instance fields
 * workPlane and detailCurveElems are shared across these steps. Static helpers project points onto
 * the plane and pull solids, faces and end profiles from element geometry.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.Linq;

using System.Diagnostics;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using ElementType = Autodesk.Revit.DB.ElementType;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Plumbing;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using WelviVio.Controls;
using WelviVio.Revit;
using WelviVio.HVAC.MultipePipeDim;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Manual transaction mode means nothing here runs inside an outer transaction, so each method
    /// that edits the document opens, commits or rolls back its own Transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdMultipePipeDim : IExternalCommand
    {
        /// <summary>
        /// Static, so it outlives a single command run. It is created on the first run from the
        /// process main window and reused afterwards as the owner of the form.
        /// </summary>
        public static ZalreNor.WinForm.WindowHandle _hWndRevit;
        private Document m_document;
        private UIApplication m_uiAppliction;
        private UIDocument m_uiDocument;
        private Selection m_selection;
        /// <summary>
        /// Set once in Execute from the active view's sketch plane. Every projection, pick preview
        /// and lead-line calculation below is measured on this plane.
        /// </summary>
        private Plane workPlane;
        /// <summary>
        /// Holds temporary detail curves drawn for lead lines. CreateDetaiCurveElems fills it and
        /// DeleteDetailCurve empties it, both inside the tagging transaction.
        /// </summary>
        private ElementSet detailCurveElems = new ElementSet();

        #region IExternalCommand 成员

        /// <summary>
        /// Returns Failed only when authorization fails and Cancelled only when the view check
        /// fails. Every other exit, including an exception inside the pick loop, returns Succeeded.
        /// </summary>
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            bool isModuleAutorize = false;
            if (LIB.Product.IsMEIPRO())
            {
                isModuleAutorize = LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(LIB.EMIModuleType.HVAC);
            }
            else
            {
                isModuleAutorize = LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(LIB.EMIModuleType.HVAC);

            }
            // Without the HVAC module authorization the command stops here, before it reads or
            // changes the document.
            if (!isModuleAutorize)
            {
                return Result.Failed;
            }
            this.m_document = commandData.Application.ActiveUIDocument.Document;
            this.m_uiAppliction = commandData.Application;
            this.m_uiDocument = commandData.Application.ActiveUIDocument;
            this.m_selection = this.m_uiAppliction.ActiveUIDocument.Selection;
            // The five allowed view types come from GetSelfViewType, and a false result from
            // BradaDor.ViewCheck cancels the command before any transaction is opened.
            List<Autodesk.Revit.DB.ViewType> viewTypes = this.GetSelfViewType();
            if (!BradaDor.ViewCheck(this.m_uiDocument, viewTypes, false, ""))
            {
                return Result.Cancelled;
            }
            // Created only when still null, so later runs in the same session reuse the handle
            // captured on the first run.
            if (CmdMultipePipeDim._hWndRevit == null)
            {
                CmdMultipePipeDim._hWndRevit = new ZalreNor.WinForm.WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            }
            // hideWarningKit is built with a one-entry string list and subscribed to the
            // application's FailuresProcessing event, so failures raised by the transactions that
            // follow pass through its handler.
            DuctSideAirVent.HideWarningKit hideWarningKit = new DuctSideAirVent.HideWarningKit(new List<string>
			{
				"出图看板"
			});
            commandData.Application.Application.FailuresProcessing += new EventHandler<Autodesk.Revit.DB.Events.FailuresProcessingEventArgs>(hideWarningKit.OnFailuresProcessing);
            // A view with no sketch plane gets a new one through CreatWorkSketchPlane, which
            // commits it in its own transaction. GetProject returns null without a plane, so this
            // step has to come before any picking.
            var sketchPlane = this.m_document.ActiveView.SketchPlane;
            if (sketchPlane == null)
            { sketchPlane = this.CreatWorkSketchPlane(this.m_document); }
            this.workPlane = sketchPlane.GetPlane();
            // Both calls run before the form is constructed. AddSharedParameters edits the
            // document in its own transaction, and GetBasicLevels only fills the static DimDate
            // lists.
            MarkOperation mark = new MarkOperation();
            AddSharedParameters(ref mark);
            GetBasicLevels();
            XYZ pStartPoint;
            XYZ pEndPoint;
            List<DimData> lstNeedDim = new List<DimData>();
            // The form is shown modeless, owned by the Revit window when the handle is non-zero,
            // so the user can keep picking points in the view while it stays open.
            using (var form = new MultipePipeForm(CmdMultipePipeDim._hWndRevit))
            {
                try
                {
                    if (CmdMultipePipeDim._hWndRevit.Handle != IntPtr.Zero) form.Show(CmdMultipePipeDim._hWndRevit); else form.Show();
                    pStartPoint = XYZ.Zero;
                    pEndPoint = XYZ.Zero;
                    // Each pass is one tagging round. The loop ends only when a pick round returns
                    // no elements or when something inside throws.
                    while (true)
                    {

                        // Returns an empty list when the user cancels the first pick, because the
                        // exception is swallowed inside. That empty result is the normal way out
                        // of the command.
                        lstNeedDim = GetElementByTwoPoint(ref pStartPoint, ref pEndPoint, this.workPlane);
                        if (lstNeedDim.Count == 0)
                        {
                            if (!form.IsFormClosed)
                            {
                                form.Close();
                                form.Dispose();
                            }
                            return Result.Succeeded;

                        }
                        // Form settings are read again on every round, so changes the user makes
                        // between picks apply to the next tag.
                        MultipePipeDimData mpDataStruct = form.FormDataStruct;
                        // If none of SystemType, PipeDiameter or Level is checked, a message is
                        // shown and the elements just picked are discarded, and a new pick round
                        // starts.
                        if ((!mpDataStruct.SystemType) && (!mpDataStruct.PipeDiameter) && (!mpDataStruct.Level))
                        {
                            BelbeTec.Show("请至少选择一项标注内容");
                            continue;
                        }
                        // Parameter values are written and committed in a separate transaction
                        // before tagging, so they stay even when the later tagging transaction is
                        // rolled back.
                        this.SetLevelOrDiamater(lstNeedDim, mpDataStruct);
                        // When the nearest element is seen end-on, "出线" is replaced with "不出线"
                        // before tagging, so DuctPipeTag skips its lead-line branch for this
                        // round.
                        if ((lstNeedDim.Count > 0) && (lstNeedDim[0].VercialPipe) && (mpDataStruct.LineType == "出线"))
                        {
                            mpDataStruct.LineType = "不出线";
                        }
                        bool isTrans = false;
                        if (DuctPipeTag(ref mark, lstNeedDim, pStartPoint, pEndPoint, mpDataStruct, ref isTrans))
                        {

                            // isTrans stays false only when the tagging transaction was not rolled
                            // back. For an end-on first element, a mode of "不出线" is then set to
                            // "出线".
                            if (!isTrans)
                            {
                                if (lstNeedDim.Count > 0)
                                {
                                    if (lstNeedDim[0].VercialPipe)
                                    {
                                        if (mpDataStruct.LineType == "不出线")
                                        {
                                            mpDataStruct.LineType = "出线";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception in the loop, including one from a cancelled pick inside
                    // DuctPipeTag's callees that escapes, closes the form if it is still open and
                    // ends the command as succeeded.
                    if (!form.IsFormClosed)
                    {
                        form.Close();
                        form.Dispose();
                    }
                    return Result.Succeeded;


                }
            }
        }
        #endregion
        /// <summary>
        /// All elements are written in one transaction. Any exception rolls back every write for
        /// the batch and is not reported. For each element the method computes a height value,
        /// writes system and elevation parameters, then sets the prefix parameter.
        /// </summary>
        private void SetLevelOrDiamater(List<DimData> needDimList, MultipePipeDimData mpData)
        {
            Transaction tran = new Transaction(m_document, "设置标高管径");
            try
            {
                tran.Start();
                foreach (DimData needDim in needDimList)
                {

                    Element element = needDim.Element;
                    // Elements that are not a Pipe, Duct or CableTray keep tempHeight at 0, so
                    // only the prefix step at the end applies to them.
                    double tempHeight = 0.0;
                    double outDterminHeight = 0.0;
                    double elevation = 0.0;
                    Guid tempGuid;
                    Parameter parameter;
                    //管道设置
                    if (element is Pipe)
                    {
                        double tempDiameter = 0;
                        // With no outer-diameter parameter the diameter counts as 0, and both
                        // elevation strings below then equal the offset.
                        Parameter tempDiameterPara = element.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER);
                        if (tempDiameterPara != null)
                        {
                            tempDiameter = tempDiameterPara.AsDouble();
                        }
                        Parameter offPara = element.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
                        tempHeight = offPara.AsDouble();
                        // Rounds the raw offset to two decimals by a string round trip. This value
                        // is kept only when PipeLevelType contains neither "中心" nor "管底".
                        double.TryParse(tempHeight.ToString("F2"), out tempHeight);
                        if (offPara != null)
                        {
                            // Takes the offset plus half the outer diameter, and the offset minus
                            // half, both in internal units before conversion. Example: offset 10
                            // ft and diameter 0.5 ft give 10.25 and 9.75. Each is passed through
                            // FeetToMM, divided by 1000 and formatted with two decimals.
                            outDterminHeight = Transfer.Utils.Common.FeetToMM(offPara.AsDouble() + tempDiameter / 2) / 1000;
                            elevation = Transfer.Utils.Common.FeetToMM(offPara.AsDouble() - tempDiameter / 2) / 1000;
                            string elevationPara = outDterminHeight.ToString("F2");
                            string outDter = elevation.ToString("F2");
                            // The parameter with this GUID receives the offset-plus-half-diameter
                            // string, even though that string sits in the variable named
                            // elevationPara. The one below receives offset minus half.
                            Guid topPara = new Guid("56b39d9c-ec1f-4ac7-9657-25291311ce23");
                            offPara = element.get_Parameter(topPara);
                            if (offPara != null)
                            {
                                offPara.Set(elevationPara);
                            }
                            Guid botPara = new Guid("ee0f493b-4600-4d01-8413-84569b0b3e6d");
                            offPara = element.get_Parameter(botPara);
                            if (offPara != null)
                            {
                                offPara.Set(outDter);
                            }
                        }//上下标高
                        // The prefix comes from GetMaterilPrefix, which matches the pipe type name
                        // against the user prefix settings. It is written to the shared parameter
                        // with this GUID when the element has it.
                        string ductPrefix = GetMaterilPrefix(element as Pipe);
                        Guid proPara = new Guid("8c21b4fe-fba3-4d04-9f4f-47bfa49c6151");
                        parameter = element.get_Parameter(proPara);
                        if (parameter != null)
                        {
                            parameter.Set(ductPrefix);
                        }//系统代号
                        // Picks the height used later for the arrow test. "中心" uses offset plus
                        // half diameter and "管底" uses offset minus half, both in the converted
                        // unit.
                        if (mpData.PipeLevelType.Contains("中心"))
                        {
                            tempHeight = outDterminHeight;
                        }
                        else if (mpData.PipeLevelType.Contains("管底"))
                        {
                            tempHeight = elevation;
                        }
                    }
                    //风管设置
                    else if (element is Duct)
                    {
                        // The duct prefix comes from the user setting, not from the form. It is
                        // written to the first parameter named "系统名称", and nothing is written when
                        // the duct has no such parameter.
                        string ductPrefix = new UserSetting().GetDuctMarkSetting().DuctPrefix;
                        parameter = (from p in element.GetParameters("系统名称")
                                     select p).FirstOrDefault<Parameter>();
                        if (parameter != null)
                        {
                            parameter.Set(ductPrefix);
                        }//系统名称
                        // For ducts the height is the raw internal-unit value of a parameter found
                        // by display name. "中心" reads "水平偏移", "管底" reads "偏移", and any other type
                        // reads the built-in offset.
                        if (mpData.DuctLevelType.Contains("中心"))
                        {
                            Parameter centerHeightPara = (from p in element.GetParameters("水平偏移")
                                                          select p).FirstOrDefault<Parameter>();
                            if (centerHeightPara != null)
                            {
                                tempHeight = centerHeightPara.AsDouble();
                            }
                        }
                        else if (mpData.DuctLevelType.Contains("管底"))
                        {
                            Parameter centerHeightPara = (from p in element.GetParameters("偏移")
                                                          select p).FirstOrDefault<Parameter>();
                            if (centerHeightPara != null)
                            {
                                tempHeight = centerHeightPara.AsDouble();
                            }
                        }
                        else
                        {
                            Parameter centerHeightPara = element.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
                            if (centerHeightPara != null)
                            {
                                tempHeight = centerHeightPara.AsDouble();
                            }
                        }
                    }
                    else if (element is CableTray)//桥架设置
                    {
                        // For cable trays the form's CableTrayLevelPrefix serves as the system
                        // name here and as the elevation prefix further down.
                        string ductPrefix = mpData.CableTrayLevelPrefix;
                        Parameter ductPrefixParameter = (from p in element.GetParameters("系统名称")
                                                         select p).FirstOrDefault<Parameter>();
                        if (ductPrefixParameter != null) { ductPrefixParameter.Set(ductPrefix); }//系统名称
                        // Cable trays use the same three-way choice of parameter as ducts, driven
                        // by CableTrayLevelType.
                        if (mpData.CableTrayLevelType.Contains("中心"))
                        {
                            Parameter centerHeightPara = (from p in element.GetParameters("水平偏移")
                                                          select p).FirstOrDefault<Parameter>();
                            if (centerHeightPara != null)
                            {
                                tempHeight = centerHeightPara.AsDouble();
                            }
                        }
                        else if (mpData.CableTrayLevelType.Contains("管底"))
                        {
                            Parameter centerHeightPara = (from p in element.GetParameters("偏移")
                                                          select p).FirstOrDefault<Parameter>();
                            if (centerHeightPara != null)
                            {
                                tempHeight = centerHeightPara.AsDouble();
                            }
                        }
                        else
                        {
                            Parameter centerHeightPara = element.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
                            if (centerHeightPara != null)
                            {
                                tempHeight = centerHeightPara.AsDouble();
                            }
                        }
                    }
                    tempGuid = new System.Guid("d910c9f2-6192-4df0-88cd-8c69f19ac867");//标高前缀 (as OpearComprhsivPipelineSec)
                    parameter = element.get_Parameter(tempGuid);
                    if (parameter != null)
                    {
                        string level = "";
                        // With ChkLevelShow set, a height above zero (compared with the library's
                        // tolerance) appends "↑". Zero or a negative height appends nothing.
                        // Example: a pipe height of 3.12 with prefix P becomes "P↑".
                        if (mpData.ChkLevelShow)//判断是爬高还是坡度
                        {
                            if (Transfer.Utils.Geometry.LessThan(0, tempHeight))
                            {
                                level = "↑";
                            }
                            else if (Transfer.Utils.Geometry.IsEqual(tempHeight, 0))
                            {
                                level = "";
                            }
                        }
                        if (element is Pipe)
                        {
                            // The prefix value "无" clears the parameter to an empty string, and
                            // the arrow is dropped as well.
                            if (mpData.PipeLevelPrefix == "无")
                            {
                                parameter.Set("");
                            }
                            else
                                parameter.Set(mpData.PipeLevelPrefix + level);
                        }
                        else if (element is Duct)
                        {
                            if (mpData.DuctLevelPrefix == "无")
                            {
                                parameter.Set("");
                            }
                            else
                                parameter.Set(mpData.DuctLevelPrefix + level);
                        }
                        else if (element is CableTray)
                        {
                            if (mpData.CableTrayLevelPrefix == "无")
                            {
                                parameter.Set("");
                            }
                            else
                                parameter.Set(mpData.CableTrayLevelPrefix + level);
                        }
                    }
                }
                // Commit is reached only when no element threw. One failing element therefore
                // discards the writes for every element in the batch.
                tran.Commit();
            }
            catch
            {
                tran.RollBack();
            }
        }

        /// <summary>
        /// 获取管道材质前缀
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <returns>前缀</returns>
        private string GetMaterilPrefix(Pipe pipe)
        {
            // Starts from "W" and returns the PrefixValue of the first setting whose MaterialName
            // is a substring of the pipe type name. Earlier entries win over later ones, and an
            // empty MaterialName matches any name because Contains("") is true.
            UserSetting usSetting = new UserSetting();
            string str = "W";
            string pipeMaterilName = GetPipeMaterialName(pipe);
            foreach (var item in usSetting.GetAllPrefixSetting())
            {
                if (pipeMaterilName.Contains(item.MaterialName))
                {
                    str = item.PrefixValue;
                    break;
                }
            }
            return str;
        }

        /// <summary>
        /// 获取管道材质名
        /// </summary>
        /// <param name="pipe">管道元素</param>
        /// <returns>材质名</returns>
        private string GetPipeMaterialName(Pipe pipe)
        {
            // Returns the pipe type's name, not a material, so the prefix lookup matches against
            // type names.
            Document pipeDoc = pipe.Document;
            return pipe.PipeType.Name;
        }
        /// <summary>
        /// 标注管线
        /// </summary>
        /// <param name="mark"></param>
        /// <param name="needDimList"></param>
        /// <param name="leadLineStart"></param>
        /// <param name="pEndPoint"></param>
        /// <param name="mpDataStruct"></param>
        /// <param name="isTrans"></param>
        /// <returns></returns>

        private bool DuctPipeTag(ref MarkOperation mark, List<DimData> needDimList, XYZ leadLineStart, XYZ pEndPoint, MultipePipeDimData mpDataStruct, ref bool isTrans)
        {
            // The transaction is started before the try, so every path below must end it. Success
            // commits and refreshes tags. A false from SetDuctsTag rolls back, sets isTrans and
            // still returns true. An exception commits whatever is pending and returns false.
            Transaction t = new Transaction(this.m_document, "管线标注");
            t.Start();
            try
            {
                isTrans = false;
                ObmeMex lineSecond = null;
                ObmeMex obmeMex = new ObmeMex(leadLineStart, pEndPoint);
                // Line spacing is the form's text height string times the view scale times 1.8.
                // Example: "3.5" in a 1:100 view gives 630. A non-numeric string makes
                // double.Parse throw, which sends control to the catch.
                double distane = double.Parse(mpDataStruct.strLTextHeight) * this.m_document.ActiveView.Scale * 1.8;
                // Only in "出线" mode: lead lines from MultipePipeLines are drawn as temporary
                // detail curves with a segment width of 2000. The document is regenerated so the
                // user sees them before picking the label position.
                if (mpDataStruct.LineType == "出线")
                {
                    double segmentWidth = 2000;
                    var hyLines = new WelviVio.HVAC.MultipePipeDim.MultipePipeLines(m_uiDocument, this.workPlane, mpDataStruct, needDimList, pEndPoint, segmentWidth, distane);
                    this.CreateDetaiCurveElems(hyLines.LeadLines);
                    this.m_document.Regenerate();
                    // Snaps the tag anchor to whichever end of the main lead line lies nearer the
                    // picked end point. The comparison is strict, so a tie takes end 1.
                    if (Transfer.Utils.Geometry.LessThan(pEndPoint.DistanceTo(hyLines.mainLine.Line.GetEndPoint(0)), pEndPoint.DistanceTo(hyLines.mainLine.Line.GetEndPoint(1))))
                    {
                        pEndPoint = hyLines.mainLine.Line.GetEndPoint(0);
                    }
                    else
                    {
                        pEndPoint = hyLines.mainLine.Line.GetEndPoint(1);
                    }
                    // Shows a rubber-band line from the snapped end while the user picks the label
                    // position, and keeps that segment as lineSecond. Cancelling this pick throws
                    // into the catch.
                    using (LevelIndependentTag.DrawLineJin dim = new LevelIndependentTag.DrawLineJin(m_uiDocument, workPlane))
                    {
                        dim.StartPoint = pEndPoint;
                        pEndPoint = this.m_selection.PickPoint("请选标注位置");
                        lineSecond = new ObmeMex(dim.StartPoint, pEndPoint);
                        dim.Dispose();
                    }


                }
                // Changed inside this transaction, so a rollback also undoes the unit change. A
                // commit leaves pipe sizes across the whole document formatted without a unit
                // symbol.
                this.SetDiameterUnit(this.m_document);
                // SecondLine stays null unless the lead-line branch ran. MarkPoint is the snapped
                // end of the main line in that mode, and the picked end point otherwise.
                MultipePipeIndependent multipePipeIndependent = new MultipePipeIndependent(this.m_document, this.m_selection, this.m_uiAppliction, this.m_uiDocument, this.workPlane, mpDataStruct, this.detailCurveElems, distane, 0.3);
                multipePipeIndependent.ListDuctOrPipe = needDimList;
                multipePipeIndependent.MarkPoint = pEndPoint;
                multipePipeIndependent.SecondLine = lineSecond;
                if (multipePipeIndependent.SetDuctsTag(obmeMex))
                {
                    // Temporary lead curves are deleted before the commit, so they never remain in
                    // the model after a successful tag.
                    this.DeleteDetailCurve(mpDataStruct);
                    t.Commit();
                }
                else
                {
                    this.DeleteDetailCurve(mpDataStruct);
                    isTrans = true;
                    t.RollBack();
                    return true;
                }


            }
            catch (Exception)
            {
                this.DeleteDetailCurve(mpDataStruct);
                if (t != null && t.GetStatus() == TransactionStatus.Started)
                {
                    t.Commit();
                }
                return false;
            }
            // Runs only after a successful commit, outside the tagging transaction.
            mark.SetActiveDocAllLoadedTags(this.m_document, false);
            return true;
        }
        /// <summary>
        /// Must be called while a transaction is open, because it deletes elements and regenerates.
        /// The test is a substring test, so a LineType of "不出线" also passes; then the set is
        /// normally empty and only the regenerate runs.
        /// </summary>
        public void DeleteDetailCurve(MultipePipeDimData multipePipeDimData)
        {
            if (multipePipeDimData.LineType.Contains("出线"))
            {
                foreach (object lineObj in this.detailCurveElems)
                {
                    if (lineObj is DetailCurve)
                    {
                        this.m_document.DeleteElement(lineObj as DetailCurve);
                    }
                }
                // Cleared after deletion so the next round starts with no stale element
                // references.
                this.detailCurveElems.Clear();
                this.m_document.Regenerate();
            }
        }
        /// <summary>
        /// Needs an open transaction. It clears the unit symbol on the pipe-size format of the
        /// document's units, not just for the new tags.
        /// </summary>
        public void SetDiameterUnit(Document doc)
        {
            Units units = doc.GetUnits();
            FormatOptions fOption = units.GetFormatOptions(UnitType.UT_PipeSize);
            fOption.UnitSymbol = UnitSymbolType.UST_NONE;
            units.SetFormatOptions(UnitType.UT_PipeSize, fOption);
            doc.SetUnits(units);
        }
        /// <summary>
        /// 创建detailCurve
        /// </summary>
        /// <param name="Lines"></param>
        private void CreateDetaiCurveElems(List<WelviVio.Revit.ObmeMex> Lines)
        {
            if (Lines == null || Lines.Count < 1)
                return;
            foreach (WelviVio.Revit.ObmeMex line in Lines)
            {
                DetailCurve detailCurve = this.m_document.CreatHYDetailCurve(line.Line);
                this.detailCurveElems.Insert(detailCurve);
            }
        }
        /// <summary>
        /// 添加标注族共享参数
        /// </summary>
        /// <param name="mark"></param>
        /// <returns></returns>
        public bool AddSharedParameters(ref MarkOperation mark)
        {
            // Runs in its own transaction. An exception from AddAllShareParametes rolls it back
            // and returns false, and success commits and returns true.
            Transaction t = new Transaction(this.m_document, "Add SharedParameters");
            t.Start();
            try
            {
                mark.AddAllShareParametes(this.m_uiAppliction);
                t.Commit();
            }
            catch
            {
                t.RollBack();
                return false;
            }
            return true;
        }
        /// <summary>
        /// 创建工作平面
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private SketchPlane CreatWorkSketchPlane(Document doc)
        {
            // Builds a plane through the active view's origin with the view direction as normal.
            // It assigns that plane to the view and commits, so the new sketch plane stays with
            // the view after the command ends.
            Transaction t = new Transaction(doc, "CreatSketchPlane");
            t.Start();
            Plane plane = WelviVio.Revit.UnifiedModified.CreatePlane(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
            SketchPlane tempWorkPlane = doc.CreatHYSketchPlane(plane);
            doc.ActiveView.SketchPlane = tempWorkPlane;
            t.Commit();
            return tempWorkPlane;
        }
        /// <summary>
        /// 支持视图类别
        /// </summary>
        /// <returns></returns>
        private List<Autodesk.Revit.DB.ViewType> GetSelfViewType()
        {
            // Only plan, ceiling plan, elevation, section and engineering plan views are passed to
            // the view check.
            return new List<Autodesk.Revit.DB.ViewType>
				{
					Autodesk.Revit.DB.ViewType.FloorPlan,
					Autodesk.Revit.DB.ViewType.CeilingPlan,
					Autodesk.Revit.DB.ViewType.Elevation,
					Autodesk.Revit.DB.ViewType.Section,
					Autodesk.Revit.DB.ViewType.EngineeringPlan
				};
        }
        /// <summary>
        /// 根据直线选择元素
        /// </summary>
        /// <param name="ptSelStart"></param>
        /// <param name="pEndPoint"></param>
        /// <param name="workPlane"></param>
        /// <returns></returns>
        public List<DimData> GetElementByTwoPoint(ref XYZ ptSelStart, ref XYZ pEndPoint, Plane workPlane)
        {
            // Candidates are collected once per call, before any pick, and split into end-on
            // elements and the rest. Cancelling the second pick restarts at the first pick.
            // Cancelling the first pick escapes to the outer catch and returns an empty list.
            List<DimData> listNeedDim = new List<DimData>();
            List<Element> listElement;
            List<Element> listElementVertical;
            listElement = GetElementCollectionNew(m_document);
            listElementVertical = GetVerticalGrids(m_document, ref listElement);
            try
            {
                do
                {
                    ptSelStart = m_selection.PickPoint("请选择标注起点");
                    // Both picks are projected onto the work plane so that all later intersections
                    // are computed in that plane.
                    ptSelStart = GetProject(ptSelStart, workPlane);
                    using (LevelIndependentTag.DrawLineJin dim = new LevelIndependentTag.DrawLineJin(m_uiDocument, workPlane))
                    {
                        try
                        {
                            dim.StartPoint = ptSelStart;
                            pEndPoint = m_selection.PickPoint("请选择标注终点");//选择第二个点，画出临时线
                            dim.Dispose();
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                    pEndPoint = GetProject(pEndPoint, workPlane);
                    // The same segment is searched twice, once as a cut through elements lying in
                    // the view and once against the end profiles of end-on elements.
                    var dimDataLstLevel = GetElementByTwoPoint(m_document, false, listElement, ptSelStart, pEndPoint, workPlane);
                    var dimDataLstVertical = GetElementByTwoPoint(m_document, true, listElementVertical, ptSelStart, pEndPoint, workPlane);
                    // The larger result wins. Equal counts, including two empty lists, take the
                    // end-on result.
                    if (dimDataLstLevel.Count > dimDataLstVertical.Count)
                    {
                        listNeedDim.AddRange(dimDataLstLevel);
                    }
                    else
                    {
                        listNeedDim.AddRange(dimDataLstVertical);
                    }
                    // An empty result shows a message and repeats the loop, because the while
                    // condition checks the same list.
                    if (listNeedDim.Count < 1)
                    {
                        BelbeTec.Information("没有找到标注元素,请重选");
                        continue;
                    }
                    // Reorders the found elements by distance from the end point, nearest first,
                    // so element 0 is the one closest to the label side.
                    listNeedDim = GetDimElements(pEndPoint, listNeedDim, workPlane);//获得最终所得的元素列表
                    foreach (DimData tempDim in listNeedDim)
                    {
                        if ((tempDim != null) && (tempDim.Element != null))
                        {
                            LocationCurve locationCurve = tempDim.Element.Location as LocationCurve;
                            if (locationCurve != null && locationCurve.Curve != null)
                            {
                                IntersectionResult result = locationCurve.Curve.Project(pEndPoint);
                                if (result != null)
                                {
                                    XYZ proXYZ = Transfer.Utils.Geometry.GetProjectPointByPlane(result.XYZPoint, this.workPlane);
                                    XYZ project = Transfer.Utils.Geometry.GetProjectPointByPlane(pEndPoint, this.workPlane);
                                    if (proXYZ.IsAlmostEqualTo(project))//终点落在管线上时，沿选择方向稍作延伸
                                    {
                                        // The step has length 1 in internal units, so the end
                                        // point moves one foot beyond the element along the pick
                                        // direction. The new end point goes back to the caller
                                        // through the ref parameter, and only the first matching
                                        // element triggers it.
                                        pEndPoint = pEndPoint + (pEndPoint - ptSelStart).Normalize();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                } while (listNeedDim.Count < 1);
            }
            catch (Exception)
            {
            }
            return listNeedDim;
        }
        /// <summary>
        /// 得到垂直方向上的轴线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="levels"></param>
        /// <returns></returns>
        private List<Element> GetVerticalGrids(Document doc, ref List<Element> levels)
        {
            // Moves every element that points along the view direction out of the passed list and
            // into the returned one. The passed list is changed in place. Example: for [A, B, C]
            // with B end-on, B is removed at i=1 and i-- makes the next pass check C at index 1.
            List<Element> verticalGrids = new List<Element>();

            for (int i = 0; i < levels.Count; i++)
            {
                Element element = levels[i];
                if (IsVerticalGrid(doc, element))
                {
                    verticalGrids.Add(element);
                    levels.RemoveAt(i);
                    i--;
                }
            }
            return verticalGrids;
        }
        /// <summary>
        /// 判断是不是垂直方向上的轴线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool IsVerticalGrid(Document doc, Element e)
        {
            // A Grid uses its curve only when it is a Line. Other elements use their LocationCurve
            // end points. Anything that throws, such as an element without a LocationCurve, counts
            // as not end-on.
            try
            {
                XYZ vec = XYZ.BasisX;
                Grid grid = e as Grid;
                if (grid != null)
                {
                    Line line = grid.Curve as Line;
                    if (line == null)
                    {
                        return false;
                    }
                    vec = line.GetEndPoint(0) - line.GetEndPoint(1);
                }
                else
                {
                    vec = (e.Location as LocationCurve).Curve.GetEndPoint(0) - (e.Location as LocationCurve).Curve.GetEndPoint(1);
                }
                // End-on means the element direction lies within 0.1 rad of the view direction or
                // of its reverse. In a plan view this picks out risers, whose projection onto the
                // work plane shrinks to a point.
                double abs = Math.Abs(vec.Normalize().AngleTo(doc.ActiveView.ViewDirection));
                if (abs <= 0.1 || Math.Abs(vec.Normalize().AngleTo(doc.ActiveView.ViewDirection) - Math.PI) <= 0.1)
                {
                    return true;
                }
            }
            catch
            {
                ;
            }
            return false;
        }

        /// <summary>
        /// 变换包围盒的最小点和最大点
        /// </summary>
        /// <param name="minPt"></param>
        /// <param name="maxPt"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        public static BoundingBoxXYZ transformMinAndMaxPt(XYZ minPt, XYZ maxPt, Transform transform)
        {
            // Transforms the two given corners and rebuilds an axis-aligned box from their
            // componentwise minima and maxima. Only these two corners are used, so the result
            // spans exactly those two transformed points.
            BoundingBoxXYZ box = new BoundingBoxXYZ();
            XYZ transMin = transform.OfPoint(minPt);
            XYZ transMax = transform.OfPoint(maxPt);
            double minX = GetMinOrMaxValue(transMin.X, transMax.X, true);
            double minY = GetMinOrMaxValue(transMin.Y, transMax.Y, true);
            double minZ = GetMinOrMaxValue(transMin.Z, transMax.Z, true);
            double maxX = GetMinOrMaxValue(transMin.X, transMax.X, false);
            double maxY = GetMinOrMaxValue(transMin.Y, transMax.Y, false);
            double maxZ = GetMinOrMaxValue(transMin.Z, transMax.Z, false);
            box.Min = new XYZ(minX, minY, minZ);
            box.Max = new XYZ(maxX, maxY, maxZ);
            return box;
        }

        /// <summary>
        /// 取两值中的较小值或较大值
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <param name="isMin"></param>
        /// <returns></returns>
        public static double GetMinOrMaxValue(double value1, double value2, bool isMin)
        {
            // Compares with the library's tolerance. When the values are equal within it, min
            // returns value2 and max returns value1. Example: (5, 3, true) returns 3 and (5, 3,
            // false) returns 5.
            if (Transfer.Utils.Geometry.LessThan(value1, value2))
            {
                if (isMin)
                {
                    return value1;
                }
                return value2;
            }
            if (isMin)
            {
                return value2;
            }
            return value1;
        }

        /// <summary>
        /// 获取剖面视图裁剪框底边所在的线
        /// </summary>
        /// <param name="sectionView"></param>
        /// <returns></returns>
        public static Line GetViewData(View sectionView)
        {
            // Brings the crop box into model coordinates, then takes two bottom corners at the
            // minimum Z. It returns a segment along RightDirection at the depth of whichever
            // corner lies farther along ViewDirection, spanning the crop width.
            BoundingBoxXYZ cropBox = sectionView.CropBox;
            XYZ cropMax = cropBox.Max;
            XYZ cropMin = cropBox.Min;
            Transform transform = cropBox.Transform;
            BoundingBoxXYZ box = transformMinAndMaxPt(cropMin, cropMax, transform);
            XYZ max = box.Max;
            XYZ min = box.Min;
            XYZ firstPoint = min;
            XYZ secondPoint = new XYZ(max.X, max.Y, min.Z);
            Line firstLine = Line.CreateUnbound(firstPoint, sectionView.RightDirection);
            Line secondLine = Line.CreateUnbound(secondPoint, sectionView.RightDirection);
            XYZ origin = sectionView.Origin;
            Line depthLine = Line.CreateUnbound(new XYZ(origin.X, origin.Y, firstPoint.Z), sectionView.ViewDirection.Negate());
            // Both corners are parameterised along an unbounded line in the reverse view
            // direction, so the smaller parameter marks the corner farther along ViewDirection.
            double firstParameter = depthLine.Project(firstPoint).Parameter;
            double secondParameter = depthLine.Project(secondPoint).Parameter;
            Line result = null;
            if (Transfer.Utils.Geometry.LessThan(secondParameter, firstParameter))
            {
                result = Line.CreateBound(secondLine.Project(firstPoint).XYZPoint, secondPoint);
            }
            else
            {
                XYZ projectPoint = firstLine.Project(secondPoint).XYZPoint;
                result = Line.CreateBound(firstPoint, projectPoint);
            }
            return result;
        }

        /// <summary>
        /// 根据两点连线查找被穿过的管线
        /// </summary>
        /// <param name="document"></param>
        /// <param name="bIsVerticalSec"></param>
        /// <param name="elems"></param>
        /// <param name="pStartPoint"></param>
        /// <param name="pEndPoint"></param>
        /// <param name="workPlane"></param>
        /// <returns></returns>
        public static List<DimData> GetElementByTwoPoint(Document document, bool bIsVerticalSec, List<Element> elems, XYZ pStartPoint, XYZ pEndPoint, Plane workPlane)
        {
            // Returns one DimData for each element the projected selection segment meets. End-on
            // elements are tested against their end face profile and get a Line and VercialPipe
            // true. The others are tested against their projected location curve and get the
            // intersection point.
            List<DimData> results = new List<DimData>();
            ObmeMex obmeMex1 = new ObmeMex(GetProject(pStartPoint, workPlane), GetProject(pEndPoint, workPlane));
            double catDet = obmeMex1.LineVector.AngleTo(document.ActiveView.RightDirection);
            // horiLine and verLine are the components of the selection segment along the view's
            // right and up directions, both starting at the segment start.
            XYZ project = Line.CreateUnbound(obmeMex1.StartPoint, document.ActiveView.RightDirection).Project(obmeMex1.EndPoint).XYZPoint;
            ObmeMex horiLine = new ObmeMex(obmeMex1.StartPoint, project);
            project = Line.CreateUnbound(obmeMex1.StartPoint, document.ActiveView.UpDirection).Project(obmeMex1.EndPoint).XYZPoint;
            ObmeMex verLine = new ObmeMex(obmeMex1.StartPoint, project);
            List<Curve> curves;
            foreach (Element elem in elems)
            {
                if (bIsVerticalSec)
                {
                    // Each element type is handled the same way: the planar face whose normal
                    // matches the view direction gives its outline curves, and an empty list when
                    // no face matches.
                    Curve curElemVertical = (elem.Location as LocationCurve).Curve;
                    ObmeMex hyElementLine = new ObmeMex(curElemVertical.GetEndPoint(0), curElemVertical.GetEndPoint(1));
                    curves = new List<Curve>();
                    if (elem is CableTray)
                    {
                        curves = defineElemVerProfileStructure(elem, document.ActiveView.ViewDirection);
                    }
                    else if (elem is Duct)
                    {
                        curves = defineElemVerProfileStructure(elem, document.ActiveView.ViewDirection);
                    }
                    else if (elem is Pipe)
                    {
                        curves = defineElemVerProfileStructure(elem, document.ActiveView.ViewDirection);
                    }
                    // An arc in the outline marks a round section seen end-on. Without an arc the
                    // outline is treated as straight edges.
                    bool hasArc = false;
                    XYZ ptSelStartCenerArc = XYZ.Zero;
                    double diameter = 0;
                    foreach (Curve curve in curves)
                    {
                        if (curve is Arc)
                        {
                            hasArc = true;
                            break;
                        }
                    }
                    // A selection segment within 0.1 of parallel to the view's horizontal or
                    // vertical component is replaced by that component, so DimData.Line runs
                    // straight even for a slightly skewed pick.
                    ObmeMex obmeMexFix = obmeMex1;
                    if (horiLine.Line != null && obmeMex1.IsParallel(horiLine.Line, 0.1))
                    {
                        obmeMexFix = horiLine;
                    }
                    else if (verLine.Line != null && obmeMex1.IsParallel(verLine.Line, 0.1))
                    {
                        obmeMexFix = verLine;
                    }
                    #region 有弧线
                    if (hasArc)
                    {
                        foreach (Curve curve in curves)
                        {
                            if (curve is Arc)
                            {
                                Arc arc = curve as Arc;
                                ptSelStartCenerArc = arc.Center;
                                // The variable named diameter actually holds the arc radius, and
                                // GetSecondSelectionPoint uses it as an extension length.
                                diameter = arc.Radius;
                                ptSelStartCenerArc = GetProject(ptSelStartCenerArc, workPlane);
                                // When the segment passes farther from the projected centre than
                                // one radius, the element is kept only if the sloped-pipe line
                                // from GetSecondSelectionPoint crosses the selection. Otherwise
                                // the element is skipped.
                                if (Transfer.Utils.Geometry.LessThan(diameter, obmeMex1.GetDistance(ptSelStartCenerArc)))//没有选择到圆弧的中点就修正一根管线
                                {
                                    Line lineSecond = null;
                                    if (!GetSecondSelectionPoint(document, workPlane, diameter, curElemVertical as Line, ref lineSecond)
                                        || lineSecond == null
                                        || obmeMex1.IntersectionPoint(lineSecond) == null)
                                    {
                                        continue;
                                    }
                                }
                                DimData item = new DimData();
                                item.Element = elem;
                                item.Line = obmeMexFix;
                                item.VercialPipe = true;
                                item.PointPro = ptSelStartCenerArc;
                                results.Add(item);
                                // Only the first arc is used, so each element adds at most one
                                // entry.
                                break;
                            }
                        }
                    }
                    #endregion
                    #region 无弧线
                    else
                    {
                        // For a straight-edged outline, the element counts as hit when any
                        // projected outline edge crosses the selection segment.
                        bool isIntersection = false;
                        foreach (Curve curve in curves)
                        {
                            ObmeMex lineProject = new ObmeMex(GetProject(curve.GetEndPoint(0), workPlane), GetProject(curve.GetEndPoint(1), workPlane));
                            if (lineProject.Line != null)
                            {
                                if (obmeMex1.IntersectionPoint(lineProject.Line) != null)
                                {
                                    isIntersection = true;
                                    break;
                                }
                            }
                        }
                        if (isIntersection)
                        {
                            List<XYZ> listPoint = new List<XYZ>();
                            foreach (Curve curve in curves)
                            {
                                XYZ ptProject;
                                // Each outline edge's start point is projected onto the selection
                                // segment, and the first point after sorting with PointSort
                                // becomes the element's anchor.
                                ptProject = obmeMex1.GetProject(curve.GetEndPoint(0));
                                listPoint.Add(ptProject);
                            }
                            listPoint.Sort(new PointSort());
                            if (listPoint.Count > 0)
                            {
                                DimData data = new DimData();
                                data.Element = elem;
                                data.Line = obmeMexFix;
                                data.VercialPipe = true;
                                data.PointPro = listPoint[0];
                                results.Add(data);
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    // Elements lying in the view are hit where their projected centreline crosses
                    // the selection, and that crossing point becomes the anchor. No Line is stored
                    // for them.
                    ObmeMex lineProject = GetElementCenterLine(elem, workPlane);
                    XYZ point = obmeMex1.IntersectionPoint(lineProject.Line);
                    if (point != null)
                    {
                        DimData data = new DimData();
                        data.Element = elem;
                        data.VercialPipe = false;
                        data.PointPro = point;
                        results.Add(data);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// 根据视图方向和指定点创建工作平面
        /// </summary>
        /// <param name="document"></param>
        /// <param name="viewDirection"></param>
        /// <param name="center"></param>
        /// <returns></returns>
        private static SketchPlane CreatWorkSketchPlane(Document document, XYZ viewDirection, XYZ center)
        {
            // Same as the instance version, but the plane comes from a given direction and centre
            // instead of the view origin. It also assigns the plane to the active view and
            // commits.
            Transaction t = new Transaction(document, "CreatSketchPlane");
            t.Start();
            Plane plane = WelviVio.Revit.UnifiedModified.CreatePlane(viewDirection, center);
            SketchPlane tempWorkPlane = document.CreatHYSketchPlane(plane);
            document.ActiveView.SketchPlane = tempWorkPlane;
            t.Commit();
            return tempWorkPlane;
        }

        /// <summary>
        /// 计算倾斜管线在工作平面上的修正选择线
        /// </summary>
        /// <param name="document"></param>
        /// <param name="plane"></param>
        /// <param name="diameter"></param>
        /// <param name="tLine"></param>
        /// <param name="lineSecond"></param>
        /// <returns></returns>
        private static bool GetSecondSelectionPoint(Document document, Plane plane, double diameter, Line tLine, ref Line lineSecond)
        {
            try
            {
                XYZ start = tLine.GetEndPoint(0);
                XYZ end = tLine.GetEndPoint(1);
                double distRadius = tLine.Direction.AngleTo(document.ActiveView.ViewDirection);
                if (Transfer.Utils.Geometry.LessThan(Math.PI / 2, distRadius))
                {
                    distRadius = Math.PI - distRadius;//如果所选管线与视图方向的夹角大于90度，则取它的补角
                }
                // Reads the view's "ViewDepth" parameter. If the view lacks it, the call throws
                // and the method returns false.
                double viewDepth = document.ActiveView.GetParameter("ViewDepth").AsDouble();
                XYZ startProject = GetProject(start, plane);
                XYZ endProject = GetProject(end, plane);
                XYZ farProject = start;
                XYZ nearProject = start;
                double farDistance = 0;
                // The end point farther from the plane becomes the far end. In the else branch
                // start and end are swapped so that start stays the near end.
                if (Transfer.Utils.Geometry.LessThan(start.DistanceTo(startProject), end.DistanceTo(endProject)))
                {
                    farProject = endProject;
                    nearProject = startProject;
                    farDistance = end.DistanceTo(endProject);
                }
                else
                {
                    farProject = startProject;
                    nearProject = endProject;
                    farDistance = start.DistanceTo(startProject);
                    XYZ temp = start;
                    start = end;
                    end = temp;
                }
                // The sideways drift over the far end's depth is depth times tan(angle). Example:
                // an angle of 0.05 rad and a depth of 10 ft give about 0.5 ft toward the near
                // projection.
                double offset = farDistance * Math.Tan(distRadius);
                XYZ direction = (nearProject - farProject).Normalize();
                XYZ shiftedPoint = farProject + direction * offset;
                XYZ nearDirection = (start - nearProject).Normalize();
                XYZ farDirection = (end - farProject).Normalize();
                XYZ secondPoint = start;
                XYZ firstPoint = shiftedPoint;
                if (nearDirection.IsAlmostEqualTo(farDirection))
                {
                    firstPoint = nearProject;
                    secondPoint = end;
                }
                else if (document.ActiveView.ViewDirection.IsAlmostEqualTo(nearDirection))
                {
                    secondPoint = end;
                }
                else
                {
                    secondPoint = start;
                }
                // When the far end lies deeper than the view depth, the second point is pulled
                // back to lie viewDepth / cos(angle) from the shifted point, which keeps the line
                // within the visible depth.
                if (Transfer.Utils.Geometry.LessThan(viewDepth, farDistance))
                {
                    direction = (secondPoint - shiftedPoint).Normalize();
                    secondPoint = shiftedPoint + direction * (viewDepth / Math.Cos(distRadius));
                }
                start = GetProject(firstPoint, plane);
                end = GetProject(secondPoint, plane);
                // Each end is pushed outward by the radius, so the line grows by twice the radius.
                // Example: 4 ft with a 0.25 ft radius becomes 4.5 ft.
                start += (start - end).Normalize() * diameter;
                end += (end - start).Normalize() * diameter;
                lineSecond = Line.CreateBound(start, end);
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获得管线在工作平面上的投影线
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="plane"></param>
        /// <returns></returns>
        private static ObmeMex GetElementCenterLine(Element elem, Plane plane)
        {
            // Projects both end points of the location curve onto the plane. An element without a
            // LocationCurve throws inside and the method returns null.
            ObmeMex proGetCenter = null;
            try
            {
                Curve curElem = (elem.Location as LocationCurve).Curve;
                XYZ firstPoint = curElem.GetEndPoint(0);
                XYZ secondPoint = curElem.GetEndPoint(1);
                XYZ proFirstpoint = GetProject(firstPoint, plane);
                XYZ proSecondpoint = GetProject(secondPoint, plane);
                proGetCenter = new ObmeMex(proFirstpoint, proSecondpoint);
            }
            catch
            {
            }
            return proGetCenter;
        }
        /// <summary>
        /// 获得元素轮廓线结构
        /// </summary>
        /// <param name="e"></param>
        /// <param name="planeDierction"></param>
        /// <returns></returns>
        private static List<Curve> defineElemVerProfileStructure(Element e, XYZ planeDierction)
        {
            // Searches every solid for a planar face whose normal is within 0.1 of the given
            // direction, matching the same sense only. The inner break leaves only the face loop,
            // so a match in a later solid replaces an earlier one.
            List<Curve> curves = new List<Curve>();
            PlanarFace g_planarFace = null;
            List<Solid> solids = GetLstSolid(e);
            foreach (Solid solid in solids)
            {
                List<PlanarFace> planarFaces = GetSolidPlanarFace(solid);
                foreach (PlanarFace face in planarFaces)
                {
                    if (face.FaceNormal.Normalize().IsAlmostEqualTo(planeDierction.Normalize(), 0.1))
                    {
                        g_planarFace = face;
                        break;
                    }
                }
            }
            if (g_planarFace == null)
            {
                return curves;
            }
            // Returns the edges of every loop of that face, outer and inner, as one flat list. The
            // list is empty when no face matched.
            curves.AddRange(LstCvLoop2LstCurve(g_planarFace.GetEdgesAsCurveLoops().ToList()));
            return curves;
        }
        /// <summary>
        /// 获取Solid里面包含的各个面
        /// </summary>
        /// <param name="solid"></param>
        /// <returns></returns>
        public static List<PlanarFace> GetSolidPlanarFace(Solid solid)
        {
            // Non-planar faces, such as the curved side of a round pipe, are skipped.
            List<PlanarFace> resultFaces = new List<PlanarFace>();
            foreach (Face face in solid.Faces)
            {
                if (face is PlanarFace)
                    resultFaces.Add(face as PlanarFace);
            }
            return resultFaces;
        }
        /// <summary>
        /// 获取CurveLoop里面包含的各个曲线
        /// </summary>
        /// <param name="lstCurveLoop"></param>
        /// <returns></returns>
        public static List<Curve> LstCvLoop2LstCurve(List<CurveLoop> lstCurveLoop)
        {
            List<Curve> lstCurve = new List<Curve>();
            foreach (CurveLoop curveloop in lstCurveLoop)
            {
                lstCurve.AddRange(curveloop.Cast<Curve>().ToList());
            }
            return lstCurve;
        }
        /// <summary>
        /// 获取Element上的所有Solid
        /// </summary>
        /// <param name="ThisElement"></param>
        /// <returns></returns>
        public static List<Solid> GetLstSolid(Element ThisElement)
        {
            // Uses default geometry options, and the overload below collects solids from nested
            // instances as well.
            List<Solid> lstSolid = new List<Solid>();
            Options option = new Options();
            GetLstSolid(ThisElement.get_Geometry(option), ref lstSolid);
            return lstSolid;
        }

        /// <summary>
        /// 获取GeometryElement包含的所有Solid
        /// </summary>
        /// <param name="useGermetry"></param>
        /// <param name="lstSolid"></param>
        /// <param name="useTransform"></param>
        public static void GetLstSolid(GeometryElement useGermetry, ref List<Solid> lstSolid, Transform useTransform = null)
        {
            // Top-level solids are added untransformed. Solids inside instances are moved by the
            // accumulated transform, built as outer times instance transform, so nested geometry
            // ends up in model coordinates.
            foreach (GeometryObject geoObj in useGermetry)
            {
                if (null != geoObj as Solid)
                {
                    Solid solid = geoObj as Solid;
                    if (useTransform != null)
                        solid = SolidUtils.CreateTransformed(solid, useTransform);
                    lstSolid.Add(solid);
                }
                else if (null != geoObj as GeometryInstance)
                {
                    GeometryInstance geoIns = geoObj as GeometryInstance;
                    Transform insTransform = geoIns.Transform;
                    if (useTransform != null)
                        insTransform = useTransform.Multiply(insTransform);
                    GetLstSolid(geoIns.SymbolGeometry, ref lstSolid, insTransform);
                }
            }
        }
        /// <summary>
        /// 得到最终所选需要标注的元素列表
        /// </summary>
        /// <param name="pEndPoint"></param>
        /// <param name="result"></param>
        /// <param name="workPlane"></param>
        /// <returns></returns>
        private List<DimData> GetDimElements(XYZ pEndPoint, List<DimData> result, Plane workPlane)
        {
            // Ranks elements by distance from the projected end point, nearest first. End-on
            // elements are measured from their DimData line end to the anchor, and others by
            // perpendicular distance to their unbounded projected centreline. Elements whose
            // location curve is not a Line are dropped.
            List<DimData> listNeedDim = new List<DimData>();
            Dictionary<DimData, double> dir = new Dictionary<DimData, double>();
            pEndPoint = GetProject(pEndPoint, workPlane);
            double dimVal = 0;
            foreach (DimData tempResult in result)
            {
                if (tempResult.VercialPipe)
                {
                    dimVal = tempResult.Line.EndPoint.DistanceTo(tempResult.PointPro);
                    dir.Add(tempResult, dimVal);
                }
                else
                {
                    Line sampleLine = (tempResult.Element.Location as LocationCurve).Curve as Line;
                    if (sampleLine == null)
                    {
                        continue;
                    }
                    ObmeMex projLine = new ObmeMex(GetProject(sampleLine.GetHYEndPoint(0), workPlane), GetProject(sampleLine.GetHYEndPoint(1), workPlane));
                    projLine.MakeUnBound();
                    XYZ ptLineProjectDistance = GetProject(projLine.GetProject(pEndPoint), workPlane);//获取点在直线上的投影点
                    pEndPoint = GetProject(pEndPoint, workPlane);
                    dimVal = ptLineProjectDistance.DistanceTo(pEndPoint);
                    dir.Add(tempResult, dimVal);
                }
            }
            // OrderBy is stable, so elements at equal distance keep the order in which the search
            // found them.
            foreach (KeyValuePair<DimData, double> tempDis in dir.OrderBy(p => p.Value))
            {
                listNeedDim.Add(tempDis.Key);
            }
            return listNeedDim;
        }
        /// <summary>
        /// 获取当前视图中的管道、风管和桥架
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private List<Element> GetElementCollectionNew(Document doc)
        {
            // Only pipes, ducts and cable trays that the collector returns for the active view are
            // considered. Any exception gives an empty list.
            try
            {
                ElementClassFilter filterPipe = new ElementClassFilter(typeof(Pipe));
                ElementClassFilter filterDuct = new ElementClassFilter(typeof(Duct));
                ElementClassFilter filterCableTray = new ElementClassFilter(typeof(CableTray));
                LogicalOrFilter allJudge = new LogicalOrFilter(new List<ElementFilter> { filterPipe, filterDuct, filterCableTray });
                return new FilteredElementCollector(doc, doc.ActiveView.Id)/*在该视图下过滤*/.WherePasses(allJudge).ToElements().ToList<Element>();
            }
            catch
            {
            }
            return new List<Element>();
        }
        public static XYZ GetProject(XYZ p, Plane plane)
        {
            // Returns null for a null plane, so callers that build an ObmeMex or take a distance
            // from the result depend on a plane always being set.
            if (plane == null)
            {
                return null;
            }
            // Orthogonal projection of p onto the plane, written out per axis as p − ((p −
            // origin)·n / |n|²) n, so a non-unit normal also works. Example: origin (0,0,0),
            // normal (0,0,1) and p (3,4,5) give (3,4,0).
            XYZ d = plane.Origin;
            XYZ x = plane.XVec;
            XYZ y = plane.YVec;
            XYZ normal = plane.Normal;
            double value = (normal.X * normal.Y * d.Y + normal.Y * normal.Y * p.X - normal.X * normal.Y * p.Y + normal.X * normal.Z * d.Z + normal.Z * normal.Z * p.X - normal.X * normal.Z * p.Z + normal.X * normal.X * d.X) / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);
            double value2 = (normal.Y * normal.Z * d.Z + normal.Z * normal.Z * p.Y - normal.Y * normal.Z * p.Z + normal.Y * normal.X * d.X + normal.X * normal.X * p.Y - normal.X * normal.Y * p.X + normal.Y * normal.Y * d.Y) / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);
            double value3 = (normal.X * d.X * normal.Z + normal.X * normal.X * p.Z - normal.X * p.X * normal.Z + normal.Y * d.Y * normal.Z + normal.Y * normal.Y * p.Z - normal.Y * p.Y * normal.Z + normal.Z * normal.Z * d.Z) / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);
            return new XYZ(value, value2, value3);
        }
        /// <summary>
        /// 获取系统字体和标记族类型
        /// </summary>
        private void GetBasicLevels()
        {
            // Replaces the static font list with the names of all fonts installed on the machine
            // each time the command runs.
            DimDate.FontFamily = new List<string>();
            foreach (System.Drawing.FontFamily family in new InstalledFontCollection().Families)
            {
                DimDate.FontFamily.Add(family.Name);
            }
            // Scans all element types in the document, compares the family name parameter string
            // and adds each type name only once.
            FilteredElementCollector collector = new FilteredElementCollector(this.m_document);
            ICollection<Element> families = collector.OfClass(typeof(ElementType)).ToElements();
            List<string> fontFamilyNames = new List<string>();
            foreach (ElementType family in families)
            {


                // Collects type names from the families named "标记" and "符号", excluding the family
                // names themselves. The list is kept unique and sorted, with "无" first as the
                // no-arrow option. A type without a family-name parameter is skipped.
                Parameter familyNamePara = family.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                if (familyNamePara != null && (familyNamePara.AsString() == "标记" || familyNamePara.AsString() == "符号"))
                {
                    if (family.Name != "符号" && family.Name != "标记" && !fontFamilyNames.Contains(family.Name))
                    {
                        fontFamilyNames.Add(family.Name);
                    }
                }
            }
            fontFamilyNames.Sort();
            fontFamilyNames.Insert(0, "无");
            // The static arrow-type list is replaced on every run, so the form sees only the types
            // found in the current document.
            DimDate.ArrowType = fontFamilyNames;
        }
    }
}
