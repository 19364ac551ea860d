/*
 * Narrows BaseFamilyInstanceFilter to the electrical fixtures category, so only exact
 * FamilyInstance elements of that category pass selection.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    /// <summary>
    /// 电气专业属性--电气装置
    /// </summary>
    public class ElectriFixturesFilter : BaseFamilyInstanceFilter
    {
        public ElectriFixturesFilter()
            : base()
        {
            m_useCategory = BuiltInCategory.OST_ElectricalFixtures;
        }
            
    }
}
