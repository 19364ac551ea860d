namespace TableTools
{
    /// <summary>
    /// A block of cells to write into Excel (its class was not shipped; written from TableExportKit, which
    /// makes it, and ExcelTableAnalyser, which writes it): the text goes into the top-left cell at Row and
    /// Col (counted from 1), and the block spans RowCount rows and ColCount columns, from StartCell to EndCell;
    /// its font colour is black where none is given.
    /// </summary>
    public class ExcelRange
    {
        public ExcelRange(int row, int col, int rowCount, int colCount, string text, string style, bool isMerge,
            string formart, string fontColor, string key)
        {
            Row = row;
            Col = col;
            RowCount = rowCount;
            ColCount = colCount;
            Text = text;
            Style = style;
            IsMerge = isMerge;
            Formart = formart;
            FontColor = fontColor ?? "black";
            Key = key;
        }

        public int Row { get; }
        public int Col { get; }
        public int RowCount { get; }
        public int ColCount { get; }
        public string Text { get; }
        public string Style { get; }
        public bool IsMerge { get; }
        public string Formart { get; }
        public string FontColor { get; }
        public string Key { get; }

        /// <summary>The top-left cell's address, such as "B3".</summary>
        public string StartCell
        {
            get { return ColumnName(Col) + Row; }
        }

        /// <summary>The bottom-right cell's address.</summary>
        public string EndCell
        {
            get { return ColumnName(Col + ColCount - 1) + (Row + RowCount - 1); }
        }

        /// <summary>Excel's column letters: 1 is A, 26 is Z, 27 is AA.</summary>
        public static string ColumnName(int col)
        {
            string name = string.Empty;
            for (; col > 0; col = (col - 1) / 26)
                name = (char)('A' + (col - 1) % 26) + name;
            return name;
        }
    }
}
