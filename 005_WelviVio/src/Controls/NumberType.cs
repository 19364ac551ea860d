namespace WelviVio.Controls
{
    /// <summary>
    /// Kind of number HYTextBox.IsInt accepts. none is checked like a decimal.
    /// </summary>
    public enum NumberType
    {
        none,
        integer,
        doubles,
        /// <summary>
        /// Another name for doubles.
        /// </summary>
        floatigPoint = doubles,
        /// <summary>Other names the forms use: Int for integer, Double and Decimal for doubles.</summary>
        Int = integer,
        Double = doubles,
        Decimal = doubles,
        /// <summary>040's forms: Integer for integer, Float and Real for doubles, Default for none.</summary>
        Integer = integer,
        Float = doubles,
        Real = doubles,
        Default = none,
        /// <summary>027/028's forms: IsDecimal for doubles, Ignore for none.</summary>
        IsDecimal = doubles,
        Ignore = none
    }
}
