/*
 * A closed numeric interval whose constructor stores the smaller bound as Min, used for testing
 * where a value falls, measuring distance to the interval, widening, narrowing and persistence.
 * When both bounds are within 1e-5 of zero the range is invalid, and Test then reports every value
 * as inside; FromString also returns that range for unreadable text. ToString writes the text form
 * "min,max", which FromString and ReadXml(XAttribute) read back, while the XElement pair stores
 * separate Min and Max attributes.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace WelviVio.MEP
{
    public struct HYRange
    {
        double m_Max;
        double m_Min;
        const double Tolerance = 0.00001;
        public double Max => m_Max;
        public double Min => m_Min;
        public bool IsValid
        {
            get
            {
                // The range is invalid only when Min is near zero and Max is near Min, so both
                // bounds are near zero: (0,0) is invalid, while (0,2) and (3,3) are valid.
                return Math.Abs(this.Min) >= Tolerance || Math.Abs(this.Max - this.Min) >= Tolerance;// 1e-5基本适用于UI
            }
        }
        #region 构造函数

        public HYRange(double min = 0, double max = 0)
        {

            // Bounds may be given in either order, so new HYRange(5, 2) stores Min 2 and Max 5.
            if (min > max)
            {
                this.m_Max = min;
                this.m_Min = max;
            }
            else
            {
                this.m_Max = max;
                this.m_Min = min;
            }
        }
        #endregion
        /// <summary>
        /// 计算值与区间的最小距离，若返回 0 则代表落在区间里
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public double GetMinDistance(double value)
        {
            // For (1,3): 0.5 gives 0.5, 4 gives 1 and 2 gives 0. An invalid range gives 0 for any
            // value because Test reports the value as inside.
            int t = Test(value);
            if (t == 0)
            {
                return 0;
            }
            else if (t == -1)
            {
                return this.Min - value;
            }
            else
            {
                return value - this.Max;
            }
        }
        /// <summary>
        /// 测试某个值在区间中的位置
        /// </summary>
        /// <param name="v">测试值</param>
        /// <returns>测试结果</returns>
        public int Test(double v)
        {
            // Bounds are inclusive: the result is -1 below Min, 1 above Max and 0 otherwise.
            if (!this.IsValid)
            {
                return 0;
            }
            if (v > this.Max)
            {
                return 1;
            }
            else if (v < this.Min)
            {
                return -1;
            }
            return 0;// 在区间内
        }
        /// <summary>
        /// 区间膨化，只能扩张不能压缩
        /// </summary>
        /// <param name="x"></param>
        public HYRange Inflation(double x)
        {
            // Taking the absolute value means a negative argument also widens the range:
            // (1,3).Inflation(-0.5) is (0.5,3.5).
            double min = Math.Abs(x);

            return new HYRange(this.m_Min - min, this.m_Max + min);
        }
        /// <summary>
        /// 区间紧缩，只能压缩不能扩张
        /// </summary>
        /// <param name="x"></param>
        public HYRange Deflation(double x)
        {
            double min = Math.Abs(x);

            // Narrowing past the midpoint crosses the bounds, and the constructor swaps them back,
            // so (1,3).Deflation(1.5) yields (1.5,2.5) rather than an empty range.
            return new HYRange(this.m_Min + min, this.m_Max - min);
        }

        #region 存储和恢复
        /// <summary>
        /// 区间写进XML
        /// </summary>
        /// <param name="xe">XML节点</param>
        public void WriteXml(XElement xe)
        {
            try
            {
                // SetAttributeValue stores the doubles at full precision, unlike the two-decimal
                // text written by the XAttribute overload.
                xe.SetAttributeValue("Min", this.m_Min);
                xe.SetAttributeValue("Max", this.m_Max);
            }
            catch
            {

            }
        }
        /// <summary>
        /// 区间写进XML
        /// </summary>
        /// <param name="xa">XML节点</param>
        public void WriteXml(XAttribute xa)
        {
            try
            {
                xa.SetValue(this.ToString());
            }
            catch
            {

            }
        }

        /// <summary>
        /// 读取XML的区间
        /// </summary>
        /// <param name="xe">XML节点</param>
        public void ReadXml(XElement xe)
        {
            try
            {
                // Any failure, such as a missing attribute, is swallowed. If Max cannot be read,
                // Min keeps its new value, and both bounds are taken as stored, without the
                // constructor's ordering.
                this.m_Min = (double)xe.Attribute("Min");
                this.m_Max = (double)xe.Attribute("Max");
            }
            catch
            {

            }
        }
        /// <summary>
        /// 读取XML的区间
        /// </summary>
        /// <param name="xa">XML节点</param>
        public void ReadXml(XAttribute xa)
        {
            // Unreadable text leaves this range at (0,0) because FromString swallows parse
            // failures.
            HYRange range = FromString(xa.Value);
            this.m_Max = range.Max;
            this.m_Min = range.Min;
        }
        #endregion

        public override string ToString()
        {
            // Two decimals in the invariant culture; FromString parses this text back.
            return this.m_Min.ToString("F2", CultureInfo.InvariantCulture) + "," + this.m_Max.ToString("F2", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// A missing comma or null input throws inside the try and gives (0,0). Parts after the
        /// second are ignored, and reversed text such as "2,0.5" is reordered to Min 0.5, Max 2.
        /// </summary>
        public static HYRange FromString(string str)
        {
            try
            {
                double max = 0, min = 0;
                string[] strs = str.Split(',');
                min = double.Parse(strs[0], CultureInfo.InvariantCulture);
                max = double.Parse(strs[1], CultureInfo.InvariantCulture);
                return new HYRange(min, max);
            }
            catch
            {
                return new HYRange(0, 0);
            }

        }
    }
}
