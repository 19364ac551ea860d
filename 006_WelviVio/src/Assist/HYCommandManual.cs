using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Assist
{
    /// <summary>
    /// The base of the commands that run in a manual transaction (its class was not shipped; written from
    /// its callers in 033, 036 and 045): Revit's Execute hands on to the command's HYExcute, whose own
    /// base answers Succeeded.
    /// </summary>
    public abstract class HYCommandManual : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return HYExcute(commandData, ref message, elements);
        }

        protected virtual Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
