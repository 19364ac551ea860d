/*
 * Revit command that opens UpgradeFileForm modally with the command data and returns Succeeded
 * once it closes, whatever the dialog result; any exception becomes Failed with its message.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MelsaNor
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdUpgradeFile : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            try
            {
                if (cmdData == null) throw new ArgumentNullException();
                var form = new UpgradeFileForm(cmdData);
                form.ShowDialog();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return Result.Failed;
            }
        }
    }
}
