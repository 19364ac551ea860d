using System.Runtime.CompilerServices;

namespace TableTools.Designer
{
    /// <summary>
    /// 通用表格的单元格信息定义
    /// </summary>
    public class CellInfo
    {
        /// <summary>
        /// 单元格信息类型枚举
        /// </summary>
        public enum CellInfoType
        {
            /// <summary>
            /// 文本类型
            /// </summary>
            CIT_Text,
            /// <summary>
            /// 图片类型
            /// </summary>
            CIT_Image,
            /// <summary>
            /// 常量图片类型
            /// </summary>
            CIT_ConstImage,
        }

        /// <summary>
        /// 起始行索引
        /// </summary>
        private int _startRowIndex;
        /// <summary>
        /// 结束行索引
        /// </summary>
        private int _endRowIndex;
        /// <summary>
        /// 起始列索引
        /// </summary>
        private int _startColIndex;
        /// <summary>
        /// 结束列索引
        /// </summary>
        private int _endColIndex;
        /// <summary>
        /// 单元格文本内容
        /// </summary>
        private string _text;
        /// <summary>
        /// 单元格信息类型
        /// </summary>
        private CellInfoType _infoType;

        /// <summary>
        /// 获取或设置起始行索引
        /// </summary>
        public int StartRowIndex
        { [MethodImpl(MethodImplOptions.NoInlining)]get { return _startRowIndex; } [MethodImpl(MethodImplOptions.NoInlining)]set { _startRowIndex = value; } }
        /// <summary>
        /// 获取或设置结束行索引
        /// </summary>
        public int EndRowIndex
        { [MethodImpl(MethodImplOptions.NoInlining)]get { return _endRowIndex; } [MethodImpl(MethodImplOptions.NoInlining)]set { _endRowIndex = value; } }
        /// <summary>
        /// 获取或设置起始列索引
        /// </summary>
        public int StartColIndex
        { [MethodImpl(MethodImplOptions.NoInlining)]get { return _startColIndex; } [MethodImpl(MethodImplOptions.NoInlining)]set { _startColIndex = value; } }
        /// <summary>
        /// 获取或设置结束列索引
        /// </summary>
        public int EndColIndex
        { [MethodImpl(MethodImplOptions.NoInlining)]get { return _endColIndex; } [MethodImpl(MethodImplOptions.NoInlining)]set { _endColIndex = value; } }
        /// <summary>
        /// 获取或设置单元格文本内容
        /// </summary>
        public string Text
        { [MethodImpl(MethodImplOptions.NoInlining)]get { return _text; } [MethodImpl(MethodImplOptions.NoInlining)]set { _text = value; } }
        /// <summary>
        /// 获取或设置单元格信息类型
        /// </summary>
        public CellInfoType InfoType
        { [MethodImpl(MethodImplOptions.NoInlining)]get { return _infoType; } [MethodImpl(MethodImplOptions.NoInlining)]set { _infoType = value; } }

		/// <summary>
		/// 默认构造函数
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public CellInfo() { }

		/// <summary>
		/// 复制构造函数
		/// </summary>
		/// <param name="cellInfo">要复制的单元格信息</param>
		[MethodImpl(MethodImplOptions.NoInlining)] public CellInfo(CellInfo cellInfo)
		{
			// Copies every field one by one, so a new field must also be added here.
			this.StartRowIndex = cellInfo.StartRowIndex;
			this.EndRowIndex = cellInfo.EndRowIndex;
			this.StartColIndex = cellInfo.StartColIndex;
			this.EndColIndex = cellInfo.EndColIndex;
			// The string reference is shared with the source, which is safe because strings cannot
			// change.
			this.Text = cellInfo.Text;
			this.InfoType = cellInfo.InfoType;
		}

		/// <summary>
		/// 带参数的构造函数
		/// </summary>
		/// <param name="startRowIndex">起始行索引</param>
		/// <param name="endRowIndex">结束行索引</param>
		/// <param name="startColIndex">起始列索引</param>
		/// <param name="endColIndex">结束列索引</param>
		/// <param name="text">单元格文本内容</param>
		/// <param name="infoType">单元格信息类型，默认为文本类型</param>
		[MethodImpl(MethodImplOptions.NoInlining)] public CellInfo(int startRowIndex, int endRowIndex, int startColIndex, int endColIndex, string text,
            CellInfoType infoType = CellInfoType.CIT_Text)
        {
            // Indices are stored unchecked; callers must keep start at or below end and inside the
            // table, or later size arithmetic fails.
            this.StartRowIndex = startRowIndex;
            this.EndRowIndex = endRowIndex;
            this.StartColIndex = startColIndex;
            this.EndColIndex = endColIndex;
            // Text must not be null, because the table creator reads its length.
            this.Text = text;
            this.InfoType = infoType;
        }
    }


}
