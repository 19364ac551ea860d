/*
 * Writes check states, or plain list box items, back from a string of marks and separators into a
 * TreeView, ListView, CheckedListBox or ListBox, through the single instance that GetInstance
 * hands out. The marks and separators are read once into static fields. Texts for a tree, list
 * view or checked list box must split into one piece more than the control has entries, because
 * each entry ends with a separator.
 */
using ControlValueModels;
using ConverterContracts;
using System;
using System.Windows.Forms;

namespace CheckedItemSerialization
{
    /// <summary>
    /// 将 CheckedItemSerializer 生成的勾选状态字符串写回控件（同样的标记与分隔符）
    /// </summary>
    internal class CheckedItemApplier : IAttributeApplier
    {
        private static CheckedItemApplier instance = null;

        /// <summary>
        /// The mark that a checked root or item must equal; any other text reads as unchecked.
        /// </summary>
        private static string checkedText = MessageTable.MessageLookup.YmmZ9lwmf4(264);

        /// <summary>
        /// Child states are compared against this separate mark, so a child written with
        /// checkedText reads as unchecked.
        /// </summary>
        private static string childCheckedText = MessageTable.MessageLookup.YmmZ9lwmf4(344);

        private static string nodeSeparator = MessageTable.MessageLookup.YmmZ9lwmf4(252);

        private static string itemSeparator = MessageTable.MessageLookup.YmmZ9lwmf4(258);

        private CheckedItemApplier()
        {
        }

        internal static CheckedItemApplier GetInstance()
        {
            if (instance == null)
            {
                instance = new CheckedItemApplier();
            }
            return instance;
        }

        /// <summary>
        /// 按控件类型写回；项数与保存时不同或格式不符时返回 false
        /// </summary>
        public bool TryApply(ref Control control, ControlValueItem item)
        {
            try
            {
                // A null value is treated as empty text, which splits into one piece and so
                // matches only a control with no entries.
                string value = item.GetControlValue() ?? string.Empty;
                if (control is TreeView)
                {
                    var nodes = (control as TreeView).Nodes;
                    string[] nodeTexts = value.Split(new[] { nodeSeparator }, StringSplitOptions.None);
                    // E.g. two roots written as "a", separator, "b", separator split into three
                    // pieces; any other count means the tree changed since it was saved.
                    if (nodeTexts.Length != nodes.Count + 1)
                    {
                        return false;
                    }
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        // A checked root was written without its children; an unchecked one is
                        // followed by one state per direct child.
                        string[] parts = nodeTexts[i].Split(new[] { itemSeparator }, StringSplitOptions.None);
                        nodes[i].Checked = parts[0] == checkedText;
                        // Child states beyond the node's number of children are ignored, and
                        // children without a state keep their current check.
                        for (int j = 1; j < parts.Length && j - 1 < nodes[i].Nodes.Count; j++)
                        {
                            nodes[i].Nodes[j - 1].Checked = parts[j] == childCheckedText;
                        }
                    }
                    return true;
                }

                string[] texts = value.Split(new[] { itemSeparator }, StringSplitOptions.None);
                if (control is ListView)
                {
                    var items = (control as ListView).Items;
                    if (texts.Length != items.Count + 1)
                    {
                        return false;
                    }
                    for (int i = 0; i < items.Count; i++)
                    {
                        items[i].Checked = texts[i] == checkedText;
                    }
                    return true;
                }
                // Tested before ListBox because CheckedListBox derives from ListBox and would
                // otherwise be filled as plain items.
                if (control is CheckedListBox)
                {
                    var checkedListBox = control as CheckedListBox;
                    if (texts.Length != checkedListBox.Items.Count + 1)
                    {
                        return false;
                    }
                    for (int i = 0; i < checkedListBox.Items.Count; i++)
                    {
                        checkedListBox.SetItemChecked(i, texts[i] == checkedText);
                    }
                    return true;
                }
                if (control is ListBox)
                {
                    // A plain list box was saved as its item texts, each followed by the separator.
                    var listBox = control as ListBox;
                    listBox.Items.Clear();
                    // The last piece, which follows the trailing separator, is not an item.
                    for (int i = 0; i < texts.Length - 1; i++)
                    {
                        listBox.Items.Add(texts[i]);
                    }
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // Any exception, such as one from a null item, gives false; states already set
                // stay changed.
                return false;
            }
        }
    }
}
