/*
 * Plain data holders for room load work. SpaceLoadParameter carries one room's design conditions,
 * occupancy, lighting, equipment and cooling and heating indices. RoomUse names a room use and the
 * room type it belongs to, and RoomType pairs a type id with its name. Every property is a bare
 * get/set over a private field with no validation, conversion or derived value, so numbers default
 * to 0 and strings to null until a caller fills them. The classes refer to each other only through
 * matching int ids, which nothing here checks.
 */
using System.Windows.Forms;

namespace WelviVio.BIM
{
    /// <summary>
    /// 房间负荷参数
    /// </summary>
    public class SpaceLoadParameter
    {
        /// <summary>
        /// 房间ID
        /// </summary>
        private int _id;

        /// <summary>
        /// Defaults to 0 when never set; the class does not check that the id is unique or refers
        /// to an existing room.
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// 房间性质ID
        /// </summary>
        private int _roomUseId;

        /// <summary>
        /// Meant to match RoomUse.RoomUseId, but it is a plain int with no reference to a RoomUse
        /// object. RoomUseName is stored separately, so changing one does not update the other.
        /// </summary>
        public int RoomUseId
        {
            get
            {
                return _roomUseId;
            }
            set
            {
                _roomUseId = value;
            }
        }

        /// <summary>
        /// 房间性质Name
        /// </summary>
        private string _roomUseName;

        public string RoomUseName
        {
            get
            {
                return _roomUseName;
            }
            set
            {
                _roomUseName = value;
            }
        }

        /// <summary>
        /// 冬季计算温度--温度
        /// </summary>
        private double _DongJiSNSJWD;

        /// <summary>
        /// Any double is accepted, including negative values, and this class fixes no unit.
        /// </summary>
        public double DongJiSNSJWD
        {
            get
            {
                return _DongJiSNSJWD;
            }
            set
            {
                _DongJiSNSJWD = value;
            }
        }

        /// <summary>
        /// 冬季计算温度--相对湿度
        /// </summary>
        private double _DongJiSNSJXDSD;

        /// <summary>
        /// Relative humidity is not range-checked, so either a fraction or a percentage can be
        /// stored; readers and writers must agree on which.
        /// </summary>
        public double DongJiSNSJXDSD
        {
            get
            {
                return _DongJiSNSJXDSD;
            }
            set
            {
                _DongJiSNSJXDSD = value;
            }
        }

        /// <summary>
        /// 夏季计算温度--温度
        /// </summary>
        private double _SummerIndoorTemperature;

        /// <summary>
        /// The summer pair is fully independent of the winter pair; setting SummerIndoorTemperature
        /// leaves DongJiSNSJWD and the other winter fields untouched.
        /// </summary>
        public double SummerIndoorTemperature
        {
            get
            {
                return _SummerIndoorTemperature;
            }
            set
            {
                _SummerIndoorTemperature = value;
            }
        }

        /// <summary>
        /// 夏季计算温度--相对湿度
        /// </summary>
        private double _SummerIndoorHumidity;

        public double SummerIndoorHumidity
        {
            get
            {
                return _SummerIndoorHumidity;
            }
            set
            {
                _SummerIndoorHumidity = value;
            }
        }

        /// <summary>
        /// 人员密度
        /// </summary>
        private double _RenYuanMD;

        /// <summary>
        /// RenYuanMD, ZhaoMingBZ and EquipmentDensity are held as doubles; zero is the default and
        /// cannot be told apart from a value that was never set.
        /// </summary>
        public double RenYuanMD
        {
            get
            {
                return _RenYuanMD;
            }
            set
            {
                _RenYuanMD = value;
            }
        }

        /// <summary>
        /// 照明标准
        /// </summary>
        private double _ZhaoMingBZ;

        public double ZhaoMingBZ
        {
            get
            {
                return _ZhaoMingBZ;
            }
            set
            {
                _ZhaoMingBZ = value;
            }
        }

        /// <summary>
        /// 设备标准
        /// </summary>
        private double _EquipmentDensity;

        public double EquipmentDensity
        {
            get
            {
                return _EquipmentDensity;
            }
            set
            {
                _EquipmentDensity = value;
            }
        }

        /// <summary>
        /// 新风量
        /// </summary>
        private double _XinFengL;

        /// <summary>
        /// Stored independently of XinFengLZB and XinFengRZB; changing it here recomputes neither
        /// index.
        /// </summary>
        public double XinFengL
        {
            get
            {
                return _XinFengL;
            }
            set
            {
                _XinFengL = value;
            }
        }

