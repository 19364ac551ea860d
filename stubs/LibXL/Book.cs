// Stands in for LibXL's .NET wrapper (namespace libxl: Book, BinBook, Sheet, Format, AlignH, AlignV): no
// LibXL here. Only what 040_WelviVioHVAC's ExcelLibxlUtil and 028_BraleTec's ExportIntoExcelTool call, written from those callers. Rows and columns
// count from 0, as in LibXL; the book is a ClosedXML workbook and save writes it to the file.
using System.Collections.Generic;
using ClosedXML.Excel;

namespace libxl
{
    public enum AlignH { ALIGNH_GENERAL, ALIGNH_LEFT, ALIGNH_CENTER, ALIGNH_RIGHT }

    public enum AlignV { ALIGNV_TOP, ALIGNV_CENTER, ALIGNV_BOTTOM }

    public enum BorderStyle { BORDERSTYLE_NONE, BORDERSTYLE_THIN }

    /// <summary>A font: its size in points.</summary>
    public class Font
    {
        public int size { get; set; }
    }

    /// <summary>A cell format: its horizontal and vertical alignment.</summary>
    public class Format
    {
        public AlignH alignH { get; set; }
        public AlignV alignV { get; set; }
        public Font font { get; set; }
        public BorderStyle border { get; private set; }

        public void setBorder(BorderStyle style)
        {
            border = style;
        }
    }

    /// <summary>A workbook; BinBook is the .xls kind.</summary>
    public abstract class Book
    {
        private readonly XLWorkbook workbook = new XLWorkbook();
        private readonly List<Sheet> sheets = new List<Sheet>();

        /// <summary>The library's own key; kept, not checked.</summary>
        public void setKey(string name, string key)
        {
        }

        public Sheet addSheet(string name)
        {
            Sheet sheet = new Sheet(workbook.Worksheets.Add(name));
            sheets.Add(sheet);
            return sheet;
        }

        public Sheet getSheet(int index)
        {
            return index >= 0 && index < sheets.Count ? sheets[index] : null;
        }

        public Font addFont()
        {
            return new Font();
        }

        public Format addFormat()
        {
            return new Format();
        }

        public bool save(string filename)
        {
            // ClosedXML writes no .xls: the file, whatever its name (a BinBook's is .xls), holds the .xlsx format.
            using (var stream = System.IO.File.Create(filename)) workbook.SaveAs(stream, new SaveOptions { ValidatePackage = false });
            return true;
        }
    }

    public class BinBook : Book
    {
    }

    /// <summary>A worksheet.</summary>
    public class Sheet
    {
        private readonly IXLWorksheet worksheet;

        internal Sheet(IXLWorksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public bool writeStr(int row, int col, string value)
        {
            worksheet.Cell(row + 1, col + 1).Value = value;
            return true;
        }

        public bool writeStr(int row, int col, string value, Format format)
        {
            writeStr(row, col, value);
            setCellFormat(row, col, format);
            return true;
        }

        public bool writeNum(int row, int col, double value, Format format)
        {
            worksheet.Cell(row + 1, col + 1).Value = value;
            setCellFormat(row, col, format);
            return true;
        }

        public bool setMerge(int rowFirst, int rowLast, int colFirst, int colLast)
        {
            worksheet.Range(rowFirst + 1, colFirst + 1, rowLast + 1, colLast + 1).Merge();
            return true;
        }

        public bool setRow(int row, double height)
        {
            worksheet.Row(row + 1).Height = height;
            return true;
        }

        public bool setCol(int col, double width)
        {
            worksheet.Column(col + 1).Width = width;
            return true;
        }

        public void setCellFormat(int row, int col, Format format)
        {
            IXLAlignment alignment = worksheet.Cell(row + 1, col + 1).Style.Alignment;
            alignment.Horizontal = format.alignH == AlignH.ALIGNH_CENTER ? XLAlignmentHorizontalValues.Center
                : format.alignH == AlignH.ALIGNH_LEFT ? XLAlignmentHorizontalValues.Left
                : format.alignH == AlignH.ALIGNH_RIGHT ? XLAlignmentHorizontalValues.Right : XLAlignmentHorizontalValues.General;
            alignment.Vertical = format.alignV == AlignV.ALIGNV_TOP ? XLAlignmentVerticalValues.Top
                : format.alignV == AlignV.ALIGNV_BOTTOM ? XLAlignmentVerticalValues.Bottom : XLAlignmentVerticalValues.Center;
            IXLStyle style = worksheet.Cell(row + 1, col + 1).Style;
            if (format.font != null && format.font.size > 0)
                style.Font.FontSize = format.font.size;
            if (format.border == BorderStyle.BORDERSTYLE_THIN)
                style.Border.OutsideBorder = XLBorderStyleValues.Thin;
        }
    }
}
