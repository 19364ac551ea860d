/*
 * A modal dialog that lists the material table programs for one template type and lets the user
 * add, edit, remove and pick one. Names and ids are loaded into parallel lists, the ListBox
 * holding names and ProgramIdList the ids at the same index, so ProgramId() relies on
 * UpdateProgramList refilling both together. Only one of the read and OK buttons is shown,
 * depending on the template type. Either one queries the statistics details for the selected
 * program, stores a built ImportMaterialTableInfos in TheTableInfos, and then closes the form with
 * DialogResult.OK through the button's own DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using WeldeRex;
using TableTools.DataDefine;
using System.Runtime.CompilerServices;

namespace TableTools.Forms
{
    public class TestMaterialInterfaceForm : Form
    {
        /// <summary>
        /// Passed unchanged to every TableInterface call.
        /// </summary>
        ExternalCommandData m_cmdData;
        ImportMaterialTableInfos m_TheTableInfos;
        /// <summary>
        /// Decides both which programs are listed (the custom flag in UpdateProgramList) and which
        /// of the read and OK buttons is visible.
        /// </summary>
        MaterialProgramInfos._Tag_TemplateType m_nTemplateType;

        #region 窗体设计
        private ListBox ProgramNameList;
        private Button AddProgramBtn;
        private Button EditProgramBtn;
        private Button RemoveProgramBtn;
        private Button OKBtn;
        private Button Reading1Btn;
        private IContainer components;
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ProgramName()
        {
            // With nothing selected, GetItemText of a null item gives an empty string.
            return ProgramNameList.GetItemText( ProgramNameList.SelectedItem );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ProgramId()
        {
            // Indexing with SelectedIndex -1 would throw, so every caller checks the selection
            // first.
            return ProgramIdList[ProgramNameList.SelectedIndex];
        }

        /// <summary>
        /// Stays null until a read or OK click. A caller should read it only after ShowDialog
        /// returns OK.
        /// </summary>
        public ImportMaterialTableInfos TheTableInfos
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_TheTableInfos;
            }
        }

        /// <summary>
        /// Kept index-aligned with ProgramNameList.Items, and filled and cleared only in
        /// UpdateProgramList.
        /// </summary>
        List<string> ProgramIdList = new List<string>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TestMaterialInterfaceForm( ExternalCommandData cmdData, MaterialProgramInfos._Tag_TemplateType templateType )
        {
            m_cmdData = cmdData;
            m_nTemplateType = templateType;
            InitializeComponent();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TestMaterialInterfaceForm_Load(object sender, EventArgs e)
        {
            // An Excel template shows OK and hides the read button, and every other type does the
            // reverse. The two buttons sit almost on top of each other, so only one may be visible
            // at a time.
            if (m_nTemplateType == MaterialProgramInfos._Tag_TemplateType.TT_EXCEL)
            {
                Reading1Btn.Visible = false;
            }
            else
            {
                OKBtn.Visible = false;
            }
            UpdateProgramList();
            if( ProgramNameList.Items.Count > 0 )
            {
                // Preselects the first program so the buttons have a target right away. An empty
                // list keeps SelectedIndex at -1.
                ProgramNameList.SelectedIndex = 0;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddProgramBtn_Click(object sender, EventArgs e)
        {
            string programId = "";
            TableInterface.AddMaterialTableProgram( m_cmdData, SubjectType.SJ_MATERIAL, m_nTemplateType, ref programId );
            UpdateProgramList();
            // After reloading, the last entry is selected. With an empty list this sets -1, which
            // clears the selection.
            ProgramNameList.SelectedIndex = ProgramNameList.Items.Count - 1;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EditProgramBtn_Click(object sender, EventArgs e)
        {
            int nIndex = ProgramNameList.SelectedIndex;
            if( nIndex < 0 )
                return;
            string programId = "";
            TableInterface.EditMaterialTableProgram( m_cmdData, ProgramName(), ProgramId(), SubjectType.SJ_MATERIAL, m_nTemplateType, ref programId );
            UpdateProgramList();
            // Restores the selection by position after reloading, so it points at the same program
            // only if the list order did not change.
            ProgramNameList.SelectedIndex = nIndex;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveProgramBtn_Click(object sender, EventArgs e)
        {
            if( ProgramNameList.SelectedIndex < 0 )
                return;
            TableInterface.RemoveProgram(SubjectType.SJ_MATERIAL, ProgramName(), ProgramId(), m_cmdData );
            UpdateProgramList();
            if( ProgramNameList.Items.Count > 0 )
            {
                // After a removal the selection moves to the last remaining entry, and an empty
                // list is left with no selection.
                ProgramNameList.SelectedIndex = ProgramNameList.Items.Count - 1;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Reading1Btn_Click(object sender, EventArgs e)
        {
            if( ProgramNameList.SelectedIndex < 0 )
                return;
            string errorMessage = "";
            List< CombinationOfAttributes > combinationModeList = new List<CombinationOfAttributes>();
            List<MaterialProgramInfos.FilterType> filterModeList = new List<MaterialProgramInfos.FilterType>();
            List<string> linkPath = new List<string>();
            // The four lists are filled through ref parameters for the selected name/id pair
            // before they are handed to the table builder.
            TableInterface.GetStatisticsDetailsWithMaterialTable(SubjectType.SJ_MATERIAL, m_cmdData, ProgramName(), ProgramId(),
                ref linkPath, ref combinationModeList, ref filterModeList, ref errorMessage);
            // Replaces any earlier result. The button's DialogResult.OK then closes the dialog
            // after this handler returns.
            m_TheTableInfos = Sample_HandleTablesFromLinks(linkPath, combinationModeList, filterModeList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OKBtn_Click(object sender, EventArgs e)
        {
            if( ProgramNameList.SelectedIndex < 0 )
                return;
            string message = "";
            List< CombinationOfAttributes > combinations = new List<CombinationOfAttributes>();
            List<MaterialProgramInfos.FilterType> filters = new List<MaterialProgramInfos.FilterType>();
            List<string> paths = new List<string>();
            TableInterface.GetStatisticsDetailsWithMaterialTable(SubjectType.SJ_MATERIAL, m_cmdData, ProgramName(), ProgramId(),
                ref paths, ref combinations, ref filters, ref message);
            // Same sequence as Reading1Btn_Click, run for the template types where this button is
            // the visible one.
            m_TheTableInfos = Sample_HandleTablesFromLinks(paths, combinations, filters);
        }

        // Escape cancels the dialog without running a button's handler.
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        // 模拟数据处理
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ImportMaterialTableInfos Sample_HandleTablesFromLinks(List<string> linkPath, List<CombinationOfAttributes> combinationModeList, List<MaterialProgramInfos.FilterType> filterModeList)
        {
            // Builds ten rows in two groups of five. Rows 1–5 are tagged SourceTableData with
            // volume and thickness cells, and rows 6–10 are tagged AppendTableData with width
            // cells and empty thickness. For i = 2 the first group gives number 3, volume "3立方米"
            // and count 21.
            ImportMaterialTableInfos tabInf = new ImportMaterialTableInfos( SubjectType.SJ_MATERIAL );

            for (var i = 0; i < 5; i ++ )
            {
                List<ImportTableCell> cells = new List<ImportTableCell>();
                ImportTableCell cell1 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "序号", (i + 1).ToString());
                cells.Add(cell1);
                ImportTableCell cell2 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "构件类型", "泡沫");
                cells.Add(cell2);
                int nVol = i + 1;
                ImportTableCell cell3 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "体积", (nVol).ToString() + "立方米");
                cells.Add(cell3);
                // i * 10 + 1 gives the counts 1, 11, 21, 31, 41 in both groups.
                int nCount = i * 10 + 1;
                ImportTableCell cell4 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "数量", nCount.ToString());
                cells.Add(cell4);
                ImportTableCell cell5 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "厚度", "20cm" );
                cells.Add(cell5);
                ImportTableCell cell6 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "长度", "100cm");
                cells.Add(cell6);
                ImportTableRow row = new ImportTableRow("SourceTableData", cells);
                tabInf.AddTableRecord(row);
            }
            for( var i = 0; i < 5; i ++ )
            {
                List<ImportTableCell> cells = new List<ImportTableCell>();
                ImportTableCell cell1 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "序号", (i + 6).ToString());
                cells.Add( cell1 );
                ImportTableCell cell2 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "构件类型", "木头" );
                cells.Add(cell2);
                ImportTableCell cell3 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "长度", (i + 1).ToString());
                cells.Add(cell3);
                ImportTableCell cell31 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "宽度", (i + 1).ToString());
                cells.Add(cell31);
                int nCount = i * 10 + 1;
                ImportTableCell cell4 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "数量", nCount.ToString());
                cells.Add(cell4);
                ImportTableCell cell7 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "厚度", "");
                cells.Add(cell7);
                ImportTableCell cell6 = new ImportTableCell(_Tag_ImportCellValueType.CVT_STRING, "长度", "");
                cells.Add(cell6);
                ImportTableRow row = new ImportTableRow("AppendTableData", cells);
                tabInf.AddTableRecord(row);
            }
            return tabInf;
        }

        // 列出材料详细表目录
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateProgramList()
        {
            // Both lists are cleared before refilling so that an index into the ListBox still
            // selects the matching id.
            ProgramNameList.Items.Clear();
            ProgramIdList.Clear();
            // An Excel template asks TableInterface for custom programs, and every other template
            // type asks for non-custom ones.
            bool bIsCustomFlag = false;
            if( m_nTemplateType == MaterialProgramInfos._Tag_TemplateType.TT_EXCEL )
                bIsCustomFlag = true;
            List< MaterialProgramInfos.BasicInfo > programInfos = TableInterface.GetProgramInfoList( SubjectType.SJ_MATERIAL, bIsCustomFlag, m_cmdData );
            foreach( var item in programInfos )
            {
                ProgramNameList.Items.Add( item.m_Name );
                ProgramIdList.Add( item.m_Id );
            }

        }

        #region Windows Form Designer generated code
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-owned components only on an explicit Dispose, then lets the base
            // Form release the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the list and five buttons. Add, Remove and Edit leave DialogResult at None so the
        /// dialog stays open, while OK and Read carry DialogResult.OK and close it after their
        /// Click handlers run. CancelButton is null, so Escape is handled only in ProcessDialogKey.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.ProgramNameList = new System.Windows.Forms.ListBox();
            this.AddProgramBtn = new System.Windows.Forms.Button();
            this.EditProgramBtn = new System.Windows.Forms.Button();
            this.RemoveProgramBtn = new System.Windows.Forms.Button();
            this.Reading1Btn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // ProgramNameList
            this.ProgramNameList.FormattingEnabled = true;
            this.ProgramNameList.ItemHeight = 12;
            this.ProgramNameList.Location = new System.Drawing.Point(12, 21);
            this.ProgramNameList.Name = "ProgramNameList";
            this.ProgramNameList.Size = new System.Drawing.Size(304, 172);
            this.ProgramNameList.TabIndex = 0;
            // AddProgramBtn
            this.AddProgramBtn.Location = new System.Drawing.Point(337, 20);
            this.AddProgramBtn.Name = "AddProgramBtn";
            this.AddProgramBtn.Size = new System.Drawing.Size(75, 23);
            this.AddProgramBtn.TabIndex = 1;
            this.AddProgramBtn.Text = "添加";
            this.AddProgramBtn.UseVisualStyleBackColor = true;
            this.AddProgramBtn.Click += new System.EventHandler(this.AddProgramBtn_Click);
            // EditProgramBtn
            this.EditProgramBtn.DialogResult = System.Windows.Forms.DialogResult.None;
            this.EditProgramBtn.Location = new System.Drawing.Point(337, 50);
            this.EditProgramBtn.Name = "EditProgramBtn";
            this.EditProgramBtn.Size = new System.Drawing.Size(75, 23);
            this.EditProgramBtn.TabIndex = 2;
            this.EditProgramBtn.Text = "编辑";
            this.EditProgramBtn.UseVisualStyleBackColor = true;
            this.EditProgramBtn.Click += new System.EventHandler(this.EditProgramBtn_Click);
            // RemoveProgramBtn
            this.RemoveProgramBtn.Location = new System.Drawing.Point(337, 80);
            this.RemoveProgramBtn.Name = "RemoveProgramBtn";
            this.RemoveProgramBtn.Size = new System.Drawing.Size(75, 23);
            this.RemoveProgramBtn.TabIndex = 3;
            this.RemoveProgramBtn.Text = "删除";
            this.RemoveProgramBtn.UseVisualStyleBackColor = true;
            this.RemoveProgramBtn.Click += new System.EventHandler(this.RemoveProgramBtn_Click);
            // OKBtn
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.Location = new System.Drawing.Point(337, 171);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 4;
            this.OKBtn.Text = "确定";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // Reading1Btn
            this.Reading1Btn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Reading1Btn.Location = new System.Drawing.Point(337, 170);
            this.Reading1Btn.Name = "Reading1Btn";
            this.Reading1Btn.Size = new System.Drawing.Size(75, 23);
            this.Reading1Btn.TabIndex = 5;
            this.Reading1Btn.Text = "读取";
            this.Reading1Btn.UseVisualStyleBackColor = true;
            this.Reading1Btn.Click += new System.EventHandler(this.Reading1Btn_Click);
            // TestMaterialInterfaceForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = null;
            this.ClientSize = new System.Drawing.Size(424, 211);
            this.Controls.Add(this.Reading1Btn);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.RemoveProgramBtn);
            this.Controls.Add(this.EditProgramBtn);
            this.Controls.Add(this.AddProgramBtn);
            this.Controls.Add(this.ProgramNameList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TestMaterialInterfaceForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "图表配置程序";
            this.Load += new System.EventHandler(this.TestMaterialInterfaceForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
