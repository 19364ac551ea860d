namespace ResourceStrings
{
    /// <summary>
    /// The hidden strings of the system diagram part. Each one answers with its own key, as the
    /// text behind it is not shipped.
    /// </summary>
    internal static class StringTable
    {
        public static string YOuU4Sey93(int key) => key.ToString();

        public static string GetString(int key) => key.ToString();
    }
}
