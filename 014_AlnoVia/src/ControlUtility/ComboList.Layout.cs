using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AlnoVia.ControlUtility
{
    /// <summary>
    /// The layout ComboList.xaml describes, built in code: the build compiles no XAML (WPF's markup compiler
    /// does not run here). A grid holding the combo box cmbType, whose items show their picture and catalog name.
    /// </summary>
    public partial class ComboList
    {
        private ComboBox cmbType;

        private void InitializeComponent()
        {
            FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
            image.SetBinding(Image.SourceProperty, new Binding("BmpFile"));
            image.SetBinding(WidthProperty, new Binding("BmpWidth"));
            image.SetBinding(HeightProperty, new Binding("BmpHeight"));
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("CatalogName"));
            text.SetBinding(TextBlock.FontSizeProperty, new Binding("FontSize"));
            text.SetBinding(TextBlock.FontWeightProperty, new Binding("FontWeight"));
            text.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.AppendChild(image);
            panel.AppendChild(text);

            cmbType = new ComboBox { ItemTemplate = new DataTemplate { VisualTree = panel } };
            cmbType.SelectionChanged += ComboBox_SelectionChanged;
            Grid grid = new Grid();
            grid.Children.Add(cmbType);
            Content = grid;
        }
    }
}
