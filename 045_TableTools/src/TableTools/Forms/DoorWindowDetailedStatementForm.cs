using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Assist;
using Autodesk.Revit.UI;
using TableTools.Creator;
using TableTools.DataDefine;
using TableTools.Kits;
using WelviVio.LIB;
using static TableTools.Kits.TableExportKit;

namespace TableTools.Forms
{
    /// <summary>
    /// The door and window schedule (its class was not shipped; written from its caller, TableExportCommand,
    /// after the graph paper directory's form): the table's layout is chosen in the common table form, and the
    /// body lists the doors, then the windows, a row for each type on each level. "绘制" draws it into Revit,
    /// "导出Excel" exports it after the export settings.
    /// </summary>
    public class DoorWindowDetailedStatementForm : Form
    {
        private readonly ExternalCommandData commandData;
        private TableCommonForm tableCommonForm;
        private bool isSendToRvt;
        private TableExportKit tableExportKit;

        /// <summary>
        /// Null until an export is confirmed in ButtonExport_Click.
        /// </summary>
        public TableExportKit ExportKit => tableExportKit;
        /// <summary>
        /// True only after 绘制; 导出Excel sets it false and fills ExportKit instead.
        /// </summary>
        public bool IsDrawingToRevit => isSendToRvt;
        public TableInfos TheTableInfos => tableCommonForm.TheTableInfos;

        public DoorWindowDetailedStatementForm(ExternalCommandData cmdData)
        {
            commandData = cmdData;
            Text = "门窗明细表";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(760, 560);
            var panel = new Panel { Dock = DockStyle.Fill };
            var buttonDraw = new Button { Text = "绘制", DialogResult = DialogResult.OK };
            var buttonExport = new Button { Text = "导出Excel" };
            var buttonClose = new Button { Text = "关闭", DialogResult = DialogResult.Cancel };
            buttonDraw.Click += ButtonDraw_Click;
            buttonExport.Click += ButtonExport_Click;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(buttonClose);
            buttons.Controls.Add(buttonExport);
            buttons.Controls.Add(buttonDraw);
            // The fill panel is added before the bottom bar so that the bar is docked first and
            // the panel takes the rest.
            Controls.Add(panel);
            Controls.Add(buttons);
            CancelButton = buttonClose;
            FormClosing += Form_FormClosing;

            // Its own table style (its head holds its columns), beside the graph paper directory's, copied once into the working location.
            string styleSource = AssistFunc.GetAppRootPath() + @"\Resource\TableRes\table_门窗明细表.TTS";
            string styleFile = Product.WorkingLocation + @"\门窗明细表.TTS";
            string customSource = AssistFunc.GetAppRootPath() + @"\Resource\TableRes\table_无表头无边框宽底纹.TTS";
            string customFile = Product.WorkingLocation + @"\无表头无边框宽底纹.TTS";
            CopyFile(styleSource, styleFile);
            CopyFile(customSource, customFile);

            // The columns DoorWindowDetailedStatementCreator fills: family, type, width/height parameter,
            // level, count and remark (their names are hidden strings).
            var columns = new List<string>();
            var annotations = new Dictionary<string, string>();
            // The key order sets the column order, and each column's annotation is its own name.
            foreach (int key in new[] { 1828, 1844, 1836, 1868, 1876, 1884 })
            {
                string name = StringResources.StringResources.DIS4yb8Uth(key);
                columns.Add(name);
                annotations[name] = name;
            }
            tableCommonForm = new TableCommonForm(commandData, styleFile, customFile, "门窗明细表", "门窗明细表", columns, annotations);
            // A form must stop being top-level before it can be placed inside the panel, because
            // WinForms refuses to add a top-level control.
            tableCommonForm.TopLevel = false;
            tableCommonForm.Dock = DockStyle.Fill;
            tableCommonForm.FormBorderStyle = FormBorderStyle.None;
            panel.Controls.Add(tableCommonForm);
            tableCommonForm.Show();
        }

        private void ButtonDraw_Click(object sender, EventArgs e)
        {
            if (tableCommonForm.TheTableInfos.IsNull())
            {
                MessageBox.Show("不能生成空表。", "红叶软件提示");
                // Setting No makes Form_FormClosing cancel the close, so the dialog stays open
                // after the message.
                DialogResult = DialogResult.No;
                return;
            }
            DialogResult = DialogResult.OK;
            // Marks that the table goes to Revit; the close that follows saves the layout and
            // fills the body.
            isSendToRvt = true;
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            if (tableCommonForm.TheTableInfos.IsNull())
            {
                MessageBox.Show("不能生成空表。", "红叶软件提示");
                DialogResult = DialogResult.No;
                return;
            }
            TableInfos infos = tableCommonForm.TheTableInfos;
            // The int cast truncates: 2.5 / 0.353 = 7.08 gives 7.
            using (var exportForm = new ExportExcelSettingForm(ExportExcelSettingForm.ExportType.DoorWindowDetailedStatement,
                infos.FontName(), (int)(infos.FontHeight() / 0.353)))
            {
                exportForm.SetPageRowInfo(infos.Head.RowSize, infos.Head.TableSourceInfo.BadyEndRowNumber);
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
                // The end row chosen in the export settings replaces the table's own before the
                // exporter is built.
                infos.Head.TableSourceInfo.BadyEndRowNumber = exportForm.EndRowInfo;
                tableExportKit = new TableExportKit(infos, exportForm.UsingDefaultFontSetting, fontInfo);
            }
            // The export button has no DialogResult of its own, so setting OK here is what closes
            // the form.
            DialogResult = DialogResult.OK;
            isSendToRvt = false;
        }

        /// <summary>On OK the layout is saved and the body filled; a failed save keeps the dialog open.</summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                string message = "";
                if (!tableCommonForm.SaveData(ref message))
                {
                    MessageBox.Show(message, "红叶软件提示");
                    e.Cancel = true;
                    return;
                }
                var creator = new DoorWindowDetailedStatementCreator(commandData);
                // The body is built only after a successful save, from the columns the saved
                // layout keeps.
                tableCommonForm.TheTableInfos.Body = creator.CreateTableBody(tableCommonForm.TheTableInfos.EffectiveColumnParameterList());
            }
            else if (DialogResult == DialogResult.No)
            {
                // No comes from a blocked or declined click in the handlers above and keeps the
                // dialog open.
                e.Cancel = true;
            }
        }

        private static void CopyFile(string source, string destination)
        {
            try
            {
                // Copies only when the destination is absent, so a file already in the working
                // location is never overwritten. Any exception is swallowed.
                if (!System.IO.File.Exists(destination))
                    System.IO.File.Copy(source, destination);
            }
            catch (Exception)
            {
            }
        }
    }
}
