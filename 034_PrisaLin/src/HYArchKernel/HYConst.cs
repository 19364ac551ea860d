namespace HYArchKernel
{
    /// <summary>
    /// The language table DlgEditCategory reads (Config.Lang(n)); the table is not in the sources,
    /// so each entry answers with its own key as text.
    /// </summary>
    public static class HYConst
    {
        public static class Config
        {
            public static string Lang(int key)
            {
                return key.ToString();
            }
        }
    }
}
