/*
 * Builds a Revit ribbon from XML layout files and also turns the same layout into flat command
 * records. Several files are first merged into one tree by matching named children. Each top-level
 * element then becomes a tab, its children become panels, and their children become controls. Most
 * controls built this way also get a CommandInfo, which is stored in RibbonManager.commandCache,
 * and each created tab name is added to RibbonManager.panelNames. The GetHYMenuInfos path walks
 * the same merged tree but only produces VerticalMenu* records and never touches the Revit UI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using App.Commands;
using App.Ribbon;
using Autodesk.Revit.UI;
using App.Extensions;

namespace WelviVio.Public
{
    using XmlExtensions = App.Extensions.XmlExtensions;
    /// <summary>
    /// Holds no fields of its own. Its effects land in the Revit application passed in and in the
    /// collections reached through RibbonManager.
    /// </summary>
    public class Ribbon
    {
        /// <summary>
        /// Merges files in the given order into a synthetic root and returns it even when nothing
        /// loaded. A file that fails to load or merge is skipped silently, but any children it
        /// merged before the exception stay in the result.
        /// </summary>
        private XElement MergeXmlFiles(IEnumerable<string> xmlFilenames)
        {
            var root = new XElement("Root");

            foreach (var filename in xmlFilenames)
            {
                // Paths that do not exist are skipped without error. That way a caller can pass
                // optional layout files.
                if (!File.Exists(filename)) continue;

                try
                {
                    // Only the children of each file's root element are merged. The name of the
                    // file's root element therefore does not matter.
                    var element = XElement.Load(filename);

                    MergeElements(root, element);
                }
                catch
                {
                }
            }

            return root;
        }

        /// <summary>
        /// Merges recursively, keyed by the name attribute. For example, file A has Tab "Arch"
        /// holding Panel "Walls", and file B has Tab "Arch" holding Panel "Doors"; the result is
        /// one "Arch" tab with both panels. Only child elements are walked and attributes are never
        /// copied, so an element whose name already exists keeps the attributes from the earlier
        /// file.
        /// </summary>
        private XElement MergeElements(XElement target, XElement source)
        {
            foreach (var child in source.Elements())
            {
                var name = XmlExtensions.GetNameAttribute(child);

                var existing = XmlExtensions.FindChildByName(target, name);

                if (existing != null)
                {
                    MergeElements(existing, child);
                }
                else
                {
                    // The child still belongs to its loaded document, so LINQ to XML adds a copy.
                    // The source tree being enumerated is left unchanged.
                    target.Add(child);
                }
            }

            return target;
        }

        /// <summary>
        /// Returns null when no file names are given or the merged tree has no tab elements.
        /// Otherwise it returns the panels of every tab, in the order GetSortedChildren gives. A
        /// tab whose creation failed contributes nothing.
        /// </summary>
        public List<RibbonPanel> CreateTabs(UIControlledApplication application, string binDir, IEnumerable<string> xmlFilenames, string resDir)
        {
            // The sequence is enumerated here and again inside MergeXmlFiles. A lazily produced
            // sequence must therefore yield the same names both times.
            if (xmlFilenames == null || xmlFilenames.Count() == 0) return null;

            List<RibbonPanel> panels = new List<RibbonPanel>();

            var elemTabs = XmlExtensions.GetSortedChildren(MergeXmlFiles(xmlFilenames));

            if (elemTabs == null || elemTabs.Count() == 0) return null;

            foreach (var elemTab in elemTabs)
            {
                var ps = CreateTab(application, binDir, elemTab, resDir);

                if (ps != null) panels.AddRange(ps);
            }

            return panels;
        }

        /// <summary>
        /// Any exception, for example from CreateRibbonTab, returns null. Panels already created
        /// for this tab then stay in Revit but are missing from the returned list.
        /// </summary>
        public List<RibbonPanel> CreateTab(UIControlledApplication application, string binDir, XElement elemTab, string resDir)
        {
            if (elemTab == null) return null;

            try
            {
                var tabName = XmlExtensions.GetNameAttribute(elemTab);

                application.CreateRibbonTab(tabName);

                // The name is recorded before any panel is built. It stays registered even if
                // panel creation later fails.
                RibbonManager.panelNames.Add(tabName);

                var ribbonPanels = new List<RibbonPanel>();

                var panels = XmlExtensions.GetSortedChildren(elemTab);

                // The tab already exists at this point, so a null child list leaves an empty tab
                // in Revit.
                if (panels == null) return null;

                foreach (var elemPanel in panels)
                {
                    var rp = CreateRibbonPanel(tabName, application, binDir, resDir, elemPanel);

                    if (rp != null)
                    {
                        ribbonPanels.Add(rp);
                    }
                }

                return ribbonPanels;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;

                return null;
            }
        }

        /// <summary>
        /// Follows the same merge and tab order as CreateTabs but creates no UI. It returns null
        /// when there are no files or no tabs, and tabs whose records failed to build are left out.
        /// </summary>
        public VerticalMenuCommandTableInfos GetHYMenuInfos(IEnumerable<string> xmlFilenames, string binDir, string resDir)
        {
            if (xmlFilenames == null || xmlFilenames.Count() == 0) return null;

            var tabElements = XmlExtensions.GetSortedChildren(MergeXmlFiles(xmlFilenames))?.ToList();

            if (tabElements == null || tabElements.Count() == 0) return null;

            List<VerticalMenuTableInfos> tablesInfos = new List<VerticalMenuTableInfos>();

            foreach (var item in tabElements)
            {
                var tableInfo = GetTableInfos(item, binDir, resDir);

                if (tableInfo != null)
                {
                    tablesInfos.Add(tableInfo);
                }
            }

            return new VerticalMenuCommandTableInfos(tablesInfos);
        }

        /// <summary>
        /// Flattens every panel of the tab into one list. The panel a record came from survives
        /// only through each record's parent name. Any exception drops the whole tab.
        /// </summary>
        public VerticalMenuTableInfos GetTableInfos(XElement elemTab, string binDir, string resDir)
        {
            if (elemTab == null) return null;

            try
            {
                var tabName = XmlExtensions.GetNameAttribute(elemTab);

                var commandInfosList = new List<VerticalMenuCommandInfos>();

                var panels = XmlExtensions.GetSortedChildren(elemTab);

                if (panels == null) return null;

                foreach (var elemPanel in panels)
                {
                    var commandInfos = GetCommandInfos(tabName, elemPanel, binDir, resDir);

                    commandInfosList.AddRange(commandInfos);
                }

                return new VerticalMenuTableInfos(tabName, commandInfosList);
            }
            catch (Exception ex)
            {
                var msg = ex.Message;

                return null;
            }
        }

        /// <summary>
        /// Only push-button data produces records. That covers direct WelviVioButton elements,
        /// every child of a SplitButton whatever its element name, and WelviVioButton children of a
        /// StackedControl. Text boxes, combo boxes, radio groups and the rest produce nothing.
        /// </summary>
        public List<VerticalMenuCommandInfos> GetCommandInfos(string tabName, XElement elemPanel, string binDir, string resDir)
        {
            // The trailing backslash lets the "class" attribute value be appended directly. For
            // example, "C:\Addin" plus "Tools.dll" gives "C:\Addin\Tools.dll".
            binDir += "\\";

            var ButtonIconsFolder = resDir + "\\";

            List<VerticalMenuCommandInfos> commandInfos = new List<VerticalMenuCommandInfos>();

            var elements = XmlExtensions.GetSortedChildren(elemPanel);

            if (elements == null) return commandInfos;

            foreach (var node in elements)
            {
                // XName.ToString includes a namespace as "{ns}name", so namespaced elements match
                // no case and are ignored.
                var kind = node.Name.ToString();

                switch (kind)
                {
                    case "WelviVioButton":
                        CreateVerticalMenuCommandInfos(node, binDir, ButtonIconsFolder,
                            ref commandInfos);
                        break;
                    case "SplitButton":

                        foreach (var ele in node.Elements())
                        {
                            CreateVerticalMenuCommandInfos(ele, binDir, ButtonIconsFolder,
                                ref commandInfos);
                        }
                        break;
                    case "StackedControl":

                        foreach (var item in node.Elements())
                        {
                            // Stacked text boxes and combo boxes are skipped; only buttons become
                            // records.
                            if (item.Name.ToString().CompareTo("WelviVioButton") == 0)
                            {
                                CreateVerticalMenuCommandInfos(item, binDir, ButtonIconsFolder,
                                    ref commandInfos);
                            }
                        }

                        break;
                }
            }

            return commandInfos;
        }

        /// <summary>
        /// The icon path comes from the "icon" attribute, not "largeIcon". The parent name is the
        /// XML parent's name attribute. That parent is the panel for a direct button, and the
        /// SplitButton or StackedControl for a nested one.
        /// </summary>
        private void CreateVerticalMenuCommandInfos(XElement node, string binDir, string ButtonIconsFolder,
            ref List<VerticalMenuCommandInfos> commandInfos)
        {
            var name = XmlExtensions.GetAttributeValue(node, "name");

            var text = XmlExtensions.GetTextAttribute(node);

            var classPath = binDir + XmlExtensions.GetAttributeValue(node, "class");

            var assemblyFullName = XmlExtensions.GetAttributeValue(node, "assembly");

            var IconPath = Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(node, "icon"));

            var command = XmlExtensions.GetAttributeValue(node, "command");

            var parentName = XmlExtensions.GetAttributeValue(node.Parent, "name");

            VerticalMenuCommandInfos verticalMenuCommandInfos = new VerticalMenuCommandInfos(name,
                text,
                classPath,
                assemblyFullName,
                IconPath,
                command,
                parentName);

            commandInfos.Add(verticalMenuCommandInfos);
        }

        /// <summary>
        /// Resolves the "largeIcon" attribute against resDir. It returns false when the attribute
        /// is missing, when it equals "#F1F1F1" ignoring case, or when the file does not exist.
        /// </summary>
        private bool GetIconFullPath(out string iconFullPath, XElement node, string resDir)
        {
            iconFullPath = string.Empty;

            var icon = node.Attribute("largeIcon");

            if (icon == null) return false;

            var iconName = (string)icon;

            if (string.Compare(iconName, "#F1F1F1", true) == 0) return false;

            iconFullPath = Path.Combine(resDir, iconName);

            // iconFullPath stays set even when the file is missing. Callers must use it only when
            // the result is true.
            return File.Exists(iconFullPath);
        }

        /// <summary>
        /// Creates the panel first, then builds each child control inside its own try. One failing
        /// control is skipped and the rest of the panel still loads. A control added to the panel
        /// before the failure stays there without its images or command info.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string tabName, UIControlledApplication application, string binDir, string resDir, XElement elemPanel)
        {
            binDir += "\\";

            var ButtonIconsFolder = resDir + "\\";

            var ribbonSamplePanel = XmlExtensions.GetNameAttribute(elemPanel);

            //create the ribbon panel for the current tab
            var ribbonPanel = application.CreateRibbonPanel(tabName, ribbonSamplePanel);

            //create the controls contained in the Panel
            var elements = XmlExtensions.GetSortedChildren(elemPanel);

            // A panel with no children is still created and returned empty.
            if(elements == null) return ribbonPanel;

            foreach (var node in elements)
            {
                try
                {
                    var kind = node.Name.ToString();

                    switch (kind)
                    {
                        case "textBox":
                            var textBoxData = new TextBoxData(XmlExtensions.GetNameAttribute(node));

                            TextBox textBox = ribbonPanel.AddItem(textBoxData) as TextBox;

                            textBox.Value = XmlExtensions.GetAttributeValue(node, "value");

                            // BitmapImage loads the file at construction, so a missing icon throws
                            // here. The text box is already on the panel at that point.
                            textBox.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(node, "icon")), UriKind.Absolute));

                            AddCommandInfo(textBox, node, tabName, ribbonSamplePanel, resDir);

                            // The image is shown as a button unless "showstyle" is exactly "文本框".
                            textBox.ShowImageAsButton = true;

                            if (XmlExtensions.GetAttributeValue(node, "showstyle") == "文本框")
                            {
                                textBox.ShowImageAsButton = false;
                            }

                            break;
                        case "WelviVioButton":
                            //create push button
                            PushButtonData pushButtonData1 = new PushButtonData(
                                XmlExtensions.GetNameAttribute(node),
                                XmlExtensions.GetTextAttribute(node),
                                 binDir + XmlExtensions.GetAttributeValue(node, "class"),
 XmlExtensions.GetAttributeValue(node, "assembly"));

                            PushButton pushButton11 = ribbonPanel.AddItem(pushButtonData1) as PushButton;

                            // Both images are loaded unconditionally, unlike the split-button
                            // path, which skips empty values. If either fails, the button stays
                            // without command info.
                            pushButton11.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(node, "largeIcon")), UriKind.Absolute));

                            pushButton11.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(node, "icon")), UriKind.Absolute));

                            AddCommandInfo(pushButton11, node, tabName, ribbonSamplePanel, resDir);

                            break;
                        case "ComboBox":

                            var comboBoxData = new ComboBoxData(XmlExtensions.GetNameAttribute(node));

                            ComboBox comboBox = ribbonPanel.AddItem(comboBoxData) as ComboBox;

                            // Each child becomes a member with its own icon. Combo boxes built
                            // here get no CommandInfo.
                            foreach (var nodeComboBox in node.Elements())
                            {
                                ComboBoxMemberData comboBoxMemberData = new ComboBoxMemberData(XmlExtensions.GetNameAttribute(nodeComboBox), XmlExtensions.GetAttributeValue(nodeComboBox, "text"));

                                comboBox.AddItem(comboBoxMemberData).Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(nodeComboBox, "icon")), UriKind.Absolute));
                            }
                            break;
                        case "SplitButton":

                            CreateSplitButton(tabName, ribbonPanel, node, binDir, ButtonIconsFolder);

                            break;
                        case "Separator":
                            // Separators and slide-outs consume their element and create nothing
                            // else.
                            ribbonPanel.AddSeparator();
                            break;
                        case "StackedControl":

                            var inputList = new List<RibbonItemData>();

                            // AddStackedItems accepts only two or three items, so stacks with any
                            // other child count are silently ignored. Item data is built first,
                            // then all items are added together. The images, values and members
                            // are set afterwards on the returned items, which is why creation and
                            // update happen in two passes.
                            if (node.Elements().Count() == 2)//create a group with two items
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    // Index i must line up across XML child i, inputList[i] and
                                    // ribbonItems[i]. A child of an unsupported kind adds no data,
                                    // so ElementAt runs past the end and throws. The outer catch
                                    // then drops the whole stack.
                                    CreateStackControl(node, i, inputList, binDir);
                                }

                                IList<RibbonItem> ribbonItems = ribbonPanel.AddStackedItems(inputList.ElementAt(0), inputList.ElementAt(1));

                                for (int i = 0; i < 2; i++)
                                {
                                    UpdateStackControl(tabName, ribbonSamplePanel, node, i, ribbonItems, ButtonIconsFolder);
                                }
                            }
                            else if (node.Elements().Count() == 3)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    CreateStackControl(node, i, inputList, binDir);
                                }

                                IList<RibbonItem> ribbonItems = ribbonPanel.AddStackedItems(inputList.ElementAt(0), inputList.ElementAt(1), inputList.ElementAt(2));

                                for (int i = 0; i < 3; i++)
                                {
                                    UpdateStackControl(tabName, ribbonSamplePanel, node, i, ribbonItems, ButtonIconsFolder);
                                }
                            }

                            break;
                        case "RadioButtonGroup":

                            // Each child becomes a ToggleButton, with the same "icon" file used
                            // for both image sizes. Radio items get no CommandInfo.
                            RadioButtonGroupData radioButtonGroupData = new RadioButtonGroupData(XmlExtensions.GetNameAttribute(node));

                            RadioButtonGroup radioButtonGroup = ribbonPanel.AddItem(radioButtonGroupData) as RadioButtonGroup;

                            foreach (var nodeRadio in node.Elements())
                            {
                                var radio = radioButtonGroup.AddItem(new ToggleButtonData(XmlExtensions.GetNameAttribute(nodeRadio), XmlExtensions.GetAttributeValue(nodeRadio, "text"), binDir + XmlExtensions.GetAttributeValue(nodeRadio, "class"), XmlExtensions.GetAttributeValue(nodeRadio, "assembly"))) as ToggleButton;
                                radio.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(nodeRadio, "icon")), UriKind.Absolute));
                                radio.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(nodeRadio, "icon")), UriKind.Absolute));
                            }

                            break;
                        case "SlideOut":
                            // In Revit, items added after AddSlideOut go into the panel's
                            // slide-out area. That makes this element's position among the sorted
                            // children significant.
                            ribbonPanel.AddSlideOut();

                            break;
                        // Unknown element names are ignored without error.
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }

            return ribbonPanel;
        }

        /// <summary>
        /// Linear search over the panel's items comparing names exactly. Returns null when nothing
        /// matches.
        /// </summary>
        public RibbonItem GetRibbonItemByName(RibbonPanel panelRibbon, string itemName)
        {
            foreach (var item in panelRibbon.GetItems())
            {
                if (itemName == item.Name)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Every child becomes a push button in the dropdown, whatever its element name. Images are
        /// set only when the attribute is non-empty. Command info uses the Revit panel's Name and
        /// the icons folder with its trailing separator.
        /// </summary>
        public void CreateSplitButton(string tabName, RibbonPanel ribbonSamplePanel, XElement node, string binDir, string ButtonIconsFolder)
        {
            // Reads the label from the "text" attribute directly, whereas top-level push buttons
            // use GetTextAttribute.
            var buttonData1 = new SplitButtonData(XmlExtensions.GetNameAttribute(node), XmlExtensions.GetAttributeValue(node, "text"));

            SplitButton splitButton1 = ribbonSamplePanel.AddItem(buttonData1) as SplitButton;

            foreach (var splitNode in node.Elements())
            {
                var pushBtnData = new PushButtonData(XmlExtensions.GetNameAttribute(splitNode),
                                XmlExtensions.GetAttributeValue(splitNode, "text"),
                                binDir + XmlExtensions.GetAttributeValue(splitNode, "class"),
                                XmlExtensions.GetAttributeValue(splitNode, "assembly"));

                var pushBtn = splitButton1.AddPushButton(pushBtnData);

                var largeIconPath = XmlExtensions.GetAttributeValue(splitNode, "largeIcon");

                if (!string.IsNullOrEmpty(largeIconPath))
                {
                    pushBtn.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, largeIconPath), UriKind.Absolute));
                }

                var iconPath = XmlExtensions.GetAttributeValue(splitNode, "icon");

                if (!string.IsNullOrEmpty(iconPath))
                {
                    pushBtn.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, iconPath), UriKind.Absolute));
                }

                AddCommandInfo(pushBtn, splitNode, tabName, ribbonSamplePanel.Name, ButtonIconsFolder);
            }
        }

        /// <summary>
        /// Appends creation data for child i only when it is a text box, combo box or button. Any
        /// other kind appends nothing and shifts every later index.
        /// </summary>
        public void CreateStackControl(XElement node, int i, List<RibbonItemData> stackList, string binDir)
        {
            var item = node.Elements().ElementAt(i);

            var kind = item.Name.ToString();

            switch (kind)
            {
                case "textBox":
                    TextBoxData textBoxData = new TextBoxData(XmlExtensions.GetNameAttribute(item));
                    stackList.Add(textBoxData);
                    break;
                case "ComboBox":
                    ComboBoxData comBoxData = new ComboBoxData(XmlExtensions.GetNameAttribute(item));
                    stackList.Add(comBoxData);
                    break;
                case "WelviVioButton":
                    //create push button
                    PushButtonData pushButtonData1 = new PushButtonData(
                        XmlExtensions.GetNameAttribute(item),
                        XmlExtensions.GetAttributeValue(item, "text"),
                        binDir + XmlExtensions.GetAttributeValue(item, "class"),
                        XmlExtensions.GetAttributeValue(item, "assembly"));

                    stackList.Add(pushButtonData1);

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Pairs XML child i with returned item i. This relies on AddStackedItems returning items
        /// in the same order as their data. An exception here stops updating the rest of the stack,
        /// because the caller's try wraps all the updates.
        /// </summary>
        public void UpdateStackControl(string tabName, string panelName, XElement node, int i, IList<RibbonItem> ribbonItemsStacked, string ButtonIconsFolder)
        {
            var item = node.Elements().ElementAt(i);

            var kind = item.Name.ToString();

            switch (kind)
            {
                case "textBox":
                    var textBox = ribbonItemsStacked[i] as TextBox;

                    textBox.Value = XmlExtensions.GetAttributeValue(item, "value");

                    textBox.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(item, "icon")), UriKind.Absolute));

                    AddCommandInfo(textBox, item, tabName, panelName, ButtonIconsFolder);

                    textBox.ShowImageAsButton = true;

                    if (XmlExtensions.GetAttributeValue(item, "showstyle") == "文本框")
                    {
                        textBox.ShowImageAsButton = false;
                    }

                    break;
                case "ComboBox":
                    var nameExpl = XmlExtensions.GetNameAttribute(item);

                    // This combo box is filled from RibbonManager.LoadConfigNodes instead of its
                    // XML children. Each entry uses its "text" attribute as both name and text and
                    // gets the same blank.png, taken from two directory levels above the executing
                    // assembly. The break leaves the switch, so the XML children are never read.
                    if ("HY_ComboBox_ExpandNames" == nameExpl)
                    {
                        var path = Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)) + "//Images//blank.png";

                        var combox = (ComboBox)ribbonItemsStacked[i];

                        var reCommands = RibbonManager.LoadConfigNodes();

                        foreach (System.Xml.XmlNode itemrecent in reCommands)
                        {
                            // A config node without a "text" attribute throws here. The combo box
                            // keeps the members added so far.
                            var comBoxMemberData = new ComboBoxMemberData(itemrecent.Attributes["text"].Value, itemrecent.Attributes["text"].Value);
                            comBoxMemberData.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(path, UriKind.Absolute));

                            combox.AddItem(comBoxMemberData);

                        }

                        break;
                    }

                    // Ordinary combo boxes get their members and icons from their XML children,
                    // the same way as unstacked ones.
                    foreach (var nodeComboBox in item.Elements())
                    {
                        var comBoxMemberData = new ComboBoxMemberData(XmlExtensions.GetNameAttribute(nodeComboBox), XmlExtensions.GetAttributeValue(nodeComboBox, "text"));

                        ((ComboBox)ribbonItemsStacked[i]).AddItem(comBoxMemberData).Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(nodeComboBox, "icon")), UriKind.Absolute));
                    }
                    break;
                case "WelviVioButton":
                    // Stacked buttons get both images and command info, like buttons placed
                    // directly on a panel.
                    var pushButton = ribbonItemsStacked[i] as PushButton;

                    pushButton.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(item, "largeIcon")), UriKind.Absolute));

                    pushButton.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XmlExtensions.GetAttributeValue(item, "icon")), UriKind.Absolute));

                    AddCommandInfo(pushButton, item, tabName, panelName, ButtonIconsFolder);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a CommandInfo from the item's context. The title is the tab name, the tooltip is
        /// the panel name, the contextual help is the item's text, the help URL is the description
        /// attribute, and the expanded content is the tooltip attribute. It is stored in
        /// RibbonManager.commandCache under its own serialized form.
        /// </summary>
        private void AddCommandInfo(RibbonItem ribbonItem, XElement node, string tabName, string panelName, string iconsFolder)
        {
            var commandInfo = new CommandInfo();

            commandInfo.SetTitle(tabName);

            commandInfo.SetTooltip(panelName);

            commandInfo.SetContextualHelp(ribbonItem.ItemText);

            commandInfo.SetHelpUrl(XmlExtensions.GetDescriptionAttribute(node));

            commandInfo.ExpandedContent = XmlExtensions.GetTooltipAttribute(node);

            string iconFullPath;

            // Only nodes with a usable "largeIcon" file get a class name. A text box, which uses
            // "icon", therefore never gets one.
            if (GetIconFullPath(out iconFullPath, node, iconsFolder))
            {
                commandInfo.SetClassName(iconFullPath);
            }

            var videoName = XmlExtensions.GetAttributeValue(node, "video");

            if (!string.IsNullOrEmpty(videoName))
            {
                // The video is resolved against the same folder as the icons. It is attached only
                // when that file exists.
                var videoPath = Path.Combine(iconsFolder, videoName);

                if (File.Exists(videoPath))
                {
                    commandInfo.ExpandedVideo = videoPath;
                }
            }

            // The cache key is derived from the info's contents, not from the item's name.
            RibbonManager.commandCache.Add(CommandInfo.Serialize(commandInfo), commandInfo);
        }
    }
}
