using System.Drawing;
using System.Windows.Forms;

namespace SystemDiagramNew
{
    /// <summary>
    /// The small modeless window of 管线标高标注: where the elevation label goes (nearest inside,
    /// nearest outside, or at the picked point). It stays open while pipes are picked, and
    /// TheLabelType is read at every pick.
    /// </summary>
    public class LabelPipeElevationForm : Form
    {
        private readonly RadioButton nearInsideRadio;
        private readonly RadioButton nearExternalRadio;
        private readonly RadioButton selectPointRadio;

        public LabelPipeElevationForm()
        {
            Text = "标注标高";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(180, 90);
            nearInsideRadio = new RadioButton { Text = "最近内侧", Location = new Point(12, 8), AutoSize = true, Checked = true };
            nearExternalRadio = new RadioButton { Text = "最近外侧", Location = new Point(12, 34), AutoSize = true };
            selectPointRadio = new RadioButton { Text = "选中点", Location = new Point(12, 60), AutoSize = true };
            Controls.Add(nearInsideRadio);
            Controls.Add(nearExternalRadio);
            Controls.Add(selectPointRadio);
        }

        /// <summary>The chosen place as a DrawingKit.LabelType value.</summary>
        public int TheLabelType()
        {
            if (nearExternalRadio.Checked)
                return (int)DrawingKit.LabelType.LT_NearExternal;
            if (selectPointRadio.Checked)
                return (int)DrawingKit.LabelType.LT_SelectPoint;
            return (int)DrawingKit.LabelType.LT_NearInside;
        }
    }
}
