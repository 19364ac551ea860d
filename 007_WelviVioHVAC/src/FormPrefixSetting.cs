/*
 * Edits the table of pipe-material names and their annotation prefixes stored through UserSetting.
 * Load reads the saved list into the grid; the Add, cell-change and OK paths check that no cell is
 * empty and no material name repeats; OK writes the whole grid back as a list. The beCheck flag
 * switches off cell validation while code fills cells. isExist and reRowIndex carry the last
 * duplicate found, so the Add button can refuse new rows and jump back to that duplicate.
 */
namespace WelviVio.HVAC
{
    using WelviVio.Controls;
    using WelviVio.LIB;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class FormPrefixSetting : Form
    {
        private IContainer components;
        /// <summary>
        /// False by default, so no validation runs while InitializeComponent builds the grid; cells
        /// are validated only while it is true.
        /// </summary>
        private bool beCheck;
        private Button btnAdd;
        private Button btnCancel;
        private Button btnSure;
        private List<PrefixSetting> allPrefixs = new List<PrefixSetting>();
        private DataGridViewTextBoxColumn ColMaterial;
        private DataGridViewTextBoxColumn ColPrefix;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridView dgvShow;
        /// <summary>
        /// Last duplicate result; it is recomputed only when a material cell changes, so a prefix
        /// edit reuses the previous value.
        /// </summary>
        private bool isExist;
        /// <summary>
        /// Row of the last reported duplicate, or -1 before any duplicate is found.
        /// </summary>
        private int reRowIndex = -1;
        private UserSetting userSetting;

        public FormPrefixSetting()
        {
            this.InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            base.Icon = WelviVio.LIB.Resource.WelviVioIcon;
        }

        /// <summary>
        /// While a duplicate is outstanding, no row is added and focus returns to the offending
        /// row.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (this.isExist)
            {
                BelbeTec.Warning("管材名称不能重复！");
                if (this.reRowIndex > -1)
                {
                    DataGridViewRow lastMatchRow = this.dgvShow.Rows[this.reRowIndex];
                    this.EditAndSelectCell("ColMaterial", lastMatchRow);
                }
            }
            else
            {
                int index = this.dgvShow.Rows.Add();
                // The prefix is written with validation off, and the material name with it on, so
                // the placeholder name is checked for duplicates. Example: clicking Add twice
                // without renaming gives two "管道材质" rows, so the second write sets isExist and
                // warns.
                this.beCheck = false;
                this.dgvShow.Rows[index].Cells["ColPrefix"].Value = "DN";
                this.beCheck = true;
                this.dgvShow.Rows[index].Cells["ColMaterial"].Value = "管道材质";
                if (index > -1)
                {
                    DataGridViewRow row = this.dgvShow.Rows[index];
                    this.EditAndSelectCell("ColMaterial", row);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnCancel_MouseHover(object sender, EventArgs e)
        {
        }

        private void btnCancel_MouseLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Walks the rows in grid order and stops at the first empty cell, leaving that cell in
        /// edit mode. A duplicate name ends the scan early, so rows after it are not checked for
        /// empties here.
        /// </summary>
        private void btnSure_Click(object sender, EventArgs e)
        {
            try
            {
                string reName = string.Empty;
                foreach (DataGridViewRow row in (IEnumerable) this.dgvShow.Rows)
                {
                    if (row.Cells["ColMaterial"].Value == null)
                    {
                        BelbeTec.Warning("管材不能为空！");
                        this.EditAndSelectCell("ColMaterial", row);
                        return;
                    }
                    if (row.Cells["ColPrefix"].Value == null)
                    {
                        BelbeTec.Warning("前缀不能为空！");
                        this.EditAndSelectCell("ColPrefix", row);
                        return;
                    }
                    if (this.IsExistName(row.Cells["ColMaterial"].Value.ToString()))
                    {
                        reName = row.Cells["ColMaterial"].Value.ToString();
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(reName))
                {
                    // Example: materials A, B, A make the scan stop at row 0, and FindLastMatch
                    // returns row 2, which is focused and saved as reRowIndex.
                    DataGridViewRow lastMatchRow = this.FindLastMatch(reName);
                    BelbeTec.Warning("管材名称不能重复！");
                    this.EditAndSelectCell("ColMaterial", lastMatchRow);
                    this.reRowIndex = lastMatchRow.Index;
                }
                else
                {
                    // Reached only when every row has both cells filled and no name repeats, which
                    // GetActiveViewInfo relies on to call ToString safely.
                    this.userSetting.WriteAllPrefixSetting(this.GetActiveViewInfo());
                    BelbeTec.Information("保存或修改成功！");
                    base.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToString();
                throw;
            }
        }

        /// <summary>
        /// Scans from the bottom and returns the last row whose material text equals reName
        /// exactly, or null if none does.
        /// </summary>
        private DataGridViewRow FindLastMatch(string reName)
        {
            DataGridViewRow reRow = null;
            for (int i = this.dgvShow.Rows.Count - 1; i >= 0; i--)
            {
                object value = this.dgvShow.Rows[i].Cells["ColMaterial"].Value;
                if ((value != null) && value.ToString().Equals(reName))
                {
                    reRow = this.dgvShow.Rows[i];
                    break;
                }
            }
            return reRow;
        }

        private void dgvShow_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report index -1 and are ignored, as are writes made while beCheck is
            // false.
            if (this.beCheck && ((e.RowIndex >= 0) && (e.ColumnIndex >= 0)))
            {
                try
                {
                    object value = this.dgvShow.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    if ((this.dgvShow.Columns[e.ColumnIndex].Name == "ColPrefix") && (value == null))
                    {
                        BelbeTec.Warning("前缀不能为空！");
                        this.EditAndSelectCell(e.RowIndex, e.ColumnIndex);
                    }
                    else if ((this.dgvShow.Columns[e.ColumnIndex].Name == "ColMaterial") && (value == null))
                    {
                        BelbeTec.Warning("管材不能为空！");
                        this.EditAndSelectCell(e.RowIndex, e.ColumnIndex);
                    }
                    else
                    {
                        string str = value.ToString();
                        if ((this.dgvShow.Columns[e.ColumnIndex].Name == "ColMaterial") && !string.IsNullOrEmpty(str))
                        {
                            this.isExist = this.IsExistName(str);
                        }
                        // Because isExist is only refreshed for material cells, a stale true from
                        // an earlier edit also re-warns here after a prefix change.
                        if (this.isExist)
                        {
                            BelbeTec.Warning("管材名称不能重复！");
                            this.EditAndSelectCell(e.RowIndex, e.ColumnIndex);
                            this.reRowIndex = e.RowIndex;
                        }
                    }
                }
                catch (Exception exception)
                {
                    exception.ToString();
                    BelbeTec.Warning("填写内容有误！");
                    this.EditAndSelectCell(e.RowIndex, e.ColumnIndex);
                }
            }
        }

        /// <summary>
        /// Accepts null and then does nothing. BeginEdit(true) selects the whole cell text so
        /// typing replaces it.
        /// </summary>
        private void EditAndSelectCell(string columnName, DataGridViewRow row)
        {
            if (row != null)
            {
                this.dgvShow.ClearSelection();
                this.dgvShow.CurrentCell = row.Cells[columnName];
                this.dgvShow.BeginEdit(true);
            }
        }

        /// <summary>
        /// Index-based form used by the cell-change handler; it also marks the cell as selected
        /// before editing.
        /// </summary>
        private void EditAndSelectCell(int rowIndex, int columnIndex)
        {
            this.dgvShow.ClearSelection();
            this.dgvShow.Rows[rowIndex].Cells[columnIndex].Selected = true;
            this.dgvShow.CurrentCell = this.dgvShow.Rows[rowIndex].Cells[columnIndex];
            this.dgvShow.BeginEdit(true);
        }

        /// <summary>
        /// Makes one PrefixSetting per grid row, in display order.
        /// </summary>
        private List<PrefixSetting> GetActiveViewInfo()
        {
            List<PrefixSetting> list = new List<PrefixSetting>();
            foreach (DataGridViewRow row in (IEnumerable) this.dgvShow.Rows)
            {
                PrefixSetting item = new PrefixSetting {
                    MaterialName = row.Cells["ColMaterial"].Value.ToString(),
                    PrefixValue = row.Cells["ColPrefix"].Value.ToString()
                };
                list.Add(item);
            }
            return list;
        }

        private void InitializeComponent()
        {
            this.dgvShow = new DataGridView();
            this.ColMaterial = new DataGridViewTextBoxColumn();
            this.ColPrefix = new DataGridViewTextBoxColumn();
            this.btnCancel = new Button();
            this.btnSure = new Button();
            this.btnAdd = new Button();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            ((ISupportInitialize) this.dgvShow).BeginInit();
            base.SuspendLayout();
            this.dgvShow.AllowUserToAddRows = false;
            this.dgvShow.BackgroundColor = SystemColors.HighlightText;
            this.dgvShow.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvShow.Columns.AddRange(new DataGridViewColumn[] { this.ColMaterial, this.ColPrefix });
            this.dgvShow.Location = new Point(12, 12);
            this.dgvShow.Name = "dgvShow";
            this.dgvShow.RowHeadersVisible = false;
            this.dgvShow.RowTemplate.Height = 0x17;
            this.dgvShow.Size = new Size(260, 0x147);
            this.dgvShow.TabIndex = 0;
            this.dgvShow.CellValueChanged += new DataGridViewCellEventHandler(this.dgvShow_CellValueChanged);
            this.ColMaterial.DataPropertyName = "MaterialName";
            this.ColMaterial.HeaderText = "管材";
            this.ColMaterial.Name = "ColMaterial";
            this.ColMaterial.Width = 150;
            this.ColPrefix.DataPropertyName = "PrefixValue";
            this.ColPrefix.HeaderText = "标注前缀";
            this.ColPrefix.Name = "ColPrefix";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0xcf, 0x159);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x41, 0x19);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.MouseLeave += new EventHandler(this.btnCancel_MouseLeave);
            this.btnCancel.MouseHover += new EventHandler(this.btnCancel_MouseHover);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnSure.Location = new Point(0x88, 0x159);
            this.btnSure.Name = "btnSure";
            this.btnSure.Size = new Size(0x41, 0x19);
            this.btnSure.TabIndex = 2;
            this.btnSure.Text = "确定";
            this.btnSure.UseVisualStyleBackColor = true;
            this.btnSure.Click += new EventHandler(this.btnSure_Click);
            this.btnAdd.Location = new Point(12, 0x159);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(0x41, 0x19);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "增加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.dataGridViewTextBoxColumn1.DataPropertyName = "MaterialName";
            this.dataGridViewTextBoxColumn1.HeaderText = "管材";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 150;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "PrefixValue";
            this.dataGridViewTextBoxColumn2.HeaderText = "标注前缀";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.AcceptButton = this.btnSure;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            base.ClientSize = new Size(0x11c, 0x17f);
            base.Controls.Add(this.btnAdd);
            base.Controls.Add(this.btnSure);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.dgvShow);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormPrefixSetting";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "前缀设置";
            base.Load += new EventHandler(this.FormPrefixSetting_Load);
            ((ISupportInitialize) this.dgvShow).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// True when two or more rows carry the name: the edited row plus at least one other. Matching
        /// is case-sensitive and ordinal. Example: materials "A", "B", "A" give true for "A"; three
        /// rows of "A" also give true.
        /// </summary>
        private bool IsExistName(string name)
        {
            if (this.dgvShow.Rows.Count <= 0)
            {
                return false;
            }
            List<string> list = new List<string>();
            for (int i = 0; i < this.dgvShow.Rows.Count; i++)
            {
                object material = this.dgvShow.Rows[i].Cells["ColMaterial"].Value;
                if (material != null)
                {
                    list.Add(material.ToString());
                }
            }
            if (list.Where<string>(x => x.Equals(name)).ToList<string>().Count >= 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null list from UserSetting leaves the grid empty. Each loaded material name is
        /// validated as it is written, so duplicates already in saved data are reported during
        /// load.
        /// </summary>
        private void FormPrefixSetting_Load(object sender, EventArgs e)
        {
            this.userSetting = new UserSetting();
            this.allPrefixs = this.userSetting.GetAllPrefixSetting();
            if (this.allPrefixs != null)
            {
                int index = -1;
                foreach (PrefixSetting setting in this.allPrefixs)
                {
                    index = this.dgvShow.Rows.Add();
                    this.beCheck = false;
                    this.dgvShow.Rows[index].Cells["ColPrefix"].Value = setting.PrefixValue;
                    this.beCheck = true;
                    this.dgvShow.Rows[index].Cells["ColMaterial"].Value = setting.MaterialName;
                }
                // index remains -1 when the list is empty; otherwise the last loaded row's
                // material cell gets focus.
                if (index > -1)
                {
                    DataGridViewRow row = this.dgvShow.Rows[index];
                    this.EditAndSelectCell("ColMaterial", row);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Escape on either key-down or system-key-down closes the form. Returning false lets the
        /// key continue through normal processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int keyDownMessage = 0x100;
            int sysKeyDownMessage = 260;
            if (((msg.Msg == keyDownMessage) || (msg.Msg == sysKeyDownMessage)) && (keyData == Keys.Escape))
            {
                base.Close();
            }
            return false;
        }

        /// <summary>
        /// Locks the material column of every current row against editing.
        /// </summary>
        private void SetRowsReadOnly()
        {
            foreach (DataGridViewRow row in (IEnumerable) this.dgvShow.Rows)
            {
                row.Cells["ColMaterial"].ReadOnly = true;
            }
        }
    }
}
