//该程序用来提取室外给水管网附件界面信息.cs

namespace WelviVio.LIB
{
   /// <summary>
   /// Holds the options for drawing the attachments of an outdoor water supply pipe: draw flags,
   /// text-encoded offsets, a diameter and an angle, all as plain properties with no parsing or
   /// checks.
   /// </summary>
   public class SupplyWaterConn
    {
        private bool m_bIsDraw;
        private bool m_bIsOwnConnWay;
        /// <summary>
        /// m_bIsWaterMeter is not set by the constructor, so WaterMeter starts false while the
        /// other flags start true.
        /// </summary>
        private bool m_bIsWaterMeter;
        private string m_strMainPipeOffset;
        private string m_strValveOffset;
        private string m_strDiameter;
        private string m_strAngle;
        private bool m_bIsBathe;
        private bool m_bIsWellConnWay;

        #region 构造函数
        public SupplyWaterConn()  // 给变量初始值
        {
            m_bIsDraw=true;//是否绘制附件选中
            //参照单位  例：里面管底标高->(2.002,2)
            m_strMainPipeOffset="(2.002,"+LanguageResourceHelper.GetString("DataAccessStr167")+")"; 
            // The line above builds MainPipeOffset as "(2.002," plus the looked-up text plus ")".
            // If the lookup returns X, the value is "(2.002,X)". ValveOffset is instead a bare
            // "0.5,0.5" without brackets, so the two strings need different parsing.
            m_strValveOffset = "0.5,0.5"; //定为常量，不参与运算    表示含插入点设定值,(偏心距,阀门翻转方向)
            // Starts empty until a diameter is assigned. A reader that parses it as a number has
            // nothing to parse on the default value.
            m_strDiameter=""; //绘制室外给水管网，主管直径根据用户到引入管算法得出
            // The angle is stored as text, so a consumer must convert "-90" to a number before
            // using it in a rotation.
            m_strAngle="-90"; //附件插入时 默认绕X轴旋转90度  --程序固定，不参与运算

            m_bIsOwnConnWay=true;//是否绘制文件选中

            m_bIsBathe = true;//是否闸阀与止回阀之间设浴池（预留接口）
            m_bIsWellConnWay=true;     //是否水井取水选样

        }
        #endregion

        #region 以下是变量方法部分函数

        #region 是否绘制
        public bool BeDraw
        {
            get { return m_bIsDraw; }
            set { m_bIsDraw = value; }
        }
        #endregion

        #region 附件类型
        public bool ConnStyle
        {
            get { return m_bIsOwnConnWay; }
            set { m_bIsOwnConnWay = value; }

        }
        #endregion

        #region 水表类型
        public bool WaterMeter
        {
            get { return m_bIsWaterMeter; }
            set { m_bIsWaterMeter = value; }

        }
        #endregion

        #region 主管里皮标高
        public string MainPipeOffset
        {
            get { return m_strMainPipeOffset; }
            set { m_strMainPipeOffset = value; }
        }
        #endregion

        #region 闸阀偏心距和方向
        public string ValveOffset
        {
            get { return m_strValveOffset; }
            set { m_strValveOffset = value; }
        }
        #endregion

        #region 管道引入管直径
           /// <summary>
           /// Accepts any string, including null, without a format check.
           /// </summary>
           public string Diameter
        {
            get { return m_strDiameter; }
            set { m_strDiameter = value; }
        }

        #endregion

        #region 角度
        public string Angle
        {
            get { return m_strAngle; }
            set { m_strAngle = value; }
        }
        #endregion

        # region 是否预留浴池
        public bool BLinkBathe
        {
            get { return m_bIsBathe; }
            set { m_bIsBathe = value; }
        }
        # endregion

        #region 室外用户选样判断布尔
        /// <summary>
        /// Reads and writes m_bIsWellConnWay, the well water option, which defaults to true.
        /// </summary>
        public bool BIsParallel
        {
            get { return m_bIsWellConnWay; }
            set { m_bIsWellConnWay = value; }
        }
        #endregion




        #endregion
    }

}
