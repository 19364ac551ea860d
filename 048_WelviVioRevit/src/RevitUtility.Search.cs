using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    /// <summary>
    /// What the system search (SearchSystem, SearchNode) keeps and asks of RevitUtility: the document the search
    /// runs in and its linked documents (set when a SearchSystem is made), and the first pick.
    /// </summary>
    public static partial class RevitUtility
    {
        public static UIDocument CurrentUIDocument { get; set; }

        public static Document CurrentDocument
        {
            get { return CurrentUIDocument?.Document; }
        }

        public static List<LinkedDocument> LinkedDocuments { get; set; }

        /// <summary>
        /// A pipe, duct, cable tray or conduit picked by the user, with the point it was picked at; null when the
        /// pick is cancelled (Esc).
        /// </summary>
        public static SelectedElement PickMEPCurve(UIDocument uiDoc, string prompt)
        {
            try
            {
                Reference reference = uiDoc.Selection.PickObject(ObjectType.Element, new MEPCurveSelectionFilter(), prompt);
                return new SelectedElement
                {
                    Element = uiDoc.Document.GetElement(reference),
                    SelectedPoint = reference.GlobalPoint
                };
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        private class MEPCurveSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                return elem is MEPCurve;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
    }

    public static partial class RevitElementExtension
    {
        /// <summary>All connectors of all the elements.</summary>
        public static IEnumerable<Connector> GetAllConnectors<T>(this IEnumerable<T> elements) where T : Element
        {
            return elements.SelectMany(o => o.GetConnectors());
        }
    }
}

namespace WelviVio.Revit
{
    /// <summary>
    /// Where a linked model sits in the current one: the transform of its link instance, whether a point of the
    /// current model falls within the linked model's extents, and that point in the linked model's coordinates.
    /// </summary>
    public partial class LinkedDocument
    {
        public Transform Transform
        {
            get
            {
                RevitLinkInstance instance = RevitUtility.CurrentDocument?.GetElements<RevitLinkInstance>()
                    .FirstOrDefault(o => o.GetLinkDocument() != null && o.GetLinkDocument().Equals(m_document));
                return instance != null ? instance.GetTransform() : Transform.Identity;
            }
        }

        public XYZ GetPointInDocument(XYZ point)
        {
            return Transform.Inverse.OfPoint(point);
        }

        public bool ContainsPoint(XYZ point)
        {
            XYZ local = GetPointInDocument(point);
            List<BoundingBoxXYZ> boxes = new FilteredElementCollector(m_document).WhereElementIsNotElementType().ToElements()
                .Select(o => o.get_BoundingBox(null)).Where(o => o != null).ToList();
            if (boxes.Count == 0)
            {
                return false;
            }
            double tolerance = 0.001;
            return local.X >= boxes.Min(o => o.Min.X) - tolerance && local.X <= boxes.Max(o => o.Max.X) + tolerance
                && local.Y >= boxes.Min(o => o.Min.Y) - tolerance && local.Y <= boxes.Max(o => o.Max.Y) + tolerance
                && local.Z >= boxes.Min(o => o.Min.Z) - tolerance && local.Z <= boxes.Max(o => o.Max.Z) + tolerance;
        }
    }
}
