
namespace WelviVio.LIB
{
    /// <summary>
    /// Settings for duct insulation. TabIndex records which page of the dialog is active. CalcType
    /// chooses between insulation and anti-condensation, which decides which of the medium
    /// temperatures below apply.
    /// </summary>
    public class DuctInsulationParam
    {
        /// <summary>
        /// 整体状态
        /// </summary>
        public int TabIndex { get; set; }

        /// <summary>
        /// 计算类型   保温 or 防结露
        /// </summary>
        public string CalcType { get; set; }

        /// <summary>
        /// 暖通专业 -》采暖
        /// </summary>
        public string Heating { get; set; }

        /// <summary>
        /// 暖通专业 -》防结露
        /// </summary>
        public string Dewing { get; set; }

        /// <summary>
        /// 所属地点
        /// </summary>
        public string LocationName { get; set; }

        /// <summary>
        /// 保温层材质
        /// </summary>
        public string InsulationMaterial { get; set; }

        /// <summary>
        /// 采暖受冷介质温度
        /// </summary>
        public double WarmMediumTemp { get; set; }

        /// <summary>
        /// 防结露受冷介质温度
        /// </summary>
        public double PreventMediumTemp { get; set; }

        /// <summary>
        /// 冬季室内设计温度
        /// </summary>
        public double WinterDesignTemp { get; set; }

        /// <summary>
        /// 空调房间露点温度
        /// </summary>
        public double RoomDewTemp { get; set; }

        /// <summary>
        /// 夏季室内设计温度
        /// </summary>
        public double SummerDesignTemp { get; set; }

        /// <summary>
        /// 保温厚度
        /// </summary>
        public double Thickness { get; set; }

    }
}
