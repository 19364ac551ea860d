/*
 * Revit command that opens the material dialog in family-template mode and, when the user
 * confirms, draws a material table from the chosen program's name, id and table settings.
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
    ///     按绘制表格方式导出
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdTestDrawingMaterialTable : HYCommandManual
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
            var templateType = MaterialProgramInfos._Tag_TemplateType.TT_FAMILY;
            // The dialog receives the template type, which selects the family-template variant for
            // this command.
            var forms = new TestMaterialInterfaceForm(cmdData, templateType);

            // Anything other than OK, such as closing the dialog, ends the command as Cancelled
            // without drawing.
            if (forms.ShowDialog() == DialogResult.OK)
            {
                // Any result other than Succeeded from the draw routine, including Cancelled, is
                // reported to Revit as Failed.
                return TableInterface.DrawMaterialTable(cmdData, forms.ProgramName(), forms.ProgramId(),
                    forms.TheTableInfos, ref message) != Result.Succeeded
                    ? Result.Failed : Result.Succeeded;
            }

            return Result.Cancelled;
        }
    }
}
