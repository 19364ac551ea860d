namespace WelviVio.LIB.HYControls
{
    /// <summary>
    /// Way of connecting chosen in ConnectStyleForm.
    /// </summary>
    public enum ConnectStyleEnum
    {
        /// <summary>
        /// The "直线" option.
        /// </summary>
        AreaSelection,
        /// <summary>
        /// The "确定区域线" option.
        /// </summary>
        ConfirmAreaSelection,
        /// <summary>
        /// Other names 040's commands and forms use: BoxSelect, Rect and spAngle for the first
        /// option, OnceSelect, Click and spNone for the second.
        /// </summary>
        BoxSelect = AreaSelection,
        Rect = AreaSelection,
        spAngle = AreaSelection,
        OnceSelect = ConfirmAreaSelection,
        Click = ConfirmAreaSelection,
        spNone = ConfirmAreaSelection
    }
}
