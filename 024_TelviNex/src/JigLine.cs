using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Diagnostics;
using ZalreNor.WinForm;
using System.Drawing.Drawing2D;
using Autodesk.Revit.UI.Selection;
using TelviNex.Jig;
using System.Windows.Forms;

namespace TelviNex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class JigLine : IExternalCommand
    {
        /// <summary>
        /// Draws a chain of detail lines, each segment starting where the last one ended, until the
        /// user cancels an end pick.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData,
                              ref string message, ElementSet elements)
        {
            UIDocument uidoc = cmdData.Application.ActiveUIDocument;
            ViewAssist.ViewValidating(uidoc.Document, uidoc.ActiveView);
            
            // Provide m_Jig with the current WinForms window
            Process p = Process.GetCurrentProcess();
            IntPtr h = p.MainWindowHandle;
            WindowHandle wh = new WindowHandle(h);

            // The form is shown modeless and owned by the main window, so it stays on top without
            // blocking the point picks.
            LineJigForm winForm=new LineJigForm();
            // Mono's Show(owner) needs the owner to be one of its own windows, so a zero handle (no
            // main window) shows the form without an owner.
            if (h != IntPtr.Zero) winForm.Show(wh); else winForm.Show();
            XLineJig m_Jig = new XLineJig(uidoc,winForm);

            // Pick the first point of the Line to be drawn
            XYZ start = m_Jig.PickStartPoint("选择起始点");

            // Check to see if the Escape key was hit
            if (start == null)
            {
                // Cancelling the first pick must still dispose the jig and close the form, or the
                // preview and the window would be left open.
                m_Jig.Dispose();
                winForm.Close();
                return Result.Succeeded;
            }

            m_Jig.SetPromptState(string.Empty, false, "选择终点", true);
            m_Jig.DrawSize = true;

            // 可以不断泊线
            while (true)
            {
                // A null end point means the user cancelled; that ends the chain but keeps every
                // segment already committed.
                XYZ end = m_Jig.PickEndPoint(start, "选择终点");

                if (end == null)
                {
                    break;
                }

                // Start a non-cancellable state for a transaction
                Transaction t = new Transaction(uidoc.Document);
                try
                {
                    t.Start("创建线");
                    Line lineArch = Line.CreateBound(start, end);
                    uidoc.Document.Create.NewDetailCurve(uidoc.ActiveView, lineArch);
                    t.Commit();   
                }
                catch (System.Exception)
                {
                    // A segment that cannot be created, such as one from two coincident points, is
                    // rolled back and skipped, and the chain goes on.
                    t.RollBack();
                }
                // The next segment starts from this end point even when its own segment failed.
                start = end;
            }

            m_Jig.Dispose();
            winForm.Close();
            return Result.Succeeded;
        }
    }
}
