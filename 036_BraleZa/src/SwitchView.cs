/*
 * Lets a Revit command make sure the active view is of a requested kind. If the current view
 * already matches and the caller allows it, the call returns success without showing anything.
 * Otherwise it gathers non-template views of the supported kinds (FliterViews) and keeps those
 * whose kind is in the requested flags (GetUsableViews). It then applies an optional view-name
 * keyword, builds a "TypeName->ViewName" label for each view and shows the labels in
 * SwitchViewForm. The view the user picks becomes the active view. Every overload ends in one of
 * two SetUsableViewAll bodies: one keyed by CmdViewType flags, and one keyed by AreaPlanType,
 * which also matches the area plan's scheme name.
 */
using System.Collections.Generic;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.UI;

using Assist;
using System.Windows.Forms;
using Autodesk.Revit.UI.Selection;

namespace BraleZa
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class SwitchView
    {
        /// <summary>
        /// 设置类型视图的活动视图
        /// </summary>
        public static Result SetUsableView(CmdViewType types, ExternalCommandData cmdData)
        {
            // Passes the command's UIApplication through; with bIncludeCurView false, an active
            // view that already matches ends the call without a dialog.
            return SetUsableView(types, cmdData.Application);
        }

        /// <summary>
        /// 设置类型视图的活动视图
        /// </summary>
        public static Result SetUsableView(CmdViewType types, UIApplication app)
        {
            // False lets a matching active view return Succeeded at once instead of prompting.
            return SetUsableViewAll(types, app, false);
        }

        /// <summary>
        /// 设置类型面积视图的活动视图
        /// </summary>
        public static Result SetUsableView(AreaPlanType types, UIApplication app)
        {
            // Routes to the area-plan body, where any active area plan counts as matching whatever
            // its area scheme is.
            return SetUsableViewAll(types, app, false);
        }

        /// <summary>
        /// 图纸视图
        /// </summary>
        public static Result SetUsableViewSheet(CmdViewType types, UIApplication app)
        {
            // An empty keyword turns off name filtering; true makes sheet entries show their sheet
            // number in place of the sheet name.
            return SetUsableViewAll(types, app, false, "", true);
        }

        /// <summary>
        /// 包含
        /// </summary>
        public static Result SetUsableViewIncludeKeyWord(CmdViewType types, ExternalCommandData cmdData, string strIncludeKeyWord)
        {
            // With a keyword, the active view counts as already usable only if its name also
            // contains the keyword.
            return SetUsableViewAll(types, cmdData.Application, false, strIncludeKeyWord);
        }

        public static Result SetUsableViewAll(CmdViewType types, ExternalCommandData cmdData, string strIncludeKeyWord = "")
        {
            // True always shows the dialog, even when the active view already matches.
            return SetUsableViewAll(types, cmdData.Application, true, strIncludeKeyWord);
        }

        /// <summary>
        /// 设置类型视图的活动视图
        /// </summary>
        public static Result SetUsableViewAll(AreaPlanType types, UIApplication app, bool bIncludeCurView, string strIncludeKeyWord = "")
        {
            View activeView = app.ActiveUIDocument.ActiveView;
            CmdViewType activeViewType = RevitViewTypeToLocalViewType(activeView);
            // This shortcut tests only the AreaPlan flag, so an active area plan of any scheme
            // returns Succeeded before FunctionForAreaPlanType is ever consulted.
            if (bIncludeCurView == false && (activeViewType & CmdViewType.AreaPlan) != 0)
            {
                // A non-empty keyword adds a second condition: the active view's name must contain
                // it, or the method falls through to the dialog.
                if (strIncludeKeyWord != "")
                {
                    if (RevitVersionFuncs.GetViewName(activeView).IndexOf(strIncludeKeyWord) >= 0)
                    {
                        return Result.Succeeded;
                    }
                }
                else
                {
                    return Result.Succeeded;
                }
            }
            // Candidates are every area plan; scheme matching against types happens later, while
            // the labels are built.
            List<View> availableViews = GetUsableViews(FliterViews(app), CmdViewType.AreaPlan);
            List<string> SwitchViewNames;
            List<View> SwitchViews;

            if (strIncludeKeyWord != "")
            {
                for (int i = 0; i < availableViews.Count; i++)
                {
                    if (RevitVersionFuncs.GetViewName(availableViews[i]).IndexOf(strIncludeKeyWord) < 0)
                    {
                        // Decrementing i makes the element that shifts into slot i get tested
                        // next; for [A,B,C] with A removed, B moves to index 0 and i goes back to
                        // 0.
                        availableViews.RemoveAt(i--);
                    }
                }
            }
            if (availableViews.Count == 0)
            {
                MessageBox.Show("视口", "视口");
                return Result.Failed;
            }
            // The two lists stay parallel: SwitchViewNames[k] labels SwitchViews[k], so the index
            // the dialog returns selects the matching view.
            SwitchViewNames = new List<string>();
            SwitchViews = new List<View>();
            foreach (View v in availableViews)
            {
                ElementId typeId = v.GetTypeId();
                Element typeEle = app.ActiveUIDocument.Document.GetElement(typeId);
                // A view whose type element cannot be resolved is left out of the list.
                if (typeEle == null)
                    continue;
                // FunctionForAreaPlanType returns null when the view's area scheme does not match
                // the requested type, and such views are skipped.
                string type = FunctionForAreaPlanType(types, typeEle, v);
                if (type != null)
                {
                    SwitchViewNames.Add(type);
                    SwitchViews.Add(v);
                }
            }
            // Reached when area plans exist but none has a matching scheme.
            if (SwitchViewNames.Count == 0)
            {
                WelviVio.Controls.BelbeTec.Show("未查询到相应类型的视图。");
                return Result.Failed;
            }
            SwitchViewForm switchViewForm = new SwitchViewForm(SwitchViewNames);
            if (switchViewForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // SelectIndex indexes the parallel SwitchViews list; assigning ActiveView switches
                // the open view in the UI.
                app.ActiveUIDocument.ActiveView = SwitchViews[switchViewForm.SelectIndex];
            }
            else
            {
                // Any result other than OK (the cancel button, Escape or closing the window)
                // yields Cancelled, and the active view is unchanged.
                return Result.Cancelled;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// 设置类型视图的活动视图
        /// </summary>
        public static Result SetUsableViewAll(CmdViewType types, UIApplication app, bool bIncludeCurView, string strIncludeKeyWord = "", bool bSheetShowNumber = false)
        {
            View activeView = app.ActiveUIDocument.ActiveView;
            CmdViewType activeViewType = RevitViewTypeToLocalViewType(activeView);
            // types may combine several flags; the shortcut applies when the active view's kind
            // overlaps any of them.
            if (bIncludeCurView == false && (activeViewType & types) != 0)
            {
                if (strIncludeKeyWord != "")
                {
                    if (RevitVersionFuncs.GetViewName(activeView).IndexOf(strIncludeKeyWord) >= 0)
                    {
                        return Result.Succeeded;
                    }
                }
                else
                {
                    return Result.Succeeded;
                }
            }
            // The candidate order comes from GetUsableViews' fixed grouping, and this is the order
            // shown in the dialog.
            List<View> availableViews = GetUsableViews(FliterViews(app), types);
            List<string> SwitchViewNames;
            List<View> SwitchViews;
            SwitchViewForm switchViewForm;

            if (strIncludeKeyWord != "")
            {
                for (int i = 0; i < availableViews.Count; i++)
                {
                    if (RevitVersionFuncs.GetViewName(availableViews[i]).IndexOf(strIncludeKeyWord) < 0)
                    {
                        availableViews.RemoveAt(i--);
                    }
                }
            }
            if (availableViews.Count == 0)
            {
                MessageBox.Show("视口", "视口");
                return Result.Failed;
            }
            SwitchViewNames = new List<string>();
            SwitchViews = new List<View>();
            foreach (View v in availableViews)
            {
                ElementId typeId = v.GetTypeId();
                Element typeEle = app.ActiveUIDocument.Document.GetElement(typeId);
                if (typeEle == null)
                    continue;
                string viewName = RevitVersionFuncs.GetViewName(v);
                // The sheet-number label applies only to sheets and only when bSheetShowNumber is
                // set; if the parameter is missing, the view name is kept.
                if (v.ViewType == ViewType.DrawingSheet && bSheetShowNumber)
                {
                    var param = v.get_Parameter(BuiltInParameter.SHEET_NUMBER);
                    if (param != null)
                    {
                        viewName = param.AsString();
                    }
                }
                // Label format is "<view family type name>-><view name>", for example "Floor
                // Plan->Level 1".
                string type = ((typeEle as ViewFamilyType).Name + "->" + viewName);
                SwitchViewNames.Add(type);
                SwitchViews.Add(v);
            }
            switchViewForm = new SwitchViewForm(SwitchViewNames);
            if (switchViewForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                app.ActiveUIDocument.ActiveView = SwitchViews[switchViewForm.SelectIndex];
            }
            else
            {
                return Result.Cancelled;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// 获取视图的类型
        /// </summary>
        public static CmdViewType RevitViewTypeToLocalViewType(View view)
        {
            // Other is returned for a null view and for any kind not listed below, so such views
            // never match a requested flag.
            CmdViewType tempResult = CmdViewType.Other;
            if (view == null)
            {
                return tempResult;
            }
            switch (view.ViewType)
            {
                case ViewType.FloorPlan:
                    tempResult = CmdViewType.FloorPlan;
                    break;
                case ViewType.CeilingPlan:
                    tempResult = CmdViewType.CeilingPlan;
                    break;
                case ViewType.AreaPlan:
                    tempResult = CmdViewType.AreaPlan;
                    break;
                case ViewType.EngineeringPlan:
                    tempResult = CmdViewType.EngineeringPlan;
                    break;
                case ViewType.ThreeD:
                    tempResult = CmdViewType.ThreeD;
                    break;
                case ViewType.Elevation:
                    tempResult = CmdViewType.Elevation;
                    break;
                case ViewType.Section:
                    tempResult = CmdViewType.Section;
                    break;
                case ViewType.DraftingView:
                    tempResult = CmdViewType.DraftingView;
                    break;
                case ViewType.Schedule:
                    tempResult = CmdViewType.Schedule;
                    break;
                case ViewType.Legend:
                    tempResult = CmdViewType.Legend;
                    break;
                case ViewType.DrawingSheet:
                    tempResult = CmdViewType.DrawingSheet;
                    break;
                // Detail views map to Section when they are ViewSection instances and to FloorPlan
                // otherwise, so an active detail view can satisfy those flags in the shortcut
                // test.
                case ViewType.Detail:
                    if (view is ViewSection)
                    {
                        tempResult = CmdViewType.Section;
                    }
                    else
                    {
                        tempResult = CmdViewType.FloorPlan;
                    }
                    break;
                default:
                    tempResult = CmdViewType.Other;
                    break;
            }
            return tempResult;
        }

        /// <summary>
        /// 选择可用的revit视图
        /// </summary>
        public static List<View> FliterViews(UIApplication app)
        {
            Document curDoc = app.ActiveUIDocument.Document;
            List<View> views = new List<View>();
            FilteredElementCollector collector = new FilteredElementCollector(curDoc);
            // Collects every element of class View in the active document; the loop below keeps
            // only non-template views of the listed kinds.
            FilteredElementIterator templates = collector.OfClass(typeof(View)).GetElementIterator();
            templates.Reset();
            while (templates.MoveNext())
            {
                View v = templates.Current as View;
                if (v == null)
                {
                    continue;
                }
                if (v.IsTemplate)
                {
                    continue;
                }
                // These are the eleven kinds RevitViewTypeToLocalViewType maps directly; Detail
                // views are not collected, so they matter only for the active-view test.
                if ((ViewType.FloorPlan == v.ViewType)
                    || (ViewType.CeilingPlan == v.ViewType)
                    || (ViewType.AreaPlan == v.ViewType)
                    || (ViewType.EngineeringPlan == v.ViewType)
                    || (ViewType.ThreeD == v.ViewType)
                    || (ViewType.Elevation == v.ViewType)
                    || (ViewType.Section == v.ViewType)
                    || (ViewType.DraftingView == v.ViewType)
                    || (ViewType.Schedule == v.ViewType)
                    || (ViewType.Legend == v.ViewType)
                    || (ViewType.DrawingSheet == v.ViewType))
                {
                    views.Add(v);
                }
            }
            return views;
        }
        public static List<View> FliterViews(ExternalCommandData cmdData)
        {
            return FliterViews(cmdData.Application);
        }

        /// <summary>
        /// 得到类型视图
        /// </summary>
        public static List<View> GetUsableViews(List<View> views, CmdViewType types)
        {
            // Views are appended group by group in a fixed order: engineering plans, floor,
            // ceiling, 3D, elevation, section, area, drafting, schedule, legend, sheet. Within a
            // group they keep the input order. For example, FloorPlan|EngineeringPlan lists all
            // structural plans before any floor plan.
            List<View> availableViews = new List<View>();
            // 结构视图优先显示
            if ((((int)types) & ((int)CmdViewType.EngineeringPlan)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.EngineeringPlan == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            if ((((int)types) & ((int)CmdViewType.FloorPlan)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.FloorPlan == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            if ((((int)types) & ((int)CmdViewType.CeilingPlan)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.CeilingPlan == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            if ((((int)types) & ((int)CmdViewType.ThreeD)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.ThreeD == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            if ((((int)types) & ((int)CmdViewType.Elevation)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.Elevation == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            if ((((int)types) & ((int)CmdViewType.Section)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.Section == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            if ((((int)types) & ((int)CmdViewType.AreaPlan)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.AreaPlan == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            if ((((int)types) & ((int)CmdViewType.DraftingView)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.DraftingView == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            if ((((int)types) & ((int)CmdViewType.Schedule)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.Schedule == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            if ((((int)types) & ((int)CmdViewType.Legend)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.Legend == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            if ((((int)types) & ((int)CmdViewType.DrawingSheet)) != 0)
            {
                foreach (View v in views)
                {
                    if (ViewType.DrawingSheet == v.ViewType)
                    {
                        availableViews.Add(v);
                    }
                }
            }
            return availableViews;
        }

        /// <summary>
        /// Returns the dialog label when the area plan's scheme name contains the keyword tied to
        /// the requested AreaPlanType, and null otherwise, including for any enum value without a
        /// case. v must be a ViewPlan, which the AreaPlan filtering upstream ensures.
        /// </summary>
        private static string FunctionForAreaPlanType(AreaPlanType type, Element e, View v)
        {
            ViewFamilyType cElement = e as ViewFamilyType;
            switch (type)
            {
                case AreaPlanType.TotalArea:
                    {
                        if ((v as ViewPlan).AreaScheme.Name.Contains("总面积"))
                        {
                            return cElement.Name + "->" + RevitVersionFuncs.GetViewName(v);
                        }
                    }
                    break;
                case AreaPlanType.CivilAirDefenseArea:
                    {
                        if ((v as ViewPlan).AreaScheme.Name.Contains("人防分区面积"))
                        {
                            return cElement.Name + "->" + RevitVersionFuncs.GetViewName(v);
                        }
                    }
                    break;
                case AreaPlanType.FireCompartmentArea:
                    {
                        if ((v as ViewPlan).AreaScheme.Name.Contains("防火分区面积"))
                        {
                            return cElement.Name + "->" + RevitVersionFuncs.GetViewName(v);
                        }
                    }
                    break;
                case AreaPlanType.NetArea:
                    {
                        if ((v as ViewPlan).AreaScheme.Name.Contains("净面积"))
                        {
                            return cElement.Name + "->" + RevitVersionFuncs.GetViewName(v);
                        }
                    }
                    break;
            }
            return null;
        }
    }
}
