/*
 * Describes a round, rectangular or oval duct or pipe section with dimensions in millimetres, and
 * derives its area in square metres, its wetted perimeter in metres, the hydraulic radius Rs =
 * Area / Circumference and the equivalent diameter D = 4 × Rs. For a round section Width is the
 * diameter and Height reads back Width; Diameter and LongAxis alias Width, and ShortAxis aliases
 * the stored height. The comparison operators and CompareTo order sizes first by Shape and then by
 * dimensions, while == and Equals treat dimensions within 0.001 of each other as equal.
 */
using WelviVio.LIB;
using System;

namespace WelviVio.MEP
{
    /// <summary>
    /// 风道和水管尺寸
    /// 圆形的时候，width 是直径
    /// </summary>
    public struct HYTubeSize : IComparable
    {
        /// <summary>
        /// 形状
        /// </summary>
        public HYTubeShape Shape { get; set; }

        /// <summary>
        /// 形状的文字描述
        /// </summary>
        public string ShapeString => HYTubeShapeDescription.ToString(Shape);

        /// <summary>
        /// 宽度
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 高度存储
        /// </summary>
        private double Height_;

        /// <summary>
        /// 高度
        /// </summary>
        public double Height
        {
            get
            {
                // The stored height is kept for a round section but hidden here, whereas ShortAxis
                // and Factor read it directly.
                if (Shape == HYTubeShape.Round)
                {
                    return Width;
                }

                return Height_;
            }
            set
            {
                Height_ = value;
            }
        }
        /// <summary>
        /// 直径，当形状为圆形的时候，起到别名的作用；否则就是宽度
        /// </summary>
        public double Diameter { get => Width; set => Width = value; }
        /// <summary>
        /// 长轴
        /// </summary>
        public double LongAxis { get => Width; set => Width = value; }
        /// <summary>
        /// 短轴
        /// </summary>
        public double ShortAxis { get => Height_; set => Height_ = value; }
        /// <summary>
        /// 系数
        /// </summary>
        public double Factor => Shape == HYTubeShape.Round ? 1 : Width / Height_;

        /// <summary>
        /// 面积
        /// </summary>
        public double Area
        {
            get
            {
                // Round area is the fallback and is replaced only for Rectangular and Oval, so any
                // other Shape value is treated as round using Width.
                double area = HYMathUtility.Area_Round(Width);
                switch (Shape)
                {
                    case HYTubeShape.Rectangular:
                        area = HYMathUtility.Area_Rectangular(Width, Height_);
                        break;
                    case HYTubeShape.Oval:
                        area = HYMathUtility.Area_Oval(Width, Height_);
                        break;
                }
                // Dividing by 1,000,000 turns mm² into m²; for example, 256000 mm² becomes 0.256
                // m².
                return area / 1000000;   //mm转m
            }
        }

        /// <summary>
        /// 湿润周长
        /// </summary>
        public double Circumference 
        {
            get
            {
                double area = HYMathUtility.Circumference_Round(Width);
                switch (Shape)
                {
                    case HYTubeShape.Rectangular:
                        area = HYMathUtility.Circumference_Rectangular(Width, Height_);
                        break;
                    case HYTubeShape.Oval:
                        area = HYMathUtility.Circumference_Oval(Width, Height_);
                        break;
                }
                // Dividing by 1000 turns mm into m; with an Area of 0.256 m² and a Circumference
                // of 2.24 m, Rs is about 0.114 m and D about 0.457 m.
                return area / 1000;    //mm转m
            }
        }

        /// <summary>
        /// 当量直径
        /// </summary>
        public double D => Rs * 4;
        /// <summary>
        /// 当量半径
        /// </summary>
        public double Rs => Area / Circumference;

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsValid => Area > HYMathUtility.Area_Round(0.005);

        #region 构造

        /// <summary>
        /// 构造
        /// </summary>
        public HYTubeSize(HYTubeShape sp = HYTubeShape.Round, double w = 800, double h = 320)
        {
            // When sp is left at Round, w is the diameter, and the stored h is ignored by Height,
            // Area and Circumference.
            Shape = sp;
            Width = w;
            Height_ = h;
        }

        #endregion

        #region 计算

        /// <summary>
        /// 计算流速
        /// </summary>
        /// <param name="flow"></param>
        /// <returns></returns>
        public double CalVelocity(double flow)
        {
            // Any exception from Hydrokinetics.Velocity is swallowed and reported as 0, whereas
            // GetVelocity lets it propagate to the caller.
            try
            {
                return Hydrokinetics.Velocity(flow, Area);
            }
            catch { return 0; }
        }

        /// <summary>
        /// 计算流速
        /// </summary>
        /// <param name="flow"></param>
        /// <returns></returns>
        public double GetVelocity(double flow)
        {
            return Hydrokinetics.Velocity(flow, Area);
        }
        #endregion

        #region 运算符重载       
        /// <summary>
        /// 比较尺寸大小
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Equality is tested first with the 0.001 tolerance, so near-identical sizes compare
            // as 0; otherwise the result is only 1 or -1, as decided by the > operator.
            if (this.Equals(obj))
            {
                return 0;
            }
            // Returning 1 places a null argument before this size.
            if(obj == null)
            {
                return 1;
            }

            try
            {
                // Unboxing fails for any object that is not an HYTubeSize, and the catch below
                // sends that case to the end by returning 1.
                HYTubeSize vv = (HYTubeSize)obj;

                return this > vv ? 1 : -1;
            }
            catch
            {
                return 1;         //无法比较的放到后面
            }
        }

        /// <summary>
        /// 是否相等
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            try
            {
                HYTubeSize vv = (HYTubeSize)obj;
                return this == vv;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public static bool operator >(HYTubeSize a, HYTubeSize b)
        {
            // Different shapes are ordered by the numeric value of the Shape enum before any
            // dimension is looked at.
            if(a.Shape != b.Shape)
            {
                return a.Shape > b.Shape;
            }

            // Round sections are compared by diameter alone, with no tolerance.
            if (a.Shape == HYTubeShape.Round)
            {
                return a.Diameter > b.Diameter;
            }

            // Widths within 0.001 count as equal, so height decides: 800 × 320 is less than
            // 800.0005 × 400.
            if (HYMathUtility.IsEqual(a.Width, b.Width, 1.0 / 1000))
            {
                return a.Height > b.Height;
            }

            return a.Width > b.Width;
        }

        public static bool operator <(HYTubeSize a, HYTubeSize b)
        {
            if (a.Shape != b.Shape)
            {
                return a.Shape < b.Shape;
            }

            if (a.Shape == HYTubeShape.Round)
            {
                return a.Diameter < b.Diameter;
            }

            if (HYMathUtility.IsEqual(a.Width, b.Width, 1.0 / 1000))
            {
                return a.Height < b.Height;
            }

            return a.Width < b.Width;
        }

        public static bool operator ==(HYTubeSize a, HYTubeSize b)
        {
            // Two sizes are equal when their shapes match, their widths differ by at most the
            // 0.001 tolerance and, unless the shape is Round, their heights do too.
            if (a.Shape != b.Shape)
            {
                return false;
            }

            if (!HYMathUtility.IsEqual(a.Diameter, b.Diameter, 1.0 / 1000))
            {
                return false;
            }

            return a.Shape == HYTubeShape.Round || HYMathUtility.IsEqual(a.Height, b.Height, 1.0 / 1000);
        }

        public static bool operator !=(HYTubeSize a, HYTubeSize b)
        {
            return !(a == b);
        }

        #endregion
    }
}
