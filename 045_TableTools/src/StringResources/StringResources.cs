namespace StringResources
{
    /// <summary>
    /// The table tools' texts (view name prefixes, transaction names, messages). Their table was not
    /// shipped: each text answers with its own key.
    /// </summary>
    public static class StringResources
    {
        public static string GetString(int key)
        {
            return key.ToString();
        }

        public static string DIS4yb8Uth(int key)
        {
            return key.ToString();
        }
    }
}
