/*
 * A dialog with three radio buttons that choose how protected ranges are gathered: by picking pipe
 * segments, by size in the current view, or by size across the whole model. All three buttons
 * share one handler, and callers read the recorded choice through SelectAddManner once OK has set
 * DialogResult.
 */
using Autodesk.Revit.UI;
using System;
using System.Windows.Forms;


namespace WelviVio.MEP
{
    public partial class ProtectRangeAddMannerForm : Form
    {
        /// <summary>
        /// 添加方式
        /// </summary>
        AddManner iSelectAM;

        public ProtectRangeAddMannerForm()
        {
            InitializeComponent();
            new LIB.HYProcessTools().ShowInTaskbarChange(this);
        }

        private void btnOk_Clicked(object obj, EventArgs e) => this.DialogResult = DialogResult.OK;

        private void btnCancel_Clicked(object obj, EventArgs e) => this.DialogResult = DialogResult.Cancel;

        public AddManner SelectAddManner
        {
            get => iSelectAM;
        }

        /// <summary>
        /// 选择添加管件方式
        /// </summary>
        private void btnAddAcManner_CheckedChanged(object sender, EventArgs e)
        {
            // The handler also runs for the button being unchecked, so it reads the current state
            // of all three; until one is checked, iSelectAM holds AddManner's default value.
            if (btnMAddAcManner.Checked)
            {
                iSelectAM = AddManner.ManualAdd;
            }
            else if (btnHCAddAcManner.Checked)
            {
                iSelectAM = AddManner.ActiveViewAutoAdd;
            }
            else if (btnAllAddAcManner.Checked)
            {
                iSelectAM = AddManner.AllModelAutoAdd;
            }
        }
    }
}
