/*
 * Connects a set of sprinkler heads to a main sprinkler pipe in a Revit document by drawing
 * branches, risers and fittings. PipeConnectHSprinklersByRectangleType2 asks ConnectHelper to
 * order the heads along the main pipe and tag each with a group number and a position flag. It
 * then handles one group at a time. A multi-head group gets a horizontal branch across its heads,
 * and that branch is joined back to the main. A single head flagged 3 gets a short branch, and
 * heads flagged 1 or 2 get tees, take-offs or elbows. GetNextPipe splices each branch into the
 * main and returns the main-pipe piece the next group continues on, so the pipe reference changes
 * as the loop advances. ConnectCrossSprinklers, GetEndPointOfPipe and GetSubsequentParameters
 * split a group around a cross fitting and chain tees along each resulting piece, with Regenerate
 * called between edits so later geometry reads see the new elements.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using System;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        #region 喷淋管连接
        /// <summary>
        /// Returns true without touching the model when there is nothing to connect. Returns false
        /// when the first head's connector is farther in Z from its insertion point than the branch
        /// offset, or when any step throws. Otherwise it returns whether the shared message string
        /// was empty after the last group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PipeConnectHSprinklersByRectangleType2(Autodesk.Revit.DB.Plumbing.Pipe pipe,
            IList<Element> listSprinklers, double dSprinklerBranchOffset)
        {
            if (pipe == null || listSprinklers == null || listSprinklers.Count < 1)
            {
                return true;
            }

            bool succeeded = false;
            IList<AutoConnectParameter> autoConnect = null;
            IList<AutoConnectParameter> autoConnectOrder = null;
            try
            {
                string message = "";
                var doc = pipe.Document;
                // CheckPipeLength may hand back a different pipe, so everything below reads from
                // the returned one.
                pipe = CheckPipeLength(pipe, listSprinklers);

                var hyPipe = new HYPiping<Pipe>(pipe);
                // These two origins fix the main-pipe axis. They are captured once and reused for
                // ordering, alignment, riser detection and GetNextPipe, even after the main pipe
                // has been split.
                var startPoint = hyPipe.StartConnector.Connector.Origin;
                var endPoint = hyPipe.EndConnector.Connector.Origin;
                var helper = new ConnectHelper();
                //获取导入并初始化数据
                autoConnect = helper.InitHYElement(pipe, listSprinklers);
                //根据距离大小分配类型
                autoConnectOrder = helper.PositionAssign(helper.OrderByDistanceOfEnd(startPoint, endPoint, autoConnect), startPoint,
                    endPoint);
                // Only the first head is sampled: its connector supplies the diameter and the
                // BasisZ direction used for every branch in every group.
                var firstSprinkler = BradaDor.GetElementConnector(listSprinklers[0]);
                var firstLocation = listSprinklers[0].Location as LocationPoint;
                // The offset is treated as metres: ×1000 gives millimetres and /304.8 gives feet,
                // Revit's internal length unit. Example: 0.1 → 100 mm → about 0.328 ft; a
                // connector more than that from the insertion point in Z stops the method before
                // anything is drawn.
                if (Math.Abs(firstSprinkler.Origin.Z - firstLocation.Point.Z) >
                    dSprinklerBranchOffset * 1000 / 304.8)
                {
                    return false;
                }

                // Radius is in feet, so this diameter is in feet and is multiplied by 304.8
                // wherever SetDiameter is called.
                double diameter = firstSprinkler.Radius * 2;
                //原喷淋头的方向，Z轴的单位向量
                XYZ normal = firstSprinkler.CoordinateSystem.BasisZ;

                // indexArr holds one group at a time and is emptied at the end of each outer pass;
                // index is the group number the inner loop searches for, starting at 1.
                IList<AutoConnectParameter> indexArr = new List<AutoConnectParameter>();
                int index = 1;
                int i = 0;
                int k = 0;
                int length = autoConnectOrder.Count;
                //最后抬升绘制的管道系统族类型
                var systemType = BradaDor.GetFamilySymbolByName("HY_通用模型_风道系统", "HY_风道弯头系统", doc, ref message);
                // Each outer pass consumes the next run of consecutive entries whose IndexOfDuct
                // equals index, then leaves i on that run's last entry so i++ starts the next run.
                // Example: IndexOfDuct 1,1,2,3,3 gives groups {0,1}, {2}, {3,4} for index 1, 2, 3.
                for (i = 0; i < length; i++)
                {
                    for (k = i; k < length; k++)
                    {
                        if (autoConnectOrder[k].IndexOfDuct == index)
                        {
                            indexArr.Add(autoConnectOrder[k]);
                        }
                        else
                        {
                            // Step back one so the outer increment lands on the first entry of the
                            // next group.
                            i = k - 1;
                            break;
                        }
                    }

                    // Reached when the inner loop ran to the end of the list; k equals length, so
                    // i becomes length−1 and the outer loop ends after this group.
                    if (i != k - 1)
                    {
                        i = k - 1;
                    }

                    if (indexArr.Count > 1)
                    {
                        // Heads that ConnectHelper reports as not aligned are moved relative to
                        // the main-pipe axis before the branch is drawn.
                        if (!helper.IsElementAlign(indexArr))
                        {
                            var nowElements = new List<Element>();
                            foreach (var item in indexArr)
                            {
                                nowElements.Add(doc.GetElementById(item.ElementId));
                            }

                            helper.AlignElement(startPoint, endPoint, nowElements);
                        }

                        IList<Element> listPipe = new List<Element>();
                        double len = 0, lens = 0;
                        XYZ positionXyzFirst = null;
                        XYZ positionXyzSecond = null;

                        // Compares each pair once (j < h). Only a strictly longer distance
                        // replaces the kept pair, so on ties the first pair found stays. Both ends
                        // are lifted along the first head's connector direction by the converted
                        // offset.
                        for (int j = 0; j < indexArr.Count - 1; j++)
                        {
                            //还有第三喷淋头，两两比对，唯一大者便是绘制标准
                            for (int h = j + 1; h < indexArr.Count; h++)
                            {
                                lens = BradaDor.DistanceTwoXYZ(indexArr[j].LocationPoint.Point,
                                    indexArr[h].LocationPoint.Point);
                                if (lens > len)
                                {
                                    len = lens;
                                    positionXyzFirst = indexArr[j].LocationPoint.Point +
                                                       dSprinklerBranchOffset * 1000
                                                       / 304.8 *
                                                       normal; //喷淋头连接处前后端点，需偏移一定距离，用原喷淋头方向。
                                    positionXyzSecond = indexArr[h].LocationPoint.Point + dSprinklerBranchOffset * 1000 / 304.8 *
                                                        normal;
                                }
                            }
                        }

                        // Stays null only when every pair measured zero apart; such a group gets
                        // no branch and no connection to the main.
                        if (positionXyzFirst != null)
                        {
                            //先绘制横管连接喷标头，注意使用的尺寸以及系统族内容
                            var line = new ObmeMex(positionXyzFirst, positionXyzSecond);
                            // NewPipe is given the main pipe alongside the two endpoints; the
                            // diameter is then overwritten with the head connector's size.
                            var branch = BradaDor.NewPipe(pipe, positionXyzFirst, positionXyzSecond);
                            //首先将主管分支管直径统一
                            new HYPiping<Pipe>(branch).SetDiameter(diameter * 304.8);
                            doc.Regenerate();
                            //绘制喷淋支管道链接
                            foreach (var item in indexArr)
                            {
                                listPipe.Add(doc.GetElementById(item.ElementId));
                            }

                            // listPipe now holds the group's heads, so the parameter list is no
                            // longer needed here.
                            indexArr.Clear();
                            //支管两端都要连接喷水口，叠加一次循环
                            PipeConnectHSprinklersByRectangle(branch, listPipe, 1);
                            {
                                // 1 检测点位于某段管线时绘制三通
                                var isConnect = false;
                                // Scans every pipe with the main pipe's piping system type. A pipe
                                // with an end on the branch line, whose curve also contains the
                                // point GetDLineP derives from the main axis and that pipe's ends,
                                // is treated as an existing riser, and the main is joined through
                                // it instead of drawing a new drop.
                                var riserPipes =
                                    HYElementFilter.GetElementByClass(typeof(Pipe), doc,
                                        pipe.GetParameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM)
                                            .AsElementId());
                                foreach (var item in riserPipes)
                                {
                                    var riserPipe = new HYPiping<Pipe>(item as Pipe);
                                    if (line.IsPointOnLine(riserPipe.StartConnector.Origin) ||
                                        line.IsPointOnLine(riserPipe.EndConnector.Origin))
                                    {
                                        var checkLinePoint = BradaDor.GetDLineP(startPoint,
                                            endPoint, riserPipe.StartConnector.Origin, riserPipe.EndConnector.Origin);
                                        if (riserPipe.IsPointOnPipingCurve(checkLinePoint))
                                        {
                                            pipe = GetNextPipe(startPoint, riserPipe.Piping, pipe, doc, systemType,
                                                ref message);
                                            isConnect = true;
                                            break;
                                        }
                                    }
                                }
                                
                                
                                //绘制竖管，支管竖管相连（还有弯头）
                                if (!isConnect)
                                {
                                    Pipe firstConnectPipe = null;
                                    Pipe secondConnectPipe = null;
                                    // No existing riser: the head nearest the main-pipe axis is
                                    // chosen as the place for a new connecting pipe.
                                    var first = FindClosestElement(listPipe, pipe);
                                    var firstLocate = first.Location as LocationPoint;
                                    var dArconnector = BradaDor.GetElementConnector(first);
                                    // If that head is already piped, follow its pipe to the end
                                    // farther from the head. If an elbow sits there, the pipe on
                                    // the elbow's other side is remembered and the elbow is
                                    // deleted, so both pipes can be rejoined by a tee together
                                    // with the new pipe.
                                    if (dArconnector.IsConnected)
                                    {
                                        firstConnectPipe =
                                            BradaDor.GetConnectConnector(dArconnector).Owner as Pipe;
                                        var tempPipe = new HYPiping<Pipe>(firstConnectPipe);
                                        Connector checkMEPConnector =
                                            tempPipe.StartConnector.Connector.Origin.DistanceTo(dArconnector.Origin) >
                                            tempPipe.EndConnector.Connector.Origin.DistanceTo(
                                                dArconnector.Origin)
                                                ? tempPipe.StartConnector.Connector
                                                : tempPipe.EndConnector.Connector;
                                        Connector connectorTemp =
                                            BradaDor.GetConnectConnector(checkMEPConnector);
                                        if (((connectorTemp.Owner as FamilyInstance).MEPModel as
                                            MechanicalFitting).PartType == PartType.Elbow)
                                        {
                                            foreach (var item in BradaDor.GetElementAllConnector(connectorTemp.Owner))
                                            {
                                                var connectorTwo = BradaDor.GetConnectConnector(item);
                                                // Skips the connector leading back to
                                                // firstConnectPipe; the last other owner found is
                                                // the one kept.
                                                if (connectorTwo.Owner.Id != checkMEPConnector.Owner.Id)
                                                {
                                                    secondConnectPipe = connectorTwo.Owner as Pipe;
                                                }
                                            }
                                            //删除弯头
                                            doc.DeleteElement(connectorTemp.Owner);
                                            doc.Regenerate();
                                        }
                                    }

                                    // The new pipe runs level at the branch height, from the point
                                    // above the chosen head to that point's projection onto the
                                    // main-pipe line.
                                    XYZ checkPositionTemp = new XYZ(firstLocate.Point.X, firstLocate.Point.Y, positionXyzFirst.Z);
                                    XYZ positionTemp = new XYZ(hyPipe.GetProject(checkPositionTemp).X, hyPipe.GetProject(checkPositionTemp).Y, positionXyzFirst.Z);
                                    var branch2 = BradaDor.NewPipe(pipe, checkPositionTemp, positionTemp);
                                    //首先将主管分支管直径统一
                                    new HYPiping<Pipe>(branch2).SetDiameter(diameter * 304.8);
                                    doc.Regenerate();

                                    // NewTeeFitting gets the list in the order first pipe, second
                                    // pipe, new pipe. When the head was unpiped or no elbow was
                                    // found, the first or second entry is null.
                                    IList<Pipe> branchConnect = new List<Pipe>();
                                    branchConnect.Add(firstConnectPipe);
                                    branchConnect.Add(secondConnectPipe);
                                    branchConnect.Add(branch2);
                                    NewTeeFitting(ref branchConnect, true);
                                    doc.Regenerate();

                                    //立管支管打断
                                    pipe = GetNextPipe(startPoint, branch2, pipe, doc, systemType, ref message);
                                    doc.Regenerate();
                                }
                            }
                        }
                    }
                    else if (indexArr[0].PositionFlag == 3) //是否是三通立管绘制
                    {
                        // Single head flagged 3: a level pipe runs from the point offset above the
                        // head to its projection on the main-pipe line, keeping that point's
                        // height.
                        XYZ positionXyz = indexArr[0].LocationPoint.Point + dSprinklerBranchOffset * 1000 / 304.8 * normal;
                        XYZ positionTemp = new XYZ(hyPipe.GetProject(positionXyz).X, hyPipe.GetProject(positionXyz).Y, positionXyz.Z);
                        var branch = BradaDor.NewPipe(pipe, positionXyz, positionTemp);
                        //首先将主管分支管直径统一
                        new HYPiping<Pipe>(branch).SetDiameter(diameter * 304.8);
                        doc.Regenerate();

                        // An elbow to the head is added only while its connector is still free.
                        if (!indexArr[0].Connector.IsConnected)
                        {
                            var connectInstance = doc.GetElementById(indexArr[0].ElementId) as FamilyInstance;
                            PipeConnectHSprinklersElbow(ref branch, connectInstance);
                        }

                        //立管支管打断
                        pipe = GetNextPipe(startPoint, branch, pipe, doc, systemType, ref message);
                    }
                    else if (indexArr[0].PositionFlag == 1
                             && indexArr[0].VectorToDuct.GetLength() > 0.0001)
                    {
                        // Flag 1 with a non-zero vector to the duct: the head is aligned and then
                        // connected by tee or take-off according to connectionMode. A flag-1 head
                        // whose vector is 0.0001 long or less matches no branch and gets no
                        // connection.
                        helper.AlignElement(startPoint, endPoint, doc.GetElementById(indexArr[0].ElementId));
                        ConnectTeesAndTakeOffs(doc, ref pipe, indexArr, startPoint);
                    }
                    else if (indexArr[0].PositionFlag == 2)
                    {
                        // Flag 2: the head is aligned, then each head in the group is joined with
                        // an elbow.
                        helper.AlignElement(startPoint, endPoint, doc.GetElementById(indexArr[0].ElementId));
                        ConnectElbows(doc, ref pipe, indexArr);
                    }

                    // Reset for the next group; index advances so the inner loop looks for the
                    // next group number.
                    indexArr.Clear();
                    doc.Regenerate();
                    index++;

                    // succeeded reflects only the last group's message state; message is shared and
                    // never reset, so once any call writes to it succeeded stays false for all later
                    // groups.
                    succeeded = message == "";
                }

                return succeeded;
            }
            catch (Exception)
            {
                // Any exception from the Revit API or the helpers is caught here and reported as
                // false.
                succeeded = false;
                return succeeded;
            }
        }

        /// <summary>
        /// Returns the element whose reference point lies nearest its own projection onto the main
        /// pipe. For a pipe that point is the midpoint of its end connectors; for anything else it
        /// is the LocationPoint. The 99999 sentinel with a strict comparison means ties keep the
        /// earliest element, and if nothing is under the sentinel, element 0 is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Element FindClosestElement(IList<Element> listSprinklers, Pipe pipe)
        {
            var pipeTemp = new HYPiping<Pipe>(pipe);
            List<double> distanceF = new List<double>();
            for (int j = 0; j < listSprinklers.Count; j++)
            {
                XYZ positionXyzFirst = null;
                if (listSprinklers[j] is Pipe)
                {
                    var item = new HYPiping<Pipe>(listSprinklers[j] as Pipe);
                    positionXyzFirst = (item.StartConnector.Origin + item.EndConnector.Origin) / 2;
                }
                else
                {
                    positionXyzFirst = (listSprinklers[j].Location as LocationPoint).Point;
                }

                var distanceFirst = positionXyzFirst.DistanceTo(pipeTemp.GetProject(positionXyzFirst));
                distanceF.Add(distanceFirst);
            }

            double tDistance = 99999;
            int tempIndex = 0;
            for (int j = 0; j < distanceF.Count; j++)
            {
                if (tDistance > distanceF[j])
                {
                    tDistance = distanceF[j];
                    tempIndex = j;
                }
            }
            return listSprinklers[tempIndex];
        }

        /// <summary>
        /// Joins riserPipe to the main pipe and returns the main-pipe piece to continue from. With
        /// no intersection, TPipeConnectRPipe builds the connection using fs and reports through
        /// message. Otherwise NewSomeConnect joins the two, and the pieces parallel to the main are
        /// kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pipe GetNextPipe(XYZ startPoint, Pipe riserPipe, Pipe pipe, Document doc, FamilySymbol fs,
            ref string message)
        {
            SoldeDexorHelper helper = new SoldeDexorHelper();
            List<Pipe> listPipeBranch = new List<Pipe>();

            //支管插入主管
            //【注】：此方法有可能会把弯头加上，还有可能会打断已有管道
            var tempPipeTemp = new HYPiping<Pipe>(pipe); //目标打断管
            var procsionTemp = tempPipeTemp.IntersectionPoint(riserPipe);
            // The main pipe's direction is compared in both senses later, so a piece counts
            // whichever way its connectors run.
            XYZ direction = tempPipeTemp.StartConnector.Origin
                .Subtract(tempPipeTemp.EndConnector.Origin).Normalize();
            if (procsionTemp == null)
            {
                listPipeBranch =
                    helper.TPipeConnectRPipe(pipe, riserPipe, doc, fs, false, 4, ref message, false);
            }
            else
            {
                // The list itself goes to NewSomeConnect and is then scanned, so whatever it holds
                // after the call is what gets filtered.
                IList<Pipe> nlist = new List<Pipe> { riserPipe, pipe };
                NewSomeConnect(nlist);
                foreach (var item in nlist)
                {
                    var processTemp = new HYPiping<Pipe>(item);
                    var directionTemp = processTemp.StartConnector.Origin
                        .Subtract(processTemp.EndConnector.Origin).Normalize();
                    // Keeps only pieces lying along the main-pipe direction, which drops a branch
                    // that crosses it.
                    if (directionTemp.IsAlmostEqualTo(direction)
                        || directionTemp.IsAlmostEqualTo(-direction))
                    {
                        listPipeBranch.Add(item);
                    }
                }
            }

            //listPipeBranch只有一个，说明只打断了一根，可以直接退出取值了
            if (listPipeBranch != null)
            {
                // Exactly two pieces means the main was split. The piece with the larger
                // GetDistanceSumEnd from startPoint is returned, and a tie returns the second
                // piece. Any other count leaves pipe unchanged.
                if (listPipeBranch.Count == 2)
                {
                    var pipe1 = new HYPiping<Pipe>(listPipeBranch.ElementAt(0));
                    var pipe2 = new HYPiping<Pipe>(listPipeBranch.ElementAt(1));
                    pipe = pipe1.GetDistanceSumEnd(startPoint) >
                           pipe2.GetDistanceSumEnd(startPoint) ?
                        listPipeBranch.ElementAt(0) : listPipeBranch.ElementAt(1);
                }

                listPipeBranch.Clear();
            }

            // Regenerates so the returned pipe's connectors reflect the split before callers read
            // them.
            doc.Regenerate();
            return pipe;
        }

        /// <summary>
        /// Same steps and return rule as GetNextPipe; the only difference is that NewSomeConnect
        /// receives the main pipe first and riserPipe second.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe ResolveNextPipe(XYZ startPoint, Pipe riserPipe, Pipe pipe, Document doc, FamilySymbol fs,
            ref string message)
        {
            SoldeDexorHelper helper = new SoldeDexorHelper();
            List<Pipe> listPipeBranch = new List<Pipe>();

            var tempPipeTemp = new HYPiping<Pipe>(pipe); //目标打断管
            var procsionTemp = tempPipeTemp.IntersectionPoint(riserPipe);
            XYZ direction = tempPipeTemp.StartConnector.Origin
                .Subtract(tempPipeTemp.EndConnector.Origin).Normalize();
            if (procsionTemp == null)
            {
                listPipeBranch =
                    helper.TPipeConnectRPipe(pipe, riserPipe, doc, fs, false, 4, ref message, false);
            }
            else
            {
                IList<Pipe> nlist = new List<Pipe> { pipe, riserPipe };
                NewSomeConnect(nlist);
                foreach (var item in nlist)
                {
                    var processTemp = new HYPiping<Pipe>(item);
                    var directionTemp = processTemp.StartConnector.Origin
                        .Subtract(processTemp.EndConnector.Origin).Normalize();
                    if (directionTemp.IsAlmostEqualTo(direction)
                        || directionTemp.IsAlmostEqualTo(-direction))
                    {
                        listPipeBranch.Add(item);
                    }
                }
            }

            //listPipeBranch只有一个，说明只打断了一根，可以直接退出取值了
            if (listPipeBranch != null)
            {
                if (listPipeBranch.Count == 2)
                {
                    var pipe1 = new HYPiping<Pipe>(listPipeBranch.ElementAt(0));
                    var pipe2 = new HYPiping<Pipe>(listPipeBranch.ElementAt(1));
                    pipe = pipe1.GetDistanceSumEnd(startPoint) >
                           pipe2.GetDistanceSumEnd(startPoint) ?
                        listPipeBranch.ElementAt(0) : listPipeBranch.ElementAt(1);
                }

                listPipeBranch.Clear();
            }
            doc.Regenerate();
            return pipe;
        }

        /// <summary>
        /// Connects each head to pipe with an elbow in list order; pipe is passed by ref so each
        /// call can replace it. Returns only the last call's result, or false for an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ConnectElbows(Document doc,
            ref Pipe pipe, IList<AutoConnectParameter> indexArr)
        {
            var isConnected = false;
            foreach (var item in indexArr)
            {
                isConnected = PipeConnectHSprinklersElbow(ref pipe, doc.GetElementById(item.ElementId) as FamilyInstance);
            }

            return isConnected;
        }

        /// <summary>
        /// Connects heads in list order along a chained pipe according to the connectionMode field.
        /// Mode 1 uses tees, which may replace both the pipe and the running start point; any other
        /// value uses take-offs, which leave both as they are. The final pipe is written back
        /// through ref and the final start point is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ ConnectTeesAndTakeOffs(Document doc,
            ref Pipe pipe, IList<AutoConnectParameter> indexArr, XYZ startPoint)
        {
            var pipeTemp = pipe;
            var startPointTemp = startPoint;
            foreach (var item in indexArr)
            {
                // Per-head copies are passed by ref and copied back, so each head continues from
                // whatever the previous tee left.
                var startPointTemp2 = startPointTemp;
                var pipeTemp2 = pipeTemp;

                if (connectionMode == 1)
                {
                    PipeConnectHSprinklersTee(ref pipeTemp2, doc.GetElementById(item.ElementId) as FamilyInstance,
                        ref startPointTemp2);
                }
                else
                {
                    PipeConnectHSprinklersTakeOff(pipeTemp2, doc.GetElementById(item.ElementId) as FamilyInstance);
                }

                startPointTemp = startPointTemp2;
                pipeTemp = pipeTemp2;
            }

            pipe = pipeTemp;
            return startPointTemp;
        }

        /// <summary>
        /// Joins the group's first head and a later head with the same IndexOfElement through a
        /// cross fitting. It then tees the remaining heads onto the two pieces the cross returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ ConnectCrossSprinklers(Document doc,
            ref Pipe pipe, IList<AutoConnectParameter> indexArr, XYZ startPoint)
        {
            var pipeTemp = pipe;
            var startPointTemp = startPoint;
            int index = 0;
            // Finds the last entry sharing the first entry's IndexOfElement. Entry 0 always
            // matches itself, so index stays 0 when there is no partner. Example: IndexOfElement
            // 1,2,3,1,2 gives index 3.
            for (int i = 0; i < indexArr.Count; i++)
            {
                if (indexArr[0].IndexOfElement == indexArr[i].IndexOfElement)
                {
                    index = i;
                }
            }

            if (index != 0)
            {
                var pipes = PipeConnectHSprinklersCross(ref pipeTemp,
                    doc.GetElementById(indexArr[0].ElementId) as FamilyInstance,
                    doc.GetElementById(indexArr[index].ElementId) as FamilyInstance, ref startPointTemp);
                var helper = new ConnectHelper();
                IList<AutoConnectParameter> tempElements = new List<AutoConnectParameter>();
                var firstPipe = pipes[0];
                var secondPipe = pipes[1];
                // With index > 1, entries from 1 and entries after index form two runs; in the
                // example these are {1,2} and {4}. Whether head 1 projects onto pipes[0] within
                // 0.0001 decides which piece takes the first run, and the other piece takes the
                // second. Each run starts at its piece's end nearer the cross head it follows.
                if (index > 1)
                {
                    if (helper.GetProjectOnPipe(pipes[0], doc.GetElementById(indexArr[1].ElementId), 0.0001) != null)
                    {
                        tempElements = GetSubsequentParameters(doc, indexArr, 1);
                        ConnectTeesAndTakeOffs(doc, ref firstPipe, tempElements,
                            GetEndPointOfPipe(pipes[0], indexArr[0].LocationPoint.Point));
                        tempElements = GetSubsequentParameters(doc, indexArr, index + 1);
                        ConnectTeesAndTakeOffs(doc, ref secondPipe, tempElements,
                            GetEndPointOfPipe(pipes[1], indexArr[index].LocationPoint.Point));
                    }
                    else
                    {
                        tempElements = GetSubsequentParameters(doc, indexArr, 1);
                        ConnectTeesAndTakeOffs(doc, ref secondPipe, tempElements,
                            GetEndPointOfPipe(pipes[1], indexArr[0].LocationPoint.Point));
                        tempElements = GetSubsequentParameters(doc, indexArr, index + 1);
                        ConnectTeesAndTakeOffs(doc, ref firstPipe, tempElements,
                            GetEndPointOfPipe(pipes[0], indexArr[index].LocationPoint.Point));
                    }
                }
                else if (index + 1 < indexArr.Count)
                {
                    // Here index is 1, so only entries after the second cross head remain. The
                    // projection test on entry index+1 picks the piece they are teed onto,
                    // starting from that piece's end nearer the second cross head.
                    if (helper.GetProjectOnPipe(pipes[0], doc.GetElementById(indexArr[index + 1].ElementId), 0.0001) != null)
                    {
                        tempElements = GetSubsequentParameters(doc, indexArr, index + 1);
                        ConnectTeesAndTakeOffs(doc, ref firstPipe, tempElements,
                            GetEndPointOfPipe(pipes[0], indexArr[index].LocationPoint.Point));
                    }
                    else
                    {
                        tempElements = GetSubsequentParameters(doc, indexArr, index + 1);
                        ConnectTeesAndTakeOffs(doc, ref secondPipe, tempElements,
                            GetEndPointOfPipe(pipes[1], indexArr[index].LocationPoint.Point));
                    }
                }
            }
            else if (index == 0)
            {
                // No cross partner: the first head is connected alone by tee or by take-off, the
                // take-off with its third argument true. The following heads are then chained on
                // the returned pipe from its end nearer that head.
                var helper = new ConnectHelper();
                Pipe firstPipe = null;

                if (connectionMode == 1)
                {
                    firstPipe = PipeConnectHSprinklersTee(ref pipeTemp,
                        doc.GetElementById(indexArr[0].ElementId) as FamilyInstance, ref startPointTemp);
                }
                else
                {
                    firstPipe = PipeConnectHSprinklersTakeOff(pipeTemp,
                        doc.GetElementById(indexArr[0].ElementId) as FamilyInstance, true);
                }

                IList<AutoConnectParameter> tempElements = new List<AutoConnectParameter>();
                tempElements = GetSubsequentParameters(doc, indexArr, index + 1);
                ConnectTeesAndTakeOffs(doc, ref firstPipe, tempElements,
                    GetEndPointOfPipe(firstPipe, indexArr[index].LocationPoint.Point));
            }

            // Only pipeTemp is written back; the pieces returned by the cross and later tees are
            // not.
            pipe = pipeTemp;

            return startPointTemp;
        }

        /// <summary>
        /// Returns the origin of whichever of the two connectors from GetPipeConnectorEnd is nearer
        /// point; an exact tie returns the first. The list must hold at least two connectors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetEndPointOfPipe(Pipe pipe, XYZ point)
        {
            var result = new XYZ();
            var helper = new ConnectHelper();
            IList<Connector> connectors = helper.GetPipeConnectorEnd(pipe);
            if (connectors[0].Origin.DistanceTo(point) > connectors[1].Origin.DistanceTo(point))
            {
                result = connectors[1].Origin;
            }
            else
            {
                result = connectors[0].Origin;
            }

            return result;
        }


        /// <summary>
        /// 获取目标元素之后的元素集合
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="eles">所有的元素</param>
        /// <param name="index">目标元素的位置</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<AutoConnectParameter> GetSubsequentParameters(Document doc,
            IList<AutoConnectParameter> eles, int index)
        {
            // Copies entries from index onward and stops before the first one whose IndexOfElement
            // is 1 or less. An index at or past the end yields an empty list. Example:
            // IndexOfElement 1,2,3,1,2 from index 1 returns entries 1 and 2.
            IList<AutoConnectParameter> indexArr = new List<AutoConnectParameter>();
            for (int i = index; i < eles.Count; i++)
            {
                if (i < eles.Count)
                {
                    if (eles[i].IndexOfElement <= 1)
                    {
                        break;
                    }

                    indexArr.Add(eles[i]);
                }
            }

            return indexArr;
        }

        #endregion
    }
}
