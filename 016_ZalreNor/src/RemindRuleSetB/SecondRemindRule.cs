/*
 * Rule that adds a single looked-up property name after the base default, handling both through a
 * PropertyValueResolver.
 */
using System.Windows.Forms;
using ZalreNor.WinForm.WinFormRemindSuit;
using MessageTable;
using RuleProviders;
using RemindRuleBases;

namespace RemindRuleSetB
{
    internal class SecondRemindRule : RemindRuleBase
    {
        private string m_remindText;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal SecondRemindRule(ControlPacker cp, bool change) : base(cp, change)
        {
            this.m_remindText = MessageLookup.YmmZ9lwmf4(46);
            // Second entry in the list; the default name is still handled first.
            this.remindTexts.Add(this.m_remindText);
            this.ruleProvider = new PropertyValueResolver();
        }
    }
}
