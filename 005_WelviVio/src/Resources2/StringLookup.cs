namespace Resources2
{
    using System.Globalization;

    /// <summary>
    /// Hidden-string lookup: answers each key with the key itself as text. Keys used: 282, 2440,
    /// 2472 (HYGridView, HYGridViewNumbericCell, HYGridViewNumbericEditingControl).
    /// </summary>
    internal static class StringLookup
    {
        public static string pS9mSF1wMN(int key)
        {
            return key.ToString(CultureInfo.InvariantCulture);
        }
    }
}
