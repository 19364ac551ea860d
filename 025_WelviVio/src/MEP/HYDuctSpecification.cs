/*
 * Pairs a catalogue duct size with its numeric id. Values are loaded from a data row or reader
 * with Id, Shape, A1 and B1 columns, and written to or read from XML attributes. Sorting and
 * comparison go by size alone, and the value converts implicitly to its HYTubeSize wherever a size
 * is expected.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;
using System.Xml.Linq;

namespace WelviVio.MEP
{
    [StructLayout(LayoutKind.Sequential)]
    public struct HYDuctSpecification : IComparable
    {
        #region Fields

        /// <summary>
        /// 风管尺寸。
        /// </summary>
        private HYTubeSize m_Size;

        /// <summary>
        /// 标识编号。
        /// </summary>
        private int m_Id;

        #endregion

        #region Properties

        public HYTubeSize Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
            }
        }

        public int Id
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }

        #endregion

        public static implicit operator HYTubeSize(HYDuctSpecification spec)
        {
            return spec.Size;
        }

        #region IComparable 成员

        /// <summary>
        /// Id is ignored, so two entries with equal sizes compare as 0. Null or any other type
        /// returns 1, placing this instance after it.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;
            if (!(obj is HYDuctSpecification)) return 1;
            var ss = (HYDuctSpecification)obj;
            return Size.CompareTo(ss.Size);
        }

        #endregion

        public static HYDuctSpecification FromDataRow(DataRow dr)
        {
            HYDuctSpecification sp = new HYDuctSpecification();
            sp.Id = Convert.ToInt32(dr["Id"]);

            // The stored integer is cast straight to HYTubeShape. Convert throws on a DBNull cell,
            // so every column must be filled.
            HYTubeShape shape = (HYTubeShape)Convert.ToInt32(dr["Shape"]);
            double a1 = Convert.ToDouble(dr["A1"]);
            double b1 = Convert.ToDouble(dr["B1"]);

            sp.Size = new HYTubeSize(shape, a1, b1);
            return sp;
        }

        public static HYDuctSpecification FromDataReader(IDataReader reader)
        {
            HYDuctSpecification sp = new HYDuctSpecification();
            sp.Id = Convert.ToInt32(reader["Id"]);

            HYTubeShape shape = (HYTubeShape)Convert.ToInt32(reader["Shape"]);
            double a1 = Convert.ToDouble(reader["A1"]);
            double b1 = Convert.ToDouble(reader["B1"]);

            sp.Size = new HYTubeSize(shape, a1, b1);
            return sp;
        }

        /// <summary>
        /// Only the shape and the two dimensions are written, and Id is left out. The int casts
        /// truncate, so a width of 250.7 is stored as 250.
        /// </summary>
        public void WriteXml(XElement xe)
        {
            xe.SetAttributeValue("Shape", (int)Size.Shape);
            xe.SetAttributeValue("A1", (int)Size.Width);
            xe.SetAttributeValue("B1", (int)Size.Height);
        }

        public void ReadXml(XElement xe)
        {
            // The explicit XAttribute conversion throws if an attribute is missing or its text is
            // not an integer. Id keeps its current value.
            int shape = (int)xe.Attribute("Shape");
            int a1 = (int)xe.Attribute("A1");
            int b1 = (int)xe.Attribute("B1");

            Size = new HYTubeSize((HYTubeShape)shape, a1, b1);
        }
    }
}
