using System;

namespace TableTools.Kits
{
    /// <summary>
    /// 画笔颜色
    /// </summary>
    public enum PenColor : UInt32
    {
        /// <summary>
        /// Red 颜色,在MFC WP_Kits.h中定义为_Just_Color_Reserved 
        /// </summary>
        PC_Red = 0,

        /// <summary>
        /// Blue颜色,在MFC WP_Kits.h中定义为_Just_Color_Reserved+1
        /// </summary>
        PC_Blue,

        /// <summary>
        /// Greend颜色,在MFC WP_Kits.h中定义为_Just_Color_Reserved+2
        /// </summary>
        PC_Green,

        /// <summary>
        /// White颜色,在MFC WP_Kits.h中定义为_Just_Color_Reserved+3
        /// </summary>
        PC_White,

        /// <summary>
        /// Gray颜色,在MFC WP_Kits.h中定义为_Just_Color_Reserved+4
        /// </summary>
        PC_Gray,

        /// <summary>
        /// Yellow颜色,在MFC WP_Kits.h中定义为_Just_Color_Reserved+5
        /// </summary>
        PC_Yellow,

        /// <summary>
        /// Black颜色,在MFC WP_Kits.h中定义为_Just_Color_Reserved+6
        /// </summary>
        PC_Black
    }
}
