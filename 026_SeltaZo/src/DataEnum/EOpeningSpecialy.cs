namespace SeltaZo.DataEnum
{
    /// <summary>
    /// 开洞形状类型 圆形 矩形
    /// </summary>
    public enum EOpeningSpecialy
    {
        /// <summary>
        /// eCircleOpening is 0, so an unset shape reads as circular.
        /// </summary>
        eCircleOpening,
        eRectOpening,
    }
}
