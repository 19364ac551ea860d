using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Geometry2
{
    /// <summary>
    /// The element searches the opening export calls: elements of a category meeting an opening's host, which hosts
    /// are searched, and the two parallel edges of a slab outline next to an opening.
    /// </summary>
    partial class GeometryHelper
    {
        /// <summary>
        /// Elements of the category in the document whose bounding boxes meet the element's; none when the element has
        /// no bounding box.
        /// </summary>
        public static List<T> GetIntersectingElements<T>(Element element, Document doc, BuiltInCategory category) where T : Element
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (box == null)
            {
                return new List<T>();
            }
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max));
            return new FilteredElementCollector(doc).OfCategory(category).WhereElementIsNotElementType().WherePasses(filter)
                .OfType<T>().Where(e => e.Id != element.Id).ToList();
        }

        /// <summary>
        /// Openings are searched along hosts that run on a location curve (pipes, ducts, cable trays).
        /// </summary>
        public static bool IsSupportedElement(Element element)
        {
            return GetLocationCurve(element) != null;
        }

        /// <summary>
        /// Of the outline's lines, the two parallel to each other that lie nearest the point (summed distance); an
        /// empty list when no two are parallel.
        /// </summary>
        public static List<Curve> SetOfTwoCurvesAreParallel(List<Curve> curves, XYZ point)
        {
            List<Curve> result = new List<Curve>();
            List<Line> lines = curves.OfType<Line>().ToList();
            double best = double.MaxValue;
            for (int i = 0; i < lines.Count; i++)
            {
                for (int j = i + 1; j < lines.Count; j++)
                {
                    if (lines[i].Direction.CrossProduct(lines[j].Direction).GetLength() > 0.0001)
                    {
                        continue;
                    }
                    double distance = lines[i].Distance(point) + lines[j].Distance(point);
                    if (distance < best)
                    {
                        best = distance;
                        result = new List<Curve> { lines[i], lines[j] };
                    }
                }
            }
            return result;
        }
    }
}
