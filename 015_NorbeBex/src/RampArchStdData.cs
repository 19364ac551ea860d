/*
 * Declares three empty subclasses of BaseArchStdData that differ only by type, a set of constants
 * for a data-file path, a ramp standard name and an OK result string, and a plain record of ramp
 * limits. None of these types contains logic.
 */
using System.Runtime.CompilerServices;
namespace NorbeBex
{
    public class ValueRangeArchStdData : BaseArchStdData
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValueRangeArchStdData()
        {
        }
    }
    public class ExpressionArchStdData : BaseArchStdData
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExpressionArchStdData()
        {
        }
    }
    public class TableArchStdData : BaseArchStdData
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TableArchStdData()
        {
        }
    }
    public class constRampData
    {
        public const string FilePath = @"F:\建筑规范.xml";
        public const string RampStdName = "GB50763-2012";
        public const string sCheckOk = "OK";
    }
    /// <summary>
    /// RampArchStdData does not derive from BaseArchStdData, unlike the three classes above. Its
    /// m_nID and its int limits start at 0. The slope is stored as text, so it has to be parsed
    /// before it can be compared as a number.
    /// </summary>
    public class RampArchStdData
    {
        public int m_nID;

        /// <summary>
        /// 坡道坡度
        /// </summary>
        public string m_sRampSlope;

        /// <summary>
        /// 单段建筑坡道最大高差
        /// </summary>
        public int m_nRampMaxHeight;

        /// <summary>
        /// 建筑坡道水平投影长度
        /// </summary>
        public int m_nRampHorizontalLength;

        /// <summary>
        /// 建筑坡道宽度
        /// </summary>
        public int m_nRampWidth;

        /// <summary>
        /// 地面的水平宽度
        /// </summary>
        public int m_nLandHorizontalLength;
    }
}
