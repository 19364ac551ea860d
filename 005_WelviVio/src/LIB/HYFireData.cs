/*
 * Holds the inputs of a fire hydrant pipe calculation as a plain set of get/set properties.
 * Integer fields hold selections such as length unit, material, calculation type and diameter id,
 * and double fields hold flows, pressure, lengths and radius. Nothing is computed or validated
 * here.
 */
namespace WelviVio.LIB
{
    public class HYFireData
    {
        #region 私有变量
        private int m_iLength;//设置长度单位
        private int m_iMaterial;//管道材质
        
        private int m_iType;//计算类型
        private int m_iDiameter;//管道直径id
        private double m_dMinFlow;//最小流量
        private double m_dMinLength;//最小管段长度

        private int m_iKnow;//已知条件总管流量或总管压力条件
        private double m_dFlow;//总管流量
        private double m_dPressure;//总管压力
        
        
        private double m_dRadius;//水枪半径

        private int m_iImport;//消火栓导入方式
       
        #endregion
        #region 构造函数
        /// <summary>
        /// The constructor sets nothing, so every int starts at 0 and every double at 0.0 until a
        /// caller assigns it. A reader that treats 0 as a valid selection code gets that selection
        /// by default.
        /// </summary>
        public HYFireData()
        {
            
            
        }
        #endregion

       
        #region 设置长度单位
        public int ILength
        {
            get { return m_iLength; }
            set { m_iLength = value; }
        }
        #endregion

        #region 管道材质
        public int IMaterial
        {
            get { return m_iMaterial; }
            set { m_iMaterial = value; }
        }

        #endregion

        #region 计算类型
        public int IType
        {
            get { return m_iType; }
            set { m_iType = value; }
        }
        #endregion


        #region 管道直径
        public int IDiameter
        {
            get { return m_iDiameter; }
            // Stores a diameter id, not a length, and performs no lookup or range check on it.
            set { m_iDiameter = value; }
        }
        #endregion

        #region 最小流量
        public double DMinFlow
        {
            get { return m_dMinFlow; }
            set { m_dMinFlow = value; }
        }
        #endregion

        #region 最小管段长度
        public double DMinLength
        {
            get { return m_dMinLength; }
            set { m_dMinLength = value; }
        }
        #endregion

        #region 已知条件
        public int IKnow
        {
            // The class does not tie IKnow to DFlow or DPressure. Both values stay stored whatever
            // IKnow holds, so the reader has to pick the one that IKnow names.
            get { return m_iKnow; }
            set { m_iKnow = value; }
        }
        #endregion

        #region 总管流量
        public double DFlow
        {
            get { return m_dFlow; }
            set { m_dFlow = value; }
        }
        #endregion

        #region 总管压力
        public double DPressure
        {
            get { return m_dPressure; }
            set { m_dPressure = value; }
        }
        #endregion

        #region 水枪半径
        public double DRadius
        {
            get { return m_dRadius; }
            set { m_dRadius = value; }
        }
        #endregion


        #region 消火栓导入方式
        public int IImport
        {
            get { return m_iImport; }
            set { m_iImport = value; }
        }
        #endregion
    }
}
