/*
 * A Windows Forms dialog gathers settings for multiline text: the lines of text, a type name, a
 * width, the row spacing, an alignment and an optional insertion point. It hands these to the
 * caller through public properties. CurrentObj is the central step. It parses every input box and
 * splits the rich text box into lines. Only if every parse succeeds does it commit all values to
 * the properties together. Load builds the alignment dictionary that CurrentObj looks up, and the
 * OK button closes the dialog only after CurrentObj succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VelbeNex.ElementCreatUtility.MultilineTextCreat;



namespace VelbeNex.SampleAndTest.MultilineTextTest
{
    /// <summary>
    /// 示例窗口
    /// </summary>
    public class CreatMultilineTextForm : Form
    {
        /// <summary>
        /// 多行文字位置信息
        /// </summary>
        private TextLocation multiLocation;

        /// <summary>
        /// 多行文字对齐方式
        /// </summary>
        private AlignType locationAlign;

        private IContainer components;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.TextBox txtFont;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.GroupBox grpLocation;
        private System.Windows.Forms.CheckBox chkEditLocation;
        private System.Windows.Forms.TextBox txtZ;
        private System.Windows.Forms.TextBox txtY;
        private System.Windows.Forms.Label lblZ;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.TextBox txtX;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Label lblRowPitchUnit;
        private System.Windows.Forms.TextBox txtRowPitch;
        private System.Windows.Forms.Label lblRowPitch;
        private System.Windows.Forms.ComboBox cmbAlign;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblAlign;
        private System.Windows.Forms.RichTextBox rtbText;
        private System.Windows.Forms.Label lblText;

        /// <summary>
        /// 对齐方式选项
        /// </summary>
        public Dictionary<string, AlignType> Align { get; set; }

        /// <summary>
        /// 类信息数据
        /// </summary>
        public ExternalCommandData Data { get; set; }

        /// <summary>
        /// 多行文字行间距
        /// </summary>
        public double RowPitch { get; set; }

        /// <summary>
        /// 多行文字内容
        /// </summary>
        public List<string> LstText { get; set; }

        /// <summary>
        /// 多行文字类型名称
        /// </summary>
        public string MultiFont { get; set; }

        /// <summary>
        /// 多行文字宽度
        /// </summary>
        public double MultiSize { get; set; }

        /// <summary>
        /// 多行文字位置信息
        /// </summary>
        public TextLocation MultiLocation
        {
            get => multiLocation;
            set
            {
                // The value must not be null, because its Position is read right away.
                multiLocation = value;
                // Writing the point back into the X/Y/Z boxes means a later CurrentObj parses the
                // same point again. ToString and double.Parse both use the current culture, so the
                // text round-trips.
                txtX.Text = (multiLocation.Position.X).ToString();
                txtY.Text = (multiLocation.Position.Y).ToString();
                txtZ.Text = (multiLocation.Position.Z).ToString();
            }
        }

        /// <summary>
        /// 多行文字对齐方式
        /// </summary>
        public AlignType LocationAlign { get => locationAlign; set => locationAlign = value; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="useData">类信息数据</param>
        public CreatMultilineTextForm(ExternalCommandData useData)
        {
            InitializeComponent();
            Data = useData;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="inputOrigion">窗口原对象</param>
        public CreatMultilineTextForm(CreatMultilineTextForm inputOrigion)
        {
            // The controls must exist before the assignments below, because the MultiLocation
            // setter writes to txtX, txtY and txtZ.
            InitializeComponent();

            Data = inputOrigion.Data;
            // Align and LstText are copied as references, so this form shares the source's
            // dictionary and list until Load or CurrentObj replaces them.
            Align = inputOrigion.Align;
            MultiFont = inputOrigion.MultiFont;
            MultiSize = inputOrigion.MultiSize;
            RowPitch = inputOrigion.RowPitch;
            // This fills this form's coordinate boxes from the source's point, so the source must
            // already hold a non-null MultiLocation.
            MultiLocation = inputOrigion.MultiLocation;
            LstText = inputOrigion.LstText;
            LocationAlign = inputOrigion.LocationAlign;
            // Load has not run yet. It saves this text and reselects it if it matches one of its
            // alignment keys.
            cmbAlign.Text = inputOrigion.cmbAlign.Text;
            rtbText.Text = inputOrigion.rtbText.Text;
            txtFont.Text = inputOrigion.txtFont.Text;
            txtWidth.Text = inputOrigion.txtWidth.Text;
            txtRowPitch.Text = inputOrigion.txtRowPitch.Text;

            // CurrentObj re-reads this form's own boxes, which now hold the source form's values.
            // So MultiFont, MultiSize and RowPitch end up taken from those boxes, matching the
            // source form. Load has not run yet, so Align here is the source's dictionary.
            CurrentObj();
        }

        /// <summary>
        /// 控件加载事件
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void CreatMultilineTextForm_Load(object sender, EventArgs e)
        {
            // 临时存放文字位置旧值
            string sv = cmbAlign.Text;

            // 默认文字位置信息
            Align = new Dictionary<string, AlignType>();
            // Dictionary.Add throws on a duplicate key, so the five looked-up labels must all
            // differ. Any Align copied in by the constructor is replaced here.
            Align.Add(StringTable.StringLookup.ftR4lRkGqW(1606), AlignType.LeftTop);
            Align.Add(StringTable.StringLookup.ftR4lRkGqW(1618), AlignType.LeftBottom);
            Align.Add(StringTable.StringLookup.ftR4lRkGqW(1630), AlignType.RightTop);
            Align.Add(StringTable.StringLookup.ftR4lRkGqW(1642), AlignType.RightBottom);
            Align.Add(StringTable.StringLookup.ftR4lRkGqW(1654), AlignType.Center);
            foreach (string key in Align.Keys)
            {
                cmbAlign.Items.Add(key);
            }
            // The coordinate boxes start read-only, but CurrentObj still parses whatever text they
            // hold.
            txtX.Enabled = false;
            txtY.Enabled = false;
            txtZ.Enabled = false;

            // Selecting the first item makes cmbAlign.Text a valid key. Copied text that is not a
            // key, for example an empty string, leaves the first entry, LeftTop, selected.
            cmbAlign.SelectedIndex = 0;
            if (Align.Keys.Contains(sv))
            {
                cmbAlign.Text = sv;
            }

        }

        /// <summary>
        /// 提交按钮点击事件
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is OK and is not reset here. In a modal dialog that result
            // stands whether or not CurrentObj succeeds.
            CurrentObj();
        }

        /// <summary>
        /// 默认位置勾选状态发生改变时
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void chkEditLocation_CheckedChanged(object sender, EventArgs e)
        {
            // Only editability changes. The box contents are kept either way.
            if (chkEditLocation.Checked == true)
            {
                txtX.Enabled = true;
                txtY.Enabled = true;
                txtZ.Enabled = true;
            }
            else
            {
                txtX.Enabled = false;
                txtY.Enabled = false;
                txtZ.Enabled = false;
            }
        }

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!CurrentObj())
            {
                // The button's DialogResult property has already set Yes on the form. Resetting it
                // to None keeps a modal dialog open after CurrentObj shows its error.
                DialogResult = DialogResult.None;
                return;
            }
            // A point near the origin, whether typed or produced by CurrentObj's fallback, is
            // rebuilt from the boxes using LocationAlign. If any box fails to parse, the origin is
            // used.
            if (MultiLocation.Position.IsAlmostEqualTo(XYZ.Zero))
            {
                // 当用户未填充坐标点位信息时
                try
                {
                    // 尝试解析用户填充的坐标点位
                    XYZ point = new XYZ(double.Parse(txtX.Text),
                        double.Parse(txtY.Text), double.Parse(txtZ.Text));
                    MultiLocation = new TextLocation(point, LocationAlign);
                }
                catch (Exception)
                {
                    //用户解析失败默认使用原点坐标
                    MultiLocation = new TextLocation(XYZ.Zero, LocationAlign);
                }

            }

            // Close runs only after CurrentObj succeeded. The caller then gets the button's
            // DialogResult, Yes.
            Close();
        }

        /// <summary>
        /// 更新当前窗口变量方法
        /// </summary>
        /// <returns>当前窗体变量更新是否成功</returns>
        public bool CurrentObj()
        {
            // A single outer try wraps the work. Any parse failure or unknown alignment key jumps
            // to the message before any property is assigned, so the previous values survive. Only
            // the rewritten row-spacing text may already have changed.
            try
            {
                // 对行间距进行四舍五入
                txtRowPitch.Text = (Math.Round(double.Parse(txtRowPitch.Text), 2)).ToString();
                // The box was rounded first and is parsed again here, so RowPitch matches what the
                // user now sees. Math.Round rounds midpoints to even, so "1.236" becomes 1.24 and
                // "1.125" becomes 1.12.
                double rowPitch = double.Parse(txtRowPitch.Text); // 获取行间距
                double textWidth = double.Parse(txtWidth.Text); // 获取固定宽度

                // 获取文字位置
                TextLocation textLocation = null;
                // The inner try covers only the coordinates. An empty or malformed box, for
                // example "", falls back to the origin instead of failing the whole method.
                try
                {
                    // 尝试解析用户填充的坐标点位
                    XYZ point = new XYZ(double.Parse(txtX.Text),
                        double.Parse(txtY.Text), double.Parse(txtZ.Text));
                    // cmbAlign.Text must match a key exactly. Typed text that does not throws
                    // KeyNotFoundException, and the lookup in the catch throws again, which
                    // reaches the outer handler.
                    textLocation = new TextLocation(point, Align[cmbAlign.Text]);
                }
                catch (Exception)
                {
                    //用户解析失败默认使用原点坐标
                    textLocation = new TextLocation(XYZ.Zero, Align[cmbAlign.Text]);
                }

                // 获取多行文字内容
                string[] conditions = rtbText.Text.Split('\n');
                // The text is split on '\n' only. "A\nB\n" gives "A", "B" and a trailing empty
                // line, and an empty box gives a single empty line.
                List<string> textStringLst = new List<string>();
                for (int i = 0; i < conditions.Length; i++)
                {
                    textStringLst.Add(conditions[i]);
                }

                // 当对用户数据进行分析时会抛出若干异常 异常处理统一为信息提示
                LocationAlign = Align[cmbAlign.Text];
                // The setter also writes the point back into the coordinate boxes. After a parse
                // fallback this shows zeros.
                MultiLocation = textLocation;
                MultiFont = txtFont.Text;
                MultiSize = textWidth;
                LstText = textStringLst; ;
                RowPitch = rowPitch;
                return true; // 本方法执行成功

            }
            catch (Exception)
            {
                // The message is shown and false is returned. btnOk_Click then keeps the dialog
                // open, and the properties keep their last committed values.
                MessageBox.Show(StringTable.StringLookup.ftR4lRkGqW(1666));
                return false; // 本方法执行失败
            }
        }

        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The properties are left as the last successful CurrentObj set them. The button's
            // Cancel result tells the caller to ignore them.
            Close();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化窗口控件
        /// </summary>
        private void InitializeComponent()
        {
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.txtFont = new System.Windows.Forms.TextBox();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblFont = new System.Windows.Forms.Label();
            this.grpLocation = new System.Windows.Forms.GroupBox();
            this.chkEditLocation = new System.Windows.Forms.CheckBox();
            this.txtZ = new System.Windows.Forms.TextBox();
            this.txtY = new System.Windows.Forms.TextBox();
            this.lblZ = new System.Windows.Forms.Label();
            this.lblY = new System.Windows.Forms.Label();
            this.lblX = new System.Windows.Forms.Label();
            this.txtX = new System.Windows.Forms.TextBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.lblRowPitchUnit = new System.Windows.Forms.Label();
            this.txtRowPitch = new System.Windows.Forms.TextBox();
            this.lblRowPitch = new System.Windows.Forms.Label();
            this.cmbAlign = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblAlign = new System.Windows.Forms.Label();
            this.rtbText = new System.Windows.Forms.RichTextBox();
            this.lblText = new System.Windows.Forms.Label();
            this.grpLocation.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtWidth
            // 
            this.txtWidth.Location = new System.Drawing.Point(189, 171);
            this.txtWidth.Name = StringTable.StringLookup.ftR4lRkGqW(1684);
            this.txtWidth.Size = new System.Drawing.Size(58, 21);
            this.txtWidth.TabIndex = 38;
            this.txtWidth.Text = StringTable.StringLookup.ftR4lRkGqW(1702);
            // 
            // txtFont
            // 
            this.txtFont.Location = new System.Drawing.Point(75, 171);
            this.txtFont.Name = StringTable.StringLookup.ftR4lRkGqW(1714);
            this.txtFont.Size = new System.Drawing.Size(72, 21);
            this.txtFont.TabIndex = 37;
            this.txtFont.Text = StringTable.StringLookup.ftR4lRkGqW(1732);
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point(153, 175);
            this.lblWidth.Name = StringTable.StringLookup.ftR4lRkGqW(1740);
            this.lblWidth.Size = new System.Drawing.Size(41, 12);
            this.lblWidth.TabIndex = 36;
            this.lblWidth.Text = StringTable.StringLookup.ftR4lRkGqW(1758);
            // 
            // lblFont
            // 
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new System.Drawing.Point(20, 175);
            this.lblFont.Name = StringTable.StringLookup.ftR4lRkGqW(1768);
            this.lblFont.Size = new System.Drawing.Size(59, 12);
            this.lblFont.TabIndex = 35;
            this.lblFont.Text = StringTable.StringLookup.ftR4lRkGqW(1786);
            // 
            // grpLocation
            // 
            this.grpLocation.Controls.Add(this.chkEditLocation);
            this.grpLocation.Controls.Add(this.txtZ);
            this.grpLocation.Controls.Add(this.txtY);
            this.grpLocation.Controls.Add(this.lblZ);
            this.grpLocation.Controls.Add(this.lblY);
            this.grpLocation.Controls.Add(this.lblX);
            this.grpLocation.Controls.Add(this.txtX);
            this.grpLocation.Controls.Add(this.btnUpdate);
            this.grpLocation.Location = new System.Drawing.Point(20, 225);
            this.grpLocation.Name = StringTable.StringLookup.ftR4lRkGqW(1802);
            this.grpLocation.Size = new System.Drawing.Size(258, 98);
            this.grpLocation.TabIndex = 34;
            this.grpLocation.TabStop = false;
            // 
            // chkEditLocation
            // 
            this.chkEditLocation.AutoSize = true;
            this.chkEditLocation.Location = new System.Drawing.Point(107, 24);
            this.chkEditLocation.Name = StringTable.StringLookup.ftR4lRkGqW(1824);
            this.chkEditLocation.Size = new System.Drawing.Size(108, 16);
            this.chkEditLocation.TabIndex = 19;
            this.chkEditLocation.Text = StringTable.StringLookup.ftR4lRkGqW(1854);
            this.chkEditLocation.UseVisualStyleBackColor = true;
            this.chkEditLocation.CheckedChanged += new System.EventHandler(this.chkEditLocation_CheckedChanged);
            // 
            // txtZ
            // 
            this.txtZ.Location = new System.Drawing.Point(183, 58);
            this.txtZ.Name = StringTable.StringLookup.ftR4lRkGqW(1872);
            this.txtZ.Size = new System.Drawing.Size(47, 21);
            this.txtZ.TabIndex = 12;
            // 
            // txtY
            // 
            this.txtY.Location = new System.Drawing.Point(107, 58);
            this.txtY.Name = StringTable.StringLookup.ftR4lRkGqW(1900);
            this.txtY.Size = new System.Drawing.Size(47, 21);
            this.txtY.TabIndex = 11;
            // 
            // lblZ
            // 
            this.lblZ.AutoSize = true;
            this.lblZ.Location = new System.Drawing.Point(160, 61);
            this.lblZ.Name = StringTable.StringLookup.ftR4lRkGqW(1928);
            this.lblZ.Size = new System.Drawing.Size(17, 12);
            this.lblZ.TabIndex = 10;
            this.lblZ.Text = StringTable.StringLookup.ftR4lRkGqW(1940);
            // 
            // lblY
            // 
            this.lblY.AutoSize = true;
            this.lblY.Location = new System.Drawing.Point(86, 61);
            this.lblY.Name = StringTable.StringLookup.ftR4lRkGqW(1948);
            this.lblY.Size = new System.Drawing.Size(17, 12);
            this.lblY.TabIndex = 9;
            this.lblY.Text = StringTable.StringLookup.ftR4lRkGqW(1960);
            // 
            // lblX
            // 
            this.lblX.AutoSize = true;
            this.lblX.Location = new System.Drawing.Point(10, 61);
            this.lblX.Name = StringTable.StringLookup.ftR4lRkGqW(1968);
            this.lblX.Size = new System.Drawing.Size(17, 12);
            this.lblX.TabIndex = 8;
            this.lblX.Text = StringTable.StringLookup.ftR4lRkGqW(1980);
            // 
            // txtX
            // 
            this.txtX.Location = new System.Drawing.Point(33, 58);
            this.txtX.Name = StringTable.StringLookup.ftR4lRkGqW(1988);
            this.txtX.Size = new System.Drawing.Size(47, 21);
            this.txtX.TabIndex = 5;
            // 
            // btnUpdate
            // 
            this.btnUpdate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnUpdate.Location = new System.Drawing.Point(15, 20);
            this.btnUpdate.Name = StringTable.StringLookup.ftR4lRkGqW(2016);
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 2;
            this.btnUpdate.Text = StringTable.StringLookup.ftR4lRkGqW(2048);
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // lblRowPitchUnit
            // 
            this.lblRowPitchUnit.AutoSize = true;
            this.lblRowPitchUnit.Location = new System.Drawing.Point(253, 201);
            this.lblRowPitchUnit.Name = StringTable.StringLookup.ftR4lRkGqW(2062);
            this.lblRowPitchUnit.Size = new System.Drawing.Size(17, 12);
            this.lblRowPitchUnit.TabIndex = 33;
            this.lblRowPitchUnit.Text = StringTable.StringLookup.ftR4lRkGqW(2078);
            // 
            // txtRowPitch
            // 
            this.txtRowPitch.Location = new System.Drawing.Point(189, 198);
            this.txtRowPitch.Name = StringTable.StringLookup.ftR4lRkGqW(2086);
            this.txtRowPitch.Size = new System.Drawing.Size(58, 21);
            this.txtRowPitch.TabIndex = 32;
            this.txtRowPitch.Text = StringTable.StringLookup.ftR4lRkGqW(2112);
            // 
            // lblRowPitch
            // 
            this.lblRowPitch.AutoSize = true;
            this.lblRowPitch.Location = new System.Drawing.Point(153, 201);
            this.lblRowPitch.Name = StringTable.StringLookup.ftR4lRkGqW(2126);
            this.lblRowPitch.Size = new System.Drawing.Size(41, 12);
            this.lblRowPitch.TabIndex = 31;
            this.lblRowPitch.Text = StringTable.StringLookup.ftR4lRkGqW(2152);
            // 
            // cmbAlign
            // 
            this.cmbAlign.FormattingEnabled = true;
            this.cmbAlign.Location = new System.Drawing.Point(75, 198);
            this.cmbAlign.Name = StringTable.StringLookup.ftR4lRkGqW(2162);
            this.cmbAlign.Size = new System.Drawing.Size(72, 20);
            this.cmbAlign.TabIndex = 30;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(155, 329);
            this.btnCancel.Name = StringTable.StringLookup.ftR4lRkGqW(2184);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 29;
            this.btnCancel.Text = StringTable.StringLookup.ftR4lRkGqW(2206);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnOk.Location = new System.Drawing.Point(46, 329);
            this.btnOk.Name = StringTable.StringLookup.ftR4lRkGqW(2214);
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 28;
            this.btnOk.Text = StringTable.StringLookup.ftR4lRkGqW(2228);
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblAlign
            // 
            this.lblAlign.AutoSize = true;
            this.lblAlign.Location = new System.Drawing.Point(18, 201);
            this.lblAlign.Name = StringTable.StringLookup.ftR4lRkGqW(2236);
            this.lblAlign.Size = new System.Drawing.Size(65, 12);
            this.lblAlign.TabIndex = 27;
            this.lblAlign.Text = StringTable.StringLookup.ftR4lRkGqW(2256);
            // 
            // rtbText
            // 
            this.rtbText.Location = new System.Drawing.Point(20, 42);
            this.rtbText.Name = StringTable.StringLookup.ftR4lRkGqW(2270);
            this.rtbText.Size = new System.Drawing.Size(258, 123);
            this.rtbText.TabIndex = 26;
            this.rtbText.Text = StringTable.StringLookup.ftR4lRkGqW(2300);
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new System.Drawing.Point(20, 17);
            this.lblText.Name = StringTable.StringLookup.ftR4lRkGqW(2306);
            this.lblText.Size = new System.Drawing.Size(77, 12);
            this.lblText.TabIndex = 25;
            this.lblText.Text = StringTable.StringLookup.ftR4lRkGqW(2322);
            // 
            // CreatMultilineTextForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(296, 368);
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.txtFont);
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.lblFont);
            this.Controls.Add(this.grpLocation);
            this.Controls.Add(this.lblRowPitchUnit);
            this.Controls.Add(this.txtRowPitch);
            this.Controls.Add(this.lblRowPitch);
            this.Controls.Add(this.cmbAlign);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblAlign);
            this.Controls.Add(this.rtbText);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.StringLookup.ftR4lRkGqW(2338);
            this.Text = StringTable.StringLookup.ftR4lRkGqW(2386);
            this.Load += new System.EventHandler(this.CreatMultilineTextForm_Load);
            this.grpLocation.ResumeLayout(false);
            this.grpLocation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
