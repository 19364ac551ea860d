/*
 * Pairs selected rectangular ducts with air terminals for batch connection in Revit. The selection
 * methods let the user box-select ducts and terminals, and JudgeSelectedEles splits the picked
 * elements by kind, returning a localized message when a required kind is missing.
 * GroupDuctsAndTerminals builds a list of candidate ducts for each terminal through
 * HYDuctConnect.CheckTerminalBeCovered, assigns each terminal to its nearest candidate, and
 * collects terminals left without a duct in notConnTerminals. BatchConnCloseTerminal then moves
 * terminals and takes them off one duct, while BeCorrectOrientation and CheckConnShape are yes/no
 * checks on the same duct and terminal pairs. The only thing the methods share is a constant
 * parameter id; each method creates its own helper objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

using WelviVio.Revit;

using WelviVio.LIB;
using System.Runtime.CompilerServices;
namespace WelviVio.HVAC
{
    public class RectangleConnTerminalCheck
    {
        /// <summary>
        /// Built-in parameter id, kept as a cast integer, that GetDuctConnectType reads from a
        /// duct's type.
        /// </summary>
        private const BuiltInParameter DuctTypeConnectTypeParameter = (BuiltInParameter)(-1114134);

        /// <summary>
        /// Returns true only if every terminal connector, projected onto the unbounded axis through
        /// the duct's two connectors, lands on the far-end side of the connector nearest
        /// globalPoint and at least 200 mm from it. It stops at the first terminal that fails, and
        /// an empty list returns true. The duct must expose at least two connectors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BeCorrectOrientation(Duct duct, XYZ globalPoint, IList<FamilyInstance> listTerminal)
        {
            bool be = true;

            List<Connector> connList = BradaDor.GetConnectorAll(duct);
            Connector s = connList[0];
            Connector e = connList[1];
            // Swaps the pair so that s is the connector nearer globalPoint and e the farther one;
            // on a tie, index 0 stays as s.
            if (connList[0].Origin.DistanceTo(globalPoint) > connList[1].Origin.DistanceTo(globalPoint)) //connList[0]为离选定点近的风口管线风口
            {
                s = connList[1];
                e = connList[0];
            }

            XYZ startPoint = s.Origin;
            XYZ endPoint = e.Origin;
            // vec points from the far end toward the near end, and each terminal's direction is
            // compared against it.
            XYZ vec = startPoint.Subtract(endPoint).Normalize();
            ObmeMex line = new ObmeMex(s.Origin, e.Origin); //选择风口点到管段上起始点的直线
            // Unbinding the line keeps projections valid for terminals that lie beyond either end
            // of the duct.
            line.MakeUnBound();

            foreach (FamilyInstance fi in listTerminal)
            {
                XYZ point = new ConnectHelper().GetHYElementConnector(fi).Origin;
                XYZ project = line.GetProject(point);
                // vecTerminal points from the projection toward the near end, so it matches vec
                // only when the projection lies on the far-end side of the near connector.
                XYZ vecTerminal = startPoint.Subtract(project).Normalize();
                // 200.0/304.8 is 200 mm in Revit's internal feet, about 0.656 ft. Example: with
                // the near end at x=0 and the far end at x=10 ft, a projection at x=3 passes, one
                // at x=0.5 fails on distance, and one at x=-1 fails on direction.
                double Distance = startPoint.DistanceTo(project);

                //管线和管线对象向量相同
                if (!vecTerminal.IsAlmostEqualTo(vec) || Distance < 200.0 / 304.8)
                {
                    be = false;
                    break;
                }
            }
            return be;
        }

        /// <summary>
        /// Connects each terminal that is not yet connected to the duct and returns how many
        /// terminals remain unhandled. A terminal counts as handled if it has no HVAC connector, is
        /// already connected, or if CheckTerminalBeCovered reports no error and
        /// DuctConnSideTerminalTakeOff succeeds. Example: 5 terminals, 1 already connected and 3
        /// taken off successfully gives a return of 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BatchConnCloseTerminal(Duct duct, IList<FamilyInstance> listTerminal)
        {
            string error = "";
            int connectedCount = 0;
            HYDuctConnect hcdc = new HYDuctConnect();
            foreach (FamilyInstance oneEqu in listTerminal)
            {
                Connector terminalConn = BradaDor.GetElementConnector(Domain.DomainHvac, oneEqu);    //获取设备的连接件
                // A missing connector is counted with the connected ones, so such a terminal is
                // neither retried nor reported in the returned count.
                if (terminalConn == null || terminalConn.IsConnected)
                {
                    connectedCount++;
                    continue;
                }

                int indexInt = -1;
                // indexInt comes back from the coverage check, and the same value is passed to
                // both MoveTerminal and the take-off so the two steps act on the same position.
                error = hcdc.CheckTerminalBeCovered(duct, oneEqu, ref indexInt);
                if (string.IsNullOrEmpty(error))
                {
                    hcdc.MoveTerminal(duct, oneEqu, indexInt);
                    if (hcdc.DuctConnSideTerminalTakeOff(duct, oneEqu, ref error, indexInt))
                    {
                        connectedCount++;
                    }
                }
            }

            // The <= branch keeps the result at zero or above.
            if (listTerminal.Count <= connectedCount)
            {
                return 0;
            }
            else
            {
                return listTerminal.Count - connectedCount;
            }
        }

        /// <summary>
        /// Compares each terminal connector's shape with the duct's shape and returns false at the
        /// first mismatch; an empty list returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckConnShape(Duct duct, IList<Element> listTerminal)
        {
            bool shapesMatch = true;
            HYPiping<Duct> ductInner = new HYPiping<Duct>(duct);
            foreach (Element oneTerminal in listTerminal)
            {
                Connector terminalConn = new ConnectHelper().GetHYElementConnector(oneTerminal);
                if (terminalConn.Shape != ductInner.Shape)
                {
                    shapesMatch = false;
                    break;
                }
            }

            return shapesMatch;
        }

        /// <summary>
        /// Returns a map from each duct to the terminals that will connect to it. beOnDuct picks
        /// the filtering mode: the close mode requires the terminal to be covered by the duct, and
        /// the far mode calls the coverage check with its extra flag set to false. notConnTerminals
        /// is appended to, never cleared, so the caller must pass an existing list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<Duct, List<FamilyInstance>> GroupDuctsAndTerminals(IList<Duct> listDuct, IList<FamilyInstance> terminals, ref List<FamilyInstance> notConnTerminals, bool beOnDuct = true)
        {
            //散流器对应的能被连接的管道
            Dictionary<FamilyInstance, List<Duct>> dicFisDuctCandidate = new Dictionary<FamilyInstance, List<Duct>>();

            //1.将所有根据选定散流器管段筛选后,所有可以连接的散流器以及所能选连接的管段保存至dicFisDuctCandidate字典 
            #region 1.筛选 所有可以连接的散流器及管线
            if (beOnDuct)
            {
                dicFisDuctCandidate = GetDicFisDuctClose(listDuct, terminals);
            }
            else
            {
                dicFisDuctCandidate = GetDicFisDuctFar(listDuct, terminals);
            }
            #endregion

            //2.找到所有无法连接的散流器 filterTerminals
            if (terminals.Count != dicFisDuctCandidate.Keys.Count)
            {
                // In the close mode every terminal becomes a key, possibly with an empty list, so
                // the counts match and those terminals are instead collected by GetDictRelation.
                // In the far mode, terminals with no candidate are absent and are gathered here.
                foreach (FamilyInstance fi in terminals)
                {
                    // Keys are matched by object reference to the FamilyInstance in terminals.
                    if (dicFisDuctCandidate.Keys.FirstOrDefault(a => a == fi) == null)
                        notConnTerminals.Add(fi);
                }
            }

            //3.根据所有可以连接的散流器及管线的对应关系 筛选出符合的散流器与管线的关系
            return GetDictRelation(dicFisDuctCandidate, ref notConnTerminals);
        }

        /// <summary>
        /// 通过选择的管段进行散风口的分组
        /// </summary>
        private Dictionary<FamilyInstance, List<Duct>> GetDicFisDuctClose(IList<Duct> listDuct, IList<FamilyInstance> terminals)
        {
            //将所有根据选定散流器管段筛选后,所有可以连接的散流器以及所能选连接的管段保存至dicFisDuctCandidate字典

            //基于用户选择管段
            HYDuctConnect hcdc = new HYDuctConnect();
            // connType is written by CheckTerminalBeCovered through ref and selects whether the
            // extra line test applies.
            int connType = -1;
            //散流器对应的能被连接的管道
            Dictionary<FamilyInstance, List<Duct>> dicFisDuctCandidate = new Dictionary<FamilyInstance, List<Duct>>();

            // Each terminal gets an entry, even when no duct qualifies. A duct qualifies when the
            // coverage check returns no error and, for connection types 22 or 33, IsInLine also
            // accepts the terminal.
            foreach (FamilyInstance fi in terminals)
            {
                List<Duct> candidateDuctList = new List<Duct>();
                foreach (Duct duct in listDuct)
                {
                    // Reset before each duct so a type left by the previous duct cannot steer this
                    // one.
                    connType = -1;
                    string strError = hcdc.CheckTerminalBeCovered(duct, fi, ref connType);
                    bool result = true;
                    if (string.IsNullOrEmpty(strError))
                    {
                        if (connType == 22 || connType == 33)
                        {
                            result = IsInLine(fi, duct);
                        }
                    }

                    if (string.IsNullOrEmpty(strError))
                    {
                        if (result)
                            candidateDuctList.Add(duct);
                    }
                }

                dicFisDuctCandidate.Add(fi, candidateDuctList);
            }

            return dicFisDuctCandidate;
        }

        /// <summary>
        /// Far-mode candidates are accepted only for connection types 22 or 33, with no IsInLine
        /// test. Terminals with no qualifying duct get no entry at all.
        /// </summary>
        private Dictionary<FamilyInstance, List<Duct>> GetDicFisDuctFar(IList<Duct> listDuct, IList<FamilyInstance> terminals)
        {
            //将所有根据选定散流器管段筛选后,所有可以连接的散流器以及所能选连接的管段保存至dicFisDuctCandidate字典

            HYDuctConnect hcdc = new HYDuctConnect();
            int connType = -1;
            //散流器对应的能被连接的管道
            Dictionary<FamilyInstance, List<Duct>> dicFisDuctCandidate = new Dictionary<FamilyInstance, List<Duct>>();

            foreach (FamilyInstance fi in terminals)
            {
                List<Duct> candidateDuctList = new List<Duct>();
                foreach (Duct duct in listDuct)
                {
                    connType = -1;
                    string strError = hcdc.CheckTerminalBeCovered(duct, fi, ref connType, false);

                    if (string.IsNullOrEmpty(strError))
                    {
                        if (connType == 22 || connType == 33)
                        {
                            candidateDuctList.Add(duct);
                        }
                    }
                }

                if (candidateDuctList.Count > 0)
                {
                    dicFisDuctCandidate.Add(fi, candidateDuctList);
                }
            }
            return dicFisDuctCandidate;
        }

        /// <summary>
        /// Drops a perpendicular from the terminal's HVAC connector onto the axis through the
        /// duct's start and end connectors, and returns whether IsPointOnLine accepts the foot
        /// point. The terminal must have an HVAC connector, because fiConn is used without a null
        /// check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsInLine(FamilyInstance fi, Duct duct)
        {
            //转换为hydcduct类
            HYPiping<Duct> ductInner = new HYPiping<Duct>(duct);

            //根据 管段边界线 和 设备连接件 在一条线上判断
            ObmeMex line = new ObmeMex(ductInner.StartConnector.Origin, ductInner.EndConnector.Origin);
            line.MakeUnBound();

            Connector fiConn = BradaDor.GetElementConnector(Domain.DomainHvac, fi); //散流器连接件
            XYZ projection = line.GetProject(fiConn.Origin);    //连接件往管段所在线上做垂足

            if (line.IsPointOnLine(projection))    //如果在管段所在线上
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives each candidate terminal to a single duct, the nearest one chosen by GetCloseDuct.
        /// Terminals whose candidate list is empty go to notConnTerminals, and the others are
        /// grouped under their chosen duct.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<Duct, List<FamilyInstance>> GetDictRelation(Dictionary<FamilyInstance, List<Duct>> dicFisDuctCandidate, ref List<FamilyInstance> notConnTerminals)
        {
            Duct tmpDuct = null;
            Dictionary<Duct, List<FamilyInstance>> dicResult = new Dictionary<Duct, List<FamilyInstance>>();
            foreach (KeyValuePair<FamilyInstance, List<Duct>> kvp in dicFisDuctCandidate)
            {
                FamilyInstance fi = kvp.Key;
                tmpDuct = GetCloseDuct(fi, kvp.Value);  //获取最近的管线

                if (tmpDuct == null)
                {
                    notConnTerminals.Add(fi);
                    continue;
                }

                if (dicResult.Count < 1)
                {
                    List<FamilyInstance> tmpFiList = new List<FamilyInstance>();
                    tmpFiList.Add(fi);
                    dicResult.Add(tmpDuct, tmpFiList); //将进行字典索引的连接件和相应的FI刷新至字典
                    continue;
                }

                // Membership is tested by element Id, so a second terminal whose nearest duct is
                // already a key is appended to that duct's list.
                if (dicResult.Keys.Contains(d => d.Id == tmpDuct.Id))
                {
                    dicResult[tmpDuct].Add(fi); //已存在，则向key对应的list添加便可

                    continue;
                }
                else
                {
                    List<FamilyInstance> tmpFiList = new List<FamilyInstance>();
                    tmpFiList.Add(fi);
                    dicResult.Add(tmpDuct, tmpFiList); //将进行字典索引的连接件和相应的FI刷新至字典
                    continue;
                }
            }

            return dicResult;
        }

        /// <summary>
        /// Returns null for a null or empty list and returns the only duct without measuring it.
        /// For several ducts it keeps the one with the smallest non-negative distance from
        /// GetProjectDist.
        /// </summary>
        private Duct GetCloseDuct(FamilyInstance terminal, List<Duct> ducts)
        {
            Duct closeDuct = null;
            if (ducts == null || ducts.Count < 1)
            {
                closeDuct = null;
            }
            else if (ducts.Count == 1)
            {
                closeDuct = ducts.First();
            }
            else
            {
                //多个管段时候，计算距离最近的管段
                double minDis = -1.0, distance = -1.0;
                for (int i = 0; i < ducts.Count; i++)
                {
                    if (i == 0)
                    {
                        // The first duct's distance becomes the baseline even when it is -1, which
                        // is the result for a type other than 11, 22 or 33. A later duct with a
                        // non-negative distance then replaces a -1 baseline.
                        minDis = GetProjectDist(terminal, ducts[i]);
                        closeDuct = ducts[i];
                    }
                    else
                    {
                        distance = GetProjectDist(terminal, ducts[i]);
                        // Example: with distances [-1, 2.0, 1.5], duct 1 replaces the -1 baseline
                        // and then duct 2 wins with 1.5. If every distance is -1, the first duct
                        // is returned.
                        if (distance != -1.0 && (minDis == -1.0 || distance < minDis))
                        {
                            minDis = GetProjectDist(terminal, ducts[i]);
                            closeDuct = ducts[i];
                        }
                    }
                }
            }

            return closeDuct;
        }

        /// <summary>
        /// 计算被选取设备的连接件至重合管道的距离
        /// </summary>
        /// <param name="terminal">设备</param>
        /// <param name="duct">管道</param>
        private double GetProjectDist(FamilyInstance terminal, Duct duct)
        {
            // -1 is returned whenever the connection type is not 11, 22 or 33, and GetCloseDuct
            // treats that value as "no distance".
            double distance = -1.0;

            int type = -1;
            // Only the connection type written through ref is used; the returned error text is
            // discarded.
            new HYDuctConnect().CheckTerminalBeCovered(duct, terminal, ref type);
            HYPiping<Duct> dcAB = new HYPiping<Duct>(duct);
            ObmeMex line = new ObmeMex(dcAB.StartConnector.Origin, dcAB.EndConnector.Origin);
            line.MakeUnBound();

            Connector fiConn = BradaDor.GetElementConnector(Domain.DomainHvac, terminal); //散流器连接件
            XYZ point1 = fiConn.Origin;

            if (type == 11)   //选择的时候交点是端点，且至少相交于一个端点
            {
                // For type 11 the distance is measured from the terminal connector to whichever
                // duct connector is nearer to it.
                distance = dcAB.GetNearConnectorToPoint(point1).Origin.DistanceTo(point1);
            }
            else if (type == 22 || type == 33)
            {
                XYZ point2 = line.GetProject(point1);
                if (!line.IsPointOnLine(line.GetProject(point1)))
                {
                    // When IsPointOnLine rejects the foot point, the nearest duct connector is
                    // used instead of the foot, so the distance is measured to that end.
                    point2 = dcAB.GetNearConnectorToPoint(point2).Origin;
                }
                distance = point2.DistanceTo(point1);
            }

            return distance;
        }


        /// <summary>
        /// Multi-duct selection: one rectangle pick filtered by RectDuctAndTerminalsFilter, then
        /// split into ducts and terminals. It returns a localized message when either kind is
        /// missing and an empty string otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string SelectBatchConnElementSet(Selection sel, ref List<Duct> listDuct, ref List<FamilyInstance> terminals)
        {
            ISelectionFilter selFilter = null;
            string prompt = "";
            selFilter = new RectDuctAndTerminalsFilter();        //管段,FamilyInstance
            // 选择管段对象界面提示 Select duct/terminal
            prompt = LanguageResourceHelper.GetString("MSG_Tip_SelectDuct");
            IList<Element> eles = null;
            string error = "";
            // Cancelling the pick raises OperationCanceledException, which is passed on, so
            // callers must catch it to leave quietly.
            try
            {
                eles = sel.PickElementsByRectangle(selFilter, prompt);
                error = JudgeSelectedEles(eles, ref listDuct, ref terminals);
                if (!string.IsNullOrEmpty(error))
                {
                    return error;
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException oce)
            {
                throw oce;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return error;
        }

        //
        // 摘要:
        //     选择管道以及设备
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string SelectBatchConnElementSet(Selection sel, ref Duct duct, ref List<FamilyInstance> terminals, ref XYZ globalPoint, bool beCloser = false)
        {
            // Single-duct selection. beCloser chooses RectDuctAndTerminalsFilter, and otherwise
            // HorizonDuctAndTerminalFilter is used; both use the same prompt. globalPoint is set
            // only when beCloser is false, which matches the globalPoint parameter of
            // BeCorrectOrientation.
            ISelectionFilter selFilter = null;
            string prompt = "";
            if (beCloser)
            {
                selFilter = new RectDuctAndTerminalsFilter();        //管段,FamilyInstance
                // 选择管段对象界面提示 Select duct/terminal
                prompt = LanguageResourceHelper.GetString("MSG_Tip_SelectDuct");

            }
            else
            {
                selFilter = new HorizonDuctAndTerminalFilter();        //管段,FamilyInstance
                // 选择管段对象界面提示 Select duct/terminal
                prompt = LanguageResourceHelper.GetString("MSG_Tip_SelectDuct");
            }

            IList<Element> eles = null;
            string error = "";
            try
            {
                eles = sel.PickElementsByRectangle(selFilter, prompt);
                error = JudgeSelectedEles(eles, ref duct, ref terminals);
                if (!string.IsNullOrEmpty(error))
                {
                    return error;
                }

                // The point pick runs only after validation returns no error, so duct is non-null
                // when GivenDuctFilter limits the pick to it.
                if (!beCloser)
                {
                    prompt = LanguageResourceHelper.GetString("MSG_Tip_SelectPoint"); //选择圆形矩形风管远离段的相接点
                    Reference reference = sel.PickObject(ObjectType.Element, new GivenDuctFilter(duct), prompt);
                    globalPoint = reference.GlobalPoint;
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException oce)
            {
                throw oce;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return error;
        }


        /// <summary>
        /// Resets both outputs, keeps the first duct seen and counts all ducts. The checks run in
        /// order: no duct, more than one duct, then no terminals, so 2 ducts with 3 terminals
        /// yields the count message. Every FamilyInstance counts as a terminal; any narrowing is
        /// left to the selection filter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string JudgeSelectedEles(IList<Element> eles, ref Duct duct, ref List<FamilyInstance> terminals)
        {
            int ductNum = 0;
            terminals = new List<FamilyInstance>();
            duct = null;
            foreach (Element oneEle in eles)
            {
                if (oneEle is Duct)
                {
                    if (ductNum == 0)
                    {
                        duct = (oneEle as Duct);
                    }
                    ductNum++;
                }

                if (oneEle is FamilyInstance)
                {
                    terminals.Add(oneEle as FamilyInstance);
                }
            }

            if (duct == null)
            {
                return LanguageResourceHelper.GetString("MSG_Tip_SelectDuctNull"); // "没有选择到管线。";
            }

            if (ductNum > 1)
            {
                return LanguageResourceHelper.GetString("MSG_Tip_SelectDuctCount"); // "请检查所选择管线数量。";
            }

            if (terminals.Count < 1)
            {
                return LanguageResourceHelper.GetString("MSG_Tip_SelectNoAccouts"); //没有选择到相应散流器及附件。";
            }
            return "";
        }

        /// <summary>
        /// Multi-duct variant: accepts any number of ducts, one or more, and fails only when ducts
        /// or terminals are missing.
        /// </summary>
        private string JudgeSelectedEles(IList<Element> eles, ref List<Duct> ducts, ref List<FamilyInstance> terminals)
        {
            terminals = new List<FamilyInstance>();
            ducts = new List<Duct>();
            foreach (Element oneEle in eles)
            {
                if (oneEle is Duct)
                {
                    ducts.Add(oneEle as Duct);
                }

                if (oneEle is FamilyInstance)
                {
                    terminals.Add(oneEle as FamilyInstance);
                }
            }

            if (ducts.Count < 1)
            {
                return LanguageResourceHelper.GetString("MSG_Tip_SelectDuctNull"); // "没有选择到管线。";
            }

            if (terminals.Count < 1)
            {
                return LanguageResourceHelper.GetString("MSG_Tip_SelectNoAccouts"); //没有选择到相应散流器及附件。";
            }
            return "";
        }

        /// <summary>
        /// Checks terminals against the duct's first connector, skipping terminals whose connector
        /// Z axis is perpendicular to that connector's Z axis. It stops at the first non-zero
        /// position code; an empty list, or one in which every terminal is skipped, yields code 0
        /// and an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string Is_OnEdgePoint(Duct duct, List<FamilyInstance> terminals)
        {
            ConnectHelper connChecker = new ConnectHelper();
            Connector ductConn = connChecker.GetDuctConnector(duct)[0];

            int positionCode = 0;
            foreach (Element terminal in terminals)
            {
                Connector eleConn = connChecker.GetHYElementConnector(terminal);

                if (eleConn.CoordinateSystem.BasisZ.IsPerpendicularTo(ductConn.CoordinateSystem.BasisZ))
                {
                    continue;
                }

                positionCode = ConnectHelper.CheckPositionBetweenElement(eleConn, ductConn);
                if (positionCode != 0)
                    break;
            }

            return GetCheck(positionCode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCheck(int type)
        {
            string error = "";
            switch (type)
            {
                case 1:
                    error = LanguageResourceHelper.GetString("MSG_Tip_Same"); //所选设备与管段两端重合
                    break;
                case 2:
                    error = LanguageResourceHelper.GetString("MSG_Tip_Begin"); //所选设备与管段起始端重合
                    break;
                case 3:
                    error = LanguageResourceHelper.GetString("MSG_Tip_End"); //所选设备与管段末端重合
                    break;
                default:
                    break;
            }

            return error;
        }

        /// <summary>
        /// Reads the value from the duct's type rather than from the duct itself, so every duct of
        /// one type reports the same integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDuctConnectType(Duct duct)
        {
            return RevitElementExtension.GetParameter(duct.DuctType, DuctTypeConnectTypeParameter).AsInteger();
        }
    }
}
