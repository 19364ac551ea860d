/*
 * Holds the criteria for selecting a single pump. Each categorical criterion is a pair: a bool
 * that says whether the criterion is active, and a string that holds the chosen value. Numeric
 * criteria give flow, head and speed ranges with tolerances, plus temperatures, pressures and
 * suction-related factors. The constructor fills the defaults, some of them from resource string
 * lookups. After that, every property is a plain field read or write with no validation.
 * GroupPumpSelectionData derives from this class, so these defaults also apply to group
 * selections.
 */
namespace WelviVio.LIB
{
    public class SinglePumpSelectionData
    {
        #region private变量
        /// <summary>
        /// Six bool/string pairs follow the same rule. The bool marks the criterion as selected,
        /// and the string stores the value chosen for it.
        /// </summary>
        private bool m_booIsFactory;
        private string m_strFactory;
        private bool m_bIsStructType;
        private string m_strStructType;
        private bool m_bIsPumpType;
        private string m_strPumpType;
        private bool m_bIsUse;
        private string m_strUse;
        private bool m_bIsInstallType;
        private string m_strInstallType;
        private bool m_bIsLunzhouPos;
        private string m_strLunzhouPos;
        /// <summary>
        /// Unlike the six pairs above, these four flags have no paired string and act as plain
        /// yes/no criteria.
        /// </summary>
        private bool m_bIsPerfectSeal;
        private bool m_bIsSelfDraw;
        private bool m_bIsResistCorrede;
        private bool m_bIsRangeMatch;


        /// <summary>
        /// Each min/max pair is two independent fields. Nothing keeps min below max, so a caller
        /// that swaps them stores an inverted range.
        /// </summary>
        private double m_dQmin;
        private double m_dQmax;
        private double m_dHmin;
        private double m_dHmax;
        private double m_dEmin;
        private double m_dEmax;
        private string m_strPumpQunity;
        private string m_strPumpHunity;

        private double m_dQTolerance;
        private double m_dHTolerance;
        private double m_dPumpETolerance;
        /// <summary>
        /// m_dHydrostatic, m_dMaxPressure, m_dFitHeight and m_dDrawPipeLose receive no default and
        /// start at 0.0.
        /// </summary>
        private double m_dHydrostatic;
        private double m_dMaxTemp;
        private double m_dMinTemp;
        private double m_dTemperature;
        private double m_dMaxPressure;
        private string m_strFlowtype;
        private double m_dFitHeight;
        private bool m_bIsPipeOpen;
        private bool m_bIsDrawAbility;
        private bool m_bIsTestTemp;
        private double m_dAirPressure;
        private double m_dDrawPipeLose;
        private double m_dDrawSafeCofficient;
        #endregion

