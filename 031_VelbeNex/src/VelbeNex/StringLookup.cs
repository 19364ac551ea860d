namespace VelbeNex.StringTable
{
    using System.Globalization;

    /// <summary>
    /// Hidden-string lookup of this part: answers each key with the key itself as text.
    /// </summary>
    internal static class StringLookup
    {
        public static string ftR4lRkGqW(int key)
        {
            return key.ToString(CultureInfo.InvariantCulture);
        }

        public static string GetString(int key)
        {
            return key.ToString(CultureInfo.InvariantCulture);
        }
    }
}
