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
        /// <summary>Other names the forms use: Positive for positive, All and InputAll for none.</summary>
        Positive = positive,
        All = none,
        InputAll = none,
        /// <summary>040's forms: Default and Underlying for none.</summary>
        Default = none,
        Underlying = none,
        /// <summary>030's forms: Any for none.</summary>
        Any = none,
        /// <summary>027's forms: IsPositive for positive, IsMinus for negative.</summary>
        IsPositive = positive,
        IsMinus = negative
    }
}
