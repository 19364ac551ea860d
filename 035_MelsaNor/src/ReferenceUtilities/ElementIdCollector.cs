/*
 * Maps each picked Reference, in order, to the ElementId of the element it points to in the given
 * document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace ReferenceUtilities {
    class ElementIdCollector {
        internal static ICollection<ElementId> GetElementIds(Document document, IList<Reference> references)
        {
            return references.Select(t => document.GetElement(t).Id).ToList();
        }
    }
}
