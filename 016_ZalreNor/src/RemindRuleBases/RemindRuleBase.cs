/*
 * Base for rules that copy a fixed list of property names between a control and an ItemGroup. The
 * constructor takes the control from a ControlPacker and seeds the list with one shared default
 * name, and each subclass then appends its own names and sets ruleProvider. BuildRemindInfo reads
 * each listed name through the provider resolved for it and gathers the results under the
 * control's name. FillControlValues looks up the same names in a group and writes them back
 * through resolved appliers. Both loops pass the stored packer and each name to the resolver, in
 * list order.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZalreNor.WinForm.WinFormRemindSuit;
using RuleProviderContracts;
using ItemGroups;
using FormRemindModels;
using ControlValueFactories;
using ConverterContracts;
using RuleProviders;
using MessageTable;
using RemindRuleSetB;
using ControlValueModels;

namespace RemindRuleBases
{
    internal abstract class RemindRuleBase
    {
        /// <summary>
        /// Looked up once and shared by every rule. Each instance copies it into its list at
        /// construction, so a later change reaches only rules created afterwards.
        /// </summary>
        private static string s_defaultRemindText = MessageLookup.YmmZ9lwmf4(56);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal RemindRuleBase(ControlPacker cp, bool change)
        {
            // Read once here, so setting UseControl on the packer later does not move an existing
            // rule to another control.
            this.SetOwnerControl(cp.UseControl);
            this.m_controlPacker = cp;
            this.m_enabledFlag = change;
            this.remindTexts = new List<string>();
            // The default name always comes first and subclasses append theirs after it, so a
            // subclass that adds one name ends up with a list of two.
            this.remindTexts.Add(s_defaultRemindText);
        }
        //与FormSuit内部方法直接相关联的属性名称队列
        protected List<string> remindTexts;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal Control GetOwnerControl()
        {
            return m_ownerControl;
        }
        //目标控件
        private Control m_ownerControl;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        private void SetOwnerControl(Control value)
        {
            m_ownerControl = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal bool GetEnabledFlag()
        {
            return m_enabledFlag;
        }
        //更改相关的标志
        private bool m_enabledFlag;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        private void SetEnabledFlag(bool value)
        {
            m_enabledFlag = value;
        }
        
        //工具方法的装饰对象
        protected IPackerResolver ruleProvider;

        //工具方法接口的参数实例
        private ControlPacker m_controlPacker;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal static string GetDefaultRemindText()
        {
            return s_defaultRemindText;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        private static void SetDefaultRemindText(string value)
        {
            s_defaultRemindText = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual ItemGroup BuildRemindInfo()
        {
            ItemGroup outputValue = null;

            // A Form gets a NestedItemGroup and any other control a plain ItemGroup; both are
            // named by the control's Name.
            if (this.GetOwnerControl() is Form)
                outputValue = new NestedItemGroup(this.GetOwnerControl().Name);
            else
                outputValue = new ItemGroup(this.GetOwnerControl().Name);

            IAttributeProvider handler = null;
            ControlValueItem tmpKvpPair = null;
            foreach (string featureName in this.remindTexts)
            {
                // ruleProvider must have been set by the subclass; if it is null, this call throws
                // NullReferenceException.
                handler = this.ruleProvider.ResolveProvider(this.m_controlPacker, featureName);
                // A name with no provider is skipped rather than treated as an error.
                if (handler == null) { continue; }

                tmpKvpPair = handler.GetAttribute(this.GetOwnerControl(), featureName);
                // Providers that fail return null, which leaves the name out; if every name is
                // skipped, an empty named group is returned rather than null.
                if (tmpKvpPair != null) { outputValue.AddChild(tmpKvpPair); }
            }
            return outputValue;
        }

        /// <summary>
        /// 传入新的属性信息列表来更新控件
        /// </summary>
        /// <param name="newInfoList"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual bool FillControlValues(ItemGroup newInfoList)
        {
            IAttributeApplier handler = null;
            ControlValueItem tmpKvpPair = null;
            // Starts false, so the result is true only if at least one applier reports success;
            // with no matching names, or only failures, it stays false.
            bool operationResult = false;
            foreach (string featureName in this.remindTexts)
            {
                //应该明确的是该方法在这里获取了实际的处理方式因此功能获取依赖是被迫的
                handler = this.ruleProvider.ResolveApplier(this.m_controlPacker, featureName);
                if (handler == null) { continue; }

                tmpKvpPair = newInfoList.FindChild(featureName);
                // A name that is absent from the incoming group leaves that property of the
                // control unchanged.
                if (tmpKvpPair == null) { continue; }

                // Using |= keeps the loop going after a success, so every name that was found is
                // attempted. The field is passed by ref, so an applier may replace the control
                // this rule owns.
                operationResult |= handler.TryApply(ref this.m_ownerControl, tmpKvpPair);
            }
            return operationResult;
        }
    }
}
