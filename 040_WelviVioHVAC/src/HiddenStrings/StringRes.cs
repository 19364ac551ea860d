namespace PipeConnect
{
    /// <summary>
    /// Messages of the vertical cable tray elbow, by key: not decoded; each answers with its key
    /// as text.
    /// </summary>
    public static class StringRes
    {
        public enum StringConstants
        {
            Error_001,
            Error_002
        }

        public static class Language
        {
            public static string GetString(StringConstants key)
            {
                return key.ToString();
            }
        }
    }
}
