namespace S17tBj01VnxroSCZ58
{
    /// <summary>
    /// Hidden-string table of this part: the strings stay hidden, each lookup answers its key as text
    /// (v53m5oOVtI(8) gives "8").
    /// </summary>
    internal static class qXAFw39xEdDCnmyv6K
    {
        internal static string v53m5oOVtI(int key)
        {
            return key.ToString();
        }
    }
}
