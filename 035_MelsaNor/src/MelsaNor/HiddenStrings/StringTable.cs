namespace MelsaNor
{
    /// <summary>
    /// Hidden strings of this part (StringTable.Strings.oGkDWTqK9Q(n)): not decoded; each answers
    /// with its key as text.
    /// </summary>
    public static class StringTable
    {
        public static class Strings
        {
            public static string oGkDWTqK9Q(int key)
            {
                return key.ToString();
            }
        }
    }
}
