/*
 * Selection filter that accepts only detail lines whose extensible-storage data marks them as
 * support information, and never accepts references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Runtime.CompilerServices;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// 支吊架选择过滤器
    /// </summary>
    public class DetailLineFilter : ISelectionFilter
    {
        /// <summary>
        /// 允许选择
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // A null element or any element that is not a DetailLine is rejected before the
            // storage lookup.
            var detailLine = elem as DetailLine;
            if (detailLine == null)
            {
                return false;
            }
            bool isSupportInfo = false;
            ElementId pipeId;
            System.Collections.Generic.IEnumerable<ElementId> ids;
            // Both conditions must hold: the lookup must succeed and its flag must mark support
            // info. The pipe id and linked ids it returns are not used here.
            bool isAddIn = ExtensibleStorageManager.TryGetElementLinks(elem, out isSupportInfo, out pipeId, out ids);
            return isAddIn && isSupportInfo;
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
