using System;

namespace ZalreNor.Geometry
{
    /// <summary>
    /// 基础几何定义：三维点 ，XYZ使用精度3来进行对比
    /// </summary>
    public class HYPointXYZ:ZalreNor.HYElement.HYCoreElement
    {
        /// <summary>
        /// X坐标值
        /// </summary>
        private double _DbX;

        /// <summary>
        /// Y坐标值
        /// </summary>
        private double _DbY;

        /// <summary>
        /// Z坐标值
        /// </summary>
        private double _DbZ;

        /// <summary>
        /// 默认Point精度
        /// </summary>
        public const int m_nDefualtUsePrecisionDegree = 3;

        /// <summary>
        /// 获取X坐标值
        /// </summary>
        public double X
        {
            get { return this._DbX; }
            set { this._DbX = value; }
        }

        /// <summary>
        /// 获取Y坐标值
        /// </summary>
        public double Y
        {
            get { return this._DbY; }
            set { this._DbY = value; }
        }

        /// <summary>
        /// 获取Z坐标值
        /// </summary>
        public double Z
        {
            get { return this._DbZ; }
            set { this._DbZ = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="inputX"></param>
        /// <param name="inputY"></param>
        /// <param name="inputZ"></param>
        /// <param name="usePrecisionDegree"></param>
        /// <param name="ifRealValue">使用真实数字(否则使用3位精度的值)</param>
        public HYPointXYZ(double inputX, double inputY, double inputZ=0.0, bool ifRealValue = false, int usePrecisionDegree = m_nDefualtUsePrecisionDegree)
        {
            // 精度模式
            if (!ifRealValue)
            {
                // This rounds to usePrecisionDegree decimals with banker's rounding (MidpointRounding.ToEven).
                // usePrecisionDegree defaults to the constant m_nDefualtUsePrecisionDegree.
                this.X = System.Math.Round(inputX, usePrecisionDegree);
                this.Y = System.Math.Round(inputY, usePrecisionDegree);
                this.Z = System.Math.Round(inputZ, usePrecisionDegree);
            }
            // 真实值模式
            else
            {
                this.X = inputX;
                this.Y = inputY;
                this.Z = inputZ;
            }
        }

        /// <summary>
        /// 计算距离
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public double DistanceTo(HYPointXYZ input)
        {
            double res = 0.0;
            // This is the Euclidean 3D distance. A null input throws.
            res = System.Math.Pow(System.Math.Pow(input.X - this.X, 2) + System.Math.Pow(input.Y - this.Y, 2) + System.Math.Pow(input.Z - this.Z, 2), 0.5);
            return res;
        }

        /// <summary>
        /// 判断两个点是否足够相近
        /// </summary>
        /// <param name="input"></param>
        /// <param name="if2d">是否是判断平面距离</param>
        /// <param name="eps">差异</param>
        /// <returns></returns>
        public bool IfAlMostEqual(HYPointXYZ input, bool if2d = false, double eps = 1e-9)
        {
            // Null never matches, even when compared against another null.
            if (input == null)
            {
                return false;
            }
            if (if2d)
            {
                // The 2D mode ignores Z. With the default eps of 1e-9, rounded points compare
                // equal only when they hold the same 0.001 grid value.
                return ZalreNor.Math.MathUtility.IsEqual(this.X, input.X, eps) && ZalreNor.Math.MathUtility.IsEqual(this.Y, input.Y, eps);
            }
            return ZalreNor.Math.MathUtility.IsEqual(this.X, input.X, eps) && ZalreNor.Math.MathUtility.IsEqual(this.Y, input.Y, eps) && ZalreNor.Math.MathUtility.IsEqual(this.Z, input.Z, eps);
        }

    }
}
