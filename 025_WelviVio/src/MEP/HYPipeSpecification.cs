/*
 * Holds one pipe size entry keyed by the integer DN: minimum diameter, wall thickness, two spacing
 * values and three HYRange limits for velocity, diameter and Rm. FromDataReader fills it from a
 * table row, WriteXml and ReadXml round-trip it through attributes of a single element, and
 * CompareTo lets lists of entries be sorted by DN. Ranges pass through text in both directions, so
 * they keep only the two decimals that HYRange.ToString writes.
 */
using System;
using System.Data;
using System.Xml.Linq;

namespace WelviVio.MEP
{
    public class HYPipeSpecification : IComparable
    {
        // 属性字段
        int m_DN;
        double m_DN2;
        double m_Diameter;
        double m_Thickness;
        double m_SComm;
        double m_SMin;
        HYRange m_VRange;
        HYRange m_LRange;
        HYRange m_RRange;
        // 属性
        public int DN { get => m_DN; set => m_DN = value; }
        public double DN2 { get => m_DN2; set => m_DN2 = value; }
        public double Diameter { get => m_Diameter; set => m_Diameter = value; }
        public double Thickness { get => m_Thickness; set => m_Thickness = value; }
        public double SComm { get => m_SComm; set => m_SComm = value; }
        public double SMin { get => m_SMin; set => m_SMin = value; }
        public HYRange VRange { get => m_VRange; set => m_VRange = value; }
        public HYRange LRange { get => m_LRange; set => m_LRange = value; }
        public HYRange RRange { get => m_RRange; set => m_RRange = value; }
        /// <summary>
        /// 排序算法（按DN进行排序）
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // A null or non-specification argument yields 1, so such items order before every
            // specification; otherwise DN alone decides. For example, DN 25 against DN 32 gives a
            // negative result, and equal DNs give 0 whatever the other fields hold.
            if (obj == null || !(obj is HYPipeSpecification))
            {
                return 1;
            }
            HYPipeSpecification spec = (HYPipeSpecification)obj;
            return this.DN.CompareTo(spec.DN);
        }

        #region 构造函数
        /// <summary>
        /// 创建一个水管管径选择对象，从 IDataReader 读取
        /// </summary>
        /// <param name="reader">数据集</param>
        /// <returns>管径选择对象</returns>
        public static HYPipeSpecification FromDataReader(IDataReader reader)
        {
            // Numeric columns go through Convert, so a DBNull in DN or in a diameter, thickness or
            // spacing column throws. The three range columns are read as text, and
            // HYRange.FromString turns any text it cannot split and parse into (0,0), which Test
            // treats as an unlimited range.
            return new HYPipeSpecification()
            {
                DN = Convert.ToInt32(reader["DN"]),
                Diameter = Convert.ToDouble(reader["WaterMinDiameter"]),
                Thickness = Convert.ToDouble(reader["WaterWallThickness"]),
                SComm = Convert.ToDouble(reader["WaterSpaceComm"]),
                SMin = Convert.ToDouble(reader["WaterMinComm"]),
                VRange = HYRange.FromString(Convert.ToString(reader["WaterVelocityRange"])),
                LRange = HYRange.FromString(Convert.ToString(reader["WaterDiameterRange"])),
                RRange = HYRange.FromString(Convert.ToString(reader["WaterRmRange"]))
            };
        }
        #endregion
        // 存储
        #region 存储及恢复
        /// <summary>
        /// 管径规格数据写向XML
        /// </summary>
        /// <param name="xe">XML节点</param>
        public void WriteXml(XElement xe)
        {
            // The three ranges are passed as objects, so each attribute holds HYRange.ToString
            // text such as "0.50,2.00", the form ReadXml parses back.
            xe.Add(
                new XAttribute("DN", DN),
                new XAttribute("Diameter", Diameter),
                new XAttribute("Thickness", Thickness),
                new XAttribute("SMin", SMin),
                new XAttribute("SComm", SComm),
                new XAttribute("VRange", VRange),
                new XAttribute("LRange", LRange),
                new XAttribute("RRange", RRange));
        }
        /// <summary>
        /// 从XML的节点恢复管径规格数据
        /// </summary>
        /// <param name="xe">XML节点</param>
        public void ReadXml(XElement xe)
        {
            // Scalar attributes use the explicit XAttribute conversions, which throw when an
            // attribute is absent or is not a number; DN2 is neither written nor read here.
            DN = (int)xe.Attribute("DN");
            Diameter = (double)xe.Attribute("Diameter");
            Thickness = (double)xe.Attribute("Thickness");
            SMin = (double)xe.Attribute("SMin");
            SComm = (double)xe.Attribute("SComm");
            VRange = HYRange.FromString(xe.Attribute("VRange").Value);
            LRange = HYRange.FromString(xe.Attribute("LRange").Value);
            RRange = HYRange.FromString(xe.Attribute("RRange").Value);
        }
        #endregion
    }
}
