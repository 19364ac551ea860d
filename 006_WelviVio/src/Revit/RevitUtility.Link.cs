using System.Linq;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public static partial class RevitUtility
    {
        /// <summary>
        /// The loaded linked document of doc that holds the element with this id; null if none does.
        /// </summary>
        public static LinkedDocument GetLinkedDocument(Document doc, ElementId elementId)
        {
            return GetLinkedDocuments(doc).FirstOrDefault(o => o.Document.GetElement(elementId) != null);
        }
    }

    public partial class LinkedDocument
    {
        /// <summary>A point of the linked model in the current model's coordinates.</summary>
        public XYZ GetPointInLinkDocument(XYZ point)
        {
            return Transform.OfPoint(point);
        }
    }
}
