/*
 * Builds a table in a Revit view from a TableInfos description. Column widths and row heights are
 * computed first. The cell edges are then collected as preview lines for a drag jig, and once an
 * insertion point is picked the real lines, text notes and raster images are created in one
 * transaction and grouped. Sizes are kept in paper units in myWidth and myHeight and multiplied by
 * the view scale whenever geometry is placed. Drawing is the only public method and fixes the call
 * order: the size lists, the total width and the head and body heights must exist before any
 * border is drawn, and every created element id goes into eleIds so the group can be built at the
 * end.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TalreTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Assist;
using WelviVio.Revit;
using TableTools.DataDefine;
using static NorvaDor.Geometry;
using static TopologySearch.LoopSearch.Common;
using TableTools.Utilities;
using GeoUtil = NorvaDor.Geometry;

namespace TableTools.Kits
{
    /// <summary>
    /// After construction, myWidth, myHeight, myDragInfo and eleIds are only ever appended to, so
    /// their contents reflect everything drawn by this instance.
    /// </summary>
    public class TableDrawingToRevitKit
    {
        private ExternalCommandData myCmdData;
        private View myActiveView; //绘制时激活的视图

        
        private TableInfos myTableInfos;
        private TextNoteType myKeyLabelTextNoteType; //关键字单元格的文本类型
        /// <summary>
        /// Default of 3.5 mm. SetTableFont replaces it with the font type's TEXT_SIZE, and the
        /// sizing formulas use it as the width unit per counted character.
        /// </summary>
        private double myTextNoteWidthConst = AssistFunc.mmToFeet(3.5);
        /// <summary>
        /// Default width factor. SetTableFont replaces it with the type's TEXT_WIDTH_SCALE, and it
        /// multiplies the text size in every width estimate.
        /// </summary>
        private double myTextNoteHeightConst = 0.7;
        //与视图尺寸成比例的比例系数
        private double myScaleFactor = 1;
        

        //单元格尺寸的计算方式
        private enum CellSizingMode
        {
            /// <summary>
            /// The constructor picks range2 when TableInfos.AutoCellsSize is set and range3
            /// otherwise. DrawingText handles range1 by composing text and choosing a fitted text
            /// type.
            /// </summary>
            range1,
            range2,
            range3
        }

        //自动调整文本大小的方式
        private CellSizingMode MyTableDrawingStrategy;

        //成比例的宽度数组
        private List<double> myWidth = new List<double>();

        //成比例的高度数组
        private List<double> myHeight = new List<double>();

        /// <summary>
        /// Edges of the table shown while dragging; they are built before the insertion point is
        /// known and handed to the jig.
        /// </summary>
        private List<JigEdgeInfo> myDragInfo = new List<JigEdgeInfo>();

        //定位的基准位置
        private XYZ myPosition = XYZ.Zero;

        //绘制生成的元素ID
        private List<ElementId> eleIds = new List<ElementId>();

        

        //整个表格的总宽度
        private double mytotalwidth;

        //表头的高度
        private double myheadheight;

        //正文表格的高度
        private double mybodyheight;

        //绘制的方向
        private XYZ myXvec = XYZ.BasisX;

        /// <summary>
        /// Set from the view's up direction; cells grow along its negative, so rows go downward on
        /// screen.
        /// </summary>
        private XYZ myYvec = XYZ.BasisY;

        /// <summary>
        /// Set from the view direction; Drawing_Line_Pro compares it with BasisZ to choose detail
        /// lines or model lines.
        /// </summary>
        private XYZ myZvec = XYZ.BasisZ;





        //构造函数
        public TableDrawingToRevitKit(ExternalCommandData cmdData, TableInfos tableInfos, View view = null)
        {
            
            // Resets the collections and axes to their initial values; the view-based axes
            // overwrite the basis vectors a few lines below.
            myDragInfo = new List<JigEdgeInfo>();
          
            eleIds = new List<ElementId>();

            myXvec = XYZ.BasisX;
            myYvec = XYZ.BasisY;
            myZvec = XYZ.BasisZ;

            myCmdData = cmdData;

            myPosition = XYZ.Zero;

            // Automatic sizing widens columns to fit text, while fixed sizing keeps the head
            // widths and wraps text into more lines.
            if (tableInfos.AutoCellsSize)
            {
                MyTableDrawingStrategy = CellSizingMode.range2;
            }
            else
            {
                MyTableDrawingStrategy = CellSizingMode.range3;
            }


            myActiveView = view;

            // With no view passed, the table is drawn in the view active in the Revit UI.
            if (myActiveView == null)
            {
                myActiveView = myCmdData.Application.ActiveUIDocument.ActiveView;
            }

            // The table's right and up axes follow the view, so it lies flat on the view plane
            // even in sections or elevations.
            myXvec = myActiveView.RightDirection;
            myYvec = myActiveView.UpDirection;
            myZvec = myActiveView.ViewDirection;

            // A scale of 100 turns an 8 mm row into 800 mm of model length, so the table keeps its
            // printed size.
            myScaleFactor = myActiveView.Scale;

            myTableInfos = tableInfos;

            // Exceptions thrown by SetTableFont for a missing parameter leave the constructor, and
            // no instance is created.
            SetTableFont(tableInfos.FontSetting);



        }

        //绘制表格功能
        public Autodesk.Revit.UI.Result Drawing(bool drag = true)
        {
            // Stays null until the drag step is done, so the catch rolls back only when a
            // transaction was actually opened.
            Autodesk.Revit.DB.Transaction trans = null;

            try
            {
                // Must run first: every later step reads myWidth and myHeight.
                CalWidthAndHeightList();

                // Also computes mytotalwidth and myheadheight, which the border steps below depend
                // on.
                Drawing_TableHead(myTableInfos.Head.TableHeadInfos);
                // Computes mybodyheight before the outer-border preview uses it.
                Drawing_TableBorder();
                Drawing_HorizontalBoardWithTableSize();


                // Without drag, the table is placed at myPosition as set in the constructor.
                if (drag)
                {
                    // The jig writes the chosen point back into myPosition through the ref
                    // argument; a false result ends the command as Cancelled with nothing created.
                    if (!DragCurveJigInterface.GetInsertPosition(myCmdData, myDragInfo, false, myPosition, ref myPosition))
                    {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }

                }

                // Everything from here to Commit changes the document, so the real geometry and
                // any duplicated text type are created inside this transaction.
                trans = new Autodesk.Revit.DB.Transaction(myCmdData.Application.ActiveUIDocument.Document);

                trans.Start("表格绘制");

                // Runs before any image is placed, so raster images created below can show in the
                // view.
                SetCreateElementVisibility();

                // Draws the head cells for real, reusing the same positions that the preview used.
                Drawing_TableBody(myTableInfos.Head.TableHeadInfos);
                Drawing_TableBody_Version_Vertical();
                Drawing_VerticalBoardWithTableSize();

                // Grouping happens before Commit so the group is part of the same transaction.
                Autodesk.Revit.DB.Group tableGroup = Drawing_CreateTableBorder();

                trans.Commit();

                // A null group means nothing was grouped, so zooming is skipped.
                if (tableGroup != null)
                {
                    ZoomODGroup(tableGroup);
                }

                return Autodesk.Revit.UI.Result.Succeeded;

            }
            catch (Exception ex)
            {
                ex.ToString();

                if (trans != null)
                {
                    trans.RollBack();
                }

                // Errors in the sizing or preview phase also end here, with no transaction to roll
                // back.
                return Autodesk.Revit.UI.Result.Failed;
            }
        }

        //设置可见性
        private void SetCreateElementVisibility()
        {
            // Visibility is changed only for the raster image category; a view that rejects the
            // change is ignored by the empty catch.
            foreach (Autodesk.Revit.DB.Category icat in myCmdData.Application.ActiveUIDocument.Document.Settings.Categories)
            {
                if (icat.Id.IntegerValue == (int)BuiltInCategory.OST_RasterImages)
                {
                    try
                    {
                        myActiveView.SetHYVisibility(icat, true);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        //设置绘制文字类型和关键字的默认文字类型 默认文字宽度和高度
        private void SetTableFont(TextNoteType t)
        {
            // With no font type, the 3.5 mm and 0.7 defaults and a null key label type are kept.
            if (t == null)
            {
                return;
            }

            this.myKeyLabelTextNoteType = t;

            // Only the size and width-factor parameters are read; a type lacking either makes the
            // constructor throw.
            Autodesk.Revit.DB.Parameter p1 = t.get_Parameter(BuiltInParameter.TEXT_SIZE);

            if (p1 == null)
            {
                throw new Exception(Assist.CommonData.TExt(155));
            }
            this.myTextNoteWidthConst = p1.AsDouble();


            // The width factor is stored in myTextNoteHeightConst, and every formula in this class
            // uses it as that factor.
            Autodesk.Revit.DB.Parameter p2 = t.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE);

            if (p2 == null)
            {
                throw new Exception(Assist.CommonData.TExt(163));
            }
            this.myTextNoteHeightConst = p2.AsDouble();


        }

        //按照尺寸计算方式计算单元格的宽度和高度
        private void CalWidthAndHeightList()
        {
            // range2 sizes both columns and rows from the content, and range3 takes both from the
            // head definition.
            if (MyTableDrawingStrategy == CellSizingMode.range2)
            {
                Cells_CalWidthAndHeightList_AllTextAndSymbol();
                RowLoAndHi_CalWidthAndHeightList_AllTextAndSymbol();
            }
            else if (MyTableDrawingStrategy == CellSizingMode.range3)
            {
                OldCells_CalWidthAndHeightList();
                OldRowLoAndHi_CalWidthAndHeightList();
            }
            else
            {
                // range1 keeps the head widths but uses the fixed default body row height.
                OldCells_CalWidthAndHeightList();
                RowLoAndHi_CalWidthAndHeightList_AllTextAndSymbol();
            }
        }

        //根据表头和正文的文本长度计算各列的宽度
        private void Cells_CalWidthAndHeightList_AllTextAndSymbol()
        {
            // Column i of the body is assumed to match effective head cell i, since both index the
            // same myWidth entry.
            List<TableHeadCell> mytableHeadRow = myTableInfos.Head.GetEffectiveRow();

            //处理表格表头的单元格的宽度
            for (int i = 0; i < mytableHeadRow.Count; i++)
            {
                TableHeadCell icell = mytableHeadRow[i];
                double iwidth = myTableInfos.Head.CellWidth(mytableHeadRow[i]);

                myWidth.Add(iwidth);

                // The key name decides the needed width. When it is empty, a text cell falls back
                // to its value and any other cell type reserves 8 characters.
                int namecount = Cells_StringCount(icell.Key.KeyName);

                if (namecount == 0)
                {
                    if (icell.InfoType == TableHeadCell.CellInfoType.CIT_Text)
                    {
                        namecount = Cells_StringCount(icell.Value);
                    }
                    else
                    {
                        namecount = 8;
                    }
                }

                // Worked example: 4 characters, HMargin 2, size 3.5 mm and factor 0.7 give
                // (4+2)×3.5×0.7×1.2 = 17.64 mm, used only if wider than the defined width.
                double cellwidthtemp =
                       (namecount + myTableInfos.HMargin) * myTextNoteWidthConst * myTextNoteHeightConst * 1.2;

                if (cellwidthtemp > iwidth)
                {
                    myWidth[i] = cellwidthtemp;
                }

            }

            //调整表格正文的单元格的宽度
            foreach (var item in myTableInfos.Body.BodyData)
            {
                // A body row with more cells than head columns indexes past myWidth and throws,
                // which Drawing reports as Failed.
                for (int j = 0; j < item.RowData.Count; j++)
                {
                    double cellwidthtemp = 0;

                    TableBodyCell cellkit = item.RowData[j];

                    // Only text cells can widen a column; images and symbols leave cellwidthtemp
                    // at 0.
                    if (cellkit.DataType == TableBodyCell._tagDataType._DT_TEXT)
                    {
                        cellwidthtemp = (Cells_StringCount(cellkit.DataValue) + myTableInfos.HMargin) * myTextNoteWidthConst * myTextNoteHeightConst * 1.2;
                    }


                    if (cellwidthtemp > myWidth[j])
                    {
                        myWidth[j] = cellwidthtemp;
                    }
                }

            }

            // Writes the widened widths back to the head, because the head cells are later drawn
            // from Head.CellWidth rather than from myWidth.
            for (int i = 0; i < myWidth.Count; i++)
            {
                myTableInfos.Head.SetEffectiveRowItemWidthByIndex(i, myWidth[i]);
            }

        }

        //计算表头和正文各行的高度
        private void RowLoAndHi_CalWidthAndHeightList_AllTextAndSymbol()
        {


            // Head row heights come first in myHeight; body row k is later read at index RowSize +
            // k.
            foreach (double icell in myTableInfos.Head.GetCellHeightList())
            {
                myHeight.Add(icell);
            }

            // The default row height in feet, equal to 8 mm.
            double normalheight = 0.026246719160104987;//默认行高


            //添加体文字的行高度
            foreach (TableBodyRow itembr in myTableInfos.Body.BodyData)
            {
                double iheight = normalheight;

                for (int i = 0; i < itembr.RowData.Count; i++)
                {
                    double cellheight = 0;

                    TableBodyCell ibc = itembr.RowData[i];

                    // Every text cell yields exactly the default height and image or symbol cells
                    // yield 0, so each body row ends up 8 mm tall.
                    if (ibc.DataType != TableBodyCell._tagDataType._DT_IMAGE && ibc.DataType != TableBodyCell._tagDataType._DT_SYMBOL)
                    {
                        cellheight = normalheight;

                    }


                    if (cellheight > iheight)
                    {
                        iheight = cellheight;
                    }
                }

                myHeight.Add(iheight);

            }
        }

        //在不满足自动优化表格宽度的情况下优化计算表格的宽度
        private void OldCells_CalWidthAndHeightList()
        {
            // Head widths are used as defined; body content does not change them.
            List<TableHeadCell> mytableHeadRow = myTableInfos.Head.GetEffectiveRow();

            //处理表格表头的单元格的宽度
            for (int i = 0; i < mytableHeadRow.Count; i++)
            {
                myWidth.Add(myTableInfos.Head.CellWidth(mytableHeadRow[i]));
            }
        }

        //在不满足自动优化高度的情况下优化计算表格的高度
        private void OldRowLoAndHi_CalWidthAndHeightList()
        {
            foreach (double iheight in myTableInfos.Head.GetCellHeightList())
            {
                myHeight.Add(iheight);
            }

            foreach (TableBodyRow itembr in myTableInfos.Body.BodyData)
            {
                // Each row starts at the 8 mm default and only grows when wrapped text needs more
                // lines.
                double iheight = 0.026246719160104987;

       
                for (int i = 0; i < itembr.RowData.Count; i++)
                {
                    // The column width is the space available to the wrapped text in column i.
                    double lineheight = myTableInfos.Head.GetCellWidthList()[i];

                    double cellheight = 0;

                    TableBodyCell ibc = itembr.RowData[i];

                    if (ibc.DataType != TableBodyCell._tagDataType._DT_IMAGE && ibc.DataType != TableBodyCell._tagDataType._DT_SYMBOL)
                    {
                        int lenth = Cells_StringCount(ibc.DataValue);

                        double lenth1 = myTextNoteWidthConst * myTextNoteHeightConst;

                        // Lines = ceil(text width / usable width). Example: 20 units × 2.45 mm =
                        // 49 mm over 30 − 2×2.45 = 25.1 mm gives 2 lines.
                        int lineCount = (int)Math.Ceiling(lenth * lenth1 / (lineheight - myTableInfos.HMargin * lenth1));

                        // Each line takes 1.2 × text size, so 2 lines of 3.5 mm text need 8.4 mm,
                        // which beats the 8 mm default.
                        cellheight = myTextNoteWidthConst * 1.2 * lineCount;
                    }

                    if (cellheight > iheight)
                    {
                        iheight = cellheight;
                    }
                }

                myHeight.Add(iheight);
            }
        }

        //添加表头单元格的拖拽预览线
        private void Drawing_TableHead(List<TableHeadCell> tabcell = null)
        {
            //计算表格的总宽度和表头的高度
            GetTableTotalwidth();
            // Both totals are scaled by the view scale and are reused by the border steps of later
            // calls.
            GetTableHeadHeight();


            //绘制表格
            foreach (TableHeadCell ikit in tabcell)
            {
                double x = 0; //绘制单元格相对于基准点的水平偏移距离
                double y = 0; //绘制单元格相对于基准点的竖直偏移偏移距离

                // The head returns each cell's offset from the table's top-left corner; y is
                // measured downward.
                myTableInfos.Head.CellPosition(ikit, ref x, ref y);

                // Head cell sizes come from the head itself, which matches myWidth only after the
                // automatic widths were written back.
                double width = myTableInfos.Head.CellWidth(ikit) * myScaleFactor;
                double height = myTableInfos.Head.CellHeight(ikit) * myScaleFactor;

                // The offset is applied along the view axes, subtracting along up so rows go
                // downward.
                XYZ TabCellPosition = myPosition + x * myScaleFactor * myXvec;
                TabCellPosition -= y * myScaleFactor * myYvec;


                // The cell value is wrapped only to fit DrawingTabCell's signature; the preview
                // draws no content.
                TableBodyCell temp = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, ikit.Value);

                DrawingTabCell(TabCellPosition, width, height, temp);

            }



        }

        //绘制表头的单元格及其内容
        private void Drawing_TableBody(List<TableHeadCell> tabcell = null)
        {


            //绘制表格
            foreach (TableHeadCell ikit in tabcell)
            {
                double x = 0; //绘制单元格相对于基准点的水平偏移距离
                double y = 0; //绘制单元格相对于基准点的竖直偏移偏移距离

                myTableInfos.Head.CellPosition(ikit, ref x, ref y);

                double width = myTableInfos.Head.CellWidth(ikit) * myScaleFactor;
                double height = myTableInfos.Head.CellHeight(ikit) * myScaleFactor;

                XYZ TabCellPosition = myPosition + x * myScaleFactor * myXvec;
                TabCellPosition -= y * myScaleFactor * myYvec;


                TableBodyCell temp = null;

                // Each head cell type maps to the matching body data type so DrawingTableHashCell
                // can dispatch on it.
                if (ikit.InfoType == TableHeadCell.CellInfoType.CIT_Text)
                {
                    temp = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, ikit.Value);
                }
                else if (ikit.InfoType == TableHeadCell.CellInfoType.CIT_Image)
                {
                    temp = new TableBodyCell(TableBodyCell._tagDataType._DT_IMAGE, ikit.Value);
                }
                else if (ikit.InfoType == TableHeadCell.CellInfoType.CIT_ConstImage)
                {
                    temp = new TableBodyCell(TableBodyCell._tagDataType._DT_ConstImage, ikit.Value);
                }
                else
                {
                    // Head cells of any other type are skipped entirely, including their border
                    // lines.
                    continue;
                }

                DrawingTableHashCell(TabCellPosition, width, height, temp);
            }

        }

        //添加单元格上边和左边的拖拽预览线
        private void DrawingTabCell(XYZ hashpoint, double width, double height, TableBodyCell setting)
        {
            // Only the top and left edges are added; neighbouring cells and the outer border
            // supply the rest.
            XYZ widthVec = this.myXvec * width;
            // Negative up points down the page, so the left edge runs from the top corner
            // downward.
            XYZ heightVec = -this.myYvec * height;

            Drawing_Line(hashpoint, widthVec);
            Drawing_Line(hashpoint, heightVec);


        }

        //绘制边框和文本
        private void DrawingTableHashCell(XYZ hashpoint, double width, double height, TableBodyCell setting)
        {
            XYZ widthVec = this.myXvec * width;
            XYZ heightVec = -this.myYvec * height;

            Drawing_Line_Pro(hashpoint, widthVec);
            Drawing_Line_Pro(hashpoint, heightVec);


            // Symbol, image and fixed-image cells are all treated as image files whose path is the
            // cell value.
            if (setting.DataType == TableBodyCell._tagDataType._DT_TEXT)
            {
                DrawingText(hashpoint, width, height, setting.DataValue);
            }
            else if (setting.DataType == TableBodyCell._tagDataType._DT_SYMBOL)
            {
                DrawingImage(hashpoint, width, height, setting.DataValue, true);
            }
            else if (setting.DataType == TableBodyCell._tagDataType._DT_IMAGE)
            {
                DrawingImage(hashpoint, width, height, setting.DataValue, true);
            }
            else if (setting.DataType == TableBodyCell._tagDataType._DT_ConstImage)
            {
                DrawingImage(hashpoint, width, height, setting.DataValue, true);

            }
        }

        //添加表格正文单元格的拖拽预览线
        private void Drawing_TableBorder()
        {
            //计算正文的总高度
            GetTableBodyHeight();

            // Body preview starts right under the head: the start point is moved down by
            // myheadheight.
            XYZ hashpoint = myPosition;

            //绘制横向的参照线
            double hx = hashpoint.X;

            // Start points here are built from world X and Y with Z set to 0, while DrawingTabCell
            // takes its directions from the view axes.
            double hy = hashpoint.Y - this.myheadheight;

            int headsize = myTableInfos.Head.RowSize;

            foreach (TableBodyRow itembr in myTableInfos.Body.BodyData)
            {
                double ix = hx;

                List<int> rowIndexes = new List<int>();

                // The row height index starts at RowSize because the head heights fill the front
                // of myHeight.
                rowIndexes.Add(headsize);

                double rowHeight = Cells_HeightList(rowIndexes);

                for (int i = 0; i < itembr.RowData.Count; i++)
                {
                    List<int> columnIndexes = new List<int>();

                    columnIndexes.Add(i);

                    double iwidth = Cells_WidthList(columnIndexes);

                    // Each cell's top-left corner sits at the running column offset ix on the
                    // current row line.
                    XYZ itemp = new XYZ(ix, hy, 0);

                    DrawingTabCell(itemp, iwidth, rowHeight, itembr.RowData[i]);

                    ix += iwidth;

                }

                // Moves to the next body row's height entry and top edge.
                headsize++;

                hy -= rowHeight;


            }




        }

        //绘制表格正文的单元格及其内容
        private void Drawing_TableBody_Version_Vertical()
        {
            //绘制表格
            XYZ hashpoint1 = myPosition - this.myYvec * myheadheight;
            //绘制表格
            XYZ hashpoint = hashpoint1;
            // Same walk as the preview, but positions are built along the view axes from the
            // head's bottom edge.
            int headsize = myTableInfos.Head.RowSize;
            foreach (TableBodyRow itembr in myTableInfos.Body.BodyData)
            {
                // Here ix is an offset along myXvec rather than an absolute X, unlike the preview
                // loop.
                double ix = 0;

                List<int> rowIndexes = new List<int>();

                rowIndexes.Add(headsize);

                double rowHeight = Cells_HeightList(rowIndexes);

                for (int i = 0; i < itembr.RowData.Count; i++)
                {
                    List<int> columnIndexes = new List<int>();

                    columnIndexes.Add(i);

                    double iwidth = Cells_WidthList(columnIndexes);

                    XYZ itemp = hashpoint + ix * myXvec;

                    DrawingTableHashCell(itemp, iwidth, rowHeight, itembr.RowData[i]);

                    ix += iwidth;

                }

                headsize++;

                // The next row's top edge is the current one moved down by this row's height.
                hashpoint = hashpoint - rowHeight * myYvec;

            }

        }

        //添加表格下边和右边外框的拖拽预览线
        private void Drawing_HorizontalBoardWithTableSize()
        {
            // Total width and height of the whole table, both already scaled.
            double x = this.mytotalwidth;
            double ys = this.myheadheight + this.mybodyheight;


            double a = myPosition.X;
            double b = myPosition.Y;

            // The bottom border starts at the lower-left corner and runs the full width along
            // world X.
            XYZ start = new XYZ(a, b - ys, 0);

            XYZ vec1 = XYZ.BasisX * x;
            XYZ vec2 = -XYZ.BasisY * ys;

            Drawing_Line(start, vec1);


            // The right border starts at the upper-right corner and runs down the full height.
            XYZ start2 = new XYZ(a + x, b, 0);



            Drawing_Line(start2, vec2);

        }

        //绘制表格下边和右边的外框线
        private void Drawing_VerticalBoardWithTableSize()
        {

            double x = this.mytotalwidth;
            double ys = this.myheadheight + this.mybodyheight;

            // Real bottom border from the lower-left corner, built along the view axes.
            XYZ start = myPosition - ys * myYvec;

            XYZ temp1 = myXvec * x;


            XYZ temp2 = -myYvec * ys;




            Drawing_Line_Pro(start, temp1);


            // Real right border from the upper-right corner, going down by the total height.
            XYZ start2 = myPosition + myXvec * x;


            Drawing_Line_Pro(start2, temp2);
        }

        //基础绘制功能------------->开始

        //添加拖拽预览用的线段
        private void Drawing_Line(XYZ start, XYZ end)
        {
            // The second argument is an offset vector, so the edge ends at start + end.
            XYZ temp = start + end;

            JigEdgeInfo jigEdge = new JigEdgeInfo(start, temp, 0);

            myDragInfo.Add(jigEdge);
        }

        //创建实现了多个功能的专业线
        private void Drawing_Line_Pro(XYZ start, XYZ end)
        {
            XYZ temp = start + end;

            Line myline = null;

            // Lines shorter than 0.8 mm are skipped and create no element.
            if (Drawing_Line_LenthIsZero(start, temp, true, ref myline) == false)
            {
                return;
            }

            // When the view axes are the world axes, a view-specific detail line is used.
            if (this.myZvec.IsAlmostEqualTo(XYZ.BasisZ) && this.myXvec.IsAlmostEqualTo(XYZ.BasisX) && this.myYvec.IsAlmostEqualTo(XYZ.BasisY))
            {
                DetailCurve myLineResult = null;
                myLineResult = myCmdData.Application.ActiveUIDocument.Document.Create.NewDetailCurve(myActiveView, myline);

                if (myLineResult != null)
                {
                    eleIds.Add(myLineResult.Id);
                }
            }
            else
            {
                // Otherwise a model line is drawn on a new sketch plane through start, normal to
                // the view direction, so it lies in the view plane; each such line creates its own
                // plane.
                Autodesk.Revit.DB.Document document = myCmdData.Application.ActiveUIDocument.Document;
                Plane plane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(myZvec, start);
                SketchPlane mysketch = SketchPlane.Create(document, plane);


                ModelLine myLineResult = document.Create.NewModelCurve(myline, mysketch) as ModelLine;

                if (myLineResult != null)
                {
                    eleIds.Add(myLineResult.Id);
                }
            }

        }

        //方便的检查线的长度是否大于零
        private bool Drawing_Line_LenthIsZero(XYZ start, XYZ end, bool bound, ref Line line)
        {
            // A true result means the line was long enough and has been created into the ref
            // argument.
            if (LessThan(start.DistanceTo(end), MMToFeet(0.8)))
            {
                return false;
            }

            line = myCmdData.Application.ActiveUIDocument.Document.CreatObmeMex(start, end, bound);

            return true;
        }

        //统计字符串中的个数 统计功能
        private int Cells_StringCount(string kits)
        {
            // An empty string counts 0; a null string throws on Length.
            if (kits.Length == 0)
            {
                return 0;
            }

            // ASCII encoding turns each non-ASCII character into '?', byte 63.
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();

            int resu = 0;

            byte[] asciiBytes = asciiEncoding.GetBytes(kits);

            foreach (byte item in asciiBytes)
            {
                // Each byte 63 counts 2 and every other byte counts 1, so "AB中文" gives 1+1+2+2 =
                // 6; a literal '?' also counts 2.
                if (item == 63)
                {
                    resu += 2;
                }
                else
                {
                    resu += 1;
                }
            }



            return resu;

        }

        //绘制表格的文本
        private void DrawingText(XYZ start, double width, double height, string kits)
        {
            // Empty text creates no note.
            if (kits.CompareTo("") == 0)
            {
                return;
            }

            XYZ newValue = XYZ.Zero;

            // newValue is filled by the helper, and each note is shifted by it times height/4 from
            // its computed anchor.
            Assist.RevitVersionFuncs.SetVerticalOffsetDirectionOfText(ref newValue);





            // range1 composes the text into lines and chooses a text type fitted to the composed
            // size.
            if (this.MyTableDrawingStrategy == CellSizingMode.range1)
            {
                StringComposingKit composingKit = new StringComposingKit(kits, width, height);

                double outputWidth = 0;
                double outputHeight = 0;

                List<string> stringResult = new List<string>();

                composingKit.ComosingHorizontalAndVertical(ref outputWidth, ref outputHeight, ref stringResult);

                // The composed width is reduced to 85% before a text type is chosen.
                outputWidth = outputWidth * 0.85; //此措施试为了和以上的绘制文本格子一致

                // The width is divided by the view scale to get back to paper units; this may
                // duplicate a text type, which needs the open transaction.
                TextNoteType textNoteType = SelecteTextNoteType(outputWidth / myScaleFactor, outputHeight);

                // Lines share the cell height equally: with height 16 and 2 lines, centers sit 4
                // and 12 below the top edge.
                double jiange = height / stringResult.Count;

                for (int i = 0; i < stringResult.Count; ++i)
                {
                    string item = stringResult[i];

                    XYZ textPosition = start + myXvec * width / 2;
                    textPosition -= myYvec * (i + 0.5) * jiange;
                    XYZ baseVec = myXvec;
                    XYZ upVec = myYvec;
                    // The note width grows with the line's character count times 3.
                    double lineWidth = outputWidth * outputHeight * (item.Length * 3);

                    TextNote mytextnote1 = myCmdData.Application.ActiveUIDocument.Document.GetTextNode(myActiveView, textPosition + newValue * height / 2 * 0.5, baseVec, upVec, lineWidth, Autodesk.Revit.DB.TextAlignFlags.TEF_ALIGN_CENTER | Autodesk.Revit.DB.TextAlignFlags.TEF_ALIGN_BOTTOM, item);

                    if (mytextnote1 != null)
                    {
                        if (textNoteType != null)
                        {
                            mytextnote1.TextNoteType = textNoteType;
                        }

                        eleIds.Add(mytextnote1.Id);
                    }
                }





            }
            else if (MyTableDrawingStrategy == CellSizingMode.range3)
            {
                // range3 splits the text into lines that fit the column width, using the scaled
                // text size, the width factor and the margin.
                StringComposingKit composingKit = new StringComposingKit(kits, width, height);

                List<string> stringResult = new List<string>();

                composingKit.ComosingVertical(myTextNoteWidthConst * myScaleFactor, myTextNoteHeightConst, myTableInfos.HMargin, ref stringResult);

                double jiange = height / stringResult.Count;

                for (int i = 0; i < stringResult.Count; ++i)
                {
                    string item = stringResult[i];

                    //基准点位置
                    XYZ textPosition = start + myXvec * width / 2;
                    //把文本  竖向向下移动一个单元格的长度*文本的行数
                    textPosition -= myYvec * (i + 0.5) * jiange;
                    //设置竖向的文本方向
                    XYZ baseVec = myXvec;
                    XYZ upVec = myYvec;
                    // Example: 3.5 mm × 0.7 × (4 × 3) gives a note width of 29.4 mm for a
                    // 4-character line.
                    double lineWidth = myTextNoteWidthConst * myTextNoteHeightConst * (item.Length * 3);

                    TextNote mytextnote1 = myCmdData.Application.ActiveUIDocument.Document.GetTextNode(myActiveView, textPosition + newValue * height / 2 * 0.5, baseVec, upVec, lineWidth, Autodesk.Revit.DB.TextAlignFlags.TEF_ALIGN_CENTER | Autodesk.Revit.DB.TextAlignFlags.TEF_ALIGN_BOTTOM, item);

                    if (mytextnote1 != null)
                    {
                        if (this.myKeyLabelTextNoteType != null)
                        {
                            mytextnote1.TextNoteType = myKeyLabelTextNoteType;
                        }

                        eleIds.Add(mytextnote1.Id);
                    }
                }

            }
            else
            {
                // Automatic sizing draws one note centered in the cell, since columns were widened
                // to fit the whole text.
                XYZ textPosition = start + myXvec * width / 2;

                textPosition -= myYvec * height / 2;

                XYZ baseVec = myXvec;
                XYZ upVec = myYvec;
                double lineWidth = myTextNoteWidthConst * myTextNoteHeightConst * (kits.Length * 3);

                TextNote mytextnote1 = myCmdData.Application.ActiveUIDocument.Document.GetTextNode(myActiveView, textPosition + newValue * height / 2 * 0.5, baseVec, upVec, lineWidth, Autodesk.Revit.DB.TextAlignFlags.TEF_ALIGN_CENTER | Autodesk.Revit.DB.TextAlignFlags.TEF_ALIGN_BOTTOM, kits);

                if (mytextnote1 != null)
                {
                    if (this.myKeyLabelTextNoteType != null)
                    {
                        mytextnote1.TextNoteType = myKeyLabelTextNoteType;
                    }

                    eleIds.Add(mytextnote1.Id);
                }

            }

        }

        //绘制表格符号
        private void DrawingImage(XYZ start, double width, double height, string filePath, bool fudongImage)
        {
            // Missing files are skipped without an image.
            if (System.IO.File.Exists(filePath) == false)
            {
                return;
            }

            Document mydoc = myCmdData.Application.ActiveUIDocument.Document;

            try
            {

                //由于CreateImageInstance传进去的文件是字符串 所以这里用System.Drawing获取图片大小
                System.Drawing.Image im = System.Drawing.Image.FromFile(filePath);

                // Pixel size is used only for the aspect ratio.
                int pixWidth = im.Width;
                int pixHeight = im.Height;

                double whitchImaegMode = pixWidth / (pixHeight * 1.0);

                double setWidth = width;
                double setHeight = height;


                double what = width / height;

                // Fits the image inside the cell while keeping its ratio. Example: a 200×100 image
                // (ratio 2) in a 30×10 cell (ratio 3) becomes 20×10.
                if (LessThan(whitchImaegMode, what))
                {
                    setWidth = setHeight * whitchImaegMode;
                }
                else
                {
                    setHeight = setWidth / whitchImaegMode;
                }



                // These options are filled but not passed on; placement comes from the arguments
                // of CreateImageInstance.
                ImageImportOptions options = new ImageImportOptions();

                options.Placement = BoxPlacement.Center;



                XYZ newValue = start + myXvec * width / 2;

                newValue -= myYvec * height / 2;

                options.RefPoint = newValue;



                // The image is centered on the cell center computed above.
                Autodesk.Revit.DB.Element element = RevitElementExtension.CreateImageInstance(filePath, mydoc, myActiveView, newValue, BoxPlacement.Center);

                if (element != null)
                {
                    Autodesk.Revit.DB.Parameter locked = element.GetLockProperty();

                    if (locked != null)
                    {
                        // Clears the lock parameter, when present, before sizing.
                        locked.Set(0);
                    }

                    // Sheet width and height are set to the fitted size; the shown callers always
                    // pass true.
                    if (fudongImage)
                    {
                        element.GetParameter(BuiltInParameter.RASTER_SHEETWIDTH).Set(setWidth);
                        element.GetParameter(BuiltInParameter.RASTER_SHEETHEIGHT).Set(setHeight);
                    }
                }



            }
            catch (Exception)
            {

            }

        }

        //选择或创建与所需尺寸一致的文字类型
        private TextNoteType SelecteTextNoteType(double width, double height)
        {
            string name = "";

            // The base name is the current key type's name up to a marker text, or a default name
            // when the marker is absent; a null key type throws here.
            string temp = myKeyLabelTextNoteType.Name;

            int temp1 = temp.IndexOf(Assist.CommonData.TExt(168));

            if (temp1 < 0)
            {
                name = CommonData.TExt(167);
            }
            else
            {
                name = temp.Substring(0, temp1);
            }

            TextNoteType resulttt = null;

            // Starts the closest-size search with a large difference so the first candidate always
            // wins.
            double beitemp = 1000;

            FilteredElementCollector collector = new FilteredElementCollector(this.myCmdData.Application.ActiveUIDocument.Document);

            foreach (Element item in collector.OfClass(typeof(TextNoteType)).ToElements())
            {
                TextNoteType itemp = item as TextNoteType;

                if (itemp == null)
                {
                    continue;
                }

                // Only types whose names contain the base name are considered.
                if (itemp.Name.IndexOf(name) > -1)
                {



                    Parameter wip1 = itemp.get_Parameter(BuiltInParameter.TEXT_SIZE);

                    if (wip1 != null)
                    {
                        double imwidth = wip1.AsDouble();

                        Parameter hip1 = itemp.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE);

                        if (hip1 != null)
                        {
                            double imhight = hip1.AsDouble();

                            // A type matching both size and factor within 0.001 is reused as is.
                            if (GeoUtil.IsEqual(width, imwidth, 0.001) && GeoUtil.IsEqual(height, imhight, 0.001))
                            {
                                return itemp;
                            }
                            else
                            {
                                // Otherwise the candidate with the nearest text size is
                                // remembered; the factor does not influence this choice.
                                double lenthheight = Math.Abs(width - imwidth);

                                if (lenthheight < beitemp)
                                {
                                    beitemp = lenthheight;
                                    resulttt = itemp;
                                }

                            }
                        }

                    }


                }

            }

            // No candidate type means no type is set, and the notes keep their default type.
            if (resulttt == null)
            {
                return null;
            }

            // The new name is the base name, the marker and the size converted to millimetres with
            // a format text.
            string newTypeNme = name + CommonData.TExt(168) + Assist.AssistFunc.feetToMM(width).ToString(CommonData.TExt(169)) + CommonData.TExt(170);

            // The nearest type is duplicated and set to exactly the requested size and factor.
            TextNoteType result = resulttt.Duplicate(newTypeNme) as TextNoteType;
            result.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(width);
            result.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(height);

            return result;
        }

        //创建组

        private Autodesk.Revit.DB.Group Drawing_CreateTableBorder()
        {

            // Gathers every line, note and image recorded in eleIds during drawing.
            Autodesk.Revit.DB.ElementSet newset = new Autodesk.Revit.DB.ElementSet();

            foreach (var item in eleIds)
            {
                Element itemp = Assist.RevitVersionFuncs.GetElement(myCmdData.Application.ActiveUIDocument.Document, item);

                newset.Insert(itemp);
            }

            try
            {

                Autodesk.Revit.DB.Group tempgroup = null;

                // With no elements, tempgroup stays null and the name access below throws, which
                // the outer catch turns into a null return.
                if (newset.Size > 0)
                {
                    tempgroup = Assist.RevitVersionFuncs.NewGroup(this.myCmdData.Application.ActiveUIDocument.Document, newset);
                }

                //设置组的名称
                try
                {
                    // Renaming fails with ArgumentException when the name is taken, and the group
                    // keeps its default type name.
                    tempgroup.GroupType.Name = TableTools_Global.GROUPTYPE_TABLE_PREFIX;
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                    //名称已被使用时保留默认名称
                }

                return tempgroup;
            }
            catch (Exception)
            {
                return null;
            }

        }
        //将生成的组放大到合适的尺寸
        private void ZoomODGroup(Element ele)
        {
            UIDocument uid = myCmdData.Application.ActiveUIDocument;

            Autodesk.Revit.UI.UIView myview = null;

            // Finds the UI view that shows the active view, because zooming works on UI views.
            foreach (Autodesk.Revit.UI.UIView item in uid.GetOpenUIViews())
            {
                if (item.ViewId.Equals(uid.ActiveView.Id))
                {
                    myview = item;

                    break;

                }
            }

            if (myview == null)
            {
                return;
            }
            // The box is taken in the active view; no box means no zoom.
            Autodesk.Revit.DB.BoundingBoxXYZ boundingbox = ele.get_BoundingBox(uid.ActiveView);

            if (boundingbox == null)
            {
                return;
            }

            // Margin as a fraction of the box diagonal added on each side.
            double ischooseOutsideProTablerate = 0.1;

            // The direction from Max to Min is used to push Min outward and Max the other way.
            XYZ itemvec = (boundingbox.Min - boundingbox.Max).Normalize();
            XYZ jjvec = -itemvec;
            double ilenth = (boundingbox.Min - boundingbox.Max).GetLength();

            // Example: a diagonal of 10 feet moves each corner 1 foot outward along the diagonal.
            XYZ min = boundingbox.Min + itemvec * ilenth * ischooseOutsideProTablerate;
            XYZ max = boundingbox.Max + jjvec * ilenth * ischooseOutsideProTablerate;

            myview.ZoomAndCenterRectangle(min, max);

        }

        //前若干列的总宽度
        private double GetTotalWigth(int lenth)
        {
            // Sums the first lenth column widths, scaled; lenth beyond the list throws.
            double total = 0;

            for (int i = 0; i < lenth; i++)
            {
                total += this.myWidth[i] * myScaleFactor;
            }

            return total;
        }

        //前若干行的总高度
        private double Cells_Width(int lenth)
        {
            // Despite its name, this sums the first lenth row heights, scaled.
            double total = 0;

            for (int i = 0; i < lenth; i++)
            {
                total += this.myHeight[i] * myScaleFactor;
            }

            return total;
        }

        //绝对单元格的宽度
        private double Cells_WidthList(List<int> indexes)
        {
            // Sums the scaled widths of the given columns, so a list of one index gives that
            // column's width.
            double total = 0;

            foreach (var item in indexes)
            {
                total += this.myWidth[item] * myScaleFactor;
            }

            return total;
        }

        //绝对单元格的高度
        private double Cells_HeightList(List<int> indexes)
        {
            // Sums the scaled heights of the given row indexes; body rows pass RowSize + k.
            double total = 0;

            foreach (var item in indexes)
            {
                total += this.myHeight[item] * myScaleFactor;
            }

            return total;
        }

        //获取表格整体的总宽度
        private void GetTableTotalwidth()
        {
            // Full table width, scaled; it must be computed before the right border is placed.
            mytotalwidth = 0;

            foreach (double item in myWidth)
            {
                mytotalwidth += item * myScaleFactor;
            }
        }

        private void GetTableHeadHeight()
        {
            // Head height is the sum of the first RowSize entries of myHeight, scaled.
            myheadheight = 0;

            int value = myTableInfos.Head.RowSize;

            for (int i = 0; i < value; i++)
            {
                myheadheight += myHeight[i] * myScaleFactor;
            }
        }

        private void GetTableBodyHeight()
        {
            // Body height covers every myHeight entry after the head rows, scaled.
            mybodyheight = 0;


            for (int i = myTableInfos.Head.RowSize; i < myHeight.Count; i++)
            {
                mybodyheight += this.myHeight[i] * myScaleFactor;
            }
        }




    }

}
