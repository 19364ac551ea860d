/*
 * Passes only exact FamilyInstance elements in the cable tray category, through
 * BaseFamilyInstanceFilter.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class CableTrayFilter : BaseFamilyInstanceFilter
    {
        public CableTrayFilter() : base()
        {
            m_useCategory = BuiltInCategory.OST_CableTray;
        }
    }
}
