/*
 * Builds an in-memory TableInfos for a generic table from a grid size and a list of CellInfo
 * spans, without drawing anything. CreateTableInfos delegates to Creator. Creator builds the head
 * from the cells, an empty body, and a text style fetched or created in the document, then
 * combines them with a fixed colour factor and line spacing. When no widths are given, column
 * widths are derived from text length. Every cell lives in the head, and the body has no rows.
 * Only GetOrAddGeneralTableType touches the document, and it may open its own transaction to add
 * the style.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TableTools.DataDefine;
using TableTools.Utilities;
using Common = TopologySearch.LoopSearch.Common;

namespace TableTools.Designer
{
    /// <summary>
    /// 通用表格创建器
    /// 提供创建通用表格信息的静态方法
    /// </summary>
    public class GeneralTableCreator
    {
        /// <summary>
        /// 创建表格信息
        /// </summary>
        /// <param name="doc">revit文档对象</param>
        /// <param name="rowCount">表格行数</param>
        /// <param name="colCount">表格列数</param>
        /// <param name="cellInfos">单元格信息列表</param>
        /// <param name="rowHeightList">行高列表(mm，可选参数)</param>
        /// <param name="colWidthList">列宽列表(mm，可选参数)</param>
        /// <returns>创建的表格信息对象，创建失败返回null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)] public static TableInfos CreateTableInfos(Document doc,
            int rowCount,
            int colCount,
            List<CellInfo> cellInfos,
            List<double> rowHeightList = null,
            List<double> colWidthList = null)
        {
            TableInfos tableInfos = null;
            string message = "";
            // The message from Creator is dropped; callers only see null versus a TableInfos.
            if (!Creator(doc, rowCount, colCount, cellInfos, out tableInfos, out message, rowHeightList, colWidthList))
            {
                return null;
            }
            return tableInfos;
		}

		/// <summary>
		/// 创建表格信息的内部实现方法
		/// </summary>
		/// <param name="doc">revit文档对象</param>
		/// <param name="rowCount">表格行数</param>
		/// <param name="colCount">表格列数</param>
		/// <param name="cellInfos">单元格信息列表</param>
		/// <param name="tableInfos">输出的表格信息对象</param>
		/// <param name="message">输出的消息</param>
		/// <param name="rowHeightList">行高列表(mm，可选参数)</param>
		/// <param name="colWidthList">列宽列表(mm，可选参数)</param>
		/// <returns>创建是否成功</returns>
		[MethodImpl(MethodImplOptions.NoInlining)] private static bool Creator(Document doc,
			int rowCount,
			int colCount,
			List<CellInfo> cellInfos,
			out TableInfos tableInfos,
			out string message,
			List<double> rowHeightList = null,
			List<double> colWidthList = null)
        {
			tableInfos = null;
			message = "";
			TableHead tableHead = null;
            // Both helpers in this class end by returning true, so problems inside them arrive as
            // exceptions rather than as a false result.
            if (!CreateTableHead(rowCount, colCount, cellInfos, out tableHead, rowHeightList, colWidthList))
            {
                return false;
            }
            TableBody tableBody = null;
            if (!CreateTableBody(out tableBody))
            {
                return false;
            }
            // Null when the document has no text note types at all; that null is passed into
            // TableInfos unchanged.
            TextNoteType textNoteType =GetOrAddGeneralTableType(doc);
            double colorFactor = 1.0;
            double lineSpacing = 1.5;

			tableInfos = new TableInfos(tableHead, tableBody, textNoteType, colorFactor, lineSpacing, true);

			return true;
		}

		/// <summary>
		/// 获取或创建通用表格的文字样式
		/// 通过匹配文字样式获取，如果不存在则创建
		/// </summary>
		/// <param name="doc">revit文档对象</param>
		/// <returns>文字笔记类型</returns>
		[MethodImpl(MethodImplOptions.NoInlining)] private static TextNoteType GetOrAddGeneralTableType(Document doc)
        {
            // 通用文字样式名称
            string commonTextStyleName = "通用文字#miririx";
            // 3.5号字的文字样式名称
            string textStyle35Name = "通用表格3.5号#zenrinex";
            // 字体大小3.5mm
            double size = Common.MMToFeet(3.5);

            // 查找是否已存在通用表格样式
            TextNoteType textNoteType = null;
			TextNoteType sameTextNoteType = null;
			TextNoteType lastTextNoteType = null;

			FilteredElementCollector filteredElements = new FilteredElementCollector(doc);
			filteredElements.OfClass(typeof(TextNoteType));
			FilteredElementIterator elements = filteredElements.GetElementIterator();
			elements.Reset();
			// Single pass: an exact match on the 3.5 style name stops the scan at once. Otherwise
			// the first type with the common style name and the last type seen are kept as
			// fallbacks to duplicate from.
			while (elements.MoveNext())
			{
				TextNoteType textNoteTypeElement = elements.Current as TextNoteType;
				if (textNoteTypeElement != null)
				{
					if (textNoteTypeElement.Name.CompareTo(textStyle35Name) == 0)
					{
						textNoteType = textNoteTypeElement;
						break;
					}
					else if (sameTextNoteType == null && textNoteTypeElement.Name.CompareTo(commonTextStyleName) == 0)
					{
						sameTextNoteType = textNoteTypeElement;
					}
					// Updated for every type that is not the exact match, so after a full scan it
					// holds the final type the iterator produced.
					lastTextNoteType = textNoteTypeElement;
				}
			}

			// 如果不存在通用表格样式，则创建一个新的
			if (textNoteType == null)
			{
				// No text note types exist at all, so there is nothing to duplicate and the caller
				// receives null.
				if(lastTextNoteType == null)
					return null;
                // 找不到通用文字样式，就以最后一个遇到的作为被复制对象。
                if(sameTextNoteType == null)
					sameTextNoteType = lastTextNoteType;

				// 复制一份新的文本类型
				Transaction transaction = new Transaction(doc);
				// Starting a transaction here means this method must be called while no other
				// transaction is open on the document; the new type is committed before returning.
				transaction.Start("添加通用表格文字样式");
				// The new type starts as a copy of the source type; only size, font, width factor
				// and leader offset are overridden below, and everything else keeps the source's
				// values.
				textNoteType = sameTextNoteType.Duplicate(textStyle35Name) as TextNoteType;
				// 设置字体大小
				double ts = size;
				// TEXT_SIZE takes internal feet, hence the MMToFeet conversion of 3.5 mm made at
				// the top.
				textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(ts);
                // 设置字体
                string fontName = "微软雅黑";
				textNoteType.get_Parameter(BuiltInParameter.TEXT_FONT).Set(fontName);
				// 宽度系数
				double widthFactor = 0.7;
				textNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(widthFactor);
				// 缩进
				double insV = Common.MMToFeet(8.0);
				// The 8 mm offset is also converted to feet before being stored.
				textNoteType.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET).Set(insV);

				transaction.Commit();
			}

			return textNoteType;
		}

		/// <summary>
		/// 创建表格头部
		/// </summary>
		/// <param name="rowCount">行数</param>
		/// <param name="colCount">列数</param>
		/// <param name="cellInfos">单元格信息列表</param>
		/// <param name="tableHead">输出的表格头部对象</param>
		/// <param name="rowHeightList">行高列表(mm，可选参数)</param>
		/// <param name="colWidthList">列宽列表(mm，可选参数)</param>
		/// <returns>创建是否成功</returns>
		[MethodImpl(MethodImplOptions.NoInlining)] private static bool CreateTableHead(
			int rowCount,
			int colCount,
			List<CellInfo> cellInfos,
			out TableHead tableHead,
			List<double> rowHeightList = null,
			List<double> colWidthList = null)
        {
			tableHead = null;
			// 表头类型
			TableHead._Tag_HeadType headType = TableHead._Tag_HeadType.HT_NULL;

            // 表格源信息
            int trailingR = 0;
            int trailingC = 0;
            int lengthOfWordLimit = 60;
            TableSourceInfo tableSourceInfo = new TableSourceInfo("", trailingR, trailingC, lengthOfWordLimit);
            // 用于存储每一列中存在几行文字（如果文字超过最大列数就换行）
            List<int> lineCountList = new List<int>();
            for (int i = 0; i < colCount; i++)
            {
                lineCountList.Add(1);
            }

			// 单元格
			List<TableHeadCell> tableHeadCells = new List<TableHeadCell>();
			foreach (var cellInfo in cellInfos)
			{
				// Spans are inclusive, so start 1 and end 3 give 3 rows.
				int subhRowCount = cellInfo.EndRowIndex - cellInfo.StartRowIndex + 1;
				int subcColCount = cellInfo.EndColIndex - cellInfo.StartColIndex + 1;
				tableHeadCells.Add(CreateTableHeadCell(cellInfo.StartRowIndex, subhRowCount, cellInfo.StartColIndex, subcColCount, cellInfo));

				// Estimates lines by spreading the text over the spanned columns at one character
				// per column per line; 7 characters over 2 columns give Ceiling(3.5) = 4 lines.
				// Text must not be null.
				int neededLine = (int)Math.Ceiling(cellInfo.Text.Length / (subcColCount * 1.0));
				// Column indices must lie in 0..colCount-1 because lineCountList has exactly
				// colCount entries; each spanned column keeps the largest line count any cell
				// needs.
				for (int i = cellInfo.StartColIndex; i <= cellInfo.EndColIndex; i++)
				{
					if (lineCountList[i] < neededLine)
					{
						lineCountList[i] = neededLine;
					}
				}
			}

            // Default sizes are in feet, while caller lists are documented as millimetres and are
            // converted to feet.
            double defaultSize = Common.MMToFeet(10);
            // Without explicit heights every row gets 10 mm; a supplied list is not checked
            // against rowCount.
            if (rowHeightList == null) 
            {
                rowHeightList = new List<double>();
                for (int i = 0; i < rowCount; i++)
                {
                    rowHeightList.Add(defaultSize);
                }
            }
            else
            {
                // ConvertAll returns a new list, so the caller's millimetre list is left
                // unchanged.
                rowHeightList = rowHeightList.ConvertAll(h => Common.MMToFeet(h));
            }
            if (colWidthList != null)
            {
                colWidthList = colWidthList.ConvertAll(w => Common.MMToFeet(w));
            }
            if (colWidthList == null) 
            {
                colWidthList = new List<double>();
                for (int i = 0; i < colCount; i++)
                {
                    // Default width grows with the line estimate at 10 mm / 3 per line, so a
                    // column needing 4 lines is about 13.3 mm wide, stored in feet. The estimate
                    // is ignored whenever the caller supplies widths.
                    colWidthList.Add(defaultSize / 3 * lineCountList[i]);
                }
            }
			// Row heights go to rowHeightList and column widths to colWidthList, as the named arguments
			// show.
			tableHead = new TableHead(headType, tableSourceInfo, tableHeadCells, rowCount, colCount, rowHeightList: rowHeightList, colWidthList: colWidthList);

			return true;
		}

		/// <summary>
		/// 创建表格头部单元格
		/// </summary>
		/// <param name="startRowIndex">起始行索引</param>
		/// <param name="rowCount">合并行数</param>
		/// <param name="startColIndex">起始列索引</param>
		/// <param name="colCount">合并列数</param>
		/// <param name="cellInfo">单元格信息</param>
		/// <returns>表格头部单元格</returns>
		[MethodImpl(MethodImplOptions.NoInlining)] private static TableHeadCell CreateTableHeadCell(int startRowIndex, int rowCount, int startColIndex, int colCount, CellInfo cellInfo)
        {
			// Expands a span into consecutive indices, e.g. start 2 with count 3 gives 2, 3, 4.
			List<int> rowIndexs = new List<int>();
			for (int i = 0; i < rowCount; i++)
            {
                rowIndexs.Add(startRowIndex + i);
            }
            List<int> colIndexs = new List<int>();
            for (int i = 0; i < colCount; i++)
            {
                colIndexs.Add(startColIndex + i);
            }
            TableHeadCellKey tableHeadKey = new TableHeadCellKey();
			// The enum cast goes through the underlying integer, so CellInfo.CellInfoType and
			// TableHeadCell.CellInfoType must keep their members in the same order. Each cell gets
			// its own new default TableHeadCellKey.
			return new TableHeadCell(rowIndexs, colIndexs, cellInfo.Text, tableHeadKey, (TableHeadCell.CellInfoType)cellInfo.InfoType);
		}

		/// <summary>
		/// 创建表格主体
		/// </summary>
		/// <param name="tableBody">输出的表格主体对象</param>
		/// <returns>创建是否成功</returns>
		[MethodImpl(MethodImplOptions.NoInlining)] private static bool CreateTableBody(out TableBody tableBody)
        {
			// The body is left empty; all content travels in the head cells.
			List<TableBodyRow> tableBodyRows = new List<TableBodyRow>();

			tableBody = new TableBody(tableBodyRows);

			return true;
		}
	}
}
