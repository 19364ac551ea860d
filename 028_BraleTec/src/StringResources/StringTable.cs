namespace StringResources
{
    /// <summary>
    /// Hidden strings of 028 (StringTable.Get(n), GetString(n), X0qFLcVKvb(n)): not decoded; each answers
    /// with its key as text.
    /// </summary>
    public static class StringTable
    {
        public static string Get(int key)
        {
            return key.ToString();
        }

        public static string GetString(int key)
        {
            return key.ToString();
        }

        public static string X0qFLcVKvb(int key)
        {
            return key.ToString();
        }
    }
}
