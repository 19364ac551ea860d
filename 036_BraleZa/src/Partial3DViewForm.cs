/*
 * Collects the settings for a local isolated 3D view in a Revit document and hands them to the
 * caller through read-only properties and two elevation methods, read after the dialog closes. On
 * load it gathers the document's levels sorted by elevation, fills both level combos with that
 * same list and restores the previous choices from a settings file in the temp folder. The three
 * radio buttons pick how the vertical range is found: from the active plan's level, from one
 * chosen level, or between two chosen levels. The per-mode helpers rearrange the combos and labels
 * whenever the mode changes. Closing with OK in two-level mode checks that the top is above the
 * bottom, and every close that isn't blocked writes the settings back to the file.
 */
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BraleZa
{
    /// <summary>
    /// 局部隔离三维视图
    /// </summary>
    public partial class Partial3DViewForm : Form
    {
        /// <summary>
        /// _cmdData is kept so the active view is read at the moment each method runs; _doc is the
        /// document whose levels fill the combos.
        /// </summary>
        ExternalCommandData _cmdData;
        Document _doc;

        #region 标高排序临时存放属性

        #region 构造函数
        /// <summary>
        /// Levels in ascending elevation, filled in Load and shared by both combos and the
        /// neighbour lookup, so a combo index is a position in this list.
        /// </summary>
        List<Level> _levels = new List<Level>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData"></param>
        public Partial3DViewForm(ExternalCommandData cmdData)
        {
            // Needs an active UI document at construction; its document is captured once here.
            InitializeComponent();
            _cmdData = cmdData;
            _doc = _cmdData.Application.ActiveUIDocument.Document;
        }

        #endregion

        #region 公共属性
        /// <summary>
        /// 框选
        /// </summary>
        public bool ShowSectionBox { get { return chkSectionBox.Checked; } }


        /// <summary>
        /// 显示网格
        /// </summary>
        public bool Show3DGird { get { return chkShowGrid.Checked; } }

        /// <summary>
        /// 名称前缀
        /// </summary>
        public bool Temp3dViewNameSetting { get { return chkNamePrefix.Checked; } }

        /// <summary>
        /// 详细程度
        /// </summary>
        public ViewDetailLevel DetailLevel
        {
            get
            {
                // Any index other than 1 or 2, including -1 when nothing is selected, gives
                // Coarse.
                var level = ViewDetailLevel.Coarse;

                if (cmbDetailLevel.SelectedIndex == 1)
                {
                    level = ViewDetailLevel.Medium;
                }
                else if (cmbDetailLevel.SelectedIndex == 2)
                {
                    level = ViewDetailLevel.Fine;
                }

                return level;
            }
        }

        /// <summary>
        /// 显示样式
        /// </summary>
        public DisplayStyle ViewDisplayStyle
        {
            get
            {
                var dispalytStyle = DisplayStyle.Wireframe;

                // Indices follow the five designer items in order; an index outside 0–4 keeps
                // Wireframe.
                switch (cmbDisplayStyle.SelectedIndex)
                {
                    case 0:
                        dispalytStyle = DisplayStyle.Wireframe;
                        break;
                    case 1:
                        dispalytStyle = DisplayStyle.HLR;
                        break;
                    case 2:
                        dispalytStyle = DisplayStyle.ShadingWithEdges;
                        break;
                    case 3:
                        dispalytStyle = DisplayStyle.FlatColors;
                        break;
                    case 4:
                        dispalytStyle = DisplayStyle.Realistic;
                        break;
                }

                return dispalytStyle;
            }
        }


        #endregion

        #region 公共方法
        /// <summary>
        /// 获取上标高
        /// </summary>
        /// <returns></returns>
        public double TopElevation()
        {
            // In view and one-level modes the top is the next level above the chosen one. For
            // sorted levels at 0, 3000 and 6000 mm with the plan on the first, the range runs from
            // the first level up to the second. In two-level mode the top combo's level is used as
            // is.
            Level level = null;
            if (rdoViewLevel.Checked)
            {
                // Expects the active view to be a plan, whose GenLevel is its associated level.
                var vp = _cmdData.Application.ActiveUIDocument.ActiveView as ViewPlan;
                level = _isTopOrBottomLevelIsLastorFirst(vp.GenLevel, false);
            }
            else if (rdoOneLevel.Checked)
            {
                var lev = cmbTopLevel.SelectedItem as Level;
                level = _isTopOrBottomLevelIsLastorFirst(lev, false);
            }
            else
            {
                level = cmbTopLevel.SelectedItem as Level;
            }
            var levelV = level.Elevation;
            // The offset text holds whole millimetres, already checked by the Validating handler,
            // and is converted to feet before it is added to the elevation.
            var offset = Convert.ToInt32(txtTopOffset.Text);
            return levelV + AssistFunc.mmToFeet(offset);
        }

        /// <summary>
        /// 获取下标高
        /// </summary>
        /// <returns></returns>
        public double BottomElevation()
        {
            Level level = null;
            // The bottom is the chosen level itself, with no neighbour lookup. In one-level mode
            // it comes from the top combo because the bottom combo is hidden.
            if (rdoViewLevel.Checked)
            {
                level = (_cmdData.Application.ActiveUIDocument.ActiveView as ViewPlan).GenLevel;
            }
            else if (rdoOneLevel.Checked)
            {
                level = cmbTopLevel.SelectedItem as Level;
            }
            else
            {
                level = cmbBottomLevel.SelectedItem as Level;
            }
            var levelV = level.Elevation;
            var offset = Convert.ToInt32(txtBottomOffset.Text);
            return levelV + AssistFunc.mmToFeet(offset);
        }
        #endregion

        #region 私有函数
        /// <summary>
        /// 获取按高程排序后的相邻标高
        /// isTop 为真时取下方一个标高，否则取上方一个标高；已在首尾时返回原标高
        /// </summary>
        /// <param name="lev"></param>
        /// <returns></returns>
        Level _isTopOrBottomLevelIsLastorFirst(Level lev, bool isTop = true)
        {
            List<Level> sortLevels = _levels;
            try
            {
                // Levels are matched by Name, so the first level with that name wins. If none
                // matches, index is -1, and with isTop false the lowest level is returned. Any
                // exception is swallowed and the given level is returned unchanged.
                int index = sortLevels.FindIndex(m => m.Name == lev.Name);
                if (isTop && index > 0)
                {
                    lev = sortLevels[index - 1];
                }
                else if (!isTop && index < sortLevels.Count - 1)
                {
                    lev = sortLevels[index + 1];
                }
            }
            catch { }
            return lev;
        }

        /// <summary>
        /// 窗口加载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Partial3DViewForm_Load(object sender, EventArgs e)
        {
            // Both combos get the same sorted array, so a lower SelectedIndex always means a lower
            // or equal elevation. Settings are read after filling so that restored selections have
            // items to point at.
            _levels = _getSortedLevels(_doc);
            cmbBottomLevel.DisplayMember = "Name";
            cmbBottomLevel.Items.AddRange(_levels.ToArray());
            cmbTopLevel.DisplayMember = "Name";
            cmbTopLevel.Items.AddRange(_levels.ToArray());
            _readSettings();
        }

        /// <summary>
        /// 检查上下标高值
        /// 检查偏移值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Partial3DViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Validation runs only for OK in two-level mode. Any other close, Cancel included,
            // goes straight to saving the settings.
            if (this.DialogResult == DialogResult.OK && rdoTwoLevels.Checked == true)
            {
                // Comparing indices works because both combos hold the same ascending list.
                if (cmbTopLevel.SelectedIndex < cmbBottomLevel.SelectedIndex)
                {
                    MessageBox.Show("上标高必须大于下标高！", "提示");
                    e.Cancel = true;
                    return;
                }
                // Rejects a top that, after offsets, is not above the bottom by more than the
                // tolerance. Examples are the same level with offsets 0 and 0, or the same level
                // with a top offset of -500 against a bottom offset of 0.
                if (_isDoubleValue(this.TopElevation(), this.BottomElevation()))
                {
                    MessageBox.Show("上下标高一致,无法创建隔离！", "提示");
                    e.Cancel = true;
                    return;
                }
            }
            _saveSetting();
        }

        bool _isDoubleValue(double a, double b)
        {
            // True whenever a does not exceed b by more than 1e-9, so a below b also counts.
            return !(a - b > 1e-9);
        }

        private void txtBottomOffset_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Empty or non-integer text such as "12.5" fails. The box then keeps focus until a
                // whole number is entered.
                int.Parse(txtBottomOffset.Text);
            }
            catch (FormatException)
            {
                MessageBox.Show("输入格式不是int类型", "提示");
                e.Cancel = true;
            }
        }

        private void txtTopOffset_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                int.Parse(txtTopOffset.Text);
            }
            catch (FormatException)
            {
                MessageBox.Show("输入格式不是int类型", "提示");
                e.Cancel = true;
            }
        }

        List<Level> _getSortedLevels(Document doc)
        {
            var fliterLevelCollector = new FilteredElementCollector(doc);
            // Collects every Level element in the document.
            var levels = fliterLevelCollector.OfClass(typeof(Level)).Cast<Level>().ToList();
            levels.Sort(new LevelSort());
            return levels;
        }
        private class LevelSort : IComparer<Level>
        {
            public int Compare(Level x, Level y)
            {
                // Ascending elevation; levels at equal elevation may come out in either order.
                return x.Elevation.CompareTo(y.Elevation);
            }
        }

        void _readSettings()
        {
            // The file holds ten lines in the fixed order written by _saveSetting, and each value
            // must be read back in the same position.
            string file = Path.GetTempPath() + "SeltetiaPartial3DSettings.tsv";
            if (!File.Exists(file))
            {
                // With no settings file the defaults are view-level mode, zero offsets, name
                // prefix on and a coarse wireframe view.
                rdoViewLevel.Checked = true;
                rdoOneLevel.Checked = false;
                rdoTwoLevels.Checked = false;
                lblTopLevel.Text = "使用视图标高";
                _setSelectedLevel();
                lblBottomLevel.Visible = false;
                cmbBottomLevel.Visible = false;
                txtTopOffset.Text = "0";
                txtBottomOffset.Text = "0";
                chkSectionBox.Checked = false;
                chkNamePrefix.Checked = true;
                chkShowGrid.Checked = false;
                cmbDetailLevel.SelectedIndex = 0;
                cmbDisplayStyle.SelectedIndex = 0;
            }
            else
            {
                var fs = new FileStream(file, FileMode.Open);
                var sr = new StreamReader(fs);
                sr.BaseStream.Seek(0, SeekOrigin.Begin);

                // Setting Checked also fires the CheckedChanged handlers, and the explicit calls
                // apply the same layout for whichever mode was saved. Only the mode is stored, not
                // the chosen levels, so two-level mode reopens spanning the lowest to the highest
                // level.
                rdoViewLevel.Checked = Convert.ToBoolean(sr.ReadLine());
                if (rdoViewLevel.Checked)
                {
                    _viewLevelRecording();
                }
                rdoOneLevel.Checked = Convert.ToBoolean(sr.ReadLine());
                if (rdoOneLevel.Checked)
                {
                    _levelOneRecording();
                }
                rdoTwoLevels.Checked = Convert.ToBoolean(sr.ReadLine());
                if (rdoTwoLevels.Checked)
                {
                    _levelTowRecording();
                }
                chkSectionBox.Checked = Convert.ToBoolean(sr.ReadLine());
                chkNamePrefix.Checked = Convert.ToBoolean(sr.ReadLine());
                txtTopOffset.Text = sr.ReadLine();
                txtBottomOffset.Text = sr.ReadLine();
                cmbDetailLevel.SelectedIndex = Convert.ToInt32(sr.ReadLine());
                cmbDisplayStyle.SelectedIndex = Convert.ToInt32(sr.ReadLine());
                try
                {
                    // A missing last line reads as null, which Convert.ToBoolean turns into false.
                    // Text that isn't a boolean is caught here.
                    chkShowGrid.Checked = Convert.ToBoolean(sr.ReadLine());
                }
                catch
                {
                    sr.Close();
                    fs.Close();
                }
                sr.Close();
                fs.Close();
            }
        }

        void _setSelectedLevel()
        {
            // Selects the top-combo item whose name equals the active plan's level. With no match
            // the selection is left as it was.
            var vp = _cmdData.Application.ActiveUIDocument.ActiveView as ViewPlan;
            int i = 0;
            foreach (var item in cmbTopLevel.Items)
            {
                var level = item as Level;
                if (level.Name == vp.GenLevel.Name)
                {
                    cmbTopLevel.SelectedIndex = i;
                    break;
                }
                i++;
            }
        }

        void _saveSetting()
        {
            // FileMode.Create replaces any earlier file. Booleans are written as True or False,
            // which Convert.ToBoolean reads back.
            var fs = new FileStream(Path.GetTempPath() + "SeltetiaPartial3DSettings.tsv", FileMode.Create);
            var sw = new StreamWriter(fs);

            //开始写入
            sw.WriteLine(rdoViewLevel.Checked);
            sw.WriteLine(rdoOneLevel.Checked);
            sw.WriteLine(rdoTwoLevels.Checked);
            sw.WriteLine(chkSectionBox.Checked);
            sw.WriteLine(chkNamePrefix.Checked);
            sw.WriteLine(txtTopOffset.Text);
            sw.WriteLine(txtBottomOffset.Text);
            sw.WriteLine(cmbDetailLevel.SelectedIndex);
            sw.WriteLine(cmbDisplayStyle.SelectedIndex);
            sw.WriteLine(chkShowGrid.Checked);

            //清空缓冲区
            sw.Flush();
            //关闭流
            sw.Close();
            fs.Close();
        }


        /// <summary>
        /// Each radio handler acts only when its button becomes checked; the unchecking events that
        /// follow do nothing.
        /// </summary>
        void rdoViewLevel_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoViewLevel.Checked)
            {
                _viewLevelRecording();
            }
        }

        void rdoOneLevel_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoOneLevel.Checked) { _levelOneRecording(); }
        }

        void rdoTwoLevels_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoTwoLevels.Checked) { _levelTowRecording(); }
        }

        /// <summary>
        /// Shows the view's level in the top combo but disables it, since the elevation methods
        /// read the view's level directly in this mode.
        /// </summary>
        void _viewLevelRecording()
        {
            rdoOneLevel.Checked = false;
            rdoTwoLevels.Checked = false;
            lblTopLevel.Text = "使用视图标高";
            _setSelectedLevel();
            cmbTopLevel.Enabled = false;
            lblBottomLevel.Visible = false;
            cmbBottomLevel.Visible = false;
        }

        /// <summary>
        /// The top combo is preselected to the active plan's level and left editable. The bottom
        /// combo is hidden because BottomElevation uses the top combo in this mode.
        /// </summary>
        void _levelOneRecording()
        {
            rdoViewLevel.Checked = false;
            rdoTwoLevels.Checked = false;
            lblTopLevel.Text = "使用高层标高";
            cmbTopLevel.Enabled = true;
            _setSelectedLevel();
            lblBottomLevel.Visible = false;
            cmbBottomLevel.Visible = false;

        }

        /// <summary>
        /// Defaults to the full span, with the top on the last (highest) item and the bottom on the
        /// first (lowest). Both combos hold the same list, so the bottom combo's count fits the top
        /// combo too.
        /// </summary>
        void _levelTowRecording()
        {
            rdoViewLevel.Checked = false;
            rdoOneLevel.Checked = false;
            lblTopLevel.Text = "使用偏移标高";
            cmbTopLevel.Enabled = true;
            cmbTopLevel.SelectedIndex = cmbBottomLevel.Items.Count - 1;
            lblBottomLevel.Visible = true;
            cmbBottomLevel.Visible = true;
            lblBottomLevel.Text = "底标高：";
            cmbBottomLevel.SelectedIndex = 0;
        }
        #endregion
        #endregion
    }
}
