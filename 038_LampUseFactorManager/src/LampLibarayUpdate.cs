/*
 * Supports editing a lamp list with five types. PopupComparer treats DataGroup entries as equal
 * when their CeiRef, GroupRef and WallRef match. ReNameForm is a modal dialog that writes a new
 * name back into the item selected in an LYXSTableForm list box. RowComparer orders grid rows by
 * the number in their header cell. Two helpers open the static dbCon connection shared through
 * Database, reading the connection string from UtilizationFactor.ConnStr, so it must be set first;
 * each call replaces the previous connection object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace LampUseFactorManager
{
    #region ????????Popupform??
    /// <summary>
    /// ????Popupform??
    /// </summary>
    public class PopupComparer : IEqualityComparer<DataGroup>
    {
        /// <summary>
        /// Shared instance: the comparer keeps no state, so one object can serve every caller.
        /// </summary>
        public static PopupComparer Default = new PopupComparer();
        /// <summary>
        /// ????????????(?????????)
        /// (???:?????????,????????????,????????,?????/??????????)
        /// </summary>
        /// <param name="x">X??</param>
        /// <param name="y">Y??</param>
        /// <returns>bool</returns>
        public bool Equals(DataGroup x, DataGroup y)
        {
            // Equal only when all three references match, so two groups with the same CeiRef and
            // GroupRef but different WallRef are distinct.
            if (x.CeiRef == y.CeiRef && x.GroupRef == y.GroupRef && x.WallRef == y.WallRef)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// ??????????
        /// </summary>
        /// <param name="obj">?????????????</param>
        /// <returns>??????????</returns>
        public int GetHashCode(DataGroup obj)
        {
            // This hash comes from the three references compared above, so groups that Equals
            // calls equal hash the same in hash-based collections.
            int hash = 17;
            // Multiplying by 31 before each add makes field order matter, so swapping two
            // references usually changes the hash.
            hash = hash * 31 + EqualityComparer<object>.Default.GetHashCode(obj.CeiRef);
            hash = hash * 31 + EqualityComparer<object>.Default.GetHashCode(obj.GroupRef);
            hash = hash * 31 + EqualityComparer<object>.Default.GetHashCode(obj.WallRef);
            return hash;
        }
    }
    #endregion

    #region ????????ReNameForm?
    /// <summary>
    /// ????????ReNameForm?
    /// </summary>
    public class ReNameForm : Form
    {
        /// <summary>
        /// ????
        /// </summary>
        LYXSTableForm lyxsForm;
        /// <summary>
        /// ??????????
        /// </summary>
        private DataListLamp currentEnum;
        /// <summary>
        /// ????????
        /// </summary>
        private bool isNameRepeat = true;
        private System.ComponentModel.IContainer components = null;
        private Button button2;
        private Button button1;
        public TextBox textBox1;
        private Label label1;
        /// <summary>
        /// ???????????
        /// </summary>
        /// <param name="lyxsForm">?????</param>
        public ReNameForm(LYXSTableForm lyxsForm)
        {
            // Starts true so that closing with OK is allowed until a blank name is rejected.
            isNameRepeat = true;
            InitializeComponent();
            this.lyxsForm = lyxsForm;
            // The dialog edits whichever item is selected in the owner's list box at construction,
            // so an item must be selected because Load reads LampName from it.
            currentEnum = (DataListLamp)this.lyxsForm.listBox1.SelectedItem;
        }
        /// <summary>
        /// ????????textBox1?????????
        /// </summary>
        /// <param name="c">????</param>
        /// <param name="e">???</param>
        private void textBox1_CompareText(object c, EventArgs e)
        {
            // Runs when OK is clicked, before the form closes; a blank name leaves the item
            // unchanged and clears the flag so FormClosing keeps the dialog open.
            if (this.textBox1.Text == "")
            {
                MessageBox.Show("???????", "??");
                isNameRepeat = false;
                return;
            }
            // Reset here so that after a rejected blank entry, a later valid name can still close
            // the dialog.
            isNameRepeat = true;
            currentEnum.LampName = this.textBox1.Text;
            currentEnum.IsEdit = EditType.Edit;
            // Putting the same object back into its slot makes the list box redraw the entry with
            // the new name.
            this.lyxsForm.listBox1.Items[lyxsForm.listBox1.SelectedIndex] = currentEnum;
        }
        /// <summary>
        /// ???????>button2?????
        /// </summary>
        /// <param name="c">????</param>
        /// <param name="e">???</param>
        private void ReNameForm_Botton(object c, EventArgs e)
        {

        }
        /// <summary>
        /// ??????
        /// </summary>
        /// <param name="c">????</param>
        /// <param name="e">???</param>
        private void ReNameForm_Load(object c, EventArgs e)
        {
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            this.textBox1.Text = currentEnum.LampName;
        }
        /// <summary>
        /// ?????????
        /// </summary>
        /// <param name="c">????</param>
        /// <param name="e">???</param>
        private void ReNameForm_FormClosing(object c, FormClosingEventArgs e)
        {
            // Only an OK close is checked; Cancel or Esc (button2 is the CancelButton) closes the
            // dialog.
            if (this.DialogResult == DialogResult.OK)
            {
                if (!isNameRepeat)
                {
                    e.Cancel = true;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button2 = new Button();
            this.button1 = new Button();
            this.textBox1 = new TextBox();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // button2
            // 
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(255, 39);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 7;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.ReNameForm_Botton);
            // 
            // button1
            // 
            this.button1.DialogResult = DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(177, 39);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.textBox1_CompareText);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(80, 11);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(250, 21);
            this.textBox1.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "Name:";
            // 
            // ReNameForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(340, 72);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReNameForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Rename";
            this.FormClosing += new FormClosingEventHandler(this.ReNameForm_FormClosing);
            this.Load += new EventHandler(this.ReNameForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    #endregion

    #region ???????????
    /// <summary>
    /// ???????????
    /// </summary>
    public class RowComparer : IComparer
    {
        private DataGridViewRow CurrenRow;
        /// <summary>
        /// ??????????
        /// </summary>
        /// <param name="p_Column">??</param>
        public RowComparer(DataGridViewRow p_Column)
        {
            CurrenRow = p_Column;
        }
        /// <summary>
        /// ????????
        /// </summary>
        /// <param name="x">x??</param>
        /// <param name="y">Y?</param>
        /// <returns>???asc??1????-1</returns>
        int IComparer.Compare(Object x, Object y)
        {
            // With no row given, every pair reports x before y, so no consistent order results.
            if (CurrenRow == null)
            {
                return -1;
            }
            decimal m;
            decimal n;
            // TryParse leaves 0 when a header is not a number, so such rows sort as 0. For
            // example, headers "2.5" and "10" compare as 2.5 < 10 and return -1, unlike text
            // order.
            decimal.TryParse(((DataGridViewRow)x).HeaderCell.Value.ToString(), out m);
            decimal.TryParse(((DataGridViewRow)y).HeaderCell.Value.ToString(), out n);
            return m.CompareTo(n);
        }
    }
    #endregion

    #region ???????????????
    /// <summary>
    /// ???????????????
    /// </summary>
    public class SqLiteHelper : Database
    {
        /// <summary>
        /// ???SqLite//???????????
        /// </summary>
        public static void SqlLiteDatabase()
        {
            // A newly created connection starts Closed, so Open runs on every call.
            dbCon = new System.Data.SQLite.SQLiteConnection(UtilizationFactor.ConnStr);
            if (dbCon.State == ConnectionState.Closed)
            {
                dbCon.Open();
            }
        }
        /// <summary>
        /// ????ydb?
        /// </summary>
        public static string GetRegistData(string version)
        {
            // Each OpenSubKey returns null when the key is missing, which leads to a
            // NullReferenceException further along the chain. The keys are opened read-only.
            return Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE")
                .OpenSubKey("WelviVio_Soft")
                .OpenSubKey("TalribexSolutions")
                .OpenSubKey(version)
                .GetValue("ydb").ToString();
        }
    }
    #endregion

    #region ????????SqlServer?
    /// <summary>
    /// ????????SqlServer?
    /// </summary>
    public class SqlServerHelper : Database
    {
        /// <summary>
        /// ???SqlSever
        /// </summary>
        public static void SqlServerDatabsehelper()
        {
            // Same pattern as the SQLite helper: a fresh SqlConnection from
            // UtilizationFactor.ConnStr replaces dbCon and is opened.
            dbCon = new System.Data.SqlClient.SqlConnection(UtilizationFactor.ConnStr);
            if (dbCon.State == ConnectionState.Closed)
            {
                dbCon.Open();
            }
        }

    }
    #endregion
}
