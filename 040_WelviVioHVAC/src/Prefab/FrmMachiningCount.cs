/*
 * Dialog that lets the user tick the flow systems to count and choose between pipe and duct items,
 * then hands the choice back as grouped data. The constructor builds the controls, stores the
 * MachiningGroupData and restores the saved radio and check-box state. On Load the left grid is
 * filled from FormData, keeping only systems that have items of the chosen type. Selecting a left
 * row fills the right grid with per-key counts, and a radio switch rebuilds both grids. After OK
 * the caller reads GetOutputExcelData, IsPipe and IsOpenExcel; m_IsFirst holds off grid refreshes
 * until Load has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.HVAC.Prefab.MachiningCount;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;

namespace WelviVio.HVAC.Prefab
{
    public class FrmMachiningCount : Form
    {
        /// <summary>
        /// Read-only source for both grids and the output. FormData maps a system name to keyed
        /// item lists and drives the grids. ExcelData maps the pipe or duct key literal to keyed
        /// item lists and drives GetOutputExcelData.
        /// </summary>
        private MachiningGroupData m_MachGrpData;
        /// <summary>
        /// True from the constructor until the end of OnFrmLoad. While it is set, ShowFlowOutlets()
        /// and LoadFlowSystemView return at once. So CheckedChanged events raised while settings
        /// are applied, and selection events raised while Load adds rows, do not rebuild the grids
        /// early.
        /// </summary>
        private bool m_IsFirst;

        public FrmMachiningCount(MachiningGroupData machGrpData)
        {
            // Set before InitForm and GetUserSetting, because setting a radio's Checked state
            // there can already raise handlers that test this flag.
            m_IsFirst = true;

            // Must run before GetUserSetting, which reads the controls' Name values and writes
            // their Checked state.
            this.InitForm();

            this.Icon = Resource.WelviVioIcon;

            this.m_MachGrpData = machGrpData;

            // The settings section is this.Name, which InitForm has just set to
            // "FrmMachiningCount", so reads and writes share one section.
            this.m_Setting = new HVACUserSetting();
            // Saved values override the InitForm defaults (pipe checked, open file checked). A
            // missing or empty value leaves the default in place.
            this.GetUserSetting();
        }

        /// <summary>
        ///     处理按ESC时关闭窗口
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const Int32 WM_KEYDOWN = 0x100;
            const Int32 WM_SYSKEYDOWN = 0x104;

            // Only key-down and system-key-down messages are looked at, and only Escape acts.
            // Returning false on every path passes each key, Escape included, on to normal
            // processing.
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                if (keyData == Keys.Escape) Close();
            }
            return false;
        }

        /// <summary>
        ///     风管是否有数据
        /// </summary>
        /// <param name="dicMachData"></param>
        /// <returns></returns>
        public bool HasDuctData(Dictionary<string, List<MachiningData>> dicMachData)
        {
            // Returns at the first duct item found. An empty dictionary, or one whose lists are
            // all empty, gives false.
            foreach (KeyValuePair<string, List<MachiningData>> kvp in dicMachData)
            {
                foreach (MachiningData machData in kvp.Value)
                {
                    if (machData.IsDuct) return true;
                }
            }
            return false;
        }

        /// <summary>
        ///     水管是否有数据
        /// </summary>
        /// <param name="dicMachData"></param>
        /// <returns></returns>
        public bool HasPipeData(Dictionary<string, List<MachiningData>> dicMachData)
        {
            // Same scan as HasDuctData but on IsPipe. An item's duct flag plays no part here.
            foreach (KeyValuePair<string, List<MachiningData>> kvp in dicMachData)
            {
                foreach (MachiningData machData in kvp.Value)
                {
                    if (machData.IsPipe) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs once when the form loads, after the constructor has applied the saved settings.
        /// </summary>
        private void OnFrmLoad(object sender, EventArgs e)
        {
            // When ExcelData holds exactly one type key, the radio is forced to match it and the
            // saved choice is overridden. For example, with only the duct key present, rbtnDuct
            // becomes checked. With zero or two keys the saved or default choice stays. Setting
            // Checked here raises CheckedChanged, but m_IsFirst is still true, so this loop does
            // the only filling.
            if (m_MachGrpData.ExcelData.Keys.Count == 1)
            {
                if (m_MachGrpData.ExcelData.ContainsKey("管道"))
                {
                    rbtnPipe.Checked = true;
                }
                else if (m_MachGrpData.ExcelData.ContainsKey("风管"))
                {
                    rbtnDuct.Checked = true;
                }
            }
            // Each system becomes a row with a ticked check cell and its name. The row is added
            // only if the system has items of the selected type. If neither radio is checked, no
            // row is added at all.
            foreach (KeyValuePair<string, Dictionary<string, List<MachiningData>>> kvp in m_MachGrpData.FormData)
            {
                DataGridViewRow dgvRow = new DataGridViewRow();
                //勾选
                DataGridViewCheckBoxCell cbCell = new DataGridViewCheckBoxCell();
                cbCell.Value = true;
                dgvRow.Cells.Add(cbCell);
                //水系统名称
                DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                nameCell.Value = kvp.Key;
                dgvRow.Cells.Add(nameCell);
                //水路径
                if (rbtnPipe.Checked)
                {
                    if (this.HasPipeData(kvp.Value)) dgvFlowSystem.Rows.Add(dgvRow);
                }
                else if (rbtnDuct.Checked)
                {
                    if (this.HasDuctData(kvp.Value)) dgvFlowSystem.Rows.Add(dgvRow);
                }
            }
            // Cleared only after the rows exist, so the selection toggle below is the first event
            // that really fills the right grid.
            m_IsFirst = false;
            // Drops the grid's new-row line, so loops over Rows, the Cells[0] bool casts and the
            // index-based row removal see only real system rows.
            dgvFlowSystem.AllowUserToAddRows = false;
            dgvMachCount.AllowUserToAddRows = false;

            //默认选中第一个管系
            if (dgvFlowSystem.Rows.Count > 0)
            {
                // Turning the first row's selection off and then on raises SelectionChanged even
                // if adding the row had already selected it. This makes ShowFlowOutlets run for
                // the first system.
                dgvFlowSystem.Rows[0].Selected = false;
                dgvFlowSystem.Rows[0].Selected = true;
            }
        }

        /// <summary>
        /// The name column is read-only, so this follows edits of the check column. It keeps the
        /// new-row line hidden after such an edit.
        /// </summary>
        private void OnFlowSystemEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            dgvFlowSystem.AllowUserToAddRows = false;
        }

        /// <summary>
        ///     把一个水系统中每种水路径的数目显示在右侧的框中
        /// </summary>
        /// <param name="systemName"></param>
        private void ShowFlowOutlets(string systemName)
        {
            // An unknown system name adds nothing, leaving the right grid as the caller cleared
            // it.
            if (!m_MachGrpData.FormData.ContainsKey(systemName)) return;

            // Each inner key yields at most one row in the right grid.
            foreach (KeyValuePair<string, List<MachiningData>> kvp in m_MachGrpData.FormData[systemName])
            {
                int count = 0;
                string prefix = null;
                string indication = null;
                // In pipe mode duct items are skipped; in duct mode pipe items are skipped. With
                // neither radio checked every item is counted.
                foreach (MachiningData machData in kvp.Value)
                {
                    if (rbtnPipe.Checked)
                    {
                        if (machData.IsDuct) continue;
                    }
                    else
                    {
                        if (rbtnDuct.Checked)
                        {
                            if (machData.IsPipe) continue;
                        }
                    }

                    // The number and display text come from the first counted item whose value is
                    // non-empty; later items only raise the count. For example, three pipe items
                    // whose first Number is "5" give the row "5", its text, "3".
                    if (string.IsNullOrEmpty(prefix))
                    {
                        prefix = machData.Number;
                    }
                    if (string.IsNullOrEmpty(indication))
                    {
                        indication = machData.ShowText;
                    }
                    count++;
                }

                // A key with no item of the chosen type produces no row.
                if (count != 0)
                {
                    DataGridViewRow dgvRow = new DataGridViewRow();
                    //编号
                    DataGridViewTextBoxCell prefixCell = new DataGridViewTextBoxCell();
                    prefixCell.Value = prefix;              
                    //名称
                    DataGridViewTextBoxCell indicationCell = new DataGridViewTextBoxCell();
                    indicationCell.Value = indication;
                    //数量
                    DataGridViewTextBoxCell countCell = new DataGridViewTextBoxCell();
                    countCell.Value = count.ToString();

                    dgvRow.Cells.Add(prefixCell);
                    dgvRow.Cells.Add(indicationCell);
                    dgvRow.Cells.Add(countCell);

                    dgvMachCount.Rows.Add(dgvRow);

                    dgvMachCount.EndEdit();
                }
            }

            //排序
            dgvMachCount.Sort(new PipeConnectOperation.RowNumberComparer());
        }


        /// <summary>
        /// Every selection change in the left grid rebuilds the right grid for the current row.
        /// </summary>
        private void OnFlowSystemSelectChanged(object sender, EventArgs e)
        {
            this.ShowFlowOutlets();
        }

        /// <summary>
        ///     选中某个水系统时，把水系统包含的水路径显示在右侧的框中
        /// </summary>
        private void ShowFlowOutlets()
        {
            // Skipped until OnFrmLoad finishes, so the left grid is complete before any counts are
            // shown.
            if (m_IsFirst) return;

            //清空
            this.ClearGridView(dgvMachCount);

            // Whatever it is while rows are added, the right grid ends with the new-row line
            // turned off.
            dgvMachCount.AllowUserToAddRows = true;

            // With no system rows the right grid stays empty. Otherwise the name is read from
            // column 1 of the current row, the name cell both grid builders add second.
            if (dgvFlowSystem.RowCount > 0)
            {
                //把选中的水系统包含的水路径显示在右侧
                string systemName = dgvFlowSystem.CurrentRow.Cells[1].Value.ToString();

                this.ShowFlowOutlets(systemName);
            }

            dgvMachCount.AllowUserToAddRows = false;
        }


        /// <summary>
        ///     管系表筛选条件发生变化
        /// </summary>
        private void LoadFlowSystemView()
        {
            // Rebuilds the left grid the same way OnFrmLoad does. Every check mark is reset to
            // ticked, so earlier unticks are lost. Both callers call ShowFlowOutlets() right
            // after, so the right grid matches the rebuilt list.
            if (m_IsFirst) return;

            //清空
            this.ClearGridView(dgvFlowSystem);

            // Keeps the new-row line off before rows are added, as in OnFrmLoad.
            dgvFlowSystem.AllowUserToAddRows = false;

            foreach (KeyValuePair<string, Dictionary<string, List<MachiningData>>> kvp in m_MachGrpData.FormData)
            {
                DataGridViewRow dgvRow = new DataGridViewRow();
                //勾选
                DataGridViewCheckBoxCell cbCell = new DataGridViewCheckBoxCell();
                cbCell.Value = true;
                dgvRow.Cells.Add(cbCell);
                //管系名称
                DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                nameCell.Value = kvp.Key;
                dgvRow.Cells.Add(nameCell);
                //水路径筛选
                if (rbtnPipe.Checked)
                {
                    if (this.HasPipeData(kvp.Value)) dgvFlowSystem.Rows.Add(dgvRow);
                }
                else if (rbtnDuct.Checked)
                {
                    if (this.HasDuctData(kvp.Value)) dgvFlowSystem.Rows.Add(dgvRow);
                }
            }

            dgvFlowSystem.AllowUserToAddRows = false;
        }

        /// <summary>
        /// Removes rows from last to first, so each index still points at a row when it is removed.
        /// Callers keep AllowUserToAddRows false while clearing, because the grid's new-row line
        /// cannot be removed.
        /// </summary>
        private void ClearGridView(DataGridView dgv)
        {
            for (int i = dgv.RowCount - 1; i > -1; i--)
            {
                dgv.Rows.RemoveAt(i);
            }
        }

        /// <summary>
        ///     全不选按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvSysAnChk_OnClick(object sender, EventArgs e)
        {
            // Unticks every listed system. Invalidating column 0 repaints the check boxes. The
            // right grid is not touched.
            foreach (DataGridViewRow dgvRow in dgvFlowSystem.Rows)
            {
                dgvRow.Cells[0].Value = false;
            }
            dgvFlowSystem.InvalidateColumn(0);
        }

        /// <summary>
        ///     全选按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvSysAllChk_OnClick(object sender, EventArgs e)
        {
            // Ticks every listed system, mirroring the untick handler.
            foreach (DataGridViewRow dgvRow in dgvFlowSystem.Rows)
            {
                dgvRow.Cells[0].Value = true;
            }
            dgvFlowSystem.InvalidateColumn(0);
        }

        /// <summary>
        /// CheckedChanged fires on both the radio losing its check and the one gaining it. Testing
        /// Checked means only the newly checked radio's handler rebuilds, so a switch rebuilds
        /// once.
        /// </summary>
        private void OnOnlyShowPipeChanged(object sender, EventArgs e)
        {
            if (rbtnPipe.Checked)
            {
                this.LoadFlowSystemView();
                this.ShowFlowOutlets();
            }
        }

        /// <summary>
        /// Duct counterpart of OnOnlyShowPipeChanged, with the same once-per-switch rule.
        /// </summary>
        private void OnOnlyShowDuctChanged(object sender, EventArgs e)
        {
            if (rbtnDuct.Checked)
            {
                this.LoadFlowSystemView();
                this.ShowFlowOutlets();
            }
        }

        /// <summary>
        /// Runs on every close, whether by OK, Cancel or Escape, so the last radio and check-box
        /// state is always remembered.
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            this.SetUserSetting();
        }

        /// <summary>
        ///     记忆用户配置
        /// </summary>
        private void SetUserSetting()
        {
            // Each value is stored under the form's Name as section and the control's Name as key.
            // The value is bool.ToString, i.e. "True" or "False".
            m_Setting.WriteValue(this.Name, rbtnPipe.Name, rbtnPipe.Checked.ToString());
            m_Setting.WriteValue(this.Name, rbtnDuct.Name, rbtnDuct.Checked.ToString());
            m_Setting.WriteValue(this.Name, chbOpenExcel.Name, chbOpenExcel.Checked.ToString());
        }

        /// <summary>
        ///     获取
        /// </summary>
        private void GetUserSetting()
        {
            // Each value is compared with true.ToString(). Any other non-empty string unchecks the
            // control, and an empty one leaves it unchanged.
            string isPipe = m_Setting.ReadValue(this.Name, rbtnPipe.Name);
            string isDuct = m_Setting.ReadValue(this.Name, rbtnDuct.Name);
            string isChk = m_Setting.ReadValue(this.Name, chbOpenExcel.Name);
            if (!string.IsNullOrEmpty(isPipe))
            {
                rbtnPipe.Checked = (isPipe == true.ToString());
            }
            if (!string.IsNullOrEmpty(isDuct))
            {
                rbtnDuct.Checked = (isDuct == true.ToString());
            }
            if (!string.IsNullOrEmpty(isChk))
            {
                chbOpenExcel.Checked = (isChk == true.ToString());
            }
        }

        /// <summary>
        ///     返回统计数据
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<string, SortedDictionary<int, List<List<MachiningData>>>> GetOutputExcelData()
        {
            //找到勾选的水系统
            SortedDictionary<string, SortedDictionary<int, List<List<MachiningData>>>> outputData = new SortedDictionary<string, SortedDictionary<int, List<List<MachiningData>>>>();

            // Only rows currently in the left grid count, so a ticked system must also have passed
            // the type filter. Cells[0] must hold a bool, which the row builders and check-box
            // edits supply.
            List<string> subSystemNames = new List<string>();
            foreach (DataGridViewRow dgvRow in dgvFlowSystem.Rows)
            {
                if ((bool)dgvRow.Cells[0].Value) subSystemNames.Add(dgvRow.Cells[1].Value.ToString());
            }

            // The pipe radio selects the pipe key. Any other state, including neither radio
            // checked, selects the duct key.
            string strType = "风管";
            if (this.rbtnPipe.Checked) strType = "管道";
            // For each ticked system, every group under the type key is scanned. First() requires
            // each group list to be non-empty, and that first item stands for the whole group.
            foreach (string systemName in subSystemNames)
            {
                //查找需要的水路径，按照编号重新组织
                foreach (KeyValuePair<string, List<MachiningData>> kvp in m_MachGrpData.ExcelData[strType])
                {
                    MachiningData machData = kvp.Value.First();
                    //水系统名称则提取每条水路径一个，这样就统计了每种水路径的数量（循环这个更小数据集，比循环水路径更快）
                    if (machData.Prefix == systemName)
                    {
                        // A Number that does not parse as an int drops the group from the output.
                        // For example, "12" becomes 12, while "A3" is skipped.
                        int iNumber;
                        //若水路径编号不为规范的数字格式，则无法输出
                        if (!int.TryParse(machData.Number, out iNumber)) continue;

                        // The outer map is ordered by the default string comparer. The inner map
                        // is keyed by the parsed number, so 9 sorts before 10, unlike text order.
                        // A system with no numeric group never gets an entry.
                        if (!outputData.ContainsKey(systemName))
                        {
                            SortedDictionary<int, List<List<MachiningData>>> dicOutputData = new SortedDictionary<int, List<List<MachiningData>>>();
                            List<List<MachiningData>> machDataList = new List<List<MachiningData>>();
                            machDataList.Add(kvp.Value);
                            dicOutputData.Add(iNumber, machDataList);

                            outputData.Add(systemName, dicOutputData);
                        }
                        else
                        {
                            SortedDictionary<int, List<List<MachiningData>>> dicOutputData = outputData[systemName];
                            // Groups that share a number are collected together. For example, two
                            // groups numbered "3" leave two lists under key 3.
                            if (!dicOutputData.ContainsKey(iNumber))
                            {
                                List<List<MachiningData>> machDataList = new List<List<MachiningData>>();
                                machDataList.Add(kvp.Value);
                                dicOutputData.Add(iNumber, machDataList);
                            }
                            else
                            {
                                dicOutputData[iNumber].Add(kvp.Value);
                            }
                        }
                    }
                }
            }
            return outputData;
        }

        /// <summary>
        /// Tells the caller which key GetOutputExcelData used: true for the pipe key, false for the
        /// duct key.
        /// </summary>
        public bool IsPipe
        {
            get
            {
                return rbtnPipe.Checked;
            }
        }

        /// <summary>
        /// Reports the open-file check box state for the caller to act on after the dialog closes.
        /// </summary>
        public bool IsOpenExcel
        {
            get
            {
                return chbOpenExcel.Checked;
            }
        }

        /// <summary>
        /// Counts ticked rows among the systems currently listed. Zero ticks, for example after the
        /// untick-all button, shows a message and keeps the dialog open.
        /// </summary>
        private void OnOKClicked(object sender, EventArgs e)
        {
            int count = 0;
            foreach (DataGridViewRow dgvRow in this.dgvFlowSystem.Rows)
            {
                if ((bool)dgvRow.Cells[0].Value) count++;
            }
            // DialogResult is set only here, so a caller that checks for OK knows at least one
            // system was ticked.
            if (count > 0)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                BelbeTec.Show("请至少选择一个管系！");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is only ever null in this class; the null-conditional call covers that.
            if (disposing) components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        ///     水路径类型单选框
        /// </summary>
        private HYGroupBoxBlackSide gboType;
        /// <summary>
        /// rbtnPipe and rbtnDuct share gboType, so checking one unchecks the other. Handlers and
        /// GetOutputExcelData read them to pick pipe or duct.
        /// </summary>
        private RadioButton rbtnPipe;
        private RadioButton rbtnDuct;

        /// <summary>
        ///     管系大样统计表状态框
        /// </summary>
        private HYGroupBoxBlackSide gboOption;
        /// <summary>
        /// Saved and restored with the radios and exposed through IsOpenExcel.
        /// </summary>
        private CheckBox chbOpenExcel;

        /// <summary>
        ///     左侧的管系框
        /// </summary>
        private DataGridView dgvFlowSystem;

        /// <summary>
        ///     全选/全不选按钮
        /// </summary>
        private Button btnSelectAll;
        private Button btnDeselectAll;

        /// <summary>
        ///     右侧的水路径框
        /// </summary>
        private DataGridView dgvMachCount;

        /// <summary>
        ///     确定和取消按钮
        /// </summary>
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// The code reads these columns by index: Select is cell 0 (bool tick) and SysName is cell
        /// 1 (system name).
        /// </summary>
        private DataGridViewCheckBoxColumn Select;
        private DataGridViewTextBoxColumn SysName;
        /// <summary>
        /// Must stay in the order number, text, count, the order ShowFlowOutlets adds its cells.
        /// </summary>
        private DataGridViewTextBoxColumn DgvNumber;
        private DataGridViewTextBoxColumn DgvIndication;
        private DataGridViewTextBoxColumn DgvPipeCount;

        // 需要使用用户设置
        private HVACUserSetting m_Setting;

        /// <summary>
        /// Never assigned beyond null; Dispose tolerates that.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///     初始化窗口控件
        /// </summary>
        private void InitForm()
        {
            // Builds every control by hand. It must run before any member reads or writes a
            // control.
            this.gboType = new HYGroupBoxBlackSide();
            this.rbtnPipe = new RadioButton();
            this.rbtnDuct = new RadioButton();

            this.gboOption = new HYGroupBoxBlackSide();

            this.chbOpenExcel = new CheckBox();
            this.dgvFlowSystem = new DataGridView();
            this.Select = new DataGridViewCheckBoxColumn();
            this.SysName = new DataGridViewTextBoxColumn();
            this.dgvMachCount = new DataGridView();
            this.DgvNumber = new DataGridViewTextBoxColumn();
            this.DgvIndication = new DataGridViewTextBoxColumn();
            this.DgvPipeCount = new DataGridViewTextBoxColumn();
            this.btnSelectAll = new Button();
            this.btnDeselectAll = new Button();

            this.btnOk = new Button();
            this.btnCancel = new Button();

            // Layout and grid initialisation stay suspended until the matching ResumeLayout and
            // EndInit calls at the end of this method.
            this.gboType.SuspendLayout();
            this.gboOption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFlowSystem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMachCount)).BeginInit();
            this.SuspendLayout();

            //
            //Group
            //
            this.gboType.Controls.Add(this.rbtnDuct);
            this.gboType.Controls.Add(this.rbtnPipe);
            this.gboType.Location = new System.Drawing.Point(12, 12);
            this.gboType.Name = "gboxSel";
            this.gboType.Size = new System.Drawing.Size(194, 53);
            this.gboType.TabIndex = 0;
            this.gboType.TabStop = false;
            this.gboType.Text = "水路径类型";
            //
            //radioButton1
            //
            this.rbtnDuct.AutoSize = true;
            this.rbtnDuct.Location = new System.Drawing.Point(122, 22);
            this.rbtnDuct.Name = "rbtnDuct";
            this.rbtnDuct.Size = new System.Drawing.Size(47, 16);
            this.rbtnDuct.TabIndex = 1;
            this.rbtnDuct.Text = "风";
            this.rbtnDuct.UseVisualStyleBackColor = true;
            // The duct handler is attached before the pipe default is set below. Its Checked guard
            // makes it ignore the duct radio not being checked.
            this.rbtnDuct.CheckedChanged += new EventHandler(this.OnOnlyShowDuctChanged);
            //
            //radioButton2
            //
            this.rbtnPipe.AutoSize = true;
            // Pipe is the default type. Its handler is attached only afterwards, so this
            // assignment does not call OnOnlyShowPipeChanged.
            this.rbtnPipe.Checked = true;
            this.rbtnPipe.Location = new System.Drawing.Point(20, 22);
            this.rbtnPipe.Name = "rbtnPipe";
            this.rbtnPipe.Size = new System.Drawing.Size(47, 16);
            this.rbtnPipe.TabIndex = 0;
            this.rbtnPipe.TabStop = true;
            this.rbtnPipe.Text = "水";
            this.rbtnPipe.UseVisualStyleBackColor = true;
            this.rbtnPipe.CheckedChanged += new EventHandler(this.OnOnlyShowPipeChanged);
            //
            //GroupBox
            //
            this.gboOption.Controls.Add(this.chbOpenExcel);
            this.gboOption.Location = new System.Drawing.Point(212, 12);
            this.gboOption.Name = "gboxOption";
            this.gboOption.Size = new System.Drawing.Size(194, 53);
            this.gboOption.TabIndex = 1;
            this.gboOption.TabStop = false;
            this.gboOption.Text = "管系大样统计表状态";
            //CheckBox
            //
            this.chbOpenExcel.AutoSize = true;
            // Opening the file is on by default unless a saved setting says otherwise.
            this.chbOpenExcel.Checked = true;
            this.chbOpenExcel.CheckState = CheckState.Checked;
            this.chbOpenExcel.Location = new System.Drawing.Point(10, 23);
            this.chbOpenExcel.Name = "chbOpenExcel";
            this.chbOpenExcel.Size = new System.Drawing.Size(150, 16);
            this.chbOpenExcel.TabIndex = 0;
            this.chbOpenExcel.Text = "生成管系大样统计表后自动打开文件";
            this.chbOpenExcel.UseVisualStyleBackColor = true;

            //
            // dataGridView1
            //
            this.dgvFlowSystem.AllowUserToResizeRows = false;
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgvFlowSystem.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvFlowSystem.ColumnHeadersHeight = 20;
            this.dgvFlowSystem.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // The column order fixes the indices: tick at 0 and name at 1, which all Cells[0] and
            // Cells[1] reads depend on.
            this.dgvFlowSystem.Columns.AddRange(new DataGridViewColumn[] { this.Select, this.SysName });
            this.dgvFlowSystem.Location = new System.Drawing.Point(12, 71);
            // Single selection with whole-row select means CurrentRow names exactly one system for
            // ShowFlowOutlets.
            this.dgvFlowSystem.MultiSelect = false;
            this.dgvFlowSystem.Name = "dgvSystemInfo";
            this.dgvFlowSystem.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.dgvFlowSystem.RowHeadersVisible = false;
            this.dgvFlowSystem.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvFlowSystem.RowTemplate.Height = 23;
            this.dgvFlowSystem.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvFlowSystem.Size = new System.Drawing.Size(194, 296);
            this.dgvFlowSystem.TabIndex = 2;
            this.dgvFlowSystem.CellEndEdit += new DataGridViewCellEventHandler(this.OnFlowSystemEndEdit);
            this.dgvFlowSystem.SelectionChanged += new EventHandler(this.OnFlowSystemSelectChanged);
            //
            // dataGridViewTextBoxColumn4
            //
            this.Select.HeaderText = "勾选";
            this.Select.Name = "dgcChkBox";
            this.Select.Width = 80;
            //
            // dataGridViewTextBoxColumn5
            //
            this.SysName.HeaderText = "水系统名称";
            this.SysName.Name = "dgSystemName";
            // Read-only, so the tick column is the only one a user can edit.
            this.SysName.ReadOnly = true;
            this.SysName.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.SysName.Width = 120;

            //
            // dataGridView2
            //
            this.dgvMachCount.AllowUserToResizeRows = false;
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dgvMachCount.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvMachCount.ColumnHeadersHeight = 20;
            this.dgvMachCount.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvMachCount.Columns.AddRange(new DataGridViewColumn[] { this.DgvNumber, this.DgvIndication, this.DgvPipeCount });
            this.dgvMachCount.Location = new System.Drawing.Point(212, 71);
            this.dgvMachCount.MultiSelect = false;
            this.dgvMachCount.Name = "dgvMachData";
            this.dgvMachCount.RowHeadersVisible = false;
            this.dgvMachCount.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvMachCount.RowTemplate.Height = 23;
            this.dgvMachCount.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvMachCount.Size = new System.Drawing.Size(194, 329);
            this.dgvMachCount.TabIndex = 3;
            //水路径编号
            this.DgvNumber.HeaderText = "水路径编号";
            this.DgvNumber.Name = "dgNumber";
            this.DgvNumber.ReadOnly = true;
            // Only the number column allows program-driven sorting; the other two are not
            // sortable.
            this.DgvNumber.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.DgvNumber.Width = 40;
            //水路径名称
            this.DgvIndication.HeaderText = "水路径名称";
            this.DgvIndication.Name = "dgIndication";
            this.DgvIndication.ReadOnly = true;
            this.DgvIndication.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.DgvIndication.Width = 120;
            //统计数量
            this.DgvPipeCount.HeaderText = "统计数量";
            this.DgvPipeCount.Name = "dgPipeCount";
            this.DgvPipeCount.ReadOnly = true;
            this.DgvPipeCount.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.DgvPipeCount.Width = 40;

            //
            // button1全选按钮
            //
            this.btnSelectAll.Location = new System.Drawing.Point(12, 373);
            this.btnSelectAll.Name = "btnAllChk";
            this.btnSelectAll.Size = new System.Drawing.Size(94, 27);
            this.btnSelectAll.TabIndex = 4;
            this.btnSelectAll.Text = "全选";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new EventHandler(this.dgvSysAllChk_OnClick);
            //
            // button2全不选按钮
            //
            this.btnDeselectAll.Location = new System.Drawing.Point(112, 373);
            this.btnDeselectAll.Name = "btnAnChk";
            this.btnDeselectAll.Size = new System.Drawing.Size(94, 27);
            this.btnDeselectAll.TabIndex = 5;
            this.btnDeselectAll.Text = "全不选";
            this.btnDeselectAll.UseVisualStyleBackColor = true;
            this.btnDeselectAll.Click += new EventHandler(this.dgvSysAnChk_OnClick);
            //
            // button3确定按钮
            //
            this.btnOk.Location = new System.Drawing.Point(212, 407);
            this.btnOk.Name = "btnOK";
            this.btnOk.Size = new System.Drawing.Size(94, 27);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.OnOKClicked);
            //
            // button4取消按钮
            //
            this.btnCancel.DialogResult = DialogResult.Cancel;
            // btnCancel carries DialogResult.Cancel, so clicking it closes a modal dialog without
            // running OnOKClicked. btnOk has no DialogResult and closes only through OnOKClicked.
            this.btnCancel.Location = new System.Drawing.Point(313, 407);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(94, 27);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            //
            //FrmMachiningCount
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(418, 446);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDeselectAll);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.dgvMachCount);
            this.Controls.Add(this.dgvFlowSystem);
            this.Controls.Add(this.gboOption);
            this.Controls.Add(this.gboType);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMachiningCount";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "水路径统计";
            // Closing saves the settings; Load fills the left grid and then clears m_IsFirst.
            this.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
            this.Load += new EventHandler(this.OnFrmLoad);
            gboType.ResumeLayout(false);
            gboType.PerformLayout();
            gboOption.ResumeLayout(false);
            gboOption.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFlowSystem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMachCount)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
