/*
 * Lets the user pick an Excel file, choose one of its sheets and preview the table head read from
 * that sheet, then confirm with OK or Cancel. Choosing a file adds it to a file list, and that
 * list's selection opens an ExcelTableAnalyser and fills the sheet list with one empty TableHead
 * placeholder per sheet. Selecting a sheet reads its head through the analyser the first time and
 * caches it in the placeholder's slot. Message 0x465 turns the cached head into curves and text
 * for the Previewer, and the caller reads SelectTableHead afterwards.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TableTools.Analyser;
using TableTools.Utilities;
using TableTools.Kits;
using Common = TopologySearch.LoopSearch.Common;

namespace TableTools.Forms
{
    /// <summary>
    /// 用于导入Excel表格
    /// </summary>
    public class ImportExcelTableForm : Form
    {
        public ImportExcelTableForm(string fontName, double fontHeight, double fontWidthScale)
        {
            InitializeComponent();

            textFontName = fontName;
            textFontHeight = fontHeight;
            textFontWidthScale = fontWidthScale;

            // The previewer draws onto this form; hooking MouseWheel passes the form's wheel
            // events to it.
            previewer = new Previewer(this, this, 12, 12, 500, 540, 1u);
            MouseWheel += previewer.MouseWheel;
        }

        /// <summary>
        /// 选中的表头
        /// </summary>
        public TableTools.DataDefine.TableHead SelectTableHead
        {
            // Indexes the list directly, so the caller needs at least one sheet to be loaded, or
            // the List indexer throws.
            get { return tableHeads[selectedIndex]; }
        }

        protected override void DefWndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x465:
                    {
                        // Only WParam 1 is handled, and other values of this message return
                        // without reaching base.DefWndProc.
                        if (m.WParam.ToInt32() != 1)
                        {
                            return;
                        }
                        if (tableHeads.Count == 0)
                        {
                            return;
                        }
                        // A head that was never read from its sheet has nothing to draw, so the
                        // preview is left as it is.
                        if (tableHeads[selectedIndex].IsNull())
                        {
                            return;
                        }

                        TableDrawingKitForPicture drawingKit = new TableDrawingKitForPicture(tableHeads[selectedIndex], textFontHeight);

                        try
                        {
                            // A failure in Drawing is caught, and the previewer still receives
                            // whatever Curves and Texts the kit holds afterwards.
                            drawingKit.Drawing();
                        }
                        catch (System.Exception)
                        {
                        }

                        previewer.Curves = drawingKit.Curves;
                        previewer.TextNotes = drawingKit.Texts;
                        previewer.FontName = textFontName;
                        // The drawing kit gets textFontHeight unconverted, while the previewer
                        // gets it passed through Common.MMToFeet.
                        previewer.FontHeight = Common.MMToFeet(textFontHeight);

                        return;
                    }
            }

            // Every other message keeps the default window handling.
            base.DefWndProc(ref m);
        }

        private void comboBoxSheetName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The index is stored first because LoadSelectedTableHead reads selectedIndex rather
            // than the combo box.
            selectedIndex = comboBoxSheetName.SelectedIndex;

            LoadSelectedTableHead();
        }

        private void ImportExcelTableForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (excelAnalyser == null)
            {
                return;
            }

            // excelAnalyser stays null until a file opens successfully, so closing the form with
            // no file opened skips Close.
            excelAnalyser.Close();
        }

        /// <summary>
        /// 根据绘制提取表格的数据
        /// </summary>
        void LoadSelectedTableHead()
        {
            if (tableHeads.Count == 0)
            {
                return;
            }
            // Placeholders from OpenExcelFile count as IsNull, so each sheet is read through
            // ReadDoc once and the result replaces the placeholder in the same slot; later
            // selections reuse the cached head.
            if (tableHeads[selectedIndex].IsNull())
            {
                TableTools.DataDefine.TableHead tableHead = null;
                excelAnalyser.ReadDoc(comboBoxSheetName.SelectedText, selectedIndex, ref tableHead);
                tableHeads[selectedIndex] = tableHead;
            }

            Refresh();
        }

        private void buttonOpenFile_Click(object sender, System.EventArgs e)
        {
            SelectExcelFile();
        }

        /// <summary>
        /// 递进式窗口，选择文件打开
        /// </summary>
        void SelectExcelFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            string directory = "";
            int separatorIndex = directory.LastIndexOf("\\");
            if (separatorIndex != -1)
            {
                directory = directory.Substring(0, separatorIndex) + "\\";
            }
            dialog.InitialDirectory = directory;
            dialog.Filter = "Excel 表格|*.xlsx;*.xls";
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1; //.xlsx格式

            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            string fileName = dialog.FileName;

            // A file that is already listed is selected again instead of being added twice.
            int itemIndex = comboBoxExcelList.Items.IndexOf(fileName);
            if (-1 == itemIndex)
            {
                //添加进入下拉列表
                comboBoxExcelList.Items.Add(fileName);
                comboBoxExcelList.SelectedIndex = comboBoxExcelList.Items.Count - 1;
            }
            else
            {
                comboBoxExcelList.SelectedIndex = itemIndex;
            }

            // The list's choice (comboBoxExcelList_SelectedIndexChanged) opened the file; one already chosen stays open.

            Refresh();
        }

        /// <summary>
        /// 打开Excel文件
        /// </summary>
        /// <param name="excelFile">Excel文件路径</param>
        /// <returns></returns>
        bool OpenExcelFile(string excelFile)
        {
            //打开表格分析仪
            ExcelTableAnalyser analyser = new ExcelTableAnalyser();

            // If Init fails, the previous analyser, sheet list and table heads are kept.
            if (!analyser.Init(excelFile))
            {
                return false;
            }
            // The new analyser becomes the form's analyser only after Init succeeds.
            excelAnalyser = analyser;

            //填充Sheet
            List<string> sheets = new List<string>();
            excelAnalyser.GetSheetsWithDoc(excelFile, ref sheets);

            //填充列表
            tableHeads.Clear();
            comboBoxSheetName.Items.Clear();
            // The sheet names and the placeholders are added in step, so a sheet's combo-box index
            // is also its index in tableHeads and in ReadDoc.
            foreach (string sheet in sheets)
            {
                comboBoxSheetName.Items.Add(sheet);
                tableHeads.Add(new TableTools.DataDefine.TableHead());
            }

            if (comboBoxSheetName.Items.Count > 0)
            {
                // Selecting the first sheet raises comboBoxSheetName_SelectedIndexChanged, which
                // reads that sheet's head right away; a file with no sheets leaves both lists
                // empty.
                comboBoxSheetName.SelectedIndex = 0;
            }

            return true;
        }

        private void comboBoxExcelList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The result of OpenExcelFile is not checked, so the form repaints even when the file
            // could not be opened.
            OpenExcelFile((string)comboBoxExcelList.SelectedItem);

            Refresh();
        }

        /// <summary>
        /// 资源释放
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportExcelTableForm));

            comboBoxSheetName = new ComboBox();
            label1 = new Label();
            buttonOK = new Button();
            buttonCancel = new Button();
            labelExcelList = new Label();
            comboBoxExcelList = new ComboBox();
            buttonOpenFile = new Button();
            SuspendLayout();
            //数值
            comboBoxSheetName.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSheetName.FormattingEnabled = true;
            comboBoxSheetName.Location = new System.Drawing.Point(58, 584);
            comboBoxSheetName.Name = "comboBoxSheetName";
            comboBoxSheetName.Size = new System.Drawing.Size(270, 20);
            comboBoxSheetName.TabIndex = 1;
            comboBoxSheetName.SelectedIndexChanged += new System.EventHandler(this.comboBoxSheetName_SelectedIndexChanged);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(10, 587);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(41, 12);
            label1.TabIndex = 2;
            label1.Text = "工作表";
            // 
            // buttonOK
            // 
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(348, 582);
            buttonOK.Name = "button1ok3b8ognTGS4Nqm";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 4;
            buttonOK.Text = "确定";
            buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(438, 582);
            buttonCancel.Name = "button2cancel0mi1oCnizam";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "取消";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelExcelList
            // 
            labelExcelList.AutoSize = true;
            labelExcelList.Location = new System.Drawing.Point(10, 562);
            labelExcelList.Name = "labelExcelList";
            labelExcelList.Size = new System.Drawing.Size(41, 12);
            labelExcelList.TabIndex = 7;
            labelExcelList.Text = "表格：";
            // 
            // comboBoxExcelList
            // 
            comboBoxExcelList.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxExcelList.FormattingEnabled = true;
            comboBoxExcelList.Location = new System.Drawing.Point(58, 559);
            comboBoxExcelList.Name = "comboBoxExcelList";
            comboBoxExcelList.Size = new System.Drawing.Size(270, 20);
            comboBoxExcelList.TabIndex = 8;
            comboBoxExcelList.SelectedIndexChanged += new System.EventHandler(this.comboBoxExcelList_SelectedIndexChanged);
            // 
            // buttonOpenFile
            // 
            buttonOpenFile.Location = new System.Drawing.Point(348, 557);
            buttonOpenFile.Name = "buttonOpenFileV1Wq";
            buttonOpenFile.Size = new System.Drawing.Size(75, 23);
            buttonOpenFile.TabIndex = 9;
            buttonOpenFile.Text = "文件";
            buttonOpenFile.UseVisualStyleBackColor = true;
            buttonOpenFile.Click += new System.EventHandler(this.buttonOpenFile_Click);

            //自身
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(523, 612);
            Controls.Add(buttonOpenFile);
            Controls.Add(comboBoxExcelList);
            Controls.Add(labelExcelList);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(label1);
            Controls.Add(comboBoxSheetName);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImportExcelTableForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "导入表格";
            FormClosing += new FormClosingEventHandler(ImportExcelTableForm_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// 表头列表
        /// </summary>
        private List<DataDefine.TableHead> tableHeads = new List<DataDefine.TableHead>();

        /// <summary>
        /// 选中的表头索引
        /// </summary>
        private int selectedIndex = 0;

        private ExcelTableAnalyser excelAnalyser = null; //Excel 文件分析器

        private string textFontName = ""; //字体名称
        /// <summary>
        /// Set by the constructor; the same value goes to the drawing kit as it is and, converted,
        /// to the previewer.
        /// </summary>
        private double textFontHeight = 0; //字体高度
        private double textFontWidthScale = 1; //字体宽度系数

        private Previewer previewer; //预览器

        private IContainer components = null; //组件资源

        private ComboBox comboBoxSheetName;
        private Label label1;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelExcelList;
        private ComboBox comboBoxExcelList;
        private Button buttonOpenFile;
    }
}
