namespace LoopWork
{
  using System.Windows.Forms;
  using VelbeNex.FormUtility.ModelessFormControlSuite.ControlLayer;

  /// <summary>
  /// Each override shows its notice first and then runs the base step, so the user sees the message
  /// before the loop moves on.
  /// </summary>
  internal class MessageLoopSwitch : BaseLoopMangerSwitch
  {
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
