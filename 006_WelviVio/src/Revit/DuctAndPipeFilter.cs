/*
 * Lets a Revit pick accept only pipes and ducts, tested by runtime type rather than by category,
 * and refuses every reference pick.
 */
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 过滤风管和水管
    public class DuctAndPipeFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // Because these are type tests, fittings and accessories are rejected: they are family
            // instances, not Pipe or Duct objects.
            if (elem is Autodesk.Revit.DB.Plumbing.Pipe)//水管
            {
                return true;
            }
            else if (elem is Autodesk.Revit.DB.Mechanical.Duct)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 是否允许选择构件引用
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
        #endregion
    }
}
