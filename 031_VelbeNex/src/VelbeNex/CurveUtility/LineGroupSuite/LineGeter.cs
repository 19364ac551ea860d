using Autodesk.Revit.DB;
using ZalreNor.Math;
using System.Runtime.CompilerServices;

using CurveUtility = VelbeNex.CurveUtility.CurveUtilityMethod;

namespace VelbeNex.CurveUtility.LineGroupSuite
{
    /// <summary>
    /// 封装了一个一条线可迭代产生多条线的线群接口
    /// </summary>
    public interface ILineGeter
    {
        /// <summary>
        /// 用以产生生成线群的线
        /// </summary>
        Line UseLine { get; set; }

    }
}

namespace LineProviders
{
    /// <summary>
    /// Produces copies of UseLine shifted sideways; UseLine must be set before OffsetLine is
    /// called.
    /// </summary>
    internal class OffsetLineProvider : VelbeNex.CurveUtility.LineGroupSuite.ILineGeter
    {
        private Line useLine;
        public Line UseLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return useLine;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                useLine = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Line OffsetLine(double distance)
        {
            XYZ direction = useLine.Direction;
            // The vector turns the direction's plan part 90 degrees anticlockwise about Z, level and
            // of unit length, so a positive distance shifts the line to its left. The original line
            // is left unchanged.
            Transform translation = Transform.CreateTranslation(
                new XYZ(-direction.Y, direction.X, 0).Normalize() * distance);
            return useLine.CreateTransformed(translation) as Line;
        }
    }
}
