using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    /// <summary>
    /// The duct independent-mark screen, shown beside Revit while DuctIndependentCommond picks
    /// ducts: what the mark shows (size, level, air volume, speed, system code), which level of the
    /// duct, single or multiple pick, leader or not and the text's place. Its choices are kept in
    /// UserSetting (DuctIndependent); the mark and font settings are read from UserSetting.
    /// Switching the pick (single/multiple, leader) sets IsChangeSel and ends the running pick
    /// with Esc, so the command picks again in the new way.
    /// </summary>
    public class FrmDuctIndependent : Form
    {
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        public bool IsChangeSel;
        public DuctMarkSet MarkSetting;
        public CommonFont commFont;

        public CheckBox chbSize = new CheckBox { Text = "尺寸" };
        public CheckBox chbLevel = new CheckBox { Text = "标高" };
        public CheckBox chbAir = new CheckBox { Text = "风量" };
        public CheckBox chbSpeed = new CheckBox { Text = "风速" };
        public CheckBox chbCode = new CheckBox { Text = "系统编号" };
        public ComboBox cbmLevel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public RadioButton rboSingle = new RadioButton { Text = "单选" };
        public RadioButton rboMultiple = new RadioButton { Text = "多选" };
        public RadioButton rboLine = new RadioButton { Text = "引线" };
        public RadioButton rboNoLine = new RadioButton { Text = "无引线" };
        public RadioButton rboOnLine = new RadioButton { Text = "线上" };
        public RadioButton rboUpLine = new RadioButton { Text = "线上方" };
        public RadioButton rboDownLine = new RadioButton { Text = "线下方" };

        private readonly UserSetting userSetting = new UserSetting();

        public FrmDuctIndependent()
        {
            Text = "风管独立标注";
            Icon = WelviVio.LIB.Resource.WelviVioIcon;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(250, 196);
            cbmLevel.Items.AddRange(new object[] { "结构顶部", "偏移位置：中心线", "结构底部" });
            Place(8, 8, chbSize, chbLevel, chbAir);
            Place(8, 34, chbSpeed, chbCode);
            cbmLevel.SetBounds(8, 62, 234, 20);
            Controls.Add(cbmLevel);
            Controls.Add(Group(92, rboSingle, rboMultiple));
            Controls.Add(Group(124, rboLine, rboNoLine));
            Controls.Add(Group(156, rboOnLine, rboUpLine, rboDownLine));

            MarkSetting = userSetting.GetDuctMarkSetting();
            commFont = userSetting.GetFontSetting();
            DuctIndependentData data = userSetting.ReadDuctIndependentSetting();
            chbAir.Checked = data.IsAir;
            chbCode.Checked = data.IsCode;
            chbLevel.Checked = data.IsLevel;
            chbSize.Checked = data.IsSize;
            chbSpeed.Checked = data.IsSpeed;
            cbmLevel.SelectedItem = cbmLevel.Items.Contains(data.StrLevel) ? data.StrLevel : cbmLevel.Items[1];
            rboSingle.Checked = data.IsSingle;
            rboMultiple.Checked = !data.IsSingle;
            rboLine.Checked = data.IsLine;
            rboNoLine.Checked = !data.IsLine;
            rboUpLine.Checked = data.StrLine == rboUpLine.Text;
            rboDownLine.Checked = data.StrLine == rboDownLine.Text;
            rboOnLine.Checked = !rboUpLine.Checked && !rboDownLine.Checked;

            rboMultiple.CheckedChanged += PickWayChanged;
            rboLine.CheckedChanged += PickWayChanged;
            FormClosing += (s, e) => SaveSetting();
        }

        private void Place(int x, int y, params Control[] controls)
        {
            foreach (Control control in controls)
            {
                control.SetBounds(x, y, 78, 22);
                Controls.Add(control);
                x += 80;
            }
        }

        private Panel Group(int y, params RadioButton[] buttons)
        {
            Panel panel = new Panel { Bounds = new Rectangle(0, y, 250, 28) };
            int x = 8;
            foreach (RadioButton button in buttons)
            {
                button.SetBounds(x, 3, 78, 22);
                panel.Controls.Add(button);
                x += 80;
            }
            return panel;
        }

        private void PickWayChanged(object sender, EventArgs e)
        {
            if (!((RadioButton)sender).Checked)
            {
                return;
            }
            IsChangeSel = true;
            // Esc pressed and released (flag 2) ends the running pick.
            keybd_event(27, 0, 0, 0);
            keybd_event(27, 0, 2, 0);
        }

        private void SaveSetting()
        {
            DuctIndependentData data = new DuctIndependentData
            {
                IsAir = chbAir.Checked,
                IsCode = chbCode.Checked,
                IsLevel = chbLevel.Checked,
                IsSize = chbSize.Checked,
                IsSpeed = chbSpeed.Checked,
                IsSingle = rboSingle.Checked,
                IsLine = rboLine.Checked,
                StrLevel = Convert.ToString(cbmLevel.SelectedItem),
                StrLine = rboUpLine.Checked ? rboUpLine.Text : rboDownLine.Checked ? rboDownLine.Text : rboOnLine.Text
            };
            userSetting.WriteDuctIndependentSetting(data);
        }
    }
}
