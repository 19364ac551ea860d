/*
 * Selection filter for a Revit pick operation that accepts only detail lines whose
 * extensible-storage secondary link id resolves to a pipe in the given document, and rejects all
 * references.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Plumbing;

namespace SystemDiagramNew
{
    public class PipeDeailLineFilter : ISelectionFilter
    {
        public Document doc = null;
        public PipeDeailLineFilter(Document document)
        {
            this.doc = document;
        }
        public bool AllowElement(Element elem)
        {
            bool isgood = false;
            Type t = elem.GetType();
            // Exact type comparison, so types derived from DetailLine are rejected as well.
            if (typeof(DetailLine) != t) { return isgood; }
            DetailLine theline = elem as DetailLine;
            if (theline != null && this.doc != null)
            {
                ElementId theid = ExtensibleStorageManager.GetSecondaryLinkId(theline);
                if (theid != ElementId.InvalidElementId)
                {
                    isgood = (this.doc.GetElement(theid) is Pipe);
                }
            }
            return isgood;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            // Returning false blocks picking of references such as faces or edges.
            return false;
        }
    }
}
