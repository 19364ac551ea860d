/*
 * Connects selected radiators to supply and return pipes in a Revit document. SelectElementSet
 * gathers and validates radiators and pipes, from the current selection or from a rectangle pick.
 * It then sorts the pipes into supply and return branches by their piping system type.
 * ConnectRadiatorSet must run after that: it checks whether the branches are risers and then sends
 * the work either to a single-radiator riser path or to a multi-radiator path, picked by the
 * connection style code 1, 2 or 3. In the double-pipe multi-radiator path, each radiator is routed
 * inside its own sub-transaction. After each radiator, the working supply and return pipes move to
 * the new segment furthest from a base point, so later radiators connect along the run. Failures
 * are reported through the shared Message value, and a radiator is committed only when Message is
 * empty after its routing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using WelviVio.Revit;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 散热器连接
    /// </summary>
    public partial class RadiatorConnHelper
    {
        /// <summary>
        /// 距离浮点数误差
        /// </summary>
        private readonly double Tolerance = 0.0001;

        /// <summary>
        /// Static, so any assignment is shared by every helper instance in the session.
        /// </summary>
        private static double ElbowFactor = 0;

        /// <summary>
        /// Starts empty in the constructor and is replaced with a fresh list for each radiator
        /// routed in ConnectRadiatorsToPipes.
        /// </summary>
        private List<Pipe> createdPipes;

        private IList<FamilyInstance> radiatorCache;

        private IList<Pipe> separatedPipes;

        /// <summary>
        /// Set by AssignSupplyReturnPipes from the selected pipes. It can be null when no pipe was
        /// selected.
        /// </summary>
        private Pipe supplyBranchPipe;

        /// <summary>
        /// Set only in the double-pipe branch of AssignSupplyReturnPipes. The single-pipe branch
        /// clears it to null.
        /// </summary>
        private Pipe returnBranchPipe;

        private Document document;

        private Selection selection;

        private FamilySymbol connectorSymbol;

        private FamilySymbol returnSymbol;

        private double inExtendLength;

        private double outExtendLength;

        private int connStyle;

        /// <summary>
        /// Written by ConnectRadiatorSet when the selected pipes do not fit the requested
        /// connection style, in place of connecting anything.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="sel">选择</param>
        public RadiatorConnHelper(Document doc, Selection sel)
        {
            // The list exists from construction, so code that adds to it needs no null check
            // before the first radiator is routed.
            createdPipes = new List<Pipe>();
            document = doc;
            selection = sel;
        }

        /// <summary>
        /// 选择元素集
        /// </summary>
        /// <returns></returns>
        public bool SelectElementSet()
        {
            // The value is overwritten to true after the loop, so a normal return always reports
            // success. A cancelled pick leaves this method through the exception raised by the
            // Revit pick call.
            bool success = false;
            string selTitle = "请框选散热器和需要连接的管道（支持批量拾取，请切换视图）！";
            List<Element> elemList = null;
            // Repeats until a validated set is obtained. A rejected preselection is cleared, so
            // the next pass falls through to the rectangle pick.
            while (true)
            {
                elemList = new List<Element>();
                // A non-empty preselection is used as-is, so the user is not prompted to pick when
                // elements were already selected before the command.
                if (Sel.GetElementIds().Count > 0)
                {
                    foreach (ElementId selId in Sel.GetElementIds())
                    {
                        elemList.Add(Doc.GetElementById(selId));
                    }
                    // ValidateSelection returns an empty or null string on success and a
                    // user-facing message otherwise. The result is kept in Message.
                    Message = ValidateSelection(elemList);
                    if (!string.IsNullOrEmpty(Message))
                    {
                        BelbeTec.Information(Message);
                        // Clearing here is what makes the next loop iteration reach the rectangle
                        // pick instead of re-checking the same invalid preselection.
                        Assist.RevitVersionFuncs.ClearSelection(Sel);
                        continue;
                    }
                    else
                    {
                        success = true;
                        break;
                    }
                }
                else
                {
                    // The filter limits the rectangle pick to radiators and pipes, so the
                    // validation only ever sees those element kinds.
                    HYRadiatorAndPipeFilter selFilter = new HYRadiatorAndPipeFilter();
                    elemList = Sel.PickElementsByRectangle(selFilter, selTitle).ToList();
                    Message = ValidateSelection(elemList);
                    if (string.IsNullOrEmpty(Message))
                    {
                        break;
                    }
                    else
                    {
                        BelbeTec.Information(Message);
                        Assist.RevitVersionFuncs.ClearSelection(Sel);
                    }
                }
            }
            success = true;
            // Branch pipes are assigned only after validation has passed, so
            // AssignSupplyReturnPipes works on an accepted pipe list.
            AssignSupplyReturnPipes();
            return success;
        }

        /// <summary>
        /// 条件匹配管道
        /// </summary>
        private void AssignSupplyReturnPipes()
        {
            // The double-pipe style with at least two pipes needs both branches. With one pipe, or
            // with another style, only the supply branch is chosen.
            if (ConnStyle == 1 && ListPipe.Count > 1)
            {
                supplyBranchPipe = null;
                returnBranchPipe = null;
                // Scans every pipe, so when several pipes share a system type the last one in list
                // order wins.
                foreach (Pipe item in ListPipe)
                {
                    if (GetPipeKind(item) == 1)
                    {
                        supplyBranchPipe = item;
                    }
                    if (GetPipeKind(item) == 2)
                    {
                        returnBranchPipe = item;
                    }
                }
                if (supplyBranchPipe != null)
                {
                    // ListPipe itself is modified here, so after this method it no longer holds
                    // the pipes taken as branches.
                    ListPipe.Remove(supplyBranchPipe);
                }
                if (returnBranchPipe != null)
                {
                    ListPipe.Remove(returnBranchPipe);
                }
                // Fallback for pipes whose system type is unknown. Example: [A supply, B unknown,
                // C unknown] gives supply A, ListPipe becomes [B, C], and return falls back to B.
                if (supplyBranchPipe == null && ListPipe.Count > 0)
                {
                    supplyBranchPipe = ListPipe[0];
                    ListPipe.Remove(supplyBranchPipe);
                }
                if (returnBranchPipe == null && ListPipe.Count > 0)
                {
                    // Unlike the supply fallback, the chosen return pipe is left in ListPipe.
                    returnBranchPipe = ListPipe[0];
                }

                if (returnBranchPipe != null && supplyBranchPipe == null)
                {
                    supplyBranchPipe = returnBranchPipe;
                }
            }
            else if (ListPipe.Count > 0)
            {
                supplyBranchPipe = null;
                returnBranchPipe = null;
                foreach (Pipe item in ListPipe)
                {
                    if (GetPipeKind(item) == 1)
                    {
                        supplyBranchPipe = item;
                    }
                }
                if (supplyBranchPipe == null)
                {
                    supplyBranchPipe = ListPipe[0];
                }
            }
        }

        /// <summary>
        /// 判断管道类型，1 供水 2 回水 0 未知
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <returns></returns>
        private int GetPipeKind(Pipe pipe)
        {
            int type = 0;
            // Reads the system type through the pipe's connector. Any type other than hydronic
            // supply or return maps to 0.
            Autodesk.Revit.DB.Plumbing.PipeSystemType pipeSysType = new HYPiping<Pipe>(pipe).GetConnectorPipingSystemType().pipeSystemType;
            if (pipeSysType == Autodesk.Revit.DB.Plumbing.PipeSystemType.SupplyHydronic)
            {
                type = 1;
            }
            else if (pipeSysType == Autodesk.Revit.DB.Plumbing.PipeSystemType.ReturnHydronic)
            {
                type = 2;
            }
            return type;
        }

        /// <summary>
        /// 获取指定管类型的接管口
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="pipeType"></param>
        /// <returns></returns>
        private Connector FindConnectorBySystem(FamilyInstance ele, int pipeType)
        {
            // Returns the last connector whose system type matches, or null when none matches. A
            // pipeType other than 1 or 2 always yields null.
            Connector connSupply = null;
            var arrConn = BradaDor.GetElementConnector(ele, Domain.DomainPiping);
            foreach (Connector c in arrConn)
            {
                //判断供水管
                if (pipeType == 1 && c.PipeSystemType == PipeSystemType.SupplyHydronic)
                {
                    connSupply = c;
                }
                //判断回水管
                if (pipeType == 2 && c.PipeSystemType == PipeSystemType.ReturnHydronic)
                {
                    connSupply = c;
                }
            }
            return connSupply;
        }

        /// <summary>
        /// 散热器有两个接口，判断散热器进出水方向
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="SupplyCon"></param>
        /// <param name="ReturnCon"></param>
        private void ResolveConnectors(FamilyInstance ele, ref Connector SupplyCon, ref Connector ReturnCon)
        {
            // Only the first two connectors in this list are ever compared below. Any further
            // connectors are ignored.
            List<Connector> Conns = BradaDor.GetElementConnector(ele, Domain.DomainPiping);
            if (Conns.Count < 2)
            {
                // With fewer than two piping connectors, or without the direction parameter, the
                // ref arguments are left exactly as the caller passed them.
                return;
            }
            //使用散热器方向的参数判断
            Parameter p = ele.GetParameter("散热器进出口方向");
            if (p == null) { return; }
            string value = p.AsString();
            XYZ d = null;
            // The parameter text decides the mapping. The first group takes the higher connector
            // as supply, the second group takes the lower one as supply, the third group reads a
            // direction vector, and any other text keeps list order.
            switch (value)
            {
                case "向左":
                case "左进右出":
                case "左回右供":
                case "左上回下供":
                case "上回下供左进右出":
                    SupplyCon = PickConnectorByHeight(Conns, 0);
                    ReturnCon = PickConnectorByHeight(Conns, 1);
                    break;
                case "向右":
                case "右进左出":
                case "右回左供":
                case "右上回下供":
                case "上回下供右进左出":
                    SupplyCon = PickConnectorByHeight(Conns, 1);
                    ReturnCon = PickConnectorByHeight(Conns, 0);
                    break;
                case "右上入下左出":
                case "上进左出":
                case "上进左出侧":
                case "上进右出":
                case "上进右出侧":
                case "上进前出侧":
                case "上进后出侧":
                case "下进左出":
                case "下进左出侧":
                case "下进右出":
                case "下进右出侧":
                case "下进前出侧":
                case "下进后出侧":
                case "左进上出":
                case "左进下出":
                case "左前进上出":
                case "左前进下出":
                case "左上进右出":
                case "左上进右出侧":
                case "左下进右出":
                case "左下进右出侧":
                case "右进上出":
                case "右进下出":
                case "右前进上出":
                case "右前进下出":
                case "右上进左出":
                case "右上进左出侧":
                case "右下进左出":
                case "右下进左出侧":
                    // For these values the layout is not decided by height. A second parameter
                    // holds a vector, and the connector order along that vector decides which
                    // connector is supply.
                    p = ele.GetParameter("散热器进出口方向向量");
                    if (p == null) { return; }
                    value = p.AsString();
                    d = ParsePoint(value);
                    SupplyCon = PickConnectorByDirection(Conns, d, 0);
                    ReturnCon = PickConnectorByDirection(Conns, d, 1);
                    break;
                default:
                    // Unrecognized or empty values fall back to connector list order, with the
                    // first connector as supply and the second as return.
                    SupplyCon = Conns[0];
                    ReturnCon = Conns[1];
                    break;
            }
        }

        /// <summary>
        /// 解析坐标字符串
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private XYZ ParsePoint(string text)
        {
            // Drops the first and last characters, taken as enclosing brackets, and splits the
            // rest on commas. Example: "(1,0,0)" gives XYZ(1, 0, 0). Conversion uses the current
            // culture, and malformed text throws.
            string[] parts = text.Substring(1, text.Length - 2).Split(new char[] { ',' });
            return new XYZ(Convert.ToDouble(parts[0]), Convert.ToDouble(parts[1]), Convert.ToDouble(parts[2]));
        }

        /// <summary>
        /// 按高度获取接管口，0 取较高者 1 取较低者
        /// </summary>
        /// <param name="Conns"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private Connector PickConnectorByHeight(List<Connector> Conns, int type = 0)
        {
            Connector c = null;
            // Only Conns[0] and Conns[1] are compared. Example: Z values 2.0 and 1.0 give Conns[0]
            // for type 0 and Conns[1] for type 1.
            XYZ o = Conns[0].Origin;
            XYZ y = Conns[1].Origin;
            if (type == 0)
            {
                // On equal heights, type 0 returns Conns[1] and type 1 returns Conns[0], so the
                // two calls still return different connectors.
                if (o.Z > y.Z)
                {
                    c = Conns[0];
                }
                else
                {
                    c = Conns[1];
                }
            }
            // Any type other than 0 or 1 returns null.
            if (type == 1)
            {
                if (o.Z > y.Z)
                {
                    c = Conns[1];
                }
                else
                {
                    c = Conns[0];
                }
            }
            return c;
        }

        /// <summary>
        /// 按方向获取接管口
        /// </summary>
        /// <param name="Conns"></param>
        /// <param name="dir"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private Connector PickConnectorByDirection(List<Connector> Conns, XYZ dir, int type = 0)
        {
            Connector c = null;
            XYZ o = Conns[0].Origin;
            // Unit vector from the first connector to the second. If dir matches it, the first
            // connector is taken as supply. A dir that is not unit length never matches, so the
            // second connector is taken as supply in that case.
            XYZ y = Conns[1].Origin.Subtract(o).Normalize();
            if (type == 0)
            {
                // The comparison is exact to 0.0001 per component, so a reversed or slightly
                // rotated vector counts as a mismatch and swaps the result.
                if (dir.IsAlmostEqualTo(y, 0.0001))
                {
                    c = Conns[0];
                }
                else
                {
                    c = Conns[1];
                }
            }
            if (type == 1)
            {
                if (dir.IsAlmostEqualTo(y, 0.0001))
                {
                    c = Conns[1];
                }
                else
                {
                    c = Conns[0];
                }
            }
            return c;
        }
        #region 构建散热器与管道的连接

        /// <summary>
        /// 连接选择的散热器到选择的管道上
        /// </summary>
        /// <returns></returns>
        public bool ConnectRadiatorSet(XYZ basePnt, ref int notConnNum)
        {
            // basePnt is only passed on to ConnRadiators. The riser path does not use it.
            bool success = true;
            //双管连接
            if (ConnStyle == 1)
            {
                // Style 1 requires both branches from AssignSupplyReturnPipes. The message is
                // stored in errorMessage, not in Message.
                if (SupplyPipe == null || ReturnPipe == null)
                {
                    success = false;
                    errorMessage = "双管连接需要选择2根供水管和回水管！";
                    return success;
                }
                // Both branches must be risers or both must be non-risers. A mixed pair is
                // rejected, not partly connected.
                if (BradaDor.isRiserPipe(SupplyPipe) && BradaDor.isRiserPipe(ReturnPipe) == true)
                {
                    success = ConnRiserRadiator();
                }
                else if (!BradaDor.isRiserPipe(SupplyPipe) && !BradaDor.isRiserPipe(ReturnPipe))
                {
                    success = ConnRadiators(basePnt, ref notConnNum);
                }
                else
                {
                    success = false;
                    errorMessage = "双管连接中，供水管和回水管必须同为立管或者均非立管！";
                }
            }
            else
            {
                // All other styles only need a supply branch. A non-riser supply goes to the
                // multi-radiator path, and a riser supply goes to the riser path.
                if (SupplyPipe == null)
                {
                    success = false;
                    errorMessage = "双管连接需要选择2根供水管和回水管！";
                    return success;
                }
                if (BradaDor.isRiserPipe(SupplyPipe))
                {
                    success = ConnRiserRadiator();
                }
                else if (!BradaDor.isRiserPipe(SupplyPipe))
                {
                    success = ConnRadiators(basePnt, ref notConnNum);
                }

            }
            return success;
        }

        /// <summary>
        /// 连接立管上的散热器
        /// </summary>
        /// <returns></returns>
        public bool ConnRiserRadiator()
        {
            bool success = true;
            // Only the first selected radiator is connected on a riser, whatever the number of
            // radiators selected.
            RadiatorConnParam param1 = CreateConnParam(ListRadiator[0]);
            if (param1.InConnector == null || param1.OutConnector == null)
            {
                // A radiator without both connectors aborts with an exception, where the
                // multi-radiator path would skip it.
                throw new Exception("所选部分散热器没有连接口，请选择符合规定的散热器！");
            }
            // A null result means no usable pipe assignment for the radiator. It returns false
            // without touching the model.
            RadiatorConnParam param2 = AssignPipeConnections(param1);
            if (param2 == null)
            {
                return false;
            }
            //双管连接
            if (ConnStyle == 1)
            {
                success = ApplyConnectionPattern(param2);
            }

            else if (ConnStyle == 2)
            {
                success = ReconnectPipesWithDelete(param2);
            }
            else if (ConnStyle == 3)
            {
                success = ReconnectPipes(param2);
            }
            return success;
        }

        /// <summary>
        /// 连接房间内多个散热器
        /// </summary>
        /// <returns></returns>
        public bool ConnRadiators(XYZ basePnt, ref int notConnNum)
        {
            bool success = true;
            // Counts radiators whose sub-transaction committed in the double-pipe routine. It is
            // used to derive the not-connected count.
            int j = 0;
            List<RadiatorConnParam> oldParamsList = CreateConnParams(ListRadiator);
            List<RadiatorConnParam> paramsList = new List<RadiatorConnParam>();
            // Radiators missing either connector are dropped here and reported later as skipped,
            // not treated as a fatal error.
            foreach (RadiatorConnParam item in oldParamsList)
            {
                if (item.InConnector != null && item.OutConnector != null)
                {
                    paramsList.Add(item);
                }
            }
            if (paramsList.Count < 1)
            {
                throw new Exception("所选部分散热器没有连接口，请选择符合规定的散热器！");
            }
            List<RadiatorConnParam> beSetParamsList = BuildConnParams(paramsList);
            if (beSetParamsList == null || beSetParamsList.Count < 1)
            {
                return false;
            }
            // May move basePnt through ref. The updated point is what the style routines and the
            // furthest-segment choice use.
            List<RadiatorConnParam> paramsList1 = PrepareRadiatorConnectors(beSetParamsList, ref basePnt);
            if (paramsList1 == null || paramsList1.Count < 1)
            {
                success = false;
                return success;
            }
            //双管连接
            if (ConnStyle == 1)
            {
                success = ConnectRadiatorsToPipes(paramsList1, basePnt, ref j);
            }
            else if (ConnStyle == 2)
            {
                success = RebuildConnections(paramsList1, basePnt);
            }
            else if (ConnStyle == 3)
            {
                success = ReconnectPipes(paramsList1, basePnt);
            }

            // Example: 5 radiators, 1 without connectors, 3 committed: notConnNum1 is 1 and
            // notConnNum becomes 5 - 3 = 2, counting the connector-less radiator too.
            int notConnNum1 = oldParamsList.Count - paramsList.Count;
            if (notConnNum1 > 0)
            {
                // success becomes false even though the other radiators may already be connected.
                success = false;
                BelbeTec.Information("选择的散热器部分无连接口，无法连接，共计：" + notConnNum1 + "个，  程序自动忽略。");
            }
            notConnNum = oldParamsList.Count - j;
            // Only the double-pipe routine counts commits, so for other styles the count is forced
            // to 0 rather than reporting every radiator as missed.
            if (ConnStyle != 1)
            {
                notConnNum = 0;
            }
            return success;
        }
        #endregion

        /// <summary>
        /// 获取基点
        /// </summary>
        /// <returns></returns>
        public XYZ GetBasePoint()
        {
            // Returns null when there is no supply branch. Callers must check this before passing
            // the point on.
            XYZ center = null;
            if (SupplyPipe == null)
            {
                return center;
            }
            HYPiping<Pipe> pipe = new HYPiping<Pipe>(SupplyPipe);
            XYZ c1 = pipe.StartConnector.Connector.Origin;
            XYZ c2 = pipe.EndConnector.Connector.Origin;
            XYZ cen = BradaDor.GetLoctaionPoint(ListRadiator[0]);
            // Picks the supply pipe end nearer to the first radiator's location point. On equal
            // distances the start end is chosen.
            center = c1.DistanceTo(cen) > c2.DistanceTo(cen) ? c2 : c1;
            return center;
        }

        /// <summary>
        /// 判断接管口与管道的关系，平行或垂直返回真，否则返回假
        /// </summary>
        /// <param name="c"></param>
        /// <param name="pipe"></param>
        /// <returns></returns>
        private bool IsConnectorAlignedWithPipe(Connector c, Pipe pipe)
        {
            //获取连接口的起始点和终点
            XYZ s = c.Origin;
            // Builds a unit-length segment along the connector's facing axis, BasisZ, so only its
            // direction matters for the tests below.
            XYZ e = s.Add(c.CoordinateSystem.BasisZ);
            ObmeMex line1 = new ObmeMex(s, e);

            //获取管道的起始点和终点
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            ObmeMex line2 = new ObmeMex(hyPipe.StartConnector.Origin, hyPipe.EndConnector.Origin);

            //若两条线不平行且不垂直则返回假
            if (!line2.IsParallel(line1.Line, 0.0001) && !line2.IsVertical(line1.Line))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 双管连接所有散热器
        /// </summary>
        /// <param name="paramsList"></param>
        /// <returns></returns>
        private bool ConnectRadiatorsToPipes(List<RadiatorConnParam> paramsList, XYZ basePnt, ref int i)
        {
            // Must run inside an open Revit transaction, since every radiator is wrapped in a
            // SubTransaction on the pipe's document.
            bool success = true;
            SubTransaction subTran = null;
            try
            {
                // These start as the selected branches and are replaced after each successful
                // radiator, so each later radiator connects to the segment left after the earlier
                // splits.
                Pipe pipeSupply = SupplyPipe;
                Pipe pipeReturn = ReturnPipe;
                foreach (RadiatorConnParam item in paramsList)
                {
                    //若供水接管口或回水接管口与管道平行或垂直则执行下列判断
                    if (IsConnectorAlignedWithPipe(item.InConnector, pipeSupply) || IsConnectorAlignedWithPipe(item.OutConnector, pipeReturn))
                    {
                        // Proceeds if either connector is not perpendicular to its pipe, or if
                        // both connectors face their pipes. Perpendicular connectors that do not
                        // both face their pipes are skipped.
                        if (!IsPipeVerticalToConnector(item.InConnector, pipeSupply) || !IsPipeVerticalToConnector(item.OutConnector, pipeReturn) || (IsConnectorFacingPipe(item.InConnector, pipeSupply) && IsConnectorFacingPipe(item.OutConnector, pipeReturn)))
                        {
                            // One sub-transaction per radiator, so a failure rolls back only that
                            // radiator and keeps earlier committed radiators.
                            subTran = new SubTransaction(pipeSupply.Document);
                            subTran.Start();
                            // The pattern decides which routing helper each side uses and which
                            // side is routed first. The routing helpers get 2 with the supply pipe
                            // and 1 with the return pipe.
                            ConnectionPattern pipePosit = DetermineRouteCase(item, pipeSupply, pipeReturn);
                            IList<Pipe> pipeListNew1 = new List<Pipe>();
                            IList<Pipe> pipeListNew2 = new List<Pipe>();
                            // Reset per radiator so that pipes created for one radiator are not
                            // carried into the next.
                            createdPipes = new List<Pipe>();
                            switch (pipePosit)
                            {
                                case ConnectionPattern.LeftPipe:
                                    pipeListNew1 = RoutePipesForSide(item, pipeSupply, 2);
                                    // Each second routing step runs only if the first left Message
                                    // empty. The working pipes are replaced only when both sides
                                    // succeeded.
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        pipeListNew2 = RoutePipesForSide(item, pipeReturn, 1);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            // After routing, the working pipe becomes the new
                                            // segment furthest from basePnt, which is taken as the
                                            // continuation of the run for the next radiator.
                                            pipeSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            // Regenerating refreshes the new pipes' geometry
                                            // before the next radiator's alignment and facing
                                            // checks read their connectors.
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.LeftTopPipe:
                                    // The supply routing here also receives the return pipe, while
                                    // the return side is routed on its own afterward.
                                    pipeListNew1 = RouteBridgedPipes(item, pipeSupply, 2, pipeReturn);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        pipeListNew2 = RoutePipesForSide(item, pipeReturn, 1);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.LeftBotPipe:
                                    pipeListNew1 = RouteElbowPipes(item, pipeSupply, 2, pipeReturn);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        pipeListNew2 = RoutePipesForSide(item, pipeReturn, 1);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.RightPipe:
                                    // Here the return side is routed first, using the supply pipe
                                    // as a reference, and then the supply side is routed alone.
                                    pipeListNew2 = RouteBridgedPipes(item, pipeReturn, 1, pipeSupply);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        pipeListNew1 = RoutePipesForSide(item, pipeSupply, 2);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            pipeSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.RightTopPipe:
                                    pipeListNew2 = RouteElbowPipes(item, pipeReturn, 1, pipeSupply);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        pipeListNew1 = RoutePipesForSide(item, pipeSupply, 2);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            pipeSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.RightBotPipe:
                                    pipeListNew1 = RouteDoubleElbowPipes(item, pipeSupply, 2, pipeReturn);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        pipeListNew2 = RoutePipesForSide(item, pipeReturn, 1);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.LeftTopRightPipe:
                                    pipeListNew2 = RouteDoubleElbowPipes(item, pipeReturn, 1, pipeSupply);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        pipeListNew1 = RoutePipesForSide(item, pipeSupply, 2);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            pipeSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.LeftTopRightBotPipe:
                                    // The return side is routed first, and its furthest new
                                    // segment, not the original return pipe, is passed to the
                                    // supply routing as the reference, since the original may have
                                    // been split.
                                    pipeListNew2 = RoutePipesForSide(item, pipeReturn, 1);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        // Kept in a local and assigned to pipeReturn only after
                                        // the supply side also succeeds, so a failure leaves the
                                        // working pipes as they were.
                                        Pipe nearReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                        pipeListNew1 = RouteSingleElbowPipes(item, pipeSupply, 2, nearReturn);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeReturn = nearReturn;
                                            pipeSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.LeftBotRightPipe:
                                    pipeListNew1 = RoutePipesForSide(item, pipeSupply, 2);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        // Same two-step pattern with the sides swapped: the supply
                                        // segment produced first becomes the reference for routing
                                        // the return side.
                                        Pipe nearSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                        pipeListNew2 = RouteSingleElbowPipes(item, pipeReturn, 1, nearSupply);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeSupply = nearSupply;
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.LeftBotRightTopPipe:
                                    pipeListNew1 = RouteSingleElbowPipes(item, pipeSupply, 2, pipeReturn);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        Pipe nearSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                        pipeListNew2 = RouteSingleElbowPipes(item, pipeReturn, 1, nearSupply);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeSupply = nearSupply;
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.LeftRightPipe:
                                    // Both sides use the double-elbow routine. The second call
                                    // references the supply segment just produced rather than the
                                    // pre-split supply pipe.
                                    pipeListNew1 = RouteDoubleElbowPipes(item, pipeSupply, 2, pipeReturn);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        Pipe nearSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                        pipeListNew2 = RouteDoubleElbowPipes(item, pipeReturn, 1, nearSupply);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeSupply = nearSupply;
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.RightLeftPipe:
                                    pipeListNew1 = RouteDoubleElbowPipes(item, pipeSupply, 2, pipeReturn);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        Pipe nearSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                        pipeListNew2 = RouteElbowPipes(item, pipeReturn, 1, nearSupply);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeSupply = nearSupply;
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.RightTopLeftPipe:
                                    // The return side is routed first, and its resulting segment
                                    // is the reference for the elbow routing on the supply side.
                                    pipeListNew2 = RouteDoubleElbowPipes(item, pipeReturn, 1, pipeSupply);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        Pipe nearReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                        pipeListNew1 = RouteElbowPipes(item, pipeSupply, 2, nearReturn);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeReturn = nearReturn;
                                            pipeSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.RgihtTopLeftPipe:
                                    // Supply uses the single-elbow routine and return uses the
                                    // elbow routine, referencing the new supply segment.
                                    pipeListNew1 = RouteSingleElbowPipes(item, pipeSupply, 2, pipeReturn);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        Pipe nearSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                        pipeListNew2 = RouteElbowPipes(item, pipeReturn, 1, nearSupply);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeSupply = nearSupply;
                                            pipeReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.RightBotLeftPipe:
                                    // The return side is routed first with the single-elbow
                                    // routine, and its furthest segment then guides the supply
                                    // routing.
                                    pipeListNew2 = RouteSingleElbowPipes(item, pipeReturn, 1, pipeSupply);
                                    if (string.IsNullOrEmpty(Message))
                                    {
                                        Pipe nearReturn = FindFurthestPipe(pipeListNew2, basePnt);
                                        pipeListNew1 = RouteElbowPipes(item, pipeSupply, 2, nearReturn);
                                        if (string.IsNullOrEmpty(Message))
                                        {
                                            pipeReturn = nearReturn;
                                            pipeSupply = FindFurthestPipe(pipeListNew1, basePnt);
                                            Doc.Regenerate();
                                        }
                                    }
                                    break;
                                case ConnectionPattern.LeftLeftPipes:
                                    // No routing is attempted. Setting Message forces this
                                    // radiator's sub-transaction to roll back below.
                                    Message = "连接失败，该散热器的连接口位置没有相对应的管道，无法连接！";
                                    break;
                            }
                            // Runs after every pattern, including failed ones, before the commit
                            // decision. Its changes are committed or rolled back with the
                            // radiator's routing.
                            ConnectToCollidingPipe(item);
                            // Message is the only success signal from the routing helpers. An
                            // empty value commits the radiator and counts it in i.
                            if (string.IsNullOrEmpty(Message))
                            {
                                subTran.Commit();
                                i++;
                            }
                            else
                            {
                                subTran.RollBack();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop, so later radiators are not attempted. Radiators
                // committed earlier stay in the enclosing transaction.
                if (subTran != null)
                {
                    // Rolls back only a sub-transaction still open, since one already committed or
                    // rolled back for an earlier radiator cannot be rolled back again.
                    if (subTran.GetStatus() == TransactionStatus.Started)
                    {
                        subTran.RollBack();
                    }
                    subTran.Dispose();
                }
                success = false;
                // The exception text replaces any routing message, so callers see the failure
                // cause through Message together with a false result.
                Message = e.Message;
            }
            return success;
        }
    }
}
