/*
 * Narrows BaseFamilyInstanceFilter to the electrical equipment category, so only exact
 * FamilyInstance elements of that category pass selection.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    /// <summary>
    /// 电气专业属性--电气设备
    /// </summary>
    public class ElectricEquipmentFilter : BaseFamilyInstanceFilter
    {
        public ElectricEquipmentFilter()
            : base()
        {
            m_useCategory = BuiltInCategory.OST_ElectricalEquipment;
        }
            
    }
}
