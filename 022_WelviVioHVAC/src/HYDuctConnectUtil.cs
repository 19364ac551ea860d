/*
 * Connects a main duct in the Revit document to a set of air terminals by creating short branch
 * ducts and joining them to the main duct with elbows, tees, crosses or takeoff fittings. A branch
 * is either a direct stub or a flex duct plus stub, both sized from m_FlexLength.
 * BatchConnTerminalByFitting is the staged entry point. It orders the duct ends by a picked point,
 * keeps the terminals that qualify, and first connects the terminals at or beyond an end. It then
 * works through the remaining terminals group by group along the duct, splitting it each time and
 * continuing on the far piece, and hands whatever is left to HYDuctConnect segment by segment.
 * Connection codes 22 and 33 pick the branch geometry, and the align codes 0/1/2 pick its vertical
 * placement. Every model change runs inside a SubTransaction that is rolled back unless committed,
 * so callers must already have an open Transaction on the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

using WelviVio.Revit;
using WelviVio.Public;

using WelviVio.LIB;

using Mechanical = Autodesk.Revit.DB.Mechanical;

namespace WelviVio.HVAC
{
    /// <summary> 风管连接方法集合 </summary>
    public class HYDuctConnectUtil
    {
        #region 属性字段
        /// <summary> 末端软管的长度 mm </summary>
        private int m_FlexLength;

        /// <summary> 支管顶与主管顶对齐 </summary>
        private const int AlignTop = 0;
        /// <summary> 支管中心与主管中心对齐 </summary>
        private const int AlignCenter = 1;
        /// <summary> 支管底与主管底对齐 </summary>
        private const int AlignBottom = 2;
        /// <summary> 散风口用软管连接 </summary>
        private const int FlexConnectType = 1;
        /// <summary> 布管系统配置中的接头规则分组 </summary>
        private const int TakeOffRuleGroup = 6;
        #endregion

        /// <summary>
        /// Only sets the flex length. The instance holds no document or element state, so one
        /// instance can serve many calls on different ducts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HYDuctConnectUtil()
        {
            // Stored in millimetres. Every use converts it to Revit internal feet, either by
            // dividing by 304.8 or through UnitConvert.CovertToAPI, so 50 becomes about 0.164 ft.
            // It sets the length of a plain branch stub and of a flex duct segment.
            m_FlexLength = 50;
        }

        #region 批量连接风管
        /// <summary> 批量连接风管与散风口 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BatchConnTerminalByFitting(Mechanical.Duct mainDuct, IList<FamilyInstance> terminals, XYZ globalPoint,
            int ductConnType, int terminalConnType, int alignType)
        {
            // The reported count is the sum of three stages: terminals handled at the duct ends,
            // terminals joined group by group with tees or crosses, and terminals credited in the
            // per-segment pass. If an exception escapes before the final sum, the empty catch
            // keeps the result at 0.
            int res = 0;
            try
            {
                #region 先处理风管端点处的散风口
                Connector startConnector = null;
                Connector endconnector = null;
                // 获取风管距离指定点较近与较远的端点
                this.GetConnectors(mainDuct, globalPoint, ref startConnector, ref endconnector);
                // GetConnectors throws unless the duct has exactly two end connectors, and the
                // catch below turns that into a 0 result. On success, startConnector is the end
                // nearer globalPoint.
                if (startConnector == null || endconnector == null)
                {
                    return res;
                }
                // This near-end origin is the reference point for everything after it. It sets the
                // distance sorting, the near/far order of split pieces and the per-segment
                // connection at the end, so all processing runs from this end outward.
                XYZ startXYZ = startConnector.Origin;
                // 筛选可与风管连接的散风口
                IList<FamilyInstance> startTerminals = this.GetTerminals(mainDuct, terminals, startConnector, endconnector);
                // 处理距离风管端点较近的散风口
                int startRes = this.DisposeTerminals(startTerminals, mainDuct, startXYZ, terminalConnType, alignType);
                // DisposeTerminals removes the terminals it finished from startTerminals in place,
                // so this count is what remains after the end handling. When nothing remains, only
                // the end-stage count is reported.
                if (startTerminals.Count <= 0)
                {
                    res = startRes;
                    return res;
                }
                #endregion
                #region 按投影点距起点的距离对散风口分组
                // Groups terminals by how far their projection onto the duct axis lies from
                // startXYZ, with keys in ascending order. Example: a rectangular connector 0.5 ft
                // wide, with projections at 3.0, 3.3 and 3.6 ft. The first two are grouped under
                // key 3.0, because 0.3 < 0.5. The third is 0.6 ft from the seed and starts its own
                // group at 3.6.
                IDictionary<double, List<FamilyInstance>> spT = this.GetTerminalsByStart(mainDuct, startTerminals, startXYZ);
                IList<FamilyInstance> dealedTerminals;
                // From each group, picks what can be done in one fitting: one type-33 terminal, or
                // one or two opposite type-22 terminals. dealedTerminals also receives the
                // terminals that were examined and deliberately skipped.
                IDictionary<double, Dictionary<FamilyInstance, int>> startDTA = this.DisposeTerminals(mainDuct, spT, out dealedTerminals);
                #endregion
                #region 逐组在风管上生成支管
                IList<Mechanical.Duct> dealedDucts;
                // Connects the picked groups in ascending distance order. Each successful split
                // leaves the far piece as the current duct. dealedDucts collects the near pieces
                // and then the last remaining piece, in order from startXYZ outward.
                int startCDT = this.CheckDistToEnd(mainDuct, startDTA, startXYZ, terminalConnType, alignType, out dealedDucts);
                #endregion
                #region 剩余散风口重新分组
                // Removes every examined terminal from the group lists (this mutates the lists
                // held by spT) and drops groups that end up empty.
                IDictionary<double, List<FamilyInstance>> jsT = this.AdjustTerminalsgroupByStart(spT, dealedTerminals);
                #endregion
                #region 将剩余散风口分配到处理后的各段风管
                IList<FamilyInstance> finalTerminals;
                // Assigns each leftover terminal to the first segment on which its projection lies
                // on the usable side and at more than one duct width from both ends.
                IDictionary<Mechanical.Duct, List<FamilyInstance>> jsDTA = this.DisposeMinStartTerminalsByProForPipe(dealedDucts, jsT, startXYZ, out finalTerminals);
                #endregion
                HYDuctConnect ductConnectUtil = new HYDuctConnect();
                Mechanical.Duct mtDuct = null;
                List<FamilyInstance> ts = null;
                int extRes = 0;
                foreach (var kv in jsDTA)
                {
                    mtDuct = kv.Key;
                    ts = kv.Value;
                    // 逐段风管连接分配到的散风口
                    if (ductConnectUtil.DuctConnectAirTerminalByRectangleN(ref mtDuct, ts.ToList<Element>(), ductConnType, terminalConnType, startXYZ, alignType))
                    {
                        // When the segment call reports success, every terminal assigned to that
                        // segment is counted as connected.
                        extRes += ts.Count;
                    }
                }
                res = startRes + startCDT + extRes;
            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary> 处理投影在风管延长线上或最靠近风管两端的散风口 处理完成的散风口从集合中移除 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int DisposeTerminals(IList<FamilyInstance> fis, Mechanical.Duct mainDuct, XYZ globalPoint, int terminalConnType, int alignType)
        {
            // Handles one end at a time. Qualifying terminals are removed from fis only when
            // DisposeDealTerminalsByTee reports it finished, which is the case for one or two
            // terminals. Removed terminals never reach the along-duct grouping.
            int res = 0;
            if (mainDuct == null || fis == null || fis.Count <= 0) { return res; }

            // Both connectors come from GetCloseConnector relative to globalPoint, with the flag
            // choosing between the two ends. They are passed on in the same order to both end
            // checks below.
            HYPiping<Mechanical.Duct> piping = new HYPiping<Mechanical.Duct>(mainDuct);
            Connector closeStartConnector = piping.GetCloseConnector(globalPoint, false);
            Connector closeCloseConnector = piping.GetCloseConnector(globalPoint, true);

            IList<FamilyInstance> farestTerminals;
            IList<FamilyInstance> startFIs;
            IList<FamilyInstance> endFIs;
            // 记录每次处理完成与否
            bool hasFinisTag;
            // 投影在延长线上
            if (this.CheckProjectionInExtDuct(fis, closeStartConnector, closeCloseConnector, out farestTerminals))
            {
                // First priority: terminals whose projection lies past the second connector on its
                // outward side. All terminals tied for the farthest position are handed over
                // together.
                res = this.DisposeDealTerminalsByTee(farestTerminals, mainDuct, terminalConnType, alignType, out hasFinisTag);
                // With three or more tied terminals hasFinisTag is false, so they stay in fis and
                // are later handled by the distance grouping.
                if (hasFinisTag)
                {
                    foreach (FamilyInstance fi in farestTerminals)
                    {
                        fis.Remove(fi);
                    }
                }
            }
            // 投影最靠近风管起点或终点的散风口
            else if (this.JudgeTerminalProjectExternalCenterLine(fis, mainDuct, closeStartConnector, closeCloseConnector, out startFIs, out endFIs))
            {
                // Start-side candidates win. End-side candidates are only handled when no
                // start-side one exists, so at most one end is processed per call.
                if (startFIs != null && startFIs.Count > 0)
                {
                    res = this.DisposeDealTerminalsByTee(startFIs, mainDuct, terminalConnType, alignType, out hasFinisTag);
                    if (hasFinisTag)
                    {
                        foreach (FamilyInstance fi in startFIs)
                        {
                            fis.Remove(fi);
                        }
                    }
                }
                else if (endFIs != null && endFIs.Count > 0)
                {
                    res = this.DisposeDealTerminalsByTee(endFIs, mainDuct, terminalConnType, alignType, out hasFinisTag);
                    if (hasFinisTag)
                    {
                        foreach (FamilyInstance fi in endFIs)
                        {
                            fis.Remove(fi);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary> 找出投影点距风管起点或终点最近（且小于风管宽度）的散风口 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool JudgeTerminalProjectExternalCenterLine(IList<FamilyInstance> terminals, Mechanical.Duct duct, Connector startConnector,
            Connector endConnector, out IList<FamilyInstance> startTerminals, out IList<FamilyInstance> endTerminals)
        {
            // Both lists are built even when no terminal qualifies. The method returns true if
            // either list is non-empty.
            startTerminals = new List<FamilyInstance>();
            endTerminals = new List<FamilyInstance>();
            XYZ location = null;
            // The initial threshold: a terminal qualifies only if its projection lies closer to an
            // end than this value.
            double minDist = WelviVio.Revit.BradaDor.GetDuctWidthorDiameter(duct);
            double dist = 0;
            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(startConnector.Origin, endConnector.Origin);
            line.MakeUnBound();
            // 距起点最近的散风口
            foreach (FamilyInstance t in terminals)
            {
                location = (t.Location as LocationPoint).Point;
                // Both distances are in feet, as minDist is.
                dist = line.GetProject(location).DistanceTo(startConnector.Origin);
                // A strictly smaller distance starts a new best set. Exact floating-point equality
                // adds the terminal to the current set.
                if (dist < minDist)
                {
                    minDist = dist;
                    startTerminals.Clear();
                    startTerminals.Add(t);
                }
                else if (dist == minDist)
                {
                    startTerminals.Add(t);
                }
            }
            // 距终点最近的散风口
            foreach (FamilyInstance t in terminals)
            {
                location = (t.Location as LocationPoint).Point;
                dist = line.GetProject(location).DistanceTo(endConnector.Origin);
                if (dist < minDist)
                {
                    minDist = dist;
                    endTerminals.Clear();
                    endTerminals.Add(t);
                }
                else if (dist == minDist)
                {
                    endTerminals.Add(t);
                }
            }
            return startTerminals.Count > 0 || endTerminals.Count > 0;
        }

        /// <summary> 找出投影在风管末端延长线上 且距末端最远的散风口 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckProjectionInExtDuct(IList<FamilyInstance> terminals, Connector startConnector, Connector endConnector, out IList<FamilyInstance> farestTerminals)
        {
            // Returns true only when at least one terminal projects past endConnector on its
            // outward side. The output list is never null.
            bool res = false;
            farestTerminals = new List<FamilyInstance>();
            if (terminals == null || endConnector == null || terminals.Count <= 0) { return res; }
            XYZ location = null;
            // Starting from 0 means the first qualifying terminal more than 0.001 ft beyond the
            // end starts the set. Later ones replace it only if they are farther by more than that
            // tolerance.
            double lastD = 0;

            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(startConnector.Origin, endConnector.Origin);
            line.MakeUnBound();

            foreach (FamilyInstance fi in terminals)
            {
                location = (fi.Location as LocationPoint).Point;
                XYZ mapper = line.GetProject(location);
                // The unit vector from the end connector to the projection must equal the
                // connector's outward BasisZ. Projections inside the duct span, or beyond the
                // other end, point the opposite way and are ignored.
                if (mapper.Subtract(endConnector.Origin).Normalize().IsAlmostEqualTo(endConnector.CoordinateSystem.BasisZ.Normalize()))
                {
                    double dist = mapper.DistanceTo(endConnector.Origin);
                    // 忽略很小的差值
                    if (dist - lastD > 0.001)
                    {
                        farestTerminals.Clear();
                        farestTerminals.Add(fi);
                        lastD = dist;
                    }
                    else if (Math.Abs(dist - lastD) <= 0.001)
                    {
                        farestTerminals.Add(fi);
                    }
                }
            }
            res = farestTerminals.Count > 0 ? true : false;
            return res;
        }

        /// <summary> 获取投影在风管末端延长线上 且距末端最远的同一位置的散风口 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<FamilyInstance> GetStartFictrueTerminalsByPro(IList<FamilyInstance> terminals, Connector startConnector, Connector endConnector)
        {
            IList<FamilyInstance> nearestTerminals = new List<FamilyInstance>();
            if (terminals == null || endConnector == null || terminals.Count <= 0) { return nearestTerminals; }
            XYZ location = null;
            double lastD = 0;

            Dictionary<double, IList<FamilyInstance>> dicTerminalsByFeactNum = new Dictionary<double, IList<FamilyInstance>>();
            IList<FamilyInstance> jt = new List<FamilyInstance>();

            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(startConnector.Origin, endConnector.Origin);
            line.MakeUnBound();

            foreach (FamilyInstance fi in terminals)
            {
                location = (fi.Location as LocationPoint).Point;
                XYZ mapper = line.GetProject(location);
                if (mapper.Subtract(endConnector.Origin).Normalize().IsAlmostEqualTo(endConnector.CoordinateSystem.BasisZ.Normalize()))
                {
                    double dist = mapper.DistanceTo(endConnector.Origin);
                    // 忽略很小的差值
                    if (dist - lastD > 0.1)
                    {
                        dicTerminalsByFeactNum.Clear();
                        jt.Clear();
                        //距离有效则替换相应的参数
                        lastD = dist;
                        jt.Add(fi);
                        dicTerminalsByFeactNum.Add(lastD, jt);
                    }
                    else if (Math.Abs(dist - lastD) < 0.001)
                    {
                        jt.Add(fi);
                    }
                }
            }
            if (!dicTerminalsByFeactNum.IsEmpty())
            {
                nearestTerminals = jt;
            }

            return nearestTerminals;
        }
        #endregion

        #region 设备批量连接风管
        /// <summary> 批量连接风管  用支风管直接连接模式 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BatchConnTerminalByJoint(Mechanical.Duct duct, IList<FamilyInstance> terminals, int terminalConnType, int alignType)
        {
            // Unlike the fitting mode, this does no grouping or splitting. Each free terminal is
            // tried on its own against the same duct, in list order.
            int res = 0;
            try
            {
                #region 批量在风管上生成直连支管
                HYDuctConnect ductConnectUtil = new HYDuctConnect();
                foreach (FamilyInstance terminal in terminals)
                {
                    // Only terminals whose HVAC connector exists and is still unconnected are
                    // attempted, so running the batch again skips terminals it has already joined.
                    Connector cunConnector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
                    if (cunConnector != null && !cunConnector.IsConnected)
                    {
                        int coverConnType = -1;
                        // An empty message from CheckTerminalBeCovered is treated as connectable.
                        // The connection code it writes into coverConnType selects the
                        // direct-connection method.
                        if (string.IsNullOrEmpty(ductConnectUtil.CheckTerminalBeCovered(duct, terminal, ref coverConnType, true)))
                        {
                            if (this.ConnectCoveredTerminalByJoint(duct, terminal, coverConnType, terminalConnType, alignType))
                            {
                                res++;
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception)
            { res = 0; }
            // An exception resets the reported count to 0, including terminals joined before it in
            // subtransactions that had already committed.
            return res;
        }

        /// <summary> 散风口按判定的连接方式与风管直接连接 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ConnectCoveredTerminalByJoint(Mechanical.Duct duct, FamilyInstance terminal,
            int connType, int terminalConnType, int alignType)
        {
            if (duct == null || terminal == null) { return false; }
            bool res = false;
            string connMsg = string.Empty;

            // 用户是否选择软管连接
            bool beFlex = terminalConnType == FlexConnectType ? true : false;
            try
            {
                // Only codes 22 and 33 are handled. Any other code returns false without touching
                // the model. connMsg is not returned to the caller.
                switch (connType)
                {
                    // 横向支管直连
                    case 22:
                        res = DirectSideConnectTerminal(duct, terminal, connType, alignType, ref connMsg, beFlex);
                        break;
                    // 竖向风道直连
                    case 33:
                        res = DirectConnectTerminal(duct, terminal, ref connMsg, beFlex);
                        break;
                }
            }
            catch (Exception)
            { res = false; }
            return res;
        }
        #endregion

        #region 辅助函数 查找哪个风口要插入到风管什么位置
        /// <summary> 按投影点距风管起点的距离将散风口分组 投影点相近的散风口归为一组 结果按距离升序</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IDictionary<double, List<FamilyInstance>> GetTerminalsByStart(Mechanical.Duct duct, IList<FamilyInstance> terminals, XYZ globalPoint)
        {
            // Returns null, not an empty map, for a null duct, a null list or a missing end
            // connector. Callers further down treat a null map as "nothing to do".
            if (duct == null || terminals == null) { return null; }

            IDictionary<double, List<FamilyInstance>> jsT = new Dictionary<double, List<FamilyInstance>>();

            WelviVio.Revit.HYPiping<Mechanical.Duct> piping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(duct);
            Connector start = piping.GetCloseConnector(globalPoint, false);
            Connector end = piping.GetCloseConnector(globalPoint, true);
            if (start == null || end == null) { return null; }

            XYZ mapper = null;
            XYZ nmapper = null;
            XYZ location = null;
            double dist = 0;
            double spacing = 0;
            Connector terminalConnector = null;
            IList<FamilyInstance> groupedTerminals = new List<FamilyInstance>();
            // The axis is built from the duct's own start and end connectors, while distances are
            // measured from the end nearer globalPoint. The group keys therefore grow away from
            // the picked end.
            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(piping.StartConnector.Origin, piping.EndConnector.Origin);
            line.MakeUnBound();

            FamilyInstance[] fis = terminals.ToArray();
            // 圆形风管按散风口参数判断间距 其余按连接件宽度
            bool beRect = true;
            // Round ducts measure the grouping spacing with a size parameter read from the
            // terminal. Every other shape uses the width of the terminal's connector.
            if (start.Shape == ConnectorProfileType.Round)
            {
                beRect = false;
            }
            for (int i = 0; i < fis.Length; i++)
            {
                // A terminal already pulled into an earlier group is not used as a seed again.
                // Seeds are taken in list order.
                if (!groupedTerminals.Contains(fis[i]))
                {
                    List<FamilyInstance> records = new List<FamilyInstance>();
                    terminalConnector = BradaDor.GetElementConnector(Domain.DomainHvac, fis[i]);
                    double size = 0;
                    if (beRect)
                    {
                        size = terminalConnector.Width;
                    }
                    else
                    {
                        // If the parameter is missing, size stays 0. Only terminals whose
                        // projections coincide within 0.0001 ft are then grouped.
                        Parameter sizeParam = fis[i].GetParameter(MessageCatalog.StringTable.m3miotXHVd(12716));
                        if (sizeParam != null)
                        {
                            size = sizeParam.AsDouble();
                        }
                    }

                    location = (fis[i].Location as LocationPoint).Point;
                    mapper = line.GetProject(location);
                    // The group key is the seed's distance from the near end, so the key reflects
                    // the first terminal of the group, not an average of its members.
                    dist = mapper.DistanceTo(start.Origin);

                    for (int j = i + 1; j < fis.Length; j++)
                    {
                        location = (fis[j].Location as LocationPoint).Point;
                        nmapper = line.GetProject(location);
                        spacing = nmapper.DistanceTo(mapper);
                        // Two terminals join the same group when their projections coincide, or
                        // when they lie closer together than one terminal size along the axis.
                        if (mapper.IsAlmostEqualTo(nmapper, 0.0001) || spacing < size)
                        {
                            records.Add(fis[j]);
                            groupedTerminals.Add(fis[j]);
                        }
                    }
                    // The seed is appended after its partners, so within a group the later
                    // terminals come first.
                    records.Add(fis[i]);

                    jsT.Add(dist, records);
                }
            }
            // Sorted ascending by distance. Later code walks this map in enumeration order and
            // depends on it following this insertion order, so that groups nearer the start end
            // are split first.
            jsT = jsT.OrderBy(kv => kv.Key).ToDictionary(kv => kv.Key, kv => kv.Value);
            return jsT;
        }

        /// <summary> 返回需要与风管连接的散风口 散风口连接件的方向必须与风管方向垂直 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<FamilyInstance> GetTerminals(Mechanical.Duct mainDuct, IList<FamilyInstance> terminals, Connector startConnector, Connector endConnector)
        {
            IList<FamilyInstance> startTerminals = new List<FamilyInstance>();
            // Any missing input gives an empty list, which makes the batch stop after the end
            // stage and report 0.
            if (startConnector == null || endConnector == null || terminals == null || terminals.Count <= 0) { return startTerminals; }
            XYZ startXYZ = null;
            Connector connector1 = null;
            XYZ startMapper = null;
            XYZ endMapper = null;
            XYZ startDirection = null;
            XYZ endDirection = null;

            WelviVio.Revit.ConnectHelper connectHelper = new WelviVio.Revit.ConnectHelper();
            HYDuctConnect ductConnectUtil = new HYDuctConnect();
            HYPiping<Mechanical.Duct> piping = new HYPiping<Mechanical.Duct>(mainDuct);
            int num = -1;

            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(startConnector.Origin, endConnector.Origin);
            line.MakeUnBound();

            foreach (FamilyInstance fi in terminals)
            {
                // A terminal qualifies only if its HVAC connector is unconnected and ConnectHelper
                // accepts it against the duct's start connector.
                connector1 = BradaDor.GetElementConnector(Domain.DomainHvac, fi);
                // 筛选出没被连接且可与风管连接的
                if (connector1.IsConnected == false && connectHelper.IsSupportConnect(startConnector, connector1))
                {
                    // 获取散风口的插入点
                    startXYZ = (fi.Location as LocationPoint).Point;
                    // 插入点在风管轴线上的投影
                    XYZ mapper = line.GetProject(startXYZ);
                    // Unit vectors from each duct end to the terminal's projection. At an end they
                    // become the zero vector, which matters for the "at the start" checks below.
                    startDirection = mapper.Subtract(startConnector.Origin).Normalize();
                    endDirection = mapper.Subtract(endConnector.Origin).Normalize();
                    // Outward normals of the two duct end connectors. A projection lies inward
                    // from an end when its direction equals the negated normal.
                    startMapper = startConnector.CoordinateSystem.BasisZ.Normalize();
                    endMapper = endConnector.CoordinateSystem.BasisZ.Normalize();

                    // 连接件方向与风管方向垂直
                    if (this.IsPerpendicular(connector1.CoordinateSystem.BasisZ.Normalize(), startMapper))
                    {
                        // beCovered is passed as IsBothEnd. Horizontal-connector terminals
                        // therefore pass only when covered and offset sideways by more than 0.75
                        // of the duct width; otherwise they are skipped.
                        bool beCovered = string.IsNullOrEmpty(ductConnectUtil.CheckTerminalBeCovered(mainDuct, fi, ref num, false));
                        if (!this.IsProjectionOffDuct(piping, fi, beCovered, false))
                        {
                            continue;
                        }
                        // Both ends connected: the projection must lie strictly between the ends.
                        // A projection exactly at the start gives the zero vector and is excluded.
                        if (startConnector.IsConnected && endConnector.IsConnected)
                        {
                            if (startDirection.IsAlmostEqualTo((startMapper * -1.0))
                                && endDirection.IsAlmostEqualTo((endMapper * -1.0)))
                            { startTerminals.Add(fi); }
                        }
                        else if (!startConnector.IsConnected && !endConnector.IsConnected)
                        {
                            if (startDirection.IsAlmostEqualTo((startMapper * -1.0)) || startDirection.IsAlmostEqualTo(new XYZ(0, 0, 0)))
                            { startTerminals.Add(fi); }
                        }
                        else if (startConnector.IsConnected && !endConnector.IsConnected)
                        {
                            if (startDirection.IsAlmostEqualTo((startMapper * -1.0)))
                            { startTerminals.Add(fi); }
                        }
                        else
                        {
                            if (startDirection.IsAlmostEqualTo(startMapper * -1.0) || startDirection.IsAlmostEqualTo(new XYZ(0, 0, 0)))
                            {
                                if (endDirection.IsAlmostEqualTo((endMapper * -1.0)))
                                { startTerminals.Add(fi); }
                            }
                        }
                    }
                }
            }
            return startTerminals;
        }

        /// <summary> 获取风管距指定点较近与较远的两个端点连接件 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetConnectors(Mechanical.Duct duct, XYZ point, ref Connector startConnector, ref Connector endConnector)
        {
            // A null duct leaves both refs unchanged, which the caller detects as null connectors.
            if (duct == null) { return; }
            List<Connector> endConnectors = BradaDor.GetConnectorEnd(duct);
            // Exactly two end connectors are required. Any other count throws with a catalog
            // message, which BatchConnTerminalByFitting swallows.
            if (endConnectors.Count != 2)
            {
                throw new Exception(MessageCatalog.StringTable.m3miotXHVd(12728));
            }
            // Ties go to the first connector. Example: the point is 1 ft from connector 0 and 4 ft
            // from connector 1, so connector 0 becomes the start.
            if (point.DistanceTo(endConnectors[0].Origin) <= point.DistanceTo(endConnectors[1].Origin))
            {
                startConnector = endConnectors[0];
                endConnector = endConnectors[1];
            }
            else
            {
                startConnector = endConnectors[1];
                endConnector = endConnectors[0];
            }
            if (startConnector == null || endConnector == null)
            {
                throw new Exception(MessageCatalog.StringTable.m3miotXHVd(12752));
            }
        }
        #endregion

        #region 处理哪些目标需要处理成T形
        /// <summary> 将剩余散风口分配到可用三通连接的风管段上
        /// <para> finalTerminals: 距风管端点过近而无法处理的散风口 </para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IDictionary<Mechanical.Duct, List<FamilyInstance>> DisposeMinStartTerminalsByProForPipe(
            IList<Mechanical.Duct> mainDucts, IDictionary<double, List<FamilyInstance>> jsT, XYZ globalPoint, out IList<FamilyInstance> finalTerminals)
        {
            // finalTerminals is created before the null checks, so it is never null even when the
            // method returns null.
            finalTerminals = new List<FamilyInstance>();
            if (mainDucts == null || jsT == null) { return null; }
            IDictionary<Mechanical.Duct, List<FamilyInstance>> resD = new Dictionary<Mechanical.Duct, List<FamilyInstance>>();

            List<FamilyInstance> fiTerminals = null;
            List<FamilyInstance> allTerminals = new List<FamilyInstance>();
            // All leftover groups are flattened into one pool. Segment order, not group order,
            // then decides where each terminal goes.
            foreach (var kv in jsT)
            {
                allTerminals.AddRange(kv.Value);
            }
            bool beFarFromEnds = false;
            // Segments are tried in the order CheckDistToEnd produced them, from the picked end
            // outward. Each terminal therefore lands on the first segment that accepts it.
            foreach (Mechanical.Duct mainDuct in mainDucts)
            {
                fiTerminals = new List<FamilyInstance>();
                foreach (FamilyInstance fi in allTerminals)
                {
                    // 投影点在风管的有效方向上
                    bool hasPro = this.JudgeTerminalCanConnecteByTee(mainDuct, fi, globalPoint);
                    // 投影点距风管两端足够远
                    beFarFromEnds = this.IsFarFromDuctEnds(mainDuct, fi);
                    // Being too close to a segment end sends the terminal to finalTerminals
                    // whatever its direction. A terminal that only fails the direction test stays
                    // in the pool for later segments.
                    if (hasPro && beFarFromEnds)
                    {
                        fiTerminals.Add(fi);
                    }
                    else if (!beFarFromEnds)
                    {
                        finalTerminals.Add(fi);
                    }
                }
                // Terminals leave the pool only when this segment received at least one terminal.
                // A near-end terminal can therefore be tested again against later segments, and
                // added to finalTerminals again.
                if (fiTerminals.Count > 0)
                {
                    resD.Add(mainDuct, fiTerminals);
                    foreach (FamilyInstance fi in fiTerminals)
                    {
                        allTerminals.Remove(fi);
                    }
                    foreach (FamilyInstance fi1 in finalTerminals)
                    {
                        allTerminals.Remove(fi1);
                    }
                }
            }
            return resD;
        }
        #region 辅助函数
        /// <summary> 判断散风口的投影点是否在风管近端连接件指向的反方向上 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool JudgeTerminalCanConnecteByTee(Mechanical.Duct mainDuct, FamilyInstance terminal, XYZ location)
        {
            // Null inputs count as "cannot connect", so the terminal is never assigned to this
            // segment.
            if (mainDuct == null || terminal == null) { return false; }

            WelviVio.Revit.HYPiping<Mechanical.Duct> piping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(mainDuct);
            Connector close = piping.GetCloseConnector(location, false);
            Connector other = piping.GetCloseConnector(location, true);
            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(close.Origin, other.Origin);
            line.MakeUnBound();
            XYZ terminalLocation = (terminal.Location as LocationPoint).Point;
            XYZ mapper = line.GetProject(terminalLocation);
            // Unit vector from the segment end nearest location to the terminal's projection.
            XYZ coords = mapper.Subtract(close.Origin).Normalize();
            // A projection exactly at the near end is rejected.
            if (coords.IsAlmostEqualTo(new XYZ(0, 0, 0)))
            {
                return false;
            }
            else if (coords.IsAlmostEqualTo(close.CoordinateSystem.BasisZ.Normalize()))
            { return false; }
            return true;
        }
        /// <summary> 散风口投影点到风管两端的距离均大于风管宽度 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsFarFromDuctEnds(Mechanical.Duct mainDuct, FamilyInstance terminal)
        {
            // Null inputs count as too close to an end.
            if (mainDuct == null || terminal == null) { return false; }

            WelviVio.Revit.HYPiping<Mechanical.Duct> piping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(mainDuct);
            WelviVio.Revit.ObmeMex mainLine = new WelviVio.Revit.ObmeMex(piping.StartConnector.Origin, piping.EndConnector.Origin);
            mainLine.MakeUnBound();
            XYZ terminalLocation = (terminal.Location as LocationPoint).Point;
            XYZ mapper = mainLine.GetProject(terminalLocation);
            double pipingWidth = WelviVio.Revit.BradaDor.GetDuctWidthorDiameter(piping.Piping);
            double distToStart = mapper.DistanceTo(piping.StartConnector.Origin);
            double distToEnd = mapper.DistanceTo(piping.EndConnector.Origin);
            // Uses ≤, so a projection exactly one width from an end is rejected. Example: width 1
            // ft, projection 0.8 ft from the start gives false. The span itself is not checked, so
            // a projection outside the segment can still pass.
            if (distToStart <= pipingWidth || distToEnd <= pipingWidth) { return false; }
            return true;
        }
        #endregion
        #endregion

        #region 按起点距离分组处理散风口
        /// <summary> 从分组中移除已处理的散风口 并去掉空的分组 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IDictionary<double, List<FamilyInstance>> AdjustTerminalsgroupByStart(
            IDictionary<double, List<FamilyInstance>> jtB, IList<FamilyInstance> coveredTerminals)
        {
            // The result map is allocated before the null check, but null input returns null.
            IDictionary<double, List<FamilyInstance>> resTerminal = new Dictionary<double, List<FamilyInstance>>();
            if (jtB == null || coveredTerminals == null) { return null; }
            foreach (var su in coveredTerminals)
            {
                // Removes each examined terminal from every group's list. The lists are shared
                // with the caller's map, so that map is changed too.
                foreach (var kv in jtB)
                {
                    kv.Value.Remove(su);
                }
            }
            foreach (var kv in jtB)
            {
                // Keys of the surviving groups keep their original distance values and their
                // ascending order.
                if (kv.Value.Count > 0)
                {
                    resTerminal.Add(kv.Key, kv.Value);
                }
            }
            return resTerminal;
        }

        /// <summary> 按分组依次在风管上用三通或四通连接散风口 返回连接数量 并输出处理后的各段风管 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CheckDistToEnd(Mechanical.Duct duct, IDictionary<double, Dictionary<FamilyInstance, int>> handleTerminalsByOK,
            XYZ globalPoint, int terminalConnType, int alignType, out IList<Mechanical.Duct> dealedDucts)
        {
            int res = 0;
            dealedDucts = new List<Mechanical.Duct>();
            // A null duct yields no segments at all, so the leftover pass finds nothing to
            // connect.
            if (duct == null) { return res; }
            // With no groups, the whole duct is the single segment for the leftover pass.
            if (handleTerminalsByOK == null || handleTerminalsByOK.Count <= 0) { dealedDucts.Add(duct); return res; }
            string connMsg = string.Empty;
            FamilyInstance terminal = null;
            int connType = -1;
            // 当前正在处理的风管段
            Mechanical.Duct currentDuct = duct;
            bool beFlex = terminalConnType == FlexConnectType ? true : false;
            IList<Mechanical.Duct> rt;
            foreach (var kv in handleTerminalsByOK)
            {
                // 同一起始位置的可以处理的风口
                Dictionary<FamilyInstance, int> t = kv.Value;
                int count = t.Count;
                // A group of one gets a tee. A group of two gets a cross. Any other size is
                // skipped without changing currentDuct.
                switch (count)
                {
                    case 1:
                        foreach (var item in t)
                        {
                            terminal = item.Key;
                            connType = item.Value;
                            // ConnectBranchByTee returns [near piece, far piece, branch]. The next
                            // group lies farther from the start, so work continues on the far
                            // piece.
                            rt = this.ConnectCoveredTerminalByTee(currentDuct, terminal, globalPoint, connType, ref connMsg, alignType, beFlex);
                            // A failed or partial result leaves currentDuct unchanged, and the
                            // next group is still attempted on the same duct.
                            if (rt != null && rt.Count > 1)
                            {
                                currentDuct = rt[1];
                                dealedDucts.Add(rt[0]);
                                res++;
                            }
                        }
                        break;
                    // 两个横向支管直连的散风口 用四通处理
                    case 2:
                        int[] connTypes = t.Values.ToArray();
                        // A cross is built only when both terminals are code 22.
                        if (connTypes.Length == 2 && connTypes[0] == connTypes[1] && connTypes[0] == 22)
                        {
                            FamilyInstance[] fisTe = t.Keys.ToArray();
                            rt = this.DisposeTerminalWithTeeFitting(currentDuct, fisTe[0], fisTe[1], globalPoint, alignType, beFlex);
                            if (rt != null && rt.Count > 1)
                            {
                                currentDuct = rt[1];
                                dealedDucts.Add(rt[0]);
                                // A cross joins two terminals, so the count rises by 2.
                                res += 2;
                            }
                        }
                        break;
                }
            }
            // Adds the last remaining piece once, unless an earlier step already recorded it.
            if (!dealedDucts.Contains(currentDuct))
            {
                dealedDucts.Add(currentDuct);
            }
            return res;
        }

        /// <summary> 非立管时使风管的参照标高与另一风管相同 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AdjustLevelByDuctConnectTee(Mechanical.Duct mainDuct1, Mechanical.Duct mainDuct2)
        {
            // Riser ducts keep their own reference level. Only non-riser branch ducts take the
            // main duct's level.
            if (!WelviVio.Revit.BradaDor.IsRiserDuct(mainDuct1))
            {
                mainDuct1.ReferenceLevel = (mainDuct2.ReferenceLevel);
            }
        }
        #region 设备的连接族类型都是22的设备
        /// <summary> 两个横向支管直连的散风口在当前风管上用四通连接 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Mechanical.Duct> DisposeTerminalWithTeeFitting(Mechanical.Duct mainDuct, FamilyInstance sn1, FamilyInstance sn2,
            XYZ globalPoint, int alignType, bool beFlex)
        {
            IList<Mechanical.Duct> resDucts = new List<Mechanical.Duct>();
            SubTransaction trans = null;
            try
            {
                Document doc = mainDuct.Document;
                // One subtransaction covers the level moves, the two branches, the split and the
                // cross, so any failure undoes all of it.
                trans = new SubTransaction(doc);
                trans.Start();
                // 调整散风口标高
                this.AdjustTerminalLevel(mainDuct, sn1, alignType);
                this.AdjustTerminalLevel(mainDuct, sn2, alignType);
                // 生成两根支管
                Mechanical.Duct creDuct = this.GenerateNewDuct(mainDuct, sn1, beFlex);
                Mechanical.Duct creDuct2 = this.GenerateNewDuct(mainDuct, sn2, beFlex);
                HYPiping<Mechanical.Duct> withoutCurveDuct = new HYPiping<Mechanical.Duct>(mainDuct);
                string str = WelviVio.Revit.BradaDor.GetConnectorSharpName(withoutCurveDuct.StartConnector.Connector);
                HYPiping<Mechanical.Duct> mainCurveDuct = new HYPiping<Mechanical.Duct>(creDuct);
                // The split point comes from the first branch only, found on the horizontal plane
                // and then projected back onto the main axis. The second branch is expected to
                // meet the same point from the opposite side.
                XYZ intersection = this.GetIntersectionPoint(withoutCurveDuct, mainCurveDuct, false);
                if (intersection == null) { throw new Exception(MessageCatalog.StringTable.m3miotXHVd(12690)); }
                IList<Mechanical.Duct> splitDucts = withoutCurveDuct.Separate(intersection);
                // 调整风管的顺序
                splitDucts = this.OrderSplitDucts(splitDucts, globalPoint);
                doc.Regenerate();
                // 写入分割风管
                List<Mechanical.Duct> pairs = new List<Mechanical.Duct>();
                // 写入分割风管的连接点
                IList<XYZ> pairXYZ = new List<XYZ>();
                pairs.AddRange(splitDucts);
                pairs.Add(creDuct);
                pairs.Add(creDuct2);
                // Each duct is matched to a fitting connector by its curve midpoint, listed in the
                // order near piece, far piece, first branch, second branch.
                pairXYZ.Add(
                    (((BradaDor.GetElementCurve(splitDucts[0], 0) + BradaDor.GetElementCurve(splitDucts[0], 1)) / 2)));
                pairXYZ.Add(
                    (((BradaDor.GetElementCurve(splitDucts[1], 0) + BradaDor.GetElementCurve(splitDucts[1], 1)) / 2)));
                pairXYZ.Add(
                    (((BradaDor.GetElementCurve(creDuct, 0) + BradaDor.GetElementCurve(creDuct, 1)) / 2)));
                pairXYZ.Add(
                    (((BradaDor.GetElementCurve(creDuct2, 0) + BradaDor.GetElementCurve(creDuct2, 1)) / 2)));

                List<string> connNames = new List<string>();
                string msg = string.Empty;
                // The main duct's connector shape name is compared with two catalog shape names.
                // Each selects its own cross-fitting routine, and any other shape throws, so the
                // work is rolled back.
                if (str == MessageCatalog.StringTable.m3miotXHVd(7278))
                {
                    ConnectDuctManage dm = new ConnectDuctManage();
                    connNames = dm.GetRoundAngleCrossNames();
                    ConnectDuctsByFitting connUtil = new ConnectDuctsByFitting();
                    connUtil.IsConnecteddByCross(pairs, pairXYZ, connNames, ref msg);
                }
                // 方管连接为变径四通
                else if (str == MessageCatalog.StringTable.m3miotXHVd(7286))
                {
                    connNames.Add(MessageCatalog.StringTable.m3miotXHVd(7534));
                    connNames.Add(MessageCatalog.StringTable.m3miotXHVd(7558));
                    connNames.Add(MessageCatalog.StringTable.m3miotXHVd(7584));
                    HYDuctConnect conn = new HYDuctConnect();
                    conn.NewCrossFitting(
                         pairs, pairXYZ,
                         connNames, ref msg);
                }
                else
                {
                    throw new Exception(MessageCatalog.StringTable.m3miotXHVd(6052));
                }
                // The split pieces are returned only when the fitting call left no message.
                // Otherwise an empty list is returned, and the caller treats that as failure.
                if (string.IsNullOrEmpty(msg))
                {
                    resDucts.Add(splitDucts[0]);
                    resDucts.Add(splitDucts[1]);
                }
                doc.Regenerate();
                trans.Commit();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Any exception, including the shape check, leaves the subtransaction uncommitted,
                // and it is rolled back here.
                if (trans != null && TransactionStatus.Committed != trans.GetStatus()) { trans.RollBack(); }
            }
            return resDucts;
        }
        #endregion
        #endregion

        #region 多个风管分组
        /// <summary> 每组散风口中找出可一次处理的散风口：一个竖向风道直连的 或一个/两个相对的横向支管直连的
        /// <para>handledTerminals: 已经处理过的散风口集合</para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IDictionary<double, Dictionary<FamilyInstance, int>> DisposeTerminals(Mechanical.Duct duct,
            IDictionary<double, List<FamilyInstance>> terminalsByStart, out IList<FamilyInstance> handledTerminals)
        {
            // handledTerminals is filled even for terminals that are not connected, so later
            // stages never revisit them.
            handledTerminals = new List<FamilyInstance>();
            if (duct == null || terminalsByStart == null) { return null; }

            IDictionary<double, Dictionary<FamilyInstance, int>> dicHandledTerminals = new Dictionary<double, Dictionary<FamilyInstance, int>>();
            HYDuctConnect ductConnectUtil = new HYDuctConnect();
            string res = string.Empty;
            int connType = 0;
            Connector terminalConnector = null;
            FamilyInstance firstTerminal = null;

            foreach (var kv in terminalsByStart)
            {
                Dictionary<FamilyInstance, int> groupTerminals = new Dictionary<FamilyInstance, int>();
                foreach (FamilyInstance terminal in kv.Value)
                {
                    // connType is written by CheckTerminalBeCovered. Only an empty message
                    // together with code 33 or 22 makes the terminal usable.
                    res = ductConnectUtil.CheckTerminalBeCovered(duct, terminal, ref connType, false);
                    if (connType == 33 && string.IsNullOrEmpty(res))
                    {
                        // 同一组只处理一个竖向风道直连的散风口
                        if (groupTerminals.Count > 0)
                        {
                            // A second type-33 terminal in the same group is still marked handled.
                            // It is dropped from the leftovers, so this batch run never connects
                            // it.
                            handledTerminals.Add(terminal);
                        }
                        else
                        {
                            groupTerminals.Add(terminal, connType);
                            handledTerminals.Add(terminal);
                        }
                    }
                    else if (connType == 22 && string.IsNullOrEmpty(res))
                    {
                        if (groupTerminals.Count > 0)
                        {
                            // 第二个横向散风口的连接方向须与第一个相反
                            firstTerminal = groupTerminals.First().Key;
                            Connector firstConnector = WelviVio.Revit.BradaDor.GetElementConnector(Domain.DomainHvac, firstTerminal);
                            terminalConnector = WelviVio.Revit.BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
                            // The second side terminal must face exactly opposite to the first.
                            // Example: the first connector points +Y, so the second must point −Y.
                            if (firstConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(terminalConnector.CoordinateSystem.BasisZ * -1.0))
                            {
                                groupTerminals.Add(terminal, connType);
                                handledTerminals.Add(terminal);
                                // The group is complete once the pair is found. Terminals after it
                                // in the list are not marked handled and stay for the leftover
                                // pass.
                                break;
                            }
                            else
                            {
                                // A side terminal that does not face the first one is marked
                                // handled and therefore dropped from this run.
                                handledTerminals.Add(terminal);
                            }
                        }
                        else
                        {
                            groupTerminals.Add(terminal, connType);
                            handledTerminals.Add(terminal);
                        }
                    }
                }
                // Groups with no usable terminal are left out. Keys and order follow
                // terminalsByStart.
                if (groupTerminals.Count > 0)
                {
                    dicHandledTerminals.Add(kv.Key, groupTerminals);
                }
            }
            return dicHandledTerminals;
        }

        /// <summary> 处理风管端点处的散风口 一个散风口用弯头连接 两个散风口用三通连接
        /// <para>hasFinished: 超过两个散风口时为false 不做处理</para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int DisposeDealTerminalsByTee(IList<FamilyInstance> terminals, Mechanical.Duct duct, int terminalConnType, int alignType, out bool hasFinished)
        {
            int res = 0;
            // hasFinished starts true, so an empty or unusable list still lets the caller remove
            // its (empty) set.
            hasFinished = true;
            if (terminals == null || terminals.Count <= 0) { return res; }
            int connType = -1;
            string checkMsg = string.Empty;
            List<FamilyInstance> uncoveredRisers = new List<FamilyInstance>();
            List<FamilyInstance> risers = new List<FamilyInstance>();
            List<FamilyInstance> sides = new List<FamilyInstance>();
            // The insertion order sets the priority: covered risers, then covered side terminals,
            // then uncovered risers. Uncovered side terminals are never grouped.
            IDictionary<List<FamilyInstance>, int> groups = new Dictionary<List<FamilyInstance>, int>();
            HYDuctConnect ductConnectUtil = new HYDuctConnect();
            foreach (FamilyInstance fi in terminals)
            {
                checkMsg = ductConnectUtil.CheckTerminalBeCovered(duct, fi, ref connType, false);
                if (connType == 22 && string.IsNullOrEmpty(checkMsg))
                {
                    sides.Add(fi);
                }
                else if (connType == 33 && string.IsNullOrEmpty(checkMsg))
                {
                    risers.Add(fi);
                }
                else if (connType == 33 && !string.IsNullOrEmpty(checkMsg))
                {
                    uncoveredRisers.Add(fi);
                }
            }
            if (risers.Count > 0)
            {
                groups.Add(risers, 33);
            }
            if (sides.Count > 0)
            {
                groups.Add(sides, 22);
            }
            if (uncoveredRisers.Count > 0)
            {
                groups.Add(uncoveredRisers, 33);
            }
            if (groups.Count <= 0) { return res; }
            // Only the highest-priority group is connected in this call. The other groups are not
            // connected here.
            List<FamilyInstance> firstGroup = groups.First().Key;
            connType = groups.First().Value;
            // One terminal gets an elbow at the duct end. Two get a tee, or an elbow when only one
            // of two risers is off the duct. Three or more are left and reported unfinished.
            switch (firstGroup.Count)
            {
                case 1:
                    res = this.ConnectTerminalByElbow(duct, firstGroup.First(), terminalConnType, alignType);
                    break;
                case 2:
                    FamilyInstance[] pair = firstGroup.ToArray();
                    WelviVio.Revit.HYPiping<Mechanical.Duct> piping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(duct);
                    // Checks whether the riser sits clear of the duct: sideways offset above 0.75
                    // of the width and vertical offset above 0.75 of the height. Example: width 1
                    // ft and height 0.5 ft, offsets 0.9 and 0.5 pass. Only the clear terminal gets
                    // the elbow, but both are reported finished.
                    if (connType == 33 && this.IsProjectionOffDuct(piping, pair[0], false, true) && !this.IsProjectionOffDuct(piping, pair[1], false, true))
                    {
                        res = this.ConnectTerminalByElbow(duct, pair[0], terminalConnType, alignType);
                    }
                    else if (connType == 33 && !this.IsProjectionOffDuct(piping, pair[0], false, true) && this.IsProjectionOffDuct(piping, pair[1], false, true))
                    {
                        res = this.ConnectTerminalByElbow(duct, pair[1], terminalConnType, alignType);
                    }
                    else
                    {
                        res = this.ConnectTwoTerminalsByTee(duct, pair[0], pair[1], connType, terminalConnType, alignType);
                    }
                    break;
                default:
                    hasFinished = false;
                    break;
            }
            return res;
        }
        #endregion

        #region 三通连接散风口
        /// <summary> 在风管上生成支管并用三通连接散风口 返回分割后的风管与支管 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Mechanical.Duct> ConnectCoveredTerminalByTee(Mechanical.Duct duct, FamilyInstance terminal, XYZ globalPoint, int connType,
            ref string connMsg, int alignType = AlignCenter, bool beFlex = false)
        {
            // connMsg is cleared first, so a non-empty value after the call always comes from an
            // exception in this call.
            connMsg = string.Empty;
            if (duct == null || terminal == null) { return null; }
            IList<Mechanical.Duct> res = new List<Mechanical.Duct>();
            SubTransaction trans = null;
            try
            {
                trans = new SubTransaction(duct.Document);
                trans.Start();
                // A riser terminal is first moved onto the duct axis and meets the main duct by a
                // 3D intersection. Other codes are aligned vertically and meet it on the
                // horizontal plane.
                if (connType == 33)
                {
                    this.MoveTerminalToDuctAxis(duct, terminal);
                    Mechanical.Duct branchDuct = this.GenerateNewDuct(duct, terminal, beFlex);
                    // Returning inside the try skips Commit, so the finally block rolls back the
                    // terminal move.
                    if (branchDuct == null) { return null; }
                    res = this.ConnectBranchByTee(duct, branchDuct, globalPoint, true, ref connMsg);
                }
                else
                {
                    this.AdjustTerminalLevel(duct, terminal, alignType);
                    Mechanical.Duct branchDuct = this.GenerateNewDuct(duct, terminal, beFlex);
                    if (branchDuct == null) { return null; }
                    res = this.ConnectBranchByTee(duct, branchDuct, globalPoint, false, ref connMsg);
                }
                trans.Commit();
            }
            catch (Exception ex)
            {
                // The exception text goes to connMsg, and the still-empty result list is returned
                // after the rollback.
                connMsg = ex.Message;
            }
            finally
            {
                if (trans != null && TransactionStatus.Committed != trans.GetStatus()) { trans.RollBack(); }
            }
            return res;
        }

        /// <summary> 竖向风道散风口 生成支管并用三通与风管连接 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Mechanical.Duct> ConnectHorTerminal(Mechanical.Duct duct, FamilyInstance terminal, XYZ globalPoint, ref string connMSG, bool beflex = false)
        {
            connMSG = string.Empty;
            IList<Mechanical.Duct> res = new List<Mechanical.Duct>();
            SubTransaction trans = null;
            // Unlike the tee variant, this returns an empty list, not null, for null inputs. It
            // has no catch, so exceptions reach the caller after the rollback.
            if (duct == null || terminal == null) { return res; }
            try
            {
                trans = new SubTransaction(duct.Document);
                trans.Start();
                this.MoveTerminalToDuctAxis(duct, terminal);
                Mechanical.Duct branchDuct = this.GenerateNewDuct(duct, terminal, beflex);
                if (branchDuct == null) { return res; }
                res = this.ConnectBranchByTee(duct, branchDuct, globalPoint, true, ref connMSG);
                trans.Commit();
            }
            finally
            {
                if (trans != null && TransactionStatus.Committed != trans.GetStatus()) { trans.RollBack(); }
            }
            return res;
        }

        /// <summary> 横向散风口 生成支管对齐标高后用三通与风管连接 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Mechanical.Duct> ConnectSideTerminal(Mechanical.Duct duct, FamilyInstance terminal, XYZ globalPoint, int alignType, ref string connMSG, bool beflex = false)
        {
            IList<Mechanical.Duct> res = null;
            connMSG = string.Empty;
            SubTransaction trans = null;
            // Null inputs return null with no message.
            if (duct == null || terminal == null) { return res; }
            try
            {
                Document doc = duct.Document;
                Connector terminalConnector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
                trans = new SubTransaction(doc);
                trans.Start();
                // An already connected terminal gets a catalog message and a null result. The
                // subtransaction is rolled back without any change.
                if (terminalConnector != null && terminalConnector.IsConnected)
                {
                    connMSG = MessageCatalog.StringTable.m3miotXHVd(6988);
                    return res;
                }
                Mechanical.Duct branchDuct = this.GenerateNewDuct(duct, terminal, beflex);
                // Here the branch duct is moved vertically to the alignment, rather than moving
                // the terminal as ConnectCoveredTerminalByTee does.
                this.UpdateDuctLoaction(duct, branchDuct, alignType);
                res = this.ConnectBranchByTee(duct, branchDuct, globalPoint, false, ref connMSG);
                trans.Commit();
            }
            finally
            {
                if (trans != null && TransactionStatus.Committed != trans.GetStatus()) { trans.RollBack(); }
            }
            return res;
        }

        /// <summary> 在支管与风管的交点处分割风管 并用三通连接分割后的风管与支管 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Mechanical.Duct> ConnectBranchByTee(Mechanical.Duct mainDuct, Mechanical.Duct branchDuct, XYZ globalPoint, bool beSpatial, ref string connMsg)
        {
            // The result has three entries in a fixed order: near piece, far piece, branch. An
            // empty list means the split produced nothing.
            if (mainDuct == null || branchDuct == null) { return null; }
            IList<Mechanical.Duct> res = new List<Mechanical.Duct>();
            Document doc = mainDuct.Document;
            WelviVio.Revit.HYPiping<Mechanical.Duct> mainPiping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(mainDuct);
            WelviVio.Revit.HYPiping<Mechanical.Duct> branchPiping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(branchDuct);
            WelviVio.Revit.HYRotateFamilyInstance rotateUtil = new WelviVio.Revit.HYRotateFamilyInstance();
            ConnectDuctsByFitting fittingUtil = new ConnectDuctsByFitting();
            string shapeName = BradaDor.GetConnectorSharpName(mainPiping.StartConnector.Connector);
            // A missing intersection throws with a catalog message, which the callers' catch and
            // rollback handle.
            XYZ intersection = this.GetIntersectionPoint(mainPiping, branchPiping, beSpatial);
            if (intersection == null) { throw new Exception(MessageCatalog.StringTable.m3miotXHVd(12690)); }
            IList<Mechanical.Duct> splitDucts = mainPiping.Separate(intersection);
            doc.Regenerate();
            if (splitDucts != null)
            {
                rotateUtil.MovePiping(splitDucts[0]);
                rotateUtil.MovePiping(splitDucts[1]);
                // The near piece (relative to globalPoint) comes first. The branch is appended as
                // the third duct so that the midpoint list lines up index by index.
                IList<Mechanical.Duct> orderedDucts = this.OrderSplitDucts(splitDucts, globalPoint);
                orderedDucts.Add(branchDuct);
                IList<XYZ> points = new List<XYZ>();
                List<string> connNames = new List<string>();
                points.Add((BradaDor.GetElementCurve(orderedDucts[0], 0) + BradaDor.GetElementCurve(orderedDucts[0], 1)) / 2);
                points.Add((BradaDor.GetElementCurve(orderedDucts[1], 0) + BradaDor.GetElementCurve(orderedDucts[1], 1)) / 2);
                points.Add((BradaDor.GetElementCurve(orderedDucts[2], 0) + BradaDor.GetElementCurve(orderedDucts[2], 1)) / 2);
                HYDuctConnect ductConnectUtil = new HYDuctConnect();
                // The first catalog shape uses the round fittings: a named tee when the branch is
                // a riser, otherwise the tee names from ConnectDuctManage. The second shape uses
                // three catalog tee names. Any other shape throws.
                if (shapeName == MessageCatalog.StringTable.m3miotXHVd(7278))
                {
                    ConnectDuctManage manage = new ConnectDuctManage();
                    if (BradaDor.IsRiserDuct(branchDuct))
                    {
                        string teeName = MessageCatalog.StringTable.m3miotXHVd(8978);
                        ductConnectUtil.NewTeeFittingHT(orderedDucts, points, teeName, ref connMsg, true);
                    }
                    else
                    {
                        connNames = manage.GetRoundAngleTeeNames();
                        fittingUtil.IsConnecteddByRoundAngleTee(orderedDucts, points, connNames, ref connMsg);
                    }
                }
                else if (shapeName == MessageCatalog.StringTable.m3miotXHVd(7286))
                {
                    connNames.Add(MessageCatalog.StringTable.m3miotXHVd(6194));
                    connNames.Add(MessageCatalog.StringTable.m3miotXHVd(6218));
                    connNames.Add(MessageCatalog.StringTable.m3miotXHVd(6244));
                    if (BradaDor.IsRiserDuct(branchDuct))
                    {
                        ductConnectUtil.NewTeeFittingHT(orderedDucts, points, connNames, ref connMsg);
                    }
                    else
                    {
                        ductConnectUtil.NewTeeFittingT(orderedDucts, points, connNames, ref connMsg);
                    }
                }
                else
                {
                    throw new Exception(MessageCatalog.StringTable.m3miotXHVd(6052));
                }
                // Returned even if the fitting call only reported a problem in connMsg. Callers
                // check the count, not the message.
                res = orderedDucts;
            }
            doc.Regenerate();
            return res;
        }

        /// <summary> 求两根风管轴线的交点 非空间求交时先在水平面上求交再投影回主风管轴线 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetIntersectionPoint(WelviVio.Revit.HYPiping<Mechanical.Duct> mainPiping, WelviVio.Revit.HYPiping<Mechanical.Duct> branchPiping, bool beSpatial = false)
        {
            // Returns null when the lines do not intersect. ConnectBranchByTee then throws.
            XYZ res = null;
            if (beSpatial)
            {
                WelviVio.Revit.ObmeMex mainLine = this.GetPipingLine(mainPiping, false);
                WelviVio.Revit.ObmeMex branchLine = this.GetPipingLine(branchPiping, false);
                res = mainLine.IntersectionPoint(branchLine.Line);
            }
            else
            {
                // Example: main axis along X at z = 3, branch from (5, 2, 3.5) to (5, 1, 3.5).
                // Flattened, they meet at (5, 0, 0), which projects back onto the main axis as (5,
                // 0, 3), the split point.
                WelviVio.Revit.ObmeMex flatMainLine = this.GetPipingLine(mainPiping, true);
                WelviVio.Revit.ObmeMex flatBranchLine = this.GetPipingLine(branchPiping, true);
                XYZ flatPoint = flatMainLine.IntersectionPoint(flatBranchLine.Line);
                res = this.GetPipingLine(mainPiping, false).GetProject(flatPoint);
            }
            return res;
        }

        /// <summary> 获取风管的无界轴线 flat为true时投影到Z=0平面 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private WelviVio.Revit.ObmeMex GetPipingLine(WelviVio.Revit.HYPiping<Mechanical.Duct> piping, bool flat = true)
        {
            XYZ start = null;
            XYZ end = null;
            // Flattening sets both end Z values to zero, so branches at a different height still
            // intersect the main axis in plan.
            if (flat)
            {
                start = BradaDor.SetZToZero(piping.StartConnector.Origin);
                end = BradaDor.SetZToZero(piping.EndConnector.Origin);
            }
            else
            {
                start = piping.StartConnector.Origin;
                end = piping.EndConnector.Origin;
            }
            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(start, end);
            line.MakeUnBound();
            return line;
        }
        #endregion

        #region 散风口的连接方式随用户设定的连接类型而调整
        /// <summary> 连接方式: 竖向风道直接连接散风口 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DirectConnectTerminal(Mechanical.Duct duct, FamilyInstance terminal, ref string connMSG, bool beFlex = false)
        {
            // A null duct throws at the first member access and is rethrown after the rollback.
            bool res = false;
            SubTransaction trans = null;
            try
            {
                Document doc = duct.Document;
                WelviVio.Revit.HYPiping<Mechanical.Duct> ductPip = new WelviVio.Revit.HYPiping<Mechanical.Duct>(duct);
                trans = new SubTransaction(doc);
                trans.Start();
                this.MoveTerminalToDuctAxis(duct, terminal);
                WelviVio.Revit.HYPiping<Mechanical.Duct> supPiping =
                    new WelviVio.Revit.HYPiping<Mechanical.Duct>(this.GenerateNewDuct(duct, terminal, beFlex));
                // The joining fitting family is looked up by a catalog name and loaded from the
                // family library if the project lacks it.
                FamilySymbol elbowSymbol = this.GetElbowFamily(ductPip, doc, MessageCatalog.StringTable.m3miotXHVd(7010));
                res = DisposeTerminalByElbow(ductPip, supPiping, elbowSymbol);
                doc.Regenerate();
                trans.Commit();
            }
            catch (Exception ex)
            {
                connMSG = ex.Message;
                // Rethrows after recording the message. ConnectCoveredTerminalByJoint catches it
                // and reports false.
                throw;
            }
            finally
            {
                if (trans != null && TransactionStatus.Committed != trans.GetStatus()) { trans.RollBack(); }
            }
            return res;
        }

        /// <summary> 支管对齐到主管轴线后 用接头族连接主管与支管 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DisposeTerminalByElbow(WelviVio.Revit.HYPiping<Mechanical.Duct> ductPip, WelviVio.Revit.HYPiping<Mechanical.Duct> supPiping, FamilySymbol fs)
        {
            bool res = false;
            // Moves the branch sideways so its axis meets the main axis, because the takeoff in
            // ConnectDucts needs a real intersection.
            this.AdjustPosition(ductPip, supPiping.Piping);
            List<Mechanical.Duct> ducts = new List<Mechanical.Duct>();
            ducts.Add(ductPip.Piping);
            ducts.Add(supPiping.Piping);
            List<XYZ> xyzs = new List<XYZ>();
            // The start connector origins serve as pick points that tell ConnectDucts which end of
            // each duct to use.
            xyzs.Add(ductPip.StartConnector.Origin);
            xyzs.Add(supPiping.StartConnector.Origin);
            if (ConnectDucts(ducts, xyzs, fs) != null) { res = true; }
            return res;
        }
        /// <summary> 散风口与风管直接连接 竖向风道直连时先生成过渡风管 横向直连时先调整散风口标高
        /// <para>连接成功后支管按对齐方式调整标高</para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DirectSideConnectTerminal(Mechanical.Duct duct, FamilyInstance terminal,
            int connType, int alignType, ref string connMSG, bool beFlex = false)
        {
            bool res = false;
            SubTransaction trans = null;
            try
            {
                Mechanical.Duct genoeratedDuct = null;
                Document doc = duct.Document;
                WelviVio.Revit.HYRotateFamilyInstance rotateUtil = new WelviVio.Revit.HYRotateFamilyInstance();
                WelviVio.Revit.HYPiping<Mechanical.Duct> mainDuct = new WelviVio.Revit.HYPiping<Mechanical.Duct>(duct);
                Connector terminalConnector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
                trans = new SubTransaction(doc);
                trans.Start();

                // Code 33 needs a transition: a stub from the terminal, plus a horizontal duct at
                // main-duct height running from the main axis to the terminal's plan position. An
                // elbow joins them.
                if (connType == 33)
                {
                    WelviVio.Revit.HYPiping<Mechanical.Duct> supPiping =
                        new WelviVio.Revit.HYPiping<Mechanical.Duct>(this.GenerateNewDuct(duct, terminal, beFlex));

                    XYZ supEndLocation = terminalConnector.Origin;
                    XYZ ductStartLocation = mainDuct.StartConnector.Origin;
                    XYZ ductEndLocation = mainDuct.EndConnector.Origin;
                    WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(ductStartLocation, ductEndLocation);
                    line.MakeUnBound();
                    XYZ terLocat = line.GetProject(supEndLocation);
                    // Example: terminal connector at (4, 2, 9), projection on the main axis at (4,
                    // 0, 10). The transition runs from (4, 0, 10) to (4, 2, 10), straight above
                    // the connector at main height.
                    XYZ Location = new XYZ(supEndLocation.X, supEndLocation.Y, terLocat.Z);

                    Mechanical.Duct newDuct = WelviVio.Revit.BradaDor.NewDuct(mainDuct.Piping, terLocat, Location);
                    doc.Regenerate();
                    rotateUtil.MovePiping(newDuct);
                    this.AdjustDuctOffSet(terminalConnector, newDuct);
                    // 风管是否需要旋转
                    WelviVio.Revit.HYPiping<Mechanical.Duct> newDuct1 = new WelviVio.Revit.HYPiping<Mechanical.Duct>(newDuct);
                    // Rotates the transition a quarter turn when BeRotateDuct reports it is
                    // needed, so its cross-section matches the stub it meets.
                    if (supPiping.BeRotateDuct(newDuct))
                    {
                        newDuct1.Rotate90();
                    }
                    // Aligned once before the elbow is built, and again after a successful
                    // takeoff, because the connection can shift the duct.
                    UpdateDuctLoaction(duct, newDuct, alignType);
                    this.SwarpTerminalFitting(supPiping, newDuct1, Location, doc);
                    doc.Regenerate();
                    genoeratedDuct = newDuct;
                }
                // 横向直连 先调整散风口标高
                else
                {
                    this.AdjustTerminalLevel(duct, terminal, alignType);
                    genoeratedDuct = this.GenerateNewDuct(duct, terminal, beFlex);
                }
                // The duct to be joined to the main duct is the transition for code 33, or the
                // stub itself for other codes.
                if (genoeratedDuct != null)
                {
                    FamilySymbol ductFitting = this.GetElbowFamily(mainDuct, doc, MessageCatalog.StringTable.m3miotXHVd(7010));
                    WelviVio.Revit.HYPiping<Mechanical.Duct> resDuct = new WelviVio.Revit.HYPiping<Mechanical.Duct>(genoeratedDuct);
                    res = this.DisposeTerminalByElbow(mainDuct, resDuct, ductFitting);
                    if (res) { UpdateDuctLoaction(mainDuct.Piping, genoeratedDuct, alignType); }
                }
                doc.Regenerate();
                trans.Commit();
            }
            catch (Exception ex)
            {
                // Any failure records the message, returns false and rolls back every element
                // created in this call.
                connMSG = ex.Message;
            }
            finally
            {
                if (trans != null && TransactionStatus.Committed != trans.GetStatus()) { trans.RollBack(); }
            }
            return res;
        }
        /// <summary> 在两根风管靠近指定点的端点之间生成弯头 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SwarpTerminalFitting(WelviVio.Revit.HYPiping<Mechanical.Duct> ductPip,
            WelviVio.Revit.HYPiping<Mechanical.Duct> supPiping, XYZ supEndLocation, Document doc)
        {
            // Uses the end of each duct nearest the given point, so the elbow forms at the corner
            // where the two ducts meet.
            Connector mainClose = ductPip.GetNearConnectorToPoint(supEndLocation);
            Connector supClose = supPiping.GetNearConnectorToPoint(supEndLocation);
            doc.Create.NewElbowFitting(mainClose, supClose);
        }
        #endregion

        #region 矫正散风口与风管的连接后的标高问题
        /// <summary> 按对齐方式竖向移动支风管 使其与主风管顶、中心或底对齐 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateDuctLoaction(Mechanical.Duct availDuct, Mechanical.Duct supDuct, int afType)
        {
            if (availDuct == null || supDuct == null) { return; }
            WelviVio.Revit.HYPiping<Mechanical.Duct> availPip = new WelviVio.Revit.HYPiping<Mechanical.Duct>(availDuct);
            WelviVio.Revit.HYPiping<Mechanical.Duct> supPip = new WelviVio.Revit.HYPiping<Mechanical.Duct>(supDuct);
            // Uses the elevation of the main duct's start connector as its centre line, so on a
            // sloped duct the alignment follows the start end.
            double maHeight = availPip.GetHeightOrDiameter();
            double mainZ = availPip.StartConnector.Origin.Z;
            double supHeight = supPip.GetHeightOrDiameter();
            double supZ = supPip.StartConnector.Origin.Z;
            XYZ ToMapper = new XYZ(0, 0, 1);
            double difference = 0.0;
            WelviVio.Revit.HYRotateFamilyInstance selUtil = new WelviVio.Revit.HYRotateFamilyInstance();
            // Example: main centre at z = 10 ft, height 1 ft; branch height 0.5 ft, centre at z =
            // 9. Top alignment moves it by 10 + 0.5 − 0.25 − 9 = 1.25 ft, bottom by 0.25 ft,
            // centre by 1 ft.
            if (afType == AlignTop)
            {
                difference = mainZ + (maHeight / 2) - (supHeight / 2) - supZ;
            }
            else if (afType == AlignBottom)
            {
                difference = mainZ - (maHeight / 2) + (supHeight / 2) - supZ;
            }
            else if (afType == AlignCenter)
            {
                difference = mainZ - supZ;
            }
            // An unrecognised align code leaves the difference at 0, so the element is moved by a
            // zero vector.
            selUtil.MoveElement(difference * ToMapper, supDuct);
            availDuct.Document.Regenerate();
        }

        /// <summary> 按对齐方式竖向移动散风口 使其与风管顶、中心或底对齐 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AdjustTerminalLevel(Mechanical.Duct ductPip, FamilyInstance supDuct, int alignType)
        {
            if (ductPip == null || supDuct == null) { return; }
            WelviVio.Revit.HYPiping<Mechanical.Duct> mainPiping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(ductPip);
            double mainHeight = mainPiping.GetHeightOrDiameter();
            double mainZ = mainPiping.StartConnector.Origin.Z;

            Connector supPiping = BradaDor.GetElementConnector(Domain.DomainHvac, supDuct);
            // Uses the connector's height, so the alignment works on the terminal's connection
            // face rather than its insertion point.
            double supHeight = supPiping.Height;
            double supZ = supPiping.Origin.Z;
            XYZ mainZAxia = new XYZ(0, 0, 1);
            double difference = 0.0;

            WelviVio.Revit.HYRotateFamilyInstance selRotaUtil = new WelviVio.Revit.HYRotateFamilyInstance();
            if (alignType == AlignTop)
            {
                difference = mainZ + (mainHeight / 2) - (supHeight / 2) - supZ;
            }
            else if (alignType == AlignBottom)
            {
                difference = mainZ - (mainHeight / 2) + (supHeight / 2) - supZ;
            }
            else if (alignType == AlignCenter)
            {
                difference = mainZ - supZ;
            }
            // The whole terminal family instance moves vertically, carrying its connector to the
            // aligned height before any branch is generated from it.
            selRotaUtil.MoveElement(difference * mainZAxia, supDuct);
            ductPip.Document.Regenerate();
        }
        #endregion

        #region 连接器的连接状态和朝向关系判断逻辑
        /// <summary> 判断两个连接器的Y轴是否平行 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsParallelConnectors(Connector availDuct, Connector supDuct)
        {
            double angle = availDuct.CoordinateSystem.BasisY.AngleTo(supDuct.CoordinateSystem.BasisY);
            if (Math.Abs(angle - 0.0) < 0.001 || Math.Abs(angle - Math.PI) < 0.001)
            { return true; }
            else
            {
                return false;
            }
        }

        /// <summary> 连接器原点在风管轴线上的投影是否落在风管上 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsProjectionOnDuct(Connector terminalConnector, HYPiping<Mechanical.Duct> pair)
        {
            bool res = false;
            XYZ terminallocation = terminalConnector.Origin;
            XYZ startXYZ = pair.StartConnector.Origin;
            XYZ endXYZ = pair.EndConnector.Origin;

            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(startXYZ, endXYZ);
            line.MakeUnBound();
            XYZ mapper = line.GetProject(terminallocation);
            if (line.IsPointOnCurveLine(mapper)) { res = true; }
            return res;
        }
        #endregion

        #region 生成支管
        /// <summary> 移动散风口：竖向连接件的散风口移到风管轴线投影的正上/下方 水平连接件的散风口移到风管起点标高 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MoveTerminalToDuctAxis(Mechanical.Duct mainDuct, FamilyInstance terminal)
        {
            if (mainDuct == null || terminal == null) { return; }
            WelviVio.Revit.HYPiping<Mechanical.Duct> piping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(mainDuct);
            Connector terminalConnector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
            if (terminalConnector == null) { return; }
            XYZ terlocation = (terminal.Location as LocationPoint).Point;
            XYZ dtStartXYZ = piping.StartConnector.Origin;
            XYZ dtEndXYZ = piping.EndConnector.Origin;
            XYZ terLocat = null;
            // A vertical connector (±Z within 0.0001): the terminal slides horizontally onto the
            // duct axis projection and keeps its own height. Example: terminal at (3, 2, 8), duct
            // along X at y = 0, gives (3, 0, 8).
            if (terminalConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, 1), 0.0001)
                || terminalConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, 1) * -1d, 0.0001))
            {
                WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(dtStartXYZ, dtEndXYZ);
                line.MakeUnBound();
                XYZ mapper = line.GetProject(terlocation);
                terLocat = new XYZ(mapper.X, mapper.Y, terlocation.Z);
            }
            else if (terminalConnector.CoordinateSystem.BasisZ.Normalize().Z < 0.0001
                && terminalConnector.CoordinateSystem.BasisZ.Normalize().Z > -0.0001)
            {
                terLocat = new XYZ(terlocation.X, terlocation.Y, dtStartXYZ.Z);
            }
            if (terLocat != null)
            {
                new WelviVio.Revit.HYRotateFamilyInstance().MoveElem(terminal, terLocat);
                mainDuct.Document.Regenerate();
            }
        }

        /// <summary> 生成与散风口相连的支管 beFlex为true时经软管连接 否则直连 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Mechanical.Duct GenerateNewDuct(Mechanical.Duct duct, FamilyInstance terminal, bool beFlex)
        {
            Mechanical.Duct resDuct = null;
            if (terminal == null || duct == null) { return resDuct; }
            Document doc = duct.Document;
            WelviVio.Revit.HYRotateFamilyInstance rotateUtil = new WelviVio.Revit.HYRotateFamilyInstance();
            WelviVio.Revit.HYPiping<Mechanical.Duct> piping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(duct);
            Connector connector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
            // In flex mode CreateFlexBranchDuct runs its own nested subtransaction. Otherwise a
            // straight stub is built here.
            if (beFlex == true)
            {
                resDuct = this.CreateFlexBranchDuct(doc, connector, piping);
                rotateUtil.MovePiping(resDuct);
            }
            else
            {
                // The stub extends m_FlexLength along the connector's outward BasisZ. Example: 50
                // mm / 304.8 ≈ 0.164 ft, so a connector facing +X at x = 2 gives a stub to x ≈
                // 2.164.
                XYZ ductEnd = connector.Origin + connector.CoordinateSystem.BasisZ * (double)m_FlexLength / 304.8;
                resDuct = BradaDor.NewDuct(duct, ductEnd, connector.Origin);
                doc.Regenerate();
                // Sizing the stub from the terminal connector makes its end match for the direct
                // ConnectTo below.
                this.AdjustDuctOffSet(connector, resDuct);
                rotateUtil.MovePiping(resDuct);

                WelviVio.Revit.HYPiping<Mechanical.Duct> branchPiping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(resDuct);
                if (branchPiping.BeRotateDuct(terminal))
                {
                    branchPiping.Rotate90();
                }
                // Joins the stub end nearest the terminal directly to the terminal's connector,
                // without a fitting.
                branchPiping.GetCloseConnector(connector.Origin, false).ConnectTo(connector);
                doc.Regenerate();
            }
            // Every branch created here ends with the reference level step, which skips riser
            // branches.
            if (resDuct != null && duct != null)
            {
                this.AdjustLevelByDuctConnectTee(resDuct, duct);
            }
            return resDuct;
        }

        /// <summary> 按散风口连接件的形状和尺寸设置风管的截面尺寸与参照标高 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AdjustDuctOffSet(Connector connector, Mechanical.Duct duct)
        {
            // Rectangular connectors copy width and height. If the duct has no height parameter,
            // the connector height is used as the diameter.
            if (connector.Shape == ConnectorSharp.Rect)
            {
                double height = connector.Height;
                double width = connector.Width;
                ElementId levelId = null;
                // The duct takes the level of the terminal's owner, or the owner's reference level
                // parameter when no level is found.
                if (connector.Owner.GetHYLevel() != null) { levelId = connector.Owner.GetHYLevel().Id; }
                else { levelId = connector.Owner.GetParameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM).AsElementId(); }
                if (duct.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM) != null)
                {
                    Parameter heightParam = duct.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                    Parameter widthParam = duct.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                    heightParam.Set(height);
                    widthParam.Set(width);
                }
                else
                {
                    duct.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).Set(height);
                }
                duct.GetParameter(BuiltInParameter.RBS_START_LEVEL_PARAM).Set(levelId);
                return;
            }
            // Round connectors give a diameter of twice the radius, for example radius 0.25 ft
            // becomes diameter 0.5 ft. Other shapes leave the duct size and level unchanged.
            if (connector.Shape == ConnectorSharp.Round)
            {
                double radius = connector.Radius;
                ElementId levelId = null;
                if (connector.Owner.GetHYLevel() != null) { levelId = connector.Owner.GetHYLevel().Id; }
                else { levelId = connector.Owner.GetParameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM).AsElementId(); }
                if (duct.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                {
                    duct.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).Set(radius * 2);
                }
                else
                {
                    duct.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).Set(radius * 2);
                    duct.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).Set(radius * 2);
                }
                duct.GetParameter(BuiltInParameter.RBS_START_LEVEL_PARAM).Set(levelId);
            }
        }

        /// <summary> 获取连接器沿其方向偏移0.1的点 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetOffsetPoint(Connector connector)
        {
            XYZ res = null;
            if (connector != null)
            {
                Transform coordinate = connector.CoordinateSystem;
                res = connector.Origin + 0.1 * coordinate.BasisZ;
            }
            return res;
        }

        /// <summary> 求两条曲线的第一个交点 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetCurveIntersection(Curve curve1, Curve curve2)
        {
            XYZ res = null;
            IntersectionResultArray results = new IntersectionResultArray();
            SetComparisonResult compareResult = curve1.Intersect(curve2, out results);
            if (SetComparisonResult.Disjoint != compareResult && !results.IsEmpty)
            {
                res = results[0].XYZPoint;
            }
            return res;
        }

        /// <summary> 判断散风口投影是否偏离风管足够远 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsProjectionOffDuct(WelviVio.Revit.HYPiping<Mechanical.Duct> duct,
            FamilyInstance fi, bool IsBothEnd, bool needMB = false, float efactor = 1.5f)
        {
            // Null inputs count as not off the duct.
            if (duct == null || fi == null) { return false; }
            double width = WelviVio.Revit.BradaDor.GetDuctWidthorDiameter(duct.Piping);
            double height = WelviVio.Revit.BradaDor.GetDuctHeightorDiameter(duct.Piping);
            Connector con = BradaDor.GetElementConnector(Domain.DomainHvac, fi);
            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(duct.StartConnector.Origin, duct.EndConnector.Origin);
            line.MakeUnBound();
            // pro is the connector's projection on the duct axis. Location has pro's plan position
            // but the connector's height, so ductDistance is the connector's offset in plan and
            // conDistance is the vertical offset between the projection and that height.
            XYZ pro = (line.GetProject(con.Origin));
            XYZ Location = new XYZ(pro.X, pro.Y, con.Origin.Z);
            double ductDistance = 0;
            double conDistance = 0;
            // 竖向连接件与水平连接件的判断方式不同
            if (this.IsVerticalTerminal(fi))
            {
                ductDistance = Location.DistanceTo(con.Origin);
                conDistance = Location.DistanceTo(pro);
                if (IsBothEnd)
                {
                    if (conDistance > height / 2 * efactor)
                    { return true; }
                }
                else
                {
                    // Example: width 1 ft, height 0.5 ft. Offsets of 0.9 ft in plan and 0.5 ft
                    // vertically pass, because 0.9 > 0.75 and 0.5 > 0.375.
                    if (ductDistance > width / 2 * efactor && conDistance > height / 2 * efactor)
                    { return true; }
                }
            }
            else
            {
                ductDistance = Location.DistanceTo(con.Origin);
                conDistance = Location.DistanceTo(pro);
                // Horizontal connectors are only tested when IsBothEnd is true, against 0.75 of
                // the duct width. Otherwise they always return false.
                if (IsBothEnd)
                {
                    if (ductDistance > width / 2 * efactor)
                    { return true; }
                }
            }
            return false;
        }
        #region 统一用Connector的朝向判断逻辑
        /// <summary> 散风口连接件是否竖直朝向 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsVerticalTerminal(FamilyInstance terminal)
        {
            if (terminal == null) { return false; }
            XYZ basisZ = BradaDor.GetElementConnector(Domain.DomainHvac, terminal).CoordinateSystem.BasisZ;
            // Requires exactly zero X and Y components, with no tolerance, so a direction carrying
            // tiny rounding noise counts as not vertical.
            if (basisZ.X == 0 && basisZ.Y == 0 && basisZ.Z != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary> 散风口连接件是否水平朝向 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsHorizontalTerminal(FamilyInstance terminal)
        {
            if (terminal == null) { return false; }

            if (BradaDor.GetElementConnector(Domain.DomainHvac, terminal).CoordinateSystem.BasisZ.Z == 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region document.Create方法
        /// <summary> 两个散风口各生成支管 与主风管用三通连接 成功返回2 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ConnectTwoTerminalsByTee(Mechanical.Duct mainDuct, FamilyInstance terminalA, FamilyInstance terminalB,
            int connType, int terminalConnType, int alignType)
        {
            int res = 0;
            SubTransaction trans = null;
            try
            {
                Document doc = mainDuct.Document;
                WelviVio.Revit.HYPiping<Mechanical.Duct> ductPip = new WelviVio.Revit.HYPiping<Mechanical.Duct>(mainDuct);
                WelviVio.Public.ConnectDuctsByFitting ductUtil = new WelviVio.Public.ConnectDuctsByFitting();

                trans = new SubTransaction(doc);
                trans.Start();

                //  获取主风管的连接点的类型
                string mainPort = BradaDor.GetConnectorSharpName(ductPip.StartConnector.Connector);
                IList<Mechanical.Duct> connDucts = null;
                IList<XYZ> connXYZ = null;
                // Same rule as elsewhere: only terminal connection type 1 selects flex branches.
                bool beFlex = (terminalConnType == FlexConnectType) ? true : false;

                Mechanical.Duct ductA = null;
                Mechanical.Duct ductB = null;

                // Code 22 aligns both terminals and then builds stubs. Code 33 builds transition
                // ducts and aligns those instead. Any other code returns 0, and the subtransaction
                // is rolled back.
                if (connType == 22)
                {
                    // 横向直连 先调整散风口标高
                    this.AdjustTerminalLevel(mainDuct, terminalA, alignType);
                    this.AdjustTerminalLevel(mainDuct, terminalB, alignType);

                    ductA = this.GenerateNewDuct(mainDuct, terminalA, beFlex);
                    ductB = this.GenerateNewDuct(mainDuct, terminalB, beFlex);
                }
                // 竖向连接
                else if (connType == 33)
                {
                    ductA = this.GenerateMainRiserDuct(mainDuct, terminalA, beFlex);
                    ductB = this.GenerateMainRiserDuct(mainDuct, terminalB, beFlex);
                    this.UpdateDuctLoaction(mainDuct, ductA, alignType);
                    this.UpdateDuctLoaction(mainDuct, ductB, alignType);
                }
                else
                {
                    return res;
                }
                // A missing branch returns 0 before Commit, so everything created so far is rolled
                // back.
                if (ductA == null || ductB == null)
                {
                    return res;
                }

                List<string> connNames = new List<string>();
                connDucts = new List<Mechanical.Duct>();
                connXYZ = new List<XYZ>();

                string msg = string.Empty;
                // 圆形风管用Y形三通连接
                if (mainPort == MessageCatalog.StringTable.m3miotXHVd(7278))
                {
                    connDucts.Add(mainDuct);
                    connXYZ.Add((WelviVio.Revit.BradaDor.GetElementCurve(mainDuct, 0)
                        + WelviVio.Revit.BradaDor.GetElementCurve(mainDuct, 1)) / 2);

                    connDucts.Add(ductA);
                    connXYZ.Add((WelviVio.Revit.BradaDor.GetElementCurve(ductA, 0)
                        + WelviVio.Revit.BradaDor.GetElementCurve(ductA, 1)) / 2);

                    connDucts.Add(ductB);
                    connXYZ.Add((WelviVio.Revit.BradaDor.GetElementCurve(ductB, 0)
                        + WelviVio.Revit.BradaDor.GetElementCurve(ductB, 1)) / 2);

                    ConnectDuctManage dtu = new ConnectDuctManage();
                    connNames = dtu.GetYShapeTeeNames();
                    if (ductUtil.IsConnecteddByYShapeTee(connDucts, connXYZ, connNames, ref msg))
                    {
                        res = 2;
                    }
                }
                // 矩形风管用三通连接
                else if (mainPort == MessageCatalog.StringTable.m3miotXHVd(7286))
                {
                    connDucts.Add(ductA);
                    connXYZ.Add((WelviVio.Revit.BradaDor.GetElementCurve(ductA, 0)
                        + WelviVio.Revit.BradaDor.GetElementCurve(ductA, 1)) / 2);

                    connDucts.Add(ductB);
                    connXYZ.Add((WelviVio.Revit.BradaDor.GetElementCurve(ductB, 0)
                        + WelviVio.Revit.BradaDor.GetElementCurve(ductB, 1)) / 2);

                    connDucts.Add(mainDuct);
                    connXYZ.Add((WelviVio.Revit.BradaDor.GetElementCurve(mainDuct, 0)
                        + WelviVio.Revit.BradaDor.GetElementCurve(mainDuct, 1)) / 2);
                    connNames.Add(MessageCatalog.StringTable.m3miotXHVd(5978));
                    connNames.Add(MessageCatalog.StringTable.m3miotXHVd(6002));
                    connNames.Add(MessageCatalog.StringTable.m3miotXHVd(6028));

                    HYDuctConnect connUtil = new HYDuctConnect();
                    // Success reports 2, one for each terminal. A null fitting reports 0, but the
                    // subtransaction still commits.
                    res = connUtil.NewTeeFittingT(connDucts, connXYZ, connNames, ref msg) == null ? 0 : 2;
                }
                else
                {
                    throw new Exception(MessageCatalog.StringTable.m3miotXHVd(6052));
                }
                doc.Regenerate();
                trans.Commit();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (trans != null && TransactionStatus.Committed != trans.GetStatus()) { trans.RollBack(); }
            }
            return res;
        }

        /// <summary> 竖向风道直连：生成与主风管同标高的过渡风管 并用弯头连接散风口的支管 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Mechanical.Duct GenerateMainRiserDuct(Mechanical.Duct duct, FamilyInstance terminal, bool beFlex)
        {
            Document doc = duct.Document;
            WelviVio.Revit.HYRotateFamilyInstance rotateUtil = new WelviVio.Revit.HYRotateFamilyInstance();
            WelviVio.Revit.HYPiping<Mechanical.Duct> ductPip = new WelviVio.Revit.HYPiping<Mechanical.Duct>(duct);
            Connector connector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
            // The terminal's own stub or flex branch is created first. The transition duct built
            // below is joined to it with an elbow.
            WelviVio.Revit.HYPiping<Mechanical.Duct> resDuct1 = new WelviVio.Revit.HYPiping<Mechanical.Duct>(this.GenerateNewDuct(duct, terminal, beFlex));
            XYZ connori = connector.Origin;
            XYZ ductStartLocation = ductPip.StartConnector.Origin;
            XYZ ductEndLocation = ductPip.EndConnector.Origin;

            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(ductStartLocation, ductEndLocation);
            line.MakeUnBound();
            XYZ mapper = line.GetProject(connori);
            // The transition runs level at the main axis height, from the axis projection to the
            // point straight above or below the terminal connector.
            XYZ location = new XYZ(connori.X, connori.Y, mapper.Z);
            Mechanical.Duct resDuct = WelviVio.Revit.BradaDor.NewDuct(ductPip.Piping, mapper, location);
            doc.Regenerate();
            rotateUtil.MovePiping(resDuct);
            this.AdjustDuctOffSet(connector, resDuct);
            WelviVio.Revit.HYPiping<Mechanical.Duct> resPiping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(resDuct);
            // Rotated a quarter turn when BeRotateDuct reports it is needed, so both ducts present
            // matching sides to the elbow.
            if (resDuct1.BeRotateDuct(resDuct))
            {
                resPiping.Rotate90();
            }
            this.SwarpTerminalFitting(resDuct1, resPiping, location, doc);
            doc.Regenerate();
            // Called again after the elbow is added.
            rotateUtil.MovePiping(resDuct);
            return resDuct;
        }
        #endregion
        #endregion

        /// <summary> 在一个子事务中生成软管与其末端的短风管 返回该风管 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Mechanical.Duct CreateFlexBranchDuct(Document doc, Connector supPip, WelviVio.Revit.HYPiping<Mechanical.Duct> availDuct)
        {
            Mechanical.Duct resDuct = null;

            // Has no catch: any exception rolls back the flex duct and the stub and then reaches
            // the caller.
            SubTransaction trans = new SubTransaction(doc);
            try
            {
                trans.Start();

                // 软管长度
                double length = WelviVio.Revit.UnitConvert.CovertToAPI((double)m_FlexLength, DisplayUnitType.DUT_MILLIMETERS);
                // The flex duct spans from the connector to one flex length out, and the stub from
                // one to two lengths out. With 50 mm that is 0.164 ft and 0.328 ft along BasisZ.
                XYZ flexEnd = supPip.Origin + supPip.CoordinateSystem.BasisZ * length;
                XYZ ductEnd = supPip.Origin + supPip.CoordinateSystem.BasisZ * length * 2;
                // Picks a flex duct type through BradaDor.GetContainNameElement, using the
                // connector's shape name as the match text.
                FlexDuctType flexDuctType = BradaDor.GetContainNameElement(HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_FlexDuctCurves),
                    WelviVio.Revit.BradaDor.GetConnectorSharpName(supPip)) as Mechanical.FlexDuctType;
                resDuct = BradaDor.NewDuct(availDuct.Piping, flexEnd, ductEnd);
                this.AdjustDuctOffSet(supPip, resDuct);
                Connector ductConnector = new WelviVio.Revit.HYPiping<Mechanical.Duct>(resDuct).GetCloseConnector(supPip.Origin, false);
                Mechanical.FlexDuct flexDuct = doc.Create.NewFlexDuct(supPip, ductConnector, flexDuctType);
                // Matches the flex connector sizes to the terminal after creation.
                this.CheckFlexStatus(supPip, flexDuct);
                doc.Regenerate();
                trans.Commit();
                return resDuct;
            }
            finally
            {
                TransactionStatus status = trans.GetStatus();
                if (TransactionStatus.Committed != status)
                { trans.RollBack(); }
            }
        }
        /// <summary> 使软管连接件的尺寸与散风口连接件一致 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckFlexStatus(Connector supConnector, Mechanical.FlexDuct flexMC)
        {
            List<Connector> supFlexConnectorAA = BradaDor.GetConnectorAll(flexMC);
            if (supFlexConnectorAA == null || supFlexConnectorAA.Count <= 0) { return; }
            // Nothing is resized when the flex duct's first connector shape differs from the
            // terminal's.
            if (supFlexConnectorAA[0].Shape != supConnector.Shape) { return; }
            foreach (Connector supFlexConnector in supFlexConnectorAA)
            {
                // Rectangular and oval connectors copy width and height, round ones copy the
                // radius. Every flex connector is set to the terminal's size.
                if (supConnector.Shape == ConnectorSharp.Rect || supConnector.Shape == ConnectorSharp.Oval)
                {
                    supFlexConnector.Width = supConnector.Width;
                    supFlexConnector.Height = supConnector.Height;
                }
                else if (supConnector.Shape == ConnectorSharp.Round)
                {
                    supFlexConnector.Radius = supConnector.Radius;
                }
            }
        }
        #region 矢量判断
        /// <summary> 是否垂直 垂直矢量的点乘等于0 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsPerpendicular(XYZ vector1, XYZ vector2)
        {
            if (vector1 == XYZ.Zero || vector2 == XYZ.Zero) { return false; }
            double value = vector1.DotProduct(vector2);
            // Uses an absolute band of ±1e-9 on the dot product, so the test is only meaningful
            // for unit vectors; callers pass normalized directions.
            return value > -1e-09 && value < 1e-09;
        }
        #endregion
        /// <summary> 生成与散风口相连的支管 支管在风管侧的端点按对齐方式上下偏移 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Mechanical.Duct GenerateNewDuct(Mechanical.Duct duct, FamilyInstance terminal, int alignType, bool beFlex)
        {
            Mechanical.Duct resDuct = null;
            if (terminal == null || duct == null) { return resDuct; }
            Document doc = duct.Document;
            WelviVio.Revit.HYRotateFamilyInstance rotateUtil = new WelviVio.Revit.HYRotateFamilyInstance();
            WelviVio.Revit.HYPiping<Mechanical.Duct> piping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(duct);
            Connector connector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
            double ductHeight = piping.GetHeightOrDiameter();
            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(piping.StartConnector.Origin, piping.EndConnector.Origin);
            line.MakeUnBound();
            XYZ mapper = line.GetProject(connector.Origin);
            XYZ location = new XYZ(mapper.X, mapper.Y, mapper.Z);
            if (alignType == AlignTop)
            {
                location = new XYZ(location.X, location.Y, location.Z + (ductHeight / 2));
            }
            if (alignType == AlignBottom)
            {
                location = new XYZ(location.X, location.Y, location.Z - (ductHeight / 2));
            }
            if (beFlex == true)
            {
                double length = WelviVio.Revit.UnitConvert.CovertToAPI((double)m_FlexLength, DisplayUnitType.DUT_MILLIMETERS);
                XYZ ductAA = connector.Origin + connector.CoordinateSystem.BasisZ * length;
                FlexDuctType flexDuctType = BradaDor.GetContainNameElement(HYElementFilter.GetElementByCategory(doc,
                    BuiltInCategory.OST_FlexDuctCurves), BradaDor.GetConnectorSharpName(connector)) as FlexDuctType;
                resDuct = BradaDor.NewDuct(duct, ductAA, location);
                this.AdjustDuctOffSet(connector, resDuct);
                Connector flexConnector = new WelviVio.Revit.HYPiping<Mechanical.Duct>(resDuct).GetCloseConnector(connector.Origin, false);
                FlexDuct flexDuct = doc.Create.NewFlexDuct(connector, flexConnector, flexDuctType);
                this.CheckFlexStatus(connector, flexDuct);
                doc.Regenerate();
                rotateUtil.MovePiping(resDuct);
            }
            else
            {
                resDuct = BradaDor.NewDuct(duct, location, connector.Origin);
                doc.Regenerate();
                this.AdjustDuctOffSet(connector, resDuct);
                rotateUtil.MovePiping(resDuct);
                WelviVio.Revit.HYPiping<Mechanical.Duct> wpup = new WelviVio.Revit.HYPiping<Mechanical.Duct>(resDuct);
                if (wpup.BeRotateDuct(terminal))
                {
                    wpup.Rotate90();
                }
                wpup.GetCloseConnector(connector.Origin, false).ConnectTo(connector);
                doc.Regenerate();
            }
            return resDuct;
        }

        /// <summary> 获取指定名称的风管管件族类型 项目中没有时从族库加载 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilySymbol GetElbowFamily(WelviVio.Revit.HYPiping<Mechanical.Duct> piping, Document doc, string familyName)
        {
            bool found = false;
            // Returns the first family type in the project whose family name matches exactly.
            List<Element> symbols = WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctFitting);
            FamilySymbol resSymbol = null;
            foreach (Element element in symbols)
            {
                if ((element as FamilySymbol).Family.Name == familyName)
                {
                    found = true;
                    resSymbol = element as FamilySymbol;
                    break;
                }
            }
            // 项目中没有则从族库加载
            if (!found)
            {
                Autodesk.Revit.DB.Family family = null;
                // The fallback path is built from the product family folder, the Revit version
                // folder, a catalog subfolder and a catalog file pattern with the family name. A
                // failed load returns null.
                String familyPath = System.IO.Path.Combine(WelviVio.LIB.Product.FamilyLocation, WelviVio.Revit.RevitVersion.Version,
                    MessageCatalog.StringTable.m3miotXHVd(7166), string.Format(MessageCatalog.StringTable.m3miotXHVd(7184), familyName));
                if (doc.LoadFamily(familyPath, out family))
                {
                    // Takes the first type of the loaded family.
                    foreach (FamilySymbol symbol in family.GetSymbols())
                    {
                        if (symbol != null)
                        {
                            resSymbol = symbol; break;
                        }
                    }
                }
            }
            return resSymbol;
        }
        /// <summary> 获取接头族类型 并设为风管布管配置的首选接头 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilySymbol GetTakeOffFamily(WelviVio.Revit.HYPiping<Mechanical.Duct> piping, Document doc, int elbowType)
        {
            bool found = false;
            List<Element> symbols = WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctFitting);
            FamilySymbol resSymbol = null;
            string fix = elbowType == 0 ? MessageCatalog.StringTable.m3miotXHVd(7010) : MessageCatalog.StringTable.m3miotXHVd(7224);

            foreach (Element element in symbols)
            {
                FamilySymbol symbol = element as FamilySymbol;
                if (symbol != null && symbol.Family.Name == fix)
                {
                    found = true;
                    resSymbol = element as FamilySymbol;
                    break;
                }
            }
            // 项目中没有则从族库加载
            if (!found)
            {
                Autodesk.Revit.DB.Family family = null;
                String fileName = fix + MessageCatalog.StringTable.m3miotXHVd(4164);
                String familyPath = System.IO.Path.Combine(WelviVio.LIB.Product.FamilyLocation, WelviVio.Revit.RevitVersion.Version,
                    MessageCatalog.StringTable.m3miotXHVd(7166), fileName);
                if (doc.LoadFamily(familyPath, out family))
                {
                    foreach (FamilySymbol symbol in family.GetSymbols())
                    {
                        if (symbol != null)
                        {
                            resSymbol = symbol; break;
                        }
                    }
                }
            }
            if (!piping.CheckFirstTakeOff(fix))
            {
                piping.ChangeFirstTakeOff(resSymbol);
            }
            return resSymbol;
        }

        #region 生成支主风管连接
        /// <summary> 用指定接头族连接两根风管 连接后恢复风管类型的接头配置 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Autodesk.Revit.DB.FamilyInstance ConnectDucts(IList<Mechanical.Duct> ducts, IList<XYZ> xyzs, FamilySymbol fs)
        {
            Autodesk.Revit.DB.FamilyInstance fiT = null;
            try
            {
                // Fewer than two ducts or points throws an ArgumentNullException. The catch below
                // turns it into the generic catalog exception.
                if (ducts.Count < 2 || xyzs.Count < 2)
                {
                    throw new System.ArgumentNullException(MessageCatalog.StringTable.m3miotXHVd(88), MessageCatalog.StringTable.m3miotXHVd(12));
                }
                Document doc = ducts[0].Document;
                WelviVio.Revit.HYPiping<Mechanical.Duct> pipAA = new WelviVio.Revit.HYPiping<Mechanical.Duct>(ducts[0], xyzs[0]);
                WelviVio.Revit.HYPiping<Mechanical.Duct> wpup = new WelviVio.Revit.HYPiping<Mechanical.Duct>(ducts[1], xyzs[1]);
                // Saves the duct type's rules in group 6 before switching the preferred takeoff to
                // fs. The saved rules are written back after the takeoff is placed.
                IList<RoutingPreferenceRule> takeOffRules = WelviVio.Revit.UnifiedModified.GetSegmentRuleFitting(ducts[0].DuctType, TakeOffRuleGroup);
                if (!pipAA.CheckFirstTakeOff(fs.FamilyName))
                {
                    pipAA.ChangeFirstTakeOff(fs);
                }
                if (!wpup.CheckFirstTakeOff(fs.FamilyName))
                {
                    wpup.ChangeFirstTakeOff(fs);
                }
                doc.Regenerate();
                // The intersection decides which duct hosts the takeoff: the one whose curve
                // contains the point. The other duct supplies the connector.
                XYZ intersection = pipAA.IntersectionPoint(wpup.Piping);
                if (intersection != null)
                {
                    Mechanical.Duct hostDuct = null;
                    Connector availConnector = null;
                    if (pipAA.IsPointOnPipingCurve(intersection))
                    {
                        hostDuct = pipAA.Piping;
                        availConnector = wpup.GetAppropriateConnector(intersection);
                    }
                    else if (wpup.IsPointOnPipingCurve(intersection))
                    {
                        hostDuct = wpup.Piping;
                        availConnector = pipAA.GetAppropriateConnector(intersection);
                    }
                    // The supplying connector must be free. Otherwise the catalog exception is
                    // thrown and passes through the catch unchanged.
                    if (hostDuct != null && availConnector != null && !availConnector.IsConnected)
                    {
                        fiT = doc.Create.NewTakeoffFitting(availConnector, hostDuct);
                    }
                    else { throw new Exception(MessageCatalog.StringTable.m3miotXHVd(114)); }
                }
                // Restores the saved rules only on this success path. If an exception escapes,
                // only the enclosing subtransaction's rollback can undo the switch.
                WelviVio.Revit.UnifiedModified.SetSegmentRuleFitting(ducts[0].DuctType, TakeOffRuleGroup, takeOffRules);
                return fiT;
            }
            catch (Exception ex)
            {
                // Exceptions other than the catalog one are replaced by a generic catalog
                // exception, so the original message and type are lost.
                if (!ex.Message.Contains(MessageCatalog.StringTable.m3miotXHVd(114)))
                { throw new Exception(MessageCatalog.StringTable.m3miotXHVd(12776)); }
                else
                {
                    throw;
                }
            }
        }
        /// <summary> 平移支管 使其轴线与主管轴线相交 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AdjustPosition(WelviVio.Revit.HYPiping<Mechanical.Duct> pip, Mechanical.Duct fip)
        {
            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(pip.StartConnector.Origin, pip.EndConnector.Origin);
            line.MakeUnBound();
            WelviVio.Revit.HYPiping<Mechanical.Duct> wpup = new WelviVio.Revit.HYPiping<Mechanical.Duct>(fip);
            XYZ fipOrigin = wpup.StartConnector.Origin;
            // The branch direction, pointing from its end to its start.
            XYZ fipmapper = wpup.StartConnector.Origin.Subtract(wpup.EndConnector.Origin).Normalize();
            XYZ ductAA = line.GetProject(fipOrigin);
            WelviVio.Revit.ObmeMex tempLine = new WelviVio.Revit.ObmeMex(ductAA, ductAA.Add(fipmapper));
            tempLine.MakeUnBound();
            // Moves the branch perpendicular to its own axis until that axis passes through the
            // main axis. Example: main along X at y = 0, z = 0; vertical branch from (2, 1, 5) to
            // (2, 1, 6). The projection is (2, 0, 0), and the move is (0, −1, 0).
            XYZ vector = tempLine.GetProject(fipOrigin).Subtract(fipOrigin);
            // A movement below 0.0001 ft is skipped, because the axes already meet.
            if (vector == null || vector.IsAlmostEqualTo(new XYZ(0, 0, 0), 0.0001)) { return; }
            new WelviVio.Revit.HYRotateFamilyInstance().MoveElement(vector, fip);
        }

        /// <summary> 调整分割后两段风管的顺序 靠近指定点的一段在前 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Mechanical.Duct> OrderSplitDucts(IList<Mechanical.Duct> mainDucts, XYZ globalPoint)
        {
            IList<Mechanical.Duct> resDucts = new List<Mechanical.Duct>();
            // Fewer than two pieces give an empty list. Callers index the result at 0 and 1 and
            // rely on Separate producing two pieces.
            if (mainDucts == null || mainDucts.Count < 2) { return resDucts; }
            WelviVio.Revit.HYPiping<Mechanical.Duct> firstPiping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(mainDucts[0]);
            WelviVio.Revit.HYPiping<Mechanical.Duct> secondPiping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(mainDucts[1]);
            WelviVio.Revit.ObmeMex firstLine = new WelviVio.Revit.ObmeMex(firstPiping.StartConnector.Origin, firstPiping.EndConnector.Origin);
            firstLine.MakeUnBound();
            WelviVio.Revit.ObmeMex secondLine = new WelviVio.Revit.ObmeMex(secondPiping.StartConnector.Origin, secondPiping.EndConnector.Origin);
            secondLine.MakeUnBound();
            XYZ firstProject = firstLine.GetProject(globalPoint);
            XYZ secondProject = secondLine.GetProject(globalPoint);
            // First tries which piece's line contains the point's projection. If neither line
            // does, the piece whose midpoint is nearer globalPoint comes first, and ties favour
            // the first piece.
            if (firstLine.IsPointOnLine(firstProject))
            {
                resDucts.Add(mainDucts[0]);
                resDucts.Add(mainDucts[1]);
            }
            else if (secondLine.IsPointOnLine(secondProject))
            {
                resDucts.Add(mainDucts[1]);
                resDucts.Add(mainDucts[0]);
            }
            // 按中点距离判断
            else
            {
                XYZ firstMiddle = (WelviVio.Revit.BradaDor.GetElementCurve(mainDucts[0], 0) + WelviVio.Revit.BradaDor.GetElementCurve(mainDucts[0], 1)) / 2;
                XYZ secondMiddle = (WelviVio.Revit.BradaDor.GetElementCurve(mainDucts[1], 0) + WelviVio.Revit.BradaDor.GetElementCurve(mainDucts[1], 1)) / 2;
                if (firstMiddle.DistanceTo(globalPoint) <= secondMiddle.DistanceTo(globalPoint))
                {
                    resDucts.Add(mainDucts[0]);
                    resDucts.Add(mainDucts[1]);
                }
                else
                {
                    resDucts.Add(mainDucts[1]);
                    resDucts.Add(mainDucts[0]);
                }
            }
            return resDucts;
        }
        /// <summary> 散风口左右方向竖直时 按风管方向旋转散风口 并绕散风口竖轴旋转管件 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RotateTerminalToView(FamilyInstance terminal, WelviVio.Revit.HYPiping<Mechanical.Duct> piping, Mechanical.Duct fitting, Document doc)
        {
            if (terminal.HandOrientation.Normalize().IsAlmostEqualTo(XYZ.BasisZ) || terminal.HandOrientation.Normalize().IsAlmostEqualTo(-XYZ.BasisZ))
            {
                LocationCurve locationCurve = piping.Piping.Location as LocationCurve;
                if (locationCurve != null && (locationCurve.Curve as Autodesk.Revit.DB.Line) != null)
                {
                    XYZ directionPipCable = (locationCurve.Curve as Autodesk.Revit.DB.Line).Direction;
                    WelviVio.Revit.HYRotateFamilyInstance rotateTool = new WelviVio.Revit.HYRotateFamilyInstance();
                    // 风管方向与当前视图右方向的夹角
                    double dotangle = doc.ActiveView.RightDirection.Normalize().AngleTo(directionPipCable);
                    dotangle = directionPipCable.AngleTo(doc.ActiveView.UpDirection) > Math.PI / 2 ? Math.PI - dotangle : dotangle;
                    rotateTool.RotateElem(doc, terminal, dotangle * 180 / Math.PI);

                    // 绕过散风口插入点的竖直轴旋转
                    IList<ElementId> needMoniterIDs = new List<ElementId>() { fitting.Id };
                    XYZ terminalPoint = (terminal.Location as LocationPoint).Point;
                    Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(terminalPoint, terminalPoint + Autodesk.Revit.DB.XYZ.BasisZ);
                    if (line != null)
                    {
                        ElementTransformUtils.RotateElements(doc, needMoniterIDs, line, Math.PI / 2 + dotangle);
                    }
                    doc.Regenerate();
                }
            }
        }

        /// <summary> 单个散风口生成支管 并用弯头与风管端点连接 成功返回1 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ConnectTerminalByElbow(Mechanical.Duct mainDuct, FamilyInstance terminal, int terminalConnType, int alignType)
        {
            int res = 0;
            SubTransaction trans = null;
            // Null inputs return before the subtransaction exists.
            if (mainDuct == null || terminal == null) { return res; }
            try
            {
                Document doc = mainDuct.Document;
                trans = new SubTransaction(doc);
                trans.Start();
                WelviVio.Revit.HYPiping<Mechanical.Duct> mainPiping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(mainDuct);
                WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(mainPiping.StartConnector.Origin, mainPiping.EndConnector.Origin);
                XYZ location = (terminal.Location as LocationPoint).Point;
                // 散风口插入点在风管上的投影点
                XYZ pro = line.GetProject(location);
                // A null projection returns 0 before Commit, so the empty subtransaction is rolled
                // back.
                if (pro == null) { return res; }
                bool beFlex = (terminalConnType == FlexConnectType ? true : false);
                HYDuctConnect ductConnectUtil = new HYDuctConnect();
                int connType = -1;
                bool beCovered = string.IsNullOrEmpty(ductConnectUtil.CheckTerminalBeCovered(mainDuct, terminal, ref connType, false));

                // Covered terminals with code 22 are aligned to the duct and covered risers are
                // moved onto its axis, before a direct branch is built in both cases.
                if (beCovered && (connType == 22 || connType == 33))
                {
                    Mechanical.Duct supDuct = null;
                    if (connType == 22)
                    {
                        // 横向支管连接 先调整散风口标高
                        this.AdjustTerminalLevel(mainDuct, terminal, alignType);
                        supDuct = this.GenerateNewDuct(mainDuct, terminal, beFlex);
                    }
                    // 竖向连接 先将散风口移到风管轴线处
                    else
                    {
                        this.MoveTerminalToDuctAxis(mainDuct, terminal);
                        supDuct = this.GenerateNewDuct(mainDuct, terminal, beFlex);
                    }
                    WelviVio.Revit.HYPiping<Mechanical.Duct> supPiping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(supDuct);
                    Connector mainClose = mainPiping.GetCloseConnector(pro, false);
                    Connector supClose = supPiping.GetCloseConnector(pro, false);
                    // An elbow is made only when the main duct end and the branch end nearest the
                    // projection are both free. Example: a terminal projecting beyond a free main
                    // end gets an elbow there; a connected end gives 0.
                    if (mainClose != null && supClose != null && mainClose.IsConnected == false && supClose.IsConnected == false)
                    {
                        res = doc.Create.NewElbowFitting(mainClose, supClose) == null ? 0 : 1;
                    }
                }
                else if (connType == 33)
                {
                    // 竖向风道 生成过渡风管后对齐标高
                    Mechanical.Duct supDuct = this.GenerateMainRiserDuct(mainDuct, terminal, beFlex);
                    this.UpdateDuctLoaction(mainDuct, supDuct, alignType);
                    WelviVio.Revit.HYPiping<Mechanical.Duct> supPiping = new WelviVio.Revit.HYPiping<Mechanical.Duct>(supDuct);
                    Connector mainClose = mainPiping.GetCloseConnector(pro, false);
                    Connector supClose = supPiping.GetCloseConnector(pro, false);
                    if (mainClose != null && supClose != null && mainClose.IsConnected == false && supClose.IsConnected == false)
                    {
                        res = doc.Create.NewElbowFitting(mainClose, supClose) == null ? 0 : 1;
                    }
                }
                trans.Commit();
            }
            catch (Exception)
            {
                res = 0;
            }
            finally
            {
                // The commit status decides whether the rollback runs, so an exception or an early
                // return undoes every element created in this call.
                TransactionStatus status = trans.GetStatus();
                if (TransactionStatus.Committed != status)
                { trans.RollBack(); }
            }
            return res;
        }
        #endregion
    }
}
