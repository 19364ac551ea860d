/*
 * Wraps a single Excel interop session so that one sheet's header layout can be read into a
 * TableHead, and so that cells can be written into a new or template-based workbook. Init opens an
 * existing file hidden, and ReadDoc then selects a sheet and fills a TableHead in two passes:
 * ReadHeadInfo works out the sizes and ReadTableHeadInfo reads the cells. CreateDoc opens a
 * visible workbook, and InsertData and SetWidthHeight write into the current sheet before Save and
 * Close. All methods share the application, workbook, current sheet and current range fields. The
 * catch blocks in the open, read and save methods quit Excel and clear those fields, so later
 * calls find them null.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Assist;
using TableTools.DataDefine;
using TableTools.Utilities;
using System.Drawing;
using Common = TopologySearch.LoopSearch.Common;

namespace TableTools.Analyser
{
    /// <summary>
    /// 表格分析
    /// </summary>
    public class ExcelTableAnalyser
    {
        /// <summary>
        /// 记录上一次的文件路径
        /// </summary>
        string m_filePath;
        /// <summary>
        /// Excel主程序
        /// </summary>
        Excel.Application m_excelApp;

        /// <summary>
        /// Excel工作簿
        /// </summary>
        Excel.Workbook m_excelbook;

        /// <summary>
        /// Excel工作表
        /// </summary>
        Excel.Worksheet m_currentSheet;

        /// <summary>
        /// 当前单元格范围
        /// </summary>
        Excel.Range m_currentRange;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExcelTableAnalyser()
        {
            m_filePath = "";
        }

        /// <summary>
        /// 创建一个新的Excel表
        /// </summary>
        /// <returns></returns>
        public bool CreateDoc()
        {
            // On any failure the half-started Excel process is quit and every field is cleared, so
            // the caller only sees false. On success the new workbook's first sheet becomes the
            // current sheet that InsertData writes to.
            try
            {
                // 打开Excel主程序
                m_excelApp = new Excel.Application();
                // 设置为可见
                m_excelApp.Visible = true;
                // 添加一个文档
                m_excelbook = m_excelApp.Workbooks.Add(1);
                // 获取第一个Sheet
                m_currentSheet = (Excel.Worksheet)m_excelbook.Sheets.get_Item(1);
            }
            catch (Exception ex)
            {
                // 保证Excel一定被关闭
                if (m_excelApp != null)
                {
                    m_excelApp.Quit();
                    m_excelApp = null;
                }
                m_excelbook = null;
                m_currentSheet = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据模板建立文档
        /// </summary>
        /// <param name="templatePath">模板路径</param>
        /// <returns></returns>
        public bool CreateDoc(string templatePath, int sheetIndex)
        {
            // The file at templatePath is opened itself rather than copied, so a later Save writes
            // back to that same path.
            try
            {
                // 打开Excel主程序
                m_excelApp = new Excel.Application();
                // Type.Missing fills each optional parameter of Workbooks.Open, leaving Excel's
                // defaults in place.
                object miss = Type.Missing;
                m_excelApp.Visible = true;
                // 以文档模板方式打开Excel文档
                m_excelbook = m_excelApp.Workbooks.Open(templatePath, miss,
                   miss, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss);
                // 获取对应的Sheet 注意索引 从1开始
                m_currentSheet = (Excel.Worksheet)m_excelbook.Sheets.get_Item(sheetIndex + 1);
            }
            catch (Exception ex)
            {
                // 保证Excel一定被关闭
                if (m_excelApp != null)
                {
                    m_excelApp.Quit();
                    m_excelApp = null;
                }
                m_excelbook = null;
                m_currentSheet = null;
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool Init(string filePath)
        {
            // The path is recorded before opening, so it stays set even when the open fails and
            // false is returned.
            m_filePath = filePath;

            // The Application is created outside the try, so a failure to start Excel propagates
            // to the caller instead of returning false.
            m_excelApp = new Excel.Application();
            try
            {
                // The instance stays hidden for reading, and no current sheet is chosen here;
                // ReadDoc or SetWorkSheet must select one before cells are read.
                m_excelApp.Visible = false;
                object miss = Type.Missing;
                // 以文档模板方式打开Excel文档
                m_excelbook = m_excelApp.Workbooks.Open(filePath, miss,
                   miss, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss);
            }
            catch(Exception ex)
            {
                // 保证Excel一定被关闭
                if (m_excelApp != null)
                {
                    m_excelApp.Quit();
                    m_excelApp = null;
                }
                m_excelbook = null;
                m_currentSheet = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // Unlike the other handlers, this one rethrows after quitting Excel, so the caller
            // sees the save error while the fields are already null.
            try
            {
                m_excelbook.Save();
            }
            catch(Exception ex)
            {
                // 保证Excel一定被关闭
                if (m_excelApp != null)
                {
                    m_excelApp.Quit();
                    m_excelApp = null;
                }
                m_excelbook = null;
                m_currentSheet = null;
                throw;
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // The finally block quits Excel even if setting the alert flags throws, and it is
            // harmless to call Close again once m_excelApp is null.
            try
            {
                if (m_excelApp != null)
                {
                    // With alerts off, Quit does not stop to ask about unsaved changes, so any
                    // unsaved edits are dropped; Save must be called first to keep them.
                    m_excelApp.DisplayAlerts = false;
                    m_excelApp.AlertBeforeOverwriting = false;
                }
            }
            finally
            {
                // 保证Excel一定被关闭
                if (m_excelApp != null)
                {
                    m_excelApp.Quit();
                    m_excelApp = null;
                }

                m_excelbook = null;
                m_currentSheet = null;
            }
        }

        /// <summary>
        /// 新建快捷方式 使用模板判断是否新建
        /// </summary>
        /// <param name="workSheetIndex">Sheet索引 从0开始</param>
        public void NewWorkSheet(int workSheetIndex)
        {
            // The copy is placed after the sheet at workSheetIndex, which is converted from
            // zero-based to Excel's one-based indexing.
            m_currentSheet.Copy(System.Type.Missing, m_excelApp.Worksheets[workSheetIndex + 1]);
        }

        /// <summary>
        /// 设置工作表
        /// </summary>
        /// <param name="index"></param>
        public void SetWorkSheet(int index)
        {
            // The index is zero-based and is shifted to Excel's one-based numbering, so index 0
            // selects the first worksheet.
            m_currentSheet = (Excel.Worksheet)m_excelApp.Worksheets[(index + 1)];
        }

        /// <summary>
        /// 设置工作表名称
        /// </summary>
        /// <param name="name"></param>
        public void SetWorkSheetName(string name)
        {
            // Renames whichever sheet was last selected by CreateDoc, SetWorkSheet or ReadDoc.
            m_currentSheet.Name = name;
        }

        /// <summary>
        /// 获取指定Excel文档的所有Sheet名称
        /// </summary>
        /// <param name="filePath">excel文档名称</param>
        /// <param name="sheetsNameList"></param>
        public void GetSheetsWithDoc(string filePath, ref List<string> sheetsNameList)
        {
            try
            {
                // The names come from the workbook that Init or CreateDoc already opened, in sheet
                // order. On failure the list keeps any names added so far and Excel is closed with
                // no exception raised.
                foreach (Excel.Worksheet temp in m_excelbook.Sheets)
                {
                    string sheetName = temp.Name;
                    sheetsNameList.Add(sheetName);
                }
            }
            catch (Exception ex)
            {
                // 保证Excel一定被关闭
                if (m_excelApp != null)
                {
                    m_excelApp.Quit();
                    m_excelApp = null;
                }
                m_excelbook = null;
                m_currentSheet = null;
            }
        }

        /// <summary>
        /// 读取并解析指定的Excel文档
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="sheetIndex">表格索引 注意 从0开始</param>
        /// <param name="headInfos">表结构</param>
        public void ReadDoc(string filePath, int sheetIndex, ref TableHead headInfos)
        {
            m_filePath = filePath;

            try
            {
                // Sheets.Count is one-based and sheetIndex is zero-based, so with 3 sheets the
                // valid indexes are 0 to 2 and index 3 takes this branch.
                if (sheetIndex >= m_excelbook.Sheets.Count)
                {
                    // 保证Excel一定被关闭
                    if (m_excelApp != null)
                    {
                        m_excelApp.Quit();
                        m_excelApp = null;
                    }
                    m_excelbook = null;
                    // This early return leaves headInfos as it was passed in, so callers can only
                    // detect the out-of-range case by an unchanged TableHead or a null
                    // application.
                    return;
                }
                // 获取对应的Sheet 注意索引 从1开始
                m_currentSheet = (Excel.Worksheet)m_excelbook.Sheets.get_Item(sheetIndex + 1);

                // ReadHeadInfo must run first: it replaces headInfos with a new TableHead whose
                // RowSize and ColumnSize bound the cell scan in ReadTableHeadInfo.
                ReadHeadInfo(sheetIndex, ref headInfos);

                ReadTableHeadInfo(ref headInfos);
            }
            catch (Exception ex)
            {
                // 保证Excel一定被关闭
                if (m_excelApp != null)
                {
                    m_excelApp.Quit();
                    m_excelApp = null;
                }
                m_excelbook = null;
                m_currentSheet = null;
            }
        }

        /// <summary>
        /// 判断单元格是否为空
        /// </summary>
        /// <param name="checkRange"></param>
        /// <returns></returns>
        bool IsCellEmpty(Excel.Range checkRange)
        {
            // For a merged cell the whole merge area is checked, so a merged block counts as
            // non-empty if any cell in it shows text.
            if (checkRange.MergeCells)
            {
                Excel.Range mergeRange = checkRange.MergeArea;
                int rowCount = mergeRange.Cells.Rows.Count;
                int colCount = mergeRange.Cells.Columns.Count;
                for (int row = 1; row <= rowCount; row++)
                {
                    for (int col = 1; col <= colCount; col++)
                    {
                        Excel.Range tmp = mergeRange.Cells[row, col];
                        // Text is the cell's displayed string, so a value hidden by its number
                        // format, or a cell showing only spaces, counts as non-empty here.
                        if (tmp.Text.CompareTo("") != 0)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                if (checkRange.Text.CompareTo("") != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 读取表头相关信息
        /// </summary>
        /// <param name="sheetIndex"></param>
        /// <param name="headInfos"></param>
        void ReadHeadInfo(int sheetIndex, ref TableHead headInfos)
        {
            // Both counts start from the used range; only the row count is then cut short, and the
            // column count is kept as Excel reports it.
            int rowCount = m_currentSheet.UsedRange.Rows.Count;
            int columnCount = m_currentSheet.UsedRange.Columns.Count;

            // 求取有效行数
            for (int rowIndex = 1; rowIndex <= rowCount; rowIndex++)
            {
                // A row counts as the end only when every column in it is empty.
                bool isEnd = true;
                for (int colIndex = 1; colIndex <= columnCount; colIndex++)
                {
                    Excel.Range cell = m_currentSheet.Cells[rowIndex, colIndex];

                    if (!IsCellEmpty(cell))
                    {
                        isEnd = false;
                    }
                }

                // The table stops at the first fully empty row. For example, if rows 1 to 3 hold
                // text and row 4 is blank, rowCount becomes 3. If no blank row is found, the
                // used-range count stays.
                if (isEnd)
                {
                    // 注意减1
                    rowCount = rowIndex - 1;
                    break;
                }
            }

            // Each kept row's height is read from its first column, multiplied by a fixed factor
            // and passed through AssistFunc.AssistRound; for example, a height of 15 gives 5.418
            // before rounding.
            List<double> rowHeights = new List<double>();
            for (int rowIndex = 1; rowIndex <= rowCount; rowIndex++)
            {
                Excel.Range cell = m_currentSheet.Cells[rowIndex, 1];
                rowHeights.Add(AssistFunc.AssistRound(cell.RowHeight * 0.3612));
            }

            // Column widths are read from row 1 across every used column, scaled by their own
            // factor; for example, a width of 10 gives 22.862 before rounding.
            List<double> colWidths = new List<double>();
            for (int rowIndex = 1; rowIndex <= columnCount; rowIndex++)
            {
                Excel.Range cell = m_currentSheet.Cells[1, rowIndex];
                colWidths.Add(AssistFunc.AssistRound(cell.ColumnWidth * 2.2862));
            }
            
            // Data is taken to start on the row right after the header, so a 3-row header gives a
            // start row of 4.
            int startRowIndex = rowCount + 1;
            // The value after the last "$" of the print area is parsed as an integer, so an area
            // ending in a row number such as "$A$1:$H$40" gives 40; an area ending in a column
            // letter makes Convert.ToInt32 throw, and ReadDoc's catch then quits Excel. With no
            // print area the result is 36.
            int startColIndex = GetRowHeight(m_currentSheet);
            // The TableSourceInfo keeps the path recorded by ReadDoc together with the zero-based
            // sheet index passed in.
            var tableSource = new TableSourceInfo(m_filePath, sheetIndex, startRowIndex, startColIndex);
            headInfos = new TableHead(TableHead._Tag_HeadType.HT_EXCEL, tableSource, null,
                rowCount, columnCount, rowHeights, colWidths);
        }

        /// <summary>
        /// 根据打印区域获取结束索引
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        int GetRowHeight(Excel.Worksheet sheet)
        {
            // This default is returned whenever the sheet has no print area.
            int returnValue = 36;

            var pageArea = sheet.PageSetup.PrintArea;
            if (pageArea == null)
            {
                return returnValue;
            }
            // Only the text after the final "$" is parsed, so for "$A$1:$H$40" the substring is
            // "40".
            int lastIndex = pageArea.LastIndexOf("$");
            if (lastIndex > -1)
            {
                returnValue = Convert.ToInt32(pageArea.Substring(lastIndex + 1, pageArea.Length - lastIndex - 1));
            }

            return returnValue;
        }

        /// <summary>
        /// 读取表头
        /// </summary>
        /// <param name="headInfos"></param>
        void ReadTableHeadInfo(ref TableHead headInfos)
        {
            // Cells are visited row by row, left to right, so the list follows the sheet's reading
            // order with each merged block placed at its top-left corner.
            var tableHeadInfo = new List<TableHeadCell>();
            int rowCount = headInfos.RowSize;
            int columnCount = headInfos.ColumnSize;

            for (int row = 1; row <= rowCount; row++)
            {
                for (int col = 1; col <= columnCount; col++)
                {
                    TableHeadCell cp = null;
                    if (ReadTableCell(row, col, out cp))
                    {
                        tableHeadInfo.Add(cp);
                    }
                }
            }
            headInfos.TableHeadInfos = tableHeadInfo;
        }

        /// <summary>
        /// 读取表头单元格信息
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        bool ReadTableCell(int row, int col, out TableHeadCell info)
        {
            // Row and col are Excel's one-based positions, while the indexes stored in
            // TableHeadCell are zero-based.
            Excel.Range curRange = m_currentSheet.Cells[row, col];

            if (curRange.MergeCells == true)
            {
                Excel.Range mergeRange = curRange.MergeArea;
                // Any cell inside a merge area other than its top-left one is skipped, so each
                // merged block yields exactly one TableHeadCell.
                if (mergeRange.Row != row || mergeRange.Column != col)
                {
                    info = null;
                    return false;
                }
                
                // The merge area's span is recorded as zero-based row and column lists. For
                // example, a block starting at row 3, column 2 that spans 2 rows and 3 columns
                // gives rows [2, 3] and columns [1, 2, 3].
                int xLen = mergeRange.Cells.Rows.Count;
                List<int> xIndex = new List<int>();
                for (int i = 0; i < xLen; i++)
                {
                    xIndex.Add(row - 1 + i);
                }

                int yLen = mergeRange.Cells.Columns.Count;
                List<int> yIndex = new List<int>();
                for (int i = 0; i < yLen; i++)
                {
                    yIndex.Add(col - 1 + i);
                }

                // The text comes from the top-left cell, because Excel shows a merged block's
                // content there.
                info = new TableHeadCell(xIndex, yIndex, curRange.Text, new TableHeadCellKey(""));

            }
            else
            {
                List<int> xIndex = new List<int>();
                xIndex.Add(row - 1);

                List<int> yIndex = new List<int>();
                yIndex.Add(col - 1);

                info = new TableHeadCell(xIndex, yIndex, curRange.Text, new TableHeadCellKey(""));
            }

            // A cell comment, when present, replaces the empty key, so the comment text becomes
            // the cell's key.
            Excel.Comment comment = curRange.Comment;
            if (comment != null)
            {
                // The key gets the comment's full text exactly as Excel returns it.
                info.Key = new TableHeadCellKey(comment.Text());
            }

            return true;
        }

        /// <summary>
        /// 插入单元格 快捷方法
        /// </summary>
        /// <param name="be">单元格信息(行列号、内容、合并范围、格式化、批注)</param>
        public void InsertData(ExcelRange be)
        {
            // Writing is skipped silently when no sheet is selected, for example after a failed
            // CreateDoc or Init has cleared the fields.
            if (m_currentSheet == null)
            {
                return;
            }

            // 写入数据
            m_currentSheet.Cells[be.Row, be.Col] = be.Text;
            // 合并单元格
            m_currentRange = m_currentSheet.Range[be.StartCell, be.EndCell];
            // The text goes to (Row, Col), while merge, border and number format apply to the
            // StartCell..EndCell range; m_currentRange is replaced on every call.
            m_currentRange.MergeCells = be.IsMerge;
            // 设置边框
            m_currentRange.Borders.Color = System.Drawing.Color.Black.ToArgb();
            // 单元格值类型
            m_currentRange.NumberFormat = be.Formart;
            // 插入批注
            if (be.Key != string.Empty)
            {
                try
                {
                    // The comment is attached to StartCell and hidden. Any exception from
                    // AddComment is ignored, so the cell is still written and formatted without a
                    // comment.
                    m_currentSheet.Range[be.StartCell, Type.Missing].AddComment(be.Key).Visible = false;
                }
                catch (System.Exception excep)
                {
                    
                }
            }
        }

        /// <summary>
        /// 插入单元格(带字体渲染)
        /// </summary>
        /// <param name="be"></param>
        /// <param name="fontName"></param>
        /// <param name="fontSize"></param>
        /// <param name="alignmentH"></param>
        /// <param name="alignmentV"></param>
        /// <returns></returns>
        public void InsertData(ExcelRange be, string fontName, int fontSize, Excel.XlHAlign alignmentH, Excel.XlVAlign alignmentV)
        {
            // This overload does the same work as the plain InsertData and also sets the font
            // name, size and colour and the horizontal and vertical alignment on the same range.
            if (m_currentSheet == null)
            {
                return;
            }

            // 写入数据
            m_currentSheet.Cells[be.Row, be.Col] = be.Text;
            // 合并单元格
            m_currentRange = m_currentSheet.Range[be.StartCell, be.EndCell];
            m_currentRange.MergeCells = be.IsMerge;
            // 设置边框
            m_currentRange.Borders.Color = System.Drawing.Color.Black.ToArgb();
            // 设置字体格式
            m_currentRange.Font.Name = fontName;
            m_currentRange.Font.Size = fontSize;
            // The colour name is turned into an OLE colour value by GetColorValue, so an unknown
            // name gives white text.
            m_currentRange.Font.Color = GetColorValue(be.FontColor);
            // 文本格式设置
            m_currentRange.VerticalAlignment = alignmentV;
            m_currentRange.HorizontalAlignment = alignmentH;
            // 单元格值类型
            m_currentRange.NumberFormat = be.Formart;
            // 插入批注
            if (be.Key != string.Empty)
            {
                try
                {
                    // As in the plain overload, a failed AddComment is ignored and the rest of the
                    // cell setup stays in place.
                    m_currentSheet.Range[be.StartCell, Type.Missing].AddComment(be.Key).Visible = false;
                }
                catch (System.Exception excep)
                {
                    
                }
            }
        }
        
        /// <summary>
        /// 设置列宽 行高
        /// </summary>
        /// <param name="colWidth"></param>
        /// <param name="rowHeight"></param>
        public void SetWidthHeight(List<double> colWidth, List<double> rowHeight)
        {
            // Each list entry i sets a whole column or row at position i + 1. Nothing compares the
            // list lengths with the sheet, so longer lists reach past the written table.
            if (m_currentSheet == null)
            {
                return;
            }
            
            for (int i = 0; i < colWidth.Count; i++)
            {
                // Column letters as Excel's (1 is A, 27 is AA), so index 0 maps to column A.
                string rangeIndex = ExcelRange.ColumnName(i + 1) + ":" + ExcelRange.ColumnName(i + 1);
                m_currentRange = m_currentSheet.Range[rangeIndex];
                m_currentRange.ColumnWidth = colWidth[i];
            }

            for (int i = 0; i < rowHeight.Count; i++)
            {
                // Builds a whole-row address such as "3:3" for i = 2.
                string rangeIndex = (1 + i) + ":" + (1 + i);
                m_currentRange = m_currentSheet.Range[rangeIndex];
                // Each assignment goes through the shared m_currentRange field, so after this loop
                // it points to the last row that was set.
                m_currentRange.RowHeight = rowHeight[i];
            }
        }

        /// <summary>
        /// GetColorValue
        /// </summary>
        /// <param name="colorName"></param>
        /// <returns></returns>
        int GetColorValue(string colorName)
        {
            // Names must match exactly in lowercase, so "Yellow" or a null name falls through to
            // the default.
            switch (colorName)
            {
                case "yellow": return ColorTranslator.ToOle(System.Drawing.Color.Yellow);
                case "gray": return ColorTranslator.ToOle(System.Drawing.Color.Gray);
                case "lightgray": return ColorTranslator.ToOle(System.Drawing.Color.LightGray);
                case "gainsboro": return ColorTranslator.ToOle(System.Drawing.Color.Gainsboro);
                case "turquoise": return ColorTranslator.ToOle(System.Drawing.Color.Turquoise);
                case "peachpuff": return ColorTranslator.ToOle(System.Drawing.Color.PeachPuff);
                case "white": return ColorTranslator.ToOle(System.Drawing.Color.White);
                case "black": return ColorTranslator.ToOle(System.Drawing.Color.Black);
                default:
                    break;
            }
            // Every unknown or missing name ends here as white, the same value the "white" case
            // returns.
            return ColorTranslator.ToOle(System.Drawing.Color.White);
        }
    }
}
