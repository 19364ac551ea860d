/*
 * Abstract base that holds one item name, which is set at construction and can be replaced
 * afterwards through SetItemName.
 */
namespace ItemBases
{
    internal abstract class NamedItemBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal NamedItemBase(string name)
        {
            // The empty default is overwritten at once by the call below, so a null name passed in
            // is stored as null.
            this.m_itemName = string.Empty;
            this.SetItemName(name);
        }

        //手动记录的特征名称
        private string m_itemName;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal string GetItemName()
        {
            return m_itemName;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetItemName(string value)
        {
            m_itemName = value;
        }
    }
}
