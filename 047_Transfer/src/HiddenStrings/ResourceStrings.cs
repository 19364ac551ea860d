namespace Transfer
{
    /// <summary>
    /// Hidden strings of this part (StringTable.ResourceStrings.GetString(n), EevjAlsVwh(n)): not
    /// decoded; each answers with its key as text.
    /// </summary>
    public static class StringTable
    {
        public static class ResourceStrings
        {
            public static string GetString(int key)
            {
                return key.ToString();
            }

            public static string EevjAlsVwh(int key)
            {
                return key.ToString();
            }
        }
    }
}
