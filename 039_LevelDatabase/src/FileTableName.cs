namespace LevelDatabase
{
    /// <summary>
    /// Table names of the SQLite library's family files.
    /// </summary>
    public static class FileTableName
    {
        public const string objectFileTable = "objectfile";
    }
}
