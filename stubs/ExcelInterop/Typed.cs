// Stands in for Excel's early-bound COM interop (Microsoft.Office.Interop.Excel: Application, Workbooks,
// Workbook, Sheets, Worksheet, Range, Comment, Font, Borders, PageSetup, XlHAlign, XlVAlign): no Excel here.
// Only what 045_TableTools' ExcelTableAnalyser calls, written from that caller. Workbooks are ClosedXML
// workbooks, so an opened .xlsx is read for real and a saved one is a real file. As from Excel, a cell
// indexer (Cells[row, column]) answers dynamically: read it as a Range, or set a value through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign
    {
        xlHAlignCenter = -4108,
        xlHAlignLeft = -4131,
        xlHAlignRight = -4152
    }

    public enum XlVAlign
    {
        xlVAlignBottom = -4107,
        xlVAlignCenter = -4108,
        xlVAlignTop = -4160
    }

    /// <summary>The application; its window is never shown here (Visible is only kept).</summary>
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public bool AlertBeforeOverwriting { get; set; }
        public Workbooks Workbooks { get; }

        /// <summary>The sheets of the workbook opened or added last.</summary>
        public Sheets Worksheets
        {
            get { return Workbooks.Active?.Sheets; }
        }

        /// <summary>Closes every workbook without saving.</summary>
        public void Quit()
        {
            Workbooks.CloseAll();
        }
    }

    public class Workbooks
    {
        private readonly List<Workbook> m_books = new List<Workbook>();

        internal Workbooks(Application application)
        {
        }

        internal Workbook Active
        {
            get { return m_books.LastOrDefault(); }
        }

        /// <summary>A new workbook with one sheet, "Sheet1".</summary>
        public Workbook Add(object template)
        {
            var workbook = new XLWorkbook();
            workbook.Worksheets.Add("Sheet1");
            var book = new Workbook(workbook, null);
            m_books.Add(book);
            return book;
        }

        /// <summary>Opens an existing .xlsx file (the other arguments are Excel's options, not used here).</summary>
        public Workbook Open(string filename, object updateLinks, object readOnly, object format, object password,
            object writeResPassword, object ignoreReadOnlyRecommended, object origin, object delimiter, object editable,
            object notify, object converter, object addToMru, object local, object corruptLoad)
        {
            string fullName = System.IO.Path.GetFullPath(filename);
            var book = new Workbook(new XLWorkbook(fullName), fullName);
            m_books.Add(book);
            return book;
        }

        internal void CloseAll()
        {
            foreach (Workbook book in m_books)
                book.Dispose();
            m_books.Clear();
        }
    }

    public class Workbook
    {
        private string m_fullName;

        internal Workbook(XLWorkbook workbook, string fullName)
        {
            Book = workbook;
            m_fullName = fullName;
        }

        internal XLWorkbook Book { get; private set; }

        public Sheets Sheets
        {
            get { return new Sheets(this); }
        }

        /// <summary>Saves to the file it was opened from; as Excel, a workbook never saved goes to the default folder
        /// (My Documents) as Book1.xlsx.</summary>
        public void Save()
        {
            if (m_fullName == null)
                m_fullName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Book1.xlsx");
            Book.SaveAs(m_fullName);
        }

        internal void Dispose()
        {
            Book?.Dispose();
            Book = null;
        }
    }

    /// <summary>The sheets of a workbook, counted from 1.</summary>
    public class Sheets : IEnumerable
    {
        private readonly Workbook m_book;

        internal Sheets(Workbook book)
        {
            m_book = book;
        }

        public int Count
        {
            get { return m_book.Book.Worksheets.Count; }
        }

        [System.Runtime.CompilerServices.IndexerName("Sheet")]
        public Worksheet this[object index]
        {
            get { return get_Item(index); }
        }

        public Worksheet get_Item(object index)
        {
            IXLWorksheet sheet = index is string name ? m_book.Book.Worksheet(name) : m_book.Book.Worksheet(Convert.ToInt32(index));
            return new Worksheet(m_book, sheet);
        }

        public IEnumerator GetEnumerator()
        {
            return m_book.Book.Worksheets.Select(sheet => new Worksheet(m_book, sheet)).ToList().GetEnumerator();
        }
    }

    public class Worksheet
    {
        private readonly Workbook m_book;

        internal Worksheet(Workbook book, IXLWorksheet sheet)
        {
            m_book = book;
            Sheet = sheet;
        }

        internal IXLWorksheet Sheet { get; }

        public string Name
        {
            get { return Sheet.Name; }
            set { Sheet.Name = value; }
        }

        /// <summary>Every cell of the sheet, indexed by row and column from 1.</summary>
        public Range Cells
        {
            get { return new Range(Sheet.Range(1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber)); }
        }

        /// <summary>From the first cell used to the last, as Excel's: merged areas and formatted cells count (A1 in an empty sheet).</summary>
        public Range UsedRange
        {
            get { return new Range(Sheet.RangeUsed(XLCellsUsedOptions.All) ?? Sheet.Range(1, 1, 1, 1)); }
        }

        /// <summary>Range[address] or Range[first, last]: "B2", "A1:C5", "A:A" or "3:3".</summary>
        public RangeAccessor Range
        {
            get { return new RangeAccessor(Sheet); }
        }

        public PageSetup PageSetup
        {
            get { return new PageSetup(Sheet); }
        }

        /// <summary>Copies the sheet into the same workbook, after the sheet given (else before the one given).</summary>
        public void Copy(object Before, object After)
        {
            int position = After is Worksheet after ? after.Sheet.Position + 1
                : Before is Worksheet before ? before.Sheet.Position : m_book.Book.Worksheets.Count + 1;
            string name = Sheet.Name;
            int number = 2;
            while (m_book.Book.Worksheets.Contains(name + " (" + number + ")"))
                number++;
            Sheet.CopyTo(name + " (" + number + ")", position);
        }
    }

    public class RangeAccessor
    {
        private readonly IXLWorksheet m_sheet;

        internal RangeAccessor(IXLWorksheet sheet)
        {
            m_sheet = sheet;
        }

        public Range this[object cell1]
        {
            get { return this[cell1, Type.Missing]; }
        }

        public Range this[object cell1, object cell2]
        {
            get
            {
                string address = cell2 is string last ? (string)cell1 + ":" + last : (string)cell1;
                string[] parts = address.Split(':');
                // Whole columns ("A:A") and whole rows ("3:3").
                if (parts.Length == 2 && parts.All(part => part.All(char.IsLetter)))
                    return new Range(m_sheet.Range(parts[0] + "1:" + parts[1] + XLHelper.MaxRowNumber));
                if (parts.Length == 2 && parts.All(part => part.All(char.IsDigit)))
                    return new Range(m_sheet.Range("A" + parts[0] + ":" + XLHelper.MaxColumnLetter + parts[1]));
                return new Range(m_sheet.Range(address));
            }
        }
    }

    public class Range
    {
        internal Range(IXLRange range)
        {
            Cells_ = range;
        }

        private IXLRange Cells_ { get; }

        private IXLCell First
        {
            get { return Cells_.FirstCell(); }
        }

        public Range Cells
        {
            get { return this; }
        }

        /// <summary>A cell of the range, by row and column from 1: read as a Range, or set its value.</summary>
        public dynamic this[object rowIndex, object columnIndex]
        {
            get { return new Range(Cells_.Cell(Convert.ToInt32(rowIndex), Convert.ToInt32(columnIndex)).AsRange()); }
            set { Cells_.Cell(Convert.ToInt32(rowIndex), Convert.ToInt32(columnIndex)).Value = XLCellValue.FromObject((object)value); }
        }

        public Range Rows
        {
            get { return this; }
        }

        public Range Columns
        {
            get { return new Range(Cells_) { m_columns = true }; }
        }

        private bool m_columns;

        /// <summary>Rows of Rows, columns of Columns.</summary>
        public int Count
        {
            get { return m_columns ? Cells_.ColumnCount() : Cells_.RowCount(); }
        }

        public int Row
        {
            get { return First.Address.RowNumber; }
        }

        public int Column
        {
            get { return First.Address.ColumnNumber; }
        }

        /// <summary>The first cell's text as shown.</summary>
        public string Text
        {
            get { return First.GetFormattedString(); }
        }

        /// <summary>Whether the first cell is part of a merged area; set true to merge the range.</summary>
        public bool MergeCells
        {
            get { return First.IsMerged(); }
            set
            {
                if (value)
                    Cells_.Merge();
                else
                    Cells_.Unmerge();
            }
        }

        /// <summary>The merged area the first cell is part of (else the cell itself).</summary>
        public Range MergeArea
        {
            get { return new Range(First.MergedRange() ?? First.AsRange()); }
        }

        /// <summary>In points.</summary>
        public double RowHeight
        {
            get { return First.WorksheetRow().Height; }
            set { Cells_.Rows().ToList().ForEach(row => row.WorksheetRow().Height = value); }
        }

        /// <summary>In characters.</summary>
        public double ColumnWidth
        {
            get { return First.WorksheetColumn().Width; }
            set { Cells_.Columns().ToList().ForEach(column => column.WorksheetColumn().Width = value); }
        }

        public object NumberFormat
        {
            get { return Cells_.Style.NumberFormat.Format; }
            set { Cells_.Style.NumberFormat.Format = value as string ?? string.Empty; }
        }

        public object HorizontalAlignment
        {
            get { return Cells_.Style.Alignment.Horizontal; }
            set
            {
                XlHAlign align = (XlHAlign)value;
                Cells_.Style.Alignment.Horizontal = align == XlHAlign.xlHAlignLeft ? XLAlignmentHorizontalValues.Left
                    : align == XlHAlign.xlHAlignRight ? XLAlignmentHorizontalValues.Right : XLAlignmentHorizontalValues.Center;
            }
        }

        public object VerticalAlignment
        {
            get { return Cells_.Style.Alignment.Vertical; }
            set
            {
                XlVAlign align = (XlVAlign)value;
                Cells_.Style.Alignment.Vertical = align == XlVAlign.xlVAlignTop ? XLAlignmentVerticalValues.Top
                    : align == XlVAlign.xlVAlignBottom ? XLAlignmentVerticalValues.Bottom : XLAlignmentVerticalValues.Center;
            }
        }

        public Font Font
        {
            get { return new Font(Cells_.Style.Font); }
        }

        public Borders Borders
        {
            get { return new Borders(Cells_); }
        }

        /// <summary>The first cell's comment, or null.</summary>
        public Comment Comment
        {
            get { return First.HasComment ? new Comment(First.GetComment()) : null; }
        }

        public Comment AddComment(object text)
        {
            IXLComment comment = First.CreateComment();
            comment.AddText(Convert.ToString(text));
            return new Comment(comment);
        }
    }

    public class Comment
    {
        private readonly IXLComment m_comment;

        internal Comment(IXLComment comment)
        {
            m_comment = comment;
        }

        public bool Visible
        {
            get { return m_comment.Visible; }
            set { m_comment.Visible = value; }
        }

        public string Text()
        {
            return m_comment.Text;
        }
    }

    public class Font
    {
        private readonly IXLFont m_font;

        internal Font(IXLFont font)
        {
            m_font = font;
        }

        public object Name
        {
            get { return m_font.FontName; }
            set { m_font.FontName = Convert.ToString(value); }
        }

        public object Size
        {
            get { return m_font.FontSize; }
            set { m_font.FontSize = Convert.ToDouble(value); }
        }

        /// <summary>As Excel's: red + green × 256 + blue × 65536.</summary>
        public object Color
        {
            get { return System.Drawing.ColorTranslator.ToOle(m_font.FontColor.Color); }
            set { m_font.FontColor = XLColor.FromColor(System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(value))); }
        }
    }

    /// <summary>The borders of every cell of a range.</summary>
    public class Borders
    {
        private readonly IXLRange m_range;

        internal Borders(IXLRange range)
        {
            m_range = range;
        }

        /// <summary>Setting an ARGB colour draws thin borders of that colour round every cell.</summary>
        public object Color
        {
            get { return m_range.Style.Border.TopBorderColor.Color.ToArgb(); }
            set
            {
                XLColor color = XLColor.FromArgb(Convert.ToInt32(value));
                m_range.Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin).Border.SetInsideBorder(XLBorderStyleValues.Thin)
                    .Border.SetOutsideBorderColor(color).Border.SetInsideBorderColor(color);
            }
        }
    }

    public class PageSetup
    {
        private readonly IXLWorksheet m_sheet;

        internal PageSetup(IXLWorksheet sheet)
        {
            m_sheet = sheet;
        }

        /// <summary>The print area as an absolute address ("$A$1:$H$36"), or null where none is set.</summary>
        public string PrintArea
        {
            get
            {
                IXLRange area = m_sheet.PageSetup.PrintAreas.FirstOrDefault();
                return area?.RangeAddress.ToStringFixed();
            }
        }
    }
}
