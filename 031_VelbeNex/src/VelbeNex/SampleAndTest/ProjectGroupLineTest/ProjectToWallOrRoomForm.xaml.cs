/*
 * Dialog that chooses between wall and room boundaries. IfWall starts as true and is set from the
 * wall control's checked state when Confirm runs.
 */
using System.Windows;

namespace VelbeNex.SampleAndTest.ProjectGroupLineTest
{
    /// <summary>
    /// ProjectToWallOrRoomForm.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectToWallOrRoomForm : Window
    {
        #region Properties
        public bool IfWall { get; set; } = true;
        #endregion
        #region Methods
        public ProjectToWallOrRoomForm()
        {
            InitializeComponent();
        }
        private void Confirm(object sender, RoutedEventArgs e)
        {
            IfWall = wall.IsChecked.Value;
            // Setting DialogResult closes a window opened with ShowDialog and makes ShowDialog
            // return true.
            DialogResult = true;
        }
        #endregion
    }
}
