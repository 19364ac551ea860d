/*
 * Modal Windows Forms dialog that edits opening and drive-pipe settings held in a
 * ConfigDataOperate.OfferConfigData object. On Load it calls InitConfigDataFile, builds the config
 * object from the returned string and copies its values into four numeric text boxes, five radio
 * buttons and four combo boxes. The OK button reads the controls back, converting text to doubles
 * and combo indexes to enum values, writes the config to XML and creates the log data file if it
 * is missing. The config object is created only in the Load handler, so OK_Ok depends on Load
 * having run first.
 */
#region namespace

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WelviVio.Controls;
using WelviVio.LIB.HYControls;
using WelviVio.Revit.MEP.Opening.Properties;

#endregion namespace

namespace WelviVio.Revit.MEP.Opening
{
    public class OfferDataConfigForm : Form
    {
        #region UI
        /// <summary>
        /// Shared by the load, update and OK paths; null until All_Load runs.
        /// </summary>
        private ConfigDataOperate.OfferConfigData m_ConfigData;

        private System.ComponentModel.IContainer components = null;
        private GroupBox gbCfgMain;
        private Button btnGetDirPath;
        private Button btnClose;
        private GroupBox gbRd;
        private Label labFlexSealScope;
        private Label labFlexWPScope;
        private PictureBox pictureBoxRadius;
        private HYTextBox txtInputVR;
        private PictureBox pictureBoxRadius2;
        private HYTextBox txtInputRd;
        private GroupBox gbRect;
        private Label labExactRect;
        private Label labRectTitle;
        private HYTextBox txtInputX;
        private HYTextBox txtInputY;
        private GroupBox groupBox1;
        private RadioButton rdoMMJN;
        private Button btnCheckType;
        private RadioButton rdoJZFKB;
        private RadioButton rdoSFJNC;
        private RadioButton rdoSFJNB;
        private RadioButton rdoSFJNA;
        private GroupBox groupBox2;
        private ComboBox cmbSLFMPipeScope;
        private ComboBox cmbSFZMPipeScope;
        private ComboBox cmbSFJMPipeScope;
        private Label lab作用范围;
        private Label label15;
        private ComboBox cmbSLJMPipeScope;
        private Label label12;
        private Label label13;
        #endregion UI

        #region 构造窗体
        /// <summary>
        /// 构造窗体
        /// </summary>
        public OfferDataConfigForm()
        {
            //按照特定顺序构造窗体
            InitializeComponent();
        }
        #endregion 构造窗体

        #region 打开套管尺寸表
        /// <summary>
        /// Shows the steel drive pipe size table modally and returns once it is closed.
        /// </summary>
        private void OpenSlopePipeDimensionTable(object obj, System.EventArgs e)
        {
            SteelDrivepipeSizeTableForm slpDlgFrm = new SteelDrivepipeSizeTableForm();
            slpDlgFrm.ShowDialog();

        }
        #endregion 打开套管尺寸表

        #region 打开窗体加载事件处理
        private void All_Load(object obj, System.EventArgs e)
        {
            Icon = WelviVio.LIB.Resource.WelviVioIcon;
            // UpdateConfigDataInfo has to run after this object exists so the controls show the
            // loaded values.
            string ts2 = ConfigDataOperate.InitConfigDataFile();
            m_ConfigData = new ConfigDataOperate.OfferConfigData(ts2);
            //界面数据更新
            UpdateConfigDataInfo();
        }
        #endregion 打开窗体加载事件处理
        #region 打开数据库配置窗体
        /// <summary>
        /// Opens the database configuration dialog modally; nothing from it is read back here.
        /// </summary>
        private void OpenDBCfgWin(object obj, System.EventArgs e)
        {
            DBService.DlgConfig dbwin = new DBService.DlgConfig();
            dbwin.ShowDialog();
        }
        #endregion 打开数据库配置窗体


