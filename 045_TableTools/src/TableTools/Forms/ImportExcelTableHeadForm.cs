/*
 * A dialog that lets the user pick a worksheet of an Excel file, reads that sheet's table head
 * through ExcelTableAnalyser and shows it in a Previewer. In mapping mode it also lets the user
 * assign each head column a family parameter. The constructor adds one empty TableHead per sheet,
 * so a combo index is also an index into m_TableHeads. Each sheet change runs ReadTable, UpdateMap
 * and UpdateShowMapList in that order. Closing the dialog closes the analyser, and an OK close in
 * mapping mode saves the chosen column-to-parameter pairs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TableTools.Analyser;
using TableTools.DataDefine;
using TableTools.Kits;

namespace TableTools.Forms
{
    public class ImportExcelTableHeadForm : Form
    {
        #region 类成员
        /// <summary>
        /// Opened by Init in the constructor and closed in OnConfirm whenever the form closes.
        /// </summary>
        ExcelTableAnalyser  m_ExcelTableAnalyser;                // Excel分析器
        /// <summary>
        /// One entry per sheet, in the order of comboSheet's items. An entry stays an empty
        /// placeholder until ReadTable replaces it with the sheet's parsed head.
        /// </summary>
        List<TableHead>     m_TableHeads        = new List<TableHead>();
        string              m_FilePath          = "";
        /// <summary>
        /// Names offered in every row's parameter drop-down. Only the mapping constructor sets
        /// them; otherwise the list stays empty.
        /// </summary>
        List<string>        m_FamilyParameters  = new List<string>();
        /// <summary>
        /// Index of the current sheet in both comboSheet and m_TableHeads. It stays 0 until a sheet
        /// is selected.
        /// </summary>
        int                 m_SelectIndex       = 0;
        string              m_FontName          = "";
        /// <summary>
        /// Given in millimetres. The drawing kit receives it as is, and the previewer receives it
        /// converted to feet.
        /// </summary>
        double              m_FontHeight        = 0;
        double              m_FontWidthScale    = 1;
        /// <summary>
        /// True only for the constructor that takes a parameter list. It decides whether the grid
        /// is shown and whether mappings are read and saved.
        /// </summary>
        bool                m_IsMap;

        Previewer           m_Previewer;

        private System.ComponentModel.IContainer components;
        private ComboBox                        comboSheet;
        private Label                           labelSheet;
        private Button                          btnOK;
        private Button                          btnCancel;
        private DataGridView                    dataGridTable;
        private DataGridViewTextBoxColumn       colName;
        private DataGridViewComboBoxColumn      colProp;
        private Panel                           panelPreview;

        /// <summary>
        /// 选中的表格头列
        /// </summary>
        public TableHead SelectTableHead { get { return m_TableHeads[m_SelectIndex]; } }
        #endregion


        #region 构造与析构
        /// <summary>
        /// 具有映射控件的构造
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="properties">参数名称</param>
        public ImportExcelTableHeadForm(string filePath, List<string> properties, string fontName, double fontHeight, double fontWidthScale)
        {
            m_FilePath          = filePath;
            m_IsMap             = true;
            m_FamilyParameters  = properties;

            // Must run before comboSheet and panelPreview are used below.
            InitializeComponent();

            m_ExcelTableAnalyser = new ExcelTableAnalyser();
            // If Init fails, no sheets are added, m_TableHeads stays empty, and the font fields
            // and m_Previewer are never set.
            if (!m_ExcelTableAnalyser.Init(m_FilePath))
            {
                return;
            }

            List<string> sheets = new List<string>();
            // Adding a placeholder per sheet keeps m_TableHeads aligned with the combo indices
            // that ReadTable uses.
            m_ExcelTableAnalyser.GetSheetsWithDoc(m_FilePath, ref sheets);
            foreach (string sheet in sheets)
            {
                comboSheet.Items.Add(sheet);
                m_TableHeads.Add(new TableHead());
            }

            if(comboSheet.Items.Count > 0)
            {
                // Setting the index fires OnComboSheetChange, so sheet 0 is read and mapped here,
                // before the font fields and the previewer are set below.
                comboSheet.SelectedIndex = 0;
            }

            // 绘图参数初始化
            m_FontName          = fontName;
            m_FontHeight        = fontHeight;
            m_FontWidthScale    = fontWidthScale;

            // Previewer初始化
            m_Previewer = new Previewer(this, this, panelPreview.Left, panelPreview.Top, panelPreview.Width, panelPreview.Height, 1u);
            this.MouseWheel += new MouseEventHandler(m_Previewer.MouseWheel);
        }


        /// <summary>
        /// 不具有映射控件的构造
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public ImportExcelTableHeadForm(string filePath, string fontName, double fontHeight, double fontWidthScale)
        {
            // The mapping fields stay at their defaults, so m_FamilyParameters remains an empty
            // list.
            m_FilePath      = filePath;
            m_IsMap         = false;
            
            InitializeComponent();

            m_ExcelTableAnalyser = new ExcelTableAnalyser();
            if (!m_ExcelTableAnalyser.Init(m_FilePath))
            {
                return;
            }

            List<string> sheets = new List<string>();
            m_ExcelTableAnalyser.GetSheetsWithDoc(m_FilePath, ref sheets);
            foreach (string sheet in sheets)
            {
                comboSheet.Items.Add(sheet);
                m_TableHeads.Add(new TableHead());
            }

            if (comboSheet.Items.Count > 0)
            {
                comboSheet.SelectedIndex = 0;
            }

            m_FontName       = fontName;
            m_FontHeight     = fontHeight;
            m_FontWidthScale = fontWidthScale;

            // Previewer初始化
            m_Previewer = new Previewer(this, this, panelPreview.Left, panelPreview.Top, panelPreview.Width, panelPreview.Height, 1u);
            this.MouseWheel += new MouseEventHandler(m_Previewer.MouseWheel);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region 成员函数

        /// <summary>
        /// Message 0x465 with WParam 1 rebuilds the preview from the current sheet's head. That
        /// message with any other WParam is dropped without reaching the base class. All other
        /// messages get default handling.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x465:

                    if (m.WParam.ToInt32() == 1)
                    {
                        // An unread or empty head draws nothing, and the previewer keeps what it
                        // showed before.
                        if (m_TableHeads[m_SelectIndex].IsNull())
                        {
                            return;
                        }

                        TableDrawingKitForPicture kit = new TableDrawingKitForPicture(m_TableHeads[m_SelectIndex], m_FontHeight);
                        // Drawing exceptions are ignored, and whatever curves and texts the kit
                        // holds are still handed to the previewer.
                        try
                        {
                            kit.Drawing();
                        }
                        catch (Exception) { }

                        m_Previewer.Curves = kit.Curves;
                        m_Previewer.TextNotes = kit.Texts;
                        m_Previewer.FontName = m_FontName;
                        m_Previewer.FontHeight = TopologySearch.LoopSearch.Common.MMToFeet(m_FontHeight);
                        return;
                    }
                    break;

                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// 表格页更改事件
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A EventArgs that contains the event data.</param>
        private void OnComboSheetChange(object sender, EventArgs e)
        {
            // The index is set first so ReadTable reads the right sheet. UpdateMap runs before
            // UpdateShowMapList so that saved mappings take precedence over positional defaults.
            m_SelectIndex = this.comboSheet.SelectedIndex;
            ReadTable();
            UpdateMap(m_TableHeads[m_SelectIndex]);
            UpdateShowMapList();
        }


        /// <summary>
        /// 确定按钮事件
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A FormClosingEventArgs that contains the event data.</param>
        private void OnConfirm(object sender, FormClosingEventArgs e)
        {
            // The analyser is closed however the dialog ends.
            m_ExcelTableAnalyser.Close();

            // Mappings are only saved when the form closes with OK in mapping mode.
            if (this.DialogResult == DialogResult.OK)
            {

                if(m_IsMap)
                {
                    // 写映射配置文件
                    TableHead th = m_TableHeads[m_SelectIndex];
                    // The scheme is keyed by source name and sheet index. Each item pairs the head
                    // text with the chosen parameter name, which is the pairing UpdateMap matches
                    // against when it reads the scheme back.
                    HeadColumnMappingScheme sc = new HeadColumnMappingScheme(th.TableSourceInfo.Name, th.TableSourceInfo.SheetIndex);
                    foreach (var i in th.GetEffectiveRow())
                    {
                        sc.AddMappingItem(new KeyValuePair<string, string>(i.Value, i.Key.KeyName));
                    }

                    TableHeadColumnMappingStorage.WriteColumnMappingInfo(sc);
                }
            }
        }


        /// <summary>
        /// 表格控件选中下拉框时事件
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A DataGridViewEditingControlShowingEventArgs that contains the event data.</param>
        private void OnEditShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox comb;
            // Only the parameter column edits through a ComboBox, so only its editor gets the
            // value handler.
            if((comb = e.Control as ComboBox) != null)
            {
                // 设置编辑框事件
                comb.SelectedIndexChanged += new EventHandler(OnCellValueChanged);
            }
        }


        /// <summary>
        /// 编辑框值改变时事件
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A EventArgs that contains the event data.</param>
        private void OnCellValueChanged(object sender, EventArgs e)
        {
            // Despite its name this holds the row index. Grid row i matches effective-row cell i
            // because UpdateShowMapList adds rows in that order.
            int columnIndex = this.dataGridTable.CurrentCell.RowIndex;
            string value = ((ComboBox)sender).Text;

            // The head's key is updated as soon as the selection changes, so OnConfirm saves it
            // without reading the grid again.
            m_TableHeads[m_SelectIndex].GetEffectiveRow()[columnIndex].Key = new TableHeadCellKey(value);
        }


        /// <summary>
        /// 表格导读
        /// </summary>
        private void ReadTable()
        {
            // A sheet is parsed only the first time it is selected. Later selections reuse the
            // cached head, keeping any mapping edits made to it.
            if(m_TableHeads[m_SelectIndex].IsNull())
            {
                TableHead td = null;
                m_ExcelTableAnalyser.ReadDoc(m_FilePath, m_SelectIndex, ref td);
                m_TableHeads[m_SelectIndex] = td;
            }

            Refresh();
        }


        /// <summary>
        /// 更新映射列表
        /// </summary>
        private void UpdateShowMapList()
        {
            if (!m_IsMap)
            {
                return;
            }
            dataGridTable.Rows.Clear();

            // A copy of the parameters with "" appended, so each row can also be left unmapped.
            List<string> Properties = new List<string>();
            foreach (var s in m_FamilyParameters)
            {
                Properties.Add(s);
            }
            Properties.Add("");

            List<TableHeadCell> thc = m_TableHeads[m_SelectIndex].GetEffectiveRow();
            int indexInList = 1;
            for ( int i = 0; i < thc.Count; i++)
            {
                DataGridViewRow tr = new DataGridViewRow();

                DataGridViewTextBoxCell dt = new DataGridViewTextBoxCell();
                dt.Value = thc[i].Value;
                tr.Cells.Add(dt);

                DataGridViewComboBoxCell dm = new DataGridViewComboBoxCell();
                foreach (var s in Properties)
                {
                    dm.Items.Add(s);
                }

                // A key is kept only if it is non-empty and present in Properties. Otherwise the
                // row gets the parameter at its own position, and that default is written back
                // into the head.
                string sprop = m_TableHeads[m_SelectIndex].GetEffectiveRow()[i].Key.KeyName;

                int fi = Properties.FindIndex(x => x.CompareTo(sprop) == 0);
                if (-1 != fi && sprop.CompareTo("") != 0)
                {
                    dm.Value = sprop;
                }
                else
                {
                    // indexInList - 1 always equals i. For example, with Properties ["A","B",""]
                    // and four unmapped cells, rows get "A", "B", "", and then "" because 3 is not
                    // less than 3.
                    string defaultProp = indexInList - 1 < Properties.Count ? Properties[indexInList - 1] : "";
                    dm.Value = defaultProp;
                    m_TableHeads[m_SelectIndex].GetEffectiveRow()[i].Key = new TableHeadCellKey(defaultProp);
                }
                tr.Cells.Add(dm);
                this.dataGridTable.Rows.Add(tr);
                indexInList++;
            }

            // With more than eight rows the parameter column narrows from 120 to 100.
            if (thc.Count > 8)
            {
                colProp.Width = 100;
            }
        }


        /// <summary>
        /// 根据现已存在的数据更新表格头
        /// </summary>
        /// <param name="th"></param>
        private void UpdateMap(TableHead th)
        {
            if (!m_IsMap)
            {
                return;
            }

            // 检测是否存在导读过的配置文件
            HeadColumnMappingScheme c = new HeadColumnMappingScheme(th.TableSourceInfo.Name, th.TableSourceInfo.SheetIndex);
            // An empty source name skips the lookup for stored mappings.
            if (c.SourceName.CompareTo("") == 0)
            {
                return;
            }

            // 存在则进行映射
            if(TableHeadColumnMappingStorage.ReadColumnMappingInfo(ref c))
            {
                var t = th.GetEffectiveRow();
                for (int i = 0; i < t.Count; i++)
                {
                    int fi = c.MappingInfo.FindIndex(x => x.Key.CompareTo(th.GetEffectiveRow()[i].Value) == 0);
                    if (-1 != fi)
                    {
                        th.GetEffectiveRow()[i].Key = new TableHeadCellKey(c.MappingInfo[fi].Value);
                    }
                }
            }
        }


        /// <summary>
        /// 窗体加载时表格初始化，并进行导读
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A EventArgs that contains the event data.</param>
        private void OnLoad(object sender, EventArgs e)
        {
            // In non-mapping mode the grid is hidden, the buttons are moved left and the form is
            // narrowed, so the mapping steps are skipped.
            if (!m_IsMap)
            {
                btnOK.Left      = 358;
                btnCancel.Left  = 436;
                this.Width      = 535;
                dataGridTable.Visible = false;
                return;
            }

            // No sheets were loaded, for example after a failed Init, so there is no head to map.
            if (m_TableHeads.Count == 0)
            {
                return;
            }

            UpdateMap(m_TableHeads[m_SelectIndex]);
            UpdateShowMapList();
        }
        #endregion


        #region 窗体布局
        /// <summary>
        /// Builds the layout and wires events: sheet changes to OnComboSheetChange, grid editing to
        /// OnEditShowing, closing to OnConfirm and loading to OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportExcelTableHeadForm));
            this.comboSheet     = new ComboBox();
            this.labelSheet     = new Label();
            this.btnOK          = new Button();
            this.btnCancel      = new Button();
            this.dataGridTable  = new DataGridView();
            this.colName        = new DataGridViewTextBoxColumn();
            this.colProp        = new DataGridViewComboBoxColumn();
            this.panelPreview   = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridTable)).BeginInit();
            this.SuspendLayout();
            // 
            // comboSheet
            // 
            this.comboSheet.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboSheet.FormattingEnabled = true;
            this.comboSheet.Location = new System.Drawing.Point(52, 228);
            this.comboSheet.Name = "comboSheet";
            this.comboSheet.Size = new System.Drawing.Size(270, 20);
            this.comboSheet.TabIndex = 1;
            this.comboSheet.SelectedIndexChanged += new EventHandler(this.OnComboSheetChange);
            // 
            // labelSheet
            // 
            this.labelSheet.AutoSize = true;
            this.labelSheet.Location = new System.Drawing.Point(5, 231);
            this.labelSheet.Name = "labelSheet";
            this.labelSheet.Size = new System.Drawing.Size(41, 12);
            this.labelSheet.TabIndex = 2;
            this.labelSheet.Text = "表格页:";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(520, 227);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(647, 227);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // dataGridTable
            // 
            this.dataGridTable.AllowUserToAddRows = false;
            this.dataGridTable.AllowUserToDeleteRows = false;
            this.dataGridTable.AllowUserToResizeColumns = false;
            this.dataGridTable.AllowUserToResizeRows = false;
            this.dataGridTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridTable.Columns.AddRange(new DataGridViewColumn[] { this.colName, this.colProp });
            this.dataGridTable.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dataGridTable.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridTable.Location = new System.Drawing.Point(519, 8);
            this.dataGridTable.MultiSelect = false;
            this.dataGridTable.Name = "dataGridTable";
            this.dataGridTable.RowHeadersVisible = false;
            this.dataGridTable.RowTemplate.Height = 20;
            this.dataGridTable.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dataGridTable.Size = new System.Drawing.Size(203, 211);
            this.dataGridTable.StandardTab = true;
            this.dataGridTable.TabIndex = 32;
            this.dataGridTable.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.OnEditShowing);
            // 
            // colName
            // 
            this.colName.HeaderText = "表头";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 80;
            // 
            // colProp
            // 
            this.colProp.HeaderText = "族参数";
            this.colProp.Name = "colProp";
            this.colProp.Width = 120;
            // 
            // panelPreview
            // 
            this.panelPreview.Location = new System.Drawing.Point(5, 8);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(508, 211);
            this.panelPreview.TabIndex = 33;
            this.panelPreview.Visible = false;
            // 
            // ImportExcelTableHeadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(729, 262);
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.dataGridTable);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelSheet);
            this.Controls.Add(this.comboSheet);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportExcelTableHeadForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "导入Excel表头";
            this.FormClosing += new FormClosingEventHandler(this.OnConfirm);
            this.Load += new EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
