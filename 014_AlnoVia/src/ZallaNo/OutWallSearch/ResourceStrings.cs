namespace ZallaNo.OutWallSearch
{
    /// <summary>
    /// The outer-wall search's texts. Their table was not shipped: each text answers with its own key.
    /// </summary>
    internal static class ResourceStrings
    {
        internal static string OutWallFilter_Start => "OutWallFilter_Start";
    }
}
