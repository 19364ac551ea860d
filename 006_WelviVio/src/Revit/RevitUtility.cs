/*
 * Collects the loaded linked models of a document and wraps each in LinkedDocument, whose Document
 * property is how the other RevitUtility members reach a link's elements. GetLinkedDocuments
 * builds a new list on every call, so it reflects the links as loaded at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public static partial class RevitUtility
    {
        /// <summary>
        /// 获取文档中已载入的链接文档；未载入的链接跳过
        /// </summary>
        public static List<LinkedDocument> GetLinkedDocuments(Document doc)
        {
            List<LinkedDocument> linkedDocuments = new List<LinkedDocument>();
            foreach (RevitLinkInstance linkInstance in new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>())
            {
                // GetLinkDocument gives null for a link instance whose model is not loaded, so
                // each LinkedDocument returned wraps a non-null Document.
                Document linkDoc = linkInstance.GetLinkDocument();
                if (linkDoc != null)
                {
                    linkedDocuments.Add(new LinkedDocument(linkDoc));
                }
            }
            return linkedDocuments;
        }
    }

    /// <summary>
    /// 链接文档
    /// </summary>
    public partial class LinkedDocument
    {
        private Document m_document;

        public LinkedDocument(Document document)
        {
            m_document = document;
        }

        public Document Document
        {
            get { return m_document; }
        }

    }
}
