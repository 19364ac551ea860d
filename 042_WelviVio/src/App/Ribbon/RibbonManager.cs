/*
 * Keeps static ribbon state for a Revit add-in: the cached UIControlledApplication, tab names, a
 * command cache and a locked flag. DisableRibbonPanels needs cachedApplication set and panelNames
 * filled first. LoadConfigNodes and PopulateComboBox both load the configuration XML from the
 * GetConfigPath location and select the same nodes, the latter turning each node into a combo box
 * member.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using App.Commands;
using Panel = Autodesk.Revit.UI.RibbonPanel;

namespace App.Ribbon
{
    internal static class RibbonManager
    {
        public static UIControlledApplication cachedApplication = null;

        public static List<string> panelNames = new List<string>();


        public static Dictionary<string, CommandInfo> commandCache = new Dictionary<string, CommandInfo>();

        public static bool GetRibbonLocked() => ribbonLocked;

        public static void SetRibbonLocked(bool locked) => ribbonLocked = locked;

        public static void OnIdling(object sender, IdlingEventArgs args)
        {
        }

        public static void DisableRibbonPanels()
        {
            foreach (string data6 in panelNames)
            {
                // Each entry in panelNames is used as a tab name; the items are disabled, while
                // the panels themselves stay enabled.
                foreach (Panel ribbonPanel in cachedApplication.GetRibbonPanels(data6))
                {
                    foreach (RibbonItem ribbonItem in ribbonPanel.GetItems())
                        ribbonItem.Enabled = false;
                }
            }
        }

        /// <summary>
        /// For an assembly at C:\Addin\bin\App.dll this takes C:\Addin\bin, then C:\Addin, and
        /// appends the table string as is, with no separator added.
        /// </summary>
        public static string GetConfigPath() => Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)) + Resources.StringTable.T063qb92gt(1640);

        /// <summary>
        /// Load throws on a missing or malformed file; nothing here catches it.
        /// </summary>
        public static XmlNodeList LoadConfigNodes()
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(GetConfigPath());
            return xmlDocument.SelectNodes(Resources.StringTable.T063qb92gt(1678));
        }

        public static void PopulateComboBox(ExternalCommandData commandData)
        {
            Panel panel = null;
            foreach (Panel ribbonPanel in commandData.Application.GetRibbonPanels(Resources.StringTable.T063qb92gt(1710)))
            {
                if (ribbonPanel.Name == Resources.StringTable.T063qb92gt(1718))
                {
                    panel = ribbonPanel;
                    break;
                }
            }
            ComboBox comboBox = null;
            // There is no break, so the last matching item wins; a match that isn't a ComboBox
            // becomes null through as and ends the method.
            foreach (RibbonItem ribbonItem in panel.GetItems())
            {
                if (ribbonItem.Name == Resources.StringTable.T063qb92gt(1728))
                    comboBox = ribbonItem as ComboBox;
            }
            if (comboBox == null)
                return;
            // Old members are hidden, not removed, so repeated calls leave hidden members behind
            // while adding fresh ones.
            foreach (ComboBoxMember comboBoxMember in comboBox.GetItems())
                comboBoxMember.Visible = false;
            var xmlDocument = new XmlDocument();
            var location1 = Assembly.GetExecutingAssembly().Location;
            string str = Path.GetDirectoryName(location1);
            str = Path.GetDirectoryName(str);
            string path2 = str + Resources.StringTable.T063qb92gt(1640);
            xmlDocument.Load(path2);
            XmlNodeList xmlNodeList = xmlDocument.SelectNodes(Resources.StringTable.T063qb92gt(1678));
            var uriString = str + Resources.StringTable.T063qb92gt(1746);
            foreach (XmlNode node in xmlNodeList)
            {
                // A fresh GUID names each member, so member names from repeated runs don't clash;
                // a node lacking the looked-up attribute makes Value throw. Current is set on
                // every pass, so the last node ends up selected.
                var comboBoxMember = comboBox.AddItem(new ComboBoxMemberData(Guid.NewGuid().ToString(), node.Attributes[Resources.StringTable.T063qb92gt(1792)].Value));
                comboBoxMember.Image = new BitmapImage(new Uri(uriString, UriKind.Absolute));
                comboBox.Current = comboBoxMember;
            }
        }

        private static bool ribbonLocked;
    }
}
