/*
 * Holds a named list of control value items, each looked up by its control name. The list is one
 * field, exposed directly through Children, and both AddChild and FindChild use it.
 */
using ControlValueModels;
using ItemBases;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ItemGroups
{
    /// <summary>
    /// 带有名称的值项集合
    /// </summary>
    internal class ItemGroup : NamedItemBase
    {
        /// <summary>
        /// 子项
        /// </summary>
        private List<ControlValueItem> children = new List<ControlValueItem>();

        /// <summary>
        /// 获取子项
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<ControlValueItem> Children()
        {
            // Callers get the live list, not a copy, so any change they make alters the group.
            return children;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="name"></param>
        /// <param name="items"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ItemGroup(string name, List<ControlValueItem> items) : base(name)
        {
            SetItemName(name);
            // The given list is kept by reference, so the caller and the group share it. A null
            // list makes AddChild and FindChild throw.
            children = items;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="name"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ItemGroup(string name) : base(name)
        {
        }

        /// <summary>
        /// 添加子项
        /// </summary>
        /// <param name="item"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddChild(ControlValueItem item)
        {
            Children().Add(item);
        }

        /// <summary>
        /// 按控件名称查找子项
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ControlValueItem FindChild(string name)
        {
            // Returns the first item whose control name matches exactly and case-sensitively, or
            // null when none does. Duplicates after the first can't be reached here.
            foreach (var item in children)
            {
                if (item.GetControlName() == name)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
