/*
 * A settings dialog for pipe section text marks. It loads its saved choices into the controls,
 * lets the user expand or collapse the advanced groups, and records which action button was
 * pressed in selStyleFlag. On load it reads a 19-entry string array of settings, and every close
 * writes the same array back in the same index order. Load must fill the arrow and font combo
 * boxes and read the DPI factor before the saved values are applied.
 */
using WelviVio.LIB.HYControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public class FormPipeSection : Form
    {
        /// <summary>
        /// Set to 1 or 2 by the two action handlers. It stays 0 when the form is closed through
        /// Cancel or Escape.
        /// </summary>
        public int selStyleFlag;

        private DataModel.HVACUserSetting galdenoUserSetting;

        /// <summary>
        /// Points to the most recently constructed form. It is set at the end of the constructor.
        /// </summary>
        public static FormPipeSection Instance;

        private double wxf;

        /// <summary>
        /// Vertical DPI factor filled in Load. It scales the expanded and collapsed form heights.
        /// </summary>
        private double hdpi;

        private IContainer components = null;

        private HYGroupBoxBlackSide gbSetting;

        private Panel panel2;

        private Label label16;

        private Panel panel1;

        private Label label2;

        private Panel panel3;

        private Label label3;

        private Button btnSHOW;

        private Label label19;

        private Label label14;

        private Label label13;

        private Label label12;

        private Label label9;

        private Label label8;

        private HYGroupBoxBlackSide groupSetting;

        private Label label11;

        private Label label4;

        private Panel panel4;

        private Label label16_;

        private Label label6;

        private Button btnConvetReturn;

        private Button btnConvert;

        private Button btnCancel;

        public RadioButton rdoLineEnd;

        public RadioButton rdoLineOn;

        public Controls.HYComboBox cmbTextHeight;

        public ComboBox cmbTextFont;

        public RadioButton rdoDeviceType;

        public RadioButton rdoCableTrayType;

        public RadioButton rdoDuctName;

        public RadioButton rdoDuctAbbr;

        public CheckBox chkLevel;

        public RadioButton rdoPipeName;

        public RadioButton rdoPipeAbbr;

        public CheckBox chkPipeDia;

        public CheckBox chkSystemType;

        public CheckBox chkLevelShow;

        public Assist.HYComboBox cmbCableTrayPrefix;

        public Assist.HYComboBox cmbCableTrayLevelDatum;

        public Assist.HYComboBox cmbDuctPrefix;

        public Assist.HYComboBox cmbDuctLevelDatum;

        public Assist.HYComboBox cmbPipePrefix;

        public Assist.HYComboBox cmbPipeLevelDatum;

        public CheckBox chkDimensionPosition;

        public ComboBox cmbArrowStyle;

        private HYGroupBoxBlackSide gbChange;

        public FormPipeSection()
        {
            galdenoUserSetting = new DataModel.HVACUserSetting();
            InitializeComponent();
            base.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            Instance = this;
        }

        /// <summary>
        /// 添加选项
        /// </summary>
        public static void AddCombItems(System.Collections.Generic.List<string> levelList, ComboBox cb)
        {
            if (levelList != null)
            {
                foreach (string level in levelList)
                {
                    cb.Items.Add(level);
                }
                if (cb.Items.Count > 0)
                {
                    cb.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Maps each index of the saved array onto one control; FormPipeSection_FormClosed writes
        /// the same indices. The array must hold at least 19 entries. Check boxes are only ever set
        /// to checked, so "0" leaves the designer default of unchecked. Each radio pair picks one
        /// side.
        /// </summary>
        private void ShowSelArchitectText()
        {
            string[] text = galdenoUserSetting.GetPipeSectionText(true);
            if (text[0] != "0")
            {
                chkDimensionPosition.Checked = true;
            }
            if (text[1] != "0")
            {
                chkSystemType.Checked = true;
            }
            if (text[2] != "0")
            {
                chkPipeDia.Checked = true;
            }
            if (text[3] != "0")
            {
                chkLevel.Checked = true;
            }
            if (text[4] != "0")
            {
                rdoPipeAbbr.Checked = true;
            }
            else
            {
                rdoPipeName.Checked = true;
            }
            if (text[5] != "0")
            {
                rdoDuctAbbr.Checked = true;
            }
            else
            {
                rdoDuctName.Checked = true;
            }
            if (text[6] != "0")
            {
                rdoCableTrayType.Checked = true;
            }
            else
            {
                rdoDeviceType.Checked = true;
            }
            // Index 7 stores the button caption, which reflects the layout state. "收起" means the
            // groups are shown. With hdpi 1.25, the expanded height is 536 × 1.25 = 670 and the
            // collapsed height is 263 × 1.25 = 328.75, which rounds to 329.
            if (text[7] == "收起")
            {
                btnConvetReturn.Text = "收起";
                base.Height = Convert.ToInt32(536.0 * hdpi);
                gbChange.Visible = true;
                gbSetting.Visible = true;
            }
            else
            {
                btnConvetReturn.Text = "展开";
                base.Height = Convert.ToInt32(263.0 * hdpi);
                gbChange.Visible = false;
                gbSetting.Visible = false;
            }
            // An empty saved entry falls back to a fixed default for that combo box.
            cmbPipeLevelDatum.Text = ((!(text[8] == "")) ? text[8] : "下中心");
            cmbDuctLevelDatum.Text = ((!(text[9] == "")) ? text[9] : "中心");
            cmbCableTrayLevelDatum.Text = ((!(text[10] == "")) ? text[10] : "中心");
            cmbPipePrefix.Text = ((!(text[11] == "")) ? text[11] : "X=");
            cmbDuctPrefix.Text = ((!(text[12] == "")) ? text[12] : "X=");
            cmbCableTrayPrefix.Text = ((!(text[13] == "")) ? text[13] : "X=");
            if (text[14] != "0")
            {
                chkLevelShow.Checked = true;
            }
            if (text[15] != "0")
            {
                rdoLineOn.Checked = true;
            }
            else
            {
                rdoLineEnd.Checked = true;
            }
            // A saved arrow style is applied only if it is still in the list; otherwise the first
            // item is used. This requires cmbArrowStyle to hold at least one item, or Items[0]
            // throws.
            if (text[16] == "")
            {
                if (cmbArrowStyle.Items.Contains("45度角"))
                {
                    cmbArrowStyle.Text = "45度角";
                }
                else
                {
                    cmbArrowStyle.Text = cmbArrowStyle.Items[0].ToString();
                }
            }
            else if (cmbArrowStyle.Items.Contains(text[16]))
            {
                cmbArrowStyle.Text = text[16];
            }
            else
            {
                cmbArrowStyle.Text = cmbArrowStyle.Items[0].ToString();
            }
            // The font follows the same fallback rule as the arrow style and needs a non-empty
            // cmbTextFont.
            if (text[17] == "")
            {
                if (cmbTextFont.Items.Contains("宋体"))
                {
                    cmbTextFont.Text = "宋体";
                }
                else
                {
                    cmbTextFont.Text = cmbTextFont.Items[0].ToString();
                }
            }
            else if (cmbTextFont.Items.Contains(text[17]))
            {
                cmbTextFont.Text = text[17];
            }
            else
            {
                cmbTextFont.Text = cmbTextFont.Items[0].ToString();
            }
            cmbTextHeight.Text = ((!(text[18] == "")) ? text[18] : "5.0");
        }

        /// <summary>
        /// The DPI factor is read first because ShowSelArchitectText uses hdpi for the height. The
        /// combo boxes are filled before the saved values are matched against their Items.
        /// </summary>
        private void FormPipeSection_Load(object sender, EventArgs e)
        {
            WinDPIManager.GetWinFormXYDpi(ref wxf, ref hdpi);
            AddCombItems(SectionDimDate.ArrowType, cmbArrowStyle);
            AddCombItems(SectionDimDate.FontFamily, cmbTextFont);
            cmbTextHeight.AddItem("1");
            cmbTextHeight.AddItem("3.5");
            cmbTextHeight.AddItem("5.0");
            cmbTextHeight.AddItem("7.0");
            cmbTextHeight.AddItem("10.0");
            ShowSelArchitectText();
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Escape reaches this handler even while a
        /// child control has focus. Closing here still runs FormPipeSection_FormClosed, so the
        /// settings are saved.
        /// </summary>
        private void FormPipeSection_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Keys keyCode = e.KeyCode;
                if (keyCode == Keys.Escape)
                {
                    Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hooked to btnSHOW's Click in InitializeComponent. When the form is shown with
        /// ShowDialog, setting DialogResult to OK closes it, and the caller can then read
        /// selStyleFlag as 1.
        /// </summary>
        private void btnConvert_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            selStyleFlag = 1;
        }

        /// <summary>
        /// Hooked to btnConvert's Click in InitializeComponent. It sets selStyleFlag to 2 and
        /// closes a modal form with OK.
        /// </summary>
        private void btnSHOW_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            selStyleFlag = 2;
        }

        /// <summary>
        /// Close runs FormPipeSection_FormClosed, so cancelling still saves the current control
        /// states.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Toggles between the two layouts. The button caption serves as the state flag, which
        /// ShowSelArchitectText restores and the close handler saves.
        /// </summary>
        private void btnConvetReturn_Click(object sender, EventArgs e)
        {
            if (btnConvetReturn.Text.Equals("收起"))
            {
                btnConvetReturn.Text = "展开";
                base.Height = Convert.ToInt32(263.0 * hdpi);
                gbChange.Visible = false;
                gbSetting.Visible = false;
                return;
            }
            btnConvetReturn.Text = "收起";
            base.Height = Convert.ToInt32(536.0 * hdpi);
            gbChange.Visible = true;
            gbSetting.Visible = true;
        }

        /// <summary>
        /// Runs on every close path, whether action buttons, Cancel or Escape. Booleans are saved
        /// as "1" or "0", and combo boxes as their current text. The order must match the indices
        /// read by ShowSelArchitectText.
        /// </summary>
        private void FormPipeSection_FormClosed(object sender, FormClosedEventArgs e)
        {
            string[] sectionText = new string[19]
            {
            chkDimensionPosition.Checked ? "1" : "0",
            chkSystemType.Checked ? "1" : "0",
            chkPipeDia.Checked ? "1" : "0",
            chkLevel.Checked ? "1" : "0",
            rdoPipeAbbr.Checked ? "1" : "0",
            rdoDuctAbbr.Checked ? "1" : "0",
            rdoCableTrayType.Checked ? "1" : "0",
            btnConvetReturn.Text.Equals("收起") ? "收起" : "展开",
            cmbPipeLevelDatum.Text,
            cmbDuctLevelDatum.Text,
            cmbCableTrayLevelDatum.Text,
            cmbPipePrefix.Text,
            cmbDuctPrefix.Text,
            cmbCableTrayPrefix.Text,
            chkLevelShow.Checked ? "1" : "0",
            rdoLineOn.Checked ? "1" : "0",
            cmbArrowStyle.Text,
            cmbTextFont.Text,
            cmbTextHeight.Text
            };
            DataModel.HVACUserSetting hVACUserSetting = new DataModel.HVACUserSetting();
            hVACUserSetting.WritePipeSectionText(sectionText);
        }

        /// <summary>
        /// Disposes the designer component container, then lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout at design size. gbChange and gbSetting start hidden and
        /// btnConvetReturn starts as "展开", which matches the collapsed state. The three bottom
        /// buttons are anchored bottom-left, so they follow the height changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbChange = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.chkLevelShow = new System.Windows.Forms.CheckBox();
            this.cmbCableTrayPrefix = new Assist.HYComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.cmbCableTrayLevelDatum = new Assist.HYComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cmbDuctPrefix = new Assist.HYComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbDuctLevelDatum = new Assist.HYComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbPipePrefix = new Assist.HYComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbPipeLevelDatum = new Assist.HYComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupSetting = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.chkDimensionPosition = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rdoDeviceType = new System.Windows.Forms.RadioButton();
            this.rdoCableTrayType = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rdoDuctName = new System.Windows.Forms.RadioButton();
            this.rdoDuctAbbr = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.chkLevel = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdoPipeName = new System.Windows.Forms.RadioButton();
            this.rdoPipeAbbr = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.chkPipeDia = new System.Windows.Forms.CheckBox();
            this.chkSystemType = new System.Windows.Forms.CheckBox();
            this.btnConvetReturn = new System.Windows.Forms.Button();
            this.gbSetting = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cmbTextHeight = new WelviVio.Controls.HYComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cmbTextFont = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdoLineEnd = new System.Windows.Forms.RadioButton();
            this.rdoLineOn = new System.Windows.Forms.RadioButton();
            this.label16_ = new System.Windows.Forms.Label();
            this.cmbArrowStyle = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnConvert = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSHOW = new System.Windows.Forms.Button();
            this.gbChange.SuspendLayout();
            this.groupSetting.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbSetting.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbChange
            // 
            this.gbChange.Controls.Add(this.chkLevelShow);
            this.gbChange.Controls.Add(this.cmbCableTrayPrefix);
            this.gbChange.Controls.Add(this.label16);
            this.gbChange.Controls.Add(this.cmbCableTrayLevelDatum);
            this.gbChange.Controls.Add(this.label14);
            this.gbChange.Controls.Add(this.cmbDuctPrefix);
            this.gbChange.Controls.Add(this.label13);
            this.gbChange.Controls.Add(this.cmbDuctLevelDatum);
            this.gbChange.Controls.Add(this.label12);
            this.gbChange.Controls.Add(this.cmbPipePrefix);
            this.gbChange.Controls.Add(this.label9);
            this.gbChange.Controls.Add(this.cmbPipeLevelDatum);
            this.gbChange.Controls.Add(this.label8);
            this.gbChange.Location = new System.Drawing.Point(6, 196);
            this.gbChange.Name = "gbChange";
            this.gbChange.Size = new System.Drawing.Size(282, 133);
            this.gbChange.TabIndex = 17;
            this.gbChange.TabStop = false;
            this.gbChange.Text = "修改锚定";
            this.gbChange.Visible = false;
            // 
            // chkLevelShow
            // 
            this.chkLevelShow.AutoSize = true;
            this.chkLevelShow.Location = new System.Drawing.Point(14, 111);
            this.chkLevelShow.Name = "chkLevelShow";
            this.chkLevelShow.Size = new System.Drawing.Size(102, 16);
            this.chkLevelShow.TabIndex = 47;
            this.chkLevelShow.Text = "勾去掉标高前缀";
            this.chkLevelShow.UseVisualStyleBackColor = true;
            // 
            // cmbCableTrayPrefix
            // 
            this.cmbCableTrayPrefix.FormattingEnabled = true;
            this.cmbCableTrayPrefix.Items.AddRange(new object[] {
            "X=",
            "XX=",
            "XXX=",
            "XXXX=",
            "中心",
            "下中心",
            "偏移",
            "45度角"});
            this.cmbCableTrayPrefix.Location = new System.Drawing.Point(211, 81);
            this.cmbCableTrayPrefix.Name = "cmbCableTrayPrefix";
            this.cmbCableTrayPrefix.Size = new System.Drawing.Size(60, 20);
            this.cmbCableTrayPrefix.TabIndex = 46;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(176, 84);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(29, 12);
            this.label16.TabIndex = 45;
            this.label16.Text = "前缀:";
            // 
            // cmbCableTrayLevelDatum
            // 
            this.cmbCableTrayLevelDatum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCableTrayLevelDatum.FormattingEnabled = true;
            this.cmbCableTrayLevelDatum.Items.AddRange(new object[] {
            "偏移",
            "下中心",
            "中心"});
            this.cmbCableTrayLevelDatum.Location = new System.Drawing.Point(94, 81);
            this.cmbCableTrayLevelDatum.Name = "cmbCableTrayLevelDatum";
            this.cmbCableTrayLevelDatum.Size = new System.Drawing.Size(60, 20);
            this.cmbCableTrayLevelDatum.TabIndex = 44;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(11, 84);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(77, 12);
            this.label14.TabIndex = 43;
            this.label14.Text = "桥架标高基准:";
            // 
            // cmbDuctPrefix
            // 
            this.cmbDuctPrefix.FormattingEnabled = true;
            this.cmbDuctPrefix.Items.AddRange(new object[] {
            "X=",
            "XX=",
            "XXX=",
            "XXXX=",
            "中心",
            "下中心",
            "偏移",
            "45度角"});
            this.cmbDuctPrefix.Location = new System.Drawing.Point(211, 52);
            this.cmbDuctPrefix.Name = "cmbDuctPrefix";
            this.cmbDuctPrefix.Size = new System.Drawing.Size(60, 20);
            this.cmbDuctPrefix.TabIndex = 42;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(176, 55);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(29, 12);
            this.label13.TabIndex = 41;
            this.label13.Text = "前缀:";
            // 
            // cmbDuctLevelDatum
            // 
            this.cmbDuctLevelDatum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDuctLevelDatum.FormattingEnabled = true;
            this.cmbDuctLevelDatum.Items.AddRange(new object[] {
            "偏移",
            "下中心",
            "中心"});
            this.cmbDuctLevelDatum.Location = new System.Drawing.Point(94, 52);
            this.cmbDuctLevelDatum.Name = "cmbDuctLevelDatum";
            this.cmbDuctLevelDatum.Size = new System.Drawing.Size(60, 20);
            this.cmbDuctLevelDatum.TabIndex = 40;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(11, 55);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(77, 12);
            this.label12.TabIndex = 39;
            this.label12.Text = "风管标高基准:";
            // 
            // cmbPipePrefix
            // 
            this.cmbPipePrefix.FormattingEnabled = true;
            this.cmbPipePrefix.Items.AddRange(new object[] {
            "X=",
            "XX=",
            "XXX=",
            "XXXX=",
            "中心",
            "下中心",
            "偏移",
            "45度角"});
            this.cmbPipePrefix.Location = new System.Drawing.Point(211, 23);
            this.cmbPipePrefix.Name = "cmbPipePrefix";
            this.cmbPipePrefix.Size = new System.Drawing.Size(60, 20);
            this.cmbPipePrefix.TabIndex = 38;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(176, 26);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(29, 12);
            this.label9.TabIndex = 37;
            this.label9.Text = "前缀:";
            // 
            // cmbPipeLevelDatum
            // 
            this.cmbPipeLevelDatum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeLevelDatum.FormattingEnabled = true;
            this.cmbPipeLevelDatum.Items.AddRange(new object[] {
            "偏移",
            "下中心",
            "中心"});
            this.cmbPipeLevelDatum.Location = new System.Drawing.Point(94, 23);
            this.cmbPipeLevelDatum.Name = "cmbPipeLevelDatum";
            this.cmbPipeLevelDatum.Size = new System.Drawing.Size(60, 20);
            this.cmbPipeLevelDatum.TabIndex = 36;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(11, 26);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 12);
            this.label8.TabIndex = 35;
            this.label8.Text = "水管标高基准:";
            // 
            // groupSetting
            // 
            this.groupSetting.Controls.Add(this.chkDimensionPosition);
            this.groupSetting.Controls.Add(this.panel4);
            this.groupSetting.Controls.Add(this.panel3);
            this.groupSetting.Controls.Add(this.chkLevel);
            this.groupSetting.Controls.Add(this.panel1);
            this.groupSetting.Controls.Add(this.chkPipeDia);
            this.groupSetting.Controls.Add(this.chkSystemType);
            this.groupSetting.Location = new System.Drawing.Point(6, 4);
            this.groupSetting.Name = "groupSetting";
            this.groupSetting.Size = new System.Drawing.Size(282, 157);
            this.groupSetting.TabIndex = 15;
            this.groupSetting.TabStop = false;
            this.groupSetting.Text = "文字标记设置";
            // 
            // chkDimensionPosition
            // 
            this.chkDimensionPosition.AutoSize = true;
            this.chkDimensionPosition.Location = new System.Drawing.Point(15, 20);
            this.chkDimensionPosition.Name = "chkDimensionPosition";
            this.chkDimensionPosition.Size = new System.Drawing.Size(96, 16);
            this.chkDimensionPosition.TabIndex = 39;
            this.chkDimensionPosition.Text = "标记顺图例方向";
            this.chkDimensionPosition.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.rdoDeviceType);
            this.panel4.Controls.Add(this.rdoCableTrayType);
            this.panel4.Controls.Add(this.label6);
            this.panel4.Location = new System.Drawing.Point(6, 125);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(270, 27);
            this.panel4.TabIndex = 38;
            // 
            // rdoDeviceType
            // 
            this.rdoDeviceType.AutoSize = true;
            this.rdoDeviceType.Location = new System.Drawing.Point(196, 7);
            this.rdoDeviceType.Name = "rdoDeviceType";
            this.rdoDeviceType.Size = new System.Drawing.Size(71, 16);
            this.rdoDeviceType.TabIndex = 33;
            this.rdoDeviceType.TabStop = true;
            this.rdoDeviceType.Text = "设备类型";
            this.rdoDeviceType.UseVisualStyleBackColor = true;
            // 
            // rdoCableTrayType
            // 
            this.rdoCableTrayType.AutoSize = true;
            this.rdoCableTrayType.Location = new System.Drawing.Point(101, 7);
            this.rdoCableTrayType.Name = "rdoCableTrayType";
            this.rdoCableTrayType.Size = new System.Drawing.Size(71, 16);
            this.rdoCableTrayType.TabIndex = 32;
            this.rdoCableTrayType.TabStop = true;
            this.rdoCableTrayType.Text = "线槽类型";
            this.rdoCableTrayType.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 9);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 31;
            this.label6.Text = "桥架标记方式:";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.rdoDuctName);
            this.panel3.Controls.Add(this.rdoDuctAbbr);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Location = new System.Drawing.Point(6, 95);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(270, 27);
            this.panel3.TabIndex = 37;
            // 
            // rdoDuctName
            // 
            this.rdoDuctName.AutoSize = true;
            this.rdoDuctName.Location = new System.Drawing.Point(196, 7);
            this.rdoDuctName.Name = "rdoDuctName";
            this.rdoDuctName.Size = new System.Drawing.Size(71, 16);
            this.rdoDuctName.TabIndex = 33;
            this.rdoDuctName.TabStop = true;
            this.rdoDuctName.Text = "管道名称";
            this.rdoDuctName.UseVisualStyleBackColor = true;
            // 
            // rdoDuctAbbr
            // 
            this.rdoDuctAbbr.AutoSize = true;
            this.rdoDuctAbbr.Location = new System.Drawing.Point(101, 7);
            this.rdoDuctAbbr.Name = "rdoDuctAbbr";
            this.rdoDuctAbbr.Size = new System.Drawing.Size(71, 16);
            this.rdoDuctAbbr.TabIndex = 32;
            this.rdoDuctAbbr.TabStop = true;
            this.rdoDuctAbbr.Text = "系统缩略①";
            this.rdoDuctAbbr.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 31;
            this.label3.Text = "风管标记方式:";
            // 
            // chkLevel
            // 
            this.chkLevel.AutoSize = true;
            this.chkLevel.Location = new System.Drawing.Point(203, 42);
            this.chkLevel.Name = "chkLevel";
            this.chkLevel.Size = new System.Drawing.Size(48, 16);
            this.chkLevel.TabIndex = 5;
            this.chkLevel.Text = "标高";
            this.chkLevel.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdoPipeName);
            this.panel1.Controls.Add(this.rdoPipeAbbr);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(6, 65);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(270, 27);
            this.panel1.TabIndex = 36;
            // 
            // rdoPipeName
            // 
            this.rdoPipeName.AutoSize = true;
            this.rdoPipeName.Location = new System.Drawing.Point(196, 7);
            this.rdoPipeName.Name = "rdoPipeName";
            this.rdoPipeName.Size = new System.Drawing.Size(71, 16);
            this.rdoPipeName.TabIndex = 33;
            this.rdoPipeName.TabStop = true;
            this.rdoPipeName.Text = "管道名称";
            this.rdoPipeName.UseVisualStyleBackColor = true;
            // 
            // rdoPipeAbbr
            // 
            this.rdoPipeAbbr.AutoSize = true;
            this.rdoPipeAbbr.Location = new System.Drawing.Point(101, 7);
            this.rdoPipeAbbr.Name = "rdoPipeAbbr";
            this.rdoPipeAbbr.Size = new System.Drawing.Size(71, 16);
            this.rdoPipeAbbr.TabIndex = 32;
            this.rdoPipeAbbr.TabStop = true;
            this.rdoPipeAbbr.Text = "系统缩略①";
            this.rdoPipeAbbr.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 31;
            this.label2.Text = "管道标记方式:";
            // 
            // chkPipeDia
            // 
            this.chkPipeDia.AutoSize = true;
            this.chkPipeDia.Location = new System.Drawing.Point(107, 42);
            this.chkPipeDia.Name = "chkPipeDia";
            this.chkPipeDia.Size = new System.Drawing.Size(84, 16);
            this.chkPipeDia.TabIndex = 4;
            this.chkPipeDia.Text = "管径/尺寸";
            this.chkPipeDia.UseVisualStyleBackColor = true;
            // 
            // chkSystemType
            // 
            this.chkSystemType.AutoSize = true;
            this.chkSystemType.Location = new System.Drawing.Point(15, 42);
            this.chkSystemType.Name = "chkSystemType";
            this.chkSystemType.Size = new System.Drawing.Size(72, 16);
            this.chkSystemType.TabIndex = 3;
            this.chkSystemType.Text = "系统类型";
            this.chkSystemType.UseVisualStyleBackColor = true;
            // 
            // btnConvetReturn
            // 
            this.btnConvetReturn.Location = new System.Drawing.Point(6, 167);
            this.btnConvetReturn.Name = "btnConvetReturn";
            this.btnConvetReturn.Size = new System.Drawing.Size(282, 23);
            this.btnConvetReturn.TabIndex = 16;
            this.btnConvetReturn.Text = "展开";
            this.btnConvetReturn.UseVisualStyleBackColor = true;
            this.btnConvetReturn.Click += new System.EventHandler(this.btnConvetReturn_Click);
            // 
            // gbSetting
            // 
            this.gbSetting.Controls.Add(this.cmbTextHeight);
            this.gbSetting.Controls.Add(this.label19);
            this.gbSetting.Controls.Add(this.cmbTextFont);
            this.gbSetting.Controls.Add(this.label11);
            this.gbSetting.Controls.Add(this.panel2);
            this.gbSetting.Controls.Add(this.cmbArrowStyle);
            this.gbSetting.Controls.Add(this.label4);
            this.gbSetting.Location = new System.Drawing.Point(6, 335);
            this.gbSetting.Name = "gbSetting";
            this.gbSetting.Size = new System.Drawing.Size(282, 125);
            this.gbSetting.TabIndex = 14;
            this.gbSetting.TabStop = false;
            this.gbSetting.Text = "箭头设置";
            this.gbSetting.Visible = false;
            // 
            // cmbTextHeight
            // 
            this.cmbTextHeight.AllowEdit = true;
            this.cmbTextHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cmbTextHeight.DataSource = null;
            this.cmbTextHeight.DisplayMember = "";
            this.cmbTextHeight.DropDownWidth = 166;
            this.cmbTextHeight.IsInt = WelviVio.Controls.NumberType.integer;
            this.cmbTextHeight.IsNumber = WelviVio.Controls.InputSelection.number;
            this.cmbTextHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.cmbTextHeight.Location = new System.Drawing.Point(103, 97);
            this.cmbTextHeight.Name = "cmbTextHeight";
            this.cmbTextHeight.SelectedIndex = -1;
            this.cmbTextHeight.SelectedItem = null;
            this.cmbTextHeight.Size = new System.Drawing.Size(168, 20);
            this.cmbTextHeight.TabIndex = 48;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(9, 100);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(53, 12);
            this.label19.TabIndex = 36;
            this.label19.Text = "文字高度(mm):";
            // 
            // cmbTextFont
            // 
            this.cmbTextFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTextFont.FormattingEnabled = true;
            this.cmbTextFont.Location = new System.Drawing.Point(104, 71);
            this.cmbTextFont.Name = "cmbTextFont";
            this.cmbTextFont.Size = new System.Drawing.Size(167, 20);
            this.cmbTextFont.TabIndex = 35;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(9, 74);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 12);
            this.label11.TabIndex = 34;
            this.label11.Text = "文字标记字体：";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdoLineEnd);
            this.panel2.Controls.Add(this.rdoLineOn);
            this.panel2.Controls.Add(this.label16_);
            this.panel2.Location = new System.Drawing.Point(9, 15);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(262, 26);
            this.panel2.TabIndex = 33;
            // 
            // rdoLineEnd
            // 
            this.rdoLineEnd.AutoSize = true;
            this.rdoLineEnd.Location = new System.Drawing.Point(183, 5);
            this.rdoLineEnd.Name = "rdoLineEnd";
            this.rdoLineEnd.Size = new System.Drawing.Size(47, 16);
            this.rdoLineEnd.TabIndex = 34;
            this.rdoLineEnd.TabStop = true;
            this.rdoLineEnd.Text = "连接";
            this.rdoLineEnd.UseVisualStyleBackColor = true;
            // 
            // rdoLineOn
            // 
            this.rdoLineOn.AutoSize = true;
            this.rdoLineOn.Location = new System.Drawing.Point(94, 5);
            this.rdoLineOn.Name = "rdoLineOn";
            this.rdoLineOn.Size = new System.Drawing.Size(47, 16);
            this.rdoLineOn.TabIndex = 33;
            this.rdoLineOn.TabStop = true;
            this.rdoLineOn.Text = "无缝";
            this.rdoLineOn.UseVisualStyleBackColor = true;
            // 
            // label16_
            // 
            this.label16_.AutoSize = true;
            this.label16_.Location = new System.Drawing.Point(1, 7);
            this.label16_.Name = "label16_";
            this.label16_.Size = new System.Drawing.Size(53, 12);
            this.label16_.TabIndex = 32;
            this.label16_.Text = "文字标记箭头：";
            // 
            // cmbArrowStyle
            // 
            this.cmbArrowStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbArrowStyle.FormattingEnabled = true;
            this.cmbArrowStyle.Location = new System.Drawing.Point(104, 45);
            this.cmbArrowStyle.Name = "cmbArrowStyle";
            this.cmbArrowStyle.Size = new System.Drawing.Size(167, 20);
            this.cmbArrowStyle.TabIndex = 21;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 20;
            this.label4.Text = "文字标记箭头：";
            // 
            // btnConvert
            // 
            this.btnConvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnConvert.Location = new System.Drawing.Point(12, 469);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(75, 23);
            this.btnConvert.TabIndex = 18;
            this.btnConvert.Text = "转换图例";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnSHOW_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Location = new System.Drawing.Point(208, 469);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSHOW
            // 
            this.btnSHOW.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSHOW.Location = new System.Drawing.Point(110, 469);
            this.btnSHOW.Name = "btnSHOW";
            this.btnSHOW.Size = new System.Drawing.Size(75, 23);
            this.btnSHOW.TabIndex = 12;
            this.btnSHOW.Text = "显示文字";
            this.btnSHOW.UseVisualStyleBackColor = true;
            this.btnSHOW.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // FormPipeSection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(295, 498);
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.groupSetting);
            this.Controls.Add(this.btnConvetReturn);
            this.Controls.Add(this.gbChange);
            this.Controls.Add(this.gbSetting);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSHOW);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPipeSection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "业态系统图-工具(By：GALDENO)";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormPipeSection_FormClosed);
            this.Load += new System.EventHandler(this.FormPipeSection_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPipeSection_KeyDown);
            this.gbChange.ResumeLayout(false);
            this.gbChange.PerformLayout();
            this.groupSetting.ResumeLayout(false);
            this.groupSetting.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbSetting.ResumeLayout(false);
            this.gbSetting.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
