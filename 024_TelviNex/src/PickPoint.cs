/*
 * Implements a Revit command that draws one detail line between two picked points. The first point
 * comes from Revit's PickPoint and the second from RevitExtensionAPI.PickPoint, which is given the
 * first. Every step sits in one try with an empty catch, so a cancelled pick or any failure ends
 * the command with Succeeded and no line.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using TelviNex.Jig;
using ZalreNor.WinForm;
using Autodesk.Revit.Attributes;

namespace TelviNex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class PickPoint : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData,
                               ref string message, ElementSet elements)
        {
            try
            {
                UIDocument uidoc = cmdData.Application.ActiveUIDocument;
                ViewAssist.ViewValidating(uidoc.Document, uidoc.ActiveView);

                XYZ p0 = uidoc.Selection.PickPoint("选择起始点");
                // The second pick receives p0, and the line runs from p0 to whatever point this
                // call returns.
                XYZ p1 = RevitExtensionAPI.PickPoint(uidoc.Selection, p0, uidoc, "选择结束点");

                Transaction transaction = new Transaction(uidoc.Document);
                transaction.Start("创建线");
                Line line = Line.CreateBound(p0,p1);
                uidoc.Document.Create.NewDetailCurve(uidoc.ActiveView, line);
                transaction.Commit();
                
            }
            catch
            {

            }
            return Result.Succeeded;
        }
    }
}
