/*
 * Adds extension methods that read and write DataGridView cell contents as text, int or double,
 * and find cells by index or on screen. Each SetValue overload keeps the raw value in Tag, puts a
 * displayable value in Value and records the type in ValueType. GetIntValue and GetDoubleValue
 * check that ValueType before converting, so they pair with the matching SetValue and return 0 for
 * a cell filled any other way.
 */
using System;
using System.Windows.Forms;
using WelviVio.LIB;
using System.Drawing;

namespace WelviVio.Controls
{
	public static class DataGridViewExtension
    {
        /// <summary>
        /// 找到当前单元格的Text值
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
		public static string GetText(this DataGridViewCell cell)
		{
            object value = cell.Value;
            // A null Value gives an empty string rather than null.
            if (value == null)
                return "";
            return value.ToString();
		}

        /// <summary>
        /// 找到当前单元格的int值
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        public static int GetIntValue(this DataGridViewCell cell)
        {
            // Only cells whose ValueType is int, as SetValue(int) leaves them, are converted; a
            // string-typed cell holding "5" still gives 0.
            if (cell.ValueType != typeof(int))
                return 0;
            return Convert.ToInt32(cell.Value);
        }

        /// <summary>
        /// 找到当前单元格的double值
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        public static double GetDoubleValue(this DataGridViewCell cell)
        {
            if (cell.ValueType != typeof(double))
                return 0;
            // After SetValue(double) the Value is the formatted string, so this parses that text
            // and returns the number as displayed, not the value kept in Tag.
            return Convert.ToDouble(cell.Value);
        }

        /// <summary>
        /// 设置double型的数据显示, 并设置该值成了默认的显示数值，
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="newValue"></param>
        public static void SetValue(this DataGridViewCell cell, double newValue, int precision = 3)
        {
            if (cell == null)
                return;

            // Makes the grid show 0 whenever this cell's Value later becomes null.
            cell.Style.NullValue = 0;

            string s = StringTools.DoubleToString(newValue, precision);
            
            // Tag keeps the unformatted double while Value holds the text from
            // StringTools.DoubleToString.
            cell.Tag = newValue;
            cell.Value = s;
            cell.ValueType = typeof(double);
        }

        /// <summary>
        /// 设置int型的数据显示
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="newValue"></param>
        public static void SetValue(this DataGridViewCell cell, int newValue)
        {
            cell.Tag = newValue;
            cell.Value = newValue;
            cell.ValueType = typeof(int);
        }

        /// <summary>
        /// 设置string型的数据显示
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="newValue"></param>
        public static void SetValue(this DataGridViewCell cell, string newValue)
        {
            cell.Tag = newValue;
            cell.Value = newValue;
            cell.ValueType = typeof(string);
        }

        /// <summary>
        /// 获取单元格相对于窗口的巨型区域
        /// </summary>
        /// <param name="cell"></param>
        /// <returns>单元格的巨型区域，相对于当前窗口</returns>
        public static Rectangle GetDisplayRectangle(this DataGridViewCell cell)
        {
            if(cell.DataGridView == null)
            {
                return Rectangle.Empty; 
            }

            // With cutOverflow false the full cell bounds come back even when the cell is partly
            // scrolled out; coordinates are relative to the grid's client area.
            return cell.DataGridView.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
        }

        /// <summary>
        /// 得到表格中特定位置的单元格
        /// </summary>
        /// <param name="gv"></param>
        /// <param name="row">行索引</param>
        /// <param name="col">列索引</param>
        /// <returns>单元格</returns>
        public static DataGridViewCell GetCell(this DataGridView gv, int row,int col)
        {
            // Out-of-range indexes give null instead of the exception the indexer would throw, for
            // example row 5 in a grid with 5 rows.
            if (row < 0 || col < 0 || row >= gv.Rows.Count || col >= gv.Columns.Count)
                return null;
            return gv.Rows[row].Cells[col];
        }
    }
}
