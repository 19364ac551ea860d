/*
 * Clears previously drawn protection-range results from a Revit document. The filtering
 * constructor gathers instance elements that match category filters and, for each one, reads a
 * list of tag ids from an extensible-storage entity and deletes the elements behind those ids.
 * DeletOldDetailCurve separately reads comma-separated curve element ids from a per-category text
 * parameter, deletes each matching curve in its own sub-transaction, then blanks that parameter.
 * Because SubTransaction needs an open Transaction, callers of DeletOldDetailCurve must already
 * have one started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using WelviVio.Revit;

namespace WelviVio.MEP
{
    /// <summary>
    /// 保护范围未绘制（避雷针模型、Tag、DetailCurve）  并删掉上次保存的轮廓线id参数
    /// </summary>
    public class ClearProtectRange
    {
        /// <summary>
        /// Does no work, so the instance methods can be called on their own without collecting
        /// elements first.
        /// </summary>
        public ClearProtectRange()
        {

        }

        /// <summary>
        /// Collects non-type elements that pass the given filters and deletes the tags recorded on
        /// each one. HyGPS may combine several category filters, while HyDQ uses only the first
        /// filter.
        /// </summary>
        public ClearProtectRange(Document doc, List<ElementFilter> elementFilterList, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            var filteredElementCollector = new FilteredElementCollector(doc);
            ICollection<Element> allElements = null;

            // One filter is applied directly, two are joined with a LogicalOrFilter, and any other
            // count passes the whole list to a single LogicalOrFilter.
            if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyGPS)
            {
                if (elementFilterList.Count == 1)
                {
                     var elementFilter = elementFilterList.ElementAt(0) as ElementCategoryFilter;
                     allElements = filteredElementCollector.WherePasses(elementFilter).WhereElementIsNotElementType().ToElements();
                }
                else if (elementFilterList.Count == 2)
                {
                    var elementFilter1 = elementFilterList.ElementAt(0) as ElementCategoryFilter;
                    var elementFilter2 = elementFilterList.ElementAt(1) as ElementCategoryFilter;

                    var testElementFilter = new LogicalOrFilter(elementFilter1, elementFilter2);
                    allElements = filteredElementCollector.WherePasses(testElementFilter).WhereElementIsNotElementType().ToElements();
                }
                else
                {
                    var testElementFilter = new LogicalOrFilter(elementFilterList);
                    allElements = filteredElementCollector.WherePasses(testElementFilter).WhereElementIsNotElementType().ToElements();
                }
            }
            else if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyDQ)
            {
                var elementFilter1 = elementFilterList.ElementAt(0) as ElementCategoryFilter;
                allElements = filteredElementCollector.WherePasses(elementFilter1).WhereElementIsNotElementType().ToElements();
            }

            // DeleteTags returns early for elements with no stored data, so running it on every
            // collected element is harmless for untagged ones.
            foreach (var item in allElements)
            {
                DeleteTags(doc, item);
            }
        }

        public void DeletOldDetailCurve(Document doc, Element elem)
        {
            // The name is "HYRangeDetailID" plus the category name and a bracketed suffix, so each
            // category keeps its own id list; elem.Category must not be null here.
            var parameter = GetParameter(elem, ("HYRangeDetailID" + elem.Category.Name+"("+"平"+")"));

            if (parameter != null && parameter.HasValue)
            {
                // Empty entries are dropped, so "123,,456" yields only "123" and "456".
                char[] separator = { ',' };
                //把所有的存储的id（分块存放的为一个字符串的id）取出 删除轮廓线图元
                foreach (var item in parameter.AsString().Split(separator, StringSplitOptions.RemoveEmptyEntries).ToList())
                {
                    // For every stored id a fresh collector of all CurveElement instances is
                    // scanned, comparing ids as strings, so the cost grows with stored ids times
                    // curves in the document.
                    foreach (var detailCurveId in new FilteredElementCollector(doc).OfClass(typeof(CurveElement)).ToElementIds())
                    {
                        if (detailCurveId.ToString().Equals(item))
                        {
                            using (SubTransaction t = new SubTransaction(doc))
                            {
                                t.Start();
                                doc.Delete(detailCurveId);
                                t.Commit();
                                // Leaves the inner loop once the matching curve is deleted, since
                                // one id can match only one element.
                                break;

                            }
                        }
                    }
                }


                // Clearing the stored list after deletion keeps a later call from looking for
                // curves that are already gone.
                GetParameter(elem, ("HYRangeDetailID" + elem.Category.Name + "(" + "平" + ")")).Set("");
            }
        }

        /// <summary>
        /// Returns the first parameter with this name, or null when the element has none.
        /// </summary>
        private Parameter GetParameter(Element element,  string parameterName)
        {
            Parameter parameter = null;
            var parameters = element.GetParameters(parameterName);
            if (parameters.Count !=0)
            {
                parameter = parameters.ElementAt(0);
            }
           return parameter;
        }



        /// <summary>
        /// 删除模型和标记
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="element"></param>
        public void DeleteTags(Document doc, Element element)
        {
            // If the schema for this GUID is not registered in the session, nothing was ever
            // stored, so there is nothing to delete.
            Guid guid = new Guid("3F227907-3B25-440E-9D0F-66F2FE91A354");
            if (Schema.Lookup(guid) == null)
            {
                return;
            }
            Entity entity;
            //在链接文件中只有项目文件里的元素才能保存上，所以会弹出无法获取对象
            if (element.Document.IsLinked)
            {
                // For elements from a linked document the entity is read from the host document's
                // active view instead of from the element.
                entity = doc.ActiveView.GetEntity(Schema.Lookup(guid));
            }
            else
            {
                entity = element.GetEntity(Schema.Lookup(guid));
            }
           
            // An element carrying no data for this schema gives an entity whose Schema is null,
            // which ends the method.
            if (entity.Schema == null)
            {
                return;
            }
            string tagElementIds = entity.Get<string>(Schema.Lookup(guid).GetField("tagElementID"));
            if (string.IsNullOrEmpty(tagElementIds))
            {
                return;
            }
 
            // Ids are separated by '@': "101@102@" gives 101 and 102; parts that are not integers,
            // and ids that no longer resolve to an element, are skipped.
            char[] separator = { '@' };
            foreach (string tagElementId in tagElementIds.Split(separator, StringSplitOptions.RemoveEmptyEntries))
            {
                if (int.TryParse(tagElementId, out int variable))
                {
                    ElementId id = new ElementId(variable);
                    Element tagElement = doc.GetElement(id);
                    if (tagElement != null)
                        doc.DeleteElement(tagElement);
                }
            }

        }
    }
}
