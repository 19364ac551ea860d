using System;

namespace ZalreNor.Math
{
    /// <summary>
    /// Comparisons treat values within eps of each other as equal, so LessThan and GreaterThan are
    /// strict by more than eps, and the OrEqual forms are their negations.
    /// </summary>
    public  static class MathUtility
    {
        /// <summary>
        /// double类型的精度
        /// </summary>
        public const double _epsDouble = 1e-9;

        /// <summary>
        /// 角度的精度
        /// </summary>
        public const double _epsAngle = 1e-4;

        /// <summary>
        /// 根据输入数据返回精度
        /// </summary>
        /// <param name="nDegree">保留的有效位数</param>
        /// <returns></returns>
        public static double GetPrecision(int nDegree)
        {
            // nDegree = 3 gives 0.001, which is the spacing that HYPointXYZ rounds to by default.
            // Negative nDegree gives values greater than 1.
            return 1.0 / System.Math.Pow(10.0, nDegree);
        }

        /// <summary>
        /// val1 小于 val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool LessThan(this double val1, double val2)
        {
            // The difference must be below -eps, so two values that are 1e-10 apart are not
            // counted as less-than.
            return val1 - val2 < -_epsDouble;  // approximately negative value
        }

        /// <summary>
        /// val1 小于 val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool LessThan(this double val1, double val2, double eps)
        {
            return val1 - val2 < -eps;  // approximately negative value
        }

        /// <summary>
        /// val1 大于 val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool GreaterThan(this double val1, double val2)
        {
            return val1 - val2 > _epsDouble;  // approximately positive value
        }

        /// <summary>
        /// val1 大于 val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool GreaterThan(this double val1, double val2, double eps)
        {
            return val1 - val2 > eps;  // approximately positive value
        }

        /// <summary>
        /// val1 等于 val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool IsEqual(this double val1, double val2)
        {
            // Equal means neither value is less than the other by more than eps, so a difference
            // of exactly eps still counts as equal.
            return !LessThan(val1, val2) && !LessThan(val2, val1);
        }

        /// <summary>
        /// val1 等于 val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool IsEqual(this double val1, double val2, double eps)
        {
            return !LessThan(val1, val2, eps) && !LessThan(val2, val1, eps);
        }

        /// <summary>
        /// val1 小于等于 val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool Lessthan_Or_Equal(this double val1, double val2)
        {
            return !GreaterThan(val1, val2);
        }

        /// <summary>
        /// val1 小于等于 val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool Lessthan_Or_Equal(this double val1, double val2, double eps)
        {
            return !GreaterThan(val1, val2, eps);
        }

        /// <summary>
        /// val1 大于等于 val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool Greaterthan_Or_Equal(this double val1, double val2)
        {
            return !LessThan(val1, val2);
        }

        /// <summary>
        /// val1 大于等于 val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool Greaterthan_Or_Equal(this double val1, double val2, double eps)
        {
            return !LessThan(val1, val2, eps);
        }
        /// <summary>
        /// [0,2PI)
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static double formatAngle(double angle)
        {
            // The cast truncates toward zero, so nl is negative for negative angles, and dR can be
            // left in (-2PI, 0).
            int nl = (int)(angle / System.Math.PI / 2.0);
            // For example, an angle of 7.0 gives nl = 1 and dR of about 0.7168. An angle of -1.0
            // gives nl = 0 and dR = -1.0.
            double dR = angle - nl * (2.0 * System.Math.PI);
            if (dR < 0)
            {
                // This lifts the negative remainders into the range, so -1.0 becomes about 5.2832.
                dR += 2.0 * System.Math.PI;
            }
            return dR;
        }

        /// <summary>
        /// 计算两个航向角之间的夹角[0,2PI)
        /// </summary>
        /// <param name="dSAngle"></param>
        /// <param name="dEAngle"></param>
        /// <param name="range2PI"></param>
        /// <returns></returns>
        public static double BetweenTheAngles(double dSAngle, double dEAngle, bool range2PI)
        {
            dSAngle = formatAngle(dSAngle);
            dEAngle = formatAngle(dEAngle);
            // Headings within 1e-5 radians are treated as identical. This tolerance is wider than
            // _epsDouble and narrower than _epsAngle.
            if (System.Math.Abs(dEAngle - dSAngle) < 1e-5)
            {
                return 0.0;
            }
            // Without range2PI the result is signed and lies in (-2PI, 2PI). With it, the sweep
            // runs counter-clockwise from start to end, so 350° to 10° gives 20° rather than
            // -340°.
            if (range2PI && dEAngle < dSAngle)
            {
                dEAngle += 2.0 * System.Math.PI;
            }
            return dEAngle - dSAngle;
        }

        /// <summary>
        /// 判断两个弧度值是否相等（进行适当的优化）
        /// </summary>
        /// <param name="angle1"></param>
        /// <param name="angle2"></param>
        /// <returns></returns>
        public static bool IsEqualAngles(double angle1, double angle2)
        {
            // 差异不大或者相差2PI
            if (MathUtility.IsEqual(angle1, angle2, _epsAngle))
                return true;
            else if (MathUtility.IsEqual(System.Math.Abs(angle1 - angle2), (2.0 * System.Math.PI), _epsAngle))
                return true;
            // Differences of 4PI or more are not treated as equal, because only a single 2PI wrap
            // is checked.
            return false;
        }

        /// <summary>
        /// 计算多边形面积
        /// </summary>
        /// <param name="count">多边形边数</param>
        /// <param name="X">X数组：X的长度=count</param>
        /// <param name="Y">Y数组：Y的长度=count</param>
        /// <returns></returns>
        public static double AoArea(int count, double[] X, double[] Y)
        {
            // 根据格林公式确定多边形面积
            if (count < 3)
                return 0.0;

            // This is the shoelace sum written as Y[i]*(X[i-1]-X[i+1]) with wrap-around. The i = 0
            // term is handled separately because it needs X[count-1].
            double area = Y[0] * (X[count - 1] - X[1]);
            // The result is signed: it is positive for counter-clockwise order and negative for
            // clockwise. For the unit square (0,0),(1,0),(1,1),(0,1) it gives +1.
            for (int i = 1; i < count; i++)
                area += Y[i] * (X[i - 1] - X[(i + 1) % count]);

            return area / 2.0;
        }

        /// <summary>
        /// 已知三角形的三边，计算三角形的面积
        /// </summary>
        /// <param name="edgeALength"></param>
        /// <param name="edgeBLength"></param>
        /// <param name="edgeCLength"></param>
        /// <returns></returns>
        public static double TriangleArea(double edgeALength, double edgeBLength, double edgeCLength)
        {
            // This is Heron's formula. For the 3-4-5 triangle p = 6, and the area is sqrt(6*3*2*1)
            // = 6.
            var pHalfP = (edgeALength + edgeBLength + edgeCLength) / 2.0;
            // Side lengths that violate the triangle inequality make the product negative, so Sqrt
            // returns NaN.
            return System.Math.Sqrt(pHalfP * (pHalfP - edgeALength) * (pHalfP - edgeBLength) * (pHalfP - edgeCLength));
        }

        /// <summary>
        /// 判断是否是奇数
        /// </summary>
        /// <param name="nSource"></param>
        /// <returns></returns>
        public static bool IsOdd(int nSource)
        {
            bool res = false;
            // Integer division truncates toward zero, so -3/2*2 = -2 ≠ -3, and negative odd
            // numbers are also reported as odd.
            if (((nSource / 2) * 2) == nSource)
                res = false;
            else
                res = true;
            return res;
        }
    }
}
