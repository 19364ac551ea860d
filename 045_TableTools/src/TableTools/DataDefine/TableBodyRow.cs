/*
 * Wraps the list of cells that makes up one body row. Both constructors keep the passed list
 * itself rather than copying its cells, so two rows built from the same source share, and change,
 * one list.
 */
using System.Collections.Generic;

namespace TableTools.DataDefine
{
    /// <summary>
    /// 主体 - 数据行
    /// </summary>
    public class TableBodyRow
    {
        // 数据
        private List<TableBodyCell> m_RowData;

        public List<TableBodyCell> RowData
        {
            get
            {
                return m_RowData;
            }
        }

        public TableBodyRow(TableBodyRow dataRecord)
        {
            m_RowData = new List<TableBodyCell>();

            m_RowData = dataRecord.m_RowData;
        }

        public TableBodyRow(List<TableBodyCell> rowData)
        {
            m_RowData = new List<TableBodyCell>();

            m_RowData = rowData;
        }
    }
}
