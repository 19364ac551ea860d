/*
 * Revit command that passes its command data straight to the shared table routine for the door and
 * window schedule and returns whatever that routine reports.
 */
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace TableTools
{
    /// <summary>
    ///     绘制门窗明细表格
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdDrawDoorWindowDetailedStatement : HYCommandManual
    {
        /// <summary>
        ///     回掉方法
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            // The message is passed by reference, so any text the routine writes becomes the
            // failure message Revit shows for this command.
            return TableInterface.DrawDoorWindowDetailedStatement(cmdData, ref message);
        }
    }
}
