namespace ResourceStrings
{
    /// <summary>
    /// The hidden strings of the opening part. Each one answers with its own key, as the text behind it is not shipped.
    /// </summary>
    internal static class StringLookup
    {
        public static string GetString(int key) => key.ToString();

        public static string Get(int key) => key.ToString();

        public static string eCLVzwms7H(int key) => key.ToString();
    }
}
