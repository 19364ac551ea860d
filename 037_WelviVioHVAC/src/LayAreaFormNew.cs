/*
 * Builds in code a small modal dialog with three stacked layout buttons and a cancel button. Each
 * layout button opens its own parameter dialog and passes it the shared user setting and the same
 * device name. Only if that dialog answers OK are its parameter objects copied into this form's
 * public fields, and this form then closes with OK, with connectType naming the button chosen.
 * Cancelling an inner dialog leaves this one open for another choice. Callers read connectType to
 * know which parameter field has been filled.
 */
using System.Windows.Forms;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Chooses how devices are laid out: along a line, over a rectangular area or offset from a
    /// centre line. Each choice opens its parameter form; on its OK this form answers the choice
    /// (connectType: UserInterfaceTextCn.Length, Circle or Blank) and that form's parameters.
    /// </summary>
    public class LayAreaFormNew : Form
    {
        /// <summary>
        /// Empty until a choice completes; afterwards it holds one of the three UserInterfaceTextCn
        /// texts that are also shown on the buttons.
        /// </summary>
        public string connectType = "";
        public LayLineParameter layLineParameter;
        public LayAreaParameter layRectParameter;
        /// <summary>
        /// Set only by the area choice, together with layRectParameter.
        /// </summary>
        public RectLayParamers rectLayParas;
        public LayMidParameter layMidParameter;

        private readonly HVACUserSetting userSetting;
        private const string DeviceName = "设备";

        public LayAreaFormNew(HVACUserSetting userSetting)
        {
            this.userSetting = userSetting;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.Add(NewButton(UserInterfaceTextCn.Length, LayLine));
            panel.Controls.Add(NewButton(UserInterfaceTextCn.Circle, LayRect));
            panel.Controls.Add(NewButton(UserInterfaceTextCn.Blank, LayMid));
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Width = 150 };
            panel.Controls.Add(btnCancel);
            this.Controls.Add(panel);
            this.CancelButton = btnCancel;
            this.Text = "布置方式";
            // A width of 170 leaves room for the 150-wide buttons, and all four buttons stack
            // top-down.
            this.ClientSize = new System.Drawing.Size(170, 140);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Icon = Resource.WelviVioIcon;
            new HYProcessTools().ShowInTaskbarChange(this);
        }

        private Button NewButton(string text, System.EventHandler click)
        {
            Button button = new Button { Text = text, Width = 150 };
            button.Click += click;
            return button;
        }

        private void LayLine(object sender, System.EventArgs e)
        {
            LayAirTerminalLineForm form = new LayAirTerminalLineForm(userSetting, DeviceName);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                this.layLineParameter = form.layLineParameter;
                Done(UserInterfaceTextCn.Length);
            }
        }

        private void LayRect(object sender, System.EventArgs e)
        {
            LayAirTerminalAreaForm form = new LayAirTerminalAreaForm(userSetting, DeviceName);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                this.layRectParameter = form.layAreaParameter;
                this.rectLayParas = form.rectLayParas;
                Done(UserInterfaceTextCn.Circle);
            }
        }

        private void LayMid(object sender, System.EventArgs e)
        {
            LayAirTerminalMidForm form = new LayAirTerminalMidForm(userSetting, DeviceName);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                this.layMidParameter = form.layMidParameter;
                Done(UserInterfaceTextCn.Blank);
            }
        }

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it and makes ShowDialog
        /// return OK, so each handler copies its parameters before calling this.
        /// </summary>
        private void Done(string type)
        {
            this.connectType = type;
            this.DialogResult = DialogResult.OK;
        }
    }
}
