namespace WelviVio.HVAC
{
    /// <summary>
    /// Hidden messages of the pipe-join helpers (MessageCatalog.StringTable.GetString(n) and its
    /// other names): not decoded; each answers with its key as text.
    /// </summary>
    public static class MessageCatalog
    {
        public static class StringTable
        {
            public static string GetString(int key)
            {
                return key.ToString();
            }

            public static string GetMessageByCode(int key)
            {
                return key.ToString();
            }

            public static string m9JtkDngqg(int key)
            {
                return key.ToString();
            }
        }
    }

    /// <summary>
    /// Hidden strings of SoldeDex (StringTable.Decryptor.GetString(n) and its other name): not
    /// decoded; each answers with its key as text.
    /// </summary>
    public static class StringTable
    {
        public static class Decryptor
        {
            public static string GetString(int key)
            {
                return key.ToString();
            }

            public static string m9JtkDngqg(int key)
            {
                return key.ToString();
            }
        }
    }
}
