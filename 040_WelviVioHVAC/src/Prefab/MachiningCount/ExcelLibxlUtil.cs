/*
 * Writes a one-sheet quantity takeoff workbook with libxl. ExportToExcel builds a title from the
 * pipe type and project name, calls CreateNewBook, SetSheetStyle and SetExcelFileValue in that
 * order, then saves to the path given to the constructor. The book and sheet fields carry state
 * between those calls: SetSheetStyle needs a created book, and SetExcelFileValue writes into the
 * sheet that SetSheetStyle selected. Rows come from a two-level sorted dictionary, and each
 * innermost list becomes one row whose quantity is the list's length. The duct and pipe layouts
 * differ in their columns.
 */
using libxl;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace WelviVio.HVAC.Prefab.MachiningCount
{
    public class ExcelLibxlUtil
    {
        /// <summary>
        /// Destination path that ExportToExcel passes to book.save; it is not checked here.
        /// </summary>
        string _FilePath;
        /// <summary>
        /// Names of the sheets CreateNewBook adds, in order. The constructor puts exactly one name
        /// in, so the book has a single sheet at index 0.
        /// </summary>
        List<string> lstSheetName;
        /// <summary>
        /// Set by CreateNewBook and read by every later step.
        /// </summary>
        Book book;
        /// <summary>
        /// Selected by SetSheetStyle and written by SetExcelFileValue.
        /// </summary>
        Sheet sheet;
        public ExcelLibxlUtil(string strFilePath)
        {
            lstSheetName = new List<string>();
            _FilePath = strFilePath;
            lstSheetName.Add("工程量统计");
        }

        public void CreateNewBook()
        {
            // BinBook is libxl's .xls workbook type. Each call replaces any book already held in
            // the field.
            book = new BinBook();
            // Registers the libxl license name and key with this book before any sheets are added.
            book.setKey("LICENSE_NAME_PLACEHOLDER", "LICENSE_KEY_PLACEHOLDER");
            //为一个Sheet设置一个名字，生成相应的Sheet页
            foreach (var item in lstSheetName)
            {
                book.addSheet(item);
            }
        }
        public void SetSheetStyle(int nIndex = 0)
        {
            // getSheet returns null when no sheet exists at that index; the merge is then skipped
            // and sheet stays null.
            sheet = book.getSheet(nIndex);
            if (sheet != null)
            {
                // Merges row 1 across columns 0 through 6, so the title that SetExcelFileValue
                // writes at (1,0) spans all seven table columns.
                sheet.setMerge(1, 1, 0, 6);
            }
        }

        /// <summary>
        /// Fills the selected sheet with the title in row 1, headers in row 3 and data from row 4.
        /// strPipeName picks the layout; any value other than the duct or pipe key leaves only row
        /// heights, column widths and formats set.
        /// </summary>
        public void SetExcelFileValue(string strPipeName, string strCellName, SortedDictionary<string, SortedDictionary<int, List<List<MachiningData>>>> sortDicData)
        {
            // One centered format is shared by the title, the headers and every data cell.
            Format format = book.addFormat();
            format.alignH = AlignH.ALIGNH_CENTER;
            format.alignV = AlignV.ALIGNV_CENTER;
            //行高

            sheet.setRow(0, 20);
            sheet.setRow(1, 20);
            sheet.setRow(2, 20);
            sheet.setRow(3, 20);
            //列宽

            sheet.setCol(0, 12);
            sheet.setCol(1, 15);
            sheet.setCol(2, 40);
            sheet.setCol(3, 30);
            sheet.setCol(4, 20);
            sheet.setCol(5, 10);
            sheet.setCol(6, 12);


            // Rows and columns are zero-based: (1,0) is the merged title cell and row 3 holds the
            // seven headers.
            sheet.setCellFormat(1, 0, format);
            sheet.setCellFormat(3, 0, format);
            sheet.setCellFormat(3, 1, format);
            sheet.setCellFormat(3, 2, format);
            sheet.setCellFormat(3, 3, format);
            sheet.setCellFormat(3, 4, format);
            sheet.setCellFormat(3, 5, format);
            sheet.setCellFormat(3, 6, format);
            // Duct layout columns: code, material, spec, display info, area, quantity, remark.
            if (strPipeName == "风管")
            {
                sheet.writeStr(1, 0, strCellName);
                sheet.writeStr(3, 0, "编码");
                sheet.writeStr(3, 1, "材质");
                sheet.writeStr(3, 2, "规格");
                sheet.writeStr(3, 3, "展示信息");
                sheet.writeStr(3, 4, "面积(m²)");
                sheet.writeStr(3, 5, "数量");
                sheet.writeStr(3, 6, "备注");
                // Next row to write. It starts just below the header row and advances once per
                // innermost list, across all groups.
                int test = 4;
                // ElementAt walks each SortedDictionary in key order, so groups appear sorted by
                // outer key and then by the int key within each.
                for (var i = 0; i < sortDicData.Keys.Count; i++)
                {
                    var kvItem = sortDicData.ElementAt(i);
                    SortedDictionary<int, List<List<MachiningData>>> sortPrefixDic = kvItem.Value;
                    for (int j = 0; j < sortPrefixDic.Keys.Count; j++)
                    {
                        // Height is set only for the first row of each int-key group; later rows
                        // from the same list of lists keep the default height.
                        sheet.setRow(test, 20);
                        var itemPrefix = sortPrefixDic.ElementAt(j);
                        var lst = itemPrefix.Value;
                        foreach (var item in lst)
                        {
                            // Each inner list becomes one row. Its first item supplies the text
                            // and its length is the quantity; for example, three matching elements
                            // give one row with 3 in column 5. An empty inner list makes First
                            // throw InvalidOperationException.
                            MachiningData machData = item.First();
                            int iCount = item.Count();
                            sheet.setCellFormat(test, 0, format);
                            sheet.writeStr(test, 0, machData.FullNumber);

                            sheet.setCellFormat(test, 1, format);
                            sheet.writeStr(test, 1, machData.Material);

                            sheet.setCellFormat(test, 2, format);
                            sheet.writeStr(test, 2, machData.Spec);

                            sheet.setCellFormat(test, 3, format);
                            // A fitting with a Desc shows a fixed accessory label here and puts
                            // the Desc itself in the remark column; any other item shows its
                            // ShowText.
                            if (string.IsNullOrEmpty(machData.Desc))
                            {
                                sheet.writeStr(test, 3, machData.ShowText);
                            }
                            else
                            {
                                sheet.writeStr(test, 3, "附件");
                            }

                            sheet.setCellFormat(test, 4, format);
                            // Area is written as text with two decimals, so 1.236 becomes "1.24"
                            // and the cell is not numeric.
                            sheet.writeStr(test, 4, machData.Area.ToString("0.00"));

                            sheet.setCellFormat(test, 5, format);
                            sheet.writeStr(test, 5, iCount.ToString());

                            sheet.setCellFormat(test, 6, format);
                            sheet.writeStr(test, 6, machData.Desc);
                            test++;
                        }
                    }
                }
            }
            else if (strPipeName == "管道")
            {
                // Pipe layout puts system type in column 1 and drops area, which shifts material,
                // spec and display info one column right; quantity and remark stay in columns 5
                // and 6.
                sheet.writeStr(1, 0, strCellName);
                sheet.writeStr(3, 0, "编码");
                sheet.writeStr(3, 1, "系统类型");
                sheet.writeStr(3, 2, "材质");
                sheet.writeStr(3, 3, "规格");
                sheet.writeStr(3, 4, "展示信息");
                sheet.writeStr(3, 5, "数量");
                sheet.writeStr(3, 6, "备注");
                // Uses the same row counter and traversal as the duct branch.
                int test = 4;
                for (var i = 0; i < sortDicData.Keys.Count; i++)
                {
                    var kvItem = sortDicData.ElementAt(i);
                    SortedDictionary<int, List<List<MachiningData>>> sortPrefixDic = kvItem.Value;
                    for (int j = 0; j < sortPrefixDic.Keys.Count; j++)
                    {
                        sheet.setRow(test, 20);
                        var itemPrefix = sortPrefixDic.ElementAt(j);
                        var lst = itemPrefix.Value;
                        foreach (var item in lst)
                        {
                            MachiningData machData = item.First();
                            int iCount = item.Count();

                            sheet.setCellFormat(test, 0, format);
                            sheet.writeStr(test, 0, machData.FullNumber);

                            sheet.setCellFormat(test, 1, format);
                            sheet.writeStr(test, 1, machData.SytemType);

                            sheet.setCellFormat(test, 2, format);
                            sheet.writeStr(test, 2, machData.Material);

                            sheet.setCellFormat(test, 3, format);
                            sheet.writeStr(test, 3, machData.Spec);

                            sheet.setCellFormat(test, 4, format);
                            // Follows the same accessory-label rule as the duct branch, one column
                            // further right.
                            if (string.IsNullOrEmpty(machData.Desc))
                            {
                                sheet.writeStr(test, 4, machData.ShowText);
                            }
                            else
                            {
                                sheet.writeStr(test, 4, "附件");
                            }

                            sheet.setCellFormat(test, 5, format);
                            sheet.writeStr(test, 5, iCount.ToString());

                            sheet.setCellFormat(test, 6, format);
                            sheet.writeStr(test, 6, machData.Desc);
                            test++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Any strPipeType other than the duct key gets the pipe title, although SetExcelFileValue
        /// writes rows only for the exact duct or pipe key.
        /// </summary>
        public void ExportToExcel(string strPipeType,string strProjName, SortedDictionary<string, SortedDictionary<int, List<List<MachiningData>>>> dicData)
        {

            string _strName = string.Empty;
            if (strPipeType == "风管")
            {
                _strName = "风管工程量统计表" + strProjName;
            }
            else
            {
                _strName = "管道工程量统计表" + strProjName;
            }

            // Order matters: CreateNewBook sets book, SetSheetStyle reads it and sets sheet to
            // index 0, and SetExcelFileValue writes into that sheet.
            CreateNewBook();
            SetSheetStyle();
            SetExcelFileValue(strPipeType,_strName, dicData);

            //将数据保存
            book.save(_FilePath);

        }


    }
}
