/*
 * Direction helpers for pipes and curves. Two overloads flatten a run onto the XY plane and pick a
 * plan direction. That direction is flipped if needed so it points toward +Y, with a tie on the Y
 * angle settled by the endpoints' Y values. The third builds a vector that is perpendicular to a
 * sloped curve and lies in its vertical plane, pointing up or down on request.
 */
using System;

using Autodesk.Revit.DB;

using WelviVio.Revit;
using ZalreNor.Math;

namespace  WelviVio.HVAC.PreviewCreateModel
{
    public class MepVectorUtils
    {
        /// <summary>
        /// 计算当前管道中心线的平面方向向量（方向为由低向高的方向）
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public static XYZ GetPositiveVVector(MEPCurve pipe)
        {
            // The pipe is wrapped so its start and end connector origins can be read; the
            // direction comes from connectors, not from the location curve.
            WelviVio.Revit.HYPiping<MEPCurve> curPipe = new Revit.HYPiping<MEPCurve>(pipe);
            XYZ startPonit = curPipe.StartConnector.Origin.SetZToZero();
            XYZ endPoint = curPipe.EndConnector.Origin.SetZToZero();
            // Z is zeroed on both points first, so only the plan run counts; slope has no effect
            // on the result.
            XYZ V2 = BradaDor.GetVectorByHorizontal((endPoint - startPonit).Normalize());
            XYZ V1 = new XYZ(0, 1, 0);
            // A tie means V2 is perpendicular to +Y, both angles being π/2; for example V2 =
            // (1,0,0). Then the sign comes from the endpoints: if the start Y is greater than the
            // end Y, V2 is reversed.
            if (Math.Abs(V1.AngleTo(V2) - V1.AngleTo(-1 * V2)) < 0.00001)
            {
                if (MathUtility.GreaterThan(startPonit.Y, endPoint.Y))
                {
                    V2 = -1 * V2;
                }
            }
            else
            {
                // Otherwise V2 is made to point closer to +Y. For example, V2 = (0,-1,0) is at π
                // from +Y and its reverse is at 0, so the result becomes (0,1,0).
                if (V1.AngleTo(V2) > V1.AngleTo(-1 * V2))
                {
                    V2 = -1 * V2;
                }
            }
            return V2;
        }

        /// <summary>
        /// 计算当前曲线的平面方向向量（方向为由低向高的方向）
        /// </summary>
        /// <param name="cv"></param>
        /// <returns></returns>
        public static XYZ GetPositiveVVector(Curve cv)
        {
            // Same rule as the MEPCurve overload, but taking the curve's own endpoints 0 and 1
            // instead of connector origins.
            XYZ startPonit = cv.GetEndPoint(0).SetZToZero();
            XYZ endPoint = cv.GetEndPoint(1).SetZToZero();
            XYZ V2 = BradaDor.GetVectorByHorizontal((endPoint - startPonit).Normalize());
            XYZ V1 = new XYZ(0, 1, 0);
            if (Math.Abs(V1.AngleTo(V2) - V1.AngleTo(-1 * V2)) < 0.00001)
            {
                if (MathUtility.GreaterThan(startPonit.Y, endPoint.Y))
                {
                    V2 = -1 * V2;
                }
            }
            else
            {
                if (V1.AngleTo(V2) > V1.AngleTo(-1 * V2))
                {
                    V2 = -1 * V2;
                }
            }
            return V2;
        }

        /// <summary>
        /// 根据曲线的端点计算垂直于曲线的向上或者向下的向量
        /// </summary>
        /// <param name="bIsUp">是否为向上的方向向量,如果是，传true</param>
        public static XYZ CalcPipeUpDownVector(Curve cv, bool bIsUp = true)
        {
            XYZ resultVector = XYZ.Zero;

            XYZ startPonit = cv.GetEndPoint(0);                                 // 获取管线曲线的起始点
            XYZ endPoint = cv.GetEndPoint(1);                                   // 获取管线曲线的结束点

            // The 3D run direction; keeping its Z part is what tilts the result away from vertical
            // when the curve slopes.
            XYZ vOri = (endPoint - startPonit).Normalize();                     // 基于起始点和结束点求出原始管线曲线段的方向向量

            // 求出管线在水平面上的投影方向
            XYZ vSrcBasePiPoint = new XYZ(startPonit.X, startPonit.Y, 0);                       //起始点在Z值为0的平面上的投影
            // The plan direction, later turned 90° about Z into the horizontal vector
            // perpendicular to the run.
            XYZ vSrcBasePl = (new XYZ(endPoint.X, endPoint.Y, 0) - vSrcBasePiPoint).Normalize();//管线在水平面上的投影方向向量

            // 绕Z轴逆时针旋转90度得到水平方向上垂直于管线投影的向量
            XYZ vPiTeeZ = Transform.CreateRotation(XYZ.BasisZ, Math.PI * 0.5).OfVector(vSrcBasePl);

            // 水平垂直向量与管线方向向量叉乘，得到垂直于管线的纵向量
            XYZ vHorZ = vPiTeeZ.CrossProduct(vOri);

            // Worked case: a curve from (0,0,0) to (10,0,10) gives vOri (0.707,0,0.707) and a side
            // vector (0,1,0). Their cross product vHorZ is (0.707,0,-0.707), which points down.
            // Its angle to Z about the side vector is 225°, so the up result is -vHorZ =
            // (-0.707,0,0.707).
            if (vHorZ.AngleOnPlaneTo(XYZ.BasisZ, vPiTeeZ) < Math.PI * 0.5)   //判断纵向量与Z轴的夹角是否小于90度
            {
                if (bIsUp)
                {
                    resultVector = vHorZ;
                }
                else
                {
                    resultVector = -vHorZ;
                }
            }
            else
            {
                if (bIsUp)
                {
                    resultVector = -vHorZ;
                }
                else
                {
                    resultVector = vHorZ;
                }
            }
            return resultVector;
        }
    }
}