        /// <summary>
        /// 噪音
        /// </summary>
        private double _NoiseLevel;

        /// <summary>
        /// No bounds are applied, and 0 reads the same as an unset level.
        /// </summary>
        public double NoiseLevel
        {
            get
            {
                return _NoiseLevel;
            }
            set
            {
                _NoiseLevel = value;
            }
        }

        /// <summary>
        /// 总冷指标
        /// </summary>
        private double _ZongLengZB;

        /// <summary>
        /// The total is stored, not computed. The four cooling parts (MaintenanceCoolingIndex,
        /// RenYuanLZB, XinFengLZB, OtherCoolingIndex) are separate fields, so setting them to 20,
        /// 10, 30 and 5 leaves ZongLengZB at whatever it held, for example 0, rather than 65. A
        /// caller that changes a part must update the total itself.
        /// </summary>
        public double ZongLengZB
        {
            get
            {
                return _ZongLengZB;
            }
            set
            {
                _ZongLengZB = value;
            }
        }

        /// <summary>
        /// 总热指标
        /// </summary>
        private double _ZongReZB;

        /// <summary>
        /// The same holds for heating: MaintenanceHeatingIndex, OccupantHeatingIndex, XinFengRZB
        /// and OtherHeatingIndex do not feed this value, so the total and its parts can disagree if
        /// only one side is written.
        /// </summary>
        public double ZongReZB
        {
            get
            {
                return _ZongReZB;
            }
            set
            {
                _ZongReZB = value;
            }
        }

        /// <summary>
        /// 围护冷指标
        /// </summary>
        private double _MaintenanceCoolingIndex;

        /// <summary>
        /// The setters of the cooling parts through OtherCoolingIndex have no side effects, so the
        /// order in which they are assigned does not matter.
        /// </summary>
        public double MaintenanceCoolingIndex
        {
            get
            {
                return _MaintenanceCoolingIndex;
            }
            set
            {
                _MaintenanceCoolingIndex = value;
            }
        }

        /// <summary>
        /// 人员冷指标
        /// </summary>
        private double _RenYuanLZB;

        public double RenYuanLZB
        {
            get
            {
                return _RenYuanLZB;
            }
            set
            {
                _RenYuanLZB = value;
            }
        }

        /// <summary>
        /// 新风冷指标
        /// </summary>
        private double _XinFengLZB;

        public double XinFengLZB
        {
            get
            {
                return _XinFengLZB;
            }
            set
            {
                _XinFengLZB = value;
            }
        }

        /// <summary>
        /// 其他冷指标
        /// </summary>
        private double _OtherCoolingIndex;

        public double OtherCoolingIndex
        {
            get
            {
                return _OtherCoolingIndex;
            }
            set
            {
                _OtherCoolingIndex = value;
            }
        }

        /// <summary>
        /// 围护热指标
        /// </summary>
        private double _MaintenanceHeatingIndex;

        /// <summary>
        /// Each heating part is a separate field from its cooling counterpart, so a room can carry
        /// one without the other.
        /// </summary>
        public double MaintenanceHeatingIndex
        {
            get
            {
                return _MaintenanceHeatingIndex;
            }
            set
            {
                _MaintenanceHeatingIndex = value;
            }
        }

        /// <summary>
        /// 人员热指标
        /// </summary>
        private double _OccupantHeatingIndex;

        public double OccupantHeatingIndex
        {
            get
            {
                return _OccupantHeatingIndex;
            }
            set
            {
                _OccupantHeatingIndex = value;
            }
        }

        /// <summary>
        /// 新风热指标
        /// </summary>
        private double _XinFengRZB;

        public double XinFengRZB
        {
            get
            {
                return _XinFengRZB;
            }
            set
            {
                _XinFengRZB = value;
            }
        }

        /// <summary>
        /// 其他热指标
        /// </summary>
        private double _OtherHeatingIndex;

        public double OtherHeatingIndex
        {
            get
            {
                return _OtherHeatingIndex;
            }
            set
            {
                _OtherHeatingIndex = value;
            }
        }

        /// <summary>
        /// 劳动强度
        /// </summary>
        private int _LaoDongQD;

        /// <summary>
        /// The only int among the load values, so it holds a whole-number level; a fractional input
        /// must be rounded or cast by the caller before assignment.
        /// </summary>
        public int LaoDongQD
        {
            get
            {
                return _LaoDongQD;
            }
            set
            {
                _LaoDongQD = value;
            }
        }

        /// <summary>
        /// 室内正常风速
        /// </summary>
        private double _IndoorCoefficient;

