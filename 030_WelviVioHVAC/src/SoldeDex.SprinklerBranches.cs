/*
 * Lays out branch pipes for sprinkler heads in a Revit model, using a reference pipe to work out
 * where each head sits. The public methods ask ConnectHelper to order the heads along that pipe
 * and tag each with a slot index (IndexOfDuct). Heads with the same index form a group. For a
 * group of two or more, a new pipe runs between the two heads that are farthest apart, and the
 * group's heads are joined to it. SprinklerConn and SprinklerCeConn size the reference pipe, build
 * their branches and then delete it; ConnSprinklersInALine makes one pipe for a whole list;
 * PipeConnectCeSprinkler ties each branch back into the reference pipe. Lengths are Revit internal
 * feet: input distances are multiplied by 1000 and divided by 304.8, and diameters are multiplied
 * by 304.8 before SetDiameter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// Builds a branch pipe for each group of two or more sprinklers and returns one inner list
        /// per built branch, in group order. The first sprinkler's connector decides the mode for
        /// the whole list. Free heads get a new pipe offset along their connector Z axis. Heads
        /// that are already connected are handled through the elements their connectors attach to.
        /// The reference pipe is resized, used for positioning and deleted before returning.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<List<Element>> SprinklerConn(Document doc, List<Element> listSprinklers, double pipeDistance, Pipe pipe)
        {
            // An empty list returns null rather than an empty result, so callers must test for
            // null.
            if (listSprinklers.Count < 1) return null;
            List<List<Element>> returnResult = new List<List<Element>>();
            var sprinklerConnector = listSprinklers[0].GetElementConnector();
            var isElementAndPipeConnected = false;
            IList<Element> elementConnAndPipeConn = new List<Element>();
            Dictionary<Element, Element> elementDic = new Dictionary<Element, Element>();
            // In connected mode each sprinkler is replaced by the owner of the connector it is
            // attached to. elementDic maps that owner back to the sprinkler so the result can be
            // translated back after the loop.
            if (sprinklerConnector.IsConnected)
            {
                isElementAndPipeConnected = true;
                foreach (var item in listSprinklers)
                {
                    var item_connector = item.GetElementConnector().GetConnectConnector().Owner;
                    elementConnAndPipeConn.Add(item_connector);
                    // Dictionary.Add throws ArgumentException if two sprinklers attach to the same
                    // owner element.
                    elementDic.Add(item_connector, item);
                }
            }
            // Radius is in internal feet, so the diameter is also in feet, and it is written
            // straight to the built-in diameter parameter.
            var diameter = sprinklerConnector.Radius * 2;
            pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(diameter);
            // Regenerate so the resized pipe's connectors are current before their origins are
            // read below.
            doc.Regenerate();
            var hyPipe = new HYPiping<Pipe>(pipe);
            IList<AutoConnectParameter> elementPosList = null;
            IList<AutoConnectParameter> elementOrderPosList = null;
            // The reference pipe's end points are read once and used to order every group and to
            // align misaligned heads.
            var startHYPipe = hyPipe.StartConnector.Connector.Origin;
            var endHYPipe = hyPipe.EndConnector.Connector.Origin;
            var connectHelper = new ConnectHelper();
            if (!isElementAndPipeConnected)
            {
                elementPosList = connectHelper.InitHYElement(pipe, listSprinklers);
            }
            else
            {
                elementPosList = connectHelper.InitHYPipe(pipe, elementConnAndPipeConn);
            }
            // OrderByDistanceOfEnd sorts the entries along the pipe, and PositionAssign gives each
            // one an IndexOfDuct. The grouping loop below expects entries sharing an index to be
            // adjacent, with indices increasing.
            elementOrderPosList = connectHelper.PositionAssign(connectHelper.OrderByDistanceOfEnd(startHYPipe, endHYPipe, elementPosList), startHYPipe, endHYPipe);
            var basisZ = sprinklerConnector.CoordinateSystem.BasisZ;
            IList<AutoConnectParameter> Posa = new List<AutoConnectParameter>();
            // n is the IndexOfDuct of the group being collected. It starts at 1 and rises by one
            // on every outer pass.
            int n = 1;
            int i = 0;
            int j = 0;
            int m = elementOrderPosList.Count;
            string elementError = "";
            // The fitting family symbol is looked up once by name and passed to every GetNextPipe
            // call; lookup errors are written into elementError.
            var pipeType = BradaDor.GetFamilySymbolByName($"{ELSEPT}-{BRANCH}", $"{DN}32", doc, ref elementError);
            // Example with indices [1,1,2,2,2,3]. The n=1 pass collects entries 0–1 and breaks at
            // j=2. The n=2 pass collects entries 2–4. The n=3 pass collects entry 5, and the inner
            // loop runs to the end.
            for (i = 0; i < m; i = i + 1)
            {
                for (j = i; j < m; j++)
                {
                    if (elementOrderPosList[j].IndexOfDuct == n)
                    {
                        Posa.Add(elementOrderPosList[j]);
                    }
                    else
                    {
                        // Setting i to j-1 makes the outer i++ land on the first entry that did
                        // not match, so the next pass starts there with n one higher.
                        i = j - 1;
                        break;
                    }
                }
                // True only when the inner loop ran to the end without breaking (j == m). Setting
                // i to m-1 makes this the last outer pass.
                if (i != j - 1)
                {
                    i = j - 1;
                }
                // A group of one or zero entries gets no pipe and does not appear in the result.
                if (Posa.Count > 1)
                {
                    if (!connectHelper.IsElementAlign(Posa))
                    {
                        List<Element> q = new List<Element>();
                        foreach (var item in Posa)
                        {
                            q.Add(doc.GetElementById(item.ElementId));
                        }
                        connectHelper.AlignElement(startHYPipe, endHYPipe, q);
                    }
                    IList<Element> connectedItem = new List<Element>();
                    //查找最远点
                    double distance = 0, tempDistance = 0;
                    XYZ firstPos = null, endPos = null;
                    // Checks every pair in the group and keeps the farthest one. The strict
                    // comparison keeps the first pair found on ties. If all positions coincide,
                    // firstPos stays null and no pipe is made.
                    for (int k = 0; k < Posa.Count - 1; k++)
                    {
                        for (int l = k + 1; l < Posa.Count; l++)
                        {
                            if (!isElementAndPipeConnected)
                            {
                                tempDistance = BradaDor.DistanceTwoXYZ(Posa[k].LocationPoint.Point, Posa[l].LocationPoint.Point);
                                if (tempDistance > distance)
                                {
                                    distance = tempDistance;
                                    // Example: pipeDistance 0.3 gives 300 mm, which is 300/304.8 ≈
                                    // 0.984 ft along the first head's connector Z axis.
                                    firstPos = Posa[k].LocationPoint.Point + pipeDistance * 1000 / 304.8 * basisZ;
                                    endPos = Posa[l].LocationPoint.Point + pipeDistance * 1000 / 304.8 * basisZ;
                                }
                            }
                            else
                            {
                                // In connected mode the new pipe runs between the pipe points of
                                // the attached elements, with no offset.
                                tempDistance = BradaDor.DistanceTwoXYZ(Posa[k].PipePoint, Posa[l].PipePoint);
                                if (tempDistance > distance)
                                {
                                    distance = tempDistance;
                                    firstPos = Posa[k].PipePoint;
                                    endPos = Posa[l].PipePoint;
                                }
                            }
                        }
                    }
                    if (firstPos != null)
                    {
                        var newPipe = pipe.NewPipe(firstPos, endPos);
                        var hyPipeNew = new HYPiping<Pipe>(newPipe);
                        // diameter is in feet; multiplying by 304.8 gives millimetres, e.g. 0.082
                        // ft → 25 mm.
                        hyPipeNew.SetDiameter(diameter * 304.8);
                        // The new pipe's end origins are kept as the fixed reference for ordering
                        // elements along it further down.
                        XYZ originStart = hyPipeNew.StartConnector.Origin, originEnd = hyPipeNew.EndConnector.Origin;
                        doc.Regenerate();
                        foreach (var item in Posa)
                        {
                            connectedItem.Add(doc.GetElementById(item.ElementId));
                        }
                        // ToList stores a copy, so the connectedItem.Clear() in the connected
                        // branch does not empty this result entry.
                        returnResult.Add(connectedItem.ToList());
                        Posa.Clear();
                        //将管与元素连接好
                        if (!isElementAndPipeConnected)
                        {
                            // Free heads are connected to the new pipe by
                            // PipeConnectHSprinklersByRectangle in LeftAndRight mode.
                            PipeConnectHSprinklersByRectangle(newPipe, connectedItem, (int)ConnectionType.LeftAndRight);
                        }
                        else
                        {
                            // Reorders the attached elements along the new pipe, measured from its
                            // own start and end origins.
                            elementPosList = connectHelper.InitHYPipe(newPipe, connectedItem);
                            connectedItem.Clear();
                            var elementOrderPosList2 = connectHelper.PositionAssign(connectHelper.OrderByDistanceOfEnd(originStart, originEnd, elementPosList), originStart, originEnd);
                            for (int k = 0; k < elementOrderPosList2.Count; k = k + 1)
                            {
                                elementError = "";
                                var connectElem = doc.GetElementById(elementOrderPosList2[k].ElementId);
                                // Each attached element is cast with as Pipe and joined through
                                // GetNextPipe. The returned pipe replaces newPipe, so the next
                                // element is joined to it.
                                newPipe = GetNextPipe(originStart, connectElem as Pipe, newPipe, doc, pipeType, ref elementError);
                            }
                        }
                    }
                }
                Posa.Clear();
                n = n + 1;
            }
            // Translates each branch's owner elements back to their sprinklers through elementDic.
            // Owners with no entry are dropped from that branch's list.
            if (isElementAndPipeConnected)
            {
                List<List<Element>> returnResult2 = new List<List<Element>>();
                foreach (var item in returnResult)
                {
                    List<Element> resultElementList = new List<Element>();
                    foreach (Element p in item)
                    {
                        Element resultElement = null;
                        if (elementDic.TryGetValue(p, out resultElement))
                        {
                            if (resultElement != null)
                            {
                                resultElementList.Add(resultElement);
                            }
                        }
                    }
                    returnResult2.Add(resultElementList);
                }
                returnResult = returnResult2;
            }
            // The reference pipe is deleted, so callers must not use it after this returns.
            doc.DeleteElement(pipe);
            doc.Regenerate();
            return returnResult;
        }

        /// <summary>
        /// Like SprinklerConn, but heads are always treated as unconnected, and the branch is
        /// offset horizontally by GetOffsetVector instead of along the connector axis. Before
        /// joining, each head in a group is rotated toward the new pipe. Each head is then joined
        /// through a two-part stub made by RouteElementBranch. sprinklerConnType 1 offsets along Y;
        /// any other value offsets along X.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<List<Element>> SprinklerCeConn(Document doc, List<Element> listSprinklers, double pipeDistance, Pipe pipe, int sprinklerConnType)
        {
            if (listSprinklers.Count < 1) return null;
            List<List<Element>> returnResult = new List<List<Element>>();
            var sprinklerConnector = listSprinklers[0].GetElementConnector();
            // The first head's connector diameter (feet) sizes both the reference pipe and every
            // branch.
            var diameter = sprinklerConnector.Radius * 2;
            pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(diameter);
            doc.Regenerate();
            var hyPipe = new HYPiping<Pipe>(pipe);
            IList<AutoConnectParameter> elementPosList = null;
            IList<AutoConnectParameter> elementOrderPosList = null;
            var startHYPipe = hyPipe.StartConnector.Connector.Origin;
            var endHYPipe = hyPipe.EndConnector.Connector.Origin;
            var connectHelper = new ConnectHelper();
            elementPosList = connectHelper.InitHYElement(pipe, listSprinklers);
            elementOrderPosList = connectHelper.PositionAssign(connectHelper.OrderByDistanceOfEnd(startHYPipe, endHYPipe, elementPosList), startHYPipe, endHYPipe);
            IList<AutoConnectParameter> Posa = new List<AutoConnectParameter>();
            int n = 1;
            int i = 0;
            int j = 0;
            int m = elementOrderPosList.Count;
            string elementError = "";
            var pipeType = BradaDor.GetFamilySymbolByName($"{ELSEPT}-{BRANCH}", $"{DN}32", doc, ref elementError);
            for (i = 0; i < m; i = i + 1)
            {
                for (j = i; j < m; j++)
                {
                    if (elementOrderPosList[j].IndexOfDuct == n)
                    {
                        Posa.Add(elementOrderPosList[j]);
                    }
                    else
                    {
                        i = j - 1;
                        break;
                    }
                }
                if (i != j - 1)
                {
                    i = j - 1;
                }
                if (Posa.Count > 1)
                {
                    if (!connectHelper.IsElementAlign(Posa))
                    {
                        List<Element> q = new List<Element>();
                        foreach (var item in Posa)
                        {
                            q.Add(doc.GetElementById(item.ElementId));
                        }
                        connectHelper.AlignElement(startHYPipe, endHYPipe, q);
                    }
                    IList<Element> connectedItem = new List<Element>();
                    double distance = 0, tempDistance = 0;
                    XYZ firstPos = null, endPos = null;
                    for (int k = 0; k < Posa.Count - 1; k++)
                    {
                        // The offset does not depend on k. Example: pipeDistance 0.5 and type 1
                        // give 500/304.8 ≈ 1.640 ft along +Y.
                        var theVector = GetOffsetVector(pipeDistance * 1000, sprinklerConnType);
                        for (int l = k + 1; l < Posa.Count; l++)
                        {
                            tempDistance = BradaDor.DistanceTwoXYZ(Posa[k].LocationPoint.Point, Posa[l].LocationPoint.Point);
                            if (tempDistance > distance)
                            {
                                distance = tempDistance;
                                firstPos = Posa[k].LocationPoint.Point + theVector;
                                endPos = Posa[l].LocationPoint.Point + theVector;
                            }
                        }
                    }
                    if (firstPos != null)
                    {
                        var newPipe = pipe.NewPipe(firstPos, endPos);
                        var hyPipeNew = new HYPiping<Pipe>(newPipe);
                        // The origins are read before SetDiameter and Regenerate and are used
                        // below to order the heads along this branch.
                        var originStart = hyPipeNew.StartConnector.Origin;
                        var originEnd = hyPipeNew.EndConnector.Origin;
                        hyPipeNew.SetDiameter(diameter * 304.8);
                        doc.Regenerate();
                        foreach (var item in Posa)
                        {
                            connectedItem.Add(doc.GetElementById(item.ElementId));
                        }
                        // A copy is stored, so later changes to connectedItem do not touch the
                        // result.
                        returnResult.Add(connectedItem.ToList());
                        Posa.Clear();
                        //所有撒水口旋转
                        IList<AutoConnectParameter> elementOrderPosList2 = null;
                        // Each head is turned by the angle between its connector Z axis and the
                        // horizontal vector from its connector to the new pipe, converted from
                        // radians to degrees. Regenerate after each turn so the next read sees the
                        // new geometry.
                        foreach (var item2 in connectedItem)
                        {
                            var conn = item2.GetElementConnector();
                            var comparePipeA = hyPipeNew.GetXYVectorPointToPiping(conn.Origin);
                            var connAngle = BradaDor.GetTwoXYVectorAngle(conn.CoordinateSystem.BasisZ, comparePipeA) * 180 / Math.PI;
                            var rotateItem = new HYRotateFamilyInstance();
                            rotateItem.RotateElem(doc, item2 as FamilyInstance, connAngle);
                            doc.Regenerate();
                        }
                        //将撒水口和管连接好
                        elementPosList = connectHelper.InitHYElement(newPipe, connectedItem);
                        elementOrderPosList2 = connectHelper.PositionAssign(connectHelper.OrderByDistanceOfEnd(originStart, originEnd, elementPosList), originStart, originEnd);
                        for (int k = 0; k < elementOrderPosList2.Count; k = k + 1)
                        {
                            var elem = doc.GetElementById(elementOrderPosList2[k].ElementId);
                            // RouteElementBranch uses the reference pipe as the template for its
                            // stubs. The stub it returns is joined into newPipe, and the pipe
                            // GetNextPipe returns becomes newPipe for the next head.
                            var newPipe2 = RouteElementBranch(elem, pipe, hyPipeNew);
                            newPipe = GetNextPipe(originStart, newPipe2, newPipe, doc, pipeType, ref elementError);
                            doc.Regenerate();
                        }
                    }
                }
                Posa.Clear();
                n = n + 1;
            }
            // The reference pipe is removed once all groups are processed.
            doc.DeleteElement(pipe);
            doc.Regenerate();
            return returnResult;
        }

        /// <summary>
        /// Creates one pipe between the two farthest heads, offset along the first head's connector
        /// Z axis by distance (in metres), then connects all heads to it. With distance 0 or fewer
        /// than two heads it returns true without creating anything. Any exception, including one
        /// from an empty list, returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ConnSprinklersInALine(Document doc, IList<Element> listSprinklers, double distance, int nPipeType)
        {
            try
            {
                // Only an exact zero skips the work; any other value, including a negative one, is
                // used as an offset.
                if (distance == 0) return true;
                double lenMax = 0, len = 0;
                var headConn = listSprinklers[0].GetElementConnector();
                XYZ basicZ = headConn.CoordinateSystem.BasisZ;
                var diameter = headConn.Radius * 2;
                XYZ first = null, end = null;
                PipingSystemType sType = null;
                PipeType pType = null;
                // Stops at the first FireProtectWet system type. If there is none, sType is left
                // as the last type enumerated, or null if there are no system types.
                foreach (Element e in HYElementFilter.GetElementByClass(typeof(PipingSystemType), doc))
                {

                    sType = e as PipingSystemType;
                    if (sType.SystemClassification == MEPSystemClassification.FireProtectWet)
                        break;
                }
                // nPipeType is an index into the pipe types in the order the filter returns them.
                // An index out of range throws, and the catch returns false.
                pType = HYElementFilter.GetElementByClass(typeof(PipeType), doc)[nPipeType] as PipeType;
                for (int i = 0; i < listSprinklers.Count - 1; i++)
                {
                    for (int j = i + 1; j < listSprinklers.Count; j++)
                    {
                        var a = listSprinklers[i].Location as LocationPoint;
                        var b = listSprinklers[j].Location as LocationPoint;
                        len = BradaDor.DistanceTwoXYZ(a.Point, b.Point);
                        if (len > lenMax)
                        {
                            lenMax = len;
                            // Example: distance 0.2 gives 200 mm, which is ≈ 0.656 ft along basicZ
                            // added to both end points.
                            first = a.Point + distance * 1000 / 304.8 * basicZ;
                            end = b.Point + distance * 1000 / 304.8 * basicZ;
                        }
                    }
                }
                if (listSprinklers.Count > 1)
                {
                    // The pipe is placed on the active view's level, using the wet fire-protection
                    // system type found above when one exists.
                    Pipe pipe = Pipe.Create(doc, sType.Id, pType.Id, doc.ActiveView.GenLevel.Id, first, end);
                    var hyPipe = new HYPiping<Pipe>(pipe);
                    hyPipe.SetDiameter(diameter * 304.8);
                    doc.Regenerate();
                    PipeConnectHSprinklersByRectangle(pipe, listSprinklers, (int)ConnectionType.LeftAndRight);
                }
                return true;
            }
            catch (Exception ex)
            {
                // The exception text is kept in a local, and the failure is reported only as
                // false.
                var messageOrigin = ex.ToString();
                return false;
            }
        }
        /// <summary>
        /// 喷淋管道连接所有顶上喷洒口
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PipeConnectCeSprinkler(IList<Element> listElment, Pipe pipe)
        {
            // result is never set to false, so the method returns true when every group finishes
            // and false when any step throws.
            var result = true;
            // Offset distance in millimetres, converted to feet inside GetOffsetDirection (100 mm
            // ≈ 0.328 ft).
            var radius = 100d;
            IList<AutoConnectParameter> elementPosList = null;
            IList<AutoConnectParameter> elementOrderPosList = null;
            var doc = pipe.Document;
            try
            {
                // CheckPipeLength may return a different pipe, and every later read uses that
                // returned pipe.
                pipe = CheckPipeLength(pipe, listElment);
                var hyPipe = new HYPiping<Pipe>(pipe);
                var startHYPipe = hyPipe.StartConnector.Connector.Origin;
                var endHYPipe = hyPipe.EndConnector.Connector.Origin;
                var connectHelper = new ConnectHelper();
                elementPosList = connectHelper.InitHYElement(pipe, listElment);
                elementOrderPosList = connectHelper.PositionAssign(connectHelper.OrderByDistanceOfEnd(startHYPipe, endHYPipe, elementPosList), startHYPipe, endHYPipe);

                var diameter = listElment[0].GetElementConnector().Radius * 2;
                string elementError = "";
                var familySymbol = BradaDor.GetFamilySymbolByName($"{ELSEPT}-{BRANCH}", $"{DN}32", doc, ref elementError);

                IList<AutoConnectParameter> Posa = new List<AutoConnectParameter>();
                // The Z axes of the pipe's start and end connectors are the two candidate
                // directions that GetOffsetDirection picks between for each head.
                var startVector = hyPipe.StartConnector.Connector.CoordinateSystem.BasisZ;
                var endVector = hyPipe.EndConnector.Connector.CoordinateSystem.BasisZ;
                int n = 1;
                int i = 0;
                int j = 0;
                // Same grouping scheme as SprinklerConn. pipe is reassigned as groups are joined
                // in, but hyPipe, startHYPipe and endHYPipe keep the values read before the loop.
                for (i = 0; i < elementOrderPosList.Count; i = i + 1)
                {
                    for (j = i; j < elementOrderPosList.Count; j++)
                    {
                        if (elementOrderPosList[j].IndexOfDuct == n)
                        {
                            Posa.Add(elementOrderPosList[j]);
                        }
                        else
                        {
                            i = j - 1;
                            break;
                        }
                    }
                    if (i != j - 1)
                    {
                        i = j - 1;
                    }
                    if (Posa.Count > 1)
                    {
                        if (!connectHelper.IsElementAlign(Posa))
                        {
                            List<Element> q = new List<Element>();
                            foreach (var item in Posa)
                            {
                                q.Add(doc.GetElementById(item.ElementId));
                            }
                            connectHelper.AlignElement(startHYPipe, endHYPipe, q);
                        }
                        IList<Element> allEle = new List<Element>();
                        double distance = 0, tempDistance = 0;
                        XYZ firstPos = null, endPos = null;
                        for (int k = 0; k < Posa.Count - 1; k++)
                        {
                            // The offset comes from head k. The pair finally chosen is offset by
                            // the direction of whichever head started that pair.
                            var theVector = GetOffsetDirection(doc.GetElementById(Posa[k].ElementId), startVector, endVector, radius);
                            for (int l = k + 1; l < Posa.Count; l++)
                            {
                                tempDistance = BradaDor.DistanceTwoXYZ(Posa[k].LocationPoint.Point, Posa[l].LocationPoint.Point);
                                if (tempDistance > distance)
                                {
                                    distance = tempDistance;
                                    firstPos = Posa[k].LocationPoint.Point + theVector;
                                    endPos = Posa[l].LocationPoint.Point + theVector;
                                }
                            }
                        }
                        if (firstPos != null)
                        {
                            // The line between the branch end points is kept to test which
                            // existing pipes end on it.
                            var line = new ObmeMex(firstPos, endPos);
                            var newPipe = pipe.NewPipe(firstPos, endPos);
                            var hyPipeNew = new HYPiping<Pipe>(newPipe);
                            SetPipeDiameter(newPipe, diameter);
                            var originStart = hyPipeNew.StartConnector.Origin;
                            var originEnd = hyPipeNew.EndConnector.Origin;
                            doc.Regenerate();
                            foreach (var item in Posa)
                            {
                                allEle.Add(doc.GetElementById(item.ElementId));
                            }
                            //将撒水口和管连接好
                            elementPosList = connectHelper.InitHYElement(newPipe, allEle);
                            var elementOrderPosList2 = connectHelper.PositionAssign(connectHelper.OrderByDistanceOfEnd(originStart, originEnd, elementPosList), originStart, originEnd);
                            for (int k = 0; k < elementOrderPosList2.Count; k = k + 1)
                            {
                                var elem = doc.GetElementById(elementOrderPosList2[k].ElementId);
                                var newPipe2 = RouteElementBranch(elem, pipe, hyPipeNew);
                                // Each head's stub is joined into the branch, and the branch pipe
                                // returned becomes the target for the next head.
                                newPipe = GetNextPipe(originStart, newPipe2, newPipe, doc, familySymbol, ref elementError);
                                doc.Regenerate();
                            }
                            //相邻的管道重叠的话连接起来
                            var hasItemConect = false;
                            // Looks at the pipes on the reference pipe's start level for one whose
                            // start or end lies on the new branch line.
                            var middleCollection = HYElementFilter.GetElementByClass(typeof(Pipe), doc, pipe.GetParameter(BuiltInParameter.RBS_START_LEVEL_PARAM).AsElementId());
                            foreach (var item in middleCollection)
                            {
                                var anotherPipe = new HYPiping<Pipe>(item as Pipe);
                                if (line.IsPointOnLine(anotherPipe.StartConnector.Origin) || line.IsPointOnLine(anotherPipe.EndConnector.Origin))
                                {
                                    //连接在对应的管上
                                    var farthestPoint = BradaDor.GetDLineP(startHYPipe, endHYPipe,
                                        anotherPipe.StartConnector.Origin,
                                        anotherPipe.EndConnector.Origin);
                                    // When the derived point lies on that pipe's curve, that pipe
                                    // is joined into the reference pipe through GetNextPipe, pipe
                                    // is replaced by the result, and the search stops.
                                    if (anotherPipe.IsPointOnPipingCurve(farthestPoint))
                                    {
                                        pipe = GetNextPipe(startHYPipe, anotherPipe.Piping, pipe, doc, familySymbol, ref elementError);
                                        hasItemConect = true;
                                        break;
                                    }
                                }
                            }
                            // If no existing pipe qualified, ConnectBranchPipe links the branch to
                            // the reference pipe from firstPos, using the offset of the group's
                            // first head.
                            if (!hasItemConect)
                            {
                                var paramV = GetOffsetDirection(doc.GetElementById(Posa[0].ElementId), startVector, endVector, radius);
                                pipe = ConnectBranchPipe(doc, hyPipe, pipe, Posa, firstPos, startHYPipe, paramV);
                            }
                        }
                    }
                    else
                    {
                        // Groups with fewer than two heads are handed to ConnectSprinklerPipe
                        // instead of getting their own branch.
                        var paramV = GetOffsetDirection(doc.GetElementById(Posa[0].ElementId), startVector, endVector, radius);
                        pipe = ConnectSprinklerPipe(doc, hyPipe, pipe, Posa, startHYPipe, endHYPipe, paramV);
                    }
                    doc.Regenerate();
                    Posa.Clear();
                    n = n + 1;
                }
                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Joins one head to a branch pipe with two short pipes. The first runs 50 mm (≈0.164 ft)
        /// out along the head's connector Z axis and is connected to the head. The second runs from
        /// there to the branch. Both take the head's connector diameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe RouteElementBranch(Element element, Pipe pipe, HYPiping<Pipe> hyPipeNew)
        {
            var diameter = element.GetElementConnector().Radius * 2;
            var paramA = element.Location as LocationPoint;
            //偏移形式一
            var paramP = (paramA.Point + element.GetElementConnector().CoordinateSystem.BasisZ / 304.8 * 50);//考虑装饰看，管道太近会布到，使用偏移
            var newPipe = pipe.NewPipe(paramA.Point, paramP);//创建新的管道
            SetPipeDiameter(newPipe, diameter);
            element.ConnectTwoElement(newPipe);
            //偏移形式二
            var newPipe2 = pipe.NewPipe(paramP, hyPipeNew.GetLineProject(paramP));
            var hyPipeNew2 = new HYPiping<Pipe>(newPipe2);
            SetPipeDiameter(newPipe2, diameter);
            // If no elbow can be made between the two stubs, they are merged with Combine instead.
            // The second stub is returned for the caller to join into the branch.
            if (!TryJoinWithElbow(newPipe2, newPipe))
            {
                hyPipeNew2.Combine(newPipe);//合并管道
            }
            return newPipe2;
        }
        /// <summary>
        /// Tries to join the two pipes with an elbow through NewElbowFitting, returning its success
        /// flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TryJoinWithElbow(Pipe pipeA, Pipe pipeB)
        {
            IList<Pipe> list_z = new List<Pipe>();
            list_z.Add(pipeA);
            list_z.Add(pipeB);
            return NewElbowFitting(list_z, true);
        }
        /// <summary>
        /// Returns a horizontal offset of radius millimetres in feet: +Y when num is 1, otherwise
        /// +X. Example: 300 gives (0.984, 0, 0) for num 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetOffsetVector(double radius, int num)
        {
            if (num == 1)
            {
                return radius / 304.8 * (new XYZ(0, 1, 0));
            }
            else
            {
                return radius / 304.8 * (new XYZ(1, 0, 0));
            }
        }
        /// <summary>
        /// Returns whichever of the two directions is at the smaller angle to the element's
        /// connector Z axis, scaled from radius millimetres to feet; a tie picks paramB.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetOffsetDirection(Element element, XYZ paramB, XYZ basicZ, double radius)
        {
            var paramA = element.GetElementConnector().CoordinateSystem.BasisZ;
            if (paramA.AngleTo(paramB) <= paramA.AngleTo(basicZ))
            {
                return radius / 304.8 * paramB;
            }
            else
            {
                return radius / 304.8 * basicZ;
            }
        }
        /// <summary>
        /// Multiplies the given value by 304.8 and passes it to SetDiameter. Callers in this class
        /// pass a full diameter in feet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPipeDiameter(Pipe pipe, double radius)
        {
            var hyPipeNw = new HYPiping<Pipe>(pipe);
            hyPipeNw.SetDiameter(radius * 304.8);
        }
    }
}
