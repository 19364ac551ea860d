/*
 * Represents a three-component point or vector whose fields are set only in the constructors, and
 * every operator returns a new KeyPoint. The arithmetic operators act on X, Y and Z, while
 * DistanceTo, GetLength and Normalize work in the XY plane only and ignore Z. AngleOnPlaneTo takes
 * the plan angle from the XY dot product and uses a 3D cross product against a normal to pick the
 * side, giving a value from 0 up to 2PI. Equality is checked per component through
 * Geometry.IsEqual.
 */
using NorvaDor;
using System;

namespace AlnoVia.Utils
{
    public class KeyPoint
    {
        double xCoord;
        double yCoord;
        double zCoord;

        /// <summary>
        /// Copies the three coordinates from pt; a null pt throws NullReferenceException.
        /// </summary>
        public KeyPoint(KeyPoint pt)
        {
            xCoord = pt.xCoord;
            yCoord = pt.yCoord;
            zCoord = pt.zCoord;
        }

        public KeyPoint(double x, double y, double z)
        {
            xCoord = x;
            yCoord = y;
            zCoord = z;
        }

        public static KeyPoint operator -(KeyPoint source)
        {
            return new KeyPoint(-source.X, -source.Y, -source.Z);
        }


        public static KeyPoint operator -(KeyPoint left, KeyPoint right)
        {
            return new KeyPoint(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
        }

        public static KeyPoint operator *(double value, KeyPoint right)
        {
            return new KeyPoint(right.X * value, right.Y * value, right.Z * value);
        }

        public static KeyPoint operator *(KeyPoint left, double value)
        {
            return new KeyPoint(left.X * value, left.Y * value, left.Z * value);
        }

        /// <summary>
        /// There is no zero check: dividing by 0 follows double rules, so nonzero components become
        /// infinities and zero components NaN.
        /// </summary>
        public static KeyPoint operator /(KeyPoint left, double value)
        {
            return new KeyPoint(left.X / value, left.Y / value, left.Z / value);
        }
        public static KeyPoint operator +(KeyPoint left, KeyPoint right)
        {
            return new KeyPoint(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        }

        public double X => xCoord;
        public double Y => yCoord;
        public double Z => zCoord;


        #region 实例方法
        /// <summary>
        /// 该矢量向量到right的夹角(假定两向量共平面)
        /// </summary>
        /// <param name="right"></param>
        /// <param name="normal"></param>
        /// <returns></returns>
        /// <remarks> 结果范围(0,2PI) </remarks>
        public double AngleOnPlaneTo(KeyPoint right, KeyPoint normal)
        {
            //cos(a)=a.b/|a|*|b|
            //内积
            double CrossValue = X * right.X + Y * right.Y;
            double lenth1 = Math.Sqrt(Math.Pow(this.X, 2) + Math.Pow(Y, 2));
            double lenth2 = Math.Sqrt(Math.Pow(right.X, 2) + Math.Pow(right.Y, 2));
            // Acos returns 0 to PI; a zero-length X-Y part in either vector makes the ratio, and
            // so the angle, NaN.
            double angle = Math.Acos(CrossValue / (lenth1 * lenth2));
            // The side follows the sign of the cross product projected on normal; for (1,0) against
            // (0,1) with normal (0,0,1) it is positive, so the angle stays PI/2.
            double side = (Y * right.Z - Z * right.Y) * normal.X + (Z * right.X - X * right.Z) * normal.Y + (X * right.Y - Y * right.X) * normal.Z;
            // A negative side turns the angle into its complement to 2PI: (1,0) to (0,-1) with
            // normal (0,0,1) gives side -1, so PI/2 becomes 3PI/2.
            if (Geometry.LessThan(side, 0))
                angle = Math.PI * 2 - angle;
            return angle;
        }

        /// <summary>
        /// 和source之间的平面距离
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public double DistanceTo(KeyPoint source)
        {
            // Z is ignored: from (0,0,0) to (3,4,10) gives 5.
            return Math.Sqrt(Math.Pow(X - source.X, 2.0) + Math.Pow(Y - source.Y, 2.0));
        }

        /// <summary>
        /// 求平面长度
        /// </summary>
        /// <returns></returns>
        public double GetLength()
        {
            return Math.Sqrt(Math.Pow(X, 2.0) + Math.Pow(Y, 2.0));
        }
        /// <summary>
        /// 点和source的x，y，z值是否相等
        /// </summary>
        public bool IsAlmostEqualTo(KeyPoint source)
        {
            // All three components must match under Geometry.IsEqual's own tolerance; any one
            // differing returns false.
            if (Geometry.IsEqual(X, source.X) &&
                Geometry.IsEqual(Y, source.Y)&&
                Geometry.IsEqual(Z, source.Z))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 点和source的x，y，z值是否相等
        /// </summary>
        public bool IsAlmostEqualTo(KeyPoint source,double tolerance)
        {
            if (Geometry.IsEqual(X, source.X,tolerance) &&
                Geometry.IsEqual(Y, source.Y, tolerance) &&
                Geometry.IsEqual(Z, source.Z, tolerance))
                return true;
            else
                return false;
        }
        /// <summary>
        /// 单位化并返回它
        /// </summary>
        /// <returns></returns>
        public KeyPoint Normalize()
        {
            // The length comes from X and Y only, and Z is set to 0: (3,4,7) becomes (0.6,0.8,0);
            // a zero-length X-Y part yields NaN components.
            double length =GetLength();
            double newX = X / length;
            double newY = Y / length;
            return new KeyPoint(newX,newY,0);
        }
#endregion
    }
}
