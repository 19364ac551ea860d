/*
 * Lets the user pick one of several header types from a drop-down, previews the selected header,
 * and in mapping mode maps each effective header column to one of the supplied property names. The
 * constructor fills three index-aligned lists (symbol ids, combo items, TableHead objects), and
 * m_selectIndex selects the active entry in all of them. Choosing a type redraws the preview,
 * loads any stored mapping for that header and rebuilds the grid. Grid edits write straight into
 * the active TableHead. Closing the form writes that head's mapping back to storage.
 */
#region Dependencies

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElementId = Autodesk.Revit.DB.ElementId;
using ExternalCommandData = Autodesk.Revit.UI.ExternalCommandData;
using TableTools.DataDefine;
using TableTools.Kits;
using TableTools.Utilities;
using Common = TopologySearch.LoopSearch.Common;

#endregion

namespace TableTools.Forms
{
    public partial class SelectTableHeaderForm : Form
    {
        #region 成员

        //Revit UI数据
        private ExternalCommandData m_commdData;

        //类型信息
        private List<ElementId> m_symbolIds = new List<ElementId>();
        /// <summary>
        /// One TableHead per header type, kept at the same index as m_symbolIds and the drop-down
        /// items; m_selectIndex indexes all three.
        /// </summary>
        private List<TableHead> m_tableHeads = new List<TableHead>();

        //映射字段关系
        private List<string> m_properties = new List<string>();

        //选中项
        private int m_selectIndex = 0;

        //字体名
        private string m_currentFontName = "";
        /// <summary>
        /// Held in millimetres: it is passed unchanged to the drawing kit and converted to feet
        /// only for the previewer's font height.
        /// </summary>
        private double m_fontHeight = 0;
        private double m_fontWidthScale = 1.0;

        //表头映射表
        private bool m_showProperties = false;

        //预览
        private Previewer m_previewer;

        #endregion

        #region 属性

        /// <summary>
        /// 当前被选择的表头
        /// </summary>
        public TableHead SelectTableHead => m_tableHeads[m_selectIndex];

        #endregion

        #region 构造与析构

        /// <summary>
        /// 表格信息和属性界面进行映射
        /// </summary>
        /// <param name="commdData"></param>
        /// <param name="headerTypeInfos"></param>
        public SelectTableHeaderForm(ExternalCommandData commdData, List<SymbolTypeHeadInfos> headerTypeInfos, List<string> properties, string fontName, double fontHeight, double fontWidthScale)
        {
            m_commdData = commdData;
            m_properties = properties;

            // Must be set, together with m_properties, before SelectedIndex is assigned below,
            // because that assignment runs the selection handler, which reads both through
            // ReadMapping and ShowMapping.
            m_showProperties = true;
            InitializeComponent();

            //类型相关数据初始化
            foreach (var headerInfo in headerTypeInfos)
            {
                // Adding to all three lists in the same pass keeps them aligned by index.
                m_symbolIds.Add(headerInfo.m_SymbolId);
                SelectHeaderType.Items.Add(headerInfo.m_Name);
                m_tableHeads.Add(new TableHead());
            }

            // Assigning SelectedIndex raises SelectedIndexChanged at once, so the handler runs
            // before the font fields and m_previewer below are set. With an empty headerTypeInfos
            // this assignment throws, since index 0 does not exist.
            SelectHeaderType.SelectedIndex = 0;

            m_currentFontName = fontName;
            m_fontHeight = fontHeight;
            m_fontWidthScale = fontWidthScale;

            // The previewer draws over the bounds of SelectedTablePanel, which the designer leaves
            // invisible, so the panel only supplies the layout rectangle.
            m_previewer = new Previewer(this, this, SelectedTablePanel.Left, SelectedTablePanel.Top, SelectedTablePanel.Width,SelectedTablePanel.Height, 1);
            // Wheel events on the form are forwarded to the previewer.
            this.MouseWheel += m_previewer.MouseWheel;
        }

