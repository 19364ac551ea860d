namespace Localization
{
    /// <summary>
    /// Hidden strings of this part (ResourceKeyLookup.GetString(n), yrI15TjI8F(n)): not decoded;
    /// each answers with its key as text.
    /// </summary>
    internal static class ResourceKeyLookup
    {
        public static string GetString(int key)
        {
            return key.ToString();
        }

        public static string yrI15TjI8F(int key)
        {
            return key.ToString();
        }
    }
}
