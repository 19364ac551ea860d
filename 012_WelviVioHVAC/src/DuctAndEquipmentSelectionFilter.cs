/*
 * Restricts interactive Revit picking to ducts and mechanical-equipment family instances.
 * AllowElement accepts any Duct, then any FamilyInstance whose category id matches
 * OST_MechanicalEquipment, and rejects everything else.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class DuctAndEquipmentSelectionFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                return true;
            }

            //过滤设备
            if (elem is FamilyInstance)
            {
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
            // Returning false turns down every sub-element reference, so only whole elements can
            // be picked.
            return false;
        }
    }
}
