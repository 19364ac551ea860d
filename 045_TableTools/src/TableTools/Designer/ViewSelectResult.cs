namespace TableTools.Designer
{
    /// <summary> 
    /// 视图选择结果
    /// </summary> 
    public enum ViewSelectResult
    {
        /// <summary>
        /// 取消选择
        /// </summary> 
        VSR_Cancel,

        /// <summary>
        /// 用户选择
        /// </summary> 
        VSR_UserSelect,

        /// <summary>
        /// 当前视图
        /// </summary> 
        VSR_Current
    }
}
