/*
 * Revit command that hands its command data to the shared routine that draws the drawing-sheet
 * directory table and returns that routine's result unchanged.
 */
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using ZalreNor.WinForm;
using TableTools.Forms;

namespace TableTools
{
    /// <summary>
    ///     绘制图纸目录表
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdDrawGraphPaperDirectory : HYCommandManual
    {
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            // Any failure text the routine sets comes back through the message reference.
            return TableInterface.DrawGraphPaperDirectory(cmdData, ref message);
        }
    }
}
