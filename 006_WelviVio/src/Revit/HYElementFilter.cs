/*
 * Wraps Revit queries that collect document elements by category, by class, by the active view or
 * by the MEP start level, and supplies interactive selection filters. The static HYElementFilter
 * methods each build a fresh FilteredElementCollector and narrow it, some also checking each
 * element's level parameter or visibility. The ISelectionFilter classes are handed to Revit's pick
 * methods, which call AllowElement per hovered element and AllowReference per reference. Every
 * filter here rejects all references, so only whole elements can be picked. The switch-box test is
 * also exposed as a static method for use outside picking.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using ElementFilter = Autodesk.Revit.DB.ElementFilter;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using System.Linq;
using System;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit过滤
    /// </summary>
    public class HYElementFilter
    {
        #region 按BuiltInCategory过滤带系统类型族
        /// <summary>
        /// 按BuiltInCategory过滤机械系统类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetElementByCategory(BuiltInCategory builtInCategory, Document doc)
        {
            // Applies the category and then restricts to MechanicalSystemType, so only system
            // types of that category come back; a category that holds no mechanical system types
            // gives an empty list. This overload differs from the next one only by parameter order
            // (category first), so swapping arguments picks a different query.
            return new FilteredElementCollector(doc)
                                              .OfCategory(builtInCategory)
                                              .OfClass(typeof(MechanicalSystemType))
                                              .ToElements().ToList();
        }

        /// <summary>
        /// 按BuiltInCategory过滤
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetElementByCategory(Document doc, BuiltInCategory builtInCategory)
        {
            // Returns every element of the category, both instances and types, because no class or
            // element-type filter is added.
            return new FilteredElementCollector(doc).OfCategory(builtInCategory).ToElements().ToList();
        }

        /// <summary>
        /// 按类类型及BuiltInCategory过滤
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="type"></param>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetElementByCategory(Document doc, Type type, BuiltInCategory builtInCategory)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // Both filters must match, so a class that never appears under the category yields an
            // empty list.
            return collector.OfClass(type).OfCategory(builtInCategory).ToElements().ToList();
        }
        #endregion

        #region 按类类型过滤族
        /// <summary>
        /// 按类类型及标高过滤当前视图中可见的族
        /// </summary>
        /// <param name="type"></param>
        /// <param name="doc"></param>
        /// <param name="levelId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetElementByClass(Type type, Document doc, ElementId levelId)
        {
            List<Element> lstElems = new List<Element>();

            // Collects across the whole document, not only the active view; visibility is checked
            // per element in the loop below.
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // OfClass narrows this same collector, so the loop below walks only elements of the
            // given class.
            collector.OfClass(type).ToElements().ToList();

            foreach (Element elem in collector)
            {
                // Elements without a start-level parameter, usually anything that is not an MEP
                // curve, are skipped rather than treated as unmatched.
                Parameter levelParam = elem.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);
                if (levelParam == null) continue;
                ElementId elemLevelId = levelParam.AsElementId();
                // Keeps an element only when its start level equals levelId and it is not hidden
                // in the active view, so the active view must not be null.
                if (elemLevelId == levelId && !elem.IsHidden(doc.ActiveView)) lstElems.Add(elem);
            }
            return lstElems;
        }

        /// <summary>
        /// 按类类型全局过滤
        /// </summary>
        /// <param name="type"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetElementByClass(Type type, Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // Searches the whole document regardless of view or level.
            return collector.OfClass(type).ToElements().ToList();
        }

        /// <summary>
        /// 按类类型及当前视图过滤
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetElementByClass(Document doc, Type type)
        {
            // Passing the active view's id limits the collector to elements in that view, so this
            // throws if there is no active view.
            FilteredElementCollector collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
            return collector.OfClass(type).ToElements().ToList();
        }

        /// <summary>
        /// 按类类型全局过滤名称
        /// </summary>
        /// <param name="type"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetElementNameByClass(Type type, Document doc)
        {
            // Reuses the document-wide overload, so the names come from every element of the
            // class, not only the active view.
            List<Element> elements = GetElementByClass(type, doc);

            List<string> lstNames = new List<string>();

            // Names are not deduplicated; two elements sharing a name give two entries in the
            // order the collector returned them.
            foreach (Element element in elements)
            {
                if (element != null)
                    lstNames.Add(element.Name);
            }

            return lstNames;
        }
        #endregion

        #region  过滤混合类型
        /// <summary>
        ///过滤类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="type"></param>
        /// <param name="bic"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FilteredElementCollector GetElementsOfType(Document doc, Type type, BuiltInCategory bic)
        {
            // The collector is returned unenumerated so a caller can chain more filters before
            // iterating it.
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector = collector.OfCategory(bic);
            collector = collector.OfClass(type);
            return collector;
        }

        /// <summary>
        /// 混合过滤类型及标高
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="type"></param>
        /// <param name="bic"></param>
        /// <param name="levelId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetElementsOfType(Document doc, Type type, BuiltInCategory bic, ElementId levelId)
        {
            // Same level test as the class-only overload above, plus a category filter, but
            // without the active-view visibility check.
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(type);
            collector.OfCategory(bic);

            // OfClass and OfCategory already narrowed the collector in place, so each element
            // reaching this list matches both.
            List<Element> lstElems = new List<Element>();
            foreach (Element elem in collector)
            {
                Parameter levelParam = elem.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);
                if (levelParam == null) continue;
                ElementId elemLevelId = levelParam.AsElementId();
                if (elemLevelId == levelId)
                    lstElems.Add(elem);
            }
            return lstElems;
        }
        #endregion
    }

    /// <summary>
    /// 过滤自定义集合的元素
    /// </summary>
    public class ElemInElementsFilter : ISelectionFilter
    {
        /// <summary>
        /// Holds the elements the user is allowed to pick.
        /// </summary>
        private List<Element> lstElems;

        #region 方法
        ///<summary>
        ///只允许选择给定集合中的元素
        ///</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ElemInElementsFilter(List<Element> elems)
        {
            lstElems = new List<Element>();
            // The field ends up referencing the caller's list itself, so later changes to that
            // list change what the filter accepts; the list must not be null or AllowElement
            // throws.
            lstElems = elems;
        }

        /// <summary>
        /// 过滤选择集中类型的图元
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ISelectionFilter.AllowElement(Element elem)
        {
            // Linear scan per call, comparing integer ids rather than object identity, so a
            // different Element object for the same id still matches.
            foreach (Element _Elem in lstElems)
            {
                if (elem.Id.IntegerValue == _Elem.Id.IntegerValue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 不允许选择引用
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            // Returning false rejects faces, edges and points, so only whole elements can be
            // selected.
            return false;
        }
        #endregion
    }

    /// <summary>
    /// 风管、水管、桥架、线管选择过滤
    /// </summary>
    public class DuctPipeCableTrayConduitFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ISelectionFilter.AllowElement(Element elem)
        {
            // Accepts only the straight MEP curve classes; fittings and accessories are family
            // instances and so are rejected.
            if (elem is Duct || elem is Pipe || elem is CableTray || elem is Conduit)
            {
                return true;
            }
            else return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            // Rejects every reference, limiting picking to whole elements.
            return false;
        }
    }

    /// <summary>
    /// 按族类型名称过滤
    /// </summary>
    public class FilterElemsByFamilySymbolName : ISelectionFilter
    {
        /// <summary>
        /// Type names an instance's symbol must match; stored as the caller's own list.
        /// </summary>
        private List<string> lisFtFamilyName;

        #region 方法
        ///<summary>
        ///只允许选择族类型名称在给定列表中的族实例
        ///</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilterElemsByFamilySymbolName(List<string> lisFilterFamilyName)
        {
            lisFtFamilyName = new List<string>();
            // Shares the caller's list, so edits to it after construction affect the filter.
            lisFtFamilyName = lisFilterFamilyName;
        }

        /// <summary>
        /// 过滤选择集中类型的图元
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ISelectionFilter.AllowElement(Element elem)
        {
            if (elem is FamilyInstance instance)
            {
                // Uses the type (symbol) name, not the family name; for example, a list holding
                // "600x400" accepts any instance whose type is named that, whatever its family.
                string name = instance.Symbol.Name;

                // Exact, case-sensitive string comparison; a null result from Find means no entry
                // matched.
                if (lisFtFamilyName.Find(d => d == name) != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else return false;
        }

        /// <summary>
        /// 不允许选择引用
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            // Rejects every reference.
            return false;
        }
        #endregion
    }

    /// <summary>
    /// 按族名称过滤
    /// </summary>
    public class FilterElemsByFamilyName : ISelectionFilter
    {
        /// <summary>
        /// Family names an instance's family must match; stored as the caller's own list.
        /// </summary>
        private List<string> lisFtFamilyName;

        #region 方法
        ///<summary>
        ///只允许选择族名称在给定列表中的族实例
        ///</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilterElemsByFamilyName(List<string> lisFilterFamilyName)
        {
            lisFtFamilyName = new List<string>();
            // Shares the caller's list, so later edits to it change what is accepted.
            lisFtFamilyName = lisFilterFamilyName;
        }

        /// <summary>
        /// 过滤选择集中类型的图元
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ISelectionFilter.AllowElement(Element elem)
        {
            if (elem is FamilyInstance fi)
            {
                // Goes from the instance to its symbol and then to the owning family, so every
                // type of a listed family is accepted.
                string name = fi.Symbol.Family.Name;

                // Exact, case-sensitive match against the list; non-family-instance elements never
                // reach this check.
                if (lisFtFamilyName.Find(d => d == name) != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else return false;
        }

        /// <summary>
        /// 不允许选择引用
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            // Rejects every reference.
            return false;
        }
        #endregion
    }

    /// <summary>
    /// 选择包含用户的电气开关盒
    /// </summary>
    public class ElectricSwitchBoxesContainUsersFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ISelectionFilter.AllowElement(Element elem)
        {
            // Delegates to the static test so the same rule applies during picking and elsewhere.
            return IsValidSwitchBoxes(elem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            // Rejects every reference.
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsValidSwitchBoxes(Element elem)
        {
            try
            {
                // Requires a family instance in the electrical equipment category; an element with
                // no category throws here and ends up returning false through the catch.
                if (elem is FamilyInstance
                    && (BuiltInCategory)elem.Category.Id.IntegerValue == BuiltInCategory.OST_ElectricalEquipment)
                {
                    // Reads the type through the document by type id; if it is not a FamilySymbol,
                    // fs is null and the exception path returns false.
                    FamilySymbol fs = elem.Document.GetElement(elem.GetTypeId()) as FamilySymbol;
                    // The family name obtained from GetFamilyNameBySymbol passes if it contains
                    // the ElecUserBoxeEN resource text or equals the ElecUserBoxe text exactly.
                    if (fs.GetFamilyNameBySymbol().Contains(EquipmentResources.ElecUserBoxeEN)
                        || fs.GetFamilyNameBySymbol() == EquipmentResources.ElecUserBoxe)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                string str = e.Message;
            }
            // Any exception raised above is absorbed, so every failure reads as not a valid switch
            // box.
            return false;
        }
    }
}
