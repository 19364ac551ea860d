/*
 * Lets a Revit pick accept only family instances in the plumbing fixture category whose family
 * name contains "卫生器具_卫生器具"; every other element and every reference is refused.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 过滤地漏
    public class FloorDrainFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                // Both conditions must hold. String.Contains is ordinal and case-sensitive, so the
                // text may appear anywhere in the family name but must match exactly.
                if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PlumbingFixtures && 
                    (elem as FamilyInstance).Symbol.Family.Name.Contains("卫生器具_卫生器具"))
                {
                    return true;
                }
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
