namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// 开洞的状态
    /// </summary>
    public enum OpeningStatus
    {
        /// <summary>
        /// 已开
        /// </summary>
        Opened = 1,
        /// <summary>
        /// 待开洞
        /// </summary>
        Unopen = 0,
        /// <summary>
        /// 无效的，一般就是建筑构件删了
        /// </summary>
        Invalid = 3,
    }
}
