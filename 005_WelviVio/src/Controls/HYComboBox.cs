/*
 * Builds a combo box from a borderless HYTextBox and a drop-down button inside a panel, with a
 * real ComboBox sent behind the panel so that mainly its drop-down list is used. Typing happens in
 * the text box; the button, arrow keys, Enter and Escape open, close or read the list, and each
 * selection change copies the list's text into the text box and raises cmbSelectedChanged. Any
 * change of the text box's text, including changes the control makes itself, raises textChanged.
 * InitUseComboBox recomputes the layout after construction, on every resize and when BorderStyle
 * is set, and most public members forward to the inner text box or ComboBox.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace WelviVio.Controls {
	/// <summary>
	/// 功   能：带事件的下拉框控件
	/// </summary>
	public class HYComboBox : UserControl {
		/// <summary>
		/// 自定义的下拉框选择改变事件
		/// </summary>
		public event SelectedIndexChanged cmbSelectedChanged;
		/// <summary>
		/// 自定义的文本框文本改变事件
		/// </summary>
		public event SelectedIndexChanged textChanged;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Parent of the button and the text box; the ComboBox is a sibling of this panel inside
		/// the control, not its child.
		/// </summary>
		private Panel panel_bg;
		private Button button_Choice;
		private HYTextBox textBox_Input;
		private ComboBox comboBox_Choice;

		/// <summary>
		/// InitializeComponent must run first, since InitUseComboBox reads the sizes of the child
		/// controls it creates.
		/// </summary>
		public HYComboBox() {
			//这个调用是Windows.Forms设计器所必需的。
			InitializeComponent();
			//在 InitializeComponent() 调用之后添加任何初始化

			//初始化控件界面
			InitUseComboBox();
		}

        #region  界面方法
        /// <summary>
        /// 初始化结合框控件界面
        /// </summary>
        private void InitUseComboBox() {
            // Sorting is switched off on every layout pass, including resizes and BorderStyle
            // changes, so a Sorted value set earlier is reset to false then.
            comboBox_Choice.Sorted = false;
            this.panel_bg.BackColor = Color.White;
            this.textBox_Input.BackColor = Color.White;
            this.button_Choice.Width = 17;
            this.panel_bg.Width = this.Width;
            this.comboBox_Choice.Width = this.Width - 2;
            this.comboBox_Choice.DropDownWidth = this.comboBox_Choice.Width;
            //调整文本框大小
            if (this.panel_bg.BorderStyle == BorderStyle.Fixed3D) {
                // A Fixed3D border takes more room, so 8 pixels are kept free instead of 4.
                this.textBox_Input.Width = this.panel_bg.Width - this.button_Choice.Width - 8;
            } else {
                // With the designer's 110-pixel width, the 17-pixel button and no border, the text
                // box gets 110 - 17 - 4 = 89 pixels.
                this.textBox_Input.Width = this.panel_bg.Width - this.button_Choice.Width - 4;
            }
            if (this.textBox_Input.Height > this.Height) {
                // Growing the control raises Resize, which runs this method again; on that pass
                // the text box is no longer taller, so it stops.
                this.Height = this.textBox_Input.Height;
            }
            this.panel_bg.Height = this.Height;
            if (this.panel_bg.BorderStyle == BorderStyle.Fixed3D) {
                this.button_Choice.Height = this.panel_bg.Height - 4;
            } else {
                this.button_Choice.Height = this.panel_bg.Height - 1;
            }

            //调整
            this.panel_bg.Left = 0;
            this.comboBox_Choice.Left = 0;
            //从右向左
            if (this.textBox_Input.RightToLeft == RightToLeft.Yes) {
                // Right-to-left text puts the button at the left edge and the text box just after
                // it.
                this.button_Choice.Left = 0;
                this.textBox_Input.Left = this.button_Choice.Width + 1;
            } else {//从左向右
                this.textBox_Input.Left = 1;
                if (this.panel_bg.BorderStyle == BorderStyle.Fixed3D) {
                    this.button_Choice.Left = this.panel_bg.Width - this.button_Choice.Width - 4;
                } else {
                    // Without a border the button starts at 110 - 17 - 1 = 92 for the designer's
                    // size.
                    this.button_Choice.Left = this.panel_bg.Width - this.button_Choice.Width - 1;
                }
            }

            this.panel_bg.Top = 1;
            this.button_Choice.Top = 0;
            // Aligns the ComboBox's bottom edge with the panel's, so its list drops from under the
            // visible control; a 27-pixel panel and 20-pixel combo give a top of 7.
            this.comboBox_Choice.Top = this.panel_bg.Height - this.comboBox_Choice.Height;
            // Centres the text box vertically: (27 - 14 - 4) / 2 = 4 with the designer's heights,
            // using integer division.
            this.textBox_Input.Top = (this.panel_bg.Height - this.textBox_Input.Height - 4) / 2;
            this.textBox_Input.BringToFront();
            // The text box is raised within the panel and the ComboBox is lowered behind the
            // panel, so the panel covers the ComboBox's own edit area.
            this.comboBox_Choice.SendToBack();
        }
        #endregion

        #region  自定义属性
        /// <summary>
        /// 下拉框数据源
        /// </summary>
        public object DataSource {
            get {
                return this.comboBox_Choice.DataSource;
            }
            set {
                this.comboBox_Choice.DataSource = value;
            }
        }

        /// <summary>
        /// 下拉框显示的项名称
        /// </summary>
        public string DisplayMember {
            get {
                return this.comboBox_Choice.DisplayMember;
            }
            set {
                this.comboBox_Choice.DisplayMember = value;
            }
        }

        /// <summary>
        /// 自定义属性，允许可编辑
        /// </summary>
        [Description("是否允许编辑输入")]
        [Category("鸿业数据设置")]
        public bool AllowEdit {
            get {
                // Editing is the inverse of the text box's ReadOnly flag.
                return !textBox_Input.ReadOnly;
            }
            set {
                textBox_Input.ReadOnly = !value;
            }
        }

        /// <summary>
        /// 输入框是否只允许数字输入，枚举类型
        /// </summary>
        [Category("鸿业数据设置")]
        [Description("是否只输入数字")]
        public InputSelection IsNumber {
            get {
                return textBox_Input.IsNumber;
            }
            set {
                textBox_Input.IsNumber = value;
            }
        }

        /// <summary>
        /// 输入框是否可输入正负号，枚举类型
        /// </summary>
        [Category("鸿业数据设置")]
        [Description("是正数还是负数")]
        [DefaultValue("none")]
        public SymbolSelect IsPositive {
            get {
                return textBox_Input.IsPositive;
            }
            set {
                textBox_Input.IsPositive = value;
            }
        }

        /// <summary>
        /// 输入框数字是否是整数
        /// </summary>
        [Category("鸿业数据设置")]
        [Description("是整型还是小数")]
        [DefaultValue("none")]
        public NumberType IsInt {
            get {
                return textBox_Input.IsInt;
            }
            set {
                textBox_Input.IsInt = value;
            }
        }

        /// <summary>
        /// 列表的项是否按字母顺序排序
        /// </summary>
        [Category("鸿业数据设置")]
        [Description("数据是否排序")]
        [DefaultValue(false)]
        public bool Sorted {
            get {
                return comboBox_Choice.Sorted;
            }
            set {
                comboBox_Choice.Sorted = value;
            }
        }

        /// <summary>
        /// 下拉列表宽度
        /// </summary>
        [Category("鸿业数据设置")]
        [Description("下拉列表宽度")]
        public int DropDownWidth {
            get {
                return comboBox_Choice.DropDownWidth;
            }
            set {
                comboBox_Choice.DropDownWidth = value;
            }
        }

        /// <summary>
        /// 输入框边框样式
        /// </summary>
        public BorderStyle BorderStyle {
            get {
                return panel_bg.BorderStyle;
            }
            set {
                panel_bg.BorderStyle = value;
                //改变显示外观
                InitUseComboBox();
            }
        }

        /// <summary>
        /// 下拉框选择的项的索引
        /// </summary>
        public int SelectedIndex {
            get {
                return comboBox_Choice.SelectedIndex;
            }
            set {
                comboBox_Choice.SelectedIndex = value;
            }
        }

        /// <summary>
        /// 下拉框选择的项
        /// </summary>
        public object SelectedItem {
            get {
                return comboBox_Choice.SelectedItem;
            }
            set {
                comboBox_Choice.SelectedItem = value;
            }
        }

        /// <summary>
        /// 输入框的文本
        /// </summary>
        public string Text {
            get {
                // Reads the inner text box, not the UserControl's own Text.
                return textBox_Input.Text;
            }
            set {
                textBox_Input.Text = value;
            }
        }
        /// <summary>
        /// 下拉框里的项数目
        /// </summary>
        public int ItemsCount {
            get {
                return comboBox_Choice.Items.Count;
            }
        }

        #endregion

        #region  私有方法
        /// <summary>
        /// 查找下拉框的项
        /// </summary>
        /// <param name="s">要查找的字符串</param>
        /// <returns>下拉框项的索引</returns>
        public int FindString(string s) {
            // Returns -1 when no item matches exactly.
            return comboBox_Choice.FindStringExact(s);
        }

        /// <summary>
        /// 添加下拉框的项
        /// </summary>
        /// <param name="Item">新项的值</param>
        public void AddItem(string Item) {
            comboBox_Choice.Items.Add(Item);
        }

        /// <summary>
        /// 返回内部ComboBox对象
        /// </summary>
        /// <returns>内部ComboBox对象</returns>
        public ComboBox ComboBoxCtrl() {
            return comboBox_Choice;
        }

        /// <summary>
        /// 返回内部文本框对象
        /// </summary>
        /// <returns>内部文本框对象</returns>
        public HYTextBox ComboTextCtrl() {
            return textBox_Input;
        }

        /// <summary>
        /// 设置textBox_Input为焦点
        /// </summary>
        public void SetFocus() {
            textBox_Input.Focus();
        }

        /// <summary>
        /// 清除下拉框控件里的项
        /// </summary>
        public void Clear() {
            comboBox_Choice.Items.Clear();
            // Emptying the text raises textChanged through TextBox_Input_TextChanged.
            textBox_Input.Text = "";
        }

        /// <summary>
        /// 设置文本框的文本选择信息
        /// </summary>
        /// <param name="start">选择文本的索引</param>
        /// <param name="length">选择文本的长度</param>
        public void Select(int start, int length) {
            // The same selection is applied to both the ComboBox and the text box.
            comboBox_Choice.Select(start, length);
            textBox_Input.Select(start, length);
        }

        /// <summary>
        /// 设置文本框的文本为全选状态
        /// </summary>
        public void SelectAll() {
            comboBox_Choice.SelectAll();
            textBox_Input.SelectAll();
        }
        #endregion

        #region  窗体事件
        /// <summary>
        /// 控件大小改变时，改变显示外观
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnResize(object sender, EventArgs e) {
            //改变显示外观
            InitUseComboBox();
        }

        /// <summary>
        /// 下拉框选择改变时，反映到文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectedIndexChanged(object sender, EventArgs e) {
            // Runs for user picks and for code that sets SelectedIndex or SelectedItem; the text
            // box follows the list before subscribers are told.
            textBox_Input.Text = comboBox_Choice.Text;
            EventArgs e1 = new EventArgs();
            if (cmbSelectedChanged != null) {
                cmbSelectedChanged(this, e1);
            }
        }

        /// <summary>
        /// 点击下拉按钮时ComboBox界面事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_TextChanged(object sender, EventArgs e) {
            // Wired to the button's Click in InitializeComponent, not to a TextChanged event. With
            // empty text and items A and B, a click selects A, shows it fully selected and opens
            // the list; with typed text, the text goes to the ComboBox and is read back.
            string s = textBox_Input.Text;
            if (s == "") {
                if (comboBox_Choice.Items.Count > 0) {
                    // Changing the index can raise OnSelectedIndexChanged, which copies the combo
                    // text and raises cmbSelectedChanged; the next line then sets the text from
                    // GetItemText, which honours DisplayMember.
                    comboBox_Choice.SelectedIndex = 0;
                    if (comboBox_Choice.SelectedItem != null) {
                        textBox_Input.Text = comboBox_Choice.GetItemText(comboBox_Choice.SelectedItem);
                    }
                    textBox_Input.SelectionStart = 0;
                    textBox_Input.SelectionLength = textBox_Input.Text.Length;
                }
            } else {
                comboBox_Choice.Text = s;
                textBox_Input.Text = comboBox_Choice.Text;
                textBox_Input.Focus();
                textBox_Input.SelectionStart = 0;
                textBox_Input.SelectionLength = textBox_Input.Text.Length;
            }
            // The list opens in both branches, even when there are no items.
            comboBox_Choice.DroppedDown = true;
        }

        /// <summary>
        /// 输入框的按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e) {
            // KeyChar is compared with Keys values: Enter is 13 and Escape is 27, the same codes
            // as the characters those keys type.
            int kAns = e.KeyChar;
            string s = textBox_Input.Text;
            switch (kAns) {
                case (int)Keys.Enter:
                    // Enter with the list open commits the highlighted item's text; with it
                    // closed, the typed text is pushed into the ComboBox.
                    if (comboBox_Choice.DroppedDown) {
                        textBox_Input.Text = comboBox_Choice.Text;
                        comboBox_Choice.DroppedDown = false;
                    } else {
                        comboBox_Choice.Text = textBox_Input.Text;
                    }
                    break;
                case (int)Keys.Escape:
                    // s was read before this switch, so the text box keeps its current text and
                    // only the list closes.
                    textBox_Input.Text = s;
                    comboBox_Choice.DroppedDown = false;
                    break;
                default:
                    break;
            }
            // Raises this control's own KeyPress with the same arguments, so handlers on
            // HYComboBox also see keys typed into the text box.
            base.OnKeyPress(e);
        }

        /// <summary>
        /// 输入框的方向键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e) {
            // The arrow keys come as key codes here; KeyPress gets typed characters only, where
            // '&' and '(' carry the codes of Up and Down.
            switch (e.KeyCode) {
                case Keys.Up:
                    // Focus moves into the ComboBox, so later arrow keys reach ComboBox_KeyDown;
                    // Up opens the list before focusing, Down focuses first.
                    comboBox_Choice.DroppedDown = true;
                    comboBox_Choice.Focus();
                    textBox_Input.Text = comboBox_Choice.Text;
                    break;
                case Keys.Down:
                    comboBox_Choice.Focus();
                    comboBox_Choice.DroppedDown = true;
                    textBox_Input.Text = comboBox_Choice.Text;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 下拉框的按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_KeyPress(object sender, KeyPressEventArgs e) {
            int kAns = e.KeyChar;
            string s = textBox_Input.Text;
            switch (kAns) {
                case (int)Keys.Enter:
                    // Enter inside the ComboBox commits its current text to the text box and
                    // closes the list.
                    textBox_Input.Text = comboBox_Choice.Text;
                    comboBox_Choice.DroppedDown = false;
                    break;
                case (int)Keys.Escape:
                    textBox_Input.Text = s;
                    comboBox_Choice.DroppedDown = false;
                    break;
                default:
                    break;
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// 下拉框的方向键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_KeyDown(object sender, KeyEventArgs e) {
            // KeyDown fires before the ComboBox moves its selection, so the text copied here is
            // the item before the move; the new item arrives through OnSelectedIndexChanged.
            switch (e.KeyCode) {
                case Keys.Up:
                    comboBox_Choice.DroppedDown = true;
                    textBox_Input.Text = comboBox_Choice.Text;
                    break;
                case Keys.Down:
                    comboBox_Choice.DroppedDown = true;
                    textBox_Input.Text = comboBox_Choice.Text;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 改变控件背景色属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackColorChanged(object sender, EventArgs e) {
            // A failed assignment, such as a transparent color that a text box rejects, is
            // ignored; the panel may already have taken the new color.
            try {
                this.panel_bg.BackColor = this.BackColor;
                this.textBox_Input.BackColor = this.BackColor;
            } catch (Exception) {
            }
        }

        /// <summary>
        /// 改变前景色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmp_ForeColorChanged(object sender, EventArgs e) {
            // Runs when the inner ComboBox's ForeColor changes, not this control's, and copies
            // this control's ForeColor to both the text box and the ComboBox.
            this.textBox_Input.ForeColor = this.ForeColor;
            this.comboBox_Choice.ForeColor = this.ForeColor;
        }

        /// <summary>
        /// 输入框文本改变时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Input_TextChanged(object sender, EventArgs e) {
            //触发特定外部事件
            EventArgs e1 = new EventArgs();
            // Fires for every text change, including those made by selection changes, Clear and
            // the key handlers.
            if (textChanged != null) {
                textChanged(this, e1);
            }
        }
        #endregion

        #region  非开放方法定义
        /// <summary>
        /// 卸载组件
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // Managed components are released only on explicit disposal, not from a finalizer.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources =
                    new System.ComponentModel.ComponentResourceManager(typeof(HYComboBox));
            this.panel_bg = new System.Windows.Forms.Panel();
            this.button_Choice = new System.Windows.Forms.Button();
            this.comboBox_Choice = new System.Windows.Forms.ComboBox();
            this.textBox_Input = new WelviVio.Controls.HYTextBox();
            this.panel_bg.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_bg
            // 
            this.panel_bg.BackColor = System.Drawing.SystemColors.Window;
            this.panel_bg.Controls.Add(this.button_Choice);
            this.panel_bg.Controls.Add(this.textBox_Input);
            this.panel_bg.Cursor = System.Windows.Forms.Cursors.Default;
            this.panel_bg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_bg.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel_bg.ForeColor = System.Drawing.SystemColors.WindowText;
            this.panel_bg.Location = new System.Drawing.Point(0, 0);
            this.panel_bg.Name = "panel_bg";
            this.panel_bg.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.panel_bg.Size = new System.Drawing.Size(110, 27);
            this.panel_bg.TabIndex = 6;
            this.panel_bg.TabStop = true;
            // 
            // button_Choice
            // 
            this.button_Choice.BackColor = System.Drawing.SystemColors.Control;
            this.button_Choice.Cursor = System.Windows.Forms.Cursors.Default;
            this.button_Choice.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_Choice.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_Choice.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button_Choice.Image = ((System.Drawing.Image)(resources.GetObject("button_Choice.Image")));
            this.button_Choice.Location = new System.Drawing.Point(93, 0);
            this.button_Choice.Name = "button_Choice";
            this.button_Choice.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.button_Choice.Size = new System.Drawing.Size(17, 27);
            this.button_Choice.TabIndex = 1;
            this.button_Choice.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.button_Choice.UseVisualStyleBackColor = false;
            this.button_Choice.Click += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // comboBox_Choice
            // 
            this.comboBox_Choice.BackColor = System.Drawing.SystemColors.Window;
            this.comboBox_Choice.Cursor = System.Windows.Forms.Cursors.Default;
            this.comboBox_Choice.DropDownWidth = 120;
            this.comboBox_Choice.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBox_Choice.ForeColor = System.Drawing.SystemColors.WindowText;
            this.comboBox_Choice.Location = new System.Drawing.Point(1, 0);
            this.comboBox_Choice.Name = "comboBox_Choice";
            this.comboBox_Choice.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.comboBox_Choice.Size = new System.Drawing.Size(107, 20);
            this.comboBox_Choice.TabIndex = 7;
            this.comboBox_Choice.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            this.comboBox_Choice.ForeColorChanged += new System.EventHandler(this.tmp_ForeColorChanged);
            this.comboBox_Choice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBox_KeyPress);
            this.comboBox_Choice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // textBox_Input
            // 
            this.textBox_Input.AcceptsReturn = true;
            this.textBox_Input.BackColor = System.Drawing.SystemColors.Window;
            this.textBox_Input.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_Input.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.textBox_Input.Efficacious = -1;
            this.textBox_Input.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_Input.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBox_Input.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.textBox_Input.IsEmpty = true;
            this.textBox_Input.IsInt = WelviVio.Controls.NumberType.none;
            this.textBox_Input.IsNumber = WelviVio.Controls.InputSelection.character;
            this.textBox_Input.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.textBox_Input.IsRecord = false;
            this.textBox_Input.IsRemoveZero = false;
            this.textBox_Input.Location = new System.Drawing.Point(3, 6);
            this.textBox_Input.MaxLength = 0;
            this.textBox_Input.Name = "textBox_Input";
            this.textBox_Input.Prefix = null;
            this.textBox_Input.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textBox_Input.Size = new System.Drawing.Size(84, 14);
            this.textBox_Input.TabIndex = 0;
            this.textBox_Input.Text = "";
            this.textBox_Input.TextChanged += new System.EventHandler(this.TextBox_Input_TextChanged);
            this.textBox_Input.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            this.textBox_Input.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            // 
            // HYComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel_bg);
            this.Controls.Add(this.comboBox_Choice);
            this.Name = "HYComboBox";
            this.Size = new System.Drawing.Size(110, 27);
            this.BackColorChanged += new System.EventHandler(this.OnBackColorChanged);
            this.Resize += new System.EventHandler(this.OnResize);
            this.panel_bg.ResumeLayout(false);
            this.panel_bg.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
