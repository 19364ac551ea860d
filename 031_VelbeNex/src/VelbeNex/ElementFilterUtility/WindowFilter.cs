/*
 * Passes only exact FamilyInstance elements in the windows category, through
 * BaseFamilyInstanceFilter.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class WindowFilter : BaseFamilyInstanceFilter
    {
        public WindowFilter()
            : base()
        {
            m_useCategory = BuiltInCategory.OST_Windows;
        }
    }
}
