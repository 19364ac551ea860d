namespace Resources
{
    /// <summary>
    /// The hidden strings of the ribbon code. Each one answers with its own key, as the text
    /// behind it is not shipped.
    /// </summary>
    internal static class StringTable
    {
        public static string T063qb92gt(int key) => key.ToString();
    }
}
