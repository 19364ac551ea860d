/*
 * Restricts an interactive Revit pick to mechanical equipment family instances: AllowElement
 * checks the type and then the category, and AllowReference refuses every sub-element reference.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    /// <summary>
    /// 盘管风机选择   只选择设备
    /// </summary>
    public class CoilFanSelectionFilter:ISelectionFilter
    {
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                // The category is compared by integer id, so an instance of any family in the
                // mechanical equipment category passes, whatever its name.
                if ((int)BuiltInCategory.OST_MechanicalEquipment == elem.Category.Id.IntegerValue)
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
    }
}
