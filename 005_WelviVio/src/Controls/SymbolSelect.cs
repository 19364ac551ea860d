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
        /// Names other forms give the same signs: Positive for positive, All and Any for none.
        /// </summary>
        Positive = positive,
        All = none,
        Any = none
    }
}
