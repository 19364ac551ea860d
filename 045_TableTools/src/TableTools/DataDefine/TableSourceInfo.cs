/*
 * Records where table data comes from: a source name, a sheet index, and the first and last body
 * row numbers. The default constructor sets the end row to 10 and leaves SheetIndex and
 * BadyStartRowNumber at 0. The other constructors replace these defaults with the values they are
 * given.
 */
using System;


namespace TableTools.DataDefine
{
    /// <summary>
    /// 数据源信息
    /// </summary>
    public class TableSourceInfo
    {
        string m_Name;      // 数据表名
        int m_SheetIndex;   // 工作表序号，基于1开始
        int m_BadyStartRowNumber;         // 数据起始行「开始行为 1 」
        int m_BadyEndRowNumber;           // 数据结束行「总行数为3时，结束行=3」

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int SheetIndex
        {
            get { return m_SheetIndex; }
            set { m_SheetIndex = value; }
        }

        public int BadyStartRowNumber
        {
            get { return m_BadyStartRowNumber; }
            set { m_BadyStartRowNumber = value; }
        }

        public int BadyEndRowNumber
        {
            get { return m_BadyEndRowNumber; }
            set { m_BadyEndRowNumber = value; }
        }

        public TableSourceInfo()
        {
            m_Name = "";
            m_BadyEndRowNumber = 10;  // 最多10行
        }

        /// <summary>
        /// Copies every field. All of them are strings or ints, so the copy shares no changeable
        /// state with the source.
        /// </summary>
        public TableSourceInfo(TableSourceInfo info)
        {
            m_Name = "";
            m_BadyEndRowNumber = 10;  // 最多10行

            m_Name = info.m_Name;
            m_SheetIndex = info.m_SheetIndex;
            m_BadyStartRowNumber = info.m_BadyStartRowNumber;
            m_BadyEndRowNumber = info.m_BadyEndRowNumber;
        }

        public TableSourceInfo(string name,
                                int sheetIndex,
                                int badyStartRowNumber,
                                int badyEndRowNumber )
        {
            m_Name = "";
            m_BadyEndRowNumber = 10;  // 最多10行

            m_Name = name;
            m_SheetIndex = sheetIndex;
            m_BadyStartRowNumber = badyStartRowNumber;
            m_BadyEndRowNumber = badyEndRowNumber;
        }

        /// <summary>
        /// Only an empty Name counts as null; the sheet and row numbers are not checked. A null
        /// Name throws NullReferenceException at CompareTo.
        /// </summary>
        public bool IsNull()
        {
            if( 0 == m_Name.CompareTo(""))
            {
                return true;
            }
            return false;
        }
    }
}
