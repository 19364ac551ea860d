namespace Du4uuRQ5Rwh7TDQPbB
{
    /// <summary>
    /// Text lookup for hidden strings; each entry answers with its own key as text.
    /// </summary>
    public static class l4TfpJ7IU9ZGkdnypT
    {
        public static string pMC5b3VvSM(int key)
        {
            return key.ToString();
        }
    }
}
