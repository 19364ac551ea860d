using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public static class RevitVersion
    {
        #region 属性

        /// <summary>
        /// Never assigned here, so Version stays empty; use the methods for real values.
        /// </summary>
        private static string VersionNumber = "";

        public static string Version => VersionNumber;

        /// <summary>
        /// The folder under a version's family folder that holds the opening mark families.
        /// </summary>
        public static string OpeningDimFolder => "OpeningDim";

        #endregion

        public static string GetVersion(Document doc)
        {
            return doc.Application.VersionName;
        }
        public static string GetVersionNumber(Document doc)
        {
            return doc.Application.VersionNumber;
        }
    }
}
