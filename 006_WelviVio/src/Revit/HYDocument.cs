/*
 * Thin wrapper around a Revit Document that exposes it through Doc and forwards element lookups by
 * id to Document.GetElement.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public class HYDocument
    {
        private Document document;

        public HYDocument(Document doc)
        {
            document = doc;
        }

        public Document Doc
        {
            get { return document; }
        }

        public Element GetElement(ElementId elementId)
        {
            return document.GetElement(elementId);
        }
    }
}
