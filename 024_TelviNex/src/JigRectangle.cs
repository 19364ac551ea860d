/*
 * Implements a Revit command that draws a rectangle of detail lines through an XRectJig in three
 * picks. The first pick is a start corner, the second comes from PickRectAngle, and the third is
 * passed both earlier points. A null from any pick disposes the jig and returns Succeeded without
 * editing the document.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using TelviNex.Jig;

namespace TelviNex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class JigRectangle : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData,
                              ref string message, ElementSet elements)
        {
            UIDocument uidoc = cmdData.Application.ActiveUIDocument;
            ViewAssist.ViewValidating(uidoc.Document, uidoc.ActiveView);

            XRectJig m_Jig = new XRectJig(uidoc);

            // Pick the first corner of the Rectangle to be drawn
            XYZ start = m_Jig.PickStartPoint("左上角点");
            if (start == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }

            XYZ right = m_Jig.PickRectAngle(start,"右下角点");
            if (right == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }
            XYZ end = m_Jig.PickEndPoint(start, right,"缩放点 ");
            if (end == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }
            // Start a non-cancellable state for a transaction
            Transaction t = new Transaction(uidoc.Document);
            t.Start("创建线");
            // The curves come from state the jig holds after the three picks. Every returned curve
            // becomes its own detail curve, so the number of lines created is whatever count the
            // jig returns.
            List<Curve> lines = m_Jig.CreateCurves();
            foreach (Curve line in lines)
            {
                uidoc.Document.Create.NewDetailCurve(uidoc.ActiveView, line);
            }
            t.Commit();
            m_Jig.Dispose();
            return Result.Succeeded;
        }
    }
}
