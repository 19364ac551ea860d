/*
 * Extends the named value-item group with a list of child groups, so groups can form a tree.
 * AddGroupChild adds children and FindGroupChild finds them by name; both work on the same list
 * that GroupChildren exposes.
 */
using ControlValueModels;
using ItemGroups;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace FormRemindModels
{
    /// <summary>
    /// 可包含子集合的值项集合
    /// </summary>
    internal class NestedItemGroup : ItemGroup
    {
        /// <summary>
        /// 子集合
        /// </summary>
        private List<ItemGroup> groupChildren = new List<ItemGroup>();

        /// <summary>
        /// 获取子集合
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<ItemGroup> GroupChildren()
        {
            // This returns the live list, so additions or removals by callers change this group's
            // children directly.
            return groupChildren;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="name"></param>
        /// <param name="items"></param>
        /// <param name="groups"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal NestedItemGroup(string name, List<ControlValueItem> items, List<ItemGroup> groups) : base(name, items)
        {
            SetItemName(name);
            // The caller's list is stored by reference and replaces the empty default, so later
            // changes to that list show up here. Passing null makes AddGroupChild and
            // FindGroupChild throw NullReferenceException.
            groupChildren = groups;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="name"></param>
        /// <param name="items"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal NestedItemGroup(string name, List<ControlValueItem> items) : base(name, items)
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="name"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal NestedItemGroup(string name) : base(name)
        {
        }

        /// <summary>
        /// 添加子集合
        /// </summary>
        /// <param name="group"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddGroupChild(ItemGroup group)
        {
            GroupChildren().Add(group);
        }

        /// <summary>
        /// 按名称查找子集合
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ItemGroup FindGroupChild(string name)
        {
            // The first child whose name matches exactly (ordinal, case-sensitive) is returned, so
            // later children with a duplicate name are never found. With no match the result stays
            // null.
            ItemGroup result = null;
            foreach (var group in groupChildren)
            {
                if (group.GetItemName() == name)
                {
                    result = group;
                    break;
                }
            }

            return result;
        }
    }
}
