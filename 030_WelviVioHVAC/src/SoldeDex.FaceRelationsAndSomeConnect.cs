/*
 * Connects Revit pipes and ducts by first working out how they lie relative to each other, then
 * handing them to fitting creation. One group of methods flattens the boundaries of two planar
 * faces onto a shared plane and asks a polygon relate operator how the two outlines relate. The
 * pipe group takes two to four pipes and merges collinear runs of equal diameter (for four pipes,
 * also of equal system). It places transition or cross fittings directly where the layout calls
 * for one, and passes only the pairs that still need a joint on to ConnectPipingPairs. The angle
 * checks and the endpoint helper all measure from the intersection point of the first two pipes in
 * the list.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using VelbeNex.RevitTopologySuite;
using ZalreNor.TopologySuite;

namespace WelviVio.HVAC
{
    #region 自动连接协类

    public partial class SoldeDex
    {
        #region 判断两个一般ENTITY的空间关系

        /// <summary>
        /// 判断两个一般ENTITY的空间关系(针对Z轴方向垂直或平行的两个面域)
        /// </summary>
        /// <param name="planarFaceOne"></param>
        /// <param name="planarFaceTwo"></param>
        /// <returns>两个面域投影后的空间关系</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TopologyRelateKindEnum SelectConnectTypeZAxis(PlanarFace planarFaceOne, PlanarFace planarFaceTwo, Document doc, Element hyDuct, Element hyDuct1)
        {
            // The projection plane uses the first element's location-line direction as its normal
            // and the active view origin as its point, so both faces are flattened onto a plane
            // perpendicular to that element. Both elements must have a straight LocationCurve;
            // otherwise a cast yields null and the following member access throws.
            XYZ Norml = ((hyDuct.Location as LocationCurve).Curve as Line).Direction;

            var lineHyDuct1 = (hyDuct1.Location as LocationCurve).Curve as Line;

            XYZ Norml1 = lineHyDuct1.Direction;

            Plane planeTemp = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(Norml, doc.ActiveView.Origin);

            // Both faces are projected onto the same plane with no transform, so the two polygons
            // share one coordinate frame before they are compared.
            RevitPolygonDataBean polygonINdiTemp = GetPolygonDataFromFilledRegion(planarFaceOne, planeTemp, null);

            RevitPolygonDataBean polygonOUTdiTemp = GetPolygonDataFromFilledRegion(planarFaceTwo, planeTemp, null);

            TopologyRelateKindEnum kindONETemp;

            RevitPolygonRelateOperater operater = new RevitPolygonRelateOperater();

            // When the operator cannot classify the pair, that is when TryGetPolygonRelate returns
            // false, the faces are reported as independent instead of raising an error, so the
            // caller always receives a value.
            if (operater.TryGetPolygonRelate(polygonINdiTemp, polygonOUTdiTemp, out kindONETemp))
            {
                return kindONETemp;
            }
            else
            {
                return TopologyRelateKindEnum.IndependenceRelation;
            }
        }

        /// <summary>
        /// 将面的边界投影到平面上生成多边形数据
        /// </summary>
        /// <param name="tempFace"></param>
        /// <param name="plane"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RevitPolygonDataBean GetPolygonDataFromFilledRegion(PlanarFace tempFace, Plane plane, Transform transform)
        {
            // Edge loop 0 is taken as the outer boundary and every later loop as a hole. The hole
            // list stays null when the face has only one loop, so RevitPolygonDataBean receives
            // null rather than an empty list in that case.
            CurveLoop curveloopOUTsideCurve = new CurveLoop();
            List<CurveLoop> curveloopListInsideCurve = null;

            foreach (Edge edge in tempFace.EdgeLoops[0])
            {
                // CalcProjCurveOnPlane moves each edge onto the plane by translating the whole
                // curve by the offset of its start point, so the curve keeps its shape and
                // orientation. The optional transform is applied only after that projection, so it
                // always acts on curves that have already been flattened.
                Curve GeoCurve1 = CalcProjCurveOnPlane(edge.AsCurve(), plane);
                if (transform != null)
                {
                    Curve tempCurve = Assist.RevitVersionFuncs.CreateTransformed(transform, GeoCurve1);
                    curveloopOUTsideCurve.Append(tempCurve);
                }
                else
                {
                    curveloopOUTsideCurve.Append(GeoCurve1);
                }
            }

            if (tempFace.EdgeLoops.Size > 1)
            {
                curveloopListInsideCurve = new List<CurveLoop>();
                CurveLoop curveloop = null;

                // Starts at 1 because loop 0 has already been used as the outer boundary; each
                // further loop becomes its own CurveLoop, built the same way as the outer one.
                for (int j = 1; j < tempFace.EdgeLoops.Size; j++)
                {
                    curveloop = new CurveLoop();
                    foreach (Edge edge in tempFace.EdgeLoops[j])
                    {
                        Curve GeoCurve1 = CalcProjCurveOnPlane(edge.AsCurve(), plane);
                        if (transform != null)
                        {
                            Curve tempCurve = Assist.RevitVersionFuncs.CreateTransformed(transform, GeoCurve1);
                            curveloop.Append(tempCurve);
                        }
                        else
                        {
                            curveloop.Append(GeoCurve1);
                        }
                    }

                    curveloopListInsideCurve.Add(curveloop);
                }
            }


            return new RevitPolygonDataBean(curveloopOUTsideCurve, curveloopListInsideCurve, 3);

        }

        /// <summary>
        ///  计算点在平面上的投影点
        /// </summary>
        /// <param name="ptTest"></param>
        /// <param name="planeProj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalcProjPointByPlane(XYZ ptTest, Plane planeProj)
        {
            // Reflecting the point across the plane and averaging the result with the original
            // gives the foot of the perpendicular. Example: for the plane z = 0 and the point (1,
            // 2, 4), the reflection is (1, 2, -4) and the midpoint is (1, 2, 0), which lies on the
            // plane. A point already on the plane maps to itself.
            return (ptTest + Transform.CreateReflection(planeProj).OfPoint(ptTest)) * 0.5;
        }

        /// <summary>
        ///  将线平移投影到平面上
        /// </summary>
        /// <param name="cv"></param>
        /// <param name="planePrj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Curve CalcProjCurveOnPlane(Curve cv, Plane planePrj)
        {
            // 一般用起始点  
            XYZ pt = cv.GetEndPoint(0);
            // 到另外一边的向量 两个向量相减去是根据向量三角形进行向量相加  
            XYZ ptVec = CalcProjPointByPlane(pt, planePrj) - pt;
            // 利用两者相加transform进行移动完成  
            return cv.CreateTransformed(Transform.CreateTranslation(ptVec));
        }


        #endregion


        /// <summary>
        /// 判断是否可以进行交叉连接
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        #region

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasMinimumPipeAngle89(IList<Pipe> pipes)
        {
            // Only pipes[0] and pipes[1] are read. Each pipe's unit vector points along the pipe
            // toward the end that lies nearer the intersection of the two pipes, so both vectors
            // point into the junction. The angle from GetTwoVectorAngle, with their cross product
            // as the reference axis, is converted to degrees, and the test fails below 89.
            // Example: two pipes meeting square give 90 degrees and return true.
            bool value = true;

            XYZ centerPoint = null;
            var firstPipe = new HYPiping<Pipe>(pipes[0]);
            var secondPipe = new HYPiping<Pipe>(pipes[1]);
            centerPoint = firstPipe.IntersectionPoint(secondPipe.Piping);
            XYZ firstPipeStartPoint = firstPipe.StartConnector.Origin;
            XYZ firstPipeEndPoint = firstPipe.EndConnector.Origin;
            // If both ends lie equally far from the intersection, the strict comparison picks
            // start minus end, so the vector then points toward the start connector.
            XYZ firstPipeV = firstPipeStartPoint.DistanceTo(centerPoint) > firstPipeEndPoint.DistanceTo(centerPoint) ? firstPipeEndPoint.Subtract(firstPipeStartPoint).Normalize() : firstPipeStartPoint.Subtract(firstPipeEndPoint).Normalize();

            XYZ secondePipeStartPoint = secondPipe.StartConnector.Origin;
            XYZ secondePipeEndPoint = secondPipe.EndConnector.Origin;
            XYZ secondePipeV = secondePipeStartPoint.DistanceTo(centerPoint) > secondePipeEndPoint.DistanceTo(centerPoint) ? secondePipeEndPoint.Subtract(secondePipeStartPoint).Normalize() : secondePipeStartPoint.Subtract(secondePipeEndPoint).Normalize();

            // Dividing by π and multiplying by 180 turns radians into degrees; for example, π/2
            // becomes 90.
            double testAngle = firstPipeV.GetTwoVectorAngle(secondePipeV, firstPipeV.CrossProduct(secondePipeV)) / Math.PI * 180;

            // The limit is strict, so an angle of exactly 89 degrees still passes.
            if (testAngle < 89)
            {
                value = false;
            }

            return value;
        }

        /// <summary>
        /// Performs the same test as HasMinimumPipeAngle89 with a lower limit. It builds a unit
        /// vector toward the junction end of each of the first two pipes, measures the angle
        /// between them in degrees, and returns false below 60. Example: 45 degrees between the
        /// vectors returns false, while exactly 60 degrees returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasMinimumPipeAngle60(IList<Pipe> pipes)
        {
            bool value = true;

            XYZ centerPoint = null;
            var firstPipe = new HYPiping<Pipe>(pipes[0]);
            var secondPipe = new HYPiping<Pipe>(pipes[1]);
            centerPoint = firstPipe.IntersectionPoint(secondPipe.Piping);
            XYZ firstPipeStartPoint = firstPipe.StartConnector.Origin;
            XYZ firstPipeEndPoint = firstPipe.EndConnector.Origin;
            XYZ firstPipeV = firstPipeStartPoint.DistanceTo(centerPoint) > firstPipeEndPoint.DistanceTo(centerPoint) ? firstPipeEndPoint.Subtract(firstPipeStartPoint).Normalize() : firstPipeStartPoint.Subtract(firstPipeEndPoint).Normalize();

            XYZ secondePipeStartPoint = secondPipe.StartConnector.Origin;
            XYZ secondePipeEndPoint = secondPipe.EndConnector.Origin;
            XYZ secondePipeV = secondePipeStartPoint.DistanceTo(centerPoint) > secondePipeEndPoint.DistanceTo(centerPoint) ? secondePipeEndPoint.Subtract(secondePipeStartPoint).Normalize() : secondePipeStartPoint.Subtract(secondePipeEndPoint).Normalize();

            double testAngle = firstPipeV.GetTwoVectorAngle(secondePipeV, firstPipeV.CrossProduct(secondePipeV)) / Math.PI * 180;

            if (testAngle < 60)
            {
                value = false;
            }

            return value;
        }

        /// <summary>
        /// 获取连接点
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<XYZ> GetNearestEndPoints(IList<Pipe> pipes)
        {
            // Returns exactly two points, in pipe order: the connector origin of pipes[0] nearest
            // the intersection of the first two pipes, then the same for pipes[1]. On a tie the
            // start connector wins because the comparison is strict. Neither pipe is changed.
            List<XYZ> pointList = new List<XYZ>();
            XYZ centerPoint = null;
            var firstPipe = new HYPiping<Pipe>(pipes[0]);
            var secondPipe = new HYPiping<Pipe>(pipes[1]);
            centerPoint = firstPipe.IntersectionPoint(secondPipe.Piping);
            XYZ firstPipeStartPoint = firstPipe.StartConnector.Origin;
            XYZ firstPipeEndPoint = firstPipe.EndConnector.Origin;
            XYZ param1 = firstPipeStartPoint.DistanceTo(centerPoint) > firstPipeEndPoint.DistanceTo(centerPoint) ? firstPipeEndPoint : firstPipeStartPoint;

            XYZ secondePipeStartPoint = secondPipe.StartConnector.Origin;
            XYZ secondePipeEndPoint = secondPipe.EndConnector.Origin;
            XYZ param2 = secondePipeStartPoint.DistanceTo(centerPoint) > secondePipeEndPoint.DistanceTo(centerPoint) ? secondePipeEndPoint : secondePipeStartPoint;

            pointList.Add(param1);
            pointList.Add(param2);
            return pointList;
        }

        #endregion

        #region 创建管道的连接件

        /// <summary>
        /// 创建管道的连接件 (流程) 
        /// </summary>
        /// <param name="pipes"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewBeatchFitting(ref IList<Pipe> pipes)
        {
            try
            {
                // A list with fewer than two pipes is rejected up front, with an
                // ArgumentNullException even when the list is only too short. This check is what
                // guards the pipes[0] read below.
                if ((pipes == null) || (pipes.Count < 2))
                {
                    throw (new ArgumentNullException("pipes", "管道数量不能是空 而且 >2"));
                }
                Document doc = pipes[0].Document;
                IList<HYPiping<Pipe>> rePiping = new List<HYPiping<Pipe>>();

                // GroupPipe orders the input. Execute must run before sortedPipes is read, and
                // that ordered list, not the caller's order, decides which pipes are paired.
                GroupPipe<Pipe> tempGroup = new GroupPipe<Pipe>(pipes);

                tempGroup.Execute();

                rePiping = tempGroup.sortedPipes;


                // pipes is passed by ref, so whatever list ConnectPipingPairs leaves in it reaches
                // this method's caller. The false, 0.0 and null arguments are passed as fixed
                // values.
                return ConnectPipingPairs(rePiping, doc, ref pipes, false, 0.0, null);
            }
            catch (Exception e)
            {
                // Exceptions are caught only to be thrown again, so every failure from grouping or
                // fitting creation reaches the caller.
                throw e;
            }
        }

        /// <summary>
        /// 创建管道的连接件 (流程)
        /// </summary>
        /// <param name="pipes"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewSomeConnect(IList<Pipe> pipes)
        {
            bool createResult = true;
            try
            {
                // Same guard as in NewBeatchFitting but with a plain Exception; it keeps a
                // one-pipe list from reaching the throwing branch of CombineAdjacentPipings.
                if ((pipes == null) || (pipes.Count < 2))
                {
                    throw (new Exception("管道数量不能是空 而且 >2"));
                }
                Document doc = pipes[0].Document;
                IList<HYPiping<Pipe>> rePiping = new List<HYPiping<Pipe>>();

                // CombineAdjacentPipings may already merge pipes or place transition and cross
                // fittings itself, and then returns no pairs. ConnectPipingPairs runs only when at
                // least two pipings remain; otherwise this method reports true.
                rePiping = CombineAdjacentPipings(pipes);

                if (rePiping != null && rePiping.Count > 1)
                {
                    // The result of ConnectPipingPairs becomes the return value, and pipes may be
                    // replaced through ref as a side effect.
                    createResult = ConnectPipingPairs(rePiping, doc, ref pipes, false, 0.0, null);
                }

                return createResult;
            }
            catch (Exception e)
            {
                createResult = false;
                // Any failure is passed on to the caller unchanged after the catch.
                throw e;
            }

        }



        /// <summary>
        /// 创建管道的连接件 (对外接口)
        /// </summary>
        /// <param name="pipes"></param>
        /// <param name="errorMSG"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Pipe> NewSomeConnect(IList<Pipe> pipes, ref string errorMSG)
        {
            try
            {
                // This overload has no up-front check. A null or empty list throws inside the try
                // and, like every other failure, produces null with errorMSG set. On success
                // errorMSG is left as the caller passed it.
                Document doc = pipes[0].Document;
                IList<HYPiping<Pipe>> rePiping = new List<HYPiping<Pipe>>();
                rePiping = CombineAdjacentPipings(pipes);
                if (rePiping != null && rePiping.Count > 1)
                {
                    ConnectPipingPairs(rePiping, doc, ref pipes, false, 0.0, null);
                }
                // Returns a new list copied from pipes as it stands after ConnectPipingPairs,
                // which may have replaced it through ref. When CombineAdjacentPipings handled
                // everything itself, the input elements come back as given.
                return pipes.ToList();
            }
            catch (Exception)
            {
                errorMSG = "创建风管失败";
                return null;
            }

        }

        /// <summary>
        /// 计算位置线段相交的连接点
        /// </summary>
        /// <param name="pipingList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<XYZ> GetConnectionPoints(IList<HYPiping<Pipe>> pipingList)
        {
            //点列
            IList<XYZ> pointList = new List<XYZ>();
            //获取两根管道最近的两个连接件
            IList<Connector> newTwoConnector = pipingList[0].GetAppropriateConnector(pipingList[1].Piping);
            // Produces up to three points: the projection onto pipingList[0], the projection onto
            // pipingList[1], and a third point built from them. Both projections come from
            // GetProject with the same seed point, whose choice depends on the branch below.
            XYZ tempPoint1 = null;
            XYZ tempPoint2 = null;
            // If GetAppropriateConnector returns null or fewer than two connectors, no points are
            // added and an empty list is returned, so callers must check the count.
            if (newTwoConnector != null && newTwoConnector.Count > 1)
            {
                //容错
                if (Math.Abs(pipingList[0].StartConnector.Origin.X - pipingList[0].EndConnector.Origin.X) < 0.0001 && Math.Abs(pipingList[0].StartConnector.Origin.Y - pipingList[0].EndConnector.Origin.Y) < 0.0001)
                {

                    // When the first pipe is vertical, meaning its start and end differ by less
                    // than 0.0001 in both X and Y, the seed takes X from the first connector, Y
                    // from the second, and the mean of their Z values. Example: connectors at (0,
                    // 0, 10) and (5, 3, 2) give (0, 3, 6). The seed itself becomes the third
                    // point.
                    tempPoint1 = new XYZ(newTwoConnector[0].Origin.X, newTwoConnector[1].Origin.Y, (newTwoConnector[0].Origin.Z + newTwoConnector[1].Origin.Z) / 2);

                    XYZ pointOne = pipingList[0].GetProject(tempPoint1, true);

                    XYZ pointTwo = pipingList[1].GetProject(tempPoint1, true);

                    pointList.Add(pointOne);

                    pointList.Add(pointTwo);


                    pointList.Add(tempPoint1);
                }
                else
                {

                    // The seed depends on the connection state. If both connectors are free, it is
                    // their midpoint; for example, origins (0, 0, 0) and (4, 2, 0) give (2, 1, 0).
                    // If the first connector is connected, the seed is the origin that
                    // pipingList[0].GetDistanceConnector returns; otherwise it is the origin from
                    // pipingList[1].
                    if (!newTwoConnector[0].IsConnected && !newTwoConnector[1].IsConnected)
                    {
                        tempPoint1 = (newTwoConnector[0].Origin + newTwoConnector[1].Origin) / 2;
                    }
                    else if (newTwoConnector[0].IsConnected)
                    {
                        tempPoint1 = pipingList[0].GetDistanceConnector(newTwoConnector[0].Origin).Origin;
                    }
                    else
                    {
                        tempPoint1 = pipingList[1].GetDistanceConnector(newTwoConnector[1].Origin).Origin;
                    }

                    XYZ pointOne = pipingList[0].GetProject(tempPoint1, true);

                    XYZ pointTwo = pipingList[1].GetProject(tempPoint1, true);

                    // The third point takes the X and Y of the second projection at the height of
                    // the first. Example: pointOne (0, 0, 3) and pointTwo (5, 2, 1) give (5, 2,
                    // 3).
                    tempPoint2 = new XYZ(pointTwo.X, pointTwo.Y, pointOne.Z);

                    pointList.Add(pointOne);

                    pointList.Add(pointTwo);


                    pointList.Add(tempPoint2);
                }
            }
            return pointList;
        }


        /// <summary>
        /// 获取两两对应连接的管道分组
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<HYPiping<Pipe>> CombineAdjacentPipings(IList<Pipe> pipes)
        {
            // Returns the pairs that still need ConnectPipingPairs. An empty list means the pipes
            // were already merged or fitted here, or that nothing was left to pair. Any count
            // other than 2, 3 or 4, including zero, throws.
            IList<HYPiping<Pipe>> returnPipings = new List<HYPiping<Pipe>>();
            int pipeCount = pipes.Count;
            switch (pipeCount)
            {
                case 1:
                    {
                        throw new Exception("没有需要连接管段");
                    }
                case 2:
                    {
                        var firstPipe = new HYPiping<Pipe>(pipes[0]);
                        var secondPipe = new HYPiping<Pipe>(pipes[1]);
                        // For two collinear pipes, the second is merged into the first when the
                        // Diameter values are exactly equal, and a transition fitting is placed
                        // otherwise. In both cases the returned list stays empty. Unlike the
                        // four-pipe case, the system is not compared here. Pipes that are not
                        // collinear are both returned for pairing.
                        if (firstPipe.IsPipingOnLine(secondPipe.Piping))
                        {
                            IList<Pipe> beatchPipe = new List<Pipe>();
                            if (firstPipe.Piping.Diameter == secondPipe.Piping.Diameter)
                            {
                                firstPipe.Combine(secondPipe.Piping);
                            }
                            else
                            {
                                beatchPipe.Add(firstPipe.Piping);
                                beatchPipe.Add(secondPipe.Piping);
                                NewTransitionFitting(beatchPipe, 1);
                            }
                        }
                        else
                        {
                            returnPipings.Add(firstPipe);
                            returnPipings.Add(secondPipe);
                        }
                        break;
                    }
                case 3:
                    {
                        HYPiping<Pipe> firstPipe = new HYPiping<Pipe>(pipes[0]);
                        HYPiping<Pipe> secondPipe = new HYPiping<Pipe>(pipes[1]);
                        HYPiping<Pipe> thirdPipe = new HYPiping<Pipe>(pipes[2]);
                        // Three pipes are handed wholly to MergeOnLinePipes, whose result is
                        // returned as is.
                        returnPipings = MergeOnLinePipes(firstPipe, secondPipe, thirdPipe);
                        break;
                    }
                case 4:
                    {
                        var firstPipe = new HYPiping<Pipe>(pipes[0]);
                        var secondPipe = new HYPiping<Pipe>(pipes[1]);
                        var thirdPipe = new HYPiping<Pipe>(pipes[2]);
                        var fourPipe = new HYPiping<Pipe>(pipes[3]);
                        IList<Pipe> beatchPipe = new List<Pipe>();
                        // pipeCombineNum records merges as two flags: 1 means the collinear pair
                        // found was merged, 2 means the remaining pair was merged, and 3 means
                        // both were. A merge needs exactly equal Diameter and the same system
                        // element id. Example: if pipes one and two line up and match but pipes
                        // three and four differ in diameter, the value is 1.
                        int pipeCombineNum = 0;
                        // The six pairings are tried in a fixed order, and only the first
                        // collinear pair found is used. The two remaining pipes form the other
                        // pair, which is merged on the same terms without its own collinearity
                        // test.
                        if (firstPipe.IsPipingOnLine(secondPipe.Piping))
                        {
                            if (firstPipe.Piping.Diameter == secondPipe.Piping.Diameter && firstPipe.GetSystemElementId() == secondPipe.GetSystemElementId())
                            {
                                firstPipe.Combine(secondPipe.Piping);
                                pipeCombineNum++;
                            }
                            if (thirdPipe.Piping.Diameter == fourPipe.Piping.Diameter && thirdPipe.GetSystemElementId() == fourPipe.GetSystemElementId())
                            {
                                thirdPipe.Combine(fourPipe.Piping);
                                pipeCombineNum = pipeCombineNum + 2;
                            }
                            // When nothing merged, the caller's four pipes, in input order, go to
                            // NewCrossFitting by ref, so that call may replace the list held in
                            // pipes.
                            if (pipeCombineNum == 0)
                            {
                                NewCrossFitting(ref pipes, true);
                            }
                            else if (1 == pipeCombineNum)
                            {
                                // With only the collinear pair merged, the merged pipe must
                                // intersect the third pipe. It fills the first two slots of the
                                // cross list, the unmerged third and fourth pipes fill the last
                                // two, and a layout with no intersection throws.
                                if (firstPipe.IsIntersection(thirdPipe.Piping))
                                {
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(thirdPipe.Piping);
                                    beatchPipe.Add(fourPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }

                            }
                            else if (2 == pipeCombineNum)
                            {
                                // With only the other pair merged, the collinear first and second
                                // pipes fill the first two slots and the merged third pipe fills
                                // the last two, again only if it intersects the first pipe.
                                if (firstPipe.IsIntersection(thirdPipe.Piping))
                                {
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(thirdPipe.Piping);
                                    beatchPipe.Add(thirdPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (3 == pipeCombineNum)
                            {
                                // When both pairs merged, no fitting is placed here; the two
                                // merged pipes are returned so that ConnectPipingPairs joins them.
                                returnPipings.Add(firstPipe);
                                returnPipings.Add(thirdPipe);
                            }
                        }
                        else if (firstPipe.IsPipingOnLine(thirdPipe.Piping))
                        {
                            // Same scheme with pipes one and three collinear. Pipes two and four
                            // form the other pair, and the intersection is tested against the
                            // second pipe.
                            if (firstPipe.Piping.Diameter == thirdPipe.Piping.Diameter && firstPipe.GetSystemElementId() == thirdPipe.GetSystemElementId())
                            {
                                firstPipe.Combine(thirdPipe.Piping);
                                pipeCombineNum++;
                            }
                            if (secondPipe.Piping.Diameter == fourPipe.Piping.Diameter && secondPipe.GetSystemElementId() == fourPipe.GetSystemElementId())
                            {
                                secondPipe.Combine(fourPipe.Piping);
                                pipeCombineNum = pipeCombineNum + 2;
                            }
                            if (pipeCombineNum == 0)
                            {
                                NewCrossFitting(ref pipes, true);
                            }
                            else if (1 == pipeCombineNum)
                            {
                                if (firstPipe.IsIntersection(secondPipe.Piping))
                                {
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(fourPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (2 == pipeCombineNum)
                            {
                                if (firstPipe.IsIntersection(secondPipe.Piping))
                                {
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(thirdPipe.Piping);
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(secondPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (3 == pipeCombineNum)
                            {
                                returnPipings.Add(firstPipe);
                                returnPipings.Add(secondPipe);
                            }
                        }
                        else if (firstPipe.IsPipingOnLine(fourPipe.Piping))
                        {
                            // Same scheme with pipes one and four collinear and pipes two and
                            // three as the other pair. The intersection is tested between the
                            // first and second pipes.
                            if (firstPipe.Piping.Diameter == fourPipe.Piping.Diameter && firstPipe.GetSystemElementId() == fourPipe.GetSystemElementId())
                            {
                                firstPipe.Combine(fourPipe.Piping);
                                pipeCombineNum++;
                            }
                            if (secondPipe.Piping.Diameter == thirdPipe.Piping.Diameter && secondPipe.GetSystemElementId() == thirdPipe.GetSystemElementId())
                            {
                                secondPipe.Combine(thirdPipe.Piping);
                                pipeCombineNum = pipeCombineNum + 2;
                            }
                            if (pipeCombineNum == 0)
                            {
                                NewCrossFitting(ref pipes, true);
                            }
                            else if (1 == pipeCombineNum)
                            {
                                if (firstPipe.IsIntersection(secondPipe.Piping))
                                {
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(thirdPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (2 == pipeCombineNum)
                            {
                                if (firstPipe.IsIntersection(secondPipe.Piping))
                                {
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(fourPipe.Piping);
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(secondPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (3 == pipeCombineNum)
                            {
                                returnPipings.Add(firstPipe);
                                returnPipings.Add(secondPipe);
                            }
                        }
                        else if (secondPipe.IsPipingOnLine(thirdPipe.Piping))
                        {
                            // Same scheme with pipes two and three collinear. Here flag 1 refers
                            // to that pair and flag 2 to pipes one and four, and the intersection
                            // test is between the first and second pipes.
                            if (secondPipe.Piping.Diameter == thirdPipe.Piping.Diameter && secondPipe.GetSystemElementId() == thirdPipe.GetSystemElementId())
                            {
                                secondPipe.Combine(thirdPipe.Piping);
                                pipeCombineNum++;
                            }
                            if (firstPipe.Piping.Diameter == fourPipe.Piping.Diameter && firstPipe.GetSystemElementId() == fourPipe.GetSystemElementId())
                            {
                                firstPipe.Combine(fourPipe.Piping);
                                pipeCombineNum = pipeCombineNum + 2;
                            }
                            if (pipeCombineNum == 0)
                            {
                                NewCrossFitting(ref pipes, true);
                            }
                            else if (1 == pipeCombineNum)
                            {
                                if (firstPipe.IsIntersection(secondPipe.Piping))
                                {
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(fourPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (2 == pipeCombineNum)
                            {
                                if (firstPipe.IsIntersection(secondPipe.Piping))
                                {
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(thirdPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (3 == pipeCombineNum)
                            {
                                returnPipings.Add(firstPipe);
                                returnPipings.Add(secondPipe);
                            }

                        }
                        else if (secondPipe.IsPipingOnLine(fourPipe.Piping))
                        {
                            // Same scheme with pipes two and four collinear and pipes one and
                            // three as the other pair. The merged second pipe leads the cross list
                            // in the flag 1 case.
                            if (secondPipe.Piping.Diameter == fourPipe.Piping.Diameter && secondPipe.GetSystemElementId() == fourPipe.GetSystemElementId())
                            {
                                secondPipe.Combine(fourPipe.Piping);
                                pipeCombineNum++;
                            }
                            if (firstPipe.Piping.Diameter == thirdPipe.Piping.Diameter && firstPipe.GetSystemElementId() == thirdPipe.GetSystemElementId())
                            {
                                firstPipe.Combine(thirdPipe.Piping);
                                pipeCombineNum = pipeCombineNum + 2;
                            }
                            if (pipeCombineNum == 0)
                            {
                                NewCrossFitting(ref pipes, true);
                            }
                            else if (1 == pipeCombineNum)
                            {
                                if (firstPipe.IsIntersection(secondPipe.Piping))
                                {
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(thirdPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (2 == pipeCombineNum)
                            {
                                if (firstPipe.IsIntersection(secondPipe.Piping))
                                {
                                    beatchPipe.Add(secondPipe.Piping);
                                    beatchPipe.Add(fourPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (3 == pipeCombineNum)
                            {
                                returnPipings.Add(firstPipe);
                                returnPipings.Add(secondPipe);
                            }

                        }
                        else if (thirdPipe.IsPipingOnLine(fourPipe.Piping))
                        {
                            // Same scheme with pipes three and four collinear and pipes one and
                            // two as the other pair. The intersection is tested between the first
                            // and third pipes, and a double merge returns pipes one and three.
                            if (thirdPipe.Piping.Diameter == fourPipe.Piping.Diameter && thirdPipe.GetSystemElementId() == fourPipe.GetSystemElementId())
                            {
                                thirdPipe.Combine(fourPipe.Piping);
                                pipeCombineNum++;
                            }
                            if (firstPipe.Piping.Diameter == secondPipe.Piping.Diameter && firstPipe.GetSystemElementId() == secondPipe.GetSystemElementId())
                            {
                                firstPipe.Combine(secondPipe.Piping);
                                pipeCombineNum = pipeCombineNum + 2;
                            }
                            if (pipeCombineNum == 0)
                            {
                                NewCrossFitting(ref pipes, true);
                            }
                            else if (1 == pipeCombineNum)
                            {
                                if (firstPipe.IsIntersection(thirdPipe.Piping))
                                {
                                    beatchPipe.Add(thirdPipe.Piping);
                                    beatchPipe.Add(thirdPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(secondPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (2 == pipeCombineNum)
                            {
                                if (firstPipe.IsIntersection(thirdPipe.Piping))
                                {
                                    beatchPipe.Add(thirdPipe.Piping);
                                    beatchPipe.Add(fourPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    beatchPipe.Add(firstPipe.Piping);
                                    NewCrossFitting(ref beatchPipe, true);
                                }
                                else
                                {
                                    throw new Exception("数据错误,不属于“且”字型");
                                }
                            }
                            else if (3 == pipeCombineNum)
                            {
                                returnPipings.Add(firstPipe);
                                returnPipings.Add(thirdPipe);
                            }

                        }
                        else if (firstPipe.IsIntersection(secondPipe.Piping))
                        {
                            // When no collinear pair exists, the first intersecting pair in this
                            // fixed order is returned for ConnectPipingPairs. The two other pipes
                            // are left out of the result.
                            returnPipings.Add(firstPipe);
                            returnPipings.Add(secondPipe);
                        }
                        else if (firstPipe.IsIntersection(thirdPipe.Piping))
                        {
                            returnPipings.Add(firstPipe);
                            returnPipings.Add(thirdPipe);
                        }
                        else if (firstPipe.IsIntersection(fourPipe.Piping))
                        {
                            returnPipings.Add(firstPipe);
                            returnPipings.Add(fourPipe);
                        }
                        else if (secondPipe.IsIntersection(thirdPipe.Piping))
                        {
                            returnPipings.Add(secondPipe);
                            returnPipings.Add(thirdPipe);
                        }
                        else if (secondPipe.IsIntersection(fourPipe.Piping))
                        {
                            returnPipings.Add(secondPipe);
                            returnPipings.Add(fourPipe);
                        }
                        else if (thirdPipe.IsIntersection(fourPipe.Piping))
                        {
                            returnPipings.Add(thirdPipe);
                            returnPipings.Add(fourPipe);
                        }
                        else
                        {
                            // When no pair intersects either, the first two pipes are returned
                            // anyway, so ConnectPipingPairs still receives a pair.
                            returnPipings.Add(firstPipe);
                            returnPipings.Add(secondPipe);
                        }

                        break;
                    }
                default:
                    {
                        // Counts of zero and of more than four end here, with an exception.
                        throw new Exception("数据错误,待修改数据字型");
                    }
            }
            return returnPipings;
        }

        #endregion
    }

    #endregion

}
