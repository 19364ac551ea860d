/*
 * Builds in code a dialog whose property grid shows the given HYPropertys rows, with a close
 * button below the grid.
 */
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    /// <summary>Shows a family type's parameters (HYPropertys) in a read-only property grid.</summary>
    public class ParameterDisplayForm : Form
    {
        private PropertyGrid propertyGrid;
        private Button btnClose;

        public ParameterDisplayForm(HYPropertys propertys)
        {
            propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = propertys };
            btnClose = new Button { Text = "关闭", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // The grid is added before the button because docking lays out later-added controls
            // first, so the button takes the bottom strip and the grid fills the rest.
            Controls.Add(propertyGrid);
            Controls.Add(btnClose);
            AcceptButton = btnClose;
            Text = "参数";
            ClientSize = new System.Drawing.Size(320, 400);
            StartPosition = FormStartPosition.CenterScreen;
            Icon = LIB.Resource.WelviVioIcon;
            new LIB.HYProcessTools().ShowInTaskbarChange(this);
        }
    }
}
