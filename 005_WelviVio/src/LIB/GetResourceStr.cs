namespace WelviVio.LIB
{
    /// <summary>
    /// Resource-string lookup: the texts are not shipped, so each key is answered with the key
    /// itself, e.g. "CommonUseStr5672". Keys used: CommonUseStr5672, CommonUseStr5872
    /// (SinglePumpSelectionData).
    /// </summary>
    public static class GetResourceStr
    {
        public static string GetResStr(string key)
        {
            return key;
        }
    }
}
