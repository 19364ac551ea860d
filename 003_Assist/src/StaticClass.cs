using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using VelbeNex.ElementFilterUtility;
using VelbeNex;

namespace Assist
{
    /// <summary>
    /// 轴线加墙的过滤器
    /// </summary>
    public class AxisAndWallFilter : VelbeNex.ElementFilterUtility.AxisAndWallFilter { }

    /// <summary>
    /// 墙的过滤器，只能筛选墙
    /// </summary>
    public class WallFilter : VelbeNex.ElementFilterUtility.WallFilter { }

    /// <summary>
    /// 标高过滤器
    /// </summary>
    public class LevelFilter : VelbeNex.ElementFilterUtility.LevelFilter { }

    /// <summary>
    /// 单轴线过滤器，只能筛选轴线
    /// </summary>
    public class SingleAxisFilter : VelbeNex.ElementFilterUtility.SingleAxisFilter { }

    /// <summary>
    /// 房间过滤器，只能筛选房间
    /// </summary>
    public class RoomFilter : VelbeNex.ElementFilterUtility.RoomFilter { }

    /// <summary>
    /// 柱子过滤器，只能筛选柱子
    /// </summary>
    public class ColumnFilter : VelbeNex.ElementFilterUtility.ColumnFilter { }

    /// <summary>
    /// 门过滤器，只能筛选门
    /// </summary>
    public class DoorFilter : VelbeNex.ElementFilterUtility.DoorFilter { }

    /// <summary>
    /// 窗过滤器，只能筛选窗
    /// </summary>
    public class WinFilter : VelbeNex.ElementFilterUtility.WindowFilter { }

    /// <summary>
    /// 文字注释过滤器，只能筛选文字
    /// </summary>
    public class TextFilter : VelbeNex.ElementFilterUtility.TextNoteFilter { }

    /// <summary>
    /// 轴网过滤器，只能筛选轴网
    /// </summary>
    public class GridFilter : VelbeNex.ElementFilterUtility.GridFilter { }

    /// <summary>
    /// 单轴网过滤器，只能筛选一个轴网
    /// </summary>
    public class SingleGridFilter : VelbeNex.ElementFilterUtility.SingleGridFilter { }

    /// <summary>
    /// 电气-灯具过滤器，只能筛选灯具
    /// </summary>
    public class LightFilter : VelbeNex.ElementFilterUtility.LightFilter { }

    /// <summary>
    /// 电气-照明设备过滤器，只能筛选照明设备
    /// </summary>
    public class LightingSwitchFilter : VelbeNex.ElementFilterUtility.LightingSwitchFilter { }

    /// <summary>
    /// 电气-插座
    /// </summary>
    public class SocketFilter : VelbeNex.ElementFilterUtility.ElectriFixturesFilter { }

    /// <summary>
    /// 电气-导线
    /// </summary>
    public class WireFilter : VelbeNex.ElementFilterUtility.WireFilter { }

    /// <summary>
    /// 电气-桥架
    /// </summary>
    public class CableTrayFilter : VelbeNex.ElementFilterUtility.CableTrayFilter { }

    /// <summary>
    /// 电气-电气设备
    /// </summary>
    public class ElectricEquipmentFilter : VelbeNex.ElementFilterUtility.ElectricEquipmentFilter { }

    /// <summary>
    /// 电气-电气设备-用于标记的
    /// </summary>
    public class ElectricEquipmentForTagFilter : VelbeNex.ElementFilterUtility.ElectricEquipmentForTagFilter { }
    /// <summary>
    /// 门和窗
    /// </summary>
    public class DoorWinFilter : VelbeNex.ElementFilterUtility.DoorAndWindowFilter { }

    /// <summary>
    /// 门窗洞口
    /// </summary>
    public class OpeningFilter : VelbeNex.ElementFilterUtility.OpeningFilter { }

    /// <summary>
    /// 房间和面积
    /// </summary>
    public class SpaceFilter : VelbeNex.ElementFilterUtility.SpaceFilter { }
}
