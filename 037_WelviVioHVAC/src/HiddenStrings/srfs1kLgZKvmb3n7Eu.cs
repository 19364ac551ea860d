namespace I3hiH3NftLvRbuRMnN
{
    /// <summary>
    /// Text lookup for hidden strings; each entry answers with its own key as text.
    /// </summary>
    public static class srfs1kLgZKvmb3n7Eu
    {
        public static string qBbXoieyhM(int key)
        {
            return key.ToString();
        }
    }
}
