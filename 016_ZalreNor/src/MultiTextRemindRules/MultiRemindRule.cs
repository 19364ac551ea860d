/*
 * Rule that reads and writes three looked-up property names on its control in addition to the base
 * default name. Its list holds four names in this order: default, first, second, third. Each name
 * is resolved through the PropertyValueResolver set here.
 */
using System.Windows.Forms;
using ZalreNor.WinForm.WinFormRemindSuit;
using MessageTable;
using RuleProviders;
using RemindRuleBases;

namespace MultiTextRemindRules
{
    /// <summary>
    /// 该对象只负责读写输入的字段
    /// </summary>
    internal class MultiRemindRule : RemindRuleBase
    {
        private string m_firstRemindText;
        private string m_secondRemindText;
        private string m_thirdRemindText;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal MultiRemindRule(ControlPacker cp, bool change) : base(cp, change)
        {
            this.m_firstRemindText = MessageLookup.YmmZ9lwmf4(100);
            this.m_secondRemindText = MessageLookup.YmmZ9lwmf4(120);
            this.m_thirdRemindText = MessageLookup.YmmZ9lwmf4(134);

            this.remindTexts.Add(this.m_firstRemindText);
            this.remindTexts.Add(this.m_secondRemindText);
            this.remindTexts.Add(this.m_thirdRemindText);

            // Must be assigned before BuildRemindInfo or FillControlValues run, because the base
            // constructor leaves this field unset.
            this.ruleProvider = new PropertyValueResolver();
        }
    }
}
