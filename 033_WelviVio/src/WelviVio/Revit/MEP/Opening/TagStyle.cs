namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// 开洞的样式
    /// </summary>
    public enum TagStyle
    {
        /// <summary>
        /// 仅坐标和标高
        /// </summary>
        Position = 0,
        /// <summary>
        /// 坐标+尺寸
        /// </summary>
        PositionAndSize = 1,
    }
}
