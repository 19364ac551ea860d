/*
 * Shows a small form with two radio buttons and remembers which one the user picked; IsBoxSel
 * reports whether radioBtn_2 is checked. The constructor restores the saved choice from
 * HVACUserSetting under the form's Name, with m_Loading raised so the restore does not count as a
 * user change. Closing the form saves both button states and then runs ReadyFormActive, which
 * gives focus to the window in m_WindowHandle and simulates an Escape press and release. Changing
 * the selection after loading also runs ReadyFormActive, but first clears EscFlag. When the mouse
 * leaves the form and the cursor is outside its client area, focus goes back to the same window.
 */
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelviVio.HVAC.Prefab
{
    /// <summary>
    /// 合并相交管线窗体 保存和记忆用户选择习惯
    /// </summary>
    public class FrmMergePipeLine : HYBaseForm
    {
        /// <summary>
        /// Must be set before ReadyFormActive or ControlFocus runs, since both read its Handle.
        /// </summary>
        private HYWindowHandle m_WindowHandle = null;   //保存有效父窗体句柄
        private HVACUserSetting m_HVACUserSettins;      //暖通用户设置 保存用户选择习惯
        /// <summary>
        /// Starts true and is cleared only by a selection change after loading. Both paths send the
        /// same Escape, so this flag is the only state that tells them apart.
        /// </summary>
        public bool EscFlag = true;
        /// <summary>
        /// While true, myRodio_CheckedChanged ignores events raised by restoring saved values.
        /// </summary>
        private bool m_Loading = false;     //标识用户是否在窗体加载过程中

        private System.ComponentModel.IContainer components = null;
        private HYGroupBoxBlackSide hyGroupBox;
        private RadioButton radioBtn_2;
        private RadioButton radioBtn_1;

        /// <summary>
        /// True when the second option is chosen, false for the first. This is read live from the
        /// control, so it reflects the state at the moment it is asked.
        /// </summary>
        public bool IsBoxSel
        {
            get
            {
                //如果选择了框选
                return radioBtn_2.Checked;
            }
        }

 
        #region 窗体初始化
        /// <summary>
        /// 窗体初始化  
        /// 需要先把父窗体的句柄传递进来  
        /// </summary>
        /// <param name="handle">父窗体句柄</param>
        public FrmMergePipeLine(HYWindowHandle handle)
        {
            //窗体初始化
            InitializeComponent();

            //记录父窗体的句柄
            m_WindowHandle = handle;

            //窗体图标
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;

            //暖通用户设置
            m_HVACUserSettins = new HVACUserSetting();

            // Raised before the restore because setting Checked from saved values fires
            // radioBtn_1's CheckedChanged, which would otherwise send focus and Escape to the
            // parent during construction.
            m_Loading = true;

            //加载用户设置信息
            LoadUserSettinsProfile();

            m_Loading = false;
            //至此加载完毕
        }
        #endregion



        #region 加载和保存用户设置信息
        /// <summary>
        /// 加载用户设置信息
        /// </summary>
        private void LoadUserSettinsProfile()
        {
            //读取框选选项
            string selec = m_HVACUserSettins.ReadValue(this.Name, "radioBtn_2");
            //上次勾选了框选
            if (!string.IsNullOrEmpty(selec))
                radioBtn_2.Checked = selec == true.ToString();

            //按照列表查询
            selec = m_HVACUserSettins.ReadValue(this.Name, "radioBtn_1");
            // Each saved value is compared with true.ToString(), so only "True" checks a button.
            // An empty or missing value leaves the designer default, which is radioBtn_1 checked.
            // This read is applied last, so its value wins when both buttons share the group.
            if (!string.IsNullOrEmpty(selec))
                radioBtn_1.Checked = selec == true.ToString();
        }

        /// <summary>
        /// 保存暖通用户设置信息
        /// </summary>
        private void SaveUserSettinsProfile()
        {
            // Both states are written on every close under the form's Name, so the next instance
            // finds the pair that LoadUserSettinsProfile reads back.
            m_HVACUserSettins.WriteValue(this.Name, "radioBtn_2", radioBtn_2.Checked.ToString());
            m_HVACUserSettins.WriteValue(this.Name, "radioBtn_1", radioBtn_1.Checked.ToString());
        }
        #endregion

        #region 主窗体激活
        /// <summary>
        /// 将焦点交还父窗体 并模拟按下和释放Esc键
        /// </summary>
        private void ReadyFormActive()
        {
            //消息常量  
            int WM_SETFOCUS = 0x0007;
            // Flag values for keybd_event: 0 presses the key and 2 releases it.
            int KEYEVENTF_KEYUP = 2;
            int KEYEVENTF_KEYDOWN = 0;

            // Focus is sent first so the simulated key 27 (Escape) goes to the parent window
            // rather than to this form.
            SendMessage(m_WindowHandle.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            keybd_event(27, 0, KEYEVENTF_KEYDOWN, 0);
            keybd_event(27, 0, KEYEVENTF_KEYUP, 0);

        }
        #endregion

        //窗体关闭后保存设置并激活父窗体
        private void FrmMergePipeLine_FormClosed(object sender, FormClosedEventArgs e)
        {
            //保存用户设置信息
            SaveUserSettinsProfile();

            //主窗体激活
            ReadyFormActive();
        }

        
        /// <summary>
        /// 焦点区域控制
        /// </summary>
        private void ControlFocus(object sender, EventArgs e)
        {
            //如果鼠标不在窗体区域内则进行控制
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                // Runs from MouseLeave; the client-rectangle test filters out leave events raised
                // while the pointer is still over the form, such as moving onto a child control.
                int WM_SETFOCUS = 0x0007;

                // Only focus is returned here, with no Escape, so leaving the form does not change
                // EscFlag or send a keystroke.
                SendMessage(m_WindowHandle.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
                return;
            }

            // The pointer is still inside the form, so keyboard focus is kept here and Escape
            // keeps reaching Form_KeyDown.
            this.Focus();
        }
        /// <summary>
        /// 控制窗体焦点
        /// </summary>
        private void myRodio_CheckedChanged(object sender, EventArgs e)
        {
            //如果不是窗体加载则控制窗体退出焦点
            if (!m_Loading)
            {
                // Only radioBtn_1 has this handler attached, but switching between the two grouped
                // buttons always changes radioBtn_1.Checked, so either choice reaches here.
                EscFlag = false;
                ReadyFormActive();
            }
        }

        /// <summary>
        /// KeyPreview is true, so this sees Escape even when a radio button has focus.
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            //判断按键是否为Esc 若按键是Esc，将窗体关闭
            if (e.KeyCode == Keys.Escape)
            {
                // Close raises FormClosed, which saves the settings and hands focus back to the
                // parent.
                this.Close();
            }
        }

        #region 焦点后置类

        //模拟键盘按键
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(
                 byte bVk,    //虚拟键值
                 byte bScan, // 一般为0
                 int dwFlags, //这里是整数类型 0 为按下，2为释放
                 int dwExtraInfo //这里是整数类型 一般情况下设成零
         );


        /// <summary>
        /// SendMessage
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion

        /// <summary>
        /// Releases designer components before the base form disposes its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires radioBtn_1.CheckedChanged, FormClosed, KeyDown and MouseLeave; the checked default
        /// set on radioBtn_1 here is what LoadUserSettinsProfile keeps when no setting is stored.
        /// </summary>
        private void InitializeComponent()
        {
            this.hyGroupBox = new HYGroupBoxBlackSide();
            this.radioBtn_2 = new RadioButton();
            this.radioBtn_1 = new RadioButton();
            this.hyGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // hyGroupBox
            // 
            this.hyGroupBox.Controls.Add(this.radioBtn_2);
            this.hyGroupBox.Controls.Add(this.radioBtn_1);
            this.hyGroupBox.Location = new System.Drawing.Point(12, 12);
            this.hyGroupBox.Name = "hyGroupBox";
            this.hyGroupBox.Size = new System.Drawing.Size(119, 110);
            this.hyGroupBox.TabIndex = 0;
            this.hyGroupBox.TabStop = false;
            this.hyGroupBox.Text = "";
            // 
            // radioBtn_2
            // 
            this.radioBtn_2.AutoSize = true;
            this.radioBtn_2.Location = new System.Drawing.Point(22, 75);
            this.radioBtn_2.Name = "radioBtn_2";
            this.radioBtn_2.Size = new System.Drawing.Size(83, 16);
            this.radioBtn_2.TabIndex = 1;
            this.radioBtn_2.TabStop = true;
            this.radioBtn_2.Text = "";
            this.radioBtn_2.UseVisualStyleBackColor = true;
            // 
            // radioBtn_1
            // 
            this.radioBtn_1.AutoSize = true;
            this.radioBtn_1.Checked = true;
            this.radioBtn_1.Location = new System.Drawing.Point(22, 31);
            this.radioBtn_1.Name = "radioBtn_1";
            this.radioBtn_1.Size = new System.Drawing.Size(83, 16);
            this.radioBtn_1.TabIndex = 0;
            this.radioBtn_1.TabStop = true;
            this.radioBtn_1.Text = "";
            this.radioBtn_1.UseVisualStyleBackColor = true;
            this.radioBtn_1.CheckedChanged += new EventHandler(this.myRodio_CheckedChanged);
            // 
            // FrmMergePipeLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(140, 128);
            this.Controls.Add(this.hyGroupBox);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMergePipeLine";
            this.ShowInTaskbar = false;
            this.Text = "";
            this.FormClosed += new FormClosedEventHandler(this.FrmMergePipeLine_FormClosed);
            this.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            this.MouseLeave += new EventHandler(this.ControlFocus);
            this.hyGroupBox.ResumeLayout(false);
            this.hyGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
