/*
 * Rule that handles the base default name plus one specific looked-up property name, resolving
 * both through a PropertyValueResolver.
 */
using System.Windows.Forms;
using ZalreNor.WinForm.WinFormRemindSuit;
using MessageTable;
using RuleProviders;
using RemindRuleBases;

namespace RemindRuleSetC
{
    /// <summary>
    /// 该对象只负责读写其中一个特定属性
    /// </summary>
    internal class ThirdRemindRule : RemindRuleBase
    {
        private string m_remindText;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ThirdRemindRule(ControlPacker cp, bool change) : base(cp,change)
        {
            this.m_remindText = MessageLookup.YmmZ9lwmf4(68);
            // Follows the default name, so this list holds two names in total.
            this.remindTexts.Add(this.m_remindText);
            this.ruleProvider = new PropertyValueResolver();
        }
    }
}
