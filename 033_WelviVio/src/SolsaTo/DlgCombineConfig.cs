/*
 * Shows a fixed-size form whose two number boxes and check box hold the merge settings, which the
 * caller reads through Size, Length and IsBox after the dialog closes; until changed they keep
 * 300, 50 and checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolsaTo
{
    /// <summary>
    /// Settings of the opening merge (DbOpeningBase.Combine): the distance within which openings merge,
    /// the extra length round the merged opening (mm) and whether the merged opening is a box.
    /// </summary>
    public class DlgCombineConfig : Form
    {
        /// <summary>
        /// NumericUpDown's default Minimum and DecimalPlaces of 0 keep both values whole numbers
        /// from 0 to 100000.
        /// </summary>
        private readonly NumericUpDown m_numSize = new NumericUpDown { Maximum = 100000, Value = 300 };
        private readonly NumericUpDown m_numLength = new NumericUpDown { Maximum = 100000, Value = 50 };
        private readonly CheckBox m_chkBox = new CheckBox { Text = "合并为方洞", Checked = true };

        public DlgCombineConfig()
        {
            Text = "合并开洞";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(260, 140);
            Controls.Add(new Label { Text = "合并距离(mm)", Bounds = new Rectangle(10, 12, 100, 20) });
            m_numSize.SetBounds(120, 10, 120, 22);
            Controls.Add(new Label { Text = "外扩长度(mm)", Bounds = new Rectangle(10, 42, 100, 20) });
            m_numLength.SetBounds(120, 40, 120, 22);
            m_chkBox.SetBounds(10, 70, 200, 22);
            // Setting DialogResult on the buttons closes the modal dialog and makes ShowDialog
            // return OK or Cancel without click handlers.
            Button btnOk = new Button { Text = "确定", Bounds = new Rectangle(80, 105, 75, 25), DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "取消", Bounds = new Rectangle(165, 105, 75, 25), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { m_numSize, m_numLength, m_chkBox, btnOk, btnCancel });
            // Enter and Esc press these same two buttons.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// `new` hides Form.Size, so code holding this object as a Form reads the window size, not
        /// the merge distance.
        /// </summary>
        public new double Size
        {
            get { return Convert.ToDouble(m_numSize.Value); }
        }

        public double Length
        {
            get { return Convert.ToDouble(m_numLength.Value); }
        }

        public bool IsBox
        {
            get { return m_chkBox.Checked; }
        }
    }
}
