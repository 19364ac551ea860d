namespace DBService
{
    /// <summary>
    /// Names of the family library's settings. AllDatabases names both the library settings slot
    /// ConfigUtils reads (LocalDbData: Local, User, Server or Company) and the server settings file
    /// Config\DataBases\LocalDbData.XML beside it.
    /// </summary>
    public static class XmlFilesName
    {
        public const string AllDatabases = "LocalDbData";
    }
}
