/*
 * Lays out hydronic supply, return and sanitary pipe runs beside a picked chain of curve elements
 * in a Revit document, then connects a set of coil fan units to those runs. SelectElementSet must
 * run first: it gathers the units by rectangle pick and turns one picked curve into a chain of
 * CurveElementNode objects rooted at _cenRoot. CreatConnCoilPipes then matches each unit to one
 * node, offsets the node chain sideways into one line run per system, draws level pipes along each
 * run joined by elbows, and stores the pipes and the node-to-unit table in fields.
 * ConnCoilsAndPipes reads those fields and, node by node, hands the matching pipe segments and
 * units to SoldeDex for the final connections. Lengths, distances, diameters, type ids, fitting
 * symbols and flex settings come from public properties the caller sets before these calls.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using WelviVio.LIB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC
{
    /// <summary>
    /// One instance carries state across calls: the picked units and chain from selection, then the
    /// built pipes and node table used by the connection step.
    /// </summary>
    public class CoilFanConnHelper
    {
        private Document doc;
        private Selection sel;
        /// <summary>
        /// Filled in SelectElementSet with each picked element cast by as, so entries follow pick
        /// order; the first entry alone decides which runs CreatConnCoilPipes draws.
        /// </summary>
        private IList<FamilyInstance> CoilFans;
        private List<FamilySymbol> _FSymbols;
        private double _SupplyLength;
        private double _ReturnLength;
        private double _SanitaryLength;
        private CoilTrackConn _CoilConnSet;
        private HYConnSetId _ConnectorSetId;
        /// <summary>
        /// Head of the node chain that every recursive helper walks through Next; chain order fixes
        /// the order of offset lines, pipes and _ctFamilys entries.
        /// </summary>
        private CurveElementNode _cenRoot;
        /// <summary>
        /// One entry per chain node, in chain order and including nodes with no units, so index i
        /// lines up with pipe i in each pipe list.
        /// </summary>
        private List<CurveToFamilyInstances> _ctFamilys;
        /// <summary>
        /// Each list holds one pipe per chain segment when built; it stays null when the first unit
        /// has no connector of that system.
        /// </summary>
        private List<Pipe> _SupplyPipes;
        private List<Pipe> _ReturnPipes;
        private List<Pipe> _SanitaryPipes;
        private bool _BFlex;
        private double _FlexLength;

        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CoilFanConnHelper(Document doc, Selection sel)
        {
            this.Doc = doc;
            this.Sel = sel;
        }
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SelectElementSet()
        {//选择空调机组与回路
            // Keeps asking for a rectangle pick until CoilFanSelectionFilter lets at least one
            // element through.
            IList<Element> eles = Sel.PickElementsByRectangle(new CoilFanSelectionFilter(), "选择盘管机组");
            while (eles == null || eles.Count < 1)
            {
                eles = Sel.PickElementsByRectangle(new CoilFanSelectionFilter(), "选择盘管机组");
            }
            CoilFans = new List<FamilyInstance>();
            foreach (Element ele in eles)
            {
                CoilFans.Add(ele as FamilyInstance);
            }
            Reference curre = Sel.PickObject(ObjectType.Element, new HYCurveLineFilter(), "选择管道");
            // Repeats the single pick while it returns null.
            while (curre == null)
            {
                curre = Sel.PickObject(ObjectType.Element, new HYCurveLineFilter(), "选择管道");
            }
            // The curve element, the clicked point and a fixed tolerance go to SearchCurve; its
            // list root, after AnalysisCurveNode rewrites it, becomes _cenRoot for all later
            // steps.
            SearchCurve sc = new SearchCurve((doc.GetElement(curre) as CurveElement), curre.GlobalPoint, 0.03280839895013123);
            sc.DoSearch();
            _cenRoot = sc.GetListRoot();
            _cenRoot = _cenRoot.AnalysisCurveNode(_cenRoot);
        }

        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CreatConnCoilPipes()
        {//创建机组与回路的连接管道
            bool bres = true;
            // Gives each unit the list of every node on which all three of its connector test
            // points check out.
            List<FamilyInstanceToCurves> fic_list = NewFamilyInstanceToCurves();
            if (fic_list == null || fic_list.Count < 1)
            {
                throw new Exception("未找到机组要连接的回路节点");
            }
            // Cuts each unit down to one node and drops units that matched none, so this second
            // check catches the case where no unit matched any node.
            fic_list = RedoFamilyInstanceToCurves(fic_list);
            if (fic_list == null || fic_list.Count < 1)
            {
                throw new Exception("未找到机组要连接的回路节点");
            }
            // CommTrackAndFan fills ctList with one entry per node in chain order;
            // CreatFanDivVector then derives the offset direction from the first entry that has
            // units.
            List<CurveToFamilyInstances> ctList = new List<CurveToFamilyInstances>();
            //将盘管机组与回路对应
            CommTrackAndFan(fic_list, _cenRoot, ref ctList);
            //创建机组的垂直向量
            XYZ offsetDirection = CreatFanDivVector(ctList) * -1;
            //获取回路线
            List<ObmeMex> l_list = null;
            // Collects one PointIn-to-PointOut line per node, following the same chain order as
            // ctList.
            GetCurveLine(_cenRoot, ref l_list);
            //1、平移指定距离
            List<ObmeMex> supplyLines = CreatMoveLine(l_list, CoilConnSet.SupplyDistance / 304.8, offsetDirection);
            // Each run is offset from the previous run, not from the loop, and distances are
            // divided by 304.8 to turn millimetres into feet; with 300 and 200 mm the supply run
            // sits 0.984 ft from the loop and the return run about 1.64 ft.
            List<ObmeMex> returnLines = CreatMoveLine(supplyLines, CoilConnSet.ReturnDistance / 304.8, offsetDirection);
            List<ObmeMex> sanitaryLines = CreatMoveLine(returnLines, CoilConnSet.SanitaryDistance / 304.8, offsetDirection);
            // Only the first unit's piping connectors decide which runs are drawn: supply triggers
            // the supply run, return the return run, and any other system the sanitary run.
            var elecs = BradaDor.GetElementConnector(CoilFans[0], Domain.DomainPiping);
            
            List<Pipe> spipes = null;
            List<Pipe> rpipes = null;
            List<Pipe> sapipes = null;
            // A SubTransaction needs an open Transaction on Doc; any exception while drawing rolls
            // back every pipe and elbow made here and makes the method return false.
            SubTransaction st = new SubTransaction(Doc);
            try
            {
                st.Start();
                foreach (Connector ele in elecs)
                {
                    switch (ele.PipeSystemType)
                    {
                        case PipeSystemType.SupplyHydronic:
                            spipes = CreatGujardConnPipe(supplyLines, 1);
                            break;
                        case PipeSystemType.ReturnHydronic:
                            rpipes = CreatGujardConnPipe(returnLines, 2);
                            break;
                        default:
                            sapipes = CreatGujardConnPipe(sanitaryLines, 3);
                            break;
                    }
                }
                // The fields are assigned inside the try, so a failure before this point leaves
                // the previous results in place.
                this._ctFamilys = ctList;
                this._SupplyPipes = spipes;
                this._ReturnPipes = rpipes;
                this._SanitaryPipes = sapipes;

                st.Commit();
            }
            catch (Exception)
            {
                bres = false;
                st.RollBack();
            }
            return bres;
        }
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ConnCoilsAndPipes()
        {//创建机组与回路的连接管道
            bool bres = true;

            // Needs CreatConnCoilPipes to have run: index i pairs node i's units with the pipes
            // drawn from node i's segment, because both lists follow chain order.
            for (int i = 0; i < _ctFamilys.Count; i++)
            {
                CurveToFamilyInstances ctf = _ctFamilys[i];

                List<FamilyInstance> fic_list = ctf.FamilyInstances;
                if (fic_list != null && fic_list.Count > 0)
                {
                    IList<Pipe> pipes = new List<Pipe>();
                    // A run that was never drawn is null and simply left out, so units may get
                    // fewer than three pipes.
                    if (SupplyPipes != null && SupplyPipes.Count > 0)
                    {
                        pipes.Add(SupplyPipes[i]);
                    }
                    if (ReturnPipes != null && ReturnPipes.Count > 0)
                    {
                        pipes.Add(ReturnPipes[i]);
                    }
                    if (SanitaryPipes != null && SanitaryPipes.Count > 0)
                    {
                        pipes.Add(SanitaryPipes[i]);
                    }
                    HYRotateFamilyInstance hYRotate = new HYRotateFamilyInstance();
                    if (pipes.Count > 0)
                    {
                        // bres is overwritten on each call, so the returned value reflects only
                        // the last node that had both units and pipes; the node's PointIn is
                        // passed as the reference point.
                        bres = DoConnect(pipes,fic_list, ctf.CurveNode.PointIn);
                    }
                }
            }
            return bres;
        }
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool DoConnect(IList<Pipe> pipes, IList<FamilyInstance> fin, XYZ vstart)
        {
            // Returns false without touching the model when no units are given; otherwise the
            // result of the SoldeDex call is returned after a regenerate.
            bool bres = true;
            SoldeDex hyConn = new SoldeDex();
            if (fin == null || fin.Count < 1)
            {
                return false;
            }
            if (fin.Count == 1)
            {
                // Passes the pipe list by ref, so the SoldeDex call may replace it, along with the
                // fitting symbols and the flex settings.
                bres = hyConn.BeathchConnPipeEquipment(ref pipes, fin.ToList<Element>(), 1, vstart, FSymbols, BFlex, FlexLength);
            }
            else
            {
                bres = hyConn.BeathchConnPipeEquipment(ref pipes, fin.ToList<Element>(), 1, vstart, FSymbols, BFlex, FlexLength);
            }
            Doc.Regenerate();
            return bres;
        }
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<Pipe> CreatGujardConnPipe(List<ObmeMex> lines, int pType)
        {
            // Returns null, not an empty list, when there is nothing to draw.
            if (lines == null || lines.Count < 1)
            {
                return null;
            }
            List<Pipe> pipes = new List<Pipe>();
            PipingSystemType curSys = null;
            PipeType pipeType = null;
            double diameter = 0;
            double elevation = 0;
            // Every pipe of the run is placed on the active view's GenLevel.
            Level bLevel = doc.ActiveView.GenLevel;
            // Types 1, 2 and 3 select supply, return and sanitary settings; any other value leaves
            // system and type null and elevation 0.
            switch (pType)
            {
                case 1:
                    curSys = doc.GetElementById(ConnectorSetId.SupplySysId) as PipingSystemType;
                    pipeType = doc.GetElementById(ConnectorSetId.SupplyPipeTypeId) as PipeType;
                    diameter = CoilConnSet.SupplyDiameter;
                    // Offsets are scaled by 1000 and divided by 304.8, i.e. metres turned into
                    // feet above the level's ProjectElevation; an offset of 2.8 gives 2800 / 304.8
                    // ≈ 9.19 ft.
                    elevation = bLevel.ProjectElevation + CoilConnSet.SupplyOffset * 1000.0 / 304.8;
                    break;
                case 2:
                    curSys = doc.GetElementById(ConnectorSetId.ReturnSysId) as PipingSystemType;
                    pipeType = doc.GetElementById(ConnectorSetId.ReturnPipeTypeId) as PipeType;
                    diameter = CoilConnSet.ReturnDiameter;
                    elevation = bLevel.ProjectElevation + CoilConnSet.ReturnOffset * 1000.0 / 304.8;
                    break;
                case 3:
                    curSys = doc.GetElementById(ConnectorSetId.SanitarySysId) as PipingSystemType;
                    pipeType = doc.GetElementById(ConnectorSetId.SanitaryPipeTypeId) as PipeType;
                    diameter = CoilConnSet.SanitaryDiameter;
                    elevation = bLevel.ProjectElevation + CoilConnSet.SanitaryOffset * 1000.0 / 304.8;
                    break;
            }
            foreach (ObmeMex line in lines)
            {
                XYZ startP = line.StartPoint;
                XYZ endP = line.EndPoint;
                // Z is replaced so each pipe is level at the run elevation whatever the heights of
                // the offset points.
                startP = new XYZ(startP.X, startP.Y, elevation);
                endP = new XYZ(endP.X, endP.Y, elevation);
                Pipe hypipe = Doc.CreatHYPipe(curSys, pipeType, bLevel, startP, endP, diameter);
                Doc.Regenerate();
                pipes.Add(hypipe);
            }
            SoldeDex hyConn = new SoldeDex();
            // Neighbouring pipes share an end point from CreatMoveLinesPoint, so each pair gets
            // one elbow: N pipes get N-1 elbows, and a single pipe gets none.
            if (pipes.Count > 1)
            {
                for (int i = 0; i < pipes.Count - 1; i++)
                {
                    Pipe p1 = pipes[i];
                    Pipe p2 = pipes[i + 1];
                    IList<Pipe> plist = new List<Pipe>();
                    plist.Add(p1);
                    plist.Add(p2);
                    hyConn.NewElbowFitting(plist, true);
                    Doc.Regenerate();
                }
            }
            return pipes;
        }
        //创建垂直向量
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private XYZ CreatFanDivVector(List<CurveToFamilyInstances> ctList)
        {
            // Uses only the first entry that has units and the supply connector of that entry's
            // first unit; when no entry has units the result is null.
            XYZ vnew = null;
            foreach (CurveToFamilyInstances item in ctList)
            {
                if (item.FamilyInstances != null && item.FamilyInstances.Count > 0)
                {
                    Connector elec = GetSupplyCon(item.FamilyInstances[0], 1);

                    // The supply test point lies SupplyLength along the connector's BasisZ from
                    // its origin.
                    XYZ fvec = elec.Origin.Add(elec.CoordinateSystem.BasisZ * SupplyLength);
                    CurveElementNode cen = item.CurveNode;
                    ObmeMex uLine = new ObmeMex(cen.PointIn, cen.PointOut);
                    XYZ prf = uLine.GetProject(fvec);
                    // Moving the point to the projection's height makes unitDirection the
                    // horizontal unit vector from the node line toward the unit.
                    fvec = new XYZ(fvec.X, fvec.Y, prf.Z);
                    XYZ unitDirection = fvec.Subtract(prf).Normalize();
                    // Example: PointIn (10,0,0), PointOut (0,0,0), unit on +Y gives
                    // (1,0,0)×(0,1,0) = (0,0,1), so vnew is (0,0,-1); the caller negates it back
                    // to (0,0,1), and MoveCurveLine crosses the segment direction (-1,0,0) with it
                    // to get (0,1,0), moving the runs toward the unit.
                    vnew = (cen.PointIn.Subtract(cen.PointOut).Normalize().CrossProduct(unitDirection)).Normalize();
                    vnew *= -1;
                    break;
                }
            }
            return vnew;
        }
        /// <summary>
        /// 获取回路线
        /// </summary>
        /// <param name="cenChild"></param>
        /// <param name="hLines"></param>
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetCurveLine(CurveElementNode cenChild, ref List<ObmeMex> hLines)
        {
            // Appends one line per node and recurses through Next; the list is created on first
            // use, so a null root leaves hLines null.
            if (cenChild == null)
            {
                return;
            }
            if (hLines == null)
            {
                hLines = new List<ObmeMex>();
            }
            hLines.Add(new ObmeMex(cenChild.PointIn, cenChild.PointOut));
            if (cenChild.Next != null)
            {
                GetCurveLine(cenChild.Next, ref hLines);
            }
        }
        /// <summary>
        /// 创建平移线
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="dis"></param>
        /// <param name="vVec"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<ObmeMex> CreatMoveLine(List<ObmeMex> lines, double dis, XYZ vVec)
        {
            // N offset lines yield N+1 corner points and so N segments, keeping one segment per
            // node; fewer than two points gives an empty list.
            List<ObmeMex> hLines = new List<ObmeMex>();
            IList<ObmeMex> movedLines = MoveCurvesLines(lines, dis, vVec);
            IList<XYZ> lPoints = CreatMoveLinesPoint(movedLines, lines);

            if (lPoints != null && lPoints.Count >= 2)
            {
                for (int i = 0; i < lPoints.Count - 1; i++)
                {
                    hLines.Add(new ObmeMex(lPoints[i], lPoints[i + 1]));
                }
            }
            return hLines;
        }
        /// <summary>
        /// 进行平移
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="dis"></param>
        /// <param name="vVec"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IList<ObmeMex> MoveCurvesLines(List<ObmeMex> lines, double dis, XYZ vVec)
        {
            IList<ObmeMex> _lines = new List<ObmeMex>();
            // Each line is shifted on its own, so neighbouring segments no longer meet and corners
            // are rebuilt by CreatMoveLinesPoint.
            if (lines.Count < 1)
            {
                return _lines;
            }
            foreach (ObmeMex item in lines)
            {
                _lines.Add(MoveCurveLine(item, dis, vVec));
            }
            return _lines;
        }
        /// <summary>
        /// 线条求交获取顶点
        /// </summary>
        /// <param name="movedLines"></param>
        /// <param name="originalLines"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IList<XYZ> CreatMoveLinesPoint(IList<ObmeMex> movedLines, IList<ObmeMex> originalLines)
        {
            IList<XYZ> lPoints = new List<XYZ>();
            if (movedLines == null || movedLines.Count < 1)
            {
                return lPoints;
            }

            XYZ pIntersection = null;
            // For a single line the ends are the original ends projected onto the unbounded offset
            // line, so the run spans the same stretch as the loop segment.
            if (movedLines.Count == 1)
            {
                ObmeMex segmentLine = new ObmeMex(movedLines[0].StartPoint, movedLines[0].EndPoint);
                segmentLine.MakeUnBound();
                pIntersection = segmentLine.GetProject(originalLines[0].StartPoint);
                lPoints.Add(pIntersection);
                pIntersection = segmentLine.GetProject(originalLines[0].EndPoint);
                lPoints.Add(pIntersection);
            }
            else
            {
                // First point plus one intersection per neighbouring pair plus last point gives
                // Count+1 points.
                double dindex = movedLines.Count;
                for (int i = 0; i + 1 < dindex; i++)
                {
                    ObmeMex segmentLine = new ObmeMex(movedLines[i].StartPoint, movedLines[i].EndPoint);
                    ObmeMex nextLine = new ObmeMex(movedLines[i + 1].StartPoint, movedLines[i + 1].EndPoint);
                    if (i == 0)
                    {
                        // The run starts at the original first start point projected onto the
                        // first offset line.
                        pIntersection = segmentLine.GetProject(originalLines[0].StartPoint);
                        lPoints.Add(pIntersection);
                    }
                    // Neighbouring offset lines are intersected to rebuild the corner; e.g.
                    // (0,0)-(10,0) and (10,0)-(10,10) both shifted 1 to their left become y=1 and
                    // x=9, meeting at (9,1).
                    pIntersection = segmentLine.IntersectionPoint(nextLine.Line, true);
                    lPoints.Add(pIntersection);
                }
                ObmeMex lastLine = new ObmeMex(movedLines.Last().StartPoint, movedLines.Last().EndPoint);
                // The last offset line is made unbound so the original end point projects onto it
                // even beyond its shifted ends.
                lastLine.MakeUnBound();
                pIntersection = lastLine.GetProject(originalLines.Last().EndPoint);
                lPoints.Add(pIntersection);
            }
            return lPoints;
        }
        /// <summary>
        /// 移动指定线长
        /// </summary>
        /// <param name="hl"></param>
        /// <param name="offsetDistance"></param>
        /// <param name="vVec"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ObmeMex MoveCurveLine(ObmeMex hl, double offsetDistance, XYZ vVec)
        {
            XYZ pLine0 = hl.StartPoint;
            XYZ pLine1 = hl.EndPoint;

            // The shift is the segment direction crossed with vVec, scaled to offsetDistance; with
            // a vertical vVec it is horizontal and perpendicular to the segment, and both ends
            // move by it so the length is kept.
            XYZ vn = pLine1.Subtract(pLine0).Normalize().CrossProduct(vVec).Normalize() * offsetDistance;
            pLine0 = pLine0.Add(vn);
            pLine1 = pLine1.Add(vn);
            return new ObmeMex(pLine0, pLine1);
        }
        //将每个机组所挂接的回路存入条线对应的线长
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<FamilyInstanceToCurves> NewFamilyInstanceToCurves()
        {
            // Adds one entry per picked unit, in CoilFans order, each holding every node the unit
            // matched.
            List<FamilyInstanceToCurves> ficc_list = new List<FamilyInstanceToCurves>();
            foreach (FamilyInstance fim in CoilFans)
            {
                FamilyInstanceToCurves fic = null;
                FamilyInstanceToCurve(fim, _cenRoot, ref fic);
                ficc_list.Add(fic);
            }
            return ficc_list;
        }
        //将每个机组所挂接的回路存入条线对应的线长
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<FamilyInstanceToCurves> RedoFamilyInstanceToCurves(List<FamilyInstanceToCurves> ficc_list)
        {
            List<FamilyInstanceToCurves> ficc_list_res = new List<FamilyInstanceToCurves>();
            foreach (FamilyInstanceToCurves item in ficc_list)
            {
                FamilyInstanceToCurves new_tItem = new FamilyInstanceToCurves();
                new_tItem.FInstance = item.FInstance;
                new_tItem.NodeSet = new List<CurveElementNode>();
                // A unit with exactly one node keeps it; a unit with none gets no entry in the
                // result.
                if (item.NodeSet.Count == 1)
                {
                    new_tItem.NodeSet.Add(item.NodeSet[0]);
                    ficc_list_res.Add(new_tItem);
                }
                else if (item.NodeSet.Count > 1)
                {
                    Connector elec = GetSupplyCon(item.FInstance, 1);

                    // With several candidate nodes, keeps the one whose line lies nearest the
                    // unit's supply test point.
                    XYZ fvec = elec.Origin.Add(elec.CoordinateSystem.BasisZ * SupplyLength);
                    double ddis = 0;
                    CurveElementNode ich1 = null;
                    for (int c = 0; c < item.NodeSet.Count; c++)
                    {
                        CurveElementNode cen = item.NodeSet[c];
                        ObmeMex uLine = new ObmeMex(cen.PointIn, cen.PointOut);
                        XYZ prf = uLine.GetProject(fvec);
                        double mDis = prf.DistanceTo(fvec);
                        if (c == 0)
                        {
                            ddis = mDis;
                            ich1 = cen;
                        }
                        else
                        {//选择最近的距离
                            // The strict comparison keeps the earlier node on a tie; distances
                            // 0.5, 0.2, 0.2 select the second node.
                            if (ddis > mDis)
                            {
                                ddis = mDis;
                                ich1 = cen;
                            }
                        }
                    }
                    new_tItem.NodeSet.Add(ich1);
                    ficc_list_res.Add(new_tItem);
                }
            }
            return ficc_list_res;
        }
        /// <summary>
        /// 将机组与回路一一对应
        /// </summary>
        /// <param name="ficc_list"></param>
        /// <param name="c1"></param>
        /// <param name="ctFans"></param>
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CommTrackAndFan(List<FamilyInstanceToCurves> ficc_list, CurveElementNode c1, ref List<CurveToFamilyInstances> ctFans)
        {
            if (c1 == null)
            {
                return;
            }
            // Every node gets an entry even without units, which keeps the table index-aligned
            // with the pipe lists built from the same chain.
            CurveToFamilyInstances ctItem = new CurveToFamilyInstances();
            ctItem.CurveNode = c1;
            ctItem.FamilyInstances = new List<FamilyInstance>();
            foreach (FamilyInstanceToCurves item in ficc_list)
            {
                // Matching is by CurveElement Id, so nodes built from the same curve element would
                // all collect the unit.
                if (item.NodeSet[0].CurveElement.Id == c1.CurveElement.Id)
                {
                    ctItem.FamilyInstances.Add(item.FInstance);
                }
            }
            ctFans.Add(ctItem);
            if (c1.Next != null)
            {
                CommTrackAndFan(ficc_list, c1.Next, ref ctFans);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Connector GetSupplyCon(FamilyInstance fin, int pType)
        {
            ConnectHelper connHelper = new ConnectHelper();
            Connector pCon = null;
            var elecs = connHelper.GetHYElementConnector(fin, Domain.DomainPiping);
            // With several connectors of the wanted system, the last one enumerated wins; null
            // comes back when none match.
            foreach (Connector ele in elecs)
            {
                switch (pType)
                {
                    case 1:
                        if (ele.PipeSystemType == PipeSystemType.SupplyHydronic)
                        {
                            pCon = ele;
                        }
                        break;
                    case 2:
                        if (ele.PipeSystemType == PipeSystemType.ReturnHydronic)
                        {
                            pCon = ele;
                        }
                        break;
                    case 3:
                        // Type 3 accepts OtherPipe connectors as well as Sanitary ones.
                        if (ele.PipeSystemType == PipeSystemType.OtherPipe || ele.PipeSystemType == PipeSystemType.Sanitary)
                        {
                            pCon = ele;
                        }
                        break;
                }
            }
            return pCon;
        }
        /// <summary>
        /// 判断点是否在线上
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="cenChild"></param>
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsCurveOnGraph(XYZ pt, CurveElementNode cenChild)
        {
            bool bres = false;
            // The node line is made unbound before projecting, so pt is taken onto the infinite
            // line through PointIn and PointOut, and IsPointOnLine decides about that projection.
            ObmeMex hLine = new ObmeMex(cenChild.PointIn, cenChild.PointOut);
            hLine.MakeUnBound();
            XYZ p_Project = hLine.GetProject(pt);
            if (hLine.IsPointOnLine(p_Project))
            {
                bres = true;
            }
            return bres;
        }
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //判断是否位于曲线节点上
        private void FamilyInstanceToCurve(FamilyInstance fins, CurveElementNode cenChild, ref FamilyInstanceToCurves fic)
        {
            if (fins == null || cenChild == null)
            {
                return;
            }
            // The result object is created on the first visit and then shared by every recursive
            // call down the chain.
            if (fic == null)
            {
                fic = new FamilyInstanceToCurves();
                fic.FInstance = fins;
                fic.NodeSet = new List<CurveElementNode>();
            }
            bool bSupplyOn = false;
            bool bReturnOn = false;
            bool bOtherOn = false;
            // Each test point is a connector origin moved along its BasisZ by the matching Supply,
            // Return or Sanitary length.
            Connector elec = GetSupplyCon(fins, 1);
            XYZ fvec = null;
            if (elec != null)
            {
                fvec = elec.Origin.Add(elec.CoordinateSystem.BasisZ * SupplyLength);
                bSupplyOn = IsCurveOnGraph(fvec, cenChild);
            }
            elec = GetSupplyCon(fins, 2);
            if (elec != null)
            {
                fvec = elec.Origin.Add(elec.CoordinateSystem.BasisZ * ReturnLength);
                bReturnOn = IsCurveOnGraph(fvec, cenChild);
            }
            elec = GetSupplyCon(fins, 3);
            if (elec != null)
            {
                fvec = elec.Origin.Add(elec.CoordinateSystem.BasisZ * SanitaryLength);
                bOtherOn = IsCurveOnGraph(fvec, cenChild);
            }
            // A node counts only when all three points test on it, so a unit lacking any of the
            // three connectors matches no node and is later dropped.
            if (bSupplyOn && bReturnOn && bOtherOn)
            {
                fic.NodeSet.Add(cenChild);
            }
            // Recurses to the next node, so all nodes after cenChild are tested.
            if (cenChild.Next != null)
            {
                FamilyInstanceToCurve(fins, cenChild.Next, ref fic);
            }
        }
        public Document Doc
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { doc = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return doc; }
        }
        public Selection Sel
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { sel = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return sel; }
        }
        /// <summary>
        /// Fitting symbols passed on unchanged to the SoldeDex connection call.
        /// </summary>
        public List<FamilySymbol> FSymbols
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _FSymbols = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _FSymbols; }
        }
        /// <summary>
        /// Added to connector coordinates without conversion, so it is in the model's internal
        /// length units; the same holds for ReturnLength and SanitaryLength.
        /// </summary>
        public double SupplyLength
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _SupplyLength = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _SupplyLength; }
        }
        public double ReturnLength
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _ReturnLength = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _ReturnLength; }

        }
        public double SanitaryLength
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _SanitaryLength = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _SanitaryLength; }
        }
        /// <summary>
        /// Supplies run distances in millimetres, offsets scaled by 1000 then divided by 304.8, and
        /// diameters passed through unchanged.
        /// </summary>
        public CoilTrackConn CoilConnSet
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _CoilConnSet = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _CoilConnSet; }
        }

        /// <summary>
        /// Holds the element ids of the piping system type and pipe type looked up for each of the
        /// three runs.
        /// </summary>
        public HYConnSetId ConnectorSetId
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _ConnectorSetId = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _ConnectorSetId; }
        }
        /// <summary>
        /// Filled by CreatConnCoilPipes and read by ConnCoilsAndPipes; setting it by hand must keep
        /// chain order to stay aligned with the pipe lists.
        /// </summary>
        public List<CurveToFamilyInstances> CtFamilys
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _ctFamilys = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _ctFamilys; }
        }
        /// <summary>
        /// Read by index in ConnCoilsAndPipes, so it must hold one pipe per chain node when not
        /// null.
        /// </summary>
        public List<Pipe> SupplyPipes
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _SupplyPipes = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _SupplyPipes; }
        }
        public List<Pipe> ReturnPipes
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _ReturnPipes = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _ReturnPipes; }

        }
        public List<Pipe> SanitaryPipes
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _SanitaryPipes = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _SanitaryPipes; }
        }
        /// <summary>
        /// Passed with FlexLength to the SoldeDex connection call for every node.
        /// </summary>
        public bool BFlex
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _BFlex = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _BFlex; }
        }
        public double FlexLength
        {
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _FlexLength = value; }
            [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _FlexLength; }
        }
    }
}
