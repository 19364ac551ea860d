/*
 * Describes a table header as a grid of cells that may span several rows and columns, together
 * with per-row heights and per-column widths, and turns these into cell sizes and offsets. Each
 * cell lists the row and column indices it covers. CellHeight, CellWidth and CellPosition sum the
 * matching entries of the height and width lists, and any index outside those lists counts as
 * zero. GetEffectiveRow picks the cells that reach the last header row and orders them left to
 * right. The effective-row width methods read or rescale column widths through that ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TableTools.DataDefine
{
    /// <summary>
    /// 表格标题类
    /// </summary>
    public class TableHead
    {
        /// <summary>
        ///     类型
        /// </summary>
        public enum _Tag_HeadType
        {
            /// <summary>
            /// HT_NULL marks a head that holds no table, and IsNull checks only this value, so a
            /// head that has cells but this type still counts as empty.
            /// </summary>
            HT_NULL = -1,
            HT_FAMILY = 0,
            HT_EXCEL = 1
        }

        /// <summary>
        ///     表格标识，当表格内容来自revit族时，此变量表征表格来自族，否则为表格文件导入
        /// </summary>
        private _Tag_HeadType m_type;

        /// <summary>
        ///     标识表格标题的单元格信息
        ///     为了避免多行，此变量内数据行数都为1
        /// </summary>
        private List<TableHeadCell> m_tableHead;

        /// <summary>
        ///     表格来源信息
        /// </summary>
        private TableSourceInfo m_sourceTableInfo;

        /// <summary>
        ///     行数
        /// </summary>
        private int m_rowSize;

        /// <summary>
        ///     列数
        /// </summary>
        private int m_columnSize;

        /// <summary>
        ///     行高数组
        /// </summary>
        private List<double> m_rowHeightList;

        /// <summary>
        ///     列宽数组
        /// </summary>
        private List<double> m_colWidthList;

        /// <summary>
        ///     类型属性<see cref="_Tag_HeadType"/>
        /// </summary>
        public _Tag_HeadType HeadType { get { return m_type; } set { m_type = value; } }

        /// <summary>
        ///     表格来源信息属性<see cref="TableSourceInfo"/>
        /// </summary>
        public TableSourceInfo TableSourceInfo { get { return m_sourceTableInfo; } set { m_sourceTableInfo = value; } }

        /// <summary>
        ///     行数属性
        /// </summary>
        public int RowSize { get { return m_rowSize; } set { m_rowSize = value; } }

        /// <summary>
        ///     列数属性
        /// </summary>
        public int ColumnSize { get { return m_columnSize; } set { m_columnSize = value; } }

        /// <summary>
        ///     表格标题单元格集合属性
        /// </summary>
        public List<TableHeadCell> TableHeadInfos { get { return m_tableHead; } set { m_tableHead = value; } }

        /// <summary>
        ///     默认构造函数，各变量都是默认值，需要相应赋值
        /// </summary>
        public TableHead()
        {
            // The type starts at HT_NULL and every list starts empty, so a default head reports
            // IsNull true and every size query returns 0 until the caller sets the type, sizes and
            // lists.
            m_type = _Tag_HeadType.HT_NULL;
            m_tableHead = new List<TableHeadCell>();
            m_sourceTableInfo = new TableSourceInfo();
            m_rowHeightList = new List<double>();
            m_colWidthList = new List<double>();
        }

        /// <summary>
        ///     拷贝构造
        /// </summary>
        /// <param name="head"></param>
        public TableHead(TableHead head)
        {
            m_type = _Tag_HeadType.HT_NULL;
            m_tableHead = new List<TableHeadCell>();
            m_sourceTableInfo = new TableSourceInfo();
            m_rowHeightList = new List<double>();
            m_colWidthList = new List<double>();

            // The cell list and both size lists are assigned by reference and not cloned, so this
            // head and the source share them: rescaling widths or calling SetCellWidthList on one
            // also changes the other.
            this.m_type = head.m_type;
            this.m_sourceTableInfo = head.m_sourceTableInfo;
            this.m_tableHead = head.m_tableHead;
            this.m_rowSize = head.m_rowSize;
            this.m_columnSize = head.m_columnSize;
            this.m_rowHeightList = head.m_rowHeightList;
            this.m_colWidthList = head.m_colWidthList;
        }

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="tableHeadType">
        ///     表格标题类型 <see cref="_Tag_HeadType"/>
        /// </param>
        /// <param name="tableSourceInfo">
        ///     表格来源信息 <see cref="TableSourceInfo"/>
        /// </param>
        /// <param name="tableHeadInfos">
        ///     表格标题信息 <see cref="TableHeadCell"/>
        /// </param>
        /// <param name="rowSize">
        ///     行数
        /// </param>
        /// <param name="columnSize">
        ///     列数
        /// </param>
        /// <param name="rowHeightList">
        ///     行高数组
        /// </param>
        /// <param name="colWidthList">
        ///     列宽数组
        /// </param>
        public TableHead(_Tag_HeadType tableHeadType, TableSourceInfo tableSourceInfo, List<TableHeadCell> tableHeadInfos
            , int rowSize, int columnSize, List<double> rowHeightList, List<double> colWidthList)
        {
            m_type = _Tag_HeadType.HT_NULL;
            m_tableHead = new List<TableHeadCell>();
            m_sourceTableInfo = new TableSourceInfo();
            m_rowHeightList = new List<double>();
            m_colWidthList = new List<double>();

            // The lists passed in are kept as given, so later changes by the caller show up here.
            // RowSize decides which cells count as effective, because GetEffectiveRow treats row
            // RowSize - 1 as the bottom row.
            this.m_type = tableHeadType;
            this.m_sourceTableInfo = tableSourceInfo;
            this.m_tableHead = tableHeadInfos;
            this.m_rowSize = rowSize;
            this.m_columnSize = columnSize;
            this.m_rowHeightList = rowHeightList;
            this.m_colWidthList = colWidthList;
        }

        /// <summary>
        ///     检查表头信息是否为空
        /// </summary>
        /// <returns>
        ///     为空返回<see cref="true"/>
        ///     不为空返回<see cref="false"/>
        /// </returns>
        public bool IsNull()
        {
            // Emptiness depends on HeadType alone; the cell and size lists are not inspected.
            if (this.HeadType == _Tag_HeadType.HT_NULL)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     计算单元格高度（考虑跨行问题）
        /// </summary>
        /// <param name="cell">
        ///     指定单元格 <see cref="TableHeadCell"/>
        /// </param>
        /// <returns>
        ///     单元的高
        /// </returns>
        public double CellHeight(TableHeadCell cell)
        {
            // Sums the heights of every row the cell spans, and a row index listed twice is
            // counted twice. Indices missing from the height list add 0. Example: heights [5, 8,
            // 6] with RowIndex {1, 2} give 14.
            double departHeight = 0;
            foreach (var item in cell.RowIndex)
            {
                departHeight = departHeight + this.getSectionHeight(item);
            }

            return departHeight;
        }

        /// <summary>
        ///     计算单元格宽度（考虑跨行问题）
        /// </summary>
        /// <param name="cell">
        ///     指定单元格 <see cref="TableHeadCell"/>
        /// </param>
        /// <returns>
        ///     单元格宽度
        /// </returns>
        public double CellWidth(TableHeadCell cell)
        {
            // Uses the same summation over columns. Example: widths [10, 20, 30] with ColIndex {0,
            // 1} give 30.
            double departWidth = 0;
            foreach (var item in cell.ColIndex)
            {
                departWidth = departWidth + this.getSectionWidth(item);
            }

            return departWidth;
        }

        /// <summary>
        ///     计算单元格位置（考虑跨行问题）
        /// </summary>
        /// <param name="cell">
        ///     指定单元格 <see cref="TableHeadCell"/>
        /// </param>
        /// <param name="left">
        ///     单元格左位置
        /// </param>
        /// <param name="top">
        ///     单元格头位置
        /// </param>
        public void CellPosition(TableHeadCell cell, ref double left, ref double top)
        {
            // Each offset is the sum of the sizes before the cell's first listed column or row, so
            // ColIndex[0] and RowIndex[0] must be the cell's smallest indices and neither
            // collection may be empty. Example: widths [10, 20, 30] with ColIndex starting at 2
            // give left 30, and RowIndex starting at 0 gives top 0.
            double departWidth = 0, departHeight = 0;
            for (int i = 0; i < cell.ColIndex[0]; i++)
            {
                departWidth = departWidth + this.getSectionWidth(i);
            }
            left = departWidth;

            for (int i = 0; i < cell.RowIndex[0]; i++)
            {
                departHeight = departHeight + this.getSectionHeight(i);
            }
            top = departHeight;
        }

       



        /// <summary>
        ///     根据列序号设置表格列宽
        /// </summary>
        /// <param name="index">
        ///     有效行中所在序号
        /// </param>
        /// <param name="width">
        ///     宽
        /// </param>
        public void SetEffectiveRowItemWidthByIndex(int index, double width)
        {
            // The index is a position in the left-to-right effective row, not a raw column index,
            // and positions out of range are ignored.
            var effectiveRow = this.GetEffectiveRow();
            if (index < 0 || index >= effectiveRow.Count)
            {
                return;
            }

            // Every column under the cell is multiplied by the same factor, which keeps their
            // proportions while the cell's total becomes width. Example: widths [10, 20, 30] and a
            // cell over columns {1, 2} (total 50) set to 100 give scale 2, and the widths become
            // [10, 40, 60].
            double scale = width / CellWidth(effectiveRow[index]);

            for (int i = 0; i < effectiveRow[index].ColIndex.Count; i++)
            {
                int temp_index = effectiveRow[index].ColIndex[i];
                // This line indexes the width list directly, unlike getSectionWidth, so each
                // column index of the cell must exist in the list or the indexer throws.
                this.m_colWidthList[temp_index] = this.m_colWidthList[temp_index] * scale;
            }
        }


        /// <summary>
        ///     根据列序号获取表格列宽
        /// </summary>
        /// <param name="index">
        ///     有效行中所在序号
        /// </param>
        /// <returns>
        ///     宽
        /// </returns>
        public double GetEffectiveRowItemWidthByIndex(int index)
        {
            // Rebuilds the effective row on each call, and out-of-range positions return 0 instead
            // of throwing.
            var effectiveRow = this.GetEffectiveRow();
            if (index < 0 || index >= effectiveRow.Count)
            {
                return 0;
            }

            return CellWidth(effectiveRow[index]);
        }

        /// <summary>
        ///     获取所有列中，处于最底层的列单元格集合。
        ///     
        ///     按照每个单元格所在列的左边顺序排列
        /// </summary>
        /// <returns>
        ///     列单元格集合
        /// </returns>
        public List<TableHeadCell> GetEffectiveRow()
        {
            var ret = new List<TableHeadCell>();
            foreach (var item in this.m_tableHead)
            {
                bool isIn = false;
                foreach (var rowIndex in item.RowIndex)
                {
                    // A cell qualifies if any of its row indices equals the last row, so a cell
                    // spanning rows 0 to 2 of a three-row head is kept alongside single-row cells
                    // in row 2. With RowSize 0 the target is -1, so normally nothing qualifies.
                    if (rowIndex == this.RowSize - 1)
                    {
                        isIn = true;
                        break;
                    }
                }

                if (isIn)
                {
                    bool isAdd = false;
                    for (int i = 0; i < ret.Count; i++)
                    {
                        // Inserting before the first entry whose starting column is larger keeps
                        // the list sorted. Entries with an equal starting column keep their
                        // arrival order, because only a strictly larger value triggers the insert.
                        // Example: cells starting at columns 2, 0 and 1 arrive in that order and
                        // end up as 0, 1, 2.
                        if (ret[i].ColIndex[0] > item.ColIndex[0])
                        {
                            ret.Insert(i, item);
                            isAdd = true;
                            break;
                        }
                    }

                    if (!isAdd)
                    {
                        ret.Add(item);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        ///     获取行高数组
        /// </summary>
        /// <returns>
        ///     行高数组
        /// </returns>
        public List<double> GetCellHeightList()
        {
            // Returns a new list with the same values, so edits to the result never reach this
            // head.
            var ret = new List<double>();
            foreach (var item in this.m_rowHeightList)
            {
                ret.Add(item);
            }

            return ret;
        }

        /// <summary>
        ///     设置行高数组
        /// </summary>
        /// <param name="rowHeightList">
        ///     行高数组
        /// </param>
        public void SetCellHeightList(List<double> rowHeightList)
        {
            // The existing list object is cleared and refilled instead of replaced, so any other
            // head sharing it through a constructor sees the new values too.
            this.m_rowHeightList.Clear();
            foreach (var item in rowHeightList)
            {
                this.m_rowHeightList.Add(item);
            }
        }

        /// <summary>
        ///     获取列宽数组
        /// </summary>
        /// <returns>
        ///     列宽数组
        /// </returns>
        public List<double> GetCellWidthList()
        {
            // Returns a copy, so callers can change the result without altering the stored widths.
            var ret = new List<double>();
            foreach (var item in this.m_colWidthList)
            {
                ret.Add(item);
            }

            return ret;
        }

        /// <summary>
        ///     设置列宽数组
        /// </summary>
        /// <param name="colWidthList">
        ///     列宽数组
        /// </param>
        public void SetCellWidthList(List<double> colWidthList)
        {
            // Refills the stored list in place, with the same sharing effect as SetCellHeightList.
            this.m_colWidthList.Clear();
            foreach (var item in colWidthList)
            {
                this.m_colWidthList.Add(item);
            }
        }

        /// <summary>
        ///     返回行高
        /// </summary>
        /// <param name="index">
        ///     行序号
        /// </param>
        /// <returns>
        ///     行高
        /// </returns>
        private double getSectionHeight(int index)
        {
            // Row indices out of range, including negative ones, yield 0, so span sums and offsets
            // still work when the height list is shorter than the grid.
            if (index > -1 && index < m_rowHeightList.Count)
            {
                return m_rowHeightList[index];
            }

            return 0;
        }
       
        /// <summary>
        ///     返回列宽 
        /// </summary>
        /// <param name="index">
        ///     列 序号
        /// </param>
        /// <returns>
        ///     列宽
        /// </returns>
        private double getSectionWidth(int index)
        {
            // Columns follow the same bounds rule: an index past the end of the width list
            // contributes 0.
            if (index > -1 && index < m_colWidthList.Count)
            {
                return m_colWidthList[index];
            }

            return 0;
        }

       
    }
}
