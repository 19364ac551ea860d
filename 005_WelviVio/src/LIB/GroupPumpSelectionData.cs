/*
 * Holds group pump selection settings. It inherits every single-pump criterion from the base class
 * and adds a parallel-install flag and a manually set pump count.
 */
namespace WelviVio.LIB
{
    public class GroupPumpSelectionData: SinglePumpSelectionData
    {
        private bool m_bIsParallel;
        private bool m_bIsManMade;
        private int m_nPumpNum;

        #region 构造方法
        public GroupPumpSelectionData()//构造函数  // 给变量初始值
        {
            m_bIsParallel=true;//是否并联安装
            // m_bIsManMade is not assigned here, so it starts false. NPumpNum accepts any int
            // without a check, including zero or a negative number.
            m_nPumpNum = 3;//自定义水泵数量
        }
        #endregion

        #region 是否并联
        public bool BIsParallel
        {
            get { return  m_bIsParallel;}
            set { m_bIsParallel = value; }
        }
        #endregion

        #region 是否自定义
        public bool BManPumpNum
        {
            get { return m_bIsManMade; }
            set { m_bIsManMade = value; }
        }

        #endregion

        #region 自定义水泵个数
        public int NPumpNum
        {
            get { return m_nPumpNum; }
            set { m_nPumpNum = value; }
        }
        #endregion



    }
}
