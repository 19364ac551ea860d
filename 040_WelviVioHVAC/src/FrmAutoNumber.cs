/*
 * Shows a small dialog for pipe auto-numbering: one group picks the numbering style (all pipes
 * together, per pipe run with an editable prefix, or one at a time), the other picks point or box
 * selection. InitData restores these choices from HVACUserSetting under the AutoNumberSetting
 * section, and SaveSetting writes them back each time the form closes. After loading, any change
 * of option clears EscFlag, gives focus to the Revit window handle and simulates an Esc keystroke,
 * and closing does the same. Prefix edits are copied at once into the static
 * SplitPipeOperation.m_strPrefix, and the PreFix and IsBoxSel properties expose the current
 * choices.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using WelviVio.DataModel;
using WelviVio.LIB;


namespace WelviVio.HVAC
{
    public class FrmAutoNumber : WelviVio.Controls.HYBaseForm
    {
        #region 成员声明区域

        /// <summary>
        /// Created in InitData and used by btn_OK_Click and SaveSetting, so InitData must run
        /// before either.
        /// </summary>
        HVACUserSetting m_UserSetting;
        /// <summary>
        /// Revit 窗口句柄
        /// </summary>
        HYWindowHandle winHandle;

        /// <summary>
        /// 判断是否按下Esc键退出的Flag
        /// </summary>
        public bool EscFlag = true;

        /// <summary>
        /// Form初始加载时为 true， 否则为 false；
        /// </summary>
        bool isFormLoad = false;

        #endregion

        #region Windows API 导入部分

        /// <summary>
        /// Windows API 模拟键盘
        /// </summary>
        /// <param name="bVk"></param>
        /// <param name="bScan"></param>
        /// <param name="dwFlags"></param>
        /// <param name="dwExtraInfo"></param>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        /// <summary>
        /// windows API发送通知信息
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="wMsg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        #endregion

        #region 构造函数

        /// <summary>
        /// InitializeComponent must run before InitData because InitData sets the controls it
        /// creates. The isFormLoad bracket lets restored radio states raise CheckedChanged, which
        /// syncs the prefix box's enabled state, without sending Esc to Revit.
        /// </summary>
        public FrmAutoNumber(HYWindowHandle handle)
        {
            this.EscFlag = true;
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            this.winHandle = handle;
            isFormLoad = true;
            InitData();
            isFormLoad = false;
        } 
        #endregion

        #region 窗口事件区域

        private void btn_OK_Click(object sender, EventArgs e)
        {
            string str = "";
            if (this.radioButton1.Checked)
            {
                str = "A/Pipe(1)";
            }
            else if (this.rbNumbyPipe.Checked)
            {
                str = "按管路";
            }
            else
            {
                str = "所有管路";
            }

            // Any value written here is written again by SaveSetting in FormClosed, which Close
            // raises next.
            this.m_UserSetting.WriteValue("AutoNumberSetting", "AutoNumberType", str);
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btn_Can_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// CheckedChanged fires both when a radio becomes checked and when it is unchecked. The
        /// Checked test sends Esc only once, for the newly chosen style, not again for the one that
        /// was cleared.
        /// </summary>
        private void rbNumbyPipe_CheckedChanged(object sender, EventArgs e)
        {
            ShowTextEdit();
            if (!isFormLoad)
            {
                if (this.rbNumbyPipe.Checked)
                {
                    this.EscFlag = false;
                    MouseClickEsc();
                }
            }
        }

        /// <summary>
        /// Runs from FormClosed on every close, whether by Esc, the buttons or the title bar. The
        /// stored strings must match what InitData compares against, or the choice is not restored.
        /// </summary>
        private void SaveSetting()
        {
            string str = "";
            if (this.radioButton1.Checked)
            {
                str = "A/Pipe(1)";
            }
            else if (this.rbNumbyPipe.Checked)
            {
                str = "按管路";
            }
            else
            {
                str = "逐个编号";
            }
            this.m_UserSetting.WriteValue("AutoNumberSetting", "AutoNumberType", str);
            this.m_UserSetting.WriteValue("AutoNumberSetting", "PreFix", this.txtPrefix.Text);
            // The Mode key records point selection as one literal and box selection as the other;
            // InitData treats a missing value the same as point selection.
            if (this.rbPickSelect.Checked)
            {
                str = "按管路";
            }
            else
            {
                str = "A/Pipe(1)";
            }
            this.m_UserSetting.WriteValue("AutoNumberSetting", "Mode", str);
        }

        /// <summary>
        /// Mapping trace: a stored type of "" or "A/Pipe(1)" checks radioButton1, "按管路" checks
        /// rbNumbyPipe, and any other string checks radioButton2.
        /// </summary>
        private void InitData()
        {
            this.m_UserSetting = new HVACUserSetting();
            string typeString = this.m_UserSetting.ReadValue("AutoNumberSetting", "AutoNumberType");
            if (typeString == "" || typeString == "A/Pipe(1)" || typeString == "所有管路")
            {
                this.radioButton1.Checked = true;
            }
            else if (typeString == "按管路")
            {
                this.rbNumbyPipe.Checked = true;
            }
            else
            {
                this.radioButton2.Checked = true;
            }

            typeString = this.m_UserSetting.ReadValue("AutoNumberSetting", "PreFix");
            // A missing prefix falls back to "R", the same default the designer puts in the text
            // box.
            if (string.IsNullOrEmpty(typeString))
            {
                this.txtPrefix.Text = "R";
            }
            else
            {
                // A stored prefix that differs from the current text raises txtPrefix_TextChanged,
                // which copies it into SplitPipeOperation.m_strPrefix. A stored "R" causes no text
                // change, so the static value is not updated from here.
                this.txtPrefix.Text = typeString;
            }

            typeString = this.m_UserSetting.ReadValue("AutoNumberSetting", "Mode");
            if (string.IsNullOrEmpty(typeString) || typeString == "按管路")
            {
                this.rbPickSelect.Checked = true;
            }
            else
            {
                this.rbBoxSelect.Checked = true;
            }
        }

        /// <summary>
        /// The prefix applies only to per-run numbering, so the box and its label are enabled only
        /// while rbNumbyPipe is checked.
        /// </summary>
        private void ShowTextEdit()
        {
            if (this.rbNumbyPipe.Checked)
            {
                this.txtPrefix.Enabled = true;
                this.lblPrefix.Enabled = true;
            }
            else
            {
                this.txtPrefix.Enabled = false;
                this.lblPrefix.Enabled = false;
            }
        }

        private void FrmAutoNumber_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveSetting();
            MouseClickEsc();
        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            ShowTextEdit();
            if (!isFormLoad)
            {
                if (this.radioButton1.Checked)
                {
                    this.EscFlag = false;
                    MouseClickEsc();
                }
            }
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            ShowTextEdit();
            if (!isFormLoad)
            {
                if (this.radioButton2.Checked)
                {
                    this.EscFlag = false;
                    MouseClickEsc();
                }
            }
        }

        /// <summary>
        /// 模拟键盘按下Esc退出Revit所有命令
        /// </summary>
        private void MouseClickEsc()
        {
            //27=Esc    0=Press->Release
            const byte key = 27;
            // Flag 0 presses the key and flag 2 (KEYUP) releases it; both are sent so the Esc is
            // not left held down.
            const int KEYEVENTF_KEYDOWN = 0;
            const int KEYEVENTF_KEYUP = 2;
            const int WM_SETFOCUS = 0x0007; 
            // Focus is sent to the Revit window first so the simulated keystroke goes to Revit
            // rather than to this form.
            SendMessage(winHandle.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            keybd_event(key, 0, KEYEVENTF_KEYDOWN, 0);
            keybd_event(key, 0, KEYEVENTF_KEYUP, 0);
        }

        private void FrmAutoNumber_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the cursor moves onto a child control. The rectangle test
            // tells that case, where the form keeps focus, from truly leaving the form, where
            // focus goes back to Revit.
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                const int WM_SETFOCUS = 0x0007;
                SendMessage(winHandle.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            }
            else
            {
                this.Focus();
            }
        }

        private void FrmAutoNumber_MouseHover(object sender, EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Setting the text to "R" raises this handler again with non-empty text, so clearing the
        /// box ends with the static prefix "R" rather than an empty string.
        /// </summary>
        private void txtPrefix_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtPrefix.Text))
            {
                this.txtPrefix.Text = "R";
            }
            SplitPipeOperation.m_strPrefix = this.txtPrefix.Text;
        }

        private void rbPickSelect_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// With no Checked test, this runs both when box selection is turned on and when it is
        /// turned off, so every switch of selection mode after loading sends Esc.
        /// </summary>
        private void rbBoxSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (!isFormLoad)
            {
                this.EscFlag = false;
                MouseClickEsc();
            }
        }

        /// <summary>
        /// KeyPreview is on in InitializeComponent, so Escape reaches this handler even while a
        /// child control has focus. Closing then runs SaveSetting and sends Esc to Revit.
        /// </summary>
        private void FrmAutoNumber_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                this.Close();
            }
        }
        #endregion

        /// <summary>
        /// 自定义编辑prefix框的prefix后缀属性
        /// </summary>
        public String PreFix
        {
            // Reads the live text box, so after a clear it returns "R", because
            // txtPrefix_TextChanged restores that value.
            get
            {
                return this.txtPrefix.Text;
            }
        }


        /// <summary>
        /// 是否为框选
        /// </summary>
        public bool IsBoxSel
        {
            // True only while box selection is checked; point selection gives false.
            get
            {
                return this.rbBoxSelect.Checked;
            }
        }

        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Can;
        public System.Windows.Forms.RadioButton radioButton2;
        public System.Windows.Forms.RadioButton radioButton1;
        public System.Windows.Forms.RadioButton rbNumbyPipe;
        private WelviVio.Controls.HYTextBox txtPrefix;
        private System.Windows.Forms.Label lblPrefix;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbBoxSelect;
        private System.Windows.Forms.RadioButton rbPickSelect;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each handler is attached after its control's initial Text or Checked value is set, so
        /// these defaults raise no events. Both buttons are hidden, which leaves Esc, Close and the
        /// title bar as the ways to close the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtPrefix = new WelviVio.Controls.HYTextBox();
            this.lblPrefix = new System.Windows.Forms.Label();
            this.rbNumbyPipe = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Can = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbBoxSelect = new System.Windows.Forms.RadioButton();
            this.rbPickSelect = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtPrefix);
            this.groupBox1.Controls.Add(this.lblPrefix);
            this.groupBox1.Controls.Add(this.rbNumbyPipe);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(225, 125);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "编号方式";
            // 
            // txtPrefix
            // 
            this.txtPrefix.DecimalPlaces = -1;
            this.txtPrefix.Efficacious = -1;
            this.txtPrefix.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtPrefix.IsEmpty = false;
            this.txtPrefix.IsInputMinus = true;
            this.txtPrefix.IsInputPlus = false;
            this.txtPrefix.IsInt = default(WelviVio.Controls.NumberType);
            this.txtPrefix.IsNumber = default(WelviVio.Controls.InputSelection);
            this.txtPrefix.IsPositive = default(WelviVio.Controls.SymbolSelect);
            this.txtPrefix.IsRecord = false;
            this.txtPrefix.IsRemoveZero = false;
            this.txtPrefix.Location = new System.Drawing.Point(114, 65);
            this.txtPrefix.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.txtPrefix.Name = "txtPrefix";
            this.txtPrefix.Prefix = null;
            this.txtPrefix.Size = new System.Drawing.Size(100, 21);
            this.txtPrefix.TabIndex = 3;
            this.txtPrefix.Text = "R";
            this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);
            // 
            // lblPrefix
            // 
            this.lblPrefix.AutoSize = true;
            this.lblPrefix.Location = new System.Drawing.Point(31, 69);
            this.lblPrefix.Name = "lblPrefix";
            this.lblPrefix.Size = new System.Drawing.Size(77, 12);
            this.lblPrefix.TabIndex = 2;
            this.lblPrefix.Text = "编号前缀：";
            // 
            // rbNumbyPipe
            // 
            this.rbNumbyPipe.AutoSize = true;
            this.rbNumbyPipe.Location = new System.Drawing.Point(14, 43);
            this.rbNumbyPipe.Name = "rbNumbyPipe";
            this.rbNumbyPipe.Size = new System.Drawing.Size(179, 16);
            this.rbNumbyPipe.TabIndex = 1;
            this.rbNumbyPipe.TabStop = true;
            this.rbNumbyPipe.Text = "按管路编号（可设前缀）";
            this.rbNumbyPipe.UseVisualStyleBackColor = true;
            this.rbNumbyPipe.CheckedChanged += new System.EventHandler(this.rbNumbyPipe_CheckedChanged);
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(14, 94);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(95, 16);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "逐个编号";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(14, 21);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(203, 16);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "所有管路统一编号";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(252, 180);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(57, 23);
            this.btn_OK.TabIndex = 1;
            this.btn_OK.Text = "确定";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Visible = false;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Can
            // 
            this.btn_Can.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Can.Location = new System.Drawing.Point(319, 180);
            this.btn_Can.Name = "btn_Can";
            this.btn_Can.Size = new System.Drawing.Size(57, 23);
            this.btn_Can.TabIndex = 2;
            this.btn_Can.Text = "取消";
            this.btn_Can.UseVisualStyleBackColor = true;
            this.btn_Can.Visible = false;
            this.btn_Can.Click += new System.EventHandler(this.btn_Can_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbBoxSelect);
            this.groupBox2.Controls.Add(this.rbPickSelect);
            this.groupBox2.Location = new System.Drawing.Point(12, 143);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(225, 69);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "选择方式";
            // 
            // rbBoxSelect
            // 
            this.rbBoxSelect.AutoSize = true;
            this.rbBoxSelect.Location = new System.Drawing.Point(14, 42);
            this.rbBoxSelect.Name = "rbBoxSelect";
            this.rbBoxSelect.Size = new System.Drawing.Size(83, 16);
            this.rbBoxSelect.TabIndex = 1;
            this.rbBoxSelect.Text = "框选";
            this.rbBoxSelect.UseVisualStyleBackColor = true;
            this.rbBoxSelect.CheckedChanged += new System.EventHandler(this.rbBoxSelect_CheckedChanged);
            // 
            // rbPickSelect
            // 
            this.rbPickSelect.AutoSize = true;
            this.rbPickSelect.Checked = true;
            this.rbPickSelect.Location = new System.Drawing.Point(14, 18);
            this.rbPickSelect.Name = "rbPickSelect";
            this.rbPickSelect.Size = new System.Drawing.Size(83, 16);
            this.rbPickSelect.TabIndex = 0;
            this.rbPickSelect.TabStop = true;
            this.rbPickSelect.Text = "点选";
            this.rbPickSelect.UseVisualStyleBackColor = true;
            this.rbPickSelect.CheckedChanged += new System.EventHandler(this.rbPickSelect_CheckedChanged);
            // 
            // FrmAutoNumber
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Can;
            this.ClientSize = new System.Drawing.Size(249, 223);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btn_Can);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAutoNumber";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "自动编号";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmAutoNumber_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmAutoNumber_KeyDown);
            this.MouseLeave += new System.EventHandler(this.FrmAutoNumber_MouseLeave);
            this.MouseHover += new System.EventHandler(this.FrmAutoNumber_MouseHover);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
