using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Geometry2
{
    /// <summary>
    /// The element searches the opening export calls: elements of a category meeting an opening's host, which hosts
    /// are searched, and the grid pair next to an opening at its height.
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
        /// A grid crossing's two lines (they cross, never parallel) at the point's height, as 029's other grid paths
        /// take them.
        /// </summary>
        public static List<Curve> SetOfTwoCurvesAreParallel(List<Curve> curves, XYZ point)
        {
            return ProjectCurvesToElevation(curves, point);
        }
    }
}
