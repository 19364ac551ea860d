using System;

namespace ZalreNor.Math
{
    /// <summary>
    /// 单位变换，长度Unit：mm、feet
    /// </summary>
    public class UnitUtility
    {
        // mm 为单位进行转换
        #region UnitConvert
        /// <summary>
        /// 毫米转英尺
        /// </summary>
        /// <param name="val">毫米值</param>
        /// <returns>英尺值</returns>
        public static double MMToFeet(double val)
        {
            // 304.8 is the exact number of millimetres in one international foot, so 304.8 mm
            // gives 1.0 ft.
            return val / 304.8;
        }

        /// <summary>
        /// 英尺转毫米
        /// </summary>
        /// <param name="val">英尺值</param>
        /// <returns>毫米值</returns>
        public static double FeetToMM(double val)
        {
            // This is the exact inverse of MMToFeet, so a round trip returns the input apart from
            // floating-point rounding.
            return val * 304.8;
        }

        /// <summary>
        /// 平方米转平方英尺
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static double SquareMeterToSquareFeet(double val)
        {
            // This treats the area as a square: it takes the side in metres, converts it to mm and
            // then to feet, and squares the result. 1 m² gives a side of 1000 mm, which is about
            // 3.2808 ft, so the area is about 10.7639 ft². A negative input gives NaN from Sqrt.
            return System.Math.Pow(MMToFeet(System.Math.Sqrt(val) * 1000), 2);
        }

        /// <summary>
        /// 平方英尺转平方米
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static double SquareFeetToSquareMeter(double val)
        {
            // This inverts the square-side trick: 10.7639 ft² gives a side of about 3.2808 ft,
            // which is 1000 mm or 1 m, so the area is 1 m².
            return System.Math.Pow(FeetToMM(System.Math.Sqrt(val)) / 1000, 2);
        }

        /// <summary>
        /// 立方米转立方英尺
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static double CubicMetreToCubicFeet(double val)
        {
            // This works through the edge of a cube. Pow with an exponent of 1/3 returns NaN for
            // negative volumes, so only non-negative inputs convert. 1 m³ gives about 35.3147 ft³.
            return System.Math.Pow(MMToFeet(System.Math.Pow(val, 1 / 3.0) * 1000), 3);

        }

        /// <summary>
        /// 立方英尺转立方米
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static double CubicFeetToCubicMetre(double val)
        {
            // This inverts the cube-edge approach, so negative volumes also give NaN here.
            return System.Math.Pow(FeetToMM(System.Math.Pow(val, 1 / 3.0)) / 1000, 3);
        }

        /// <summary>
        /// 角度转弧度
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static double AngleToRadian(double val)
        {
            // 180 degrees maps to PI, and 90 degrees maps to about 1.5708.
            return val * System.Math.PI / 180;
        }

        /// <summary>
        /// 弧度转角度
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static double RadianToAngle(double val)
        {
            // PI maps to 180 degrees. The result is not normalised, so 3*PI gives 540.
            return val * 180 / System.Math.PI;
        }


        #endregion
    }
}
