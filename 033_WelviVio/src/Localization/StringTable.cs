namespace Localization
{
    /// <summary>
    /// Hidden strings of 033 (StringTable.Get(n), GetString(n), BGaamCHh8s(n)): not decoded;
    /// each answers with its key as text.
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

        public static string BGaamCHh8s(int key)
        {
            return key.ToString();
        }
    }
}
