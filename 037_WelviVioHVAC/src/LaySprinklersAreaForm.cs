/*
 * Dialog that collects the parameters for laying sprinklers over an area: either a row and column
 * count with a ratio, or spacing distances tied to a danger class. The constructor fills the
 * danger list, and its selection handler copies that class's spacings into the text boxes. The
 * Load event then reads the saved LayAreaParameter and overwrites the boxes and the mode. OK
 * copies the active mode's boxes into layAreaParameter, checking spacing input first, saves it and
 * closes with DialogResult.OK so the caller can read the public field.
 */
using Assist;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using System;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public class LaySprinklersAreaForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Store that ReadSetting loads layAreaParameter from and WriteSetting saves it back to.
        /// </summary>
        private HVACUserSetting userSetting;
        /// <summary>        
        /// 布置参数
        /// </summary>
        public LayAreaParameter layAreaParameter;

        public LaySprinklersAreaForm(DataModel.UserSetting userSetting)
        {
            this.InitializeComponent();

            this.userSetting = new HVACUserSetting();
            this.layAreaParameter = new LayAreaParameter();
            HYProcessTools hyProcessTools = new HYProcessTools();           
            hyProcessTools.ShowInTaskbarChange(this);
            // Must run after InitializeComponent, because the combo box and its
            // SelectedIndexChanged handler exist only then. Selecting the first item fills the
            // spacing boxes with defaults, which ReadSetting later overwrites on Load.
            this.LoadDanger();

        }

        /// <summary>
        /// 点击确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QRG(object sender, EventArgs e)
        {
            string DangerMessage = "Sprinkman_SprinklerAreaReferenceNumber";
            if (this.rBtn_Graph.Checked)
            {
                // ReadSetting maps the flag back: 2 selects spacing mode, and any other value
                // selects count mode.
                this.layAreaParameter.LimitFlag = 1;
                // Count mode runs no check of its own; text such as "3.5" makes Convert.ToInt32
                // throw FormatException, and nothing here catches it.
                this.layAreaParameter.RowCount = Convert.ToInt32(this.tf_Row.Text.Trim());
                this.layAreaParameter.ColCount = Convert.ToInt32(this.tf_Col.Text.Trim());
                this.layAreaParameter.Ratio = Convert.ToDouble(this.tf_Ratio.Text.Trim());

                DangerMessage = "Sprinkman_SprinklerAreaReferenceNumber";
            }

            else if (this.rBtn_Range.Checked)
            {
                // The check runs before any field is assigned, so a rejected input leaves
                // layAreaParameter unsaved and the dialog open.
                if (!this.btnCheck())
                {
                    return;
                }

                this.layAreaParameter.LimitFlag = 2;
                // Only the fields of the active mode are written; the other mode's fields keep the
                // values loaded in ReadSetting and are saved unchanged.
                this.layAreaParameter.RowDistance = Convert.ToDouble(this.tf_RRow.Text.Trim());
                this.layAreaParameter.ColDistance = Convert.ToDouble(this.tf_RCol.Text.Trim());
                this.layAreaParameter.RowDistanceSide = Convert.ToDouble(this.tf_PDrow.Text.Trim());
                this.layAreaParameter.ColDistanceSide = Convert.ToDouble(this.tf_PDCol.Text.Trim());
                this.layAreaParameter.LessDistance = Double.Parse(this.tf_Less.Text.Trim());

                // tf_Radius is hidden and not covered by btnCheck; its text comes only from the
                // danger selection handler.
                this.layAreaParameter.Radius = Double.Parse(this.tf_Radius.Text.Trim());
                // The combo text is stored so that ReadSetting can reselect the same class by
                // assigning it back to cBox_Danger.Text.
                this.layAreaParameter.Danger = this.cBox_Danger.Text;
                DangerMessage = "2";

            }
            this.WriteSetting(DangerMessage);
            // Setting DialogResult closes the modal form; the caller then reads layAreaParameter.
            this.DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// 输入检查
        /// </summary>
        /// <returns></returns>
        private bool btnCheck()
        {
            // Stops at the first failing box, so the user sees one message and the focus lands on
            // that box. All empty checks run before any positivity check, in the same box order.
            bool isValid = true;

            if (this.text_null(this.tf_RCol))
            {
                isValid = false;
            }
            else if (this.text_null(this.tf_RRow))
            {
                isValid = false;
            }
            else if (this.text_null(this.tf_PDrow))
            {
                isValid = false;
            }
            else if (this.text_null(this.tf_PDCol))
            {
                isValid = false;
            }
            else if (this.text_null(this.tf_Less))
            {
                isValid = false;
            }

            else if (!this.TextBoxCheck(this.tf_RCol))
            {
                // Side distances must be above zero here, although their colour check in
                // TextBoxValueJudge accepts 0.
                isValid = false;
            }
            else if (!this.TextBoxCheck(this.tf_RRow))
            {
                isValid = false;
            }
            else if (!this.TextBoxCheck(this.tf_PDrow))
            {
                isValid = false;
            }
            else if (!this.TextBoxCheck(this.tf_PDCol))
            {
                isValid = false;
            }
            else if (!this.TextBoxCheck(this.tf_Less))
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// 输入框非空检查
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool text_null(System.Windows.Forms.TextBox textBox)
        {
            bool isEmpty = false;

            // Whitespace-only text counts as empty because of the Trim.
            if (textBox.Text.Trim() == "")
            {
                isEmpty = true;
                WelviVio.Controls.BelbeTec.Information("prompt_PleaseInputValue");
                textBox.Focus();
            }
            return isEmpty;
        }

        /// <summary>
        /// 输入文本合法性检查，必须为正数
        /// </summary>
        /// <param name="tf"></param>
        /// <returns></returns>
        private bool TextBoxCheck(System.Windows.Forms.TextBox tf)
        {
            bool isValid = true;

            try
            {
                if (Convert.ToDouble(tf.Text.Trim()) <= 0)
                {
                    WelviVio.Controls.BelbeTec.Information("Error_Sprinkman_Error");
                    isValid = false;
                }
            }
            catch (Exception)
            {
                WelviVio.Controls.BelbeTec.Information("Error_SelectIsDigital");
                isValid = false;
            }

            if (!isValid)
            {
                // Clearing the box fires its TextChanged handler; TextBoxValueJudge then fails to
                // parse "" and leaves the colour unchanged.
                tf.Text = "";
                tf.Focus();
            }
            return isValid;
        }


        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelClick(object sender, System.EventArgs e)
        {
            // btn_Cancele also carries DialogResult.Cancel from the designer and is the form's
            // CancelButton, so Esc closes the dialog the same way.
            this.DialogResult = DialogResult.Cancel;
        }


        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReadFormLoad(object sender, EventArgs e)
        {
            ReadSetting();
        }

        /// <summary>
        /// 读取设置
        /// </summary>
        private void ReadSetting()
        {
            // Replaces the empty instance made in the constructor with the saved one.
            this.layAreaParameter = this.userSetting.GetLaySprinklersArea();
            // Selecting the saved danger class fills every spacing box from it; the saved row,
            // column and side values then overwrite theirs.
            this.cBox_Danger.Text = this.layAreaParameter.Danger;
            this.tf_Row.Text = this.layAreaParameter.RowCount.ToString();
            this.tf_Col.Text = this.layAreaParameter.ColCount.ToString();
            this.tf_Ratio.Text = this.layAreaParameter.Ratio.ToString();
            this.tf_RRow.Text = this.layAreaParameter.RowDistance.ToString();
            this.tf_RCol.Text = this.layAreaParameter.ColDistance.ToString();
            this.tf_PDrow.Text = this.layAreaParameter.RowDistanceSide.ToString();
            this.tf_PDCol.Text = this.layAreaParameter.ColDistanceSide.ToString();
            // The flag is compared as text: only "2" picks spacing mode. Setting
            // rBtn_Range.Checked fires its handler, which enables the spacing boxes and widens the
            // form. In the else branch both values already match the designer defaults, so no
            // handler fires.
            string strTemp = this.layAreaParameter.LimitFlag.ToString();

            if (strTemp == "2")
            {
                this.rBtn_Range.Checked = true;
                this.rBtn_Graph.Checked = false;
            }
            else
            {
                this.rBtn_Graph.Checked = true;
                this.rBtn_Range.Checked = false;
            }

        }

        /// <summary>
        /// 保存设置
        /// </summary>
        private void WriteSetting(string strTemp)
        {
            // The strTemp argument does not take part in the save.
            this.userSetting.WriteLaySprinklersArea(this.layAreaParameter);
        }


        /// <summary>
        /// 选择按行列数布置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rBtn_Graph_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.rBtn_Graph.Checked)
            {
                // The two radio buttons sit in different group boxes, so WinForms does not make
                // them exclusive; each handler unchecks the other. That unchecking fires the other
                // handler, which disables its boxes.
                this.rBtn_Range.Checked = false;                
                this.TextBoxEnable(true);

            }
            else
            {
                this.TextBoxEnable(false);
            }

        }


        /// <summary>
        /// 行列数输入框可用性
        /// </summary>
        /// <param name="bol"></param>
        private void TextBoxEnable(bool bol)
        {
            this.tf_Col.Enabled = bol;
            this.tf_Row.Enabled = bol;
            this.tf_Ratio.Enabled = bol;
        }




        /// <summary>
        /// 选择按间距布置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rBtn_Range_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.rBtn_Range.Checked)
            {
                this.rBtn_Graph.Checked = false;
                this.TextBoxRangeEnable(true);                
            }
            else
            {
                this.TextBoxRangeEnable(false);                
            }
        }

        /// <summary>
        /// 间距输入框可用性及窗体宽度
        /// </summary>
        /// <param name="bol"></param>
        private void TextBoxRangeEnable(bool bol)
        {
            this.tf_RRow.Enabled = bol;
            this.tf_RCol.Enabled = bol;           
            this.tf_PDrow.Enabled = bol;
            this.tf_PDCol.Enabled = bol;
            this.cBox_Danger.Enabled = bol;
            this.tf_Less.Enabled = bol;

            if (bol)
            {
                // The picture box spans x 407 to 587 while the designer client width is 405. At
                // 598 the picture is shown, and at 411 it is cut off.
                this.Width = 598;
            }
            else
            {
                this.Width = 411;
            }

        }

        /// <summary>
        /// 加载危险等级
        /// </summary>
        private void LoadDanger()
        {
            // Each item carries six values that cBox_Danger_SelectIndexChanged copies into the
            // spacing boxes and the hidden radius box.
            this.cBox_Danger.DisplayMember = "Name";
            this.cBox_Danger.ValueMember = "Value";
            this.cBox_Danger.Items.Add(new DangerItem("Sprinkman_SprinklerAreaDanger_Orindary",4400, 4400, 2400, 2200, 2200, 3100));
            this.cBox_Danger.Items.Add(new DangerItem("Sprinkman_SprinklerAreaDanger_Medium",3600, 3600, 2400, 1800, 1800, 2500));
            this.cBox_Danger.Items.Add(new DangerItem("Sprinkman_SprinklerAreaDanger_HightMax12",3400, 3400, 2400, 1700, 1700, 2400));
            this.cBox_Danger.Items.Add(new DangerItem("Sprinkman_SprinklerAreaDanger_HightMax18",3000, 3000, 2400, 1500, 1500, 2100));
            // Selecting index 0 raises SelectedIndexChanged, which fills the boxes with that
            // class's values.
            this.cBox_Danger.SelectedItem = this.cBox_Danger.Items[0];
        }

        /// <summary>        
        /// 危险等级改变时更新间距
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cBox_Danger_SelectIndexChanged(object sender, System.EventArgs e)
        {
            DangerItem danger = this.cBox_Danger.SelectedItem as DangerItem;
            // Each assignment raises the box's TextChanged handler, so the range colouring is
            // refreshed for the new values.
            this.tf_RRow.Text = danger.MoreDistanceRow.ToString();
            this.tf_RCol.Text = danger.MoreDistanceCol.ToString();
            this.tf_Less.Text = danger.LessDistance.ToString();
            this.tf_PDrow.Text = danger.SideDistanceRow.ToString();
            this.tf_PDCol.Text = danger.SideDistanceCol.ToString();
            this.tf_Radius.Text = danger.Radius.ToString();
        }

        private void tf_RRow_TextChanged(object sender, System.EventArgs e)
        {
            // Spacing boxes accept 10 to 10000, while the side boxes accept 0 to 10000.
            this.TextBoxValueJudge(tf_RRow, 10, 10000);
        }
        private void tf_RCol_TextChanged(object sender, System.EventArgs e)
        {
            this.TextBoxValueJudge(tf_RCol, 10, 10000);
        }
        private void tf_Less_TextChanged(object sender, System.EventArgs e)
        {
            this.TextBoxValueJudge(tf_Less, 10, 10000);
        }
        private void tf_PDrow_TextChanged(object sender, System.EventArgs e)
        {
            this.TextBoxValueJudge(tf_PDrow, 0, 10000);
        }
        private void tf_PDCol_TextChanged(object sender, System.EventArgs e)
        {
            this.TextBoxValueJudge(tf_PDCol, 0, 10000);
        }

        /// <summary>
        /// 文本框值范围判断
        /// </summary>
        /// <param name="tf">文本框</param>
        /// <param name="min">最小值</param>
        /// <param name="max">最大值</param>
        private void TextBoxValueJudge(TextBox tf,double min,double max)
        {
            try
            {
                // Both bounds are inclusive: "10" stays black, "5" turns red. Unparseable or empty
                // text throws, and the catch keeps the previous colour. This only colours the box
                // and does not stop OK.
                if (Convert.ToDouble(tf.Text) < min || Convert.ToDouble(tf.Text) > max)
                {
                    tf.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    tf.ForeColor = System.Drawing.Color.Black;
                }
            }
            catch (Exception) { }
        }



        // 只允许输入数字和一个小数点
        private void KeyPress_Dot(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {

            // The scan covers the whole current text, ignoring any selection. With "1.5" fully
            // selected, typing '.' is still refused.
            if (e.KeyChar == '.')
            {
                string s = ((TextBox)sender).Text;
                for (int i = 0; i < s.Length; i++)
                {
                    if (s[i] == '.')
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            // A first dot falls through to this check like any other key, so whether it is
            // accepted depends on StringTools.IsNumber.
            if (!StringTools.IsNumber(e.KeyChar))
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components and is disposed only on an explicit
            // Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Layout and event wiring for the dialog. Handlers are attached after the designer sets
        /// rBtn_Graph.Checked, so no CheckedChanged fires during setup. The spacing boxes start
        /// disabled, and Enter triggers QRG through AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LaySprinklersAreaForm));
            this.gBox_Graph = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.gBox_RangeCom = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cBox_Danger = new Assist.HYComboBox();
            this.tf_PDCol = new System.Windows.Forms.TextBox();
            this.tf_Less = new System.Windows.Forms.TextBox();
            this.tf_RCol = new System.Windows.Forms.TextBox();
            this.tf_PDrow = new System.Windows.Forms.TextBox();
            this.tf_RRow = new System.Windows.Forms.TextBox();
            this.lbl_Less = new System.Windows.Forms.Label();
            this.lb_PDcolumn = new System.Windows.Forms.Label();
            this.lb_PDrow = new System.Windows.Forms.Label();
            this.lbl_PipiValve = new System.Windows.Forms.Label();
            this.lbl_Danger = new System.Windows.Forms.Label();
            this.lb_RangeColumn = new System.Windows.Forms.Label();
            this.rBtn_Range = new System.Windows.Forms.RadioButton();
            this.gBox_Range = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.gBox_RangeSel = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.lbl_Ratio = new System.Windows.Forms.Label();
            this.tf_Ratio = new WelviVio.Controls.HYTextBox();
            this.tf_Col = new WelviVio.Controls.HYTextBox();
            this.tf_Row = new WelviVio.Controls.HYTextBox();
            this.rBtn_Graph = new System.Windows.Forms.RadioButton();
            this.lb_Column = new System.Windows.Forms.Label();
            this.lb_Row = new System.Windows.Forms.Label();
            this.btn_Sure = new System.Windows.Forms.Button();
            this.btn_Cancele = new System.Windows.Forms.Button();
            this.chk_Ratio = new System.Windows.Forms.CheckBox();
            this.tf_Radius = new WelviVio.Controls.HYTextBox();
            this.pb_PicAuto = new System.Windows.Forms.PictureBox();
            this.lbl_ShowPic = new System.Windows.Forms.Label();
            this.gBox_Graph.SuspendLayout();
            this.gBox_RangeCom.SuspendLayout();
            this.gBox_Range.SuspendLayout();
            this.gBox_RangeSel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_PicAuto)).BeginInit();
            this.SuspendLayout();
            // 
            // gBox_Graph
            // 
            this.gBox_Graph.Controls.Add(this.gBox_RangeCom);
            this.gBox_Graph.Controls.Add(this.gBox_Range);
            this.gBox_Graph.Location = new System.Drawing.Point(6, 8);
            this.gBox_Graph.Name = "gBox_Graph";
            this.gBox_Graph.Size = new System.Drawing.Size(395, 208);
            this.gBox_Graph.TabIndex = 0;
            this.gBox_Graph.TabStop = false;
            this.gBox_Graph.Text = "Sprinkman_SprinklerAuto";
            // 
            // gBox_RangeCom
            // 
            this.gBox_RangeCom.Controls.Add(this.cBox_Danger);
            this.gBox_RangeCom.Controls.Add(this.tf_PDCol);
            this.gBox_RangeCom.Controls.Add(this.tf_Less);
            this.gBox_RangeCom.Controls.Add(this.tf_RCol);
            this.gBox_RangeCom.Controls.Add(this.tf_PDrow);
            this.gBox_RangeCom.Controls.Add(this.tf_RRow);
            this.gBox_RangeCom.Controls.Add(this.lbl_Less);
            this.gBox_RangeCom.Controls.Add(this.lb_PDcolumn);
            this.gBox_RangeCom.Controls.Add(this.lb_PDrow);
            this.gBox_RangeCom.Controls.Add(this.lbl_PipiValve);
            this.gBox_RangeCom.Controls.Add(this.lbl_Danger);
            this.gBox_RangeCom.Controls.Add(this.lb_RangeColumn);
            this.gBox_RangeCom.Controls.Add(this.rBtn_Range);
            this.gBox_RangeCom.Location = new System.Drawing.Point(170, 20);
            this.gBox_RangeCom.Name = "gBox_RangeCom";
            this.gBox_RangeCom.Size = new System.Drawing.Size(219, 182);
            this.gBox_RangeCom.TabIndex = 0;
            this.gBox_RangeCom.TabStop = false;
            this.gBox_RangeCom.Text = "RangeAuto";
            // 
            // cBox_Danger
            // 
            this.cBox_Danger.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBox_Danger.Enabled = false;
            this.cBox_Danger.FormattingEnabled = true;
            this.cBox_Danger.Location = new System.Drawing.Point(105, 17);
            this.cBox_Danger.Name = "cBox_Danger";
            this.cBox_Danger.Size = new System.Drawing.Size(108, 20);
            this.cBox_Danger.TabIndex = 10;
            this.cBox_Danger.SelectedIndexChanged += new System.EventHandler(this.cBox_Danger_SelectIndexChanged);
            // 
            // tf_PDCol
            // 
            this.tf_PDCol.Enabled = false;
            this.tf_PDCol.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tf_PDCol.Location = new System.Drawing.Point(105, 154);
            this.tf_PDCol.Name = "tf_PDCol";
            this.tf_PDCol.Size = new System.Drawing.Size(108, 21);
            this.tf_PDCol.TabIndex = 8;
            this.tf_PDCol.Text = "0";
            this.tf_PDCol.TextChanged += new System.EventHandler(this.tf_PDCol_TextChanged);
            this.tf_PDCol.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPress_Dot);
            // 
            // tf_Less
            // 
            this.tf_Less.Enabled = false;
            this.tf_Less.ForeColor = System.Drawing.Color.Black;
            this.tf_Less.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tf_Less.Location = new System.Drawing.Point(105, 99);
            this.tf_Less.Name = "tf_Less";
            this.tf_Less.Size = new System.Drawing.Size(108, 21);
            this.tf_Less.TabIndex = 6;
            this.tf_Less.Text = "1800";
            this.tf_Less.TextChanged += new System.EventHandler(this.tf_Less_TextChanged);
            this.tf_Less.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPress_Dot);
            // 
            // tf_RCol
            // 
            this.tf_RCol.Enabled = false;
            this.tf_RCol.ForeColor = System.Drawing.Color.Black;
            this.tf_RCol.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tf_RCol.Location = new System.Drawing.Point(105, 72);
            this.tf_RCol.Name = "tf_RCol";
            this.tf_RCol.Size = new System.Drawing.Size(108, 21);
            this.tf_RCol.TabIndex = 6;
            this.tf_RCol.Text = "3600";
            this.tf_RCol.TextChanged += new System.EventHandler(this.tf_RCol_TextChanged);
            this.tf_RCol.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPress_Dot);
            // 
            // tf_PDrow
            // 
            this.tf_PDrow.Enabled = false;
            this.tf_PDrow.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tf_PDrow.Location = new System.Drawing.Point(105, 127);
            this.tf_PDrow.Name = "tf_PDrow";
            this.tf_PDrow.Size = new System.Drawing.Size(108, 21);
            this.tf_PDrow.TabIndex = 7;
            this.tf_PDrow.Text = "0";
            this.tf_PDrow.TextChanged += new System.EventHandler(this.tf_PDrow_TextChanged);
            this.tf_PDrow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPress_Dot);
            // 
            // tf_RRow
            // 
            this.tf_RRow.Enabled = false;
            this.tf_RRow.ForeColor = System.Drawing.Color.Black;
            this.tf_RRow.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tf_RRow.Location = new System.Drawing.Point(105, 45);
            this.tf_RRow.Name = "tf_RRow";
            this.tf_RRow.Size = new System.Drawing.Size(108, 21);
            this.tf_RRow.TabIndex = 5;
            this.tf_RRow.Text = "3600";
            this.tf_RRow.TextChanged += new System.EventHandler(this.tf_RRow_TextChanged);
            this.tf_RRow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPress_Dot);
            // 
            // lbl_Less
            // 
            this.lbl_Less.AutoSize = true;
            this.lbl_Less.Location = new System.Drawing.Point(6, 157);
            this.lbl_Less.Name = "lbl_Less";
            this.lbl_Less.Size = new System.Drawing.Size(101, 12);
            this.lbl_Less.TabIndex = 9;
            this.lbl_Less.Text = "Sprinkman_LessDist";
            // 
            // lb_PDcolumn
            // 
            this.lb_PDcolumn.AutoSize = true;
            this.lb_PDcolumn.Location = new System.Drawing.Point(18, 103);
            this.lb_PDcolumn.Name = "lb_PDcolumn";
            this.lb_PDcolumn.Size = new System.Drawing.Size(89, 12);
            this.lb_PDcolumn.TabIndex = 4;
            this.lb_PDcolumn.Text = "Sprinkman_ColDist";
            // 
            // lb_PDrow
            // 
            this.lb_PDrow.AutoSize = true;
            this.lb_PDrow.Location = new System.Drawing.Point(6, 75);
            this.lb_PDrow.Name = "lb_PDrow";
            this.lb_PDrow.Size = new System.Drawing.Size(101, 12);
            this.lb_PDrow.TabIndex = 4;
            this.lb_PDrow.Text = "Sprinkman_ColDist";
            // 
            // lbl_PipiValve
            // 
            this.lbl_PipiValve.AutoSize = true;
            this.lbl_PipiValve.Location = new System.Drawing.Point(6, 130);
            this.lbl_PipiValve.Name = "lbl_PipiValve";
            this.lbl_PipiValve.Size = new System.Drawing.Size(101, 12);
            this.lbl_PipiValve.TabIndex = 8;
            this.lbl_PipiValve.Text = "Sprinkman_SideDist";
            // 
            // lbl_Danger
            // 
            this.lbl_Danger.AutoSize = true;
            this.lbl_Danger.Location = new System.Drawing.Point(42, 22);
            this.lbl_Danger.Name = "lbl_Danger";
            this.lbl_Danger.Size = new System.Drawing.Size(65, 12);
            this.lbl_Danger.TabIndex = 3;
            this.lbl_Danger.Text = "Sprinkman_Danger";
            // 
            // lb_RangeColumn
            // 
            this.lb_RangeColumn.AutoSize = true;
            this.lb_RangeColumn.Location = new System.Drawing.Point(6, 49);
            this.lb_RangeColumn.Name = "lb_RangeColumn";
            this.lb_RangeColumn.Size = new System.Drawing.Size(101, 12);
            this.lb_RangeColumn.TabIndex = 3;
            this.lb_RangeColumn.Text = "Sprinkman_RowDist";
            // 
            // rBtn_Range
            // 
            this.rBtn_Range.AutoSize = true;
            this.rBtn_Range.Location = new System.Drawing.Point(8, 0);
            this.rBtn_Range.Name = "rBtn_Range";
            this.rBtn_Range.Size = new System.Drawing.Size(71, 16);
            this.rBtn_Range.TabIndex = 2;
            this.rBtn_Range.Text = "RangeAuto";
            this.rBtn_Range.UseVisualStyleBackColor = true;
            this.rBtn_Range.CheckedChanged += new System.EventHandler(this.rBtn_Range_CheckedChanged);
            // 
            // gBox_RangeSel
            // 
            this.gBox_RangeSel.Controls.Add(this.lbl_Ratio);
            this.gBox_RangeSel.Controls.Add(this.tf_Ratio);
            this.gBox_RangeSel.Location = new System.Drawing.Point(5, 93);
            this.gBox_RangeSel.Name = "gBox_RangeSel";
            this.gBox_RangeSel.Size = new System.Drawing.Size(147, 77);
            this.gBox_RangeSel.TabIndex = 6;
            this.gBox_RangeSel.TabStop = false;
            this.gBox_RangeSel.Text = "RangeAuto";
            // 
            // gBox_Range
            // 
            this.gBox_Range.Controls.Add(this.gBox_RangeSel);
            this.gBox_Range.Controls.Add(this.tf_Col);
            this.gBox_Range.Controls.Add(this.tf_Row);
            this.gBox_Range.Controls.Add(this.rBtn_Graph);
            this.gBox_Range.Controls.Add(this.lb_Column);
            this.gBox_Range.Controls.Add(this.lb_Row);
            this.gBox_Range.Location = new System.Drawing.Point(6, 20);
            this.gBox_Range.Name = "gBox_Range";
            this.gBox_Range.Size = new System.Drawing.Size(158, 182);
            this.gBox_Range.TabIndex = 0;
            this.gBox_Range.TabStop = false;
            this.gBox_Range.Text = "RangeAuto";
            // 
            // lbl_Ratio
            // 
            this.lbl_Ratio.AutoSize = true;
            this.lbl_Ratio.Location = new System.Drawing.Point(7, 17);
            this.lbl_Ratio.Name = "lbl_Ratio";
            this.lbl_Ratio.Size = new System.Drawing.Size(113, 12);
            this.lbl_Ratio.TabIndex = 0;
            this.lbl_Ratio.Text = "Sprinkman_SprinClum";
            // 
            // tf_Ratio
            // 
            this.tf_Ratio.Efficacious = -1;
            this.tf_Ratio.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tf_Ratio.IsEmpty = false;
            this.tf_Ratio.IsInputMinus = true;
            this.tf_Ratio.IsInputPlus = false;
            this.tf_Ratio.IsInt = WelviVio.Controls.NumberType.doubles;
            this.tf_Ratio.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tf_Ratio.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tf_Ratio.IsRecord = true;
            this.tf_Ratio.IsRemoveZero = true;
            this.tf_Ratio.Location = new System.Drawing.Point(9, 44);
            this.tf_Ratio.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tf_Ratio.Name = "tf_Ratio";
            this.tf_Ratio.Prefix = "";
            this.tf_Ratio.Size = new System.Drawing.Size(111, 21);
            this.tf_Ratio.TabIndex = 3;
            this.tf_Ratio.Text = "0.8";
            // 
            // tf_Col
            // 
            this.tf_Col.Efficacious = -1;
            this.tf_Col.ForeColor = System.Drawing.Color.Black;
            this.tf_Col.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tf_Col.IsEmpty = false;
            this.tf_Col.IsInputMinus = true;
            this.tf_Col.IsInputPlus = false;
            this.tf_Col.IsInt = WelviVio.Controls.NumberType.integer;
            this.tf_Col.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tf_Col.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tf_Col.IsRecord = false;
            this.tf_Col.IsRemoveZero = true;
            this.tf_Col.Location = new System.Drawing.Point(50, 59);
            this.tf_Col.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tf_Col.Name = "tf_Col";
            this.tf_Col.Prefix = "";
            this.tf_Col.Size = new System.Drawing.Size(102, 21);
            this.tf_Col.TabIndex = 1;
            this.tf_Col.Text = "3";
            // 
            // tf_Row
            // 
            this.tf_Row.Efficacious = -1;
            this.tf_Row.ForeColor = System.Drawing.Color.Black;
            this.tf_Row.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tf_Row.IsEmpty = false;
            this.tf_Row.IsInputMinus = true;
            this.tf_Row.IsInputPlus = false;
            this.tf_Row.IsInt = WelviVio.Controls.NumberType.integer;
            this.tf_Row.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tf_Row.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tf_Row.IsRecord = false;
            this.tf_Row.IsRemoveZero = true;
            this.tf_Row.Location = new System.Drawing.Point(50, 25);
            this.tf_Row.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tf_Row.Name = "tf_Row";
            this.tf_Row.Prefix = "";
            this.tf_Row.Size = new System.Drawing.Size(102, 21);
            this.tf_Row.TabIndex = 0;
            this.tf_Row.Text = "3";
            // 
            // rBtn_Graph
            // 
            this.rBtn_Graph.AutoSize = true;
            this.rBtn_Graph.Checked = true;
            this.rBtn_Graph.Location = new System.Drawing.Point(8, 0);
            this.rBtn_Graph.Name = "rBtn_Graph";
            this.rBtn_Graph.Size = new System.Drawing.Size(71, 16);
            this.rBtn_Graph.TabIndex = 1;
            this.rBtn_Graph.TabStop = true;
            this.rBtn_Graph.Text = "RangeAuto";
            this.rBtn_Graph.UseVisualStyleBackColor = true;
            this.rBtn_Graph.CheckedChanged += new System.EventHandler(this.rBtn_Graph_CheckedChanged);
            // 
            // lb_Column
            // 
            this.lb_Column.AutoSize = true;
            this.lb_Column.Location = new System.Drawing.Point(8, 62);
            this.lb_Column.Name = "lb_Column";
            this.lb_Column.Size = new System.Drawing.Size(41, 12);
            this.lb_Column.TabIndex = 0;
            this.lb_Column.Text = "Sprinkman_cols";
            // 
            // lb_Row
            // 
            this.lb_Row.AutoSize = true;
            this.lb_Row.Location = new System.Drawing.Point(8, 29);
            this.lb_Row.Name = "lb_Row";
            this.lb_Row.Size = new System.Drawing.Size(41, 12);
            this.lb_Row.TabIndex = 0;
            this.lb_Row.Text = "Sprinkman_rows";
            // 
            // btn_Sure
            // 
            this.btn_Sure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Sure.Location = new System.Drawing.Point(233, 228);
            this.btn_Sure.Name = "btn_Sure";
            this.btn_Sure.Size = new System.Drawing.Size(75, 23);
            this.btn_Sure.TabIndex = 1;
            this.btn_Sure.Text = "OK";
            this.btn_Sure.UseVisualStyleBackColor = true;
            this.btn_Sure.Click += new System.EventHandler(this.QRG);
            // 
            // btn_Cancele
            // 
            this.btn_Cancele.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancele.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancele.Location = new System.Drawing.Point(314, 228);
            this.btn_Cancele.Name = "btn_Cancele";
            this.btn_Cancele.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancele.TabIndex = 1;
            this.btn_Cancele.Text = "Cancel";
            this.btn_Cancele.UseVisualStyleBackColor = true;
            this.btn_Cancele.Click += new System.EventHandler(this.CancelClick);
            // 
            // chk_Ratio
            // 
            this.chk_Ratio.AutoSize = true;
            this.chk_Ratio.Location = new System.Drawing.Point(17, 232);
            this.chk_Ratio.Name = "chk_Ratio";
            this.chk_Ratio.Size = new System.Drawing.Size(84, 16);
            this.chk_Ratio.TabIndex = 2;
            this.chk_Ratio.Text = "Sprinkman_k";
            this.chk_Ratio.UseVisualStyleBackColor = true;
            this.chk_Ratio.Visible = false;
            // 
            // tf_Radius
            // 
            this.tf_Radius.Efficacious = -1;
            this.tf_Radius.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tf_Radius.IsEmpty = true;
            this.tf_Radius.IsInputMinus = true;
            this.tf_Radius.IsInputPlus = false;
            this.tf_Radius.IsInt = WelviVio.Controls.NumberType.doubles;
            this.tf_Radius.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tf_Radius.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tf_Radius.IsRecord = false;
            this.tf_Radius.IsRemoveZero = false;
            this.tf_Radius.Location = new System.Drawing.Point(92, 229);
            this.tf_Radius.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tf_Radius.Name = "tf_Radius";
            this.tf_Radius.Prefix = "";
            this.tf_Radius.Size = new System.Drawing.Size(59, 21);
            this.tf_Radius.TabIndex = 4;
            this.tf_Radius.Visible = false;
            // 
            // pb_PicAuto
            // 
            this.pb_PicAuto.Image = global::WelviVio.HVAC.Properties.Resources.piping_media_5_;
            this.pb_PicAuto.Location = new System.Drawing.Point(407, 45);
            this.pb_PicAuto.Name = "pb_PicAuto";
            this.pb_PicAuto.Size = new System.Drawing.Size(180, 168);
            this.pb_PicAuto.TabIndex = 5;
            this.pb_PicAuto.TabStop = false;
            // 
            // lbl_ShowPic
            // 
            this.lbl_ShowPic.AutoSize = true;
            this.lbl_ShowPic.Location = new System.Drawing.Point(407, 23);
            this.lbl_ShowPic.Name = "lbl_ShowPic";
            this.lbl_ShowPic.Size = new System.Drawing.Size(77, 12);
            this.lbl_ShowPic.TabIndex = 6;
            this.lbl_ShowPic.Text = "Sprinkman_Ex";
            // 
            // LaySprinklersAreaForm
            // 
            this.AcceptButton = this.btn_Sure;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancele;
            this.ClientSize = new System.Drawing.Size(405, 268);
            this.Controls.Add(this.lbl_ShowPic);
            this.Controls.Add(this.pb_PicAuto);
            this.Controls.Add(this.tf_Radius);
            this.Controls.Add(this.chk_Ratio);
            this.Controls.Add(this.btn_Cancele);
            this.Controls.Add(this.btn_Sure);
            this.Controls.Add(this.gBox_Graph);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "LaySprinklersAreaForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sprinkman_SprinklerAreaReferenceParameter";
            this.Load += new System.EventHandler(this.ReadFormLoad);
            this.gBox_Graph.ResumeLayout(false);
            this.gBox_RangeCom.ResumeLayout(false);
            this.gBox_RangeCom.PerformLayout();
            this.gBox_Range.ResumeLayout(false);
            this.gBox_Range.PerformLayout();
            this.gBox_RangeSel.ResumeLayout(false);
            this.gBox_RangeSel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_PicAuto)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox gBox_Graph;
        private System.Windows.Forms.GroupBox gBox_RangeCom;
        private System.Windows.Forms.GroupBox gBox_Range;
        private System.Windows.Forms.Label lb_Column;
        private System.Windows.Forms.Label lb_Row;
        private System.Windows.Forms.RadioButton rBtn_Range;
        private System.Windows.Forms.Label lb_PDrow;
        private System.Windows.Forms.Label lb_RangeColumn;
        private System.Windows.Forms.TextBox tf_RCol;
        private System.Windows.Forms.TextBox tf_RRow;
        private System.Windows.Forms.GroupBox gBox_RangeSel;
        private WelviVio.Controls.HYTextBox tf_Col;
        private WelviVio.Controls.HYTextBox tf_Row;
        private System.Windows.Forms.Button btn_Sure;
        private System.Windows.Forms.Button btn_Cancele;
        private System.Windows.Forms.Label lbl_Ratio;
        private WelviVio.Controls.HYTextBox tf_Ratio;
        private System.Windows.Forms.TextBox tf_PDCol;
        private System.Windows.Forms.TextBox tf_PDrow;
        private System.Windows.Forms.Label lbl_Less;
        private System.Windows.Forms.Label lbl_PipiValve;
        private System.Windows.Forms.CheckBox chk_Ratio;
        private WelviVio.Controls.HYTextBox tf_Radius;
        private System.Windows.Forms.RadioButton rBtn_Graph;
        private System.Windows.Forms.TextBox tf_Less;
        private System.Windows.Forms.Label lb_PDcolumn;
        private System.Windows.Forms.Label lbl_Danger;
        /// <summary>
        /// Declared as ComboBox but created as Assist.HYComboBox in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.ComboBox cBox_Danger;
        private System.Windows.Forms.PictureBox pb_PicAuto;
        private System.Windows.Forms.Label lbl_ShowPic;
    }
}
