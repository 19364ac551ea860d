/*
 * A dialog for choosing a tee fitting style, with one tab for rectangular ducts ("矩形") and one for
 * round ducts ("圆形"), each holding a group box of fitting buttons. Load reads the last shape and
 * both tee styles from HVACUserSetting, selects the matching tab and highlights the stored button
 * through ConnectDuctManage. A click records the button's style into the active tab's own field
 * and into ductConn. Switching tabs re-highlights that tab's stored button. Double-clicking a
 * button or pressing Escape closes the form, and FormClosing writes both styles and the active
 * shape back to HVACUserSetting.
 */
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace WelviVio.HVAC
{
    public class SelectTeeFittingForm : Form
    {

        /// <summary>
        /// Set only by Load and by button clicks, to whichever of rectTeeStyle or roundTeeStyle was
        /// just assigned; switching tabs alone leaves it unchanged.
        /// </summary>
        public ConnectDuctStyle ductConn = ConnectDuctStyle.自动;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btn45SlantTee;
        private System.Windows.Forms.Button btnEqualSideTee;
        private System.Windows.Forms.Button btn45StraightTee;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Button btnStraightTee;
        private System.Windows.Forms.Button btnAnyTee;
        private System.Windows.Forms.Button btnAnyStraightTee;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageRect;
        private System.Windows.Forms.TabPage tabPageRound;
        private System.Windows.Forms.Button btnRoundReducingTee;
        private System.Windows.Forms.Button btnRoundEqualTee;
        private System.Windows.Forms.Button btnRoundTee;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxRect;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxRound;
        /// <summary>
        /// When pointSelect is true, the designer images are replaced with bitmaps read from the
        /// "parm" folder under filePath. A backslash is put before "parm", so filePath should not
        /// end with one. Image.FromFile throws if any of the nine files is missing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SelectTeeFittingForm(bool pointSelect, string filePath)
        {

            InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);
            //1:加载Image文件
            if (pointSelect)
            {
                this.btn45SlantTee.Image = Image.FromFile(filePath + ("\\parm\\slogo1.bmp"));
                this.btn45StraightTee.Image = Image.FromFile(filePath + ("\\parm\\slogo2.bmp"));
                this.btnEqualSideTee.Image = Image.FromFile(filePath + ("\\parm\\slogo3.bmp"));
                this.btnAnyStraightTee.Image = Image.FromFile(filePath + ("\\parm\\slogo4.bmp"));
                this.btnAnyTee.Image = Image.FromFile(filePath + ("\\parm\\slogo5.bmp"));
                this.btnStraightTee.Image = Image.FromFile(filePath + ("\\parm\\slogo6.bmp"));
                this.btnRoundTee.Image = Image.FromFile(filePath + ("\\parm\\yuantung1.bmp"));//圆形三通
                this.btnRoundEqualTee.Image = Image.FromFile(filePath + ("\\parm\\yuantung2.bmp"));//圆形三通
                this.btnRoundReducingTee.Image = Image.FromFile(filePath + ("\\parm\\yuantung3.bmp"));//圆形三通
            }

            this.Icon = Resource.WelviVioIcon;
        }

        /// <summary>
        /// Replaced by a new instance on every button click; Load and the tab handlers use
        /// whichever instance is current.
        /// </summary>
        ConnectDuctManage ConnectDuctManage = new ConnectDuctManage();

        /// <summary>
        /// Each tab keeps its own remembered style, so switching tabs does not lose the other tab's
        /// choice; both are saved on close.
        /// </summary>
        private ConnectDuctStyle rectTeeStyle = ConnectDuctStyle.自动;
        private ConnectDuctStyle roundTeeStyle = ConnectDuctStyle.自动;

        /// <summary>
        /// Stays -1 until Load runs; only 0 (round) and 1 (rectangular) are acted on there.
        /// </summary>
        private int ductShapeStyle = -1;
        #region 窗口界面加载
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectTeeFittingForm_Load(object s, EventArgs e)
        {
            // 从用户表单接口内获取三通的类型信息，并确定当前选择的按钮和当前选择的Tab页位置
            HVACUserSetting hVACUserSetting = new HVACUserSetting();
            // 上次选择的样式
            ductShapeStyle = Convert.ToInt32(hVACUserSetting.GetDuctShapeStyle());
            // 初始化按钮的类型
            roundTeeStyle = ConnectDuctManage.GetDuctConnStyle(hVACUserSetting.GetDuctConnRoundTeeStyle());
            rectTeeStyle = ConnectDuctManage.GetDuctConnStyle(hVACUserSetting.GetDuctConnTeeStyle());
            // If the stored shape is neither 0 nor 1, groupBox stays null, ductConn stays 自动 and
            // the tab is left at its designer default.
            GroupBox groupBox = null;//管件按钮所在的组件
            // SelectTab raises the tab events when it changes the page, and those handlers
            // highlight a button using roundTeeStyle or rectTeeStyle, so both styles must be read
            // before this.
            if (ductShapeStyle == 0)//风管类型为圆形风管
            {
                this.tabControl.SelectTab("圆形");//设置当前页为圆形
                this.ductConn = roundTeeStyle;//设置风管连接信息
                groupBox = this.groupBoxRound;
            }
            if (ductShapeStyle == 1)//风管类型为矩形风管
            {
                this.tabControl.SelectTab("矩形");//设置当前页为矩形
                this.ductConn = rectTeeStyle;//设置风管连接信息
                groupBox = this.groupBoxRect;
            }
            // 获取制定风管类型的按钮
            Button button = ConnectDuctManage.GetButtonByConnStyle(ductConn, groupBox);
            // A null result means no button in the group matched the style, so the highlight is
            // left as it is.
            if (button != null)//对界面中的按钮选择状态变换
            {
                ConnectDuctManage.SelectButton(button);
            }
        }
        #endregion
        #region 按钮选择
        /// <summary>
        /// 按钮选择事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FittingButton_Click(object s, EventArgs e)
        {
            // Senders that are not Buttons are ignored.
            Button button = s as Button;
            if (button == null)
            {
                return;
            }
            // 重新初始化按钮的类型信息
            ConnectDuctManage = new ConnectDuctManage();
            // The active tab's Name decides which group is recoloured and which field is updated;
            // for example, clicking btnRoundTee on "圆形" sets roundTeeStyle and ductConn and leaves
            // rectTeeStyle as it was.
            if (this.tabControl.SelectedTab.Name == "矩形") { ConnectDuctManage.ChangeButtnBackColor(this.groupBoxRect, button);//变换选中按钮的背景色 并且将选中按钮 保存
                rectTeeStyle = ((ConnectDuctManage.GetConnectStyle(button)));
                ductConn = rectTeeStyle;
            }
            if (this.tabControl.SelectedTab.Name == "圆形") { ConnectDuctManage.ChangeButtnBackColor(this.groupBoxRound, button);
                roundTeeStyle = ((ConnectDuctManage.GetConnectStyle(button)));
                ductConn = roundTeeStyle;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FittingButton_MouseDown(object o, MouseEventArgs s)
        {
            // By the second press of a double-click, the first press has already raised Click and
            // stored the style, so closing here keeps that choice.
            if (s.Clicks == 2)
            {
                this.Close();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Runs at form level before the focused button handles the key; returning true marks
            // Escape as consumed.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectTeeFittingForm_FormClosing(object s, FormClosingEventArgs e)
        {
            // 写入当前用户选择的Tee类型
            HVACUserSetting hVACUserSetting = new HVACUserSetting();
            // Both styles are written whichever tab is active. The shape codes "1" for "矩形" and
            // "0" for "圆形" are the same values Load tests for.
            hVACUserSetting.WriteDuctConnTeeStyle(rectTeeStyle.ToString());
            hVACUserSetting.WriteDuctConnRoundTeeStyle(roundTeeStyle.ToString());
            if (this.tabControl.SelectedTab.Name == "矩形")
            {
                hVACUserSetting.WriteDuctShapeStyle("1");
            }
            if (this.tabControl.SelectedTab.Name == "圆形")
            {
                hVACUserSetting.WriteDuctShapeStyle("0");
            }
        }

        /// <summary>
        /// 按下Esc或空格键时关闭界面
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectTeeFittingForm_KeyDown(object o, KeyEventArgs s)
        {
            BelbeTec.Show(s.KeyCode.ToString());
            // Either key closes the form, which still goes through FormClosing and saves the
            // settings.
            if (s.KeyCode==Keys.Escape || s.KeyCode==Keys.Space)
            {
                this.Close();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void tabControl_SelectedIndexChanged(object o, EventArgs s)
        {
            Button button = null;
            TabControl senderTabControl = o as TabControl;
            // Maps the newly shown page to its stored style and highlights the matching button; it
            // does not change ductConn.
            if ((o as TabControl).SelectedTab.Name == "圆形")
            {
                button = ConnectDuctManage.GetButtonByConnStyle(roundTeeStyle, this.groupBoxRound);
            }
            if (senderTabControl.SelectedTab.Name == "矩形")
            {
                button = ConnectDuctManage.GetButtonByConnStyle(rectTeeStyle, this.groupBoxRect);
            }
            if (button != null)
            {
                ConnectDuctManage.SelectButton(button);
            }
        }
        /// <summary>
        /// Tab切换
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void tabControl_Selected(object o, TabControlEventArgs s)
        {
            Button button = null;
            // s.TabPage is the page being selected, so this gives the same mapping as the
            // SelectedIndexChanged handler but reads the page from the event arguments.
            if (s.TabPage.Name == "圆形")
            {
                button = ConnectDuctManage.GetButtonByConnStyle(roundTeeStyle, this.groupBoxRound);
            }
            if (s.TabPage.Name == "矩形")
            {
                button = ConnectDuctManage.GetButtonByConnStyle(rectTeeStyle, this.groupBoxRect);
            }
            if (button != null)
            {
                ConnectDuctManage.SelectButton(button);
            }
        }
        #endregion
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // components owns imageList and toolTip, so disposing it releases them together with
            // the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }




        /// <summary>
        /// The tab page Names "矩形" and "圆形" are the keys that Load, the click handler, the tab
        /// handlers and FormClosing compare against, so renaming a page breaks every one of those
        /// checks. Every fitting button is wired to both FittingButton_Click and
        /// FittingButton_MouseDown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelviVio.HVAC.SelectTeeFittingForm));
            this.groupBoxRect = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.btnStraightTee = new System.Windows.Forms.Button();
            this.btnAnyTee = new System.Windows.Forms.Button();
            this.btnEqualSideTee = new System.Windows.Forms.Button();
            this.btnAnyStraightTee = new System.Windows.Forms.Button();
            this.btn45StraightTee = new System.Windows.Forms.Button();
            this.btn45SlantTee = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnRoundEqualTee = new System.Windows.Forms.Button();
            this.btnRoundTee = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageRect = new System.Windows.Forms.TabPage();
            this.tabPageRound = new System.Windows.Forms.TabPage();
            this.groupBoxRound = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.btnRoundReducingTee = new System.Windows.Forms.Button();
            this.groupBoxRect.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageRect.SuspendLayout();
            this.tabPageRound.SuspendLayout();
            this.groupBoxRound.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRect
            // 
            this.groupBoxRect.Controls.Add(this.btnStraightTee);
            this.groupBoxRect.Controls.Add(this.btnAnyTee);
            this.groupBoxRect.Controls.Add(this.btnEqualSideTee);
            this.groupBoxRect.Controls.Add(this.btnAnyStraightTee);
            this.groupBoxRect.Controls.Add(this.btn45StraightTee);
            this.groupBoxRect.Controls.Add(this.btn45SlantTee);
            this.groupBoxRect.Location = new System.Drawing.Point(3, -5);
            this.groupBoxRect.Name = "矩形风管";
            this.groupBoxRect.Size = new System.Drawing.Size(323, 270);
            this.groupBoxRect.TabIndex = 0;
            this.groupBoxRect.TabStop = false;
            // 
            // btnStraightTee
            // 
            this.btnStraightTee.BackColor = System.Drawing.Color.White;
            this.btnStraightTee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStraightTee.Image = ((System.Drawing.Image)(resources.GetObject("ayxcYxrd9S.Image")));
            this.btnStraightTee.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnStraightTee.Location = new System.Drawing.Point(218, 142);
            this.btnStraightTee.Name = "btnStraightTee";
            this.btnStraightTee.Size = new System.Drawing.Size(100, 120);
            this.btnStraightTee.TabIndex = 2;
            this.btnStraightTee.Tag = "zghdjsk_45";
            this.btnStraightTee.Text = "正三通";
            this.btnStraightTee.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnStraightTee, "双击按钮确认选择");
            this.btnStraightTee.UseVisualStyleBackColor = false;
            this.btnStraightTee.Click += new System.EventHandler(this.FittingButton_Click);
            this.btnStraightTee.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FittingButton_MouseDown);
            // 
            // btnAnyTee
            // 
            this.btnAnyTee.BackColor = System.Drawing.Color.White;
            this.btnAnyTee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAnyTee.Image = ((System.Drawing.Image)(resources.GetObject("B6UcUOpJRO.Image")));
            this.btnAnyTee.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnAnyTee.Location = new System.Drawing.Point(112, 142);
            this.btnAnyTee.Name = "btnAnyTee";
            this.btnAnyTee.Size = new System.Drawing.Size(100, 120);
            this.btnAnyTee.TabIndex = 1;
            this.btnAnyTee.Tag = "zrxsk";
            this.btnAnyTee.Text = "任意三通";
            this.btnAnyTee.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnAnyTee, "双击按钮确认选择");
            this.btnAnyTee.UseVisualStyleBackColor = false;
            this.btnAnyTee.Click += new System.EventHandler(this.FittingButton_Click);
            this.btnAnyTee.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FittingButton_MouseDown);
            // 
            // btnEqualSideTee
            // 
            this.btnEqualSideTee.BackColor = System.Drawing.Color.White;
            this.btnEqualSideTee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEqualSideTee.Image = ((System.Drawing.Image)(resources.GetObject("dYbcr4K3aY.Image")));
            this.btnEqualSideTee.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnEqualSideTee.Location = new System.Drawing.Point(218, 16);
            this.btnEqualSideTee.Name = "btnEqualSideTee";
            this.btnEqualSideTee.Size = new System.Drawing.Size(100, 120);
            this.btnEqualSideTee.TabIndex = 2;
            this.btnEqualSideTee.Tag = "qdbzsjsk";
            this.btnEqualSideTee.Text = "全等边三通";
            this.btnEqualSideTee.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnEqualSideTee.UseVisualStyleBackColor = false;
            this.btnEqualSideTee.Click += new System.EventHandler(this.FittingButton_Click);
            this.btnEqualSideTee.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FittingButton_MouseDown);
            // 
            // btnAnyStraightTee
            // 
            this.btnAnyStraightTee.BackColor = System.Drawing.Color.White;
            this.btnAnyStraightTee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAnyStraightTee.Image = ((System.Drawing.Image)(resources.GetObject("Wrkc414cAD.Image")));
            this.btnAnyStraightTee.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnAnyStraightTee.Location = new System.Drawing.Point(6, 142);
            this.btnAnyStraightTee.Name = "btnAnyStraightTee";
            this.btnAnyStraightTee.Size = new System.Drawing.Size(100, 120);
            this.btnAnyStraightTee.TabIndex = 0;
            this.btnAnyStraightTee.Tag = "zghzsk";
            this.btnAnyStraightTee.Text = "任意正三通";
            this.btnAnyStraightTee.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnAnyStraightTee, "双击按钮确认选择");
            this.btnAnyStraightTee.UseVisualStyleBackColor = false;
            this.btnAnyStraightTee.Click += new System.EventHandler(this.FittingButton_Click);
            this.btnAnyStraightTee.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FittingButton_MouseDown);
            // 
            // btn45StraightTee
            // 
            this.btn45StraightTee.BackColor = System.Drawing.Color.White;
            this.btn45StraightTee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn45StraightTee.Image = ((System.Drawing.Image)(resources.GetObject("B9mcnXIX2s.Image")));
            this.btn45StraightTee.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn45StraightTee.Location = new System.Drawing.Point(112, 16);
            this.btn45StraightTee.Name = "btn45StraightTee";
            this.btn45StraightTee.Size = new System.Drawing.Size(100, 120);
            this.btn45StraightTee.TabIndex = 1;
            this.btn45StraightTee.Tag = "za452zsk";
            this.btn45StraightTee.Text = "45度正三通";
            this.btn45StraightTee.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btn45StraightTee, "双击按钮确认选择");
            this.btn45StraightTee.UseVisualStyleBackColor = false;
            this.btn45StraightTee.Click += new System.EventHandler(this.FittingButton_Click);
            this.btn45StraightTee.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FittingButton_MouseDown);
            // 
            // btn45SlantTee
            // 
            this.btn45SlantTee.BackColor = System.Drawing.Color.White;
            this.btn45SlantTee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn45SlantTee.Image = ((System.Drawing.Image)(resources.GetObject("b1XcAQQsOD.Image")));
            this.btn45SlantTee.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn45SlantTee.Location = new System.Drawing.Point(6, 16);
            this.btn45SlantTee.Name = "btn45SlantTee";
            this.btn45SlantTee.Size = new System.Drawing.Size(100, 120);
            this.btn45SlantTee.TabIndex = 0;
            this.btn45SlantTee.Tag = "dangq03_46";
            this.btn45SlantTee.Text = "45度斜三通";
            this.btn45SlantTee.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btn45SlantTee, "双击按钮确认选择");
            this.btn45SlantTee.UseVisualStyleBackColor = false;
            this.btn45SlantTee.Click += new System.EventHandler(this.FittingButton_Click);
            this.btn45SlantTee.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FittingButton_MouseDown);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(100, 100);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnRoundEqualTee
            // 
            this.btnRoundEqualTee.BackColor = System.Drawing.Color.White;
            this.btnRoundEqualTee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRoundEqualTee.Image = ((System.Drawing.Image)(resources.GetObject("u07c7IYGTL.Image")));
            this.btnRoundEqualTee.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnRoundEqualTee.Location = new System.Drawing.Point(112, 16);
            this.btnRoundEqualTee.Name = "btnRoundEqualTee";
            this.btnRoundEqualTee.Size = new System.Drawing.Size(100, 120);
            this.btnRoundEqualTee.TabIndex = 1;
            this.btnRoundEqualTee.Tag = "yuantung2";
            this.btnRoundEqualTee.Text = "等径正三通";
            this.btnRoundEqualTee.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnRoundEqualTee, "双击按钮确认选择");
            this.btnRoundEqualTee.UseVisualStyleBackColor = false;
            this.btnRoundEqualTee.Click += new System.EventHandler(this.FittingButton_Click);
            this.btnRoundEqualTee.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FittingButton_MouseDown);
            // 
            // btnRoundTee
            // 
            this.btnRoundTee.BackColor = System.Drawing.Color.White;
            this.btnRoundTee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRoundTee.Image = ((System.Drawing.Image)(resources.GetObject("RBgc8ydBf7.Image")));
            this.btnRoundTee.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnRoundTee.Location = new System.Drawing.Point(6, 16);
            this.btnRoundTee.Name = "btnRoundTee";
            this.btnRoundTee.Size = new System.Drawing.Size(100, 120);
            this.btnRoundTee.TabIndex = 0;
            this.btnRoundTee.Tag = "yuantung1";
            this.btnRoundTee.Text = "45度正三通";
            this.btnRoundTee.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnRoundTee, "双击按钮确认选择");
            this.btnRoundTee.UseVisualStyleBackColor = false;
            this.btnRoundTee.Click += new System.EventHandler(this.FittingButton_Click);
            this.btnRoundTee.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FittingButton_MouseDown);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageRect);
            this.tabControl.Controls.Add(this.tabPageRound);
            this.tabControl.Location = new System.Drawing.Point(8, 5);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(339, 293);
            this.tabControl.TabIndex = 1;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            // 
            // tabPageRect
            // 
            this.tabPageRect.Controls.Add(this.groupBoxRect);
            this.tabPageRect.Location = new System.Drawing.Point(4, 22);
            this.tabPageRect.Name = "矩形";
            this.tabPageRect.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageRect.Size = new System.Drawing.Size(331, 267);
            this.tabPageRect.TabIndex = 0;
            this.tabPageRect.Text = "矩形风管";
            this.tabPageRect.UseVisualStyleBackColor = true;
            // 
            // tabPageRound
            // 
            this.tabPageRound.Controls.Add(this.groupBoxRound);
            this.tabPageRound.Location = new System.Drawing.Point(4, 22);
            this.tabPageRound.Name = "圆形";
            this.tabPageRound.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageRound.Size = new System.Drawing.Size(331, 267);
            this.tabPageRound.TabIndex = 1;
            this.tabPageRound.Text = "圆形风管";
            this.tabPageRound.UseVisualStyleBackColor = true;
            // 
            // groupBoxRound
            // 
            this.groupBoxRound.Controls.Add(this.btnRoundReducingTee);
            this.groupBoxRound.Controls.Add(this.btnRoundEqualTee);
            this.groupBoxRound.Controls.Add(this.btnRoundTee);
            this.groupBoxRound.Location = new System.Drawing.Point(2, -4);
            this.groupBoxRound.Name = "groupBoxRound";
            this.groupBoxRound.Size = new System.Drawing.Size(327, 270);
            this.groupBoxRound.TabIndex = 1;
            this.groupBoxRound.TabStop = false;
            // 
            // btnRoundReducingTee
            // 
            this.btnRoundReducingTee.BackColor = System.Drawing.Color.White;
            this.btnRoundReducingTee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRoundReducingTee.Image = ((System.Drawing.Image)(resources.GetObject("CCFcFTUHdB.Image")));
            this.btnRoundReducingTee.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnRoundReducingTee.Location = new System.Drawing.Point(218, 16);
            this.btnRoundReducingTee.Name = "btnRoundReducingTee";
            this.btnRoundReducingTee.Size = new System.Drawing.Size(100, 120);
            this.btnRoundReducingTee.TabIndex = 2;
            this.btnRoundReducingTee.Tag = "yuantung3";
            this.btnRoundReducingTee.Text = "异径正三通";
            this.btnRoundReducingTee.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnRoundReducingTee.UseVisualStyleBackColor = false;
            this.btnRoundReducingTee.Click += new System.EventHandler(this.FittingButton_Click);
            this.btnRoundReducingTee.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FittingButton_MouseDown);
            // 
            // SelectTeeFittingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(352, 301);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectTeeFittingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "三通设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectTeeFittingForm_FormClosing);
            this.Load += new System.EventHandler(this.SelectTeeFittingForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SelectTeeFittingForm_KeyDown);
            this.groupBoxRect.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageRect.ResumeLayout(false);
            this.tabPageRound.ResumeLayout(false);
            this.groupBoxRound.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
