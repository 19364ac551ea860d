/*
 * Shows a Revit dialog for choosing one of three radiator connection styles, the supply and return
 * pipe lengths, and optional supply and return pipe accessory family types. On load, saved user
 * settings fill the controls. Pressing OK saves the current values back to the settings and, for
 * each non-empty accessory name, looks up a pipe accessory symbol in the document and appends it
 * to the matching list. The Select buttons replace those lists with the symbol picked in a
 * separate form, and double-clicking a name box clears it. The caller reads the results afterwards
 * through the public getters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using WelviVio.Controls;
using WelviVio.DataModel;
using System.Linq;
using WelviVio.LIB;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 散热器接管
    /// </summary>
    public class FrmConnRadiator : HYBaseForm
    {
        /// <summary>
        /// Source of the ConnRadiatorSet that FormInit reads and RevertValue writes.
        /// </summary>
        private HVACUserSetting _userSetting;
        private Document _document;
        /// <summary>
        /// Null until a symbol is selected or found by name; the getters only ever read element 0.
        /// </summary>
        private List<FamilySymbol> _supplySymbols;   // 供水
        private List<FamilySymbol> _returnSymbols;   // 回水
        /// <summary>
        /// Holds the symbol from the most recent Select click, supply or return, while its family
        /// name is copied to a text box.
        /// </summary>
        private FamilySymbol _familySymbol;

        private IContainer components;
        private GroupBox grpConnStyle;
        private Button tkps1;
        private RadioButton rbConnStyle1;
        private Button tkps6;
        private Button tkps4;
        private Button tkps2;
        private Button tkps5;
        private Button tkps3;
        private RadioButton rbConnStyle3;
        private RadioButton rbConnStyle2;
        private GroupBox grpAccessory;
        private Label lblSupplyName;
        private Label lblReturnName;
        private Button btnSelectSupply;
        private Button btnSelectReturn;
        private Button btnOk;
        private Button btnCancel;
        private Label lblTip;
        private TextBox returnName;
        private TextBox supplyName;
        private GroupBox grpLength;
        private Label lblSupplyLength;
        private Label lblReturnLength;
        private HYTextBox supplyLength;
        private HYTextBox returnLength;

        public FrmConnRadiator(Document document)
        {
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            Icon = Resource.WelviVioIcon;
            _userSetting = new HVACUserSetting();
            // Used both for symbol lookups and by the selection form.
            _document = document;
        }

        /// <summary>
        /// Wired to the form's Load event, so the controls are filled only after they have been
        /// created.
        /// </summary>
        private void OnLoadClick(object o, EventArgs s)
        {
            FormInit();
        }

        private void FormInit()
        {
            ConnRadiatorSet connRadiatorSet = _userSetting.GetConnRadiatorSet();
            // Any stored style other than 2 or 3, including 0, falls back to style 1.
            if (connRadiatorSet.ConnStyle == 2)
                TrggerRadioButton(rbConnStyle2);
            else if (connRadiatorSet.ConnStyle == 3)
                TrggerRadioButton(rbConnStyle3);
            else
                TrggerRadioButton(rbConnStyle1);
            supplyName.Text = connRadiatorSet.SupplyName;
            returnName.Text = connRadiatorSet.ReturnName;
            returnLength.Text = connRadiatorSet.ReturnLength.ToString();
            supplyLength.Text = connRadiatorSet.SupplyLength.ToString();
        }

        private void RevertValue()
        {
            ConnRadiatorSet connRadiatorSet = new ConnRadiatorSet();
            if (rbConnStyle3.Checked)
                connRadiatorSet.ConnStyle = 3;
            else if (rbConnStyle2.Checked)
                connRadiatorSet.ConnStyle = 2;
            else
                connRadiatorSet.ConnStyle = 1;
            connRadiatorSet.SupplyName = supplyName.Text;
            connRadiatorSet.ReturnName = returnName.Text;
            // Convert.ToInt32 throws on empty or non-numeric text.
            connRadiatorSet.ReturnLength = Convert.ToInt32(returnLength.Text);
            connRadiatorSet.SupplyLength = Convert.ToInt32(supplyLength.Text);
            // Settings are written before the lookups, so they persist even if a lookup throws.
            _userSetting.WriteConnRadiatorSet(connRadiatorSet);
            try
            {
                SpaceFamilyDataReader reader = new SpaceFamilyDataReader();
                // 供水
                if (!string.IsNullOrEmpty(connRadiatorSet.SupplyName))
                {
                    // Found symbols are appended. If a Select click already filled the list, that
                    // symbol stays at index 0 and the getters keep returning it. A null list
                    // instead takes the looked-up symbol.
                    var symbol = reader.GetFamilySymbolByNameSubTran(connRadiatorSet.SupplyName, "DN32", _document, BuiltInCategory.OST_PipeAccessory);
                    if (symbol != null)
                    {
                        if (_supplySymbols == null)
                        {
                            _supplySymbols = new List<FamilySymbol>();
                        }
                        _supplySymbols.Add(symbol);
                    }
                }
                // 回水
                if (!string.IsNullOrEmpty(connRadiatorSet.ReturnName))
                {
                    var symbol = reader.GetFamilySymbolByNameSubTran(connRadiatorSet.ReturnName, "DN32", _document, BuiltInCategory.OST_PipeAccessory);
                    if (symbol != null)
                    {
                        if (_returnSymbols == null)
                        {
                            _returnSymbols = new List<FamilySymbol>();
                        }
                        _returnSymbols.Add(symbol);
                    }
                }
            }
            catch (Exception)
            {
                // Lookup failures propagate to OnOkClick, after DialogResult is already OK and the
                // settings are saved.
                throw;
            }
        }

        private void TrggerRadioButton(RadioButton rb)
        {
            // Clicking the radio button checks it, which raises CheckedChanged and so
            // SetBackgroundImage; Select and Focus then move keyboard focus to it.
            rb.PerformClick();
            rb.Select();
            rb.Focus();
        }

        private void SetBackgroundImage()
        {
            System.Drawing.Color dc = System.Drawing.Color.White;
            System.Drawing.Color dc2 = System.Drawing.Color.DeepSkyBlue;
            // Each style highlights one pair of pictures: style 1 uses tkps1 and tkps2, style 2
            // uses tkps3 and tkps4, style 3 uses tkps5 and tkps6. If no radio button is checked,
            // the colours are left unchanged.
            if (rbConnStyle1.Checked)
            {
                tkps1.BackColor = dc2;
                tkps2.BackColor = dc2;
                tkps3.BackColor = dc;
                tkps4.BackColor = dc;
                tkps5.BackColor = dc;
                tkps6.BackColor = dc;
            }
            else if (rbConnStyle2.Checked)
            {
                tkps1.BackColor = dc;
                tkps2.BackColor = dc;
                tkps3.BackColor = dc2;
                tkps4.BackColor = dc2;
                tkps5.BackColor = dc;
                tkps6.BackColor = dc;
            }
            else if (rbConnStyle3.Checked)
            {
                tkps1.BackColor = dc;
                tkps2.BackColor = dc;
                tkps3.BackColor = dc;
                tkps4.BackColor = dc;
                tkps5.BackColor = dc2;
                tkps6.BackColor = dc2;
            }
        }

        private void OnOkClick(object o, EventArgs s)
        {
            // On a modal form, setting DialogResult closes it once this handler returns.
            DialogResult = DialogResult.OK;
            RevertValue();
        }

        private void OnCancelClick(object o, EventArgs s)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void OnTkpsClick(object o, EventArgs s)
        {
            SetBackgroundImage();
        }

        private void OnSelectSupplyClick(object o, EventArgs s)
        {
            // A cancelled choice returns null, which clears the list but leaves the text.
            // RevertValue then recovers the symbol by name when OK is pressed.
            _supplySymbols = CallPipeFittingSymbolForm(supplyName.Text);
            if (_supplySymbols != null)
            {
                _familySymbol = _supplySymbols[0];
                // The "(s)" prefix is hidden, so family "(s)Valve" shows as "Valve". A name that
                // is exactly "(s)" is shown unchanged, because the length must exceed 3.
                if (_familySymbol.Family.Name.Length > 3 && _familySymbol.Family.Name.Substring(0, 3).Equals("(s)"))
                {
                    supplyName.Text = _familySymbol.Family.Name.Substring(3);
                }
                else
                {
                    supplyName.Text = _familySymbol.Family.Name;
                }
            }
        }

        private void OnSelectReturnClick(object o, EventArgs s)
        {
            _returnSymbols = CallPipeFittingSymbolForm(returnName.Text);
            if (_returnSymbols != null)
            {
                _familySymbol = _returnSymbols[0];
                if (_familySymbol.Family.Name.Length > 3 && _familySymbol.Family.Name.Substring(0, 3).Equals("(s)"))
                {
                    returnName.Text = _familySymbol.Family.Name.Substring(3);
                }
                else
                {
                    returnName.Text = _familySymbol.Family.Name;
                }
            }
        }

        /// <summary>
        /// Wraps the single symbol from the selection form in a one-element list, or returns null
        /// when nothing was chosen.
        /// </summary>
        private List<FamilySymbol> CallPipeFittingSymbolForm(string symbolName)
        {
            FamilySymbol symbol = new ILayForm(_document).LayPipeAccessoryFormShow(_document, "20", symbolName, true);
            List<FamilySymbol> symbols = null;
            if (symbol != null)
            {
                symbols = new List<FamilySymbol>();
                symbols.Add(symbol);
            }
            return symbols;
        }

        private void OnMouseDoubleClick(object o, MouseEventArgs s)
        {
            TextBox textBox = o as TextBox;
            // Boxes are told apart by the Name values set in InitializeComponent, not by field
            // names. Clearing both text and list makes the getters return null and makes OK save
            // an empty name, which skips the lookup.
            if (textBox.Name == "tbSupplyName" && !string.IsNullOrEmpty(textBox.Text))
            {
                supplyName.Text = "";
                _supplySymbols = null;
            }
            if (textBox.Name == "tbReturnName" && !string.IsNullOrEmpty(textBox.Text))
            {
                returnName.Text = "";
                _returnSymbols = null;
            }
        }

        /// <summary>
        /// 获取供水配件族类型
        /// </summary>
        public FamilySymbol GetSupplyAccessory()
        {
            FamilySymbol symbol = null;
            // Both conditions are required, so a cleared name hides any list left over from
            // before.
            if (!string.IsNullOrEmpty(supplyName.Text) && _supplySymbols != null)
            {
                symbol = _supplySymbols[0];
            }
            return symbol;
        }

        /// <summary>
        /// 获取回水配件族类型
        /// </summary>
        public FamilySymbol GetReturnAccessory()
        {
            FamilySymbol symbol = null;
            if (!string.IsNullOrEmpty(returnName.Text) && _returnSymbols != null)
            {
                symbol = _returnSymbols[0];
            }
            return symbol;
        }
        /// <summary>
        /// 获取供水管段长度
        /// </summary>
        public int GetSupplyLength()
        {
            // Reads the live text with no range check and throws if the text is not an integer.
            return Convert.ToInt32(supplyLength.Text);
        }
        /// <summary>
        /// 获取回水管段长度
        /// </summary>
        public int GetReturnLength()
        {
            return Convert.ToInt32(returnLength.Text);
        }
        /// <summary>
        /// 获取散热器连接方式
        /// </summary>
        public int GetConnStyle()
        {
            // Uses the same mapping as RevertValue: style 1 whenever neither 2 nor 3 is checked.
            int connStyle = 1;
            if (rbConnStyle3.Checked)
                connStyle = 3;
            else if (rbConnStyle2.Checked)
                connStyle = 2;
            return connStyle;
        }

        /// <summary>
        /// Shared by both length boxes; setting Cancel keeps focus in the offending box.
        /// </summary>
        private void OnOkValidating(object o, CancelEventArgs s)
        {
            HYTextBox textBox = o as HYTextBox;
            if (string.IsNullOrEmpty(textBox.Text))
            {
                BelbeTec.Warning("长度不允许空值！");
                s.Cancel = true;
                return;
            }
            try
            {
                Int32 val = Convert.ToInt32(textBox.Text);
                // Accepts 1 to 5000 inclusive: "0" and "5001" are rejected, and "5000" passes.
                if (val <= 0 || val > 5000)
                {
                    BelbeTec.Warning("长度只允许输入正数范围为：(0<x<5000) !");
                    s.Cancel = true;
                }
            }
            catch (Exception)
            {
                BelbeTec.Warning("输入不合法!范围为（0<x<5000）");
                s.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out three groups plus the OK and Cancel buttons. It wires every radio button's
        /// CheckedChanged to the picture highlight and both length boxes' Validating to the range
        /// check. It also sets the name box Names that OnMouseDoubleClick matches. OK is the
        /// AcceptButton, so Enter runs OnOkClick.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmConnRadiator));
            grpConnStyle = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            rbConnStyle3 = new RadioButton();
            rbConnStyle2 = new RadioButton();
            rbConnStyle1 = new RadioButton();
            tkps6 = new Button();
            tkps4 = new Button();
            tkps2 = new Button();
            tkps5 = new Button();
            tkps3 = new Button();
            tkps1 = new Button();
            grpAccessory = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            lblTip = new Label();
            btnSelectReturn = new Button();
            btnSelectSupply = new Button();
            returnName = new TextBox();
            supplyName = new TextBox();
            lblReturnName = new Label();
            lblSupplyName = new Label();
            btnOk = new Button();
            btnCancel = new Button();
            grpLength = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            returnLength = new HYTextBox();
            supplyLength = new HYTextBox();
            lblSupplyLength = new Label();
            lblReturnLength = new Label();
            grpConnStyle.SuspendLayout();
            grpAccessory.SuspendLayout();
            grpLength.SuspendLayout();
            SuspendLayout();
            // 连接方式
            grpConnStyle.Controls.Add(rbConnStyle3);
            grpConnStyle.Controls.Add(rbConnStyle2);
            grpConnStyle.Controls.Add(rbConnStyle1);
            grpConnStyle.Controls.Add(tkps6);
            grpConnStyle.Controls.Add(tkps4);
            grpConnStyle.Controls.Add(tkps2);
            grpConnStyle.Controls.Add(tkps5);
            grpConnStyle.Controls.Add(tkps3);
            grpConnStyle.Controls.Add(tkps1);
            grpConnStyle.Location = new System.Drawing.Point(8, 12);
            grpConnStyle.Name = "grpConnStyle";
            grpConnStyle.Size = new System.Drawing.Size(255, 202);
            grpConnStyle.TabIndex = 0;
            grpConnStyle.TabStop = false;
            grpConnStyle.Text = "连接方式";
            rbConnStyle3.AutoSize = true;
            rbConnStyle3.Location = new System.Drawing.Point(190, 24);
            rbConnStyle3.Name = "rbConnStyle3";
            rbConnStyle3.Size = new System.Drawing.Size(47, 16);
            rbConnStyle3.TabIndex = 8;
            rbConnStyle3.TabStop = true;
            rbConnStyle3.Text = "方式3";
            rbConnStyle3.UseVisualStyleBackColor = true;
            rbConnStyle3.CheckedChanged += new EventHandler(OnTkpsClick);
            rbConnStyle2.AutoSize = true;
            rbConnStyle2.Location = new System.Drawing.Point(104, 24);
            rbConnStyle2.Name = "rbConnStyle2";
            rbConnStyle2.Size = new System.Drawing.Size(47, 16);
            rbConnStyle2.TabIndex = 7;
            rbConnStyle2.TabStop = true;
            rbConnStyle2.Text = "方式2";
            rbConnStyle2.UseVisualStyleBackColor = true;
            rbConnStyle2.CheckedChanged += new EventHandler(OnTkpsClick);
            rbConnStyle1.AutoSize = true;
            rbConnStyle1.Location = new System.Drawing.Point(18, 24);
            rbConnStyle1.Name = "rbConnStyle1";
            rbConnStyle1.Size = new System.Drawing.Size(47, 16);
            rbConnStyle1.TabIndex = 6;
            rbConnStyle1.TabStop = true;
            rbConnStyle1.Text = "方式1";
            rbConnStyle1.UseVisualStyleBackColor = true;
            rbConnStyle1.CheckedChanged += new EventHandler(OnTkpsClick);
            tkps6.BackColor = System.Drawing.Color.White;
            tkps6.BackgroundImage = (System.Drawing.Image)resources.GetObject("tkps6.BackgroundImage");
            tkps6.BackgroundImageLayout = ImageLayout.Center;
            tkps6.FlatStyle = FlatStyle.Flat;
            tkps6.Location = new System.Drawing.Point(178, 124);
            tkps6.Name = "tkps6";
            tkps6.Size = new System.Drawing.Size(70, 70);
            tkps6.TabIndex = 5;
            tkps6.UseVisualStyleBackColor = false;
            tkps4.BackColor = System.Drawing.Color.White;
            tkps4.BackgroundImage = (System.Drawing.Image)resources.GetObject("tkps4.BackgroundImage");
            tkps4.BackgroundImageLayout = ImageLayout.Center;
            tkps4.FlatStyle = FlatStyle.Flat;
            tkps4.Location = new System.Drawing.Point(92, 124);
            tkps4.Name = "tkps4";
            tkps4.Size = new System.Drawing.Size(70, 70);
            tkps4.TabIndex = 4;
            tkps4.UseVisualStyleBackColor = false;
            tkps2.BackColor = System.Drawing.Color.White;
            tkps2.BackgroundImage = (System.Drawing.Image)resources.GetObject("tkps2.BackgroundImage");
            tkps2.BackgroundImageLayout = ImageLayout.Center;
            tkps2.FlatStyle = FlatStyle.Flat;
            tkps2.Location = new System.Drawing.Point(6, 124);
            tkps2.Name = "tkps2";
            tkps2.Size = new System.Drawing.Size(70, 70);
            tkps2.TabIndex = 3;
            tkps2.UseVisualStyleBackColor = false;
            tkps5.BackColor = System.Drawing.Color.White;
            tkps5.BackgroundImage = (System.Drawing.Image)resources.GetObject("tkps5.BackgroundImage");
            tkps5.BackgroundImageLayout = ImageLayout.Center;
            tkps5.FlatStyle = FlatStyle.Flat;
            tkps5.Location = new System.Drawing.Point(178, 48);
            tkps5.Name = "tkps5";
            tkps5.Size = new System.Drawing.Size(70, 70);
            tkps5.TabIndex = 2;
            tkps5.UseVisualStyleBackColor = false;
            tkps3.BackColor = System.Drawing.Color.White;
            tkps3.BackgroundImage = (System.Drawing.Image)resources.GetObject("tkps3.BackgroundImage");
            tkps3.BackgroundImageLayout = ImageLayout.Center;
            tkps3.FlatStyle = FlatStyle.Flat;
            tkps3.Location = new System.Drawing.Point(92, 48);
            tkps3.Name = "tkps3";
            tkps3.Size = new System.Drawing.Size(70, 70);
            tkps3.TabIndex = 1;
            tkps3.UseVisualStyleBackColor = false;
            tkps1.BackColor = System.Drawing.Color.White;
            tkps1.BackgroundImage = (System.Drawing.Image)resources.GetObject("tkps1.BackgroundImage");
            tkps1.BackgroundImageLayout = ImageLayout.Center;
            tkps1.FlatStyle = FlatStyle.Flat;
            tkps1.Location = new System.Drawing.Point(6, 48);
            tkps1.Name = "tkps1";
            tkps1.Size = new System.Drawing.Size(70, 70);
            tkps1.TabIndex = 0;
            tkps1.UseVisualStyleBackColor = false;
            // 附件
            grpAccessory.Controls.Add(lblTip);
            grpAccessory.Controls.Add(btnSelectReturn);
            grpAccessory.Controls.Add(btnSelectSupply);
            grpAccessory.Controls.Add(returnName);
            grpAccessory.Controls.Add(supplyName);
            grpAccessory.Controls.Add(lblReturnName);
            grpAccessory.Controls.Add(lblSupplyName);
            grpAccessory.Location = new System.Drawing.Point(8, 306);
            grpAccessory.Name = "grpAccessory";
            grpAccessory.Size = new System.Drawing.Size(255, 105);
            grpAccessory.TabIndex = 1;
            grpAccessory.TabStop = false;
            grpAccessory.Text = "接管附件";
            lblTip.AutoSize = true;
            lblTip.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            lblTip.Location = new System.Drawing.Point(6, 84);
            lblTip.Name = "lblTip";
            lblTip.Size = new System.Drawing.Size(173, 12);
            lblTip.TabIndex = 6;
            lblTip.Text = "双击附件名称可清除已选附件";
            btnSelectReturn.FlatStyle = FlatStyle.Flat;
            btnSelectReturn.Location = new System.Drawing.Point(174, 53);
            btnSelectReturn.Name = "btnSelectReturn";
            btnSelectReturn.Size = new System.Drawing.Size(75, 25);
            btnSelectReturn.TabIndex = 5;
            btnSelectReturn.Text = "选择...";
            btnSelectReturn.UseVisualStyleBackColor = true;
            btnSelectReturn.Click += new EventHandler(OnSelectReturnClick);
            btnSelectSupply.FlatStyle = FlatStyle.Flat;
            btnSelectSupply.Location = new System.Drawing.Point(174, 22);
            btnSelectSupply.Name = "btnSelectSupply";
            btnSelectSupply.Size = new System.Drawing.Size(75, 25);
            btnSelectSupply.TabIndex = 4;
            btnSelectSupply.Text = "选择...";
            btnSelectSupply.UseVisualStyleBackColor = true;
            btnSelectSupply.Click += new EventHandler(OnSelectSupplyClick);
            returnName.BorderStyle = BorderStyle.FixedSingle;
            returnName.Location = new System.Drawing.Point(80, 53);
            returnName.Multiline = true;
            returnName.Name = "tbReturnName";
            returnName.ReadOnly = true;
            returnName.Size = new System.Drawing.Size(90, 25);
            returnName.TabIndex = 3;
            returnName.MouseDoubleClick += new MouseEventHandler(OnMouseDoubleClick);
            supplyName.BorderStyle = BorderStyle.FixedSingle;
            supplyName.Location = new System.Drawing.Point(80, 22);
            supplyName.Multiline = true;
            supplyName.Name = "tbSupplyName";
            supplyName.ReadOnly = true;
            supplyName.Size = new System.Drawing.Size(90, 25);
            supplyName.TabIndex = 2;
            supplyName.MouseDoubleClick += new MouseEventHandler(OnMouseDoubleClick);
            lblReturnName.AutoSize = true;
            lblReturnName.Location = new System.Drawing.Point(6, 59);
            lblReturnName.Name = "lblReturnName";
            lblReturnName.Size = new System.Drawing.Size(77, 12);
            lblReturnName.TabIndex = 1;
            lblReturnName.Text = "回水附件：";
            lblSupplyName.AutoSize = true;
            lblSupplyName.Location = new System.Drawing.Point(6, 28);
            lblSupplyName.Name = "lblSupplyName";
            lblSupplyName.Size = new System.Drawing.Size(77, 12);
            lblSupplyName.TabIndex = 0;
            lblSupplyName.Text = "供水附件：";
            // 确定
            btnOk.Location = new System.Drawing.Point(113, 417);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(65, 25);
            btnOk.TabIndex = 2;
            btnOk.Text = "确定";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(OnOkClick);
            // 取消
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(198, 417);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(65, 25);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(OnCancelClick);
            // 管段长度
            grpLength.Controls.Add(returnLength);
            grpLength.Controls.Add(supplyLength);
            grpLength.Controls.Add(lblSupplyLength);
            grpLength.Controls.Add(lblReturnLength);
            grpLength.Location = new System.Drawing.Point(8, 222);
            grpLength.Name = "grpLength";
            grpLength.Size = new System.Drawing.Size(255, 78);
            grpLength.TabIndex = 4;
            grpLength.TabStop = false;
            grpLength.Text = "管段长度";
            returnLength.Efficacious = -1;
            returnLength.ImeMode = ImeMode.Disable;
            returnLength.IsEmpty = false;
            returnLength.IsInputMinus = true;
            returnLength.IsInputPlus = false;
            returnLength.IsInt = NumberType.Int;
            returnLength.IsNumber = InputSelection.Number;
            returnLength.IsPositive = SymbolSelect.Positive;
            returnLength.IsRecord = false;
            returnLength.IsRemoveZero = false;
            returnLength.Location = new System.Drawing.Point(104, 49);
            returnLength.MostValue = new MostValue(0d, 0d);
            returnLength.Multiline = true;
            returnLength.Name = "tbReturnLength";
            returnLength.Prefix = "";
            returnLength.Size = new System.Drawing.Size(144, 23);
            returnLength.TabIndex = 10;
            returnLength.Validating += new CancelEventHandler(OnOkValidating);
            supplyLength.Efficacious = -1;
            supplyLength.ImeMode = ImeMode.Disable;
            supplyLength.IsEmpty = false;
            supplyLength.IsInputMinus = true;
            supplyLength.IsInputPlus = false;
            supplyLength.IsInt = NumberType.Int;
            supplyLength.IsNumber = InputSelection.Number;
            supplyLength.IsPositive = SymbolSelect.Positive;
            supplyLength.IsRecord = false;
            supplyLength.IsRemoveZero = false;
            supplyLength.Location = new System.Drawing.Point(104, 21);
            supplyLength.MostValue = new MostValue(0d, 0d);
            supplyLength.Multiline = true;
            supplyLength.Name = "tbSupplyLength";
            supplyLength.Prefix = "";
            supplyLength.Size = new System.Drawing.Size(144, 23);
            supplyLength.TabIndex = 9;
            supplyLength.Validating += new CancelEventHandler(OnOkValidating);
            lblSupplyLength.AutoSize = true;
            lblSupplyLength.Location = new System.Drawing.Point(6, 24);
            lblSupplyLength.Name = "lblSupplyLength";
            lblSupplyLength.Size = new System.Drawing.Size(101, 12);
            lblSupplyLength.TabIndex = 7;
            lblSupplyLength.Text = "供水管长度(mm)：";
            lblReturnLength.AutoSize = true;
            lblReturnLength.Location = new System.Drawing.Point(6, 52);
            lblReturnLength.Name = "lblReturnLength";
            lblReturnLength.Size = new System.Drawing.Size(101, 12);
            lblReturnLength.TabIndex = 8;
            lblReturnLength.Text = "回水管长度(mm)：";
            // 窗体
            AcceptButton = btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(271, 448);
            Controls.Add(grpLength);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(grpAccessory);
            Controls.Add(grpConnStyle);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmConnRadiator";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "散热器接管";
            Load += new EventHandler(OnLoadClick);
            grpConnStyle.ResumeLayout(false);
            grpConnStyle.PerformLayout();
            grpAccessory.ResumeLayout(false);
            grpAccessory.PerformLayout();
            grpLength.ResumeLayout(false);
            grpLength.PerformLayout();
            ResumeLayout(false);
        }
    }
}