        /// <summary>
        /// 仅仅表格预览
        /// </summary>
        /// <param name="commdData"></param>
        /// <param name="headerTypeInfos"></param>
        public SelectTableHeaderForm(ExternalCommandData commdData, List<SymbolTypeHeadInfos> headerTypeInfos, string fontName, double fontHeight, double fontWidthScale)
        {
            m_commdData = commdData;

            // Preview-only mode: ReadMapping, ShowMapping and the close handler all return early,
            // and Load hides the grid.
            m_showProperties = false;
            InitializeComponent();

            //类型相关数据初始化
            foreach (var headerInfo in headerTypeInfos)
            {
                m_symbolIds.Add(headerInfo.m_SymbolId);
                SelectHeaderType.Items.Add(headerInfo.m_Name);
                m_tableHeads.Add(new TableHead());
            }

            // Raises the selection handler here too, but with m_showProperties false it only
            // reaches the preview step.
            SelectHeaderType.SelectedIndex = 0;

            m_currentFontName = fontName;
            m_fontHeight = fontHeight;
            m_fontWidthScale = fontWidthScale;

            m_previewer = new Previewer(this, this, SelectedTablePanel.Left, SelectedTablePanel.Top, SelectedTablePanel.Width, SelectedTablePanel.Height, 1);
            this.MouseWheel += m_previewer.MouseWheel;
        }

        #endregion

        #region 事件处理

        #region UI类型选择处理

        /// <summary>
        /// 选择已经存在的表头类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectHeaderType_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_selectIndex = SelectHeaderType.SelectedIndex;
            Preview();
            // ReadMapping runs first so stored keys are in place before ShowMapping fills
            // defaults. ShowMapping only assigns defaults to columns whose key is empty or not
            // among the properties.
            ReadMapping(m_tableHeads[m_selectIndex]);
            ShowMapping();
        }

