namespace SeltaZo.DataEnum
{
    /// <summary>
    /// 开洞状态
    /// </summary>
    public enum EOpeningState
    {
        /// <summary>
        /// eUnOpen is 0, so a default state means not yet opened.
        /// </summary>
        eUnOpen,    //未开洞
        eOpen,      //开洞
    }
}
