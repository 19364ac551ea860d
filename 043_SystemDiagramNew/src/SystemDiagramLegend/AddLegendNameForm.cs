/*
 * Dialog asking for a new legend name; OK and Cancel close it with their DialogResult, after which
 * the caller reads LegendName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SystemDiagramNew.SystemDiagramLegend
{
    public partial class AddLegendNameForm : Form
    {
        public AddLegendNameForm(List<string> legendNameList)
        {
            InitializeComponent();
            this.legendNameList = new List<string>();
            this.legendNameList = legendNameList;
        }
        public string LegendName
        {
            get
            {
                return this.textBoxname.Text;
            }
        }

        private void TextBox_Schema_Name_Validating(object sender, CancelEventArgs e)
        {
            // Runs as focus leaves the box; a name matching any listed name by CompareTo shows an
            // error, and setting Cancel keeps focus there.
            if (legendNameList.FindIndex(name => name.CompareTo(textBoxname.Text) == 0) != -1)
            {
                MessageBox.Show("名称已存在，请更改名称", "错误");
                e.Cancel = true;
            }
        }
        private List<string> legendNameList;
    }
}
