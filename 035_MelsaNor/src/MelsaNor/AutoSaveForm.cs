/*
 * Modal dialog that edits the auto-save settings: whether auto-save is on, the interval in
 * minutes, and how many recent files to keep. On load it fills its controls from
 * AutoSaveMapping.xml in the application root through AutoSaveSettingFileReadWriteKit, and falls
 * back to defaults if that fails. When it closes with OK, it writes the current values back to the
 * same file. Validating handlers keep both inputs positive whole numbers, and the checkbox enables
 * or disables them. Callers read AutoSave, Interval and FileCount after ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Assist;

namespace MelsaNor
{
    public class AutoSaveForm : Form
    {
        private IContainer components;
        private Label label1;
        private TextBox textBox1;
        private Button button1;
        private Button button2;
        private Label label2;
        private CheckBox checkBox1;
        private Label label3;
        private NumericUpDown numericUpDown1;


        public AutoSaveForm()
        {
            InitializeComponent();
            // The Load handler always assigns textBox1.Text, so this value is replaced before the
            // dialog is shown.
            textBox1.Text = "10";
        }


        public bool AutoSave
        {
            get { return checkBox1.Checked; }
        }

        
        public double Interval
        {
            // Converts the minutes typed in textBox1 to milliseconds, e.g. "10" gives 10*60*1000 =
            // 600000.
            get { return Convert.ToDouble(textBox1.Text)*60*1000; }
        }

        
        public int FileCount
        {
            get { return Convert.ToInt32(numericUpDown1.Value.ToString()); }
        }


        private void AutoSaveForm_Load(object sender, EventArgs e)
        {
            var fileName = AssistFunc.GetAppRootPath() + "\\AutoSaveMapping.xml";
            var autoSave = false;
            var interval = 30.0;
            var fileCount = 5;

            // A false return covers a missing or unloadable file and a file without a Setting
            // root; the settings then become auto-save off, 30 minutes and 5 files.
            if (!AutoSaveSettingFileReadWriteKit.ReadMappingFile(fileName, ref autoSave, ref interval, ref fileCount))
            {
                autoSave = false;
                interval = 30.0;
                fileCount = 5;
            }

            // Truncates a stored interval to whole minutes, e.g. 12.7 becomes 12, so the text box
            // holds a value that int.Parse in textBox1_Validating accepts.
            interval = (int) interval;

            checkBox1.Checked = autoSave;
            textBox1.Text = interval.ToString();
            // numericUpDown1 has Minimum 1 and the control's default Maximum, and the Value setter
            // throws for a stored count outside that range.
            numericUpDown1.Value = fileCount;

            if (checkBox1.Checked)
            {
                textBox1.Enabled = true;
                numericUpDown1.Enabled = true;
            }
            else
            {
                textBox1.Enabled = false;
                numericUpDown1.Enabled = false;
            }
        }

        #region 窗体结束事件

        private void AutoSaveForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //记录数据
            if (((Form) sender).DialogResult == DialogResult.OK)
            {
                // The file is written only when the dialog ended with OK from button1. Interval is
                // stored in minutes, not in the milliseconds that the Interval property returns.
                var fileName = AssistFunc.GetAppRootPath() + "\\AutoSaveMapping.xml";
                var autoSave = checkBox1.Checked;
                var interval = Convert.ToDouble(textBox1.Text);
                var fileCount = Convert.ToInt32(numericUpDown1.Value.ToString());

                AutoSaveSettingFileReadWriteKit.WriteMappingFile(fileName, autoSave, interval, fileCount);
            }
        }

        #endregion

        #region textBox1内容检查

        private void textBox1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // int.Parse turns text such as "1.5" or "" into a FormatException, so only whole
                // minutes pass; setting e.Cancel keeps focus in the box until the text is
                // corrected.
                var value = int.Parse(textBox1.Text);

                // With an int argument this amounts to value <= 0.
                if (LessEqualtNoDelta(value, 0.0))
                {
                    MessageBox.Show(@"请输入大于零的数据！", @"提示信息");
                    e.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show(@"请输入数字！", @"提示信息");
                e.Cancel = true;
            }
        }

        #endregion


        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                textBox1.Enabled = true;
                numericUpDown1.Enabled = true;
            }
            else
            {
                textBox1.Enabled = false;
                numericUpDown1.Enabled = false;
            }
        }

        #region numericUpDown1内容检查

        private void numericUpDown1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Minimum 1 on the control already keeps this value positive.
                var value = int.Parse(numericUpDown1.Value.ToString());

                if (LessEqualtNoDelta(value, 0.0))
                {
                    MessageBox.Show(@"请输入大于零的数据！", @"提示信息");
                    e.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show(@"请输入数字！", @"提示信息");
                e.Cancel = true;
            }
        }

        #endregion

        #region 速度优化：方法

        #region double类型值比较

        private bool LessDelta(double first, double second)
        {
            // These comparisons use an absolute tolerance of 1e-9, so LessDelta(1.0, 1.0 + 1e-10)
            // is false because the difference lies within it.
            return first - second < -1e-9;
        }

        private bool GreaterDelta(double first, double second)
        {
            return first - second > 1e-9;
        }

        private bool EqualDelta(double first, double second)
        {
            return !LessDelta(first, second) && !LessDelta(second, first);
        }

        private bool LessEqualtNoDelta(double first, double second)
        {
            // True unless first exceeds second by more than 1e-9, that is, first <= second within
            // the tolerance.
            return !GreaterDelta(first, second);
        }

        private bool GreaterEqualtNoDelta(double first, double second)
        {
            return !LessDelta(first, second);
        }

        #endregion

        #endregion

        #region Dispose资源

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 窗体属性设置

        /// <summary>
        /// button1 closes the form with OK; button2 closes it with Cancel and is also the
        /// CancelButton, so Esc does the same. numericUpDown1 starts at its minimum of 1, and the
        /// Validating, CheckedChanged, FormClosing and Load handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(AutoSaveForm));
            label1 = new Label();
            textBox1 = new TextBox();
            button1 = new Button();
            button2 = new Button();
            label2 = new Label();
            checkBox1 = new CheckBox();
            label3 = new Label();
            numericUpDown1 = new NumericUpDown();
            ((ISupportInitialize) (numericUpDown1)).BeginInit();
            SuspendLayout();
            label1.AutoSize = true;
            label1.Location = new Point(29, 43);
            label1.Name = "label1";
            label1.Size = new Size(53, 12);
            label1.TabIndex = 0;
            label1.Text = "自动保存";
            textBox1.Location = new Point(88, 40);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(100, 21);
            textBox1.TabIndex = 1;
            textBox1.Validating += textBox1_Validating;
            button1.DialogResult = DialogResult.OK;
            button1.Location = new Point(118, 104);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 2;
            button1.Text = "确定";
            button1.UseVisualStyleBackColor = true;
            button2.DialogResult = DialogResult.Cancel;
            button2.Location = new Point(199, 104);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 3;
            button2.Text = "取消";
            button2.UseVisualStyleBackColor = true;
            label2.AutoSize = true;
            label2.Location = new Point(197, 44);
            label2.Name = "label2";
            label2.Size = new Size(29, 12);
            label2.TabIndex = 4;
            label2.Text = "分钟";
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(31, 12);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(72, 16);
            checkBox1.TabIndex = 5;
            checkBox1.Text = "启用宏命令";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.CheckedChanged += checkBox1_CheckedChanged;
            label3.AutoSize = true;
            label3.Location = new Point(29, 76);
            label3.Name = "label3";
            label3.Size = new Size(101, 12);
            label3.TabIndex = 6;
            label3.Text = "保存最近的文件数量";
            numericUpDown1.Location = new Point(141, 71);
            numericUpDown1.Minimum = new decimal(new[] {1, 0, 0, 0});
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Size = new Size(46, 21);
            numericUpDown1.TabIndex = 7;
            numericUpDown1.Value = new decimal(new[] {1, 0, 0, 0});
            numericUpDown1.Validating += numericUpDown1_Validating;
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button2;
            ClientSize = new Size(284, 139);
            Controls.Add(numericUpDown1);
            Controls.Add(label3);
            Controls.Add(checkBox1);
            Controls.Add(label2);
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(textBox1);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon) resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AutoSaveForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "宏命令：自动保存";
            FormClosing += AutoSaveForm_FormClosing;
            Load += AutoSaveForm_Load;
            ((ISupportInitialize) (numericUpDown1)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
