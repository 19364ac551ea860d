namespace StringLookup
{
    /// <summary>
    /// Hidden-string table of this part: the strings stay hidden, each lookup answers its key as text
    /// (GetString(12) gives "12").
    /// </summary>
    internal static class StringLookup
    {
        internal static string GetString(int key)
        {
            return key.ToString();
        }
    }
}
