namespace WelviVio.BIM
{
    /// <summary>
    /// 该类用于对Dynamo和插件之间交互数据的保存
    /// </summary>
    public class RegionArea
    {
        /// <summary>
        /// 设置区域类型的主键Id
        /// </summary>
        public int RTypeId { get; set; }
        /// <summary>
        /// 设置设计区域的行政区编码
        /// </summary>
        public string Spelling { get; set; }
        /// <summary>
        /// 设置设计区域的行政区名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 设置保存楼层图形平面相关的一个边缘点ShapePoint的x坐标
        /// </summary>
        public double Shape3 { get; set; }
        /// <summary>
        /// 设置保存楼层图形平面相关的一个边缘点ShapePoint的Y坐标
        /// </summary>
        public double Shape4 { get; set; }
        /// <summary>
        /// 设置城市的经度信息
        /// </summary>
        public double Longitude { get; set; }
        /// <summary>
        /// 设置设计的城市的纬度信息
        /// </summary>
        public double Latitude { get; set; }

    }
}
