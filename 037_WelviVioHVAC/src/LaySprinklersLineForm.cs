/*
 * Shows a dialog for laying sprinkler connecting lines in one of two modes: a line count with an
 * end-to-spacing ratio (LimitFlag 1), or a spacing with an edge distance (LimitFlag 2). On Load,
 * the stored LayLineParameter is read through HVACUserSetting and copied into the text boxes and
 * radio buttons. The radio handlers enable only the selected mode's inputs. Confirming parses
 * those inputs into the same object, writes it back and returns DialogResult.OK. Cancelling writes
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;

namespace WelviVio.HVAC
{
    public class LaySprinklersLineForm : Form
    {
        /// <summary>
        /// Reads and writes the stored settings. ReadXml and KeepTreeRootChange both use this same
        /// instance.
        /// </summary>
        HVACUserSetting sprinkerTreeSetting = new HVACUserSetting();
        /// <summary>
        /// Replaced by the stored copy on Load, so callers should read this field after the dialog
        /// closes, not hold the reference from before it was shown.
        /// </summary>
        public LayLineParameter layLineParameter = new LayLineParameter();

        private IContainer components = null;
        private RadioButton rBtnCount;
        private GroupBox grpSide;
        private GroupBox grpSideOffset;
        private HYTextBox tBxOffset;
        private Label lblOffset;
        private HYTextBox tBxDistance;
        private Label lblDistance;
        private RadioButton rBtnRatio;
        private GroupBox grpCount;
        private GroupBox grpRatio;
        private Label lblRatio;
        private HYTextBox tBxRatio;
        private HYTextBox tBxCount;
        private Label lblCount;
        private Button button1;
        private Button button2;

        public LaySprinklersLineForm()
        {
            InitializeComponent();
            HYProcessTools processTools = new HYProcessTools();
            processTools.ShowInTaskbarChange(this);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userSetting">用户设置</param>
        public LaySprinklersLineForm(DataModel.UserSetting userSetting)
        {
            //用户设置信息
            InitializeComponent();

            HYProcessTools processTools = new HYProcessTools();
            processTools.ShowInTaskbarChange(this);
        }

        /// <summary>
        /// 布线个数
        /// </summary>
        private void LimitFlagCount_Click(object sender, EventArgs e)
        {
            // The two radio buttons sit in different group boxes, so WinForms does not clear one
            // when the other is checked. Unchecking the other button here fires its own handler,
            // which disables that mode's inputs.
            if (rBtnCount.Checked)
            {
                rBtnRatio.Checked = false;
                showRationAndCount(true);
            }
            else
            {
                showRationAndCount(false);
            }

        }

        private void showRationAndCount(bool flag)
        {
            tBxCount.Enabled = flag;
            tBxRatio.Enabled = flag;
        }

        private void showDistenceAndOffset(bool flag)
        {
            tBxDistance.Enabled = flag;
            tBxOffset.Enabled = flag;
        }

        /// <summary>
        /// 布边
        /// </summary>
        private void LimitFlagRatio_Click(object sender, EventArgs e)
        {
            if (rBtnRatio.Checked)
            {
                rBtnCount.Checked = false;
                showDistenceAndOffset(true);
            }
            else
            {
                showDistenceAndOffset(false);
            }
        }

        /// <summary>
        /// The button's own DialogResult is Cancel, and WinForms applies it before raising Click.
        /// Setting OK at the end overrides it, so the dialog reports OK only after the save step
        /// runs.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            string strVal = "";
            if (rBtnCount.Checked)
            {

                layLineParameter.LimitFlag = 1;
                // Only the selected mode's fields are overwritten. The other mode's values stay as
                // loaded and are saved unchanged.
                layLineParameter.Count = Convert.ToInt32(tBxCount.Text.Trim());
                layLineParameter.Ratio = Convert.ToDouble(tBxRatio.Text.Trim());
                strVal = "";

            }
            else if (rBtnRatio.Checked)
            {
                layLineParameter.LimitFlag = 2;
                layLineParameter.Distance = Convert.ToDouble(tBxDistance.Text.Trim());
                layLineParameter.DistanceSide = Convert.ToDouble(tBxOffset.Text.Trim());
                strVal = "2";
            }

            KeepTreeRootChange(strVal);
            //关闭form
            DialogResult = DialogResult.OK;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void KeepTreeRootChange(string strValue)
        {
            sprinkerTreeSetting.WriteLaySprinklersLine(layLineParameter);
        }

        #region 初始化数据
        private void LaySprinklersLineForm_Load(object sender, EventArgs e)
        {
            ReadXml();
        }
        private void ReadXml()
        {
            layLineParameter = sprinkerTreeSetting.GetLaySprinklersLine();

            tBxCount.Text = layLineParameter.Count.ToString();
            tBxRatio.Text = layLineParameter.Ratio.ToString();
            tBxDistance.Text = layLineParameter.Distance.ToString();
            tBxOffset.Text = layLineParameter.DistanceSide.ToString();

            // Any flag other than 2, such as 1 or 0, falls back to count mode. Checking rBtnRatio
            // fires LimitFlagRatio_Click, which unchecks rBtnCount and so disables the count and
            // ratio boxes.
            if (layLineParameter.LimitFlag.ToString() == "2")
            {
                rBtnRatio.Checked = true;
                rBtnCount.Checked = false;
            }
            else
            {
                rBtnCount.Checked = true;
                rBtnRatio.Checked = false;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The count and ratio boxes start enabled and the distance and offset boxes start
        /// disabled, matching rBtnCount being checked by default. ReadXml's count branch relies on
        /// this, since re-checking an already checked button raises no CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LaySprinklersLineForm));
            rBtnCount = new RadioButton();
            grpSide = new HYGroupBoxBlackSide();
            grpSideOffset = new HYGroupBoxBlackSide();
            tBxOffset = new HYTextBox();
            lblOffset = new Label();
            tBxDistance = new HYTextBox();
            lblDistance = new Label();
            rBtnRatio = new RadioButton();
            grpCount = new HYGroupBoxBlackSide();
            grpRatio = new HYGroupBoxBlackSide();
            lblRatio = new Label();
            tBxRatio = new HYTextBox();
            tBxCount = new HYTextBox();
            lblCount = new Label();
            button1 = new Button();
            button2 = new Button();
            grpSide.SuspendLayout();
            grpSideOffset.SuspendLayout();
            grpCount.SuspendLayout();
            grpRatio.SuspendLayout();
            SuspendLayout();
            // 
            // rBtnCount
            // 
            rBtnCount.AutoSize = true;
            rBtnCount.Checked = true;
            rBtnCount.Location = new Point(8, 0);
            rBtnCount.Name = "rBtnCount";
            rBtnCount.Size = new Size(71, 16);
            rBtnCount.TabIndex = 1;
            rBtnCount.TabStop = true;
            rBtnCount.Text = "布线个数";
            rBtnCount.UseVisualStyleBackColor = true;
            rBtnCount.CheckedChanged += new EventHandler(LimitFlagCount_Click);
            // 
            // grpSide
            // 
            grpSide.Controls.Add(grpSideOffset);
            grpSide.Controls.Add(tBxDistance);
            grpSide.Controls.Add(lblDistance);
            grpSide.Controls.Add(rBtnRatio);
            grpSide.Location = new Point(166, 14);
            grpSide.Name = "grpSide";
            grpSide.Size = new Size(172, 137);
            grpSide.TabIndex = 2;
            grpSide.TabStop = false;
            grpSide.Text = "";
            // 
            // grpSideOffset
            // 
            grpSideOffset.Controls.Add(tBxOffset);
            grpSideOffset.Controls.Add(lblOffset);
            grpSideOffset.Location = new Point(6, 51);
            grpSideOffset.Name = "grpSideOffset";
            grpSideOffset.Size = new Size(158, 77);
            grpSideOffset.TabIndex = 8;
            grpSideOffset.TabStop = false;
            grpSideOffset.Text = "边距";
            // 
            // tBxOffset
            // 
            tBxOffset.Efficacious = -1;
            tBxOffset.Enabled = false;
            tBxOffset.ImeMode = ImeMode.Disable;
            tBxOffset.IsEmpty = false;
            tBxOffset.IsInt = NumberType.doubles;
            tBxOffset.IsNumber = InputSelection.number;
            tBxOffset.IsPositive = SymbolSelect.positive;
            tBxOffset.IsRemoveZero = true;
            tBxOffset.Location = new Point(67, 44);
            tBxOffset.MostValue = new MostValue(0d, 0d);
            tBxOffset.Name = "tBxOffset";
            tBxOffset.Prefix = "";
            tBxOffset.Size = new Size(80, 21);
            tBxOffset.TabIndex = 7;
            tBxOffset.Text = "0";
            // 
            // lblOffset
            // 
            lblOffset.AutoSize = true;
            lblOffset.Location = new Point(7, 48);
            lblOffset.Name = "lblOffset";
            lblOffset.Size = new Size(65, 12);
            lblOffset.TabIndex = 8;
            lblOffset.Text = "距边(mm):";
            // 
            // tBxDistance
            // 
            tBxDistance.Efficacious = -1;
            tBxDistance.Enabled = false;
            tBxDistance.ImeMode = ImeMode.Disable;
            tBxDistance.IsEmpty = false;
            tBxDistance.IsInt = NumberType.doubles;
            tBxDistance.IsNumber = InputSelection.number;
            tBxDistance.IsPositive = SymbolSelect.positive;
            tBxDistance.IsRemoveZero = true;
            tBxDistance.Location = new Point(73, 20);
            tBxDistance.MostValue = new MostValue(10d, 20000d);
            tBxDistance.Name = "tBxDistance";
            tBxDistance.Prefix = "";
            tBxDistance.Size = new Size(80, 21);
            tBxDistance.TabIndex = 5;
            tBxDistance.Text = "3000";
            // 
            // lblDistance
            // 
            lblDistance.AutoSize = true;
            lblDistance.Location = new Point(11, 24);
            lblDistance.Name = "lblDistance";
            lblDistance.Size = new Size(65, 12);
            lblDistance.TabIndex = 3;
            lblDistance.Text = "间距(mm):";
            // 
            // rBtnRatio
            // 
            rBtnRatio.AutoSize = true;
            rBtnRatio.Location = new Point(8, 0);
            rBtnRatio.Name = "rBtnRatio";
            rBtnRatio.Size = new Size(71, 16);
            rBtnRatio.TabIndex = 2;
            rBtnRatio.Text = "布边";
            rBtnRatio.UseVisualStyleBackColor = true;
            rBtnRatio.CheckedChanged += new EventHandler(LimitFlagRatio_Click);
            // 
            // grpCount
            // 
            grpCount.Controls.Add(grpRatio);
            grpCount.Controls.Add(tBxCount);
            grpCount.Controls.Add(rBtnCount);
            grpCount.Controls.Add(lblCount);
            grpCount.Location = new Point(9, 12);
            grpCount.Name = "grpCount";
            grpCount.Size = new Size(151, 137);
            grpCount.TabIndex = 1;
            grpCount.TabStop = false;
            grpCount.Text = "";
            // 
            // grpRatio
            // 
            grpRatio.Controls.Add(lblRatio);
            grpRatio.Controls.Add(tBxRatio);
            grpRatio.Location = new Point(6, 51);
            grpRatio.Name = "grpRatio";
            grpRatio.Size = new Size(139, 77);
            grpRatio.TabIndex = 6;
            grpRatio.TabStop = false;
            grpRatio.Text = "比例";
            // 
            // lblRatio
            // 
            lblRatio.AutoSize = true;
            lblRatio.Location = new Point(7, 23);
            lblRatio.Name = "lblRatio";
            lblRatio.Size = new Size(113, 12);
            lblRatio.TabIndex = 0;
            lblRatio.Text = "端距与间距之比:";
            // 
            // tBxRatio
            // 
            tBxRatio.Efficacious = -1;
            tBxRatio.ImeMode = ImeMode.Disable;
            tBxRatio.IsEmpty = false;
            tBxRatio.IsInt = NumberType.doubles;
            tBxRatio.IsNumber = InputSelection.number;
            tBxRatio.IsPositive = SymbolSelect.positive;
            tBxRatio.IsRemoveZero = true;
            tBxRatio.Location = new Point(9, 44);
            tBxRatio.MostValue = new MostValue(0d, 0d);
            tBxRatio.Name = "tBxRatio";
            tBxRatio.Prefix = "";
            tBxRatio.Size = new Size(119, 21);
            tBxRatio.TabIndex = 3;
            tBxRatio.Text = "0.5";
            // 
            // tBxCount
            // 
            tBxCount.Efficacious = -1;
            tBxCount.ImeMode = ImeMode.Disable;
            tBxCount.IsEmpty = false;
            tBxCount.IsInt = NumberType.integer;
            tBxCount.IsNumber = InputSelection.number;
            tBxCount.IsPositive = SymbolSelect.positive;
            tBxCount.IsRemoveZero = true;
            tBxCount.Location = new Point(49, 21);
            tBxCount.MostValue = new MostValue(1d, 100d);
            tBxCount.Name = "tBxCount";
            tBxCount.Prefix = "";
            tBxCount.Size = new Size(80, 21);
            tBxCount.TabIndex = 1;
            tBxCount.Text = "2";
            // 
            // lblCount
            // 
            lblCount.AutoSize = true;
            lblCount.Location = new Point(6, 24);
            lblCount.Name = "lblCount";
            lblCount.Size = new Size(41, 12);
            lblCount.TabIndex = 0;
            lblCount.Text = "个数:";
            // 
            // button1
            // 
            button1.DialogResult = DialogResult.Cancel;
            button1.Location = new Point(263, 157);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 4;
            button1.Text = "取消";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // button2
            // 
            button2.DialogResult = DialogResult.Cancel;
            button2.Location = new Point(182, 157);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 3;
            button2.Text = "确定";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(button2_Click);
            // 
            // LaySprinklersLineForm
            // 
            AcceptButton = button2;
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button1;
            ClientSize = new Size(343, 190);
            Controls.Add(button1);
            Controls.Add(button2);
            Controls.Add(grpSide);
            Controls.Add(grpCount);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LaySprinklersLineForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "布置喷头连线";
            Load += new EventHandler(LaySprinklersLineForm_Load);
            grpSide.ResumeLayout(false);
            grpSide.PerformLayout();
            grpSideOffset.ResumeLayout(false);
            grpSideOffset.PerformLayout();
            grpCount.ResumeLayout(false);
            grpCount.PerformLayout();
            grpRatio.ResumeLayout(false);
            grpRatio.PerformLayout();
            ResumeLayout(false);
        }
    }
}
