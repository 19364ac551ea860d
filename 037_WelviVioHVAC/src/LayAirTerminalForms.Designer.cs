using System;
using Assist;
using WelviVio.Controls;
using WelviVio.LIB.HYControls;
using Button = System.Windows.Forms.Button;
using WelviVio.HVAC.Properties;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace WelviVio.HVAC
{
    partial class LayAirTerminalForms
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 
        /// <summary>
        /// 设计器生成的代码
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LayAirTerminalForms));
            this.groupBox2 = new HYGroupBoxBlackSide();
            this.groupBoxBlackSide4 = new HYGroupBoxBlackSide();
            this.txtChang = new HYTextBox();
            this.txtWidth = new HYTextBox();
            this.labelLength = new Label();
            this.labelChang = new Label();
            this.labelWid = new Label();
            this.txtRadius = new HYTextBox();
            this.cmbTerminalZone = new Assist.HYComboBox();
            this.lblIsTerminalZone = new Label();
            this.chkIsLiCalc = new CheckBox();
            this.chkAdaptNeckSize = new CheckBox();
            this.chkIsAngle = new CheckBox();
            this.txtAngle = new HYTextBox();
            this.txtFlangeDistance = new HYTextBox();
            this.txtWindVolume = new HYTextBox();
            this.txtWindSpeed = new HYTextBox();
            this.txtName = new HYTextBox();
            this.btnMoreParameter = new Button();
            this.label7 = new Label();
            this.lblMinNeldSpeed = new Label();
            this.lblMinimumSpeed = new Label();
            this.lblMinSpeed = new Label();
            this.lblNameOffsetValue = new Label();
            this.GroupBox2 = new HYGroupBoxBlackSide();
            this.lbSymbols = new ListBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.btnAirPortSel = new Button();
            this.label6 = new Label();
            this.cmbAirPortType = new Assist.HYComboBox();
            this.toolStripContainer = new ToolStripContainer();
            this.toolStrip = new ToolStrip();
            this.planeRecessedTSB = new ToolStripButton();
            this.planeFlushTSB = new ToolStripButton();
            this.planeSidewaysTSB = new ToolStripButton();
            this.planeInSideFaceTSB = new ToolStripButton();
            this.planeVertTSB = new ToolStripButton();
            this.picBoxpreview = new System.Windows.Forms.PictureBox();
            this.groupBox2.SuspendLayout();
            this.groupBoxBlackSide4.SuspendLayout();
            this.GroupBox2.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.groupBoxBlackSide4);
            this.groupBox2.Controls.Add(this.chkAdaptNeckSize);
            this.groupBox2.Controls.Add(this.chkIsAngle);
            this.groupBox2.Controls.Add(this.txtAngle);
            this.groupBox2.Controls.Add(this.txtFlangeDistance);
            this.groupBox2.Controls.Add(this.txtWindVolume);
            this.groupBox2.Controls.Add(this.txtWindSpeed);
            this.groupBox2.Controls.Add(this.txtName);
            this.groupBox2.Controls.Add(this.btnMoreParameter);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.lblMinNeldSpeed);
            this.groupBox2.Controls.Add(this.lblMinimumSpeed);
            this.groupBox2.Controls.Add(this.lblMinSpeed);
            this.groupBox2.Controls.Add(this.lblNameOffsetValue);
            this.groupBox2.Location = new System.Drawing.Point(226, 264);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(185, 272);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "软件参数";
            // 
            // groupBoxBlackSide4
            // 
            this.groupBoxBlackSide4.Controls.Add(this.txtChang);
            this.groupBoxBlackSide4.Controls.Add(this.txtWidth);
            this.groupBoxBlackSide4.Controls.Add(this.labelLength);
            this.groupBoxBlackSide4.Controls.Add(this.labelChang);
            this.groupBoxBlackSide4.Controls.Add(this.labelWid);
            this.groupBoxBlackSide4.Controls.Add(this.txtRadius);
            this.groupBoxBlackSide4.Controls.Add(this.cmbTerminalZone);
            this.groupBoxBlackSide4.Controls.Add(this.lblIsTerminalZone);
            this.groupBoxBlackSide4.Controls.Add(this.chkIsLiCalc);
            this.groupBoxBlackSide4.Location = new System.Drawing.Point(9, 187);
            this.groupBoxBlackSide4.Name = "groupBoxBlackSide4";
            this.groupBoxBlackSide4.Size = new System.Drawing.Size(169, 74);
            this.groupBoxBlackSide4.TabIndex = 24;
            this.groupBoxBlackSide4.TabStop = false;
            // 
            // txtChang
            // 
            this.txtChang.Efficacious = ((short)(-1));
            this.txtChang.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtChang.IsEmpty = true;
            this.txtChang.IsInputMinus = true;
            this.txtChang.IsInputPlus = false;
            this.txtChang.IsInt = NumberType.doubles;
            this.txtChang.IsNumber = InputSelection.number;
            this.txtChang.IsPositive = SymbolSelect.none;
            this.txtChang.IsRecord = false;
            this.txtChang.IsRemoveZero = false;
            this.txtChang.Location = new System.Drawing.Point(114, 50);
            this.txtChang.Name = "txtChang";
            this.txtChang.Prefix = null;
            this.txtChang.Size = new System.Drawing.Size(49, 21);
            this.txtChang.TabIndex = 21;
            this.txtChang.Text = "0";
            // 
            // txtWidth
            // 
            this.txtWidth.Efficacious = ((short)(-1));
            this.txtWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtWidth.IsEmpty = true;
            this.txtWidth.IsInputMinus = true;
            this.txtWidth.IsInputPlus = false;
            this.txtWidth.IsInt = NumberType.doubles;
            this.txtWidth.IsNumber = InputSelection.number;
            this.txtWidth.IsPositive = SymbolSelect.none;
            this.txtWidth.IsRecord = false;
            this.txtWidth.IsRemoveZero = false;
            this.txtWidth.Location = new System.Drawing.Point(32, 50);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Prefix = null;
            this.txtWidth.Size = new System.Drawing.Size(49, 21);
            this.txtWidth.TabIndex = 21;
            this.txtWidth.Text = "0";
            // 
            // labelLength
            // 
            this.labelLength.AutoSize = true;
            this.labelLength.Location = new System.Drawing.Point(92, 53);
            this.labelLength.Name = "labelLength";
            this.labelLength.Size = new System.Drawing.Size(23, 12);
            this.labelLength.TabIndex = 20;
            this.labelLength.Text = "宽：";
            // 
            // labelChang
            // 
            this.labelChang.AutoSize = true;
            this.labelChang.Location = new System.Drawing.Point(46, 53);
            this.labelChang.Name = "labelChang";
            this.labelChang.Size = new System.Drawing.Size(35, 12);
            this.labelChang.TabIndex = 20;
            this.labelChang.Text = "长度：";
            // 
            // labelWid
            // 
            this.labelWid.AutoSize = true;
            this.labelWid.Location = new System.Drawing.Point(8, 53);
            this.labelWid.Name = "labelWid";
            this.labelWid.Size = new System.Drawing.Size(23, 12);
            this.labelWid.TabIndex = 20;
            this.labelWid.Text = "半径";
            // 
            // txtRadius
            // 
            this.txtRadius.Efficacious = ((short)(-1));
            this.txtRadius.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRadius.IsEmpty = true;
            this.txtRadius.IsInputMinus = true;
            this.txtRadius.IsInputPlus = false;
            this.txtRadius.IsInt = NumberType.doubles;
            this.txtRadius.IsNumber = InputSelection.number;
            this.txtRadius.IsPositive = SymbolSelect.none;
            this.txtRadius.IsRecord = false;
            this.txtRadius.IsRemoveZero = false;
            this.txtRadius.Location = new System.Drawing.Point(81, 50);
            this.txtRadius.Name = "txtRadius";
            this.txtRadius.Prefix = "";
            this.txtRadius.Size = new System.Drawing.Size(82, 21);
            this.txtRadius.TabIndex = 5;
            this.txtRadius.Text = "0";
            // 
            // cmbTerminalZone
            // 
            this.cmbTerminalZone.FormattingEnabled = true;
            this.cmbTerminalZone.Items.AddRange(new object[] {
            "主管",
            "支管/插管"});
            this.cmbTerminalZone.Location = new System.Drawing.Point(81, 23);
            this.cmbTerminalZone.Name = "cmbTerminalZone";
            this.cmbTerminalZone.Size = new System.Drawing.Size(82, 20);
            this.cmbTerminalZone.TabIndex = 4;
            this.cmbTerminalZone.SelectedIndexChanged += new System.EventHandler(this.cmbTerminalZone_SelectedIndexChanged);
            // 
            // lblIsTerminalZone
            // 
            this.lblIsTerminalZone.AutoSize = true;
            this.lblIsTerminalZone.Location = new System.Drawing.Point(13, 23);
            this.lblIsTerminalZone.Name = "lblIsTerminalZone";
            this.lblIsTerminalZone.Size = new System.Drawing.Size(59, 12);
            this.lblIsTerminalZone.TabIndex = 2;
            this.lblIsTerminalZone.Text = "受主管性：";
            // 
            // chkIsLiCalc
            // 
            this.chkIsLiCalc.AutoSize = true;
            this.chkIsLiCalc.Location = new System.Drawing.Point(16, 0);
            this.chkIsLiCalc.Name = "chkIsLiCalc";
            this.chkIsLiCalc.Size = new System.Drawing.Size(120, 16);
            this.chkIsLiCalc.TabIndex = 0;
            this.chkIsLiCalc.Text = "参与支管受风量计算";
            this.chkIsLiCalc.UseVisualStyleBackColor = true;
            this.chkIsLiCalc.CheckedChanged += new System.EventHandler(this.IsCalTerminalZone_CheckedChanged);
            // 
            // chkAdaptNeckSize
            // 
            this.chkAdaptNeckSize.AutoSize = true;
            this.chkAdaptNeckSize.Location = new System.Drawing.Point(25, 129);
            this.chkAdaptNeckSize.Name = "chkAdaptNeckSize";
            this.chkAdaptNeckSize.Size = new System.Drawing.Size(15, 14);
            this.chkAdaptNeckSize.TabIndex = 22;
            this.chkAdaptNeckSize.UseVisualStyleBackColor = true;
            this.chkAdaptNeckSize.CheckedChanged += new System.EventHandler(this.chkAdaptNeckSize_CheckedChanged);
            // 
            // chkIsAngle
            // 
            this.chkIsAngle.AutoSize = true;
            this.chkIsAngle.Location = new System.Drawing.Point(18, 158);
            this.chkIsAngle.Name = "chkIsAngle";
            this.chkIsAngle.Size = new System.Drawing.Size(60, 16);
            this.chkIsAngle.TabIndex = 22;
            this.chkIsAngle.Text = "倾斜面";
            this.chkIsAngle.UseVisualStyleBackColor = true;
            // 
            // txtAngle
            // 
            this.txtAngle.Efficacious = ((short)(-1));
            this.txtAngle.Enabled = false;
            this.txtAngle.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtAngle.IsEmpty = false;
            this.txtAngle.IsInputMinus = true;
            this.txtAngle.IsInputPlus = false;
            this.txtAngle.IsInt = NumberType.doubles;
            this.txtAngle.IsNumber = InputSelection.number;
            this.txtAngle.IsPositive = SymbolSelect.none;
            this.txtAngle.IsRecord = false;
            this.txtAngle.IsRemoveZero = true;
            this.txtAngle.Location = new System.Drawing.Point(106, 125);
            this.txtAngle.Name = "txtAngle";
            this.txtAngle.Prefix = "";
            this.txtAngle.Size = new System.Drawing.Size(73, 21);
            this.txtAngle.TabIndex = 3;
            this.txtAngle.Text = "0°";
            // 
            // txtFlangeDistance
            // 
            this.txtFlangeDistance.Efficacious = ((short)(-1));
            this.txtFlangeDistance.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtFlangeDistance.IsEmpty = false;
            this.txtFlangeDistance.IsInputMinus = true;
            this.txtFlangeDistance.IsInputPlus = false;
            this.txtFlangeDistance.IsInt = NumberType.doubles;
            this.txtFlangeDistance.IsNumber = InputSelection.number;
            this.txtFlangeDistance.IsPositive = SymbolSelect.none;
            this.txtFlangeDistance.IsRecord = false;
            this.txtFlangeDistance.IsRemoveZero = true;
            this.txtFlangeDistance.Location = new System.Drawing.Point(106, 98);
            this.txtFlangeDistance.Name = "txtFlangeDistance";
            this.txtFlangeDistance.Prefix = "";
            this.txtFlangeDistance.Size = new System.Drawing.Size(73, 21);
            this.txtFlangeDistance.TabIndex = 3;
            this.txtFlangeDistance.Text = "100";
            // 
            // txtWindVolume
            // 
            this.txtWindVolume.Efficacious = ((short)(-1));
            this.txtWindVolume.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtWindVolume.IsEmpty = false;
            this.txtWindVolume.IsInputMinus = true;
            this.txtWindVolume.IsInputPlus = false;
            this.txtWindVolume.IsInt = NumberType.doubles;
            this.txtWindVolume.IsNumber = InputSelection.number;
            this.txtWindVolume.IsPositive = SymbolSelect.none;
            this.txtWindVolume.IsRecord = false;
            this.txtWindVolume.IsRemoveZero = true;
            this.txtWindVolume.Location = new System.Drawing.Point(106, 71);
            this.txtWindVolume.Name = "txtWindVolume";
            this.txtWindVolume.Prefix = "";
            this.txtWindVolume.Size = new System.Drawing.Size(73, 21);
            this.txtWindVolume.TabIndex = 2;
            this.txtWindVolume.Text = "1000";
            // 
            // txtWindSpeed
            // 
            this.txtWindSpeed.Efficacious = ((short)(-1));
            this.txtWindSpeed.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtWindSpeed.IsEmpty = false;
            this.txtWindSpeed.IsInputMinus = true;
            this.txtWindSpeed.IsInputPlus = false;
            this.txtWindSpeed.IsInt = NumberType.doubles;
            this.txtWindSpeed.IsNumber = InputSelection.number;
            this.txtWindSpeed.IsPositive = SymbolSelect.none;
            this.txtWindSpeed.IsRecord = false;
            this.txtWindSpeed.IsRemoveZero = true;
            this.txtWindSpeed.Location = new System.Drawing.Point(106, 46);
            this.txtWindSpeed.Name = "txtWindSpeed";
            this.txtWindSpeed.Prefix = "";
            this.txtWindSpeed.Size = new System.Drawing.Size(73, 21);
            this.txtWindSpeed.TabIndex = 1;
            this.txtWindSpeed.Text = "4.5";
            // 
            // txtName
            // 
            this.txtName.Efficacious = ((short)(2));
            this.txtName.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtName.IsEmpty = false;
            this.txtName.IsInputMinus = true;
            this.txtName.IsInputPlus = false;
            this.txtName.IsInt = NumberType.integer;
            this.txtName.IsNumber = InputSelection.number;
            this.txtName.IsPositive = SymbolSelect.none;
            this.txtName.IsRecord = false;
            this.txtName.IsRemoveZero = true;
            this.txtName.Location = new System.Drawing.Point(106, 20);
            this.txtName.Name = "txtName";
            this.txtName.Prefix = "";
            this.txtName.Size = new System.Drawing.Size(73, 21);
            this.txtName.TabIndex = 0;
            this.txtName.Text = "100";
            // 
            // btnMoreParameter
            // 
            this.btnMoreParameter.Location = new System.Drawing.Point(90, 154);
            this.btnMoreParameter.Name = "btnMoreParameter";
            this.btnMoreParameter.Size = new System.Drawing.Size(89, 23);
            this.btnMoreParameter.TabIndex = 4;
            this.btnMoreParameter.Text = "更多参数";
            this.btnMoreParameter.UseVisualStyleBackColor = true;
            this.btnMoreParameter.Click += new System.EventHandler(this.btnMoreParameter_Click_1);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(23, 101);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 12);
            this.label7.TabIndex = 21;
            this.label7.Text = "到接口定位轴距";
            // 
            // lblMinNeldSpeed
            // 
            this.lblMinNeldSpeed.AutoSize = true;
            this.lblMinNeldSpeed.Location = new System.Drawing.Point(17, 74);
            this.lblMinNeldSpeed.Name = "lblMinNeldSpeed";
            this.lblMinNeldSpeed.Size = new System.Drawing.Size(95, 12);
            this.lblMinNeldSpeed.TabIndex = 19;
            this.lblMinNeldSpeed.Text = "最小流量（颈部）";
            // 
            // lblMinimumSpeed
            // 
            this.lblMinimumSpeed.AutoSize = true;
            this.lblMinimumSpeed.Location = new System.Drawing.Point(29, 23);
            this.lblMinimumSpeed.Name = "lblMinimumSpeed";
            this.lblMinimumSpeed.Size = new System.Drawing.Size(83, 12);
            this.lblMinimumSpeed.TabIndex = 17;
            this.lblMinimumSpeed.Text = "最小流速要求";
            // 
            // lblMinSpeed
            // 
            this.lblMinSpeed.AutoSize = true;
            this.lblMinSpeed.Location = new System.Drawing.Point(5, 49);
            this.lblMinSpeed.Name = "lblMinSpeed";
            this.lblMinSpeed.Size = new System.Drawing.Size(107, 12);
            this.lblMinSpeed.TabIndex = 15;
            this.lblMinSpeed.Text = "最小流速（支管/颈部）";
            // 
            // lblNameOffsetValue
            // 
            this.lblNameOffsetValue.AutoSize = true;
            this.lblNameOffsetValue.Location = new System.Drawing.Point(47, 129);
            this.lblNameOffsetValue.Name = "lblNameOffsetValue";
            this.lblNameOffsetValue.Size = new System.Drawing.Size(65, 12);
            this.lblNameOffsetValue.TabIndex = 23;
            this.lblNameOffsetValue.Text = "尺码自适应";
            // 
            // GroupBox2
            // 
            this.GroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.GroupBox2.Controls.Add(this.lbSymbols);
            this.GroupBox2.Location = new System.Drawing.Point(226, 9);
            this.GroupBox2.Name = "GroupBox2";
            this.GroupBox2.Size = new System.Drawing.Size(185, 249);
            this.GroupBox2.TabIndex = 13;
            this.GroupBox2.TabStop = false;
            this.GroupBox2.Text = "风口";
            // 
            // lbSymbols
            // 
            this.lbSymbols.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSymbols.FormattingEnabled = true;
            this.lbSymbols.HorizontalScrollbar = true;
            this.lbSymbols.ItemHeight = 12;
            this.lbSymbols.Location = new System.Drawing.Point(7, 20);
            this.lbSymbols.Name = "lbSymbols";
            this.lbSymbols.Size = new System.Drawing.Size(172, 220);
            this.lbSymbols.TabIndex = 9;
            this.lbSymbols.SelectedIndexChanged += new System.EventHandler(this.cmbSymbols_SelectedIndexChanged);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(170, 546);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(329, 545);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnAirPortSel
            // 
            this.btnAirPortSel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAirPortSel.Location = new System.Drawing.Point(251, 546);
            this.btnAirPortSel.Name = "btnAirPortSel";
            this.btnAirPortSel.Size = new System.Drawing.Size(75, 23);
            this.btnAirPortSel.TabIndex = 5;
            this.btnAirPortSel.Text = "风口选型";
            this.btnAirPortSel.UseVisualStyleBackColor = true;
            this.btnAirPortSel.Click += new System.EventHandler(this.btnAirPortSel_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 12);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 18;
            this.label6.Text = "风口类型：";
            // 
            // cmbAirPortType
            // 
            this.cmbAirPortType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAirPortType.FormattingEnabled = true;
            this.cmbAirPortType.Location = new System.Drawing.Point(78, 9);
            this.cmbAirPortType.Name = "cmbAirPortType";
            this.cmbAirPortType.Size = new System.Drawing.Size(132, 20);
            this.cmbAirPortType.TabIndex = 17;
            this.cmbAirPortType.SelectedIndexChanged += new System.EventHandler(this.cmbAirPortType_SelectedIndexChanged);
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(150, 2);
            this.toolStripContainer.Location = new System.Drawing.Point(14, 542);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.Size = new System.Drawing.Size(150, 27);
            this.toolStripContainer.TabIndex = 19;
            this.toolStripContainer.Text = "toolStripContainer";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            this.toolStripContainer.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStrip
            // 
            this.toolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.planeRecessedTSB,
            this.planeFlushTSB,
            this.planeSidewaysTSB,
            this.planeInSideFaceTSB,
            this.planeVertTSB});
            this.toolStrip.Location = new System.Drawing.Point(3, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip.Size = new System.Drawing.Size(117, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
            // 
            // planeRecessedTSB
            // 
            this.planeRecessedTSB.Checked = true;
            this.planeRecessedTSB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.planeRecessedTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.planeRecessedTSB.Image = global::WelviVio.HVAC.Properties.Resources.FmICGRqraS;
            this.planeRecessedTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.planeRecessedTSB.Name = "planeRecessedTSB";
            this.planeRecessedTSB.Size = new System.Drawing.Size(23, 22);
            this.planeRecessedTSB.Text = "flateRecessedTSB";
            this.planeRecessedTSB.ToolTipText = "嵌入式";
            this.planeRecessedTSB.Click += new System.EventHandler(this.ToolStripDropDownButton1_Click);
            // 
            // planeFlushTSB
            // 
            this.planeFlushTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.planeFlushTSB.Image = global::WelviVio.HVAC.Properties.Resources.U7KCuS3baH;
            this.planeFlushTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.planeFlushTSB.Name = "planeFlushTSB";
            this.planeFlushTSB.Size = new System.Drawing.Size(23, 22);
            this.planeFlushTSB.Text = "flateRecessedTSB";
            this.planeFlushTSB.ToolTipText = "与板面齐平";
            this.planeFlushTSB.Click += new System.EventHandler(this.RoundTSB_Click);
            // 
            // planeSidewaysTSB
            // 
            this.planeSidewaysTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.planeSidewaysTSB.Image = global::WelviVio.HVAC.Properties.Resources.KWjC30PQSH;
            this.planeSidewaysTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.planeSidewaysTSB.Name = "planeSidewaysTSB";
            this.planeSidewaysTSB.Size = new System.Drawing.Size(23, 22);
            this.planeSidewaysTSB.Text = "flateRecessedTSB";
            this.planeSidewaysTSB.ToolTipText = "侧面插入";
            // 
            // planeInSideFaceTSB
            // 
            this.planeInSideFaceTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.planeInSideFaceTSB.Image = global::WelviVio.HVAC.Properties.Resources.ciyCjLaDrR;
            this.planeInSideFaceTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.planeInSideFaceTSB.Name = "planeInSideFaceTSB";
            this.planeInSideFaceTSB.Size = new System.Drawing.Size(23, 22);
            this.planeInSideFaceTSB.Text = "flateRecessedTSB";
            this.planeInSideFaceTSB.ToolTipText = "内墙插入";
            this.planeInSideFaceTSB.Click += new System.EventHandler(this.leveling_Click);
            // 
            // planeVertTSB
            // 
            this.planeVertTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.planeVertTSB.Image = global::WelviVio.HVAC.Properties.Resources.WavCTwGbSO;
            this.planeVertTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.planeVertTSB.Name = "planeVertTSB";
            this.planeVertTSB.Size = new System.Drawing.Size(23, 22);
            this.planeVertTSB.Text = "flateRecessedTSB";
            this.planeVertTSB.ToolTipText = "立放";
            this.planeVertTSB.Click += new System.EventHandler(this.PolygonTSB_Click);
            // 
            // picBoxpreview
            // 
            this.picBoxpreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picBoxpreview.BackColor = System.Drawing.Color.White;
            this.picBoxpreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picBoxpreview.Location = new System.Drawing.Point(14, 340);
            this.picBoxpreview.Name = "picBoxpreview";
            this.picBoxpreview.Size = new System.Drawing.Size(200, 196);
            this.picBoxpreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBoxpreview.TabIndex = 11;
            this.picBoxpreview.TabStop = false;
            // 
            // LayAirTerminalForms
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(416, 580);
            this.Controls.Add(this.toolStripContainer);
            this.Controls.Add(this.picBoxpreview);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbAirPortType);
            this.Controls.Add(this.btnAirPortSel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.GroupBox2);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LayAirTerminalForms";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "风口放置";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBoxBlackSide4.ResumeLayout(false);
            this.groupBoxBlackSide4.PerformLayout();
            this.GroupBox2.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        protected System.Windows.Forms.GroupBox groupBox2;
        protected System.Windows.Forms.PictureBox picBoxpreview;
        private GroupBox GroupBox2;
        private HYTextBox txtFlangeDistance;
        private HYTextBox txtWindVolume;
        private HYTextBox txtWindSpeed;
        private HYTextBox txtName;
        private Label label7;
        private Label lblMinNeldSpeed;
        private Label lblMinimumSpeed;
        private Label lblMinSpeed;
        private Label lblNameOffsetValue;
        private ListBox lbSymbols;
        protected Button btnOk;
        protected Button btnCancel;
        protected Button btnAirPortSel;
        private Label label6;
        private ComboBox cmbAirPortType;
        protected Button btnMoreParameter;
        private CheckBox chkIsLiCalc;

        private ToolStripContainer toolStripContainer;
        private ToolStrip toolStrip;
        private ToolStripButton planeRecessedTSB;
        private ToolStripButton planeFlushTSB;
        private ToolStripButton planeSidewaysTSB;
        private ToolStripButton planeInSideFaceTSB;
        private ToolStripButton planeVertTSB;
        private HYTextBox txtAngle;
        private Label lblIsTerminalZone;
        private CheckBox chkIsAngle;
        private GroupBox groupBoxBlackSide4;
        private Label labelLength;
        private Label labelChang;
        private Label labelWid;
        private HYTextBox txtChang;
        private HYTextBox txtWidth;
        private HYTextBox txtRadius;
        private ComboBox cmbTerminalZone;
        private CheckBox chkAdaptNeckSize;
        
    }
}
