/*
 * Pairs an element filter with a flag telling whether it is one of the extra filters.
 * RefreshNativeFilter wraps its combined native filter with false and each bounding-box or solid
 * filter with true, then hands the list to TransformedLinkFilterSet. Both values are fixed at
 * construction, since their setters are private.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace LinkFilterWrappers
{
    /// <summary>
    /// 要启动的链接对应的过滤器对象
    /// </summary>
    internal class WrapperFilterAssit
    {
        private ElementFilter filterObj;

        private bool isAdditional;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ElementFilter GetFilter()
        {
            return filterObj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFilter(ElementFilter value)
        {
            filterObj = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool GetIsAdditional()
        {
            return isAdditional;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetIsAdditional(bool value)
        {
            isAdditional = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal WrapperFilterAssit(ElementFilter filter = null, bool noNativeFilter = false)
        {
            SetFilter(filter);
            SetIsAdditional(noNativeFilter);
        }
    }

}
