/*
 * Selection filter that accepts elements whose runtime type is exactly Duct, and never accepts
 * references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Runtime.CompilerServices;
using Mechanical = Autodesk.Revit.DB.Mechanical;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// 风管、风管管件过滤器
    /// </summary>
    public class DuctFilter : ISelectionFilter
    {
        /// <summary>
        /// 允许选择
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // This is exact type equality, not an "is" test, so types derived from Duct and all
            // other elements fail. A null element would throw here instead of returning false.
            return typeof(Mechanical.Duct) == elem.GetType();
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
