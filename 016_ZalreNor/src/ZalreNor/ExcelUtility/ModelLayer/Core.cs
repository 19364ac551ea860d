/*
 * Wraps Excel automation objects held as plain object references and reaches every member by name
 * through ComInvoker, so no typed interop interfaces are used for workbooks, worksheets or the
 * sheet collection. Each wrapper stores the raw COM object it was built from and hands back new
 * wrappers (Workbook, Range, Shape, Chart) around the objects its calls return. Worksheet row and
 * column arguments are zero-based and are turned into A1-style address strings before being passed
 * to Range.
 */
using System;
using System.Reflection;
using ComInterop;
using Excel = Microsoft.Office.Interop.Excel;
namespace ZalreNor.ExcelUtility.ModelLayer
{
    /// <summary>
    /// Workbooks集合
    /// </summary>
    public class Workbooks
    {
        /// <summary>
        /// Raw Workbooks collection object that every method forwards to by member name.
        /// </summary>
        private object m_oWorkbooks = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="thisWorkBooks"></param>
        internal Workbooks(object thisWorkBooks)
        {
            m_oWorkbooks = thisWorkBooks;
        }
        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public Workbook Open(string path)
        {
            object oWorkBook = null;
            try
            {
                // Fills all fifteen argument slots of Open, with the path, false in the second
                // slot and Missing.Value in the thirteen remaining slots.
                oWorkBook = ComInvoker.InvokeMethodWithRetry(m_oWorkbooks, "Open",
                    new object[] { path, false, Missing.Value, Missing.Value
                    ,Missing.Value,Missing.Value,Missing.Value,Missing.Value,Missing.Value,Missing.Value
                    ,Missing.Value,Missing.Value,Missing.Value,Missing.Value,Missing.Value});
            }
            catch (Exception)
            {
                // Any exception from the full call leads to a retry with only the first two
                // arguments; an exception from this retry is not caught and reaches the caller.
                oWorkBook = ComInvoker.InvokeMethodWithRetry(m_oWorkbooks, "Open", new object[] { path, false });
            }



            return new Workbook(oWorkBook);
        }
        /// <summary>
        /// 增加 
        /// </summary>
        /// <returns></returns>
        public Workbook Add()
        {
            // Add with no arguments makes Excel create a new workbook with its defaults.
            return new Workbook(ComInvoker.InvokeMethodWithRetry(m_oWorkbooks, "Add", null));
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // Close on the Workbooks collection closes all open workbooks of this Excel instance,
            // not just one.
            ComInvoker.InvokeMethodWithRetry(m_oWorkbooks, "Close", null);
        }

    }

    /// <summary>
    /// sheet页
    /// </summary>
    public class Worksheet
    {
        private object mthis_object;
        internal Worksheet(object thisObject)
        {
            mthis_object = thisObject;
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                // The property comes back as object and is cast to string.
                return (string)ComInvoker.GetProperty(mthis_object, "Name");
            }
            set
            {
                ComInvoker.SetProperty(mthis_object, "Name", new object[] { value });
            }
        }
        /// <summary>
        /// 父workbook
        /// </summary>
        public Workbook Parent
        {
            get
            {
                // Each read wraps the sheet's parent workbook in a new Workbook object.
                return new Workbook(ComInvoker.GetProperty(mthis_object, "Parent"));
            }
        }

