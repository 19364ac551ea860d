namespace WelviVio.HVAC
{
    /// <summary>
    /// 危险点配置数据类
    /// 定义危险区域的距离参数和判断条件
    /// </summary>
    public class DangerItem
    {
        /// <summary>
        /// 危险物品名称
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// 多根管道返回列差值（mm）
        /// </summary>
        public double MoreDistanceRow { get; set; }
        
        /// <summary>
        /// 多根管道返回层差值（mm）
        /// </summary>
        public double MoreDistanceCol { get; set; }
        
        /// <summary>
        /// 单根管道返回差值（mm）
        /// </summary>
        public double LessDistance { get; set; }
        
        /// <summary>
        /// 距侧墙距离行相差值（mm）
        /// </summary>
        public double SideDistanceRow { get; set; }

        /// <summary>
        /// 距侧墙距离列相差值（mm）
        /// </summary>
        public double SideDistanceCol { get; set; }
        
        /// <summary>
        /// 空判定半径（mm）
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public DangerItem()
        {
            // Defaults apply to every field, so a parameterless instance (for example one created
            // by a serializer or a settings grid) is fully usable; all distances are millimetres.
            Name = "元宝沉淀池";
            // Row and column defaults are equal, as are the two side distances, so swapping them
            // leaves a default item unchanged.
            MoreDistanceRow = 4400d;
            MoreDistanceCol = 4400d;
            LessDistance = 2400d;
            SideDistanceRow = 2200d;
            SideDistanceCol = 2200d;
            Radius = 3100d;
        }

        /// <summary>
        /// 带参数的构造函数
        /// </summary>
        /// <param name="name">危险物品名称</param>
        /// <param name="moreDistanceRow">多根管道返回列差值</param>
        /// <param name="moreDistanceCol">多根管道返回层差值</param>
        /// <param name="lessDistance">单根管道返回差值</param>
        /// <param name="sideDistanceRow">距侧墙距离行相差值</param>
        /// <param name="sideDistanceCol">距侧墙距离列相差值</param>
        /// <param name="radius">空判定半径</param>
        public DangerItem(string name, double moreDistanceRow, double moreDistanceCol, double lessDistance,
            double sideDistanceRow, double sideDistanceCol, double radius)
        {
            // No validation is done: a null name or negative distance is stored as given, and
            // checks using these values must guard for it.
            Name = name;
            MoreDistanceRow = moreDistanceRow;
            MoreDistanceCol = moreDistanceCol;
            LessDistance = lessDistance;
            SideDistanceRow = sideDistanceRow;
            SideDistanceCol = sideDistanceCol;
            Radius = radius;
        }
    }
}
