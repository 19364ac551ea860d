/*
 * Limits Revit picking to ducts and to family instances in the duct-terminal category, with no
 * geometric test. Everything else, including all sub-element references, is refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class DuctAndTerminalSelectionFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                return true;
            }

            //过滤风口
            if (elem is FamilyInstance)
            {
                // The category is compared by integer id, so any duct-terminal family passes
                // whatever its orientation.
                if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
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
