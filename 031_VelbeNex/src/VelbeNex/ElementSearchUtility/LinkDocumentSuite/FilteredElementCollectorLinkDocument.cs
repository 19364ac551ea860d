/*
 * Runs an element search across a host document and its linked documents, giving
 * BaseLinkDocumentResultBean hits that can be enumerated. Native filters added through WherePass
 * and its shortcuts are ANDed into one filter. The first such call collects through
 * LinkDocumentUtility with SearchAllFilteredElement as callback; once results exist, later calls
 * re-check them instead of searching again, so the results only narrow. Bounding-box, solid,
 * custom and level limits are stored and join the next refresh. While no native filter exists
 * nothing is searched and enumeration is empty, and GetAllElement searches with an all-matching
 * filter while leaving the cached results as they were.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;
using ZalreNor.Math;
using TransformedFilters;
using LinkFilterTransforms;
using LinkFilterWrappers;

namespace VelbeNex.ElementSearchUtility.LinkDocumentSuite
{
    public class FilteredElementCollectorLinkDocument : IEnumerable<BaseLinkDocumentResultBean>
    {
        #region 实例变量相关

        /// <summary>
        /// 主文档的内存
        /// </summary>
        private Document document;

        /// <summary>
        /// 查询搜索的到的内容
        /// </summary>
        private List<BaseLinkDocumentResultBean> lstResult;

        /// <summary>
        /// Revit自己的搜索过滤器
        /// </summary>
        private ElementFilter filterElement;

        /// <summary>
        /// 记录Revit原生的类型过滤结果
        /// </summary>
        private ElementFilter filterElementIsTypeReverit;

        /// <summary>
        /// 记录非Revit原生的类型限制条件的搜索条件
        /// </summary>
        private List<ElementFilter> lstNoNativeFilter;

        /// <summary>
        /// 标记是否使用和Level的偏离搜索
        /// </summary>
        private bool ifUseOffsetLevel;

        /// <summary>
        /// 记录和标高的偏移数值
        /// </summary>
        private double offsetLevelValue;

        /// <summary>
        /// 使用的标高限高容差
        /// </summary>
        private double offsetToleranceLevelValue;

        /// <summary>
        /// 开发者自己定义的过滤内容
        /// </summary>
        private CustomGetElementFilter myCustomFilter;

        #endregion

        #region 限制可见性，过滤条件的内容

        /// <summary>
        /// 获取点包含过滤条件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument AddViewLimit(BoundingBoxContainsPointFilter input)
        {
            // Before any native filter exists the bounding-box filter is only stored; it takes
            // effect on the first WherePass call.
            SetFilterPassNative(input);
            return this;
        }

        /// <summary>
        /// 相交过滤条件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument AddViewLimit(BoundingBoxIntersectsFilter input)
        {
            SetFilterPassNative(input);
            return this;
        }

        /// <summary>
        /// 完全处于其中的设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument AddViewLimit(BoundingBoxIsInsideFilter input)
        {
            SetFilterPassNative(input);
            return this;
        }

        /// <summary>
        /// 判断元素是否相交的过滤条件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument AddViewLimit(ElementIntersectsSolidFilter input)
        {
            SetFilterPassNative(input);
            return this;
        }


        /// <summary>
        /// 自己增加的过滤器，用于Revit原生的没有过滤，让用户自己定义的
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument AddCustomLimit(CustomGetElementFilter inputDelegate)
        {
            // Only one delegate is kept, so a second call replaces the first; it is handed to
            // TransformedLinkFilterSet on every refresh.
            this.myCustomFilter = inputDelegate;
            SetRefreshNativeFilter();
            return this;
        }

        /// <summary>
        /// 设置搜索的类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument OfCategory(BuiltInCategory inputCategory)
        {
            ElementCategoryFilter useFilter = new ElementCategoryFilter(inputCategory);
            this.WherePass(useFilter);
            return this;
        }

        /// <summary>
        /// 使用Revit原生的类型过滤器
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument OfCalss(Type inputType)
        {
            // A null type throws ArgumentNullException and leaves the filters unchanged.
            if (null != inputType)
            {
                ElementClassFilter useFilter = new ElementClassFilter(inputType);
                this.WherePass(useFilter);
                return this;
            }
            else
            {
                throw new ArgumentNullException();
            }

        }

        /// <summary>
        /// 设置获取类型元素
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument WhereElementIsElementType()
        {
            // With inverted set to false, ElementIsElementTypeFilter passes element types;
            // WhereElementIsNotElementType below uses true to pass instances instead.
            ElementIsElementTypeFilter useFilter = new ElementIsElementTypeFilter(false);
            this.WherePass(useFilter);
            return this;
        }

        /// <summary>
        /// 检索不是类型元素的内容（也就是实例元素）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument WhereElementIsNotElementType()
        {
            ElementIsElementTypeFilter useFilter = new ElementIsElementTypeFilter(true);
            this.WherePass(useFilter);
            return this;
        }

        /// <summary>
        /// 设置点参数化过滤器
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument WherePass(ElementFilter filter)
        {
            // Each call ANDs the new filter onto the existing one and then refreshes. The first
            // call collects from the documents, and later calls filter the cached results.
            // Example: OfCategory then OfCalss leaves LogicalAnd(category, class), and the second
            // call only tests the hits the first one found.
            if (null != filter)
            {
                SetFilterBetWeenAnd(filter);
                RefreshNativeFilter(this.filterElement);
                return this;
            }
            else
            {
                throw new ArgumentNullException();
            }

        }

        /// <summary>
        /// 设置和标高相关的限制条件(限制该元素是否处于指定值下方的限制条件)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument SetLevelLimit(Level limitLevel, double useTolerance = 0)
        {
            if (null == limitLevel)
            {
                throw new ArgumentNullException();
            }
            // Uses the level's Elevation as is.
            return SetLevelLimit(limitLevel.Elevation, useTolerance);
        }

        /// <summary>
        /// 设置和标高相关的限制条件,直接输入标高数值(限制该元素是否处于指定值下方的限制条件)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument SetLevelLimit(double useLevelLimit, double useTolerance = 0)
        {
            // The limit is stored even with no native filter yet. If a filter exists, the refresh
            // re-checks the current results, so a second call narrows the list already cut by the
            // first.
            ifUseOffsetLevel = true;
            this.offsetLevelValue = useLevelLimit;
            this.offsetToleranceLevelValue = useTolerance;
            if (null != this.filterElement)
            {
                RefreshNativeFilter(this.filterElement);
            }
            return this;
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// 设置要查询的主文档
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilteredElementCollectorLinkDocument(Document inputDoc)
        {
            // 初始化
            this.filterElementIsTypeReverit = new LogicalOrFilter(new ElementIsElementTypeFilter(true), new ElementIsElementTypeFilter(false));
            this.lstNoNativeFilter = new List<ElementFilter>();
            this.document = inputDoc;
        }
        #endregion

        /// <summary>
        /// 获取所有搜索到的元素
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<BaseLinkDocumentResultBean> GetAllElement()
        {
            // Swaps the cached results out so RefreshNativeFilter takes its first-search path,
            // then puts them back; the new list is returned and the cache is left as before. The
            // extra filters, custom delegate and level limit still take part, because the refresh
            // always includes them.
            var cachList = lstResult;
            lstResult = null;
            // This filter ORs element types with non-types, so it passes every element and only
            // the other limits narrow the search.
            RefreshNativeFilter(this.filterElementIsTypeReverit);
            var useResultRO = this.lstResult;
            lstResult = cachList;
            return useResultRO;
        }

        /// <summary>
        /// 枚举获取内容
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator<BaseLinkDocumentResultBean> GetEnumerator()
        {
            // Before the first search no results exist, so an empty list's enumerator is returned
            // rather than null.
            if (null != this.lstResult)
            {
                return this.lstResult.GetEnumerator();
            }
            else
            {
                List<BaseLinkDocumentResultBean> l = new List<BaseLinkDocumentResultBean>();
                return l.GetEnumerator();
            }

        }

        /// <summary>
        /// 直接转换成集合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<BaseLinkDocumentResultBean> ToBeans()
        {
            // Returns the cached list itself, not a copy, so changes made by the caller affect
            // later refreshes and enumeration.
            if (null != lstResult)
            {
                return lstResult;
            }
            else
            {
                return new List<BaseLinkDocumentResultBean>();
            }
        }

        /// <summary>
        /// 获取枚举
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            if (null != this.lstResult)
            {
                return this.lstResult.GetEnumerator();
            }
            else
            {
                List<BaseLinkDocumentResultBean> l = new List<BaseLinkDocumentResultBean>();
                return l.GetEnumerator();
            }
        }

        /// <summary>
        /// 试探条件限制内容，获取处于对应Z值的内容
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<BaseLinkDocumentResultBean> GetExactZValueElement(List<BaseLinkDocumentResultBean> inputSeletionData, double checkZ, double offsetTolerance)
        {
            // Keeps results whose vertical extent covers checkZ, within offsetTolerance as
            // MathUtility judges it. Both Z values are first shifted by
            // CalculateTransformEffectOnZ of the result's total transform.
            if (null == inputSeletionData)
            {
                return new List<BaseLinkDocumentResultBean>();
            }
            Transform useTotalTransform = null;
            BoundingBoxXYZ boundingBoxXYZ = null;
            Level seletionLevel = null;
            double currentMaxZ = 0.0;
            double currentMinZ = 0.0;
            List<BaseLinkDocumentResultBean> filterResult = new List<BaseLinkDocumentResultBean>();
            foreach (var var in inputSeletionData)
            {
                // 获取总变换内容
                useTotalTransform = null;
                // The per-item variables are reset so a value from the previous element cannot
                // carry into this one.
                boundingBoxXYZ = null;
                seletionLevel = null;
                useTotalTransform = var.GetTotalTransform();
                // Passing null asks for the model bounding box; elements without one fall back to
                // their level.
                boundingBoxXYZ = var.UseElement.get_BoundingBox(null);
                // Without a bounding box, an element passes only if its level elevation plus the
                // shift equals checkZ within the tolerance; with no readable level it is dropped.
                if (null == boundingBoxXYZ)
                {
                    seletionLevel = GetSelectedLevel(var.UseElement);
                    if (null != seletionLevel)
                    {
                        if (MathUtility.IsEqual(seletionLevel.Elevation + LinkDocumentUtility.CalculateTransformEffectOnZ(useTotalTransform), checkZ, offsetTolerance))
                        {
                            filterResult.Add(var);
                            continue;
                        }
                    }
                }
                else
                {
                    currentMaxZ = boundingBoxXYZ.Max.Z;
                    currentMinZ = boundingBoxXYZ.Min.Z;
                    currentMaxZ = currentMaxZ + LinkDocumentUtility.CalculateTransformEffectOnZ(useTotalTransform);
                    currentMinZ = currentMinZ + LinkDocumentUtility.CalculateTransformEffectOnZ(useTotalTransform);
                    // Rejects the element if its top is below checkZ or its bottom above it.
                    // Example: a box from 0 to 10 shifted by 3 spans 3 to 13, so checkZ 12 keeps
                    // it and checkZ 15 drops it.
                    if (!(MathUtility.LessThan(currentMaxZ, checkZ, offsetTolerance) || MathUtility.LessThan(checkZ, currentMinZ, offsetTolerance)))
                    {
                        filterResult.Add(var);
                        continue;
                    }
                }
            }
            return filterResult;
        }

        /// <summary>
        /// 开始设置添加过滤器
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFilterPassNative(ElementFilter filter)
        {
            // The extra filter is kept and rejoins every later refresh, so its test is repeated
            // each time.
            this.lstNoNativeFilter.Add(filter);
            SetRefreshNativeFilter();
        }

        /// <summary>
        /// 刷新本地代替的搜索
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetRefreshNativeFilter()
        {
            if (null != this.filterElement)
            {
                RefreshNativeFilter(this.filterElement);
            }
        }

        /// <summary>
        /// 添加要启动的过滤器
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFilterBetWeenAnd(ElementFilter filter)
        {
            // Filters chain as nested LogicalAndFilter objects with the newest on the outside;
            // none can be removed.
            if (null == this.filterElement)
            {
                this.filterElement = filter;
            }
            else
            {
                LogicalAndFilter useFilter = new LogicalAndFilter(this.filterElement, filter);
                this.filterElement = useFilter;
            }
        }

        /// <summary>
        /// 使用信的过滤器进行过滤内容
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshNativeFilter(ElementFilter filter)
        {
            if (null == filter)
            {
                return;
            }
            // 构成用于搜索的填充
            System.Collections.Generic.List<WrapperFilterAssit> filterAssits = new List<WrapperFilterAssit>();
            // The combined native filter goes in marked false and each extra filter marked true.
            // The set receives no transform and the scope's own transform is null, so any later
            // transform comes only from WithInverseTransform.
            filterAssits.Add(new WrapperFilterAssit(filter, false));
            foreach (var var in this.lstNoNativeFilter)
            {
                filterAssits.Add(new WrapperFilterAssit(var, true));
            }
            TransformedLinkFilterSet useSetter = new TransformedLinkFilterSet(filterAssits, null, this.myCustomFilter);
            TransformedFilterScope useFilter = new TransformedFilterScope(filter, useSetter, null);
            // 下面开始搜索元素
            if (null == this.lstResult)
            {
                // The first search walks the host and its links through the callback. The level
                // limit is applied on this pass as well as on later ones.
                this.lstResult = LinkDocumentUtility.CollectLinkedResults(this.document, useFilter, new CollectElementsCallback(SearchAllFilteredElement), false);
                if (this.ifUseOffsetLevel && null != this.lstResult)
                {
                    this.lstResult = GetExactZValueElement(this.lstResult, this.offsetLevelValue, this.offsetToleranceLevelValue);
                }
            }
            else
            {
                // 执行过滤
                List<BaseLinkDocumentResultBean> inputResult = new List<BaseLinkDocumentResultBean>();
                ElementFilter checkFilter;
                foreach (var var in this.lstResult)
                {
                    // When the set reports it needs filtering, the scope is composed with the
                    // inverse of this result's total transform and the filter is rebuilt from
                    // that; otherwise the plain combined filter is used.
                    if (useFilter.IsTransformed())
                    {
                        var useTransform = var.GetTotalTransform();
                        // A null total transform is passed through unchanged, which
                        // ComposeTransform treats as no transform.
                        if (null != useTransform)
                        {
                            useTransform = useTransform.Inverse;
                        }
                        checkFilter = useFilter.WithInverseTransform(useTransform).BuildFilter();
                    }
                    else
                    {
                        checkFilter = useFilter.BuildFilter();
                    }
                    // Results with no element are dropped rather than tested.
                    if (null != var.UseElement)
                    {
                        if (checkFilter.PassesFilter(var.UseElement))
                        {
                            inputResult.Add(var);
                        }
                    }
                }

                // The level limit is applied after the native filter, on the narrowed list.
                if (this.ifUseOffsetLevel)
                {
                    inputResult = GetExactZValueElement(inputResult, this.offsetLevelValue,this.offsetToleranceLevelValue);
                }
                this.lstResult = inputResult;
            }
        }

        /// <summary>
        /// 获取所有过滤的文档
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Element> SearchAllFilteredElement(Document inputDocument, object inputObj)
        {
            // 判断给进来的是什么内容
            ElementFilter useFilterElement;

            // The callback accepts only the scope built in RefreshNativeFilter; any other object
            // throws ArgumentException.
            if (inputObj is TransformedFilterScope)
            {
                useFilterElement = (inputObj as TransformedFilterScope).BuildFilter();
            }
            else
            {
                throw new ArgumentException();
            }
            // Runs a standard collector on whatever document the link walk hands in, so the same
            // callback serves the host and each linked document.
            var useCollector = new FilteredElementCollector(inputDocument);
            useCollector.WherePasses(useFilterElement);
            return useCollector.ToElements();
        }


        /// <summary>
        /// 抓取元素的标高
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Level GetSelectedLevel(Element input)
        {
            Level result = null;
            try
            {
                // Any exception from the lookup, and any LevelId that does not resolve to a Level,
                // yields null, which the level check treats as no match.
                result = input.Document.GetElement(input.LevelId) as Level;
            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }
    }
}
