/*
 * Turns two single-point packets into one straight segment: it keeps both parameter sets and the
 * end point's corner kind and family index, then derives the unit direction, the center line, two
 * lines offset half the width to either side, and a line across the start joining the two offsets.
 */
using System;
using Autodesk.Revit.DB;


namespace ValteNia
{
    /// <summary>
    /// 打包两个决定一条直线的点的数据
    /// </summary>
    public class TwoInputDataPakcer:InputDataPackerBase
    {
        /// <summary>
        /// 点击方向的单元向量
        /// </summary>
        private XYZ _direction;

        /// <summary>
        /// 中心线
        /// </summary>
        private Line _theLine;

        /// <summary>
        /// 中心线向左平移的直线
        /// </summary>
        private Line _toLeftLine;

        /// <summary>
        /// 中心线向右平移的直线
        /// </summary>
        private Line _toRightLine;


        /// <summary>
        /// 生成起始直线
        /// </summary>
        public Line StartLine { get; private set; }

        /// <summary>
        /// 生成依赖两个输入点的操作数据包
        /// </summary>
        internal TwoInputDataPakcer(OneInputDataPacker inputStart, OneInputDataPacker inputEnd)
        {
            // Parameters must be stored before ComputeProperityies runs, because it reads the end
            // point's Width from index 1.
            lstInputParameter.Clear();
            lstInputParameter.Add(inputStart.GetParameters(0));
            lstInputParameter.Add(inputEnd.GetParameters(0));
            cornerKind = inputEnd.CornerKinde;
            ComputeProperityies(inputStart.GetPoint(0), inputEnd.GetPoint(0));
            useFamilyFileIndexs.Clear();
            // Only the end point's family index is kept, so GetFamilyFileIndex(0) is the sole
            // entry.
            useFamilyFileIndexs.Add(inputEnd.GetFamilyFileIndex(0));
        }

        /// <summary>
        /// 获取指定直线，0=左直线，1=右直线，其他=中心线
        /// </summary>
        public Line GetLine(int val)
        {
            // 0 and 1 select the offset lines; any other value, e.g. -1 or 2, returns the center
            // line.
            if (val==0)
            {
                return _toLeftLine;
            }
            else if (1==val)
            {
                return _toRightLine;
            }
            else
            {
                return _theLine;
            }
        }
       
        /// <summary>
        /// 获取方向向量
        /// </summary>
        internal XYZ GetDir()
        {
            return _direction;
        }
        /// <summary>
        /// 计算直线的相关要素
        /// </summary>
        private void ComputeProperityies(XYZ PtStart,XYZ PtEnd)
        {
            //点的数据
            lstPoints.Clear();
            lstPoints.Add(PtStart);
            lstPoints.Add(PtEnd);
            // Coincident points throw a CornerMakerException before Line.CreateBound, which cannot
            // build a zero-length line.
            if (PtStart.IsAlmostEqualTo(PtEnd))
            {
                throw new CornerMakerException(StaticRescource.StrError_PointsNear);
            }
            _direction = lstPoints[1].Add(-lstPoints[0]).Normalize();
            _theLine = Autodesk.Revit.DB.Line.CreateBound(lstPoints[0], lstPoints[1]);
            _toLeftLine = Utiltiy.CreateOffest(_theLine, GetParameters(1)[UseParameterEnum.Width] / 2, StaticRescource.GetXYPlaneNorme(0))as Line;
            _toRightLine =Utiltiy.CreateOffest(_theLine, GetParameters(1)[UseParameterEnum.Width] / 2, StaticRescource.GetXYPlaneNorme(1)) as Line;
            // If the two start points are too close for a bound line, StartLine becomes null
            // instead of the constructor failing.
            try
            {
                StartLine = Line.CreateBound(_toLeftLine.GetEndPoint(0), _toRightLine.GetEndPoint(0));
            }
            catch (Exception )
            {
                StartLine = null;
            }

        }

    }
}
