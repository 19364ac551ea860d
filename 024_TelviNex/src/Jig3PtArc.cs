/*
 * Implements a Revit command that draws a detail arc through three points picked through an
 * XArc3PtJig: a start point, an end point, then a point on the curve. A null result from any pick
 * disposes the jig and returns Succeeded without changing the document. Once all three points
 * exist, a single transaction creates the arc in the active view.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TelviNex.Jig;

namespace TelviNex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class Jig3PtArc : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData,
                              ref string message, ElementSet elements)
        {
            UIDocument uidoc = cmdData.Application.ActiveUIDocument;
            ViewAssist.ViewValidating(uidoc.Document, uidoc.ActiveView);

            XArc3PtJig m_Jig = new XArc3PtJig(uidoc);

            // Pick the first point of the Arc to be drawn
            XYZ start = m_Jig.PickStartPoint("起点");
            // A null point means the pick produced nothing, so the jig is released and the command
            // still reports success rather than an error.
            if (start == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }
            XYZ end = m_Jig.PickEndPoint(start,"终点");
            if (end == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }

            XYZ mid = m_Jig.PickOnCurvePoint(start,end,"曲线中部点");
            if (mid == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }

            // Start a non-cancellable state for a transaction
            try
            {
                using (Transaction t = new Transaction(uidoc.Document))
                {
                    t.Start("创建线");
                    // Revit's three-point overload takes the two ends first and the point on the
                    // arc last, which matches the pick order here.
                    Arc arc = Arc.Create(start, end,mid);
                    uidoc.Document.Create.NewDetailCurve(uidoc.ActiveView, arc);
                    t.Commit();
                }
            }
            finally
            {
                // Runs whether the transaction commits or throws, so the jig is released even when
                // arc creation fails.
                m_Jig.Dispose();
            }
            return Result.Succeeded;
        }
    }
}
