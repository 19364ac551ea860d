/*
 * Lists Revit plan views or levels in ascending level-elevation order and lets the user pick from
 * them in a modal SelectFloorForm. GetSortLevels supplies the sorted level list, and views are
 * matched to those levels by their GenLevel elevation through AreDoublesEqual, within 1e-9. The
 * Select methods fill the form, show it, and on OK append the views or levels at the indexes the
 * form reports to the caller's list; any other dialog result returns false and leaves the list
 * untouched. SelectAllFloorViewPlans and SelectFloors also restore and save checked items through
 * SelectFloorUtility, keyed by the static CommandName and the document path, so CommandName is
 * shared state to set before calling them.
 */
using Autodesk.Revit.DB;
using VelbeNex.FormUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BraleZa
{
    /// <summary>
    /// 楼层选择管理中心
    /// </summary>
    public class FloorSelectManager
    {
        /// <summary>
        /// 排除的视图名称标记
        /// </summary>
        private static string ExcludedViewNameMark = "MEP";

        /// <summary>
        /// 命令名
        /// </summary>
        public static string CommandName { get; set; } = null;

        /// <summary>
        /// 获取所有标高平面视图
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<ViewPlan> GetAllFloorViewPlan(Document doc)
        {
            // The full double range makes the bounds inclusive of every level, so the result is
            // all levels sorted by elevation.
            List<Level> sortedLevel = GetSortLevels(doc, double.MinValue, double.MaxValue);
            List<ViewPlan> allFloorViews = new List<ViewPlan>();
            List<double> allFloorLevelEle = new List<double>();
            // Views and their elevations go into two parallel lists, so index j in
            // allFloorLevelEle always belongs to allFloorViews[j].
            foreach (Element item in new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)))
            {
                ViewPlan tempV = item as ViewPlan;
                if (null != tempV && tempV.ViewType == ViewType.FloorPlan)
                {
                    // A floor plan without an associated level has no elevation to sort by, so it
                    // is dropped.
                    if (null == tempV.GenLevel)
                        continue;
                    allFloorLevelEle.Add(tempV.GenLevel.Elevation);
                    allFloorViews.Add(tempV);
                }
            }
            List<ViewPlan> results = new List<ViewPlan>();
            // The ordering comes from the outer loop: for levels at 0, 3000 and 6000, all views on
            // 0 come first, then 3000, then 6000. Views on the same elevation keep collector
            // order.
            for (int i = 0; i < sortedLevel.Count; i++)
            {
                for (int j = 0; j < allFloorLevelEle.Count; j++)
                {
                    if (AreDoublesEqual(sortedLevel[i].Elevation, allFloorLevelEle[j]))
                    {
                        results.Add(allFloorViews[j]);
                    }
                }
            }
            return results;
        }
        /// <summary>
        /// 获取所有楼层防火分区平面视图
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<ViewPlan> GetAllFireAreaViewPlan(Document doc)
        {
            List<Level> sortedLevel = GetSortLevels(doc, double.MinValue, double.MaxValue);
            List<ViewPlan> allFloorViews = new List<ViewPlan>();
            List<double> allFloorLevelEle = new List<double>();
            foreach (Element item in new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)))
            {
                ViewPlan tempV = item as ViewPlan;
                // Only area plans whose area scheme name contains "防火分区" are taken. GenLevel is
                // tested before AreaScheme is read.
                if (null != tempV && tempV.ViewType == ViewType.AreaPlan && tempV.GenLevel != null && tempV.AreaScheme.Name.Contains("防火分区"))
                {
                    if (null == tempV.GenLevel)
                        continue;
                    allFloorLevelEle.Add(tempV.GenLevel.Elevation);
                    allFloorViews.Add(tempV);
                }
            }
            List<ViewPlan> results = new List<ViewPlan>();
            // Same level-ordered matching as GetAllFloorViewPlan, so area plans come out sorted by
            // level elevation.
            for (int i = 0; i < sortedLevel.Count; i++)
            {
                for (int j = 0; j < allFloorLevelEle.Count; j++)
                {
                    if (AreDoublesEqual(sortedLevel[i].Elevation, allFloorLevelEle[j]))
                    {
                        results.Add(allFloorViews[j]);
                    }
                }
            }
            return results;
        }
        /// <summary>
        /// 委托方式
        /// </summary>
        public delegate bool IfViewPlanCanUse(ViewPlan inputViewPlan);
        /// <summary>
        /// 方式选择楼层
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="selectFloorLevels">选择的楼层平面</param>
        /// <param name="inpuDel">委托方法</param>
        /// <returns></returns>
        public static bool SelectFloorViewPlans(Document doc, ref List<ViewPlan> selectFloorLevels, IfViewPlanCanUse inpuDel = null)
        {
            // With no filter passed, only floor plans are accepted.
            if (inpuDel == null)
            {
                inpuDel = IsFloorViewPlan;
            }
            List<Level> sortedLevel = GetSortLevels(doc, double.MinValue, double.MaxValue);
            List<ViewPlan> allFloorViews = new List<ViewPlan>();
            List<double> allFloorLevelEle = new List<double>();
            foreach (Element item in new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)))
            {
                ViewPlan tempV = item as ViewPlan;
                // The caller's filter sees every ViewPlan, but views without a level are still
                // skipped after it accepts them.
                if (null != tempV && inpuDel(tempV))
                {
                    if (null == tempV.GenLevel)
                        continue;
                    allFloorLevelEle.Add(tempV.GenLevel.Elevation);
                    allFloorViews.Add(tempV);
                }
            }
            //排序
            List<ViewPlan> results = new List<ViewPlan>();
            for (int i = 0; i < sortedLevel.Count; i++)
            {
                for (int j = 0; j < allFloorLevelEle.Count; j++)
                {
                    if (AreDoublesEqual(sortedLevel[i].Elevation, allFloorLevelEle[j]))
                    {
                        results.Add(allFloorViews[j]);
                    }
                }
            }

            // The form's checklist is built from this deduplicated list, so the indexes it returns
            // must be applied to distinctFloorViewPlans, not to results. Equality here compares
            // GenLevel elevations exactly, not with the 1e-9 tolerance.
            List<ViewPlan> distinctFloorViewPlans = results.Distinct(new FloorViewPlanComparer()).ToList();
            //选择界面
            SelectFloorForm selectForm = new SelectFloorForm(distinctFloorViewPlans.Select((vp) => vp.GenLevel).ToList());
            if (selectForm.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            // The selection is appended, not assigned, so the caller must pass a non-null list and
            // clear it first if needed.
            foreach (var item in selectForm.SelectedViewIndexs())
            {
                selectFloorLevels.Add(distinctFloorViewPlans[item]);
            }
            return true;
        }

        /// <summary>
        /// 方式选择楼层
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="selectFloorLevels">选择的楼层平面</param>
        /// <returns></returns>
        public static bool SelectAllFloorViewPlans(Document doc, ref List<ViewPlan> selectFloorLevels)
        {
            //排序
            List<Level> sortedLevel = GetSortLevels(doc, double.MinValue, double.MaxValue);
            List<ViewPlan> results = new List<ViewPlan>();
            // Views come out in collector order; the sortedLevel list above does not affect this
            // list.
            foreach (var element in new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)))
            {
                ViewPlan vp = element as ViewPlan;
                if (null != vp && vp.ViewType == ViewType.FloorPlan)
                {
                    if (null == vp.GenLevel)
                        continue;
                    // Floor plans whose name contains "MEP" are left out of the dialog.
                    if (!vp.Name.Contains(ExcludedViewNameMark))
                        results.Add(vp);
                }
            }
            SelectFloorForm selectForm = new SelectFloorForm();
            string docPath = doc.PathName;
            // Items are added before ReadSelectFloorsForm runs, so the restored check states have
            // entries to apply to. Checklist item k is results[k], which keeps the returned
            // indexes valid.
            results.ForEach((vp) => selectForm.ChklViewOrLevel.Items.Add(vp.Name));
            SelectFloorUtility.ReadSelectFloorsForm(CommandName, docPath, selectForm.ChklViewOrLevel);
            //选择界面
            if (selectForm.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            // The check states are saved only when the user confirms with OK. A cancelled dialog
            // keeps the previously saved choice.
            SelectFloorUtility.WriteSelectFloorsToFile(CommandName, docPath, selectForm.ChklViewOrLevel);
            foreach (var item in selectForm.SelectedViewIndexs())
            {
                selectFloorLevels.Add(results[item]);
            }
            return true;
        }
        /// <summary>
        /// 选择楼层，基于结构平面
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="selectFloorLevels">选择的楼层</param>
        /// <returns></returns>
        public static bool SelectFloorLevels(Document doc, ref List<Level> selectFloorLevels)
        {
            List<ViewPlan> selectLevelPlans = new List<ViewPlan>();
            // Floor plans are selected first and then mapped to their levels. One entry is
            // appended per selected view, in the order SelectedViewIndexs returns them.
            if (!SelectFloors(doc, ref selectLevelPlans))
            {
                return false;
            }
            foreach (var item in selectLevelPlans)
            {
                selectFloorLevels.Add(item.GenLevel);
            }
            return true;
        }
        /// <summary>
        /// 通过弹出框选择楼层，基于平面视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="selectFloors">选择的平面视图</param>
        /// <param name="strFormCaption">表单名称</param>
        /// <returns></returns>
        public static bool SelectFloors(Document doc, ref List<ViewPlan> selectFloors, string strFormCaption = null)
        {
            //排序
            List<Level> sortedLevel = GetSortLevels(doc, double.MinValue, double.MaxValue);
            List<ViewPlan> allFloorViews = new List<ViewPlan>();
            List<double> allFloorLevelEle = new List<double>();
            foreach (Element item in new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)))
            {
                ViewPlan tempV = item as ViewPlan;
                if (null != tempV && tempV.ViewType == ViewType.FloorPlan && tempV.GenLevel != null)
                {
                    // CommandName has to be set before this call, because String.Contains throws
                    // on a null argument. Views whose name contains the command name are hidden
                    // from the list.
                    if (tempV.Name.Contains(CommandName))
                        continue;
                    allFloorLevelEle.Add(tempV.GenLevel.Elevation);
                    allFloorViews.Add(tempV);
                }
            }

            List<ViewPlan> sortedFloors = new List<ViewPlan>();
            // i is advanced by hand so that removing a level does not skip the next one. Example:
            // levels 0, 3000 and 6000 with views only on 0 and 6000. Level 3000 gets index -1 and
            // is removed, i-- and i++ leave i on 6000, and sortedFloors becomes [view0, view6000].
            for (int i = 0; i < sortedLevel.Count;)
            {
                // FindIndex returns the first match only, so each level contributes at most one
                // view even when several floor plans share its elevation.
                int index = allFloorLevelEle.FindIndex((ele) => AreDoublesEqual(ele, sortedLevel[i].Elevation));
                if (index == -1)
                {
                    sortedLevel.RemoveAt(i);
                    i--;
                }
                else
                {
                    sortedFloors.Add(allFloorViews[index]);
                }
                i++;
            }

            //选择界面
            SelectFloorForm selectForm = new SelectFloorForm();
            string docPath = doc.PathName;
            // Checklist item k is sortedFloors[k]. The saved state is read after filling the list
            // and written after OK.
            sortedFloors.ForEach((vp) => selectForm.ChklViewOrLevel.Items.Add(vp.Name));
            SelectFloorUtility.ReadSelectFloorsForm(CommandName, docPath, selectForm.ChklViewOrLevel);
            // A null caption is passed through as given; the form decides how to show it.
            selectForm.strFormCaption = strFormCaption;
            if (selectForm.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            SelectFloorUtility.WriteSelectFloorsToFile(CommandName, docPath, selectForm.ChklViewOrLevel);
            foreach (var item in selectForm.SelectedViewIndexs())
            {
                selectFloors.Add(sortedFloors[item]);
            }
            return true;
        }

        /// <summary>
        /// 排序层
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="bottom"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        public static List<Level> GetSortLevels(Document doc, double bottom, double top)
        {
            //选出所有标高
            List<Level> levelSort = new List<Level>();

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // bottom and top are both inclusive bounds on Level.Elevation. With no level in range,
            // an empty list is returned.
            foreach (Element item in collector.OfClass(typeof(Level)).ToElements())
            {
                Level level = item as Level;
                double dEle = level.Elevation;
                if (dEle >= bottom && dEle <= top)
                {
                    levelSort.Add(level);
                }
            }
            //按高度升序排列
            levelSort.Sort(new LevelDistanceSort());
            return levelSort;
        }
        /// <summary>
        /// 选择楼层
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="selectLevels">指定的楼层</param>
        /// <param name="strFormCaption">对象界面框的名称</param>
        /// <returns>如果选择返回true，否则，返回false</returns>
        public static bool SelectLevel(Document doc, ref List<Level> selectLevels, string strFormCaption = null)
        {
            //排序
            List<Level> sortedLevel = GetSortLevels(doc, double.MinValue, double.MaxValue);
            //选择界面
            SelectFloorForm selectForm = new SelectFloorForm(sortedLevel);
            selectForm.strFormCaption = strFormCaption;
            if (selectForm.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            foreach (var item in selectForm.SelectedViewIndexs())
            {
                selectLevels.Add(sortedLevel[item]);
            }
            return true;
        }

        #region 方法
        /// <summary>
        /// double类型比较
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        private static bool AreDoublesEqual(double A, double B)
        {
            // The two values are equal when neither is below the other by more than 1e-9, that is
            // |A - B| <= 1e-9. Example: 3.0 and 3.0000000005 differ by 5e-10, so they are equal.
            // 3.0 and 3.000001 differ by 1e-6, so they are not.
            return !Lessthan(A, B) && !Lessthan(B, A);
        }
        /// <summary>
        /// double类型比较
        /// </summary>
        /// <param name="C"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        private static bool Lessthan(double C, double tolerance)
        {
            // Despite its name, tolerance is the second operand. The result is true only when C is
            // smaller than it by more than 1e-9.
            return C - tolerance < -1e-9;
        }
        #endregion
        /// <summary>
        /// 视图筛选地板
        /// </summary>
        /// <param name="inputViewPlan"></param>
        /// <returns></returns>
        private static bool IsFloorViewPlan(ViewPlan inputViewPlan)
        {
            // This is the default filter for SelectFloorViewPlans. It tests only the view type,
            // not the level.
            return inputViewPlan.ViewType == ViewType.FloorPlan;
        }
    }

    /// <summary>
    /// 距离排序接口基准
    /// </summary>
    class LevelDistanceSort : IComparer<Level>
    {
        /// <summary>
        /// Sorts ascending by raw elevation with double.CompareTo, without any tolerance.
        /// </summary>
        int IComparer<Level>.Compare(Level x, Level y)
        {
            return x.Elevation.CompareTo(y.Elevation);
        }
    }

    /// <summary>
    /// Used by Distinct in SelectFloorViewPlans to treat two views as equal when their levels have
    /// the same elevation.
    /// </summary>
    class FloorViewPlanComparer : IEqualityComparer<ViewPlan>
    {
        bool IEqualityComparer<ViewPlan>.Equals(ViewPlan x, ViewPlan y)
        {
            // Exact comparison: elevations that differ by even 1e-12 count as different levels.
            // Both views must have a GenLevel.
            return x.GenLevel.Elevation == y.GenLevel.Elevation;
        }

        /// <summary>
        /// Distinct calls Equals only for items whose hash codes match, so this hash, taken from
        /// the view's ToString text, decides which pairs get compared at all.
        /// </summary>
        int IEqualityComparer<ViewPlan>.GetHashCode(ViewPlan obj)
        {
            return obj.ToString().GetHashCode();
        }
    }
}
