/*
 * Static lookups over a document's elements built on FilteredElementCollector. FindSpecialElements
 * narrows by class and category across the whole document. FindTypesInFamily and FindElementType
 * reuse it and then compare names in memory. FindSpecialInstance narrows to a given id set, and
 * FindFamily scans every family. Name comparisons are exact and case-sensitive.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class ElementFilter
    {   
        /// <summary>
        /// 根据类型以及其他指定条件在项目中查找需要的所有族类实例,使用时使用此方法
        /// </summary>
        /// <param name="doc">输入文档</param>
        /// <param name="targetType">目标类型</param>
        /// <param name="catagory">目标族类别</param>
        /// <returns>返回</returns>
        public static IList<Element> FindSpecialElements(Document doc, Type targetType, BuiltInCategory catagory)
        {
            FilteredElementCollector firstFilter = new FilteredElementCollector(doc);
            // OfClass and OfCategory narrow this same collector in place, so their return values
            // need not be kept.
            firstFilter.OfClass(targetType);
            if (null != firstFilter)
            {
                firstFilter.OfCategory(catagory);
            }
            return firstFilter.ToElements();
        }

        /// <summary>
        /// 根据族名与实例名在指定集合中找到指定实例
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="idCol"></param>
        /// <param name="catagory"></param>
        /// <param name="symbolName"></param>
        /// <returns></returns>
        public static IList<Element> FindSpecialInstance(Document doc ,ICollection<ElementId> idCol, BuiltInCategory catagory ,string symbolName)
        {
            IList<Element> elems = new List<Element>();
            // This constructor limits the search to the ids in idCol.
            FilteredElementCollector firstFilter = new FilteredElementCollector(doc,idCol);
            firstFilter.OfClass(typeof(FamilyInstance));
            if (null != firstFilter)
            {
                firstFilter.OfCategory(catagory);
            }
            foreach (FamilyInstance item in firstFilter.ToElements())
            {
                // Keeps each instance whose type name equals symbolName exactly, in the order the
                // collector yields them.
                if (item.Symbol.Name == symbolName)
                {
                    elems.Add(item);
                }
            }
            return elems;
        }

        /// <summary>
        /// 根据类型以及其他指定条件在项目中查找需要的所有族类型,使用时使用此方法
        /// </summary>
        /// <param name="doc">输入文档</param>
        /// <param name="targetType">目标类型</param>
        /// <param name="familyName">目标族名</param>
        /// <param name="catagory">目标族类别</param>
        /// <returns></returns>
        public static IList<Element> FindTypesInFamily(Document doc, Type targetType, string familyName, BuiltInCategory catagory)
        {
           IList<Element> elems = FindSpecialElements(doc, targetType, catagory);
            List<Element> resultElems = new List<Element>();
            foreach (var item in elems)
            {
                // Reads the family name from each found element's SYMBOL_FAMILY_NAME_PARAM; all
                // matches are returned, not just the first.
                if (item.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM).AsString().Equals(familyName))
                {
                    resultElems.Add(item);
                }
            }
            return resultElems;         
        }

        /// <summary>
        /// 根据指定的类型以及其他信息在指定文档中查找所需的特定族类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="targetType"></param>
        /// <param name="familyName"></param>
        /// <param name="typeName"></param>
        /// <param name="catagory"></param>
        /// <returns></returns>
        public static Element FindElementType(Document doc, Type targetType ,string familyName, string typeName, BuiltInCategory catagory)
        {
            IList<Element> elems = FindSpecialElements(doc, targetType, catagory);           
            Element retElem = null;          
            foreach (var item in elems)
            {
                // The type name is tested first, so the family name parameter is read only when
                // the name already matches. The loop stops at the first hit, and null means none
                // matched.
                if (item.Name.Equals(typeName) && item.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM).AsString().Equals(familyName))
                {
                    retElem = item;
                    break;
                }
            }
            return retElem;
        }

        public static Family FindFamily(Document doc, string familyName)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(Family));
            if (collector != null)
            {
                // Returns the first family whose Name equals familyName, or null after the loop
                // when none does.
                foreach (var item in collector.ToElements())
                {
                    if (item.Name == familyName)
                    {
                        return item as Family;
                    }
                }
            }
            return null;
        }
    }
}
