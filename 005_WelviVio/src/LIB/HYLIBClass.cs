namespace WelviVio.LIB
{
    using Autodesk.Revit.UI;
    using System;

    // 设备及附件安装步骤1对应的参数
    /// <summary>
    /// 暖通风机参数存储类 - Z
    /// </summary>
    public class EquipmentFanParam
    {
        /// <summary>
        /// 风机自定义的标高偏移值
        /// </summary>
        public double OffSet { get; set; }

        /// <summary>
        /// 所选风机的在总族库中的唯一ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 暖通设备及附件安装风机族名称 - 族类型
        /// </summary>
        public string SymbolName { get; set; }

        /// <summary>
        /// 暖通设备及附件安装风机族名称 - 族名
        /// </summary>
        public string FamilyName { get; set; }

        /// <summary>
        /// 暖通风机参数存储类（使用前需要给SymbolName FamilyName 赋值）
        /// </summary>
        public EquipmentFanParam()
        {
            // Empty strings rather than null mean reading the names before assignment gives ""
            // instead of null. Callers still have to fill both names before the fan can be used,
            // as the constructor summary says.
            this.SymbolName = "";
            this.FamilyName = "";
        }
    }

    //// 设备及附件安装步骤2对应的参数
    /// <summary>
    /// 暖通设备参数存储类 S
    /// </summary>
    public class EquipmentParam
    {
        /// <summary>
        /// 设备自定义的标高偏移值
        /// </summary>
        public double OffSet { get; set; }

        /// <summary>
        /// 设备旋转标记：ture则该设备可以绕Z轴旋转
        /// </summary>
        public bool Tag { get; set; }
    }

    //// 设备及附件安装步骤3对应的参数
    /// <summary>
    /// 暖通型材水箱类参数存储类 W
    /// </summary>
    public class RadiatorParam
    {
        /// <summary>
        /// 水箱距地面距离
        /// </summary>
        public double OffSet { get; set; }

        /// <summary>
        /// 水箱距墙面距离
        /// </summary>
        public double DistanceToWall { get; set; }

        /// <summary>
        /// 墙上布置开关 TRUE为墙上布置
        /// </summary>
        public bool Tag { get; set; }
    }

    // 散热器参数类
    /// <summary>
    /// 暖通连接散热器类型的存储类 
    /// </summary>
    public class ConnRadiatorSet
    {
        /// <summary>
        /// 供水管名称
        /// </summary>
        public string SupplyName { get; set; }

        /// <summary>
        /// 连接对象类型 - 异侧连接=0 / - 同侧连接=1
        /// </summary>
        public int ConnStyle { get; set; }

        /// <summary>
        /// 回水管名称
        /// </summary>
        public string ReturnName { get; set; }

        /// <summary>
        /// 供水管长度
        /// </summary>
        public int SupplyLength { get; set; }

        /// <summary>
        /// 回水管长度
        /// </summary>
        public int ReturnLength { get; set; }
    }

    // 布置立管参数类
    /// <summary>
    /// 暖通立管布置管道窗口参数存储类 
    /// </summary>
    public class LayWindowParameter
    {
        /// <summary>
        /// 管道间距
        /// </summary>
        public double Distance { get; set; }
    }

    /// <summary>
    /// 暖通分集水器距地参数存储类 
    /// </summary>
    public class SubCatchmentParam
    {
        /// <summary>
        /// 分集水器布置距墙的偏移值
        /// </summary>
        public double OffSet { get; set; }

        /// <summary>
        /// 分集水器布置距墙的开关
        /// </summary>
        public bool Tag { get; set; }
    }

    /// <summary>
    /// 地采管连接分集水器间距定义
    /// </summary>
    public class FloorPipeConnParam
    {
        /// <summary>
        /// 分集水器之间的固定间距
        /// </summary>
        public int ScDistance { get; set; }

        /// <summary>
        /// 地采管之间的固定间距
        /// </summary>
        public int FpDistance { get; set; }

        /// <summary>
        /// 换热机组之间的固定间距
        /// </summary>
        public int BtDistance { get; set; }
    }

    /// <summary>
    /// Settings for placing plumbing fixtures. Tag switches automatic rotation on (true) or off
    /// (false). Angle is measured from the positive X axis, and OffSet positions the block relative
    /// to the architectural layout.
    /// </summary>
    public class PlumbingFixturesParam
    {
        /// <summary>
        /// AutoCAD块布置偏移入口处外壁内壁于建筑布置图布置定位
        /// </summary>
        public double OffSet { get; set; }

        /// <summary>
        /// 是否需要对AutoCAD块进行自动旋转，使门朝向弯管方向（自动旋转：true/不旋转：false）
        /// </summary>
        public bool Tag { get; set; }

        /// <summary>
        /// 沿X轴方向的旋转角度(目前设计方案初始方向沿X轴正方向)
        /// </summary>
        public double Angle { get; set; }
    }

    /// <summary>
    /// 坡度给定命令的参数
    /// </summary>
    public class ElevationAndSlopeParam
    {
        /// <summary>
        /// 某管段的坡
        /// </summary>
        public double Slope { get; set; }

        /// <summary>
        /// 坡度定义的标高值
        /// </summary>
        public double Elevation { get; set; }

        /// <summary>
        /// 坡度定义是对这个管道的起点还是终点
        /// </summary>
        public int IStartorEnd { get; set; }

        /// <summary>
        /// 坡度给定时是按照坡度还是标高优先
        /// </summary>
        public int ISlopeorElevation { get; set; }
    }

    /// <summary>
    /// 查找与标记同坡度过滤类别
    /// </summary>
    public class PipeSlopeParam
    {
        /// <summary>
        /// 坡度值
        /// </summary>
        public double Slope { get; set; }

        /// <summary>
        /// 起始点标高
        /// </summary>
        public double StartElevation { get; set; }
    }

    /// <summary>
    /// 立管竖直 水平连接
    /// </summary>
    public class ConnectionTypeParam
    {
        /// <summary>
        /// 用于选择连接的种类
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// This value is stored alongside the connection Type chosen in the dialog.
        /// </summary>
        public double Distance { get; set; }
    }

    /// <summary>
    /// 两个管ID的存储类
    /// </summary>
    public class TwoPipeParam<T>
    {
        /// <summary>
        /// 存储第一个管
        /// </summary>
        public T HYPipeFirst { get; set; }

        /// <summary>
        /// 存储第二个管
        /// </summary>
        public T HYPipeSecond { get; set; }

        /// <summary>
        /// 存储是否有管径不同的类型选项
        /// </summary>
        public object PipeType { get; set; }
    }

    /// <summary>
    /// 平面图布置高度参数类
    /// </summary>
    public class ListItemPlane
    {
        /// <summary>
        /// 标高类型0:绝对高度 1：相对楼层基线 2：相对当前标高
        /// </summary>
        public int PlaneType { get; set; }

        /// <summary>
        /// 0 is the value given when no id is supplied.
        /// </summary>
        public int PlaneId { get; set; }

        public string PlaneName { get; set; }

        /// <summary>
        /// 相对于基线标高偏移值
        /// </summary>
        public double OffSet { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ListItemPlane()
        {
            // A new item defaults to type 1, relative to the floor baseline. It has id 0 and an
            // empty name rather than null, so reading PlaneName never yields null before it is
            // set.
            this.PlaneType = 1;
            this.PlaneId = 0;
            this.PlaneName = "";
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public ListItemPlane(int id, string name)
        {
            // This overload always uses type 1; use the three-argument constructor for another
            // height type. The name is stored as passed, so a null name stays null.
            this.PlaneType = 1;
            this.PlaneId = id;
            this.PlaneName = name;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        public ListItemPlane(int id, string name, int type)
        {
            // This default only lasts until the type argument is assigned below.
            this.PlaneType = 1;
            this.PlaneId = id;
            this.PlaneName = name;
            // The type argument sets the final PlaneType, overriding the 1 assigned above. Use the
            // values listed on PlaneType: 0 absolute height, 1 relative to the floor baseline, 2
            // relative to the current level. No range check is made, so any other integer is
            // stored as given.
            this.PlaneType = type;
        }
    }

    /// <summary>
    /// 设备盘管建模类
    /// </summary>
    public class EquipmentCoilDouble
    {
        /// <summary>
        /// With this constructor both elements stay null, IsDouble false and Position 0 until the
        /// properties are set.
        /// </summary>
        public EquipmentCoilDouble()
        {
        }

        /// <summary>
        /// Values are stored exactly as passed, with no checks. A null element or any position
        /// value is accepted, and IsDouble is not compared against whether ElemSecond is present.
        /// </summary>
        public EquipmentCoilDouble(object elemFirst, object elemSecond, bool isDouble, double position)
        {
            this.ElemFirst = elemFirst;
            this.ElemSecond = elemSecond;
            this.IsDouble = isDouble;
            this.Position = position;
        }

        public object ElemFirst { get; set; }

        public object ElemSecond { get; set; }

        public bool IsDouble { get; set; }

        public double Position { get; set; }

        /// <summary>
        /// The top of the pair (feet): the highest point of the two units' boxes (the first alone when single).
        /// </summary>
        public double EquipmentMaxHeigh
        {
            get
            {
                double top = double.MinValue;
                foreach (object elem in new[] { ElemFirst, ElemSecond })
                {
                    Autodesk.Revit.DB.BoundingBoxXYZ box = (elem as Autodesk.Revit.DB.Element)?.get_BoundingBox(null);
                    if (box != null)
                    {
                        top = Math.Max(top, box.Max.Z);
                    }
                }
                return top;
            }
        }
    }

    public class SystemUpDownSetPara
    {
        /// <summary>
        /// With this constructor Style, UpTo and UpBy all stay 0 until they are assigned.
        /// </summary>
        public SystemUpDownSetPara()
        {
        }

        /// <summary>
        /// The three values are stored unchanged and in this order. Swapping upTo and upBy at a
        /// call site compiles without error, because both are double.
        /// </summary>
        public SystemUpDownSetPara(int style, double upTo, double upBy)
        {
            this.Style = style;
            this.UpTo = upTo;
            this.UpBy = upBy;
        }

        public int Style { get; set; }

        public double UpTo { get; set; }

        public double UpBy { get; set; }
    }
}
