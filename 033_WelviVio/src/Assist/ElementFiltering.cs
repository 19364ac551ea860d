using System.Linq;
using Autodesk.Revit.DB;

namespace Assist
{
    /// <summary>
    /// Element lookups of the opening code.
    /// </summary>
    public static class ElementFiltering
    {
        /// <summary>The loaded family of this name, or null.</summary>
        public static Family FindFamily(Document doc, string name)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(Family)).Cast<Family>().FirstOrDefault(f => f.Name == name);
        }
    }
}