        #region 窗口OK数据接收并确认更新选择
        /// <summary>
        /// Every field is assigned before WriteCfgData2Xml, so the XML holds the values currently
        /// in the controls. The button's DialogResult is OK, so the form closes after this handler
        /// returns, even if creating the file failed.
        /// </summary>
        private void OK_Ok(object obj, System.EventArgs e)
        {
            // An empty path falls back to a fixed file name under the user data folder.
            if (string.IsNullOrEmpty(m_ConfigData.LocalOperDataFilePath))
            {
                m_ConfigData.LocalOperDataFilePath =
                    System.IO.Path.Combine(WelviVio.LIB.Product.UserDataLocation, "Revit_TPipeOpenning_LogDefData.xml");
            }

            // txtInputRd sits beside the R1 label and txtInputVR beside the R2 label.
            m_ConfigData.CircelOpeningDist2Pipe = ConfigDataOperate.ConvertString2Double(txtInputRd.Text);


            m_ConfigData.RectOpeningDist2Pipe = ConfigDataOperate.ConvertString2Double(txtInputVR.Text);
            // txtInputX is the D2 merge distance box and txtInputY the DI box.
            m_ConfigData.MergeOpeningMaxDist = ConfigDataOperate.ConvertString2Double(this.txtInputX.Text);
            m_ConfigData.MergeOpeningExtend = ConfigDataOperate.ConvertString2Double(this.txtInputY.Text);
            m_ConfigData.WaterProofTubleDefType = DrivePipeType();

            // The index is cast straight to the enum, so combo item i means enum value i; the
            // order of items filled in UpdateConfigDataInfo must match the enum order.
            m_ConfigData.FlexWPDrivePipeDimType = (ConfigDataOperate.EWaterProofFlexiblePipeDimPart)cmbSFJMPipeScope.SelectedIndex;
            m_ConfigData.InFlexWPDrivePipeDimType = (ConfigDataOperate.EWaterProofInflexiblePipeDimPart)cmbSFZMPipeScope.SelectedIndex;
            m_ConfigData.FlexSealDrivePipeDimType = (ConfigDataOperate.ESealFlexiblePipeDimPart)cmbSLJMPipeScope.SelectedIndex;
            m_ConfigData.InFlexSealDrivePipeDimType = (ConfigDataOperate.ESealInflexiblePipeDimPart)cmbSLFMPipeScope.SelectedIndex;



            m_ConfigData.WriteCfgData2Xml();
            FileInfo fO = new FileInfo(m_ConfigData.LocalOperDataFilePath);

            if (!fO.Exists)
            {
                try
                {
                    // Create returns an open FileStream; disposing it at once leaves an empty file
                    // and releases the handle.
                    fO.Create().Dispose();
                }
                catch
                {
                    // Any failure is caught and only reported to the user; the configuration has
                    // already been written by then.
                    BelbeTec.Show("操作日志输出文件路径无效，请重新选择有效路径。");
                }
            }
        }

        /// <summary>
        /// Mirrors the radio assignments in UpdateConfigDataInfo: rdoSFJNB gives FlexibleB,
        /// rdoSFJNA InflexibleA, rdoSFJNC InflexibleB and rdoMMJN InflexibleC. Any other state,
        /// including rdoJZFKB or nothing checked, gives eWaterProofFlexibleA.
        /// </summary>
        private ConfigDataOperate.EDrivePipeType DrivePipeType()
        {
            if (rdoSFJNB.Checked)
            {
                return ConfigDataOperate.EDrivePipeType.eWaterProofFlexibleB;
            }
            else if (rdoSFJNA.Checked)
            {
                return ConfigDataOperate.EDrivePipeType.eWaterProofInflexibleA;
            }
            else if (rdoSFJNC.Checked)
            {
                return ConfigDataOperate.EDrivePipeType.eWaterProofInflexibleB;
            }
            else if (rdoMMJN.Checked)
            {
                return ConfigDataOperate.EDrivePipeType.eWaterProofInflexibleC;
            }
            else
            {
                return ConfigDataOperate.EDrivePipeType.eWaterProofFlexibleA;
            }
        }

        #endregion

