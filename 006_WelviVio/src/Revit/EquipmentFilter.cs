/*
 * Accepts only family instances in the mechanical equipment or plumbing fixture categories when
 * the user picks elements in Revit; names are not checked, and reference picks are always refused.
 */
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 过滤设备和卫生器具
    public class EquipmentFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // Elements that are not family instances fail here before their category is read, so
            // pipes and ducts are rejected whatever their category.
            if (elem is FamilyInstance)
            {
                BuiltInCategory tempCategory = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if ((int)BuiltInCategory.OST_MechanicalEquipment == (int)tempCategory ||
                    (int)BuiltInCategory.OST_PlumbingFixtures == (int)tempCategory)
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
