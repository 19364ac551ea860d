/*
 * Holds one edge as two Revit points plus a bulge, so straight and arc edges share one type; IsArc
 * compares Bulge to zero through Geometry.IsEqual rather than ==.
 */
using Autodesk.Revit.DB;
using Geometry = NorvaDor.Geometry;

namespace TableTools.Utilities
{
    /// <summary>
    /// 边缘信息类，用于简化边缘信息的统一处理
    /// 支持直线和弧线，通过bulge参数统一处理
    /// </summary>
    public class EdgeInfo
    {
        /// <summary>
        /// 起点坐标
        /// </summary>
        public XYZ StartPoint { get; set; }

        /// <summary>
        /// 终点坐标
        /// </summary>
        public XYZ EndPoint { get; set; }

        /// <summary>
        /// 凸度值，表示两个端点之间的圆弧参数
        /// 0：表示直线
        /// 非0：表示圆弧，值表示圆弧的凸度
        /// 正值：圆弧向外凸（起点-终点连线右侧）
        /// 负值：圆弧向内凸（起点-终点连线左侧）
        /// </summary>
        public double Bulge { get; set; }

        /// <summary>
        /// 判断是否为圆弧
        /// </summary>
        public bool IsArc => !Geometry.IsEqual(Bulge, 0);
    
        /// <summary>
        /// Takes all three values from rhs; a null rhs throws NullReferenceException.
        /// </summary>
        public EdgeInfo(EdgeInfo rhs)
        {
            this.StartPoint = rhs.StartPoint;
            this.EndPoint = rhs.EndPoint;
            this.Bulge = rhs.Bulge;
        }

        /// <summary>
        /// Stores the arguments as given, with no check for null points or for the sign or size of
        /// bulge.
        /// </summary>
        public EdgeInfo(XYZ startPoint, XYZ endPoint, double bulge)
        {
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;
            this.Bulge = bulge;
        }
    }
}
