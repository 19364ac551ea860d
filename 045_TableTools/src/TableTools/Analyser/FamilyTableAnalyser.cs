/*
 * Rebuilds a table layout from the detail lines and text elements of a family document and stores
 * it as a TableHead with one TableHeadCell per closed cell. Analyse runs a fixed sequence over
 * shared instance state. Axis-aligned lines are collected and merged into two lists, and the gaps
 * between the sorted lines give the row and column sizes and the start point. The lines are then
 * split at their crossings, LoopSearcher finds the closed loops that become cells, and any text
 * whose center falls inside a cell is appended to that cell's value. ParallelLinesComparer orders
 * parallel lines by their offset along a given direction.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using RevitExtension = WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using TableTools.DataDefine;
using TableTools.Utilities;
using Geometry = NorvaDor.Geometry;

namespace TableTools.Analyser {
  public class FamilyTableAnalyser {
    #region 变量成员
    /// <summary>
    /// Command data, only passed on to LoopSearcher when cell loops are searched.
    /// </summary>
    private ExternalCommandData externData;
    private Document familyDocument;

    /// <summary>
    /// Lines running along ±X go into this list and lines along ±Y go into horizontalLines.
    /// GetFamilyTableLines fills and merges both lists, and SplitLinesAtIntersections later cuts
    /// them up in place. Neither list is ever cleared, so a second Analyse call on the same
    /// instance adds to the lines from the first.
    /// </summary>
    private List<Line> verticalLines = new List<Line>();
    private List<Line> horizontalLines = new List<Line>();
    /// <summary>
    /// Set by ProcessTableHeadRelativeCellLine and used as the origin, with offsets running +X and
    /// −Y, by ProcessTableTextNote and GetCellRowColIndexList, so both need that step to have run
    /// first.
    /// </summary>
    private XYZ tableStartPt;
    #endregion

    /// <summary>
    /// Stays null until Analyse passes the boundary check; ProcessTheTableHeadCell fills its cell
    /// list.
    /// </summary>
    public TableHead TheTableHead { get; private set; }

    /// <summary>
    /// 分析族表格构造函数
    /// </summary>
    /// <param name="commandData">外部命令数据</param>
    /// <param name="familyDocument">当前文档对象</param>
    public FamilyTableAnalyser(ExternalCommandData commandData, Document familyDocument) {
      this.externData = commandData;
      this.familyDocument = familyDocument;
    }

    /// <summary>
    /// 分析族表格
    /// </summary>
    /// <param name="headLineList"></param>
    /// <param name="textNoteList"></param>
    /// <param name="message"></param>
    /// <returns></returns>
    public bool Analyse(List<DetailLine> headLineList, List<TextElement> textNoteList, ref string message) {
      // The order matters. Sizes are measured from the sorted, merged lists before splitting
      // appends unsorted pieces, cells need both the split lines and TheTableHead, and text
      // matching needs the cells. message is only written when the boundary check fails.
      GetFamilyTableLines(headLineList);
      if (!AnalyseFamilyTableBoundary(ref message)) {
        return false;
      }
      ProcessTableHeadRelativeCellLine();
      SplitLinesAtIntersections();
      ProcessTheTableHeadCell();
      ProcessTableTextNote(textNoteList);
      return true;
    }

    /// <summary>
    /// 从线获取族表格的横竖线
    /// </summary>
    /// <param name="headLineList"></param>
    private void GetFamilyTableLines(List<DetailLine> headLineList) {
      foreach (DetailLine detailLine in headLineList) {
        GraphicsStyle graphicStyle = detailLine.LineStyle as GraphicsStyle;
        // Only lines whose style category has this fixed id are read. Curves that are not straight
        // lines, and lines not parallel to the X or Y axis, are dropped.
        if (graphicStyle.GraphicsStyleCategory.Id.IntegerValue == -2000150) {
          Line line = detailLine.GeometryCurve as Line;
          if (line == null) {
            continue;
          }
          XYZ lineDir = line.Direction;
          XYZ ptStart = line.GetHYEndPoint(0);
          XYZ ptEnd = line.GetHYEndPoint(1);
          if (lineDir.IsAlmostEqualTo(XYZ.BasisX)) {
            verticalLines.Add(RevitExtension.ObmeMexEx.HYGetBound(ptStart, ptEnd));
          } else if (lineDir.IsAlmostEqualTo(-XYZ.BasisX)) {
            // For a line pointing along −X the endpoints are passed in reversed order, so both
            // directions are given in the same order; the two Y branches do the same.
            verticalLines.Add(RevitExtension.ObmeMexEx.HYGetBound(ptEnd, ptStart));
          } else if (lineDir.IsAlmostEqualTo(XYZ.BasisY)) {
            horizontalLines.Add(RevitExtension.ObmeMexEx.HYGetBound(ptStart, ptEnd));
          } else if (lineDir.IsAlmostEqualTo(-XYZ.BasisY)) {
            horizontalLines.Add(RevitExtension.ObmeMexEx.HYGetBound(ptEnd, ptStart));
          }
        }
      }
      // Merging runs before sorting so overlapping duplicates are reduced before gaps are
      // measured. The comparer puts verticalLines in order from top (+Y) to bottom and
      // horizontalLines from left to right.
      MergeOverlapLines();
      verticalLines.Sort(new ParallelLinesComparer(-XYZ.BasisY));
      horizontalLines.Sort(new ParallelLinesComparer(XYZ.BasisX));
    }

    /// <summary>
    /// 分析表格的边界
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private bool AnalyseFamilyTableBoundary(ref string message) {
      // At least two lines in each direction are needed for any gap between parallel lines to
      // exist. With fewer, Analyse stops and TheTableHead stays unset.
      if (verticalLines.Count < 2 || horizontalLines.Count < 2) {
        message = "无法确定表格边界！";
        return false;
      }
      return true;
    }

    /// <summary>
    /// 处理参照单元格的线
    /// </summary>
    private void ProcessTableHeadRelativeCellLine() {
      int columnCount = 0;
      List<double> columnWidthList = new List<double>();
      // Walks neighbouring lines of the sorted verticalLines and measures the perpendicular gap
      // from the previous line's start to the next line. A zero gap, as with two collinear pieces
      // at one offset, adds nothing. Example: lines at Y = 10, 8, 8, 5 give gaps 2, 0, 3, so
      // columnCount is 2 and columnWidthList is [2, 3].
      for (int i = 1; i < verticalLines.Count; i++) {
        XYZ pt0 = verticalLines[i - 1].GetHYEndPoint(0);
        double footPtDist = Geometry.CalculateFootPoint(verticalLines[i], pt0).DistanceTo(pt0);
        if (!Geometry.IsEqual(footPtDist, 0)) {
          columnCount++;
          columnWidthList.Add(footPtDist);
        }
      }
      int rowCount = 0;
      List<double> rowHeightList = new List<double>();
      // Same gap measurement over horizontalLines, producing the row count and the row height
      // list.
      for (int i = 1; i < horizontalLines.Count; i++) {
        XYZ pt0 = horizontalLines[i - 1].GetHYEndPoint(0);
        double footPtDist = Geometry.CalculateFootPoint(horizontalLines[i], pt0).DistanceTo(pt0);
        if (!Geometry.IsEqual(footPtDist, 0)) {
          rowCount++;
          rowHeightList.Add(footPtDist);
        }
      }
      // horizontalLines[0] is the first line after the left-to-right sort; its end at index 1
      // becomes the table origin.
      tableStartPt = horizontalLines[0].GetHYEndPoint(1);
      TableSourceInfo sourceInfo = new TableSourceInfo(familyDocument.PathName, -1, columnCount + 1, 36);
      TheTableHead = new TableHead(TableHead._Tag_HeadType.HT_FAMILY, sourceInfo, null, columnCount, rowCount, columnWidthList, rowHeightList);
    }

    /// <summary>
    /// 合并横线和竖线中重叠的线
    /// </summary>
    private void MergeOverlapLines() {
      MergeOverlapLines(ref verticalLines);
      MergeOverlapLines(ref horizontalLines);
    }

    /// <summary>
    /// 合并一组线中重叠的线
    /// </summary>
    /// <param name="lines"></param>
    private void MergeOverlapLines(ref List<Line> lines) {
      // For each line i, later lines are merged into it one at a time. j-- rechecks the line that
      // shifted into slot j after RemoveAt. The while loop rescans because a grown line i may now
      // overlap lines it already passed.
      for (int i = 0; i < lines.Count; i++) {
        bool merged = true;
        while (merged) {
          merged = false;
          for (int j = i + 1; j < lines.Count; j++) {
            Line curLine = lines[i];
            Line otherLine = lines[j];
            XYZ ptStart1 = curLine.GetHYEndPoint(0);
            XYZ ptEnd1 = curLine.GetHYEndPoint(1);
            XYZ ptStart2 = otherLine.GetHYEndPoint(0);
            XYZ ptEnd2 = otherLine.GetHYEndPoint(1);
            XYZ mergedStart = null;
            XYZ mergedEnd = null;
            if (GetMergedSegment(ptStart1, ptEnd1, ptStart2, ptEnd2, ref mergedStart, ref mergedEnd)) {
              lines[i] = RevitExtension.ObmeMexEx.HYGetBound(mergedStart, mergedEnd);
              lines.RemoveAt(j);
              merged = true;
              j--;
            }
          }
        }
      }
    }

    /// <summary>
    /// 求两条重叠线段合并后的端点
    /// </summary>
    /// <returns>两条线段是否重叠</returns>
    private bool GetMergedSegment(XYZ ptStart1, XYZ ptEnd1, XYZ ptStart2, XYZ ptEnd2, ref XYZ mergedStart, ref XYZ mergedEnd) {
      // Tests the cases in order: the same segment in either direction, segment 2 inside segment
      // 1, segment 1 inside segment 2, then partial overlap. Any other pair returns false and
      // leaves the ref points unchanged.
      if (ptStart1.IsAlmostEqualTo(ptStart2) && ptEnd1.IsAlmostEqualTo(ptEnd2) ||
        ptStart1.IsAlmostEqualTo(ptEnd2) && ptEnd1.IsAlmostEqualTo(ptStart2)) {
        mergedStart = ptStart1;
        mergedEnd = ptEnd1;
        return true;
      }
      if (Geometry.Is_Point_OnSegment(ptStart1, ptEnd1, ptStart2) && Geometry.Is_Point_OnSegment(ptStart1, ptEnd1, ptEnd2)) {
        mergedStart = ptStart1;
        mergedEnd = ptEnd1;
        return true;
      }
      if (Geometry.Is_Point_OnSegment(ptStart2, ptEnd2, ptStart1) && Geometry.Is_Point_OnSegment(ptStart2, ptEnd2, ptEnd1)) {
        mergedStart = ptStart2;
        mergedEnd = ptEnd2;
        return true;
      }
      // Partial overlap: depending on which endpoint of segment 2 lies on segment 1, the merged
      // segment runs between the two endpoints that stick out of the other segment. Example:
      // segment 1 from 0 to 5 and segment 2 from 3 to −2. Here 3 lies on segment 1 and 0 on
      // segment 2, so the result runs from −2 to 5.
      if (Geometry.Is_Point_OnSegment(ptStart1, ptEnd1, ptStart2)) {
        if (Geometry.Is_Point_OnSegment(ptStart2, ptEnd2, ptStart1)) {
          mergedStart = ptEnd2;
          mergedEnd = ptEnd1;
          return true;
        }
        if (Geometry.Is_Point_OnSegment(ptStart2, ptEnd2, ptEnd1)) {
          mergedStart = ptStart1;
          mergedEnd = ptEnd2;
          return true;
        }
      } else if (Geometry.Is_Point_OnSegment(ptStart1, ptEnd1, ptEnd2)) {
        if (Geometry.Is_Point_OnSegment(ptStart2, ptEnd2, ptStart1)) {
          mergedStart = ptStart2;
          mergedEnd = ptEnd1;
          return true;
        }
        if (Geometry.Is_Point_OnSegment(ptStart2, ptEnd2, ptEnd1)) {
          mergedStart = ptStart2;
          mergedEnd = ptStart1;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// 在横竖线的交点处打断线
    /// </summary>
    private void SplitLinesAtIntersections() {
      // Both loops re-read Count, so pieces appended by a split are also tested against the
      // remaining lines. When a crossing lies strictly inside a line, the line keeps its first
      // part in place and its second part is appended. A crossing at an endpoint changes nothing,
      // so at a T-junction only the line that passes through is split.
      for (int i = 0; i < verticalLines.Count; i++) {
        for (int j = 0; j < horizontalLines.Count; j++) {
          // Re-read on every pass because slot i or j may have been shortened by a split in an
          // earlier iteration.
          Line verLine = verticalLines[i];
          Line horLine = horizontalLines[j];
          IntersectionResultArray results;
          if (verLine.Intersect(horLine, out results) == SetComparisonResult.Overlap) {
            // Only the first intersection point is used, since a line along X and a line along Y
            // meet at a single point.
            XYZ ptIntersect = results[0].XYZPoint;
            XYZ verStart = verLine.GetHYEndPoint(0);
            XYZ verEnd = verLine.GetHYEndPoint(1);
            if (!ptIntersect.IsAlmostEqualTo(verStart) && !ptIntersect.IsAlmostEqualTo(verEnd)) {
              verticalLines[i] = RevitExtension.ObmeMexEx.HYGetBound(verStart, ptIntersect);
              verticalLines.Add(RevitExtension.ObmeMexEx.HYGetBound(ptIntersect, verEnd));
            }
            XYZ horStart = horLine.GetHYEndPoint(0);
            XYZ horEnd = horLine.GetHYEndPoint(1);
            if (!ptIntersect.IsAlmostEqualTo(horStart) && !ptIntersect.IsAlmostEqualTo(horEnd)) {
              horizontalLines[j] = RevitExtension.ObmeMexEx.HYGetBound(horStart, ptIntersect);
              horizontalLines.Add(RevitExtension.ObmeMexEx.HYGetBound(ptIntersect, horEnd));
            }
          }
        }
      }
    }

    /// <summary>
    /// 处理最终的表头单元格
    /// </summary>
    private void ProcessTheTableHeadCell() {
      int nIdx = 0;
      List<MapEdge> edges = new List<MapEdge>();
      List<Line> allLines = new List<Line>();
      allLines.AddRange(verticalLines);
      allLines.AddRange(horizontalLines);
      foreach (Line line in allLines) {
        XYZ ptStart = line.GetHYEndPoint(0);
        XYZ ptEnd = line.GetHYEndPoint(1);
        // Each line becomes a graph edge whose ElementId is just its index in allLines, not an
        // element of the document.
        MapEdge edge = MapEdge.NewEdge(new ElementId(nIdx), ptStart, ptEnd, 0.0, 0.0);
        edges.Add(edge);

        ++nIdx;
      }

      List<TableHeadCell> tableHeadCells = new List<TableHeadCell>();

      LoopSearcher loopSearcher = new LoopSearcher(externData, false);
      // Each returned loop bounds one closed cell. The loop's 2D bounding box is built by merging
      // the boxes of its edges.
      List<List<Curve>> cellsEdgeLoops = loopSearcher.GetCellsEdgeLoops(edges);
      foreach (List<Curve> cellsEdgeLoop in cellsEdgeLoops) {
        BoundingBoxUV tempBoundingBox = null;
        foreach (Curve cellEdge in cellsEdgeLoop) {
          Line cellLine = cellEdge as Line;
          if (tempBoundingBox == null) {
            tempBoundingBox = Geometry.CalculateBoundingBox2D(cellLine);
            continue;
          }
          BoundingBoxUV box = Geometry.CalculateBoundingBox2D(cellLine);
          tempBoundingBox = Geometry.BoundingBoxesMerge(tempBoundingBox, box);
        }

        // These are the top-left (min U, max V) and bottom-right (max U, min V) corners of the
        // loop's box, used to find the rows and columns the cell spans. Loops that do not line up
        // with the table grid are dropped.
        XYZ ptFirst = new XYZ(tempBoundingBox.Min.U, tempBoundingBox.Max.V, 0.0);
        XYZ ptSecond = new XYZ(tempBoundingBox.Max.U, tempBoundingBox.Min.V, 0.0);
        List<int> rowIndexList = new List<int>();
        List<int> colIndexList = new List<int>();
        if (GetCellRowColIndexList(TheTableHead, ptFirst, ptSecond, ref rowIndexList, ref colIndexList)) {
          // Cells start with empty text; ProcessTableTextNote fills in the values afterwards.
          TableHeadCell cell = new TableHeadCell(rowIndexList, colIndexList, "", new TableHeadCellKey(""), TableHeadCell.CellInfoType.CIT_Text);
          tableHeadCells.Add(cell);
        }
      }
      TheTableHead.TableHeadInfos = tableHeadCells;
    }

    private void ProcessTableTextNote(List<TextElement> textList) {
      // Text bounding boxes are read in the first floor plan view found. Without one, the method
      // returns and all cell values stay empty.
      View view = null;
      FilteredElementCollector viewCollector = new FilteredElementCollector(familyDocument);
      viewCollector.OfClass(typeof(View));
      foreach (Element element in viewCollector) {
        if (element == null) {
          continue;
        }
        View tempView = (View)element;
        if (tempView.ViewType == ViewType.FloorPlan) {
          view = tempView;
          break;
        }
      }
      if (view == null) {
        return;
      }
      for (int i = 0; i < TheTableHead.TableHeadInfos.Count; i++) {
        TableHeadCell cell = TheTableHead.TableHeadInfos[i];
        double left = 0.0;
        double top = 0.0;
        TheTableHead.CellPosition(cell, ref left, ref top);
        // Offsets from CellPosition grow right and down, so top is subtracted from Y to get the
        // cell's top-left corner in model coordinates.
        XYZ ptFrom = tableStartPt + new XYZ(left, -top, 0);
        double width = TheTableHead.CellWidth(cell);
        double height = TheTableHead.CellHeight(cell);
        foreach (TextElement text in textList) {
          BoundingBoxXYZ box = text.get_BoundingBox(view);
          XYZ middlePt = box.Min + (box.Max - box.Min) / 2;
          // A text belongs to the cell when the center of its box lies between the cell's left and
          // right edges and between its bottom and top, as tested by Geometry.LessThan. Every
          // matching text is appended to the cell value in textList order, with no separator.
          if (Geometry.LessThan(ptFrom.X, middlePt.X) && Geometry.LessThan(middlePt.X, ptFrom.X + width) &&
            Geometry.LessThan(ptFrom.Y - height, middlePt.Y) && Geometry.LessThan(middlePt.Y, ptFrom.Y)) {
            cell.Value += text.Text;
          }
        }
      }
    }

    /// <summary>
    /// This method is public but depends on tableStartPt, so its results only make sense after
    /// ProcessTableHeadRelativeCellLine has run. It matches the cell's top edge to a row boundary
    /// and its left edge to a column boundary, then collects each following row and column that
    /// ends within the cell. It returns false, possibly with rows already added, when an edge
    /// matches no boundary or the cell spans no row or column.
    /// </summary>
    public bool GetCellRowColIndexList(TableHead head, XYZ ptCellLeftTop, XYZ ptCellRigthBottom,
                                                ref List<int> rowIndexList, ref List<int> colIndexList) {
      double ptCellLeftTopX = ptCellLeftTop.X;
      double ptCellRigthBottomY = ptCellRigthBottom.Y;

      // Holds the cell's right X, the column limit used below.
      double ptTableLeftBottomX = ptCellRigthBottom.X;
      double ptCellLeftTopY = ptCellLeftTop.Y;

      bool topEdgeFound = false;
      bool rowFlag = false;
      double tableRowY = tableStartPt.Y;
      if (Geometry.IsEqual(ptCellLeftTopY, tableRowY)) {
        topEdgeFound = true;
      }
      // Walks row boundaries downward from the table top by subtracting heights. The boundary
      // equal to the cell top only marks the start; after that, row i is added while its bottom
      // boundary is at or above the cell bottom. Example: heights [2, 3, 4] from Y = 10, cell top
      // 8 and bottom 1. Boundary 8 starts the match, then boundaries 5 and 1 add rows 1 and 2.
      for (int i = 0; i < head.GetCellHeightList().Count; i++) {
        tableRowY -= head.GetCellHeightList()[i];
        if (!topEdgeFound && Geometry.IsEqual(ptCellLeftTopY, tableRowY)) {
          topEdgeFound = true;
        } else if (topEdgeFound && Geometry.Lessthan_Or_Equal(ptCellRigthBottomY, tableRowY)) {
          rowIndexList.Add(i);
          rowFlag = true;
        }
      }
      if (!topEdgeFound || !rowFlag) {
        return false;
      }

      bool leftEdgeFound = false;
      bool colFlag = false;
      double tableColumnX = tableStartPt.X;
      if (Geometry.IsEqual(ptCellLeftTopX, tableColumnX)) {
        leftEdgeFound = true;
      }
      // Same scheme for columns: boundaries are walked rightward by adding widths, and column i is
      // added while its right boundary is at or left of the cell's right X.
      for (int i = 0; i < head.GetCellWidthList().Count; i++) {
        tableColumnX += head.GetCellWidthList()[i];
        if (!leftEdgeFound && Geometry.IsEqual(ptCellLeftTopX, tableColumnX)) {
          leftEdgeFound = true;
        } else if (leftEdgeFound && Geometry.Lessthan_Or_Equal(tableColumnX, ptTableLeftBottomX)) {
          colIndexList.Add(i);
          colFlag = true;
        }
      }
      if (!leftEdgeFound || !colFlag) {
        return false;
      }
      return true;
    }
  }

  /// <summary>
  /// 平行线比较函数
  /// </summary>
  public class ParallelLinesComparer : IComparer<Line> {
    /// <summary>
    /// Direction from a line toward the lines that sort after it.
    /// </summary>
    private XYZ dir;      //坐标变换方向

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="direction">指定比较的线方向</param> 
    public ParallelLinesComparer(XYZ direction) {
      dir = direction;
    }

    public int Compare(Line line1, Line line2) {
      XYZ basePt = line1.GetHYEndPoint(0);

      // Offset from line1's start to its foot on line2. If it points along dir, line1 sorts first;
      // against dir, line1 sorts after; with no offset the lines count as equal. Any other offset
      // direction throws, which aborts the Sort that called it.
      XYZ ptDir = (Geometry.CalculateFootPoint(line2, basePt) - basePt).Normalize();
      if (Geometry.IsEqual(ptDir.GetLength(), 0.0)) {
        return 0;
      } else if (ptDir.IsAlmostEqualTo(dir)) {
        return -1;
      } else if (ptDir.IsAlmostEqualTo(-dir)) {
        return 1;
      } else {
        throw new Exception("没有处理的情况！");
      }
    }
  }

}
