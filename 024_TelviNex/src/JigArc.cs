/*
 * Implements a Revit command that draws a detail arc from a center, a start point and an end point
 * picked through an XArcJig. Each later pick receives the earlier points. A null from any pick
 * disposes the jig and returns Succeeded without touching the document.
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
    public class JigArc : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData,
                              ref string message, ElementSet elements)
        {
            UIDocument uidoc = cmdData.Application.ActiveUIDocument;
            ViewAssist.ViewValidating(uidoc.Document, uidoc.ActiveView);

            XArcJig m_Jig = new XArcJig(uidoc);

            // Pick the center of the Arc to be drawn
            XYZ center = m_Jig.PickCenterPoint("圆心");
            if (center == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }

            XYZ start = m_Jig.PickStartPoint(center,"起点");
            if (start == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }
            XYZ end = m_Jig.PickEndPoint(center, start,"终点");
            if (end == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }
            // Start a non-cancellable state for a transaction
            Transaction t = new Transaction(uidoc.Document);
            t.Start("创建线");
            // CreateCurves takes no arguments, so the arc comes from what the jig kept during the
            // three picks. Only the first returned curve is placed in the active view.
            List<Curve> cuvers = m_Jig.CreateCurves();
            uidoc.Document.Create.NewDetailCurve(uidoc.ActiveView, cuvers[0]);
            t.Commit();
            m_Jig.Dispose();
            return Result.Succeeded;
        }
    }
}
