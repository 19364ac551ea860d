/*
 * Modal WinForms dialog that collects how to split a drive line, either into a number of equal
 * segments with a tail-length ratio or by spacing values, and hands the result to its caller
 * through the public layLineParameter. The name passed to a constructor sets the captions and
 * picks the settings key (json). On Load, the last-used texts and mode are read under that key. On
 * OK, the chosen mode's values are parsed and every text box is written back under the same key.
 * The caller reads layLineParameter after the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public partial class LayAirTerminalLineForm : Form
    {
        /// <summary>
        /// Settings store used for every read and write in this form. Values are grouped by the
        /// json key and named by fixed strings such as "LineSelectNumTxt".
        /// </summary>
        WelviVio.DataModel.UserSetting uSetting = new WelviVio.DataModel.UserSetting();
        /// <summary>
        /// Output of the dialog. LimitFlag is 1 for count mode (Count and Ratio set) or 2 for
        /// distance mode (Distance and DistanceSide set); the other mode's fields keep earlier
        /// values.
        /// </summary>
        public WelviVio.LIB.LayLineParameter layLineParameter = new WelviVio.LIB.LayLineParameter();
        /// <summary>
        /// Settings section key. SetFormKey replaces it for the three names it recognises, and the
        /// parameterless constructor keeps this initial value.
        /// </summary>
        string json = "fmyHv433KvK36LLnZlUTR6MX4vMXTU11es6YE59997ZCf3x4atCTDLzC7HnQrULLehatz1bGQheuS1Ztfp7IjfWw6wTuBAXHJ7rLCfcdwZXfCJxhbWHy7BpYjaBbZHkeG2bMCRMZCfHDCeLBRXVmZQehbytUVHpNQlCdKxxwQjBVKBCbeHsXKrRZcB5bcT2mLZaIBtRThyizakUigEFWLmbKzpsLSDMdkcrwI3ThWYZpnyLdnWCWGlUtGjsnvDTRIs1jqFQroHYWr1SbeaB1uFgAqhhEp168uLkYxTTWY3QtKcV7ikImnm6VIXv5qEZuaXJzvPlTXmFKBiEb3wYxBwboOxPnwRMTkAaGJceSAayeepvhnJWHAbcQFhLswrUVUtJR4EQoi5UG5QsiZqxJESDL4MrQzUSR4yrfoknB0nOuRntuUtGUEPmJJfKyFQk22qkm1IAHKH7FsZa6m9eedITMBd7dKEmmTpLYC87sGjHAIlfs70yA4A3dLtMvlC1cmCrUXBkxvP3M3nUgXJakcWRT5eVXxwqEwFKSGvDmAOMCUzJgr14rzoTrm4iCDQSLpV65WC5l6Ij3XyggKTzYk9X4vmOgRBFOsZpAKEot4yBCAwofJ1wiLY9BfwLFAO9gGDzs0XcDJNdJX7HeE0pMbr274lnhVr53gpnNAB4OWc7cfCUvrotCtsK4Rgsjil2s7Zq0Di8rcxxOJQPJi4wSnvtJExghkelSGHhvWOovXJ5JMCjXyN95wwkuUKDP9jBMGwgck6p7HlLNYVMEKyD4T9WrnfjfGMTqcpsrR7fuPc5KzAxc7XJgZONoIc31ji44E9kennWTq4YG9JFxOhFRKfASlXCM7YRjuICgm8YhDLCfsex0hcf25XmgPDJo8fIPTVjqDdecQzvSuHldqky2UXbkBcF1a5WYUy5yVfNX56PlUTtQML6fObHp7yg4yfJZBDH0JHhccFdaZpErfEob99yOCx2hciJnvmFpJUhnrL4OkFF2oiZbUu648D8YOdE07TshXk5AsJh2phBOyGhAPB3MBk45IZBG3znIXnw3LkPsLY48v3bVl3fDIzU9HQKvKo56T";


        private System.ComponentModel.IContainer components = null;

        public LayAirTerminalLineForm()
        {
            InitializeComponent();
            new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
        }

        /// <summary>
        /// The userSetting argument is not read here. SetFormKey must run before Load, because
        /// LoadUserSetting reads under json.
        /// </summary>
        public LayAirTerminalLineForm(WelviVio.DataModel.HVACUserSetting userSetting, string name)
        {
            InitializeComponent();
            new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
            SetNameText(name);
            SetFormKey(name);
        }

        public LayAirTerminalLineForm(WelviVio.DataModel.UserSetting userSetting, string name)
        {
            InitializeComponent();
            new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
            SetNameText(name);
            SetFormKey(name);
        }

        /// <summary>
        /// The two radio buttons sit in different group boxes (groupBox1 and groupBoxRibMark), so
        /// WinForms does not make them exclusive on its own. Each handler unchecks the other
        /// button, which fires that button's handler and disables its inputs.
        /// </summary>
        private void rdbNumber_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbNumber.Checked)
            {
                rdbDistance.Checked = false;
                SetNumberState(true);
            }
            else
            {
                SetNumberState(false);
            }
        }

        /// <summary>
        /// Builds the window and group captions by joining the passed name with fixed text.
        /// </summary>
        private void SetNameText(string e)
        {
            this.Text = e + "驱动弧形风道布置";
            groupBox3.Text = "驱动" + e + "偏移条件";
            label2.Text = "第一条驱动" + e + "距";
            groupBox4.Text = "首段" + e + "偏移条件";
        }

        /// <summary>
        /// An unrecognised name leaves json unchanged, so its settings share the default key.
        /// </summary>
        private void SetFormKey(string e)
        {
            if (e == "线形风口")
            {
                json = "fmyHv433KvK36LLnZlUTR6MX4vMXTU11es6YE59997ZCf3x4atCTDLzC7HnQrULLehatz1bGQheuS1Ztfp7IjfWw6wTuBAXHJ7rLCfcdwZXfCJxhbWHy7BpYjaBbZHkeG2bMCRMZCfHDCeLBRXVmZQehbytUVHpNQlCdKxxwQjBVKBCbeHsXKrRZcB5bcT2mLZaIBtRThyizakUigEFWLmbKzpsLSDMdkcrwI3ThWYZpnyLdnWCWGlUtGjsnvDTRIs1jqFQroHYWr1SbeaB1uFgAqhhEp168uLkYxTTWY3QtKcV7ikImnm6VIXv5qEZuaXJzvPlTXmFKBiEb3wYxBwboOxPnwRMTkAaGJceSAayeepvhnJWHAbcQFhLswrUVUtJR4EQoi5UG5QsiZqxJESDL4MrQzUSR4yrfoknB0nOuRntuUtGUEPmJJfKyFQk22qkm1IAHKH7FsZa6m9eedITMBd7dKEmmTpLYC87sGjHAIlfs70yA4A3dLtMvlC1cmCrUXBkxvP3M3nUgXJakcWRT5eVXxwqEwFKSGvDmAOMCUzJgr14rzoTrm4iCDQSLpV65WC5l6Ij3XyggKTzYk9X4vmOgRBFOsZpAKEot4yBCAwofJ1wiLY9BfwLFAO9gGDzs0XcDJNdJX7HeE0pMbr274lnhVr53gpnNAB4OWc7cfCUvrotCtsK4Rgsjil2s7Zq0Di8rcxxOJQPJi4wSnvtJExghkelSGHhvWOovXJ5JMCjXyN95wwkuUKDP9jBMGwgck6p7HlLNYVMEKyD4T9WrnfjfGMTqcpsrR7fuPc5KzAxc7XJgZONoIc31ji44E9kennWTq4YG9JFxOhFRKfASlXCM7YRjuICgm8YhDLCfsex0hcf25XmgPDJo8fIPTVjqDdecQzvSuHldqky2UXbkBcF1a5WYUy5yVfNX56PlUTtQML6fObHp7yg4yfJZBDH0JHhccFdaZpErfEob99yOCx2hciJnvmFpJUhnrL4OkFF2oiZbUu648D8YOdE07TshXk5AsJh2phBOyGhAPB3MBk45IZBG3znIXnw3LkPsLY48v3bVl3fDIzU9HQKvKo56T";
            }
            else if (e == "方形散流器")
            {
                json = "SQUARE_DIFFUSER_SETTINGS_KEY";
            }
            else if (e == "矩形风口")
            {
                json = "RECTANGULAR_OUTLET_SETTINGS_KEY";
            }
        }

        private void SetDistanceState(bool e)
        {
            txtDistance.Enabled = e;
            txtDistanceSide.Enabled = e;
        }

        private void SetNumberState(bool e)
        {
            txtCount.Enabled = e;
            txtRatio.Enabled = e;
        }

        private void rdbDistance_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbDistance.Checked)
            {
                rdbNumber.Checked = false;
                SetDistanceState(true);
            }
            else
            {
                SetDistanceState(false);
            }
        }

        /// <summary>
        /// Mode is stored as "YES" for distance and "NO" for count, matching the check in
        /// LoadUserSetting. If neither button is checked, LimitFlag is not changed and "NO" is
        /// saved. Text must parse as a number, or Convert throws before anything is saved or
        /// DialogResult is set.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string str = "NO";
            if (rdbNumber.Checked)
            {
                layLineParameter.LimitFlag = 1;
                layLineParameter.Count = Convert.ToInt32(txtCount.Text.Trim());
                layLineParameter.Ratio = Convert.ToDouble(txtRatio.Text.Trim());
                str = "NO";
            }
            else if (rdbDistance.Checked)
            {
                layLineParameter.LimitFlag = 2;
                layLineParameter.Distance = Convert.ToDouble(txtDistance.Text.Trim());
                layLineParameter.DistanceSide = Convert.ToDouble(txtDistanceSide.Text.Trim());
                str = "YES";
            }
            SaveUserSetting(str);
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Saves all four texts whatever the mode, so the inactive mode's values are restored next
        /// time too.
        /// </summary>
        private void SaveUserSetting(string e)
        {
            uSetting.WriteValue(json, "LineSelectNumTxt", txtCount.Text.Trim());
            uSetting.WriteValue(json, "LineSelectRatioTxt", txtRatio.Text.Trim());
            uSetting.WriteValue(json, "LineSelectDistanceTxt", txtDistance.Text.Trim());
            uSetting.WriteValue(json, "LineSelectDistanceSideTxt", txtDistanceSide.Text.Trim());
            uSetting.WriteValue(json, "LineSelect", e);
        }

        private void LayAirTerminalLineForm_Load(object sender, EventArgs e)
        {
            LoadUserSetting();
        }

        /// <summary>
        /// Any LineSelect value other than "YES", including a missing one, selects count mode.
        /// Trace for "YES": setting rdbDistance.Checked raises rdbDistance_CheckedChanged. That
        /// handler unchecks rdbNumber, which disables txtCount and txtRatio, and then enables the
        /// distance boxes, so the next line finds rdbNumber already false. The stored texts must
        /// parse as numbers, as in btnOK_Click.
        /// </summary>
        private void LoadUserSetting()
        {
            txtCount.Text = uSetting.GetValue(json, "LineSelectNumTxt");
            txtRatio.Text = uSetting.GetValue(json, "LineSelectRatioTxt");
            txtDistance.Text = uSetting.GetValue(json, "LineSelectDistanceTxt");
            txtDistanceSide.Text = uSetting.GetValue(json, "LineSelectDistanceSideTxt");
            if (uSetting.GetValue(json, "LineSelect") == "YES")
            {
                rdbDistance.Checked = true;
                rdbNumber.Checked = false;
                layLineParameter.LimitFlag = 2;
                layLineParameter.Distance = Convert.ToDouble(txtDistance.Text.Trim());
                layLineParameter.DistanceSide = Convert.ToDouble(txtDistanceSide.Text.Trim());
            }
            else
            {
                rdbNumber.Checked = true;
                rdbDistance.Checked = false;
                layLineParameter.LimitFlag = 1;
                layLineParameter.Count = Convert.ToInt32(txtCount.Text.Trim());
                layLineParameter.Ratio = Convert.ToDouble(txtRatio.Text.Trim());
            }
        }

        /// <summary>
        /// Releases designer components when disposing is true, then lets the base Form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayAirTerminalLineForm));
            this.rdbNumber = new System.Windows.Forms.RadioButton();
            this.groupBoxRibMark = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.groupBox4 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.txtDistanceSide = new WelviVio.Controls.HYTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDistance = new WelviVio.Controls.HYTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.rdbDistance = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.groupBox3 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.label2 = new System.Windows.Forms.Label();
            this.txtRatio = new WelviVio.Controls.HYTextBox();
            this.txtCount = new WelviVio.Controls.HYTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBoxRibMark.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbNumber
            // 
            this.rdbNumber.AutoSize = true;
            this.rdbNumber.Checked = true;
            this.rdbNumber.Location = new System.Drawing.Point(8, 0);
            this.rdbNumber.Name = "rdbNumber";
            this.rdbNumber.Size = new System.Drawing.Size(71, 16);
            this.rdbNumber.TabIndex = 1;
            this.rdbNumber.TabStop = true;
            this.rdbNumber.Text = "选择个数";
            this.rdbNumber.UseVisualStyleBackColor = true;
            this.rdbNumber.CheckedChanged += new System.EventHandler(this.rdbNumber_CheckedChanged);
            // 
            // groupBoxRibMark
            // 
            this.groupBoxRibMark.Controls.Add(this.groupBox4);
            this.groupBoxRibMark.Controls.Add(this.txtDistance);
            this.groupBoxRibMark.Controls.Add(this.label3);
            this.groupBoxRibMark.Controls.Add(this.rdbDistance);
            this.groupBoxRibMark.Location = new System.Drawing.Point(166, 12);
            this.groupBoxRibMark.Name = "groupBoxRibMark";
            this.groupBoxRibMark.Size = new System.Drawing.Size(163, 137);
            this.groupBoxRibMark.TabIndex = 2;
            this.groupBoxRibMark.TabStop = false;
            this.groupBoxRibMark.Text = "驱动风口偏移条件";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtDistanceSide);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Location = new System.Drawing.Point(6, 54);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(151, 77);
            this.groupBox4.TabIndex = 8;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "尾段条件";
            // 
            // txtDistanceSide
            // 
            this.txtDistanceSide.Efficacious = -1;
            this.txtDistanceSide.Enabled = false;
            this.txtDistanceSide.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtDistanceSide.IsEmpty = false;
            this.txtDistanceSide.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtDistanceSide.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtDistanceSide.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtDistanceSide.IsRemoveZero = true;
            this.txtDistanceSide.Location = new System.Drawing.Point(66, 44);
            this.txtDistanceSide.MostValue = new WelviVio.Controls.MostValue(0, 0);
            this.txtDistanceSide.Name = "txtDistanceSide";
            this.txtDistanceSide.Prefix = "";
            this.txtDistanceSide.Size = new System.Drawing.Size(76, 21);
            this.txtDistanceSide.TabIndex = 7;
            this.txtDistanceSide.Text = "0";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "线形风口";
            // 
            // txtDistance
            // 
            this.txtDistance.Efficacious = -1;
            this.txtDistance.Enabled = false;
            this.txtDistance.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtDistance.IsEmpty = false;
            this.txtDistance.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtDistance.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtDistance.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtDistance.IsRemoveZero = true;
            this.txtDistance.Location = new System.Drawing.Point(72, 20);
            this.txtDistance.MostValue = new WelviVio.Controls.MostValue(10, 20000);
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.Prefix = "";
            this.txtDistance.Size = new System.Drawing.Size(76, 21);
            this.txtDistance.TabIndex = 5;
            this.txtDistance.Text = "20.00";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 3;
            this.label3.Text = "普通风口";
            // 
            // rdbDistance
            // 
            this.rdbDistance.AutoSize = true;
            this.rdbDistance.Location = new System.Drawing.Point(8, 0);
            this.rdbDistance.Name = "rdbDistance";
            this.rdbDistance.Size = new System.Drawing.Size(71, 16);
            this.rdbDistance.TabIndex = 2;
            this.rdbDistance.Text = "按照间距";
            this.rdbDistance.UseVisualStyleBackColor = true;
            this.rdbDistance.CheckedChanged += new System.EventHandler(this.rdbDistance_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.txtCount);
            this.groupBox1.Controls.Add(this.rdbNumber);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(9, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(154, 137);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "驱动风口偏移条件";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.txtRatio);
            this.groupBox3.Location = new System.Drawing.Point(6, 51);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(141, 77);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "尾段条件";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "尾端长度占单段(%)";
            // 
            // txtRatio
            // 
            this.txtRatio.Efficacious = -1;
            this.txtRatio.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRatio.IsEmpty = false;
            this.txtRatio.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtRatio.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtRatio.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtRatio.IsRemoveZero = true;
            this.txtRatio.Location = new System.Drawing.Point(9, 44);
            this.txtRatio.MostValue = new WelviVio.Controls.MostValue(0, 0);
            this.txtRatio.Name = "txtRatio";
            this.txtRatio.Prefix = "";
            this.txtRatio.Size = new System.Drawing.Size(119, 21);
            this.txtRatio.TabIndex = 3;
            this.txtRatio.Text = "50.00";
            // 
            // txtCount
            // 
            this.txtCount.Efficacious = -1;
            this.txtCount.ForeColor = System.Drawing.Color.Black;
            this.txtCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtCount.IsEmpty = false;
            this.txtCount.IsInt = WelviVio.Controls.NumberType.integer;
            this.txtCount.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtCount.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtCount.IsRemoveZero = true;
            this.txtCount.Location = new System.Drawing.Point(49, 21);
            this.txtCount.MostValue = new WelviVio.Controls.MostValue(1, 100);
            this.txtCount.Name = "txtCount";
            this.txtCount.Prefix = "";
            this.txtCount.Size = new System.Drawing.Size(88, 21);
            this.txtCount.TabIndex = 1;
            this.txtCount.Text = "2";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "均分为";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(249, 157);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Location = new System.Drawing.Point(168, 157);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // LayAirTerminalLineForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(341, 190);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBoxRibMark);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayAirTerminalLineForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "驱动风口";
            this.Load += new System.EventHandler(this.LayAirTerminalLineForm_Load);
            this.groupBoxRibMark.ResumeLayout(false);
            this.groupBoxRibMark.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Designer fields. rdbNumber, txtCount and txtRatio belong to groupBox1. rdbDistance,
        /// txtDistance and txtDistanceSide belong to groupBoxRibMark. The designer starts the
        /// distance inputs disabled and rdbNumber checked.
        /// </summary>
        private System.Windows.Forms.RadioButton rdbNumber;
        private System.Windows.Forms.GroupBox groupBoxRibMark;
        private System.Windows.Forms.GroupBox groupBox4;
        private WelviVio.Controls.HYTextBox txtDistanceSide;
        private System.Windows.Forms.Label label4;
        private WelviVio.Controls.HYTextBox txtDistance;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rdbDistance;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label2;
        private WelviVio.Controls.HYTextBox txtRatio;
        private WelviVio.Controls.HYTextBox txtCount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
    }
}
