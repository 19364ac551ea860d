/*
 * Loads the flexible-joint choice and length from HVACUserSetting when built and shows them in a
 * fixed dialog. A valid OK writes both values back in the order they were read, then closes the
 * dialog with OK. Callers read UseFlexDuct and dFlexLength afterwards; on Cancel these keep the
 * loaded values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.DataModel;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 弹性接头设置: asked once by HYDuctConnectEquimentBatch. Whether flexible joints are placed
    /// between equipment and ducts, and their length (mm); both are kept in the user settings
    /// (GetDuctConnectEquimentBatchText: use, length).
    /// </summary>
    public class UseFlexConnect : System.Windows.Forms.Form
    {
        public bool UseFlexDuct;
        public double dFlexLength = 200;

        private CheckBox useBox;
        private TextBox lengthBox;
        private HVACUserSetting userSetting = new HVACUserSetting();

        public UseFlexConnect()
        {
            string[] saved = userSetting.GetDuctConnectEquimentBatchText();
            // A saved flag that does not parse as a bool leaves UseFlexDuct false.
            bool.TryParse(saved[0], out UseFlexDuct);
            double length;
            // A saved length that does not parse keeps the default 200.
            if (double.TryParse(saved[1], out length))
            {
                dFlexLength = length;
            }
            this.Text = "弹性接头";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(240, 96);
            useBox = new CheckBox { Text = "使用弹性接头", Checked = UseFlexDuct, Bounds = new Rectangle(10, 8, 200, 22) };
            Label label = new Label { Text = "长度(mm):", Bounds = new Rectangle(10, 38, 80, 22) };
            // Shown with the current culture, the same one Ok_Click parses with, so the text the
            // user sees reads back as the same number.
            lengthBox = new TextBox { Text = dFlexLength.ToString(), Bounds = new Rectangle(96, 36, 130, 22) };
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Bounds = new Rectangle(60, 66, 80, 26) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(146, 66, 80, 26) };
            ok.Click += Ok_Click;
            this.Controls.AddRange(new Control[] { useBox, label, lengthBox, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            double length;
            // Rejects text that is not a number and any value not above zero, e.g. "0" or "-5".
            if (!double.TryParse(lengthBox.Text, out length) || length <= 0)
            {
                MessageBox.Show("请输入大于0的长度！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Without this, the OK button's DialogResult would close the dialog on invalid
                // input.
                this.DialogResult = DialogResult.None;
                return;
            }
            UseFlexDuct = useBox.Checked;
            dFlexLength = length;
            userSetting.WriteDuctConnectEquimentBatchText(new[] { UseFlexDuct.ToString(), dFlexLength.ToString() });
        }
    }
}
