namespace WelviVio.LIB
{
    /// <summary>
    /// Text lookup for hidden strings; each entry answers with its own key as text.
    /// </summary>
    public static class 生命之光
    {
        public static string Query(int key)
        {
            return key.ToString();
        }
    }
}
