/*
 * Implements a Revit command that draws a full circle as a detail curve. The center is picked
 * first, then a radius measured from that center, both through an XCircleJig. A null center or a
 * zero radius disposes the jig and returns Succeeded with no change.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using TelviNex.Jig;

namespace TelviNex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class JigCircle : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData,
                              ref string message, ElementSet elements)
        {
            UIDocument uidoc = cmdData.Application.ActiveUIDocument;
            ViewAssist.ViewValidating(uidoc.Document, uidoc.ActiveView);
            XCircleJig m_Jig = new XCircleJig(uidoc);

            // Pick the center of the Circle to be drawn
            XYZ center = m_Jig.PickCenterPoint("圆心");
            if (center == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }

            double radius = m_Jig.PickCircleRadius(center,"选择半径");
            // The radius is a double and cannot be null, so zero is the value that ends the
            // command here.
            if (radius==0)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }
            // Start a non-cancellable state for a transaction
            Transaction t = new Transaction(uidoc.Document);
            t.Start("创建线");
            // A sweep from 0 to 2π closes the arc into a circle. The view's right and up
            // directions serve as the x and y axes, so the circle lies in the view plane. For
            // example, radius 5 gives a circle 10 across around the center.
            Arc line = Arc.Create(center, radius, 0, 2 * Math.PI, uidoc.ActiveView.RightDirection, uidoc.ActiveView.UpDirection);
            uidoc.Document.Create.NewDetailCurve(uidoc.ActiveView, line);
            t.Commit();
            m_Jig.Dispose();
            return Result.Succeeded;
        }
    }
}
