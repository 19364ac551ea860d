/*
 * Static helpers that query a Revit document for elements, levels, named types, family instance
 * ids and text note types. Every method builds its own FilteredElementCollector, so calls share no
 * state and can run in any order. Results come back as new lists or collections, and most lookups
 * return empty or null rather than throwing when nothing matches. Level queries sort by Elevation
 * and filter on it, and the font-name list is derived from the text-type list.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
namespace VelbeNex.ElementSearchUtility
{
    public static class ElementSearchMethod
    {
        #region 提取选面的相交图元的方法
        /// <summary>
        /// 获取所有与实体相交的图元
        /// </summary>
        public static List<Element> GetInsectionElementByDoc(Document doc, Solid solid)
        {
            // A fresh collector over the whole document is built on each call, so results reflect
            // the model at call time.
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // 建立实体过滤器
            ElementIntersectsSolidFilter solidFilter = new ElementIntersectsSolidFilter(solid);
            // 更新收集器，将实体过滤器加入收集器条件
            var eleList = collector.WherePasses(solidFilter).ToElements();
            // Copies the results into a new list in collector order; no intersections gives an
            // empty list, not null.
            List<Element> outputLST = new List<Element>();
            foreach (Element ele in eleList)
            {
                outputLST.Add(ele);
            }

            return outputLST;
        }
        #endregion
        #region 各种关于视图的信息
        /// <summary>
        /// 获取当前视图类型
        /// </summary>
        public static ViewType GetCurrentViewType(Document doc)
        {
            // Reads whichever view is active when called, so the answer changes as the user
            // switches views.
            return doc.ActiveView.ViewType;
        }
        /// <summary>
        /// 获取当前视图标高
        /// </summary>
        public static Level GetCurrentViewLevel(Document doc)
        {
            // Returns the active view's GenLevel as is, with no fallback, so a null goes straight
            // to the caller.
            return doc.ActiveView.GenLevel;
        }
        #endregion
        #region
        /// <summary>
        /// 获取所有标高
        /// </summary>
        public static List<Level> GetAllLevel(Document doc)
        {

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // OfClass plus OfCategory restrict to level elements; OrderBy puts the lowest
            // elevation first.
            return collector
                .OfClass(typeof(Level))
                .OfCategory(BuiltInCategory.OST_Levels)
                .OrderBy(a => ((Level)a).Elevation)
                .Cast<Level>()
                .ToList();
        }
        /// <summary>
        /// 获取所有标高，指定最小和最大标高
        /// 在该区段内的标高进行收集
        /// 闭区间包括端点自身
        /// 以楼层所在标高作为判定依据
        /// </summary>
        /// <param name="minLevel"> 筛选区段的下端标高 </param>
        /// <param name="maxLevel"> 筛选区段的上端标高 </param>
        public static List<Level> GetAllLevel(Document doc, Level minLevel, Level maxLevel)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            List<Level> OutputList = new List<Level>();
            // Null bounds act as open ends: both null gives every level, one null drops only that
            // side. Tests compare Elevation, not identity, so any level at a bound's elevation is
            // kept too.
            if (minLevel == null && maxLevel == null)
            {
                OutputList = collector
                    .OfClass(typeof(Level))
                    .OfCategory(BuiltInCategory.OST_Levels)
                    .OrderBy(a => ((Level)a).Elevation)
                    .Cast<Level>()
                    .ToList();
            }
            else if (minLevel == null && maxLevel != null)
            {
                List<Level> lst = collector
                    .OfClass(typeof(Level))
                    .OfCategory(BuiltInCategory.OST_Levels)
                    .OrderBy(a => ((Level)a).Elevation)
                    .Cast<Level>()
                    .ToList();
                foreach (Level item in lst)
                {
                    // Inclusive upper bound: with levels at 0, 3000 and 6000 and maxLevel at 3000,
                    // the list holds 0 and 3000.
                    if (item.Elevation <= maxLevel.Elevation)
                    {
                        OutputList.Add(item);
                    }
                }
            }
            else if (minLevel != null && maxLevel == null)
            {
                List<Level> lst = collector
                    .OfClass(typeof(Level))
                    .OfCategory(BuiltInCategory.OST_Levels)
                    .OrderBy(a => ((Level)a).Elevation)
                    .Cast<Level>()
                    .ToList();
                foreach (Level item in lst)
                {
                    // Inclusive lower bound; filtering walks the already sorted list, so ascending
                    // order is kept.
                    if (item.Elevation >= minLevel.Elevation)
                    {
                        OutputList.Add(item);
                    }
                }
            }
            else if (minLevel != null && maxLevel != null)
            {
                // 先收集标高集合
                List<Level> lst = collector
                .OfClass(typeof(Level))
                .OfCategory(BuiltInCategory.OST_Levels)
                .OrderBy(a => ((Level)a).Elevation)
                .Cast<Level>()
                .ToList();
                // 对标高集合进行筛选
                foreach (Level item in lst)
                {
                    // Closed interval on both sides; if minLevel lies above maxLevel no level
                    // passes both tests and the list is empty.
                    if (item.Elevation >= minLevel.Elevation && item.Elevation <= maxLevel.Elevation)
                    {
                        OutputList.Add(item);
                    }
                }
            }
            // Every branch starts from the same empty list, so the result is never null.
            return OutputList;

        }
        /// <summary>
        /// 按名称获取视图标高
        /// </summary>
        /// <returns> 将标高进行了强制转换，并非原始图元 </returns>
        public static Level GetLevelByName(Document doc, string strName)
        {
            ElementCategoryFilter filter = new ElementCategoryFilter(BuiltInCategory.OST_Levels);
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // OfClass and the category filter both narrow to levels; the is-pattern below only
            // gives a typed variable.
            var lst = collector.OfClass(typeof(Level)).WherePasses(filter).ToElements();
            Level outLevel = null;
            foreach (Element item in lst)
            {
                // Exact, case-sensitive match with no break, so with duplicate names the last
                // match wins; null is returned when none match.
                if (item is Level level && level.Name.ToString().Equals(strName))
                {
                    outLevel = level;
                }
            }
            return outLevel;
        }
        #endregion
        #region 定位线
        /// <summary>
        /// 通过名称获取定位线类型
        /// </summary>
        public static GridType GetGridTypeByName(Document doc, string strName)
        {
            GridType ty = null;
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // 涉及该转换的方法，均会将图元进行转换
            collector.OfClass(typeof(GridType));
            foreach (GridType item in collector)
            {
                // No break: the last grid type with this exact name is kept, null when there is
                // none.
                if (item.Name.ToString().Equals(strName))
                {
                    ty = item;
                }
            }

            return ty;
        }
        /// <summary>
        /// 通过名称获取墙体类型
        /// </summary>
        public static WallType GetWallTypeByName(Document doc, string strName)
        {
            WallType ty = null;
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // 涉及该转换的方法，均会将图元进行转换
            collector.OfClass(typeof(WallType));
            foreach (WallType item in collector)
            {
                // Same rule as the grid lookup: the last exact-name match wins, null otherwise.
                if (item.Name.ToString().Equals(strName))
                {
                    ty = item;
                }
            }
            return ty;
        }
        /// <summary>
        /// 通过名称获取标注类型
        /// </summary>
        public static DimensionType GetDimTypeByName(Document doc, string strName, DimensionStyleType styleType)
        {
            DimensionType outDimType = null;
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // 涉及该转换的方法，均会将图元进行转换
            collector.OfClass(typeof(DimensionType));
            foreach (DimensionType item in collector)
            {
                // Name and style type must both match; unlike the grid and wall lookups this stops
                // at the first match.
                if (item.Name.ToString().CompareTo(strName) == 0 && item.StyleType == styleType)
                {
                    outDimType = item;
                    break;
                }
            }
            return outDimType;
        }
        #endregion
        /// <summary>
        /// 获取文档中某构件类型的实例元素（非标记）
        /// </summary>
        public static ICollection<ElementId> GetAllFamilyInstance(Document doc, BuiltInCategory builtInCategory)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // Only FamilyInstance elements of the category are returned, as ids; a category with
            // none yields an empty collection.
            return collector.OfClass(typeof(FamilyInstance)).OfCategory(builtInCategory).ToElementIds();
        }
        /// <summary>
        /// 获取所有系统定义的文字类型的方法
        /// </summary>
        public static List<TextNoteType> GetSystemFontTypeArray(Document doc)
        {
            // 剔除表格字体的字体名
            List<TextNoteType> a = new List<TextNoteType>();
            // Any exception is swallowed and the list built so far is returned, so a failure gives
            // a partial or empty list instead of an error.
            try
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);

                List<Element> textFontList = collector.OfClass(typeof(TextNoteType)).ToElements().ToList();
                foreach (Element item in textFontList)
                {
                    // Types whose name contains "表格" are skipped; the rest keep collector order.
                    if (item is TextNoteType n && (!n.Name.Contains("表格")))
                    {
                        a.Add(n);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return a;
        }
        /// <summary>
        /// 获取文档中所有文字字体名
        /// </summary>
        public static List<string> GetSystemFontTypeStringArray(Document doc)
        {
            List<string> names = new List<string>();
            // Starts from the filtered list above and additionally drops the single type whose
            // name is exactly the one tested below.
            foreach (TextNoteType item in GetSystemFontTypeArray(doc))
            {
                if (!(item.Name == "格式提要_加粗_倾斜"))
                {
                    names.Add(item.Name);
                }
            }
            return names;
        }
    }
}
