/*
 * One header cell: its spreadsheet row and column indices, its displayed value, its key, and
 * whether it shows text, an image or a constant image. The constructors copy the index lists into
 * new lists, so later changes to the caller's lists do not affect the cell, but the key object is
 * shared with the caller.
 */
using System.Collections.Generic;

namespace TableTools.DataDefine
{
    /// <summary>
    /// 头 - 单元
    /// </summary>
    public class TableHeadCell
    {
        // 电子表格坐标「1,1 起始」
        List<int> m_RowIndex;
        List<int> m_ColIndex;

        string m_Value;  // 单元值

        TableHeadCellKey m_Key;  // 单元键

        public enum CellInfoType
        {
            CIT_Text = 0,
            CIT_Image = 1,
            CIT_ConstImage = 2,
        };

        CellInfoType m_InfoType;

        public CellInfoType InfoType
        {
            get { return m_InfoType; }
            set { m_InfoType = value; }
        }

        public string Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public TableHeadCellKey Key
        {
            get { return m_Key; }
            set { m_Key = value; }
        }

        /// <summary>
        /// Returns the internal list, so callers can add or remove indices directly even though
        /// there is no setter; the same holds for ColIndex.
        /// </summary>
        public List<int> RowIndex
        {
            get { return m_RowIndex; }
        }

        public List<int> ColIndex
        {
            get { return m_ColIndex; }
        }

        public TableHeadCell(TableHeadCell cell)
        {
            m_RowIndex = new List<int>();
            m_ColIndex = new List<int>();
            m_Value = "";

            m_RowIndex.AddRange(cell.m_RowIndex);
            m_ColIndex.AddRange(cell.m_ColIndex);
            m_Value = cell.m_Value;
            m_Key = cell.m_Key;
            InfoType = cell.InfoType;
        }

        public TableHeadCell(List<int> rowIndex,
            List<int> colIndex,
            string value,
            TableHeadCellKey key,
            CellInfoType infoType = CellInfoType.CIT_Text)
        {
            m_RowIndex = new List<int>();
            m_ColIndex = new List<int>();
            m_Value = "";

            m_RowIndex.AddRange(rowIndex);
            m_ColIndex.AddRange(colIndex);
            m_Value = value;
            m_Key = key;
            InfoType = infoType;
        }

        // key 是否为空
        public bool KeyIsNull()
        {
            // Key is not checked for null here, so a cell built with a null key throws
            // NullReferenceException. An empty KeyName also counts as null.
            if (Key.IsNull())
            {
                return true;
            }
            return false;
        }
    }
}
