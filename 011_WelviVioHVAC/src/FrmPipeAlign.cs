using System.Drawing;
using System.Windows.Forms;
using WelviVio.Controls;
using WelviVio.LIB;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Options of PipeAlign, shown modeless while the user picks: how the picked runs line up with
    /// the datum run (top, middle, bottom in height; to a side in plan), the datum level and its
    /// offset (mm), and whether insulation counts. Esc during a pick ends the command while
    /// EscFlag is set. Shown over Revit's window (hWndRevit) by the command.
    /// </summary>
    public class FrmPipeAlign : HYBaseForm
    {
        public bool EscFlag = true;
        public string strDatumLevel = "";
        public TabControl tabControl1;
        public RadioButton radSelPipe;
        public RadioButton radSelLevel;
        public ComboBox cmbDatumLevel;
        public TextBox tbOffset;
        public CheckBox chkHeatInsulation;
        private GroupBox grpHorizon;
        private GroupBox grpVert;

        public FrmPipeAlign(HYWindowHandle hWndRevit)
        {
            tabControl1 = new TabControl { Dock = DockStyle.Fill };
            TabPage page = new TabPage("管线对齐");
            tabControl1.TabPages.Add(page);
            radSelPipe = new RadioButton { Text = "参照管线", Location = new Point(8, 8), Checked = true, AutoSize = true };
            radSelLevel = new RadioButton { Text = "参照标高", Location = new Point(110, 8), AutoSize = true };
            cmbDatumLevel = new ComboBox { Location = new Point(8, 34), Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            tbOffset = new TextBox { Location = new Point(166, 34), Width = 60, Text = "0" };
            chkHeatInsulation = new CheckBox { Text = "考虑保温层", Location = new Point(8, 62), AutoSize = true };
            grpHorizon = NewGroup("高度", 88, "RadAlignTop", "顶对齐", "RadAlignMiddle", "中心对齐", "RadAlignBottom", "底对齐");
            grpVert = NewGroup("平面", 150, "RadAlignLeftRef", "左对齐", "RadAlignRightRef", "右对齐", "RadAlignUp", "中心对齐");
            page.Controls.AddRange(new Control[] { radSelPipe, radSelLevel, cmbDatumLevel, tbOffset, chkHeatInsulation, grpHorizon, grpVert });
            this.Controls.Add(tabControl1);
            this.Text = "管线对齐";
            this.ClientSize = new Size(250, 240);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        private GroupBox NewGroup(string text, int top, params string[] namesAndTexts)
        {
            GroupBox group = new GroupBox { Text = text, Location = new Point(8, top), Size = new Size(225, 56) };
            for (int i = 0; i < namesAndTexts.Length; i += 2)
            {
                group.Controls.Add(new RadioButton { Name = namesAndTexts[i], Text = namesAndTexts[i + 1], Location = new Point(8 + i / 2 * 72, 22), AutoSize = true, Checked = i == 2 });
            }
            return group;
        }

        private static string CheckedName(GroupBox group)
        {
            foreach (Control control in group.Controls)
            {
                if (control is RadioButton && (control as RadioButton).Checked)
                {
                    return control.Name;
                }
            }
            return "";
        }

        /// <summary>The height alignment chosen: RadAlignTop, RadAlignMiddle or RadAlignBottom.</summary>
        public string strSelHoriRad
        {
            get { return CheckedName(grpHorizon); }
        }

        /// <summary>The plan alignment chosen: RadAlignLeftRef, RadAlignRightRef or RadAlignUp.</summary>
        public string strSelVertRad
        {
            get { return CheckedName(grpVert); }
        }
    }
}
