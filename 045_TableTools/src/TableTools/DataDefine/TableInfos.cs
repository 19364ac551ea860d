/*
 * Bundles a table's header, body, Revit text note type, margins and an auto-size flag, and exposes
 * column data derived from the header. Column names, widths, keys and width updates all go through
 * TableHead.GetEffectiveRow, so position i in each list refers to the same bottom-row header cell.
 * Font height and width factor are read from the text note type's built-in parameters, with fixed
 * fallbacks when no type is set. Whether the table counts as empty is decided by the header alone.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace TableTools.DataDefine
{
    /// <summary>
    /// Holds its head and text note type by reference, and none of the constructors clone them.
    /// </summary>
    public class TableInfos
    {
        /// <summary>
        ///     表格表头
        /// </summary>
        private TableHead m_TableHead;

        /// <summary>
        ///     表格表体
        /// </summary>
        private TableBody m_TableBody;

        /// <summary>
        ///     文字设置类型
        /// </summary>
        private TextNoteType m_textNoteType;

        /// <summary>
        ///     横向边距
        /// </summary>
        private double m_hMargin;

        /// <summary>
        ///     纵向边距
        /// </summary>
        private double m_vMargin;

        /// <summary>
        ///     自适应表格单元格开关，当为true时，自适应<see cref="m_TableHead"/>设置为<see cref="FixedSizeRectJig.RJS_FitContent"/>
        ///     当为false时，自适应<see cref="m_TableHead"/>设置为<see cref="FixedSizeRectJig.RJS_ExtendToRight_BottomContent"/>
        /// </summary>
        private bool m_autoCellsSize;

        /// <summary>
        ///     表格标题属性<see cref="TableHead"/>
        /// </summary>
        public TableHead Head { get { return this.m_TableHead; } set { this.m_TableHead = value; } }

        /// <summary>
        ///     表格表体属性<see cref="TableBody"/>
        /// </summary>
        public TableBody Body { get { return this.m_TableBody; } set { this.m_TableBody = value; } }

        /// <summary>
        ///     表格标题类型属性
        /// </summary>
        public TableHead._Tag_HeadType TableHeadType { get { return this.m_TableHead.HeadType; } }

        /// <summary>
        ///     横向边距属性
        /// </summary>
        public double HMargin { get { return this.m_hMargin; } set { this.m_hMargin = value; } }

        /// <summary>
        ///     纵向边距属性
        /// </summary>
        public double VMargin { get { return this.m_vMargin; } set { this.m_vMargin = value; } }

        /// <summary>
        ///     自适应表格单元格开关属性
        /// </summary>
        public bool AutoCellsSize { get { return this.m_autoCellsSize; } set { this.m_autoCellsSize = value; } }

        /// <summary>
        ///     文字设置属性
        /// </summary>
        public TextNoteType FontSetting { get { return this.m_textNoteType; } set { this.m_textNoteType = value; } }

        /// <summary>
        ///     默认构造函数
        /// </summary>
        public TableInfos()
        {
            // Margins default to 1 horizontally and 1.5 vertically. The text note type stays null,
            // so FontName returns an empty string and the font methods return their fallback
            // values.
            this.m_TableHead = new TableHead();
            this.m_TableBody = new TableBody();
            this.m_hMargin = 1;
            this.m_vMargin = 1.5;
        }

        /// <summary>
        ///     拷贝构造函数 
        /// </summary>
        /// <param name="tableInfos">
        ///     表格信息 <see cref="TableInfos"/>
        /// </param>
        public TableInfos(TableInfos tableInfos)
        {
            this.m_TableHead = new TableHead();
            this.m_TableBody = new TableBody();
            this.m_hMargin = 1;
            this.m_vMargin = 1.5;

            // The head and text note type are shared with the source object and not cloned, so
            // width changes made through Head or SetEffectiveColumnWidthList on either object
            // affect both.
            this.m_TableHead = tableInfos.m_TableHead;
            this.m_TableBody = tableInfos.m_TableBody;
            this.m_textNoteType = tableInfos.m_textNoteType;
            this.m_hMargin = tableInfos.m_hMargin;
            this.m_vMargin = tableInfos.m_vMargin;
            this.m_autoCellsSize = tableInfos.m_autoCellsSize;
        }

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="tableHeadData">
        ///     表格标题信息 <see cref="TableHead"/>
        /// </param>
        /// <param name="tableBodyData">
        ///     表格表体信息 <see cref="TableBody"/>
        /// </param>
        /// <param name="fontSetting">
        ///     文字设置类型信息 <see cref="TextNoteType"/>
        /// </param>
        /// <param name="hMargin">
        ///     横向边距
        /// </param>
        /// <param name="vMargin">
        ///     纵向边距
        /// </param>
        /// <param name="autoCellsSize">
        ///     自适应表格单元格开关
        /// </param>
        public TableInfos(TableHead tableHeadData, TableBody tableBodyData, TextNoteType fontSetting, double hMargin, double vMargin, bool autoCellsSize)
        {
            this.m_TableHead = new TableHead();
            this.m_TableBody = new TableBody();
            this.m_hMargin = 1;
            this.m_vMargin = 1.5;

            // Arguments are stored as given. A null tableHeadData makes IsNull, TableHeadType and
            // the column methods throw when they dereference the head.
            this.m_TableHead = tableHeadData;
            this.m_TableBody = tableBodyData;
            this.m_textNoteType = fontSetting;
            this.m_hMargin = hMargin;
            this.m_vMargin = vMargin;
            this.m_autoCellsSize = autoCellsSize;
        }

        /// <summary>
        ///     检查是否为空
        /// </summary>
        /// <returns>
        ///     <see cref="true"/>
        ///     <see cref="false"/>
        /// </returns>
        public bool IsNull()
        {
            // Returns true only when the head's type is HT_NULL; an empty body makes no
            // difference.
            return this.m_TableHead.IsNull();
        }

        /// <summary>
        ///     返回有效列的名字数组
        /// </summary>
        /// <returns>
        ///     返回有效列的名字数组
        /// </returns>
        public List<string> EffectiveColumnNameList()
        {
            var effectiveList = new List<string>();
            // Names follow the left-to-right order of the effective row, so index i matches the
            // same position in EffectiveColumnWidthList and EffectiveColumnParameterList.
            foreach (var item in this.m_TableHead.GetEffectiveRow())
            {
                effectiveList.Add(item.Value);
            }
            return effectiveList;
        }

        /// <summary>
        ///     返回有效列宽度
        /// </summary>
        /// <returns>
        ///     返回有效列宽度
        /// </returns>
        public List<double> EffectiveColumnWidthList()
        {
            var effectiveList = new List<double>();
            var effectiveRow = m_TableHead.GetEffectiveRow();
            for (int i = 0; i < effectiveRow.Count; i++)
            {
                // Each call rebuilds the effective row inside TableHead, so this loop recomputes
                // it once per column, with the count taken above bounding the positions.
                effectiveList.Add(this.m_TableHead.GetEffectiveRowItemWidthByIndex(i));
            }

            return effectiveList;
        }

        /// <summary>
        ///     设置有效列宽度
        /// </summary>
        /// <param name="effectiveColumnWidthList">
        ///     有效列宽度数组
        /// </param>
        public void SetEffectiveColumnWidthList(List<double> effectiveColumnWidthList)
        {
            // Entry i rescales the columns under the i-th bottom-row cell. Extra entries are
            // dropped by the head's range check, and positions beyond a shorter list keep their
            // widths.
            for (int i = 0; i < effectiveColumnWidthList.Count; i++)
            {
                this.m_TableHead.SetEffectiveRowItemWidthByIndex(i, effectiveColumnWidthList[i]);
            }
        }

        /// <summary>
        ///     获取有效行参数
        /// </summary>
        /// <returns></returns>
        public List<TableHeadCellKey> EffectiveColumnParameterList()
        {
            var ret = new List<TableHeadCellKey>();
            // Keys come out in the same left-to-right order as the names and widths.
            foreach (var item in m_TableHead.GetEffectiveRow())
            {
                ret.Add(item.Key);
            }

            return ret;
        }

        /// <summary>
        ///     返回数据类型
        /// </summary>
        /// <returns></returns>
        public List<TableBodyCell._tagDataType> ColumnValueTypeList()
        {
            var ret = new List<TableBodyCell._tagDataType>();
            // Column types are read from the first body row only, and later rows are not
            // consulted. An empty body gives an empty list.
            if (m_TableBody.BodyData.Count < 1)
            {
                return ret;
            }

            foreach (var item in m_TableBody.BodyData[0].RowData)
            {
                ret.Add(item.DataType);
            }

            return ret;
        }

        /// <summary>
        ///     设置字体信息
        /// </summary>
        /// <param name="fontSetting">
        ///     字体信息
        /// </param>
        public void SetFontSetting(TextNoteType fontSetting)
        {
            m_textNoteType = fontSetting;
        }

        /// <summary>
        ///     获取字体名字
        /// </summary>
        /// <returns></returns>
        public string FontName()
        {
            // Without a text note type the name is an empty string.
            if (null == m_textNoteType)
            {
                return "";
            }

            return m_textNoteType.Name;
        }

        /// <summary>
        ///     获取字体参数文字高度
        /// </summary>
        /// <returns>
        ///     字体高度
        /// </returns>
        public double FontHeight()
        {
            if (null == m_textNoteType)
            {
                // This is the fallback height when no text note type is set; rounding to three
                // decimals leaves 2.5 unchanged.
                return Math.Round(2.5, 3);
            }
            // Revit keeps TEXT_SIZE in its internal length unit, feet, so the value goes through
            // feetToMM before it is returned. A type lacking the parameter raises an exception
            // instead of falling back.
            var para = m_textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE);
            if (null == para)
            {
                throw new Exception("文字属性错误，无法设置字体高度！");
            }

            return Assist.AssistFunc.feetToMM(para.AsDouble());
        }

        /// <summary>
        ///     获取字体参数宽度因子
        /// </summary>
        /// <returns>
        ///     字体宽度系数
        /// </returns>
        public double FontWidthScale()
        {
            if (null == m_textNoteType)
            {
                // This is the fallback width factor of 0.7, used when no text note type is set.
                return Math.Round(0.7, 3);
            }
            var para = m_textNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE);
            if (null == para)
            {
                throw new Exception("文字属性错误，无法设置字体宽度因子！");
            }

            // TEXT_WIDTH_SCALE is a plain factor, so it is returned without unit conversion.
            return para.AsDouble();
        }
    }
}
