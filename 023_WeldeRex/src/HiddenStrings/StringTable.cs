namespace WeldeRex
{
    /// <summary>
    /// Hidden strings of this part (StringTable.qian(n)): not decoded; each answers with its key as text.
    /// </summary>
    public static class StringTable
    {
        public static string qian(int key)
        {
            return key.ToString();
        }
    }

    /// <summary>
    /// Hidden strings of this part (CommonResource.get(n)): not decoded; each answers with its key as text.
    /// </summary>
    public static class CommonResource
    {
        public static string get(int key)
        {
            return key.ToString();
        }
    }
}
