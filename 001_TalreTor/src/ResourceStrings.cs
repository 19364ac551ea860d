namespace ResourceStrings
{
    /// <summary>
    /// The keyboard hook's texts. Their table was not shipped: each text answers with its own key.
    /// </summary>
    internal static class ResourceStrings
    {
        internal static string GetString(int key)
        {
            return key.ToString();
        }
    }
}