        /// <summary>
        /// Stored as a double with no unit or bounds; it reads 0 before assignment.
        /// </summary>
        public double IndoorCoefficient
        {
            get
            {
                return _IndoorCoefficient;
            }
            set
            {
                _IndoorCoefficient = value;
            }
        }

        /// <summary>
        /// 新风设备
        /// </summary>
        private string _XinFengSJB;

        /// <summary>
        /// The string ...SJB properties default to null, not an empty string, so code that reads
        /// them before assignment must handle null.
        /// </summary>
        public string XinFengSJB
        {
            get
            {
                return _XinFengSJB;
            }
            set
            {
                _XinFengSJB = value;
            }
        }

        /// <summary>
        /// 人员设备
        /// </summary>
        private string _RenYuanSJB;

        public string RenYuanSJB
        {
            get
            {
                return _RenYuanSJB;
            }
            set
            {
                _RenYuanSJB = value;
            }
        }

        /// <summary>
        /// 照明设备
        /// </summary>
        private string _ZhaoMingSJB;

        public string ZhaoMingSJB
        {
            get
            {
                return _ZhaoMingSJB;
            }
            set
            {
                _ZhaoMingSJB = value;
            }
        }

        /// <summary>
        /// 电动设备
        /// </summary>
        private string _DianDongSJB;

        /// <summary>
        /// The DianDong, DianRe and DianZi prefixes each appear on a string ...SJB, a double ...GL
        /// and a double ...TSSYXS property. The class does not tie a group's members together, so
        /// each must be set on its own.
        /// </summary>
        public string DianDongSJB
        {
            get
            {
                return _DianDongSJB;
            }
            set
            {
                _DianDongSJB = value;
            }
        }

        /// <summary>
        /// 电热设备
        /// </summary>
        private string _DianReSJB;

        public string DianReSJB
        {
            get
            {
                return _DianReSJB;
            }
            set
            {
                _DianReSJB = value;
            }
        }

        /// <summary>
        /// 电子设备
        /// </summary>
        private string _DianZiSJB;

        public string DianZiSJB
        {
            get
            {
                return _DianZiSJB;
            }
            set
            {
                _DianZiSJB = value;
            }
        }

        /// <summary>
        /// 电动功率
        /// </summary>
        private double _DianDongGL;

        /// <summary>
        /// Power values default to 0, so a room without that kind of equipment needs no assignment,
        /// but 0 is indistinguishable from an unset value.
        /// </summary>
        public double DianDongGL
        {
            get
            {
                return _DianDongGL;
            }
            set
            {
                _DianDongGL = value;
            }
        }

        /// <summary>
        /// 电热功率
        /// </summary>
        private double _DianReGL;

        public double DianReGL
        {
            get
            {
                return _DianReGL;
            }
            set
            {
                _DianReGL = value;
            }
        }

        /// <summary>
        /// 电子功率
        /// </summary>
        private double _DianZiGL;

        public double DianZiGL
        {
            get
            {
                return _DianZiGL;
            }
            set
            {
                _DianZiGL = value;
            }
        }

        /// <summary>
        /// 人员湿散
        /// </summary>
        private double _RenYuanZS;

        /// <summary>
        /// Held apart from RenYuanMD; the class does not scale one by the other.
        /// </summary>
        public double RenYuanZS
        {
            get
            {
                return _RenYuanZS;
            }
            set
            {
                _RenYuanZS = value;
            }
        }

        /// <summary>
        /// 用水标准
        /// </summary>
        private double _YongShuiBZ;

        /// <summary>
        /// Plain double with no bounds; the default is 0.
        /// </summary>
        public double YongShuiBZ
        {
            get
            {
                return _YongShuiBZ;
            }
            set
            {
                _YongShuiBZ = value;
            }
        }

        /// <summary>
        /// 照度
        /// </summary>
        private double _Illuminance;

        /// <summary>
        /// Independent of ZhaoMingBZ; setting one does not derive the other.
        /// </summary>
        public double Illuminance
        {
            get
            {
                return _Illuminance;
            }
            set
            {
                _Illuminance = value;
            }
        }

        private double _DianDongTSSYXS;

        /// <summary>
        /// These three doubles have no comment or bounds of their own; they follow the DianDong,
        /// DianRe and DianZi grouping noted above and default to 0.
        /// </summary>
        public double DianDongTSSYXS
        {
            get
            {
                return _DianDongTSSYXS;
            }
            set
            {
                _DianDongTSSYXS = value;
            }
        }

        private double _DianReTSSYXS;

        public double DianReTSSYXS
        {
            get
            {
                return _DianReTSSYXS;
            }
            set
            {
                _DianReTSSYXS = value;
            }
        }

