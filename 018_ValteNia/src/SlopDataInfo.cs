/*
 * Holds a slope tag's placement point, direction and slope value, and converts it to and from one
 * semicolon-separated string. ToString joins the three parts with ';', and TryParse splits on ';'
 * and rebuilds the object, so a stored string can be read back. SlopeTagMaker creates one of these
 * after it places a tag's text.
 */
using System;
using Autodesk.Revit.DB;
using NorvaDor;

namespace ValteNia
{
    /// <summary>
    /// 标记坡度的数据对象
    /// </summary>
    public class SlopDataInfo
    {
        /// <param name="location">坐标系坐标原点</param>
        /// <param name="driection">坐标系X轴</param>
        /// <param name="value">坡度值：111.99</param>
        public SlopDataInfo(XYZ location, XYZ driection, double value)
        {
            this.ThisLocation = location;
            this.ThisDriection = driection;
            this.ThisValue = value;
        }

        public XYZ ThisLocation { get; private set; }

        public XYZ ThisDriection { get; private set; }

        public double ThisValue { get; private set; }

        public override string ToString()
        {
            // The two points are written with XYZ.ToString, which puts commas inside parentheses,
            // so ';' stays free as the field separator.
            return this.ThisLocation.ToString() + ";" + this.ThisDriection.ToString() + ";" + ThisValue.ToString();
        }

        /// <summary>
        /// 尝试从字符串创建对象
        /// </summary>
        /// <param name="inputStr">字符串值</param>
        /// <param name="creatValue">创建对象</param>
        /// <returns>是否创建成功</returns>
        public static bool TryParse(string inputStr, out SlopDataInfo creatValue)
        {
            creatValue = null;
            if (string.IsNullOrEmpty(inputStr))
            {
                return false;
            }
            //划分值
            string[] strArray = inputStr.Split(';');
            // For example, "(0, 0, 0);(1, 0, 0);2.5" gives three parts, while a value holding an
            // extra ';' gives four parts and fails here.
            if (strArray.Length != 3)
            {
                return false;
            }
            // Every early return leaves creatValue null, and any exception thrown by the point
            // parser is turned into a plain false.
            try
            {
                XYZ location = null;
                if (!DataSerializeDeserialize.StringToPoint(strArray[0], out location))
                {
                    return false;
                }
                //驱动方向
                XYZ driection = null;
                if (!DataSerializeDeserialize.StringToPoint(strArray[1], out driection))
                {
                    return false;
                }
                //坡度值
                double value;
                // double.TryParse uses the current culture, matching how ToString wrote the value.
                if (!double.TryParse(strArray[2], out value))
                {
                    return false;
                }
                creatValue = new SlopDataInfo(location, driection, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
