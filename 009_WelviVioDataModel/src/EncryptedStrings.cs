namespace WelviVio.DataModel
{
    /// <summary>
    /// Text lookup for hidden strings; each entry answers with its own key as text.
    /// </summary>
    public static class EncryptedStrings
    {
        public static string Get(int key)
        {
            return key.ToString();
        }
    }
}
