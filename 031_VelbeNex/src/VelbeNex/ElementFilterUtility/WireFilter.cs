/*
 * Narrows BaseFamilyInstanceFilter to the wire category, so only exact FamilyInstance elements
 * there pass.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    /// <summary>
    /// 电气专业属性--导线
    /// </summary>
    public class WireFilter : BaseFamilyInstanceFilter
    {
        public WireFilter() : base() 
        {
            m_useCategory = BuiltInCategory.OST_Wire;
        }
    }
}
