/*
 * Reads a document's version GUID from its saved file and returns it as text, or returns false for
 * a null or never-saved document.
 */
using System.Text;
using Autodesk.Revit.DB;

namespace VelbeNex.DocumentUtiltiy
{
    /// <summary>
    /// 文档帮助类
    /// </summary>
    public static class DocumentUtilityMethod
    {
        /// <summary>
        /// 获取当前文档唯一GUID
        /// </summary>
        public static bool TryGetDocumentGuid(Document inputDoc, out string guidResult)
        {
            guidResult = null;
            if (inputDoc == null || string.IsNullOrWhiteSpace(inputDoc.PathName))
            {
                return false;
            }

            // BasicFileInfo.Extract reads the file at PathName on disk, so the result reflects the
            // file as last saved, not unsaved changes in memory.
            DocumentVersion docVersion = BasicFileInfo.Extract(inputDoc.PathName).GetDocumentVersion();
            StringBuilder builder = new StringBuilder();
            builder.Append(docVersion.VersionGUID.ToString());
            guidResult = builder.ToString();
            return true;
        }
    }
}
