/*
 * Groups what one pipe contributes to a dimension: the Revit element, a flag telling vertical from
 * horizontal runs, its geometry line as a WelviVio.Revit.ObmeMex, and the point the dimension text
 * aligns to. The four values are independent properties with no checks. A caller fills each one
 * before the object is read, and the three reference-typed ones stay null until assigned.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC.MultipePipeDim
{
    /// <summary>
    /// 标注需要的数据类
    /// </summary>
    public class DimData
    {
        private Element element;
        /// <summary>
        /// 管道族实体
        /// </summary>
        public Element Element
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.element;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.element = value;
            }
        }

        /// <summary>
        /// Defaults to false until set; the public property is spelled VercialPipe while the field
        /// is verticalPipe.
        /// </summary>
        private bool verticalPipe;
        /// <summary>
        /// 管道方向性质：水平或垂直
        /// </summary>
        public bool VercialPipe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.verticalPipe;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.verticalPipe = value;
            }
        }

        private WelviVio.Revit.ObmeMex line;
        /// <summary>
        /// 管道几何线
        /// </summary>
        public WelviVio.Revit.ObmeMex Line
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.line;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.line = value;
            }
        }

        /// <summary>
        /// Revit's XYZ is immutable, so changing the point means assigning a new instance.
        /// </summary>
        private XYZ pointPro;
        /// <summary>
        /// 标注文字对齐点
        /// </summary>
        public XYZ PointPro
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.pointPro;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.pointPro = value;
            }
        }
    }
}
