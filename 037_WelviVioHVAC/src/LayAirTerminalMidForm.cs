/*
 * Dialog for choosing how air terminals are laid out in a grid: by row and column counts with four
 * edge margins on one tab, or by row and column spacing on the other. On load it fills the eight
 * text boxes from a settings section picked by the caller's name and mirrors them into
 * layMidParameter. The lay button checks and parses them again, records the chosen tab as Type,
 * writes the texts back and closes with OK.
 */
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Lighting;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.DataModel;

namespace WelviVio.HVAC
{
    public partial class LayAirTerminalMidForm : Form
    {
        /// <summary>
        /// Settings store shared by DataLoad and WriteOptionHole; both address values by fileName
        /// plus a key, so a value is only read back under the section it was written to.
        /// </summary>
        DataModel.UserSetting setting = new WelviVio.DataModel.UserSetting();
        /// <summary>
        /// Result for the caller after the dialog returns OK; DataLoad fills it on load and
        /// btnOk_Click overwrites every field and sets Type.
        /// </summary>
        public WelviVio.LIB.LayMidParameter layMidParameter = new WelviVio.LIB.LayMidParameter();
        /// <summary>
        /// Settings section name; this default stays whenever SetFileName gets a name it does not
        /// match.
        /// </summary>
        string fileName = @"散流器布置方式";
        /// <summary>
        /// 构造方法
        /// </summary>
        public LayAirTerminalMidForm(HVACUserSetting userSetting, string name)
        {
            // InitializeComponent must run first so the controls exist; SetFileName runs here,
            // before Load, so DataLoad reads the section matching the caller's name.
            InitializeComponent();
            new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
            SetTitle(name);
            SetFileName(name);
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public LayAirTerminalMidForm(DataModel.UserSetting userSetting, string name)
        {
            // Same steps as the other constructor; the two differ only in the settings type they
            // accept.
            InitializeComponent();
            new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
            SetTitle(name);
            SetFileName(name);
        }


        private void SetTitle(string e)
        {
            // For example, 新风设施 gives the title 新风设施 - 散流器布置方式.
            this.Text = e + @" - 散流器布置方式";
        }

        void SetFileName(string e)
        {
            // Maps the caller's name to a settings section, e.g. 防排烟设施 selects 防排烟散流器布置方式; an
            // unknown name leaves fileName unchanged.
            if (e == @"新风设施")//新风散流器
            {
                fileName = @"散流器布置方式";
            }
            else if (e == @"防排烟设施")//防排烟散流器
            {
                fileName = @"防排烟散流器布置方式";
            }
            else if (e == @"空调水设施")//末端设备（水）
            {
                fileName = @"末端设备布置方式";
            }
            else if (e == @"定制系统设施")//末端设备（自定义）
            {
                fileName = @"喷头布置方式";
            }
        }

        /// <summary>
        /// 布置按钮
        /// </summary>
        private void btnOk_Click(object e, EventArgs o)
        {
            // All eight boxes are checked whatever tab is selected, since every one is parsed
            // below and an empty string makes the conversions throw.
            if (txtRowCount.Text.Trim() == "" || txtColCount.Text.Trim() == "" || txtTopDis.Text.Trim() == "" || txtBottomDis.Text.Trim() == "" || txtLeftDis.Text.Trim() == "" || txtRightDis.Text.Trim() == ""
                || txtRowDistance.Text.Trim() == "" || txtColDistance.Text.Trim() == "")
            {
                MessageBox.Show("请先完整填写布置参数！","提示",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Type records the mode: 0 for the rows-and-columns tab with margins, 1 for the
            // spacing tab; for any other tab Type keeps its previous value.
            if (tabL.SelectedTab.Name == "tabColRow")
            {
                layMidParameter.Type = 0;
            }
            else if (tabL.SelectedTab.Name == "tabRowCol")
            {
                layMidParameter.Type = 1;
            }

            // Every value is stored regardless of Type, so the consumer receives both sets of
            // inputs and picks by Type.
            layMidParameter.RowCount = Convert.ToInt32(txtRowCount.Text.Trim());
            layMidParameter.ColCount = Convert.ToInt32(txtColCount.Text.Trim());

            layMidParameter.TopDistance = Convert.ToDouble(txtTopDis.Text.Trim());
            layMidParameter.BottomDistance = Convert.ToDouble(txtBottomDis.Text.Trim());
            layMidParameter.LeftDistance = Convert.ToDouble(txtLeftDis.Text.Trim());
            layMidParameter.RightDistance = Convert.ToDouble(txtRightDis.Text.Trim());
            layMidParameter.RowDistance = double.Parse(txtRowDistance.Text.Trim());
            layMidParameter.ColDistance = double.Parse(txtColDistance.Text.Trim());

            //保存参数
            WriteOptionHole();

            // On a modal form this closes the dialog; the settings were saved just before, so the
            // next opening of the same section shows these values.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        ///  取消按钮
        /// </summary>
        private void btnCancel_Click(object e, EventArgs o)
        {
            // Leaves the stored settings untouched; layMidParameter still holds what DataLoad put
            // there.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 界面加载
        /// </summary>
        private void LayAirTerminalMidForm_Load(object e, EventArgs o)
        {
            // Load fires after the constructor, so fileName is already chosen here.
            DataLoad();
        }

        void DataLoad()
        {
            // Boxes are filled first and then parsed, mirroring btnOk_Click, so layMidParameter
            // matches the shown values even if the lay button is never pressed; a stored value
            // that is empty or not a number makes the conversions below throw.
            txtRowCount.Text = setting.GetValue(fileName, "RowCount");
            txtColCount.Text = setting.GetValue(fileName, "ColCount");
            txtTopDis.Text = setting.GetValue(fileName, "TopDistance");
            txtBottomDis.Text = setting.GetValue(fileName, "BottomDistance");
            txtLeftDis.Text = setting.GetValue(fileName, "LeftDistance");
            txtRightDis.Text = setting.GetValue(fileName, "RightDistance");
            txtRowDistance.Text = setting.GetValue(fileName, "RowDistance");
            txtColDistance.Text = setting.GetValue(fileName, "ColDistance");
            layMidParameter.TopDistance = Convert.ToDouble(txtTopDis.Text.Trim());
            layMidParameter.BottomDistance = Convert.ToDouble(txtBottomDis.Text.Trim());
            layMidParameter.LeftDistance = Convert.ToDouble(txtLeftDis.Text.Trim());
            layMidParameter.RightDistance = Convert.ToDouble(txtRightDis.Text.Trim());
            layMidParameter.RowCount = Convert.ToInt32(txtRowCount.Text.Trim());
            layMidParameter.ColCount = Convert.ToInt32(txtColCount.Text.Trim());
            layMidParameter.RowDistance = double.Parse(txtRowDistance.Text.Trim());
            layMidParameter.ColDistance = double.Parse(txtColDistance.Text.Trim());
        }

        /// <summary>
        /// 数据写入
        /// </summary>
        void WriteOptionHole()
        {
            // Writes the trimmed texts, not parsed numbers, so a value such as 500 is stored as
            // shown and DataLoad puts it back into the same box.
            setting.WriteValue(fileName, "RowCount", txtRowCount.Text.Trim());
            setting.WriteValue(fileName, "ColCount", txtColCount.Text.Trim());
            setting.WriteValue(fileName, "TopDistance", txtTopDis.Text.Trim());
            setting.WriteValue(fileName, "BottomDistance", txtBottomDis.Text.Trim());
            setting.WriteValue(fileName, "LeftDistance", txtLeftDis.Text.Trim());
            setting.WriteValue(fileName, "RightDistance", txtRightDis.Text.Trim());
            setting.WriteValue(fileName, "RowDistance", txtRowDistance.Text.Trim());
            setting.WriteValue(fileName, "ColDistance", txtColDistance.Text.Trim());
        }



    }
}
