using ZalreNor.SqlUtility.ORMSuit;

namespace VelbeNex.SampleAndTest.ROMSuitTest
{
    /// <summary>
    /// 无关联类
    /// </summary>
    public class NoRelationClass : BaseEntity
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public NoRelationClass() { }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="inputName">输入名称</param>
        /// <param name="inputNum">输入数字</param>
        /// <param name="inputFlag">输入标记</param>
        public NoRelationClass(string inputName, int inputNum, bool inputFlag)
        {
            // The parameterless constructor is also kept so the mapping layer can create instances
            // when reading rows.
            StrName = inputName;
            Num = inputNum;
            Flag = inputFlag;
        }

        /// <summary>
        /// 类型名称
        /// </summary>
        public virtual string StrName { get => strName; set => strName = value; }
        /// <summary>
        /// 类型数字
        /// </summary>
        public virtual int Num { get => num; set => num = value; }
        /// <summary>
        /// 类型标记
        /// </summary>
        public virtual bool Flag { get => flag; set => flag = value; }
        /// <summary>
        /// 返回自身的方法
        /// </summary>
        /// <returns>返回字符串</returns>
        public string SelfMethod()
        {
            // A plain method, not a virtual property, so it holds no stored data.
            return $"这是后加进来的方法";
        }
        /// <summary>
        /// Backing fields for the virtual properties, which are the stored columns.
        /// </summary>
        private string strName;
        private int num;
        private bool flag;
    }
}
