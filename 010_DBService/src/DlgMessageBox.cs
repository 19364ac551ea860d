/*
 * Shows a user's messages in a grid and lets the user delete the ones they tick. The constructor
 * fills one row per message and marks each message as read in the database. The delete handler
 * finds ticked rows through the grid's column names, asks for confirmation, then removes the rows
 * and their database records. InitializeComponent places the grid above the Delete and Cancel
 * buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DBService
{
  public class DlgMessageBox : Form
  {
    private IContainer components;
    private DataGridView dataGridView1;
    private Button YesBtn;
    private Button NoBtn;
    private SplitContainer splitContainer1;
    private DataGridViewCheckBoxColumn CheckBox;
    private DataGridViewTextBoxColumn SenderColumn;
    private DataGridViewTextBoxColumn DateColumn;
    private DataGridViewTextBoxColumn TextColumn;
    private DataGridViewTextBoxColumn IdColumn;
    private DataGridViewTextBoxColumn DataGridViewTextBoxColumn1;
    private DataGridViewCheckBoxColumn Column1;
    private DataGridViewTextBoxColumn Column5;
    private DataGridViewTextBoxColumn Column4;
    private DataGridViewTextBoxColumn Column3;
    private DataGridViewTextBoxColumn Column2;
    private DataGridViewTextBoxColumn Column6;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DlgMessageBox(DbUser user)
    {
      this.InitializeComponent();
      foreach (DbUserMessage dbUserMessage in user.GetMessage())
      {
        // Values follow the grid's column order: tick box, sender, date, text, hidden Id, read
        // status. The status is read before SetStatus, so the row shows the status the message had
        // when it was loaded.
        this.dataGridView1.Rows.Add(false, dbUserMessage.Sender.Name, dbUserMessage.Date.ToString(), dbUserMessage.Text, (object) dbUserMessage.Id, (object) dbUserMessage.StatusString);
        // Each message is marked read and saved as soon as it is listed.
        dbUserMessage.SetStatus(ReadStatus.Readed);
        dbUserMessage.UpdateToDb();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void m_btnCancel_Click(object sender, EventArgs e)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void m_btnDelete_Click(object sender, EventArgs e)
    {
      if (this.dataGridView1.Rows.Count <= 0)
        return;
      List<DataGridViewRow> dataGridViewRowList1 = new List<DataGridViewRow>();
      List<DbUserMessage> dbUserMessageList = new List<DbUserMessage>();
      foreach (DataGridViewRow row in (IEnumerable) this.dataGridView1.Rows)
      {
        // "CheckBox" and "Id" are the Name values given to Column1 and Column2, not to the fields
        // of the same name.
        if (Convert.ToBoolean(row.Cells["CheckBox"].Value))
        {
          dataGridViewRowList1.Add(row);
          // If the lookup by Id returns null, the row is still removed but no database delete
          // happens for it.
          DbUserMessage dbMessage = DbUserMessage.GetDbMessage(Convert.ToInt32(row.Cells["Id"].Value), BimServerDB.Default);
          if (dbMessage != null)
            dbUserMessageList.Add(dbMessage);
        }
      }
      // Rows are gathered first so that no row is removed while Rows is being iterated.
      if (dataGridViewRowList1.Count > 0)
      {
        // Choosing No leaves both the grid and the database unchanged.
        if (MessageBox.Show("确认删除所选消息吗？", "消息", System.Windows.Forms.MessageBoxButtons.YesNo) != DialogResult.Yes)
          return;
        foreach (DataGridViewRow dataGridViewRow in dataGridViewRowList1)
          this.dataGridView1.Rows.Remove(dataGridViewRow);
        foreach (DbUserMessage dbUserMessage in dbUserMessageList)
          dbUserMessage.RemoveFromDb();
      }
      else
        MessageBox.Show("请选择需要先删除的消息");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DlgMessageBox_Load(object sender, EventArgs e)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitializeComponent()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (DBService.DlgMessageBox));
      this.dataGridView1 = new DataGridView();
      this.Column1 = new DataGridViewCheckBoxColumn();
      this.Column5 = new DataGridViewTextBoxColumn();
      this.Column4 = new DataGridViewTextBoxColumn();
      this.Column3 = new DataGridViewTextBoxColumn();
      this.Column2 = new DataGridViewTextBoxColumn();
      this.Column6 = new DataGridViewTextBoxColumn();
      this.YesBtn = new Button();
      this.NoBtn = new Button();
      this.splitContainer1 = new SplitContainer();
      this.CheckBox = new DataGridViewCheckBoxColumn();
      this.SenderColumn = new DataGridViewTextBoxColumn();
      this.DateColumn = new DataGridViewTextBoxColumn();
      this.TextColumn = new DataGridViewTextBoxColumn();
      this.IdColumn = new DataGridViewTextBoxColumn();
      this.DataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
      ((ISupportInitialize) this.dataGridView1).BeginInit();
      ((ISupportInitialize) this.splitContainer1).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.SuspendLayout();
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView1.Columns.AddRange((DataGridViewColumn) this.Column1, (DataGridViewColumn) this.Column5, (DataGridViewColumn) this.Column4, (DataGridViewColumn) this.Column3, (DataGridViewColumn) this.Column2, (DataGridViewColumn) this.Column6);
      this.dataGridView1.Dock = DockStyle.Fill;
      this.dataGridView1.Location = new Point(0, 0);
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.RowTemplate.Height = 23;
      this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.dataGridView1.Size = new Size(625, 243);
      this.dataGridView1.TabIndex = 0;
      this.Column1.DataPropertyName = "CheckBox";
      this.Column1.FillWeight = 30.45685f;
      this.Column1.HeaderText = "";
      this.Column1.Name = "CheckBox";
      this.Column1.Resizable = DataGridViewTriState.True;
      this.Column5.DataPropertyName = "Sender";
      this.Column5.FillWeight = 66.30251f;
      this.Column5.HeaderText = "发送人";
      this.Column5.Name = "Sender";
      this.Column5.ReadOnly = true;
      this.Column4.DataPropertyName = "Date";
      this.Column4.HeaderText = "日期";
      this.Column4.Name = "Date";
      this.Column4.ReadOnly = true;
      this.Column3.DataPropertyName = "Text";
      this.Column3.FillWeight = 203.2406f;
      this.Column3.HeaderText = "消息内容";
      this.Column3.Name = "Text";
      this.Column3.ReadOnly = true;
      this.Column2.DataPropertyName = "Id";
      this.Column2.HeaderText = "Id";
      this.Column2.Name = "Id";
      this.Column2.ReadOnly = true;
      this.Column2.Visible = false;
      this.Column6.DataPropertyName = "StatusString";
      this.Column6.HeaderText = "是否已读";
      this.Column6.Name = "StatusString";
      this.Column6.ReadOnly = true;
      this.YesBtn.Location = new Point(466, 4);
      this.YesBtn.Name = "m_btnDelete";
      this.YesBtn.Size = new Size(75, 23);
      this.YesBtn.TabIndex = 1;
      this.YesBtn.Text = "删除";
      this.YesBtn.UseVisualStyleBackColor = true;
      this.YesBtn.Click += new EventHandler(this.m_btnDelete_Click);
      this.NoBtn.DialogResult = DialogResult.Cancel;
      this.NoBtn.Location = new Point(547, 4);
      this.NoBtn.Name = "m_btnCancel";
      this.NoBtn.Size = new Size(75, 23);
      this.NoBtn.TabIndex = 2;
      this.NoBtn.Text = "取消";
      this.NoBtn.UseVisualStyleBackColor = true;
      this.NoBtn.Click += new EventHandler(this.m_btnCancel_Click);
      this.splitContainer1.Dock = DockStyle.Fill;
      this.splitContainer1.Location = new Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = Orientation.Horizontal;
      this.splitContainer1.Panel1.Controls.Add((Control) this.dataGridView1);
      this.splitContainer1.Panel2.Controls.Add((Control) this.YesBtn);
      this.splitContainer1.Panel2.Controls.Add((Control) this.NoBtn);
      this.splitContainer1.Panel2.Paint += new PaintEventHandler(this.splitContainer1_Panel2_Paint);
      this.splitContainer1.Size = new Size(625, 277);
      this.splitContainer1.SplitterDistance = 243;
      this.splitContainer1.TabIndex = 3;
      this.CheckBox.DataPropertyName = "CheckBox";
      this.CheckBox.FillWeight = 30.45685f;
      this.CheckBox.HeaderText = "删除";
      this.CheckBox.Name = "CheckBox";
      this.CheckBox.Resizable = DataGridViewTriState.True;
      this.CheckBox.Width = 44;
      this.SenderColumn.DataPropertyName = "Sender";
      this.SenderColumn.FillWeight = 66.30251f;
      this.SenderColumn.HeaderText = "发送人";
      this.SenderColumn.Name = "SenderColumn";
      this.SenderColumn.Width = 78;
      this.DateColumn.DataPropertyName = "Date";
      this.DateColumn.HeaderText = "日期";
      this.DateColumn.Name = "DateColumn";
      this.DateColumn.Width = 116;
      this.TextColumn.DataPropertyName = "Text";
      this.TextColumn.FillWeight = 203.2406f;
      this.TextColumn.HeaderText = "消息内容";
      this.TextColumn.Name = "TextColumn";
      this.TextColumn.Width = 237;
      this.IdColumn.DataPropertyName = "Id";
      this.IdColumn.HeaderText = "Id";
      this.IdColumn.Name = "IdColumn";
      this.IdColumn.Visible = false;
      this.DataGridViewTextBoxColumn1.DataPropertyName = "StatusString";
      this.DataGridViewTextBoxColumn1.HeaderText = "是否已读";
      this.DataGridViewTextBoxColumn1.Name = "DataGridViewTextBoxColumn1";
      this.DataGridViewTextBoxColumn1.Width = 116;
      this.AutoScaleDimensions = new SizeF(6f, 12f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = (IButtonControl) this.NoBtn;
      this.ClientSize = new Size(625, 277);
      this.Controls.Add((Control) this.splitContainer1);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.Icon = (Icon) componentResourceManager.GetObject("$this.Icon");
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DlgMessageBox";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "消息";
      this.Load += new EventHandler(this.DlgMessageBox_Load);
      ((ISupportInitialize) this.dataGridView1).EndInit();
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((ISupportInitialize) this.splitContainer1).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
