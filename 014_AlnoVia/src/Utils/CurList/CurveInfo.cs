/*
 * Bundles a Revit curve with the pen color, dash style and line width used to draw it, plus a
 * normal vector. The constructors set every field, taking the normal as XYZ.Zero, and Normal can
 * be assigned afterward. LineTransformTo transforms the curve's end points by a matrix, rebuilds a
 * curve from them and carries the style over to a new CurveInfo.
 */
using NorvaDor;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using WelviVio.Revit.RevitExtension;

namespace AlnoVia.Utils.CurList
{
    /// <summary>
    /// Being a struct, a CurveInfo is copied field by field on assignment, yet the Curve and XYZ
    /// inside are references, so copies share the same curve and normal objects.
    /// </summary>
    public struct CurveInfo
    {
        private Curve _curve;
        private PenColor _color;
        private DashStyle _dashStyle;
        private float _lineWidth;
        /// <summary>
        /// No constructor takes a normal; only the Normal setter stores a value other than XYZ.Zero
        /// here.
        /// </summary>
        private XYZ _normal;

        /// <summary>
        /// 曲线对象。
        /// </summary>
        public Curve CurveObj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _curve;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _curve = value;
        }

        /// <summary>
        /// 曲线的颜色。
        /// </summary>
        public PenColor Color
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _color;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _color = value;
        }

        /// <summary>
        /// 曲线的线形。
        /// </summary>
        public DashStyle CurveDashStyle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _dashStyle;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _dashStyle = value;
        }

        /// <summary>
        /// 曲线的线宽。
        /// </summary>
        public float LineWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _lineWidth;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _lineWidth = value;
        }

        /// <summary>
        /// 曲线的法线。
        /// </summary>
        public XYZ Normal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _normal;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _normal = value;
        }

        /// <summary>
        /// 拷贝构造函数。
        /// </summary>
        /// <param name="rhs">用于赋给新对象的数据对象。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CurveInfo(CurveInfo rhs)
        {
            // The curve reference is shared with rhs rather than cloned.
            _curve = rhs.CurveObj;
            _color = rhs.Color;
            _dashStyle = rhs._dashStyle;
            _lineWidth = rhs._lineWidth;
            _normal = XYZ.Zero;
        }

        /// <summary>
        /// 线段构造函数。
        /// </summary>
        /// <param name="curve">曲线对象。</param>
        /// <param name="color">曲线颜色。</param>
        /// <param name="lineWidth">线宽。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CurveInfo(Curve curve, PenColor color, float lineWidth)
        {
            _curve = curve;
            _color = color;
            // This overload always draws solid; pass a DashStyle to the four-argument overload for
            // another pattern.
            _dashStyle = DashStyle.Solid;
            _lineWidth = lineWidth;
            // A struct constructor must assign every field, so the normal is set here even though
            // callers cannot pass one.
            _normal = XYZ.Zero;
        }

        /// <summary>
        /// 线段构造函数。
        /// </summary>
        /// <param name="curve">曲线对象。</param>
        /// <param name="color">曲线颜色。</param>
        /// <param name="dashStyle">线型。</param>
        /// <param name="lineWidth">线宽。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CurveInfo(Curve curve, PenColor color, DashStyle dashStyle, float lineWidth)
        {
            _curve = curve;
            _color = color;
            _dashStyle = dashStyle;
            _lineWidth = lineWidth;
            _normal = XYZ.Zero;
        }

        /// <summary>
        /// 将曲线变换到矩阵matrix所表示的坐标系中。
        /// </summary>
        /// <param name="matrix">变换矩阵。</param>
        /// <returns>变换后的线对象。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CurveInfo LineTransformTo(Transform matrix)
        {
            // Only the two end points feed the result, so any shape lying between them is not
            // carried over into the new curve.
            var pt1 = _curve.GetEndPoint(0);
            var pt2 = _curve.GetEndPoint(1);
            pt1 = Geometry.TransformPoint(pt1, matrix);
            pt2 = Geometry.TransformPoint(pt2, matrix);

            // Declared before the try so the catch can use it; if HYGetBound throws, boundLine is
            // still null, the exception is dropped and the result carries a null curve with the
            // same style.
            Curve boundLine = null;
            try
            {
                boundLine = pt1.HYGetBound(pt2);
                return new CurveInfo(boundLine, _color, _dashStyle, _lineWidth);
            }
            catch (System.Exception)
            {
                return new CurveInfo(boundLine, _color, _dashStyle, _lineWidth);
            }
        }
    }
}
