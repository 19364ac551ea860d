/*
 * Connects sprinkler heads and branch pipes to a main pipe in a Revit model by creating short
 * pipes and tee or elbow fittings. ConnUpDownSprinkler sorts the elements beside the main pipe
 * along it and splits them into runs of equal IndexOfDuct. It aligns each run and then builds
 * either one collector pipe for the run or a single perpendicular stub for a lone element.
 * ConnectBranchPipe and ConnectSprinklerPipe each handle one element list, sizing the new riser or
 * stub from the element connector's radius. PipeConnectHSprinklersTee joins one sprinkler to a
 * pipe inside a SubTransaction, calling FindIntersectionPoints when the connector axis misses the
 * pipe line. The main pipe variable is reassigned after each GetNextPipe call, so later steps work
 * on the pipe that call returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;

using WelviVio.Revit;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ConnUpDownSprinkler(IList<Pipe> listPipes, Pipe pipe)
        {
            bool result = true;
            IList<WelviVio.Revit.AutoConnectParameter> pipePara = null;
            IList<WelviVio.Revit.AutoConnectParameter> autoParaList = null;
            try
            {
                string errMsg = "";
                //管道所在文档
                Document document = pipe.Document;

                // IList<Pipe> cannot be passed where IList<Element> is expected because generic
                // lists are invariant, so the pipes are copied into an Element list.
                IList<Element> elemPipeGroup = new List<Element>();
                foreach (Element elem in listPipes)
                {
                    elemPipeGroup.Add(elem);
                }

                // The pipe is replaced before its connector origins are read, so startPoint and
                // endPoint come from the returned pipe.
                pipe = CheckPipeLength(pipe, elemPipeGroup);

                //初始化自定义类HYPiping
                HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
                //第一个管道点
                XYZ startPoint = hyPipe.StartConnector.Connector.Origin;
                //第二个管道点
                XYZ endPoint =  hyPipe.EndConnector.Connector.Origin;

                ConnectHelper connectHelper = new ConnectHelper();
                // Builds one entry per element of the group relative to the main pipe; these
                // entries are then ordered and tagged by their distance from the two end points.
                pipePara = connectHelper.InitHYPipe(pipe, elemPipeGroup);
                autoParaList = connectHelper.PositionAssign(connectHelper.OrderByDistanceOfEnd(startPoint, endPoint, pipePara), startPoint, endPoint);


                //根据FamilyInstance所在位置，对FamilyInstance进行分组
                IList<WelviVio.Revit.AutoConnectParameter> isAlignList = new List<WelviVio.Revit.AutoConnectParameter>();


                //遍历管道旁边的族实例点标识数
                int positionFlag = 1;
                int groupStart = 0;
                int index = 0;
                // Captured once; autoParaList is not modified inside the loops.
                int Count = autoParaList.Count();

                // The tee symbol is looked up once and passed to every GetNextPipe call below.
                FamilySymbol retuelTee = WelviVio.Revit.BradaDor.GetFamilySymbolByName(BuiltInCategory.OST_PipeFitting, "HY_Plumbing_RETU Tee", document, ref errMsg);

                // Splits the sorted entries into consecutive runs whose IndexOfDuct equals
                // positionFlag. For example, values [1,1,2,3,3] give groups {0,1}, {2} and {3,4},
                // with positionFlag taking 1, 2 and 3. The grouping expects the values to start at
                // 1 and rise by one per run.
                for (groupStart = 0; groupStart < Count; groupStart++)
                {
                    for (index = groupStart; index < Count; index++)
                    {
                        // The comparison is against the running group number, not against the
                        // previous entry.
                        if (autoParaList[index].IndexOfDuct == positionFlag)
                        {
                            isAlignList.Add(autoParaList[index]);
                        }
                        else
                        {
                            // The entry at index starts the next group. Setting groupStart to index - 1
                            // makes the outer loop's increment land exactly on it.
                            groupStart = index - 1;
                            break;
                        }
                    }

                    // If the inner loop ran to the end, index equals Count. Setting groupStart to Count -
                    // 1 then ends the outer loop after this group.
                    if (groupStart != index - 1)
                    {
                        groupStart = index - 1;
                    }

                    // With two or more elements a shared collector pipe is built; with one element
                    // a direct stub is built instead.
                    if (isAlignList.Count > 1)
                    {
                        // Elements are moved only when the helper reports that they are not yet
                        // aligned with the main pipe's start-to-end line.
                        if (!connectHelper.IsElementAlign(isAlignList))
                        {
                            List<Element> elemList = new List<Element>();

                            foreach (AutoConnectParameter autoPara in isAlignList)
                            {
                                elemList.Add(document.GetElementById(autoPara.ElementId));
                            }
                            connectHelper.AlignElement(startPoint, endPoint, elemList);
                        }


                        IList<Element> elemGroup = new List<Element>();
                        // Because the maximum starts at 0, a group whose points all coincide
                        // leaves startParPoint null and skips the whole block.
                        double maxParameterValue = 0;
                        double parameterValue = 0;

                        XYZ startParPoint = null;
                        XYZ endParPoint = null;

                        // Checks every pair to find the two PipePoints farthest apart. For points
                        // at 0, 2 and 5 ft along the pipe, the pair (0, 5) wins with a distance of
                        // 5, so the collector spans the whole group.
                        for (int idx1 = 0; idx1 < isAlignList.Count - 1; idx1++)
                        {
                            for (int idx2 = idx1 + 1; idx2 < isAlignList.Count; idx2++)
                            {
                                parameterValue = BradaDor.DistanceTwoXYZ(isAlignList[idx1].PipePoint, isAlignList[idx2].PipePoint);
                                //求最大间距值
                                if (parameterValue > maxParameterValue)
                                {
                                    maxParameterValue = parameterValue;
                                    startParPoint = isAlignList[idx1].PipePoint;
                                    endParPoint = isAlignList[idx2].PipePoint;
                                }
                            }
                        }

                        if (startParPoint != null)
                        {
                            // The segment between the extreme points is used later to find an
                            // existing system pipe that ends on this span.
                            ObmeMex sLine = new ObmeMex(startParPoint, endParPoint);

                            //从喷淋头的连接组选取一定范围的管段，新建一条管道
                            Pipe sprayNewPipe = BradaDor.NewPipe(pipe, startParPoint, endParPoint);

                            HYPiping<Pipe> sprayNewPipe2 = new HYPiping<Pipe>(sprayNewPipe);

                            XYZ s_startPoint = sprayNewPipe2.StartConnector.Origin;
                            XYZ s_endPoint = sprayNewPipe2.EndConnector.Origin;


                            foreach (AutoConnectParameter autoPara in isAlignList)
                            {
                                elemGroup.Add(document.GetElementById(autoPara.ElementId));
                            }

                            // The group element nearest the main pipe supplies the diameter for
                            // both the collector and the fallback stub.
                            Pipe breakpipe = FindClosestElement(elemGroup, pipe) as Pipe;

                            HYPiping<Pipe> firstSprayHYPipe = new HYPiping<Pipe>(breakpipe);
                            double lastDiameter = breakpipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();

                            // The diameter parameter is in feet, and multiplying by 304.8 turns it
                            // into millimetres; for example, 0.082 ft becomes about 25 mm.
                            sprayNewPipe2.SetDiameter(lastDiameter * 304.8);

                            //找到与该管段相连的连接件
                            Connector connAddr = BradaDor.GetConnectConnector(BradaDor.GetPipeConnConnector(breakpipe)[0]);


                            // pipePara is reused, now measured against the collector instead of
                            // the main pipe.
                            pipePara = connectHelper.InitHYPipe(sprayNewPipe, elemGroup);

                            elemGroup.Clear();

                            // Orders the group along the collector from s_startPoint.
                            IList<WelviVio.Revit.AutoConnectParameter> items = connectHelper.PositionAssign(connectHelper.OrderByDistanceOfEnd(s_startPoint, s_endPoint, pipePara), s_startPoint, s_endPoint);
                            for (int i = 0; i < items.Count; i++)
                            {
                                errMsg = "在选中的管段上没有找到相应的连接点";

                                Pipe p1 = document.GetElementById(items[i].ElementId) as Pipe;

                                // sprayNewPipe takes the returned pipe, so the next element is
                                // joined to whatever piece that call handed back.
                                sprayNewPipe = GetNextPipe(s_startPoint, p1, sprayNewPipe, document, retuelTee, ref errMsg);
                            }



                            // Becomes true once an existing system pipe touching the collector
                            // span has been tied into the main pipe.
                            bool sw = false;
                            // Only pipes of the same piping system type as the main pipe are
                            // examined.
                            foreach (Element loopElem in WelviVio.Revit.HYElementFilter.GetElementByClass(typeof(Pipe), document, pipe.GetParameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).AsElementId()))
                            {
                                HYPiping<Pipe> hyPipeConn = new HYPiping<Pipe>(loopElem as Pipe);


                                // A candidate needs one end on the collector span. GetDLineP then
                                // gives a point from the main pipe line and the candidate's line,
                                // and the candidate is joined only if that point lies on its own
                                // curve.
                                if (sLine.IsPointOnLine(hyPipeConn.StartConnector.Origin) || sLine.IsPointOnLine(hyPipeConn.EndConnector.Origin))
                                {
                                    XYZ vPoint = BradaDor.GetDLineP(startPoint, endPoint, hyPipeConn.StartConnector.Origin, hyPipeConn.EndConnector.Origin);

                                    if (hyPipeConn.IsPointOnPipingCurve(vPoint))
                                    {
                                        pipe = GetNextPipe(startPoint, hyPipeConn.Piping, pipe, document, retuelTee, ref errMsg);

                                        sw = true;
                                        break;
                                    }
                                }
                            }

                            // No existing pipe was found, so the fittings beside connAddr are
                            // removed and a new stub runs from breakpipe's midpoint to the main
                            // pipe.
                            if (!sw)
                            {
                                List<Connector> connectorList = BradaDor.GetPipeConnConnector(BradaDor.GetConnectConnector(connAddr).Owner as Pipe);

                                IList<Pipe> pipeListNew = new List<Pipe>();

                                foreach (Connector connector in connectorList)
                                {
                                    // Connectors whose linked connector sits at connAddr's origin
                                    // are skipped. For every other one, the pipes on all
                                    // connectors of the element beyond it are recorded, and then
                                    // that element is deleted.
                                    if (!connAddr.Origin.IsAlmostEqualTo(BradaDor.GetConnectConnector(connector).Origin))
                                    {
                                        Element elem = BradaDor.GetConnectConnector(connector).Owner;
                                        foreach (Connector conn in BradaDor.GetElementAllConnector(elem))
                                        {
                                            pipeListNew.Add(BradaDor.GetConnectConnector(conn).Owner as Pipe);
                                        }

                                        document.DeleteElement(elem);
                                    }
                                }

                                XYZ middlePoint = (firstSprayHYPipe.StartConnector.Origin + firstSprayHYPipe.EndConnector.Origin) / 2;
                                // The stub keeps the midpoint's height and takes the projection's
                                // XY, so it is horizontal. For example, midpoint (3,4,10)
                                // projecting to (3,0,9) gives (3,0,10).
                                XYZ verticalPoint = new XYZ(hyPipe.GetProject(middlePoint).X, hyPipe.GetProject(middlePoint).Y, middlePoint.Z);

                                //设置管径
                                Pipe newPipe = BradaDor.NewPipe(pipe, middlePoint, verticalPoint);

                                new HYPiping<Pipe>(newPipe).SetDiameter(lastDiameter * 304.8);

                                // The model is regenerated so the new pipe's geometry and size are
                                // current before fittings are made.
                                document.Regenerate();

                                pipeListNew.Add(newPipe);

                                pipe = GetNextPipe(startPoint, newPipe, pipe, document, retuelTee, ref errMsg);

                                // The recorded pipes plus the new stub are passed on together.
                                result = NewSomeConnect(pipeListNew);

                                pipeListNew.Clear();
                            }
                        }
                    }
                    //单管
                    else
                    {
                        XYZ middlePoint = null;
                        XYZ verticalPoint = null;

                        // The lone element's diameter is read through the pipe diameter parameter.
                        double parameter = document.GetElementById(isAlignList[0].ElementId).GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();

                        middlePoint = isAlignList[0].PipePoint;
                        verticalPoint = new XYZ(hyPipe.GetProject(middlePoint).X, hyPipe.GetProject(middlePoint).Y, middlePoint.Z);

                        //设置管径
                        Pipe newPipe = BradaDor.NewPipe(pipe, middlePoint, verticalPoint);

                        new HYPiping<Pipe>(newPipe).SetDiameter(parameter * 304.8);

                        // The first call ties the stub to the element's own pipe, and its return
                        // value is discarded. The second call ties the stub to the main pipe and
                        // keeps the result.
                        GetNextPipe(startPoint, newPipe, (document.GetElementById(isAlignList[0].ElementId) as Pipe), document, retuelTee, ref errMsg);
                        pipe = GetNextPipe(startPoint, newPipe, pipe, document, retuelTee, ref errMsg);
                    }

                    // The list is cleared so the next group starts empty, and the model is
                    // regenerated before positionFlag advances to the next run number.
                    isAlignList.Clear();
                    document.Regenerate();
                    positionFlag++;
                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs a horizontal branch from the element nearest the pipe across to breakHYPiping,
        /// shifted by extendVec, and sizes it from the first entry's connector. Where an elbow sat
        /// at the far end of the element's pipe, that elbow is replaced by a tee. The method
        /// returns the pipe given back by a final GetNextPipe call from endPoint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe ConnectBranchPipe(Document document, HYPiping<Pipe> breakHYPiping, Pipe pipe, IList<WelviVio.Revit.AutoConnectParameter> autoParaList, XYZ startPoint, XYZ endPoint, XYZ extendVec)
        {

            string errMsg = "";
            Pipe outPipe = null;
            Pipe inPipe = null;

            FamilySymbol familySymbol = WelviVio.Revit.BradaDor.GetFamilySymbolByName(BuiltInCategory.OST_PipeFitting, "HY_Plumbing_RETU Tee", document, ref errMsg);
            // Connector radius is in feet, so twice the radius gives the diameter used for the new
            // pipe.
            double paramValue = BradaDor.GetElementConnector(document.GetElementById(autoParaList[0].ElementId) as FamilyInstance).Radius * 2;

            IList<Element> elemGroup = new List<Element>();

            foreach (AutoConnectParameter autoPara in autoParaList)
            {
                elemGroup.Add(document.GetElementById(autoPara.ElementId));
            }

            Element targetElem = FindClosestElement(elemGroup, pipe);

            LocationPoint lp = targetElem.Location as LocationPoint;
            Connector conn = BradaDor.GetElementConnector(targetElem as Element);

            // When the element is connected, outPipe is its pipe. tempConn is outPipe's end
            // farther from the element; with distances of 0.1 and 2.0, the second end is chosen.
            // If the fitting on that end is an elbow, the pipe on the elbow's other side becomes
            // inPipe and the elbow is deleted.
            if (conn.IsConnected)
            {
                outPipe = BradaDor.GetConnectConnector(conn).Owner as Pipe;
                HYPiping<Pipe> hyelbow = new HYPiping<Pipe>(outPipe);

                Connector tempConn = hyelbow.StartConnector.Connector.Origin.DistanceTo(conn.Origin) > hyelbow.EndConnector.Connector.Origin.DistanceTo(conn.Origin) ? hyelbow.StartConnector.Connector : hyelbow.EndConnector.Connector;

                Connector pipeConnConn = BradaDor.GetConnectConnector(tempConn);

                if (((MechanicalFitting)(pipeConnConn.Owner as FamilyInstance).MEPModel).PartType == PartType.Elbow)
                {
                    foreach (Connector connector in BradaDor.GetElementAllConnector(pipeConnConn.Owner))
                    {
                        Connector tempConnector = BradaDor.GetConnectConnector(connector);

                        // Owner ids are compared so that outPipe itself is skipped and only the
                        // opposite pipe is kept.
                        if (tempConnector.Owner.Id != tempConn.Owner.Id)
                        {
                            inPipe = tempConnector.Owner as Pipe;
                        }
                    }
                    document.DeleteElement(pipeConnConn.Owner);
                    document.Regenerate();
                }
            }
            // p1 takes the element's XY at startPoint's height, and p2 is its projection onto
            // breakHYPiping at the same height.
            XYZ p1 = new XYZ(lp.Point.X, lp.Point.Y, startPoint.Z);
            XYZ p2 = new XYZ(breakHYPiping.GetProject(p1).X, breakHYPiping.GetProject(p1).Y, p1.Z);

            Pipe newPipe = BradaDor.NewPipe(pipe, p1 + extendVec, p2 + extendVec);

            //设置立管管径
            SetPipeDiameter(newPipe, paramValue);
            document.Regenerate();

            IList<Pipe> listPipes = new List<Pipe>();
            // outPipe and inPipe stay null when the element is unconnected or no elbow was found,
            // but they are still added to the list.
            listPipes.Add(outPipe);
            listPipes.Add(inPipe);
            listPipes.Add(newPipe);
            //三通定管大小
            bool result = NewTeeFitting(ref listPipes, true);
            // If the tee fails, fittings on each end of inPipe are removed, keeping the last pipe
            // seen beyond them as theOtherPipe. outPipe and inPipe are then rejoined by an elbow,
            // and the tee is retried with theOtherPipe; the retry's result is ignored.
            if (!result && inPipe != null)
            {
                listPipes.Clear();
                List<Connector> conns = BradaDor.GetPipeConnConnector(inPipe);

                Pipe theOtherPipe = null;
                foreach (Connector connector in conns)
                {
                    Connector tempConnector = BradaDor.GetConnectConnector(connector);

                    foreach (Connector conne in BradaDor.GetElementAllConnector(tempConnector.Owner))
                    {
                        Connector tconne = BradaDor.GetConnectConnector(conne);
                        if (tconne.Owner.Id != inPipe.Id)
                        {
                            theOtherPipe = tconne.Owner as Pipe;
                        }
                    }
                    document.DeleteElement(tempConnector.Owner);
                    document.Regenerate();
                }
                TryJoinWithElbow(outPipe, inPipe);
                listPipes.Add(theOtherPipe);
                listPipes.Add(inPipe);
                listPipes.Add(newPipe);
                NewTeeFitting(ref listPipes, true);
                listPipes.Clear();
            }

            document.Regenerate();


            // Unlike the other callers, this call uses endPoint as the reference point.
            pipe = GetNextPipe(endPoint, newPipe, pipe, document, familySymbol, ref errMsg);

            document.Regenerate();

            return pipe;
        }

        /// <summary>
        /// Acts on the first entry's PositionFlag. For 3, it builds a stub perpendicular to
        /// breakHYPiping and joins it to the head. For 1, it builds two stacked risers, but only
        /// when VectorToDuct has length. For 2, it only aligns the element. Any other value returns
        /// pipe unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe ConnectSprinklerPipe(Document document, HYPiping<Pipe> breakHYPiping, Pipe pipe, IList<WelviVio.Revit.AutoConnectParameter> autoParaList, XYZ startPoint, XYZ endPoint, XYZ extendVec)
        {
            string errMsg = "";

            FamilySymbol retuelTee = WelviVio.Revit.BradaDor.GetFamilySymbolByName(BuiltInCategory.OST_PipeFitting, "HY_Plumbing_RETU Tee", document, ref errMsg);

            ConnectHelper connectHelper = new ConnectHelper();
            double paramValue = BradaDor.GetElementConnector(document.GetElementById(autoParaList[0].ElementId) as FamilyInstance).Radius * 2; ;

            // The stub runs from the element's location to its projection on breakHYPiping at the
            // same height.
            if (autoParaList[0].PositionFlag == 3)
            {
                XYZ startPointTemp = autoParaList[0].LocationPoint.Point;
                XYZ verticalPoint = new XYZ(breakHYPiping.GetProject(startPointTemp).X, breakHYPiping.GetProject(startPointTemp).Y, startPointTemp.Z);

                Pipe newPipe = BradaDor.NewPipe(pipe, startPointTemp, verticalPoint);
                HYPiping<Pipe> hynewpipe = new HYPiping<Pipe>(newPipe);

                //设置管径                
                SetPipeDiameter(newPipe, paramValue);
                document.Regenerate();

                //连接喷头
                if (!autoParaList[0].Connector.IsConnected)
                {
                    FamilyInstance elem1Fi = document.GetElementById(autoParaList[0].ElementId) as FamilyInstance;
                    Connector headConnector = GetFirstConnector(elem1Fi);
                    Connector pipeStartConnector = hynewpipe.StartConnector.Connector;
                    Connector pipeEndConnector = hynewpipe.EndConnector.Connector;
                    // The pipe end whose direction is opposite the head connector's Z axis is
                    // joined to the head. If neither end matches, no connection is made.
                    if (hynewpipe.StartConnector.Direction.IsAlmostEqualTo(-headConnector.CoordinateSystem.BasisZ))
                    {
                        pipeStartConnector.ConnectTo(headConnector);
                    }
                    else if (hynewpipe.EndConnector.Direction.IsAlmostEqualTo(-headConnector.CoordinateSystem.BasisZ))
                    {
                        pipeEndConnector.ConnectTo(headConnector);
                    }
                }

                pipe = ResolveNextPipe(startPoint, newPipe, pipe, document, retuelTee, ref errMsg);
            }
            else if (autoParaList[0].PositionFlag == 1)
            {
                // Vectors shorter than 0.0001 ft count as zero, and then nothing is built.
                if (autoParaList[0].VectorToDuct.GetLength() > 0.0001)
                {
                    connectHelper.AlignElement(startPoint, endPoint, document.GetElementById(autoParaList[0].ElementId));

                    Element elemTarget = document.GetElementById(autoParaList[0].ElementId);

                    LocationPoint lp = elemTarget.Location as LocationPoint;
                    // 100 divided by 304.8 is 100 mm expressed in feet, about 0.328 ft, measured
                    // along the connector's Z axis.
                    XYZ verticalPoint = lp.Point + (BradaDor.GetElementConnector(elemTarget).CoordinateSystem.BasisZ / 304.8) * 100;

                    Pipe newPipe = BradaDor.NewPipe(pipe, lp.Point, verticalPoint);

                    //设置立管管接头半径
                    SetPipeDiameter(newPipe, paramValue);


                    BradaDor.ConnectTwoElement(elemTarget, newPipe);
                    // A second 100 mm segment rises along world Z from the top of the first.
                    Pipe newPipe2 = BradaDor.NewPipe(pipe, verticalPoint, verticalPoint + new XYZ(0, 0, 100 / 304.8));

                    SetPipeDiameter(newPipe2, paramValue);


                    document.Regenerate();

                    // Joins the two risers and discards the result; the next call ties the upper
                    // riser into the main pipe.
                    GetNextPipe(startPoint, newPipe, newPipe2, document, retuelTee, ref errMsg);

                    pipe = GetNextPipe(startPoint, newPipe2, pipe, document, retuelTee, ref errMsg);

                    document.Regenerate();
                }
            }
            else if (autoParaList[0].PositionFlag == 2)
            {
                connectHelper.AlignElement(startPoint, endPoint, document.GetElementById(autoParaList[0].ElementId));
            }

            return pipe;
        }

        /// <summary>
        /// Returns the foot of point on the pipe's bounded curve. It adds a second point when the
        /// unbounded line from startPointTemp to point meets the line through that foot along the
        /// cross product of the two directions. intFlag is 1 only when the foot lies strictly
        /// inside the pipe, more than 0.01 ft from either end, and is 0 otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// 计算管道过族实例点的法向量垂线与管段的交点和过族实例点的交点，得到两个XYZ类型的值
        /// </summary>
        /// <param name="startPointTemp"></param>
        /// <param name="point"></param>
        /// <param name="hyPipe"></param>
        /// <param name="intFlag"></param>
        /// <returns></returns>
        private IList<XYZ> FindIntersectionPoints(XYZ startPointTemp, XYZ point, HYPiping<Pipe> hyPipe, ref int intFlag)
        {
            IList<XYZ> resultList = new List<XYZ>();

            // Projecting onto the bounded curve clamps the result to the pipe ends, while the
            // unbounded copy below does not. For a pipe from x=0 to x=10 and a point at x=12, the
            // projections are 10 and 12, so intFlag becomes 0.
            IntersectionResult curveResult = hyPipe.GetLocationCurve().Project(point);

            Curve c1 = Line.CreateBound(hyPipe.StartConnector.Origin, hyPipe.EndConnector.Origin);
            c1.MakeUnbound();
            IntersectionResult curveResult2 = c1.Project(point);

            resultList.Add(curveResult.XYZPoint);

            Line dcLine = c1 as Line;
            Line lineFind = Line.CreateBound(startPointTemp, point);
            // The normal is perpendicular to both the pipe and the connector axis, so NL1 lies
            // across the pipe through the foot point.
            XYZ normVect = dcLine.Direction.CrossProduct(lineFind.Direction);
            Line NL1 = Line.CreateBound(curveResult.XYZPoint, curveResult.XYZPoint + normVect);

            lineFind.MakeUnbound();
            NL1.MakeUnbound();

            IntersectionResultArray intersRef = new IntersectionResultArray();

            SetComparisonResult sr = lineFind.Intersect(NL1, out intersRef);
            // The second point is added only for a real intersection, so callers must check Count
            // before reading index 1.
            if (SetComparisonResult.Disjoint != sr && !intersRef.IsEmpty)
            {
                resultList.Add(intersRef[0].XYZPoint);
            }

            XYZ resultXyz = curveResult.XYZPoint;
            if (curveResult.XYZPoint.IsAlmostEqualTo(curveResult2.XYZPoint))
            {
                // 0.01 ft is about 3 mm, so feet this close to either connector count as the
                // pipe's end.
                if (resultXyz.IsAlmostEqualTo(hyPipe.StartConnector.Origin) || resultXyz.IsAlmostEqualTo(hyPipe.EndConnector.Origin) || resultXyz.DistanceTo(hyPipe.StartConnector.Origin) < 0.01 || resultXyz.DistanceTo(hyPipe.EndConnector.Origin) < 0.01)
                {
                    intFlag = 0;
                }
                else
                {
                    intFlag = 1;
                }
            }
            else
            {
                intFlag = 0;
            }

            return resultList;
        }

        /// <summary>
        /// Every change runs inside a SubTransaction that is committed only on success. The finally
        /// block rolls back anything left uncommitted, whether the method returned false or threw.
        /// Exceptions, including the already-connected case, are passed on to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PipeConnectHSprinklersTee(Pipe pipe, FamilyInstance sprinklers)
        {
            //是否连接成功
            bool isconnect = false;
            SubTransaction subTran = null;
            try
            {
                //管道所在Document
                Document document = pipe.Document;

                //喷淋连接器
                Connector sConn = GetFirstConnector(sprinklers);

                // The subtransaction starts before the connection check, so the throw below still
                // leads to a rollback.
                subTran = new SubTransaction(document);
                subTran.Start();

                //若已连接返回
                if (sConn != null && sConn.IsConnected)
                {
                    throw new Exception("已连接");
                }
                //构造得到喷淋的连接法向量线
                IList<XYZ> temDcPoint = new List<XYZ>();
                temDcPoint.Add(sConn.Origin);
                // The connector origin and its offset point define the sprinkler's connection
                // axis.
                temDcPoint.Add(GetConnectorOffsetPoint(sConn));

                //得到直管线
                HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
                Curve temDLine = Line.CreateBound(temDcPoint[0], temDcPoint[1]);
                Curve temPLine = Line.CreateBound(hyPipe.StartConnector.Origin, hyPipe.EndConnector.Origin);
                // Both lines are unbounded so that an intersection beyond either segment's ends is
                // still found.
                temDLine.MakeUnbound();
                temPLine.MakeUnbound();

                //求垂直点
                XYZ temPoint = GetCurveIntersection(temDLine, temPLine);
                // When the axis meets the pipe line, a single pipe runs from that point to the
                // sprinkler. The main pipe is split there, and a tee joins both halves to the new
                // pipe.
                if (temPoint != null)
                {
                    //以垂直点为端点创造新管道，与喷淋点连接
                    Pipe newPipe = BradaDor.NewPipe(pipe, temPoint, sConn.Origin);
                    BradaDor.ConnectTwoElement(sConn, newPipe);
                    ApplyConnectorSizeToPipe(sConn, newPipe);
                    //调节附近管道
                    HYPiping<Pipe> newHYPipe = new HYPiping<Pipe>(newPipe);

                    //打断top线，从intPoint那一分为二
                    IList<Pipe> newPipes = hyPipe.Separate(temPoint);
                    document.Regenerate();

                    // A failed split leaves isconnect false, so the new pipe is rolled back.
                    if (newPipes != null)
                    {
                        HYPiping<Pipe> HYPipe2 = new HYPiping<Pipe>(newPipes[1]);
                        //创造三通
                        document.Create.NewTeeFitting(hyPipe.GetAppropriateConnector(temPoint),
                        HYPipe2.GetAppropriateConnector(temPoint), newHYPipe.GetAppropriateConnector(temPoint));
                        isconnect = true;
                    }
                    else
                    {
                        isconnect = false;
                    }
                }
                else
                {
                    // When the axis misses the pipe line, point [0] is the foot on the main pipe
                    // and point [1] lies on the sprinkler axis. A pipe runs from [1] to the
                    // sprinkler, a second pipe runs from [0] to [1] with an elbow between them,
                    // and a tee is placed on the main pipe at [0]. parFlag is not read afterwards.
                    int parFlag = 1;
                    //得到交点
                    IList<XYZ> gCPOJoinPoints = FindIntersectionPoints(temDcPoint[0], temDcPoint[1], hyPipe, ref parFlag);
                    // Without a second point nothing is created and isconnect stays false.
                    if (gCPOJoinPoints != null && gCPOJoinPoints.Count > 1)
                    {
                        //构造水平管
                        Pipe newPipe = BradaDor.NewPipe(pipe, gCPOJoinPoints[1], sConn.Origin);
                        ApplyConnectorSizeToPipe(sConn, newPipe);
                        BradaDor.ConnectTwoElement(sConn, newPipe);
                        //构造弯头，与水平管连接
                        Pipe newPipe2 = BradaDor.NewPipe(hyPipe.Piping, gCPOJoinPoints[0], gCPOJoinPoints[1]);
                        ApplyConnectorSizeToPipe(sConn, newPipe2);
                        document.Regenerate();
                        HYPiping<Pipe> hyPipe2 = new HYPiping<Pipe>(newPipe);
                        HYPiping<Pipe> hyPipe3 = new HYPiping<Pipe>(newPipe2);
                        document.Create.NewElbowFitting(hyPipe2.GetAppropriateConnector(gCPOJoinPoints[1]), hyPipe3.GetAppropriateConnector(gCPOJoinPoints[1]));
                        //打断top线，从intPoint那一分为二
                        IList<Pipe> newPipes = hyPipe.Separate(gCPOJoinPoints[0]);
                        document.Regenerate();


                        if (newPipes != null)
                        {
                            HYPiping<Pipe> hypipter = new HYPiping<Pipe>(newPipes[1]);
                            document.Create.NewTeeFitting(hyPipe.GetAppropriateConnector(gCPOJoinPoints[0]),
                            hypipter.GetAppropriateConnector(gCPOJoinPoints[0]), hyPipe3.GetAppropriateConnector(gCPOJoinPoints[0]));
                            isconnect = true;
                        }
                        else
                        {
                            isconnect = false;
                        }
                    }
                }
                document.Regenerate();
                // Only a successful tee commits; every other path is rolled back in finally.
                if (isconnect)
                {
                    subTran.Commit();
                }
                return isconnect;
            }
            catch (Exception e)
            {
                isconnect = false;
                throw e;
            }
            finally
            {
                // Covers both a false result and an exception, since in either case the status is
                // not Committed.
                if (subTran != null && TransactionStatus.Committed != subTran.GetStatus())
                {
                    subTran.RollBack();
                }
            }
        }
    }
}
