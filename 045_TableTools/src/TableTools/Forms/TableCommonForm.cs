/*
 * A Revit dialog for configuring a drawn table. It loads saved table settings, lets the user take
 * a header either from family symbol types or from an imported .xls file, choose a text note type,
 * and size columns automatically or by hand. One TableInfos object, read in initializeData during
 * construction, is shared and changed in place by every handler. DefWndProc redraws that object
 * into the Previewer when message 0x465 arrives with WParam 1. Widths live in feet inside
 * TableInfos and appear as whole millimetres in dgv_Head, and SaveData copies the grid and font
 * choice back before writing the settings file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using WelviVio.Controls.HeaderGridView;

namespace TableTools.Forms
{
    /// <summary>
    /// TableCommonForm 的摘要说明。
    /// </summary>
    public class TableCommonForm : System.Windows.Forms.Form
    {
        //Revit的外部执行组件数据
        private Autodesk.Revit.UI.ExternalCommandData cmdData = null;
        //存放表格设置的文件全名
        private string settingDataFileFullName = "";
        //存放自定义表格的初始文件全名
        private string customTableInitFileFullName = "";
        //构件族的族类型名，在替换表格时需要检索匹配的目标族类型名
        private string familySymbolTypePath = "";
        //存放专业类型，用于表格填充的键值对中过滤不适合的表格表头配置
        private string professionType = "";
        //所有表格项目的键值名
        private List<string> propertiesKey = new List<string>();
        //存放表格填充的键值对
        private Dictionary<string, string> tableFillingKeyValues = new Dictionary<string, string>();
        //存放表格信息
        private DataDefine.TableInfos theTableInfos = null;
        //绘图缩放预览器
        private Kits.Previewer previewer = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_ColumnWidth;
        /// <summary>
        /// Column 0 holds read-only names and column 1 holds widths in millimetres; row i maps to
        /// effective header item i of theTableInfos.Head.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_Head;
        /// <summary>
        /// Together with cbx_CreateNew this button-style checkbox is kept as an exclusive pair by
        /// the click handlers, which set both boxes explicitly every time.
        /// </summary>
        private System.Windows.Forms.CheckBox cbx_GDTable;
        private System.Windows.Forms.ComboBox cbx_TextType;
        private System.Windows.Forms.GroupBox groupBox_Tabular;
        private System.Windows.Forms.Label lbl_TextType;
        /// <summary>
        /// Checked means automatic widths. Only this button has a CheckedChanged handler, so
        /// choosing rbt_RBT2 reaches the handler through this button unchecking.
        /// </summary>
        private System.Windows.Forms.RadioButton rbt_RBT1;
        private System.Windows.Forms.RadioButton rbt_RBT2;
        private System.Windows.Forms.CheckBox cbx_CreateNew;
        
        /// <summary>
        /// 表格信息
        /// </summary>
        public DataDefine.TableInfos TheTableInfos
        {
            // Returns the field itself, so reading it before SaveData also shows edits that have
            // not been written yet.
            get { return theTableInfos; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData">当前Revit的执行组件数据</param>
        /// <param name="tableSettingFile">存放表格配置的文件全名</param>
        /// <param name="customTableInitFile">存放自定义表格初始配置文件的全名</param>
        /// <param name="familySymbolTypePath">包含表格族类型的所在目录，用于族类型的搜索</param>
        /// <param name="professionType">专业类型的类型名</param>
        /// <param name="propertesKey">表格键值对的键名</param>
        /// <param name="dict">表格填充的键值对</param>
        public TableCommonForm(Autodesk.Revit.UI.ExternalCommandData cmdData, string tableSettingFile, string customTableInitFile,
            string familySymbolTypePath, string professionType, List<string> propertesKey, Dictionary<string, string> dict)
        {
            //初始化成员变量
            this.cmdData = cmdData;
            // These fields must be set before initializeData runs, because it reads cmdData and
            // the settings file name.
            this.settingDataFileFullName = tableSettingFile;
            this.customTableInitFileFullName = customTableInitFile;
            this.familySymbolTypePath = familySymbolTypePath;
            this.professionType = professionType;
            this.propertiesKey = propertesKey;
            this.tableFillingKeyValues = dict;

            // Creates the controls that initializeData fills, so it has to come first.
            InitializeComponent();
            
            // Setting rbt_RBT2 and cbx_TextType.SelectedIndex in here raises their change
            // handlers, so grid filling and font setup already run during construction.
            this.initializeData();

            // Built after initializeData, so the Refresh calls raised during initialization happen
            // before a previewer exists.
            this.previewer = new TableTools.Kits.Previewer(this, this.groupBox_Tabular, 5, 15, 540, 244, 1);
            //将滚轮事件挂在预览器的信息上
            this.MouseWheel += new MouseEventHandler(this.previewer.MouseWheel);
        }

        /// <summary>
        /// 接受消息
        /// </summary>
        /// <param name="m"></param>
        protected override void DefWndProc(ref Message m)
        {
            // Only message 0x465 is handled here; every other message goes to the base
            // implementation.
            switch (m.Msg)
            {                
                case 0x465://预览消息
                    // Other WParam values with this message are consumed without drawing and
                    // without calling the base.
                    if (m.WParam.ToInt32() == 1)//前置父类消息已传入向前预览
                    {
                        // With no table info there is nothing to draw, so the previewer keeps its
                        // previous content.
                        if (this.theTableInfos.IsNull())
                        {
                            return;
                        }
                        // Builds the sketch from the current header and the font height, so header
                        // or font changes show up at the next redraw.
                        TableTools.Kits.TableDrawingKitForPicture tableSketchForPicture = new TableTools.Kits.TableDrawingKitForPicture
                            (this.theTableInfos.Head, this.theTableInfos.FontHeight());
                        try
                        {
                            // If Drawing throws, whatever Curves and Texts hold at that point are
                            // still passed to the previewer below.
                            tableSketchForPicture.Drawing();
                        }
                        catch(Exception)
                        {
                        }                        
                        this.previewer.Curves = tableSketchForPicture.Curves;
                        this.previewer.TextNotes = tableSketchForPicture.Texts;
                        //fontName = null本身就是默认字高，不需要处理
                        this.previewer.FontName = this.theTableInfos.FontName();
                        // The stored font height is in millimetres and the previewer gets feet:
                        // 3.5 mm becomes 3.5 / 304.8 ≈ 0.01148 ft.
                        this.previewer.FontHeight = TopologySearch.LoopSearch.Common.MMToFeet(this.theTableInfos.FontHeight());
                    }
                    break;
                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// 表格方案选定按键的鼠标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btn_GeneralProj_MouseClick(object sender, MouseEventArgs e)
        {
            // Records whether the header currently comes from an Excel import, so a failed or
            // cancelled choice can restore that state.
            bool chkStatus = this.cbx_CreateNew.Checked;
            List<DataDefine.SymbolTypeHeadInfos> symbolTypeList = Creator.TableCreator.GetHeadSymbolTypeList(this.cmdData, this.familySymbolTypePath);
            // With no table family types found, the pair is put back to its previous state and the
            // user is told which profession type was searched.
            if (symbolTypeList.Count == 0)
            {
                if (chkStatus)
                {
                    this.cbx_GDTable.Checked = false;
                    this.cbx_CreateNew.Checked = true;
                }
                else
                {
                    this.cbx_CreateNew.Checked = false;
                    this.cbx_GDTable.Checked = true;
                }                
                MessageBox.Show((StringResources.StringResources.DIS4yb8Uth(4942) + professionType + "类型的表格年代方案文件夹不存在,或者所包含的表格族类型为空!"), "提示");
                return;
            }            
            // The key names are passed to the selection dialog along with the current font name,
            // height and width scale.
            List<string> tablesWidth = this.propertiesKey;
            using (SelectTableHeaderForm selectTableHeaderForm = new SelectTableHeaderForm(this.cmdData, symbolTypeList, tablesWidth, this.theTableInfos.FontName(),
                this.theTableInfos.FontHeight(), this.theTableInfos.FontWidthScale()))
            {
                // Cancelling restores whichever of the two boxes was active before the click.
                if (selectTableHeaderForm.ShowDialog(this) != DialogResult.OK)
                {
                    if (chkStatus)
                    {
                        this.cbx_GDTable.Checked = false;
                        this.cbx_CreateNew.Checked = true;
                        return;
                    }
                    this.cbx_CreateNew.Checked = false;
                    this.cbx_GDTable.Checked = true;
                    return;
                }
                Creator.GraphPaperDirectoryCreator graghPaperCreator = new TableTools.Creator.GraphPaperDirectoryCreator(this.cmdData);
                // The chosen header replaces the old one before the grid is refilled. In automatic
                // mode showDataOfTheTableInfos leaves the grid empty.
                this.theTableInfos.Head = selectTableHeaderForm.SelectTableHead;
                this.cbx_GDTable.Checked = true;
                this.cbx_CreateNew.Checked = false;
                this.showDataOfTheTableInfos(false);
            }
            // Repaints the form after the header has changed.
            this.Refresh();
        }

        /// <summary>
        /// 创建新表的鼠标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbx_CreateNew_MouseClick(object sender, MouseEventArgs e)
        {
            // Mirror of the header-selection handler: remembers whether the family-type header was
            // active, for restoring on cancel.
            bool chkStatus = this.cbx_GDTable.Checked;

            System.Windows.Forms.OpenFileDialog xlsOpenDialog = new OpenFileDialog();
            xlsOpenDialog.InitialDirectory = "E:\\";
            // Only .xls files are offered.
            xlsOpenDialog.Filter = "Excel文件|*.xls";
            xlsOpenDialog.RestoreDirectory = true;
            xlsOpenDialog.FilterIndex = 1;

            // Closing the file dialog without a file reverts the pair, just as cancelling the
            // import form does below.
            if (xlsOpenDialog.ShowDialog(this) != DialogResult.OK)
            {
                if (chkStatus)
                {
                    this.cbx_CreateNew.Checked = false;
                    this.cbx_GDTable.Checked = true;
                    return;
                }
                this.cbx_GDTable.Checked = false;
                this.cbx_CreateNew.Checked = true;
                return;
            }
            string filePath = xlsOpenDialog.FileName;
            List<string> tablesWidth = this.propertiesKey;
            using (ImportExcelTableHeadForm importTableHeadFrom = new ImportExcelTableHeadForm(filePath, tablesWidth, this.theTableInfos.FontName(),
                this.theTableInfos.FontHeight(), this.theTableInfos.FontWidthScale()))
            {
                if (importTableHeadFrom.ShowDialog(this) != DialogResult.OK)
                {
                    if (chkStatus)
                    {
                        this.cbx_CreateNew.Checked = false;
                        this.cbx_GDTable.Checked = true;
                        return;
                    }
                    this.cbx_GDTable.Checked = false;
                    this.cbx_CreateNew.Checked = true;
                    return;
                }
                Creator.GraphPaperDirectoryCreator graghPaperCreator = new TableTools.Creator.GraphPaperDirectoryCreator(this.cmdData);
                // The imported header replaces the current one, and the pair is switched to the
                // import side.
                this.theTableInfos.Head = importTableHeadFrom.SelectTableHead;
                this.cbx_GDTable.Checked = false;
                this.cbx_CreateNew.Checked = true;
                this.showDataOfTheTableInfos(false);
            }
            this.Refresh();
        }

        /// <summary>
        /// 重新选择字体类型和大小的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbx_TextType_SelectedIndexChanged(object sender, EventArgs e)
        {
            //为了减少对文件的读写操作，放到“确定”按键中处理对表格进行设置
            this.theTableInfos.SetFontSetting(this.readCurrentTextType());
            // readCurrentTextType returns null when no text type carries the shown name, and that
            // value is passed to SetFontSetting as it is.
            this.Refresh();
        }

        /// <summary>
        /// 选择表格定制方式，“自动调整”方式则重新获取栏宽数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkRadioButton_ChangeStatus(object sender, EventArgs e)
        {           
            // Because only rbt_RBT1 is wired, the sender's Checked value directly means automatic
            // (true) or manual (false).
            this.changeAutoCellsSizeStatus(((RadioButton)sender).Checked);
            this.Refresh();
        }

        /// <summary>
        /// 数据表格中参数变化的函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dgv_ColumnsWidth_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses one TextBox editing control across cells, so removing the handler
            // before adding it keeps exactly one subscription.
            TextBox tb = e.Control as TextBox;
            if (null != tb)
            {
                tb.TextChanged -= this.dgv_ColumnsWidth_TextChanged;
                tb.TextChanged += this.dgv_ColumnsWidth_TextChanged;
            }
        }

        /// <summary>
        /// 初始化界面数据
        /// </summary>
        private void initializeData()
        {
            TableTools.Creator.GraphPaperDirectoryCreator graghPaperCreator = new TableTools.Creator.GraphPaperDirectoryCreator(this.cmdData);
            // Loads the saved settings; the rest of the form is driven from this object.
            this.theTableInfos = graghPaperCreator.ReadTableSetting(this.settingDataFileFullName);
            // HeadType 0 selects the family-type header button, and any other value selects the
            // import button.
            if (this.theTableInfos.Head.HeadType == 0)
            {
                this.cbx_GDTable.Checked = true;
                this.cbx_CreateNew.Checked = false;
            }
            else
            {
                this.cbx_GDTable.Checked = false;
                this.cbx_CreateNew.Checked = true;
            }
            // rbt_RBT1 starts checked, so only manual mode needs setting. This raises the radio
            // handler, which enables and fills the grid.
            if (!this.theTableInfos.AutoCellsSize)
            {
                this.rbt_RBT2.Checked = true;
            }

            // Lists every text note type in the active document, in collector order.
            Autodesk.Revit.DB.FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(this.cmdData.Application.ActiveUIDocument.Document);
            collector.OfClass(typeof(Autodesk.Revit.DB.TextNoteType));
            int index = 0;
            int selectedIndex = 0;
            foreach (Autodesk.Revit.DB.TextNoteType txtType in collector)
            {
                this.cbx_TextType.Items.Add(txtType.Name);
                // When several names match, the last one wins; when none matches, the first item
                // (index 0) is selected.
                if (0 == txtType.Name.CompareTo(this.theTableInfos.FontName()))
                {
                    selectedIndex = index;
                }
                index++;
            }
            if (this.cbx_TextType.Items.Count > 0)
            {
                // The combo starts at -1, so this always raises SelectedIndexChanged, which
                // applies the font to theTableInfos.
                this.cbx_TextType.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// 读取当前选中的文字类型
        /// </summary>
        /// <returns>与下拉框文字相同的文字类型，未找到时为null</returns>
        private Autodesk.Revit.DB.TextNoteType readCurrentTextType()
        {
            Autodesk.Revit.DB.TextNoteType result = null;
            Autodesk.Revit.DB.FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(this.cmdData.Application.ActiveUIDocument.Document);
            collector.OfClass(typeof(Autodesk.Revit.DB.TextNoteType));
            foreach (Autodesk.Revit.DB.TextNoteType txtType in collector)
            {
                // A linear scan by name that returns the first match; the result stays null when
                // nothing matches.
                if (0 == txtType.Name.CompareTo(this.cbx_TextType.Text))
                {
                    result = txtType;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 将表格信息的栏名和栏宽显示到数据表格中
        /// </summary>
        /// <param name="clear">true为仅清空数据表格</param>
        private void showDataOfTheTableInfos(bool clear)
        {
            // true only empties the grid; it is used when switching to automatic widths.
            if (clear)
            {
                this.dgv_Head.Rows.Clear();
                return;
            }
            // Automatic mode shows no widths, so the grid is left as it is.
            if (this.rbt_RBT1.Checked)
            {
                return;
            }
            // The name and width lists are read by the same index and must be the same length.
            List<string> nameList = this.theTableInfos.EffectiveColumnNameList();
            List<double> widthList = this.theTableInfos.EffectiveColumnWidthList();
            this.dgv_Head.Rows.Clear();
            if (nameList.Count > 0)
            {
                // Setting RowCount creates all rows at once, so cells can be indexed directly
                // below.
                this.dgv_Head.RowCount = nameList.Count;
                for (int i = 0; i < nameList.Count; i++)
                {
                    this.dgv_Head.Rows[i].Cells[0].Value = nameList[i];
                    // Rounds to tenths and then drops the tenth by integer division: 25.96 mm
                    // gives 260.1, then 260, then 26; 25.94 mm gives 259.9, then 259, then 25.
                    int width = (int)(Assist.AssistFunc.feetToMM(widthList[i]) * 10.0 + 0.5) / 10;
                    this.dgv_Head.Rows[i].Cells[1].Value = width.ToString();
                }
            }
        }

        /// <summary>
        /// 切换自动调整栏宽的状态
        /// </summary>
        /// <param name="autoSize">true为自动调整</param>
        private void changeAutoCellsSizeStatus(bool autoSize)
        {
            // The flag is stored first. showDataOfTheTableInfos checks rbt_RBT1.Checked rather
            // than this flag, and during the radio event that button has already changed.
            if (autoSize)
            {
                this.theTableInfos.AutoCellsSize = true;
                this.showDataOfTheTableInfos(true);
                this.dgv_Head.Enabled = false;
                return;
            }
            this.theTableInfos.AutoCellsSize = false;
            // The grid is enabled before it is filled, so it can be edited as soon as the manual
            // widths appear.
            this.dgv_Head.Enabled = true;
            this.showDataOfTheTableInfos(false);
        }

        /// <summary>
        /// 栏宽符合Int类型的一般判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dgv_ColumnsWidth_TextChanged(object sender, EventArgs e)
        {
            // Only the width column is checked; the name column is read-only.
            int tarColumnIndex = 1;//栏宽变化的列
            if (this.dgv_Head.CurrentCell.ColumnIndex == tarColumnIndex)
            {
                int rowIndex = this.dgv_Head.CurrentCell.RowIndex;
                string widthValue = ((TextBox)sender).Text;
                int colWidth = 0;

                try
                {
                    // Anything that is not a whole number, such as "12.5" or an empty string,
                    // throws here and restores the stored width.
                    colWidth = Convert.ToInt32(widthValue);
                }
                catch (Exception)
                {
                    double originColWidth = this.theTableInfos.Head.GetEffectiveRowItemWidthByIndex(rowIndex);
                    ((TextBox)sender).Text = Assist.AssistFunc.feetToMM(originColWidth).ToString();
                    return;
                }

                // The accepted range is 1 to 1000 mm inclusive, so "0" and "1500" are both
                // rejected and reset.
                if (colWidth > 1000 || 0 >= colWidth)
                {
                    double originColWidth = this.theTableInfos.Head.GetEffectiveRowItemWidthByIndex(rowIndex);
                    ((TextBox)sender).Text = Assist.AssistFunc.feetToMM(originColWidth).ToString();
                    MessageBox.Show("宽度单位毫米(1000 >= 宽度 > 0)", "提示");
                    return;
                }

                // The width is written to theTableInfos at once, so the preview follows typing
                // before SaveData runs.
                this.theTableInfos.Head.SetEffectiveRowItemWidthByIndex(rowIndex, Assist.AssistFunc.mmToFeet(colWidth));
                this.Refresh();
            }
        }
        
        /// <summary>
        /// 存储界面表格数据的函数
        /// </summary>
        /// <param name="message">返回保存过程错误提示消息</param>
        /// <returns>true为表格数据保存成功</returns>
        public bool SaveData(ref string message)
        {
            TableTools.Creator.GraphPaperDirectoryCreator graghPaperCreator = new TableTools.Creator.GraphPaperDirectoryCreator(this.cmdData);
            // The font is resolved again from the combo text; if no type matches, the font already
            // held is kept.
            string tarCBXStr = this.cbx_TextType.Text;
            Autodesk.Revit.DB.FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(this.cmdData.Application.ActiveUIDocument.Document);
            collector.OfClass(typeof(Autodesk.Revit.DB.TextNoteType));
            foreach (Autodesk.Revit.DB.TextNoteType txtType in collector)
            {
                if (0 == tarCBXStr.CompareTo(txtType.Name))
                {
                    this.theTableInfos.SetFontSetting(txtType);
                    break;
                }
            }

            //自动和手动分开设置
            if (true == this.rbt_RBT1.Checked)//自动
            {
                // In automatic mode no widths are read from the grid.
                this.theTableInfos.AutoCellsSize = true;
            }
            else
            {
                this.theTableInfos.AutoCellsSize = false;                
                List<double> widthValues = new List<double>();
                // The loop runs over the header's effective items and reads grid row i for each,
                // so the grid must already hold one row per item.
                for (int i = 0; i < this.theTableInfos.Head.GetEffectiveRow().Count; i++)
                {
                    double width;
                    try
                    {
                        // Unlike the edit handler, this accepts decimals such as "25.5".
                        width = Assist.AssistFunc.mmToFeet(Double.Parse((string)this.dgv_Head.Rows[i].Cells[1].Value));//该函数抛出异常Double.Parse
                    }
                    catch (System.FormatException)
                    {
                        // The message names the offending row by its column-name cell. Widths from
                        // rows before it have already been applied, but the file is not written.
                        message = "在保存过程中发现:表格第" + (string)this.dgv_Head.Rows[i].Cells[0].Value + "列的列宽不符合规范";
                        return false;
                    }
                    widthValues.Add(width);
                    this.theTableInfos.Head.SetEffectiveRowItemWidthByIndex(i, width);
                }
            }
            // Only this method writes the settings file; every other change stays in memory.
            graghPaperCreator.WriteTableSetting(this.theTableInfos, this.settingDataFileFullName); 
            
            return true;
        }
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.col_ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_ColumnWidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgv_Head = new System.Windows.Forms.DataGridView();
            this.cbx_GDTable = new System.Windows.Forms.CheckBox();
            this.cbx_TextType = new System.Windows.Forms.ComboBox();
            this.groupBox_Tabular = new System.Windows.Forms.GroupBox();
            this.cbx_CreateNew = new System.Windows.Forms.CheckBox();
            this.lbl_TextType = new System.Windows.Forms.Label();
            this.rbt_RBT1 = new System.Windows.Forms.RadioButton();
            this.rbt_RBT2 = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Head)).BeginInit();
            this.groupBox_Tabular.SuspendLayout();
            this.SuspendLayout();
            // 
            // col_ColumnName
            // 
            this.col_ColumnName.HeaderText = StringResources.StringResources.DIS4yb8Uth(3818);
            this.col_ColumnName.MaxInputLength = 100;
            this.col_ColumnName.Name = StringResources.StringResources.DIS4yb8Uth(7380);
            this.col_ColumnName.ReadOnly = true;
            this.col_ColumnName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.col_ColumnName.ToolTipText = StringResources.StringResources.DIS4yb8Uth(7398);
            this.col_ColumnName.Width = 76;
            // 
            // col_ColumnWidth
            // 
            this.col_ColumnWidth.HeaderText = StringResources.StringResources.DIS4yb8Uth(1852);
            this.col_ColumnWidth.MaxInputLength = 100;
            this.col_ColumnWidth.Name = StringResources.StringResources.DIS4yb8Uth(7434);
            this.col_ColumnWidth.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.col_ColumnWidth.ToolTipText = StringResources.StringResources.DIS4yb8Uth(7452);
            this.col_ColumnWidth.Width = 40;
            // 
            // dgv_Head
            // 
            this.dgv_Head.AllowUserToAddRows = false;
            this.dgv_Head.AllowUserToDeleteRows = false;
            this.dgv_Head.AllowUserToResizeColumns = false;
            this.dgv_Head.AllowUserToResizeRows = false;
            this.dgv_Head.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv_Head.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_Head.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dgv_Head.ColumnHeadersHeight = 20;
            this.dgv_Head.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_Head.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_ColumnName,
            this.col_ColumnWidth});
            this.dgv_Head.Enabled = false;
            this.dgv_Head.Location = new System.Drawing.Point(552, 57);
            this.dgv_Head.MultiSelect = false;
            this.dgv_Head.Name = StringResources.StringResources.DIS4yb8Uth(7468);
            this.dgv_Head.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_Head.RowHeadersVisible = false;
            this.dgv_Head.RowTemplate.Height = 18;
            this.dgv_Head.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgv_Head.Size = new System.Drawing.Size(119, 230);
            this.dgv_Head.TabIndex = 29;
            this.dgv_Head.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgv_ColumnsWidth_EditingControlShowing);
            // 
            // cbx_GDTable
            // 
            this.cbx_GDTable.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbx_GDTable.AutoSize = true;
            this.cbx_GDTable.Checked = true;
            this.cbx_GDTable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbx_GDTable.Location = new System.Drawing.Point(5, 265);
            this.cbx_GDTable.Name = StringResources.StringResources.DIS4yb8Uth(7496);
            this.cbx_GDTable.Size = new System.Drawing.Size(63, 22);
            this.cbx_GDTable.TabIndex = 30;
            this.cbx_GDTable.Text = StringResources.StringResources.DIS4yb8Uth(7530);
            this.cbx_GDTable.UseVisualStyleBackColor = true;
            this.cbx_GDTable.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btn_GeneralProj_MouseClick);
            // 
            // cbx_TextType
            // 
            this.cbx_TextType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_TextType.FormattingEnabled = true;
            this.cbx_TextType.Location = new System.Drawing.Point(362, 268);
            this.cbx_TextType.Name = StringResources.StringResources.DIS4yb8Uth(7544);
            this.cbx_TextType.Size = new System.Drawing.Size(182, 20);
            this.cbx_TextType.TabIndex = 21;
            this.cbx_TextType.SelectedIndexChanged += new System.EventHandler(this.cbx_TextType_SelectedIndexChanged);
            // 
            // groupBox_Tabular
            // 
            this.groupBox_Tabular.Controls.Add(this.cbx_CreateNew);
            this.groupBox_Tabular.Controls.Add(this.dgv_Head);
            this.groupBox_Tabular.Controls.Add(this.cbx_GDTable);
            this.groupBox_Tabular.Controls.Add(this.cbx_TextType);
            this.groupBox_Tabular.Controls.Add(this.lbl_TextType);
            this.groupBox_Tabular.Controls.Add(this.rbt_RBT1);
            this.groupBox_Tabular.Controls.Add(this.rbt_RBT2);
            this.groupBox_Tabular.Location = new System.Drawing.Point(1, 1);
            this.groupBox_Tabular.Name = StringResources.StringResources.DIS4yb8Uth(5054);
            this.groupBox_Tabular.Size = new System.Drawing.Size(677, 297);
            this.groupBox_Tabular.TabIndex = 24;
            this.groupBox_Tabular.TabStop = false;
            this.groupBox_Tabular.Text = StringResources.StringResources.DIS4yb8Uth(5082);
            // 
            // cbx_CreateNew
            // 
            this.cbx_CreateNew.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbx_CreateNew.AutoSize = true;
            this.cbx_CreateNew.Location = new System.Drawing.Point(74, 265);
            this.cbx_CreateNew.Name = StringResources.StringResources.DIS4yb8Uth(7578);
            this.cbx_CreateNew.Size = new System.Drawing.Size(69, 22);
            this.cbx_CreateNew.TabIndex = 32;
            this.cbx_CreateNew.Text = StringResources.StringResources.DIS4yb8Uth(7606);
            this.cbx_CreateNew.UseVisualStyleBackColor = true;
            this.cbx_CreateNew.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cbx_CreateNew_MouseClick);
            // 
            // lbl_TextType
            // 
            this.lbl_TextType.AutoSize = true;
            this.lbl_TextType.Location = new System.Drawing.Point(306, 272);
            this.lbl_TextType.Name = StringResources.StringResources.DIS4yb8Uth(3012);
            this.lbl_TextType.Size = new System.Drawing.Size(53, 12);
            this.lbl_TextType.TabIndex = 18;
            this.lbl_TextType.Text = StringResources.StringResources.DIS4yb8Uth(7624);
            // 
            // rbt_RBT1
            // 
            this.rbt_RBT1.AutoSize = true;
            this.rbt_RBT1.Checked = true;
            this.rbt_RBT1.Location = new System.Drawing.Point(552, 16);
            this.rbt_RBT1.Name = StringResources.StringResources.DIS4yb8Uth(7636);
            this.rbt_RBT1.Size = new System.Drawing.Size(95, 16);
            this.rbt_RBT1.TabIndex = 16;
            this.rbt_RBT1.TabStop = true;
            this.rbt_RBT1.Text = StringResources.StringResources.DIS4yb8Uth(7672);
            this.rbt_RBT1.UseVisualStyleBackColor = true;
            this.rbt_RBT1.CheckedChanged += new System.EventHandler(this.checkRadioButton_ChangeStatus);
            // 
            // rbt_RBT2
            // 
            this.rbt_RBT2.AutoSize = true;
            this.rbt_RBT2.Location = new System.Drawing.Point(552, 36);
            this.rbt_RBT2.Name = StringResources.StringResources.DIS4yb8Uth(7688);
            this.rbt_RBT2.Size = new System.Drawing.Size(95, 16);
            this.rbt_RBT2.TabIndex = 17;
            this.rbt_RBT2.Text = StringResources.StringResources.DIS4yb8Uth(7730);
            this.rbt_RBT2.UseVisualStyleBackColor = true;
            // 
            // TableCommonForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(679, 299);
            this.Controls.Add(this.groupBox_Tabular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources.StringResources.DIS4yb8Uth(7746);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = StringResources.StringResources.DIS4yb8Uth(7746);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Head)).EndInit();
            this.groupBox_Tabular.ResumeLayout(false);
            this.groupBox_Tabular.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
