using System.Windows;
using System.Windows.Controls;

namespace VelbeNex.SampleAndTest.ProjectGroupLineTest
{
    /// <summary>
    /// What the XAML compiler makes of ProjectToWallOrRoomForm.xaml (the add-in is built without
    /// the WPF markup compiler): the same window, built in code.
    /// </summary>
    public partial class ProjectToWallOrRoomForm
    {
        internal RadioButton wall;

        internal RadioButton room;

        private void InitializeComponent()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            wall = new RadioButton { Name = "wall", Content = "墙", IsChecked = true, Margin = new Thickness(5) };
            room = new RadioButton { Name = "room", Content = "房间", Margin = new Thickness(5) };
            Button confirm = new Button { Content = "确定", Width = 75, Margin = new Thickness(5) };
            confirm.Click += Confirm;
            panel.Children.Add(wall);
            panel.Children.Add(room);
            panel.Children.Add(confirm);
            Content = panel;
        }
    }
}
