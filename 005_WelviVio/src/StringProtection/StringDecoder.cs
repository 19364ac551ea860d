namespace StringProtection
{
    using System.Globalization;

    /// <summary>
    /// Hidden-string lookup: answers each key with the key itself as text. Used by the resource
    /// names in WelviVio.LIB.Resources (keys 9208–12864).
    /// </summary>
    internal static class StringDecoder
    {
        public static string Decode(int key)
        {
            return key.ToString(CultureInfo.InvariantCulture);
        }
    }
}
