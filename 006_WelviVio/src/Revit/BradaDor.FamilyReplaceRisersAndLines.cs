/*
 * Static helpers for Revit MEP editing that work on a Document and its elements: they swap one
 * family instance for another at the old instance's point, place and rotate new instances, test
 * whether a pipe, duct, cable tray or conduit runs vertically by comparing its curve endpoints,
 * and move one pipe into line with another. The riser tests decide which branch PipeAlignment
 * takes, and the endpoint, connector and slope helpers rebuild element curves from computed
 * points. The methods that create, delete, move or reshape elements edit the model directly, so
 * they must run inside an open Revit transaction. None of these methods reads or writes a field.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.Revit.RevitExtension;
using Autodesk.Revit.UI;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;

namespace WelviVio.Revit
{
    public partial class BradaDor
    {

        #region 互换族实例
        /// <summary>
        /// 互换族实例
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FamilyInstanceReplace(Document doc, FamilyInstance oldFamilyInstance, FamilyInstance newFamilyInstance)
        {

            // Holds the old instance's host, or stays null for an unhosted instance; the
            // delete-and-recreate paths below read it after the old element is gone.
            Element hostElement = null;

            if (oldFamilyInstance.Host != null)
            {


                hostElement = oldFamilyInstance.Host;
            }

            // The point is read before any deletion, because the old element can no longer be
            // queried once deleted. Only point-based instances work here: for any other Location
            // the as-cast yields null and reading Point throws.
            XYZ xyz = (oldFamilyInstance.Location as LocationPoint).Point;



            // When both families share a category, the method first tries to change the type of
            // the existing element, which keeps the old element itself instead of making a new
            // one.
            if (oldFamilyInstance.Symbol.Family.Category == newFamilyInstance.Symbol.Family.Category)
            {
                try
                {
                    // Revit throws if the new symbol cannot be applied to this instance, and that
                    // exception sends control to the delete-and-recreate fallback in the catch
                    // block.
                    oldFamilyInstance.Symbol = newFamilyInstance.Symbol;
                }
                catch
                {
                    // This guard runs before deletion so that nothing is removed when a hosted
                    // replacement would have no host to go on.
                    if (newFamilyInstance.Host != null && hostElement == null)
                        return;
                    doc.DeleteElement(oldFamilyInstance);
                    // Placement follows this call because Revit refuses to place instances of a
                    // symbol that is not active.
                    UnifiedModified.ActivateFamilySymbol(newFamilyInstance.Symbol);
                    // The replacement copies whether the new instance is hosted. If it is hosted
                    // but the old one had no host, the old instance is kept, as returned above.
                    if (newFamilyInstance.Host == null)
                    {
                        // Only the saved point is passed, so the old instance's rotation and any
                        // instance parameter values are not carried over to the new element.
                        doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    }
                    else
                    {
                        // The guard before deletion already returned when a hosted replacement had
                        // no host, so this check always passes when reached.
                        if (hostElement != null)
                            doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, hostElement, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    }

                }

            }
            else
            {
                // Different categories skip the in-place type change and go straight to
                // delete-and-recreate, under the same host guard.
                if (newFamilyInstance.Host != null && hostElement == null)
                    return;
                doc.DeleteElement(oldFamilyInstance);

                UnifiedModified.ActivateFamilySymbol(newFamilyInstance.Symbol);
                if (newFamilyInstance.Host == null)
                {
                    doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                }
                else
                {
                    if (hostElement != null)
                        doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, hostElement, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                }

            }
            // Regenerating leaves the new or changed instance with up-to-date geometry for
            // whatever the caller does next.
            doc.Regenerate();

        }




        /// <summary>
        /// Unlike FamilyInstanceReplace, this variant never changes the type in place; it always
        /// deletes and recreates once the conditions below hold, and the bool argument is not read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FamilyInstanceReplaces(Document doc, FamilyInstance oldFamilyInstance, FamilyInstance newFamilyInstance, bool istrue)
        {



            Element hostElement = null;

            if (oldFamilyInstance.Host != null)
            {


                hostElement = oldFamilyInstance.Host;
            }

            // Both instances must be point-based, since both Location values are cast to
            // LocationPoint.
            XYZ xyz = (oldFamilyInstance.Location as LocationPoint).Point;
            // The new instance's point is used only in the comparison below; the replacement is
            // placed at the old point.
            XYZ newxyz = (newFamilyInstance.Location as LocationPoint).Point;

            #region 族替换
            // Nothing happens unless the families differ by name, the two instances sit at
            // different points, and a host is available when the new instance is hosted. If any
            // condition fails, the old instance is kept and the method returns.
            if (oldFamilyInstance.Symbol.Family.Name != newFamilyInstance.Symbol.Family.Name && !xyz.IsAlmostEqualTo(newxyz)
                && (newFamilyInstance.Host == null || hostElement != null))
            {
                doc.DeleteElement(oldFamilyInstance);
            }
            else
            {
                return;
            }
            #endregion

            UnifiedModified.ActivateFamilySymbol(newFamilyInstance.Symbol);
            if (newFamilyInstance.Host == null)
            {
                // The replacement is placed at the old instance's point, so the new instance given
                // as a template stays where it is.
                doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            }
            else
            {
                if (hostElement != null)
                    doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, hostElement, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            }

            doc.Regenerate();

        }
        #endregion




        #region 获取一个一端与其他管线连着另一端为垂直的线
        /// <summary>
        /// 获取一个一端与其他管线连着另一端为垂直的线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe getNewPipe(Pipe pipe, XYZ xyz, Document doc)
        {
            // The LocationCurve is kept so that assigning its Curve reshapes the pipe in place;
            // the same object is returned. A pipe whose curve is not a Line gets a null line here
            // and fails on the next call.
            LocationCurve lc = pipe.Location as LocationCurve;

            Line line = (pipe.Location as LocationCurve).Curve as Line;

            XYZ startPoint = line.GetHYEndPoint(0);

            XYZ endPoint = line.GetHYEndPoint(1);

            // The endpoint nearer to xyz is replaced and the farther one stays fixed, with the new
            // line starting at the fixed end. Example: start (0,0,0), end (10,0,0), xyz (2,0,5);
            // start is about 5.39 away and end about 9.43, so the pipe becomes (10,0,0) to
            // (2,0,5).
            if (startPoint.DistanceTo(xyz) < endPoint.DistanceTo(xyz))
            {
                Line l = doc.CreatObmeMex(endPoint, xyz);

                lc.Curve = l;
            }
            else if (startPoint.DistanceTo(xyz) > endPoint.DistanceTo(xyz))
            {
                Line l = doc.CreatObmeMex(startPoint, xyz);

                lc.Curve = l;
            }

            return pipe;
        }
        #endregion


        #region 放置族实例
        /// <summary>
        /// 放置族实例
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FamilyInstance LayFamilySymbol(Document doc, XYZ xyz, FamilySymbol familySymbol, double angle)
        {

            FamilyInstance newFamilyInstance = null;

            // The symbol goes through ActivateFamilySymbol first because Revit will not place an
            // inactive symbol.
            UnifiedModified.ActivateFamilySymbol(familySymbol);

            newFamilyInstance = doc.Create.NewFamilyInstance(xyz, familySymbol, StructuralType.NonStructural);

            // Regenerate runs before RotateElem so that the new instance's location is computed
            // when it is rotated; angle is passed to RotateElem unchanged.
            doc.Regenerate();

            HYRotateFamilyInstance HYRotateFamilyInstance = new HYRotateFamilyInstance();
            HYRotateFamilyInstance.RotateElem(doc, newFamilyInstance, angle);

            return newFamilyInstance;
        }

        /// <summary>
        /// Same as the overload above, except the instance is placed with the given level as its
        /// reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FamilyInstance LayFamilySymbol(Document doc, XYZ xyz, FamilySymbol familySymbol, Level level, double angle)
        {

            FamilyInstance newFamilyInstance = null;

            UnifiedModified.ActivateFamilySymbol(familySymbol);

            newFamilyInstance = doc.Create.NewFamilyInstance(xyz, familySymbol, level, StructuralType.NonStructural);

            doc.Regenerate();

            HYRotateFamilyInstance HYRotateFamilyInstance = new HYRotateFamilyInstance();
            HYRotateFamilyInstance.RotateElem(doc, newFamilyInstance, angle);

            return newFamilyInstance;
        }
        #endregion

        #region 判断管线是否为立管
        /// <summary>
        /// 判断管线是否为立管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool isRiserPiping(Element pipe1)
        {
            // Unlike the type-specific tests below, this one accepts any element, returns false
            // for anything without a LocationCurve, and allows ten times more drift in X and Y.
            bool isRiser = false;
            //如果是立管
            if (pipe1.Location is LocationCurve)
            {
                XYZ startPoint = (pipe1.Location as LocationCurve).Curve.GetHYEndPoint(0);
                XYZ endPoint = (pipe1.Location as LocationCurve).Curve.GetHYEndPoint(1);
                // A riser must keep its plan position while rising. Example: start (1,2,0), end
                // (1.0005,2,3): the X drift 0.0005 is below 0.001 and the rise 3 exceeds 0.015, so
                // this returns true, while isRiserPipe with its 0.0001 limit returns false for the
                // same pipe. Sloped pipes and pipes whose rise is 0.015 or less return false.
                if (Math.Abs(startPoint.X - endPoint.X) < 0.001 && Math.Abs(startPoint.Y - endPoint.Y) < 0.001 && Math.Abs(startPoint.Z - endPoint.Z) > 0.015)
                {
                    isRiser = true;
                }
            }
            return isRiser;
        }

        /// <summary>
        /// 判断管线是否为立管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool isRiserPipe(Pipe pipe1)
        {
            bool isRiser = false;
            //如果是立管
            XYZ startPoint = (pipe1.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPoint = (pipe1.Location as LocationCurve).Curve.GetHYEndPoint(1);
            if (Math.Abs(startPoint.X - endPoint.X) < 0.0001 && Math.Abs(startPoint.Y - endPoint.Y) < 0.0001 && Math.Abs(startPoint.Z - endPoint.Z) > 0.015)
            {
                isRiser = true;
            }

            return isRiser;
        }
        #endregion

        #region 判断线缆桥架是否为立管
        /// <summary>
        /// 判断线缆桥架是否为立管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool isRiserCableTray(CableTray cableTray)
        {
            bool isRiser = false;
            //如果是立管
            XYZ startPoint = (cableTray.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPoint = (cableTray.Location as LocationCurve).Curve.GetHYEndPoint(1);
            // Same endpoint test and tolerances as isRiserPipe, applied to the cable tray's curve.
            if (Math.Abs(startPoint.X - endPoint.X) < 0.0001 && Math.Abs(startPoint.Y - endPoint.Y) < 0.0001 && Math.Abs(startPoint.Z - endPoint.Z) > 0.015)
            {
                isRiser = true;
            }

            return isRiser;
        }

        /// <summary>
        /// 判断线缆中导管是否为立管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool isRiserConduit(Conduit conduit)
        {
            bool isRiser = false;
            //如果是立管
            XYZ startPoint = (conduit.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPoint = (conduit.Location as LocationCurve).Curve.GetHYEndPoint(1);
            // Same endpoint test and tolerances as isRiserPipe, applied to the conduit's curve.
            if (Math.Abs(startPoint.X - endPoint.X) < 0.0001 && Math.Abs(startPoint.Y - endPoint.Y) < 0.0001 && Math.Abs(startPoint.Z - endPoint.Z) > 0.015)
            {
                isRiser = true;
            }

            return isRiser;
        }
        #endregion

        #region 判断风管和线缆桥架是否为立管
        /// <summary>
        /// 判断风管是否为立风管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRiserDuct(Duct duct)
        {
            bool isRiser = false;
            //如果是立管
            XYZ startPoint = (duct.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPoint = (duct.Location as LocationCurve).Curve.GetHYEndPoint(1);
            // Same endpoint test and tolerances as isRiserPipe, applied to the duct's curve.
            if (Math.Abs(startPoint.X - endPoint.X) < 0.0001 && Math.Abs(startPoint.Y - endPoint.Y) < 0.0001 && Math.Abs(startPoint.Z - endPoint.Z) > 0.015)
            {
                isRiser = true;
            }

            return isRiser;
        }

        /// <summary>
        /// 判断线缆桥架是否为立管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRiserCableTray(CableTray cableTray)
        {
            bool isRiser = false;
            //如果是立管
            XYZ startPoint = (cableTray.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPoint = (cableTray.Location as LocationCurve).Curve.GetHYEndPoint(1);
            // Gives the same result as isRiserCableTray for every tray; both names can be used.
            if (Math.Abs(startPoint.X - endPoint.X) < 0.0001 && Math.Abs(startPoint.Y - endPoint.Y) < 0.0001 && Math.Abs(startPoint.Z - endPoint.Z) > 0.015)
            {
                isRiser = true;
            }
            return isRiser;
        }
        #endregion

        #region 管道处理
        #region 判断两跟管线是哪一根为立管
        /// <summary>
        /// 判断两跟管线是哪一根为立管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Pipe> TwoPipesOneisRightAndOneIsNot(Pipe pipe1, Pipe pipe2)
        {
            // The list is ordered riser first, other pipe second. When both or neither are risers
            // it comes back empty, so callers must check Count before indexing.
            List<Pipe> pipes = new List<Pipe>();

            if (isRiserPipe(pipe1) && !isRiserPipe(pipe2))
            {
                //如果是立管
                pipes.Add(pipe1);
                pipes.Add(pipe2);
            }
            else if (isRiserPipe(pipe2) && !isRiserPipe(pipe1))
            {
                pipes.Add(pipe2);
                pipes.Add(pipe1);
            }

            return pipes;
        }
        #endregion

        #region 管线对齐
        /// <summary>
        /// 管线对齐
        /// </summary>
        /// <param name="pipe1">需要对齐的管线</param>
        /// <param name="pipe2">被对齐管线</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool PipeAlignment(Pipe pipe1, Pipe pipe2, double distanceRange)
        {
            // In every branch pipe2 is the element that moves and pipe1 stays as the reference.
            bool aligned = false;
            try
            {
                Document doc = pipe1.Document;

                //如果有立管
                if (isRiserPipe(pipe1) == true && isRiserPipe(pipe2) == true)
                {
                    //没有水平管线
                    return false;
                }
                // Neither pipe is a riser, so the horizontal branch runs; exactly one riser sends
                // the pair to VerticalPipeline with the distance limit.
                if (isRiserPipe(pipe1) == false && isRiserPipe(pipe2) == false)
                {
                    //水平管线
                    aligned = HorizontalPipeline(pipe1, pipe2, doc);
                }
                else
                {
                    //垂直管线
                    aligned = VerticalPipeline(pipe1, pipe2, distanceRange);
                }

                return aligned;
            }
            catch (Exception)
            {
                // Any exception is swallowed and reported as false; edits already made before the
                // failure are not undone here.
                return false;
            }
        }

        /// <summary>
        /// 垂直管线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool VerticalPipeline(Pipe pipe1, Pipe pipe2, double distanceRange)
        {
            //被校对管线的路径
            LocationCurve basePipeLocationCurve = pipe1.Location as LocationCurve;
            //需校对管线的路径
            LocationCurve proofPipeLocationCurve = pipe2.Location as LocationCurve;

            Line baseLin = basePipeLocationCurve.Curve as Line;
            Line proofLine = proofPipeLocationCurve.Curve as Line;


            XYZ baseStartPoint = baseLin.GetHYEndPoint(0);
            XYZ baseEndPoint = baseLin.GetHYEndPoint(1);
            XYZ prootStartPoint = proofLine.GetHYEndPoint(0);
            XYZ prootEndPoint = proofLine.GetHYEndPoint(1);

            bool moved = false;
            // Riser test on pipe1 picks the branch: if pipe1 is the riser, horizontal pipe2 is
            // moved; otherwise pipe2 is the riser and it is moved.
            if (isRiserPipe(pipe1) == true)
            {
                XYZ xYZ = GetDLineP(baseStartPoint, baseEndPoint, prootStartPoint, prootEndPoint);
                // The comparison point is the riser's plan position lifted to xYZ's height, so d
                // is a pure plan distance.
                double d = xYZ.DistanceTo(new XYZ(baseStartPoint.X, baseStartPoint.Y, xYZ.Z));

                // A distanceRange of 0 means no limit; otherwise the move happens only when d is
                // strictly less than the limit.
                if (distanceRange > d || distanceRange == 0)
                {
                    LocationCurve locationCurve = pipe2.Location as LocationCurve;

                    XYZ translation = new XYZ(baseStartPoint.X, baseStartPoint.Y, xYZ.Z) - xYZ;
                    // d times the unit vector equals the full offset, so pipe2 is shifted so that
                    // xYZ lands on the riser's vertical axis.
                    locationCurve.Move(d * translation.Normalize());
                    moved = true;
                }
            }
            else
            {//水平校对立管
                // Here the arguments are swapped so the riser pipe2's points come first, and the
                // resulting point comes from the horizontal pipe1.
                XYZ baseXYZ = GetDLineP(prootStartPoint, prootEndPoint, baseStartPoint, baseEndPoint);
                double d = baseXYZ.DistanceTo(new XYZ(prootStartPoint.X, prootStartPoint.Y, baseXYZ.Z));


                if (distanceRange > d || distanceRange == 0)
                {
                    LocationCurve locationCurve = pipe2.Location as LocationCurve;

                    // The offset points from the riser's plan position to baseXYZ. Example: riser
                    // at (0,0), baseXYZ at (3,4,z): d is 5, so with distanceRange 6 the riser
                    // moves by (3,4,0), and with distanceRange 4 nothing moves and false is
                    // returned.
                    XYZ translation = baseXYZ - new XYZ(prootStartPoint.X, prootStartPoint.Y, baseXYZ.Z);
                    locationCurve.Move(d * translation.Normalize());
                    moved = true;
                }
            }
            return moved;
        }

        /// <summary>
        /// 水平管线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HorizontalPipeline(Pipe pipe1, Pipe pipe2, Document doc)
        {
            bool aligned = false;

            try
            {
                //水平管线对齐
                HYPiping<Pipe> basehys = new HYPiping<Pipe>(pipe1);

                HYPiping<Pipe> prootHys = new HYPiping<Pipe>(pipe2);

                var baseSize = pipe1.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();

                var proofPipeSize = pipe2.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();

                //如果两个管线管径相差超过0.05不改变其位置
                if (Math.Abs(baseSize - proofPipeSize) > 0.05)
                {
                    return false;
                }
                double distance = basehys.GetXYDistance(prootHys.Piping);//管线间水平距离

                XYZ vector = basehys.GetXYVector(prootHys.Piping);//方向

                if (prootHys.Piping.Location is LocationCurve lc)
                {
                    //管线进行位移
                    lc.Move(distance * vector);

                    //校对位移后新连管角度
                    XYZ endXYZ = basehys.GetCloseConnector(prootHys.StartConnector.Origin).Origin;

                    XYZ endBaseXYZ = basehys.GetDistanceConnector(prootHys.StartConnector.Origin).Origin;

                    XYZ startXYZ = prootHys.GetCloseConnector(basehys.StartConnector.Origin).Origin;

                    XYZ startBaseXYZ = prootHys.GetDistanceConnector(basehys.StartConnector.Origin).Origin;

                    //位移后的XYZ
                    double z1 = (endXYZ.Z - endBaseXYZ.Z) * endBaseXYZ.DistanceTo(startXYZ) / endXYZ.DistanceTo(endBaseXYZ) + endBaseXYZ.Z;

                    double z2 = (endXYZ.Z - endBaseXYZ.Z) * endBaseXYZ.DistanceTo(startBaseXYZ) / endXYZ.DistanceTo(endBaseXYZ) + endBaseXYZ.Z;

                    XYZ newStart = new XYZ(startXYZ.X, startXYZ.Y, z1);
                    XYZ newEnd = new XYZ(startBaseXYZ.X, startBaseXYZ.Y, z2);

                    // The new curve keeps pipe2's moved plan positions but takes the recomputed
                    // heights, so pipe2 follows pipe1's slope.
                    Line l = Line.CreateBound(newStart, newEnd);
                    lc.Curve = l;
                }

                // The two MoveElement calls cancel out, leaving the pipe where the curve
                // assignment put it; only the effects of running MoveElement on it remain.
                ElementTransformUtils.MoveElement(doc, prootHys.Piping.Id, new XYZ(0.00001d, 0.00001d, 0.00001d));

                ElementTransformUtils.MoveElement(doc, prootHys.Piping.Id, (-1 * new XYZ(0.00001d, 0.00001d, 0.00001d)));

                // Reported as aligned even when the location is not a LocationCurve and the move
                // was skipped.
                aligned = true;
            }
            catch (Exception)
            {
                return false;
            }
            return aligned;
        }
        #endregion

        #region 两点求距离
        /// <summary>
        /// 两点求距离
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double DistanceTwoXYZ(XYZ xyz1, XYZ xyz2)
        {
            return xyz1.DistanceTo(xyz2);
        }
        #endregion 
        #endregion

        #region 向量运算
        #region  获取一个垂直于选定面向量的向量
        /// <summary>
        /// 获取一个垂直于选定面向量的向量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetVectorByHorizontal(XYZ hVector)
        {
            XYZ upVector = new XYZ(0, 0, 1);

            XYZ perpendicular = new XYZ();

            // Z cross h gives (-hy, hx, 0): the plan part of hVector turned 90 degrees
            // counterclockwise, not normalized, with any Z part dropped. Example: (1,0,0) gives
            // (0,1,0); a vertical vector gives the zero vector.
            perpendicular = upVector.CrossProduct(hVector);

            return perpendicular;
        }

        #endregion

        #region 获取末相对于终点某个距离相同方向的XYZ
        /// <summary>
        /// 获取末相对于终点某个距离相同方向的XYZ
        /// </summary>
        /// <param name="startXYZ">起点XYZ</param>
        /// <param name="endXYZ">终点XYZ</param>
        /// <param name="distance">距离</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetXYZByDistance(XYZ startXYZ, XYZ endXYZ, double distance)
        {
            XYZ vector = (endXYZ - startXYZ).Normalize();

            // The result lies past endXYZ on the start-to-end direction. Example: start (0,0,0),
            // end (3,4,0), distance 5 gives (6,8,0); a negative distance steps back toward the
            // start.
            return endXYZ + (distance * vector);
        }
        #endregion
        #endregion

        #region 画线
        /// <summary>
        /// 画线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawDetailLine(Document doc, Autodesk.Revit.DB.View view, XYZ sPoint, XYZ ePoint)
        {
            Line l = doc.CreatObmeMex(sPoint, ePoint);

            // The line is drawn as a view-specific detail curve in the given view, not in the
            // model.
            doc.Create.NewDetailCurve(view, l);
        }

        #region 绘制线性范围
        /// <summary>
        /// 绘制线性范围
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DetailCurve DrawRangLine(Document doc, XYZ originPoint, double radius)
        {
            View activeView = doc.ActiveView;

            //弧线起始角度
            double startAngle = 0;
            //弧线结束角度           
            double endAngle = 2 * Math.PI;

            // A sweep of 0 to 2π in the plane of BasisX and BasisY yields a full horizontal circle
            // of the given radius around originPoint.
            Curve curve = doc.CreatHYArc(originPoint, radius, startAngle, endAngle, XYZ.BasisX, XYZ.BasisY);

            // The circle always goes into the document's active view, whatever view the caller is
            // working with.
            return doc.Create.NewDetailCurve(activeView, curve);
        }
        #endregion

        #region 绘制模型线  
        /// <summary>
        /// 绘制模型线
        /// </summary>
        /// <param name="curve">曲线</param>
        /// <param name="sketchPlane">平面</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ModelLine DrawModelLine(Document doc, Curve curve, SketchPlane sketchPlane)
        {
            // NewModelCurve returns a ModelArc or other subtype for non-line curves, so the
            // as-cast gives null unless curve is a line; the curve must also lie in sketchPlane.
            ModelLine modelLine =
            doc.Create.NewModelCurve(curve, sketchPlane) as ModelLine;

            return modelLine;
        }

        /// <summary>
        /// 绘制模型线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ModelLine DrawModelLine(Document doc, XYZ ptStart, XYZ ptEnd, SketchPlane sketchPlane)
        {
            // The bound curve from the two points is handed to the overload above.
            Curve curve = ObmeMexEx.HYGetBound(ptStart, ptEnd);
            return DrawModelLine(doc, curve, sketchPlane);
        } 
        #endregion
        #endregion

        #region 管线对齐-程序集1-最终版
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Connector GetConnectConnector(Connector connector)
        {
            Connector conn = null;
            if (connector.IsConnected)
            {
                // Walks every connector joined to this one and returns the first that belongs to
                // another element and is of End, Curve or Physical type; comparing UniqueId skips
                // connectors of the same element.
                var iter = connector.AllRefs.ForwardIterator();
                while (iter.MoveNext())
                {
                    Connector item = iter.Current as Connector;
                    if (item != null && item.Owner.UniqueId != connector.Owner.UniqueId)
                    {
                        if (item.ConnectorType == ConnectorType.End || item.ConnectorType == ConnectorType.Curve ||
                            item.ConnectorType == ConnectorType.Physical)
                        {
                            conn = item;
                            break;
                        }
                    }
                }
            }
            // Null when the connector is not connected or no joined connector passes the filters.
            return conn;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<XYZ> GetElementEndPoint(Element elem)
        {
            IList<XYZ> pts = new List<XYZ>();

            LocationCurve lc = elem.Location as LocationCurve;

            XYZ p1 = lc.Curve.GetHYEndPoint(0);

            XYZ p2 = lc.Curve.GetHYEndPoint(1);

            // Both endpoints are flattened to Z = 0 and kept in curve order, so callers get plan
            // positions only.
            pts.Insert(0, new XYZ(p1.X, p1.Y, 0));

            pts.Insert(1, new XYZ(p2.X, p2.Y, 0));

            return pts;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<XYZ> OrderPipePoint(Pipe pipe, XYZ intersectionPnt)
        {
            IList<XYZ> pts = new List<XYZ>();

            // The two points come from GetElementCurve with indices 0 and 1.
            XYZ p1 = GetElementCurve(pipe, 0);

            XYZ p2 = GetElementCurve(pipe, 1);

            // After this swap the first point is the one farther from intersectionPnt and the
            // second the nearer. Example: points (0,0,0) and (10,0,0) with the intersection at
            // (8,0,0) come back as (0,0,0), (10,0,0); on a tie the original order is kept.
            if (intersectionPnt.DistanceTo(p1) < intersectionPnt.DistanceTo(p2))
            {
                var p = p1;
                p1 = p2;
                p2 = p;
            }

            pts.Insert(0, p1);
            pts.Insert(1, p2);

            return pts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ChangePipeSlop(ref Pipe pipe, XYZ startPnt, XYZ endPnt)
        {
            var b = (pipe.Location as LocationCurve);

            Line ldstline = pipe.Document.CreatObmeMex(startPnt, endPnt);

            // Replaces the pipe's whole curve with the start-to-end line, which is how its slope
            // is changed.
            b.Curve = ldstline;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ChangeDuctLine(ref Duct duct, XYZ point)
        {
            Document doc = duct.Document;

            LocationCurve lineS = duct.Location as LocationCurve;

            XYZ p1, p2;

            p1 = lineS.Curve.GetHYEndPoint(0);

            p2 = lineS.Curve.GetHYEndPoint(1);

            // Keeps the endpoint farther from point and moves the nearer one onto point. On a tie
            // p2 is kept, so unlike getNewPipe the duct is still reshaped.
            XYZ startPoint = point.DistanceTo(p1) > point.DistanceTo(p2) ? p1 : p2;

            Line l = doc.CreatObmeMex(startPoint, point);

            lineS.Curve = l;

            doc.Regenerate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ChangePipeSlop(ref Pipe pipe, Line line)
        {
            var b = (pipe.Location as LocationCurve);

            // The supplied line replaces the pipe's curve as it is, with no checks.
            b.Curve = line;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Line GetPipeLine(Document doc, XYZ startPnt, XYZ endPnt, XYZ intersectionPnt)
        {
            XYZ wsp = new XYZ(startPnt.X, startPnt.Y, 0);

            XYZ wep = new XYZ(endPnt.X, endPnt.Y, 0);

            double dis1, dis2, dislp, dislp1;

            // Plan length of the whole pipe, start to end with heights ignored.
            dis1 = wsp.DistanceTo(wep);

            // The distance is measured in plan from the flattened start to the flattened
            // intersection point.
            dis2 = new XYZ(intersectionPnt.X, intersectionPnt.Y, 0).DistanceTo(wsp);


            // Height change from the start to the intersection, which together with the plan
            // distance just computed sets the slope.
            dislp = intersectionPnt.Z - startPnt.Z;

            // The slope through the intersection is carried over the full plan length. Example:
            // start (0,0,10), end (20,0,z), intersection (5,0,9): dis1 20, dis2 5, dislp -1, so
            // dislp1 is -4 and the end Z becomes 6.
            dislp1 = dislp * dis1 / dis2;

            // The end keeps its plan position; only its height is replaced, and the start point
            // stays as given.
            endPnt = new XYZ(endPnt.X, endPnt.Y, startPnt.Z + dislp1);

            return doc.CreatObmeMex(startPnt, endPnt);
        } 
        #endregion
    }
}
