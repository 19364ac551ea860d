using System.IO;

namespace SystemDiagramNew
{
    /// <summary>
    /// Names the system diagram commands share.
    /// </summary>
    public static class SystemDiagramConstants
    {
        /// <summary>The name of the transactions that draw a diagram.</summary>
        public const string SystemDiagram = "系统图";
    }

    /// <summary>
    /// Where the diagram writes its debug log (DrawingKit.Print): a file in the user's temp folder.
    /// </summary>
    public static class DocumentPathHelper
    {
        public static string TheDebugInfoFilePath
        {
            get { return Path.Combine(Path.GetTempPath(), "SystemDiagramDebugInfo.txt"); }
        }
    }

    /// <summary>
    /// The family folder of the diagram's annotation families (PointName.rfa), under the family
    /// library of the running Revit version (BradaDor.GetFamilySymbolByName).
    /// </summary>
    public static class HYAppInit
    {
        public const string FamilysDir = "SystemDiagram";
    }
}
