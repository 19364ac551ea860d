/*
 * Accepts pipes, and plumbing-fixture family instances whose family name contains "卫生器具_卫生器具", in
 * a Revit pick; references and all other elements are refused.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 过滤水管和地漏
    public class PipeAndFloorDrainFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // The instance branch is tested first. A Pipe is not a FamilyInstance, so pipes reach
            // the else-if and pass with no further check, while instances that fail the category
            // or name test fall through to false.
            if (elem is FamilyInstance)
            {
                if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PlumbingFixtures &&
                    (elem as FamilyInstance).Symbol.Family.Name.Contains("卫生器具_卫生器具"))
                {
                    return true;
                }
            }
            else if (elem is Pipe)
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
