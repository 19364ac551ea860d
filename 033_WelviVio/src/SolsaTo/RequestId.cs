namespace SolsaTo
{
    /// <summary>
    /// 开洞请求Id
    /// </summary>
    public enum RequestId
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// 添加标记
        /// </summary>
        AddTag = 1,
        /// <summary>
        /// 清除标记
        /// </summary>
        ClearTag = 2,
        /// <summary>
        /// 改变开洞的样式
        /// </summary>
        ChangeOpeningStyle = 3,
        /// <summary>
        /// 新增标记
        /// </summary>
        NewTag = 4,
        /// <summary>
        /// 删除标记
        /// </summary>
        DelTag = 5,
        /// <summary>
        /// 重新生成洞口
        /// </summary>
        Regenerate = 6,
        /// <summary>
        /// 删除洞口
        /// </summary>
        DelOpening = 7,
    }
}
