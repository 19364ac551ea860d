// Stands in for Revit's AdWindows.dll (Autodesk.Windows ribbon control and its events): a plain
// in-memory ribbon with no tabs of its own, so that add-in code that walks Revit's ribbon runs.
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Autodesk.Windows
{
    public static partial class ComponentManager
    {
        public static RibbonControl Ribbon { get; } = new RibbonControl();

        /// <summary>
        /// Nothing in this stub raises ItemExecuted or UIElementActivated except RaiseItemClick,
        /// whereas in AdWindows the ribbon itself raises them when the user works its items.
        /// </summary>
        public static event EventHandler<Autodesk.Internal.Windows.RibbonItemExecutedEventArgs> ItemExecuted;

        public static event EventHandler<UIElementActivatedEventArgs> UIElementActivated;

        /// <summary>Raises UIElementActivated and then ItemExecuted, as a click on a ribbon item does.</summary>
        public static void RaiseItemClick(RibbonItem item)
        {
            UIElementActivated?.Invoke(null, new UIElementActivatedEventArgs { Item = item });
            ItemExecuted?.Invoke(null, new Autodesk.Internal.Windows.RibbonItemExecutedEventArgs { Item = item });
        }
    }

    public partial class RibbonControl
    {
        public ObservableCollection<RibbonTab> Tabs { get; } = new ObservableCollection<RibbonTab>();
    }

    public partial class RibbonTab
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string AutomationName { get; set; }
        public ObservableCollection<RibbonPanel> Panels { get; } = new ObservableCollection<RibbonPanel>();
    }

    public partial class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }

    public partial class RibbonPanelSource
    {
        public string Title { get; set; }
        public string AutomationName { get; set; }
        public ObservableCollection<RibbonItem> Items { get; } = new ObservableCollection<RibbonItem>();
    }

    public partial class RibbonItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public bool IsVisible { get; set; } = true;
        public object ToolTip { get; set; }
    }

    public partial class RibbonRowPanel : RibbonItem
    {
        public ObservableCollection<RibbonItem> Items { get; } = new ObservableCollection<RibbonItem>();
    }

    public partial class RibbonListButton : RibbonItem
    {
        public ObservableCollection<RibbonItem> Items { get; } = new ObservableCollection<RibbonItem>();
    }

    public partial class RibbonSplitButton : RibbonListButton
    {
    }

    public partial class RibbonToolTip
    {
        private object expandedImage;
        public string Title { get; set; }
        public object Content { get; set; }
        public object ExpandedContent { get; set; }
        public ImageSource ExpandedImage { get => (ImageSource)expandedImage; set => expandedImage = value; }
        public Uri ExpandedVideo { get; set; }
    }

    public partial class UIElementActivatedEventArgs : EventArgs
    {
        public RibbonItem Item { get; set; }
    }
}

namespace Autodesk.Internal.Windows
{
    public enum RibbonHostEventTargets { None, Item, SubMenu }

    public partial class HostEventArgs : EventArgs
    {
        public RibbonHostEventTargets Target { get; set; }
    }

    public partial class RibbonItemExecutedEventArgs : EventArgs
    {
        public Autodesk.Windows.RibbonItem Item { get; set; }
    }
}
