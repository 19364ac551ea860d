using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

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

        /// <summary>
        /// The user picks a point; answers the element of the active view whose location line
        /// passes nearest the point in plan, within tolerance (feet), else no element.
        /// </summary>
        public static SelectedElement PickElementsByPoint(UIDocument uiDoc, string prompt, double tolerance)
        {
            Document doc = uiDoc.Document;
            XYZ point = uiDoc.Selection.PickPoint(prompt);
            XYZ flat = new XYZ(point.X, point.Y, 0);
            Element nearest = null;
            double nearestDistance = tolerance;
            foreach (Element element in new FilteredElementCollector(doc, doc.ActiveView.Id).WhereElementIsNotElementType())
            {
                Curve curve = (element.Location as LocationCurve)?.Curve;
                if (curve == null)
                {
                    continue;
                }
                XYZ start = curve.GetEndPoint(0);
                XYZ end = curve.GetEndPoint(1);
                if (start.X == end.X && start.Y == end.Y)
                {
                    continue;
                }
                double distance = Line.CreateBound(new XYZ(start.X, start.Y, 0), new XYZ(end.X, end.Y, 0)).Distance(flat);
                if (distance <= nearestDistance)
                {
                    nearest = element;
                    nearestDistance = distance;
                }
            }
            return new SelectedElement { Element = nearest, SelectedPoint = point };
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
