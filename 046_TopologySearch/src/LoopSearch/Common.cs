using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace TopologySearch.LoopSearch
{
    /// <summary>
    /// Shared helpers of the loop search: unit conversion, the prompt texts, and the ordering of the points that
    /// cut a curve.
    /// </summary>
    public partial class Common
    {
        /// <summary>Millimetres to feet (Revit's internal length).</summary>
        public static double MMToFeet(double value)
        {
            return value / 304.8;
        }

        /// <summary>The loop search's prompt texts by key; the text table was not shipped, so it is empty.</summary>
        public static Dictionary<string, string> GetDictionary()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>The text under the key; a key the table lacks answers with the key itself.</summary>
        public static string GetDicString(Dictionary<string, string> dictionary, string key)
        {
            string value;
            return dictionary != null && dictionary.TryGetValue(key, out value) ? value : key;
        }

        /// <summary>
        /// The points in the order they lie along the curve, each point once: points the loop search takes for one
        /// (within XYZComparer.Epsilon, the length its curves are stretched by to meet, that length included) are
        /// one, the first given kept, so a curve's own ends (given first) stay.
        /// </summary>
        public static List<XYZ> UniqueAndSortIntersectPoints(Curve curve, List<XYZ> points)
        {
            List<XYZ> unique = new List<XYZ>();
            foreach (XYZ point in points)
            {
                if (!unique.Any(kept => NorvaDor.Geometry.Lessthan_Or_Equal(kept.DistanceTo(point), NorvaDor.XYZComparer.Epsilon)))
                {
                    unique.Add(point);
                }
            }
            return unique.OrderBy(point => curve.Project(point).Parameter).ToList();
        }
    }
}
