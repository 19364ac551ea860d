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
        /// <summary>
        /// Other names the HVAC forms use: Int and Integer for integer, Float, Double, Decimal and
        /// Real for doubles, Default for none.
        /// </summary>
        Int = integer,
        Integer = integer,
        Float = doubles,
        Double = doubles,
        Decimal = doubles,
        Real = doubles,
        Default = none
    }
}
