/*
 * Runs the graph paper directory command. A dialog collects table data and a choice of output. The
 * tables are then either drawn into a drafting view picked or created through DraftingViewCreator,
 * or exported to Excel by the dialog's export kit. Failures in either path become Result.Failed,
 * while closing the dialog without OK returns Result.Succeeded.
 */
using System.Text;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System.Windows.Forms;

using TableTools.Utilities;
using TableTools.Designer;
using TableTools.DataDefine;
using TableTools.Forms;
using Autodesk.Revit.UI.Selection;

namespace GraphPaperExport
{
    internal class GraphPaperCommand
    {
        private ExternalCommandData commandData;

        public GraphPaperCommand(ExternalCommandData commandData)
        {
            this.commandData = commandData;
        }

        public Result Execute(ref string message)
        {
            // The form's results are read inside the using block, before the form is disposed.
            using (TableTools.Forms.GraphPaperDirectoryForm form = new TableTools.Forms.GraphPaperDirectoryForm(commandData))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (form.IsDrawingToRevit == true)
                    {
                        return DrawToRevit(ref message, form.TheTableInfos);
                    }
                    else
                    {
                        return ExportToExcel(ref message, form.TheTableInfos, form.ExportKit);
                    }
                }
            }

            return Result.Succeeded;
        }

        private Result DrawToRevit(ref string message, TableTools.DataDefine.TableInfos tableInfos)
        {
            DraftingViews.DraftingViewCreator creator = new DraftingViews.DraftingViewCreator(commandData, DraftingViews.DraftingViewCreator.CreationMode.GraphPaperDirectory);
            // Both VSR_Current and VSR_UserSelect go on to drawing; only a cancel from the dialog
            // or a failed view creation stops here.
            TableTools.Designer.ViewSelectResult selectResult = creator.SelectView();
            if (selectResult == ViewSelectResult.VSR_Cancel)
            {
                return Result.Failed;
            }

            TableTools.Kits.TableDrawingToRevitKit drawingKit = new TableTools.Kits.TableDrawingToRevitKit(commandData, tableInfos);
            try
            {
                // Any exception thrown while drawing is reported only as Result.Failed.
                drawingKit.Drawing(true);
            }
            catch
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        private Result ExportToExcel(ref string message, TableTools.DataDefine.TableInfos tableInfos, TableTools.Kits.TableExportKit exportKit)
        {
            // The export runs inside a Revit transaction that commits on success and rolls back if
            // ExportToExcel throws.
            Transaction transaction = new Transaction(this.commandData.Application.ActiveUIDocument.Document);
            transaction.Start(StringResources.StringResources.GetString(8734));

            try
            {
                exportKit.ExportToExcel();

                transaction.Commit();
            }
            catch
            {
                if (transaction != null)
                {
                    transaction.RollBack();
                }
                return Result.Failed;
            }

            return Result.Succeeded;
        }


    }
}