        #region UpdateConfigDataInfo
        private void UpdateConfigDataInfo()
        {
            // "f0" rounds to a whole number, for example 25.6 shows as "26", and OK saves that
            // rounded text.
            txtInputRd.Text = m_ConfigData.CircelOpeningDist2Pipe.ToString("f0");


            txtInputVR.Text = m_ConfigData.RectOpeningDist2Pipe.ToString("f0");
            txtInputX.Text = m_ConfigData.MergeOpeningMaxDist.ToString("f0");
            txtInputY.Text = m_ConfigData.MergeOpeningExtend.ToString("f0");
            rdoJZFKB.Checked = m_ConfigData.WaterProofTubleDefType == ConfigDataOperate.EDrivePipeType.eWaterProofFlexibleA;
            rdoSFJNB.Checked = m_ConfigData.WaterProofTubleDefType == ConfigDataOperate.EDrivePipeType.eWaterProofFlexibleB;
            rdoSFJNA.Checked = m_ConfigData.WaterProofTubleDefType == ConfigDataOperate.EDrivePipeType.eWaterProofInflexibleA;
            rdoSFJNC.Checked = m_ConfigData.WaterProofTubleDefType == ConfigDataOperate.EDrivePipeType.eWaterProofInflexibleB;
            rdoMMJN.Checked = m_ConfigData.WaterProofTubleDefType == ConfigDataOperate.EDrivePipeType.eWaterProofInflexibleC;

            // Clearing drops the designer items before the box is refilled from the first five
            // entries of arDrivePipeDimPartName.
            cmbSFJMPipeScope.Items.Clear();
            for (int i = 0; i < 5; i++)
            {
                cmbSFJMPipeScope.Items.Add(ConfigDataOperate.arDrivePipeDimPartName[i]);
            }
            // SelectedIndex must be below the item count, so the stored value must be 0 to 4 here,
            // 0 to 3 for the two four-item boxes and 0 to 6 for the seven-item box; a larger value
            // throws ArgumentOutOfRangeException.
            cmbSFJMPipeScope.SelectedIndex = (int)m_ConfigData.FlexWPDrivePipeDimType;

            cmbSFZMPipeScope.Items.Clear();
            for (int i = 0; i < 4; i++)
            {
                cmbSFZMPipeScope.Items.Add(ConfigDataOperate.arDrivePipeDimPartName[i]);
            }
            cmbSFZMPipeScope.SelectedIndex = (int)m_ConfigData.InFlexWPDrivePipeDimType;

            cmbSLJMPipeScope.Items.Clear();
            for (int i = 0; i < 7; i++)
            {
                cmbSLJMPipeScope.Items.Add(ConfigDataOperate.arDrivePipeDimPartName[i]);
            }
            cmbSLJMPipeScope.SelectedIndex = (int)m_ConfigData.FlexSealDrivePipeDimType;

            cmbSLFMPipeScope.Items.Clear();
            for (int i = 0; i < 4; i++)
            {
                cmbSLFMPipeScope.Items.Add(ConfigDataOperate.arDrivePipeDimPartName[i]);
            }
            cmbSLFMPipeScope.SelectedIndex = (int)m_ConfigData.InFlexSealDrivePipeDimType;
        }
        #endregion


        #region 消息事件处理
        private void SetOKCancelBtnEnable()
        {
        }

        private void cmbInterest_zxnPath_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetOKCancelBtnEnable();
        }

        private void txtInput_TextChanged(object sender, EventArgs e)
        {
            SetOKCancelBtnEnable();
        }
        #endregion 消息事件处理

