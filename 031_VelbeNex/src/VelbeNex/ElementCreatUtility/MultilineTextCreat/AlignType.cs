/*
 * Five anchor positions for multiline text on the text's box.
 */
namespace VelbeNex.ElementCreatUtility.MultilineTextCreat
{
    /// <summary> 多行文字的对齐方式（定位点在文字范围框上的位置） </summary>
    public enum AlignType
    {
        LeftTop,
        RightTop,
        LeftBottom,
        RightBottom,
        Center
    }
}
