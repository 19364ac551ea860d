/*
 * Limits a Revit element pick to duct accessories by comparing each element's category id with the
 * duct accessory category; there is no type check, so any element in that category qualifies.
 */
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 过滤风管附件
    public class DuctAccessoryFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            if ((int)BuiltInCategory.OST_DuctAccessory == elem.Category.Id.IntegerValue)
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
            // All sub-element references, such as faces or edges, are refused.
            return false;
        }
        #endregion
    };
}
