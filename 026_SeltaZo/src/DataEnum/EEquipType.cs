/*
 * Equipment categories, numbered from zero in declaration order: mechanical 0, electrical 1, water
 * collector 2.
 */
namespace SeltaZo.DataEnum
{
    public enum EEquipType
    {
        eMechanicalEquipment,//机械设备
        eElectricalEquipment,//电气设备
        /// <summary>
        /// Water collector pits also appear separately as ECutObject.eWaterCollector.
        /// </summary>
        eWaterCollectorEquipment,//集水坑
    }
}
