/*
 * Wraps one Revit Element and offers short accessors for its geometry, id and category id, each
 * read straight from the wrapped element at call time.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public class HYElement
    {
        private Element element;

        public HYElement(Element elem)
        {
            this.element = elem;
        }

        public List<GeometryObject> GetGeometry(Options options)
        {
            List<GeometryObject> geoOjects = new List<GeometryObject>();
            // Turns the GeometryElement built with the given Options into a list, so callers can
            // index or count its top-level geometry objects.
            return element.get_Geometry(options).ToList<GeometryObject>();
        }

        public Element Element { get { return element; } }

        public ElementId GetHYElementId()
        {
            return this.element.Id;
        }

        public ElementId GetElemCategoryId()
        {
            return this.element.Category.Id;
        }
    }
}
