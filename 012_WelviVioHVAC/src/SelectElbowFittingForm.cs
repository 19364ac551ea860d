/*
 * Provides a small Revit dialog for choosing the elbow fitting style for rectangular and round
 * ducts, plus three Revit pick filters. On Load the form reads the saved duct shape and both elbow
 * styles from HVACUserSetting, opens the matching tab and highlights the button for the stored
 * style. Clicking a button stores that style for the current tab's shape, and switching tabs
 * highlights that tab's stored style again. Closing by Escape, by double-click or through the
 * window frame writes both styles and the current tab's shape back to HVACUserSetting. The filters
 * limit picks to one given duct, to duct terminal instances, or to duct terminals whose HVAC
 * connector axis is exactly vertical.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Revit.DB;

using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 设置弯头
    /// </summary>
    public class SelectElbowFittingForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// 设置弯头窗口
        /// </summary>
        /// <param name="pointSelect">是否使用指定路径下的图片</param>
        /// <param name="filePath">文件路径</param>
        public SelectElbowFittingForm(bool pointSelect, string filePath)
        {
            // The fields start at None and -1. If Load finds a saved shape other than 0 or 1, no
            // tab-specific style is chosen and ductConn stays None.
            ductConn = ConnectDuctStyle.Ductlab_None;
            connectDuctManage = new ConnectDuctManage();
            elbowConnStyle = ConnectDuctStyle.Ductlab_None;
            roundConnStyle = ConnectDuctStyle.Ductlab_None;
            ductShapeStyle = -1;
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            // The file images must be assigned after InitializeComponent, because SetupImageButton
            // sets each Image from the embedded resources and would otherwise overwrite them.
            // filePath is joined to the file name with no separator, so it must end with one:
            // "Images\" gives "Images\Pic_Duct_ElbowSlope.png". Image.FromFile throws if a file is
            // missing, which aborts construction.
            if (pointSelect)
            {
                HYImageButton1.Image = Image.FromFile($"{filePath}Pic_Duct_ElbowSlope.png");
                HYImageButton2.Image = Image.FromFile($"{filePath}Pic_Duct_ElbowSlopeVane.png");
                HYImageButton3.Image = Image.FromFile($"{filePath}Pic_Duct_ElbowSlopeLiner.png");
                HYImageButton5.Image = Image.FromFile($"{filePath}Pic_Duct_ElbowRoundConical.png");
                HYImageButton34.Image = Image.FromFile($"{filePath}Pic_Duct_ElbowRoundConicalBoth.png");
            }

            Icon = Resource.WelviVioIcon;
        }

        /// <summary>
        /// 选择的连接类型
        /// </summary>
        public ConnectDuctStyle ductConn;

        /// <summary>
        /// 连接管理类
        /// </summary>
        private ConnectDuctManage connectDuctManage;

        /// <summary>
        /// 方形连接类型
        /// </summary>
        private ConnectDuctStyle elbowConnStyle;

        /// <summary>
        /// 圆形连接类型
        /// </summary>
        private ConnectDuctStyle roundConnStyle;

        /// <summary>
        /// 风管类型
        /// </summary>
        private int ductShapeStyle;

        /// <summary>
        /// 组件容器
        /// </summary>
        private IContainer components;

        /// <summary>
        /// 方形弯头按钮
        /// </summary>
        private Button HYImageButton1;

        /// <summary>
        /// 方形弯头按钮
        /// </summary>
        private Button HYImageButton3;

        /// <summary>
        /// 方形弯头按钮
        /// </summary>
        private Button HYImageButton2;

        /// <summary>
        /// 提示
        /// </summary>
        private ToolTip toolTip1;

        /// <summary>
        /// 方形、圆形选项卡
        /// </summary>
        private TabControl HYTabControl1;

        /// <summary>
        /// 方形选项卡
        /// </summary>
        private TabPage TabPage1;

        /// <summary>
        /// 圆形选项卡
        /// </summary>
        private TabPage TabPage2;

        /// <summary>
        /// 圆形弯头按钮
        /// </summary>
        private Button HYImageButton34;

        /// <summary>
        /// 圆形弯头按钮
        /// </summary>
        private Button HYImageButton5;

        /// <summary>
        /// 方形弯头按钮分组
        /// </summary>
        private HYGroupBoxBlackSide HYGroupBoxBlackSide1;

        /// <summary>
        /// 圆形弯头按钮分组
        /// </summary>
        private HYGroupBoxBlackSide HYGroupBoxBlackSide2;

        /// <summary>
        /// 窗口初始化加载
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void SelectElbowFittingForm_Load(object o, System.EventArgs s)
        {
            // Shape code 0 opens the round tab and code 1 the rectangular tab. A stored value that
            // Convert.ToInt32 cannot convert throws here. Any other number leaves groupBox null
            // and ductConn at None.
            HVACUserSetting hvacUserSetting = new HVACUserSetting();
            ductShapeStyle = System.Convert.ToInt32(hvacUserSetting.GetDuctShapeStyle());
            // Both styles are loaded even though only one tab is shown. This lets a later tab
            // switch highlight the other shape's saved style, and lets closing write that style
            // back unchanged.
            roundConnStyle = connectDuctManage.GetDuctConnStyle(hvacUserSetting.GetDuctConnRoundElbowStyle());
            elbowConnStyle = connectDuctManage.GetDuctConnStyle(hvacUserSetting.GetDuctConnElbowStyle());
            GroupBox groupBox = null;
            if (ductShapeStyle == 0)
            {
                // Changing the tab raises the tab handlers, which highlight the stored button.
                // When the rectangular tab is already selected, as it is after InitializeComponent
                // sets index 0, no change event fires, so the highlight at the end of Load is what
                // marks the button.
                HYTabControl1.SelectTab("TabPage2");
                ductConn = roundConnStyle;
                groupBox = HYGroupBoxBlackSide2;
            }

            if (ductShapeStyle == 1)
            {
                HYTabControl1.SelectTab("TabPage1");
                ductConn = elbowConnStyle;
                groupBox = HYGroupBoxBlackSide1;
            }

            // With a shape code other than 0 or 1, groupBox is still null here. The null check on
            // the result means nothing is highlighted when no button matches.
            Button button = connectDuctManage.GetButtonByConnStyle(ductConn, groupBox);
            if (button != null)
            {
                connectDuctManage.SelectButton(button);
            }
        }

        /// <summary>
        /// 图片按钮-设置连接方式改变
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void HYImageButton_Click(object o, System.EventArgs s)
        {
            // Every image button shares this handler. Casting the sender means anything that is
            // not a Button is ignored.
            Button button = o as Button;
            if (button == null)
            {
                return;
            }

            // A fresh ConnectDuctManage replaces the field on each click. Load and the tab
            // handlers use whichever instance the field holds when they run.
            connectDuctManage = new ConnectDuctManage();
            // The current tab, not the button, decides which shape's style is updated. ductConn
            // mirrors whichever style changed last.
            if (HYTabControl1.SelectedTab.Name == "TabPage1")
            {
                connectDuctManage.ChangeButtnBackColor(HYGroupBoxBlackSide1, button);
                elbowConnStyle = connectDuctManage.GetConnectStyle(button);
                ductConn = elbowConnStyle;
            }

            if (HYTabControl1.SelectedTab.Name == "TabPage2")
            {
                connectDuctManage.ChangeButtnBackColor(HYGroupBoxBlackSide2, button);
                roundConnStyle = connectDuctManage.GetConnectStyle(button);
                ductConn = roundConnStyle;
            }
        }

        /// <summary>
        /// 鼠标双击
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void HYImageButton_MouseDown(object o, MouseEventArgs s)
        {
            // A double-click closes the form. The first click of the pair has already run the
            // Click handler, so the style is stored before FormClosing saves it.
            if (s.Clicks == 2)
            {
                this.Close();
            }
        }

        /// <summary>
        /// 键盘ESC退出
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is caught in ProcessCmdKey, which runs before a focused child control such as
            // a button gets the key. The dialog therefore closes whichever control has focus, and
            // returning true marks the key as handled.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 关闭窗口，保存用户配置的连接类型和风管类型设置
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void SelectElbowFittingForm_FormClosing(object o, FormClosingEventArgs s)
        {
            // Both styles are written on every close, however the form is closed. A style chosen
            // on the tab that is hidden at close is still kept.
            HVACUserSetting hvacUserSetting = new HVACUserSetting();
            hvacUserSetting.WriteDuctConnElbowStyle(this.elbowConnStyle.ToString());
            hvacUserSetting.WriteDuctConnRoundElbowStyle(this.roundConnStyle.ToString());

            // The selected tab is saved as the shape code: the rectangular tab writes "1" and the
            // round tab writes "0", matching what Load reads back.
            if (HYTabControl1.SelectedTab.Name == "TabPage1")
            {
                hvacUserSetting.WriteDuctShapeStyle("1");
            }

            if (HYTabControl1.SelectedTab.Name == "TabPage2")
            {
                hvacUserSetting.WriteDuctShapeStyle("0");
            }
        }

        /// <summary>
        /// 选择方弯头、圆弯头窗口按键ESC关闭
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void SelectElbowFittingForm_KeyDown(object o, KeyEventArgs s)
        {
            // Only Escape closes the form; other keys pass through untouched.
            if (s.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// 在切换TAB按钮的时候 改变相应按钮的颜色 以及相关变量
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void HYTabControl1_SelectedIndexChanged(object o, System.EventArgs s)
        {
            // Highlights the stored style of the newly shown tab. HYTabControl1_Selected does the
            // same work, and both handlers are attached, so one tab switch runs the lookup and
            // highlight twice with the same result.
            Button button = null;
            TabControl hyTabControl = o as TabControl;

            if ((o as TabControl).SelectedTab.Name == "TabPage2")
            {
                button = connectDuctManage.GetButtonByConnStyle(roundConnStyle, HYGroupBoxBlackSide2);
            }

            if (hyTabControl.SelectedTab.Name == "TabPage1")
            {
                button = connectDuctManage.GetButtonByConnStyle(elbowConnStyle, HYGroupBoxBlackSide1);
            }

            if (button != null)
            {
                connectDuctManage.SelectButton(button);
            }
        }

        /// <summary>
        /// 在切换TAB按钮的时候 改变相应按钮的颜色 以及相关变量
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void HYTabControl1_Selected(object o, TabControlEventArgs s)
        {
            // Reads the page from the event arguments instead of SelectedTab. Since both use the
            // same stored styles and groups, the outcome matches the SelectedIndexChanged handler.
            Button button = null;
            if (s.TabPage.Name == "TabPage2")
            {
                button = connectDuctManage.GetButtonByConnStyle(roundConnStyle, HYGroupBoxBlackSide2);
            }

            if (s.TabPage.Name == "TabPage1")
            {
                button = connectDuctManage.GetButtonByConnStyle(elbowConnStyle, HYGroupBoxBlackSide1);
            }

            if (button != null)
            {
                connectDuctManage.SelectButton(button);
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components holds the ToolTip created with it in InitializeComponent, so disposing it
            // releases the tooltip. The tabs and buttons are released by base.Dispose as children
            // of the form.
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
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectElbowFittingForm));
            toolTip1 = new ToolTip(components);
            HYTabControl1 = new TabControl();
            TabPage1 = new TabPage();
            TabPage2 = new TabPage();
            HYGroupBoxBlackSide1 = new HYGroupBoxBlackSide();
            HYImageButton3 = new Button();
            HYImageButton2 = new Button();
            HYImageButton1 = new Button();
            HYGroupBoxBlackSide2 = new HYGroupBoxBlackSide();
            HYImageButton34 = new Button();
            HYImageButton5 = new Button();
            HYTabControl1.SuspendLayout();
            TabPage1.SuspendLayout();
            TabPage2.SuspendLayout();
            HYGroupBoxBlackSide1.SuspendLayout();
            HYGroupBoxBlackSide2.SuspendLayout();
            SuspendLayout();

            // 选项卡
            HYTabControl1.Controls.Add(TabPage1);
            HYTabControl1.Controls.Add(TabPage2);
            HYTabControl1.Location = new System.Drawing.Point(7, 4);
            HYTabControl1.Name = "HYTabControl1";
            HYTabControl1.SelectedIndex = 0;
            HYTabControl1.Size = new System.Drawing.Size(338, 172);
            HYTabControl1.TabIndex = 1;
            HYTabControl1.SelectedIndexChanged += HYTabControl1_SelectedIndexChanged;
            HYTabControl1.Selected += HYTabControl1_Selected;

            // 方形选项卡
            TabPage1.Controls.Add(HYGroupBoxBlackSide1);
            TabPage1.Location = new System.Drawing.Point(4, 22);
            TabPage1.Name = "TabPage1";
            TabPage1.Padding = new Padding(3);
            TabPage1.Size = new System.Drawing.Size(330, 146);
            TabPage1.TabIndex = 0;
            TabPage1.Text = "方形风管";
            TabPage1.UseVisualStyleBackColor = true;

            // 圆形选项卡
            TabPage2.Controls.Add(HYGroupBoxBlackSide2);
            TabPage2.Location = new System.Drawing.Point(4, 22);
            TabPage2.Name = "TabPage2";
            TabPage2.Padding = new Padding(3);
            TabPage2.Size = new System.Drawing.Size(330, 146);
            TabPage2.TabIndex = 1;
            TabPage2.Text = "圆形风管";
            TabPage2.UseVisualStyleBackColor = true;

            // 方形弯头分组
            HYGroupBoxBlackSide1.Controls.Add(HYImageButton3);
            HYGroupBoxBlackSide1.Controls.Add(HYImageButton2);
            HYGroupBoxBlackSide1.Controls.Add(HYImageButton1);
            HYGroupBoxBlackSide1.Location = new System.Drawing.Point(3, -4);
            HYGroupBoxBlackSide1.Name = "HYGroupBoxBlackSide1";
            HYGroupBoxBlackSide1.Size = new System.Drawing.Size(324, 146);
            HYGroupBoxBlackSide1.TabIndex = 0;
            HYGroupBoxBlackSide1.TabStop = false;

            SetupImageButton(HYImageButton3, resources, "HYImageButton3", new System.Drawing.Point(218, 17), 2, "ElbowSlopeLiner", "内衬弯头");
            SetupImageButton(HYImageButton2, resources, "HYImageButton2", new System.Drawing.Point(112, 17), 1, "ElbowSlopeVane", "导流片弯头");
            SetupImageButton(HYImageButton1, resources, "HYImageButton1", new System.Drawing.Point(6, 17), 0, "ElbowSlope", "斜弯头");

            // 圆形弯头分组
            HYGroupBoxBlackSide2.Controls.Add(HYImageButton34);
            HYGroupBoxBlackSide2.Controls.Add(HYImageButton5);
            HYGroupBoxBlackSide2.Location = new System.Drawing.Point(4, -4);
            HYGroupBoxBlackSide2.Name = "HYGroupBoxBlackSide2";
            HYGroupBoxBlackSide2.Size = new System.Drawing.Size(324, 146);
            HYGroupBoxBlackSide2.TabIndex = 1;
            HYGroupBoxBlackSide2.TabStop = false;

            SetupImageButton(HYImageButton34, resources, "HYImageButton34", new System.Drawing.Point(112, 17), 1, "ElbowRoundConicalBoth", "双锥弯头");
            SetupImageButton(HYImageButton5, resources, "HYImageButton5", new System.Drawing.Point(6, 17), 0, "ElbowRoundConical", "锥形弯头");

            // 窗口
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(348, 181);
            Controls.Add(HYTabControl1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SelectElbowFittingForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "设置弯头";
            FormClosing += SelectElbowFittingForm_FormClosing;
            Load += SelectElbowFittingForm_Load;
            KeyDown += SelectElbowFittingForm_KeyDown;
            HYTabControl1.ResumeLayout(false);
            TabPage1.ResumeLayout(false);
            TabPage2.ResumeLayout(false);
            HYGroupBoxBlackSide1.ResumeLayout(false);
            HYGroupBoxBlackSide2.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// 设置图片按钮的外观和事件
        /// </summary>
        /// <param name="button">按钮</param>
        /// <param name="resources">资源</param>
        /// <param name="name">按钮名称</param>
        /// <param name="location">位置</param>
        /// <param name="tabIndex">Tab顺序</param>
        /// <param name="tag">连接类型标记</param>
        /// <param name="text">显示文字</param>
        private void SetupImageButton(Button button, ComponentResourceManager resources, string name, System.Drawing.Point location, int tabIndex, string tag, string text)
        {
            // Each button gets a flat white 100 by 120 face with the image above the text.
            // UseVisualStyleBackColor is false so the white BackColor is kept instead of the
            // themed color.
            button.BackColor = System.Drawing.Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.Image = (System.Drawing.Image)resources.GetObject(name + ".Image");
            button.ImageAlign = ContentAlignment.TopCenter;
            button.Location = location;
            button.Name = name;
            button.Size = new System.Drawing.Size(100, 120);
            button.TabIndex = tabIndex;
            // Tag keeps the style name string; for example, HYImageButton2 gets "ElbowSlopeVane".
            button.Tag = tag;
            button.Text = text;
            button.TextAlign = ContentAlignment.BottomCenter;
            toolTip1.SetToolTip(button, "双击选择");
            button.UseVisualStyleBackColor = false;
            // Click and MouseDown are attached per button. A single click chooses a style, and a
            // double-click chooses it and then closes the form.
            button.Click += HYImageButton_Click;
            button.MouseDown += HYImageButton_MouseDown;
        }
    }

    /// <summary>
    /// 风管确认过滤器
    /// </summary>
    public class ConfirmDuctSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// 风管
        /// </summary>
        private Autodesk.Revit.DB.Mechanical.Duct duct;

        /// <summary>
        /// 确认指定风管过滤器
        /// </summary>
        /// <param name="duct">风管</param>
        public ConfirmDuctSelectionFilter(Autodesk.Revit.DB.Mechanical.Duct duct)
        {
            // Only the duct's Id is read later, in AllowElement, when each candidate element is
            // tested.
            this.duct = duct;
        }

        /// <summary>
        /// 过滤器类型确认
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public bool AllowElement(Element elem)
        {
            // Matches on both type and Id, so only the one duct passed to the constructor can be
            // picked. All other elements, including other ducts, are rejected.
            if (elem is Autodesk.Revit.DB.Mechanical.Duct && elem.Id == this.duct.Id)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 过滤器引用确认
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            // Returning false for every reference stops faces, edges and points from being picked,
            // leaving only whole elements through AllowElement.
            return false;
        }
    }

    /// <summary>
    /// 镶嵌在管道上的风口
    /// </summary>
    public class DuctTerminalSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// 过滤器类型
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public bool AllowElement(Element elem)
        {
            // Accepts any family instance in the Duct Terminals category, without checking what it
            // is attached to.
            if (elem is FamilyInstance)
            {
                if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 过滤器引用
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// 水平方向-镶嵌在管道上的风口
    /// </summary>
    public class DuctTerminalHorizontalSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// 镶嵌在侧面的风口
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public bool AllowElement(Element elem)
        {
            // Non-terminal instances are rejected before the connector lookup, so
            // BradaDor.GetElementConnector only runs on duct terminals.
            if (elem is FamilyInstance)
            {
                if (elem.Category.Id.IntegerValue != (int)BuiltInCategory.OST_DuctTerminal)
                {
                    return false;
                }

                XYZ xyz = BradaDor.GetElementConnector(Domain.DomainHvac, elem).CoordinateSystem.BasisZ;
                // Accepts only when the connector's Z axis has X and Y exactly zero and a nonzero
                // Z, meaning it points straight up or down. For example, (0, 0, -1) passes but
                // (0.001, 0, -1) fails, because the comparison is exact.
                if (xyz.X == 0 && xyz.Y == 0 && xyz.Z != 0)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// 过滤器引用
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }
}
