using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    /// <summary>
    /// A picked element with the point it was picked at (043's system diagrams, 048's system search).
    /// </summary>
    public class SelectedElement
    {
        public Element Element { get; set; }

        public XYZ SelectedPoint { get; set; }
    }

    public static partial class RevitUtility
    {
        /// <summary>
        /// Asks the user to pick one MEP curve (pipe, duct, cable tray, conduit). Returns null when
        /// the pick is cancelled.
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
            catch (OperationCanceledException)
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
}
