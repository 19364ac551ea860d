/*
 * One body cell: a data type tag and a string value, both fixed at construction because the
 * properties have only getters.
 */
using System;

namespace TableTools.DataDefine
{
    /// <summary>
    /// 主体 - 数据单元
    /// </summary>
    public class TableBodyCell
    {
        private _tagDataType m_DataType;
        String m_DataValue;

        public _tagDataType DataType
        {
            get
            {
                return m_DataType;
            }
        }

        public String DataValue
        {
            get
            {
                return m_DataValue;
            }
        }

        /// <summary>
        /// Copies both fields. The value string is shared, but strings cannot be changed in place,
        /// so the two cells stay independent.
        /// </summary>
        public TableBodyCell(TableBodyCell cellData)
        {
            m_DataType = cellData.m_DataType;
            m_DataValue = cellData.m_DataValue;
        }

        public TableBodyCell(_tagDataType dataType, String dataValue)
        {
            m_DataType = dataType;
            m_DataValue = dataValue;
        }

        // 数据类型
        public enum _tagDataType
        {
            /// <summary>
            /// Values run from 0 to 4 in declaration order, so _DT_NULL, at 0, is also the default
            /// value of an unset field of this type.
            /// </summary>
            _DT_NULL = 0,       // 空数据
            _DT_TEXT,           // 文本
            _DT_SYMBOL,         // 族
            _DT_IMAGE,          // 图片
            _DT_ConstImage      // 恒定图片
        };
    }
}
