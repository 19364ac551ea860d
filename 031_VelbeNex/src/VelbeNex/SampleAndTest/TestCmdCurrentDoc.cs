/*
 * Holds two commands that pass one element to DoubleCilckToLocate.DoubleClickToLocate, together
 * with the active view and the host document. The first command asks the user to pick an element
 * in the current document. The second takes the first RevitLinkInstance in the host and the first
 * Wall in that link's document.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using RevitInteractiveUtility;
using System.Linq;

namespace VelbeNex.SampleAndTest
{
    [Transaction(TransactionMode.Manual)]
    public class TestCmdCurrentDoc : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var uiDoc = commandData.Application.ActiveUIDocument;
            var doc = uiDoc.Document;
            var selection = uiDoc.Selection;
            // If the user cancels the pick, PickObject throws, so the command ends before the
            // locate call is reached.
            var pickObject=selection.PickObject(ObjectType.Element);
            var elem=doc.GetElement(pickObject);

           
            DoubleCilckToLocate.DoubleClickToLocate(
                uiDoc, doc.ActiveView, elem, doc, true);

            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class TestCmdLindDoc : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var uiDoc = commandData.Application.ActiveUIDocument;
            var doc = uiDoc.Document;
            var selection = uiDoc.Selection;
           

            var filteredElementCollector0 = new FilteredElementCollector(doc);

            // First() throws when the host contains no link instance. GetLinkDocument gives null
            // when the link is not loaded.
            RevitLinkInstance link = filteredElementCollector0
                .OfClass(typeof(RevitLinkInstance))
                .First()
                as RevitLinkInstance;
            Document doc2 = link.GetLinkDocument();
            var filteredElementCollector1 = new FilteredElementCollector(doc2);

            var elem = filteredElementCollector1.OfClass(typeof(Wall)).First();

            // The wall belongs to the linked document, but doc, the host document, is the one
            // passed here.
            DoubleCilckToLocate.DoubleClickToLocate(
               uiDoc, doc.ActiveView, elem, doc, true);
            return Result.Succeeded;
        }
    }

   
}
