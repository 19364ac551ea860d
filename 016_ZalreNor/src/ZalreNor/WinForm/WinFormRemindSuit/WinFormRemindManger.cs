/*
 * Saves and restores the values of a form and a list of its controls through XML. Each control is
 * wrapped by the factory into a remind rule. Saving collects the rules' item groups under the
 * form's group and writes them as Form, Item and Control elements. Reading parses those elements
 * back into the same group shape and lets each rule fill its control. Controls are matched to
 * stored Control elements by Name, so a renamed control loses its saved values.
 */
using ControlFactories;
using ControlPacking;
using ControlValueModels;
using FormRemindModels;
using ItemGroups;
using RemindRuleBases;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace ZalreNor.WinForm.WinFormRemindSuit
{
    /// <summary>
    /// 窗体记忆管理器：把窗体及登记控件的值（由各控件的提醒规则读出）存为一个 XML 节点，
    /// 并能从这样的节点写回。节点形如
    /// &lt;Form Name="关键词"&gt;&lt;Item Name="属性" Value="值"/&gt;&lt;Control Name="控件名"&gt;&lt;Item .../&gt;&lt;/Control&gt;&lt;/Form&gt;
    /// </summary>
    public class WinFormRemindManger
    {
        private const string FormNodeName = "Form";
        private const string ControlNodeName = "Control";
        private const string ItemNodeName = "Item";
        private const string NameAttribute = "Name";
        private const string ValueAttribute = "Value";

        private readonly Form m_useForm;

        /// <summary>
        /// Each entry pairs a wrapped control with the flag passed to the factory's Pack along with
        /// it; entries with a null key are skipped both when saving and when reading.
        /// </summary>
        private readonly List<KeyValuePair<ControlPacker, bool>> m_lstControlGroup;

        /// <summary>
        /// 节点的 Name，空时取窗体名
        /// </summary>
        private readonly string m_strKeyString;

        private readonly IPackedControlFactory m_useFactory = new ControlHandlerFactory();

        public WinFormRemindManger(Form inputForm, string inputKeyString = null)
            : this(inputForm, new List<KeyValuePair<ControlPacker, bool>>(), inputKeyString)
        {
        }

        public WinFormRemindManger(Form inputForm, List<KeyValuePair<ControlPacker, bool>> inputControlGroup, string inputKeyString = null)
        {
            m_useForm = inputForm;
            // A null list becomes empty, so the manager then saves only the form's own values.
            m_lstControlGroup = inputControlGroup ?? new List<KeyValuePair<ControlPacker, bool>>();
            m_strKeyString = inputKeyString ?? inputForm.Name;
        }

        /// <summary>
        /// 将窗体及登记控件的当前值存为 useDocument 中的一个新节点（未挂入文档）
        /// </summary>
        public bool TrySaveFormToXmlNode(ref XmlDocument useDocument, ref XmlNode formNode)
        {
            try
            {
                RemindRuleBase formRule = m_useFactory.Pack(new ControlPacker() { UseControl = m_useForm }, false);
                // The form is packed with false, and its info is cast to NestedItemGroup so that
                // control groups can be nested under it.
                var formGroup = (NestedItemGroup)formRule.BuildRemindInfo();
                foreach (var item in m_lstControlGroup)
                {
                    // Controls for which the factory returns no rule are left out of the saved
                    // node.
                    RemindRuleBase rule = item.Key == null ? null : m_useFactory.Pack(item.Key, item.Value);
                    if (rule != null)
                    {
                        formGroup.AddGroupChild(rule.BuildRemindInfo());
                    }
                }

                // The element is created by useDocument but not appended, so the caller decides
                // where it goes; it can only be inserted into that same document.
                XmlElement element = useDocument.CreateElement(FormNodeName);
                element.SetAttribute(NameAttribute, m_strKeyString);
                AppendItems(useDocument, element, formGroup);
                // Only one level of nesting is written: each child group becomes one Control
                // element named after the group, holding its own Item elements.
                foreach (var group in formGroup.GroupChildren())
                {
                    XmlElement controlElement = useDocument.CreateElement(ControlNodeName);
                    controlElement.SetAttribute(NameAttribute, group.GetItemName());
                    AppendItems(useDocument, controlElement, group);
                    element.AppendChild(controlElement);
                }
                formNode = element;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 在 rootNode 的子节点中找 Name 为关键词的窗体节点并写回各控件；
        /// 没有存值或写回失败的控件（含窗体）加入 lstNonSavedControl。找不到节点时返回 false。
        /// </summary>
        public bool TryRendXmlToForm(XmlNode rootNode, ref List<Control> lstNonSavedControl)
        {
            if (lstNonSavedControl == null)
            {
                lstNonSavedControl = new List<Control>();
            }
            XmlElement formElement = null;
            // Only the first direct child Form element with a matching Name is used; deeper or
            // later duplicates are ignored.
            foreach (XmlNode child in rootNode.ChildNodes)
            {
                if (child is XmlElement && child.Name == FormNodeName && ((XmlElement)child).GetAttribute(NameAttribute) == m_strKeyString)
                {
                    formElement = (XmlElement)child;
                    break;
                }
            }

            var allControls = new List<Control>() { m_useForm };
            foreach (var item in m_lstControlGroup)
            {
                if (item.Key != null)
                {
                    allControls.Add(item.Key.UseControl);
                }
            }
            // With no stored node, the form and every registered control are reported as not
            // restored.
            if (formElement == null)
            {
                lstNonSavedControl.AddRange(allControls);
                return false;
            }

            // The XML is rebuilt into the same nested group shape the save produced, so the form
            // rule reads its own items from the top level.
            var formGroup = new NestedItemGroup(m_strKeyString, ReadItems(formElement));
            foreach (XmlNode child in formElement.ChildNodes)
            {
                if (child is XmlElement && child.Name == ControlNodeName)
                {
                    formGroup.AddGroupChild(new ItemGroup(((XmlElement)child).GetAttribute(NameAttribute), ReadItems((XmlElement)child)));
                }
            }

            RemindRuleBase formRule = m_useFactory.Pack(new ControlPacker() { UseControl = m_useForm }, false);
            if (!formRule.FillControlValues(formGroup))
            {
                lstNonSavedControl.Add(m_useForm);
            }
            foreach (var item in m_lstControlGroup)
            {
                if (item.Key == null)
                {
                    continue;
                }
                RemindRuleBase rule = m_useFactory.Pack(item.Key, item.Value);
                // The group is looked up by the control's current Name; a missing group, a missing
                // rule or a failed fill each list the control as not restored.
                ItemGroup group = formGroup.FindGroupChild(item.Key.UseControl.Name);
                if (rule == null || group == null || !rule.FillControlValues(group))
                {
                    lstNonSavedControl.Add(item.Key.UseControl);
                }
            }
            // True means only that the node was found; per-control failures are reported through
            // lstNonSavedControl.
            return true;
        }

        private static void AppendItems(XmlDocument useDocument, XmlElement parent, ItemGroup group)
        {
            foreach (ControlValueItem item in group.Children())
            {
                XmlElement itemElement = useDocument.CreateElement(ItemNodeName);
                itemElement.SetAttribute(NameAttribute, item.GetControlName());
                // A null value is written as an empty string, so on reading it comes back as empty
                // rather than null.
                itemElement.SetAttribute(ValueAttribute, item.GetControlValue() ?? string.Empty);
                parent.AppendChild(itemElement);
            }
        }

        private static List<ControlValueItem> ReadItems(XmlElement parent)
        {
            var items = new List<ControlValueItem>();
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child is XmlElement && child.Name == ItemNodeName)
                {
                    // GetAttribute gives an empty string for a missing attribute, so incomplete
                    // Item elements still produce an item.
                    items.Add(new ControlValueItem(((XmlElement)child).GetAttribute(NameAttribute), ((XmlElement)child).GetAttribute(ValueAttribute)));
                }
            }
            return items;
        }
    }
}
