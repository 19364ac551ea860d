/*
 * Builds the boundary curves of a chamfered corner between the two inputs held in a
 * ThreeInputDataPacker. GetCornerBoundryCurves gets four base points from
 * Utiltiy.GetFourPointWithAssitePoint and curve lists from Utiltiy.GetCornerPoint. It moves points
 * along each input's direction by that input's Distance parameter, projects some of them onto the
 * second curve of each list, and joins six points into a profile. It also returns the midpoints of
 * the two chamfer edges through out parameters. One shared instance is created on first request
 * and reused.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ValteNia
{
    public class ChamferCornerCurveMaker : IMakeCornerCurves, ICheckAngle
    {

        /// <summary>
        /// Shared instance; it stays null until the first call to GetSingleChamferCornerCurveMaker.
        /// </summary>
        static ChamferCornerCurveMaker instance;
        /// <summary>
        /// Private, so instances come only through GetSingleChamferCornerCurveMaker.
        /// </summary>
        ChamferCornerCurveMaker()
        {
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static ChamferCornerCurveMaker GetSingleChamferCornerCurveMaker()
        {
            if (instance == null)
            {
                instance = new ChamferCornerCurveMaker();
            }
            return instance;
        }


        /// <summary>
        /// Returns the curves CreateFloorProfile builds over six points. It throws
        /// CornerMakerException when the helper returns true but the two Width parameters are
        /// equal, or when the curves intersect. Both out midpoints are set before any profile is
        /// built.
        /// </summary>
        public List<Curve> GetCornerBoundryCurves(ThreeInputDataPacker input, out XYZ startPoint_Mid, out XYZ endPoint_Mind)
        {
            List<Curve> cornerCurves = new List<Curve>();

            List<Curve> curvesOfDutObj1;
            List<Curve> curvesOfDuctObj2;
            // Only the two curve lists are used here. Element [1] of each list is the curve that
            // edge points are projected onto, so each list needs at least two curves.
            Utiltiy.GetCornerPoint(input.GetTwoInputData(0), input.GetTwoInputData(1), out curvesOfDutObj1, out curvesOfDuctObj2);



            XYZ mainVec, otherPoint, endPoint4, endPoint2, startPoint3, startPoint4, startPoint1, endPoint1;
            
            // When the helper returns false, its startPoint3 and endPoint1 are discarded and
            // rebuilt from projections. When it returns true, the wider input's helper point
            // becomes the base for that input's offset.
            if (!Utiltiy.GetFourPointWithAssitePoint(input, out mainVec, out otherPoint, out startPoint3, out endPoint1))
            {
                // Each offset point is the base plus GetToward(direction) times Distance. For
                // example, base (3,2,0), toward (1,0,0) and Distance 0.5 give (3.5,2,0).
                startPoint4 = mainVec.Add(Utiltiy.GetToward(input.GetDriection(0)).Multiply(input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Distance]));
                endPoint4 = mainVec.Add(Utiltiy.GetToward(input.GetDriection(1)).Multiply(input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Distance]));
                startPoint1 = otherPoint.Add(Utiltiy.GetToward(input.GetDriection(0)).Multiply(input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Distance]));
                endPoint2 = otherPoint.Add(Utiltiy.GetToward(input.GetDriection(1)).Multiply(input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Distance]));
                // The projection gives the point on curve [1] of input 0 closest to startPoint4,
                // the far end of that chamfer edge.
                startPoint3 = curvesOfDutObj1[1].Project(startPoint4).XYZPoint;
                endPoint1 = curvesOfDuctObj2[1].Project(endPoint4).XYZPoint;
            }
            else
            {
                // Input 0 is wider: its offset starts from the helper's startPoint3 instead of
                // mainVec. Input 1 still offsets from mainVec, as in the false case.
                if (input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] > input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
                {
                    // startPoint4 must read the helper's startPoint3 before the next line
                    // overwrites it with the projection.
                    startPoint4 = startPoint3.Add(Utiltiy.GetToward(input.GetDriection(0)).Multiply(input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Distance]));
                    startPoint3 = curvesOfDutObj1[1].Project(startPoint4).XYZPoint;
                    endPoint4 = mainVec.Add(Utiltiy.GetToward(input.GetDriection(1)).Multiply(input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Distance]));
                    endPoint1 = curvesOfDuctObj2[1].Project(endPoint4).XYZPoint;
                    startPoint1 = otherPoint.Add(Utiltiy.GetToward(input.GetDriection(0)).Multiply(input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Distance]));
                    endPoint2 = otherPoint.Add(Utiltiy.GetToward(input.GetDriection(1)).Multiply(input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Distance]));
                }
                else
                {
                    // Mirror case for a wider input 1: endPoint4 starts from the helper's
                    // endPoint1, which is read before the next line replaces it.
                    if (input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] < input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
                    {
                        endPoint4 = endPoint1.Add(Utiltiy.GetToward(input.GetDriection(1)).Multiply(input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Distance]));
                        endPoint1 = curvesOfDuctObj2[1].Project(endPoint4).XYZPoint;
                        startPoint4 = mainVec.Add(Utiltiy.GetToward(input.GetDriection(0)).Multiply(input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Distance]));
                        startPoint3 = curvesOfDutObj1[1].Project(startPoint4).XYZPoint;
                        startPoint1 = otherPoint.Add(Utiltiy.GetToward(input.GetDriection(0)).Multiply(input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Distance]));
                        endPoint2 = otherPoint.Add(Utiltiy.GetToward(input.GetDriection(1)).Multiply(input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Distance]));
                    }
                    else
                    {
                        // Equal widths in the helper's true case are not handled and stop the
                        // build.
                        throw new CornerMakerException(StaticRescource.StrDontWantIf);
                    }
                }
            }

            // Each midpoint averages the two ends of a chamfer edge; for example, (0,0,0) and
            // (2,4,0) give (1,2,0).
            startPoint_Mid = startPoint4.Add(startPoint3).Divide(2);
            endPoint_Mind = endPoint4.Add(endPoint1).Divide(2);
            // The point order sets the order of the curves: input 0's chamfer edge, then the side
            // through the offsets of otherPoint, then input 1's chamfer edge.
            cornerCurves = Utiltiy.CreateFloorProfile(new List<XYZ>() { startPoint4, startPoint3, startPoint1, endPoint2, endPoint1, endPoint4 });
            // A profile flagged by IfIntersect is rejected with a CornerMakerException rather than
            // returned.
            if (Utiltiy.IfIntersect(cornerCurves))
            {
                throw new CornerMakerException(StaticRescource.StrError_cornerLineIntersection);
            }

            return cornerCurves;
        }

        public bool IfAngleCanUse(ThreeInputDataPacker input)
        {
            throw new NotSupportedException();
        }
        
    }
}
