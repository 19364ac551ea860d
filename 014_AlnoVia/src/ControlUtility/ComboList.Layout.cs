namespace AlnoVia.ControlUtility
{
    /// <summary>
    /// The control's layout, which its XAML (not shipped) would make: one combo box filling the control.
    /// </summary>
    public partial class ComboList
    {
        private System.Windows.Controls.ComboBox cmbType;

        private void InitializeComponent()
        {
            cmbType = new System.Windows.Controls.ComboBox();
            cmbType.SelectionChanged += ComboBox_SelectionChanged;
            Content = cmbType;
        }
    }
}
