// Stands in for Excel's late-bound COM objects (Microsoft.Office.Interop.Excel): no Excel here.
// 016_ZalreNor's ExcelUtility reaches these by member name (InvokeMember), so only those names
// are here: Application (Workbooks, Hwnd, Quit and the display switches), Workbooks (Open, Add,
// Close), Workbook (Path, FullName, Worksheets, Save, SaveAs, Close), Worksheets (Item, Count),
// Worksheet (Name, Parent, Range, Select) and Range (Value). Workbooks are ClosedXML workbooks,
// so a saved workbook is a real .xlsx file. Charts and pictures are not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>The application: created where Excel's ProgID cannot be had.</summary>
    public partial class ApplicationClass
    {
        private readonly WorkbooksClass m_workbooks;

        public ApplicationClass()
        {
            m_workbooks = new WorkbooksClass(this);
        }

        public bool Visible { get; set; }
        public bool ScreenUpdating { get; set; }
        public bool DisplayAlerts { get; set; }
        public bool DisplayClipboardWindow { get; set; }
        public bool PromptForConvert { get; set; }
        public bool RecordRelative { get; set; }
        public bool SheetsInNewWorkbook { get; set; }
        public bool UserControl { get; set; }
        public bool DisplayPasteOptions { get; set; }
        public bool DisplayInsertOptions { get; set; }
        public bool DisplayRecentFiles { get; set; }

        /// <summary>No window here: 0.</summary>
        public int Hwnd
        {
            get { return 0; }
        }

        public WorkbooksClass Workbooks
        {
            get { return m_workbooks; }
        }

        /// <summary>Closes every open workbook without saving.</summary>
        public void Quit()
        {
            m_workbooks.Close();
        }
    }

    public partial class WorkbooksClass
    {
        private readonly ApplicationClass m_application;
        private readonly List<WorkbookClass> m_books = new List<WorkbookClass>();

        internal WorkbooksClass(ApplicationClass application)
        {
            m_application = application;
        }

        /// <summary>Opens an existing .xlsx file; updateLinks is not used (no links here).</summary>
        public WorkbookClass Open(string filename, object updateLinks)
        {
            string fullName = System.IO.Path.GetFullPath(filename);
            var book = new WorkbookClass(new XLWorkbook(fullName), fullName);
            m_books.Add(book);
            return book;
        }

        /// <summary>A new workbook with one sheet, "Sheet1", as Excel makes it.</summary>
        public WorkbookClass Add()
        {
            var workbook = new XLWorkbook();
            workbook.Worksheets.Add("Sheet1");
            var book = new WorkbookClass(workbook, null);
            m_books.Add(book);
            return book;
        }

        public void Close()
        {
            foreach (var book in m_books.ToArray())
            {
                book.Close(false, null, null);
            }
        }

        internal void Remove(WorkbookClass book)
        {
            m_books.Remove(book);
        }
    }

    public partial class WorkbookClass
    {
        private XLWorkbook m_workbook;
        private string m_fullName;

        internal WorkbookClass(XLWorkbook workbook, string fullName)
        {
            m_workbook = workbook;
            m_fullName = fullName;
        }

        /// <summary>The folder of the saved file; empty while never saved.</summary>
        public string Path
        {
            get { return m_fullName == null ? string.Empty : System.IO.Path.GetDirectoryName(m_fullName); }
        }

        /// <summary>016 calls FullName as a method: the saved file, or "Book1" while never saved.</summary>
        public string FullName()
        {
            return m_fullName ?? "Book1";
        }

        public WorksheetsClass Worksheets
        {
            get { return new WorksheetsClass(this, m_workbook); }
        }

        /// <summary>A workbook never saved has no file to save to.</summary>
        public void Save()
        {
            if (m_fullName == null)
            {
                throw new InvalidOperationException("The workbook has never been saved: use SaveAs.");
            }
            m_workbook.SaveAs(m_fullName);
        }

        public void SaveAs(string filename)
        {
            m_fullName = System.IO.Path.GetFullPath(filename);
            m_workbook.SaveAs(m_fullName);
        }

        /// <summary>saveChanges true saves first (to filename when given).</summary>
        public void Close(object saveChanges, object filename, object routeWorkbook)
        {
            if (saveChanges is bool && (bool)saveChanges)
            {
                if (filename is string)
                {
                    SaveAs((string)filename);
                }
                else
                {
                    Save();
                }
            }
            if (m_workbook != null)
            {
                m_workbook.Dispose();
                m_workbook = null;
            }
        }
    }

    public partial class WorksheetsClass
    {
        private readonly WorkbookClass m_parent;
        private readonly XLWorkbook m_workbook;

        internal WorksheetsClass(WorkbookClass parent, XLWorkbook workbook)
        {
            m_parent = parent;
            m_workbook = workbook;
        }

        /// <summary>Counted from 1, as Excel's collections are.</summary>
        public WorksheetClass this[int index]
        {
            get { return new WorksheetClass(m_parent, m_workbook.Worksheet(index)); }
        }

        public int Count
        {
            get { return m_workbook.Worksheets.Count; }
        }
    }

    public partial class WorksheetClass
    {
        private readonly WorkbookClass m_parent;
        private readonly IXLWorksheet m_sheet;

        internal WorksheetClass(WorkbookClass parent, IXLWorksheet sheet)
        {
            m_parent = parent;
            m_sheet = sheet;
        }

        public string Name
        {
            get { return m_sheet.Name; }
            set { m_sheet.Name = value; }
        }

        public WorkbookClass Parent
        {
            get { return m_parent; }
        }

        /// <summary>An address such as "B2" or "A1:C5".</summary>
        [IndexerName("Range")]
        public RangeClass this[object cell1]
        {
            get { return new RangeClass(m_sheet.Range((string)cell1)); }
        }

        /// <summary>Two corners; a missing second corner leaves the first alone.</summary>
        [IndexerName("Range")]
        public RangeClass this[object cell1, object cell2]
        {
            get
            {
                if (cell2 == null || cell2 == Missing.Value)
                {
                    return this[cell1];
                }
                return new RangeClass(m_sheet.Range((string)cell1 + ":" + (string)cell2));
            }
        }

        public void Select()
        {
            m_sheet.SetTabActive();
        }
    }

    public partial class RangeClass
    {
        private readonly IXLRange m_range;

        internal RangeClass(IXLRange range)
        {
            m_range = range;
        }

        /// <summary>
        /// The first cell's value (null when empty; numbers come back as double, as from Excel);
        /// setting fills every cell of the range.
        /// </summary>
        public object Value
        {
            get
            {
                var cell = m_range.FirstCell();
                if (cell.IsEmpty())
                {
                    return null;
                }
                XLCellValue value = cell.Value;
                if (value.IsNumber)
                {
                    return value.GetNumber();
                }
                if (value.IsBoolean)
                {
                    return value.GetBoolean();
                }
                if (value.IsDateTime)
                {
                    return value.GetDateTime();
                }
                return value.ToString();
            }
            set
            {
                m_range.Value = XLCellValue.FromObject(value);
            }
        }
    }
}
