/*
 * Narrows BaseFamilyInstanceFilter to the lighting devices category, so only exact FamilyInstance
 * elements of that category pass.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    /// <summary>
    /// 照明专业属性--照明设备
    /// </summary>
    public class LightingSwitchFilter : BaseFamilyInstanceFilter
    {
        public LightingSwitchFilter()
            : base()
        {
            m_useCategory = BuiltInCategory.OST_LightingDevices;
        }
    }
}
