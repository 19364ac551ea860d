namespace ZalreNor.SqlUtility.ORMSuit
{
    /// <summary>
    /// 实体的过滤委托
    /// </summary>
    public delegate bool EntityFilterDel<T>(T input) where T : BaseEntity;
}
