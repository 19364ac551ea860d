/*
 * Connects a duct to a set of air terminals. It first lengthens the duct so that every terminal's
 * projection falls on it. ConnectHelper then orders the terminals and groups them into consecutive
 * runs that share an IndexOfDuct value, and each run is aligned and connected with elbows, a chain
 * of tees or take-offs, or a cross connection chosen by the run's PositionFlag. The chain and
 * cross helpers pass the current duct piece (by ref) and the next start point from one connection
 * to the next, so later terminals attach to whatever duct piece the previous fitting left. The
 * connectType field, set by each public entry point before any helper runs, picks tees (1) or
 * take-offs (any other value), and doc.Regenerate is called between steps so later geometry
 * queries see the fittings just created.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {
        /// <summary>
        /// 将风道延长至末端的投影位置
        /// </summary>
        /// <param name="o">管道对象</param>
        /// <param name="s">连接末端链表</param>
        /// <returns>返回延长后的管道</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Duct ExtendDuctToTerminals(Duct o, IList<Element> s)
        {
            Duct t = null;
            // The wrapper supplies the projections, the start and end connectors and the Extend
            // call used below.
            HYPiping<Duct> u = new HYPiping<Duct>(o);
            List<XYZ> v = new List<XYZ>();
            List<XYZ> w = new List<XYZ>();
            List<XYZ> x = new List<XYZ>();
            // Each terminal's location point gives two projections: GetProject into v and
            // GetLineProject into w.
            foreach (Element i in s)
            {
                XYZ n = BradaDor.GetLoctaionPoint(i);
                v.Add(u.GetProject(n));
                w.Add(u.GetLineProject(n));
            }
            bool y = false;
            // A GetLineProject point that matches no GetProject point is collected into x. The
            // inner loop has no break, so y ends true if any of the v points matches.
            foreach (var j in w)
            {
                y = false;
                foreach (var k in v)
                {
                    if (k.IsAlmostEqualTo(j))
                    {
                        y = true;
                    }

                }
                if (y == false)
                {
                    x.Add(j);
                }

            }

            // Any point in x is treated as lying outside the current ends, so only those points
            // can push the ends outward.
            if (x.Count > 0)
            {
                XYZ m = u.StartConnector.Origin;
                XYZ p = u.EndConnector.Origin;
                // q is the unit direction from the start connector to the end connector. Each
                // candidate tests against it to see whether it lies beyond the nearer end.
                XYZ q = (p - m).Normalize();
                foreach (var item in x)
                {
                    // Example with start (0,0,0) and end (10,0,0), so q is (1,0,0): the point
                    // (-3,0,0) is nearer m, and m-item = (3,0,0) normalises to q, so m moves to
                    // (-3,0,0). The point (14,0,0) is nearer p, and item-p = (4,0,0) matches q, so
                    // p moves to (14,0,0).
                    if (m.DistanceTo(item) < p.DistanceTo(item))
                    {
                        // A point between the ends gives the opposite direction and is skipped.
                        // Because m and p are updated as the loop runs, the point farthest out on
                        // each side wins.
                        if ((m - item).Normalize().IsAlmostEqualTo(q))
                        {
                            m = item;
                        }
                    }
                    else
                    {
                        if ((item - p).Normalize().IsAlmostEqualTo(q))
                        {
                            p = item;
                        }
                    }
                }

                // The returned duct replaces the caller's duct, so every later step works on the
                // extended element.
                t = u.Extend(m, p);
            }
            else
            {
                // No point lay beyond the ends, so the original duct is returned untouched.
                t = o;
            }
            return t;
        }

        /// <summary>
        /// 连接风道
        /// </summary>
        /// <param name="duct">管道</param>
        /// <param name="listTerminal">连接末端队列，0索引元素起始末端开始，之后依次逆向排列，最后一个元素终止末端</param>
        /// <param name="connectType">连接类型，0：自动选择，1：三通连接形式，2：支管连接形式</param>
        /// <param name="terminalConnType">连接部件形式，0：自动选择，1：弯头连接形式，2：三通连接形式</param>
        /// <param name="direction">十字交叉连接方向</param>
        /// <returns>BOOL值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DuctConnectAirTerminalByRectangle(ref Duct duct, IList<Element> listTerminal, int connectType, int terminalConnType, XYZ direction = null)
        {
            // A null duct or terminal list counts as success and changes nothing. Only an
            // exception or an empty terminal set after grouping gives false.
            if (duct == null || listTerminal == null)
            {
                return true;
            }

            // The fitting symbols are prepared and the connectType field is stored before any
            // helper runs, because ConnectTerminalsChain and ConnectTerminalsAtCross read the
            // field rather than a parameter.
            EnsureFittingSymbols(duct);
            this.connectType = connectType;
            bool result = false;//返回值
            IList<AutoConnectParameter> listHYAIPData = null;
            IList<AutoConnectParameter> listProjectHYAIPData = null;
            try
            {
                Document doc = duct.Document;
                // Extending comes first so that InitHYElement and the end connectors are taken
                // from the lengthened duct.
                duct = ExtendDuctToTerminals(duct, listTerminal);
                ConnectHelper _ConnectHelper = new ConnectHelper();

                listHYAIPData = _ConnectHelper.InitHYElement(duct, listTerminal);
                //获取风道起始端与终止端
                IList<Connector> listConnector = new List<Connector>();
                listConnector = _ConnectHelper.GetDuctConnectorEnd(duct);
                // GetDuctConnectorEnd must return at least two connectors. Index 0 is taken as the
                // start and index 1 as the end.
                XYZ ductStartPoint = (listConnector[0]).Origin;
                XYZ ductEndPoint = (listConnector[1]).Origin;
                XYZ sectionDir = direction;
                // With no explicit direction, the negated BasisZ of the start connector's
                // coordinate system is used as the cross direction.
                if (sectionDir == null)
                {
                    sectionDir = - (listConnector[0]).CoordinateSystem.BasisZ;
                }
                
                // The parameters are ordered by OrderByDistanceOfEnd and then given their
                // PositionFlag and IndexOfDuct by PositionAssign against the start and end points.
                listProjectHYAIPData = _ConnectHelper.PositionAssign(_ConnectHelper.OrderByDistanceOfEnd(ductStartPoint, ductEndPoint, listHYAIPData), ductStartPoint, ductEndPoint);

                IList<AutoConnectParameter> listOneRoad = new List<AutoConnectParameter>();
                int count = 1;
                int i = 0;
                int j = 0;
                // Each pass gathers the consecutive run of entries whose IndexOfDuct equals count.
                // For IndexOfDuct values [1,1,2,2,2], the first pass takes entries 0–1 and breaks
                // at j=2, leaving i=1. The second pass takes entries 2–4 and ends with j=5, so i
                // is set to 4 and the loop exits after count reaches 3.
                for (i = 0; i < listProjectHYAIPData.Count; i++)
                {
                    for (j = i; j < listProjectHYAIPData.Count; j++)
                    {
                        if (listProjectHYAIPData[j].IndexOfDuct == count)
                        {
                            listOneRoad.Add(listProjectHYAIPData[j]);
                        }

                        else
                        {
                            // Setting i to j-1 lets the outer i++ land on the first entry of the
                            // next run. If the entry at i itself does not match, the run is empty
                            // and only count advances, so gaps in the numbering are skipped.
                            i = j - 1;
                            break;
                        }
                    }
                    // This branch is reached when the inner loop ran to the end without breaking.
                    // It moves i to the last entry so the outer loop finishes.
                    if (i != j - 1)
                    {
                        i = j - 1;
                    }
                    if (listOneRoad.Count > 0)
                    {
                        if (listOneRoad.Count > 1)
                        {
                            // A run of several terminals is aligned to the duct only when
                            // IsElementAlign reports that they are not aligned already.
                            if (_ConnectHelper.IsElementAlign(listOneRoad) == false)
                            {
                                List<Element> elements = new List<Element>();
                                foreach (var item in listOneRoad)
                                {
                                    elements.Add(doc.GetElementById(item.ElementId));
                                }
                                _ConnectHelper.AlignElement(ductStartPoint, ductEndPoint, elements);
                            }
                        }
                        else
                        {
                            // A lone terminal flagged 3 whose VectorToDuct is shorter than 0.33 is
                            // aligned and re-flagged as 1, so it is connected as a chain instead
                            // of a cross.
                            if (listOneRoad[0].PositionFlag == 3 &&
                                listOneRoad[0].VectorToDuct.GetLength() < 0.33)
                            {
                                _ConnectHelper.AlignElement(ductStartPoint, ductEndPoint,
                                    doc.GetElementById(listOneRoad[0].ElementId));
                                listOneRoad[0].PositionFlag = 1;
                            }
                            else if (listOneRoad[0].PositionFlag == 1 &&
                                     listOneRoad[0].VectorToDuct.GetLength() > 0.0001)
                            {
                                _ConnectHelper.AlignElement(ductStartPoint, ductEndPoint,
                                    doc.GetElementById(listOneRoad[0].ElementId));
                            }
                            else if (listOneRoad[0].PositionFlag == 2)
                            {
                                _ConnectHelper.AlignElement(ductStartPoint, ductEndPoint,
                                    doc.GetElementById(listOneRoad[0].ElementId));
                            }
                        }

                        // The flag of the run's first entry decides the connection for the whole
                        // run: 2 uses elbows, 1 uses a chain of tees or take-offs, and 3 uses a
                        // cross.
                        if (listOneRoad[0].PositionFlag == 2)
                        {
                            ConnectElbowTerminals(doc, duct, listOneRoad, terminalConnType);
                        }
                        else if (listOneRoad[0].PositionFlag == 1)
                        {
                            // The returned point becomes the start for the next run, and duct may
                            // now refer to the piece left after the tees.
                            ductStartPoint = ConnectTerminalsChain(doc, ref duct, listOneRoad, ductStartPoint,
                                terminalConnType);
                        }
                        else if (listOneRoad[0].PositionFlag == 3)
                        {
                            // Cross runs are reordered by OrderByOfVector, so the partner
                            // terminals that ConnectTerminalsAtCross looks for sit in the expected
                            // order.
                            IList<AutoConnectParameter> listOrdered = _ConnectHelper.OrderByOfVector(listOneRoad);
                            ductStartPoint =
                                ConnectTerminalsAtCross(doc, ref duct, listOrdered, ductStartPoint, terminalConnType, sectionDir);
                        }
                    }
                    // The document is regenerated after every run so the next run's projections
                    // and connectors reflect the new fittings.
                    doc.Regenerate();
                    listOneRoad.Clear();
                    count++;

                    // result becomes true once at least one run pass has completed. An empty
                    // parameter list leaves it false.
                    result = true;
                }
                return result;


            }

            catch (Exception)
            {
                // Any failure during connecting is reported only as false. Fittings created before
                // the failure are not undone here.
                result = false;
                return result;
            }

        }

        /// <summary>
        /// 使风道与多个风口自动连接
        /// </summary>
        /// <param name="duct">风道</param>
        /// <param name="listTerminal">风口列表</param>
        /// <param name="connectType">连接类型，0：自动选择，1：三通连接形式，2：支管连接形式</param>
        /// <param name="terminalConnType">连接部件形式，0：自动选择，1：弯头连接形式，2：三通连接形式</param>
        /// <param name="globalPnt">主风道起始端与终止端要靠近的位置</param>
        /// <param name="alignType">风口连接形式</param>
        /// <returns>BOOL值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DuctConnectAirTerminalByRectangleN(ref Duct duct, IList<Element> listTerminal, int connectType, int terminalConnType, XYZ globalPnt, int alignType)
        {
            // Works like DuctConnectAirTerminalByRectangle, but chooses the ends relative to
            // globalPnt and passes alignType and an outward direction to the cross step.
            if (duct == null || listTerminal == null)
            {
                return true;
            }

            EnsureFittingSymbols(duct);
            this.connectType = connectType;
            bool result = false;//返回值
            IList<AutoConnectParameter> listHYAIPData = null;
            IList<AutoConnectParameter> listProjectHYAIPData = null;
            try
            {
                Document doc = duct.Document;
                duct = ExtendDuctToTerminals(duct, listTerminal);
                ConnectHelper _ConnectHelper = new ConnectHelper();

                listHYAIPData = _ConnectHelper.InitHYElement(duct, listTerminal);
                //获取风道起始端与终止端
                IList<Connector> listConnector = new List<Connector>();
                listConnector = _ConnectHelper.GetDuctConnectorEnd(duct);

                // The connector nearer globalPnt is picked. On a tie, connector 0 is picked.
                Connector nearConnector = listConnector[0].Origin.DistanceTo(globalPnt) > listConnector[1].Origin.DistanceTo(globalPnt) ? listConnector[1] : listConnector[0];
                XYZ ductStartPoint = (listConnector[0]).Origin;
                XYZ ductEndPoint = (listConnector[1]).Origin;
                // nearConnector is one of the two connectors, so its distance to itself is zero.
                // If it is connector 1, the start is connector 0. If it is connector 0, the start
                // is connector 1. In both cases the start is the end farther from globalPnt.
                if (nearConnector.Origin.DistanceTo(listConnector[0].Origin) > nearConnector.Origin.DistanceTo(listConnector[1].Origin))
                {
                    ductStartPoint = (listConnector[0]).Origin;
                    ductEndPoint = (listConnector[1]).Origin;
                }
                else
                {
                    ductStartPoint = (listConnector[1]).Origin;
                    ductEndPoint = (listConnector[0]).Origin;
                }

                XYZ sectionDir = nearConnector.Origin;
                // outForward is the negated BasisZ of the near connector's coordinate system, and
                // is used only by the cross connection.
                XYZ outForward = -1.0 * nearConnector.CoordinateSystem.BasisZ;
                // Ordering, grouping and per-run alignment below follow the same steps as
                // DuctConnectAirTerminalByRectangle.
                listProjectHYAIPData = _ConnectHelper.PositionAssign(_ConnectHelper.OrderByDistanceOfEnd(ductStartPoint, ductEndPoint, listHYAIPData), ductStartPoint, ductEndPoint);
                IList<AutoConnectParameter> listOneRoad = new List<AutoConnectParameter>();
                int count = 1;
                int i = 0;
                int j = 0;
                for (i = 0; i < listProjectHYAIPData.Count; i++)
                {
                    for (j = i; j < listProjectHYAIPData.Count; j++)
                    {
                        if (listProjectHYAIPData[j].IndexOfDuct == count)
                        {
                            listOneRoad.Add(listProjectHYAIPData[j]);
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
                    if (listOneRoad.Count > 0)
                    {
                        if (listOneRoad.Count > 1)
                        {
                            if (_ConnectHelper.IsElementAlign(listOneRoad) == false)
                            {
                                List<Element> elements = new List<Element>();
                                foreach (var item in listOneRoad)
                                {
                                    elements.Add(doc.GetElementById(item.ElementId));
                                }
                                _ConnectHelper.AlignElement(ductStartPoint, ductEndPoint, elements);
                            }
                        }
                        else
                        {
                            if (listOneRoad[0].PositionFlag == 3 &&
                                listOneRoad[0].VectorToDuct.GetLength() < 0.33)
                            {
                                _ConnectHelper.AlignElement(ductStartPoint, ductEndPoint,
                                    doc.GetElementById(listOneRoad[0].ElementId));
                                listOneRoad[0].PositionFlag = 1;
                            }
                            else if (listOneRoad[0].PositionFlag == 1 &&
                                     listOneRoad[0].VectorToDuct.GetLength() > 0.0001)
                            {
                                _ConnectHelper.AlignElement(ductStartPoint, ductEndPoint,
                                    doc.GetElementById(listOneRoad[0].ElementId));
                            }
                            else if (listOneRoad[0].PositionFlag == 2)
                            {
                                _ConnectHelper.AlignElement(ductStartPoint, ductEndPoint,
                                    doc.GetElementById(listOneRoad[0].ElementId));
                            }
                        }

                        if (listOneRoad[0].PositionFlag == 2)
                        {
                            ConnectElbowTerminals(doc, duct, listOneRoad, terminalConnType);
                        }
                        else if (listOneRoad[0].PositionFlag == 1)
                        {
                            // The chain receives sectionDir, so each tee is placed with that extra
                            // argument.
                            ductStartPoint = ConnectTerminalsChainWithDirection(doc, ref duct, listOneRoad, ductStartPoint,
                                terminalConnType, sectionDir);
                        }
                        else if (listOneRoad[0].PositionFlag == 3)
                        {
                            // Cross runs go to the aligned variant, which also takes alignType and
                            // outForward and throws if its fallback connection returns no duct.
                            IList<AutoConnectParameter> listOrdered = _ConnectHelper.OrderByOfVector(listOneRoad);
                            ductStartPoint =
                                ConnectTerminalsAtCrossAligned(doc, ref duct, listOrdered, ductStartPoint, terminalConnType, sectionDir, alignType, outForward);
                        }
                    }
                    doc.Regenerate();
                    listOneRoad.Clear();
                    count++;

                    result = true;
                }
                return result;


            }

            catch (Exception e)
            {
                // The exception message, including the one thrown by
                // ConnectTerminalsAtCrossAligned, is passed to BelbeTec.Show before false is
                // returned.
                BelbeTec.Show(e.Message);
                result = false;
                return result;
            }

        }

        /// <summary>
        /// 非十字交叉队列中的风道与风口连接
        /// </summary>
        /// <param name="_doc"></param>
        /// <param name="_duct"></param>
        /// <param name="listAip"></param>
        /// <param name="connType"></param>
        private void ConnectElbowTerminals(Document _doc, Duct _duct, IList<AutoConnectParameter> listAip, int connType)
        {
            // All terminals connect to the same duct, which is never reassigned here, unlike the
            // chain helpers.
            foreach (AutoConnectParameter aip in listAip)
            {
                DuctConnectAirTerminalElbow(_duct, _doc.GetElementById(aip.ElementId) as FamilyInstance, connType);
                // Regenerating after each elbow keeps the duct's geometry current for the next
                // terminal.
                _doc.Regenerate();
            }
        }

        /// <summary>
        /// 连接索引大于1的风口与风道
        /// </summary>
        /// <param name="_doc"></param>
        /// <param name="_duct"></param>
        /// <param name="listAip"></param>
        /// <param name="ductStartPoint"></param>
        /// <param name="connType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ ConnectTerminalsChain(Document _doc, ref Duct _duct, IList<AutoConnectParameter> listAip, XYZ ductStartPoint, int connType)
        {
            // Local copies are threaded through the loop, so each terminal attaches to the duct
            // piece and start point left by the previous one.
            Duct duct = _duct;
            XYZ ductSrart = ductStartPoint;
            foreach (var item in listAip)
            {
                XYZ start = ductSrart;
                Duct dt = duct;
                // The connectType field, not connType, picks a tee (1) or a take-off. connType is
                // passed on as the fitting form.
                if(connectType == 1)
                    DuctConnectAirTerminalTee(ref dt, _doc.GetElementById(item.ElementId) as FamilyInstance, ref start, connType);
                else
                    DuctConnectAirTerminalTakeOff(dt, _doc.GetElementById(item.ElementId) as FamilyInstance);
                // Only the tee call can change start and dt through ref. After a take-off, the
                // next terminal uses the same duct and start.
                ductSrart = start;
                duct = dt;

            }
            _doc.Regenerate();
            // The last duct piece is written back to the caller, and the last start point is
            // returned for the next run.
            _duct = duct;
            return ductSrart;
        }

        /// <summary>
        /// 按指定方向连接风口与风道
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="duct"></param>
        /// <param name="ipds"></param>
        /// <param name="startPoint"></param>
        /// <param name="connType"></param>
        /// <param name="sectionDir"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ ConnectTerminalsChainWithDirection(Document doc, ref Duct duct, IList<AutoConnectParameter> ipds, XYZ startPoint, int connType, XYZ sectionDir)
        {
            // Same threading as ConnectTerminalsChain, except sectionDir is passed to each tee.
            Duct dt = duct;
            XYZ ductSrart = startPoint;
            foreach (var item in ipds)
            {
                XYZ start = ductSrart;
                Duct duct2 = dt;
                if (connectType == 1)
                    DuctConnectAirTerminalTee(ref duct2, doc.GetElementById(item.ElementId) as FamilyInstance, ref start, connType, sectionDir);
                else
                    DuctConnectAirTerminalTakeOff(duct2, doc.GetElementById(item.ElementId) as FamilyInstance);
                // start and duct2 carry the tee's ref results forward. The take-off branch leaves
                // both unchanged.
                ductSrart = start;
                dt = duct2;
            }
            doc.Regenerate();
            // The caller's duct reference receives the last piece after a single regenerate.
            duct = dt;

            return ductSrart;
        }

        /// <summary>
        /// 与索引大于1的风口形成十字交叉连接风道
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="duct"></param>
        /// <param name="ipds"></param>
        /// <param name="startPoint"></param>
        /// <param name="connType"></param>
        /// <param name="entallyDir"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ ConnectTerminalsAtCross(Document doc, ref Duct duct, IList<AutoConnectParameter> ipds, XYZ startPoint, int connType, XYZ entallyDir = null)
        {
            // Only dt and ductStart are written back at the end. The duct pieces used by the
            // follow-on chains stay local.
            Duct dt = duct;
            XYZ ductStart = startPoint;
            int index = 0;
            // index ends as the last position whose IndexOfElement equals the first entry's,
            // because the loop never breaks. If no other entry shares it, index stays 0.
            for (int i = 0; i < ipds.Count; i++)
            {
                if (ipds[0].IndexOfElement == ipds[i].IndexOfElement)
                {
                    index = i;
                }
            }
            // A partner terminal exists, so the first terminal and its partner are joined to the
            // duct at one cross.
            if (index != 0)
            {
                FamilyInstance terminal = doc.GetElementById(ipds[0].ElementId) as FamilyInstance;
                FamilyInstance terminalIndex = doc.GetElementById(ipds[index].ElementId) as FamilyInstance;
                // The cross call returns at least two duct pieces and may move ductStart. Both
                // pieces are used below.
                var listDuct = DuctConnectAirTerminalCross(ref dt, terminal, terminalIndex, ref ductStart, connType, entallyDir);
                ConnectHelper _ConnectHelper = new ConnectHelper();
                IList<AutoConnectParameter> listProjectHYAIPData = new List<AutoConnectParameter>();
                Duct ductFirst = listDuct[0];
                Duct ductNext = listDuct[1];
                // Entries between the first terminal and its partner are connected as a chain, and
                // so are the entries after the partner.
                if (index > 1)
                {
                    // If ipds[1] projects onto the first piece within 0.0001, the middle entries
                    // go on that piece and the entries after the partner go on the second.
                    // Otherwise the pieces are swapped.
                    if (_ConnectHelper.GetProjectOnDuct(listDuct[0], doc.GetElementById(ipds[1].ElementId), 0.0001) != null)
                    {
                        // GetParametersFromIndex collects entries from position 1 up to the first
                        // entry whose IndexOfElement is 1 or less.
                        listProjectHYAIPData = GetParametersFromIndex(doc, ipds, 1);//取索引为1的元素后的风口队列
                        // Each chain starts at the end of its piece nearest the terminal at the
                        // cross: ipds[0] for the middle entries and ipds[index] for the entries
                        // after the partner.
                        ConnectTerminalsChain(doc, ref ductFirst, listProjectHYAIPData, GetNearestDuctEnd(listDuct[0], ipds[0].LocationPoint.Point), connType);
                        listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);
                        ConnectTerminalsChain(doc, ref ductNext, listProjectHYAIPData, GetNearestDuctEnd(listDuct[1], ipds[index].LocationPoint.Point), connType);
                    }
                    else
                    {
                        listProjectHYAIPData = GetParametersFromIndex(doc, ipds, 1);//取索引为1的元素后的风口队列
                        ConnectTerminalsChain(doc, ref ductNext, listProjectHYAIPData, GetNearestDuctEnd(listDuct[1], ipds[0].LocationPoint.Point), connType);
                        listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);
                        ConnectTerminalsChain(doc, ref ductFirst, listProjectHYAIPData, GetNearestDuctEnd(listDuct[0], ipds[index].LocationPoint.Point), connType);
                    }
                }
                else
                {
                    // With the partner at position 1 there are no middle entries, and only the
                    // entries after the partner, if any, need a chain.
                    if (index + 1 < ipds.Count)
                    {
                        // The entry just after the partner chooses the piece by testing whether it
                        // projects onto the first piece.
                        if (_ConnectHelper.GetProjectOnDuct(listDuct[0], doc.GetElementById(ipds[index + 1].ElementId), 0.0001) != null)
                        {
                            listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);
                            ConnectTerminalsChain(doc, ref ductFirst, listProjectHYAIPData, GetNearestDuctEnd(listDuct[0], ipds[index].LocationPoint.Point), connType);
                        }
                        else
                        {
                            listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);
                            ConnectTerminalsChain(doc, ref ductNext, listProjectHYAIPData, GetNearestDuctEnd(listDuct[1], ipds[index].LocationPoint.Point), connType);
                        }
                    }
                }
            }
            else if (index == 0)
            {
                // No partner: the first terminal is joined by a tee or a take-off, and the
                // returned duct becomes the base for the rest of the run.
                Duct ductNew = null;
                if(connectType == 1)
                    ductNew = DuctConnectAirTerminalTee(ref dt, doc.GetElementById(ipds[0].ElementId) as FamilyInstance, ref ductStart, connType);
                else
                    ductNew = DuctConnectAirTerminalTakeOff(dt, doc.GetElementById(ipds[0].ElementId) as FamilyInstance, true, connType);
                IList<AutoConnectParameter> listProjectHYAIPData = new List<AutoConnectParameter>();
                listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);//取索引为1的元素后的风口队列
                // The remaining entries chain along ductNew, starting from its end nearest the
                // first terminal.
                ConnectTerminalsChain(doc, ref ductNew, listProjectHYAIPData, GetNearestDuctEnd(ductNew, ipds[index].LocationPoint.Point), connType);
            }

            // dt and ductStart carry the changes from the cross or tee call back to the caller.
            duct = dt;
            return ductStart;
        }

        /// <summary>
        /// 与索引大于1的风口形成十字交叉连接风道
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="duct"></param>
        /// <param name="ipds"></param>
        /// <param name="startPoint"></param>
        /// <param name="connType"></param>
        /// <param name="sectionDir"></param>
        /// <param name="alignType"></param>
        /// <param name="outForward"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ ConnectTerminalsAtCrossAligned(Document doc, ref Duct duct, IList<AutoConnectParameter> ipds, XYZ startPoint, int connType, XYZ sectionDir, int alignType,
            XYZ outForward = null)
        {
            // Same flow as ConnectTerminalsAtCross, but uses DuctCrossConnTerminal and
            // DuctTeeConnTerminal with sectionDir, alignType and outForward, and chains with
            // direction.
            Duct dt = duct;
            XYZ ductStart = startPoint;
            int index = 0;
            // As above, index is the last entry sharing the first entry's IndexOfElement, or 0 if
            // there is none.
            for (int i = 0; i < ipds.Count; i++)
            {
                if (ipds[0].IndexOfElement == ipds[i].IndexOfElement)
                {
                    index = i;
                }
            }
            if (index != 0)
            {
                FamilyInstance terminal = doc.GetElementById(ipds[0].ElementId) as FamilyInstance;
                FamilyInstance terminalIndex = doc.GetElementById(ipds[index].ElementId) as FamilyInstance;
                // The cross connection uses the alignment type and outward direction supplied by
                // DuctConnectAirTerminalByRectangleN.
                var listDuct = DuctCrossConnTerminal(ref dt, terminal, terminalIndex, ref ductStart, connType, sectionDir, alignType, outForward);
                ConnectHelper _ConnectHelper = new ConnectHelper();
                IList<AutoConnectParameter> listProjectHYAIPData = new List<AutoConnectParameter>();
                Duct ductFirst = listDuct[0];
                Duct ductNext = listDuct[1];
                if (index > 1)
                {
                    // The projection test chooses which piece takes the middle entries. The other
                    // piece takes the entries after the partner.
                    if (_ConnectHelper.GetProjectOnDuct(listDuct[0], doc.GetElementById(ipds[1].ElementId), 0.0001) != null)
                    {
                        listProjectHYAIPData = GetParametersFromIndex(doc, ipds, 1);//取索引为1的元素后的风口队列
                        ConnectTerminalsChainWithDirection(doc, ref ductFirst, listProjectHYAIPData, GetNearestDuctEnd(listDuct[0], ipds[0].LocationPoint.Point), connType, sectionDir);
                        listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);
                        ConnectTerminalsChainWithDirection(doc, ref ductNext, listProjectHYAIPData, GetNearestDuctEnd(listDuct[1], ipds[index].LocationPoint.Point), connType, sectionDir);
                    }
                    else
                    {
                        listProjectHYAIPData = GetParametersFromIndex(doc, ipds, 1);//取索引为1的元素后的风口队列
                        ConnectTerminalsChainWithDirection(doc, ref ductNext, listProjectHYAIPData, GetNearestDuctEnd(listDuct[1], ipds[0].LocationPoint.Point), connType, sectionDir);
                        listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);
                        ConnectTerminalsChainWithDirection(doc, ref ductFirst, listProjectHYAIPData, GetNearestDuctEnd(listDuct[0], ipds[index].LocationPoint.Point), connType, sectionDir);
                    }
                }
                else
                {
                    // With the partner at position 1, only the entries after it are chained, on
                    // the piece that the next entry projects onto.
                    if (index + 1 < ipds.Count)
                    {
                        if (_ConnectHelper.GetProjectOnDuct(listDuct[0], doc.GetElementById(ipds[index + 1].ElementId), 0.0001) != null)
                        {
                            listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);
                            ConnectTerminalsChainWithDirection(doc, ref ductFirst, listProjectHYAIPData, GetNearestDuctEnd(listDuct[0], ipds[index].LocationPoint.Point), connType, sectionDir);
                        }
                        else
                        {
                            listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);
                            ConnectTerminalsChainWithDirection(doc, ref ductNext, listProjectHYAIPData, GetNearestDuctEnd(listDuct[1], ipds[index].LocationPoint.Point), connType, sectionDir);
                        }
                    }
                }
            }
            else if (index == 0)
            {
                Duct ductNew = null;
                // With no partner, a tee uses the aligned variant, while the take-off branch is
                // the same call as in ConnectTerminalsAtCross.
                if (connectType == 1)
                    ductNew = DuctTeeConnTerminal(ref dt, doc.GetElementById(ipds[0].ElementId) as FamilyInstance, ref ductStart, connType, sectionDir, alignType);
                else
                    ductNew = DuctConnectAirTerminalTakeOff(dt, doc.GetElementById(ipds[0].ElementId) as FamilyInstance, true, connType);
                // A missing duct would make the following chain fail. The exception is caught by
                // DuctConnectAirTerminalByRectangleN, which shows its message and returns false.
                if (ductNew == null)
                {
                    throw new Exception("The air terminal could not be connected to the duct.");
                }
                IList<AutoConnectParameter> listProjectHYAIPData = new List<AutoConnectParameter>();
                listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);//取索引为1的元素后的风口队列
                // The rest of the run chains along the new duct from its end nearest the first
                // terminal.
                ConnectTerminalsChainWithDirection(doc, ref ductNew, listProjectHYAIPData, GetNearestDuctEnd(ductNew, ipds[index].LocationPoint.Point), connType, sectionDir);
            }

            // Only dt and ductStart are handed back. The pieces used by the follow-on chains are
            // not.
            duct = dt;
            return ductStart;
        }

        /// <summary>
        /// 按指定方向与索引大于1的风口形成十字交叉连接风道
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="duct"></param>
        /// <param name="ipds"></param>
        /// <param name="startPoint"></param>
        /// <param name="connType"></param>
        /// <param name="sectionDir"></param>
        /// <param name="crossDir"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ ConnectTerminalsAtCrossDirect(Document doc, ref Duct duct, IList<AutoConnectParameter> ipds, XYZ startPoint, int connType, XYZ sectionDir, XYZ crossDir = null)
        {
            // Same decision tree as ConnectTerminalsAtCross, using DuctConnectAirTerminalCross
            // with both sectionDir and crossDir and chaining with sectionDir.
            Duct dt = duct;
            XYZ ductStart = startPoint;
            int index = 0;
            // index is the last entry that shares the first entry's IndexOfElement, or 0 if none
            // does.
            for (int i = 0; i < ipds.Count; i++)
            {
                if (ipds[0].IndexOfElement == ipds[i].IndexOfElement)
                {
                    index = i;
                }
            }
            if (index != 0)
            {
                FamilyInstance terminal = doc.GetElementById(ipds[0].ElementId) as FamilyInstance;
                FamilyInstance terminalIndex = doc.GetElementById(ipds[index].ElementId) as FamilyInstance;
                var listDuct = DuctConnectAirTerminalCross(ref dt, terminal, terminalIndex, ref ductStart, connType, sectionDir, crossDir);
                ConnectHelper _ConnectHelper = new ConnectHelper();
                IList<AutoConnectParameter> listProjectHYAIPData = new List<AutoConnectParameter>();
                Duct ductFirst = listDuct[0];
                Duct ductNext = listDuct[1];
                if (index > 1)
                {
                    // The projection test is done once and decides the piece for both chains: the
                    // middle entries go on one piece and the entries after the partner on the
                    // other.
                    bool firstOnDuct = _ConnectHelper.GetProjectOnDuct(listDuct[0], doc.GetElementById(ipds[1].ElementId), 0.0001) != null;
                    listProjectHYAIPData = GetParametersFromIndex(doc, ipds, 1);//取索引为1的元素后的风口队列
                    if (firstOnDuct)
                        ConnectTerminalsChainWithDirection(doc, ref ductFirst, listProjectHYAIPData, GetNearestDuctEnd(listDuct[0], ipds[0].LocationPoint.Point), connType, sectionDir);
                    else
                        ConnectTerminalsChainWithDirection(doc, ref ductNext, listProjectHYAIPData, GetNearestDuctEnd(listDuct[1], ipds[0].LocationPoint.Point), connType, sectionDir);
                    listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);
                    // The entries after the partner go on whichever piece the middle entries did
                    // not use.
                    if (firstOnDuct)
                        ConnectTerminalsChainWithDirection(doc, ref ductNext, listProjectHYAIPData, GetNearestDuctEnd(listDuct[1], ipds[index].LocationPoint.Point), connType, sectionDir);
                    else
                        ConnectTerminalsChainWithDirection(doc, ref ductFirst, listProjectHYAIPData, GetNearestDuctEnd(listDuct[0], ipds[index].LocationPoint.Point), connType, sectionDir);
                }
                else if (index + 1 < ipds.Count)
                {
                    // Partner at position 1: the entries after it are chained on the piece the
                    // next entry projects onto. When nothing follows the partner, nothing more is
                    // done.
                    listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);
                    if (_ConnectHelper.GetProjectOnDuct(listDuct[0], doc.GetElementById(ipds[index + 1].ElementId), 0.0001) != null)
                        ConnectTerminalsChainWithDirection(doc, ref ductFirst, listProjectHYAIPData, GetNearestDuctEnd(listDuct[0], ipds[index].LocationPoint.Point), connType, sectionDir);
                    else
                        ConnectTerminalsChainWithDirection(doc, ref ductNext, listProjectHYAIPData, GetNearestDuctEnd(listDuct[1], ipds[index].LocationPoint.Point), connType, sectionDir);
                }
            }
            else if (index == 0)
            {
                // No partner: a tee with sectionDir or a take-off creates the base duct for the
                // remaining entries.
                Duct ductNew = null;
                if (connectType == 1)
                    ductNew = DuctConnectAirTerminalTee(ref dt, doc.GetElementById(ipds[0].ElementId) as FamilyInstance, ref ductStart, connType, sectionDir);
                else
                    ductNew = DuctConnectAirTerminalTakeOff(dt, doc.GetElementById(ipds[0].ElementId) as FamilyInstance, true, connType);
                IList<AutoConnectParameter> listProjectHYAIPData = GetParametersFromIndex(doc, ipds, index + 1);//取索引为1的元素后的风口队列
                // The remaining entries chain from the end of ductNew nearest the first terminal.
                ConnectTerminalsChainWithDirection(doc, ref ductNew, listProjectHYAIPData, GetNearestDuctEnd(ductNew, ipds[index].LocationPoint.Point), connType, sectionDir);
            }

            // As in the other cross helpers, only dt and ductStart propagate back to the caller.
            duct = dt;
            return ductStart;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetNearestDuctEnd(Duct _duct, XYZ startPoint)
        {
            // The initial value is always overwritten. The method returns the origin of whichever
            // end connector is nearer startPoint.
            XYZ ductStartPoint = new XYZ();
            ConnectHelper _ConnectHelper = new ConnectHelper();
            //获取风道起始端与终止端
            IList<Connector> listConnector = new List<Connector>();
            listConnector = _ConnectHelper.GetDuctConnectorEnd(_duct);
            // On a tie, connector 0 is chosen. With ends at (0,0,0) and (10,0,0) and startPoint
            // (7,0,0), the distances are 7 and 3, so (10,0,0) is returned.
            if (listConnector[0].Origin.DistanceTo(startPoint) >
                listConnector[1].Origin.DistanceTo(startPoint))
            {
                ductStartPoint = (listConnector[1]).Origin;
            }
            else
            {
                ductStartPoint = (listConnector[0]).Origin;
            }

            return ductStartPoint;
        }

        /// <summary>
        /// 获取从指定索引开始的风口队列
        /// </summary>
        /// <param name="_doc"></param>
        /// <param name="_ipds"></param>
        /// <param name="_index"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<AutoConnectParameter> GetParametersFromIndex(Document _doc, IList<AutoConnectParameter> _ipds, int _index)
        {
            //定义返回值
            IList<AutoConnectParameter> ipds = new List<AutoConnectParameter>();//项目格式风口队列
            //循环取风口队列
            for (int i = _index; i < _ipds.Count; i++)
            {
                if (i < _ipds.Count)
                {
                    // Entries are copied while IndexOfElement is above 1. For values [1,2,3,1,2]
                    // and _index 1, the result is the entries valued 2 and 3.
                    if (_ipds[i].IndexOfElement > 1)
                    {
                        ipds.Add(_ipds[i]);
                    }
                    else
                    {
                        // The first entry with IndexOfElement 1 or less ends the queue, so entries
                        // after it are never included even if they qualify.
                        break;
                    }
                }
            }

            // An _index at or past the end gives an empty list, and the chain helpers then loop
            // over nothing.
            return ipds;
        }
    }
}
