namespace WelviVio.HVAC
{
    /// <summary>
    /// Cable tray parameters HYCableTray leaves as they are when it copies a tray's values; their
    /// parameter names are not in the sources, so each answers with its own name.
    /// </summary>
    public enum HYCableTrayProperty
    {
        TagRotation,
        TagHorizontalAlignment
    }

    public static class HYCableTrayPropertyExtension
    {
        public static string GetName(this HYCableTrayProperty property)
        {
            return property.ToString();
        }
    }
}
