/*
 * Rule whose list is the base default name plus one looked-up property name, read and written
 * through a PropertyValueResolver.
 */
using System.Windows.Forms;
using ZalreNor.WinForm.WinFormRemindSuit;
using MessageTable;
using RuleProviders;
using RemindRuleBases;

namespace RemindRuleSetD
{
    internal class FourthRemindRule : RemindRuleBase
    {
        private string m_remindText;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal FourthRemindRule(ControlPacker cp, bool change) : base(cp, change)
        {
            this.m_remindText = MessageLookup.YmmZ9lwmf4(86);
            // Added after the default, giving two names in list order.
            this.remindTexts.Add(this.m_remindText);
            this.ruleProvider = new PropertyValueResolver();
        }
    }
}
