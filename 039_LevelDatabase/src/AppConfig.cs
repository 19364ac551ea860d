namespace LevelDatabase
{
    /// <summary>
    /// Settings of the family manager.
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// The file extension families are written out with: Revit family files.
        /// </summary>
        public const string IM_FAMILYMANAGER_ENGINE = "rfa";
    }
}
