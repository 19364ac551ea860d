/*
 * Dialog that collects row and column counts and four edge distances for laying mid-layer
 * sprinklers. On Load it fills the boxes from the saved user settings. OK checks that no box is
 * blank, parses them into layMidParameter, writes that back to the settings and closes with
 * DialogResult.OK. Cancel closes without saving.
 */
using WelviVio.DataModel;
using WelviVio.LIB;
using System;
using System.Windows.Forms;

#pragma warning disable IDE1006

namespace WelviVio.HVAC
{
    /// <summary>
    /// 布置喷淋中间层点位的参数形窗
    /// </summary>
    public partial class LaySprinklersMidForm : Form
    {
        /// <summary>
        /// 用户设置    
        /// </summary>
        HVACUserSetting userSetting;

        /// <summary>
        /// 布置中间层喷头参数
        /// </summary>
        public LayMidParameter layMidParameter;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="userSetting">用户设置</param>
        public LaySprinklersMidForm(HVACUserSetting userSetting)
        {
            // Created before InitializeComponent so the public field is never null, even if read
            // before Load replaces it.
            this.layMidParameter = new LayMidParameter();
            InitializeComponent();

            HYProcessTools progressService = new HYProcessTools();
            progressService.ShowInTaskbarChange(this);
            // getLanSetIni and LanSetFun both use this, so it must be set before the form loads.
            this.userSetting = userSetting;
        }

        /// <summary>
        /// 确定
        /// </summary>
        void btnOK_Click(object e,EventArgs o)
        {
            // Only blank boxes are rejected here. The form stays open with DialogResult unset, so
            // the user can correct the input.
            if ((this.txtRowCount.Text.Trim() == "") || (this.txtColCount.Text.Trim() == "") || (this.txtTopDistance.Text.Trim() == "") || (this.txtBottomDistance.Text.Trim() == "") || (this.txtLeftDistance.Text.Trim() == "") || (this.txtRightDistance.Text.Trim() == ""))
            {
                MessageBox.Show("错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            else
            {
                // Counts are parsed as integers and distances as doubles. The designer sets the
                // count boxes to integer input (1–100) and the distance boxes to decimal input.
                layMidParameter.RowCount = Convert.ToInt32(this.txtRowCount.Text.Trim());
                layMidParameter.ColCount = Convert.ToInt32(this.txtColCount.Text.Trim());
                layMidParameter.TopDistance = Convert.ToDouble(this.txtTopDistance.Text.Trim());
                layMidParameter.BottomDistance = Convert.ToDouble(this.txtBottomDistance.Text.Trim());
                layMidParameter.LeftDistance = Convert.ToDouble(this.txtLeftDistance.Text.Trim());
                layMidParameter.RightDistance = Convert.ToDouble(this.txtRightDistance.Text.Trim());
                // Saved before DialogResult is set, so the stored settings match what the caller
                // then reads from layMidParameter.
                LanSetFun();
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        void btnCancel_Click(object e, EventArgs o)
        {
            // Nothing is written, so the saved settings stay unchanged.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 设置默认值
        /// </summary>
        void LaySprinklersMidForm_Load(object e, EventArgs o)
        {
            getLanSetIni();
        }

        /// <summary>
        /// 获取配置文件数据
        /// </summary>
        void getLanSetIni()
        {
            // Replaces the constructor's instance. The values are shown through ToString, and
            // btnOK_Click parses that text back.
            layMidParameter = userSetting.GetLaySprinklersMid();
            this.txtRowCount.Text = layMidParameter.RowCount.ToString();
            this.txtColCount.Text = layMidParameter.ColCount.ToString();
            this.txtTopDistance.Text = layMidParameter.TopDistance.ToString();
            this.txtBottomDistance.Text = layMidParameter.BottomDistance.ToString();
            this.txtLeftDistance.Text = layMidParameter.LeftDistance.ToString();
            this.txtRightDistance.Text = layMidParameter.RightDistance.ToString();
        }

        /// <summary>
        /// 写INI文件
        /// </summary>
        void LanSetFun()
        {
            userSetting.WriteLaySprinklersMid(layMidParameter);
        }
    }
}
