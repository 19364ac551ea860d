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
        ConfirmAreaSelection
    }
}
