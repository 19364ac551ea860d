/*
 * Holds one combined filter together with a TransformedLinkFilterSet and an optional transform,
 * and decides which filter a search should use. That is either the stored filter as given, or one
 * the set rebuilds when it reports that filtering is needed. WithInverseTransform derives a new
 * scope rather than changing this one, so the single scope built per refresh can be reused for
 * every cached result.
 */
using System;

using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

using Transforms;
using LinkFilterTransforms;

namespace TransformedFilters
{
    internal class TransformedFilterScope : ScopedFilterBase
    {
        /// <summary>
        /// 用于依次搜索
        /// </summary>
        private ElementFilter useFilter;

        /// <summary>
        /// 设置过滤的辅助类
        /// </summary>
        private TransformedLinkFilterSet setAssit;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal TransformedFilterScope(ElementFilter inputFilter, TransformedLinkFilterSet setAssit, Transform transform) : base(transform)
        {
            // 初始化
            if (null == inputFilter || null == setAssit)
            {
                // Both the filter and the set are required, since BuildFilter may return either of
                // them; the transform may be null.
                throw new ArgumentNullException();
            }
            this.useFilter = inputFilter;
            this.setAssit = setAssit;
        }

        /// <summary>
        /// 用于逆向变换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal TransformedFilterScope WithInverseTransform(Transform inputTransform)
        {
            // The caller passes the inverse already computed; this method only composes it into a
            // new set and a new scope.
            var tempAssit = this.setAssit.WithTransform(inputTransform);
            var tempTransform = ComposeTransform(inputTransform);
            return new TransformedFilterScope(this.useFilter, tempAssit, tempTransform);

        }

        /// <summary>
        /// 获取最佳过滤器
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override ElementFilter BuildFilter()
        {
            if (!this.IsTransformed())
            {
                return this.useFilter;
            }
            else
            {
                return this.setAssit.BuildFilter();
            }
        }

        /// <summary>
        /// 直接检验是不是进行了变化
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsTransformed()
        {
            return this.setAssit.RequiresFiltering;
        }
    }

}
