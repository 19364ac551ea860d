using System.Drawing;
using System.Windows.Forms;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Asks whether a raise/lower or offset that cannot be built as asked is to be tried again the
    /// other way: shows the message; OK answers yes, Cancel no.
    /// </summary>
    public class FormPYSJWrong : HYBaseForm
    {
        public FormPYSJWrong(string message)
        {
            Label label = new Label();
            label.Text = message;
            label.Location = new Point(12, 12);
            label.Size = new Size(300, 60);
            Button ok = new Button();
            ok.Text = "确定";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(146, 80);
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(232, 80);
            this.ClientSize = new Size(324, 115);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.Add(label);
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
        }
    }
}
