/*
 * Turns a table header layout into drawing primitives for a picture preview. Each cell with
 * nonzero width and height adds four black border lines of width 1 and one black text note centred
 * in the cell. TableHead gives cell positions with y growing downward, and these are flipped so
 * the drawing's Y grows upward. The Curves, Texts and FontHeight getters expose the results in the
 * list types that Previewer's setters take. The lists are exposed directly and only ever appended
 * to, so calling Drawing twice repeats every cell.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using WelviVio.Revit.RevitExtension;
using TableTools.DataDefine;
using TableTools.Utilities;
using Geometry = NorvaDor.Geometry;

namespace TableTools.Kits
{
    public class TableDrawingKitForPicture
    {
        private TableHead tableHead;

        private double fontHeight;

        private List<CurveInfo> curves = new List<CurveInfo>();

        private List<TextNoteInfo> texts = new List<TextNoteInfo>();

        public List<CurveInfo> Curves
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return curves;
            }
        }

        public List<TextNoteInfo> Texts
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return texts;
            }
        }

        public double FontHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return fontHeight;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TableDrawingKitForPicture(TableHead tableHead, double fontHeight)
        {
            this.tableHead = tableHead;
            this.fontHeight = fontHeight;
        }

        /// <summary>
        /// Any exception stops the loop and is discarded, leaving in the lists the lines and texts
        /// of the cells handled before it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Drawing()
        {
            try
            {
                DrawCells();
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawCells()
        {
            foreach (TableHeadCell tableHeadInfo in tableHead.TableHeadInfos)
            {
                double x = 0.0;
                double y = 0.0;
                // Example: x 10 and y 5 give topLeft (10, -5). With width 20 and height 8, the
                // other corners are (30, -5), (10, -13) and (30, -13).
                tableHead.CellPosition(tableHeadInfo, ref x, ref y);
                XYZ topLeft = new XYZ(x, 0.0 - y, 0.0);
                double width = tableHead.CellWidth(tableHeadInfo);
                double height = tableHead.CellHeight(tableHeadInfo);
                // Cells that measure zero in either direction, within tolerance, get no lines and
                // no text.
                if (Geometry.IsEqual(width, 0.0) || Geometry.IsEqual(height, 0.0))
                {
                    continue;
                }

                // The corners are built from top-left. The four lines go round the cell clockwise.
                XYZ topRight = topLeft + XYZ.BasisX * width;
                XYZ bottomLeft = topLeft - XYZ.BasisY * height;
                XYZ bottomRight = bottomLeft + XYZ.BasisX * width;
                AddLine(topLeft, topRight);
                AddLine(topRight, bottomRight);
                AddLine(bottomRight, bottomLeft);
                AddLine(bottomLeft, topLeft);
                // Neighbouring cells each draw their own border, so shared edges are added twice.
                AddText(topLeft, width, height, tableHeadInfo.Value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddText(XYZ corner, double width, double height, string text)
        {
            // Centre of the cell: corner (10, -5), width 20 and height 8 give (20, -9). The width
            // and height are also passed along as the text's box.
            XYZ loc = new XYZ(corner.X + width / 2.0, corner.Y - height / 2.0, 0.0);
            TextNoteInfo item = new TextNoteInfo(text, PenColor.PC_Black, fontHeight, loc, width, height);
            texts.Add(item);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddLine(XYZ start, XYZ end)
        {
            Line bound = start.HYGetBound(end);
            CurveInfo item = new CurveInfo(bound, PenColor.PC_Black, 1f);
            curves.Add(item);
        }
    }
}