        /// <summary>
        /// 收到预览刷新消息时，预览
        /// </summary>
        /// <param name="m"></param>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                //预览刷新消息
                case 1125:
                    // Only a WParam of 1 triggers a redraw. Other WParam values of this message
                    // fall through to break and are not passed to the base procedure.
                    if (m.WParam.ToInt32() == 1)
                    {
                        // An empty head draws nothing, so the previewer keeps whatever it showed
                        // before.
                        if (m_tableHeads[m_selectIndex].IsNull())
                        {
                            return;
                        }

                        var drawingKit = new TableDrawingKitForPicture(m_tableHeads[m_selectIndex], m_fontHeight);
                        // Any exception from Drawing is swallowed, and the kit's Curves and Texts
                        // are still handed to the previewer as they stand.
                        try
                        {
                            drawingKit.Drawing();
                        }
                        catch (Exception) { /* ignored */ }

                        m_previewer.Curves = drawingKit.Curves;
                        m_previewer.TextNotes = drawingKit.Texts;
                        m_previewer.FontName = m_currentFontName;
                        // Converts the millimetre height to feet, the unit the previewer receives
                        // here.
                        m_previewer.FontHeight = Common.MMToFeet(m_fontHeight);
                    }
                    break;
                //其他
                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }
        #endregion

        #region UI表头类型-属性映射

        /// <summary>
        /// Hooks the grid's combo editing control so each selection updates the active head's key
        /// immediately, without waiting for the cell value to be committed.
        /// </summary>
        private void Map_Mapping_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Retrieve the ComboBoxControl.
            if (e.Control is ComboBox box)
            {
                // Attach the event.
                box.SelectedIndexChanged += CurrentValueChanged;
            }     
        }
        #endregion

        #region 窗口退出

        //关闭时保存映射表

        /// <summary>
        /// 关闭时保存表头映射配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectTableHeaderForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only mapping mode persists anything.
            if (!m_showProperties)
            {
                return;
            }

            // Only the currently selected header type is saved; edits to other types made earlier
            // in the session are not written.
            var headerRow = m_tableHeads[m_selectIndex];

            var mappingInfo = new HeadColumnMappingScheme(headerRow.TableSourceInfo.Name, headerRow.TableSourceInfo.SheetIndex);
            foreach (var rowItem in headerRow.GetEffectiveRow())
            {
                // Each pair is stored as (column text, property name). ReadMapping relies on this
                // order: it looks up Key by the cell text and applies Value as the key name.
                mappingInfo.AddMappingItem(new KeyValuePair<string, string>(rowItem.Value, rowItem.Key.KeyName));
            }

            // Runs on every close, whether by Apply, Cancel or the window's close box, because
            // DialogResult is not checked.
            TableHeadColumnMappingStorage.WriteColumnMappingInfo(mappingInfo);
        }

        #endregion

        #region 表头数据修改处理

        /// <summary>
        /// 当选择的选项改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentValueChanged(object sender, EventArgs e)
        {
            // The grid row index equals the index into GetEffectiveRow, because ShowMapping adds
            // rows in that order and the grid allows no user-added or deleted rows.
            var rowIndex = Map_Mapping.CurrentCell.RowIndex;
            var value = ((ComboBox) sender).Text;
            m_tableHeads[m_selectIndex].GetEffectiveRow()[rowIndex].Key = new TableHeadCellKey(value);
        }

        #endregion

        #region 辅助函数

        /// <summary>
        /// 展示映射界面
        /// </summary>
        private void ShowMapping()
        {
            if (!m_showProperties)
            {
                return;
            }

            //清除数据
            Map_Mapping.Rows.Clear();
            // Works on a copy so that appending the empty choice leaves m_properties unchanged;
            // the trailing "" is the fallback for columns beyond the property count.
            var properties = new List<string>();
            foreach (var vProperty in m_properties)
            {
                properties.Add(vProperty);
            }
            properties.Add("");

            //添加数据
            var headRow = m_tableHeads[m_selectIndex].GetEffectiveRow();
            // Advances in step with j, one higher; it feeds only the default-property index below.
            var i = 1;
            for (var j = 0; j < headRow.Count; j++)
            {
                //获取表头项的属性值
                var rowValue = new DataGridViewRow();
                var cell = new DataGridViewTextBoxCell { Value = headRow[j].Value };
                rowValue.Cells.Add(cell);//第一列是表头值

                //构造属性下列菜单
                var valueMapping = new DataGridViewComboBoxCell();
                foreach (var vProperty in properties)
                {
                    valueMapping.Items.Add(vProperty);
                }

                // Key name currently stored for this column, either loaded by ReadMapping, set by
                // an earlier edit, or left empty.
                var tmpStr = m_tableHeads[m_selectIndex].GetEffectiveRow()[j].Key.KeyName;
                //匹配对应的属性值
                var index = properties.FindIndex(a => a.CompareTo(tmpStr) == 0);

                //已有匹配项,则设置匹配项
                if (-1 != index && tmpStr.CompareTo("") != 0)
                {
                    // An existing key that is non-empty and appears in the property list is kept
                    // as the cell's selection.
                    valueMapping.Value = tmpStr;
                }
                else//匹配项,基础匹配
                {
                    // i is always j + 1, so column j defaults to the j-th property; for example,
                    // the third column gets properties[2]. Columns beyond m_properties.Count
                    // get the empty choice.
                    var defaultIndex = Math.Min(i - 1, properties.Count - 1);
                    valueMapping.Value = properties[defaultIndex];
                    // The default is also written into the head, so it is saved on close even if
                    // the user never touches that row.
                    m_tableHeads[m_selectIndex].GetEffectiveRow()[j].Key =
                        new TableHeadCellKey(properties[defaultIndex]);
                }

                rowValue.Cells.Add(valueMapping);//第二列是表头匹配值

                //添加行
                Map_Mapping.Rows.Add(rowValue);

                i++;
            }

            // With more than 8 header columns the property column is narrowed from its designer
            // width of 120 to 100.
            if (headRow.Count > 8)
            {
                Map_Mapping.Columns[1].Width = 100;
            }
        }

        /// <summary>
        /// 读取映射文件
        /// </summary>
        private void ReadMapping(TableHead header)
        {
            if (!m_showProperties)
            {
                return;
            }

            //映射信息
            var mapping = new HeadColumnMappingScheme(header.TableSourceInfo.Name, header.TableSourceInfo.SheetIndex);
            // A head without a source name has no storage key, so no lookup is attempted and its
            // keys stay as they are.
            if (mapping.SourceName.CompareTo("") == 0)//表头源名字为空
            {
                return;
            }

            //从配置文件读取
            if (TableHeadColumnMappingStorage.ReadColumnMappingInfo(ref mapping))
            {
                var headRow = header.GetEffectiveRow();
                for (var k = 0; k < headRow.Count; k++)
                {
                    //获取完全匹配原始表头列的映射
                    var headMappingContex = header.GetEffectiveRow()[k].Value;
                    // Matching uses exact string comparison on the column text, and the first
                    // stored entry that matches wins. Columns without a stored entry keep their
                    // current key.
                    var index = mapping.MappingInfo.FindIndex(a => a.Key.CompareTo(headMappingContex) == 0);
                    if (-1 != index)
                    {
                        header.GetEffectiveRow()[k].Key = new TableHeadCellKey(mapping.MappingInfo[index].Value);
                    }
                }
            }
        }

        /// <summary>
        /// 表头映射展示切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectTableHeaderForm_Load(object sender, EventArgs e)
        {
            // Preview-only layout: the grid is hidden, both buttons move left, and the form is
            // narrowed to roughly the preview area.
            if (m_showProperties == false)
            {
                ButtonApply.Left = 358;
                ButtonCancel.Left = 436;
                this.Width = 535;
                Map_Mapping.Visible = false;
                return;
            }

            // Reloads the stored mapping and rebuilds the grid once the form is loaded, after the
            // selection handler already ran once during construction.
            ReadMapping(m_tableHeads[m_selectIndex]);
            ShowMapping();
        }
        #endregion

        #endregion

        #region UI初始化

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTableHeaderForm));
            this.SelectHeaderType = new System.Windows.Forms.ComboBox();
            this.Map_Mapping = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonApply = new System.Windows.Forms.Button();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LabelApplication = new System.Windows.Forms.Label();
            this.SelectedTablePanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.Map_Mapping)).BeginInit();
            this.SuspendLayout();
            // 
            // SelectHeaderType
            // 
            this.SelectHeaderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SelectHeaderType.FormattingEnabled = true;
            this.SelectHeaderType.Location = new System.Drawing.Point(53, 228);
            this.SelectHeaderType.Name = "SelectHeaderType";
            this.SelectHeaderType.Size = new System.Drawing.Size(270, 20);
            this.SelectHeaderType.TabIndex = 4;
            this.SelectHeaderType.SelectedIndexChanged += new System.EventHandler(this.SelectHeaderType_SelectedIndexChanged);
            // 
            // Map_Mapping
            // 
            this.Map_Mapping.AllowUserToAddRows = false;
            this.Map_Mapping.AllowUserToDeleteRows = false;
            this.Map_Mapping.AllowUserToResizeColumns = false;
            this.Map_Mapping.AllowUserToResizeRows = false;
            this.Map_Mapping.BackgroundColor = System.Drawing.SystemColors.Window;
            this.Map_Mapping.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Map_Mapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewComboBoxColumn1});
            this.Map_Mapping.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.Map_Mapping.GridColor = System.Drawing.SystemColors.ControlLight;
            this.Map_Mapping.Location = new System.Drawing.Point(519, 8);
            this.Map_Mapping.MultiSelect = false;
            this.Map_Mapping.Name = "Map_Mapping";
            this.Map_Mapping.RowHeadersVisible = false;
            this.Map_Mapping.RowTemplate.Height = 20;
            this.Map_Mapping.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.Map_Mapping.Size = new System.Drawing.Size(203, 211);
            this.Map_Mapping.StandardTab = true;
            this.Map_Mapping.TabIndex = 5;
            this.Map_Mapping.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.Map_Mapping_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "表头类型";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 50;
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.HeaderText = "字段映射";
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            this.dataGridViewComboBoxColumn1.Width = 120;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(647, 227);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.ButtonCancel.TabIndex = 7;
            this.ButtonCancel.Text = "取消";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonApply
            // 
            this.ButtonApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonApply.Location = new System.Drawing.Point(520, 227);
            this.ButtonApply.Name = "ButtonApply";
            this.ButtonApply.Size = new System.Drawing.Size(75, 23);
            this.ButtonApply.TabIndex = 8;
            this.ButtonApply.Text = "应用";
            this.ButtonApply.UseVisualStyleBackColor = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "表头类型";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 80;
            // 
            // LabelApplication
            // 
            this.LabelApplication.AutoSize = true;
            this.LabelApplication.Location = new System.Drawing.Point(6, 231);
            this.LabelApplication.Name = "LabelApplication";
            this.LabelApplication.Size = new System.Drawing.Size(41, 12);
            this.LabelApplication.TabIndex = 31;
            this.LabelApplication.Text = "套  用";
            this.LabelApplication.Visible = false;
            // 
            // SelectedTablePanel
            // 
            this.SelectedTablePanel.Location = new System.Drawing.Point(6, 8);
            this.SelectedTablePanel.Name = "SelectedTablePanel";
            this.SelectedTablePanel.Size = new System.Drawing.Size(508, 211);
            this.SelectedTablePanel.TabIndex = 34;
            this.SelectedTablePanel.Visible = false;
            // 
            // SelectTableHeaderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(729, 262);
            this.Controls.Add(this.SelectedTablePanel);
            this.Controls.Add(this.LabelApplication);
            this.Controls.Add(this.ButtonApply);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.Map_Mapping);
            this.Controls.Add(this.SelectHeaderType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectTableHeaderForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "表头映射";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectTableHeaderForm_FormClosing);
            this.Load += new System.EventHandler(this.SelectTableHeaderForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Map_Mapping)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region UI组件
        private System.ComponentModel.IContainer components;
        private DataGridView Map_Mapping;
        private ComboBox SelectHeaderType;
        private Button ButtonCancel;
        private Button ButtonApply;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private Label LabelApplication;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        /// <summary>
        /// Never shown; only its position and size are read when the previewer is created.
        /// </summary>
        private Panel SelectedTablePanel;
        #endregion
    }
}
