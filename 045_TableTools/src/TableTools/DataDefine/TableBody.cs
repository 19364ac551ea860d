/*
 * Wraps the list of data rows that forms a table's body. Both non-default constructors store the
 * incoming list itself, so the new TableBody and its source share one list, and row changes made
 * through either appear in both.
 */
using System.Collections.Generic;

namespace TableTools.DataDefine
{
    /// <summary>
    /// 主体
    /// </summary>
    public class TableBody
    {
        // 记录 - 数据行
        List<TableBodyRow> m_BodyData;

        public List<TableBodyRow> BodyData
        {
            get
            {
                return m_BodyData;
            }
        }

        public TableBody()
        {
            m_BodyData = new List<TableBodyRow>();
        }

        public TableBody(TableBody bodyData)
        {
            m_BodyData = new List<TableBodyRow>();

            m_BodyData = bodyData.m_BodyData;
        }

        public TableBody(List<TableBodyRow> bodyData)
        {
            m_BodyData = new List<TableBodyRow>();

            m_BodyData = bodyData;
        }
    }
}
