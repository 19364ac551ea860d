using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// Unit conversions between Revit's internal units (feet, cubic feet per second, kg/(ft·s²))
    /// and SI units: "Std" gives the Revit value, "Internal" the SI value.
    /// </summary>
    public static partial class UnitConvert
    {
        private const double FootToMeter = 0.3048;

        /// <summary>
        /// 显示单位转为Revit内部单位
        /// </summary>
        public static double CovertToAPI(this double value, DisplayUnitType displayUnitType)
        {
            return UnitUtils.ConvertToInternalUnits(value, displayUnitType);
        }

        /// <summary>
        /// Revit内部单位转为显示单位
        /// </summary>
        public static double CovertFromAPI(DisplayUnitType displayUnitType, double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, displayUnitType);
        }

        /// <summary>
        /// 米 转 英尺
        /// </summary>
        public static double LengthToStd(this double value)
        {
            return value / FootToMeter;
        }

        /// <summary>
        /// 英尺 转 米
        /// </summary>
        public static double LengthToInternal(this double value)
        {
            return value * FootToMeter;
        }

        /// <summary>
        /// 米/秒 转 英尺/秒
        /// </summary>
        public static double VelocityToStd(this double value)
        {
            return value / FootToMeter;
        }

        /// <summary>
        /// 英尺/秒 转 米/秒
        /// </summary>
        public static double VelocityToInternal(this double value)
        {
            return value * FootToMeter;
        }

        /// <summary>
        /// 立方米/秒 转 立方英尺/秒
        /// </summary>
        public static double FlowToStd(this double value)
        {
            return value / (FootToMeter * FootToMeter * FootToMeter);
        }

        /// <summary>
        /// 立方英尺/秒 转 立方米/秒
        /// </summary>
        public static double FlowToInternal(this double value)
        {
            return value * (FootToMeter * FootToMeter * FootToMeter);
        }

        /// <summary>
        /// kg/(ft·s²) 转 帕
        /// </summary>
        public static double PressureToInternal(this double value)
        {
            return value / FootToMeter;
        }
    }
}
