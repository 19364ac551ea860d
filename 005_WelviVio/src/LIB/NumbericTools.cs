/*
 * Converts lengths between millimetres and feet using one shared factor.
 */
using System.Runtime.CompilerServices;

namespace WelviVio.LIB
{
    public class NumbericTools
    {
        /// <summary>
        /// 毫米到英尺的转换
        /// </summary>
        /// <param name="mm">要转换为英尺的毫米数值</param>
        /// <returns>英尺数据</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double mmToFeet(double mm)
        {
            // 0.0032808399 is feet per millimetre (1 ft = 304.8 mm), so 304.8 mm gives about 1.0
            // ft.
            return mm * 0.0032808399;
        } 
        /// <summary>
        /// 英尺到毫米的转换
        /// </summary>
        /// <param name="feet">要转换为毫米的英尺数值</param>
        /// <returns>毫米数据</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double feetTomm(double feet)
        {
            // Dividing by the same factor makes the two methods inverses, up to rounding.
            return feet / 0.0032808399;
        }  
    }
}
