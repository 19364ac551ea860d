/*
 * Narrows BaseFamilyInstanceFilter to the lighting fixtures category; only exact FamilyInstance
 * elements there pass.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    /// <summary>
    /// 照明专业属性--照明设备
    /// </summary>
    public class LightFilter : BaseFamilyInstanceFilter
    {
        public LightFilter()
            : base()
        {
            m_useCategory = BuiltInCategory.OST_LightingFixtures;
        }
    }
}
