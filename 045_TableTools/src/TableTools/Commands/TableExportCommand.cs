/*
 * Shows the table dialog, then either draws the chosen tables into a drafting view or exports them
 * to Excel, and returns a Revit Result. Execute reads the mode flag and table infos from the
 * closed form and hands them to one of two private paths. Each path turns any exception into
 * Result.Failed.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DraftingViews;
using TableTools.DataDefine;
using TableTools.Forms;
using TableTools.Kits;

namespace TableTools.Commands
{
    /// <summary>
    /// 门窗明细表
    /// </summary>
    internal class TableExportCommand
    {
        private ExternalCommandData cData;

        public TableExportCommand(ExternalCommandData cmdData)
        {
            cData = cmdData;
        }

        /// <summary>
        /// The form is disposed when the using block ends. Its results are read inside the block,
        /// before disposal.
        /// </summary>
        public Result Execute(ref string m)
        {
            using (DoorWindowDetailedStatementForm form = new DoorWindowDetailedStatementForm(cData))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (form.IsDrawingToRevit)
                    {
                        return DrawingToRevit(ref m, form.TheTableInfos);
                    }
                    else
                    {
                        return ExportToExcel(ref m, form.TheTableInfos, form.ExportKit);
                    }
                }
            }
            // If the dialog is closed with anything other than OK, nothing runs and the command
            // still reports Succeeded.
            return Result.Succeeded;
        }

        private Result DrawingToRevit(ref string m, TableInfos info)
        {
            DraftingViewCreator viewSelect = new DraftingViewCreator(cData, DraftingViewCreator.CreationMode.Table);
            // A SelectView result that casts to 0 stops the command with Failed, before any
            // drawing kit is created.
            if ((int)viewSelect.SelectView(100) == 0)
            {
                return Result.Failed;
            }

            TableDrawingToRevitKit kitRevit = new TableDrawingToRevitKit(cData, info, null);
            try
            {
                kitRevit.Drawing(true);
            }
            catch
            {
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        private Result ExportToExcel(ref string m, TableInfos info, TableExportKit kit)
        {
            // The export runs inside one transaction on the active document. It is committed only
            // when ExportToExcel returns normally and rolled back if it throws.
            Transaction trans = new Transaction(cData.Application.ActiveUIDocument.Document);
            trans.Start("导出Excel");
            try
            {
                kit.ExportToExcel();
                trans.Commit();
            }
            catch
            {
                if (trans != null)
                {
                    trans.RollBack();
                }
                return Result.Failed;
            }
            return Result.Succeeded;
        }
    }
}
