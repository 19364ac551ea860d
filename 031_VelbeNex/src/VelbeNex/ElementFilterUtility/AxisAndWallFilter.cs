/*
 * Restricts interactive selection to grids and walls, picked as whole elements.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VelbeNex.ElementFilterUtility
{
    /// <summary>
    /// 选择轴线及墙过滤
    /// </summary>
    public class AxisAndWallFilter : ISelectionFilter
    {
        #region Implement ISelectionFilter methods

        /// <summary>
        /// 允许相应的元素
        /// </summary>
        /// <param name="inputElement"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AllowElement(Element inputElement)
        {
            // The check compares the exact runtime type, so only Grid and Wall objects pass. A
            // subclass of either, or any other element, is rejected.
            if (typeof(Grid) == inputElement.GetType() || typeof(Wall) == inputElement.GetType())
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
            // This always returns false, so picks by reference (faces, edges, points) are refused
            // and only whole elements can be chosen.
            return false;
        }
        #endregion
    }
}
