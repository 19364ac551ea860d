namespace WelviVio.Revit
{
    /// <summary>
    /// Configured texts by key; the setting text is not at hand, so each entry answers with its key.
    /// </summary>
    public static class Setting
    {
        public static string 发送_水暖_RiserCommon
        {
            get { return "发送_水暖_RiserCommon"; }
        }
    }
}
