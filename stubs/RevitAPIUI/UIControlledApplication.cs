// Stands in for Revit's RevitAPIUI.dll (UIControlledApplication, IExternalApplication, Idling):
// what an add-in registers at start-up is kept in memory for the example host to list.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public partial class UIControlledApplication
    {
        /// <summary>The ribbon tabs in the order they were created, each with its panels.</summary>
        public static readonly List<KeyValuePair<string, List<RibbonPanel>>> Tabs = new List<KeyValuePair<string, List<RibbonPanel>>>();

        /// <summary>The add-in manifests loaded through LoadAddIn.</summary>
        public readonly List<string> LoadedAddIns = new List<string>();

        public event EventHandler<IdlingEventArgs> Idling;

        public void CreateRibbonTab(string tabName)
        {
            if (Tabs.Any(t => t.Key == tabName))
                throw new ArgumentException("A tab with this name already exists.", nameof(tabName));
            Tabs.Add(new KeyValuePair<string, List<RibbonPanel>>(tabName, new List<RibbonPanel>()));
        }

        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel("Add-Ins", panelName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!Tabs.Any(t => t.Key == tabName))
            {
                if (tabName != "Add-Ins")
                    throw new ArgumentException("The tab does not exist.", nameof(tabName));
                CreateRibbonTab(tabName);
            }
            var panels = Tabs.First(t => t.Key == tabName).Value;
            var panel = new RibbonPanel(tabName, panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels() => GetRibbonPanels("Add-Ins");

        public List<RibbonPanel> GetRibbonPanels(string tabName) => PanelsOf(tabName);

        internal static List<RibbonPanel> PanelsOf(string tabName)
        {
            var tab = Tabs.FirstOrDefault(t => t.Key == tabName);
            if (tab.Value == null)
                throw new ArgumentException("The tab does not exist.", nameof(tabName));
            return tab.Value.ToList();
        }

        public void LoadAddIn(string fileName) => LoadedAddIns.Add(fileName);

        /// <summary>Raises Idling once, as Revit does when it has nothing else to do.</summary>
        public void RaiseIdling(object sender) => Idling?.Invoke(sender, new IdlingEventArgs());
    }
}

namespace Autodesk.Revit.UI
{
    public partial class UIApplication
    {
        public List<RibbonPanel> GetRibbonPanels(string tabName) => UIControlledApplication.PanelsOf(tabName);
    }
}

namespace Autodesk.Revit.UI.Events
{
    public partial class IdlingEventArgs : EventArgs
    {
        public void SetRaiseWithoutDelay() { }
    }
}
