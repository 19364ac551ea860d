/*
 * Restricts Revit picking to family instances in the mechanical-equipment category. Ducts, other
 * elements and every sub-element reference are rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class EquipmentSelectionFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            //过滤设备
            if (elem is FamilyInstance)
            {
                // The category is matched by its built-in integer id, so any mechanical-equipment
                // family qualifies regardless of its type.
                if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
                {
                    return true;
                }
            }
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
