/*
 * Connects pipes to each other and pipes to sprinkler heads inside a Revit document, as part of
 * the partial SoldeDex class. MergeOnLinePipes reduces three pipes to one working pair: it merges
 * a collinear pair that matches, or places a tee over all three. GetOffsetConnectionPoints and
 * CreateElbowPipes build the points and linking pipes for a pair that does not meet directly.
 * PipeConnectHSprinklersElbow intersects the sprinkler connector's axis with the pipe's line and
 * runs a branch pipe to the connector inside a SubTransaction. It joins the branch with Revit's
 * own elbow, or else through HYNewElbowFitting and SetElbowParameters, which size the fitting and
 * set its angle.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 管道之间以及管道与喷淋头之间的连接。
    /// </summary>
    public partial class SoldeDex
    {

        /// <summary>
        /// Tests the pairs in the fixed order 1-2, 1-3, 2-3, first for lying on one line and only
        /// then for crossing. The first collinear pair decides the result: if diameter and system
        /// match, the first pipe of the pair absorbs the second and is returned with the leftover
        /// pipe. Otherwise a tee is placed over all three and null is returned, so callers must
        /// check for null before indexing. For example, if pipes 2 and 3 line up with equal size
        /// and system, the result is [first, second], with second now extended.
        /// </summary>
        private IList<HYPiping<Pipe>> MergeOnLinePipes(HYPiping<Pipe> firstPipe, HYPiping<Pipe> secondPipe, HYPiping<Pipe> thirdPipe)
        {
            IList<HYPiping<Pipe>> pipings = new List<HYPiping<Pipe>>();
            IList<Pipe> pipeList = new List<Pipe>();
            pipeList.Add(firstPipe.Piping);
            pipeList.Add(secondPipe.Piping);
            pipeList.Add(thirdPipe.Piping);
            // Collinearity is checked before any intersection, so a pair that lines up wins even
            // if another pair also crosses.
            if (firstPipe.IsPipingOnLine(secondPipe.Piping))
            {
                // Diameters are compared with exact equality, so any floating difference sends the
                // pair to the tee branch instead of a merge.
                if (firstPipe.Piping.Diameter == secondPipe.Piping.Diameter && firstPipe.GetSystemElementId() == secondPipe.GetSystemElementId())
                {
                    firstPipe.Combine(secondPipe.Piping);
                    pipings.Add(firstPipe);
                    pipings.Add(thirdPipe);
                }
                else
                {
                    // The tee is built from all three pipes, not only the collinear pair.
                    NewTeeFitting(ref pipeList, true);
                    // Null tells the caller the junction is already finished by the tee and no
                    // pair is left to connect.
                    pipings = null;
                }
            }
            else if (firstPipe.IsPipingOnLine(thirdPipe.Piping))
            {
                if (firstPipe.Piping.Diameter == thirdPipe.Piping.Diameter && firstPipe.GetSystemElementId() == thirdPipe.GetSystemElementId())
                {
                    firstPipe.Combine(thirdPipe.Piping);
                    pipings.Add(firstPipe);
                    pipings.Add(secondPipe);
                }
                else
                {
                    NewTeeFitting(ref pipeList, true);
                    pipings = null;
                }
            }
            else if (secondPipe.IsPipingOnLine(thirdPipe.Piping))
            {
                if (secondPipe.Piping.Diameter == thirdPipe.Piping.Diameter && secondPipe.GetSystemElementId() == thirdPipe.GetSystemElementId())
                {
                    secondPipe.Combine(thirdPipe.Piping);
                    pipings.Add(firstPipe);
                    pipings.Add(secondPipe);
                }
                else
                {
                    NewTeeFitting(ref pipeList, true);
                    pipings = null;
                }
            }
            else if (firstPipe.IsIntersection(secondPipe.Piping))
            {
                pipings.Add(firstPipe);
                pipings.Add(secondPipe);
            }
            else if (firstPipe.IsIntersection(thirdPipe.Piping))
            {
                pipings.Add(firstPipe);
                pipings.Add(thirdPipe);
            }
            else if (secondPipe.IsIntersection(thirdPipe.Piping))
            {
                // The order here is third then second, unlike the other crossing branches.
                pipings.Add(thirdPipe);
                pipings.Add(secondPipe);
            }
            else
            {
                // Fallback when no pair lines up or crosses: the first two pipes are returned
                // unchanged.
                pipings.Add(firstPipe);
                pipings.Add(secondPipe);
            }

            return pipings;
        }


        /// <summary>
        /// Needs at least two entries in pipings and uses only the first two. It looks for a free
        /// end of one pipe that lies straight above or below a point on the other pipe. It returns
        /// [that end's origin, the projected point] for the first match, or an empty list.
        /// </summary>
        private IList<XYZ> GetOffsetConnectionPoints(IList<HYPiping<Pipe>> pipings)
        {
            IList<XYZ> xyzs = new List<XYZ>();

            HYPiping<Pipe> firstPipe = pipings[0];
            HYPiping<Pipe> secondPipe = pipings[1];
            bool isMake = false;
            // When the first pipe is larger, the smaller second pipe's ends are tried first; equal
            // diameters fall to the else branch, which starts with the first pipe's ends.
            if (firstPipe.GetDiameter() > secondPipe.GetDiameter())
            {


                if (!secondPipe.StartConnector.Connector.IsConnected)
                {
                    // Example: free end at (5,2,10) and the other pipe's connector at Z=12 give
                    // the candidate (5,2,12). It matches only if GetProject returns that same
                    // point, meaning the projection differs from the end in Z alone.
                    XYZ xYZ = new XYZ(secondPipe.StartConnector.Origin.X, secondPipe.StartConnector.Origin.Y, firstPipe.StartConnector.Origin.Z);
                    var tempxyz = firstPipe.GetProject(secondPipe.StartConnector.Origin);
                    if (tempxyz != null && xYZ.IsAlmostEqualTo(tempxyz))
                    {
                        xyzs.Add(secondPipe.StartConnector.Origin);
                        xyzs.Add(tempxyz);
                        isMake = true;
                    }

                }
                // isMake stops the search after the first matching end, so at most two points are
                // returned.
                if (!secondPipe.EndConnector.Connector.IsConnected && !isMake)
                {

                    XYZ xYZ = new XYZ(secondPipe.EndConnector.Origin.X, secondPipe.EndConnector.Origin.Y, firstPipe.EndConnector.Origin.Z);
                    var tempxyz = firstPipe.GetProject(secondPipe.EndConnector.Origin);
                    if (tempxyz != null && xYZ.IsAlmostEqualTo(tempxyz))
                    {
                        xyzs.Add(secondPipe.EndConnector.Origin);
                        xyzs.Add(tempxyz);
                        isMake = true;
                    }
                }
                if (!firstPipe.StartConnector.Connector.IsConnected && !isMake)
                {
                    XYZ xYZ = new XYZ(firstPipe.StartConnector.Origin.X, firstPipe.StartConnector.Origin.Y, secondPipe.StartConnector.Origin.Z);
                    var tempxyz = secondPipe.GetProject(firstPipe.StartConnector.Origin);
                    if (tempxyz != null && xYZ.IsAlmostEqualTo(tempxyz))
                    {
                        xyzs.Add(firstPipe.StartConnector.Origin);
                        xyzs.Add(tempxyz);
                        isMake = true;
                    }
                }
                if (!firstPipe.EndConnector.Connector.IsConnected && !isMake)
                {
                    // The end-connector case compares against the other pipe's end connector Z,
                    // while the start case uses its start connector Z.
                    XYZ xYZ = new XYZ(firstPipe.EndConnector.Origin.X, firstPipe.EndConnector.Origin.Y, secondPipe.EndConnector.Origin.Z);
                    var tempxyz = secondPipe.GetProject(firstPipe.EndConnector.Origin);
                    if (tempxyz != null && xYZ.IsAlmostEqualTo(tempxyz))
                    {
                        xyzs.Add(firstPipe.EndConnector.Origin);
                        xyzs.Add(tempxyz);
                        isMake = true;
                    }

                }

            }
            else
            {
                if (!firstPipe.StartConnector.Connector.IsConnected)
                {
                    XYZ xYZ = new XYZ(firstPipe.StartConnector.Origin.X, firstPipe.StartConnector.Origin.Y, secondPipe.StartConnector.Origin.Z);
                    var tempxyz = secondPipe.GetProject(firstPipe.StartConnector.Origin);
                    if (tempxyz != null && xYZ.IsAlmostEqualTo(tempxyz))
                    {
                        xyzs.Add(firstPipe.StartConnector.Origin);
                        xyzs.Add(tempxyz);
                        isMake = true;
                    }
                }
                if (!firstPipe.EndConnector.Connector.IsConnected && !isMake)
                {
                    XYZ xYZ = new XYZ(firstPipe.EndConnector.Origin.X, firstPipe.EndConnector.Origin.Y, secondPipe.EndConnector.Origin.Z);
                    var tempxyz = secondPipe.GetProject(firstPipe.EndConnector.Origin);
                    if (tempxyz != null && xYZ.IsAlmostEqualTo(tempxyz))
                    {
                        xyzs.Add(firstPipe.EndConnector.Origin);
                        xyzs.Add(tempxyz);
                        isMake = true;
                    }
                }
                if (!secondPipe.StartConnector.Connector.IsConnected && !isMake)
                {
                    XYZ xYZ = new XYZ(secondPipe.StartConnector.Origin.X, secondPipe.StartConnector.Origin.Y, firstPipe.StartConnector.Origin.Z);
                    var tempxyz = firstPipe.GetProject(secondPipe.StartConnector.Origin);
                    if (tempxyz != null && xYZ.IsAlmostEqualTo(tempxyz))
                    {
                        xyzs.Add(secondPipe.StartConnector.Origin);
                        xyzs.Add(tempxyz);
                        isMake = true;
                    }

                }
                if (!secondPipe.EndConnector.Connector.IsConnected && !isMake)
                {

                    XYZ xYZ = new XYZ(secondPipe.EndConnector.Origin.X, secondPipe.EndConnector.Origin.Y, firstPipe.EndConnector.Origin.Z);
                    var tempxyz = firstPipe.GetProject(secondPipe.EndConnector.Origin);
                    if (tempxyz != null && xYZ.IsAlmostEqualTo(tempxyz))
                    {
                        xyzs.Add(secondPipe.EndConnector.Origin);
                        xyzs.Add(tempxyz);
                        isMake = true;
                    }
                }

            }

            return xyzs;
        }


        /// <summary>
        /// Builds linking pipes between the points that GetDefferentPlaneInstersection gives on
        /// each pipe against the other. New pipes are copied from whichever source pipe has the
        /// smaller diameter, or from the second pipe when they are equal. The doc argument is not
        /// read.
        /// </summary>
        private List<HYPiping<Pipe>> CreateElbowPipes(IList<HYPiping<Pipe>> hyPipes, Document doc)
        {
            List<HYPiping<Pipe>> piping = new List<HYPiping<Pipe>>();
            XYZ tempXYZ = hyPipes[0].GetDefferentPlaneInstersection(hyPipes[1].Piping);
            XYZ tempXYZ2 = hyPipes[1].GetDefferentPlaneInstersection(hyPipes[0].Piping);
            // Despite its name, this holds a Pipe, used as the template for BradaDor.NewPipe.
            var newPipeTypeId = hyPipes[0].GetDiameter() < hyPipes[1].GetDiameter() ? hyPipes[0].Piping : hyPipes[1].Piping;
            var tempConnector = hyPipes[0].GetCloseConnector(tempXYZ, false);

            var tempConnector2 = hyPipes[1].GetCloseConnector(tempXYZ2, false);
            // This branch applies when the first pipe's nearest end is already occupied and the
            // point lies off that pipe's curve. The link is then shifted along the direction from
            // that connector toward the other end. The shift is the distance from that other end
            // to the point plus 0.3. Example: if that end is 2 from tempXYZ, both link points move
            // 2.3 along direVec.
            if (tempConnector.IsConnected && !hyPipes[0].IsPointOnPipingCurve(tempXYZ))
            {
                var tempDistCon = hyPipes[0].GetDistanceConnector(tempXYZ);
                var direVec = (tempDistCon.Origin - tempConnector.Origin).Normalize();

                var addNum = tempDistCon.Origin.DistanceTo(tempXYZ) + 0.3;

                var newPoint1 = tempXYZ + direVec * addNum;
                var newPoint2 = tempXYZ2 + direVec * addNum;
                // pipe spans the two shifted points and pipe1 drops from the second pipe's point
                // to its shifted point. The two are joined by an elbow, and the result is [pipe,
                // pipe1], so entry 0 is the piece on the first pipe's side.
                var pipe = BradaDor.NewPipe(newPipeTypeId, newPoint1, newPoint2);
                var pipe1 = BradaDor.NewPipe(newPipeTypeId, tempXYZ2, newPoint2);
                IList<Pipe> pipes = new List<Pipe>();
                pipes.Add(pipe);
                pipes.Add(pipe1);
                NewElbowFitting(pipes, true);
                piping.Add(new HYPiping<Pipe>(pipe));
                piping.Add(new HYPiping<Pipe>(pipe1));


            }
            else if (tempConnector2.IsConnected && !hyPipes[1].IsPointOnPipingCurve(tempXYZ2))
            {
                var tempDistCon = hyPipes[1].GetDistanceConnector(tempXYZ2);
                var direVec = (tempDistCon.Origin - tempConnector2.Origin).Normalize();

                var addNum = tempDistCon.Origin.DistanceTo(tempXYZ2) + 0.3;

                var newPoint1 = tempXYZ + direVec * addNum;
                var newPoint2 = tempXYZ2 + direVec * addNum;
                var pipe = BradaDor.NewPipe(newPipeTypeId, newPoint1, newPoint2);
                var pipe1 = BradaDor.NewPipe(newPipeTypeId, tempXYZ, newPoint1);
                IList<Pipe> pipes = new List<Pipe>();
                pipes.Add(pipe);
                pipes.Add(pipe1);
                NewElbowFitting(pipes, true);
                piping.Add(new HYPiping<Pipe>(pipe1));
                piping.Add(new HYPiping<Pipe>(pipe));
            }
            else
            {
                // A single straight pipe is added twice, so callers that read entries 0 and 1
                // still get a valid pipe from each.
                var hyPipe2 = new HYPiping<Pipe>(BradaDor.NewPipe(newPipeTypeId, tempXYZ, tempXYZ2));
                piping.Add(hyPipe2);
                piping.Add(hyPipe2);
            }
            return piping;
        }
        /// <summary>
        /// 两根管道的交点落在哪根管道上，返回那根管道
        /// </summary>
        /// <param name="hyPipes"></param>
        /// <returns></returns>
        public static Pipe GetPointOnPipe(IList<Pipe> hyPipes)
        {
            // Returns null unless exactly two pipes are given and they meet within a 0.03
            // tolerance. If the point lies on both curves, the front pipe is returned.
            Pipe result = null;
            if (hyPipes.Count == 2)
            {
                HYPiping<Pipe> frontPipe = new HYPiping<Pipe>(hyPipes[0]);
                HYPiping<Pipe> lastPipe = new HYPiping<Pipe>(hyPipes[1]);
                Autodesk.Revit.DB.XYZ interXYZ = frontPipe.IntersectionPoint(lastPipe.Piping, 0.03);
                if (interXYZ != null)
                {
                    if (frontPipe.IsPointOnPipingCurve(interXYZ))
                    {
                        result = frontPipe.Piping;
                    }
                    else if (lastPipe.IsPointOnPipingCurve(interXYZ))
                    {
                        result = lastPipe.Piping;
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Returns, for each system that has two or more pipes, the first two pipes of that system
        /// in sorted order, back to back; systems with one pipe are dropped. Example: system ids
        /// [1,1,1,2,3,3] give i=0, which adds p0 and p1. The inner loop then finds that 1 differs
        /// from 2 at j=2, so i becomes 1 and then 3. At i=3, 2 differs from 3, so i -= 1 makes the
        /// next step 4, which adds p4 and p5 and ends. The result is [p0,p1,p4,p5].
        /// </summary>
        private IList<HYPiping<Pipe>> GroupPipingPairs(IList<Pipe> pipes)
        {
            IList<HYPiping<Pipe>> pipings = new List<HYPiping<Pipe>>();
            // Collects the returned pairs. The pipings list is only the sorted working copy.
            IList<HYPiping<Pipe>> gongSuface = new List<HYPiping<Pipe>>();

            foreach (var item in pipes)
            {
                pipings.Add(new HYPiping<Pipe>(item));
            }
            // Sorting by the integer system id makes pipes of the same system adjacent, which the
            // pairwise scan below depends on.
            pipings = pipings.OrderBy(m => m.GetSystemElementId().IntegerValue).ToList();
            int num = pipings.Count;
            for (int i = 0; i < num; i += 2)
            {
                if (i + 1 < num)
                {
                    if (pipings[i].GetSystemElementId().IntegerValue == pipings[i + 1].GetSystemElementId().IntegerValue)
                    {
                        gongSuface.Add(pipings[i]);
                        gongSuface.Add(pipings[i + 1]);
                        // Skips the rest of the current system's run so that a third pipe of the
                        // same system is never paired. Setting i to j-1 makes the outer i += 2
                        // land on the next system's first pipe.
                        for (int j = i + 1; j < num; j++)
                        {
                            if (j + 1 < num &&
                                pipings[j].GetSystemElementId().IntegerValue != pipings[j + 1].GetSystemElementId().IntegerValue)
                            {
                                i = j - 1;
                                break;
                            }
                            else if (j + 1 >= num)
                            {
                                // The run reaches the end of the list, so the outer loop stops.
                                i = num;
                            }
                        }
                    }
                    else
                    {
                        // The two differ, so the step back by one turns the coming += 2 into an
                        // advance of a single pipe.
                        i -= 1;
                    }

                }

            }
            return gongSuface;

        }

        private Connector GetFirstConnector(FamilyInstance familyInstance)
        {
            Connector result = null;
            // Returns the first non-null connector in iterator order, or null when there is none.
            // familyInstance.MEPModel must not be null.
            ConnectorSetIterator iterator = familyInstance.MEPModel.ConnectorManager.Connectors.ForwardIterator();
            while (iterator.MoveNext())
            {
                Connector connector = iterator.Current as Connector;
                if (connector != null)
                {
                    result = connector;
                    break;
                }
            }
            return result;
        }

        private XYZ GetLocationPoint(FamilyInstance familyInstance)
        {
            // Throws NullReferenceException if the instance is not placed by a LocationPoint.
            return (familyInstance.Location as LocationPoint).Point;
        }

        private XYZ GetConnectorOffsetPoint(Connector connector)
        {
            XYZ result = null;
            if (connector != null)
            {
                Transform transform = connector.CoordinateSystem;
                // The point 0.1 out along the connector's BasisZ. Paired with the origin, it
                // defines a line along the connector's axis.
                result = connector.Origin + 0.1 * transform.BasisZ;
            }
            return result;
        }

        private XYZ GetPointAlongConnector(Connector connector, double distance)
        {
            XYZ result = null;
            if (connector != null)
            {
                Transform transform = connector.CoordinateSystem;
                // Returns null for a null connector. A negative distance moves the point the
                // opposite way along BasisZ.
                result = connector.Origin + distance * transform.BasisZ;
            }
            return result;
        }

        private XYZ GetOffsetPointFromConnector(Connector connector, double distance, bool addOffset, double offset)
        {
            XYZ result = null;
            if (connector != null)
            {
                Transform transform = connector.CoordinateSystem;
                if (addOffset)
                {
                    // The offset is divided by 1000 before UnitConvert.LengthToStd, so an offset
                    // of 50 is passed as 0.05. It is added along the same BasisZ as distance.
                    result = connector.Origin + distance * transform.BasisZ + UnitConvert.LengthToStd(offset / 1000d) * transform.BasisZ;
                }
                else
                {
                    result = connector.Origin + distance * transform.BasisZ;
                }
            }
            return result;
        }

        private XYZ GetConnectorPoint(Connector connector, bool addOffset, double offset)
        {
            XYZ result = null;
            if (connector != null)
            {
                Transform transform = connector.CoordinateSystem;
                if (addOffset)
                {
                    // Same offset conversion as above, with no base distance.
                    result = connector.Origin + UnitConvert.LengthToStd(offset / 1000d) * transform.BasisZ;
                }
                else
                {
                    result = connector.Origin;
                }
            }
            return result;
        }

        private XYZ GetCurveIntersection(Curve firstCurve, Curve secondCurve)
        {
            XYZ result = null;
            IntersectionResultArray results = new IntersectionResultArray();
            // Returns the first intersection point, or null if the curves are disjoint or Revit
            // gives no results.
            SetComparisonResult comparison = firstCurve.Intersect(secondCurve, out results);
            if (SetComparisonResult.Disjoint != comparison && !results.IsEmpty)
            {
                result = results[0].XYZPoint;
            }
            return result;
        }

        /// <summary>
        /// 管道与喷淋头用弯头连接：取喷淋头的连接件，求出与管道的交点，
        /// 新建连接管并在交点处生成弯头。
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="sprinklers"></param>
        /// <returns></returns>
        public bool PipeConnectHSprinklersElbow(ref Pipe pipe, FamilyInstance sprinklers)
        {

            bool result = false;
            SubTransaction transaction = null;
            try
            {
                var doc = pipe.Document;

                // A sprinkler with no connector gives null here. The Origin access below then
                // throws, and the catch returns false.
                var discon = GetFirstConnector(sprinklers);
                // A SubTransaction can only start inside an open Transaction on the document, so
                // callers must already have one running.
                transaction = new SubTransaction(doc);
                transaction.Start();
                IList<XYZ> xyzs = new List<XYZ>();
                xyzs.Add(discon.Origin);
                xyzs.Add(GetConnectorOffsetPoint(discon));
                var hYPipe2 = new HYPiping<Pipe>(pipe);
                // Both lines are made unbound before intersecting, so the meeting point is found
                // even when it lies beyond the pipe ends or the short connector segment.
                var line1 = doc.CreatObmeMex(xyzs[0], xyzs[1], true);
                var line2 = doc.CreatObmeMex(hYPipe2.StartConnector.Origin, hYPipe2.EndConnector.Origin, true);
                line1.MakeUnbound();
                line2.MakeUnbound();

                var xYZ = GetCurveIntersection(line1, line2);

                // If there is no intersection or the sprinkler connector is already connected,
                // nothing is built. The sub-transaction still commits and the method returns
                // false.
                if (xYZ != null && !discon.IsConnected)
                {
                    // The branch pipe copies the given pipe, runs from the intersection to the
                    // sprinkler connector, and is sized to the connector before being connected to
                    // it.
                    var tempPipe = BradaDor.NewPipe(pipe, xYZ, discon.Origin);
                    ApplyConnectorSizeToPipe(discon, tempPipe);

                    BradaDor.ConnectTwoElement(discon, tempPipe);

                    // The regeneration makes the new pipe's connectors current before the
                    // connectors nearest the intersection are looked up.
                    doc.Regenerate();

                    var hyPipe1 = new HYPiping<Pipe>(tempPipe);

                    var firstConnector = hYPipe2.GetAppropriateConnector(xYZ);
                    var secondConnector = hyPipe1.GetAppropriateConnector(xYZ);
                    if (firstConnector != null && secondConnector != null && !firstConnector.IsConnected && !secondConnector.IsConnected)
                    {

                        // Exact radius equality lets Revit choose and place the elbow. Otherwise
                        // the first elbow rule of the pipe type's routing preferences supplies the
                        // family placed by HYNewElbowFitting.
                        if (firstConnector.Radius == secondConnector.Radius)
                        {
                            doc.Create.NewElbowFitting(firstConnector, secondConnector);
                        }
                        else
                        {
                            RoutingPreferenceManager rpm = pipe.PipeType.RoutingPreferenceManager;
                            var routePreferenceId = new RoutingPreferenceRuleGroupType();
                            routePreferenceId = RoutingPreferenceRuleGroupType.Elbows;
                            // Rule index 0 must exist. If the pipe type has no elbow rule, this
                            // throws, and the catch returns false.
                            ElementId tempId2 = rpm.GetRule(routePreferenceId, 0).MEPPartId;
                            var fs = pipe.Document.GetElementById(tempId2) as FamilySymbol;

                            HYNewElbowFitting(hYPipe2, hyPipe1, fs, xYZ);
                        }

                        doc.Regenerate();
                        result = true;
                    }

                }
                transaction.Commit();
                return result;
            }
            catch (Exception)
            {

                // Any exception, including those thrown by SetElbowParameters, is turned into
                // false. The finally block then undoes the partial work.
                result = false;
                return result;
            }
            finally
            {
                // Rolls back every case where Commit was not reached, so a failure leaves no
                // half-built pipe or fitting.
                if (transaction != null)
                {
                    TransactionStatus status = TransactionStatus.Committed;
                    status = transaction.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        transaction.RollBack();
                    }
                }
            }
        }
        /// <summary>
        /// 在交点处创建弯头并设置弯头连接属性
        /// </summary>
        /// <param name="myPipe"></param>
        /// <param name="myPipe2"></param>
        /// <param name="fs"></param>
        /// <param name="intersectionPoint"></param>
        /// <returns></returns>

        public FamilyInstance HYNewElbowFitting(HYPiping<Pipe> myPipe, HYPiping<Pipe> myPipe2, FamilySymbol fs, XYZ intersectionPoint)
        {

            // Places the fitting on the first pipe's level at the intersection point. Exceptions
            // from SetElbowParameters propagate to the caller.
            var doc = myPipe.Piping.Document;

            var lv = doc.GetElementById(myPipe.Piping.LevelId) as Level;
            // Revit requires a family symbol to be active before NewFamilyInstance can place it.
            UnifiedModified.ActivateFamilySymbol(fs);
            var ff = doc.Create.NewFamilyInstance(intersectionPoint, fs, lv, StructuralType.NonStructural);
            doc.Regenerate();
            // Placement can land away from the requested point. After regeneration, anything more
            // than 0.001 off is moved back onto the intersection.
            if ((ff.Location as LocationPoint).Point.DistanceTo(intersectionPoint) > 0.001)
            {
                var moveVec = intersectionPoint - (ff.Location as LocationPoint).Point;
                ElementTransformUtils.MoveElement(doc, ff.Id, moveVec);
            }
            // 修改弯头直径参数
            SetElbowParameters(ff, myPipe, myPipe2);
            // AlignTeeBranches receives the fitting, both pipes and the intersection point after
            // the size is set.
            AlignTeeBranches(ff, myPipe, myPipe2, intersectionPoint);
            doc.Regenerate();
            return ff;

        }

        /// <summary>
        /// Writes the first pipe's diameter into the first writable size parameter found among
        /// three names. The first name receives half the diameter and the other two receive the
        /// full value. It then sets the angle from the connectors that the first pipe's
        /// GetAppropriateConnector returns for the second pipe.
        /// </summary>
        private void SetElbowParameters(FamilyInstance fmmiyInstance, HYPiping<Pipe> hYPiping, HYPiping<Pipe> hYPiping2)
        {

            var piParameter = hYPiping.Piping.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);

            if (piParameter != null)
            {

                if (fmmiyInstance.GetParameter(CommstanFunction.GetLanguage(0x1DE6)) != null && !fmmiyInstance.GetParameter(CommstanFunction.GetLanguage(0x1DE6)).IsReadOnly)
                {
                    fmmiyInstance.GetParameter(CommstanFunction.GetLanguage(0x1DE6)).Set(piParameter.AsDouble() / 2);
                }
                else if (fmmiyInstance.GetParameter(CommstanFunction.GetLanguage(0x1010)) != null && !fmmiyInstance.GetParameter(CommstanFunction.GetLanguage(0x1010)).IsReadOnly)
                {
                    fmmiyInstance.GetParameter(CommstanFunction.GetLanguage(0x1010)).Set(piParameter.AsDouble());
                }
                else if (fmmiyInstance.GetParameter(CommstanFunction.GetLanguage(0x0F7C)) != null && !fmmiyInstance.GetParameter(CommstanFunction.GetLanguage(0x0F7C)).IsReadOnly)
                {
                    fmmiyInstance.GetParameter(CommstanFunction.GetLanguage(0x0F7C)).Set(piParameter.AsDouble());
                }

            }
            else
            {
                // A pipe without a diameter parameter stops the fitting setup with an exception.
                throw new Exception(WelviVio.Revit.MessageInformation.WarningMessage.直径为空);
            }
            var connectors = hYPiping.GetAppropriateConnector(hYPiping2.Piping);

            double betweenAngle = 0;
            // With fewer than two connectors, the angle stays 0 and no angle is written.
            if (connectors != null && connectors.Count > 1)
            {
                // Connectors with opposite BasisZ give a straight run, so the angle is 0 and no
                // angle is written. Otherwise the angle is taken between the first BasisZ and the
                // reversed second one.
                if (connectors[0].CoordinateSystem.BasisZ.IsAlmostEqualTo(-connectors[1].CoordinateSystem.BasisZ))
                {
                    betweenAngle = 0;
                }
                else
                {
                    betweenAngle = connectors[0].CoordinateSystem.BasisZ.AngleTo(-connectors[1].CoordinateSystem.BasisZ);

                }

            }
            // Example: connectors facing at right angles give an angle of π/2, which is written if
            // the angle parameter is writable.
            if (betweenAngle > 0.0001)
            {
                var para = fmmiyInstance.GetParameter(CommstanFunction.GetLanguage(0x1C9E));
                if (para != null && !para.IsReadOnly)
                {
                    para.Set(betweenAngle);
                }
                else
                {
                    // If the angle cannot be written, only a right angle within 0.0001 is accepted
                    // without writing anything. Any other angle throws with the warning message.
                    if (Math.Abs(betweenAngle - Math.PI / 2) > 0.0001)
                    {
                        throw new Exception(MessageInformation.WarningMessage.默认弯头角度90度);
                    }

                }

            }


        }
    }
}
