/*
 * Builds a WinForms dialog over the active Revit document where the user picks, for an export,
 * which levels take part with what bottom and top offsets, and then either which model categories
 * or which duct and piping systems are included. The constructor collects levels, categories and
 * MEP systems and marks every entry as checked. It then fills a six-column level grid and one
 * shared check list, whose content depends on m_mode (0 shows categories, 1 shows systems).
 * Switching modes copies the check list into the matching state list before the other list is
 * shown, so both selections survive toggling. The last mode and the two offset strings are read
 * from a temp file at start and written back whenever the form closes; callers read the result
 * through the public getters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using Assist;

namespace MelsaNor.ExportNavisworks {
    //导出导航模型高度设置窗口
    public class ExportSettingForm : System.Windows.Forms.Form {
        //当前打开的doc
        private Document doc;
        //UI选择管理
        private Selection sel;
        //上次修改后的值
        private string lastValueStr;
        #region 界面变量
        //导出模式 0：按选择的标高 1：按选择的系统
        public int m_mode;
        //筛选参数
        private string m_bottomOffset;
        /// <summary>
        /// Like m_bottomOffset above, holds the last top-offset text that passed validation; the
        /// TextChanged handler restores it when new text is rejected, and WriteFile saves it.
        /// </summary>
        private string m_topOffset;
        //标高
        private List<Level> m_levels;
        //模型类别
        private List<Category> m_categories;
        //所有系统
        private List<MEPSystem> m_MEPSystems;
        //所有标高是否选中
        public List<bool> m_levelState;
        //所有模型类别是否选中
        public List<bool> m_categoryState;
        //所有系统是否选中
        public List<bool> m_systemState;
        //最小精度
        public const double _epsDouble = 0.000000001;
        //system各种控件组成部分
        private System.ComponentModel.IContainer components;
        private Button m_okBtn;
        private Button m_cancelBtn;
        /// <summary>
        /// Columns are fixed in this order: check, level name, bottom elevation, bottom offset, top
        /// elevation, top offset. Code throughout reads cells by index 0 to 5, so the column order
        /// must not change.
        /// </summary>
        private DataGridView m_dataGridView;
        private System.Windows.Forms.TextBox m_boffsetText;
        private DataGridViewCheckBoxColumn m_IsChoose;
        private DataGridViewTextBoxColumn m_FloorName;
        private DataGridViewTextBoxColumn m_BottomLevel;
        private DataGridViewTextBoxColumn m_BottomOffset;
        private DataGridViewTextBoxColumn m_TopLevel;
        private DataGridViewTextBoxColumn m_TopOffset;
        private RadioButton m_BtnByLevel;
        private RadioButton m_BtnBySystem;
        /// <summary>
        /// Shared by both modes: item i is m_categories[i] in mode 0 and m_MEPSystems[i] in mode 1,
        /// and the getters rely on that positional match.
        /// </summary>
        private CheckedListBox m_checkList;
        private Button m_selcetAllBtn;
        private Button m_InverseSelectBtn;
        /// <summary>
        /// Has no click handler; in a modal dialog its DialogResult of Yes closes the form with a
        /// result the caller can tell apart from OK.
        /// </summary>
        private Button m_allchangeBtn;
        private System.Windows.Forms.TextBox m_toffsetText;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Batch button that copies the two offset boxes into every grid row; the constructor and
        /// mode switches show it only in mode 1.
        /// </summary>
        private Button m_test;
        #endregion

        //锚点模型为导出对象
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportSettingForm(ExternalCommandData cmdData) {
            // One table string seeds the edit-undo value and both stored offsets, so validation
            // has a fallback before any text has been accepted.
            string defaultValue = StringTable.Strings.oGkDWTqK9Q(1914);
            lastValueStr = defaultValue;
            m_bottomOffset = defaultValue;
            m_topOffset = defaultValue;
            //初始化类变量
            this.doc = cmdData.Application.ActiveUIDocument.Document;
            this.sel = cmdData.Application.ActiveUIDocument.Selection;
            //初始化窗口
            InitializeComponent();
            //初始化标高 系统 类别列表
            m_levels = GetAllLevels(doc);
            m_categories = GetCategory(doc);
            m_MEPSystems = GetAllMEPSystems(doc);
            //初始复选框选中状态
            ConvertLevelToLevelInfo(m_levels);
            // Each state list is built after its source list and holds one true per entry.
            // SetLevelList, SetCheckList and SetSystemList index these lists by position, so they
            // must run after this step.
            ConvertCatgoryToUseCase(m_categories);
            ConvertMEPSystemsToUseCase(m_MEPSystems);

            //如果临时文件正常可打开 则初始化数据使用之上次使用的数据
            if (!FileCheck()) {
                //缺省导出按标高
                m_mode = 0;
                //缺省底部高度偏移量
                m_boffsetText.Text = defaultValue;
                // This branch also undoes any mode or offset that FileCheck assigned before a
                // later line failed to parse, for example a valid mode line followed by a
                // non-numeric offset.
                m_bottomOffset = m_boffsetText.Text;
                //缺省顶部高度偏移量
                m_toffsetText.Text = defaultValue;
                m_topOffset = m_toffsetText.Text;
            }
            //设置标高表
            SetLevelList(m_levels);
            //设置模式
            if (m_mode == 0) {
                //选中按标高
                m_BtnByLevel.Checked = true;
                //未选中按系统
                m_BtnBySystem.Checked = false;
                //改变复选项列表
                SetCheckList(m_categories);
                //隐藏一键设置
                m_test.Hide();
            } else if (1 == m_mode) {
                //选中按系统
                m_BtnBySystem.Checked = true;
                //未选中按标高
                m_BtnByLevel.Checked = false;
                //改变复选项列表
                SetSystemList(m_MEPSystems);
                //显示一键设置
                m_test.Show();
            }
        }
        //获取标高列表并按照标高高度从低到高排序
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Level> GetAllLevels(Document doc) {
            //考虑族为负值的情况
            return GetAllLevelWithinSpecifiedRange(doc, double.MinValue, double.MaxValue);
        }

        //获取类别列表
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Category> GetCategory(Document doc) {
            //收集当前视图的主题所有元素
            IList<Element> eles1 = new FilteredElementCollector(doc, doc.ActiveView.Id).OfClass(typeof(HostObject)).ToElements();
            // Host objects come only from the active view, while family instances come from the
            // whole document; categories from both sources are merged into one list.
            ICollection<Element> eles2 = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).ToElements();
            List<Category> cats1 = new List<Category>();
            //获取类别
            foreach (var v in eles1) {
                //平台好像有个BUG：如果元素未创建 则无法获取元素的类别
                if (v.IsPhaseCreatedValid(v.CreatedPhaseId) && !IsContainId(cats1, v.Category)) cats1.Add(v.Category);
            }
            // IsPhaseCreatedValid filters the elements first, and IsContainId keeps only the first
            // element seen for each category Id, so the result holds one entry per category.
            foreach (var v in eles2) {
                if (v.IsPhaseCreatedValid(v.CreatedPhaseId) && !IsContainId(cats1, v.Category)) cats1.Add(v.Category);
            }
            // The sorted order sets index i for the check list, m_categoryState and
            // GetNoSelectedCategories, so it must not change between filling the list and reading
            // it.
            cats1.Sort(new CategoryComparer());
            return cats1;
        }

        //过滤重复
        private bool IsContainId(List<Category> eles, Category cat) {
            // Linear scan that compares ElementId values, so building the list costs one pass over
            // the categories collected so far for each element.
            foreach (var v in eles) {
                if (v.Id == cat.Id) return true;
            }
            return false;
        }

        //获取管路系统
        private List<MEPSystem> GetAllMEPSystems(Document doc) {
            // Mechanical (duct) systems are added before piping systems, and that order becomes
            // each system's index in m_systemState and in the check list.
            ICollection<Element> dms = new FilteredElementCollector(doc).OfClass(typeof(MechanicalSystem)).ToElements();
            ICollection<Element> pms = new FilteredElementCollector(doc).OfClass(typeof(PipingSystem)).ToElements();
            List<MEPSystem> collectorsList = new List<MEPSystem>();
            foreach (var v in dms) {
                // The collector only returns these classes, and both derive from MEPSystem, so the
                // cast gives a system here.
                collectorsList.Add(v as MEPSystem);
            }
            foreach (var v in pms) {
                collectorsList.Add(v as MEPSystem);
            }
            return collectorsList;
        }

        //转化level组成label 将复选项选中状态置位
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConvertLevelToLevelInfo(List<Level> levels) {
            //checkbox初始为选中的状态
            m_levelState = new List<bool>();
            // Starts with every level checked; entry i pairs with levels[i] and with grid row i.
            for (int i = 0; i < levels.Count; i++) {
                m_levelState.Add(true);
            }
        }

        //转换类别列表
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConvertCatgoryToUseCase(List<Category> categories) {
            m_categoryState = new List<bool>();
            for (int i = 0; i < categories.Count; i++) {
                m_categoryState.Add(true);
            }
        }

        //转换管路系统
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConvertMEPSystemsToUseCase(List<MEPSystem> mepSystems) {
            m_systemState = new List<bool>();
            for (int i = 0; i < mepSystems.Count; i++) {
                m_systemState.Add(true);
            }
        }

        //根据获取的标高设置标高表状态
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetLevelList(List<Level> levels) {
            //每次都清空表 因为表的数量是由所选标高决定
            m_dataGridView.Rows.Clear();
            // Levels arrive sorted by LevelComparer. The top rule below takes the next entry as
            // the top, so it assumes ascending elevation.
            for (int i = 0; i < levels.Count; i++) {
                //表内第一列是复选列
                bool isChoose = m_levelState[i];
                //第二列是标高文字显示
                string floorName = levels[i].Name;
                //第三列是楼层的标高
                double currentLevelHeight = levels[i].Elevation;
                double topLevel;
                //如果是最后一层则最后一层顶标高是当前高度+4000毫米
                if (levels.Count - 1 == i) {
                    // Worked case: levels at 0, 3000 and 6000 mm give the ranges 0 to 3000, 3000
                    // to 6000 and 6000 to 10000 mm. Only the highest level gets the fixed extra
                    // 4000 mm.
                    topLevel = currentLevelHeight + AssistFunc.mmToFeet(4000);
                } else {
                    //不是最后一层的话
                    //底标高是当前高度
                    //顶标高是上一层的标高
                    topLevel = levels[i + 1].Elevation;
                }
                //将当前抽象为行内各参数并插入表中
                double btmOffset = 0;
                // Offsets always start at zero in the grid; the offset boxes change them only
                // through the batch button.
                double topOffset = 0;
                LevelInfo levelInfo = new LevelInfo(isChoose, floorName, currentLevelHeight, btmOffset, topLevel, topOffset);
                insertLevelRow(levelInfo);
            }
        }

        //根据获取的标高设置模型类别列表状态
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCheckList(List<Category> categories) {
            // Clearing first lets the same control switch between category names and system names.
            m_checkList.Items.Clear();
            foreach (var v in categories) {
                m_checkList.Items.Add(v.Name);
            }
            for (int i = 0; i < m_checkList.Items.Count; i++) {
                // m_categoryState needs at least as many entries as the list has items, which
                // holds because both are built from m_categories.
                m_checkList.SetItemChecked(i, m_categoryState[i]);
            }
        }

        //根据获取的系统设置列表状态
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSystemList(List<MEPSystem> mepSystems) {
            m_checkList.Items.Clear();
            foreach (var v in mepSystems) {
                m_checkList.Items.Add(v.Name);
            }
            for (int i = 0; i < m_checkList.Items.Count; i++) {
                // Same positional rule as SetCheckList, with m_systemState built from
                // m_MEPSystems.
                m_checkList.SetItemChecked(i, m_systemState[i]);
            }
        }

        //根据左参数组合列并插入到表
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void insertLevelRow(LevelInfo levelInfo) {
            // Cells are added in grid column order. Heights are shown in millimetres as
            // one-decimal text after feetToMM, and GetSelectedLevelInfo parses that text back.
            DataGridViewRow r = new DataGridViewRow();
            //设置背景颜色
            r.DefaultCellStyle.BackColor = m_dataGridView.BackgroundColor;
            //依次创建和添加表格单元格
            DataGridViewCheckBoxCell m_IsChooseCell = new DataGridViewCheckBoxCell();
            m_IsChooseCell.Value = levelInfo.m_Sel;
            // White marks the cells the user may edit (check and the two offsets); Gainsboro marks
            // the name and elevation cells, whose columns are read-only.
            m_IsChooseCell.Style.BackColor = System.Drawing.Color.White;
            r.Cells.Add(m_IsChooseCell);
            DataGridViewTextBoxCell m_FloorNameCell = new DataGridViewTextBoxCell();
            m_FloorNameCell.Value = levelInfo.m_FloorName;
            m_FloorNameCell.Style.BackColor = System.Drawing.Color.Gainsboro;
            r.Cells.Add(m_FloorNameCell);
            DataGridViewTextBoxCell m_BottomLevelCell = new DataGridViewTextBoxCell();
            m_BottomLevelCell.Value = AssistFunc.feetToMM(levelInfo.m_BottomElevation).ToString("0.0");
            m_BottomLevelCell.Style.BackColor = System.Drawing.Color.Gainsboro;
            r.Cells.Add(m_BottomLevelCell);
            DataGridViewTextBoxCell m_BottomOffsetCell = new DataGridViewTextBoxCell();
            m_BottomOffsetCell.Value = AssistFunc.feetToMM(levelInfo.m_BottomOffset).ToString("0.0");
            m_BottomOffsetCell.Style.BackColor = System.Drawing.Color.White;
            r.Cells.Add(m_BottomOffsetCell);
            DataGridViewTextBoxCell m_TopLevelCell = new DataGridViewTextBoxCell();
            m_TopLevelCell.Value = AssistFunc.feetToMM(levelInfo.m_TopElevation).ToString("0.0");
            m_TopLevelCell.Style.BackColor = System.Drawing.Color.Gainsboro;
            r.Cells.Add(m_TopLevelCell);
            DataGridViewTextBoxCell m_TopOffsetCell = new DataGridViewTextBoxCell();
            m_TopOffsetCell.Value = AssistFunc.feetToMM(levelInfo.m_TopOffset).ToString("0.0");
            m_TopOffsetCell.Style.BackColor = System.Drawing.Color.White;
            r.Cells.Add(m_TopOffsetCell);
            //将包含单元格的行添加到行集合
            m_dataGridView.Rows.Add(r);
        }

        //获取表格内被选择的标高
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<LevelInfo> GetSelectedLevelInfo() {
            List<LevelInfo> levelInfos = new List<LevelInfo>();
            //按行迭代表的行数
            for (int i = 0; i < m_dataGridView.Rows.Count; i++) {
                // Column 0 is read through ToString and Convert.ToBoolean, so it expects text such
                // as True or False.
                DataGridViewRow r = m_dataGridView.Rows[i];
                //如果是选中状态
                bool isChoose = Convert.ToBoolean(r.Cells[0].Value.ToString());
                //选择才能导出
                if (isChoose) {
                    //标高名称
                    string floorName = r.Cells[1].Value.ToString();
                    //记得将单位转换过来
                    //底标高
                    double btmLevel = AssistFunc.mmToFeet(Convert.ToDouble(r.Cells[2].Value.ToString()));
                    //底偏移
                    double btmOffset = AssistFunc.mmToFeet(Convert.ToDouble(r.Cells[3].Value.ToString()));
                    //顶标高
                    double topLevel = AssistFunc.mmToFeet(Convert.ToDouble(r.Cells[4].Value.ToString()));
                    //顶偏移
                    double topOffset = AssistFunc.mmToFeet(Convert.ToDouble(r.Cells[5].Value.ToString()));
                    //插入列表
                    LevelInfo info = new LevelInfo(isChoose, floorName, btmLevel, btmOffset, topLevel, topOffset);
                    // Only checked rows are returned, in grid order, and every height goes back
                    // through mmToFeet. Because the elevations are rebuilt from the grid text,
                    // they carry its one-decimal rounding.
                    levelInfos.Add(info);
                }
            }
            return levelInfos;
        }

        //获取复选列表内不导出的类别
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<ElementId> GetNoSelectedCategories() {
            // Returns the categories whose items are unchecked so they can be hidden. Item i maps
            // to m_categories[i], so the ids are meaningful only while the list shows categories
            // (mode 0).
            IList<ElementId> categories = new List<ElementId>();
            for (int i = 0; i < m_checkList.Items.Count; i++) {
                if (!m_checkList.GetItemChecked(i)) {
                    //如果列表状态是未选中 则收录至filter里 下面可将元素不可见
                    categories.Add(m_categories[i].Id);
                }
            }
            return categories;
        }

        //获取复选列表内想要导出的系统
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<MEPSystem> GetSelectedMEPSystems() {
            // Returns the checked systems by position; like the category getter, it relies on the
            // list showing systems (mode 1).
            List<MEPSystem> mepSystems = new List<MEPSystem>();
            for (int i = 0; i < m_checkList.Items.Count; i++) {
                if (m_checkList.GetItemChecked(i)) {
                    mepSystems.Add(m_MEPSystems[i]);
                }
            }
            return mepSystems;
        }
        #region 基础算法类
        //获取设定范围内的标高列表
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Level> GetAllLevelWithinSpecifiedRange(Document doc, double minEle, double maxEle) {
            //声明变量一个应接收的标高序列
            List<Level> levelList = new List<Level>();
            //提取当前模型中的所有标高 并筛选在范围内的标高
            ICollection<Element> oLevels = new FilteredElementCollector(doc).OfClass(typeof(Level)).ToElements();
            // Every Level in the document is tested; with the bounds passed by GetAllLevels, the
            // range test accepts all of them, including negative elevations.
            foreach (Element oLevel in oLevels) {
                Level l = oLevel as Level;
                //记录标高高程
                double ele = l.Elevation;
                //筛选合适标高
                if (ele >= minEle && ele <= maxEle) {
                    levelList.Add(l);
                }
            }
            //标高按照高度排序列表
            levelList.Sort(new LevelComparer());
            return levelList;
        }

        /// <summary>
        /// Runs on every keystroke and on every assignment from code. Valid text becomes the new
        /// m_bottomOffset; invalid text shows a message and puts the last valid text back, which
        /// runs this handler again with text that passes.
        /// </summary>
        private void tbNavisworksHeightLocalBtm_TextChanged(object sender, EventArgs e) {
            //如果当前文本框无文字则不检测
            if (1 == m_boffsetText.Text.Length && m_boffsetText.Text.CompareTo(StringTable.Strings.oGkDWTqK9Q(1928)) == 0) return;
            // After the early return for a one-character text equal to the table string, which
            // skips validation and leaves m_bottomOffset as it was, the allowed range is -4000 to
            // 4000. For example, 3999.5 is stored, while 4001 or letters are rejected.
            if (!IsValuedValue(m_boffsetText.Text, -4000, 4000)) {
                TaskDialog.Show(StringTable.Strings.oGkDWTqK9Q(1688), StringTable.Strings.oGkDWTqK9Q(1934));
                m_boffsetText.Text = m_bottomOffset;
            } else {
                m_bottomOffset = m_boffsetText.Text;
            }
        }

        //非空合法
        private void tbNavisworksHeightLocalTpm_TextChanged(object sender, EventArgs e) {
            //如果当前文本框无文字则不检测
            if (1 == m_toffsetText.Text.Length && m_toffsetText.Text.CompareTo(StringTable.Strings.oGkDWTqK9Q(1928)) == 0) return;
            // Same rule as the bottom box, applied to the top offset and m_topOffset.
            if (!IsValuedValue(m_toffsetText.Text, -4000, 4000)) {
                TaskDialog.Show(StringTable.Strings.oGkDWTqK9Q(1688), StringTable.Strings.oGkDWTqK9Q(1934));
                m_toffsetText.Text = m_topOffset;
                return;
            } else {
                m_topOffset = m_toffsetText.Text;
            }
        }

        //非空合法
        private bool IsValuedValue(string str, double min, double max) {
            double doubleValue = 0;
            try { doubleValue = Convert.ToDouble(str); if (IsLess(doubleValue, min)) return false; if (IsGreater(doubleValue, max)) return false; } catch (Exception ex) { ex.ToString(); return false; }
            return true;
        }

        //防止直接拿等号判断
        private bool IsLess(double left, double right) {
            double m = left - right;
            // True only when left is below right by more than _epsDouble, so a value within 1e-9
            // of the minimum still counts as equal and passes.
            return m < -_epsDouble;
        }

        //防止直接拿等号判断
        private bool IsGreater(double left, double right) {
            double m = left - right;
            // Mirror of IsLess: a value within 1e-9 above the maximum is still accepted.
            return m > _epsDouble;
        }
        #endregion
        #region 窗口关闭与临时数据操作
        //当窗口关闭时 保存当前界面的数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportSettingForm_FormClosing(object sender, FormClosingEventArgs e) {
            //记录本次按标高或是按系统状况
            WriteFile();
        }

        //检测按标高和按系统模式是否正常
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool FileCheck() {
            // WriteFile uses the same file name. The file holds three lines in this order: mode,
            // bottom offset text, top offset text.
            string tempfileName = Path.GetTempPath() + StringTable.Strings.oGkDWTqK9Q(1990);
            if (!File.Exists(tempfileName)) return false;
            FileStream fs = new FileStream(tempfileName, FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            sr.BaseStream.Seek(0, SeekOrigin.Begin);
            try {
                //导出方式
                string strValue = sr.ReadLine();
                // Any integer is accepted here; a value other than 0 or 1 matches neither mode
                // branch in the constructor, so the check list is left empty.
                m_mode = int.Parse(strValue);
                //底高度偏移量
                m_bottomOffset = sr.ReadLine();
                // The parsed value is thrown away; the call is there only so that non-numeric
                // text, or the null that ReadLine returns for a short file, throws and reaches the
                // catch.
                double.Parse(m_bottomOffset);
                // Assigning the box runs its TextChanged range check.
                m_boffsetText.Text = m_bottomOffset;
                //顶高度偏移量
                m_topOffset = sr.ReadLine();
                double.Parse(m_topOffset);
                m_toffsetText.Text = m_topOffset;
            } catch {
                // Any failure makes the constructor fall back to defaults, and the finally block
                // still closes the reader and the stream.
                return false;
            } finally {
                sr.Close();
                fs.Close();
            }
            return true;
        }

        //写文件保存用户最近一次操作环境 为下次打开提供文本参数
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteFile() {
            // FileMode.Create creates or truncates the file, so each close replaces the previously
            // saved settings.
            FileStream fs = new FileStream(Path.GetTempPath() + StringTable.Strings.oGkDWTqK9Q(1990), FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            //导出方式
            sw.WriteLine(m_mode);
            //底偏移量
            sw.WriteLine(m_bottomOffset);
            //顶偏移量
            sw.WriteLine(m_topOffset);
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        //按标高
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_BtnByLevel_Click(object sender, EventArgs e) {
            //如果按系统和按标高处于不同模式
            if (1 == m_mode) {
                // Acts only on a real mode change, so clicking the already selected option leaves
                // the list untouched. The current system checks must be saved before SetCheckList
                // replaces the items.
                m_mode = 0;
                //保存系统状态
                SaveStateBySystem();
                //重设模型类别列表至上次选中状态
                SetCheckList(m_categories);
                //隐藏一键批量按钮
                m_test.Hide();
            }
        }

        //按系统
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_BtnBySystem_Click(object sender, EventArgs e) {
            //如果按系统和按标高处于不同模式
            if (m_mode == 0) {
                // Mirror of the level handler: category checks are saved before system names
                // replace them.
                m_mode = 1;
                //保存类别状态
                SaveStateByCategories();
                //重设系统列表至上次选中状态
                SetSystemList(m_MEPSystems);
                //显示一键批量按钮
                m_test.Show();
            }
        }

        //全选框操作
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_selcetAllBtn_Click(object sender, EventArgs e) {
            for (int i = 0; i < m_checkList.Items.Count; i++) {
                // Acts on whatever the list currently shows, categories or systems.
                m_checkList.SetItemChecked(i, true);
            }
        }

        //反选框操作
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_InverseSelectBtn_Click(object sender, EventArgs e) {
            for (int i = 0; i < m_checkList.Items.Count; i++) {
                // Flips each item; for example, checked A and unchecked B become unchecked A and
                // checked B.
                m_checkList.SetItemChecked(i, !m_checkList.GetItemChecked(i));
            }
        }

        //通过系统选择元素
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<ElementId> GetElementsBySystem(MEPSystem mepSys) {
            // Collects ids from both the network set and the Elements set of a duct or piping
            // system. An element found in both sets appears twice, which Contains lookups
            // tolerate, and any other MEPSystem subtype gives an empty list.
            List<ElementId> elements = new List<ElementId>();
            MechanicalSystem dms = mepSys as MechanicalSystem;
            if (dms != null) {
                ElementSet third = dms.DuctNetwork;
                ElementSet second = dms.Elements;
                foreach (Element v in third) {
                    elements.Add(v.Id);
                }
                foreach (Element v in second) {
                    elements.Add(v.Id);
                }
            }
            PipingSystem pms = mepSys as PipingSystem;
            if (pms != null) {
                ElementSet third = pms.PipingNetwork;
                ElementSet second = pms.Elements;
                foreach (Element v in third) {
                    elements.Add(v.Id);
                }
                foreach (Element v in second) {
                    elements.Add(v.Id);
                }
            }
            return elements;
        }
        #endregion
        #region 切换状态记录
        //保存标高状态
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveStateByLevel() {
            // Rebuilds m_levelState from grid column 0 in row order, so a later SetLevelList call
            // would restore those checks.
            m_levelState.Clear();
            m_levelState = new List<bool>();
            for (int i = 0; i < m_dataGridView.Rows.Count; i++) {
                //复选是否选中
                bool isChoose = Convert.ToBoolean(m_dataGridView.Rows[i].Cells[0].Value.ToString());
                //第一列
                m_levelState.Add(isChoose);
            }
        }

        #endregion
        #region 按类别状态记录
        //保存类别状态
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveStateByCategories() {
            // Takes a snapshot of the check list while it shows categories; m_BtnBySystem_Click
            // calls it just before switching to systems.
            m_categoryState.Clear();
            m_categoryState = new List<bool>();
            for (int i = 0; i < m_checkList.Items.Count; i++) {
                //复选是否选中
                bool isChoose = m_checkList.GetItemChecked(i);
                m_categoryState.Add(isChoose);
            }
        }

        #endregion
        #region 按管路状态记录
        //保存系统状态
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveStateBySystem() {
            // Takes a snapshot of the check list while it shows systems; m_BtnByLevel_Click calls
            // it before categories replace them.
            m_systemState.Clear();
            m_systemState = new List<bool>();
            for (int i = 0; i < m_checkList.Items.Count; i++) {
                //复选是否选中
                bool isChoose = m_checkList.GetItemChecked(i);
                m_systemState.Add(isChoose);
            }
        }
        #endregion
        #region 通过元素的管路系统选择框内的管路系统
        //依据单个元素查找作为模型显示依据的系统
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSystemStateByElement(Element element) {
            // Checks every system whose element set contains the element and never unchecks any.
            // It indexes items by system position, so it assumes the list shows systems, and each
            // call rebuilds every system's element set.
            foreach (var v in m_MEPSystems) {
                if (GetElementsBySystem(v).Contains(element.Id)) {
                    //b 为list中元素的项数,从0开始
                    int b = m_MEPSystems.IndexOf(v);
                    m_checkList.SetItemChecked(b, true);
                }
            }
        }
        #endregion

        #region 窗口逻辑临近确认
        //键盘事件
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportSettingForm_KeyDown(object sender, KeyEventArgs e) {
            // KeyPreview is on, so Escape reaches the form even when a child control has focus;
            // Close then raises FormClosing, which saves the settings.
            if (e.KeyCode == Keys.Escape) {
                this.Close();
            }
        }

        //点击确定 检测当前表是否正确
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnOk_Click(object sender, EventArgs e) {
            // The OK button carries DialogResult.OK, so the form would close after this handler.
            // Setting DialogResult back to None keeps it open when no level row or no list item is
            // checked.
            bool success = false;
            //检测标高表中选中的标高是否大于0 
            for (int i = 0; i < m_dataGridView.Rows.Count; i++) {
                if (Convert.ToBoolean(m_dataGridView.Rows[i].Cells[0].Value.ToString())) {
                    success = true;
                    break;
                }
            }
            if (!success) {
                this.DialogResult = DialogResult.None;
                TaskDialog.Show(StringTable.Strings.oGkDWTqK9Q(1688), StringTable.Strings.oGkDWTqK9Q(2036));
                return;
            }
            //检测复选列表中是否至少选中一项
            success = false;
            for (int i = 0; i < m_checkList.Items.Count; i++) {
                if (m_checkList.GetItemChecked(i)) {
                    success = true;
                    break;
                }
            }
            if (!success) {
                // The message depends on the mode, because the list holds categories in mode 0 and
                // systems in mode 1.
                this.DialogResult = DialogResult.None;
                if (m_mode == 0) {
                    TaskDialog.Show(StringTable.Strings.oGkDWTqK9Q(1688), StringTable.Strings.oGkDWTqK9Q(2058));
                } else if (1 == m_mode) {
                    TaskDialog.Show(StringTable.Strings.oGkDWTqK9Q(1688), StringTable.Strings.oGkDWTqK9Q(2080));
                }
            }
        }
        #endregion
        #region dataview事件
        //处理单元格编辑前的事件 记录编辑前的单元格内容
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            //记录当前点击前的单元格内容
            lastValueStr = m_dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
        }

        //单元格数据变化后 若偏移值不合法则恢复为编辑前的值
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            int rowIndex = e.RowIndex;
            int columnIndex = e.ColumnIndex;
            // Header cells report index -1, hence the early return; changes in the check column
            // and the read-only columns pass through unchecked.
            if ((rowIndex < 0) || (columnIndex < 0)) return;
            //偏移量列 如果不合法则重新输入
            if (3 == columnIndex || 5 == columnIndex) {
                // A cleared cell holds null. Both null and out-of-range text revert to
                // lastValueStr from CellBeginEdit, and that write runs this handler again with the
                // old value; for example, typing 5000 over 0.0 brings back 0.0.
                if (m_dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null) {
                    TaskDialog.Show(StringTable.Strings.oGkDWTqK9Q(1688), StringTable.Strings.oGkDWTqK9Q(2102));
                    m_dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = lastValueStr;
                    return;
                }
                string str = m_dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                if (!IsValuedValue(str, -4000, 4000)) {
                    TaskDialog.Show(StringTable.Strings.oGkDWTqK9Q(1688), StringTable.Strings.oGkDWTqK9Q(1934));
                    m_dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = lastValueStr;
                    return;
                }
            }
        }

        //一键替换偏移值
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_test_Click(object sender, EventArgs e) {
            // Both boxes are parsed before the grid is touched, so a bad top value leaves every
            // row unchanged.
            double botOffset = 0;
            try {
                botOffset = Convert.ToDouble(m_boffsetText.Text);
            } catch {
                TaskDialog.Show(StringTable.Strings.oGkDWTqK9Q(1688), StringTable.Strings.oGkDWTqK9Q(2122));
                return;
            }
            double topOffset = 0;
            try {
                topOffset = Convert.ToDouble(m_toffsetText.Text);
            } catch {
                TaskDialog.Show(StringTable.Strings.oGkDWTqK9Q(1688), StringTable.Strings.oGkDWTqK9Q(2140));
                return;
            }
            foreach (DataGridViewRow v in m_dataGridView.Rows) {
                // Values are written as doubles, not text, and each write raises CellValueChanged,
                // which checks them against the same -4000 to 4000 range.
                v.Cells[3].Value = botOffset;
            }
            foreach (DataGridViewRow v in m_dataGridView.Rows) {
                v.Cells[5].Value = topOffset;
            }
        }
        #endregion
        //释放控件
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing) {
            // components is disposed only on an explicit dispose, then the base form releases its
            // controls.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        #region 窗口搭建
        //窗口及其控件事件
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSettingForm));
            this.m_okBtn = new System.Windows.Forms.Button();
            this.m_cancelBtn = new System.Windows.Forms.Button();
            this.m_dataGridView = new System.Windows.Forms.DataGridView();
            this.m_IsChoose = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.m_FloorName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_BottomLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_BottomOffset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_TopLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_TopOffset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_boffsetText = new System.Windows.Forms.TextBox();
            this.m_BtnByLevel = new System.Windows.Forms.RadioButton();
            this.m_BtnBySystem = new System.Windows.Forms.RadioButton();
            this.m_checkList = new System.Windows.Forms.CheckedListBox();
            this.m_selcetAllBtn = new System.Windows.Forms.Button();
            this.m_InverseSelectBtn = new System.Windows.Forms.Button();
            this.m_allchangeBtn = new System.Windows.Forms.Button();
            this.m_toffsetText = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_test = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_okBtn
            // 
            this.m_okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okBtn.Location = new System.Drawing.Point(563, 248);
            this.m_okBtn.Name = "m_okBtnAsmt3FseX5";
            this.m_okBtn.Size = new System.Drawing.Size(65, 23);
            this.m_okBtn.TabIndex = 0;
            this.m_okBtn.Text = "确定";
            this.m_okBtn.UseVisualStyleBackColor = true;
            this.m_okBtn.Click += new System.EventHandler(this.OnOk_Click);
            // 
            // m_cancelBtn
            // 
            this.m_cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelBtn.Location = new System.Drawing.Point(634, 248);
            this.m_cancelBtn.Name = "m_cancelBtnAsmt8rKMgb";
            this.m_cancelBtn.Size = new System.Drawing.Size(65, 23);
            this.m_cancelBtn.TabIndex = 1;
            this.m_cancelBtn.Text = "取消";
            this.m_cancelBtn.UseVisualStyleBackColor = true;
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AllowUserToAddRows = false;
            this.m_dataGridView.AllowUserToDeleteRows = false;
            this.m_dataGridView.AllowUserToResizeRows = false;
            this.m_dataGridView.BackgroundColor = System.Drawing.Color.White;
            this.m_dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.m_dataGridView.ColumnHeadersHeight = 20;
            this.m_dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_IsChoose,
            this.m_FloorName,
            this.m_BottomLevel,
            this.m_BottomOffset,
            this.m_TopLevel,
            this.m_TopOffset});
            this.m_dataGridView.GridColor = System.Drawing.Color.LightGray;
            this.m_dataGridView.Location = new System.Drawing.Point(296, 12);
            this.m_dataGridView.MultiSelect = false;
            this.m_dataGridView.Name = "m_dataGridViewAsmtwdDMCR";
            this.m_dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.m_dataGridView.RowHeadersVisible = false;
            this.m_dataGridView.RowHeadersWidth = 10;
            this.m_dataGridView.RowTemplate.Height = 18;
            this.m_dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dataGridView.Size = new System.Drawing.Size(403, 222);
            this.m_dataGridView.TabIndex = 32;
            this.m_dataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.m_dataGridView_CellBeginEdit);
            this.m_dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dataGridView_CellValueChanged);
            // 
            // m_IsChoose
            // 
            this.m_IsChoose.HeaderText = "";
            this.m_IsChoose.Name = "m_IsChooseAsmtaDgAx8";
            this.m_IsChoose.Width = 30;
            // 
            // m_FloorName
            // 
            this.m_FloorName.HeaderText = "标高";
            this.m_FloorName.Name = "m_FloorNameAsmtVZSGU1";
            this.m_FloorName.ReadOnly = true;
            this.m_FloorName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.m_FloorName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.m_FloorName.Width = 90;
            // 
            // m_BottomLevel
            // 
            this.m_BottomLevel.HeaderText = "底标高";
            this.m_BottomLevel.Name = "m_BottomLevelAsmttlbI8e";
            this.m_BottomLevel.ReadOnly = true;
            this.m_BottomLevel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.m_BottomLevel.Width = 70;
            // 
            // m_BottomOffset
            // 
            this.m_BottomOffset.HeaderText = "底偏移";
            this.m_BottomOffset.Name = "m_BottomOffsetAsmtvONytS";
            this.m_BottomOffset.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.m_BottomOffset.Width = 70;
            // 
            // m_TopLevel
            // 
            this.m_TopLevel.HeaderText = "顶标高";
            this.m_TopLevel.Name = "m_TopLevelAsmt87y3hU";
            this.m_TopLevel.ReadOnly = true;
            this.m_TopLevel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.m_TopLevel.Width = 70;
            // 
            // m_TopOffset
            // 
            this.m_TopOffset.HeaderText = "顶偏移";
            this.m_TopOffset.Name = "m_TopOffsetAsmtGZ8Sf1";
            this.m_TopOffset.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.m_TopOffset.Width = 70;
            // 
            // m_boffsetText
            // 
            this.m_boffsetText.Location = new System.Drawing.Point(347, 250);
            this.m_boffsetText.Name = "m_boffsetTextAsmtIrkEGN";
            this.m_boffsetText.Size = new System.Drawing.Size(41, 21);
            this.m_boffsetText.TabIndex = 34;
            this.m_boffsetText.Text = "0";
            this.m_boffsetText.TextChanged += new System.EventHandler(this.tbNavisworksHeightLocalBtm_TextChanged);
            // 
            // m_BtnByLevel
            // 
            this.m_BtnByLevel.AutoSize = true;
            this.m_BtnByLevel.Checked = true;
            this.m_BtnByLevel.Location = new System.Drawing.Point(17, 12);
            this.m_BtnByLevel.Name = "m_BtnByLevelAsmtNLD02d";
            this.m_BtnByLevel.Size = new System.Drawing.Size(83, 16);
            this.m_BtnByLevel.TabIndex = 37;
            this.m_BtnByLevel.TabStop = true;
            this.m_BtnByLevel.Text = "按标高导出";
            this.m_BtnByLevel.UseVisualStyleBackColor = true;
            this.m_BtnByLevel.Click += new System.EventHandler(this.m_BtnByLevel_Click);
            // 
            // m_BtnBySystem
            // 
            this.m_BtnBySystem.AutoSize = true;
            this.m_BtnBySystem.Location = new System.Drawing.Point(105, 12);
            this.m_BtnBySystem.Name = "m_BtnBySystemAsmtiz4q6W";
            this.m_BtnBySystem.Size = new System.Drawing.Size(83, 16);
            this.m_BtnBySystem.TabIndex = 38;
            this.m_BtnBySystem.Text = "按管路系统";
            this.m_BtnBySystem.UseVisualStyleBackColor = true;
            this.m_BtnBySystem.Click += new System.EventHandler(this.m_BtnBySystem_Click);
            // 
            // m_checkList
            // 
            this.m_checkList.CheckOnClick = true;
            this.m_checkList.FormattingEnabled = true;
            this.m_checkList.Location = new System.Drawing.Point(17, 38);
            this.m_checkList.Name = "m_checkListAsmt5jScbW";
            this.m_checkList.Size = new System.Drawing.Size(273, 196);
            this.m_checkList.TabIndex = 39;
            // 
            // m_selcetAllBtn
            // 
            this.m_selcetAllBtn.Location = new System.Drawing.Point(17, 248);
            this.m_selcetAllBtn.Name = "m_selcetAllBtnAsmthISFkQ";
            this.m_selcetAllBtn.Size = new System.Drawing.Size(75, 23);
            this.m_selcetAllBtn.TabIndex = 40;
            this.m_selcetAllBtn.Text = "全选";
            this.m_selcetAllBtn.UseVisualStyleBackColor = true;
            this.m_selcetAllBtn.Click += new System.EventHandler(this.m_selcetAllBtn_Click);
            // 
            // m_InverseSelectBtn
            // 
            this.m_InverseSelectBtn.Location = new System.Drawing.Point(98, 248);
            this.m_InverseSelectBtn.Name = "m_InverseSelectBtnAsmtNghTS4";
            this.m_InverseSelectBtn.Size = new System.Drawing.Size(75, 23);
            this.m_InverseSelectBtn.TabIndex = 41;
            this.m_InverseSelectBtn.Text = "反选";
            this.m_InverseSelectBtn.UseVisualStyleBackColor = true;
            this.m_InverseSelectBtn.Click += new System.EventHandler(this.m_InverseSelectBtn_Click);
            // 
            // m_allchangeBtn
            // 
            this.m_allchangeBtn.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.m_allchangeBtn.Location = new System.Drawing.Point(179, 248);
            this.m_allchangeBtn.Name = "m_allchangeBtnAsmtskTlL4";
            this.m_allchangeBtn.Size = new System.Drawing.Size(111, 23);
            this.m_allchangeBtn.TabIndex = 42;
            this.m_allchangeBtn.Text = "导出后修改模型";
            this.m_allchangeBtn.UseVisualStyleBackColor = true;
            // 
            // m_toffsetText
            // 
            this.m_toffsetText.Location = new System.Drawing.Point(444, 250);
            this.m_toffsetText.Name = "m_toffsetTextAsmtxEmmWP";
            this.m_toffsetText.Size = new System.Drawing.Size(41, 21);
            this.m_toffsetText.TabIndex = 43;
            this.m_toffsetText.Text = "0";
            this.m_toffsetText.TextChanged += new System.EventHandler(this.tbNavisworksHeightLocalTpm_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(296, 254);
            this.label1.Name = "label1Asmt5s5JW7";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 44;
            this.label1.Text = "底偏移：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(393, 254);
            this.label2.Name = "label2Asmtn6tT9g";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 45;
            this.label2.Text = "顶偏移：";
            // 
            // m_test
            // 
            this.m_test.Location = new System.Drawing.Point(492, 248);
            this.m_test.Name = "m_testAsmtocsQV9";
            this.m_test.Size = new System.Drawing.Size(65, 23);
            this.m_test.TabIndex = 46;
            this.m_test.Text = "一键设置";
            this.m_test.UseVisualStyleBackColor = true;
            this.m_test.Click += new System.EventHandler(this.m_test_Click);
            // 
            // ExportSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelBtn;
            this.ClientSize = new System.Drawing.Size(710, 283);
            this.Controls.Add(this.m_test);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_toffsetText);
            this.Controls.Add(this.m_allchangeBtn);
            this.Controls.Add(this.m_InverseSelectBtn);
            this.Controls.Add(this.m_selcetAllBtn);
            this.Controls.Add(this.m_checkList);
            this.Controls.Add(this.m_BtnBySystem);
            this.Controls.Add(this.m_BtnByLevel);
            this.Controls.Add(this.m_boffsetText);
            this.Controls.Add(this.m_dataGridView);
            this.Controls.Add(this.m_cancelBtn);
            this.Controls.Add(this.m_okBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportSettingFormAsmtgOMnIr";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "导出导航模型高度设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportSettingForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ExportSettingForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
