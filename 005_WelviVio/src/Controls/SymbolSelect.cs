namespace WelviVio.Controls
{
    /// <summary>
    /// Sign that HYTextBox.IsPositive allows. none puts no limit on the sign.
    /// </summary>
    public enum SymbolSelect
    {
        none,
        positive,
        negative,
        /// <summary>
        /// Another name for none: either sign.
        /// </summary>
        all = none,
        /// <summary>
        /// Other names the HVAC forms use: Positive for positive, All, Default and Underlying for
        /// none.
        /// </summary>
        Positive = positive,
        All = none,
        Default = none,
        Underlying = none
    }
}
