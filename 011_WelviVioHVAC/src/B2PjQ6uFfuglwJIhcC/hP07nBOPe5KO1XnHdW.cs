namespace B2PjQ6uFfuglwJIhcC
{
    /// <summary>
    /// Text lookup for hidden strings; each entry answers with its own key as text.
    /// </summary>
    public static class hP07nBOPe5KO1XnHdW
    {
        public static string rBQpG38ghJ(int key)
        {
            return key.ToString();
        }
    }
}
