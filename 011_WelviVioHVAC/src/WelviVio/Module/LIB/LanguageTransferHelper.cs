namespace WelviVio.Module.LIB
{
    /// <summary>
    /// Text lookup for the language keys of this part; the language table is not in the sources,
    /// so each entry answers with its own key as text.
    /// </summary>
    public static class LanguageTransferHelper
    {
        public static string GetString(string key)
        {
            return key;
        }

        public static string KeyTransfer(string key, string defaultText)
        {
            return key;
        }
    }
}
