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
        /// <summary>Other names the pipe-spacing forms use: Style1 and FRAME (a box pick) for the first
        /// option, Style2 and SINGLE for the second.</summary>
        Style1 = AreaSelection,
        FRAME = AreaSelection,
        Style2 = ConfirmAreaSelection,
        SINGLE = ConfirmAreaSelection,
        /// <summary>040's pipe joins: BoxSelect, Rect and spAngle for the first option, OnceSelect,
        /// Click and spNone for the second.</summary>
        BoxSelect = AreaSelection,
        Rect = AreaSelection,
        spAngle = AreaSelection,
        OnceSelect = ConfirmAreaSelection,
        Click = ConfirmAreaSelection,
        spNone = ConfirmAreaSelection
    }
}
