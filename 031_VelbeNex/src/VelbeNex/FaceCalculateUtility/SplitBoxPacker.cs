/*
 * Holds an axis-aligned box as its max and min points and builds its outline. The outline is a
 * closed loop of four bound lines lying on the plane at the min point's height.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace VelbeNex.FaceCalculateUtility
{
    public class SplitBoxPacker
    {
        XYZ _pMAX; 
        public XYZ MaxPoint { get => _pMAX; private set => _pMAX = value; }

        XYZ _pMIN; 
        public XYZ MinPoint { get => _pMIN; private set => _pMIN = value; }
        List<Line> _lstPoint ; 
        public List<Line> LstBoundary { get => _lstPoint; private set => _lstPoint = value; }

        /// <summary>
        /// 切割盒子的构造器
        /// </summary>
        internal SplitBoxPacker(XYZ inputMax, XYZ inputMin)
        {
            this.LstBoundary = new List<Line>();
            this.MaxPoint = inputMax;
            this.MinPoint = inputMin;
            // Corners arrive in loop order, so consecutive pairs plus the closing last-to-first
            // line trace the rectangle.
            List<XYZ> OriPointLST = ComputeRectangleCorners(inputMax, inputMin);
            // 使用 点集合 构建盒子的外部边界
            List<Line> OriBoundaryLST = new List<Line>();
            for (int i = 0; i < OriPointLST.Count - 1; i++)
            {
                // Adjacent corners must differ, so the two points need distinct X and distinct Y
                // values.
                Line newLine = Line.CreateBound(OriPointLST[i], OriPointLST[i + 1]);
                OriBoundaryLST.Add(newLine);
            }
            Line lastLine = Line.CreateBound(OriPointLST.Last(), OriPointLST.First());
            OriBoundaryLST.Add(lastLine);
            // 将边界线赋予 实例
            this.LstBoundary = OriBoundaryLST;
        }

        /// <summary>
        /// 由最大点和最小点求出最小点所在高度上的矩形四个角点
        /// </summary>
        internal static List<XYZ> ComputeRectangleCorners(XYZ inputMax, XYZ inputMin)
        {
            XYZ maxOnMinHeight = new XYZ(inputMax.X, inputMax.Y, inputMin.Z);
            // Example: min (0,0,0), max (2,3,5) gives maxOnMinHeight (2,3,0), cornerOnMinLine
            // (0,3,0) and cornerOnMaxLine (2,0,0). The order is (0,0,0), (2,0,0), (2,3,0),
            // (0,3,0); max's Z is dropped.
            XYZ cornerOnMinLine = Line.CreateUnbound(inputMin, XYZ.BasisY).Project(maxOnMinHeight).XYZPoint;
            XYZ cornerOnMaxLine = Line.CreateUnbound(maxOnMinHeight, XYZ.BasisY).Project(inputMin).XYZPoint;
            return new List<XYZ>() { inputMin, cornerOnMaxLine, maxOnMinHeight, cornerOnMinLine };
        }
    }
}
