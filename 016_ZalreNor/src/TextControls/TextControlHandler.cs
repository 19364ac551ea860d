/*
 * Reminder rule for text-like controls: it adds one property name from the message table to the
 * base remind list and hands reading and writing to a PropertyValueResolver, the same setup
 * NumericControlHandler uses with another lookup entry.
 */
using ZalreNor.WinForm.WinFormRemindSuit;
using RemindRuleBases;
using RuleProviders;
using System.Runtime.CompilerServices;

namespace TextControls
{
    /// <summary>
    /// 文本类控件的提醒规则
    /// </summary>
    internal class TextControlHandler : RemindRuleBase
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
        internal TextControlHandler(ControlPacker packer, bool change) : base(packer, change)
        {
            valuePropertyName = MessageTable.MessageLookup.YmmZ9lwmf4(164);
            remindTexts.Add(valuePropertyName);
            ruleProvider = new PropertyValueResolver();
        }
    }
}
