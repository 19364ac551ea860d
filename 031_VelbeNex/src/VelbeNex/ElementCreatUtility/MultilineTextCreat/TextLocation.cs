using Autodesk.Revit.DB;

namespace VelbeNex.ElementCreatUtility.MultilineTextCreat
{
    /// <summary>
    /// 文字定位信息
    /// </summary>
    public class TextLocation
    {
        /// <summary>
        /// 位置
        /// </summary>
        private XYZ _position;

        /// <summary>
        /// 位置
        /// </summary>
        public XYZ Position
        {
            // Only the constructor sets the position, so it cannot change afterwards.
            get { return _position; }
        }

        /// <summary>
        /// 旋转角度
        /// </summary>
        private double _rotationAngle;

        /// <summary>
        /// 旋转角度
        /// </summary>
        public double RotationAngle
        {
            // The constructor never sets this, so it is always 0.
            get { return _rotationAngle; }
        }

        /// <summary>
        /// 对齐方式
        /// </summary>
        private AlignType _align;

        /// <summary>
        /// 对齐方式
        /// </summary>
        public AlignType Align
        {
            get { return _align; }
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="position"></param>
        /// <param name="align"></param>
        public TextLocation(XYZ position, AlignType align)
        {
            // The point is stored as given, so a null position is kept as null.
            _position = position;
            _align = align;
        }
    }
}
