namespace MessageTable
{
    /// <summary>
    /// Hidden-string table of this part: the strings stay hidden, each lookup answers its key as
    /// text (YmmZ9lwmf4(86) gives "86").
    /// </summary>
    internal static class MessageLookup
    {
        internal static string YmmZ9lwmf4(int key)
        {
            return key.ToString();
        }
    }
}
