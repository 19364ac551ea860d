/*
 * Collects parameters for laying out items over a rectangular area, either by row and column
 * counts or by spacing and edge margins. On load, ReadFile fills the boxes from the settings node
 * chosen by GetNodeName and picks the mode from the stored LayAreaType_SE value. The OK handler
 * writes every box back under the same node, fills layAreaParameter, builds rectLayParas, then
 * sets DialogResult. Callers read those two public fields once the dialog returns OK. The two
 * radio buttons sit in different group boxes, so their CheckedChanged handlers uncheck each other
 * and switch which input boxes are enabled.
 */
namespace WelviVio.HVAC
{
    using WelviVio.Controls;
    using WelviVio.DataModel;
    using WelviVio.LIB;
    using WelviVio.LIB.HYControls;
    using WelviVio.Revit;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class LayAirTerminalAreaForm : Form
    {
        /// <summary>
        /// Key/value store that ReadFile reads and WriteToFile writes, always under the key group
        /// held in nodeName, so values persist between openings of the dialog.
        /// </summary>
        private DataModel.UserSetting userSetting = new DataModel.UserSetting();  //方块区域设置窗口记忆存储参数

        /// <summary>
        /// Filled twice: at load from the stored values, and again on OK from the boxes. LimitFlag
        /// 1 means count mode and 2 means distance mode; only the fields of the active mode are set
        /// each time.
        /// </summary>
        public LayAreaParameter layAreaParameter = new LayAreaParameter();//方块区域参数
        /// <summary>
        /// Stays null until OK is pressed, because only GetRectLayParas assigns it.
        /// </summary>
        public RectLayParamers rectLayParas;//长方形区域设置
        /// <summary>
        /// Starts at the AirTerminalAreaForm node; GetNodeName may switch it, and that must happen
        /// before Load runs ReadFile.
        /// </summary>
        private string nodeName = MechanicalUserSetting.AirTerminalAreaForm;

        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// This check box and txtOption are created hidden in InitializeComponent and are not read
        /// anywhere else in this form.
        /// </summary>
        private CheckBox chkOption;
        private HYTextBox txtOption;
        private HYTextBox txtColDistanceSide;
        private HYTextBox txtRowDistanceSide;
        private Label lblColDistanceSide;
        private Label lblRowDistanceSide;
        private HYTextBox txtColDistance;
        private HYTextBox txtRowDistance;
        private Label lblColDistance;
        private Label lblRowDistance;
        private RadioButton rbDistance;
        private Label lblRatio;
        private HYTextBox txtRatio;
        private HYTextBox txtColCount;
        private HYTextBox txtRowCount;
        private RadioButton rbCount;
        private Label lblColCount;
        private Label lblRowCount;
        private Label lblAngle;
        private HYTextBox txtAngle;
        private HYGroupBoxBlackSide grpLayArea;
        private HYGroupBoxBlackSide grpDistance;
        private HYGroupBoxBlackSide grpMargin;
        private HYGroupBoxBlackSide grpCount;
        private HYGroupBoxBlackSide grpRatio;

        /// <summary>
        /// 构造
        /// </summary>
        public LayAirTerminalAreaForm(HVACUserSetting userSetting, string name)
        {
            // Controls must exist before SetTitle writes to grpRatio, lblRatio and grpMargin.
            this.InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);
            this.SetTitle(name);
            GetNodeName(name);
        }
        /// <summary>
        /// Same steps as the other constructor. Both read and write through the userSetting field,
        /// not through the parameter.
        /// </summary>
        public LayAirTerminalAreaForm(DataModel.UserSetting userSetting, string name)
        {
            this.InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);
            this.SetTitle(name);
            GetNodeName(name);
        }

        /// <summary>
        /// The caption text e is built into four labels. For example, e = "消防末端" gives the window
        /// title "消防末端-参数设置".
        /// </summary>
        private void SetTitle(string e)
        {
            this.Text = e + "-参数设置";
            this.grpRatio.Text = "基线方向沿边" + e + "方向（矩形）";
            this.lblRatio.Text = e + "标高（米）";
            this.grpMargin.Text = "净空边距（" + e + "）";
        }

        /// <summary>
        /// Only these three exact names change the node; any other name keeps the default chosen in
        /// the field initializer, so those dialogs share its stored values.
        /// </summary>
        private void GetNodeName(string name)
        {
            if (name == "风口调节板")
            {
                this.nodeName = MechanicalUserSetting.AirTerminalAreaForm;
            }
            else if (name == "消防末端")
            {
                this.nodeName = MechanicalUserSetting.FPAirTerminalAreaForm;
            }
            else if (name == "通讯末端")
            {
                this.nodeName = MechanicalUserSetting.SIAirTerminalAreaForm;
            }
        }
        /// <summary>
        /// 确定按钮触发
        /// </summary>
        ///<param name = "sender" >触发对象 </param>
        ///<param name = "e" >触发事件 </param>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Only the angle is checked for emptiness here. The other boxes are parsed below and
            // in GetRectLayParas, so a non-numeric entry throws there.
            if (this.txtAngle.Text == "")
            {
                BelbeTec.Information("基准线与长边的夹角度数不能为空");
                this.txtAngle.Focus();
                return;
            }
            // Becomes the stored LayAreaType_SE value. ReadFile treats only "RectLayAreaParamers"
            // as distance mode, so the default string reopens the dialog in count mode.
            string str = "RectLayParamers";
            if (this.rbCount.Checked)
            {
                layAreaParameter.LimitFlag = 1;
                layAreaParameter.RowCount = Convert.ToInt32(this.txtRowCount.Text.Trim());
                layAreaParameter.ColCount = Convert.ToInt32(this.txtColCount.Text.Trim());
                layAreaParameter.Ratio = Convert.ToDouble(this.txtRatio.Text.Trim());
                str = "RectLayParamers";
            }
            else if (this.rbDistance.Checked)
            {
                layAreaParameter.LimitFlag = 2;
                layAreaParameter.RowDistance = Convert.ToDouble(this.txtRowDistance.Text.Trim());
                layAreaParameter.ColDistance = Convert.ToDouble(this.txtColDistance.Text.Trim());
                layAreaParameter.RowDistanceSide = Convert.ToDouble(this.txtRowDistanceSide.Text.Trim());
                layAreaParameter.ColDistanceSide = Convert.ToDouble(this.txtColDistanceSide.Text.Trim());
                str = "RectLayAreaParamers";
            }
            // Saving happens before GetRectLayParas. If that method's parsing throws, the settings
            // have still been written and DialogResult is not set.
            WriteToFile(str);
            GetRectLayParas();
            // Setting DialogResult closes the form when it is shown as a dialog.
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 取消按钮触发
        /// </summary>
        ///<param name = "sender" >触发对象 </param>
        ///<param name = "e" >触发事件 </param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// 窗口加载
        /// </summary>
        ///<param name = "sender" >触发对象 </param>
        ///<param name = "e" >触发事件 </param>
        private void LayAirTerminalAreaForm_Load(object sender, System.EventArgs e)
        {
            ReadFile();
        }
        /// <summary>
        /// A null or empty stored value falls back to current, which is the designer default. For
        /// example, a missing RowCount_AQ keeps "3".
        /// </summary>
        private string ReadValue(string key, string current)
        {
            string value = this.userSetting.GetValue(this.nodeName, key);
            return string.IsNullOrEmpty(value) ? current : value;
        }
        private void ReadFile()
        {
            this.txtRowCount.Text = ReadValue("RowCount_AQ", this.txtRowCount.Text);
            this.txtColCount.Text = ReadValue("ColCount_AQ", this.txtColCount.Text);
            this.txtRatio.Text = ReadValue("Ratio_AQ", this.txtRatio.Text);
            this.txtRowDistance.Text = ReadValue("RowDistance_AQ", this.txtRowDistance.Text);
            this.txtColDistance.Text = ReadValue("ColDistance_AQ", this.txtColDistance.Text);
            this.txtRowDistanceSide.Text = ReadValue("RowDistanceSide_AQ", this.txtRowDistanceSide.Text);
            this.txtColDistanceSide.Text = ReadValue("ColDistanceSide_AQ", this.txtColDistanceSide.Text);
            string str = this.userSetting.GetValue(this.nodeName, "LayAreaType_SE");
            // The angle bypasses ReadValue, so an empty stored value becomes "0" through the check
            // below rather than the designer text.
            this.txtAngle.Text = this.userSetting.GetValue(this.nodeName, "LayAreaTypeLongRow_AQ");
            if (this.txtAngle.Text == "")
            {
                this.txtAngle.Text = "0";
            }

            // The stored texts must parse as numbers. An empty stored value keeps the designer
            // default; a non-numeric stored value makes Convert throw while the form loads.
            if (str == "RectLayAreaParamers")
            {
                // Checking rbDistance first fires rbDistance_CheckedChanged, which unchecks
                // rbCount and enables the distance boxes. Unchecking rbCount then disables the
                // count boxes.
                this.rbDistance.Checked = true;
                this.rbCount.Checked = false;
                layAreaParameter.LimitFlag = 2;
                layAreaParameter.RowDistance = Convert.ToDouble(this.txtRowDistance.Text.Trim());
                layAreaParameter.ColDistance = Convert.ToDouble(this.txtColDistance.Text.Trim());
                layAreaParameter.RowDistanceSide = Convert.ToDouble(this.txtRowDistanceSide.Text.Trim());
                layAreaParameter.ColDistanceSide = Convert.ToDouble(this.txtColDistanceSide.Text.Trim());
            }
            else
            {
                // Any stored value other than "RectLayAreaParamers", including none at all,
                // selects count mode.
                this.rbCount.Checked = true;
                this.rbDistance.Checked = false;
                layAreaParameter.LimitFlag = 1;
                layAreaParameter.RowCount = Convert.ToInt32(this.txtRowCount.Text.Trim());
                layAreaParameter.ColCount = Convert.ToInt32(this.txtColCount.Text.Trim());
                layAreaParameter.Ratio = Convert.ToDouble(this.txtRatio.Text.Trim());
            }
        }

        /// <summary>
        /// Every box is saved whatever the mode, so switching modes on a later opening shows the
        /// last values typed in both groups.
        /// </summary>
        private void WriteToFile(string name)
        {
            this.userSetting.WriteValue(this.nodeName, "RowCount_AQ", this.txtRowCount.Text.Trim());
            this.userSetting.WriteValue(this.nodeName, "ColCount_AQ", this.txtColCount.Text.Trim());
            this.userSetting.WriteValue(this.nodeName, "Ratio_AQ", this.txtRatio.Text.Trim());
            this.userSetting.WriteValue(this.nodeName, "RowDistance_AQ", this.txtRowDistance.Text.Trim());
            this.userSetting.WriteValue(this.nodeName, "ColDistance_AQ", this.txtColDistance.Text.Trim());
            this.userSetting.WriteValue(this.nodeName, "RowDistanceSide_AQ", this.txtRowDistanceSide.Text.Trim());
            this.userSetting.WriteValue(this.nodeName, "ColDistanceSide_AQ", this.txtColDistanceSide.Text.Trim());
            this.userSetting.WriteValue(this.nodeName, "LayAreaType_SE", name);
            this.userSetting.WriteValue(this.nodeName, "LayAreaTypeLongRow_AQ", this.txtAngle.Text.Trim());
        }
        /// <summary>
        /// 按行列数布置选项切换
        /// </summary>
        ///<param name = "sender" >触发对象 </param>
        ///<param name = "e" >触发事件 </param>
        private void rbCount_CheckedChanged(object sender, EventArgs e)
        {
            // The counterpart radio button lives in grpDistance, outside this button's container,
            // so WinForms does not clear it automatically. It is cleared here instead, and that
            // fires its own handler.
            if (rbCount.Checked)
            {
                rbDistance.Checked = false;
                EnableCountControls(true);
            }
            else
            {
                EnableCountControls(false);
            }
        }

        /// <summary>
        /// 设置行列数输入框是否可用
        /// </summary>
        ///<param name = "e" > 参数 </param>
        private void EnableCountControls(bool e)
        {
            this.txtRowCount.Enabled = e;
            this.txtColCount.Enabled = e;
            this.txtRatio.Enabled = e;
        }
        /// <summary>
        /// 设置间距输入框是否可用
        /// </summary>
        ///<param name = "e" > 参数 </param>
        private void EnableDistanceControls(bool e)
        {
            this.txtRowDistance.Enabled = e;
            this.txtColDistance.Enabled = e;
            this.txtRowDistanceSide.Enabled = e;
            this.txtColDistanceSide.Enabled = e;
        }
        /// <summary>
        /// 按间距布置选项切换
        /// </summary>
        ///<param name = "sender" >触发对象 </param>
        ///<param name = "e" >触发事件 </param>
        private void rbDistance_CheckedChanged(object sender, EventArgs e)
        {
            // Mirror of rbCount_CheckedChanged. Unchecking rbCount triggers its handler, which
            // disables the count boxes.
            if (rbDistance.Checked)
            {
                rbCount.Checked = false;
                EnableDistanceControls(true);
            }
            else
            {
                EnableDistanceControls(false);
            }
        }

        /// <summary>
        /// Attached to the row and column distance boxes only. It runs after the box loses focus
        /// and passes validation.
        /// </summary>
        private void DistanceTextBox_Validated(object sender, EventArgs e)
        {
            if (sender is HYTextBox)
            {
                HYTextBox tb = sender as HYTextBox;
                // double.Parse throws if the text is not a number.
                double num = double.Parse(tb.Text.Trim());
                // Accepts values from 10 to 20000 inclusive. For example, 5 or 25000 shows the
                // message, calls Undo on the box and puts focus back on it.
                if (num < 10 || num > 20000)
                {
                    BelbeTec.Information("行、列距离的距离范围应该在100-20000mm内!");
                    tb.Undo();
                    tb.Focus();
                }
            }
        }

        /// <summary>
        /// 生成矩形区域布置参数
        /// </summary>
        private void GetRectLayParas()
        {
            rectLayParas = new RectLayParamers();
            // Convert.ToInt16 on a bool gives 1 for true and 0 for false, so LayType is 1 in
            // distance mode and 0 in count mode.
            rectLayParas.LayType = (int)Convert.ToInt16(this.rbDistance.Checked);
            // The boxes hold millimetres, so dividing by 1000 gives metres before
            // UnitConvert.LengthToStd. For example, 1000 mm passes 1.0. All four distance boxes
            // and all count boxes are parsed whatever the mode, so disabled boxes must still hold
            // numbers.
            rectLayParas.XSpace = UnitConvert.LengthToStd((double.Parse(this.txtRowDistance.Text.Trim()) / 1000.0));
            rectLayParas.YSpace = UnitConvert.LengthToStd((double.Parse(this.txtColDistance.Text.Trim()) / 1000.0));
            rectLayParas.XMargin = UnitConvert.LengthToStd((double.Parse(this.txtRowDistanceSide.Text.Trim()) / 1000.0));
            rectLayParas.YMargin = UnitConvert.LengthToStd((double.Parse(this.txtColDistanceSide.Text.Trim()) / 1000.0));
            rectLayParas.RowCount = Convert.ToInt32(this.txtRowCount.Text.Trim());
            rectLayParas.ColCount = Convert.ToInt32(this.txtColCount.Text.Trim());
            // Margin takes the value of txtRatio, the box labelled as an elevation in metres.
            rectLayParas.Margin = Convert.ToDouble(this.txtRatio.Text.Trim());
            rectLayParas.AngleRow = Convert.ToDouble(this.txtAngle.Text.Trim());
            rectLayParas.LinkLineWay = 0;
            rectLayParas.DislocationWay = 0;
        }

        /// <summary>
        /// components holds designer-created components and is released only on a disposing call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The distance and margin boxes start disabled and rbCount starts
        /// checked, which matches count mode until ReadFile chooses otherwise. AcceptButton and
        /// CancelButton map Enter and Esc to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LayAirTerminalAreaForm));
            this.grpLayArea = new HYGroupBoxBlackSide();
            this.grpDistance = new HYGroupBoxBlackSide();
            this.grpMargin = new HYGroupBoxBlackSide();
            this.txtColDistanceSide = new HYTextBox();
            this.txtRowDistanceSide = new HYTextBox();
            this.lblColDistanceSide = new Label();
            this.lblRowDistanceSide = new Label();
            this.txtColDistance = new HYTextBox();
            this.txtRowDistance = new HYTextBox();
            this.lblColDistance = new Label();
            this.lblRowDistance = new Label();
            this.rbDistance = new RadioButton();
            this.grpCount = new HYGroupBoxBlackSide();
            this.grpRatio = new HYGroupBoxBlackSide();
            this.lblRatio = new Label();
            this.txtRatio = new HYTextBox();
            this.txtColCount = new HYTextBox();
            this.txtRowCount = new HYTextBox();
            this.rbCount = new RadioButton();
            this.lblColCount = new Label();
            this.lblRowCount = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.chkOption = new CheckBox();
            this.txtOption = new HYTextBox();
            this.lblAngle = new Label();
            this.txtAngle = new HYTextBox();
            this.grpLayArea.SuspendLayout();
            this.grpDistance.SuspendLayout();
            this.grpMargin.SuspendLayout();
            this.grpCount.SuspendLayout();
            this.grpRatio.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLayArea
            // 
            this.grpLayArea.Controls.Add(this.grpDistance);
            this.grpLayArea.Controls.Add(this.grpCount);
            this.grpLayArea.Location = new Point(6, 8);
            this.grpLayArea.Name = "grpLayArea";
            this.grpLayArea.Size = new Size(324, 182);
            this.grpLayArea.TabIndex = 0;
            this.grpLayArea.TabStop = false;
            this.grpLayArea.Text = "布置方式";
            // 
            // grpDistance
            // 
            this.grpDistance.Controls.Add(this.grpMargin);
            this.grpDistance.Controls.Add(this.txtColDistance);
            this.grpDistance.Controls.Add(this.txtRowDistance);
            this.grpDistance.Controls.Add(this.lblColDistance);
            this.grpDistance.Controls.Add(this.lblRowDistance);
            this.grpDistance.Controls.Add(this.rbDistance);
            this.grpDistance.Location = new Point(153, 20);
            this.grpDistance.Name = "grpDistance";
            this.grpDistance.Size = new Size(165, 155);
            this.grpDistance.TabIndex = 0;
            this.grpDistance.TabStop = false;
            this.grpDistance.Text = "";
            // 
            // grpMargin
            // 
            this.grpMargin.Controls.Add(this.txtColDistanceSide);
            this.grpMargin.Controls.Add(this.txtRowDistanceSide);
            this.grpMargin.Controls.Add(this.lblColDistanceSide);
            this.grpMargin.Controls.Add(this.lblRowDistanceSide);
            this.grpMargin.Location = new Point(6, 73);
            this.grpMargin.Name = "grpMargin";
            this.grpMargin.Size = new Size(153, 77);
            this.grpMargin.TabIndex = 8;
            this.grpMargin.TabStop = false;
            this.grpMargin.Text = "净空边距";
            // 
            // txtColDistanceSide
            // 
            this.txtColDistanceSide.DecimalPlaces = -1;
            this.txtColDistanceSide.Efficacious = -1;
            this.txtColDistanceSide.Enabled = false;
            this.txtColDistanceSide.ImeMode = ImeMode.Disable;
            this.txtColDistanceSide.IsEmpty = false;
            this.txtColDistanceSide.IsInputMinus = true;
            this.txtColDistanceSide.IsInputPlus = false;
            this.txtColDistanceSide.IsInt = NumberType.doubles;
            this.txtColDistanceSide.IsNumber = InputSelection.number;
            this.txtColDistanceSide.IsPositive = SymbolSelect.positive;
            this.txtColDistanceSide.IsRecord = false;
            this.txtColDistanceSide.IsRemoveZero = true;
            this.txtColDistanceSide.Location = new Point(74, 45);
            this.txtColDistanceSide.Name = "txtColDistanceSide";
            this.txtColDistanceSide.Prefix = "";
            this.txtColDistanceSide.Size = new Size(70, 21);
            this.txtColDistanceSide.TabIndex = 8;
            this.txtColDistanceSide.Text = "500";
            // 
            // txtRowDistanceSide
            // 
            this.txtRowDistanceSide.DecimalPlaces = -1;
            this.txtRowDistanceSide.Efficacious = -1;
            this.txtRowDistanceSide.Enabled = false;
            this.txtRowDistanceSide.ImeMode = ImeMode.Disable;
            this.txtRowDistanceSide.IsEmpty = false;
            this.txtRowDistanceSide.IsInputMinus = true;
            this.txtRowDistanceSide.IsInputPlus = false;
            this.txtRowDistanceSide.IsInt = NumberType.doubles;
            this.txtRowDistanceSide.IsNumber = InputSelection.number;
            this.txtRowDistanceSide.IsPositive = SymbolSelect.positive;
            this.txtRowDistanceSide.IsRecord = false;
            this.txtRowDistanceSide.IsRemoveZero = true;
            this.txtRowDistanceSide.Location = new Point(74, 20);
            this.txtRowDistanceSide.Name = "txtRowDistanceSide";
            this.txtRowDistanceSide.Prefix = "";
            this.txtRowDistanceSide.Size = new Size(70, 21);
            this.txtRowDistanceSide.TabIndex = 7;
            this.txtRowDistanceSide.Text = "500";
            // 
            // lblColDistanceSide
            // 
            this.lblColDistanceSide.AutoSize = true;
            this.lblColDistanceSide.Location = new Point(5, 49);
            this.lblColDistanceSide.Name = "lblColDistanceSide";
            this.lblColDistanceSide.Size = new Size(77, 12);
            this.lblColDistanceSide.TabIndex = 9;
            this.lblColDistanceSide.Text = "列边距(mm)：";
            // 
            // lblRowDistanceSide
            // 
            this.lblRowDistanceSide.AutoSize = true;
            this.lblRowDistanceSide.Location = new Point(4, 24);
            this.lblRowDistanceSide.Name = "lblRowDistanceSide";
            this.lblRowDistanceSide.Size = new Size(77, 12);
            this.lblRowDistanceSide.TabIndex = 8;
            this.lblRowDistanceSide.Text = "行边距(mm)：";
            // 
            // txtColDistance
            // 
            this.txtColDistance.DecimalPlaces = -1;
            this.txtColDistance.Efficacious = -1;
            this.txtColDistance.Enabled = false;
            this.txtColDistance.ForeColor = Color.Black;
            this.txtColDistance.ImeMode = ImeMode.Disable;
            this.txtColDistance.IsEmpty = false;
            this.txtColDistance.IsInputMinus = true;
            this.txtColDistance.IsInputPlus = false;
            this.txtColDistance.IsInt = NumberType.doubles;
            this.txtColDistance.IsNumber = InputSelection.number;
            this.txtColDistance.IsPositive = SymbolSelect.positive;
            this.txtColDistance.IsRecord = false;
            this.txtColDistance.IsRemoveZero = true;
            this.txtColDistance.Location = new Point(80, 45);
            this.txtColDistance.Name = "txtColDistance";
            this.txtColDistance.Prefix = "";
            this.txtColDistance.Size = new Size(70, 21);
            this.txtColDistance.TabIndex = 6;
            this.txtColDistance.Text = "1000";
            this.txtColDistance.Validated += new EventHandler(this.DistanceTextBox_Validated);
            // 
            // txtRowDistance
            // 
            this.txtRowDistance.DecimalPlaces = -1;
            this.txtRowDistance.Efficacious = -1;
            this.txtRowDistance.Enabled = false;
            this.txtRowDistance.ForeColor = Color.Black;
            this.txtRowDistance.ImeMode = ImeMode.Disable;
            this.txtRowDistance.IsEmpty = false;
            this.txtRowDistance.IsInputMinus = true;
            this.txtRowDistance.IsInputPlus = false;
            this.txtRowDistance.IsInt = NumberType.doubles;
            this.txtRowDistance.IsNumber = InputSelection.number;
            this.txtRowDistance.IsPositive = SymbolSelect.positive;
            this.txtRowDistance.IsRecord = false;
            this.txtRowDistance.IsRemoveZero = true;
            this.txtRowDistance.Location = new Point(80, 20);
            this.txtRowDistance.Name = "txtRowDistance";
            this.txtRowDistance.Prefix = "";
            this.txtRowDistance.Size = new Size(70, 21);
            this.txtRowDistance.TabIndex = 5;
            this.txtRowDistance.Text = "1000";
            this.txtRowDistance.Validated += new EventHandler(this.DistanceTextBox_Validated);
            // 
            // lblColDistance
            // 
            this.lblColDistance.AutoSize = true;
            this.lblColDistance.Location = new Point(8, 49);
            this.lblColDistance.Name = "lblColDistance";
            this.lblColDistance.Size = new Size(77, 12);
            this.lblColDistance.TabIndex = 4;
            this.lblColDistance.Text = "列距离(mm)：";
            // 
            // lblRowDistance
            // 
            this.lblRowDistance.AutoSize = true;
            this.lblRowDistance.Location = new Point(8, 24);
            this.lblRowDistance.Name = "lblRowDistance";
            this.lblRowDistance.Size = new Size(77, 12);
            this.lblRowDistance.TabIndex = 3;
            this.lblRowDistance.Text = "行距离(mm)：";
            // 
            // rbDistance
            // 
            this.rbDistance.AutoSize = true;
            this.rbDistance.Location = new Point(8, 0);
            this.rbDistance.Name = "rbDistance";
            this.rbDistance.Size = new Size(71, 16);
            this.rbDistance.TabIndex = 2;
            this.rbDistance.Text = "按间距";
            this.rbDistance.UseVisualStyleBackColor = true;
            this.rbDistance.CheckedChanged += new EventHandler(this.rbDistance_CheckedChanged);
            // 
            // grpCount
            // 
            this.grpCount.Controls.Add(this.grpRatio);
            this.grpCount.Controls.Add(this.txtColCount);
            this.grpCount.Controls.Add(this.txtRowCount);
            this.grpCount.Controls.Add(this.rbCount);
            this.grpCount.Controls.Add(this.lblColCount);
            this.grpCount.Controls.Add(this.lblRowCount);
            this.grpCount.Location = new Point(6, 20);
            this.grpCount.Name = "grpCount";
            this.grpCount.Size = new Size(141, 155);
            this.grpCount.TabIndex = 0;
            this.grpCount.TabStop = false;
            this.grpCount.Text = "";
            // 
            // grpRatio
            // 
            this.grpRatio.Controls.Add(this.lblRatio);
            this.grpRatio.Controls.Add(this.txtRatio);
            this.grpRatio.Location = new Point(5, 73);
            this.grpRatio.Name = "grpRatio";
            this.grpRatio.Size = new Size(129, 77);
            this.grpRatio.TabIndex = 6;
            this.grpRatio.TabStop = false;
            this.grpRatio.Text = "基线方向";
            // 
            // lblRatio
            // 
            this.lblRatio.AutoSize = true;
            this.lblRatio.Location = new Point(7, 23);
            this.lblRatio.Name = "lblRatio";
            this.lblRatio.Size = new Size(113, 12);
            this.lblRatio.TabIndex = 0;
            this.lblRatio.Text = "标高（米）";
            // 
            // txtRatio
            // 
            this.txtRatio.DecimalPlaces = -1;
            this.txtRatio.Efficacious = -1;
            this.txtRatio.ImeMode = ImeMode.Disable;
            this.txtRatio.IsEmpty = false;
            this.txtRatio.IsInputMinus = true;
            this.txtRatio.IsInputPlus = false;
            this.txtRatio.IsInt = NumberType.doubles;
            this.txtRatio.IsNumber = InputSelection.number;
            this.txtRatio.IsPositive = SymbolSelect.positive;
            this.txtRatio.IsRecord = false;
            this.txtRatio.IsRemoveZero = true;
            this.txtRatio.Location = new Point(9, 44);
            this.txtRatio.Name = "txtRatio";
            this.txtRatio.Prefix = "";
            this.txtRatio.Size = new Size(111, 21);
            this.txtRatio.TabIndex = 3;
            this.txtRatio.Text = "0";
            // 
            // txtColCount
            // 
            this.txtColCount.DecimalPlaces = -1;
            this.txtColCount.Efficacious = -1;
            this.txtColCount.ForeColor = Color.Black;
            this.txtColCount.ImeMode = ImeMode.Disable;
            this.txtColCount.IsEmpty = false;
            this.txtColCount.IsInputMinus = true;
            this.txtColCount.IsInputPlus = false;
            this.txtColCount.IsInt = NumberType.integer;
            this.txtColCount.IsNumber = InputSelection.number;
            this.txtColCount.IsPositive = SymbolSelect.positive;
            this.txtColCount.IsRecord = false;
            this.txtColCount.IsRemoveZero = true;
            this.txtColCount.Location = new Point(45, 45);
            this.txtColCount.Name = "txtColCount";
            this.txtColCount.Prefix = "";
            this.txtColCount.Size = new Size(80, 21);
            this.txtColCount.TabIndex = 1;
            this.txtColCount.Text = "3";
            // 
            // txtRowCount
            // 
            this.txtRowCount.DecimalPlaces = -1;
            this.txtRowCount.Efficacious = -1;
            this.txtRowCount.ForeColor = Color.Black;
            this.txtRowCount.ImeMode = ImeMode.Disable;
            this.txtRowCount.IsEmpty = false;
            this.txtRowCount.IsInputMinus = true;
            this.txtRowCount.IsInputPlus = false;
            this.txtRowCount.IsInt = NumberType.integer;
            this.txtRowCount.IsNumber = InputSelection.number;
            this.txtRowCount.IsPositive = SymbolSelect.positive;
            this.txtRowCount.IsRecord = false;
            this.txtRowCount.IsRemoveZero = true;
            this.txtRowCount.Location = new Point(45, 20);
            this.txtRowCount.Name = "txtRowCount";
            this.txtRowCount.Prefix = "";
            this.txtRowCount.Size = new Size(80, 21);
            this.txtRowCount.TabIndex = 0;
            this.txtRowCount.Text = "3";
            // 
            // rbCount
            // 
            this.rbCount.AutoSize = true;
            this.rbCount.Checked = true;
            this.rbCount.Location = new Point(8, 0);
            this.rbCount.Name = "rbCount";
            this.rbCount.Size = new Size(71, 16);
            this.rbCount.TabIndex = 1;
            this.rbCount.TabStop = true;
            this.rbCount.Text = "按行列数";
            this.rbCount.UseVisualStyleBackColor = true;
            this.rbCount.CheckedChanged += new EventHandler(this.rbCount_CheckedChanged);
            // 
            // lblColCount
            // 
            this.lblColCount.AutoSize = true;
            this.lblColCount.Location = new Point(8, 48);
            this.lblColCount.Name = "lblColCount";
            this.lblColCount.Size = new Size(41, 12);
            this.lblColCount.TabIndex = 0;
            this.lblColCount.Text = "列数：";
            // 
            // lblRowCount
            // 
            this.lblRowCount.AutoSize = true;
            this.lblRowCount.Location = new Point(8, 24);
            this.lblRowCount.Name = "lblRowCount";
            this.lblRowCount.Size = new Size(41, 12);
            this.lblRowCount.TabIndex = 0;
            this.lblRowCount.Text = "行数：";
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(168, 196);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(249, 196);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // chkOption
            // 
            this.chkOption.AutoSize = true;
            this.chkOption.Location = new Point(12, 184);
            this.chkOption.Name = "chkOption";
            this.chkOption.Size = new Size(84, 16);
            this.chkOption.TabIndex = 2;
            this.chkOption.Text = "其他设置";
            this.chkOption.UseVisualStyleBackColor = true;
            this.chkOption.Visible = false;
            // 
            // txtOption
            // 
            this.txtOption.DecimalPlaces = -1;
            this.txtOption.Efficacious = -1;
            this.txtOption.ImeMode = ImeMode.Disable;
            this.txtOption.IsEmpty = true;
            this.txtOption.IsInputMinus = true;
            this.txtOption.IsInputPlus = false;
            this.txtOption.IsInt = NumberType.doubles;
            this.txtOption.IsNumber = InputSelection.number;
            this.txtOption.IsPositive = SymbolSelect.positive;
            this.txtOption.IsRecord = false;
            this.txtOption.IsRemoveZero = false;
            this.txtOption.Location = new Point(94, 184);
            this.txtOption.Name = "txtOption";
            this.txtOption.Prefix = "";
            this.txtOption.Size = new Size(59, 21);
            this.txtOption.TabIndex = 4;
            this.txtOption.Visible = false;
            // 
            // lblAngle
            // 
            this.lblAngle.AutoSize = true;
            this.lblAngle.Location = new Point(15, 201);
            this.lblAngle.Name = "lblAngle";
            this.lblAngle.Size = new Size(53, 12);
            this.lblAngle.TabIndex = 5;
            this.lblAngle.Text = "夹角(°)：";
            // 
            // txtAngle
            // 
            this.txtAngle.DecimalPlaces = -1;
            this.txtAngle.Efficacious = -1;
            this.txtAngle.ImeMode = ImeMode.Disable;
            this.txtAngle.IsEmpty = true;
            this.txtAngle.IsInputMinus = false;
            this.txtAngle.IsInputPlus = false;
            this.txtAngle.IsInt = NumberType.doubles;
            this.txtAngle.IsNumber = InputSelection.number;
            this.txtAngle.IsPositive = SymbolSelect.none;
            this.txtAngle.IsRecord = false;
            this.txtAngle.IsRemoveZero = false;
            this.txtAngle.Location = new Point(76, 198);
            this.txtAngle.Name = "txtAngle";
            this.txtAngle.Prefix = "";
            this.txtAngle.Size = new Size(61, 21);
            this.txtAngle.TabIndex = 6;
            this.txtAngle.Text = "0";
            // 
            // LayAirTerminalAreaForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(336, 228);
            this.Controls.Add(this.txtAngle);
            this.Controls.Add(this.lblAngle);
            this.Controls.Add(this.txtOption);
            this.Controls.Add(this.chkOption);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpLayArea);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayAirTerminalAreaForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "参数设置";
            this.Load += new EventHandler(this.LayAirTerminalAreaForm_Load);
            this.grpLayArea.ResumeLayout(false);
            this.grpDistance.ResumeLayout(false);
            this.grpDistance.PerformLayout();
            this.grpMargin.ResumeLayout(false);
            this.grpMargin.PerformLayout();
            this.grpCount.ResumeLayout(false);
            this.grpCount.PerformLayout();
            this.grpRatio.ResumeLayout(false);
            this.grpRatio.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