        #region 构造方法
        public SinglePumpSelectionData()//构造函数  // 给变量初始值
        {
            m_booIsFactory = true;     // 水泵生产厂家是否选中
            // The same resource key is looked up six times, once per criterion string. Every
            // construction therefore performs these lookups, and all six strings start with
            // identical text.
            m_strFactory = GetResourceStr.GetResStr("CommonUseStr5672");//暂不选择
            m_bIsStructType = true;      // 水泵结构类型
            m_strStructType = GetResourceStr.GetResStr("CommonUseStr5672");
            m_bIsPumpType = true;        // 水泵类型 热水泵或常温普通泵
            m_strPumpType = GetResourceStr.GetResStr("CommonUseStr5672");
            m_bIsUse = true;             // 水泵用途
            m_strUse = GetResourceStr.GetResStr("CommonUseStr5672");
            m_bIsInstallType = true;     // 安装形式
            m_strInstallType = GetResourceStr.GetResStr("CommonUseStr5672");
            m_bIsLunzhouPos = true;      // 轮轴位置
            m_strLunzhouPos = GetResourceStr.GetResStr("CommonUseStr5672");

            // Range matching starts selected. The seal, self-priming and corrosion flags, along
            // with m_bIsDrawAbility and m_bIsTestTemp, are never assigned and stay false.
            m_bIsRangeMatch = true;     // 流量、扬程、转速是否选中

            //设置默认值
            m_dQmin = 100;//最小流量
            // The defaults give a flow band of 100 to 110, a head band of 80 to 90 and a speed
            // band of 70 to 85, so each default min sits below its max.
            m_dQmax = 110;//最大流量
            m_dHmin = 80; //最小扬程
            m_dHmax = 90; //最大扬程
            m_dEmin = 70; //最小转速
            m_dEmax = 85; //最大转速
            // The unit strings are labels only. This class never rescales DQmin, DQmax, DHmin or
            // DHmax when a unit string changes, so switching units leaves the stored numbers
            // untouched.
            m_strPumpQunity = "m3/h";//默认流量
            m_strPumpHunity = "KPa";//默认扬程

            //设置默认值
            m_dQTolerance = 10;
            // All three tolerances default to 10. This class fixes no unit or percentage for them
            // and never applies them to the ranges.
            m_dHTolerance = 10;
            m_dPumpETolerance = 10;//水泵转速公差

            // This uses a different resource key from the six criterion strings, so the flow case
            // is held as localized text rather than as a numeric code.
            m_strFlowtype = GetResourceStr.GetResStr("CommonUseStr5872");  //正常流量
            m_dMaxTemp = 80; //最大温度
            m_dMinTemp = 20; //最小温度
            // The working temperature default of 20 sits at the lower edge of the 20 to 80 band.
            // Nothing checks that DTemperature stays between DMinTemp and DMaxTemp.
            m_dTemperature = 20;


            m_bIsPipeOpen = true;       // 管路系统是否开式系统

            // 101.325e-3 equals 0.101325, which is standard atmospheric pressure expressed in MPa.
            // Any pressure compared with DAirPressure therefore needs to be in the same unit.
            m_dAirPressure = 101.325e-3;   //大气压强
            // A factor of 1.1 raises a value by 10 percent, for example 5.0 becomes 5.5. This
            // class only stores the factor and never multiplies anything by it.
            m_dDrawSafeCofficient = 1.1;     //抽取安全系数



        }
        #endregion

        #region 公有变量

        #region 水泵生产厂家是否选中
        /// <summary>
        /// bool变量--水泵生产厂家是否选中
        /// </summary>
        public bool BFactory
        {
            // A setter changes only its own field. Clearing BFactory leaves StrFactory holding its
            // last text, and the reverse is also true.
            get { return m_booIsFactory; }
            set { m_booIsFactory = value; }
        }
        /// <summary>
        /// 字符串变量--水泵生产厂家
        /// </summary>
        public string StrFactory
        {
            // Accepts null or any text, since no check is made. The constructor default is the
            // looked-up resource text, not null.
            get { return m_strFactory; }
            set { m_strFactory = value; }
        }
        #endregion

        #region 水泵结构类型
        /// <summary>
        /// bool变量--水泵结构类型是否选中
        /// </summary>
        public bool BStructType
        {
            get { return m_bIsStructType; }
            set { m_bIsStructType = value; }
        }
        /// <summary>
        /// 字符串---水泵结构类型
        /// </summary>
        public string StrStructType
        {
            get { return m_strStructType; }
            set { m_strStructType = value; }
        }
        #endregion

        #region 水泵泵体类型
        /// <summary>
        /// bool变量--水泵泵体类型是否选中
        /// </summary>
        public bool BPumpType
        {
            get { return m_bIsPumpType; }
            // Like the other flags, this is not reset when StrPumpType changes.
            set { m_bIsPumpType = value; }
        }
        /// <summary>
        /// 字符串变量--水泵泵体类型
        /// </summary>
        public string StrPumpType
        {
            get { return m_strPumpType; }
            set { m_strPumpType = value; }
        }
        #endregion

        #region 水泵用途
        /// <summary>
        /// 水泵用途是否选中
        /// </summary>
        public bool BUse
        {
            get { return m_bIsUse; }
            // Starts true from the constructor, so the usage criterion is active on a fresh
            // instance.
            set { m_bIsUse = value; }
        }
        ///  <summary>
        /// 字符串变量--水泵用途
        /// </summary>
        public string StrUse
        {
            get { return m_strUse; }
            set { m_strUse = value; }
        }
        #endregion

        #region 安装形式
        /// <summary>
        /// 安装形式
        /// </summary>
        public bool BInstallType
        {
            get { return m_bIsInstallType; }
            set { m_bIsInstallType = value; }
        }

