using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VelbeNex.CurveUtility.ColinearCurveGroup;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.SampleAndTest
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdColinearGroup : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            // Every curve element is collected, but only model curves are passed to grouping.
            List<Element> lstElem = fec
                .OfClass(typeof(CurveElement))
                .ToElements()
                .ToList();

            List<Curve> curves = new List<Curve>();

            foreach (Element elem in lstElem)
            {
                if (elem is ModelCurve)
                {
                    curves.Add((elem as ModelCurve).GeometryCurve);

                }
            }
            ColinearGroupManager groupManager = new ColinearGroupManager(curves);

            List<List<Curve>> allGroup=groupManager.GetColinearGroup();


            // A manual transaction is needed because the command is marked TransactionMode.Manual.
            using (Transaction t=new Transaction(doc, "Test"))
            {
                t.Start();
                // All collected curve elements are deleted, including any that are not model
                // curves, before the grouped curves are redrawn.
                foreach (Element elem in lstElem)
                {
                    doc.Delete(elem.Id);
                }
                foreach (List<Curve> lst in allGroup)
                {
                    foreach (Curve curve in lst)
                    {

                        // Curves are redrawn on the active view's sketch plane, so that view needs
                        // one for this call to work.
                        doc.Create.NewModelCurve(curve, doc.ActiveView.SketchPlane);

                    }
                }
                t.Commit();
            }
           

            TaskDialog.Show("Test", "Done");
            return Result.Succeeded;
        }
    }
}
