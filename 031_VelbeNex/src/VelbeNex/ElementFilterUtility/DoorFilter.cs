/*
 * Passes only exact FamilyInstance elements in the doors category, through
 * BaseFamilyInstanceFilter.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class DoorFilter : BaseFamilyInstanceFilter
    {
        public DoorFilter()
            : base()
        {
            m_useCategory = BuiltInCategory.OST_Doors;
        }
    }
}
