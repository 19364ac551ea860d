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
        /// <param name="flag"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RemindRuleBase Pack(ControlPacker packer, bool flag)
        {
            // The order of checks matters: a custom formatter overrides any control type, and
            // CheckedListBox must be tested before ListBox, which it derives from.
            RemindRuleBase rule = null;

            if (packer.UseCustomFormatter != null)
            {
                rule = new RemindRuleSetA.FirstRemindRule(packer, flag);
            }
            else if (packer.UseControl is Form)
            {
                rule = new MultiTextRemindRules.MultiRemindRule(packer, flag);
            }
            else if (packer.UseControl is CheckBox || packer.UseControl is RadioButton)
            {
                rule = new RemindRuleSetC.ThirdRemindRule(packer, flag);
            }
            else if (packer.UseControl is TreeView)
            {
                rule = new RemindRuleSetE.FifthRemindRule(packer, flag);
            }
            else if (packer.UseControl is ListView || packer.UseControl is CheckedListBox || packer.UseControl is ListBox)
            {
                rule = new RemindRuleSetD.FourthRemindRule(packer, flag);
            }
            else if (packer.UseControl is NumericUpDown)
            {
                rule = new NumericControls.NumericControlHandler(packer, flag);
            }
            else if (packer.UseControl is TextBox || packer.UseControl is ComboBox || packer.UseControl is UserControl || packer.UseControl is Button)
            {
                rule = new TextControls.TextControlHandler(packer, flag);
            }
            else if (packer.UseControl is PictureBox)
            {
                rule = new RemindRuleSetB.SecondRemindRule(packer, flag);
            }

            // Unlisted control types get null, so callers must skip them.
            return rule;
        }
    }
}
