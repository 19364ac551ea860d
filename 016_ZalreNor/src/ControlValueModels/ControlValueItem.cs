/*
 * Pairs a property name with its text value. The name is stored in the base item name and also
 * copied into a separate control name at construction. The two can drift apart later, because
 * SetControlName changes only the copy.
 */
using ItemBases;
using RemindRuleBases;

namespace ControlValueModels
{
    /// <summary>
    /// 一对属性名称和数值
    /// </summary>
    internal class ControlValueItem : NamedItemBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ControlValueItem(string featuresName, string dataValue) : base(featuresName)
        {
            this.m_dataValue = string.Empty;
            this.m_controlName = string.Empty;

            // The base constructor has already stored the name, so this sets the same value again
            // before it is copied below.
            this.SetItemName(featuresName);
            this.m_controlName = this.GetItemName();
            // Stored as given, so a null value replaces the empty default set above.
            this.m_dataValue = dataValue;
        }

        //自定义使用的数据形式
        private string m_dataValue;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetControlValue()
        {
            return m_dataValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetControlValue(string value)
        {
            m_dataValue = value;
        }

        //内部使用的数据形式
        private string m_controlName;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetControlName()
        {
            return m_controlName;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetControlName(string value)
        {
            m_controlName = value;
        }
    }
}
