/*
 * Wraps one Revit document and builds element queries over it: collectors scoped to a view or to
 * the whole model, optional category narrowing from fixed category names, parameter-value
 * matching, pipe-type and duct-fitting listings, and geometric intersection checks.
 * GetFilterByCondition is the central query. Both parameter lookups call it with no names and no
 * view, so they scan the broad model-wide set from GetAllElementSet. The stored document is never
 * reassigned, so every instance query runs against the document given at construction. Only the
 * two static intersection methods take their document as an argument, so they can also search
 * linked documents.
 */
namespace WelviVio.Revit
{
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Plumbing;

    /// <summary>
    /// 筛选Element
    /// </summary>
    public class HYSystemElementFilter
    {
        /// <summary>
        /// Document
        /// </summary>
        private readonly Document document;

        /// <summary>
        /// 源构造方法
        /// </summary>
        /// <param name="document">Document</param>
        public HYSystemElementFilter(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// 获得当前视图中包含的图元
        /// </summary>
        /// <returns>当前视图中包含的图元</returns>
        public FilteredElementCollector GetActiveViewElemSet()
        {
            // ActiveView is read on every call, so the scope follows whichever view is active at
            // call time, not at construction.
            return new FilteredElementCollector(this.document, this.document.ActiveView.Id);
        }

        /// <summary>
        /// 获得指定视图中包含的图元
        /// </summary>
        /// <param name="view">指定视图</param>
        /// <returns>指定视图中的图元</returns>
        public FilteredElementCollector GetActiveViewElemSet(View view)
        {
            return new FilteredElementCollector(this.document, view.Id);
        }

        /// <summary>
        /// 获得当前文件中的所有元素
        /// </summary>
        /// <returns>当前模型中的所有元素</returns>
        public FilteredElementCollector GetAllElementSet()
        {
            // Builds one OR filter: an element is kept if it matches any listed category or is a
            // FamilyInstance or HostObject. This gives a broad "model content" set rather than
            // literally every element, and it is not limited to any view.
            var familyInstanceFilter = new ElementClassFilter(typeof(FamilyInstance));
            var hostObjectFilter = new ElementClassFilter(typeof(HostObject));
            var elementFilterList = new List<ElementFilter>();
            var elementCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_Stairs);
            elementFilterList.Add(elementCategoryFilter);

            elementCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_StairsRailing);
            elementFilterList.Add(elementCategoryFilter);

            elementCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_Ramps);
            elementFilterList.Add(elementCategoryFilter);
            elementCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_RoomSeparationLines);
            elementFilterList.Add(elementCategoryFilter);

            elementCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_MEPSpaceSeparationLines);
            elementFilterList.Add(elementCategoryFilter);
            elementCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_Lines);
            elementFilterList.Add(elementCategoryFilter);
            elementCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_GenericModel);
            elementFilterList.Add(elementCategoryFilter);
            elementCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_RvtLinks);
            elementFilterList.Add(elementCategoryFilter);
            elementFilterList.Add(familyInstanceFilter);
            elementFilterList.Add(hostObjectFilter);
            var elementLogicalOrFilter = new LogicalOrFilter(elementFilterList);

            // WherePasses changes this collector in place, so the returned object already carries
            // the OR filter.
            var intaableElementsNeSet = new FilteredElementCollector(this.document);
            intaableElementsNeSet.WherePasses(elementLogicalOrFilter);
            return intaableElementsNeSet;
        }

        /// <summary>
        /// 获得指定Category的图元集
        /// </summary>
        /// <param name="bICategory">指定的Category</param>
        /// <returns>指定Category的图元集</returns>
        public IList<Element> GetSpecElementSet(BuiltInCategory bICategory)
        {
            // Scoped to the active view; ToList materializes the result immediately, unlike the
            // collector-returning methods here.
            var viewElementSet = new FilteredElementCollector(this.document, this.document.ActiveView.Id);
            return viewElementSet.OfCategory(bICategory).ToList();
        }

        /// <summary>
        /// 获得对象的过滤器
        /// </summary>
        /// <param name="bICategory">指定的Category</param>
        /// <returns>对象的过滤器</returns>
        public FilteredElementCollector GetElementsByBICategory(BuiltInCategory bICategory)
        {
            // Whole-document and lazy: the caller gets a collector it can keep narrowing before it
            // is enumerated.
            var fec = new FilteredElementCollector(this.document);
            fec.OfCategory(bICategory);
            return fec;
        }

        /// <summary>
        /// 获得指定Category的BuiltInCategory集
        /// </summary>
        /// <param name="builtInCategoryNames">指定的Category</param>
        /// <returns>指定Category的BuiltInCategory集</returns>
        private IList<BuiltInCategory> GetVisibleCategorys(IList<string> builtInCategoryNames)
        {
            // Maps fixed category names to BuiltInCategory values. Unrecognized names are skipped
            // silently, and repeated names add repeated entries. A null or empty input gives an
            // empty list, which GetFilterByCondition treats as "no narrowing".
            IList<BuiltInCategory> buiList = new List<BuiltInCategory>();
            if (builtInCategoryNames == null || builtInCategoryNames.Count <= 0)
            {
                return buiList;
            }

            foreach (var builtInCategoryName in builtInCategoryNames)
            {
                switch (builtInCategoryName)
                {
                    case "管道":
                        buiList.Add(BuiltInCategory.OST_PipeCurves);
                        break;
                    case "管道管件":
                        buiList.Add(BuiltInCategory.OST_PipeFitting);
                        break;
                    case "管道附件":
                        buiList.Add(BuiltInCategory.OST_PipeAccessory);
                        break;
                    case "风管":
                        buiList.Add(BuiltInCategory.OST_DuctCurves);
                        break;
                    case "风管管件":
                        buiList.Add(BuiltInCategory.OST_DuctFitting);
                        break;
                    case "风管附件":
                        buiList.Add(BuiltInCategory.OST_DuctAccessory);
                        break;
                    case "风管末端":
                        buiList.Add(BuiltInCategory.OST_DuctTerminal);
                        break;
                    case "卫浴装置":
                        buiList.Add(BuiltInCategory.OST_PlumbingFixtures);
                        break;
                    case "机械设备":
                        buiList.Add(BuiltInCategory.OST_MechanicalEquipment);
                        break;
                    case "喷头":
                        buiList.Add(BuiltInCategory.OST_Sprinklers);
                        break;
                    case "管段":
                        // The pipe segment category is added only when GetPipeSegments does not
                        // report INVALID; the method is called again to get the value that is
                        // added.
                        if (UnifiedModified.GetPipeSegments() != BuiltInCategory.INVALID)
                        {
                            buiList.Add(UnifiedModified.GetPipeSegments());
                        }

                        break;
                    case "附加类别1":
                        // These two entries are added by raw numeric value cast to BuiltInCategory
                        // rather than by a named enum member.
                        buiList.Add((BuiltInCategory)(-2008105));
                        break;
                    case "附加类别2":
                        buiList.Add((BuiltInCategory)(-2000700));
                        break;
                }
            }

            return buiList;
        }

        /// <summary>
        /// 获得依照Category
        /// </summary>
        /// <param name="listStr">Category列表</param>
        /// <param name="visible">是否可见</param>
        /// <param name="view">指定视图</param>
        /// <returns>指定名称的视图集</returns>
        public FilteredElementCollector GetFilterByCondition(IList<string> listStr, bool visible, View view)
        {
            // When visible is true, the scope is the given view, or the active view when view is
            // null. When visible is false, the scope is the model-wide OR set from
            // GetAllElementSet, and view is ignored.
            FilteredElementCollector snGridInFilter = null;
            if (visible)
            {
                if (view != null)
                {
                    snGridInFilter = this.GetActiveViewElemSet(view);
                }
                else
                {
                    snGridInFilter = this.GetActiveViewElemSet();
                }
            }
            else
            {
                snGridInFilter = this.GetAllElementSet();
            }

            // 用BuiltInCategory得到的元素会和过滤的条件一致
            if (listStr == null || listStr.Count <= 0)
            {
                return snGridInFilter;
            }

            var buiList = this.GetVisibleCategorys(listStr);
            // If none of the names were recognized, narrowing is skipped. Unknown names therefore
            // widen the result to the whole scope instead of producing an empty result.
            if (buiList.Count <= 0)
            {
                return snGridInFilter;
            }

            IList<ElementFilter> builtInCategoryFilter = new List<ElementFilter>();
            foreach (var builtInCategory in buiList)
            {
                var fiter = new ElementCategoryFilter(builtInCategory);
                builtInCategoryFilter.Add(fiter);
            }

            // Elements must match at least one requested category. Combined with the scope, the
            // effect is scope AND (category1 OR category2 ...). For example, names for pipes and
            // ducts in a view return the pipes and ducts visible in that view.
            var builtInCatefory = new LogicalOrFilter(builtInCategoryFilter);
            return snGridInFilter.WherePasses(builtInCatefory);
        }

        /// <summary>
        /// 获得指定参数的ElementSet
        /// </summary>
        /// <param name="biParam">BuiltInParameter</param>
        /// <param name="paramValue">参数值</param>
        /// <returns>指定参数的ElementSet</returns>
        public ElementSet GetElemSetByParamValue(BuiltInParameter biParam, string paramValue)
        {
            var fliterElemSet = this.document.Application.Create.NewElementSet();
            // Scans the model-wide GetAllElementSet scope, so elements outside its categories and
            // classes are never matched, even when they carry the parameter.
            var elementIterator = this.GetFilterByCondition(null, false, null).GetElementIterator();
            elementIterator.Reset();
            while (elementIterator.MoveNext())
            {
                var element = elementIterator.Current;
                if (element == null)
                {
                    continue;
                }

                var paramExiting = element.get_Parameter(biParam);
                if (paramExiting == null)
                {
                    continue;
                }

                // Exact, case-sensitive string equality. A parameter whose AsString returns null
                // only matches when paramValue is also null.
                if (paramExiting.AsString() != paramValue)
                {
                    continue;
                }

                fliterElemSet.Insert(element);
            }

            return fliterElemSet;
        }

        /// <summary>
        /// 获得指定参数的ElementSet
        /// </summary>
        /// <param name="paramName">指定参数名称</param>
        /// <param name="paramValue">与参数名称所对应的参数值</param>
        /// <returns>指定参数的ElementSet</returns>
        public ElementSet GetElemSetByParamValue(string paramName, string paramValue)
        {
            var fliterElemSet = this.document.Application.Create.NewElementSet();
            var elementIterator = this.GetFilterByCondition(null, false, null).GetElementIterator();
            elementIterator.Reset();
            while (elementIterator.MoveNext())
            {
                var element = elementIterator.Current;
                if (element == null)
                {
                    continue;
                }

                // Same scan as the BuiltInParameter overload, but the parameter is looked up by
                // name. The match rules are the same, and elements without that parameter are
                // skipped.
                var paramExiting = element.GetParameter(paramName);
                if (paramExiting == null)
                {
                    continue;
                }

                if (paramExiting.AsString() != paramValue)
                {
                    continue;
                }

                fliterElemSet.Insert(element);
            }

            return fliterElemSet;
        }

        /// <summary>
        /// 获得管道族的不同属别
        /// </summary>
        /// <returns>管道族的不同属别</returns>
        public IList<PipeType> GetPipeTypes()
        {
            IList<PipeType> listPipeType = new List<PipeType>();
            var coll = new FilteredElementCollector(this.document);
            // Collects element types of class PipeType across the document. The as-cast below
            // drops anything that does not convert.
            coll.OfClass(typeof(PipeType));
            var enumerator = coll.GetEnumerator();
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                var t = enumerator.Current as PipeType;
                if (t == null)
                {
                    continue;
                }

                listPipeType.Add(t);
            } 

            return listPipeType;
        }

        /// <summary>
        /// 获得铁制风管连接件族体
        /// </summary>
        /// <returns>铁制风管连接件族体</returns>
        public IList<Element> GetAllDuctFitting()
        {
            var ducts = new FilteredElementCollector(this.document);
            // Restricting to FamilyInstance as well as the duct fitting category leaves out
            // non-instance elements of that category, such as fitting types.
            ducts.OfClass(typeof(FamilyInstance))
                .OfCategory(BuiltInCategory.OST_DuctFitting);
            return ducts.ToElements();
        }

        /// <summary>
        /// 添加管件后获得已添加的管件
        /// </summary>
        /// <param name="listElem1">管件集1</param>
        /// <param name="listElem2">管件集2</param>
        /// <returns>添加管件后已添加的管件</returns>
        public Element GetNewDuctFitting(IList<Element> listElem1, IList<Element> listElem2)
        {
            // Returns the first element of listElem2 whose Id is absent from listElem1, or null
            // when there is none. It compares two snapshots, such as GetAllDuctFitting taken
            // before and after a fitting is placed. Example: ids {1,2} then {1,2,3} returns
            // element 3. Only the first new element is returned, even if several were added. The
            // scan is a nested loop, so the cost grows with the product of the list sizes.
            Element elem = null;
            foreach (var elem2 in listElem2)
            {
                bool isExisted = false;
                foreach (var elem1 in listElem1)
                {
                    if (elem1.Id == elem2.Id)
                    {
                        isExisted = true;
                        break;
                    }
                }

                if (!isExisted)
                {
                    elem = elem2;
                    break;
                }
            }

            return elem;
        }

        /// <summary>
        /// 获得与筛选对象重组的Element的集合
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="elem">Element</param>
        /// <param name="builtInCategory">BuiltInCategory</param>
        /// <returns>与筛选对象重组的Element的集合</returns>
        public static List<Element> GetIntersectElementSet(Document doc, Element elem, BuiltInCategory builtInCategory)
        {
            // Searches the given document first, then each document returned by GetLinkDocuments.
            // Results are concatenated in that order, and nothing records which document an
            // element came from.
            var listAll = new List<Element>();

            // 获取当前文档的Element
            var hostElemSet = GetIntersectElementSetBase(doc, elem, builtInCategory);
            if (hostElemSet != null && hostElemSet.Count > 0)
            {
                listAll.AddRange(hostElemSet);
            }

            var linkedDocs = doc.GetLinkDocuments();
            if (linkedDocs == null)
            {
                return listAll;
            }

            // 获取链接文档的集合
            foreach (var doc1 in linkedDocs)
            {
                if (doc1 == null)
                {
                    continue;
                }

                // The same elem is used as the intersection target for every linked document.
                var customerElem = GetIntersectElementSetBase(doc1, elem, builtInCategory);
                if (customerElem == null || customerElem.Count < 1)
                {
                    continue;
                }

                listAll.AddRange(customerElem);
            }

            return listAll;
        }

        /// <summary>
        /// 获得一个文档中与筛选对象重组的Element的集合
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="elem">Element</param>
        /// <param name="builtInCategory">BuiltInCategory</param>
        /// <returns>与筛选对象重组的Element的集合</returns>
        private static List<Element> GetIntersectElementSetBase(Document doc, Element elem, BuiltInCategory builtInCategory)
        {
            var intersectElem = new List<Element>();
            // A null document gives an empty list rather than an exception, so callers can skip
            // null documents safely.
            if (doc == null)
            {
                return intersectElem;
            }

            var objFit = new FilteredElementCollector(doc);
            // The category filter is applied before the ElementIntersectsElementFilter. Both stay
            // on the same collector, so an element must be in the category and intersect elem to
            // be returned.
            objFit.OfCategory(builtInCategory);
            var eFilter = new ElementIntersectsElementFilter(elem);
            objFit.WherePasses(eFilter);
            intersectElem = objFit.ToList();
            return intersectElem;
        }
    }
}
