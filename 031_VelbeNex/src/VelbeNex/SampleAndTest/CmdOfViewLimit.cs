/*
 * Revit command that collects Wall elements through a FilteredElementCollectorLinkDocument on the
 * active document. A fixed axis-aligned outline limits the search, and ToBeans runs only after
 * both the class filter and the view limit are set. The command discards the result and always
 * returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VelbeNex.ElementSearchUtility.LinkDocumentSuite;

namespace VelbeNex.SampleAndTest
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdOfViewLimit : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
            Document docMain = uiApp.ActiveUIDocument.Document;

            FilteredElementCollectorLinkDocument collectorLink = new FilteredElementCollectorLinkDocument(docMain);

            //指定一个搜索范围，这个范围一般比搜索对象稍微大一些
            XYZ max = new XYZ(123.659565909106, 68.4384532544525, 13.3);
            XYZ min = new XYZ(-119.122586321865, -66.0759824410856, 0);

            // BoundingBoxIsInsideFilter keeps only elements whose bounding box lies entirely
            // within the min/max outline, so a wall that crosses the outline is left out.
            BoundingBoxIsInsideFilter blbb = new BoundingBoxIsInsideFilter(new Outline(min, max));

            collectorLink.OfCalss(typeof(Autodesk.Revit.DB.Wall));
            collectorLink.AddViewLimit(blbb);

            collectorLink.ToBeans();

            return Result.Succeeded;
        }


    }
}
