/*
 * Edits the lamp utilization-factor library in memory and writes it back in one step. On load,
 * every lamp is read with its factor rows through DataPublicMethod.GetLamps into the list box. A
 * lamp's editable DataTable is built only when the lamp is first selected and is kept in its
 * DataView, so edits survive switching between lamps. Changing or deleting grid rows marks an
 * unchanged lamp as Edit, and deleting a stored lamp marks it Remove and keeps it in removedLamps.
 * OK commits the grid, turns each table back into UtilizationList, and passes the removed and
 * listed lamps to SaveLamps together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace LampUseFactorManager
{
    /// <summary>
    /// UI: the lamp utilization-factor library. The lamps are listed on the left, the selected
    /// lamp's factor table (ceiling, wall and group reflectance, RCR/RI, value) on the right. Add,
    /// rename and delete change the list; OK writes the changes to the library, keeps the selected
    /// lamp's name in UtilizationFactor.LampName and closes with DialogResult.Yes.
    /// </summary>
    public class LYXSTableForm : Form
    {
        public ListBox listBox1;
        private DataGridView gridFactor;
        private Button btnAdd;
        private Button btnRename;
        private Button btnDelete;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Stored lamps deleted from the list. They leave listBox1 but must still reach SaveLamps
        /// so they are deleted there.
        /// </summary>
        private readonly List<DataListLamp> removedLamps = new List<DataListLamp>();

        public LYXSTableForm()
        {
            InitializeComponent();
        }

        private void LYXSTableForm_Load(object sender, EventArgs e)
        {
            LoadLamps();
        }

        /// <summary>
        /// Fills the list from the library and selects the lamp UtilizationFactor.LampId names,
        /// else the first one.
        /// </summary>
        public void LoadLamps()
        {
            listBox1.Items.Clear();
            removedLamps.Clear();
            foreach (DataListLamp lamp in DataPublicMethod.GetLamps())
            {
                listBox1.Items.Add(lamp);
            }
            // Defaults to the first lamp; if several lamps had UtilizationFactor.LampId, the last
            // match wins.
            int index = 0;
            for (int i = 0; i < listBox1.Items.Count; i++)
            {
                if (((DataListLamp)listBox1.Items[i]).EditId == UtilizationFactor.LampId)
                {
                    index = i;
                }
            }
            if (listBox1.Items.Count > 0)
            {
                listBox1.SelectedIndex = index;
            }
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataListLamp lamp = listBox1.SelectedItem as DataListLamp;
            if (lamp == null)
            {
                gridFactor.DataSource = null;
                return;
            }
            // Built once per lamp and reused on later selections, which keeps unsaved edits.
            if (lamp.DataView == null)
            {
                DataTable table = new DataTable();
                foreach (string name in new[] { "CeiRef", "WallRef", "GroupRef", "RCR_RI", "Value" })
                {
                    table.Columns.Add(name, typeof(string));
                }
                if (lamp.UtilizationList != null)
                {
                    foreach (DataUtilizationStruct f in lamp.UtilizationList)
                    {
                        table.Rows.Add(f.DataGroupValue.CeiRef, f.DataGroupValue.WallRef, f.DataGroupValue.GroupRef, f.RCR_RI, f.Value);
                    }
                }
                // The handlers are attached after the initial fill, so loading the rows doesn't
                // mark the lamp as edited.
                table.RowChanged += (s, a) => MarkEdited(lamp);
                table.RowDeleted += (s, a) => MarkEdited(lamp);
                lamp.DataView = table;
            }
            gridFactor.DataSource = lamp.DataView;
        }

        private static void MarkEdited(DataListLamp lamp)
        {
            // Only an unchanged lamp becomes Edit; an added lamp stays Add so that SaveLamps
            // inserts it.
            if (lamp.IsEdit == EditType.None)
            {
                lamp.IsEdit = EditType.Edit;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (CreateItemsForm dlg = new CreateItemsForm(this, true))
            {
                dlg.ShowDialog(this);
            }
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem == null)
            {
                return;
            }
            using (ReNameForm dlg = new ReNameForm(this))
            {
                dlg.ShowDialog(this);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DataListLamp lamp = listBox1.SelectedItem as DataListLamp;
            if (lamp == null)
            {
                return;
            }
            // A lamp still marked Add was never stored, so it is simply dropped and there is
            // nothing to delete.
            if (lamp.IsEdit != EditType.Add)
            {
                lamp.IsEdit = EditType.Remove;
                removedLamps.Add(lamp);
            }
            listBox1.Items.Remove(lamp);
            if (listBox1.Items.Count > 0)
            {
                listBox1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Writes the list's changes to the library and keeps the selected lamp's name.
        /// </summary>
        public void SaveAndSelect()
        {
            List<DataListLamp> lamps = new List<DataListLamp>(removedLamps);
            foreach (DataListLamp lamp in listBox1.Items)
            {
                if (lamp.DataView != null)
                {
                    List<DataUtilizationStruct> factors = new List<DataUtilizationStruct>();
                    foreach (DataRow row in lamp.DataView.Rows)
                    {
                        // Deleted rows stay in Rows until AcceptChanges and their values can't be
                        // read, so they are skipped.
                        if (row.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        // The indexes follow the column order set when the table was built:
                        // CeiRef, WallRef, GroupRef, RCR_RI, Value.
                        factors.Add(new DataUtilizationStruct(new DataGroup(row[0].ToString(), row[1].ToString(), row[2].ToString()), row[3].ToString(), row[4].ToString()));
                    }
                    lamp.UtilizationList = factors;
                }
                lamps.Add(lamp);
            }
            DataPublicMethod.SaveLamps(lamps);
            DataListLamp selected = listBox1.SelectedItem as DataListLamp;
            // With no selection the name is cleared, but LampId keeps its old value.
            UtilizationFactor.LampName = selected == null ? "" : selected.LampName;
            if (selected != null)
            {
                UtilizationFactor.LampId = selected.EditId;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Pushes a cell that is still being edited into the DataTable before the tables
                // are read.
                gridFactor.EndEdit();
                SaveAndSelect();
                DialogResult = DialogResult.Yes;
                Close();
            }
            catch (Exception ex)
            {
                // On failure the form stays open with its edits, and LampName and LampId are not
                // changed.
                MessageBox.Show(ex.Message, "警告");
            }
        }

        /// <summary>
        /// The list shows each lamp by LampName. Cancel closes the dialog with DialogResult.Cancel
        /// and writes nothing.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox1 = new ListBox();
            this.gridFactor = new DataGridView();
            this.btnAdd = new Button();
            this.btnRename = new Button();
            this.btnDelete = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridFactor)).BeginInit();
            this.SuspendLayout();
            this.listBox1.DisplayMember = "LampName";
            this.listBox1.Location = new Point(12, 12);
            this.listBox1.Size = new Size(180, 316);
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
            this.gridFactor.Location = new Point(204, 12);
            this.gridFactor.Size = new Size(420, 316);
            this.gridFactor.Name = "gridFactor";
            this.btnAdd.Location = new Point(12, 338);
            this.btnAdd.Size = new Size(56, 23);
            this.btnAdd.Text = "添加";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnRename.Location = new Point(74, 338);
            this.btnRename.Size = new Size(56, 23);
            this.btnRename.Text = "重命名";
            this.btnRename.Click += new EventHandler(this.btnRename_Click);
            this.btnDelete.Location = new Point(136, 338);
            this.btnDelete.Size = new Size(56, 23);
            this.btnDelete.Text = "删除";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnOK.Location = new Point(468, 338);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(549, 338);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "取消";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(636, 373);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.gridFactor);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRename);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LYXSTableForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "利用系数表";
            this.Load += new EventHandler(this.LYXSTableForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridFactor)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
