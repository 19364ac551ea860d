/*
 * Builds the boundary of a square corner between two inputs as a profile over four points:
 * mainVec, startPoint1, otherPoint and endPoint1, all taken unchanged from
 * Utiltiy.GetFourPointWithAssitePoint. Only the returned midpoints depend on the helper's result
 * and on the two inputs' Width parameters. IfAngleCanUse accepts every input. A single instance is
 * created lazily and reused.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ValteNia
{
    public class RightAngleCornerCurveMaker : IMakeCornerCurves, ICheckAngle
    {
        
        static RightAngleCornerCurveMaker instance;

        RightAngleCornerCurveMaker()
        {
        }

        /// <summary>
        /// Creates the instance on the first call; later calls get the same object.
        /// </summary>
        public static RightAngleCornerCurveMaker GetRightAngleCornerCurveMake()
        {
            if (instance == null)
            {
                instance = new RightAngleCornerCurveMaker();
            }
            return instance;
        }

        public List<Curve> GetCornerBoundryCurves(ThreeInputDataPacker input, out XYZ startPoint_Mid, out XYZ endPoint_Mind)
        {
            List<Curve> cornerCurves = new List<Curve>();

            XYZ mainVec, otherPoint, startPoint1, endPoint1;
            // None of the four points is moved here. The branches below only choose which base
            // point pairs with startPoint1 and endPoint1 to form the midpoints.
            if (!Utiltiy.GetFourPointWithAssitePoint(input, out mainVec, out otherPoint, out startPoint1, out endPoint1))
            {
                startPoint_Mid = mainVec.Add(startPoint1).Divide(2);
                endPoint_Mind = mainVec.Add(endPoint1).Divide(2);
            }
            else
            {
                // Input 0 is wider, so its midpoint uses otherPoint while input 1's uses mainVec.
                // For example, otherPoint (0,2,0) and startPoint1 (4,2,0) give (2,2,0).
                if (input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] > input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
                {
                    startPoint_Mid = otherPoint.Add(startPoint1).Divide(2);
                    endPoint_Mind = mainVec.Add(endPoint1).Divide(2);
                }
                else
                {
                    if (input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] < input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
                    {
                        startPoint_Mid = mainVec.Add(startPoint1).Divide(2);
                        endPoint_Mind = otherPoint.Add(endPoint1).Divide(2);
                    }
                    else
                    {
                        // Equal widths in the helper's true case throw CornerMakerException.
                        throw new CornerMakerException(StaticRescource.StrDontWantIf);
                    }
                }
            }

            // The profile is built and checked whichever branch ran, and a crossing profile throws
            // instead of being returned.
            cornerCurves = Utiltiy.CreateFloorProfile(new List<XYZ>() { mainVec, startPoint1, otherPoint, endPoint1 });
            if (Utiltiy.IfIntersect(cornerCurves))
            {
                throw new CornerMakerException(StaticRescource.StrError_cornerLineIntersection);
            }
            return cornerCurves;
        }

        public bool IfAngleCanUse(ThreeInputDataPacker input)
        {
            return true;
        }
    }
}
