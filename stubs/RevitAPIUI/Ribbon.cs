// Stands in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI ribbon classes): the ribbon items an
// add-in creates are kept in memory, so that the example host can list the tabs, panels and
// buttons it registered. Images are kept as given; WPF itself is not run here.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public enum RibbonItemType { PushButton, PulldownButton, SplitButton, RadioButtonGroup, ToggleButton, ComboBox, ComboBoxMember, TextBox }

    public abstract partial class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }
        public string Name { get; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
    }

    public abstract partial class ButtonData : RibbonItemData
    {
        internal object image, largeImage;
        protected ButtonData(string name, string text) : base(name) { Text = text; }
        public ImageSource Image { get => (ImageSource)image; set => image = value; }
        public ImageSource LargeImage { get => (ImageSource)largeImage; set => largeImage = value; }
    }

    public partial class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }
    }

    public partial class ToggleButtonData : PushButtonData
    {
        public ToggleButtonData(string name, string text, string assemblyName, string className) : base(name, text, assemblyName, className) { }
    }

    public partial class SplitButtonData : ButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
    }

    public partial class TextBoxData : RibbonItemData
    {
        public TextBoxData(string name) : base(name) { }
    }

    public partial class ComboBoxData : RibbonItemData
    {
        public ComboBoxData(string name) : base(name) { }
    }

    public partial class RadioButtonGroupData : RibbonItemData
    {
        public RadioButtonGroupData(string name) : base(name) { }
    }

    public partial class ComboBoxMemberData : RibbonItemData
    {
        internal object image;
        public ComboBoxMemberData(string name, string text) : base(name) { Text = text; }
        public ImageSource Image { get => (ImageSource)image; set => image = value; }
    }

    public abstract partial class RibbonItem
    {
        internal RibbonItem(RibbonItemData data, RibbonItemType type)
        {
            Name = data.Name;
            ItemText = data.Text;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
            ItemType = type;
        }
        public string Name { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public RibbonItemType ItemType { get; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;

        public override string ToString() => ItemType + " " + Name + " \"" + ItemText + "\"";
    }

    public partial class RibbonButton : RibbonItem
    {
        internal object image, largeImage;
        internal RibbonButton(ButtonData data, RibbonItemType type) : base(data, type)
        {
            image = data.image;
            largeImage = data.largeImage;
        }
        public ImageSource Image { get => (ImageSource)image; set => image = value; }
        public ImageSource LargeImage { get => (ImageSource)largeImage; set => largeImage = value; }
    }

    public partial class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data, RibbonItemType type = RibbonItemType.PushButton) : base(data, type)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }
        public string AssemblyName { get; }
        public string ClassName { get; }

        public override string ToString() => base.ToString() + " -> " + ClassName + " in " + AssemblyName;
    }

    public partial class ToggleButton : PushButton
    {
        internal ToggleButton(ToggleButtonData data) : base(data, RibbonItemType.ToggleButton) { }
    }

    public partial class SplitButton : RibbonButton
    {
        private readonly List<PushButton> buttons = new List<PushButton>();
        internal SplitButton(SplitButtonData data) : base(data, RibbonItemType.SplitButton) { }
        public PushButton AddPushButton(PushButtonData data)
        {
            var button = new PushButton(data);
            buttons.Add(button);
            return button;
        }
        public IList<PushButton> GetItems() => buttons;
    }

    public partial class TextBox : RibbonItem
    {
        internal object image;
        internal TextBox(TextBoxData data) : base(data, RibbonItemType.TextBox) { }
        public object Value { get; set; }
        public ImageSource Image { get => (ImageSource)image; set => image = value; }
        public bool ShowImageAsButton { get; set; }
    }

    public partial class ComboBoxMember : RibbonItem
    {
        internal object image;
        internal ComboBoxMember(ComboBoxMemberData data) : base(data, RibbonItemType.ComboBoxMember) { image = data.image; }
        public ImageSource Image { get => (ImageSource)image; set => image = value; }
    }

    public partial class ComboBox : RibbonItem
    {
        private readonly List<ComboBoxMember> members = new List<ComboBoxMember>();
        internal ComboBox(ComboBoxData data) : base(data, RibbonItemType.ComboBox) { }
        public ComboBoxMember Current { get; set; }
        public ComboBoxMember AddItem(ComboBoxMemberData data)
        {
            var member = new ComboBoxMember(data);
            members.Add(member);
            if (Current == null) Current = member;
            return member;
        }
        public IList<ComboBoxMember> GetItems() => members;
    }

    public partial class RadioButtonGroup : RibbonItem
    {
        private readonly List<ToggleButton> buttons = new List<ToggleButton>();
        internal RadioButtonGroup(RadioButtonGroupData data) : base(data, RibbonItemType.RadioButtonGroup) { }
        public ToggleButton AddItem(ToggleButtonData data)
        {
            var button = new ToggleButton(data);
            buttons.Add(button);
            return button;
        }
        public IList<ToggleButton> GetItems() => buttons;
    }

    public partial class RibbonPanel
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();
        internal RibbonPanel(string tabName, string name) { TabName = tabName; Name = name; }
        public string Name { get; set; }
        public string Title { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        internal string TabName { get; }
        internal int SeparatorCount { get; private set; }
        internal bool HasSlideOut { get; private set; }

        /// <summary>
        /// Revit's panel throws an ArgumentException when an item of the same name is already on
        /// it, but this stub adds the duplicate without a check.
        /// </summary>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            var item = Create(itemData);
            items.Add(item);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) => AddStacked(item1, item2);

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) => AddStacked(item1, item2, item3);

        private IList<RibbonItem> AddStacked(params RibbonItemData[] datas)
        {
            var created = datas.Select(Create).ToList();
            items.AddRange(created);
            return created;
        }

        /// <summary>
        /// Revit places each separator after the items added so far, but this stub only counts
        /// separators, so where they fall among the items is not kept.
        /// </summary>
        public void AddSeparator() => SeparatorCount++;

        public void AddSlideOut() => HasSlideOut = true;

        public IList<RibbonItem> GetItems() => items;

        private static RibbonItem Create(RibbonItemData data)
        {
            switch (data)
            {
                case ToggleButtonData toggle: return new ToggleButton(toggle);
                case PushButtonData push: return new PushButton(push);
                case SplitButtonData split: return new SplitButton(split);
                case TextBoxData text: return new TextBox(text);
                case ComboBoxData combo: return new ComboBox(combo);
                case RadioButtonGroupData radio: return new RadioButtonGroup(radio);
                default: throw new System.ArgumentException("Unsupported ribbon item data.");
            }
        }
    }
}
