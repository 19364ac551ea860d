/*
 * Accepts only duct terminals whose HVAC connector axis has a zero Z component. A Duct is not a
 * FamilyInstance, so unlike the duct-and-terminal filters it falls through to the final rejection.
 * All references are refused too.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class DuctTerminalVerticalSelectionFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                // The category test comes first, so the connector lookup runs only on duct
                // terminals.
                if (elem.Category.Id.IntegerValue != (int)BuiltInCategory.OST_DuctTerminal)
                {
                    return false;
                }

                Connector connectors = BradaDor.GetElementConnector(Domain.DomainHvac, elem);
                XYZ regularBasisZ = connectors.CoordinateSystem.BasisZ;
                // The comparison is exact: (0,1,0) is accepted and (0,0,1) is rejected.
                if (regularBasisZ.Z != 0)
                {
                    return false;
                }
                else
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
