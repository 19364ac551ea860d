/*
 * Exports the active Revit model to Navisworks NWC files, one file per chosen level range. Execute
 * requires Revit 2014 or later and an available Navisworks exporter, then hands control to
 * ExportManager.Export. Export reopens a settings form until the user either exports or cancels,
 * asks for an output folder, and then handles each selected level in turn. For each level it
 * builds a temporary 3D view clipped to that level's height, hides elements according to the
 * form's mode, exports the view and deletes it. The comparer classes order plan views, level
 * infos, levels and categories.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using ComboBox = System.Windows.Forms.ComboBox;
using System.Windows.Forms;
using WelviVio.Revit;
using Assist;

#endregion

namespace MelsaNor.ExportNavisworks
{
    /// <summary>
    /// Manual transaction mode means the command must open its own transactions, as Export does
    /// around each temporary view.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public class CmdExportNWC : IExternalCommand
    {
        /// <summary>
        /// Any exception raised while checking or exporting is swallowed and reported as Cancelled,
        /// so msg is set only by the version check.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string msg, Autodesk.Revit.DB.ElementSet elems)
        {
            //先判断Revit版本
            try
            {
                // VersionNumber is a string such as "2016", which becomes 2016 here; a non-numeric
                // value would throw and end in the catch.
                int revitVersion = Convert.ToInt32(cmdData.Application.Application.VersionNumber);
                if (revitVersion < 2014)
                {
                    msg = "导出NWC只支持2014以上的Revit版本";
                    return Result.Cancelled;
                }
                //判断是否存在NWC插件
                if (!OptionalFunctionalityUtils.IsNavisworksExporterAvailable())
                {
                    string message = string.Format("当前Revit版本是Revit {0} ,但没有找到相应的Navisworks导出插件!", revitVersion);
                    TaskDialog.Show("错误", message);
                    return Result.Cancelled;
                }

                // All user interaction and file writing happens inside Export; returning normally
                // from it yields Succeeded, even when the user cancelled a dialog.
                ExportManager manager = new ExportManager(cmdData);
                manager.Export();
            }
            catch (Exception)
            {

                return Result.Cancelled;
            }
            return Result.Succeeded;
        }
    }

    public class ExportManager
    {
        private ExternalCommandData m_cmdData;
        private List<List<ElementId>> m_export_data;
        public ExportManager(ExternalCommandData cmdData)
        {
            m_export_data = new List<List<ElementId>>();
            m_cmdData = cmdData;
        }

        public void Export()
        {

            Document doc = this.m_cmdData.Application.ActiveUIDocument.Document;
            Autodesk.Revit.UI.Selection.Selection uiSel = m_cmdData.Application.ActiveUIDocument.Selection;
            ExportSettingForm exportSetting = new ExportSettingForm(this.m_cmdData);

            DialogResult dr;
            // A Yes result lets the user pick a sample element and then reopens the same form
            // instance, so its state carries over. Pressing Esc during the pick throws, which is
            // caught and simply reopens the form. Any other result ends the loop, and dr keeps
            // that result.
            while (true)
            {
                //打开设置维护界面
                dr = exportSetting.ShowDialog();
                //如果点击 开始拾取则拾取一个样本图元
                if (DialogResult.Yes == dr)
                {
                    Reference r;
                    try
                    {
                        r = uiSel.PickObject(ObjectType.Element, "请选择一个做为对齐方向的样本，按ESC取消");
                    }
                    catch
                    {
                        continue;
                    }
                    Element e = doc.GetElement(r);
                    exportSetting.SetSystemStateByElement(e);
                }
                else
                    break;
            }

            //如果点击开始导出，则执行插件
            if (DialogResult.OK == dr)
            {
                // The selected levels are read before the folder dialog, while the form still
                // holds the user's choices.
                List<LevelInfo> selectedLevelInfos = exportSetting.GetSelectedLevelInfo();

                //选择导出路径
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                // Cancelling the folder dialog ends the export before any temporary view is
                // created.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string strExportFullPath = dlg.SelectedPath;

                foreach (var divLevelInfo in selectedLevelInfos)//选择的每个标高和偏移信息
                {
                    //b. Create a section box without Picking Elevation
                    double BoundHeight = divLevelInfo.m_TopElevation + divLevelInfo.m_TopOffset;
                    // Example: a bottom elevation of 3.0 with offset -0.5 gives BoundLow 2.5, and
                    // a top elevation of 6.0 with offset 0.5 gives BoundHeight 6.5, so the box
                    // spans z from 2.5 to 6.5 in Revit's internal feet.
                    double BoundLow = divLevelInfo.m_BottomElevation + divLevelInfo.m_BottomOffset;

                    BoundingBoxXYZ bb = new BoundingBoxXYZ();
                    // X and Y use the extreme double values so that only the vertical range limits
                    // what the view shows.
                    bb.Min = new XYZ(Double.MinValue, Double.MinValue, BoundLow);
                    bb.Max = new XYZ(Double.MaxValue, Double.MaxValue, BoundHeight);

                    // One transaction covers view creation, the section box and the hiding. It is
                    // committed before the collector runs, so the collector sees the view's final
                    // visibility.
                    Transaction trans = new Transaction(doc, "临时视图");
                    trans.Start();
                    View3D view = RevitVersionFuncs.NewView3D(doc, new XYZ(-1, 1, -1));
                    CreateExportView(ref view, bb, false);

                    // Mode 0 hides every category the user did not select, and mode 1 shows only
                    // elements of the selected MEP systems. Any other value leaves everything
                    // inside the box visible.
                    if (0 == exportSetting.m_mode)
                    {
                        //隐藏图元
                        IList<ElementId> ids = exportSetting.GetNoSelectedCategories();
                        if (ids.Count > 0)
                        {
                            view.HideCategoriesTemporary(ids);
                        }
                    }
                    else if (1 == exportSetting.m_mode)
                    {
                        //隐藏与选中的系统不关联图元
                        List<MEPSystem> MEPSystems = exportSetting.GetSelectedMEPSystems();
                        List<ElementId> systemElements = new List<ElementId>();
                        foreach (var item in MEPSystems)
                        {
                            systemElements.AddRange(exportSetting.GetElementsBySystem(item));
                        }

                        //先隐藏全部图元
                        List<ElementId> all = new HYSystemElementFilter(doc).GetAllElementSet().ToElementIds().ToList();
                        if (all.Count > 0)
                        {
                            view.HideElements(all);
                        }

                        //显示选择的系统专业
                        if (systemElements.Count > 0)
                        {
                            view.UnhideElements(systemElements);
                        }
                    }

                    trans.Commit();

                    // A collector scoped to the view id returns only elements visible in that
                    // view, so the hidden categories and elements are excluded.
                    IList<Element> ele1 = new FilteredElementCollector(doc, view.Id).ToElements();

                    IList<Element> eles = new List<Element>();
                    foreach (var ele2 in ele1)
                    {
                        // Elements are kept only when their own created phase passes
                        // IsPhaseCreatedValid.
                        if (ele2.IsPhaseCreatedValid(ele2.CreatedPhaseId))
                        {
                            eles.Add(ele2);
                        }
                    }

                    // With nothing left to export, the user is told which floor was empty and its
                    // view is still deleted. No file is written, and the loop moves on to the next
                    // level.
                    if (eles.Count == 0)
                    {
                        string msg = string.Format("{0}中没有可以导出的图元", divLevelInfo.m_FloorName);
                        TaskDialog.Show("错误", msg);
                        DeleteTempView(view);
                        continue;
                    }
                    else
                    {
                        // The file is written into the chosen folder and named after the floor.
                        // The eles list serves only the emptiness check; the export itself uses
                        // the whole view.
                        RevitVersionFuncs.ExportNavisworks(strExportFullPath, doc, view.Id, divLevelInfo.m_FloorName);

                        //c. Remove the temp view3d.
                        DeleteTempView(view);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the same clipped view inside its own transaction. On an exception it rolls back
        /// and returns whatever view holds at that point, which is null if NewView3D itself threw.
        /// </summary>
        private View3D GetExportView(BoundingBoxXYZ bb)
        {
            View3D view = null;

            Transaction ts = null;
            ts = new Transaction(m_cmdData.Application.ActiveUIDocument.Document);
            ts.Start("Create Export View");
            try
            {
                XYZ ViewDirection = new XYZ(-1, 1, -1);
                view = RevitVersionFuncs.NewView3D(m_cmdData.Application.ActiveUIDocument.Document, ViewDirection);

                if (view != null)
                {
                    CreateExportView(ref view, bb, false);
                }

                ts.Commit();
                return view;
            }
            catch (Exception)
            {
                ts.RollBack();
                return view;
            }
        }

        /// <summary>
        /// Runs in its own transaction because Export has already committed the view's transaction;
        /// a failed delete is rolled back silently so the level loop can continue.
        /// </summary>
        private void DeleteTempView(View3D view)
        {
            Transaction ts = null;
            ts = new Transaction(m_cmdData.Application.ActiveUIDocument.Document);
            ts.Start("Delete TempView");
            try
            {
                m_cmdData.Application.ActiveUIDocument.Document.Delete(view.Id);
                ts.Commit();
            }
            catch (Exception)
            {
                ts.RollBack();
            }
        }

        //Set the section box and display settings of the view.
        private void CreateExportView(ref View3D view, BoundingBoxXYZ bb, bool Isolate)
        {
            // The box from Export bounds the view to the level's vertical range before the export.
            view.SetHYSectionBox(bb);
            view.DetailLevel = ViewDetailLevel.Medium;
            view.DisplayStyle = DisplayStyle.FlatColors;

            // Both callers shown pass false, so the underlay orientation parameter is left
            // unchanged.
            if (Isolate)
            {
                view.get_Parameter(BuiltInParameter.VIEWER_UNDERLAY_ORIENTATION).Set(0);
            }
        }

        /// <summary>
        /// Stores the current underlay id in oldValue before clearing it, so UnhideBaseline must
        /// later be given that same value to restore the view.
        /// </summary>
        private void HideBaseline(ViewPlan floor, ref ElementId oldValue)
        {
            Transaction ts = null;
            ts = new Transaction(m_cmdData.Application.ActiveUIDocument.Document);
            ts.Start("Hide BaseLine");
            try
            {
                oldValue = floor.GetUnderLayParameter().AsElementId();
                floor.GetUnderLayParameter().Set(ElementId.InvalidElementId);

                ts.Commit();
            }
            catch (Exception)
            {
                ts.RollBack();
            }
        }

        private void UnhideBaseline(ViewPlan floor, ElementId oldValue)
        {
            Transaction ts = null;
            ts = new Transaction(m_cmdData.Application.ActiveUIDocument.Document);
            ts.Start("Unhide baseline");
            try
            {
                floor.GetUnderLayParameter().Set(oldValue);
                ts.Commit();
            }
            catch (Exception)
            {
                ts.RollBack();
            }
        }
    }

    // ------------------------------------------------------------
    // Comparer objects.
    // ------------------------------------------------------------
    public class FloorComparer : IComparer<ViewPlan>
    {
        /// <summary>
        /// The order of this list alone decides how plan views compare.
        /// </summary>
        private List<Level> m_sortedLevels;

        public FloorComparer(List<Level> sortedLevels) { m_sortedLevels = sortedLevels; }

        public int Compare(ViewPlan lhv, ViewPlan rhv)
        {
            // FindIndex returns -1 for a level missing from the list, so such views sort ahead of
            // every listed level.
            int index1 = m_sortedLevels.FindIndex(e => e.Id.IntegerValue == lhv.GenLevel.Id.IntegerValue);
            int index2 = m_sortedLevels.FindIndex(f => f.Id.IntegerValue == rhv.GenLevel.Id.IntegerValue);

            return index1.CompareTo(index2);
        }
    }

    public class FloorElevationInfoComparer : IComparer<LevelInfo>
    {
        /// <summary>
        /// string.CompareTo is culture-sensitive and compares character by character, so "10F"
        /// sorts before "2F".
        /// </summary>
        public int Compare(LevelInfo lhv, LevelInfo rhv) { return lhv.m_FloorName.CompareTo(rhv.m_FloorName); }
    }

    public class FloorNameComparer : IComparer<ViewPlan>
    {
        public int Compare(ViewPlan lhv, ViewPlan rhv) { return lhv.Name.CompareTo(rhv.Name); }
    }

    public class LevelComparer : IComparer<Level>
    {
        /// <summary>
        /// Sorts levels by ascending elevation, so the lowest level comes first.
        /// </summary>
        public int Compare(Level x, Level y) { return x.Elevation.CompareTo(y.Elevation); }
    }

    public class CategoryComparer : IComparer<Category>
    {
        public int Compare(Category category1, Category category2)
        {
            // Categories sort alphabetically by display name under the current culture.
            return category1.Name.CompareTo(category2.Name);

        }
    }
}