        /// <summary>
        /// 字符串变量--安装形式
        /// </summary>
        public string StrInstallType
        {
            get { return m_strInstallType; }
            set { m_strInstallType = value; }

        }
        #endregion

        #region 轮轴位置
        /// <summary>
        /// bool变量--轮轴位置
        /// </summary>
        public bool BLunzhouPos
        {
            get { return m_bIsLunzhouPos; }
            set { m_bIsLunzhouPos = value; }
        }
        /// <summary>
        /// 字符串--轮轴位置
        /// </summary>
        public string StrLunzhouPos
        {
            get { return m_strLunzhouPos; }
            set { m_strLunzhouPos = value; }
        }
        #endregion

        #region 是否全密封
        /// <summary>
        /// bool变量--是否全密封
        /// </summary>
        public bool BPerfectSeal
        {
            // Starts false because the constructor never assigns m_bIsPerfectSeal.
            get { return m_bIsPerfectSeal; }
            set { m_bIsPerfectSeal = value; }
        }

        #endregion

        #region 是否自吸泵
        /// <summary>
        /// bool变量--是否自吸泵
        /// </summary>
        public bool BSelfDraw
        {
            get { return m_bIsSelfDraw; }
            set { m_bIsSelfDraw = value; }

        }
        #endregion

        #region 是否防腐
        /// <summary>
        /// bool变量--是否防腐
        /// </summary>
        public bool BResistCorrede
        {
            get { return m_bIsResistCorrede; }
            set { m_bIsResistCorrede = value; }
        }
        #endregion

        #region 流量、扬程、转速范围是否选中
        public bool BRangeMatch
        {
            // This single flag governs flow, head and speed together; there is no separate flag
            // per range.
            get { return m_bIsRangeMatch; }
            set { m_bIsRangeMatch = value; }


        }
        #endregion

        #region 流量
        /// <summary>
        /// double型变量--水泵流量的最小值
        /// </summary>
        public double DQmin
        {
            get { return m_dQmin; }
            // DQmin and DQmax are written separately. Setting DQmin above the current DQmax is
            // accepted and leaves an inverted range.
            set { m_dQmin = value; }
        }

        /// <summary>
        /// double型变量--水泵流量的最大值
        /// </summary>
        public double DQmax
        {
            get { return m_dQmax; }
            set { m_dQmax = value; }
        }

        /// <summary>
        /// double型变量--Q公差
        /// </summary>
        public double DQTolerance
        {
            get { return m_dQTolerance; }
            set { m_dQTolerance = value; }
        }

        /// <summary>
        /// 变量--流量单位
        /// </summary>
        public string StrPumpQunity
        {
            get { return m_strPumpQunity; }
            set { m_strPumpQunity = value; }
        }
        #endregion

        #region 扬程
        /// <summary>
        /// double型变量--水泵扬程的最小值
        /// </summary>
        public double DHmin
        {
            get { return m_dHmin; }
            // The same rule applies to the head pair: DHmin is accepted even if it exceeds DHmax.
            set { m_dHmin = value; }
        }
       
        /// <summary>
        /// double型变量--水水泵扬程的最大值
        /// </summary>
        public double DHmax
        {
            get { return m_dHmax; }
            set { m_dHmax = value; }
        }

        /// <summary>
        /// double型变量--H公差
        /// </summary>
        public double DHTolerance
        {
            get { return m_dHTolerance; }
            set { m_dHTolerance = value; }
        }

        /// <summary>
        /// 变量--扬程单位
        /// </summary>
        public string StrPumpHunity
        {
            get { return m_strPumpHunity; }
            set { m_strPumpHunity = value; }
        }
        #endregion

        #region 转速
        /// <summary>
        /// double型变量--水泵转速的最小值
        /// </summary>
        public double DEmin
        {
            get { return m_dEmin; }
            set { m_dEmin = value; }
        }
        /// <summary>
        /// double型变量--水泵转速的最大值
        /// </summary>
        public double DEmax
        {
            get { return m_dEmax; }
            set { m_dEmax = value; }
        }
        /// <summary>
        /// double型变量--水泵E公差
        /// </summary>
        public double DETolerance
        {
            // Reads m_dPumpETolerance, the speed tolerance, whose default is 10 like the flow and
            // head tolerances.
            get { return m_dPumpETolerance; }
            set { m_dPumpETolerance = value; }
        }
        #endregion

