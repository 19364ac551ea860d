/*
 * Registers a Revit command that runs in manual transaction and regeneration mode; its body does
 * nothing and returns success without reading or changing the document.
 */
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace TableTools
{
    /// <summary>
    ///     给图纸添加视口
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdAddViewToViewsheet : HYCommandManual
    {
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
