/*
 * Revit command that reads an Excel table by passing its command data to the shared import routine
 * and returning that routine's result, with any failure text returned through the message.
 */
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TableTools.DataDefine;
using TableTools.Forms;

namespace TableTools
{
    /// <summary>
    ///     读取excel表
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdImportExcelTable : HYCommandManual
    {
        /// <summary>
        ///     Impl回掉
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            // The element set is not used; only the command data and message reach the import
            // routine.
            return TableInterface.ImportExcelTable(cmdData, ref message);
        }
    }
}
