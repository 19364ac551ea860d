/*
 * Runs a Revit command that imports planned openings from an XML file, previews them in the model,
 * and, if the user confirms, creates opening family instances and writes their new state back to
 * the XML. Execute narrows the imported list to the active plan view's level band unless the whole
 * project is chosen. getOtherProjectOpenings then sorts the not-yet-open items into four lists,
 * split by wall or floor host and by whether the host is found. UpdateFamilyType draws previews
 * from those lists inside a transaction group, and a modeless report form lets the user pick what
 * to build. CreateOpeningImpl builds the picked openings after the preview group is rolled back,
 * while OnFailuresProcessing settles failures for the two transaction names this code uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

using SeltaZo.DataEnum;
using SeltaZo.Public;
using SeltaZo.DbOpening;
using BraleTec.Cmd;
using AlnoVia.Utils;
using ZalreNor.WinForm;
using BraleTec.ConfigForm;
using AlriNo.ConfigForm;
using WelviVio;
using WelviVio.LIB;
using WelviVio.Controls;
using WelviVio.Revit;
using WelviVio.ProgressBar;
using Assist;

namespace AlriNo.Cmd
{
    /// <summary>
    /// Manual transaction mode means every model change here runs inside the transactions and
    /// groups this class starts itself.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdOpeningCreate : IExternalCommand
    {
        /// <summary>
        /// Created lazily in Execute from the process main window and kept across runs because it
        /// is static; it owns the progress bars and the report form, and when its handle is zero
        /// those forms are shown without an owner.
        /// </summary>
        public static WindowHandle m_HWndRevit;

        /// <summary>
        /// Filled by the first box pick in ChangeDataByActiveView and reused after that, because
        /// PickBox is only called while this is null.
        /// </summary>
        private PickedBox m_pickedBox;

        private Document m_doc;

        /// <summary>
        /// Built from the chosen XML path; it does the import at the start and the export after a
        /// successful creation.
        /// </summary>
        private DbOpeningImpExpManager m_DbOpeningImpExpManager;

        /// <summary>
        /// Holds every imported opening at first, then only those in the view's scope unless
        /// project scope was chosen; CreateOpeningImpl changes the state and GUID of its items, and
        /// the whole list is exported afterwards.
        /// </summary>
        private LinkedList<DbOpeningBase> m_LinkedLstOpenings;

        /// <summary>
        /// Floor-hosted openings whose host is not found in this document, or, on an editable
        /// workset, whose host is not on the active workset; they are previewed with the red line
        /// style.
        /// </summary>
        private LinkedList<DbOpeningBase> m_LstAreaFloorOpenings = new LinkedList<DbOpeningBase>();

        /// <summary>
        /// Wall-hosted counterpart of the list above, with the same red preview style.
        /// </summary>
        private LinkedList<DbOpeningBase> m_LstAreaWallOpeings = new LinkedList<DbOpeningBase>();

        /// <summary>
        /// Floor-hosted openings whose host is found, and on the active workset when one is
        /// editable; they are previewed with the green line style.
        /// </summary>
        private LinkedList<DbOpeningBase> m_LstFloorOpenings = new LinkedList<DbOpeningBase>();

        /// <summary>
        /// Wall-hosted counterpart of the list above; a host counts as a wall only when it is an
        /// architectural or structural wall.
        /// </summary>
        private LinkedList<DbOpeningBase> m_LstWallOpenings = new LinkedList<DbOpeningBase>();

        private ExternalCommandData m_cmdData;

        /// <summary>
        /// Returns Failed when the authorization check, the path dialog, the import or the
        /// plan-view check fails. It returns Cancelled on a user cancel or when OpeningInfoCollect
        /// reports false, and Succeeded otherwise, including when the selection form is dismissed
        /// without OK.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
        {
            bool authorize = false;
            if (Product.IsMEIPRO() == true)
            {
                authorize = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.PrivoNo);
            }
            else
            {
                authorize = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.PrivoNo);
            }
            // Stops before the document is read, so nothing in the model changes without
            // authorization.
            if (authorize == false)
            {
                return Result.Failed;
            }

            UIDocument uidoc = cmdData.Application.ActiveUIDocument;
            m_doc = uidoc.Document;

            m_cmdData = cmdData;

            //注册失败事件
            cmdData.Application.Application.FailuresProcessing += OnFailuresProcessing;
            try
            {
                // Levels from the full elevation range are handed to DbOpeningBase through a
                // static field; when the lookup returns null, the previous static value is kept.
                List<Level> lstLevel = BraleZa.FloorSelectManager.GetSortLevels(m_doc, double.MinValue, double.MaxValue);
                if (lstLevel != null)
                {
                    DbOpeningBase.m_lstLevel = lstLevel;
                }

                // Set only once per process, so later runs reuse the first window handle.
                if (CmdOpeningCreate.m_HWndRevit == null)
                {
                    CmdOpeningCreate.m_HWndRevit = new WindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
                }

                #region 导入临时开口数据
                SelecteXmlPathForm xmlPathForm = new SelecteXmlPathForm(ESelecteXmlPathForm.eCreateOpening);
                if (xmlPathForm.ShowDialog() != DialogResult.OK)
                {
                    return Result.Failed;
                }
                // The same path also goes to OpeningChanging through a static field, so later
                // parameter work knows the design input file.
                m_DbOpeningImpExpManager = new DbOpeningImpExpManager(xmlPathForm.XmlPathName);
                OpeningChanging.strDesignInputFileName = xmlPathForm.XmlPathName;
                // On success, m_LinkedLstOpenings holds the imported openings; on failure the
                // command ends before any selection form appears.
                if (!m_DbOpeningImpExpManager.ImportOpeningByXml(
                       out m_LinkedLstOpenings,
                       m_doc
                       ))
                {
                    return Result.Failed;
                }

                //清空上次数据
                ExportIntoExcelTool.lstAllDbOpening = new LinkedList<DbOpeningBase>();
                ExportIntoExcelTool.strProjectName = m_doc.Title;

                #endregion

                #region 选择开洞条件
                // 028's form (the one built) remembers the last choice itself.
                OpeningSelectForm openingSelectForm = new OpeningSelectForm();
                // The form is shown modally, so the selection flags read below are final once it
                // returns.
                openingSelectForm.ShowDialog();

                // Any result other than OK skips all the work, and Execute still returns
                // Succeeded.
                if (openingSelectForm.DialogResult == DialogResult.OK)
                {
                    // ChangeDataByActiveView reads the view's GenLevel, and the previews and new
                    // openings are placed in the active view, so a plan view is required even for
                    // project scope.
                    if (!(cmdData.Application.ActiveUIDocument.Document.ActiveView is ViewPlan))
                    {
                        MessageBox.Show("请切换到平面视图！", "警告");
                        return Result.Failed;
                    }
                    if (!openingSelectForm.IsSelectProject)
                    {
                        // Replaces the working list with the filtered one, so the later steps and
                        // the XML export see only the openings inside the chosen region and level
                        // band.
                        m_LinkedLstOpenings = ChangeDataByActiveView(m_LinkedLstOpenings, cmdData, openingSelectForm);
                    }
                    //获取可以其他项目的开洞
                    getOtherProjectOpenings();
                    // This has to run after the filtering above, because it fills the four lists
                    // from m_LinkedLstOpenings as it is at that point.
                    if (!OpeningInfoCollect(uidoc, openingSelectForm))
                    {
                        return Result.Cancelled;
                    }
                    // Runs only after OpeningInfoCollect has returned true, and gets the whole
                    // working list, not just the openings that were created.
                    OpeningChanging openingChanging = new OpeningChanging();
                    openingChanging.AddOpeningParameter(m_doc, m_LinkedLstOpenings);
                }
                #endregion
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Raised by Revit's pick calls when the user presses Escape, for example during
                // the box pick.
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                // Any other exception text goes back to Revit through the ref message parameter.
                messages = ex.Message;
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// 根据当前平面视图改变开洞中的数据
        /// </summary>
        /// <param name="LinkedLstOpenings"></param>
        /// <param name="cmdData"></param>
        /// <param name="openingSelectForm"></param>
        /// <returns></returns>
        private LinkedList<DbOpeningBase> ChangeDataByActiveView(
            LinkedList<DbOpeningBase> LinkedLstOpenings, ExternalCommandData cmdData, OpeningSelectForm openingSelectForm)
        {
            // Keeps an opening only when its position lies strictly inside an XY region and
            // strictly between the current level's elevation and the next level's. The region is
            // the picked box in box or objects mode and ±1000000 in level mode; any other mode
            // gives an empty list.
            LinkedList<DbOpeningBase> selectLinkedLstOpening = new LinkedList<DbOpeningBase>();

            Document doc = cmdData.Application.ActiveUIDocument.Document;

            // The list is sorted ascending, with one entry per level taken as the larger of its
            // ProjectElevation and Elevation.
            List<double> lstLevelProjectElevation = getAllLevelInfo(cmdData.Application.ActiveUIDocument.Document);

            Level curViewLevel = cmdData.Application.ActiveUIDocument.Document.ActiveView.GenLevel;

            // The same larger-of-two measure as getAllLevelInfo is used here, so IndexOf can find
            // an exact match in that list.
            double curViewProjectElevation = curViewLevel.ProjectElevation > curViewLevel.Elevation ? curViewLevel.ProjectElevation :
                   curViewLevel.Elevation;

            int index = lstLevelProjectElevation.IndexOf(curViewProjectElevation);

            // Example with level values [0, 10, 20]: a view at 10 gives the band (10, 20), and a
            // view at 20, the top level, gives (20, 33) through the fixed 13.0 added below.
            double TopElevation = 0.0;
            if (index < lstLevelProjectElevation.Count - 1)
            {
                TopElevation = lstLevelProjectElevation[index + 1];
            }
            else
            {
                TopElevation = lstLevelProjectElevation[index] + 13.0;
            }


            // 028's form's "select objects" (its first choice) picks the area as the box does.
            if (openingSelectForm.IsSelectBox || openingSelectForm.IsSelectObjects)
            {
                if (m_pickedBox == null)
                {
                    m_pickedBox = cmdData.Application.ActiveUIDocument.Selection.PickBox(PickBoxStyle.Crossing, "请选取一块区域");
                }
                double MaxX = 0.0;
                double MaxY = 0.0;
                double MinX = 0.0;
                double MinY = 0.0;
                // The corners are put in order first, because a crossing box can be dragged in any
                // direction.
                getPickedBoxMaxAndMin(out MaxX, out MaxY, out MinX, out MinY);
                foreach (DbOpeningBase e in LinkedLstOpenings)
                {
                    // All comparisons are strict, so an opening exactly on a box edge or exactly
                    // at the level's elevation is left out.
                    if (MinX < e.m_profile.m_position.X && e.m_profile.m_position.X < MaxX &&
                        MinY < e.m_profile.m_position.Y && e.m_profile.m_position.Y < MaxY &&
                        lstLevelProjectElevation[index] < e.m_profile.m_position.Z && e.m_profile.m_position.Z < TopElevation)
                    {
                        selectLinkedLstOpening.AddLast(e);
                    }
                }
            }
            else if (openingSelectForm.IsSelectLevel)
            {
                // The crop box is only used as a holder here; its bounds are replaced with
                // ±1000000, so in level mode the Z band does nearly all the filtering.
                BoundingBoxXYZ box = cmdData.Application.ActiveUIDocument.Document.ActiveView.CropBox;
                double MaxX = 1000000;
                double MaxY = 1000000;
                double MinX = -1000000;
                double MinY = -1000000;
                box.Max = new XYZ(MaxX, MaxY, 0);
                box.Min = new XYZ(MinX, MinY, 0);
                foreach (DbOpeningBase e in LinkedLstOpenings)
                {
                    if (box.Min.X < e.m_profile.m_position.X && e.m_profile.m_position.X < box.Max.X &&
                   box.Min.Y < e.m_profile.m_position.Y && e.m_profile.m_position.Y < box.Max.Y &&
                   lstLevelProjectElevation[index] < e.m_profile.m_position.Z && e.m_profile.m_position.Z < TopElevation)
                    {
                        selectLinkedLstOpening.AddLast(e);
                    }
                }
            }
            return selectLinkedLstOpening;
        }

        /// <summary>
        /// 获取框选住的开洞的最大最小值
        /// </summary>
        /// <param name="Maxx"></param>
        /// <param name="Maxy"></param>
        /// <param name="Minx"></param>
        /// <param name="Miny"></param>
        private void getPickedBoxMaxAndMin(out double Maxx, out double Maxy, out double Minx, out double Miny)
        {
            // Swaps the corner coordinates where needed so that Min is less than Max on each axis;
            // for example Max (5, 2) and Min (1, 8) give X from 1 to 5 and Y from 2 to 8.
            if (m_pickedBox.Max.X > m_pickedBox.Min.X)
            {
                Maxx = m_pickedBox.Max.X;
                Minx = m_pickedBox.Min.X;
            }
            else
            {
                Minx = m_pickedBox.Max.X;
                Maxx = m_pickedBox.Min.X;
            }
            if (m_pickedBox.Max.Y > m_pickedBox.Min.Y)
            {
                Maxy = m_pickedBox.Max.Y;
                Miny = m_pickedBox.Min.Y;
            }
            else
            {
                Miny = m_pickedBox.Max.Y;
                Maxy = m_pickedBox.Min.Y;
            }
        }

        /// <summary>
        /// 得到所有标高的ProjectElevation ProjectElevation和Elevation的最大值
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private List<double> getAllLevelInfo(Document doc)
        {
            // Each non-type Level element adds one value and duplicates are kept; the ascending
            // sort lets the caller take index + 1 as the next level up.
            List<double> lstLevelProjectElevation = new List<double>();

            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(doc);
            filteredElementCollector.OfCategory(BuiltInCategory.OST_Levels).WhereElementIsNotElementType();
            foreach (Element element in filteredElementCollector)
            {
                Level check = element as Level;
                if (check == null)
                {
                    continue;
                }
                double levelProjectElevation = check.ProjectElevation > check.Elevation ? check.ProjectElevation :
                    check.Elevation;
                lstLevelProjectElevation.Add(levelProjectElevation);
            }
            lstLevelProjectElevation.Sort();
            return lstLevelProjectElevation;
        }


        /// <summary>
        /// 获取工作集无权限的开洞
        /// </summary>
        private void getOtherProjectOpenings()
        {
            // Skips openings already in the open state, then puts each remaining opening into one
            // of the four lists by host kind and whether its host UniqueId resolves in this
            // document.
            WorksetTable worksetTable = m_doc.GetWorksetTable();
            WorksetId activeWsId = worksetTable.GetActiveWorksetId();
            Workset fw = worksetTable.GetWorkset(activeWsId);
            // When the active workset lookup gives null, only the existence of the host decides
            // the list, and the workset is not checked.
            if (null == fw)
            {
                foreach (DbOpeningBase item in m_LinkedLstOpenings)
                {
                    Element RevitModelElement = m_doc.GetElement(item.m_strHostUniqueId);
                    if (item.m_eOpeningState != EOpeningState.eOpen)
                    {
                        if (null != RevitModelElement)
                        {
                            if ((item.m_eHostObject == EHostObject.eArchWall || item.m_eHostObject == EHostObject.eStruWall))
                            {
                                m_LstWallOpenings.AddLast(item);
                            }
                            else
                            {
                                m_LstFloorOpenings.AddLast(item);
                            }
                        }
                        else
                        {
                            if ((item.m_eHostObject == EHostObject.eArchWall || item.m_eHostObject == EHostObject.eStruWall))
                            {
                                m_LstAreaWallOpeings.AddLast(item);
                            }
                            else
                            {
                                m_LstAreaFloorOpenings.AddLast(item);
                            }
                        }
                    }
                }
            }
            else if (fw.IsEditable == false)
            {
                // The four lists are left empty here, so the previews and the report that follow
                // have nothing to show.
                BelbeTec.Show("请将工作集切到.rvt进行开洞！");
                return;
            }
            else
            {
                foreach (DbOpeningBase item in m_LinkedLstOpenings)
                {
                    Element RevitModelElement = m_doc.GetElement(item.m_strHostUniqueId);
                    if (item.m_eOpeningState != EOpeningState.eOpen)
                    {
                        // Only a host found on the active workset goes to the editable lists; a
                        // host on another workset is handled like a missing one.
                        if ((null != RevitModelElement) && (RevitModelElement.WorksetId == activeWsId))
                        {
                            if ((item.m_eHostObject == EHostObject.eArchWall || item.m_eHostObject == EHostObject.eStruWall))
                            {
                                m_LstWallOpenings.AddLast(item);
                            }
                            else
                            {
                                m_LstFloorOpenings.AddLast(item);
                            }
                        }
                        else
                        {
                            if ((item.m_eHostObject == EHostObject.eArchWall || item.m_eHostObject == EHostObject.eStruWall))
                            {
                                m_LstAreaWallOpeings.AddLast(item);
                            }
                            else
                            {
                                m_LstAreaFloorOpenings.AddLast(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 处理失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnFailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {
            // Runs for every transaction while the handler is registered. For the two transaction
            // names used in CreateOpeningImpl, errors are resolved, warnings are deleted and the
            // commit goes ahead; failures of any other transaction are passed on with Continue.
            FailuresAccessor fail = e.GetFailuresAccessor();
            String transactionName = fail.GetTransactionName();

            IList<FailureMessageAccessor> fma = fail.GetFailureMessages();
            if (0 == fma.Count)
            {
                // FailureProcessingResult.Continue is used when there are no failures, to tell
                // the API to continue with the commit process.
                e.SetProcessingResult(FailureProcessingResult.Continue);
            }
            else
            {
                // This name matches the transaction group started in CreateOpeningImpl.
                if (transactionName.Equals("自动创建开洞"))
                {
                    foreach (FailureMessageAccessor fa in fma)
                    {
                        if (fa.GetSeverity() == FailureSeverity.Error)
                        {
                            fail.ResolveFailure(fa);
                        }
                        else if (fa.GetSeverity() == FailureSeverity.Warning)
                        {
                            //忽略警告
                            fail.DeleteWarning(fa);
                        }
                    }
                    e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
                }
                else if (transactionName.Equals("开洞标高+5mm"))
                {
                    foreach (FailureMessageAccessor fa in fma)
                    {
                        if (fa.GetSeverity() == FailureSeverity.Error)
                        {
                            fail.ResolveFailure(fa);
                        }
                        else if (fa.GetSeverity() == FailureSeverity.Warning)
                        {
                            //忽略警告
                            fail.DeleteWarning(fa);
                        }
                    }
                    e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
                }
                else
                {
                    e.SetProcessingResult(FailureProcessingResult.Continue);
                }

            }
        }

        /// <summary>
        /// 创建开洞
        /// </summary>
        /// <param name="templstLinkedOpning"></param>
        private bool CreateOpeningImpl(LinkedList<DbOpeningBase> templstLinkedOpning)
        {
            // Builds each opening in one transaction group, then adjusts the elevation of the
            // non-native instances and merges everything into one undo step. The first opening
            // that fails to build, a press of the stop button, or an exception rolls the whole
            // group back and returns false.
            LinkedList<Element> WaitForParameterPlusElements = new LinkedList<Element>();

            // The bar has one step per opening and is advanced once for each opening that
            // succeeds.
            ProgressBarForm progressBarForm = new ProgressBarForm(templstLinkedOpning.Count, ProgressBarStyle.Blocks, true);
            progressBarForm.Text = "正在生成开洞...";
            progressBarForm.ShowInTaskbar = false;
            if (CmdOpeningCreate.m_HWndRevit.Handle != System.IntPtr.Zero) progressBarForm.Show(CmdOpeningCreate.m_HWndRevit); else progressBarForm.Show();
            ViewScene viewScene = new ViewScene();
            viewScene.m_viewOpening2D = m_doc.ActiveView;
            // Reset before the loop, so it lists only the instances from this run; the comment
            // below says what the list is used for.
            OpeningChanging.lstElemIds = new List<ElementId>();

            using (TransactionGroup transGroup = new TransactionGroup(m_doc))
            {
                transGroup.Start("自动创建开洞");
                try
                {
                    // One timestamp is taken for the whole batch, so every opening from this run
                    // gets the same creation date.
                    string addTime = DateTime.Now.ToString();//获得当前时间
                    foreach (DbOpeningBase opening in templstLinkedOpning)
                    {
                        //记录下这个参数设定时间
                        opening.SetCreateOpeningDate(addTime);
                        //生成开洞
                        if (opening.CreateOpeningFamilyInstance(viewScene, out var createOpeningInstance,
                            out var createCutInstance, opening.m_strFloorPlan))
                        {
                            //将生成的开洞的ElementId添加到列表(转到平面图上后要选中这些开洞族)
                            if (createOpeningInstance.IsValidObject)
                            {
                                OpeningChanging.lstElemIds.Add(createOpeningInstance.Id);
                            }

                            if (createOpeningInstance.IsValidObject)
                            {
                                opening.m_eOpeningState = EOpeningState.eOpen;
                                opening.m_strGuid = createOpeningInstance.UniqueId;
                                opening.AddSharedParameters(createOpeningInstance, opening.m_strFloorPlan);
                                if (!(opening is DbNativeOpening))
                                {
                                    // Native openings are left out of the elevation adjustment
                                    // done by the transaction after the loop.
                                    WaitForParameterPlusElements.AddLast(createOpeningInstance);
                                }
                            }
                        }
                        else
                        {

                            #region 开洞创建失败！
                            String ModifyCutUniqueId = "开洞的Unique id： " + opening.m_strCutUniqueId;
                            String hostUniqueId = "宿主的Unique id： " + opening.m_strHostUniqueId;
                            String cutId = "开洞的id： " + opening.m_strCutElementId;
                            // Rolling back undoes every opening already built in this batch, not
                            // only the one that failed.
                            transGroup.RollBack();//回滚
                            progressBarForm.Dispose();
                            // Linked documents come first and the host document is added last, so
                            // the first document that resolves each UniqueId supplies the element
                            // used in the log.
                            List<Document> lstDoc = CommonInterface.GetLinkDocs(m_doc).Distinct().ToList();
                            lstDoc.Add(m_doc);
                            Element RevitModelElement = null;//宿主零件
                            Element ModifyCutElement = null;//开洞
                            foreach (Document curDoc in lstDoc)
                            {
                                if (RevitModelElement == null)
                                {
                                    RevitModelElement = curDoc.GetElement(opening.m_strHostUniqueId);
                                }
                                if (ModifyCutElement == null)
                                {
                                    ModifyCutElement = curDoc.GetElement(opening.m_strCutUniqueId);
                                }
                            }

                            String logInfo = "开洞失败" + ModifyCutUniqueId + "的宿主"
                                + hostUniqueId;
                            // When either element was not found, reading its Id throws, and the
                            // log then falls back to the text with UniqueIds only.
                            try
                            {
                                logInfo = logInfo + ",开洞id" + ModifyCutElement.Id + "宿主id" + RevitModelElement.Id;
                            }
                            catch (Exception)
                            {
                                logInfo = "开洞失败" + ModifyCutUniqueId + "的宿主"
                               + hostUniqueId;
                            }
                            ExceptionLog.WriteLog(logInfo, false);
                            ExceptionLog.CloseLogFile();
                            return false;
                            #endregion
                        }
                        progressBarForm.RefreshProgressBar();
                        if (progressBarForm.m_stopTag == true)
                        {
                            //删除已经生成的开洞
                            transGroup.RollBack();
                            progressBarForm.Dispose();
                            ExceptionLog.CloseLogFile();
                            return false;
                        }
                    }
                }
                catch
                {
                    transGroup.RollBack();
                    progressBarForm.Dispose();
                    ExceptionLog.CloseLogFile();
                    return false;
                }

                // This transaction belongs to the still-open group, so Assimilate later merges it
                // with the creation steps.
                using (Transaction trans = new Transaction(m_doc, "开洞标高+5mm"))
                {
                    try
                    {
                        trans.Start();
                        foreach (Element ModifyCutElement in WaitForParameterPlusElements)
                        {
                            if (ModifyCutElement != null && ModifyCutElement.IsValidObject)
                            {
                                // Three parameter names are tried in a fixed order, and the first
                                // one that exists and is writable gets the fixed increment; an
                                // element without any of them is left unchanged.
                                Autodesk.Revit.DB.Parameter parameter = ModifyCutElement.GetParameter("表高1");
                                if (null != parameter && !parameter.IsReadOnly)
                                {
                                    parameter.Set(parameter.AsDouble() + 3.2808398950131235e-06);
                                }
                                else
                                {
                                    parameter = ModifyCutElement.GetParameter("顶标高");
                                    if (null != parameter && !parameter.IsReadOnly)
                                    {
                                        parameter.Set(parameter.AsDouble() + 3.2808398950131235e-06);
                                    }
                                    else
                                    {
                                        parameter = ModifyCutElement.GetParameter("标高1");
                                        if (null != parameter && !parameter.IsReadOnly)
                                        {
                                            parameter.Set(parameter.AsDouble() + 3.2808398950131235e-06);
                                        }
                                    }
                                }
                            }
                        }
                        trans.Commit();
                    }
                    catch
                    {
                        trans.RollBack();
                        ExceptionLog.CloseLogFile();
                        return false;
                    }
                }

                // Merges the group's transactions so the whole creation shows as one undo step.
                transGroup.Assimilate();
            }
            ExceptionLog.CloseLogFile();
            return true;
        }


        /// <summary>
        /// 收集开洞信息
        /// </summary>
        /// <param name="uidoc"></param>
        /// <param name="openingSelectForm"></param>
        private bool OpeningInfoCollect(UIDocument uidoc, OpeningSelectForm openingSelectForm)
        {

            // The previews are drawn inside a transaction group so they can be rolled back later.
            // The modeless report form is shown, and Revit is then kept in a rectangle pick loop
            // until a pick throws. After that, the form's create flag decides whether to build and
            // export or to roll back and return false.
            ViewScene viewScene = new ViewScene();
            viewScene.m_viewOpening2D = m_doc.ActiveView;

            Autodesk.Revit.DB.View ActiveView = uidoc.ActiveView;
            using (TransactionGroup transGroup = new TransactionGroup(m_doc))
            {
                transGroup.Start("开洞移动");
                try
                {
                    // A false result, including one caused by the user stopping the preview
                    // progress bar, rolls back the previews and shows the family-version message.
                    if (!UpdateFamilyType())
                    {
                        transGroup.RollBack();
                        BelbeTec.Show("族文件版本过低,请使用HYBIM标准族库的最新版本！");
                        return false;
                    }
                }
                catch
                {
                    transGroup.RollBack();
                    BelbeTec.Show("族文件版本过低,请使用HYBIM标准族库的最新版本！");
                    return false;
                }
                try
                {
                    string specialty = string.Empty;
                    // The specialty shown in the report comes from the first opening; it stays
                    // empty when the list is empty.
                    if (this.m_LinkedLstOpenings.Count > 0)
                    {
                        specialty = this.m_LinkedLstOpenings.ElementAt(0).m_strSpecialty;
                    }
                    OpeningCreateReportForm opeingData = new OpeningCreateReportForm(uidoc, CmdOpeningCreate.m_HWndRevit, specialty);
                    // Reset before the form is filled, so row marks from an earlier run do not
                    // carry over.
                    ExportIntoExcelTool.dicRowsMark = new Dictionary<string, string>();
                    opeingData.TranslateOpeningDataToForm(m_LstAreaFloorOpenings, m_LstAreaWallOpeings,
                        m_LstFloorOpenings, m_LstWallOpenings);
                    //对数据进行表格化处理

                    opeingData.SetOpeningData2DataGridView();

                    if (CmdOpeningCreate.m_HWndRevit.Handle != System.IntPtr.Zero) opeingData.Show(CmdOpeningCreate.m_HWndRevit); else opeingData.Show();

                    Selection selection = m_cmdData.Application.ActiveUIDocument.Selection;
                    //在非modal的Form在显示过程中无法再操作revit，否则会因为revit内部多线程的问题导致crash
                    while (true)
                    {
                        try
                        {
                            List<Element> ModelElement4Display = new List<Element>();

                            // An empty list clears the selection on each pass, so picked elements
                            // do not stay highlighted.
                            RevitVersionFuncs.SetSelection(uidoc.Selection, ModelElement4Display);
                            uidoc.RefreshActiveView();
                            // A finished rectangle pick simply starts the loop again, and only an
                            // exception from the pick leaves it.
                            selection.PickElementsByRectangle("");
                        }
                        catch (Exception)
                        {
                            if (!opeingData.m_bFormClose)
                            {
                                opeingData.Close();
                            }
                            if (opeingData.m_bIsCreateOpening)
                            {
                                // The preview elements are removed first, so they are not part of
                                // the result, and CreateOpeningImpl then starts its own group.
                                transGroup.RollBack();
                                LinkedList<DbOpeningBase> tempNeedCreate3DOpeningData = opeingData.GetNeedCrate3DOpeningData();
                                if (CreateOpeningImpl(tempNeedCreate3DOpeningData))
                                {
                                    m_DbOpeningImpExpManager.SetOpenOperatorState(true);
                                    // Box mode is the default, so the objects choice is also
                                    // exported as a box pick, and level or project scope overrides
                                    // it.
                                    ESelectModel selectModel = ESelectModel.ePickBox;
                                    if (openingSelectForm.IsSelectLevel)
                                    {
                                        selectModel = ESelectModel.eLevel;
                                    }
                                    else if (openingSelectForm.IsSelectProject)
                                    {
                                        selectModel = ESelectModel.eProject;
                                    }
                                    // The whole working list is exported, with the open states and
                                    // GUIDs set by CreateOpeningImpl.
                                    m_DbOpeningImpExpManager.ExportOpening2Xml(this.m_LinkedLstOpenings, selectModel);
                                    BelbeTec.Show("开洞创建成功！");
                                }
                                else
                                {
                                    BelbeTec.Show("开洞创建失败！导出检查文件！");
                                    // The preview group was already rolled back above, so only the
                                    // message remains before returning.
                                    return false;
                                }
                            }
                            else
                            {
                                transGroup.RollBack();
                                return false;
                            }
                            break;
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    BelbeTec.Show(ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// 建立开洞预览图元
        /// </summary>
        private bool UpdateFamilyType()
        {
            // Gets the green and red preview line styles and returns false when either is null. It
            // then draws the two missing-host lists with the red scene and the two host-found
            // lists with the green one, stopping at the first list that reports false.
            GraphicsStyle lineStyleC = CommonInterface.GetLineStyle(m_doc, "预览线族[绿]", new Color(0, 255, 0), 5);
            if (null == lineStyleC)
            {
                return false;
            }
            GraphicsStyle lineStyleD = CommonInterface.GetLineStyle(m_doc, "预览线族[红]", new Color(255, 0, 0), 5);
            if (null == lineStyleD)
            {
                return false;
            }
            // Both scenes are given the same fixed numeric value and differ only in their line
            // style.
            PreViewScene previewScene4AC = new PreViewScene(m_doc, lineStyleC.Id, 0.32808398950131235);
            PreViewScene previewScene4DB = new PreViewScene(m_doc, lineStyleD.Id, 0.32808398950131235);
            if (null == lineStyleC || null == previewScene4DB)
            {
                return false;
            }

            // The total is the sum of all four list counts, so the single bar fills once across
            // the four calls below.
            ProgressBarForm progressBarForm = new ProgressBarForm(m_LstAreaWallOpeings.Count + m_LstAreaFloorOpenings.Count + m_LstWallOpenings.Count + m_LstFloorOpenings.Count, ProgressBarStyle.Blocks, true);
            progressBarForm.Text = "正在加入预览图元...";
            progressBarForm.ShowInTaskbar = false;
            if (CmdOpeningCreate.m_HWndRevit.Handle != System.IntPtr.Zero) progressBarForm.Show(CmdOpeningCreate.m_HWndRevit); else progressBarForm.Show();
            if (!OpeningSceneUpdate(m_LstAreaFloorOpenings, progressBarForm, previewScene4DB))
            {
                progressBarForm.Dispose();
                return false;
            }
            if (!OpeningSceneUpdate(m_LstAreaWallOpeings, progressBarForm, previewScene4DB))
            {
                progressBarForm.Dispose();
                return false;
            }
            if (!OpeningSceneUpdate(m_LstFloorOpenings, progressBarForm, previewScene4AC))
            {
                progressBarForm.Dispose();
                return false;
            }
            if (!OpeningSceneUpdate(m_LstWallOpenings, progressBarForm, previewScene4AC))
            {
                progressBarForm.Dispose();
                return false;
            }
            progressBarForm.Dispose();
            return true;
        }

        /// <summary>
        /// Stores the id of each preview element on its opening as m_idModelGroup. It returns false
        /// when the stop button is pressed or after showing an exception message, and it leaves the
        /// remaining items without previews.
        /// </summary>
        private static bool OpeningSceneUpdate(LinkedList<DbOpeningBase> LstOpenings, ProgressBarForm progressBarForm, PreViewScene previewScene)
        {
            try
            {
                foreach (DbOpeningBase item in LstOpenings)
                {
                    Element model = null;
                    item.CreateOpeningPreviewInstance(out model, previewScene);
                    // When no preview element is produced, m_idModelGroup keeps its previous
                    // value.
                    if (model != null)
                    {
                        item.m_idModelGroup = model.Id;
                    }
                    progressBarForm.RefreshProgressBar();
                    if (progressBarForm.m_stopTag == true)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                BelbeTec.Show(e.Message);
                return false;
            }
            return true;
        }
    }
}
