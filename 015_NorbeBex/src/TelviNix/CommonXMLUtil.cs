namespace TelviNix.CommonXMLUtil
{
    /// <summary>
    /// Names of the attributes and nodes of the standards' XML files, from a library no part holds: as hidden
    /// strings, each answers its key as text (AttributesName.Name gives "Name").
    /// </summary>
    public static class AttributesName
    {
        public const string Name = "Name";
        public const string Statndard = "Statndard";
    }

    public static class AttributesValue
    {
        public const string S_STR_PROJECT = "S_STR_PROJECT";
        public const string S_STR_RESIDENCE = "S_STR_RESIDENCE";
        public const string S_STR_STANDARD = "S_STR_STANDARD";
    }
}
