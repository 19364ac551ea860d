namespace Resources
{
    /// <summary>
    /// Hidden strings of 025's protection-range outlines: the text behind them is not shipped, so each
    /// key answers with itself (i0JGt2lvaG(1476) gives "1476").
    /// </summary>
    internal static class StringLookup
    {
        public static string i0JGt2lvaG(int key) => key.ToString();
    }
}