        #region InitializeComponent
        /// <summary>
        /// Builds the layout; btnGetDirPath is wired to OK_Ok with DialogResult.OK, btnClose
        /// returns Cancel without saving, and Load is wired to All_Load. groupBox1 is hidden, so
        /// its radio buttons only carry the loaded drive pipe type through to OK. The combo items
        /// added here are replaced when the form loads.
        /// </summary>
        private void InitializeComponent()
        {
            gbCfgMain = new HYGroupBoxBlackSide();
            gbRd = new HYGroupBoxBlackSide();
            label13 = new Label();
            label12 = new Label();
            pictureBoxRadius = new PictureBox();
            txtInputVR = new Controls.HYTextBox();
            pictureBoxRadius2 = new PictureBox();
            txtInputRd = new Controls.HYTextBox();
            gbRect = new HYGroupBoxBlackSide();
            labExactRect = new Label();
            labRectTitle = new Label();
            txtInputX = new Controls.HYTextBox();
            txtInputY = new Controls.HYTextBox();
            groupBox1 = new HYGroupBoxBlackSide();
            rdoMMJN = new RadioButton();
            btnCheckType = new Button();
            rdoJZFKB = new RadioButton();
            rdoSFJNC = new RadioButton();
            rdoSFJNB = new RadioButton();
            rdoSFJNA = new RadioButton();
            groupBox2 = new HYGroupBoxBlackSide();
            cmbSLFMPipeScope = new ComboBox();
            cmbSFZMPipeScope = new ComboBox();
            label15 = new Label();
            lab作用范围 = new Label();
            cmbSLJMPipeScope = new ComboBox();
            labFlexSealScope = new Label();
            cmbSFJMPipeScope = new ComboBox();
            labFlexWPScope = new Label();
            btnGetDirPath = new Button();
            btnClose = new Button();
            gbCfgMain.SuspendLayout();
            gbRd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxRadius2)).BeginInit();
            gbRect.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            //
            // gbCfgMain
            //
            gbCfgMain.Controls.Add(gbRd);
            gbCfgMain.Controls.Add(groupBox1);
            gbCfgMain.Controls.Add(gbRect);
            gbCfgMain.Location = new System.Drawing.Point(10, 10);
            gbCfgMain.Name = "gbCfgMain";
            gbCfgMain.Size = new System.Drawing.Size(440, 156);
            gbCfgMain.TabIndex = 1;
            gbCfgMain.TabStop = false;
            gbCfgMain.Text = "开口范围与套管选型配置";
            //
            // gbRd
            //
            gbRd.Controls.Add(label13);
            gbRd.Controls.Add(label12);
            gbRd.Controls.Add(pictureBoxRadius);
            gbRd.Controls.Add(txtInputVR);
            gbRd.Controls.Add(pictureBoxRadius2);
            gbRd.Controls.Add(txtInputRd);
            gbRd.Location = new System.Drawing.Point(5, 20);
            gbRd.Margin = new Padding(2);
            gbRd.Name = "gbRd";
            gbRd.Padding = new Padding(2);
            gbRd.Size = new System.Drawing.Size(238, 126);
            gbRd.TabIndex = 0;
            gbRd.TabStop = false;
            gbRd.Text = "开口装饰板";
            //
            // label13
            //
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(118, 102);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(53, 12);
            label13.TabIndex = 8;
            label13.Text = "R2(mm)";
            //
            // label12
            //
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(3, 102);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(53, 12);
            label12.TabIndex = 6;
            label12.Text = "R1(mm)";
            //
            // pictureBoxRadius
            //
            pictureBoxRadius.Image = (System.Drawing.Image)Properties.Resources.GetBitmap4();
            pictureBoxRadius.Location = new System.Drawing.Point(2, 20);
            pictureBoxRadius.Name = "pictureBoxRadius";
            pictureBoxRadius.Size = new System.Drawing.Size(70, 71);
            pictureBoxRadius.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBoxRadius.TabIndex = 10;
            pictureBoxRadius.TabStop = false;
            //
            // txtInputVR
            //
            this.txtInputVR.Efficacious = -1;
            this.txtInputVR.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtInputVR.IsEmpty = false;
            this.txtInputVR.IsInputMinus = false;
            this.txtInputVR.IsInputPlus = false;
            this.txtInputVR.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtInputVR.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtInputVR.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txtInputVR.IsRecord = false;
            this.txtInputVR.IsRemoveZero = false;
            this.txtInputVR.Location = new System.Drawing.Point(176, 98);
            this.txtInputVR.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.txtInputVR.Name = "txtInputVR";
            this.txtInputVR.Prefix = "";
            this.txtInputVR.Size = new System.Drawing.Size(52, 21);
            this.txtInputVR.TabIndex = 1;
            //
            // pictureBoxRadius2
            //
            pictureBoxRadius2.Image = (System.Drawing.Image)Properties.Resources.GetBitmap7();
            pictureBoxRadius2.Location = new System.Drawing.Point(120, 20);
            pictureBoxRadius2.Name = "pictureBoxRadius2";
            pictureBoxRadius2.Size = new System.Drawing.Size(70, 71);
            pictureBoxRadius2.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBoxRadius2.TabIndex = 9;
            pictureBoxRadius2.TabStop = false;
            //
            // txtInputRd
            //
            this.txtInputRd.Efficacious = -1;
            this.txtInputRd.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtInputRd.IsEmpty = false;
            this.txtInputRd.IsInputMinus = false;
            this.txtInputRd.IsInputPlus = false;
            this.txtInputRd.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtInputRd.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtInputRd.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txtInputRd.IsRecord = false;
            this.txtInputRd.IsRemoveZero = false;
            this.txtInputRd.Location = new System.Drawing.Point(59, 98);
            this.txtInputRd.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.txtInputRd.Name = "txtInputRd";
            this.txtInputRd.Prefix = "";
            this.txtInputRd.Size = new System.Drawing.Size(52, 21);
            this.txtInputRd.TabIndex = 0;
            //
            // gbRect
            //
            gbRect.Controls.Add(labExactRect);
            gbRect.Controls.Add(labRectTitle);
            gbRect.Controls.Add(txtInputX);
            gbRect.Controls.Add(txtInputY);
            gbRect.Location = new System.Drawing.Point(255, 20);
            gbRect.Margin = new Padding(2);
            gbRect.Name = "gbRect";
            gbRect.Padding = new Padding(2);
            gbRect.Size = new System.Drawing.Size(180, 126);
            gbRect.TabIndex = 4;
            gbRect.TabStop = false;
            gbRect.Text = "开口合并";
            //
            // labExactRect
            //
            labExactRect.AutoSize = true;
            labExactRect.Location = new System.Drawing.Point(8, 58);
            labExactRect.Name = "labExactRect";
            labExactRect.Size = new System.Drawing.Size(101, 12);
            labExactRect.TabIndex = 12;
            labExactRect.Text = "DI合并距离差值(mm):";
            labExactRect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // labRectTitle
            //
            labRectTitle.AutoSize = true;
            labRectTitle.Location = new System.Drawing.Point(8, 26);
            labRectTitle.Name = "labRectTitle";
            labRectTitle.Size = new System.Drawing.Size(101, 12);
            labRectTitle.TabIndex = 10;
            labRectTitle.Text = "D2合并距离差值(mm):";
            labRectTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtInputX
            //
            this.txtInputX.Efficacious = -1;
            this.txtInputX.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtInputX.IsEmpty = false;
            this.txtInputX.IsInputMinus = false;
            this.txtInputX.IsInputPlus = false;
            this.txtInputX.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtInputX.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtInputX.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txtInputX.IsRecord = false;
            this.txtInputX.IsRemoveZero = false;
            this.txtInputX.Location = new System.Drawing.Point(112, 24);
            this.txtInputX.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.txtInputX.Name = "txtInputX";
            this.txtInputX.Prefix = "";
            this.txtInputX.Size = new System.Drawing.Size(63, 21);
            this.txtInputX.TabIndex = 0;
            //
            // txtInputY
            //
            this.txtInputY.Efficacious = -1;
            this.txtInputY.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtInputY.IsEmpty = false;
            this.txtInputY.IsInputMinus = false;
            this.txtInputY.IsInputPlus = false;
            this.txtInputY.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtInputY.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtInputY.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txtInputY.IsRecord = false;
            this.txtInputY.IsRemoveZero = false;
            this.txtInputY.Location = new System.Drawing.Point(112, 56);
            this.txtInputY.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.txtInputY.Name = "txtInputY";
            this.txtInputY.Prefix = "";
            this.txtInputY.Size = new System.Drawing.Size(63, 21);
            this.txtInputY.TabIndex = 1;
            //
            // groupBox1
            //
            groupBox1.Controls.Add(rdoMMJN);
            groupBox1.Controls.Add(btnCheckType);
            groupBox1.Controls.Add(rdoJZFKB);
            groupBox1.Controls.Add(rdoSFJNC);
            groupBox1.Controls.Add(rdoSFJNB);
            groupBox1.Controls.Add(rdoSFJNA);
            groupBox1.Location = new System.Drawing.Point(406, 117);
            groupBox1.Margin = new Padding(2);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(2);
            groupBox1.Size = new System.Drawing.Size(116, 98);
            groupBox1.TabIndex = 4;
            groupBox1.TabStop = false;
            groupBox1.Text = "开孔连接件类型选择";
            groupBox1.Visible = false;
            //
            // rdoMMJN
            //
            rdoMMJN.AutoSize = true;
            rdoMMJN.Location = new System.Drawing.Point(16, 46);
            rdoMMJN.Name = "rdoMMJN";
            rdoMMJN.Size = new System.Drawing.Size(77, 16);
            rdoMMJN.TabIndex = 21;
            rdoMMJN.TabStop = true;
            rdoMMJN.Text = "水密刚性A";
            rdoMMJN.UseVisualStyleBackColor = true;
            //
            // btnCheckType
            //
            btnCheckType.Location = new System.Drawing.Point(4, 66);
            btnCheckType.Name = "btnCheckType";
            btnCheckType.Size = new System.Drawing.Size(118, 23);
            btnCheckType.TabIndex = 22;
            btnCheckType.Text = "全局刷新";
            btnCheckType.UseVisualStyleBackColor = true;
            //
            // rdoJZFKB
            //
            rdoJZFKB.AutoSize = true;
            rdoJZFKB.Location = new System.Drawing.Point(16, -40);
            rdoJZFKB.Name = "rdoJZFKB";
            rdoJZFKB.Size = new System.Drawing.Size(77, 16);
            rdoJZFKB.TabIndex = 17;
            rdoJZFKB.TabStop = true;
            rdoJZFKB.Text = "挠性防开裂B";
            rdoJZFKB.UseVisualStyleBackColor = true;
            //
            // rdoSFJNC
            //
            rdoSFJNC.AutoSize = true;
            rdoSFJNC.Location = new System.Drawing.Point(16, 26);
            rdoSFJNC.Name = "rdoSFJNC";
            rdoSFJNC.Size = new System.Drawing.Size(77, 16);
            rdoSFJNC.TabIndex = 20;
            rdoSFJNC.TabStop = true;
            rdoSFJNC.Text = "水密刚性C";
            rdoSFJNC.UseVisualStyleBackColor = true;
            //
            // rdoSFJNB
            //
            rdoSFJNB.AutoSize = true;
            rdoSFJNB.Location = new System.Drawing.Point(16, -18);
            rdoSFJNB.Name = "rdoSFJNB";
            rdoSFJNB.Size = new System.Drawing.Size(77, 16);
            rdoSFJNB.TabIndex = 18;
            rdoSFJNB.TabStop = true;
            rdoSFJNB.Text = "水密刚性B";
            rdoSFJNB.UseVisualStyleBackColor = true;
            //
            // rdoSFJNA
            //
            rdoSFJNA.AutoSize = true;
            rdoSFJNA.Location = new System.Drawing.Point(16, 4);
            rdoSFJNA.Name = "rdoSFJNA";
            rdoSFJNA.Size = new System.Drawing.Size(77, 16);
            rdoSFJNA.TabIndex = 19;
            rdoSFJNA.TabStop = true;
            rdoSFJNA.Text = "挠性防开裂A";
            rdoSFJNA.UseVisualStyleBackColor = true;
            //
            // groupBox2
            //
            groupBox2.Controls.Add(cmbSLFMPipeScope);
            groupBox2.Controls.Add(cmbSFZMPipeScope);
            groupBox2.Controls.Add(label15);
            groupBox2.Controls.Add(lab作用范围);
            groupBox2.Controls.Add(cmbSLJMPipeScope);
            groupBox2.Controls.Add(labFlexSealScope);
            groupBox2.Controls.Add(cmbSFJMPipeScope);
            groupBox2.Controls.Add(labFlexWPScope);
            groupBox2.Location = new System.Drawing.Point(9, 172);
            groupBox2.Margin = new Padding(2);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(2);
            groupBox2.Size = new System.Drawing.Size(442, 66);
            groupBox2.TabIndex = 5;
            groupBox2.TabStop = false;
            groupBox2.Text = "防水套管与密闭套管类型选择";
            //
            // cmbSLFMPipeScope
            //
            cmbSLFMPipeScope.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSLFMPipeScope.FormattingEnabled = true;
            cmbSLFMPipeScope.Items.AddRange(new object[] { "", "Ⅰ常规+C斜刚性密闭套管", "Ⅱ常规+A拒水刚性密闭套管", "Ⅲ拒水+A拒水刚性防水套管" });
            cmbSLFMPipeScope.Location = new System.Drawing.Point(364, 38);
            cmbSLFMPipeScope.Margin = new Padding(2);
            cmbSLFMPipeScope.Name = "cmbSLFMPipeScope";
            cmbSLFMPipeScope.Size = new System.Drawing.Size(72, 20);
            cmbSLFMPipeScope.TabIndex = 3;
            //
            // cmbSFZMPipeScope
            //
            cmbSFZMPipeScope.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSFZMPipeScope.FormattingEnabled = true;
            cmbSFZMPipeScope.Items.AddRange(new object[] { "", "Ⅰ常规+C斜刚性密闭套管", "Ⅱ常规+A拒水刚性密闭套管", "Ⅲ拒水+A拒水刚性防水套管" });
            cmbSFZMPipeScope.Location = new System.Drawing.Point(126, 39);
            cmbSFZMPipeScope.Margin = new Padding(2);
            cmbSFZMPipeScope.Name = "cmbSFZMPipeScope";
            cmbSFZMPipeScope.Size = new System.Drawing.Size(72, 20);
            cmbSFZMPipeScope.TabIndex = 1;
            //
            // label15
            //
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(285, 42);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(77, 12);
            label15.TabIndex = 6;
            label15.Text = "挠性防水应用:";
            label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lab作用范围
            //
            lab作用范围.AutoSize = true;
            lab作用范围.Location = new System.Drawing.Point(46, 44);
            lab作用范围.Name = "lab作用范围";
            lab作用范围.Size = new System.Drawing.Size(77, 12);
            lab作用范围.TabIndex = 6;
            lab作用范围.Text = "刚性防水应用:";
            lab作用范围.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // cmbSLJMPipeScope
            //
            cmbSLJMPipeScope.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSLJMPipeScope.FormattingEnabled = true;
            cmbSLJMPipeScope.Items.AddRange(new object[] { "", "Ⅰ常规+C斜刚性密闭套管", "Ⅱ常规+A拒水刚性密闭套管", "Ⅲ拒水+A拒水刚性防水套管" });
            cmbSLJMPipeScope.Location = new System.Drawing.Point(364, 14);
            cmbSLJMPipeScope.Margin = new Padding(2);
            cmbSLJMPipeScope.Name = "cmbSLJMPipeScope";
            cmbSLJMPipeScope.Size = new System.Drawing.Size(72, 20);
            cmbSLJMPipeScope.TabIndex = 2;
            //
            // labFlexSealScope
            //
            labFlexSealScope.AutoSize = true;
            labFlexSealScope.Location = new System.Drawing.Point(285, 19);
            labFlexSealScope.Name = "labFlexSealScope";
            labFlexSealScope.Size = new System.Drawing.Size(77, 12);
            labFlexSealScope.TabIndex = 6;
            labFlexSealScope.Text = "柔性密闭应用:";
            labFlexSealScope.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // cmbSFJMPipeScope
            //
            cmbSFJMPipeScope.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSFJMPipeScope.FormattingEnabled = true;
            cmbSFJMPipeScope.Items.AddRange(new object[] { "", "Ⅰ常规+C斜刚性密闭套管", "Ⅱ常规+A拒水刚性密闭套管", "Ⅲ拒水+A拒水刚性防水套管" });
            cmbSFJMPipeScope.Location = new System.Drawing.Point(126, 16);
            cmbSFJMPipeScope.Margin = new Padding(2);
            cmbSFJMPipeScope.Name = "cmbSFJMPipeScope";
            cmbSFJMPipeScope.Size = new System.Drawing.Size(72, 20);
            cmbSFJMPipeScope.TabIndex = 0;
            //
            // labFlexWPScope
            //
            labFlexWPScope.AutoSize = true;
            labFlexWPScope.Location = new System.Drawing.Point(46, 21);
            labFlexWPScope.Name = "labFlexWPScope";
            labFlexWPScope.Size = new System.Drawing.Size(77, 12);
            labFlexWPScope.TabIndex = 6;
            labFlexWPScope.Text = "柔性防水应用:";
            labFlexWPScope.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // btnGetDirPath
            //
            btnGetDirPath.DialogResult = DialogResult.OK;
            btnGetDirPath.Location = new System.Drawing.Point(292, 243);
            btnGetDirPath.Name = "btnGetDirPath";
            btnGetDirPath.Size = new System.Drawing.Size(75, 23);
            btnGetDirPath.TabIndex = 0;
            btnGetDirPath.Text = "确定";
            btnGetDirPath.UseVisualStyleBackColor = true;
            btnGetDirPath.Click += new System.EventHandler(OK_Ok);
            //
            // btnClose
            //
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new System.Drawing.Point(375, 243);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 23);
            btnClose.TabIndex = 1;
            btnClose.Text = "取消";
            btnClose.UseVisualStyleBackColor = true;
            //
            // OfferDataConfigForm
            //
            AcceptButton = btnGetDirPath;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnClose;
            ClientSize = new System.Drawing.Size(460, 277);
            Controls.Add(btnClose);
            Controls.Add(btnGetDirPath);
            Controls.Add(groupBox2);
            Controls.Add(gbCfgMain);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OfferDataConfigForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "开口套管配置";
            Load += new EventHandler(All_Load);
            gbCfgMain.ResumeLayout(false);
            gbRd.ResumeLayout(false);
            gbRd.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxRadius2)).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            gbRect.ResumeLayout(false);
            gbRect.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Disposes the component container when disposing is true, then lets Form release the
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
        #endregion
    }
}
