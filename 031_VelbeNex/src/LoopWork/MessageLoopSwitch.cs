namespace LoopWork
{
  using StringTable = VelbeNex.StringTable;
  using System.Windows.Forms;
  using Autodesk.Revit.UI;
  using VelbeNex.FormUtility.ModelessFormControlSuite.ControlLayer;

  /// <summary>
  /// Each override shows its notice first and then runs the base step, so the user sees the message
  /// before the loop moves on.
  /// </summary>
  internal class MessageLoopSwitch : BaseLoopMangerSwitch
  {
    /// <summary>
    /// The sample form chooses line or arc; the factory gives the point picker and the stack for it.
    /// </summary>
    internal MessageLoopSwitch(UIDocument uiDoc, IWin32Window parentHandle)
      : base(uiDoc, new SampleAndTest.ModelessFormControlSuite.SampleForm(uiDoc, parentHandle), new StackFactory.OperateStackFactory(uiDoc), parentHandle)
    {
    }

    protected override void DoBeforeContinue()
    {
      MessageBox.Show(StringTable.StringLookup.ftR4lRkGqW(306));
      base.DoBeforeContinue();
    }

    protected override void DoAfterWhile()
    {
      MessageBox.Show(StringTable.StringLookup.ftR4lRkGqW(322));
      base.DoAfterWhile();
    }

    protected override void DoBeforeClose()
    {
      MessageBox.Show(StringTable.StringLookup.ftR4lRkGqW(334));
      base.DoBeforeClose();
    }
  }
}
