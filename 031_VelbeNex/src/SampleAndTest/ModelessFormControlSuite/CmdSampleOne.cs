/*
 * Revit entry command that opens the modeless line/arc drawing loop, parented to the Revit main
 * window.
 */
namespace SampleAndTest.ModelessFormControlSuite
{
  using System;
  using System.Diagnostics;
  using Autodesk.Revit.Attributes;
  using Autodesk.Revit.DB;
  using Autodesk.Revit.UI;
  using ZalreNor.WinForm;
  using LoopWork;

  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class CmdSampleOne : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      // The process main window handle is wrapped, so the form and its message boxes are owned by
      // the Revit window.
      IntPtr mainWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
      WindowHandle inputMainWindowHandle = new WindowHandle(mainWindowHandle);
      MessageLoopSwitch messageLoopSwitch = new MessageLoopSwitch(commandData.Application.ActiveUIDocument, inputMainWindowHandle);
      // DoLoopWork runs the loop; the command reports Succeeded once it returns.
      messageLoopSwitch.DoLoopWork();
      return Result.Succeeded;
    }
  }
}
