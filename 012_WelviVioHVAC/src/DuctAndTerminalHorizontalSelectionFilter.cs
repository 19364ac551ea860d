/*
 * Lets Revit picking accept ducts, plus duct terminals whose HVAC connector points straight up or
 * down. Other family instances, all other elements and every reference are rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class DuctAndTerminalHorizontalSelectionFilter : ISelectionFilter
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
                // BasisZ is the connector's direction, and the test needs X and Y exactly 0 with Z
                // nonzero. So (0,0,-1) passes, while (0.001,0,1) fails.
                if (regularBasisZ.X == 0 && regularBasisZ.Y == 0 && regularBasisZ.Z != 0)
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
