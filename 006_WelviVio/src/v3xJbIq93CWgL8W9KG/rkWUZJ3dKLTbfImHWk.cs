namespace v3xJbIq93CWgL8W9KG
{
    /// <summary>
    /// Text lookup for hidden strings; each entry answers with its own key as text.
    /// </summary>
    public static class rkWUZJ3dKLTbfImHWk
    {
        public static string zdBiyOJyDS(int key)
        {
            return key.ToString();
        }
    }
}
