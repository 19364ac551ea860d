using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Assist
{
    /// <summary>
    /// 手动事务命令模板 (no part held it): Revit's Execute hands its data to the command's HYExcute,
    /// which ends by calling the template's own.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public abstract class HYCommandManual : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return HYExcute(commandData, ref message, elements);
        }

        /// <summary>
        /// The command's work; what is left to the template after it is done succeeds.
        /// </summary>
        protected virtual Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
