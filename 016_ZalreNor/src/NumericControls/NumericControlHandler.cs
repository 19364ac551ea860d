/*
 * Reminder rule for numeric controls: it adds one property name from the message table to the base
 * remind list and lets PropertyValueResolver choose how that property is read and written.
 */
using ZalreNor.WinForm.WinFormRemindSuit;
using RemindRuleBases;
using RuleProviders;
using System.Runtime.CompilerServices;

namespace NumericControls
{
    /// <summary>
    /// 数值类控件的提醒规则
    /// </summary>
    internal class NumericControlHandler : RemindRuleBase
    {
        /// <summary>
        /// 需要记录的属性名称
        /// </summary>
        private string valuePropertyName;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="packer"></param>
        /// <param name="change"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal NumericControlHandler(ControlPacker packer, bool change) : base(packer, change)
        {
            valuePropertyName = MessageTable.MessageLookup.YmmZ9lwmf4(176);
            remindTexts.Add(valuePropertyName);
            ruleProvider = new PropertyValueResolver();
        }
    }
}
