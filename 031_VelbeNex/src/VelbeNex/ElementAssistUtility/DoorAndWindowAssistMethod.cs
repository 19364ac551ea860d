/*
 * Reads a door or window instance's insertion point and its type's width.
 */
using Autodesk.Revit.DB;
using ZalreNor.Math;

namespace VelbeNex.ElementAssistUtility
{
    /// <summary>
    /// 门和窗相关的辅助类
    /// </summary>
    public class DoorAndWindowAssistMethod
    {
        /// <summary>
        /// 获取门窗插入点
        /// </summary>
        public static XYZ GetInsertPt(FamilyInstance instance)
        {
                // The instance must be point-based; its Location is cast to LocationPoint and that
                // point is returned.
                LocationPoint lp = instance.Location as LocationPoint;
                return lp.Point;
        }

        /// <summary>
        /// 获取门窗宽度
        /// </summary>
        public static double GetDoorWinWidth(FamilyInstance instance)
        {
                // The width comes from the type's DOOR_WIDTH parameter, not from the instance, and
                // is converted with UnitUtility.FeetToMM.
                return UnitUtility.FeetToMM(instance.Symbol.get_Parameter(BuiltInParameter.DOOR_WIDTH).AsDouble());
        }
    }
}
