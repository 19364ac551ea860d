namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// 开洞件构件，一般就是承插口类型，这个涉及到查找洞口那里有个图
    /// 1 软连接（织物类）
    /// 2 硬连接A//最上边是风管左右两条线
    /// 3 硬连接B
    /// </summary>
    public enum CasingType
    {
        /// <summary>
        /// 软连接
        /// </summary>
        Soft = 1,
        /// <summary>
        /// 硬连接A类（风管）
        /// </summary>
        HardA = 2,
        /// <summary>
        /// 硬连接B
        /// </summary>
        HardB = 3,
    }
}
