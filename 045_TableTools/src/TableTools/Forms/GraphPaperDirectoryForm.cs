/*
 * Hosts a table-editing form inside a dialog that builds a sheet directory table from the
 * document's view sheets, either to place in Revit or to export to Excel. The constructor builds
 * the controls, copies two table style files into the working folder if they are missing, embeds a
 * TableCommonForm in panel1 with ten fixed column properties, and lists every sheet name in the
 * checked list, all checked. The draw button marks the result for Revit, while the Excel button
 * first runs an export settings dialog and builds a TableExportKit. Closing with OK saves the
 * embedded form's data and builds the table body from the checked sheets; a No result keeps the
 * dialog open.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Assist;
using TableTools;
using TableTools.Creator;
using TableTools.DataDefine;
using TableTools.Kits;
using static TableTools.Kits.TableExportKit;
using WelviVio.LIB;

namespace TableTools.Forms
{
    /// <summary>
    /// 图纸目录表导出视图
    /// </summary>
    public class GraphPaperDirectoryForm : System.Windows.Forms.Form
    {
        ExternalCommandData commandData = null;
        TableCommonForm tableCommonForm = null;
        /// <summary>
        /// Set true by the draw button and false by the Excel path; the caller reads it through
        /// IsDrawingToRevit.
        /// </summary>
        bool isSendToRvt = false;
        /// <summary>
        /// Holds the sheets in the same order as the checked list items, so index i means the same
        /// sheet in both; GetSelect_ViewSheetList depends on this.
        /// </summary>
        List<ViewSheet> theViewSheetList;
        /// <summary>
        /// Assigned only on the Excel path after the settings dialog returns OK, so after the draw
        /// button ExportKit is still null.
        /// </summary>
        TableExportKit tableExportKit;
        public TableExportKit ExportKit => tableExportKit;
        public bool IsDrawingToRevit => isSendToRvt;
        /// <summary>
        /// Delegates to the embedded form, which the constructor creates, so it can be read once
        /// construction finishes.
        /// </summary>
        public TableInfos TheTableInfos => tableCommonForm.TheTableInfos;

        System.ComponentModel.IContainer components;  // 必要的设计器变量。
        GroupBox gbShowTable;
        CheckedListBox selectTableSheetChecketListBox;
        Button buttionOK;
        Button buttionCancel;
        DataGridViewTextBoxColumn 字段类型;
        DataGridViewTextBoxColumn 测试参数;
        ContextMenuStrip selectContenterMenu;
        private ToolStripMenuItem ToolStripMenuItemSelectAll;
        private ToolStripMenuItem ToolStripMenuItemUnselectAll;
        private ToolStripMenuItem ToolStripMenuItemChange;
        System.Windows.Forms.Panel panel1;
        Button buttonClose;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GraphPaperDirectoryForm(ExternalCommandData cmdData)
        {
            theViewSheetList = new List<ViewSheet>();
            commandData = cmdData;
            // Must run before InitTableCommonFormWidget, which adds the embedded form to panel1
            // and fills the checked list.
            InitializeComponent();
            InitTableCommonFormWidget();
        }

        /// <summary>
        /// 起到DialogResult的作用，DialogResult.OK时FormClose事件完成数据保存功能，
        /// DialogResult.No时通知调用者数据无效，DialogResult.Cancel作为指示中间过程
        /// 的Cancel用，不设任何处理，在其他事件中用同样方法处理了数据设置。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // An empty table sets No, and FormClosing then cancels the close, so the user stays in
            // the dialog.
            if (tableCommonForm.TheTableInfos.IsNull())
            {
                MessageBox.Show("不能生成空表。", "红叶软件提示");
                DialogResult = DialogResult.No;
                return;
            }
            // OK makes FormClosing save the data and build the body; the flag tells the caller to
            // draw into Revit.
            DialogResult = DialogResult.OK;
            isSendToRvt = true;
        }

        /// <summary>
        /// 起到DialogResult的作用，DialogResult.OK时FormClose事件完成数据保存功能，
        /// DialogResult.No时通知调用者数据无效，DialogResult.Cancel作为指示中间过程
        /// 的Cancel用，不设任何处理，在其他事件中用同样方法处理了数据设置。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // The same empty-table guard as the draw button, applied before the export settings
            // are opened.
            if (tableCommonForm.TheTableInfos.IsNull())
            {
                MessageBox.Show("不能生成空表。", "红叶软件提示");
                DialogResult = DialogResult.No;
                return;
            }

            string fontName = TheTableInfos.FontName();
            // The cast truncates the quotient, e.g. a height of 3.5 gives 3.5 / 0.353 ≈ 9.92, so
            // the size becomes 9.
            int fontSize = (int)(TheTableInfos.FontHeight() / 0.353);

            using (ExportExcelSettingForm exportForm = new ExportExcelSettingForm(
                    ExportExcelSettingForm.ExportType.GraphPaperDirectory, fontName, fontSize))
            {
                // Passes the head's row size and the current body end row; the value the dialog
                // returns is written back to BadyEndRowNumber below.
                exportForm.SetPageRowInfo(tableCommonForm.TheTableInfos.Head.RowSize,
                                          tableCommonForm.TheTableInfos.Head.TableSourceInfo.BadyEndRowNumber);
                // If the settings dialog is not accepted, No keeps this form open and leaves
                // tableExportKit unchanged.
                if (exportForm.ShowDialog(this) != DialogResult.OK)
                {
                    DialogResult = DialogResult.No;
                    return;
                }

                FontSetting fontInfo = new FontSetting();
                fontInfo.name = exportForm.FontName;
                fontInfo.size = exportForm.FontSize;
                fontInfo.alignmentH = (_tagHorizontalAlignment)exportForm.FontHorizontalalignment;
                fontInfo.alignmentV = (_tagVerticalAlignment)exportForm.FontVerticalAlignment;
                tableCommonForm.TheTableInfos.Head.TableSourceInfo.BadyEndRowNumber = exportForm.EndRowInfo;

                tableExportKit = new TableExportKit(tableCommonForm.TheTableInfos,
                                                    exportForm.UsingDefaultFontSetting, fontInfo);
            }


            // OK still runs the save and body build in FormClosing, while the false flag tells the
            // caller to export rather than draw.
            DialogResult = DialogResult.OK;
            isSendToRvt = false;
        }

        private void GraphPaperDirectoryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK result saves. If saving fails, the message is shown and the close is
            // cancelled so the user can correct the input.
            if (DialogResult == DialogResult.OK)
            {
                string meg = "";
                if (!SaveDataWhenFormClose(ref meg))
                {
                    MessageBox.Show(meg, "红叶软件提示");
                    e.Cancel = true;
                    return;
                }
            }
            else if (DialogResult == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }
        }

        private void 全选ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checks every sheet in the list.
            for (int i = 0; i < selectTableSheetChecketListBox.Items.Count; i++)
            {
                selectTableSheetChecketListBox.SetItemChecked(i, true);
            }
        }

        private void 全不ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unchecks every sheet in the list.
            for (int i = 0; i < selectTableSheetChecketListBox.Items.Count; i++)
            {
                selectTableSheetChecketListBox.SetItemChecked(i, false);
            }
        }

        private void ToolStripMenuItemChange_Click(object sender, EventArgs e)
        {
            // Flips the check state of each item, inverting the selection.
            for (int i = 0; i < selectTableSheetChecketListBox.Items.Count; i++)
            {
                bool state = selectTableSheetChecketListBox.GetItemChecked(i);
                selectTableSheetChecketListBox.SetItemChecked(i, !state);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitTableCommonFormWidget()
        {
            // Style templates are copied from the application's resource folder to the working
            // location only when no copy exists there, so an existing copy is reused as is.
            string filePathS1 = AssistFunc.GetAppRootPath() + @"\Resource\TableRes\table_无表头宽边框宽底纹.TTS";
            string filePathS2 = Product.WorkingLocation + @"\无表头宽边框宽底纹.TTS";
            if (!System.IO.File.Exists(filePathS2))
            {
                CopyFile(filePathS1, filePathS2);
            }

            string filePathT1 = AssistFunc.GetAppRootPath() + @"\Resource\TableRes\table_无表头无边框宽底纹.TTS";
            string filePathT2 = Product.WorkingLocation + @"\无表头无边框宽底纹.TTS";
            if (!System.IO.File.Exists(filePathT2))
            {
                CopyFile(filePathT1, filePathT2);
            }

            // The ten column names match the keys of GetPropertyAnnotationDict one for one.
            List<string> forColumnProperties = new List<string>();
            forColumnProperties.Add("图号");
            forColumnProperties.Add("图名");
            forColumnProperties.Add("规格");
            forColumnProperties.Add("比例");
            forColumnProperties.Add("版次");
            forColumnProperties.Add("状态");
            forColumnProperties.Add("共几张");
            forColumnProperties.Add("第几张");
            forColumnProperties.Add("备注");
            forColumnProperties.Add("替代");

            Dictionary<string, string> dictPropertyAnnotation = (GetPropertyAnnotationDict());

            tableCommonForm = new TableCommonForm(commandData, filePathS2, filePathT2, "图纸目录导出",
                                                  "图纸目录导出", forColumnProperties, dictPropertyAnnotation);
            // These steps turn the form into a borderless child that fills panel1 instead of a
            // separate window.
            tableCommonForm.TopLevel = false;   //  不作为顶级窗口。
            tableCommonForm.Dock = DockStyle.Fill;   //  设置为停靠，而不是默认的窗口。
            tableCommonForm.FormBorderStyle = FormBorderStyle.None;   //  窗口边框和圆角。
            panel1.Controls.Add(tableCommonForm);   //  添加到指定的容器中。
            tableCommonForm.Show();

            // Each sheet is added and then checked; i is the index of the item just added, which
            // works because the list starts empty.
            theViewSheetList = GraphPaperDirectoryCreator.GetViewSheetList(commandData);
            int i = 0;
            foreach (var item in theViewSheetList)
            {
                selectTableSheetChecketListBox.Items.Add(item.Name);
                selectTableSheetChecketListBox.SetItemChecked(i, true);
                i++;
            }
        }

        private void CopyFile(string sourcePath, string destPath)
        {
            // Any copy exception is caught and ignored, so initialisation carries on and the
            // embedded form gets the destination path whether or not the file exists.
            try
            {
                System.IO.File.Copy(sourcePath, destPath);
            }
            catch (Exception)
            {

            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool SaveDataWhenFormClose(ref string errorTips)
        {
            // On failure errorTips holds the embedded form's message and the body is not rebuilt.
            if (!tableCommonForm.SaveData(ref errorTips))
                return false;

            GraphPaperDirectoryCreator gpdc = new GraphPaperDirectoryCreator(commandData);
            // Builds the body from the effective columns and the checked sheets in list order;
            // with no sheets checked, an empty list is passed.
            tableCommonForm.TheTableInfos.Body = gpdc.CreateTableBody(tableCommonForm.TheTableInfos.EffectiveColumnParameterList(),
                                                                      GetSelect_ViewSheetList());
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<ViewSheet> GetSelect_ViewSheetList()
        {
            List<ViewSheet> auditRecordVSList = new List<ViewSheet>();
            // Maps checked positions back to sheets by index, e.g. with items 0 and 2 checked, it
            // returns theViewSheetList[0] and theViewSheetList[2].
            for (int i = 0; i < selectTableSheetChecketListBox.Items.Count; i++)
            {
                if (selectTableSheetChecketListBox.GetItemChecked(i))
                {
                    auditRecordVSList.Add(theViewSheetList[i]);
                }
            }
            return auditRecordVSList;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Dictionary<string, string> GetPropertyAnnotationDict()
        {
            // Each key maps to identical text, so each column's annotation equals its property
            // name.
            Dictionary<string, string> annotatDict = new Dictionary<string, string>() {
                { "图号", "图号" },
                { "图名", "图名" },
                { "规格", "规格" },
                { "比例", "比例" },
                { "版次", "版次" },
                { "状态", "状态" },
                { "共几张", "共几张" },
                { "第几张", "第几张" },
                { "备注", "备注" },
                { "替代", "替代" }
            };
            return annotatDict;
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 必需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphPaperDirectoryForm));
            this.gbShowTable = new System.Windows.Forms.GroupBox();
            this.selectTableSheetChecketListBox = new System.Windows.Forms.CheckedListBox();
            this.selectContenterMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemUnselectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemChange = new System.Windows.Forms.ToolStripMenuItem();
            this.buttionOK = new System.Windows.Forms.Button();
            this.buttionCancel = new System.Windows.Forms.Button();
            this.字段类型 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.测试参数 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.gbShowTable.SuspendLayout();
            this.selectContenterMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbShowTable
            // 
            this.gbShowTable.Controls.Add(this.selectTableSheetChecketListBox);
            this.gbShowTable.Location = new System.Drawing.Point(691, 4);
            this.gbShowTable.Name = "gbShowTable";
            this.gbShowTable.Size = new System.Drawing.Size(163, 268);
            this.gbShowTable.TabIndex = 4;
            this.gbShowTable.TabStop = false;
            this.gbShowTable.Text = "选择需要导出的图";
            // 
            // selectTableSheetChecketListBox
            // 
            this.selectTableSheetChecketListBox.ContextMenuStrip = this.selectContenterMenu;
            this.selectTableSheetChecketListBox.FormattingEnabled = true;
            this.selectTableSheetChecketListBox.HorizontalScrollbar = true;
            this.selectTableSheetChecketListBox.Location = new System.Drawing.Point(8, 17);
            this.selectTableSheetChecketListBox.Name = "selectTableSheetChecketListBox";
            this.selectTableSheetChecketListBox.Size = new System.Drawing.Size(148, 244);
            this.selectTableSheetChecketListBox.TabIndex = 0;
            // 
            // selectContenterMenu
            // 
            this.selectContenterMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemSelectAll,
            this.ToolStripMenuItemUnselectAll,
            this.ToolStripMenuItemChange});
            this.selectContenterMenu.Name = "selectContenterMenu";
            this.selectContenterMenu.Size = new System.Drawing.Size(125, 70);
            // 
            // ToolStripMenuItemSelectAll
            // 
            this.ToolStripMenuItemSelectAll.Name = "ToolStripMenuItemSelectAll";
            this.ToolStripMenuItemSelectAll.Size = new System.Drawing.Size(124, 22);
            this.ToolStripMenuItemSelectAll.Text = "全选(&A)";
            this.ToolStripMenuItemSelectAll.Click += new System.EventHandler(this.全选ToolStripMenuItem_Click);
            // 
            // ToolStripMenuItemUnselectAll
            // 
            this.ToolStripMenuItemUnselectAll.Name = "ToolStripMenuItemUnselectAll";
            this.ToolStripMenuItemUnselectAll.Size = new System.Drawing.Size(124, 22);
            this.ToolStripMenuItemUnselectAll.Text = "全不(&I)";
            this.ToolStripMenuItemUnselectAll.Click += new System.EventHandler(this.全不ToolStripMenuItem_Click);
            // 
            // ToolStripMenuItemChange
            // 
            this.ToolStripMenuItemChange.Name = "ToolStripMenuItemChange";
            this.ToolStripMenuItemChange.Size = new System.Drawing.Size(124, 22);
            this.ToolStripMenuItemChange.Text = "反选(&I)";
            this.ToolStripMenuItemChange.Click += new System.EventHandler(this.ToolStripMenuItemChange_Click);
            // 
            // buttionOK
            // 
            this.buttionOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttionOK.Location = new System.Drawing.Point(691, 278);
            this.buttionOK.Name = "buttionOK";
            this.buttionOK.Size = new System.Drawing.Size(75, 24);
            this.buttionOK.TabIndex = 5;
            this.buttionOK.Text = "图上生成";
            this.buttionOK.UseVisualStyleBackColor = true;
            this.buttionOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttionCancel
            // 
            this.buttionCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttionCancel.Location = new System.Drawing.Point(779, 278);
            this.buttionCancel.Name = "buttionCancel";
            this.buttionCancel.Size = new System.Drawing.Size(75, 24);
            this.buttionCancel.TabIndex = 6;
            this.buttionCancel.Text = "导出Excel";
            this.buttionCancel.UseVisualStyleBackColor = true;
            this.buttionCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // 字段类型
            // 
            this.字段类型.HeaderText = "测试";
            this.字段类型.MaxInputLength = 100;
            this.字段类型.Name = "字段类型";
            this.字段类型.ReadOnly = true;
            this.字段类型.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.字段类型.Width = 76;
            // 
            // 测试参数
            // 
            this.测试参数.HeaderText = "测试参数";
            this.测试参数.MaxInputLength = 100;
            this.测试参数.Name = "测试参数";
            this.测试参数.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.测试参数.Width = 40;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(6, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(679, 299);
            this.panel1.TabIndex = 7;
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(692, 300);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 8;
            this.buttonClose.Text = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Visible = false;
            // 
            // GraphPaperDirectoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(859, 312);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttionCancel);
            this.Controls.Add(this.buttionOK);
            this.Controls.Add(this.gbShowTable);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphPaperDirectoryForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "图纸目录导出";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GraphPaperDirectoryForm_FormClosing);
            this.gbShowTable.ResumeLayout(false);
            this.selectContenterMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
