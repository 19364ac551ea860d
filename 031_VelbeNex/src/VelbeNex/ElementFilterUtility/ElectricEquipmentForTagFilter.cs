using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    /// <summary>
    /// 电气专业属性--机械设备单线用标记
    /// </summary>
    public class ElectricEquipmentForTagFilter : BaseFamilyInstanceFilter
    {
        /// <summary>
        /// Passes only family instances in the mechanical equipment category.
        /// </summary>
        public ElectricEquipmentForTagFilter()
            : base()
        {
            m_useCategory = BuiltInCategory.OST_MechanicalEquipment;
        }

    }
}
