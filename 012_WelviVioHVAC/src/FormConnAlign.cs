/*
 * Dialog for choosing left, center or right alignment of pipe size connections. On load it reads
 * the stored terminal alignment from a user settings object and checks the matching radio button.
 * On OK it maps the checked button to 0, 1 or 2, writes that value back to the settings, exposes
 * it through AlignType and closes with OK.
 */
using System;
using System.Windows.Forms;
using WelviVio.LIB;
using WelviVio.DataModel;
using WelviVio.LIB.HYControls;

namespace WelviVio.HVAC
{
    public partial class FormConnAlign : Form
    {
        private int _AlignType;
        HVACUserSetting setting;
        public int AlignType
        {
            get { return _AlignType; }
            set { _AlignType = value; }
        }
        public FormConnAlign()
        {
            setting =new  HVACUserSetting();
            InitializeComponent();
            new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
            this.Icon = Resource.WelviVioIcon;
        }

       

        private void FormConnAlign_Load(object sender, EventArgs e)
        {
            UpdateChose();
        }



        private void btnOk_Click(object sender, EventArgs e)
        {
            // If no button is checked, AlignType keeps its previous value, which is 0 by default.
            if (rBtnLeft.Checked) { AlignType = 0; }
            else if (rBtnCenter.Checked) { AlignType = 1; }
            else if (rBtnRight.Checked) { AlignType = 2; }
            UpdateSetting();
            this.DialogResult = DialogResult.OK;
        }
        private void UpdateSetting()
        {
            setting.WriteTerminalAlignType(AlignType.ToString());
        }
        private void UpdateChose()
        {
            string typeStr = setting.GetTerminalAlignType();
            // Any stored value other than "0" or "2", including an empty one, selects center.
            if (typeStr == 0.ToString())
            {
                rBtnLeft.Checked = true;
            }
            else if (typeStr == 2.ToString())
            {
                rBtnRight.Checked = true;
            }
            else
            {
                rBtnCenter.Checked = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
