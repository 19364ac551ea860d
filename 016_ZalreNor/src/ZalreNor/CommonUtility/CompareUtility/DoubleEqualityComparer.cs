using System;
using System.Collections.Generic;

namespace ZalreNor.CommonUtility.CompareUtility
{
    /// <summary>
    /// 双精度数比较器
    /// </summary>
    public class DoubleEqualityComparer : IEqualityComparer<double>
    {
        /// <summary>
        /// The default of 4 decimal places matches the 0.0001 tolerance set in the constructor.
        /// </summary>
        private int m_bPrecision = 4;
        private string m_Format = "f";
        /// <summary>
        /// 使用的容差
        /// </summary>
        public double UseTolerance { get; private set; }

        /// <summary>
        /// 构造一个双精度数比较器
        /// </summary>
        public DoubleEqualityComparer()
        {
            m_bPrecision = 4;
            m_Format = "f";
            UseTolerance = 0.0001;
        }
        /// <summary>
        /// 设置位数
        /// </summary>
        /// <param name="input"></param>
        public void SetPrecision(UInt32 input)
        {
            // Convert.ToInt32 throws OverflowException for input above int.MaxValue.
            m_bPrecision = Convert.ToInt32(input);
            // The tolerance is 10 to the minus precision, so precision 3 gives 0.001.
            UseTolerance = GetTolerance();
        }
        /// <summary>
        /// 获取双精度数的一个string表达
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string GetDoubleString(double obj)
        {
            // Builds a fixed-point format such as "f4", which turns 1.23456 into "1.2346".
            string strFormat = m_Format + m_bPrecision;
            return obj.ToString(strFormat);
        }
        /// <summary>
        /// 是否相等
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(double x, double y)
        {
            return ZalreNor.Math.MathUtility.IsEqual(x, y, UseTolerance);
        }
        /// <summary>
        /// 获取哈希值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(double obj)
        {
            // Values within tolerance must share a hash, and tolerance equality is not transitive,
            // so every value gets the same hash.
            return 0;
        }
        /// <summary>
        /// 获取容差值
        /// </summary>
        /// <returns></returns>
        private double GetTolerance()
        {
            return 1.0 / System.Math.Pow(10, (double)m_bPrecision);
        }


    }
}
