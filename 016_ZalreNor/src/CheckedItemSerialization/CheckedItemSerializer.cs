/*
 * Turns the check state of the items in a tree, list view, checked list box or plain list box into
 * one string, which becomes a control's recorded value. Callers get the single shared instance
 * through GetInstance and call GetAttribute with a control and a name. GetAttribute hands the
 * control to SerializeCheckedState, which picks a layout by control type; the plain list-box case
 * passes the item texts to JoinItems. The markers and separators come from MessageTable lookups
 * made once, when the class is first used.
 */
using ControlValueFactories;
using ControlValueModels;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CheckedItemSerialization
{
    /// <summary>
    /// 将控件中各项的勾选状态转为字符串
    /// </summary>
    internal class CheckedItemSerializer : IAttributeProvider
    {
        /// <summary>
        /// 自身
        /// </summary>
        private static CheckedItemSerializer instance = null;

        /// <summary>
        /// 勾选标记
        /// </summary>
        private static string checkedText = MessageTable.MessageLookup.YmmZ9lwmf4(264);

        /// <summary>
        /// 未勾选标记
        /// </summary>
        private static string uncheckedText = MessageTable.MessageLookup.YmmZ9lwmf4(302);

        /// <summary>
        /// 子节点勾选标记
        /// </summary>
        private static string childCheckedText = MessageTable.MessageLookup.YmmZ9lwmf4(344);

        /// <summary>
        /// 子节点未勾选标记
        /// </summary>
        private static string childUncheckedText = MessageTable.MessageLookup.YmmZ9lwmf4(380);

        /// <summary>
        /// 私有构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CheckedItemSerializer()
        {
        }

        /// <summary>
        /// 采用静态方式获取
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CheckedItemSerializer GetInstance()
        {
            // The instance is created on the first request and reused afterwards, so every caller
            // shares it; it keeps no state between calls.
            if (instance == null)
            {
                instance = new CheckedItemSerializer();
            }

            return instance;
        }

        /// <summary>
        /// 获取控件的值
        /// </summary>
        /// <param name="control"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ControlValueItem GetAttribute(Control control, string name)
        {
            // Any exception while reading the control leaves item null, so callers get null
            // instead of an exception. The name is passed through as the item's name.
            ControlValueItem item = null;
            string value = null;
            try
            {
                value = SerializeCheckedState(control);
                item = new ControlValueItem(name, value);
            }
            catch (Exception)
            {
            }

            return item;
        }

        /// <summary>
        /// 按控件类型生成勾选状态字符串
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string SerializeCheckedState(Control control)
        {
            var texts = new List<string>();
            var result = string.Empty;

            // The type tests run in order and the first match wins. A control of none of these
            // types returns the initial string.Empty.
            if (control is TreeView)
            {
                foreach (TreeNode node in (control as TreeView).Nodes)
                {
                    // Only the top-level nodes and their direct children are written. A checked
                    // root adds its marker and the closing separator, and its children are
                    // skipped. An unchecked root adds its marker, then a separator and a child
                    // marker for each child, then the closing separator. Example: root A checked,
                    // and root B unchecked with child c1 checked and c2 unchecked, gives
                    // checked+end, then unchecked+sep+childChecked+sep+childUnchecked+end.
                    if (node.Checked)
                    {
                        result = result + checkedText + MessageTable.MessageLookup.YmmZ9lwmf4(252);
                    }
                    else
                    {
                        result += uncheckedText;
                        foreach (TreeNode child in node.Nodes)
                        {
                            if (child.Checked)
                            {
                                result = result + MessageTable.MessageLookup.YmmZ9lwmf4(258) + childCheckedText;
                            }
                            else
                            {
                                result = result + MessageTable.MessageLookup.YmmZ9lwmf4(258) + childUncheckedText;
                            }
                        }

                        result += MessageTable.MessageLookup.YmmZ9lwmf4(252);
                    }
                }
            }
            else if (control is ListView)
            {
                // Each item adds its marker and then the separator, so a non-empty result always
                // ends with a separator.
                foreach (ListViewItem listItem in (control as ListView).Items)
                {
                    if (listItem.Checked)
                    {
                        result = result + checkedText + MessageTable.MessageLookup.YmmZ9lwmf4(258);
                    }
                    else
                    {
                        result = result + uncheckedText + MessageTable.MessageLookup.YmmZ9lwmf4(258);
                    }
                }
            }
            else if (control is CheckedListBox)
            {
                // CheckedListBox derives from ListBox, so this branch must stay ahead of the
                // ListBox test. If the order were swapped, checked lists would be written as item
                // texts.
                var checkedListBox = control as CheckedListBox;
                for (int i = 0; i < checkedListBox.Items.Count; i++)
                {
                    if (checkedListBox.GetItemChecked(i))
                    {
                        result = result + checkedText + MessageTable.MessageLookup.YmmZ9lwmf4(258);
                    }
                    else
                    {
                        result = result + uncheckedText + MessageTable.MessageLookup.YmmZ9lwmf4(258);
                    }
                }
            }
            else if (control is ListBox)
            {
                // Plain list boxes have no check state, so the ToString text of each item is
                // recorded instead.
                foreach (object listItem in (control as ListBox).Items)
                {
                    texts.Add(listItem.ToString());
                }

                result = JoinItems(texts);
            }

            return result;
        }

        /// <summary>
        /// 连接各项文本
        /// </summary>
        /// <param name="texts"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string JoinItems(List<string> texts)
        {
            // Because this starts as null, an empty list returns null rather than an empty string.
            // String concatenation treats the null as empty, so items a and b give a+sep+b+sep.
            string result = null;
            foreach (var text in texts)
            {
                result = result + text + MessageTable.MessageLookup.YmmZ9lwmf4(258);
            }

            return result;
        }
    }
}
