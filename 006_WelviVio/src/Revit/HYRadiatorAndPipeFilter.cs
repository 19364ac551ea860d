/*
 * Accepts any element whose category is pipes or mechanical equipment during a Revit pick; the
 * category is compared as an integer with no type test, and reference picks are refused.
 */
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    // 过滤水管和机械设备
    public class HYRadiatorAndPipeFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            BuiltInCategory tempCategory = (BuiltInCategory)elem.Category.Id.IntegerValue;
            // Pipe fittings and pipe accessories have their own categories, so they fail this test
            // even though they belong to piping.
            if ((int)BuiltInCategory.OST_PipeCurves == (int)tempCategory || (int)BuiltInCategory.OST_MechanicalEquipment == (int)tempCategory)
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
