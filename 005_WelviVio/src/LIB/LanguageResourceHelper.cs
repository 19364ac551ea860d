namespace WelviVio.LIB
{
    /// <summary>
    /// Language-resource lookup: the texts are not shipped, so each key is answered with the key
    /// itself, e.g. "DataAccessStr167". Keys used: DataAccessStr167 (SupplyWaterConn).
    /// </summary>
    public static class LanguageResourceHelper
    {
        public static string GetString(string key)
        {
            return key;
        }
    }
}