        /// <summary>
        /// 获取Range
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public Range Range(string input)
        {
            // The string goes in as the first cell argument with the second one missing, so a full
            // address such as "B2:C5" can be passed.
            return new Range(ComInvoker.GetPropertyWithArguments(mthis_object, "Range", new object[] { input, Missing.Value }));
        }
        /// <summary>
        /// 获取Range
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public Range Range(int row, int column)
        {
            // Both indices are shifted to Excel's one-based numbering: the column plus one becomes
            // letters via NumberToColumnLetters and the row plus one is appended, so row 0, column
            // 2 gives the letters for column 3 followed by "1".
            string strPosition = ComInvoker.NumberToColumnLetters(column + 1) + (row + 1).ToString();

            return new Range(ComInvoker.GetPropertyWithArguments(mthis_object, "Range", new object[] { strPosition }));

        }
        /// <summary>
        /// 获取Range
        /// </summary>
        /// <param name="rowOne"></param>
        /// <param name="columnOne"></param>
        /// <param name="rowTwo"></param>
        /// <param name="columnTwo"></param>
        /// <returns></returns>
        public Range Range(int rowOne, int columnOne, int rowTwo, int columnTwo)
        {
            string input = ComInvoker.NumberToColumnLetters(columnOne + 1) + (rowOne + 1).ToString();
            string input2 = ComInvoker.NumberToColumnLetters(columnTwo + 1) + (rowTwo + 1).ToString();
            // The two corner addresses are joined with a colon into one rectangular range address.
            string inputCorrected = input + ":" + input2;

            return new Range(ComInvoker.GetPropertyWithArguments(mthis_object, "Range", new object[] { inputCorrected }));
        }
        /// <summary>
        /// 获取范围
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public Range get_Range(string input)
        {
            // Same as Range(string), under the get_Range name.
            return this.Range(input);
        }
        /// <summary>
        /// 单元格赋值
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <param name="input"></param>
        public void Cell(int row, int column, object input)
        {
            string strPosition = ComInvoker.NumberToColumnLetters(column + 1) + (row + 1).ToString();

            // Value is set on a one-cell Range built from the zero-based position; that Range
            // object is neither wrapped nor kept.
            ComInvoker.SetProperty(ComInvoker.GetPropertyWithArguments(mthis_object, "Range", new object[] { strPosition }), "Value", new object[] { input });
        }
        /// <summary>
        /// 获取值
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public object Cell(int row, int column)
        {
            string strPosition = ComInvoker.NumberToColumnLetters(column + 1) + (row + 1).ToString();

            // Reads Value from the same kind of one-cell Range and returns whatever object Excel
            // gives back.
            return ComInvoker.GetProperty(ComInvoker.GetPropertyWithArguments(mthis_object, "Range", new object[] { strPosition }), "Value");
        }
        /// <summary>
        /// 选择
        /// </summary>
        public void Select()
        {
            ComInvoker.InvokeMethodWithRetry(mthis_object, "Select", null);
        }
        /// <summary>
        /// 增加图片
        /// </summary>
        /// <param name="strTempPath"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="tempImageHeight"></param>
        /// <param name="tempImageWidth"></param>
        /// <returns></returns>
        public Shape AddPicture(string strTempPath, float left, float top, float tempImageHeight,
            float tempImageWidth)
        {
            // Shapes.AddPicture takes file name, link-to-file, save-with-document, left, top,
            // width and height in that order, so the picture is embedded and not linked, and width
            // is passed before height even though this method takes height first.
            return new Shape(
                ComInvoker.InvokeMethodWithRetry(ComInvoker.GetProperty(mthis_object, "Shapes"), "AddPicture",
                new object[] { strTempPath, Microsoft.Office.Core.MsoTriState.msoFalse
                , Microsoft.Office.Core.MsoTriState.msoTrue, left, top, tempImageWidth, tempImageHeight }));
        }
        /// <summary>
        /// 增加表格
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        public Chart AddChart(double left = 0, double top = 0)
        {
            // Always inserts a clustered column chart at the given position with Excel's default
            // size, then wraps the shape's Chart property.
            Excel.XlChartType chartTypes = Excel.XlChartType.xlColumnClustered;
            return new Chart(ComInvoker.GetProperty(
                ComInvoker.InvokeMethodWithRetry(ComInvoker.GetProperty(mthis_object, "Shapes"), "AddChart", new object[] { chartTypes, left, top }),
                "Chart"));
        }
    }

    /// <summary>
    /// sheet页集合
    /// </summary>
    public class Worksheets
    {
        private object m_oThisObject;
        internal Worksheets(object thisobject)
        {
            m_oThisObject = thisobject;
        }
        /// <summary>
        /// 按照下标获取子元素
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Worksheet Get_Item(int index)
        {
            // The index is passed unchanged and Excel collections count from one, so 1 is the
            // first sheet, unlike the zero-based row and column arguments of Worksheet.
            return new Worksheet(ComInvoker.GetPropertyWithArguments(m_oThisObject, "Item", new object[] { index }));
        }
        /// <summary>
        /// 个数
        /// </summary>
        public int Count
        {
            get
            {
                // Count is read by name and unboxed directly to int.
                return (int)ComInvoker.GetProperty(m_oThisObject, "Count");
            }
        }
    }
}
