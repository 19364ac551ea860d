/*
 * A dialog for choosing how ducts are aligned (middle, top, bottom or none), whether a user-given
 * height applies, and what that height is. The constructor reads the stored choice from
 * HVACUserSetting and puts it into the controls through setUI. The radio and checkbox handlers
 * then keep the checkbox and height box enabled only when they apply. On confirm, the choice is
 * written back as a three-string array and exposed through the public fields, with the height
 * converted to feet.
 */
using System;
using System.Windows.Forms;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using WelviVio.DataModel;

namespace WelviVio.HVAC
{
    ///<summary>
    ///对齐ui
    ///</summary>
    public partial class AlignmentForm : Form
    {
        /// <summary>
        /// Key of the chosen alignment: "Middle", "Top", "Bottom" or "NoUserData". It starts as
        /// "Middle" and is reassigned in OnClicked_Confirm.
        /// </summary>
        public string alignmentType;
        private HVACUserSetting userSet;
        /// <summary>
        /// Mirrors chbUserData. It is set in chbUserData_CheckedChanged and in the constructor's
        /// NoUserData branch.
        /// </summary>
        public bool isUserDate;
        /// <summary>
        /// Height in feet, set in OnClicked_Confirm from the millimetre text in tbHeight.
        /// </summary>
        public double height;
        #region 组件
        private RadioButton rbNoUserData;
        private Button btnConfirm;
        private Button btnCancel;
        private Label label1;
        private WelviVio.Controls.HYTextBox tbHeight;
        private RadioButton rbTop;
        private RadioButton rbMid;
        private RadioButton rbBottom;
        private CheckBox chbUserData;
        private HYGroupBoxBlackSide hyGpAlign;
        #endregion
        /// <summary>
        /// InitializeComponent must run before setUI, because setUI reads and sets the controls it
        /// creates. Setting chbUserData.Checked inside setUI raises chbUserData_CheckedChanged, and
        /// that is how isUserDate becomes true at load.
        /// </summary>
        public AlignmentForm()
        {
            alignmentType = "Middle";
            userSet = new HVACUserSetting();
            this.InitializeComponent();
            Icon = Resource.WelviVioIcon;
            setUI();
            new HYProcessTools().ShowInTaskbarChange(this);
            // When the stored choice is NoUserData, the checkbox is cleared and locked, so no
            // height can be entered.
            if (rbNoUserData.Checked)
            {
                chbUserData.Checked = false;
                isUserDate = false;
                chbUserData.Enabled = false;
                tbHeight.Enabled = false;
            }
        }
        //设置界面
        private void setUI()
        {
            tbHeight.Enabled = false;
            // Index 0 holds the alignment key, index 1 holds "True" or "False" for the checkbox,
            // and index 2 holds the height text. OnClicked_Confirm writes the same layout back.
            var alignTypeText = userSet.GetDuctAlignTypeText(true);
            var alignType = alignTypeText[0];
            if ("Middle" == alignType)
            {
                rbMid.Checked = true;
                if (alignTypeText[1] == "True")
                {
                    chbUserData.Enabled = true;
                    chbUserData.Checked = true;
                    if (chbUserData.Checked)
                    {
                        tbHeight.Enabled = true;
                    }
                }
                else
                {
                    chbUserData.Checked = false;
                }
            }
            else if ("Top" == alignType)
            {
                // The stored "Top" selects rbBottom, and "Bottom" below selects rbTop.
                // OnClicked_Confirm maps them back the same way, so both places must change
                // together.
                rbBottom.Checked = true;
                if (alignTypeText[1] == "True")
                {
                    chbUserData.Enabled = true;
                    chbUserData.Checked = true;
                    if (chbUserData.Checked)
                    {
                        tbHeight.Enabled = true;
                    }
                }
                else
                {
                    chbUserData.Checked = false;
                }
            }
            else if ("Bottom" == alignType)
            {
                rbTop.Checked = true;
                if (alignTypeText[1] == "True")
                {
                    chbUserData.Enabled = true;
                    chbUserData.Checked = true;
                    if (chbUserData.Checked)
                    {
                        tbHeight.Enabled = true;
                    }
                }
                else
                {
                    chbUserData.Checked = false;
                }
            }
            else if ("NoUserData" == alignType)
            {
                rbNoUserData.Checked = true;
                chbUserData.Enabled = false;
                tbHeight.Enabled = false;
            }

            // The stored height is shown even when the box stays disabled; for example, NoUserData
            // with "150" still displays 150.
            if (alignTypeText[2] != "")
            {
                tbHeight.Text = alignTypeText[2];
            }
        }

        /// <summary>
        /// 确认
        /// </summary>
        private void OnClicked_Confirm(object sender, EventArgs e)
        {
            // Slot 2 is left null when the height box is empty, because it is filled only for
            // non-empty text.
            var txt = new string[3];
            if (rbMid.Checked)
            {
                alignmentType = "Middle";
            }
            else if (rbBottom.Checked)
            {
                alignmentType = "Top";
            }
            else if (rbTop.Checked)
            {
                alignmentType = "Bottom";
            }
            else if (rbNoUserData.Checked)
            {
                alignmentType = "NoUserData";
            }

            if (chbUserData.Checked)
            {
                txt[1] = "True";
            }
            else
            {
                txt[1] = "False";
            }
            if (tbHeight.Text!="")
            {
                txt[2] = tbHeight.Text;
            }
            txt[0] = alignmentType;
            // Divides by 304.8 mm per foot, e.g. 150 mm becomes 0.492 ft. An empty box gives zero;
            // a non-numeric box throws here before the settings are written.
            height = tbHeight.Text != "" ? double.Parse(tbHeight.Text)/304.8 : 0;
            userSet.WriteDuctAlignTypeText(txt);
            // Setting DialogResult to OK closes the modal dialog. Cancel gets its result from the
            // button's own DialogResult instead.
            this.DialogResult = DialogResult.OK;
        }
        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }
        private void chbUserData_CheckedChanged(object sender, EventArgs e)
        {
            if (chbUserData.Checked)
            {
                isUserDate = true;
                tbHeight.Enabled = true;
            }
            else
            {
                isUserDate = false;
                tbHeight.Enabled = false;
            }
        }

        private void rbTop_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTop.Checked)
            {
                chbUserData.Enabled = true;
                if (chbUserData.Checked)
                {
                    tbHeight.Enabled = true;
                }
            }
        }

        private void rbNoUserData_CheckedChanged(object sender, EventArgs e)
        {
            // Leaving NoUserData re-enables the checkbox, and re-enables the height box only if
            // the checkbox was already ticked.
            if (rbNoUserData.Checked)
            {
                chbUserData.Enabled = false;
                tbHeight.Enabled = false;
            }
            else
            {
                chbUserData.Enabled = true;
                if (chbUserData.Checked)
                {
                    tbHeight.Enabled = true;
                }
            }
        }

        private void rbMid_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTop.Checked)
            {
                chbUserData.Enabled = true;
                if (chbUserData.Checked)
                {
                    tbHeight.Enabled = true;
                }
            }
        }

        private void rbBottom_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTop.Checked)
            {
                chbUserData.Enabled = true;
                if (chbUserData.Checked)
                {
                    tbHeight.Enabled = true;
                }
            }
        }

        private void AlignmentForm_Load(object sender, EventArgs e)
        {

        }
    }
}
