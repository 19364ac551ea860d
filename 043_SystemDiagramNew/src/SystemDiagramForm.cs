/*
 * A modal WinForms dialog that edits the settings used to generate a system diagram in Revit and
 * hands them back through Option, SelectedSystem and the dialog result. On Load it copies the
 * SystemDiagramOption values into the radio buttons, number boxes, check boxes and scale combo.
 * The Validating handlers keep the scale boxes above zero and the angle between 0 and 360. The
 * create button reads the radio buttons back into Option and takes the MEPSystem from the selected
 * tree node's Tag. It then writes every control back through SaveOption, which ends with
 * Option.Save, and closes with DialogResult.OK, while the exit button closes with Cancel and saves
 * nothing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using SystemDiagramNew.SystemDiagramLegend;
using SystemDiagramNew.TypeDefinition;
using SystemDiagramNew.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace SystemDiagramNew
{
    /// <summary>
    /// 系统图设置窗体
    /// </summary>
    public class SystemDiagramForm : System.Windows.Forms.Form
    {
        #region 字段属性
        /// <summary>
        /// Fallback scale: it is always listed in the scale combo, and it is written back into the
        /// X, Y, Z and legend ratio boxes when they are given a value of zero or less.
        /// </summary>
        private const int DefaultScale = 50;
        /// <summary>
        /// Settings being edited. They start as SystemDiagramOption.Instance and are replaced by
        /// the option passed to the public constructor. SaveOption writes into this object and does
        /// nothing while it is null.
        /// </summary>
        private SystemDiagramOption _option;
        /// <summary>
        /// Result for the caller, set only in OKButton_Click from the selected tree node's Tag. It
        /// is null when no node is selected or when the Tag is not an MEPSystem.
        /// </summary>
        private MEPSystem _selectedSystem;
        /// <summary>
        /// Revit command data, used here only to open the legend mapping form.
        /// </summary>
        private ExternalCommandData _cmdData;
        /// <summary>
        /// 图面设置
        /// </summary>
        public SystemDiagramOption Option
        {
            get { return _option; }
            set { _option = value; }
        }

        /// <summary>
        /// 选中的系统
        /// </summary>
        public MEPSystem SelectedSystem
        {
            get { return _selectedSystem; }
            set { _selectedSystem = value; }
        }
        /// <summary>
        /// Revit命令数据
        /// </summary>
        public ExternalCommandData CmdData
        {
            get { return _cmdData; }
            set { _cmdData = value; }
        }
        #endregion
        /// <summary>
        ///构造函数
        /// </summary>
        #region 构造函数
        private SystemDiagramForm()
        {
            // Controls must exist before Load or SaveOption touch them. Option then defaults to
            // the shared instance, so the form has settings even before the public constructor
            // assigns its own.
            InitializeComponent();
            Option = SystemDiagramOption.Instance;
        }

        /// <summary>
        /// 重载构造函数
        /// </summary>
        /// <param name="cmdData">Revit命令数据</param>
        /// <param name="option">图面设置</param>
        public SystemDiagramForm(ExternalCommandData cmdData,
            SystemDiagramOption option)
            : this()
        {
            CmdData = cmdData;
            // Runs after the private constructor, so the passed option replaces the shared
            // instance. Passing null makes SaveOption skip saving.
            Option = option;
        }
        #endregion

        #region 窗体与 Revit 交互方法
        /// <summary>
        /// 窗体加载事件处理方法，同选项卡赋值
        /// </summary>
        private void SystemDiagramForm_Load(object a, EventArgs b)
        {

            // Returns true without examining the document, so Load always restores the saved
            // selection method here.
            if (CheckForDetailCurve())
            {
                // Setting PipingSystemRadioButton raises CheckedChanged when its state changes,
                // which enables the tree view to match and calls LoadSystem.
                SelectPipeRadioButton.Checked = Option.SelectionMothod == SelectionMothod.ByPickedElement;
                PipingSystemRadioButton.Checked = Option.SelectionMothod == SelectionMothod.BySystem;
                LoadSystem();
            }
            else
            {
                SelectPipeRadioButton.Checked = true;
                SystemTreeView.Enabled = false;
                PipingSystemRadioButton.Checked = false;
            }

            // Reverse of the mapping in SaveOption: All selects the full-layout button, Floor the
            // drafting-view button, and any other range, such as Box, the plan-view box button.
            if (Option.SelectionRange == SelectionRange.All)
            {
                DetailLayoutViewRadioButton.Checked = true;
            }
            else if (Option.SelectionRange == SelectionRange.Floor)
            {
                DraftingViewRadioButton.Checked = true;
            }
            else
            {
                AssemblyViewRadioButton.Checked = true;
            }

            AngleNumberTextBox.SetValue(Option.Angle);
            xNumberTextBox.SetValue(Option.ScaleX);
            yNumberTextBox.SetValue(Option.ScaleY);
            zNumberTextBox.SetValue(Option.ScaleZ);
            ratioText.SetValue(Option.ScaleLegend);
            ShowDiameterCheckBox.Checked = Option.LabelPipeDiameter;
            ShowElevationCheckBox.Checked = Option.LabelElevation;

            scaleCombo.Clear();
            // The combo always offers 50 and 100 and adds the saved scale as a third item when it
            // is neither. Traced: Scale 20 gives 20, 50, 100; Scale 200 gives 50, 100, 200; Scale
            // 75 also takes the greater-than branch and gives 50, 100, 75.
            if (Option.Scale != DefaultScale && Option.Scale != 100)
            {
                if (Option.Scale < DefaultScale)
                {
                    scaleCombo.AddItem(Option.Scale.ToString());
                    scaleCombo.AddItem(DefaultScale.ToString());
                    scaleCombo.AddItem(100.ToString());
                }
                else if (Option.Scale > DefaultScale)
                {
                    scaleCombo.AddItem(DefaultScale.ToString());
                    scaleCombo.AddItem(100.ToString());
                    scaleCombo.AddItem(Option.Scale.ToString());
                }
                else
                {
                    scaleCombo.AddItem(DefaultScale.ToString());
                    scaleCombo.AddItem(Option.Scale.ToString());
                    scaleCombo.AddItem(100.ToString());
                }
            }
            else
            {
                scaleCombo.AddItem(DefaultScale.ToString());
                scaleCombo.AddItem(100.ToString());
            }

            // Text is set to the saved scale after the items are added, so the edit field shows it
            // whatever position it holds in the list.
            scaleCombo.Text = Option.Scale.ToString();
        }

        /// <summary>
        /// 检查系统图专用要素类别
        /// </summary>
        private bool CheckForDetailCurve()
        {
            return true;
        }
        /// <summary>
        /// 窗体关闭前处理
        /// </summary>
        private void SystemDiagramForm_FormClosing(object a, FormClosingEventArgs b)
        {
        }
        #endregion

        #region 辅助方法
        private void LoadSystem()
        {
        }

        /// <summary>
        /// 保存图面设置
        /// </summary>
        private void SaveOption()
        {

            // Nothing is copied or saved without an option object.
            if (Option == null)
            {
                return;
            }
            // Radio buttons map to ranges in the same order Load reads them back: full layout to
            // All, drafting view to Floor, otherwise Box.
            if (DetailLayoutViewRadioButton.Checked)
            {
                Option.SelectionRange = SelectionRange.All;
            }
            else if (DraftingViewRadioButton.Checked)
            {
                Option.SelectionRange = SelectionRange.Floor;
            }
            else
            {
                Option.SelectionRange = SelectionRange.Box;
            }

            // The current option value is passed to GetValue alongside each number box, and the
            // two check boxes are copied as they stand.
            Option.Angle = AngleNumberTextBox.GetValue(Option.Angle);
            Option.ScaleX = xNumberTextBox.GetValue(Option.ScaleX);
            Option.ScaleY = yNumberTextBox.GetValue(Option.ScaleY);
            Option.ScaleZ = zNumberTextBox.GetValue(Option.ScaleZ);
            Option.ScaleLegend = ratioText.GetValue(Option.ScaleLegend);
            Option.LabelPipeDiameter = ShowDiameterCheckBox.Checked;
            Option.LabelElevation = ShowElevationCheckBox.Checked;

            // On a failed parse, for example an empty or "abc" entry, TryParse sets scaleValue to
            // 0 but the assignment is skipped, so Option.Scale keeps its previous value. An entry
            // of "75" stores 75.
            int scaleValue = 50;

            if (int.TryParse(scaleCombo.Text, out scaleValue)) { Option.Scale = scaleValue; };

            // Called only after every field has been copied from the controls.
            Option.Save();

        }
        #endregion

        #region 按钮事件处理
        /// <summary>
        /// Setting Cancel keeps focus in the box. double.Parse uses the current culture; text it
        /// cannot parse shows the message and stays as typed, while a value of zero or less is
        /// replaced by DefaultScale, e.g. -2 becomes 50.
        /// </summary>
        private void xNumberTextBox_Validating(object a, CancelEventArgs b)
        {
            try
            {
                if (Geometry.Lessthan_Or_Equal(double.Parse(xNumberTextBox.Text), 0))
                {
                    MessageBox.Show(Resources.Strings.默认比例校验, Resources.Strings.注意);
                    xNumberTextBox.Text = DefaultScale.ToString();
                    b.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show(Resources.Strings.默认比例校验, Resources.Strings.注意);
                b.Cancel = true;
            }
        }

        /// <summary>
        /// Same rule as the X box, applied to the Y scale.
        /// </summary>
        private void yNumberTextBox_Validating(object a, CancelEventArgs b)
        {
            try
            {
                if (Geometry.Lessthan_Or_Equal(double.Parse(yNumberTextBox.Text), 0))
                {
                    MessageBox.Show(Resources.Strings.默认比例校验, Resources.Strings.注意);
                    yNumberTextBox.Text = DefaultScale.ToString();
                    b.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show(Resources.Strings.默认比例校验, Resources.Strings.注意);
                b.Cancel = true;
            }
        }

        /// <summary>
        /// Same rule as the X box, applied to the Z scale.
        /// </summary>
        private void zNumberTextBox_Validating(object a, CancelEventArgs b)
        {
            try
            {
                if (Geometry.Lessthan_Or_Equal(double.Parse(zNumberTextBox.Text), 0))
                {
                    MessageBox.Show(Resources.Strings.默认比例校验, Resources.Strings.注意);
                    zNumberTextBox.Text = DefaultScale.ToString();
                    b.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show(Resources.Strings.默认比例校验, Resources.Strings.注意);
                b.Cancel = true;
            }
        }

        /// <summary>
        /// Same rule as the X box, applied to the legend text ratio, which is also reset to
        /// DefaultScale.
        /// </summary>
        private void ratioText_Validating(object a, CancelEventArgs b)
        {
            try
            {
                if (Geometry.Lessthan_Or_Equal(double.Parse(ratioText.Text), 0))
                {
                    MessageBox.Show(Resources.Strings.默认比例校验, Resources.Strings.注意);
                    ratioText.Text = DefaultScale.ToString();
                    b.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show(Resources.Strings.默认比例校验, Resources.Strings.注意);
                b.Cancel = true;
            }
        }

        /// <summary>
        /// Values from 0 to 360 pass. A value outside that range, e.g. -5 or 370, resets the text
        /// to 0 and keeps focus, while unparsable text keeps focus without a reset.
        /// </summary>
        private void AngleNumberTextBox_Validating(object a, CancelEventArgs b)
        {
            try
            {
                var value = double.Parse(AngleNumberTextBox.Text);
                if (Geometry.LessThan(value, 0) || Geometry.GreaterThan(value, 360))
                {
                    MessageBox.Show(Resources.Strings.校验平面图旋转角度, Resources.Strings.注意);
                    AngleNumberTextBox.Text = 0.ToString();
                    b.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show(Resources.Strings.校验平面图旋转角度, Resources.Strings.注意);
                b.Cancel = true;
            }
        }

        /// <summary>
        /// 创建系统图的方法
        /// </summary>
        private void OKButton_Click(object a, EventArgs b)
        {
            // The static line-style flag is switched on at every click, before the options are
            // read.
            PipeInfo.LineStyleEnabled = true;
            Option.SelectionMothod = PipingSystemRadioButton.Checked
                ? SelectionMothod.BySystem
                : SelectionMothod.ByPickedElement;
            // SaveOption derives the same range again from the same buttons, so both assignments
            // agree.
            Option.SelectionRange = DetailLayoutViewRadioButton.Checked
                ? SelectionRange.All
                : DraftingViewRadioButton.Checked ? SelectionRange.Floor : SelectionRange.Box;
            // With no system chosen in the tree the selection method falls back to
            // ByPickedElement, so the BySystem branch below never fires; a system chosen in the
            // tree keeps the radio buttons' choice for SaveOption.
            if (SystemTreeView.SelectedNode == null)
            {
                Option.SelectionMothod = SelectionMothod.ByPickedElement;
            }
            TreeNode node = SystemTreeView.SelectedNode;
            if (Option.SelectionMothod == SelectionMothod.BySystem && node == null)
            {
                MessageBox.Show("请选择系统。");
                return;
            }
            // as gives null when the node's Tag is not an MEPSystem, so the caller can receive
            // null even with a node selected.
            SelectedSystem = node == null ? null : node.Tag as MEPSystem;
            // Saving happens before the dialog result is set, so the stored options match what the
            // caller reads afterwards.
            SaveOption();
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 创建系统的方式选项
        /// </summary>
        private void PipingSystemRadioButton_CheckedChanged(object a, EventArgs b)
        {
            // CheckedChanged fires on both checking and unchecking, so the tree is enabled only
            // while system selection is chosen.
            SystemTreeView.Enabled = PipingSystemRadioButton.Checked;
            LoadSystem();
        }

        /// <summary>
        /// 管道系统选择项响应
        /// </summary>
        private void SystemTreeView_AfterSelect(object a, TreeViewEventArgs b)
        {
            // Runs LoadSystem after each new tree selection; the selected node itself is read
            // later, in OKButton_Click.
            LoadSystem();
        }

        /// <summary>
        /// 选项事件处理方法
        /// </summary>
        private void ValveSetupToolStripMenuItem_Click(object a, EventArgs b)
        {
            // Opens the legend mapping dialog modally, owned by this form. Its only wiring is
            // button1's Click, and button1 is hidden in InitializeComponent.
            new LegendMappingForm(CmdData) { Owner = this }.ShowDialog();
        }
        #endregion

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing">释放标识</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip and is disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: it builds every control, sets the tooltips, and binds the Validating,
        /// Click, CheckedChanged, AfterSelect, Load and FormClosing handlers used above. The exit
        /// button is set as the form's CancelButton, so Escape also closes with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemDiagramForm));
            this.AngleNumberTextBox = new WelviVio.Controls.HYTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.zNumberTextBox = new WelviVio.Controls.HYTextBox();
            this.yNumberTextBox = new WelviVio.Controls.HYTextBox();
            this.xNumberTextBox = new WelviVio.Controls.HYTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.ExitButton = new System.Windows.Forms.Button();
            this.groupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.SystemTreeView = new System.Windows.Forms.TreeView();
            this.PipingSystemRadioButton = new System.Windows.Forms.RadioButton();
            this.SelectPipeRadioButton = new System.Windows.Forms.RadioButton();
            this.AssemblyViewRadioButton = new System.Windows.Forms.RadioButton();
            this.DraftingViewRadioButton = new System.Windows.Forms.RadioButton();
            this.DetailLayoutViewRadioButton = new System.Windows.Forms.RadioButton();
            this.ratioText = new WelviVio.Controls.HYTextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ShowElevationCheckBox = new System.Windows.Forms.CheckBox();
            this.ShowDiameterCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox3 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.scaleCombo = new WelviVio.Controls.HYComboBox();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // AngleNumberTextBox
            // 
            this.AngleNumberTextBox.Efficacious = -1;
            this.AngleNumberTextBox.ForeColor = System.Drawing.Color.Black;
            this.AngleNumberTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.AngleNumberTextBox.IsEmpty = true;
            this.AngleNumberTextBox.IsInputMinus = true;
            this.AngleNumberTextBox.IsInputPlus = false;
            this.AngleNumberTextBox.IsInt = WelviVio.Controls.NumberType.doubles;
            this.AngleNumberTextBox.IsNumber = WelviVio.Controls.InputSelection.number;
            this.AngleNumberTextBox.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.AngleNumberTextBox.IsRecord = true;
            this.AngleNumberTextBox.IsRemoveZero = true;
            this.AngleNumberTextBox.Location = new System.Drawing.Point(91, 19);
            this.AngleNumberTextBox.Name = "texAngle";
            this.AngleNumberTextBox.Prefix = "";
            this.AngleNumberTextBox.Size = new System.Drawing.Size(73, 21);
            this.AngleNumberTextBox.TabIndex = 1;
            this.AngleNumberTextBox.Text = "0";
            this.toolTip1.SetToolTip(this.AngleNumberTextBox, "输入范围为0至360度的整数或小数");
            this.AngleNumberTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.AngleNumberTextBox_Validating);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "旋转角度:";
            // 
            // zNumberTextBox
            // 
            this.zNumberTextBox.Efficacious = -1;
            this.zNumberTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.zNumberTextBox.IsEmpty = true;
            this.zNumberTextBox.IsInputMinus = true;
            this.zNumberTextBox.IsInputPlus = false;
            this.zNumberTextBox.IsInt = WelviVio.Controls.NumberType.doubles;
            this.zNumberTextBox.IsNumber = WelviVio.Controls.InputSelection.number;
            this.zNumberTextBox.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.zNumberTextBox.IsRecord = true;
            this.zNumberTextBox.IsRemoveZero = true;
            this.zNumberTextBox.Location = new System.Drawing.Point(129, 97);
            this.zNumberTextBox.Name = "textZ";
            this.zNumberTextBox.Prefix = "";
            this.zNumberTextBox.Size = new System.Drawing.Size(35, 21);
            this.zNumberTextBox.TabIndex = 5;
            this.zNumberTextBox.Text = "1";
            this.toolTip1.SetToolTip(this.zNumberTextBox, "输入比例大于0的整数或小数");
            this.zNumberTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.zNumberTextBox_Validating);
            // 
            // yNumberTextBox
            // 
            this.yNumberTextBox.Efficacious = -1;
            this.yNumberTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.yNumberTextBox.IsEmpty = true;
            this.yNumberTextBox.IsInputMinus = true;
            this.yNumberTextBox.IsInputPlus = false;
            this.yNumberTextBox.IsInt = WelviVio.Controls.NumberType.doubles;
            this.yNumberTextBox.IsNumber = WelviVio.Controls.InputSelection.number;
            this.yNumberTextBox.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.yNumberTextBox.IsRecord = true;
            this.yNumberTextBox.IsRemoveZero = true;
            this.yNumberTextBox.Location = new System.Drawing.Point(73, 97);
            this.yNumberTextBox.Name = "textY";
            this.yNumberTextBox.Prefix = "";
            this.yNumberTextBox.Size = new System.Drawing.Size(35, 21);
            this.yNumberTextBox.TabIndex = 4;
            this.yNumberTextBox.Text = "1";
            this.toolTip1.SetToolTip(this.yNumberTextBox, "输入比例大于0的整数或小数");
            this.yNumberTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.yNumberTextBox_Validating);
            // 
            // xNumberTextBox
            // 
            this.xNumberTextBox.Efficacious = -1;
            this.xNumberTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.xNumberTextBox.IsEmpty = true;
            this.xNumberTextBox.IsInputMinus = true;
            this.xNumberTextBox.IsInputPlus = false;
            this.xNumberTextBox.IsInt = WelviVio.Controls.NumberType.doubles;
            this.xNumberTextBox.IsNumber = WelviVio.Controls.InputSelection.number;
            this.xNumberTextBox.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.xNumberTextBox.IsRecord = true;
            this.xNumberTextBox.IsRemoveZero = true;
            this.xNumberTextBox.Location = new System.Drawing.Point(21, 97);
            this.xNumberTextBox.Name = "textX";
            this.xNumberTextBox.Prefix = "";
            this.xNumberTextBox.Size = new System.Drawing.Size(35, 21);
            this.xNumberTextBox.TabIndex = 3;
            this.xNumberTextBox.Text = "1";
            this.toolTip1.SetToolTip(this.xNumberTextBox, "输入比例大于0的整数或小数");
            this.xNumberTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.xNumberTextBox_Validating);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(114, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = ",";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(62, 100);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = ",";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 100);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "X";
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(34, 283);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(45, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "创建";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ExitButton.Location = new System.Drawing.Point(102, 283);
            this.ExitButton.Name = "CancelButton";
            this.ExitButton.Size = new System.Drawing.Size(45, 23);
            this.ExitButton.TabIndex = 3;
            this.ExitButton.Text = "退出";
            this.ExitButton.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.SystemTreeView);
            this.groupBox2.Controls.Add(this.PipingSystemRadioButton);
            this.groupBox2.Controls.Add(this.SelectPipeRadioButton);
            this.groupBox2.Location = new System.Drawing.Point(320, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(238, 361);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "       系统选择";
            // 
            // SystemTreeView
            // 
            this.SystemTreeView.FullRowSelect = true;
            this.SystemTreeView.HideSelection = false;
            this.SystemTreeView.Indent = 20;
            this.SystemTreeView.ItemHeight = 20;
            this.SystemTreeView.Location = new System.Drawing.Point(6, 88);
            this.SystemTreeView.Name = "systemTreeView";
            this.SystemTreeView.Size = new System.Drawing.Size(226, 267);
            this.SystemTreeView.TabIndex = 5;
            this.toolTip1.SetToolTip(this.SystemTreeView, "在 Revit 项目中被选中的管道系统。");
            this.SystemTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.SystemTreeView_AfterSelect);
            // 
            // PipingSystemRadioButton
            // 
            this.PipingSystemRadioButton.AutoSize = true;
            this.PipingSystemRadioButton.Location = new System.Drawing.Point(6, 66);
            this.PipingSystemRadioButton.Name = "PipingSystemRadioButton";
            this.PipingSystemRadioButton.Size = new System.Drawing.Size(83, 16);
            this.PipingSystemRadioButton.TabIndex = 4;
            this.PipingSystemRadioButton.Text = "选择系统";
            this.toolTip1.SetToolTip(this.PipingSystemRadioButton, "通过列表选择一个管道系统。");
            this.PipingSystemRadioButton.UseVisualStyleBackColor = true;
            this.PipingSystemRadioButton.CheckedChanged += new System.EventHandler(this.PipingSystemRadioButton_CheckedChanged);
            // 
            // SelectPipeRadioButton
            // 
            this.SelectPipeRadioButton.AutoSize = true;
            this.SelectPipeRadioButton.Checked = true;
            this.SelectPipeRadioButton.Location = new System.Drawing.Point(6, 35);
            this.SelectPipeRadioButton.Name = "SelectPipeRadioButton";
            this.SelectPipeRadioButton.Size = new System.Drawing.Size(83, 16);
            this.SelectPipeRadioButton.TabIndex = 4;
            this.SelectPipeRadioButton.TabStop = true;
            this.SelectPipeRadioButton.Text = "选择图元";
            this.toolTip1.SetToolTip(this.SelectPipeRadioButton, "根据选择的管，找出所处的系统。");
            this.SelectPipeRadioButton.UseVisualStyleBackColor = true;
            // 
            // AssemblyViewRadioButton
            // 
            this.AssemblyViewRadioButton.AutoSize = true;
            this.AssemblyViewRadioButton.Location = new System.Drawing.Point(23, 84);
            this.AssemblyViewRadioButton.Name = "AssemblyViewRadioButton";
            this.AssemblyViewRadioButton.Size = new System.Drawing.Size(131, 16);
            this.AssemblyViewRadioButton.TabIndex = 2;
            this.AssemblyViewRadioButton.Text = "平面视图框选范围";
            this.toolTip1.SetToolTip(this.AssemblyViewRadioButton, "可以直接通过平面图的裁剪框或直接绘制矩形来确定范围。此选项类似于 Revit  详细图中的“修饰范...」");
            this.AssemblyViewRadioButton.UseVisualStyleBackColor = true;
            // 
            // DraftingViewRadioButton
            // 
            this.DraftingViewRadioButton.AutoSize = true;
            this.DraftingViewRadioButton.Location = new System.Drawing.Point(23, 53);
            this.DraftingViewRadioButton.Name = "DraftingViewRadioButton";
            this.DraftingViewRadioButton.Size = new System.Drawing.Size(107, 16);
            this.DraftingViewRadioButton.TabIndex = 1;
            this.DraftingViewRadioButton.Text = "绘制视图框选";
            this.toolTip1.SetToolTip(this.DraftingViewRadioButton, "在绘制好的图元基础上绘制新图元，系统图将与视图组合为一张图纸。");
            this.DraftingViewRadioButton.UseVisualStyleBackColor = true;
            // 
            // DetailLayoutViewRadioButton
            // 
            this.DetailLayoutViewRadioButton.AutoSize = true;
            this.DetailLayoutViewRadioButton.Checked = true;
            this.DetailLayoutViewRadioButton.Location = new System.Drawing.Point(23, 22);
            this.DetailLayoutViewRadioButton.Name = "DetailLayoutViewRadioButton";
            this.DetailLayoutViewRadioButton.Size = new System.Drawing.Size(83, 16);
            this.DetailLayoutViewRadioButton.TabIndex = 0;
            this.DetailLayoutViewRadioButton.TabStop = true;
            this.DetailLayoutViewRadioButton.Text = "全部布置";
            this.toolTip1.SetToolTip(this.DetailLayoutViewRadioButton, "通过对整个平面视图上系统的分析并布置，生成系统图。");
            this.DetailLayoutViewRadioButton.UseVisualStyleBackColor = true;
            // 
            // ratioText
            // 
            this.ratioText.Efficacious = -1;
            this.ratioText.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.ratioText.IsEmpty = true;
            this.ratioText.IsInputMinus = true;
            this.ratioText.IsInputPlus = false;
            this.ratioText.IsInt = WelviVio.Controls.NumberType.doubles;
            this.ratioText.IsNumber = WelviVio.Controls.InputSelection.number;
            this.ratioText.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.ratioText.IsRecord = true;
            this.ratioText.IsRemoveZero = true;
            this.ratioText.Location = new System.Drawing.Point(91, 46);
            this.ratioText.Name = "ratioText";
            this.ratioText.Prefix = "";
            this.ratioText.Size = new System.Drawing.Size(73, 21);
            this.ratioText.TabIndex = 1;
            this.ratioText.Text = "1";
            this.toolTip1.SetToolTip(this.ratioText, "输入比例大于0的整数或小数");
            this.ratioText.Validating += new System.ComponentModel.CancelEventHandler(this.ratioText_Validating);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 50);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(83, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "图例文字比例:";
            // 
            // ShowElevationCheckBox
            // 
            this.ShowElevationCheckBox.AutoSize = true;
            this.ShowElevationCheckBox.Location = new System.Drawing.Point(140, 174);
            this.ShowElevationCheckBox.Name = "ShowElevationCheckBox";
            this.ShowElevationCheckBox.Size = new System.Drawing.Size(72, 16);
            this.ShowElevationCheckBox.TabIndex = 1;
            this.ShowElevationCheckBox.Text = "高程标高";
            this.ShowElevationCheckBox.UseVisualStyleBackColor = true;
            this.ShowElevationCheckBox.Visible = false;
            // 
            // ShowDiameterCheckBox
            // 
            this.ShowDiameterCheckBox.AutoSize = true;
            this.ShowDiameterCheckBox.Checked = true;
            this.ShowDiameterCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowDiameterCheckBox.Location = new System.Drawing.Point(47, 174);
            this.ShowDiameterCheckBox.Name = "ShowDiameterCheckBox";
            this.ShowDiameterCheckBox.Size = new System.Drawing.Size(72, 16);
            this.ShowDiameterCheckBox.TabIndex = 0;
            this.ShowDiameterCheckBox.Text = "管径表达";
            this.ShowDiameterCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ShowElevationCheckBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.ShowDiameterCheckBox);
            this.groupBox1.Controls.Add(this.zNumberTextBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.ratioText);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.yNumberTextBox);
            this.groupBox1.Controls.Add(this.AngleNumberTextBox);
            this.groupBox1.Controls.Add(this.xNumberTextBox);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(7, 117);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(175, 127);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "三维放大尺寸";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 176);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "选项:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 78);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "旋转角度(度):";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(5, 257);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(113, 12);
            this.label7.TabIndex = 6;
            this.label7.Text = "默认施工系统图比例:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.DetailLayoutViewRadioButton);
            this.groupBox3.Controls.Add(this.DraftingViewRadioButton);
            this.groupBox3.Controls.Add(this.AssemblyViewRadioButton);
            this.groupBox3.Location = new System.Drawing.Point(7, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(175, 109);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "构造范围";
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(3, 283);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "自定义构件";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.ValveSetupToolStripMenuItem_Click);
            // 
            // scaleCombo
            // 
            this.scaleCombo.AllowEdit = true;
            this.scaleCombo.DataSource = null;
            this.scaleCombo.DisplayMember = "";
            this.scaleCombo.DropDownWidth = 68;
            this.scaleCombo.IsInt = WelviVio.Controls.NumberType.integer;
            this.scaleCombo.IsNumber = WelviVio.Controls.InputSelection.number;
            this.scaleCombo.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.scaleCombo.Location = new System.Drawing.Point(112, 254);
            this.scaleCombo.Name = "scaleCombo";
            this.scaleCombo.SelectedIndex = -1;
            this.scaleCombo.SelectedItem = null;
            this.scaleCombo.Size = new System.Drawing.Size(70, 20);
            this.scaleCombo.TabIndex = 9;
            // 
            // SystemDiagramForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ExitButton;
            this.ClientSize = new System.Drawing.Size(190, 311);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.scaleCombo);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SystemDiagramForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "系统图设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SystemDiagramForm_FormClosing);
            this.Load += new System.EventHandler(this.SystemDiagramForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Container for components that need disposal; toolTip1 is created inside it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private WelviVio.Controls.HYTextBox zNumberTextBox;
        private WelviVio.Controls.HYTextBox yNumberTextBox;
        private WelviVio.Controls.HYTextBox xNumberTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button ExitButton;
        private WelviVio.Controls.HYTextBox AngleNumberTextBox;
        private System.Windows.Forms.Label label4;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox2;
        private System.Windows.Forms.RadioButton AssemblyViewRadioButton;
        private System.Windows.Forms.RadioButton DraftingViewRadioButton;
        private System.Windows.Forms.RadioButton DetailLayoutViewRadioButton;
        private WelviVio.Controls.HYTextBox ratioText;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox ShowElevationCheckBox;
        private System.Windows.Forms.CheckBox ShowDiameterCheckBox;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TreeView SystemTreeView;
        private System.Windows.Forms.RadioButton PipingSystemRadioButton;
        private System.Windows.Forms.RadioButton SelectPipeRadioButton;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Editable combo set for positive integers; SaveOption parses its Text, not its selected
        /// item.
        /// </summary>
        private WelviVio.Controls.HYComboBox scaleCombo;
    }
}
