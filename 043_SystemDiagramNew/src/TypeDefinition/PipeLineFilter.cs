/*
 * Selection filter that accepts detail lines that their extensible-storage data identifies as pipe
 * curves, and never accepts references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Runtime.CompilerServices;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// 管线选择过滤器
    /// </summary>
    public class PipeLineFilter : ISelectionFilter
    {
        /// <summary>
        /// 允许选择
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // The exact type check runs first, so the cast below cannot give null. A null element
            // would throw at GetType.
            if (typeof(DetailLine) != elem.GetType())
            {
                return false;
            }
            return ExtensibleStorageManager.IsPipeDetailCurve(elem as DetailLine);
        }
        /// <summary>
        /// 允许引用
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
}
