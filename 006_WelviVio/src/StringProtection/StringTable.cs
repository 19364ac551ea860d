namespace StringProtection
{
    /// <summary>
    /// Text lookup for the hidden strings of this part; each entry answers with its own key as text.
    /// </summary>
    public static class StringTable
    {
        public static string Get(int key)
        {
            return key.ToString();
        }
    }
}
