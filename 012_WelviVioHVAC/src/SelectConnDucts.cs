/*
 * Turns a rectangle selection of ducts, plus one or more follow-up point picks, into two parallel
 * output lists for a requested fitting type: the ducts to connect and one point for each list
 * entry. ConnDuctsSelecting dispatches on the select type to a per-type selector. That selector
 * checks the count and section shapes of the picked ducts, classifies their geometry with HYPiping
 * and BradaDor.GetDLineP into integer codes, and branches on those codes into small helpers that
 * ask for further picks and append ducts and points. A duct may appear twice with two different
 * points. Any non-empty returned string is a user message that marks the selection invalid.
 */
using System;
using System.Collections.Generic;
using WelviVio.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Each instance wraps one UIDocument and keeps a single Selection and rectangle filter for all
    /// its picks; picks cancelled by the user are not caught anywhere in this class.
    /// </summary>
    public class SelectConnDucts
    {
        /// <summary>
        /// Used both for its Selection and as the target of the GetElementByRef calls that turn
        /// picked references back into Duct elements.
        /// </summary>
        private UIDocument uiDoc;
        /// <summary>
        /// Taken once in the constructor and used for every rectangle pick and point pick in the
        /// class.
        /// </summary>
        private Selection sel;
        /// <summary>
        /// Used only for the initial rectangle picks. Helpers that narrow later picks declare their
        /// own local SpecificDuctFilter, often also named filter, which hides this field inside
        /// them.
        /// </summary>
        private ISelectionFilter filter;
        /// <summary>
        /// Each top-level selector overwrites this field with the rectangle-selection prompt before
        /// picking. It is a different variable from the ref parameter of the same name in
        /// ConnDuctsSelecting, so assigning one never changes the other.
        /// </summary>
        private string selPrompt;

        /// <summary>
        /// Nothing is picked here. All user interaction happens later, when ConnDuctsSelecting
        /// runs.
        /// </summary>
        public SelectConnDucts(UIDocument uiDocument)
        {
            uiDoc = uiDocument;

            // Get the selection object from the document
            sel = uiDoc.Selection;

            // Create a duct filter object
            filter = new WelviVio.Revit.DuctFilter();
        }

        /// <summary>
        /// Methods for selecting ducts to connect based on the connection type.
        /// </summary>
        /// <param name="selectType">The type of connection to select ducts for.</param>
        /// <param name="connDucts">A list of the ducts to connect.</param>
        /// <param name="connPoints">A list of the connection points of the ducts.</param>
        /// <param name="selPrompt">The message when the selection is not valid.</param>
        /// <returns></returns>
        public bool ConnDuctsSelecting(ConnDuctSelectType selectType, ref IList<Duct> connDucts, ref IList<XYZ> connPoints, 
            ref string selPrompt)
        {
            // Fresh lists are created before dispatch so the caller never sees stale entries. Most
            // selectors then replace them again through their own ref parameters, and that
            // replacement is what the caller ends up holding.
            connDucts = new List<Duct>();
            connPoints = new List<XYZ>();
            bool isRes = true;

            // Each case stores the selector's message in the ref selPrompt parameter. An empty
            // string from a selector means the lists were filled as that selector intends.
            switch (selectType)
            {
                case ConnDuctSelectType.EblowConn:
                    selPrompt = EblowConnPipesSelecting(ref connDucts, ref connPoints);
                    break;
                case ConnDuctSelectType.BackConn:
                // BackConn and ReduceConn share one path that requires the two ducts to have the
                // same section shape. RoundConn below reuses it with isCircular true, which
                // requires different shapes instead.
                case ConnDuctSelectType.ReduceConn:
                    selPrompt = Back_ReduceConnPipesSelecting(ref connDucts, ref connPoints, false);
                    break;
                case ConnDuctSelectType.TakeOffConn:
                    selPrompt = TakeOffConnPipesSelecting(ref connDucts, ref connPoints);
                    break;
                case ConnDuctSelectType.RoundConn:
                    selPrompt = Back_ReduceConnPipesSelecting(ref connDucts, ref connPoints, true);
                    break;
                case ConnDuctSelectType.TeeTConn:
                    selPrompt = TeeTConnPipesSelecting(ref connDucts, ref connPoints);
                    break;
                case ConnDuctSelectType.TeeFConn:
                    selPrompt = TeeFConnPipesSelecting(ref connDucts, ref connPoints);
                    break;
                case ConnDuctSelectType.TeeYConn:
                    selPrompt = TeeYConnPipesSelecting(ref connDucts, ref connPoints);
                    break;
                case ConnDuctSelectType.TeeXConn:
                    selPrompt = TeeXConnPipesSelecting(ref connDucts, ref connPoints);
                    break;
                case ConnDuctSelectType.CrossConn:
                    selPrompt = CrossConnPipesSelecting(ref connDucts, ref connPoints);
                    break;
                case ConnDuctSelectType.CrossXConn:
                    selPrompt = CrossXConnPipesSelecting(ref connDucts, ref connPoints);
                    break;
                // For an unlisted select type, selPrompt keeps whatever value the caller passed
                // in, so the method's result then rests on that input alone.
                default:
                    break;
            }

            // Only the message decides the result. Empty or null returns true, and any text
            // returns false, whatever the lists hold.
            if (!string.IsNullOrEmpty(selPrompt))
            {
                isRes = false;
            }

            return isRes;
        }

        /// <summary>
        /// 十字连接风管选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <returns></returns>
        private string CrossConnPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            // Stores the prompt in the field and passes it to the rectangle pick below. The
            // returned messages are separate literals.
            selPrompt = "是否使用自动连接系统？";
            connDucts = new List<Duct>();
            connPoints = new List<XYZ>();

            // The rectangle pick only offers elements accepted by the field's DuctFilter. Each
            // element is cast to Duct in the loop that follows.
            IList<Element> connPipeElems = sel.PickElementsByRectangle(filter, selPrompt);

            // Two, three or four ducts are accepted, and each count goes to its own layout
            // handler. For example, five boxed ducts return the non-standard-cross message before
            // any shape check runs.
            if (connPipeElems == null || (connPipeElems.Count != 2 && connPipeElems.Count != 3
                && connPipeElems.Count != 4))
            {
                return "所选构件非标准「十」字连接类型构件，请重新选择。";
            }

            // 选择风管的构件
            List<Duct> selDucts = new List<Duct>();
            foreach (Element e in connPipeElems)
            {
                selDucts.Add(e as Duct);
            }

            // All ducts must share one recognised section shape; otherwise the message for code 7
            // (inconsistent section shapes) is returned.
            if (!IsAllpipeTypeSame(selDucts))
            {
                return GetTipString(7);
            }

            string result = "";
            // The count was already limited to 2–4 above, so the default branch cannot be reached
            // here and result would stay empty.
            switch (selDucts.Count)
            {
                case 2:
                    result = CrossConnPipesSelecting_2(ref connDucts, ref connPoints, selDucts);
                    break;
                case 3:
                    result = CrossConnPipesSelecting_3(ref connDucts, ref connPoints, selDucts);
                    break;
                case 4:
                    // With four ducts and isParallel true, the pairs on each side of the cross
                    // must each be parallel to each other.
                    result = CrossConnPipesSelecting_4(ref connDucts, ref connPoints, selDucts, true);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// 十字斜接风管选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <returns></returns>
        private string CrossXConnPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            // Same flow as the straight cross selector, but only three or four ducts are accepted.
            // With four, the pairing rule runs with isParallel false.
            selPrompt = "是否使用自动连接系统？";
            connDucts = new List<Duct>();
            connPoints = new List<XYZ>();

            IList<Element> connPipeElems = sel.PickElementsByRectangle(filter, selPrompt);

            // Two ducts are rejected here, unlike the straight cross selector, which accepts them.
            if (connPipeElems == null || (connPipeElems.Count != 3 && connPipeElems.Count != 4))
            {
                return "所选构件非标准「十」字连接类型构件，请重新选择。";
            }

            // 选择风管的构件
            List<Duct> selDucts = new List<Duct>();
            foreach (Element e in connPipeElems)
            {
                selDucts.Add(e as Duct);
            }

            if (!IsAllpipeTypeSame(selDucts))
            {
                return GetTipString(7);
            }

            string result = "";
            switch (selDucts.Count)
            {
                case 3:
                    // The three-duct handler has no return value, so result stays empty and the
                    // selection counts as valid once its picks finish.
                    CrossXConnPipesSelecting_3(connDucts, connPoints, selDucts);
                    break;
                case 4:
                    result = CrossConnPipesSelecting_4(ref connDucts, ref connPoints, selDucts, false);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// 三根风管的十字斜接选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <param name="selDucts"></param>
        private void CrossXConnPipesSelecting_3(IList<Duct> connDucts, IList<XYZ> connPoints,
            IList<Duct> selDucts)
        {
            // This local filter hides the class field. It limits the follow-up pick to the three
            // boxed ducts.
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(selDucts[0].Id);
            filter.ElementIdList.Add(selDucts[1].Id);
            filter.ElementIdList.Add(selDucts[2].Id);

            // The picked duct becomes the host. Its GlobalPoint records where on that duct the
            // user clicked.
            Reference hostPipeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取宿主风管");

            Duct hostPipe = uiDoc.GetElementByRef(hostPipeRef) as Duct;
            // The host is entered twice: first at the clicked point, then at whichever of its
            // connector ends lies nearer that point (see OpenDuctPoint).
            connDucts.Add(hostPipe);
            connPoints.Add(hostPipeRef.GlobalPoint);
            connDucts.Add(hostPipe);
            connPoints.Add(OpenDuctPoint(hostPipeRef.GlobalPoint, hostPipe));

            // 移除已选构件
            BreakDuctFromDucts(ref selDucts, hostPipe);

            // Output is four entries: host at the click, host at its nearer end, then each
            // remaining duct at its midpoint.
            connDucts.Add(selDucts[0]);
            connPoints.Add(MidPoint(selDucts[0]));

            connDucts.Add(selDucts[1]);
            connPoints.Add(MidPoint(selDucts[1]));
        }

        /// <summary>
        /// 四根风管的十字连接选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <param name="selDucts"></param>
        /// <param name="isParallel"></param>
        /// <returns></returns>
        private string CrossConnPipesSelecting_4(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            IList<Duct> selDucts, bool isParallel = true)
        {
            // A guard for direct calls. The dispatchers reach this method only with exactly four
            // ducts.
            if (selDucts.Count != 4)
            {
                return "所选构件非标准「十」字连接类型构件，请重新选择。";
            }

            // 确定宿主构件两个支管
            IList<Duct> connPipes = new List<Duct>();
            IList<Duct> hostPipes = new List<Duct>();
            // Fills hostPipes and connPipes with two ducts each when a pairing rule matches. It
            // may leave them empty, or set both to null when no pair satisfies IsParallel.
            SelectMainPipesFor_CrossConn_HeadConn(ref hostPipes, ref connPipes, selDucts, isParallel);

            // Catches both outcomes of a failed pairing: null lists when no pair qualified, and
            // empty lists when a pair qualified but the other two ducts broke the rule.
            if (hostPipes == null || connPipes == null || hostPipes.Count != 2 || connPipes.Count != 2)
            {
                return "所选构件无法为十字连接类型构件，请重新选择。";
            }
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(hostPipes[0].Id);
            filter.ElementIdList.Add(hostPipes[1].Id);
            // With isParallel true the user may pick any of the four ducts. With false only the
            // first pair can be picked, so hostPipes always shrinks to one entry below.
            if (isParallel)
            {
                filter.ElementIdList.Add(connPipes[0].Id);
                filter.ElementIdList.Add(connPipes[1].Id);
            }

            Reference hostPipeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取宿主风管");
            Duct hostPipe = uiDoc.GetElementByRef(hostPipeRef) as Duct;

            // The picked duct is removed from both lists. Only the list that contained it shrinks,
            // and that list's count tells which pair the pick came from.
            BreakDuctFromDucts(ref hostPipes, hostPipe);
            BreakDuctFromDucts(ref connPipes, hostPipe);
            connDucts.Add(hostPipe);
            connPoints.Add(hostPipeRef.GlobalPoint);

            // The pick came from the host pair, so its partner follows it and the two other ducts
            // come last.
            if (hostPipes.Count == 1)
            {
                connDucts.Add(hostPipes[0]);
                connPoints.Add(MidPoint(hostPipes[0]));
                connDucts.Add(connPipes[0]);
                connPoints.Add(MidPoint(connPipes[0]));
                connDucts.Add(connPipes[1]);
                connPoints.Add(MidPoint(connPipes[1]));
            }
            else
            {
                // The pick came from the connecting pair, so the roles swap. The remaining
                // connecting duct follows the pick, and both host-pair ducts come last. Example:
                // hosts [A, B] and connectors [C, D] with C picked gives C, D, A, B.
                connDucts.Add(connPipes[0]);
                connPoints.Add(MidPoint(connPipes[0]));
                connDucts.Add(hostPipes[0]);
                connPoints.Add(MidPoint(hostPipes[0]));
                connDucts.Add(hostPipes[1]);
                connPoints.Add(MidPoint(hostPipes[1]));
            }

            // Four entries are produced on this path: the picked duct at its clicked point and the
            // other three at their midpoints.
            return "";
        }

        /// <summary>
        /// 一字十字连接参数的构件的获取
        /// </summary>
        /// <param name="hostDucts"></param>
        /// <param name="connDucts"></param>
        /// <param name="selDucts"></param>
        /// <param name="isParallel"></param>
        private void SelectMainPipesFor_CrossConn_HeadConn(ref IList<Duct> hostDucts, ref IList<Duct> connDucts,
            IList<Duct> selDucts, bool isParallel = true)
        {
            // Wraps each duct once so the parallel tests below can reuse the wrappers.
            HYPiping<Duct> d1 = new HYPiping<Duct>(selDucts[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(selDucts[1]);
            HYPiping<Duct> d3 = new HYPiping<Duct>(selDucts[2]);
            HYPiping<Duct> d4 = new HYPiping<Duct>(selDucts[3]);
            // 风管 12 34
            if (d1.IsParallel(d2.Piping))
            {
                // Straight cross: the other two ducts must pass IsParallel with each other but not
                // with the first pair.
                if (isParallel)
                {
                    if (d3.IsParallel(d4.Piping) && !d4.IsParallel(d2.Piping))
                    {
                        hostDucts.Add(d1.Piping);
                        hostDucts.Add(d2.Piping);
                        connDucts.Add(d3.Piping);
                        connDucts.Add(d4.Piping);
                    }
                }
                else
                {
                    // Oblique cross: the other two ducts must fail IsParallel with each other and
                    // with the first pair.
                    if (!(d3.IsParallel(d4.Piping) || d4.IsParallel(d1.Piping) || d3.IsParallel(d1.Piping)))
                    {
                        hostDucts.Add(d1.Piping);
                        hostDucts.Add(d2.Piping);
                        connDucts.Add(d3.Piping);
                        connDucts.Add(d4.Piping);
                    }
                }
            }
            // 风管 13 24
            else if (d1.IsParallel(d3.Piping))
            {
                if (isParallel)
                {
                    if (d2.IsParallel(d4.Piping) && !d4.IsParallel(d1.Piping))
                    {
                        hostDucts.Add(d1.Piping);
                        hostDucts.Add(d3.Piping);
                        connDucts.Add(d2.Piping);
                        connDucts.Add(d4.Piping);
                    }
                }
                else
                {
                    if (!(d2.IsParallel(d4.Piping) || d4.IsParallel(d1.Piping) || d2.IsParallel(d1.Piping)))
                    {
                        hostDucts.Add(d1.Piping);
                        hostDucts.Add(d3.Piping);
                        connDucts.Add(d2.Piping);
                        connDucts.Add(d4.Piping);
                    }
                }
            }
            // 风管 14 23
            else if (d1.IsParallel(d4.Piping))
            {
                if (isParallel)
                {
                    if (d2.IsParallel(d3.Piping) && !d3.IsParallel(d1.Piping))
                    {
                        hostDucts.Add(d1.Piping);
                        hostDucts.Add(d4.Piping);
                        connDucts.Add(d2.Piping);
                        connDucts.Add(d3.Piping);
                    }
                }
                else
                {
                    if (!(d2.IsParallel(d3.Piping) || d3.IsParallel(d1.Piping) || d2.IsParallel(d1.Piping)))
                    {
                        hostDucts.Add(d1.Piping);
                        hostDucts.Add(d4.Piping);
                        connDucts.Add(d2.Piping);
                        connDucts.Add(d3.Piping);
                    }
                }
            }
            // 风管 23 14
            else if (d2.IsParallel(d3.Piping))
            {
                if (isParallel)
                {
                    if (d1.IsParallel(d4.Piping) && !d4.IsParallel(d2.Piping))
                    {
                        hostDucts.Add(d2.Piping);
                        hostDucts.Add(d3.Piping);
                        connDucts.Add(d1.Piping);
                        connDucts.Add(d4.Piping);
                    }
                }
                else
                {
                    if (!(d1.IsParallel(d4.Piping) || d4.IsParallel(d2.Piping) || d1.IsParallel(d2.Piping)))
                    {
                        hostDucts.Add(d2.Piping);
                        hostDucts.Add(d3.Piping);
                        connDucts.Add(d1.Piping);
                        connDucts.Add(d4.Piping);
                    }
                }
            }
            // 风管 24 13
            else if (d2.IsParallel(d4.Piping))
            {
                if (isParallel)
                {
                    if (d1.IsParallel(d3.Piping) && !d3.IsParallel(d2.Piping))
                    {
                        hostDucts.Add(d2.Piping);
                        hostDucts.Add(d4.Piping);
                        connDucts.Add(d1.Piping);
                        connDucts.Add(d3.Piping);
                    }
                }
                else
                {
                    if (!(d1.IsParallel(d3.Piping) || d3.IsParallel(d2.Piping) || d1.IsParallel(d2.Piping)))
                    {
                        hostDucts.Add(d2.Piping);
                        hostDucts.Add(d4.Piping);
                        connDucts.Add(d1.Piping);
                        connDucts.Add(d3.Piping);
                    }
                }
            }
            // 风管 34 12
            else if (d3.IsParallel(d4.Piping))
            {
                if (isParallel)
                {
                    if (d1.IsParallel(d2.Piping) && !d2.IsParallel(d3.Piping))
                    {
                        hostDucts.Add(d3.Piping);
                        hostDucts.Add(d4.Piping);
                        connDucts.Add(d1.Piping);
                        connDucts.Add(d2.Piping);
                    }
                }
                else
                {
                    if (!(d1.IsParallel(d2.Piping) || d2.IsParallel(d3.Piping) || d1.IsParallel(d3.Piping)))
                    {
                        hostDucts.Add(d3.Piping);
                        hostDucts.Add(d4.Piping);
                        connDucts.Add(d1.Piping);
                        connDucts.Add(d2.Piping);
                    }
                }
            }
            else
            {
                // No pairing passed IsParallel. Setting both lists to null replaces the lists the
                // caller passed in, and the caller checks for null before using them.
                hostDucts = null;
                connDucts = null;
            }
        }

        /// <summary>
        /// 两根风管的十字连接选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <param name="selDucts"></param>
        /// <returns></returns>
        private string CrossConnPipesSelecting_2(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            IList<Duct> selDucts)
        {
            // A guard for direct calls; the dispatcher sends only two-duct selections here.
            if (selDucts.Count != 2)
            {
                return "所选构件非标准「十」字连接类型构件，请重新选择。";
            }

            HYPiping<Duct> d1 = new HYPiping<Duct>(selDucts[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(selDucts[1]);
            // The two ducts must pass the IsVertical test against each other before any crossing
            // point is computed.
            if (!d1.IsVertical(d2.Piping))
            {
                return "所选构件无法为十字连接类型构件，请重新选择。";
            }

            XYZ pipe1start = d1.StartConnector.Origin;
            XYZ pipe1end = d1.EndConnector.Origin;
            XYZ pipe2start = d2.StartConnector.Origin;
            XYZ pipe2end = d2.EndConnector.Origin;
            // GetDLineP is called in both argument orders to get a point p1 tested against duct 1
            // and a point p2 tested against duct 2.
            XYZ p1 = BradaDor.GetDLineP(pipe2start, pipe2end, pipe1start, pipe1end);
            XYZ p2 = BradaDor.GetDLineP(pipe1start, pipe1end, pipe2start, pipe2end);

            // Each point must lie on its own duct's curve within that duct's diameter. If either
            // test fails, the pair is rejected as a cross.
            bool isPR = d1.IsPointOnPipingCurve(p1, d1.GetDiameter());
            bool isPR2 = d2.IsPointOnPipingCurve(p2, d2.GetDiameter());
            if (!isPR || !isPR2)
            {
                return "所选构件无法为十字连接类型构件，请重新选择。";
            }

            // The follow-up pick is limited to the two validated ducts, and either may be chosen
            // as host.
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(selDucts[0].Id);
            filter.ElementIdList.Add(selDucts[1].Id);

            Reference hostPipeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取宿主风管");
            Duct hostPipe = uiDoc.GetElementByRef(hostPipeRef) as Duct;

            // The host is entered twice, at the clicked point and at its midpoint, so the cross is
            // described by four entries from only two ducts.
            connDucts.Add(hostPipe);
            connDucts.Add(hostPipe);
            connPoints.Add(hostPipeRef.GlobalPoint);
            connPoints.Add(MidPoint(hostPipe));

            // The branch is whichever duct was not picked, compared by integer id. It is entered
            // twice, at its start connector origin and then its end connector origin.
            HYPiping<Duct> branch = d1.Piping.Id.IntegerValue == hostPipe.Id.IntegerValue ? d2 : d1;
            connDucts.Add(branch.Piping);
            connDucts.Add(branch.Piping);
            connPoints.Add(branch.StartConnector.Origin);
            connPoints.Add(branch.EndConnector.Origin);

            return "";
        }

        /// <summary>
        /// 三根风管的十字连接选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <param name="selDucts"></param>
        /// <returns></returns>
        private string CrossConnPipesSelecting_3(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            IList<Duct> selDucts)
        {
            // A guard for direct calls; the dispatcher sends only three-duct selections here.
            if (selDucts.Count != 3)
            {
                return "所选构件非标准「十」字连接类型构件，请重新选择。";
            }

            // 支管
            Duct hostPipe = null;
            // 风管
            IList<Duct> connDs = null;
            // Splits the three ducts into one lone duct (hostPipe) and the two ducts that pass
            // IsParallel with each other (connDs), or leaves both null when no arrangement
            // matches.
            SelectMainPipeFor_CrossConn(ref hostPipe, ref connDs, selDucts);
            if (hostPipe == null || connDs == null)
            {
                return "所选构件无法为十字连接类型构件，请重新选择。";
            }

            // Both paired ducts must have their computed point lie on the lone duct's curve within
            // its diameter. Failing either rejects the selection.
            bool isPR = IsPointInDuctCurve(hostPipe, connDs[0]);
            bool isPR2 = IsPointInDuctCurve(hostPipe, connDs[1]);
            if (!(isPR && isPR2))
            {
                return "所选构件无法为十字连接类型构件，请重新选择。";
            }

            // All three ducts are pickable. The branch taken below depends on whether the user
            // picks the lone duct or one of the pair.
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(connDs[0].Id);
            filter.ElementIdList.Add(connDs[1].Id);
            filter.ElementIdList.Add(hostPipe.Id);

            Reference mainPipeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取宿主风管");

            // When the lone duct is picked, it is entered at the clicked point and at its nearer
            // end, followed by the pair at their midpoints.
            Duct mainPipe = uiDoc.GetElementByRef(mainPipeRef) as Duct;
            // 确定宿主风管的情况
            if (mainPipe.Id.IntegerValue == hostPipe.Id.IntegerValue)
            {
                connDucts.Add(mainPipe);
                connDucts.Add(mainPipe);

                connPoints.Add(mainPipeRef.GlobalPoint);
                connPoints.Add(OpenDuctPoint(mainPipeRef.GlobalPoint, mainPipe));


                connDucts.Add(connDs[0]);
                connDucts.Add(connDs[1]);

                connPoints.Add(MidPoint(connDs[0]));
                connPoints.Add(MidPoint(connDs[1]));
            }
            else
            {
                // When one of the pair is picked, it is entered at the clicked point and its
                // partner at its midpoint. The lone duct is then entered twice, at its start and
                // end connector origins, so both branches yield four entries.
                connDucts.Add(mainPipe);
                connPoints.Add(mainPipeRef.GlobalPoint);

                BreakDuctFromDucts(ref connDs, mainPipe);
                connDucts.Add(connDs[0]);
                connPoints.Add(MidPoint(connDs[0]));

                connDucts.Add(hostPipe);
                connDucts.Add(hostPipe);
                HYPiping<Duct> host = new HYPiping<Duct>(hostPipe);
                connPoints.Add(host.StartConnector.Origin);
                connPoints.Add(host.EndConnector.Origin);
            }

            return "";
        }

        /// <summary>
        /// 判断支管所在直线与宿主风管的交点是否在宿主风管上
        /// </summary>
        /// <param name="mainPipe"></param>
        /// <param name="connPipe"></param>
        /// <returns></returns>
        private bool IsPointInDuctCurve(Duct mainPipe, Duct connPipe)
        {
            // Only connector origins are used, so the duct is treated as the segment between its
            // start and end connectors.
            HYPiping<Duct> hostPipe = new HYPiping<Duct>(mainPipe);
            HYPiping<Duct> branchPipe = new HYPiping<Duct>(connPipe);

            XYZ hostStart = hostPipe.StartConnector.Origin;
            XYZ hostEnd = hostPipe.EndConnector.Origin;
            XYZ branchStart = branchPipe.StartConnector.Origin;
            XYZ branchEnd = branchPipe.EndConnector.Origin;
            // The point is computed from the branch's line and the host's line, and it is tested
            // only against the host.
            XYZ p = BradaDor.GetDLineP(branchStart, branchEnd, hostStart, hostEnd);

            // The host's diameter serves as the tolerance for deciding whether the point lies on
            // the host curve.
            return hostPipe.IsPointOnPipingCurve(p, hostPipe.GetDiameter());
        }

        /// <summary>
        /// T型风管连接选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <returns></returns>
        private string TeeTConnPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            // Accepts two or three ducts. ConvertFromPipes reduces them to one code: 11–16 for two
            // ducts, and 31–33 (or 11) for three.
            selPrompt = "是否使用自动连接系统？";
            connDucts = new List<Duct>();
            connPoints = new List<XYZ>();

            IList<Element> connPipeElems = sel.PickElementsByRectangle(filter, selPrompt);

            if (connPipeElems == null || (connPipeElems.Count != 2 && connPipeElems.Count != 3))
            {
                return "所选构件非标准「T」字连接类型构件，请重新选择。";
            }

            // 选择风管的构件
            List<Duct> selDucts = new List<Duct>();
            foreach (Element e in connPipeElems)
            {
                selDucts.Add(e as Duct);
            }

            if (!IsAllpipeTypeSame(selDucts))
            {
                return GetTipString(7);
            }

            string result = "";
            // Codes 11–16 mirror PipesType_TConn2 results 1–6 for two ducts. Codes 31–33 come from
            // DoubleCheckFourTypes for three ducts.
            int type = ConvertFromPipes(selDucts);
            switch (type)
            {
                // 11 covers a wrong count, 12 ducts that fail the IsVertical test, and 13 ducts
                // whose computed points lie on neither duct. None of these asks for further picks.
                case 11:
                    result = "所选构件非标准「T」字连接类型构件，请重新选择。";
                    break;
                case 12:
                    result = "所选构件非标准「T」字连接类型构件，请重新选择。";
                    break;
                case 13:
                    result = "所选构件无法为T型连接类型构件，请重新选择。";
                    break;
                case 14:
                    // Code 14 means only duct 0's point lies on duct 0. Duct 0 is passed first, so
                    // the user picks on it and duct 1 is added at its midpoint.
                    TwoPipesSelecting(ref connDucts, ref connPoints,
                        selDucts[0], selDucts[1]);
                    break;
                case 15:
                    // Code 15 is the mirror case, in which only duct 1's point lies on duct 1, so
                    // the arguments are swapped.
                    TwoPipesSelecting(ref connDucts, ref connPoints,
                        selDucts[1], selDucts[0]);
                    break;
                case 16:
                    // 构件被打断-调用对硬风管的方法
                    Hard_TConnPipesSelecting_2(ref connDucts, ref connPoints, selDucts);
                    break;
                case 31:
                    result = "所选构件无法为T型连接类型构件，请重新选择。";
                    break;
                case 32:
                    // Code 32 (both two-duct checks gave 3) places the host duct at its midpoint.
                    // Code 33 below asks for an extra pick on the host to choose a side.
                    HardPipes_CrossConn_HeadConn(ref connDucts, ref connPoints,
                        selDucts, false);
                    break;
                case 33:
                    HardPipes_CrossConn_HeadConn(ref connDucts, ref connPoints,
                        selDucts, true);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// F型风管连接选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <returns></returns>
        private string TeeFConnPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            selPrompt = "是否使用自动连接系统？";
            connDucts = new List<Duct>();
            connPoints = new List<XYZ>();

            IList<Element> connPipeElems = sel.PickElementsByRectangle(filter, selPrompt);

            if (connPipeElems == null || (connPipeElems.Count != 2 && connPipeElems.Count != 3))
            {
                return "所选构件非标准「T」字连接类型构件，请重新选择。";
            }

            // 选择风管的构件
            IList<Duct> selDucts = new List<Duct>();
            foreach (Element e in connPipeElems)
            {
                selDucts.Add(e as Duct);
            }

            if (!IsAllpipeTypeSame(selDucts))
            {
                return GetTipString(7);
            }

            string result = "";
            int type = ConvertFromPipes(selDucts);
            switch (type)
            {
                case 11:
                    result = "所选构件非标准「T」字连接类型构件，请重新选择。";
                    break;
                case 12:
                    result = "所选构件非标准「T」字连接类型构件，请重新选择。";
                    break;
                case 13:
                    result = "所选构件无法为T型连接类型构件，请重新选择。";
                    break;
                case 14:
                    // F-shape, code 14: duct 1 is entered at its midpoint first, followed by duct
                    // 0 at both connector ends. No further pick is asked for.
                    SegmentPipe_Fconn(ref connDucts, ref connPoints, selDucts, true);
                    break;
                case 15:
                    // Code 15 swaps the roles, so duct 0 is entered at its midpoint and duct 1 at
                    // both of its ends.
                    SegmentPipe_Fconn(ref connDucts, ref connPoints, selDucts, false);
                    break;
                case 16:
                    // Code 16 asks for one pick. The picked duct is entered at the clicked point
                    // and the other duct at both of its ends.
                    HardPipesSelecting(ref connDucts, ref connPoints, selDucts);
                    break;
                case 31:
                    result = "所选构件无法为T型连接类型构件，请重新选择。";
                    break;
                case 32:
                    // Code 32 asks for no pick. All three ducts are entered at their midpoints,
                    // host first.
                    Hard_Tconn_11(selDucts, ref connDucts, ref connPoints);
                    break;
                case 33:
                    // Code 33 asks for one pick restricted to the host, and the other two ducts
                    // follow at their midpoints.
                    Hard_Tconn_12(selDucts, ref connDucts, ref connPoints);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// 交叉线连接选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <returns></returns>
        private string TeeXConnPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            selPrompt = "是否使用自动连接系统？";
            connDucts = new List<Duct>();
            connPoints = new List<XYZ>();

            IList<Element> connPipeElems = sel.PickElementsByRectangle(filter, selPrompt);

            if (connPipeElems == null || (connPipeElems.Count != 2 && connPipeElems.Count != 3))
            {
                return "所选构件非标准「T」字连接类型构件，请重新选择。";
            }

            // 选择风管的构件
            List<Duct> selDucts = new List<Duct>();
            foreach (Element e in connPipeElems)
            {
                selDucts.Add(e as Duct);
            }

            if (!IsAllpipeTypeSame(selDucts))
            {
                return GetTipString(7);
            }

            string result = "";
            // Two ducts use PipesType_TConn, whose codes 21–25 run parallel to PipesType_TConn2's
            // codes but start from the opposite IsVertical result.
            if (selDucts.Count == 2)
            {
                // 21 is returned when the pair passes IsVertical. Codes 22–25 apply only to pairs
                // that fail it.
                int type = PipesType_TConn(selDucts);
                switch (type)
                {
                    case 21:
                        result = "所选构件非标准「T」字连接类型构件，请重新选择。";
                        break;
                    case 22:
                        result = "所选构件非标准「T」字连接类型构件，请重新选择。";
                        break;
                    case 23:
                        // Codes 23 and 24 reuse the T selector's one-pick helper, with duct order
                        // chosen by which duct's point lay on it.
                        TwoPipesSelecting(ref connDucts, ref connPoints,
                            selDucts[0], selDucts[1]);
                        break;
                    case 24:
                        TwoPipesSelecting(ref connDucts, ref connPoints,
                            selDucts[1], selDucts[0]);
                        break;
                    case 25:
                        // 构件被打断-调用对硬风管的方法
                        Hard_TConnPipesSelecting_2(ref connDucts, ref connPoints, selDucts);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Y字风管
                Duct hostPipe = null;
                IList<Duct> connDs = null;
                // With three ducts, the host is the duct not parallel to the other two that also
                // fails IsVertical with duct 1. connDs is null when no arrangement matches.
                SelectMainPipeFor_TConn(ref hostPipe, ref connDs, selDucts);
                if (connDs == null)
                {
                    result = "所选构件非标准「T」字连接类型构件，请重新选择。";
                }
                else
                {
                    // isPR is true when either branch's computed point lies on the host. It
                    // decides whether TeeXBranchPipesSelecting asks the user for a second click on
                    // the host.
                    bool isPR = IsPointInDuctCurve(hostPipe, connDs);
                    TeeXBranchPipesSelecting(hostPipe, connDs, isPR, ref connDucts, ref connPoints);
                }
            }

            return result;
        }

        /// <summary>
        /// Y型风管连接选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        private string TeeYConnPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            selPrompt = "是否使用自动连接系统？";
            connDucts = new List<Duct>();
            connPoints = new List<XYZ>();

            IList<Element> connPipeElems = sel.PickElementsByRectangle(filter, selPrompt);

            // Y-shape accepts exactly three ducts and runs no geometric classification beyond the
            // shape check.
            if (connPipeElems == null || connPipeElems.Count != 3)
            {
                return "所选构件非标准「T」字连接类型构件，请重新选择。";
            }

            // 选择风管的构件
            IList<Duct> selDucts = new List<Duct>();
            foreach (Element e in connPipeElems)
            {
                selDucts.Add(e as Duct);
            }

            if (!IsAllpipeTypeSame(selDucts))
            {
                return GetTipString(7);
            }

            // Any of the three ducts may be picked as main, so the role of each duct comes
            // entirely from the user's pick.
            SpecificDuctFilter ductFilter = new SpecificDuctFilter();
            ductFilter.ElementIdList = new List<ElementId>();
            ductFilter.ElementIdList.Add(selDucts[0].Id);
            ductFilter.ElementIdList.Add(selDucts[1].Id);
            ductFilter.ElementIdList.Add(selDucts[2].Id);

            Reference mainPipeRef = sel.PickObject(ObjectType.Element, ductFilter,
                "请点取宿主风管");

            Duct mainPipe = uiDoc.Document.GetElementByRef(mainPipeRef) as Duct;
            connDucts.Add(mainPipe);
            connPoints.Add(mainPipeRef.GlobalPoint);

            // After removing the main duct, the other two follow at their midpoints, giving three
            // entries.
            BreakDuctFromDucts(ref selDucts, mainPipe);
            connDucts.Add(selDucts[0]);
            connPoints.Add(MidPoint(selDucts[0]));
            connDucts.Add(selDucts[1]);
            connPoints.Add(MidPoint(selDucts[1]));

            return "";
        }

        /// <summary>
        /// Picks one of the two branch ducts, adds the other at its midpoint, then adds the main
        /// duct either at a second clicked point (isMain true) or at its midpoint. The result is
        /// three entries.
        /// </summary>
        private void TeeXBranchPipesSelecting(Duct mainPipe, IList<Duct> branchPipes, bool isMain, ref IList<Duct> connDucts,
            ref IList<XYZ> connPoints)
        {
            // The first pick is limited to the two branch ducts. The main duct is not offered
            // here.
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(branchPipes[0].Id);
            filter.ElementIdList.Add(branchPipes[1].Id);

            Reference pRef = sel.PickObject(ObjectType.Element, filter,
                "请点取宿主风管");
            Duct hostPipe = uiDoc.Document.GetElementByRef(pRef) as Duct;
            connDucts.Add(hostPipe);
            connPoints.Add(pRef.GlobalPoint);

            // branchPipes is reassigned locally to the one unpicked branch. The caller's connDs
            // list is not changed.
            BreakDuctFromDucts(ref branchPipes, hostPipe);
            connDucts.Add(branchPipes[0]);
            connPoints.Add(MidPoint(branchPipes[0]));

            // Replacing ElementIdList with a new list, rather than clearing it, restricts the
            // second pick to the main duct alone.
            if (isMain)
            {
                // 两点选择
                filter.ElementIdList = new List<ElementId>();
                filter.ElementIdList.Add(mainPipe.Id);
                pRef = sel.PickObject(ObjectType.Element, filter,
                    "请点取另一侧的宿主风管");
                hostPipe = uiDoc.Document.GetElementByRef(pRef) as Duct;

                connDucts.Add(hostPipe);
                connPoints.Add(pRef.GlobalPoint);
            }
            else
            {
                // Without a second click, the main duct's midpoint stands in as its connection
                // point.
                connDucts.Add(mainPipe);
                connPoints.Add(MidPoint(mainPipe));
            }
        }

        /// <summary>
        /// 判断支管的交点是否在风管上
        /// </summary>
        /// <param name="mainPipe"></param>
        /// <param name="connPipes"></param>
        /// <returns></returns>
        private bool IsPointInDuctCurve(Duct mainPipe, IList<Duct> connPipes)
        {
            // Tests both connecting ducts against the host. Unlike the single-duct overload, one
            // hit is enough.
            HYPiping<Duct> hostPipe = new HYPiping<Duct>(mainPipe);
            HYPiping<Duct> connPipe = new HYPiping<Duct>(connPipes[0]);
            HYPiping<Duct> connPipe2 = new HYPiping<Duct>(connPipes[1]);

            XYZ pipe1start = connPipe.StartConnector.Origin;
            XYZ pipe1end = connPipe.EndConnector.Origin;
            XYZ pipe2start = connPipe2.StartConnector.Origin;
            XYZ pipe2end = connPipe2.EndConnector.Origin;
            XYZ hostStart = hostPipe.StartConnector.Origin;
            XYZ hostEnd = hostPipe.EndConnector.Origin;
            // Each point is computed from a connecting duct's line and the host's line. Only the
            // host curve is tested afterwards.
            XYZ p1 = BradaDor.GetDLineP(pipe1start, pipe1end, hostStart, hostEnd);
            XYZ p2 = BradaDor.GetDLineP(pipe2start, pipe2end, hostStart, hostEnd);

            bool isPR = hostPipe.IsPointOnPipingCurve(p1, hostPipe.GetDiameter());
            bool isPR2 = hostPipe.IsPointOnPipingCurve(p2, hostPipe.GetDiameter());

            // The result is true if at least one point lies on the host within its diameter, and
            // false only when both miss.
            if (isPR || isPR2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 用于T形和Y形支管确认
        /// </summary>
        /// <param name="connPipes"></param>
        /// <returns></returns>
        private int PipesType_TConn(IList<Duct> connPipes)
        {
            // Returns 21 for pairs that pass IsVertical. Otherwise it returns 22 (neither point on
            // its duct), 23 (only p1 on d1), 24 (only p2 on d2) or 25 (both).
            HYPiping<Duct> d1 = new HYPiping<Duct>(connPipes[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(connPipes[1]);

            // The IsVertical test here takes the duct itself, while other methods pass the wrapped
            // Piping. Both forms receive a Duct.
            if (d1.IsVertical(connPipes[1]))
            {
                return 21;
            }
            else
            {
                XYZ pipe1start = d1.StartConnector.Origin;
                XYZ pipe1end = d1.EndConnector.Origin;
                XYZ pipe2start = d2.StartConnector.Origin;
                XYZ pipe2end = d2.EndConnector.Origin;
                // Same two-way point computation as PipesType_TConn2: p1 is tested on d1 and p2 on
                // d2.
                XYZ p1 = BradaDor.GetDLineP(pipe2start, pipe2end, pipe1start, pipe1end);
                XYZ p2 = BradaDor.GetDLineP(pipe1start, pipe1end, pipe2start, pipe2end);

                bool isPR = d1.IsPointOnPipingCurve(p1, d1.GetDiameter());
                bool isPR2 = d2.IsPointOnPipingCurve(p2, d2.GetDiameter());
                // Example: p1 on d1 but p2 off d2 gives 23, so the caller passes duct 0 first to
                // TwoPipesSelecting.
                if (!isPR && !isPR2)
                {
                    return 22;
                }
                else if (isPR && !isPR2)
                {
                    return 23;
                }
                else if (!isPR && isPR2)
                {
                    return 24;
                }
                else
                {
                    return 25;
                }
            }
        }
        /// <summary>
        /// 用于风管从三根风管中选择宿主风管
        /// </summary>
        /// <param name="hostDuct"></param>
        /// <param name="ductDucts"></param>
        /// <param name="selDucts"></param>
        private void SelectMainPipeFor_TConn(ref Duct hostDuct, ref IList<Duct> ductDucts,
            IList<Duct> selDucts)
        {
            // Starts a new list so a successful match is never mixed with entries from the caller.
            ductDucts = new List<Duct>();
            HYPiping<Duct> d1 = new HYPiping<Duct>(selDucts[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(selDucts[1]);
            HYPiping<Duct> d3 = new HYPiping<Duct>(selDucts[2]);
            // Each branch takes two ducts that pass IsParallel and one that passes neither
            // IsParallel nor IsVertical against duct 1 or duct 2. The branches are tried in order,
            // and the first match wins.
            if (d1.IsParallel(d2.Piping) && !d1.IsParallel(d3.Piping) && !d3.IsVertical(d1.Piping))
            {
                hostDuct = d3.Piping;
                ductDucts.Add(d1.Piping);
                ductDucts.Add(d2.Piping);
            }
            else if (d1.IsParallel(d3.Piping) && !d1.IsParallel(d2.Piping) && !d2.IsVertical(d1.Piping))
            {
                hostDuct = d2.Piping;
                ductDucts.Add(d1.Piping);
                ductDucts.Add(d3.Piping);
            }
            else if (d2.IsParallel(d3.Piping) && !d1.IsParallel(d2.Piping) && !d2.IsVertical(d1.Piping))
            {
                hostDuct = d1.Piping;
                ductDucts.Add(d2.Piping);
                ductDucts.Add(d3.Piping);
            }
            else
            {
                // Both outputs are null on no match. The caller checks only connDs, which is null
                // exactly when hostDuct is.
                hostDuct = null;
                ductDucts = null;
            }
        }

        /// <summary>
        /// 用于风管从三根风管中选择宿主风管
        /// </summary>
        /// <param name="hostDuct"></param>
        /// <param name="ductDucts"></param>
        /// <param name="selDucts"></param>
        private void SelectMainPipeFor_CrossConn(ref Duct hostDuct, ref IList<Duct> ductDucts,
            IList<Duct> selDucts)
        {
            // Same arrangement search as SelectMainPipeFor_TConn, but the lone duct must pass
            // IsVertical instead of failing it.
            ductDucts = new List<Duct>();
            HYPiping<Duct> d1 = new HYPiping<Duct>(selDucts[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(selDucts[1]);
            HYPiping<Duct> d3 = new HYPiping<Duct>(selDucts[2]);
            // Ducts 1 and 2 pass IsParallel and duct 3 passes IsVertical against duct 1, so duct 3
            // becomes the lone duct and 1 and 2 the pair.
            if (d1.IsParallel(d2.Piping) && d3.IsVertical(d1.Piping))
            {
                hostDuct = d3.Piping;
                ductDucts.Add(d1.Piping);
                ductDucts.Add(d2.Piping);
            }
            else if (d1.IsParallel(d3.Piping) && d2.IsVertical(d1.Piping))
            {
                hostDuct = d2.Piping;
                ductDucts.Add(d1.Piping);
                ductDucts.Add(d3.Piping);
            }
            else if (d2.IsParallel(d3.Piping) && d2.IsVertical(d1.Piping))
            {
                hostDuct = d1.Piping;
                ductDucts.Add(d2.Piping);
                ductDucts.Add(d3.Piping);
            }
            else
            {
                // Null outputs tell CrossConnPipesSelecting_3 to reject the selection before any
                // pick.
                hostDuct = null;
                ductDucts = null;
            }
        }
        /// <summary>
        /// 交叉线选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <param name="selDucts"></param>
        /// <param name="isSidePicked"></param>
        private void HardPipes_CrossConn_HeadConn(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            IList<Duct> selDucts, bool isSidePicked = false)
        {
            // 中间那根
            Duct hostPipe = GetHostPipeInPipes_B(selDucts);
            // The host is removed first, so the branch pick below is offered only the two other
            // ducts.
            BreakDuctFromDucts(ref selDucts, hostPipe);

            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(selDucts[0].Id);
            filter.ElementIdList.Add(selDucts[1].Id);

            // The picked branch is entered at the clicked point. The unpicked branch is entered
            // next at its midpoint.
            Reference pipeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取进行连接的支管");
            Duct branchPipe = uiDoc.GetElementByRef(pipeRef) as Duct;
            connDucts.Add(branchPipe);
            connPoints.Add(pipeRef.GlobalPoint);

            // After a second removal only one duct remains, so selDucts[0] is the other branch.
            BreakDuctFromDucts(ref selDucts, branchPipe);
            connDucts.Add(selDucts[0]);
            connPoints.Add(MidPoint(selDucts[0]));

            // The host is always entered last. Its point is either a clicked side (isSidePicked)
            // or its midpoint.
            connDucts.Add(hostPipe);
            // The side pick is restricted to the host. Its GlobalPoint shows on which side of the
            // host the fitting should go.
            if (isSidePicked)
            {
                filter.ElementIdList = new List<ElementId>();
                filter.ElementIdList.Add(hostPipe.Id);

                pipeRef = sel.PickObject(ObjectType.Element, filter,
                    "请点取画在哪一侧");
                connPoints.Add(pipeRef.GlobalPoint);
            }
            else
            {
                connPoints.Add(MidPoint(hostPipe));
            }
        }
        /// <summary>
        /// 变化风管位置
        /// </summary>
        /// <param name="selDucts"></param>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        private void Hard_Tconn_12(IList<Duct> selDucts,
            ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            // The host is chosen geometrically. The pick below is restricted to it, so the user
            // only supplies the clicked point on the host.
            Duct hostPipe = GetHostPipeInPipes_B(selDucts);
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(hostPipe.Id);
            // The element from the pick is added instead of hostPipe. Because of the filter, both
            // refer to the host.
            Reference pipeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取要转换的风管");
            connDucts.Add(uiDoc.GetElementByRef(pipeRef) as Duct);
            connPoints.Add(pipeRef.GlobalPoint);

            // The other two ducts follow at their midpoints, giving three entries in total.
            BreakDuctFromDucts(ref selDucts, hostPipe);
            connDucts.Add(selDucts[0]);
            connPoints.Add(MidPoint(selDucts[0]));
            connDucts.Add(selDucts[1]);
            connPoints.Add(MidPoint(selDucts[1]));
        }

        /// <summary>
        /// 翻转生成
        /// </summary>
        /// <param name="selDucts"></param>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        private void Hard_Tconn_11(IList<Duct> selDucts,
            ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            // No picks are needed. The host is found geometrically and all three ducts are entered
            // at their midpoints, host first.
            Duct hostPipe = GetHostPipeInPipes_B(selDucts);
            BreakDuctFromDucts(ref selDucts, hostPipe);
            connDucts.Add(hostPipe);
            connPoints.Add(MidPoint(hostPipe));
            connDucts.Add(selDucts[0]);
            connPoints.Add(MidPoint(selDucts[0]));
            connDucts.Add(selDucts[1]);
            connPoints.Add(MidPoint(selDucts[1]));
        }

        /// <summary>
        /// Returns the first of ducts 0 and 1 that passes IsVertical against both others. Otherwise
        /// it falls back to duct 2 without testing it.
        /// </summary>
        private Duct GetHostPipeInPipes_B(IList<Duct> selPipes)
        {
            HYPiping<Duct> p0 = new HYPiping<Duct>(selPipes[0]);
            HYPiping<Duct> p1 = new HYPiping<Duct>(selPipes[1]);
            HYPiping<Duct> p2 = new HYPiping<Duct>(selPipes[2]);
            Duct hostPipe = null;

            // Example: if duct 0 passes IsVertical against ducts 1 and 2, duct 0 is the host. If
            // neither duct 0 nor duct 1 passes against both others, duct 2 is returned.
            if (p0.IsVertical(p1.Piping) && p0.IsVertical(p2.Piping))
            {
                hostPipe = p0.Piping;
            }
            else if (p1.IsVertical(p0.Piping) && p1.IsVertical(p2.Piping))
            {
                hostPipe = p1.Piping;
            }
            else
            {
                hostPipe = p2.Piping;
            }
            return hostPipe;
        }

        /// <summary>
        /// 从风管获取宿主管还是支管
        /// </summary>
        /// <param name="selDucts"></param>
        /// <returns></returns>
        private int ConvertFromPipes(IList<Duct> selDucts)
        {
            // Counts other than two or three fall back to code 11, which the T and F selectors
            // report as non-standard.
            if (selDucts == null || (selDucts.Count != 2 && selDucts.Count != 3))
            {
                return 11;
            }

            int result = 11;
            // Two ducts map PipesType_TConn2's results 1–6 directly to 11–16. Any other result
            // would keep the initial 11.
            if (selDucts.Count == 2)
            {
                switch (PipesType_TConn2(selDucts))
                {
                    case 1:
                        result = 11;
                        break;
                    case 2:
                        result = 12;
                        break;
                    case 3:
                        result = 13;
                        break;
                    case 4:
                        result = 14;
                        break;
                    case 5:
                        result = 15;
                        break;
                    case 6:
                        result = 16;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Three ducts are resolved by DoubleCheckFourTypes, which returns 31, 32 or 33 (or
                // 11 on a bad count).
                result = DoubleCheckFourTypes(selDucts);
            }


            return result;
        }

        /// <summary>
        /// 第四中风管双向判断
        /// </summary>
        /// <param name="selDucts"></param>
        /// <returns></returns>
        private int DoubleCheckFourTypes(IList<Duct> selDucts)
        {
            // Returns 11 for a wrong count. Otherwise 31 when no duct stands apart by the
            // IsVertical and IsParallel tests, or FourTypeCheck's 32/33 for the arrangement found.
            if (selDucts == null || selDucts.Count != 3)
            {
                return 11;
            }

            HYPiping<Duct> d1 = new HYPiping<Duct>(selDucts[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(selDucts[1]);
            HYPiping<Duct> d3 = new HYPiping<Duct>(selDucts[2]);

            int isRes = 11;

            // Each branch reorders the ducts so the odd duct comes first as A. FourTypeCheck then
            // compares A with each of the other two.
            if (d1.IsVertical(d2.Piping) && d2.IsParallel(d3.Piping))
            {
                isRes = FourTypeCheck(d1, d2, d3);
            }
            //先把横向两根A根竖直。BC反向
            else if (d1.IsParallel(d2.Piping) && d3.IsVertical(d1.Piping))
            {
                // Ducts 1 and 2 pass IsParallel and duct 3 passes IsVertical against duct 1, so
                // duct 3 is passed as A.
                isRes = FourTypeCheck(d3, d1, d2);
            }
            else if (d1.IsParallel(d3.Piping) && d2.IsVertical(d1.Piping))
            {
                isRes = FourTypeCheck(d2, d3, d1);
            }
            else
            {
                // No arrangement matched. The T and F selectors report code 31 as a selection that
                // cannot form a T.
                isRes = 31;
            }

            return isRes;
        }

        /// <summary>
        /// Runs the two-duct classification on A with B and on A with C. The order of each pair
        /// matters because PipesType_TConn2 tests p1 against its first duct.
        /// </summary>
        private int FourTypeCheck(HYPiping<Duct> A, HYPiping<Duct> B, HYPiping<Duct> C)
        {
            int final = 11;
            IList<Duct> res = new List<Duct>();
            res.Add(A.Piping);
            res.Add(B.Piping);
            IList<Duct> ress = new List<Duct>();
            ress.Add(A.Piping);
            ress.Add(C.Piping);
            int g1 = PipesType_TConn2(res);
            int g2 = PipesType_TConn2(ress);

            // 32 only when both pairs return 3, meaning no computed point lay on either duct. Any
            // other combination, including count or IsVertical failures, gives 33.
            if (g1 == 3 && g2 == 3)
            {
                final = 32;
            }
            else
            {
                final = 33;
            }
            return final;
        }

        /// <summary>
        /// 弯头连接的两点选择
        /// </summary>
        /// <param name="connPoints"></param>
        /// <param name="selDucts"></param>
        /// <param name="ctype"></param>
        private void EblowConn(ref IList<XYZ> connPoints, List<Duct> selDucts, int ctype)
        {
            // Builds the connection points for an elbow when only one duct's computed point lay on
            // it. The caller leaves connDucts empty and later fills it with the selected ducts in
            // order.
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();

            Reference pirpeRef = null;
            // ctype 4: the user clicks on duct 0 and duct 1 uses its midpoint. Otherwise (ctype 5)
            // duct 0 uses its midpoint and the user clicks on duct 1. Either way the points stay
            // in duct order.
            if (ctype == 4)
            {
                filter.ElementIdList.Add(selDucts[0].Id);
                pirpeRef = sel.PickObject(ObjectType.Element, filter,
                    GetTipString(ctype));
                connPoints.Add(pirpeRef.GlobalPoint);
                connPoints.Add(MidPoint(selDucts[1]));
            }
            else
            {
                // The midpoint is added before the pick, so the two entries line up with
                // selDucts[0] and selDucts[1].
                connPoints.Add(MidPoint(selDucts[0]));
                filter.ElementIdList.Add(selDucts[1].Id);
                pirpeRef = sel.PickObject(ObjectType.Element, filter,
                    GetTipString(ctype));
                connPoints.Add(pirpeRef.GlobalPoint);
            }
        }

        /// <summary>
        /// 两根风管依次点选
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <param name="selDucts"></param>
        /// <param name="ctype"></param>
        private void TwoDuctsSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            List<Duct> selDucts, int ctype)
        {
            // Both picks use the same filter with both ids and the same code-6 prompt. The order
            // of connDucts follows the order of the user's clicks.
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(selDucts[0].Id);
            filter.ElementIdList.Add(selDucts[1].Id);

            // Each pick adds its duct and clicked point together, keeping the two output lists
            // aligned.
            Reference pirpeRef = sel.PickObject(ObjectType.Element, filter,
                GetTipString(ctype));
            connDucts.Add(uiDoc.Document.GetElementByRef(pirpeRef) as Duct);
            connPoints.Add(pirpeRef.GlobalPoint);

            // The filter is left unchanged between the two picks.
            pirpeRef = sel.PickObject(ObjectType.Element, filter,
                GetTipString(ctype));
            connDucts.Add(uiDoc.Document.GetElementByRef(pirpeRef) as Duct);
            connPoints.Add(pirpeRef.GlobalPoint);
        }

        /// <summary>
        /// 两根风管情况判断
        /// </summary>
        /// <param name="selDucts"></param>
        private int PipesType_TConn2(IList<Duct> selDucts)
        {
            // Returns 1 for a wrong count, 2 for a pair that fails IsVertical, and otherwise 3–6
            // from which computed points lie on their own ducts.
            if (selDucts == null || selDucts.Count != 2)
            {
                return 1;
            }

            HYPiping<Duct> d1 = new HYPiping<Duct>(selDucts[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(selDucts[1]);

            // The IsVertical test gates everything else. Only pairs that pass it go on to the
            // crossing-point checks.
            if (!d1.IsVertical(selDucts[1]))
            {
                return 2;
            }
            else
            {
                XYZ pipe1start = d1.StartConnector.Origin;
                XYZ pipe1end = d1.EndConnector.Origin;
                XYZ pipe2start = d2.StartConnector.Origin;
                XYZ pipe2end = d2.EndConnector.Origin;
                // p1 comes from duct 2's line then duct 1's, and p2 from the reverse order. Each
                // is tested only against the duct listed second in its call.
                XYZ p1 = BradaDor.GetDLineP(pipe2start, pipe2end, pipe1start, pipe1end);
                XYZ p2 = BradaDor.GetDLineP(pipe1start, pipe1end, pipe2start, pipe2end);

                bool isPR = d1.IsPointOnPipingCurve(p1, d1.GetDiameter());
                bool isPR2 = d2.IsPointOnPipingCurve(p2, d2.GetDiameter());
                // 3 means neither point lies on its duct, 4 only p1, 5 only p2, and 6 both. Each
                // duct's own diameter is the tolerance.
                if (!isPR && !isPR2)
                {
                    return 3;
                }
                else if (isPR && !isPR2)
                {
                    return 4;
                }
                else if (!isPR && isPR2)
                {
                    return 5;
                }
                else
                {
                    return 6;
                }
            }
        }

        /// <summary>
        /// 弯头连接两根风管情况判断
        /// </summary>
        /// <param name="selDucts"></param>
        /// <returns></returns>
        private int PipesType_EblowConn(IList<Duct> selDucts)
        {
            // Same codes 1 and 3–6 as PipesType_TConn2, but code 2 here means the pair passed
            // IsParallel, which an elbow cannot join.
            if (selDucts == null || selDucts.Count != 2)
            {
                return 1;
            }

            HYPiping<Duct> d1 = new HYPiping<Duct>(selDucts[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(selDucts[1]);

            // Any pair that fails IsParallel goes on to the crossing-point checks, whether or not
            // it passes IsVertical.
            if (d1.IsParallel(d2.Piping))
            {
                return 2;
            }
            else
            {
                XYZ pipe1start = d1.StartConnector.Origin;
                XYZ pipe1end = d1.EndConnector.Origin;
                XYZ pipe2start = d2.StartConnector.Origin;
                XYZ pipe2end = d2.EndConnector.Origin;
                XYZ p1 = BradaDor.GetDLineP(pipe2start, pipe2end, pipe1start, pipe1end);
                XYZ p2 = BradaDor.GetDLineP(pipe1start, pipe1end, pipe2start, pipe2end);

                bool isPR = d1.IsPointOnPipingCurve(p1, d1.GetDiameter());
                bool isPR2 = d2.IsPointOnPipingCurve(p2, d2.GetDiameter());
                if (!isPR && !isPR2)
                {
                    return 3;
                }
                else if (isPR && !isPR2)
                {
                    return 4;
                }
                else if (!isPR && isPR2)
                {
                    return 5;
                }
                else
                {
                    return 6;
                }
            }
        }

        /// <summary>
        /// Two picks among the two ducts. The first duct is entered at its clicked point and its
        /// nearer end, and the second at its clicked point, giving three entries.
        /// </summary>
        private void Hard_TConnPipesSelecting_2(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            IList<Duct> selDucts)
        {
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();

            filter.ElementIdList.Add(selDucts[0].Id);
            filter.ElementIdList.Add(selDucts[1].Id);

            Reference pirpeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取要转换的风管");
            Duct hostPipe = uiDoc.Document.GetElementByRef(pirpeRef) as Duct;
            // The converted duct appears twice, so two points must follow in the same order.
            connDucts.Add(hostPipe);
            connDucts.Add(hostPipe);
            connPoints.Add(pirpeRef.GlobalPoint);
            connPoints.Add(OpenDuctPoint(pirpeRef.GlobalPoint, hostPipe));

            // Removing the first pick's id leaves only the other duct for the second pick.
            filter.ElementIdList.Remove(hostPipe.Id);

            pirpeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取另一根风管");
            connDucts.Add(uiDoc.Document.GetElementByRef(pirpeRef) as Duct);
            connPoints.Add(pirpeRef.GlobalPoint);
        }

        /// <summary>
        /// 一点选择宿主风管
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <param name="Duct1"></param>
        /// <param name="Duct2"></param>
        private void TwoPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            Duct Duct1, Duct Duct2)
        {
            // Only Duct1 can be picked. The click fixes which end of Duct1 is used, through
            // OpenDuctPoint.
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(Duct1.Id);

            Reference pirpeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取准备被连接的分支风管");
            // Order is Duct1, Duct1, Duct2 with points click, nearer end and Duct2's midpoint, so
            // the indexes of the two lists correspond.
            connDucts.Add(Duct1);
            connDucts.Add(Duct1);
            connDucts.Add(Duct2);
            connPoints.Add(pirpeRef.GlobalPoint);
            connPoints.Add(OpenDuctPoint(pirpeRef.GlobalPoint, Duct1));
            connPoints.Add(MidPoint(Duct2));
        }

        /// <summary>
        /// F型风管分段连接
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <param name="selDucts"></param>
        /// <param name="isFirstSegment"></param>
        private void SegmentPipe_Fconn(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            IList<Duct> selDucts, bool isFirstSegment)
        {
            // isFirstSegment true treats duct 0 as the duct entered at both ends and duct 1 as the
            // one at its midpoint. false swaps them. Neither path asks for a pick.
            if (isFirstSegment)
            {
                connDucts.Add(selDucts[1]);
                connDucts.Add(selDucts[0]);
                connDucts.Add(selDucts[0]);
                connPoints.Add(MidPoint(selDucts[1]));
                HYPiping<Duct> htrip = new HYPiping<Duct>(selDucts[0]);
                connPoints.Add(htrip.StartConnector.Origin);
                connPoints.Add(htrip.EndConnector.Origin);
                return;
            }

            // Output order is the midpoint duct first, then the other duct twice at its start and
            // end connector origins.
            connDucts.Add(selDucts[0]);
            connDucts.Add(selDucts[1]);
            connDucts.Add(selDucts[1]);
            connPoints.Add(MidPoint(selDucts[0]));
            HYPiping<Duct> hpipe = new HYPiping<Duct>(selDucts[1]);
            connPoints.Add(hpipe.StartConnector.Origin);
            connPoints.Add(hpipe.EndConnector.Origin);
        }

        /// <summary>
        /// 获取风管在风管中打断
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="breakPipe"></param>
        private void BreakDuctFromDucts(ref IList<Duct> ducts, Duct breakPipe)
        {
            // Builds a new list without any duct whose integer id equals breakPipe's. The caller's
            // list object is left untouched, and only its variable is redirected.
            IList<Duct> bduts = new List<Duct>();
            foreach (Duct d in ducts)
            {
                if (d.Id.IntegerValue != breakPipe.Id.IntegerValue)
                {
                    bduts.Add(d);
                }
            }
            // If breakPipe is not in the list, the copy has the same contents; if its id occurs
            // more than once, every copy is dropped.
            ducts = bduts;
        }

        /// <summary>
        /// Two picks limited to the two ducts. Each duct is entered at its own clicked point, in
        /// the order the user picked them.
        /// </summary>
        private void OneOpenOne(IList<Duct> selDucts,
            ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(selDucts[0].Id);
            filter.ElementIdList.Add(selDucts[1].Id);

            Reference pirpeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取要连接的支管");
            connDucts.Add(uiDoc.Document.GetElementByRef(pirpeRef) as Duct);
            connPoints.Add(pirpeRef.GlobalPoint);

            // Removing the first picked id restricts the second pick to the other duct.
            filter.ElementIdList.Remove(connDucts[0].Id);

            pirpeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取另一根要连接的支管");
            connDucts.Add(uiDoc.Document.GetElementByRef(pirpeRef) as Duct);
            connPoints.Add(pirpeRef.GlobalPoint);
        }

        /// <summary>
        /// Enters the two ducts in reverse order at their midpoints. TakeOff code 5 uses it so the
        /// duct whose point lay on it comes second.
        /// </summary>
        private void ReverseTwoPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            IList<Duct> selDucts)
        {
            connDucts.Add(selDucts[1]);
            connPoints.Add(MidPoint(selDucts[1]));
            connDucts.Add(selDucts[0]);
            connPoints.Add(MidPoint(selDucts[0]));
        }

        /// <summary>
        /// 硬风管选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <param name="selDucts"></param>
        private void HardPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            IList<Duct> selDucts)
        {
            // One pick among two ducts. The picked duct is entered at its clicked point, and the
            // other duct twice at its two connector ends.
            SpecificDuctFilter filter = new SpecificDuctFilter();
            filter.ElementIdList = new List<ElementId>();
            filter.ElementIdList.Add(selDucts[0].Id);
            filter.ElementIdList.Add(selDucts[1].Id);

            Reference pipeRef = sel.PickObject(ObjectType.Element, filter,
                "请点取要转换的风管");

            Duct pipe = uiDoc.Document.GetElementByRef(pipeRef) as Duct;
            connDucts.Add(pipe);
            connPoints.Add(pipeRef.GlobalPoint);

            // The local selDucts is redirected to the one unpicked duct, which is then at index 0.
            BreakDuctFromDucts(ref selDucts, pipe);

            HYPiping<Duct> hpipe = new HYPiping<Duct>(selDucts[0]);
            connDucts.Add(selDucts[0]);
            connDucts.Add(selDucts[0]);
            connPoints.Add(hpipe.StartConnector.Origin);
            connPoints.Add(hpipe.EndConnector.Origin);
        }

        /// <summary>
        /// 弯头连接风管选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <returns></returns>
        private string EblowConnPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            // Elbow selection requires exactly two ducts of one shape that fail the IsParallel
            // test. The type code then decides how many points come from clicks.
            selPrompt = "是否使用自动连接系统？";
            connDucts = new List<Duct>();
            connPoints = new List<XYZ>();

            IList<Element> connPipeElems = sel.PickElementsByRectangle(filter, selPrompt);

            if (connPipeElems == null || connPipeElems.Count != 2)
            {
                return GetTipString(1);
            }

            // 选择风管的构件
            List<Duct> selDucts = new List<Duct>();
            foreach (Element e in connPipeElems)
            {
                selDucts.Add(e as Duct);
            }

            if (!IsAllpipeTypeSame(selDucts))
            {
                return GetTipString(7);
            }

            // Codes 1 and 2 double as GetTipString codes, giving the "select two ducts" and
            // "parallel ducts" messages.
            int type = PipesType_EblowConn(selDucts);
            if (type == 1 || type == 2)
            {
                return GetTipString(type);
            }

            // Code 3 (neither point on its duct) needs no pick. Both ducts use their midpoints.
            if (type == 3)
            {
                TwoPipesSelecting(selDucts, ref connPoints);
            }
            else if (type == 4)
            {
                EblowConn(ref connPoints, selDucts, type);
            }
            else if (type == 5)
            {
                EblowConn(ref connPoints, selDucts, type);
            }
            else
            {
                // Code 6 (both points on their ducts) asks for two clicks and is the only elbow
                // path that fills connDucts itself.
                TwoDuctsSelecting(ref connDucts, ref connPoints, selDucts, type);
            }

            // Codes 3–5 leave connDucts empty, so the selected ducts are used in selection order,
            // matching the order of the points.
            if (connDucts == null || connDucts.Count < 1)
            {
                connDucts = selDucts;
            }

            return "";
        }

        /// <summary>
        /// 异径、返弯及天圆地方连接风管选择
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <param name="isCircular"></param>
        /// <returns></returns>
        private string Back_ReduceConnPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints,
            bool isCircular = false)
        {
            // Also serves RoundConn. Both paths need two ducts that pass IsParallel, and differ
            // only in whether the section shapes must match or must differ.
            selPrompt = "是否使用自动连接系统？";
            connDucts = new List<Duct>();
            connPoints = new List<XYZ>();

            IList<Element> connPipeElems = sel.PickElementsByRectangle(filter, selPrompt);

            if (connPipeElems == null || connPipeElems.Count != 2)
            {
                return "所选构件非标准「异径-返弯」连接类型构件，请重新选择。";
            }

            // 选择风管的构件
            IList<Duct> selDucts = new List<Duct>();
            foreach (Element e in connPipeElems)
            {
                selDucts.Add(e as Duct);
            }

            // Reduce and back-bend connections need matching shapes. The round-to-square case
            // needs one FL_Rect and one FL_Circul duct.
            if (!isCircular)
            {
                if (!IsAllpipeTypeSame(selDucts))
                {
                    return "所选风管截面形状不一致，请重新选择。";
                }
            }
            else
            {
                if (!IsDiffPipeTypeSame(selDucts))
                {
                    return "所选风管截面形状相同，请重新选择。";
                }
            }

            // The parallel check runs after the shape check, so a pair wrong on both counts
            // reports the shape message.
            if (!(new HYPiping<Duct>(selDucts[0]).IsParallel(selDucts[1])))
            {
                return "所选风管非标准「异径-返弯」连接类型构件，请重新选择。";
            }

            // The ducts keep selection order, and their midpoints follow in the same order.
            connDucts = selDucts;

            TwoPipesSelecting(selDucts, ref connPoints);

            return "";
        }

        /// <summary>
        /// Adds the midpoints of the first two ducts in list order. It does not touch connDucts.
        /// </summary>
        private void TwoPipesSelecting(IList<Duct> ducts, ref IList<XYZ> connPoints)
        {
            connPoints.Add(MidPoint(ducts[0]));
            connPoints.Add(MidPoint(ducts[1]));
        }

        /// <summary>
        /// 选择出线
        /// </summary>
        /// <param name="connDucts"></param>
        /// <param name="connPoints"></param>
        /// <returns></returns>
        private string TakeOffConnPipesSelecting(ref IList<Duct> connDucts, ref IList<XYZ> connPoints)
        {
            // Take-off selection uses PipesType_TConn2 directly. Codes 1–3 become messages, and
            // codes 4–6 fill the lists in three different orders.
            selPrompt = "是否使用自动连接系统？";
            connDucts = new List<Duct>();
            connPoints = new List<XYZ>();

            IList<Element> connPipeElems = sel.PickElementsByRectangle(filter, selPrompt);

            if (connPipeElems == null || connPipeElems.Count != 2)
            {
                return "所选构件非标准「异径-返弯」连接类型构件，请重新选择。";
            }

            // 选择风管的构件
            List<Duct> selDucts = new List<Duct>();
            foreach (Element e in connPipeElems)
            {
                selDucts.Add(e as Duct);
            }

            if (!IsAllpipeTypeSame(selDucts))
            {
                return GetTipString(7);
            }

            // The count was already checked to be two, so code 1 is not expected on this path.
            int res = PipesType_TConn2(selDucts);
            string result = "";

            switch (res)
            {
                case 1:
                    result = "所选风管数量不正确，请重新选择。";
                    break;
                case 2:
                    result = "所选风管不垂直，无法进行连接，请重新选择。";
                    break;
                case 3:
                    result = "所选风管不相交，无法进行连接，请重新选择。";
                    break;
                case 4:
                    // Code 4: duct 0's point lay on duct 0, so the ducts keep selection order at
                    // their midpoints.
                    connDucts = selDucts;
                    TwoPipesSelecting(selDucts, ref connPoints);
                    break;
                case 5:
                    // Code 5: the order is reversed so that duct 1, whose point lay on it, comes
                    // second.
                    ReverseTwoPipesSelecting(ref connDucts, ref connPoints, selDucts);
                    break;
                case 6:
                    // Code 6: both points lay on their ducts, so the user clicks each duct in
                    // turn.
                    OneOpenOne(selDucts, ref connDucts, ref connPoints);
                    break;
                default:
                    break;
            }

            // Message codes 1–3 leave connDucts empty, so it is still filled with the selected
            // ducts. The non-empty result marks the selection invalid anyway.
            if (connDucts == null || connDucts.Count < 1)
            {
                connDucts = selDucts;
            }

            return result;
        }

        /// <summary>
        /// 获取风管离点较近的端点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="duct"></param>
        /// <returns></returns>
        private XYZ OpenDuctPoint(XYZ point, Duct duct)
        {
            // Uses the connector origins as the duct's two ends.
            HYPiping<Duct> hpipe = new HYPiping<Duct>(duct);
            XYZ start = hpipe.StartConnector.Origin;
            XYZ end = hpipe.EndConnector.Origin;
            // Ties go to the start. Example: a point 2 from start and 5 from end returns start,
            // and 3 from each also returns start.
            if (!(start.DistanceTo(point) > end.DistanceTo(point)))
            {
                return start;
            }
            return end;
        }

        /// <summary>
        /// 风管中点
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        private XYZ MidPoint(Duct duct)
        {
            // The midpoint is the average of the two connector origins. Example: origins (0,0,0)
            // and (10,4,0) give (5,2,0).
            HYPiping<Duct> hpipe = new HYPiping<Duct>(duct);
            return hpipe.StartConnector.Origin.Add(hpipe.EndConnector.Origin) / 2d;
        }

        /// <summary>
        /// Maps codes 1–7 to messages. Codes 1–3 and 7 are errors, while 4–6 serve as pick prompts.
        /// Any other code returns an empty string, which callers would read as no error.
        /// </summary>
        private string GetTipString(int type)
        {
            string tip = "";
            switch (type)
            {
                case 1:
                    tip = "请选择两根风管。";
                    break;
                case 2:
                    tip = "所选风管平行，无法进行弯头连接，请重新选择。";
                    break;
                case 3:
                    tip = "所选风管不相交，请重新选择。";
                    break;
                case 4:
                    tip = "请点取风管连接的一侧";
                    break;
                case 5:
                    tip = "请点取风管连接的一侧";
                    break;
                case 6:
                    tip = "请依次点取需要连接的风管";
                    break;
                case 7:
                    tip = "所选风管截面形状不一致，请重新选择。";
                    break;
                default:
                    break;
            }
            return tip;
        }

        /// <summary>
        /// 判断风管截面形状是否一致
        /// </summary>
        /// <param name="ducts"></param>
        /// <returns></returns>
        private bool IsAllpipeTypeSame(IList<Duct> ducts)
        {
            // An empty or null list is never reported as one shape, and the first duct must be
            // rectangular or circular by its connector shape name.
            if (ducts == null || ducts.Count < 1)
            {
                return false;
            }

            // Every later duct is compared with this first shape, so a single valid duct passes.
            string firstShape = GetDuctShapeName(ducts[0]);
            if (firstShape != "FL_Rect" && firstShape != "FL_Circul")
            {
                return false;
            }

            string shape = "";
            // Stops at the first duct whose shape name differs from the first duct's.
            for (int i = 1; i < ducts.Count; i++)
            {
                Duct duct = ducts[i];
                shape = GetDuctShapeName(duct);
                if (firstShape != shape)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断两根风管截面形状是否不同
        /// </summary>
        /// <param name="ducts"></param>
        /// <returns></returns>
        private bool IsDiffPipeTypeSame(IList<Duct> ducts)
        {
            // Requires exactly two ducts, each FL_Rect or FL_Circul, and different from each
            // other. Any other input returns false.
            if (ducts == null || ducts.Count != 2)
            {
                return false;
            }

            string shape1 = GetDuctShapeName(ducts[0]);
            string shape2 = GetDuctShapeName(ducts[1]);
            if ((shape1 != "FL_Rect" && shape1 != "FL_Circul") || (shape2 != "FL_Rect" && shape2 != "FL_Circul"))
            {
                return false;
            }

            // Two ducts of the same recognised shape fail here. For example, two FL_Circul ducts
            // return false.
            if (shape1 == shape2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The shape name is read from the duct's start connector only. IsAllpipeTypeSame and
        /// IsDiffPipeTypeSame compare it with the FL_Rect and FL_Circul literals.
        /// </summary>
        private string GetDuctShapeName(Duct duct)
        {
            return BradaDor.GetConnectorSharpName(new HYPiping<Duct>(duct).StartConnector.Connector);
        }
    }
}
