/*
 * Keeps the Revit document, selection, UI application and UI document passed to the constructor,
 * so derived classes can use them through protected fields.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.HVAC
{
    public class IndependentBase
    {
        protected Document Doc;
        protected Selection Sel;
        protected UIApplication UiApp;
        protected UIDocument UiDoc;

        public IndependentBase(Document doc, Selection sel, UIApplication uiApp, UIDocument uiDoc)
        {
            Doc = doc;
            Sel = sel;
            UiApp = uiApp;
            UiDoc = uiDoc;
        }
    }

}
