/*
 * Moves the active floor plan up one storey. It gathers every ViewPlan in the document and keeps
 * those whose VIEW_PHASE integer and VIEW_SUB_PHASE string equal the current view's. It then finds
 * the smallest positive elevation gap between their levels and the current view's level, and
 * collects the plans whose level sits exactly that gap above. With no match it shows a not-found
 * message, with one match it activates that plan, and with several it offers their names in
 * SelectViewForm. Exceptions are reported in a message box, and the command still ends through the
 * base HYExcute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using WelviVio.LIB;
using View = Autodesk.Revit.DB.View;

namespace BraleZa
{
    // 转到上一楼层平面
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdAboveFloorView : Assist.HYCommandManual
    {
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            // Only continue when SwitchView accepts the active view as a floor plan; otherwise fail
            // without touching the document.
            if (SwitchView.SetUsableView(CmdViewType.FloorPlan, cmdData) != Result.Succeeded)
            {
                return Result.Failed;
            }

            try
            {
                Document doc = cmdData.Application.ActiveUIDocument.Document;
                View curView = cmdData.Application.ActiveUIDocument.ActiveView;
                Level level = cmdData.Application.ActiveUIDocument.ActiveView.GenLevel;
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                List<ViewPlan> listViewPlan = collector.OfClass(typeof(ViewPlan)).Cast<ViewPlan>().ToList();

                //存储相同水平视图的视图
                List<ViewPlan> listViewSameParam = new List<ViewPlan>();
                //根据水平过滤视图的判断依据进行筛选
                foreach (ViewPlan viewPlan in listViewPlan)
                {
                    // Both views are compared on the phase id stored as an integer and on the
                    // VIEW_SUB_PHASE string, so plans whose values differ from the current view's
                    // never become jump targets.
                    int nCurViewBip = curView.get_Parameter(BuiltInParameter.VIEW_PHASE).AsInteger();
                    int nFilterViewBip = viewPlan.get_Parameter(BuiltInParameter.VIEW_PHASE).AsInteger();
                    string strCurViewBip = curView.get_Parameter(BuiltInParameter.VIEW_SUB_PHASE).AsString();
                    string strFilterViewBip = viewPlan.get_Parameter(BuiltInParameter.VIEW_SUB_PHASE).AsString();
                    if (nCurViewBip == nFilterViewBip && strCurViewBip == strFilterViewBip)
                    {
                        listViewSameParam.Add(viewPlan);
                    }
                }
                // 先对筛选的视图平面按高度排个序
                ViewJumpControler.Sort(listViewSameParam, true);
                //找到比当前视图高度大的
                double dInterval = Double.MaxValue;
                // dInterval starts at Double.MaxValue and shrinks to the smallest gap above the
                // current level. For example, with the current level at 3000 and plans at 0, 3000,
                // 6000, 6000 and 9000, the first two fail GreaterThan, the gaps are 3000, 3000 and
                // 6000, and dInterval ends at 3000. If no plan is higher it stays Double.MaxValue.
                foreach (ViewPlan viewPlan in listViewSameParam)
                {
                    Level planLevel = viewPlan.GenLevel;
                    // Plans without a generating level have no elevation to compare and are
                    // skipped here and in the second pass.
                    if (planLevel == null)
                    {
                        continue;
                    }
                    //高度必须比当前视图高
                    if (!ViewJumpControler.GreaterThan(planLevel.Elevation, level.Elevation))
                    {
                        continue;
                    }
                    double dH = Math.Abs(planLevel.Elevation - level.Elevation);
                    if (dH == 0)
                    {
                        continue;
                    }
                    if (ViewJumpControler.LessThan(dH, dInterval))
                    {
                        dInterval = dH;
                    }
                }
                //筛选高度差为dInterval的视图(可能有多个)
                List<ViewPlan> listViewSameInterval = new List<ViewPlan>();
                List<string> listStrViewName = new List<string>();
                // The second pass keeps plans at the current elevation plus dInterval, tested with
                // IsEqual rather than ==; in the example both plans at 6000 match. Names are added
                // alongside, so listViewSameInterval and listStrViewName share indexes.
                foreach (ViewPlan viewPlan in listViewSameParam)
                {
                    Level planLevel = viewPlan.GenLevel;
                    if (planLevel == null)
                    {
                        continue;
                    }
                    if (!ViewJumpControler.IsEqual(planLevel.Elevation, dInterval + level.Elevation))
                    {
                        continue;
                    }
                    listViewSameInterval.Add(viewPlan);
                    listStrViewName.Add(viewPlan.Name);
                }
                //对筛选后的集合进行跳转
                if (listViewSameInterval.Count == 0)
                {
                    MessageBox.Show(Resource.string_NotFound, Resource.strMessageBoxCaption);
                }
                else if (listViewSameInterval.Count == 1)
                {
                    cmdData.Application.ActiveUIDocument.ActiveView = listViewSameInterval[0];
                }
                else
                {
                    // The dialog receives the names in the same order, so SelectIndex picks the
                    // matching view from listViewSameInterval.
                    SelectViewForm selectViewForm = new SelectViewForm(listStrViewName);
                    if (selectViewForm.ShowDialog() == DialogResult.OK)
                    {
                        cmdData.Application.ActiveUIDocument.ActiveView = listViewSameInterval[selectViewForm.SelectIndex];
                    }
                    else
                    {
                        // Cancelling the dialog returns here and skips the base HYExcute call that
                        // every other path reaches.
                        return Result.Cancelled;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource.strMessageBoxCaption);
            }
            return base.HYExcute(cmdData, ref message, elements);
        }
    }
}
