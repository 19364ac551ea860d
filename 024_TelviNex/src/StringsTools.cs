namespace TelviNex
{
    /// <summary>
    /// Hidden strings of this part (XCurvesFlicker's prompt): they are not decoded, each answers
    /// with its own key as text.
    /// </summary>
    public static class StringsTools
    {
        public static string GetRevitString(string key)
        {
            return key;
        }
    }
}
