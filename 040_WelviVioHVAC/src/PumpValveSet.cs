/*
 * Revit external command that opens the pump coil setting dialog for the active document as a
 * modal window. It returns Succeeded once the dialog closes and ignores the dialog result.
 */
using System;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows.Forms;
using WelviVio.Controls;
using Binding = Autodesk.Revit.DB.Binding;
namespace WelviVio.HVAC
{
    /// <summary>
    /// 水泵阀门设置
    /// </summary>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class PumpValveSet : Autodesk.Revit.UI.IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(
          Autodesk.Revit.UI.ExternalCommandData commandData,
          ref string message,
          Autodesk.Revit.DB.ElementSet elements)
        {
            try
            {
                Document doc = commandData.Application.ActiveUIDocument.Document;

                PumpCoilSettingForm coil = new PumpCoilSettingForm(doc);

                coil.ShowDialog();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {

                // A Revit cancellation raised while the dialog is open ends the command as a
                // normal finish, not a failure.
                return Autodesk.Revit.UI.Result.Succeeded;

            }
            catch (Exception ex)
            {
                // Any other error is shown in a message box and the command reports Failed.
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);


                return Autodesk.Revit.UI.Result.Failed;


            }
        }
    }
}
