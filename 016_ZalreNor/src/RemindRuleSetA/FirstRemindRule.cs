/*
 * Rule whose list holds the base default name followed by one looked-up name, both resolved
 * through a PropertyValueResolver.
 */
using System.Windows.Forms;
using RemindRuleBases;
using RemindRuleSetA;
using RuleProviders;
using MessageTable;
using ZalreNor.WinForm.WinFormRemindSuit;

namespace RemindRuleSetA
{
    internal class FirstRemindRule : RemindRuleBase
    {
        private string m_remindText;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal FirstRemindRule(ControlPacker cp, bool change) : base(cp, change)
        {
            this.m_remindText = MessageLookup.YmmZ9lwmf4(30);
            // Appended after the default name, so it is read and written second.
            this.remindTexts.Add(this.m_remindText);
            this.ruleProvider = new PropertyValueResolver();
        }
    }
}
