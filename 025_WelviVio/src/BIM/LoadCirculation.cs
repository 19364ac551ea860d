/*
 * Carries one room's load and design data as mutable auto-properties with no logic: indoor design
 * conditions, occupancy, lighting and equipment figures, cooling and heating indices split by
 * component, data table references, and room type and use identifiers. Unset numbers read 0 and
 * unset strings read null, so a zero can't be told apart from a missing value.
 */
namespace WelviVio.BIM
{
    public class LoadCirculation
    {
        public int Id { get; set; }//ID
        public double DongJiSNSJWD { get; set; }//冬季室内设计温度
        public double DongJiSNSJXDSD { get; set; }//冬季室内设计相对湿度
        public double SummerIndoorDesignTemp { get; set; }//夏季室内设计温度
        public double SummerIndoorDesignRh { get; set; }//夏季室内设计相对湿度
        public double RenYuanMD { get; set; }//人员密度
        public double ZhaoMingBZ { get; set; }//照明标准
        public double EquipmentStandard { get; set; }//设备功率密度
        public double XinFengL { get; set; }//最小新风
        public double Noise { get; set; }//噪声标准
        /// <summary>
        /// Stored on its own: nothing in this class derives the total from the component cooling
        /// indices below, so any sum relation is up to whoever sets them.
        /// </summary>
        public double ZongLengZB { get; set; }//总冷指标
        public double ZongReZB { get; set; }//总暖指标
        public double MaintenanceCoolingIndex { get; set; }//维护结构冷指标
        public double RenYuanLZB { get; set; }//人员产热冷指标
        public double XinFengLZB { get; set; }//新风冷指标
        public double OtherCoolingIndex { get; set; }//其他冷指标
        public double MaintenanceHeatingIndex { get; set; }//维护结构热指标
        public double OccupantHeatingIndex { get; set; }//人员产热热指标
        public double XinFengRZB { get; set; }//新风热指标
        public double OtherHeatingIndex { get; set; }//其他热指标
        public int LaoDongQD { get; set; }//劳动强度
        /// <summary>
        /// No unit or range is enforced here.
        /// </summary>
        public double IndoorAirflowRatio { get; set; }
        public string XinFengSJB { get; set; }//新风数据表
        public string RenYuanSJB { get; set; }//人员数据表
        public string ZhaoMingSJB { get; set; }//照明数据表
        public string DianDongSJB { get; set; }//电动数据表
        public string DianReSJB { get; set; }//电热数据表
        public string DianZiSJB { get; set; }//电子数据表
        public double DianDongGL { get; set; }//电动功率
        public double DianReGL { get; set; }//电热功率
        public double DianZiGL { get; set; }//电子功率
        public double RenYuanZS { get; set; }//人员总数
        public double YongShuiBZ { get; set; }//用水标准
        public double Illuminance { get; set; }//照度
        public double DianDongTSSYXS { get; set; }//电动同时使用系数
        public double DianReTSSYXS { get; set; }//电热同时使用系数
        public double DianZiTSSYXS { get; set; }//电子同时使用系数
        /// <summary>
        /// The high and low deviation pairs are separate values, with no check that one bounds the
        /// other.
        /// </summary>
        public double AllowableTempDeviation { get; set; }
        public double AllowableTempDeviationLow { get; set; }
        public double AllowableHumidityDeviation { get; set; }
        public double AllowableHumidityDeviationLow { get; set; }
        public double DongJiCNSNSJWD { get; set; }
        public double WinterOutdoorDesignRh { get; set; }
        /// <summary>
        /// Id and name are stored side by side, and nothing keeps them in sync; the same holds for
        /// the room use pair below.
        /// </summary>
        public int RoomTypeId { get; set; }//房间类型ID
        public string RoomTypeName { get; set; }//房间类型名称
        public int RoomUseId { get; set; }//房间用途类型ID
        public string RoomUseName { get; set; }//房间用途类型名称
        public string Operation { get; set; }//操作
        /// <summary>
        /// Unlike the integer Id, this identifier is a string and defaults to null.
        /// </summary>
        public string LoadId { get; set; }
    }
}
