/*
 * Asks how sprinklers join the pipe and keeps the answer in two public fields for the caller to
 * read once the dialog has closed. The FormClosing handler checks the input and copies it into the
 * fields, so the fields change only when the dialog closes with OK and the offset can be parsed.
 */
using System;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 喷头与配水管连接方式：T形，或过渡方式1（支管相对主管的偏移，单位 m）。
    /// </summary>
    public class SprinklerConnTypeSetForm : Form
    {
        public string connType = "T形";
        /// <summary>
        /// Only the transition option writes this value, so choosing T形 keeps the previous one (0.1
        /// at start).
        /// </summary>
        public double dMainBranchPipeOffset = 0.1;

        private RadioButton rbTee = new RadioButton { Text = "T形", Checked = true, Left = 12, Top = 12, Width = 200 };
        private RadioButton rbTransition = new RadioButton { Text = "过渡方式1", Left = 12, Top = 40, Width = 200 };
        private TextBox tbOffset = new TextBox { Text = "0.1", Left = 32, Top = 68, Width = 80 };

        public SprinklerConnTypeSetForm()
        {
            Text = "喷头连接方式";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(230, 140);
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Left = 40, Top = 104 };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Left = 125, Top = 104 };
            Controls.AddRange(new Control[] { rbTee, rbTransition, tbOffset, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosing += OnFormClosing;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, Esc or the title bar's close button leave both fields as they were.
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            double offset;
            // The offset text is checked only for the transition option; if it can't be parsed,
            // the close is cancelled and the dialog stays open.
            if (rbTransition.Checked && !double.TryParse(tbOffset.Text, out offset))
            {
                MessageBox.Show("请输入偏移值");
                e.Cancel = true;
                return;
            }
            connType = rbTee.Checked ? rbTee.Text : rbTransition.Text;
            if (rbTransition.Checked)
            {
                // The text parsed above, so this Parse succeeds; "0.15" gives 0.15.
                dMainBranchPipeOffset = double.Parse(tbOffset.Text);
            }
        }
    }
}