        private double _DianZiTSSYXS;

        public double DianZiTSSYXS
        {
            get
            {
                return _DianZiTSSYXS;
            }
            set
            {
                _DianZiTSSYXS = value;
            }
        }

        /// <summary>
        /// 允许室内温度波动
        /// </summary>
        private double _AllowedIndoorTempFluctuation;

        /// <summary>
        /// The indoor and cooling fluctuation limits are separate fields for both temperature and
        /// humidity, and neither is copied into the other. A caller that sets only
        /// AllowedIndoorTempFluctuation leaves AllowedCoolingTempFluctuation at 0.
        /// </summary>
        public double AllowedIndoorTempFluctuation
        {
            get
            {
                return _AllowedIndoorTempFluctuation;
            }
            set
            {
                _AllowedIndoorTempFluctuation = value;
            }
        }

        private double _AllowedCoolingTempFluctuation;

        public double AllowedCoolingTempFluctuation
        {
            get
            {
                return _AllowedCoolingTempFluctuation;
            }
            set
            {
                _AllowedCoolingTempFluctuation = value;
            }
        }

        /// <summary>
        /// 允许室内相对湿度波动
        /// </summary>
        private double _AllowedIndoorHumidityFluctuation;

        public double AllowedIndoorHumidityFluctuation
        {
            get
            {
                return _AllowedIndoorHumidityFluctuation;
            }
            set
            {
                _AllowedIndoorHumidityFluctuation = value;
            }
        }

        private double _AllowedCoolingHumidityFluctuation;

        /// <summary>
        /// The same separation applies to humidity: setting AllowedIndoorHumidityFluctuation does
        /// not change this value.
        /// </summary>
        public double AllowedCoolingHumidityFluctuation
        {
            get
            {
                return _AllowedCoolingHumidityFluctuation;
            }
            set
            {
                _AllowedCoolingHumidityFluctuation = value;
            }
        }

        /// <summary>
        /// 冬季计算室内温度
        /// </summary>
        private double _DongJiCNSNSJWD;

        /// <summary>
        /// This is a second winter indoor temperature alongside DongJiSNSJWD; the two are stored
        /// independently and may differ.
        /// </summary>
        public double DongJiCNSNSJWD
        {
            get
            {
                return _DongJiCNSNSJWD;
            }
            set
            {
                _DongJiCNSNSJWD = value;
            }
        }

        /// <summary>
        /// 冬季计算室内相对湿度
        /// </summary>
        private double _WinterSupplyHumidity;

        /// <summary>
        /// Independent of DongJiSNSJXDSD; writing one does not change the other.
        /// </summary>
        public double WinterSupplyHumidity
        {
            get
            {
                return _WinterSupplyHumidity;
            }
            set
            {
                _WinterSupplyHumidity = value;
            }
        }
    }

    /// <summary>
    /// 房间性质
    /// </summary>
    public class RoomUse
    {
        /// <summary>
        /// This is the key that SpaceLoadParameter.RoomUseId refers to; nothing here enforces
        /// uniqueness across instances.
        /// </summary>
        private int _roomUseId;

        public int RoomUseId
        {
            get
            {
                return _roomUseId;
            }
            set
            {
                _roomUseId = value;
            }
        }

        private int _roomTypeId;

        /// <summary>
        /// Stores copies of a RoomType's id and name rather than the RoomType object, so renaming a
        /// RoomType does not change the RoomTypeName held here.
        /// </summary>
        public int RoomTypeId
        {
            get
            {
                return _roomTypeId;
            }
            set
            {
                _roomTypeId = value;
            }
        }

        private string _roomName;

        public string RoomName
        {
            get
            {
                return _roomName;
            }
            set
            {
                _roomName = value;
            }
        }

        private string _roomTypeName;

        public string RoomTypeName
        {
            get
            {
                return _roomTypeName;
            }
            set
            {
                _roomTypeName = value;
            }
        }
    }

    /// <summary>
    /// 房间类型
    /// </summary>
    public class RoomType
    {
        /// <summary>
        /// RoomUse.RoomTypeId and RoomUse.RoomTypeName duplicate this id and name pair; both
        /// default to 0 and null.
        /// </summary>
        private int _roomTypeId;

        public int RoomTypeId
        {
            get
            {
                return _roomTypeId;
            }
            set
            {
                _roomTypeId = value;
            }
        }

        private string _roomTypeName;

        public string RoomTypeName
        {
            get
            {
                return _roomTypeName;
            }
            set
            {
                _roomTypeName = value;
            }
        }
    }
}
