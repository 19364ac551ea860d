/*
 * Writes a table, made of a head and a list of body rows, into an Excel workbook through
 * ExcelTableAnalyser. ExportToExcel picks one of two paths. When the head came from a known Excel
 * source, the user saves a copy of that file and only the body is written into it. Otherwise a new
 * workbook gets the head and then the body. Both paths split the body into chunks of a fixed row
 * count, one chunk per worksheet, and call WriteBody for each chunk after selecting its sheet.
 */
namespace TableTools.Kits
{

    using Analyser;
    using Microsoft.Office.Interop.Excel;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class TableExportKit
    {

        /// <summary>
        /// Created anew by each export path. WriteHead and WriteBody write through it, so they work
        /// only after one of those paths has set it.
        /// </summary>
        ExcelTableAnalyser _analyser;

        /// <summary>
        /// Head and body of the table being exported: the head cells give the layout and the body
        /// rows give the data.
        /// </summary>
        DataDefine.TableInfos _headcolumn;

        /// <summary>
        /// Set to the head's row count, so body rows land on the Excel rows right after the head.
        /// It is also subtracted from the end row to get the rows per sheet.
        /// </summary>
        int _bodyBeginRowNumber;

        /// <summary>
        /// Taken from the source info. With a 5-row head and an end row of 30, each sheet holds 25
        /// body rows.
        /// </summary>
        int _bodyEndRowNumber;

        /// <summary>
        /// When true, cells are inserted with the analyser's own formatting and _fontSetting is
        /// ignored.
        /// </summary>
        bool _usingDefaultFontSetting;

        FontSetting _fontSetting;


        /// <summary>
        /// Only stores the settings and derives the row bounds; nothing touches Excel until
        /// ExportToExcel runs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TableExportKit(DataDefine.TableInfos tableInfos, bool usingDefaultFontSetting, FontSetting fontSetting)
        {
            _usingDefaultFontSetting = true;
            _headcolumn = tableInfos;
            _bodyEndRowNumber = _headcolumn.Head.TableSourceInfo.BadyEndRowNumber;
            _usingDefaultFontSetting = usingDefaultFontSetting;
            _fontSetting = fontSetting;
            _bodyBeginRowNumber = tableInfos.Head.RowSize;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ExportToExcel()
        {
            // The template path needs both an Excel head type and a non-null source. If either is
            // missing, a blank workbook is built instead.
            if (_headcolumn.Head.HeadType == DataDefine.TableHead._Tag_HeadType.HT_EXCEL && !_headcolumn.Head.TableSourceInfo.IsNull())
            {
                ExportToSourceCopy();
                return;
            }
            ExportToNewDocument();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ExportToNewDocument()
        {
            _analyser = new ExcelTableAnalyser();
            _analyser.CreateDoc();
            WriteHead();
            try
            {
                // Rows per sheet is the end row minus the head's row count. If that is zero or
                // negative, the whole body goes to one sheet.
                int bodyRow = _bodyEndRowNumber - _bodyBeginRowNumber;
                if (bodyRow <= 0)
                {
                    bodyRow = _headcolumn.Body.BodyData.Count;
                }
                int currentRow = 0;
                // Ceiling division: 25 rows with 10 per sheet gives 2 full sheets, then the
                // remainder bumps the count to 3. A zero or negative row span is replaced by the
                // full row count above, so the divisor is zero only when the body is empty, and
                // then no sheet is counted.
                int sheetCount = bodyRow == 0 ? 0 : _headcolumn.Body.BodyData.Count / bodyRow;
                if (sheetCount * bodyRow < _headcolumn.Body.BodyData.Count)
                {
                    sheetCount++;
                }
                // The loop starts at 1 because sheet 0 already exists after CreateDoc and receives
                // the first chunk.
                for (int i = 1; i < sheetCount; i++)
                {
                    _analyser.NewWorkSheet(0);
                }
                for (int i = 0; i < sheetCount; i++)
                {
                    // currentRow advances by bodyRow each pass, so sheet i writes body rows from
                    // i*bodyRow on, and the last sheet's WriteBody stops early at the end of the
                    // body.
                    _analyser.SetWorkSheet(i);
                    int index = i + 1;
                    _analyser.SetWorkSheetName("Sheet" + index.ToString() + "");
                    WriteBody(currentRow, bodyRow);
                    currentRow += bodyRow;
                }
                _analyser.Save();
            }
            catch (Exception ex)
            {
                // On any failure the analyser is closed and the exception is passed on to the
                // caller.
                _analyser.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Asks the user where to save a copy of filePath, overwrites any file already there, and
        /// makes the copy writable. It returns true and sets newPath only when the dialog is
        /// confirmed, and false when it is cancelled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool SaveCopyAs(string filePath, ref string newPath)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            int lastIndex = filePath.LastIndexOf(".");
            if (lastIndex < 0)
            {
                return false;
            }
            // The filter's extension is the text after the last dot, so the path must have an
            // extension or no copy is offered.
            string suffix = filePath.Substring(lastIndex + 1, filePath.Length - lastIndex - 1);
            sfd.Filter = "图片类型 (*" + suffix + ")|*." + suffix;
            sfd.RestoreDirectory = true;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                newPath = sfd.FileName.ToString();
                System.IO.File.Copy(filePath, newPath, true);
                System.IO.FileAttributes attributes = System.IO.File.GetAttributes(newPath);
                // Only the ReadOnly bit is removed; any other attributes of the copy stay as they
                // are.
                attributes = attributes & (~System.IO.FileAttributes.ReadOnly);
                System.IO.File.SetAttributes(newPath, attributes);
                return true;
            }
            return false;
        }

        /// <summary>
        /// WriteHead is not called here, so whatever the copied sheet holds above the body rows is
        /// kept as it is, and only body cells are written.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ExportToSourceCopy()
        {
            string path = _headcolumn.Head.TableSourceInfo.Name;
            if (!System.IO.File.Exists(path))
            {
                // A missing source file ends the export with a message box rather than an
                // exception, so the caller sees no error.
                MessageBox.Show("未找到需要操作的表格文件,\n路径: " + path + "\nPlease check it", "提示");
                return;
            }
            string newPath = "";
            // Cancelling the save dialog ends the export silently, before any workbook is opened.
            if (!SaveCopyAs(path, ref newPath))
            {
                return;
            }
            int sheetIndex = _headcolumn.Head.TableSourceInfo.SheetIndex;
            _analyser = new ExcelTableAnalyser();
            _analyser.CreateDoc(newPath, sheetIndex);
            try
            {
                int bodyRow = _bodyEndRowNumber - _bodyBeginRowNumber;
                if (bodyRow <= 0)
                {
                    bodyRow = _headcolumn.Body.BodyData.Count;
                }
                int currentRow = 0;
                // As in the new-document path, a zero or negative span is replaced by the full row
                // count, so the divisor is zero only when the body is empty.
                int sheetCount = bodyRow == 0 ? 0 : _headcolumn.Body.BodyData.Count / bodyRow;
                if (sheetCount * bodyRow < _headcolumn.Body.BodyData.Count)
                {
                    sheetCount++;
                }
                // Extra sheets are copies of the template's sheet placed after it, and the write
                // loop below fills the template's sheet and then each copy.
                for (int i = 1; i < sheetCount; i++)
                {
                    _analyser.NewWorkSheet(sheetIndex);
                }
                for (int i = 0; i < sheetCount; i++)
                {
                    // Every sheet in the run, the template's own included, is renamed Sheet1,
                    // Sheet2 and so on in order.
                    _analyser.SetWorkSheet(sheetIndex + i);
                    int index = i + 1;
                    _analyser.SetWorkSheetName("Sheet" + index.ToString() + "");
                    WriteBody(currentRow, bodyRow);
                    currentRow += bodyRow;
                }
                _analyser.Save();
            }
            catch (Exception ex)
            {
                _analyser.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Converts every head column width and row height with fixed factors and
        /// AssistFunc.feetToMM, and passes both lists to the analyser together. It then writes each
        /// head cell with the Title style.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void WriteHead()
        {
            List<double> widthList = new List<double>();
            for (int i = 0; i < _headcolumn.Head.ColumnSize; i++)
            {
                double width = _headcolumn.Head.GetCellWidthList()[i];
                width = Assist.AssistFunc.feetToMM(width / 2.2862);
                widthList.Add(width);
            }

            List<double> heightList = new List<double>();
            for (int i = 0; i < _headcolumn.Head.RowSize; i++)
            {
                double height = _headcolumn.Head.GetCellHeightList()[i];
                height = Assist.AssistFunc.feetToMM(height) / 0.3612;
                heightList.Add(height);
            }
            _analyser.SetWidthHeight(widthList, heightList);
            foreach (DataDefine.TableHeadCell cell in _headcolumn.Head.TableHeadInfos)
            {
                List<int> rowIndex = cell.RowIndex;
                List<int> colIndex = cell.ColIndex;
                string key = string.Empty;
                // KeyName is read directly, so a head cell whose key name is null throws here.
                if (cell.Key.KeyName.CompareTo("") != 0)
                {
                    key = cell.Key.KeyName;
                }
                // Head indices are 0-based and Excel's are 1-based, hence the +1. The range starts
                // at the cell's first row and column and spans as many as it lists, so a cell at
                // rows {0,1} and column {2} becomes a 2-by-1 range at row 1, column 3.
                ExcelRange range = new ExcelRange(rowIndex[0] + 1, colIndex[0] + 1, rowIndex.Count, colIndex.Count, cell.Value, ("Title"), true, "", null, key);
                if (_usingDefaultFontSetting)
                {
                    _analyser.InsertData(range);
                }
                else
                {
                    _analyser.InsertData(range, _fontSetting.name, _fontSetting.size, ToExcelHAlign(_fontSetting.alignmentH), ToExcelVAlign(_fontSetting.alignmentV));
                }
            }
        }

        /// <summary>
        /// Writes up to totalCount body rows, starting at body index currentCount, onto the active
        /// sheet. Only text cells are written; cells of other data types are left untouched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void WriteBody(int currentCount, int totalCount)
        {
            List<DataDefine.TableHeadCell> effHead = _headcolumn.Head.GetEffectiveRow();
            List<DataDefine.TableBodyRow> body = _headcolumn.Body.BodyData;
            for (int i = 0; i < totalCount; i++)
            {
                // Stops at the end of the body. This happens only in the last chunk, when the body
                // size is not a multiple of the rows per sheet.
                if (currentCount + i == body.Count)
                {
                    break;
                }
                // Every sheet starts its chunk at the same Excel row: with a 3-row head, the
                // chunk's first row goes to row 4.
                int excelRowIndex = _bodyBeginRowNumber + i + 1;
                List<DataDefine.TableBodyCell> row = body[currentCount + i].RowData;
                for (int j = 0; j < row.Count; j++)
                {
                    // Body cell j is placed under the j-th effective head cell and spans that
                    // cell's column count, so a row must not have more cells than the effective
                    // head.
                    int excelColIndex = effHead[j].ColIndex[0] + 1;
                    if (row[j].DataType == DataDefine.TableBodyCell._tagDataType._DT_TEXT)
                    {
                        ExcelRange range = new ExcelRange(excelRowIndex, excelColIndex, 1, effHead[j].ColIndex.Count, row[j].DataValue, "Normal", true, "", null, "");
                        if (_usingDefaultFontSetting)
                        {
                            _analyser.InsertData(range);
                        }
                        else
                        {
                            _analyser.InsertData(range, _fontSetting.name, _fontSetting.size, ToExcelHAlign(_fontSetting.alignmentH), ToExcelVAlign(_fontSetting.alignmentV));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// HA_Right and any other value fall through to right alignment.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Microsoft.Office.Interop.Excel.XlHAlign ToExcelHAlign(_tagHorizontalAlignment a)
        {
            if (a == _tagHorizontalAlignment.HA_Left)
            {
                return Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;
            }
            if (a == _tagHorizontalAlignment.HA_Center)
            {
                return Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
            }
            return Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;
        }

        /// <summary>
        /// Anything other than top or centre maps to bottom alignment.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Microsoft.Office.Interop.Excel.XlVAlign ToExcelVAlign(_tagVerticalAlignment a)
        {
            if (a == _tagVerticalAlignment.VA_Top)
            {
                return Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignTop;
            }
            if (a == _tagVerticalAlignment.VA_Center)
            {
                return Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;
            }
            return Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignBottom;
        }

        public enum _tagVerticalAlignment
        {
            VA_Top,
            VA_Center,
            VA_Bottom
        }


        public enum _tagHorizontalAlignment
        {
            HA_Left,
            HA_Center,
            HA_Right
        }


        /// <summary>
        /// Used for head and body cells only when _usingDefaultFontSetting is false. Name and size
        /// go straight to InsertData, and both alignments are converted first.
        /// </summary>
        public struct FontSetting
        {

            public string name;

            public int size;

            public _tagHorizontalAlignment alignmentH;

            public _tagVerticalAlignment alignmentV;
        }
    }
}
