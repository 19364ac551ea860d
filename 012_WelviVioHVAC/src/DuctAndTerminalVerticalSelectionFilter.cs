/*
 * Filters Revit picking to ducts plus duct terminals whose HVAC connector axis lies flat.
 * Instances of other categories stop at the category check, before any connector lookup.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class DuctAndTerminalVerticalSelectionFilter : ISelectionFilter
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
                if (elem.Category.Id.IntegerValue != (int)BuiltInCategory.OST_DuctTerminal)
                {
                    return false;
                }
                Connector connectors = BradaDor.GetElementConnector(Domain.DomainHvac, elem);
                XYZ regularBasisZ = connectors.CoordinateSystem.BasisZ;
                // Only the Z component is checked, so a BasisZ of (1,0,0) or (0.7,0.7,0) passes.
                // Any tilt giving a nonzero Z, however small, fails.
                if (regularBasisZ.Z == 0)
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
