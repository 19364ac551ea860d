/*
 * Builds a corner boundary cut by a chamfer on one side, as a profile over five points that passes
 * through otherPoint on the other side. GetCornerBoundryCurves gets base points from
 * Utiltiy.GetFourPointWithAssitePoint and curve lists from Utiltiy.GetCornerPoint. It offsets
 * points along each input's direction by that input's Distance parameter, then projects those
 * offsets onto the second curve of each list to find the chamfer's other ends. It also returns the
 * midpoints of the two chamfer edges. One instance is created on first request and reused.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ValteNia
{
    public class SingleChamferCornerCurveMaker: IMakeCornerCurves,ICheckAngle
    {

        static SingleChamferCornerCurveMaker instance;
        SingleChamferCornerCurveMaker()
        {
        }

        /// <summary>
        /// Returns the same lazily created instance on every call.
        /// </summary>
        public static SingleChamferCornerCurveMaker GetSingleChamferCornerCurveMaker()
        {
            if (instance == null)
            {
                instance = new SingleChamferCornerCurveMaker();
            }
            return instance;
        }

        public List<Curve> GetCornerBoundryCurves(ThreeInputDataPacker input, out XYZ startPoint_Mid, out XYZ endPoint_Mind)
        {
            List<Curve> cornerCurves = new List<Curve>();

            List<Curve> curvesOfDutObj1;
            List<Curve> curvesOfDuctObj2;
            // Element [1] of each list is the projection target below, so both lists need at least
            // two curves.
            Utiltiy.GetCornerPoint(input.GetTwoInputData(0), input.GetTwoInputData(1), out curvesOfDutObj1, out curvesOfDuctObj2);


            XYZ mainVec, otherPoint, startPoint3, startPoint4, startPoint1, endPoint1;
            
            // In the false case, the helper's startPoint1 and endPoint1 are replaced by
            // projections of the offsets from mainVec. In the true case, the wider input's offset
            // starts from the helper's point for that input instead of mainVec.
            if (!Utiltiy.GetFourPointWithAssitePoint(input, out mainVec, out otherPoint, out startPoint1, out endPoint1))
            {
                // startPoint3 moves along input 0's direction and startPoint4 along input 1's,
                // each by that input's Distance. For example, mainVec (1,1,0), toward (0,1,0) and
                // Distance 2 give (1,3,0).
                startPoint3 = mainVec.Add(Utiltiy.GetToward(input.GetDriection(0)).Multiply(input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Distance]));
                startPoint4 = mainVec.Add(Utiltiy.GetToward(input.GetDriection(1)).Multiply(input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Distance]));
                startPoint1 = curvesOfDutObj1[1].Project(startPoint3).XYZPoint;
                endPoint1 = curvesOfDuctObj2[1].Project(startPoint4).XYZPoint;
            }
            else
            {
                if (input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] > input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
                {
                    // startPoint3 reads the helper's startPoint1 before the next line overwrites
                    // it with the projection.
                    startPoint3 = startPoint1.Add(Utiltiy.GetToward(input.GetDriection(0)).Multiply(input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Distance]));
                    startPoint1 = curvesOfDutObj1[1].Project(startPoint3).XYZPoint;
                    startPoint4 = mainVec.Add(Utiltiy.GetToward(input.GetDriection(1)).Multiply(input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Distance]));
                    endPoint1 = curvesOfDuctObj2[1].Project(startPoint4).XYZPoint;

                }
                else
                {
                    if (input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] < input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
                    {
                        // Mirror of the case above for a wider input 1; endPoint1 is read before
                        // it is replaced.
                        startPoint4 = endPoint1.Add(Utiltiy.GetToward(input.GetDriection(1)).Multiply(input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Distance]));
                        endPoint1 = curvesOfDuctObj2[1].Project(startPoint4).XYZPoint;
                        startPoint3 = mainVec.Add(Utiltiy.GetToward(input.GetDriection(0)).Multiply(input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Distance]));
                        startPoint1 = curvesOfDutObj1[1].Project(startPoint3).XYZPoint;
                    }
                    else
                    {
                        // Equal widths in the helper's true case are not handled and throw.
                        throw new CornerMakerException(StaticRescource.StrDontWantIf);
                    }
                }
            }

            // Midpoints of the chamfer edges startPoint3 to startPoint1 and startPoint4 to
            // endPoint1.
            startPoint_Mid = startPoint3.Add(startPoint1).Divide(2);
            endPoint_Mind = startPoint4.Add(endPoint1).Divide(2);
            // Unlike the six-point chamfer, the side through otherPoint uses that point itself
            // with no offsets, so only one side of the corner is cut.
            cornerCurves = Utiltiy.CreateFloorProfile(new List<XYZ>() { startPoint3, startPoint1, otherPoint, endPoint1, startPoint4 });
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
