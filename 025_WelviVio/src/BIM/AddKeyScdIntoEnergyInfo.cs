using System;
using System.Collections.Generic;

namespace WelviVio.BIM
{
    /// <summary>
    /// 要送到python版本api的数据类型
    /// </summary>
    public class TimeAssign
    {
        /// <summary>
        /// 时间表名称
        /// </summary>
        public string TsName { get; set; }

        /// <summary>
        /// 时间表父对象名称，比如建筑类型的时间表，父对象名称设置为用能分类，房间类型的时间表这个参数无需设置。
        /// </summary>
        public string TsParent { get; set; }
        /// <summary>
        /// 时间表ID，不参与甲方的API传递，只作为参照作用
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 时间表的版本号，不参与甲方的API传递，只作为参照作用
        /// </summary>
        public int Version { get; set; }
        /// <summary>
        /// Period0 carries no hour label, and the labels below run one behind the index: PeriodN
        /// holds the coefficient for hour N-1 to N. For example, Period13 is 12:00-13:00 and
        /// Period23 is 22:00-23:00.
        /// </summary>
        public double Period0 { get; set; }
        /// <summary>
        /// 00-01点时刻时间表系数
        /// </summary>
        public double Period1 { get; set; }
        /// <summary>
        /// 01-02点时刻时间表系数
        /// </summary>
        public double Period2 { get; set; }
        /// <summary>
        /// 02-03点时刻时间表系数
        /// </summary>
        public double Period3 { get; set; }
        /// <summary>
        /// 03-04点时刻时间表系数
        /// </summary>
        public double Period4 { get; set; }
        /// <summary>
        /// 04-05点时刻时间表系数
        /// </summary>
        public double Period5 { get; set; }
        /// <summary>
        /// 05-06点时刻时间表系数
        /// </summary>
        public double Period6 { get; set; }
        /// <summary>
        /// 06-07点时刻时间表系数
        /// </summary>
        public double Period7 { get; set; }
        /// <summary>
        /// 07-08点时刻时间表系数
        /// </summary>
        public double Period8 { get; set; }
        /// <summary>
        /// 08-09点时刻时间表系数
        /// </summary>
        public double Period9 { get; set; }
        /// <summary>
        /// 09-10点时刻时间表系数
        /// </summary>
        public double Period10 { get; set; }
        /// <summary>
        /// 10-11点时刻时间表系数
        /// </summary>
        public double Period11 { get; set; }
        /// <summary>
        /// 11-12点时刻时间表系数
        /// </summary>
        public double Period12 { get; set; }
        /// <summary>
        /// 12-13点时刻时间表系数
        /// </summary>
        public double Period13 { get; set; }
        /// <summary>
        /// 13-14点时刻时间表系数
        /// </summary>
        public double Period14 { get; set; }
        /// <summary>
        /// 14-15点时刻时间表系数
        /// </summary>
        public double Period15 { get; set; }
        /// <summary>
        /// 15-16点时刻时间表系数
        /// </summary>
        public double Period16 { get; set; }
        /// <summary>
        /// 16-17点时刻时间表系数
        /// </summary>
        public double Period17 { get; set; }
        /// <summary>
        /// 17-18点时刻时间表系数
        /// </summary>
        public double Period18 { get; set; }
        /// <summary>
        /// 18-19点时刻时间表系数
        /// </summary>
        public double Period19 { get; set; }
        /// <summary>
        /// 19-20点时刻时间表系数
        /// </summary>
        public double Period20 { get; set; }
        /// <summary>
        /// 20-21点时刻时间表系数
        /// </summary>
        public double Period21 { get; set; }
        /// <summary>
        /// 21-22点时刻时间表系数
        /// </summary>
        public double Period22 { get; set; }
        /// <summary>
        /// 22-23点时刻时间表系数
        /// </summary>
        public double Period23 { get; set; }
        /// <summary>
        /// 插入或修改
        /// </summary>
        public string Operation { get; set; }
    }
    /// <summary>
    /// Maps a room key to a room use type. KeyId is a string while RoomUseId is an int, so the two
    /// identifiers cannot be compared directly. The operation property here is spelled Opetation,
    /// unlike Operation in TimeAssign and SpaceParameterInfo, so any serializer that maps by
    /// property name emits that exact spelling.
    /// </summary>
    public class RoomKeyToSpace
    {
        /// <summary>
        /// Key值的Id
        /// </summary>
        public string KeyId { get; set; }

        /// <summary>
        /// 房间Key值
        /// </summary>
        public string RoomKey { get; set; }
        /// <summary>
        /// 房间使用类型的名称
        /// </summary>
        public string RoomUseName { get; set; }
        /// <summary>
        /// 房间使用类型的Id
        /// </summary>
        public int RoomUseId { get; set; }
        /// <summary>
        /// 插入或修改
        /// </summary>
        public string Opetation { get; set; }
    }
    /// <summary>
    /// Holds the same kind of wall data as HeatRatio, but Thickness is a double here while
    /// LayerThick there is an int. Copying between the two needs an explicit conversion.
    /// </summary>
    public class SetWallThick
    {
        /// <summary>
        /// Revit模型中墙体类型的名称
        /// </summary>
        public string WallName { get; set; }
        /// <summary>
        ///建议根据建模规则计算得到该墙体构造的传热系数。墙体俩相关参数=墙厚度/内部结构热阻/与墙体关联的表面层数
        /// </summary>
        public double WallKValue { get; set; }
        /// <summary>
        /// 标准构造的传热系数。
        /// </summary>
        public double StandardKValue { get; set; }
        /// <summary>
        /// 对选中墙体类型的标准构造设置一个预估的厚度
        /// </summary>
        public double Thickness { get; set; }
    }

    /// <summary>
    /// Building record. Its Param list uses the same SpacePara shape as SpaceParameterInfo, so
    /// building and space parameters share one Group/Key/Value layout. Param has no initializer and
    /// stays null until assigned.
    /// </summary>
    public class JalveLia
    {
        /// <summary>
        /// 建筑ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 建筑Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 建筑Name的所有信息参数
        /// </summary>
        public IList<SpacePara> Param { get; set; }

    }
    /// <summary>
    /// Every field is a string, so numeric parameters must be turned into text before they are
    /// stored and parsed back when read.
    /// </summary>
    public class SpacePara
    {
        /// <summary>
        /// 该字段保留，甲方要求，内容设置为"用能分类属性"
        /// </summary>
        public string Group { get; set; }
        /// <summary>
        /// 参数名
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 参数值
        /// </summary>
        public string Value { get; set; }
    }
    /// <summary>
    /// 空间参数信息
    /// </summary>
    public class SpaceParameterInfo
    {
        /// <summary>
        /// 房间Id
        /// </summary>
        public int RoomTypeId { get; set; }
        /// <summary>
        /// 房间Name
        /// </summary>
        public string RoomTypeName { get; set; }
        /// <summary>
        /// 空间ID
        /// </summary>
        public int RoomId { get; set; }
        /// <summary>
        /// 房间Name
        /// </summary>
        public string RoomName { get; set; }
        /// <summary>
        /// 操作类型插入或者修改
        /// </summary>
        public string Operation { get; set; }
        /// <summary>
        /// 房间参数信息
        /// </summary>
        public IList<SpacePara> Param { get; set; }

    }
}
