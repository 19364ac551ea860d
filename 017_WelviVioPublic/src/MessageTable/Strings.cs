namespace MessageTable
{
    /// <summary>
    /// Hidden-string tables of this part: the strings stay hidden, each lookup answers its key as text
    /// (Strings.Get(976) gives "976", EncryptionHelper.GetEncryStr(96) gives "96").
    /// </summary>
    internal static class Strings
    {
        internal static string Get(int key)
        {
            return key.ToString();
        }
    }

    internal static class EncryptionHelper
    {
        internal static string GetEncryStr(int key)
        {
            return key.ToString();
        }
    }
}
