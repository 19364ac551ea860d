/*
 * Provides static geometry helpers for Revit. Rotate turns a vector about an axis through the
 * origin by building an explicit rotation matrix. The two boundary readers take a Space or Room
 * and ask Revit for its boundary segment loops with default options. They then flatten every loop
 * into one list, handing each segment to UnifiedModified for either its curve or its element. None
 * of the methods keeps state, so they can be called in any order.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Architecture;
using System.Linq;
using Autodesk.Revit.UI;
using System.Windows.Forms;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit常用方法集
    /// </summary>
    public partial class BradaDor
    {
        /// <summary>
        /// 绕指定轴旋转向量,角度为弧度制
        /// </summary>
        /// <param name="vect"></param>
        /// <param name="axis"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static XYZ Rotate(XYZ vect, XYZ axis, double angle)
        {
            // The axis components are used as given, so axis must be a unit vector; a longer or
            // shorter axis scales the result instead of only turning it.
            double u = axis.X;
            double v = axis.Y;
            double w = axis.Z;

            // ExpressionA is the outer product of the axis with itself, which keeps the part of a
            // vector lying along the axis; ExpressionB is the cross-product matrix, so ExpressionB
            // times vect equals axis × vect; ExpressionC is the identity minus ExpressionA.
            double[,] ExpressionA = { { u * u, u * v, u * w }, { v * u, v * v, v * w }, { w * u, w * v, w * w } };
            // A Shell
            double[,] ExpressionB = { { 0, -w, v }, { w, 0, -u }, { -v, u, 0 } };
            // B Shell
            double[,] ExpressionC = { { 1 - ExpressionA[0, 0], -ExpressionA[0, 1], -ExpressionA[0, 2] },
                                        { -ExpressionA[1, 0],1 - ExpressionA[1, 1],-ExpressionA[1, 2] },
                                        { -ExpressionA[2, 0],-ExpressionA[2, 1],1 - ExpressionA[2, 2] } };
            // C Shell
            double[,] ExpressionD = {
                { ExpressionA[0, 0] + Math.Cos(angle) * ExpressionC[0, 0] + Math.Sin(angle) * ExpressionB[0, 0],
                    ExpressionA[0, 1] + Math.Cos(angle) * ExpressionC[0, 1] + Math.Sin(angle) * ExpressionB[0, 1],
                    ExpressionA[0, 2] + Math.Cos(angle) * ExpressionC[0, 2] + Math.Sin(angle) * ExpressionB[0, 2] },
                { ExpressionA[1, 0] + Math.Cos(angle) * ExpressionC[1, 0] + Math.Sin(angle) * ExpressionB[1, 0],
                    ExpressionA[1, 1] + Math.Cos(angle) * ExpressionC[1, 1] + Math.Sin(angle) * ExpressionB[1, 1],
                    ExpressionA[1, 2] + Math.Cos(angle) * ExpressionC[1, 2] + Math.Sin(angle) * ExpressionB[1, 2] },
                { ExpressionA[2, 0] + Math.Cos(angle) * ExpressionC[2, 0] + Math.Sin(angle) * ExpressionB[2, 0],
                    ExpressionA[2, 1] + Math.Cos(angle) * ExpressionC[2, 1] + Math.Sin(angle) * ExpressionB[2, 1],
                    ExpressionA[2, 2] + Math.Cos(angle) * ExpressionC[2, 2] + Math.Sin(angle) * ExpressionB[2, 2] }
            };
            // The roatation Matrix
            XYZ result = new XYZ(ExpressionD[ 0, 0] * vect.X + ExpressionD[ 0, 1] * vect.Y + ExpressionD[ 0, 2] * vect.Z,
                                 ExpressionD[ 1, 0] * vect.X + ExpressionD[ 1, 1] * vect.Y + ExpressionD[ 1, 2] * vect.Z,
                                 ExpressionD[ 2, 0] * vect.X + ExpressionD[ 2, 1] * vect.Y + ExpressionD[ 2, 2] * vect.Z);
            // ExpressionD is A + cos(angle)·C + sin(angle)·B. For example, axis (0,0,1), angle π/2
            // and vect (1,0,0) give an A that holds only a 1 at [2,2], a C of diag(1,1,0), and a B
            // with −1 at [0,1] and 1 at [1,0]. D then maps (1,0,0) to (0,1,0), a counterclockwise
            // quarter turn seen from +Z.
            return result;
        }
        /// <summary>
        /// 获取房间或空间的边界线
        /// </summary>
        /// <param name="spaceOrRoom"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<Curve> GetSpaceOrRoomBoundaryCurve(Element spaceOrRoom)
        {
            // Curves from every loop go into this one list, so which loop a curve came from, and
            // where one loop ends, is not kept.
            List<Curve> resultBuilder = new List<Curve>();
            var curveLoopList = default(IList<IList<BoundarySegment>>);
            //空间
            if (spaceOrRoom is Space)
            {
                curveLoopList = (spaceOrRoom as Space).GetBoundarySegments(new SpatialElementBoundaryOptions() { });
            }
            else if (spaceOrRoom is Room)
            {
                curveLoopList = (spaceOrRoom as Room).GetBoundarySegments(new SpatialElementBoundaryOptions() { });
            }
            else
            {
                // Any element other than a Space or Room, including null, returns null rather than
                // an empty list, so callers must check for null.
                return null;
            }
            foreach (IList<BoundarySegment> curveList in curveLoopList)
            {
                foreach (var item in curveList)
                {
                    // Null segments are skipped; each remaining segment adds exactly one curve, in
                    // loop order.
                    if (item != null)
                    {
                        var curve = UnifiedModified.GetBoundarySegmentCurve(item);
                        resultBuilder.Add(curve);
                    }
                }
            }
            return resultBuilder;
        }

        /// <summary>
        /// 获取房间或空间边界上的图元
        /// </summary>
        /// <param name="spaceOrRoom"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<Element> GetSpaceOrRoomBoundaryWall(Element spaceOrRoom)
        {
            List<Element> resultBuilder = new List<Element>();
            var curveLoopList = default(IList<IList<BoundarySegment>>);
            //获取空间
            if (spaceOrRoom is Space)
            {
                curveLoopList = (spaceOrRoom as Space).GetBoundarySegments(new SpatialElementBoundaryOptions() { });
            }
            else if (spaceOrRoom is Room)
            {
                curveLoopList = (spaceOrRoom as Room).GetBoundarySegments(new SpatialElementBoundaryOptions() { });
            }
            else
            {
                // Same rule as the curve reader: anything but a Space or Room, null included,
                // gives null.
                return null;
            }
            //获取所有boundry的图元ID
            var doc = spaceOrRoom.Document;
            foreach (IList<BoundarySegment> curveList in curveLoopList)
            {
                // Unlike the curve reader, there is no null check on segments here, and nothing
                // removes repeats; every segment adds one entry, so an element bordering several
                // segments may appear more than once.
                resultBuilder.AddRange(curveList.Select(d => UnifiedModified.GetBoundarySegmentElement(doc, d)));
            }
            return resultBuilder;
        }
    }
}
