namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// 开洞的建筑/结构构件类型
    /// </summary>
    public enum HostType
    {
        /// <summary>
        /// 建筑墙
        /// </summary>
        eArchWall = 0,
        /// <summary>
        /// 楼板，不管建筑结构
        /// </summary>
        eFloor = 1,
        /// <summary>
        /// 结构墙
        /// </summary>
        eStruWall = 2,
        /// <summary>
        /// 梁
        /// </summary>
        eBeam = 3,
    }
}
