/*
 * Holds a member's cross-section as one of two shapes: a rectangle with its height in Parameter1
 * and width in Parameter2, or a circle (SectionType.Arc) with its radius in Parameter1. Each
 * constructor fixes the type by how many arguments it gets, but all three properties stay
 * settable, and setting SectionType alone does not change the stored numbers. The ComponentModel
 * attributes supply the category, label and description shown when the object is edited in a
 * property browser such as PropertyGrid. ToString picks its format from the current type.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 截面参数
    /// </summary>
    public class SectionParameter
    {
        private double mParam1;
        private double mParam2;
        private SectionType mSectionType;

        /// <summary>
        /// 截面参数1。矩形截面此参数表示截面高度,圆形截面此参数表示截面半径
        /// </summary>
        [Category("属性")]
        [Description("截面参数1。矩形截面此参数表示截面高度,圆形截面此参数表示截面半径")]
        [DisplayName("截面参数1")]
        public double Parameter1
        {
            get
            {
                return mParam1;
            }
            set
            {
                mParam1 = value;
            }
        }

        /// <summary>
        /// 截面参数2。矩形截面此参数表示截面款度,圆形截面此参数无意义
        /// </summary>
        [Category("属性")]
        [Description("截面参数2。矩形截面此参数表示截面款度,圆形截面此参数无意义")]
        [DisplayName("截面参数2")]
        public double Parameter2
        {
            get
            {
                return mParam2;
            }
            set
            {
                mParam2 = value;
            }
        }

        /// <summary>
        /// 截面类型
        /// </summary>
        [Category("属性")]
        [Description("截面类型")]
        [DisplayName("截面类型")]
        public SectionType SectionType
        {
            get { return mSectionType; }
            set { mSectionType = value; }
        }

        /// <summary>
        /// 按矩形截面的构造函数
        /// </summary>
        /// <param name="param1">矩形截面高度</param>
        /// <param name="param2">矩形截面宽度</param>
        public SectionParameter(double param1, double param2)
        {
            mParam1 = param1;
            mParam2 = param2;
            mSectionType = DBService.SectionType.Rect;
        }

        /// <summary>
        /// 按圆形截面的构造函数
        /// </summary>
        /// <param name="param">圆形截面半径</param>
        public SectionParameter(double param)
        {
            mParam1 = param;
            // For a circle, Parameter2 keeps its default value of 0.
            mSectionType = DBService.SectionType.Arc;
        }

        public override string ToString()
        {
            string Result = "";
            // Only Arc gets the radius format; every other type prints as a rectangle, width
            // first. Example: height 600 and width 300 give "Width : 300" and "Height : 600" on
            // two lines, and radius 5 gives "Radius : 5".
            if (mSectionType == DBService.SectionType.Arc)
            {
                Result = string.Format("{0} : {1}"
                    , "Radius"
                    , mParam1.ToString());
            }
            else
            {
                Result = string.Format("{0} : {1}\nHeight : {2}"
                                , "Width"
                                , mParam2.ToString()
                                , mParam1.ToString());
            }

            return Result;
        }
    }
}
