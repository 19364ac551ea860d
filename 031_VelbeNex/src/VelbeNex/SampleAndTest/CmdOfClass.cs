/*
 * Revit command that builds a FilteredElementCollectorLinkDocument on the active document, limits
 * it to Wall elements and calls ToBeans; nothing from the collector is returned, and the command
 * always reports success.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VelbeNex.ElementSearchUtility.LinkDocumentSuite;

namespace VelbeNex.SampleAndTest
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdOfClass : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
            Document docMain = uiApp.ActiveUIDocument.Document;

            // The collector starts from the host document, and the class filter is added to it
            // before ToBeans runs.
            FilteredElementCollectorLinkDocument collectorLink = new FilteredElementCollectorLinkDocument(docMain);
            collectorLink.OfCalss(typeof(Autodesk.Revit.DB.Wall));

            collectorLink.ToBeans();

            return Result.Succeeded;
        }


    }
}
