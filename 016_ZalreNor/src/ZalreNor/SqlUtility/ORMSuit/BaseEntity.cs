namespace ZalreNor.SqlUtility.ORMSuit
{
    /// <summary>
    /// 实体基类：ORMManger 映射并保存的类型都派生于此，主键 Id 由数据库自增生成
    /// </summary>
    public abstract class BaseEntity
    {
        /// <summary>
        /// 主键（保存前为0）
        /// </summary>
        public virtual int Id { get; set; }
    }
}
