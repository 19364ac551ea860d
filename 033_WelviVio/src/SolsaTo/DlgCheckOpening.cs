/*
 * Shows the pending wall, floor and beam openings in a Revit dialog. They load either from the
 * database project registered for the active document or from an XML file. The constructor gathers
 * and sorts the openings into OpiningList before building the controls. On Load the list is bound
 * to the grid, an AddTag request is made, and a hidden pipe-type combo column is filled from the
 * same list by row index. Pipe-type edits write back into OpiningList, double-click or Locate
 * selects and zooms to the row's tag, and closing makes a ClearTag request; GetInstance keeps one
 * live dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit.MEP.Opening;
using System.IO;
using Autodesk.Revit;
using Forms = System.Windows.Forms;
using Assist;

namespace SolsaTo
{
    public class DlgCheckOpening : Forms.Form
    {
        /// <summary>
        /// Backs GetInstance; a disposed form counts as absent, so a new dialog is built after the
        /// previous one closes.
        /// </summary>
        static DlgCheckOpening _dlg;
        /// <summary>
        /// Receives the RequestId values made through Do, such as AddTag on Load and ClearTag on
        /// close.
        /// </summary>
        public Request Request { get; private set; } = new Request();
        public Autodesk.Revit.UI.UIDocument mUiDoc;
        public List<FamilyInstance> FamilyInstanceList = new List<FamilyInstance>();
        /// <summary>
        /// True when openings come from the database project rather than the XML file; it also
        /// decides which radio button is checked and whether txtFileName is shown.
        /// </summary>
        public bool IsServer;
        string fileName;
        /// <summary>
        /// Bound as the grid's DataSource on Load, so grid row N maps to OpiningList[N]; the Load
        /// loop, the pipe-type handler and ised all rely on that mapping.
        /// </summary>
        public BindingList<DbOpeningBase> OpiningList = new BindingList<DbOpeningBase>();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridViewTextBoxColumn column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn column5;
        private System.Windows.Forms.DataGridViewTextBoxColumn column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn column7;
        private System.Windows.Forms.DataGridViewTextBoxColumn column8;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colSelect;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnLocate;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.RadioButton rbtnClient;
        private System.Windows.Forms.RadioButton rbtnServer;
        private System.Windows.Forms.Button btnAddMessage;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex;

        /// <summary>
        /// Returns the existing dialog while it is alive and ignores the new arguments, so a second
        /// call with another fileName still shows the file chosen first. A new dialog is built only
        /// when none exists or the last one was disposed.
        /// </summary>
        public static DlgCheckOpening GetInstance(UIDocument doc,bool service,string fileName)
        {
            if (_dlg == null || _dlg.IsDisposed)
            {
                _dlg = new DlgCheckOpening(doc, service, fileName);
            }
            return _dlg;
        }
        private void Do(RequestId request)
        {
            this.Request.Make(request);
        }

        public DlgCheckOpening(UIDocument doc, bool server,string fileName)
        {
            IsServer = server;
            this.mUiDoc = doc;
            this.fileName = fileName;
            // Openings are collected into a plain list in wall, floor, beam order, then wrapped
            // and sorted.
            List<DbOpeningBase> list = new List<DbOpeningBase>();
            if (server)
            {
                // Looks up the database project tied to the current document; a null result leaves
                // the list empty and only shows a message.
                DBService.DbProject project = DBService.DbProject.GetProjectByCurrentDoc(doc.Document);
                if (project != null)
                {
                    foreach (DbWallToBeOpened item in DbWallToBeOpened.GetByProject(project))
                    {
                        list.Add(item);
                    }
                    foreach (DbFloorToBeOpened item in DbFloorToBeOpened.GetByProject(project))
                    {
                        list.Add(item);
                    }
                    foreach (DbBeamToBeOpened item in DbBeamToBeOpened.GetByProject(project))
                    {
                        list.Add(item);
                    }
                }
                else
                {
                    MessageBox.Show("当前项目没有注册打孔项目");
                }

            }
            else
            {
                // Client mode reads all three opening kinds from the same XML file path.
                FileInfo fileInfo = new FileInfo(fileName);
                if (fileInfo.Exists)
                {
                    foreach (DbWallToBeOpened item in DbWallToBeOpened.ReadFromXML(fileInfo.FullName))
                    {
                        list.Add(item);
                    }
                    foreach (DbFloorToBeOpened item in DbFloorToBeOpened.ReadFromXML(fileInfo.FullName))
                    {
                        list.Add(item);
                    }
                    foreach (DbBeamToBeOpened item in DbBeamToBeOpened.ReadFromXML(fileInfo.FullName))
                    {
                        list.Add(item);
                    }
                }
                else
                {
                    MessageBox.Show("文件不存在,请调用打开并选择正确的文件");
                    // The form cannot close before it is shown, so closing is deferred to the
                    // first Shown event; the empty list is still bound in the meantime.
                    this.Shown += (s, e) => this.Close();
                }

            }
            OpiningList = new BindingList<DbOpeningBase>(list);
            // Sorting happens before InitializeComponent and before binding, so grid rows appear
            // in display order.
            DbOpeningBase.SortReportsByDisplayOrder(ref OpiningList);
            InitializeComponent();
            if (server)
            {
                this.rbtnClient.Checked = false;
                this.rbtnServer.Checked = true;
                this.txtFileName.Visible = false;
            }
            else
            {
                this.rbtnClient.Checked = true;
                this.rbtnServer.Checked = false;
                this.txtFileName.Visible = true;
                this.txtFileName.Text = fileName;
            }

        }

        /// <summary>
        /// Switches to a 3D view first, then binds the list. Columns generated from the bound type
        /// exist only after DataSource is set, which is why the hiding and renaming loop comes
        /// last.
        /// </summary>
        private void DlgCheckOpening_Load(object sender, EventArgs e)
        {
            HightView(mUiDoc);
            dgv.DataSource = OpiningList;
            //添加管线标记
            this.Do(RequestId.AddTag);
            //dgv的管道类型设置为下拉框
            DataGridViewComboBoxColumn comboColumn = new DataGridViewComboBoxColumn();

            //DataGridViewComboBoxCell的源
            comboColumn.DisplayStyle = Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            // Display index 8 places the combo column among the bound columns; it is hidden right
            // after being added.
            comboColumn.DisplayIndex = 8;
            comboColumn.DataSource = ConfigDataOperate.GetDrivePipeTypeName();
            comboColumn.Name = "DrivePipeTypeName";
            comboColumn.HeaderText = "管道类型";

            //添加
            dgv.Columns.Add(comboColumn);

            comboColumn.Visible = false;
            //自动充值序号
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // Rows are numbered from 1, so the row at index 0 shows "1" in the 序号 column,
                // which is the designer's colIndex column.
                int index = (row.Index+1);
                row.Cells["序号"].Value = index.ToString();
                // Copies each opening's pipe type into the combo cell by matching row index to
                // list index; this only holds while rows keep the list order.
                row.Cells["DrivePipeTypeName"].Value = OpiningList[row.Index].DrivePipeTypeName;
            }
            //设置
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                // Turning sorting off for every column keeps row indices aligned with OpiningList,
                // which the pipe-type handler and ised depend on.
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.DefaultCellStyle.BackColor = System.Drawing.Color.DarkGray;
                if (column.Name.Equals("DbIdRef")|| column.Name.Equals("ElementId"))
                {
                    column.Visible = false;
                }
                else if (column.Name.Equals("管道标记名称"))
                {
                    // The header gets a line break so the note sits under the title; header
                    // WrapMode is set to True in InitializeComponent.
                    column.HeaderText = "管道标记\r\n（删除禁用）";
                    column.ReadOnly = true;
                }//孔洞类型
                else if (column.Name.Equals("Type"))
                {
                    column.ReadOnly = true;
                }
            }
        }
        /// <summary>
        /// Close also raises FormClosing, which makes the same ClearTag request a second time.
        /// </summary>
        void Cancel(object sender, EventArgs e)
        {
            this.Do(RequestId.ClearTag);
            this.Close();
        }

        private void DlgCheckOpening_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing the form here makes IsDisposed true, so the next GetInstance call builds a
            // new dialog.
            base.Dispose();
        }

        private void DlgCheckOpening_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every path that closes the form passes here, including Escape, Cancel and the
            // window's close box, so each close makes a ClearTag request to match the AddTag made
            // on Load.
            this.Do(RequestId.ClearTag);
        }

        private void dataGridView_Opening_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
         }

        private void dataGridView_Opening_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
 
        }

        /// <summary>
        /// Uses only the first selected row. It finds that opening's tag element in the document
        /// through DbOpeningBase.FindTag, selects it, and zooms the active view around its bounding
        /// box; with no selection or no tag found, nothing happens.
        /// </summary>
        void ised()
        {
            if (this.dgv.SelectedRows.Count > 0)
            {
                int index = this.dgv.SelectedRows[0].Index;
                Element ele = DbOpeningBase.FindTag(((BindingList<DbOpeningBase>)this.dgv.DataSource)[index], mUiDoc.Document);
                if (ele != null)
                {
                    List<Element> elements = new List<Element>();
                    elements.Add(ele);
                    RevitVersionFuncs.SetSelection(this.mUiDoc.Selection, elements);
                    Autodesk.Revit.UI.UIView view = null;
                    // The UIView whose id matches the active view is needed because zooming is
                    // done on a UIView, not on a View.
                    foreach (Autodesk.Revit.UI.UIView id in this.mUiDoc.GetOpenUIViews())
                    {
                        if (id.ViewId.Equals(this.mUiDoc.ActiveView.Id))
                        {
                            view = id;
                            break;
                        }
                    }
                    BoundingBoxXYZ box = ele.get_BoundingBox(mUiDoc.ActiveView);
                    // An element not shown in the active view has no bounding box there, so the
                    // zoom is skipped.
                    if (box == null)
                    {
                        return;
                    }
                    XYZ min = box.Min;
                    XYZ max = box.Max;
                    // The box diagonal, scaled by ten, shifts both corners before they are passed
                    // to ZoomAndCenterRectangle.
                    XYZ offset = max - min;
                    offset *= 10d;
                    min += offset;
                    max -= offset;
                    view.ZoomAndCenterRectangle(min, max);
                }
            }
        }


        private void AddMessage(object sender, EventArgs e)
        {

        }

        private void btnLocate_Click(object sender, EventArgs e)
        {
            ised();
        }

        private void dataGridView_Opening_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses one ComboBox editing control across cells, so the handler is removed
            // before it is added, which keeps it from firing several times per change.
            if (this.dgv.CurrentCell.OwningColumn.Name == "DrivePipeTypeName")
            {
                ((Forms.ComboBox)e.Control).SelectedIndexChanged -= DatagridviewCell_SelectedIndexChanged;
                ((Forms.ComboBox)e.Control).SelectedIndexChanged += DatagridviewCell_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Writes straight into the bound list item rather than the cell, using the current cell's
        /// row index as the list index.
        /// </summary>
        private void DatagridviewCell_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 单元格对象转型
            Forms.ComboBox comboBox = sender as Forms.ComboBox;

            if (comboBox == null || comboBox.SelectedItem == null) return;

            int row = this.dgv.CurrentCell.RowIndex;    // 行
            string head = this.dgv.CurrentCell.OwningColumn.Name;   // 标题

            // comboBox的值
            string value = comboBox.SelectedItem.ToString();
            if (head == "DrivePipeTypeName")
            {
                OpiningList[row].DrivePipeTypeName = value;
            }
        }

        private void DlgCheckOpening_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is set in InitializeComponent, so the form receives Escape even when
                // the grid has focus.
                Keys kc = e.KeyCode;
                if (kc == Keys.Escape)
                {
                    this.Close();
                }
            }
            catch { }
        }

        private void dataGridView_Opening_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ised();
        }

        /// <summary>
        /// Hooked to the form's own MouseDoubleClick, while the other handler serves the grid; both
        /// locate the selected row.
        /// </summary>
        private void dataGridView_Opening_MouseDoubleClick_1(object sender, MouseEventArgs e)
        {
            ised();
        }


        /// <summary>
        /// 高亮显示
        /// </summary>
        /// <param name="Doc"></param>
        private void HightView(UIDocument Doc)
        {
            //收集 3D视图，如果没有命名为 {3D} 的默认视图，则新建该视图
            if (!(Doc.ActiveView is View3D))
            {
                // Runs only when the active view is not 3D. It looks for a 3D view named "{3D}",
                // creates an isometric one with that name if none is found, then makes it the
                // active view.
                View3D view3D = null;
                Transaction collectTransaction = new Transaction(Doc.Document, "收集3D视图");
                try
                {
                    collectTransaction.Start();
                    FilteredElementCollector collector = new FilteredElementCollector(Doc.Document);
                    collector.OfClass(typeof(View3D));
                    foreach (Element view in collector.ToElements())
                    {
                        if (view.Name == "{3D}")
                        {
                            view3D = view as View3D;
                            break;
                        }
                    }
                    collectTransaction.Commit();
                }
                catch
                {
                    collectTransaction.RollBack();
                }

                if (view3D == null)
                {
                    Transaction trans = new Transaction(Doc.Document, "new 3D");

                    try
                    {
                        trans.Start();
                        FilteredElementCollector All = new FilteredElementCollector(Doc.Document);
                        All.WhereElementIsNotElementType();
                        All.ToElements();
                        // Takes the first view family type of the three-dimensional family as the
                        // type for the new isometric view.
                        ViewFamilyType view3DType = (from v in new FilteredElementCollector(Doc.Document).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>() where ViewFamily.ThreeDimensional == v.ViewFamily select v).FirstOrDefault<ViewFamilyType>();
                        view3D = Autodesk.Revit.DB.View3D.CreateIsometric(Doc.Document, view3DType.Id);
                        view3D.Name = "{3D}";
                        view3D.DetailLevel = ViewDetailLevel.Fine;
                        view3D.DisplayStyle = DisplayStyle.Realistic;

                        trans.Commit();
                    }
                    catch
                    {
                        // On failure the creation is rolled back and the dialog closes.
                        trans.RollBack();
                        Close();
                    }
                }
                Doc.ActiveView = view3D;
            }
        }

        /// <summary>
        /// Disposes the designer components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout, but only colIndex is added to the grid; column1 to column8
        /// and colSelect are created without being added. Several buttons, both radio buttons and
        /// the file name box start hidden. KeyPreview, CancelButton and the Load, closing, key and
        /// double-click handlers are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgCheckOpening));
            this.colSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnLocate = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.rbtnClient = new System.Windows.Forms.RadioButton();
            this.rbtnServer = new System.Windows.Forms.RadioButton();
            this.btnAddMessage = new System.Windows.Forms.Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.SuspendLayout();
            // 
            // colSelect
            // 
            this.colSelect.HeaderText = "选择";
            this.colSelect.Name = "colSelect";
            this.colSelect.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colSelect.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colSelect.Width = 641;
            // 
            // column1
            // 
            this.column1.FillWeight = 101.5228F;
            this.column1.HeaderText = "列1";
            this.column1.Name = "column1";
            this.column1.ReadOnly = true;
            this.column1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.column1.Visible = false;
            this.column1.Width = 80;
            // 
            // column2
            // 
            this.column2.HeaderText = "列2";
            this.column2.Name = "column2";
            this.column2.ReadOnly = true;
            this.column2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.column2.Visible = false;
            this.column2.Width = 80;
            // 
            // column3
            // 
            this.column3.HeaderText = "列3";
            this.column3.Name = "column3";
            this.column3.ReadOnly = true;
            this.column3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.column3.Visible = false;
            this.column3.Width = 80;
            // 
            // column4
            // 
            this.column4.HeaderText = "列4";
            this.column4.Name = "column4";
            this.column4.ReadOnly = true;
            this.column4.Visible = false;
            this.column4.Width = 81;
            // 
            // column5
            // 
            this.column5.HeaderText = "列5";
            this.column5.Name = "column5";
            this.column5.Visible = false;
            this.column5.Width = 80;
            // 
            // column6
            // 
            this.column6.HeaderText = "列6";
            this.column6.Name = "column6";
            this.column6.ReadOnly = true;
            this.column6.Visible = false;
            this.column6.Width = 80;
            // 
            // column7
            // 
            this.column7.HeaderText = "列7";
            this.column7.Name = "column7";
            this.column7.ReadOnly = true;
            this.column7.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.column7.Visible = false;
            this.column7.Width = 80;
            // 
            // column8
            // 
            this.column8.HeaderText = "列8";
            this.column8.Name = "column8";
            this.column8.ReadOnly = true;
            this.column8.Visible = false;
            this.column8.Width = 80;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(720, 333);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.Cancel);
            // 
            // btnLocate
            // 
            this.btnLocate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLocate.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnLocate.Location = new System.Drawing.Point(639, 333);
            this.btnLocate.Name = "btnLocate";
            this.btnLocate.Size = new System.Drawing.Size(75, 23);
            this.btnLocate.TabIndex = 1;
            this.btnLocate.Text = "定位";
            this.btnLocate.UseVisualStyleBackColor = true;
            this.btnLocate.Click += new System.EventHandler(this.btnLocate_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOpen.Location = new System.Drawing.Point(682, 41);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 2;
            this.btnOpen.Text = "打开";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Visible = false;
            // 
            // rbtnClient
            // 
            this.rbtnClient.AutoSize = true;
            this.rbtnClient.Checked = true;
            this.rbtnClient.Enabled = false;
            this.rbtnClient.Location = new System.Drawing.Point(682, 70);
            this.rbtnClient.Name = "rbtnClient";
            this.rbtnClient.Size = new System.Drawing.Size(95, 16);
            this.rbtnClient.TabIndex = 9;
            this.rbtnClient.TabStop = true;
            this.rbtnClient.Text = "客户端";
            this.rbtnClient.UseVisualStyleBackColor = true;
            this.rbtnClient.Visible = false;
            // 
            // rbtnServer
            // 
            this.rbtnServer.AutoSize = true;
            this.rbtnServer.Enabled = false;
            this.rbtnServer.Location = new System.Drawing.Point(682, 92);
            this.rbtnServer.Name = "rbtnServer";
            this.rbtnServer.Size = new System.Drawing.Size(83, 16);
            this.rbtnServer.TabIndex = 10;
            this.rbtnServer.Text = "服务器";
            this.rbtnServer.UseVisualStyleBackColor = true;
            this.rbtnServer.Visible = false;
            // 
            // btnAddMessage
            // 
            this.btnAddMessage.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAddMessage.Location = new System.Drawing.Point(682, 12);
            this.btnAddMessage.Name = "btnAddMessage";
            this.btnAddMessage.Size = new System.Drawing.Size(75, 23);
            this.btnAddMessage.TabIndex = 0;
            this.btnAddMessage.Text = "添加";
            this.btnAddMessage.UseVisualStyleBackColor = true;
            this.btnAddMessage.Visible = false;
            this.btnAddMessage.Click += new System.EventHandler(this.AddMessage);
            // 
            // txtFileName
            // 
            this.txtFileName.Enabled = false;
            this.txtFileName.Location = new System.Drawing.Point(682, 123);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(113, 21);
            this.txtFileName.TabIndex = 11;
            this.txtFileName.Visible = false;
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToOrderColumns = true;
            this.dgv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgv.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeadersStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            columnHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndex});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv.DefaultCellStyle = defaultCellStyle;
            this.dgv.Location = new System.Drawing.Point(3, 2);
            this.dgv.Name = "dgv";
            rowHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeadersStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            rowHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.dgv.RowTemplate.Height = 23;
            this.dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv.Size = new System.Drawing.Size(830, 325);
            this.dgv.TabIndex = 0;
            this.dgv.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_Opening_CellContentClick);
            this.dgv.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_Opening_CellMouseClick);
            this.dgv.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView_Opening_EditingControlShowing);
            this.dgv.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dataGridView_Opening_MouseDoubleClick);
            // 
            // colIndex
            // 
            this.colIndex.FillWeight = 101.5228F;
            this.colIndex.HeaderText = "序号";
            this.colIndex.Name = "序号";
            this.colIndex.ReadOnly = true;
            // 
            // DlgCheckOpening
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(834, 359);
            this.Controls.Add(this.dgv);
            this.Controls.Add(this.rbtnServer);
            this.Controls.Add(this.rbtnClient);
            this.Controls.Add(this.btnAddMessage);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnLocate);
            this.Controls.Add(this.txtFileName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(650, 199);
            this.Name = "DlgCheckOpening";
            this.ShowInTaskbar = false;
            this.Text = "检查开洞";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgCheckOpening_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgCheckOpening_FormClosed);
            this.Load += new System.EventHandler(this.DlgCheckOpening_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgCheckOpening_KeyDown);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dataGridView_Opening_MouseDoubleClick_1);
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
