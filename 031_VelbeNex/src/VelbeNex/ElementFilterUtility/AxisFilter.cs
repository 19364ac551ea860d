/*
 * Restricts interactive selection to grid elements, single or multi-segment, picked as whole
 * elements.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VelbeNex.ElementFilterUtility
{
    /// <summary>
    /// 选择轴线过滤
    /// </summary>
    public class AxisFilter : ISelectionFilter
    {
        #region Implement ISelectionFilter methods

        /// <summary>
        /// 允许相应的元素
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual bool AllowElement(Element elem)
        {
            // The check compares exact types: Grid and MultiSegmentGrid pass, while subclasses and
            // all other elements do not. The method is virtual, so a derived filter can replace
            // this test.
            if (typeof(Grid) == elem.GetType())
            {
                return true;
            }
            else if (typeof(MultiSegmentGrid) == elem.GetType())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 允许选择参照
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ pos)
        {
            // Reference picks are refused, so selection works on whole elements only.
            return false;
        }

        #endregion
    }
}
