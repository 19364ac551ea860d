using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using WelviVio.Controls;

using Application = Autodesk.Revit.ApplicationServices.Application;

namespace WelviVio.Revit
{
    /// <summary>
    /// 矩形布局参数
    /// </summary>
    public class RectLayParamers
    {
        /// <summary>
        /// 布局方式
        /// </summary>
        public int LayType { get; set; }

        /// <summary>
        /// 行列摆放角度
        /// </summary>
        public double AngleRow { get; set; }

        /// <summary>
        /// 布局角度
        /// </summary>
        public double AngleEpuipment { get; set; }

        /// <summary>
        /// 包围框左下角
        /// </summary>
        public XYZ PointBase { get; set; }

        /// <summary>
        /// 包围框右上角
        /// </summary>
        public XYZ PointDiagonal { get; set; }

        /// <summary>
        /// 矩形X长度
        /// </summary>
        public double XLength { get; set; }

        /// <summary>
        /// 矩形Y长度
        /// </summary>
        public double YLength { get; set; }

        /// <summary>
        /// X方向对角线第二个点
        /// </summary>
        public XYZ XDiagonalPoint { get; set; }

        /// <summary>
        /// Y方向对角线第二个点
        /// </summary>
        public XYZ YDiagonalPoint { get; set; }

        /// <summary>
        /// 错位方式
        /// 0-列错位，1-行错位，空间换列
        /// </summary>
        public int DislocationWay { get; set; }

        /// <summary>
        /// 连接方式
        /// 0-S型，1-Z型
        /// </summary>
        public int LinkLineWay { get; set; }

        /// <summary>
        /// X方向间距
        /// </summary>
        public double XSpace { get; set; }

        /// <summary>
        /// Y方向间距
        /// </summary>
        public double YSpace { get; set; }

        /// <summary>
        /// 行数
        /// </summary>
        public int RowCount { get; set; }

        /// <summary>
        /// 列数
        /// </summary>
        public int ColCount { get; set; }

        /// <summary>
        /// 到中间的距离【总间距】
        /// </summary>
        public double Margin { get; set; }

        /// <summary>
        /// X方向间距
        /// </summary>
        public double XMargin { get; set; }

        /// <summary>
        /// Y方向间距
        /// </summary>
        public double YMargin { get; set; }

        /// <summary>
        /// 附加行/列
        /// </summary>
        public double LessDistance { get; set; }

        /// <summary>
        /// 倍数
        /// 行/列
        /// </summary>
        public int BeiShu { get; set; }
    }
}
