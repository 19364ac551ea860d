namespace WelviVio.Plumbing
{
    /// <summary>
    /// Text lookup for the hidden strings of OrderElemsBySpacing; each entry answers with its own
    /// key as text.
    /// </summary>
    public static class LanguageConvert
    {
        public static string ChineseString(int key)
        {
            return key.ToString();
        }
    }
}
