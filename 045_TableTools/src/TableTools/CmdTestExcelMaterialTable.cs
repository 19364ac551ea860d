/*
 * Revit command that opens the material dialog in Excel-template mode and, when the user confirms,
 * exports a material table from the chosen program's name, id and table settings.
 */
using System.Windows.Forms;
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TableTools.DataDefine;
using TableTools.Forms;

namespace TableTools
{
    /// <summary>
    ///     按Excel表格方式导出
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdTestExcelMaterialTable : HYCommandManual
    {
        /// <summary>
        ///     Impl for Cmd
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            var templateType = MaterialProgramInfos._Tag_TemplateType.TT_EXCEL;
            // Same dialog as the drawing command, but given the Excel template type.
            var forms = new TestMaterialInterfaceForm(cmdData, templateType);

            // If the dialog does not return OK, nothing is exported and the command ends as
            // Cancelled.
            if (forms.ShowDialog() == DialogResult.OK)
            {
                // The export result is turned into two outcomes: Succeeded stays Succeeded, and
                // any other value is reported as Failed.
                return TableInterface.ExportMaterialTable(cmdData, forms.ProgramName(), forms.ProgramId(),
                    forms.TheTableInfos, ref message) != Result.Succeeded
                    ? Result.Failed : Result.Succeeded;
            }

            return Result.Cancelled;
        }
    }
}
