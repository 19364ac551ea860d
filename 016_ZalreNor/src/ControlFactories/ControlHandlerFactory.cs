/*
 * Chooses which reminder rule wraps a packed control. The packer's custom formatter is tested
 * first, then the control's runtime type, and the method returns null when nothing matches.
 */
using ControlPacking;
using ZalreNor.WinForm.WinFormRemindSuit;
using RemindRuleBases;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ControlFactories
{
    /// <summary>
    /// 根据控件类型创建提醒规则
    /// </summary>
    internal class ControlHandlerFactory : IPackedControlFactory
    {
        /// <summary>
        /// 打包控件
        /// </summary>
        /// <param name="packer"></param>
        /// <param name="change"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RemindRuleBase Pack(ControlPacker packer, bool change)
        {
            RemindRuleBase rule = null;

            // A custom formatter takes precedence over any control type, so even a TreeView or a
            // TextBox that has one gets FirstRemindRule.
            if (packer.UseCustomFormatter != null)
            {
                rule = new RemindRuleSetA.FirstRemindRule(packer, change);
            }
            else if (packer.UseControl is Form)
            {
                rule = new MultiTextRemindRules.MultiRemindRule(packer, change);
            }
            else if (packer.UseControl is CheckBox || packer.UseControl is RadioButton)
            {
                // The branches are checked from top to bottom and the first match wins, so a type
                // covered by two branches would get the earlier rule.
                rule = new RemindRuleSetC.ThirdRemindRule(packer, change);
            }
            else if (packer.UseControl is TreeView)
            {
                rule = new RemindRuleSetE.FifthRemindRule(packer, change);
            }
            else if (packer.UseControl is ListView || packer.UseControl is CheckedListBox || packer.UseControl is ListBox)
            {
                rule = new RemindRuleSetD.FourthRemindRule(packer, change);
            }
            else if (packer.UseControl is NumericUpDown)
            {
                rule = new NumericControls.NumericControlHandler(packer, change);
            }
            else if (packer.UseControl is TextBox || packer.UseControl is ComboBox || packer.UseControl is UserControl || packer.UseControl is Button)
            {
                // Subclasses of these types also land here, including every custom control derived
                // from UserControl.
                rule = new TextControls.TextControlHandler(packer, change);
            }
            else if (packer.UseControl is PictureBox)
            {
                rule = new RemindRuleSetB.SecondRemindRule(packer, change);
            }

            // Controls of any other type, such as a Label or a Panel, fall through every branch
            // and return null, so callers must handle a missing rule.
            return rule;
        }
    }
}