        #region 系统静压
        /// <summary>
        /// double型--系统静压
        /// </summary>
        public double DHydrostatic
        {
            get { return m_dHydrostatic; }
            // Returns 0.0 until assigned, because the constructor leaves m_dHydrostatic unset.
            set { m_dHydrostatic = value; }

        }
        #endregion

        #region 管路间温度
        /// <summary>
        /// double型--管路间最大温度
        /// </summary>
        public double DMaxTemp
        {
            get { return m_dMaxTemp; }
            set { m_dMaxTemp = value; }
        }
        /// <summary>
        /// double型--管路间最小温度
        /// </summary>
        public double DMinTemp
        {
            get { return m_dMinTemp; }
            set { m_dMinTemp = value; }
        }

        #endregion

        #region 管路介质温度
        /// <summary>
        /// double型--管路介质温度
        /// </summary>
        public double DTemperature
        {
            get { return m_dTemperature; }
            set { m_dTemperature = value; }

        }
        #endregion

        #region 系统耐压压力
        /// <summary>
        /// double型--系统耐压压力
        /// </summary>
        public double DMaxPressure
        {
            get { return m_dMaxPressure; }
            // Returns 0.0 on a fresh instance, since no default is assigned to m_dMaxPressure.
            set { m_dMaxPressure = value; }

        }
        #endregion

        #region 正常流量
        /// <summary>
        /// String型--正常流量的（管网正常流量、管网事故、消防加压流量）选中状态
        /// </summary>
        public string StrFlowtype
        {
            get { return m_strFlowtype; }
            // Holds whatever text the caller sets; it is not checked against the resource text
            // used as its default.
            set { m_strFlowtype = value; }
        }
        #endregion

        #region 允许安装高度
        /// <summary>
        /// double型--允许安装高度
        /// </summary>
        public double DFitHeight
        {
            get { return m_dFitHeight; }
            // Returns 0.0 until a caller stores a computed installation height here.
            set { m_dFitHeight = value; }

        }
        #endregion

        #region 水泵管路系统是否开式
        /// <summary>
        /// bool型--水泵管路系统是否开式
        /// </summary>
        public bool BPipeOpen
        {
            get { return m_bIsPipeOpen; }
            // Defaults to true, so a fresh selection assumes an open piping system.
            set { m_bIsPipeOpen = value; }

        }
        #endregion

        #region 自吸能力判断
        /// <summary>
        /// bool型判断自吸能力是否选中
        /// </summary>
        public bool BIsDrawAbility
        {
            get { return m_bIsDrawAbility; }
            // Starts false, unlike BRangeMatch, so the self-priming check begins unselected.
            set { m_bIsDrawAbility = value; }
        }
        #endregion

        #region 温度校核
        /// <summary>
        /// bool型--温度校核是否选中
        /// </summary>
        public bool BTestTemp
        {
            get { return m_bIsTestTemp; }
            // Starts false because m_bIsTestTemp is never assigned in the constructor.
            set { m_bIsTestTemp = value; }
        }
        #endregion

        #region 大气压强
        /// <summary>
        /// double型--大气压强
        /// </summary>
        public double DAirPressure
        {
            get { return m_dAirPressure; }
            set { m_dAirPressure = value; }

        }
        #endregion

        #region 启动吸水管损失
        /// <summary>
        /// double型--启动吸水管损失
        /// </summary>
        public double DDrawPipeLose
        {
            get { return m_dDrawPipeLose; }
            // Returns 0.0 until assigned, because m_dDrawPipeLose has no default.
            set { m_dDrawPipeLose = value; }

        }
        #endregion

        #region 抽水安全系数
        /// <summary>
        /// double型--抽水安全系数
        /// </summary>
        public double DDrawSafeCofficient
        {
            get { return m_dDrawSafeCofficient; }
            // Any double is accepted, including values at or below 1.0.
            set { m_dDrawSafeCofficient = value; }

        }
        #endregion
        #endregion

    }
}
