/*
 * Connects water pipes to fan coil units in a Revit model. BeathchConnPipeEquipment walks each
 * given pipe, gathers the fan coils that belong to it, orders them by distance from the chosen
 * pipe end and splits them into runs by IndexOfPipe. Each run goes to ConnectSinglePipe or
 * ConnectFanCoilGroup, which build a pipe out from each unit, optionally run GroupValueManage with
 * the family symbols for the unit's system type, and hand the result to ConnectPipes. ConnectPipes
 * picks one of four routing methods, based on whether the pipes are parallel in plan and on
 * GetPipeDiameter of the main pipe. The main pipe is passed by ref through these calls, so when a
 * routing method splits it, the piece farthest from globalPnt becomes the pipe the next fan coil
 * attaches to; error text is gathered in one shared string and reported once at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;

using WelviVio.Revit;
using WelviVio.Controls;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// Returns false when a pipe yields no fan coil data or an exception is caught, otherwise
        /// true, even if some connections set error text (that only triggers a message). The null
        /// check on pipes and fInstances throws outside the try, so that exception reaches the
        /// caller, while an empty fInstances fails at fInstances[0] inside the try and is reported.
        /// fsList is read by ConnectSinglePipe as supply symbols at 0-1 and return symbols at 2-3.
        /// fInstances is modified: fan coils in a second vector group are removed from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BeathchConnPipeEquipment(ref IList<Pipe> pipes,
            IList<Element> fInstances, int terminalConnType,
            XYZ globalPnt, List<FamilySymbol> fsList,
            bool bFlex = false, double flexLength = 0)
        {
            bool bRes = true;

            if (pipes == null || fInstances == null)
            {
                throw new Exception("Define error!");
            }

            try
            {
                string strErr = "";
                // The document comes from the first instance, and every later Regenerate works on
                // it.
                Document doc = fInstances[0].Document;
                foreach (Pipe pipeItem in pipes)
                {
                    // p is a local variable because the connect methods take it by ref and replace
                    // it with the segment that later runs must join.
                    Pipe p = pipeItem;
                    if (p != null)
                    {
                        IList<FanCoilParameter> fs = null, os = null;

                        ConnectHelper cHelper = new ConnectHelper();
                        // The system type is judged against the first fan coil instance only; a
                        // pipe for which it is undefined is skipped without error.
                        PipeSystemType cType = GetConnPipeSystemType(p, fInstances[0] as FamilyInstance);

                        if (cType != PipeSystemType.UndefinedSystemType)
                        {
                            double extendLength = GetDistanceSystemTypeSet(cType);

                            IList<Connector> pipeConns = new List<Connector>();
                            pipeConns = cHelper.GetPipeConnectorEnd(p);

                            // An empty result ends the whole batch with false, even when earlier
                            // pipes were already connected.
                            fs = cHelper.InitHYElement(p, extendLength, fInstances);
                            if (fs == null || fs.Count < 1)
                            {
                                return false;
                            }
                            Connector cEnd = null;
                            // Without globalPnt the first end connector is used; otherwise the end
                            // nearer globalPnt is used, and a tie goes to pipeConns[0] because the
                            // comparison is strict.
                            if (globalPnt == null)
                            {
                                cEnd = pipeConns[0];
                            }
                            else
                            {
                                cEnd = pipeConns[0].Origin.DistanceTo(globalPnt) >
                                    pipeConns[1].Origin.DistanceTo(globalPnt) ? pipeConns[1] : pipeConns[0];
                            }

                            XYZ tapPoint = cEnd.Origin;
                            XYZ tapDir = cEnd.CoordinateSystem.BasisZ;

                            // os is the fan coil list ordered by distance from the chosen end; the
                            // grouping loop below expects entries with the same IndexOfPipe to sit
                            // next to each other.
                            os = cHelper.OrderByDistanceOfEnd(tapPoint, fs);

                            List<FanCoilParameter> fsLine = new List<FanCoilParameter>();
                            int lineIndex = 1;

                            // Each outer pass collects the consecutive entries whose IndexOfPipe
                            // equals lineIndex, then sets i so that the outer i++ lands on the
                            // first entry not collected; lineIndex grows by one on every pass.
                            // Example with IndexOfPipe values 1,1,2: pass one takes entries 0 and
                            // 1, breaks at j=2 and sets i=1; pass two starts at i=2 with lineIndex
                            // 2, takes entry 2, ends with j=3 and sets i=2, so the loop stops.
                            for (int i = 0; i < os.Count; i++)
                            {
                                int j = i;
                                for (; j < os.Count; j++)
                                {
                                    if (os[j].IndexOfPipe == lineIndex)
                                    {
                                        fsLine.Add(os[j]);
                                    }
                                    else
                                    {
                                        // A mismatch at j==i leaves i unchanged after the outer
                                        // increment, so the same entry is tried again with the
                                        // next lineIndex.
                                        i = j - 1;
                                        break;
                                    }
                                }
                                // Reached when the inner loop ran to the end of os; moving i to
                                // the last index ends the outer loop.
                                if (i != j - 1)
                                {
                                    i = j - 1;
                                }

                                if (fsLine.Count > 0)
                                {
                                    #region 上游连接

                                    if (fsLine.Count == 1)
                                    {
                                        ConnectSinglePipe(ref p, fsLine[0], globalPnt, ref strErr,
                                            fsList, bFlex, flexLength);
                                    }
                                    else if (fsLine.Count > 1)
                                    {
                                        // ConnectFanCoilGroup reads only the first list it
                                        // receives, which is why lists[1] gets its own call
                                        // further down.
                                        IList<List<FanCoilParameter>> lists =
                                            cHelper.OrderByFanCoilOfVector(fsLine);

                                        if (lists.Count > 1 && lists[1].Count > 0)
                                        {
                                            // Units in the second group are removed from the
                                            // caller's fInstances by matching integer element id.
                                            foreach (FanCoilParameter item in lists[1])
                                            {
                                                Element fCoil = null;
                                                foreach (Element f in fInstances)
                                                {
                                                    if (f.Id.IntegerValue.Equals(item.ElementId.IntegerValue))
                                                    {
                                                        fCoil = f;
                                                        break;
                                                    }
                                                }
                                                if (fCoil != null)
                                                    fInstances.Remove(fCoil);
                                            }
                                        }

                                        ConnectFanCoilGroup(ref p, lists, globalPnt,
                                            tapDir, extendLength, ref strErr,
                                            fsList, bFlex, flexLength);

                                        if (lists.Count > 1 && lists[1].Count > 0)
                                        {
                                            ConnectFanCoilGroup(ref p,
                                                new List<List<FanCoilParameter>> { lists[1] },
                                                globalPnt, tapDir, extendLength, ref strErr,
                                                fsList, bFlex, flexLength);
                                        }
                                    }

                                    #endregion
                                }

                                // Regenerating after each run lets the next run see the pipes and
                                // fittings just created.
                                doc.Regenerate();

                                fsLine.Clear();
                                lineIndex++;

                                // bRes is set to true on every pass, so only the early return or
                                // the catch can make the method return false.
                                bRes = true;
                            }
                        }
                    }
                }

                // Error text from any connect method produces only one summary message; the return
                // value stays true.
                if (!string.IsNullOrEmpty(strErr))
                {
                    BelbeTec.Show("检查不能成功连接管道，请检查风机盘管连接边界条件");
                }
            }
            catch (Exception err)
            {
                // Exceptions from any step end the batch here, including the one a routing method
                // throws when the GroupValueManage retry fails. Elements already created in the
                // document are not removed by this method.
                BelbeTec.Show(err.Message);
                bRes = false;
                return bRes;
            }

            return bRes;
        }

        /// <summary>
        /// 假设使用时，一条管道尽头只对应一个风机盘管，不会有多个
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectSinglePipe(ref Pipe pipe, FanCoilParameter fan,
            XYZ globalPnt, ref string sErr,
            List<FamilySymbol> fsTeeElbow,
            bool bFlex = false, double flexLength = 0)
        {
            // A null main pipe makes the call a no-op and leaves sErr unchanged.
            if (pipe == null)
                return;

            // fiSys receives the family symbols for the unit's system type: entries 0 and 1 of
            // fsTeeElbow for supply, 2 and 3 for return. Null entries are skipped, but the list
            // must be long enough for those indices or indexing throws.
            List<FamilySymbol> fiSys = new List<FamilySymbol>();

            if (fan.Connector.PipeSystemType == PipeSystemType.SupplyHydronic)
            {
                if (fsTeeElbow[0] != null)
                {
                    fiSys.Add(fsTeeElbow[0]);
                }
                if (fsTeeElbow[1] != null)
                {
                    fiSys.Add(fsTeeElbow[1]);
                }
            }
            else if (fan.Connector.PipeSystemType == PipeSystemType.ReturnHydronic)
            {
                if (fsTeeElbow[2] != null)
                {
                    fiSys.Add(fsTeeElbow[2]);
                }
                if (fsTeeElbow[3] != null)
                {
                    fiSys.Add(fsTeeElbow[3]);
                }
            }
            else
            {
                // For any other system type fiSys stays empty and no flexible segment is requested
                // from CreateOffsetPipe.
                bFlex = false;
            }

            // pipeNew is the pipe built out from the fan coil; it is the segment that gets routed
            // to the main pipe.
            Pipe pipeNew = CreateOffsetPipe(pipe, fan, bFlex, flexLength);

            Pipe pipeOfEXEND = pipeNew;
            HYRotateFamilyInstance mp = new HYRotateFamilyInstance();

            mp.MovePiping(pipeOfEXEND);

            #region 转换

            // bTran records that GroupValueManage failed here. The routing step then retries
            // GroupValueManage on the routed segment and throws if it fails again.
            bool bTran = false;

            if (fiSys.Count > 0)
            {
                // GroupValueManage runs on pipeNew at the fan coil's connection point, with the
                // value 100 and a false final flag. On success, the pipe returned by GetEndPipe
                // replaces pipeNew as the segment to route.
                GroupValueManage fm = new GroupValueManage(pipe.Document, pipeNew, fan.ConnPoint,
                            100, fiSys, false);

                if (!fm.Go())
                {
                    bTran = true;
                }
                else
                {
                    pipeOfEXEND = fm.GetEndPipe();
                }
            }

            // MovePiping is applied again because the segment may now be a different pipe from the
            // one moved above.
            mp.MovePiping(pipeOfEXEND);

            #endregion

            #region 这里处理可能会连接多个管道

            // Slope 0.01 is only used when the main pipe takes an offset routing path. pipe is
            // updated by ref to the main-pipe segment that later units must attach to.
            ConnectPipes(pipeOfEXEND, ref pipe, globalPnt,
                ref sErr, 0.01, bTran, fiSys);

            #endregion
        }

        /// <summary>
        /// Connects a group of fan coils that share a head pipe, using only lists[0]. A single unit
        /// goes straight to ConnectSinglePipe; otherwise a head pipe is drawn from the first unit's
        /// PointOnFace towards its ExtendPoint, joined to the main pipe, and every unit in the
        /// group is then connected to that head. On return, pipe holds the main-pipe segment that
        /// later runs must use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectFanCoilGroup(ref Pipe pipe, IList<List<FanCoilParameter>> lists,
            XYZ globalPnt, XYZ dir, double extendLength, ref string sErr,
            List<FamilySymbol> fsTeeElbow,
            bool bFlex = false, double flexLength = 0)
        {
            if (lists == null || lists.Count < 1 || pipe == null)
            {
                return;
            }

            // bIsSys is set when GetPipeDiameter returns a positive value for the main pipe; it
            // decides whether the head's start point is lowered.
            bool bIsSys = false;
            
            if (GetPipeDiameter(pipe) > 0)
            {
                bIsSys = true;
            }

            Pipe pipeOfEXEND = pipe;
            
            bool bRedirect = false;
            XYZ sP = null, eP = null;
            FanCoilParameter ef = null;
            
            Pipe pipeOfExtendHead = null;
            
            IList<FanCoilParameter> fs = null;
            
            fs = lists[0];
            if (fs == null || fs.Count < 1)
            {
                return;
            }

            #region 处理Head

            if (fs.Count == 1)
            {
                ConnectSinglePipe(ref pipeOfEXEND, fs[0], globalPnt, ref sErr,
                    fsTeeElbow, bFlex, flexLength);
            }
            else
            {
                bRedirect = false;
                // If any unit in the group has ReDirection equal to 1, both head points of the
                // first unit are shifted by extendLength along the tap direction.
                foreach (FanCoilParameter e in fs)
                {
                    if (e.ReDirection == 1)
                    {
                        bRedirect = true;
                        break;
                    }
                }

                ef = fs[0];

                if (bRedirect)
                {
                    // Example: with extendLength 2 and dir (0,1,0), a PointOnFace of (5,0,3)
                    // becomes (5,2,3).
                    sP = ef.PointOnFace.Add(extendLength * dir);
                    eP = ef.ExtendPoint.Add(extendLength * dir);
                }
                else
                {
                    sP = ef.PointOnFace;
                    eP = ef.ExtendPoint;
                }

                XYZ sP1 = sP;

                if (bIsSys)
                {
                    // GetOffsetPoint keeps sP's X and Y and sets Z to eP.Z minus 0.003 times the
                    // distance between them, so a head 10 long ends 0.03 below eP at sP1.
                    sP1 = GetOffsetPoint(eP, sP, 0.003);
                }

                pipeOfExtendHead = BradaDor.NewPipe(pipeOfEXEND, sP1, eP);

                // The head takes the diameter of the first unit's connector, its radius times two.
                SetPipeDiameter(pipeOfExtendHead, ef.Connector.Radius * 2);

                // The head is routed to the main pipe with slope 0.003 and without a
                // GroupValueManage retry; pipeOfEXEND may be replaced by a split piece.
                ConnectPipes(pipeOfExtendHead, ref pipeOfEXEND,
                    globalPnt, ref sErr, 0.003, false, null);

                // Units are connected in reverse list order, each against the current head
                // segment. The first unit's PointOnFace serves as the reference point for choosing
                // which split piece of the head to keep.
                for (int i = fs.Count - 1; i >= 0; i--)
                {
                    ConnectSinglePipe(ref pipeOfExtendHead, fs[i], ef.PointOnFace, ref sErr,
                        fsTeeElbow, bFlex, flexLength);
                }
            }

            #endregion

            // Writes back the main-pipe segment, which may have been replaced, so that the
            // caller's next run attaches to it.
            pipe = pipeOfEXEND;
        }

        /// <summary>
        /// Builds the same head pipe as ConnectFanCoilGroup for a group of fan coils, but drawn
        /// from eP to sP1 and returned without being connected. Returns null for a null or empty
        /// group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe CreateBranchPipe(Pipe pipe, IList<FanCoilParameter> fs,
            XYZ dir, double extendLength, ref string sErr)
        {
            bool bIsSys = false;

            if (GetPipeDiameter(pipe) > 0)
            {
                bIsSys = true;
            }

            Pipe extendPipe = null;
            
            bool bRedirect = false;
            XYZ sP = null, eP = null;
            FanCoilParameter ef = null;
                       
            if (fs == null || fs.Count < 1)
            {
                return null;
            }

            bRedirect = false;
            foreach (FanCoilParameter e in fs)
            {
                if (e.ReDirection == 1)
                {
                    bRedirect = true;
                    break;
                }
            }

            ef = fs[0];

            if (bRedirect)
            {
                sP = ef.PointOnFace.Add(extendLength * dir);
                eP = ef.ExtendPoint.Add(extendLength * dir);
            }
            else
            {
                sP = ef.PointOnFace;
                eP = ef.ExtendPoint;
            }

            XYZ sP1 = sP;

            if (bIsSys)
            {
                sP1 = GetOffsetPoint(eP, sP, 0.003);
            }

            // The point order is reversed relative to the head in ConnectFanCoilGroup: this pipe
            // runs from eP to sP1.
            extendPipe = BradaDor.NewPipe(pipe, eP, sP1);

            SetPipeDiameter(extendPipe, ef.Connector.Radius * 2);

            return extendPipe;
        }

        /// <summary>
        /// Joins pipeExtend to the line formed by pipeAxisMain and pipeCur, and returns the pipe
        /// that later connections should use, also writing it to pipeExtend. That result is a split
        /// piece when pipeExtend is split, pipeExtend itself when the vertical gap lies between the
        /// two thresholds, and null in the unsplit tee and elbow cases.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe JoinPipesWithFittings(Pipe pipeAxisMain, Pipe pipeCur, ref Pipe pipeExtend,
            XYZ globalPnt, ref string sErr)
        {
            Pipe pipeGain = null;

            Document doc = pipeAxisMain.Document;

            HYPiping<Pipe> p1 = new HYPiping<Pipe>(pipeAxisMain);
            HYPiping<Pipe> p2 = new HYPiping<Pipe>(pipeCur);
            HYPiping<Pipe> p3 = new HYPiping<Pipe>(pipeExtend);

            double dia1 = p1.GetDiameter();
            double dia2 = p2.GetDiameter();
            double dia3 = p3.GetDiameter();

            // Each early return leaves a message in sErr and returns null without writing to
            // pipeExtend.
            if (GetPipeDiameter(pipeExtend) > 0)
            {
                sErr = "扩展管道带有压力，不能向其扩展连接";
                return pipeGain;
            }

            if (!p1.IsPipingOnLine(p2.Piping))
            {
                sErr = "源UP管道在参考MEP管道的垂直平面内";
                return pipeGain;
            }

            // line3 runs from the end connector to the start connector of pipeExtend.
            ObmeMex line1 = new ObmeMex(p1.StartConnector.Origin, p1.EndConnector.Origin);
            ObmeMex line3 = new ObmeMex(p3.EndConnector.Origin, p3.StartConnector.Origin);

            if (!line3.IsVertical(line1.Line))
            {
                sErr = "两根管道不垂直，有可能某一根管道不在平行方向上不能够大于允许偏差几何度以上";
                return pipeGain;
            }

            // The line is made unbound so that the projection below can land outside the pipe's
            // own length.
            line3.MakeUnBound();

            // pV is where pipeAxisMain's start point projects onto pipeExtend's line, and vV is
            // the point at pV's plan position at the main pipe's height, so dh is the vertical gap
            // between the pipes there.
            XYZ pV = line3.GetProject(line1.StartPoint);
            XYZ vV = new XYZ(pV.X, pV.Y, line1.StartPoint.Z);

            double dh = pV.DistanceTo(vV);

            List<Pipe> ps = null;
            IList<Pipe> pps = new List<Pipe>();
            HYRotateFamilyInstance mp1 = new HYRotateFamilyInstance();

            //计算竖直距
            if (dh < 0.016404199475065617)
            {
                // Treated as level. pipeExtend is split at pV only when pV lies on it more than
                // 1.5 times its diameter from each end, and then the two pieces and both main
                // pipes get a cross fitting; otherwise a tee joins the three pipes as they are.
                if (line3.IsPointOnLine(pV)
                    && line3.StartPoint.DistanceTo(pV) > dia3 * 1.5
                    && line3.EndPoint.DistanceTo(pV) > dia3 * 1.5)
                {
                    ps = p3.Separate(pV);
                    mp1.MovePiping(ps[0]);
                    mp1.MovePiping(ps[1]);

                    doc.Regenerate();

                    // FindFarthestPipe picks, relative to globalPnt, which of the two pieces
                    // becomes the result.
                    pipeGain = FindFarthestPipe(ps, globalPnt);

                    pps = new List<Pipe>();
                    pps.Add(ps[0]);
                    pps.Add(ps[1]);
                    pps.Add(p1.Piping);
                    pps.Add(p2.Piping);

                    NewCrossFitting(ref pps, true);
                }
                else
                {
                    pps = new List<Pipe>();
                    pps.Add(p1.Piping);
                    pps.Add(p2.Piping);
                    pps.Add(p3.Piping);
                    NewTeeFitting(ref pps, true);
                }
            }
            else if (dh > (dia1 + dia3) * 1.5)
            {
                // When the gap exceeds (dia1 + dia3) * 1.5, a riser p11 of the main diameter runs
                // from vV to pV. Example: with dia1 0.1 and dia3 0.08, the gap must exceed 0.27.
                if (line3.IsPointOnLine(pV)
                    && line3.StartPoint.DistanceTo(pV) > dia3 * 1.5
                    && line3.EndPoint.DistanceTo(pV) > dia3 * 1.5)
                {
                    ps = p3.Separate(pV);
                    mp1.MovePiping(ps[0]);
                    mp1.MovePiping(ps[1]);

                    doc.Regenerate();

                    pipeGain = FindFarthestPipe(ps, globalPnt);

                    Pipe p11 = BradaDor.NewPipe(pipeAxisMain, vV, pV);
                    SetPipeDiameter(p11, dia1);
                    mp1.MovePiping(p11);

                    pps = new List<Pipe>();
                    pps.Add(ps[0]);
                    pps.Add(ps[1]);
                    pps.Add(p11);
                    NewTeeFitting(ref pps, true);

                    pps = new List<Pipe>();
                    pps.Add(p1.Piping);
                    pps.Add(p2.Piping);
                    pps.Add(p11);
                    NewTeeFitting(ref pps, true);
                }
                else
                {
                    // When there is no room to split pipeExtend, the riser meets it with an elbow
                    // and meets the main pipes with a tee.
                    Pipe p11 = BradaDor.NewPipe(pipeAxisMain, vV, pV);
                    SetPipeDiameter(p11, dia1);
                    mp1.MovePiping(p11);

                    pps = new List<Pipe>();
                    pps.Add(p11);
                    pps.Add(p3.Piping);
                    NewElbowFitting(pps, true);

                    pps = new List<Pipe>();
                    pps.Add(p1.Piping);
                    pps.Add(p2.Piping);
                    pps.Add(p11);
                    NewTeeFitting(ref pps, true);
                }
            }
            else
            {
                // A gap between the tolerance and the riser threshold creates no fittings and sets
                // no error; pipeExtend is returned unchanged.
                pipeGain = pipeExtend;
            }

            pipeExtend = pipeGain;
            return pipeGain;
        }

        /// <summary>
        /// Chooses a routing method and writes the resulting main-pipe segment back to pipeMain.
        /// Both pipes are flattened to Z=0, so the parallel test with tolerance 0.0001 compares
        /// plan directions only, and a sloped pipe above a level one still counts as parallel. When
        /// GetPipeDiameter(pipeMain) is 0 the level routings are used; otherwise the offset
        /// routings, which take slope, are used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectPipes(Pipe pipeExtend, ref Pipe pipeMain, XYZ globalPnt,
            ref string sErr, double slope, bool bTran = false,
            List<FamilySymbol> fsList = null)
        {
            // A missing pipe sets a catalog error and leaves pipeMain untouched.
            if (pipeExtend == null || pipeMain == null)
            {
                sErr = MessageCatalog.StringTable.GetString(8038);
                return;
            }

            HYPiping<Pipe> p1 = new HYPiping<Pipe>(pipeExtend);
            HYPiping<Pipe> p2 = new HYPiping<Pipe>(pipeMain);

            XYZ sP1 = p1.StartConnector.Origin;
            XYZ eP1 = p1.EndConnector.Origin;
            XYZ sP2 = p2.StartConnector.Origin;
            XYZ eP2 = p2.EndConnector.Origin;

            ObmeMex line1 = new ObmeMex(new XYZ(sP1.X, sP1.Y, 0), new XYZ(eP1.X, eP1.Y, 0));
            ObmeMex line2 = new ObmeMex(new XYZ(sP2.X, sP2.Y, 0), new XYZ(eP2.X, eP2.Y, 0));

            if (GetPipeDiameter(pipeMain) == 0)
            {
                if (line2.IsParallel(line1.Line, 0.0001))
                {
                    pipeMain = ConnectParallelPipes(p1, p2, globalPnt, ref sErr, bTran, fsList);
                    return;
                }

                pipeMain = ConnectPipeWithFittings(p1.Piping, p2.Piping, globalPnt, ref sErr, bTran, fsList);
                return;
            }

            if (line2.IsParallel(line1.Line, 0.0001))
            {
                pipeMain = ConnectParallelPipesWithOffset(p1, p2, globalPnt, ref sErr, slope, bTran, fsList);
                return;
            }

            pipeMain = ConnectPipeWithOffset(p1.Piping, p2.Piping, globalPnt, ref sErr, slope, bTran, fsList);
        }

        /// <summary>
        /// Routes the free end of the extend pipe to a main pipe that runs parallel to it in plan.
        /// The free end is the end connector when the start connector is already connected,
        /// otherwise the start connector. The free end is projected onto the unbound main line as
        /// pV, and vV is pV at the free end's height, so dh is the vertical gap.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe ConnectParallelPipes(HYPiping<Pipe> pipingExtend, HYPiping<Pipe> pipingMain,
            XYZ globalPnt, ref string sErr, bool bTran = false,
            List<FamilySymbol> fsList = null)
        {
            Pipe pipeResult = pipingMain.Piping;
            XYZ endPnt = null;
            Document doc = pipingExtend.Piping.Document;

            endPnt = pipingExtend.StartConnector.Connector.IsConnected
                ? pipingExtend.EndConnector.Origin : pipingExtend.StartConnector.Origin;

            double dia1 = pipingExtend.GetDiameter();
            double dia2 = pipingMain.GetDiameter();

            ObmeMex lineMain = new ObmeMex(pipingMain.StartConnector.Origin, pipingMain.EndConnector.Origin);
            lineMain.MakeUnBound();

            XYZ pV = lineMain.GetProject(endPnt);
            XYZ vV = new XYZ(pV.X, pV.Y, endPnt.Z);

            double dh = pV.DistanceTo(vV);

            List<Pipe> ps = null;
            IList<Pipe> pps = new List<Pipe>();
            HYRotateFamilyInstance mp = new HYRotateFamilyInstance();

            // Level case, with the gap within the fixed tolerance: one pipe p11 of the extend
            // diameter runs from the free end to pV, with an elbow onto the extend pipe.
            if (dh <= 0.016404199475065617)
            {
                Pipe p11 = BradaDor.NewPipe(pipingExtend.Piping, endPnt, pV);
                SetPipeDiameter(p11, dia1);

                pps.Add(p11);
                pps.Add(pipingExtend.Piping);
                NewElbowFitting(pps, true);

                // The main pipe is split at pV only when pV lies on it at least 1.5 times its
                // diameter from each end; the piece farther from globalPnt becomes the result, and
                // a tee joins the pieces with p11. Otherwise p11 meets the unsplit main pipe with
                // an elbow, and the result stays the original main pipe.
                if (lineMain.IsPointOnLine(pV)
                    && lineMain.StartPoint.DistanceTo(pV) >= dia2 * 1.5
                    && lineMain.EndPoint.DistanceTo(pV) >= dia2 * 1.5)
                {
                    ps = pipingMain.Separate(pV);
                    mp.MovePiping(ps[0]);
                    mp.MovePiping(ps[1]);
                    mp.MovePiping(p11);

                    doc.Regenerate();

                    pipeResult = FindFarthestPipe(ps, globalPnt);

                    pps = new List<Pipe>();
                    pps.Add(ps[0]);
                    pps.Add(ps[1]);
                    pps.Add(p11);
                    NewTeeFitting(ref pps, true);
                }
                else
                {
                    pps = new List<Pipe>();
                    pps.Add(pipingMain.Piping);
                    pps.Add(p11);
                    NewElbowFitting(pps, true);
                }

                // With bTran set, GroupValueManage is retried on p11 at the free end with the
                // final flag true. A second failure throws with a catalog message, which
                // BeathchConnPipeEquipment catches and shows.
                if (bTran && !new GroupValueManage(p11.Document, p11, endPnt, 100, fsList, true).Go())
                {
                    throw new Exception(MessageCatalog.StringTable.GetString(7420));
                }
            }
            else if (dh >= (dia1 + dia2) * 1.5)
            {
                // For a gap of at least (dia1 + dia2) * 1.5, p11 runs horizontally from the free
                // end to vV and p12 vertically from vV to pV, joined by elbows. Example: dia1 0.1
                // and dia2 0.15 need a gap of at least 0.375.
                Pipe p11 = BradaDor.NewPipe(pipingExtend.Piping, endPnt, vV);
                SetPipeDiameter(p11, dia1);

                pps.Add(p11);
                pps.Add(pipingExtend.Piping);
                NewElbowFitting(pps, true);

                Pipe p12 = BradaDor.NewPipe(pipingExtend.Piping, vV, pV);
                SetPipeDiameter(p12, dia1);

                pps = new List<Pipe>();
                pps.Add(p11);
                pps.Add(p12);
                mp.MovePiping(p12);
                NewElbowFitting(pps, true);

                if (lineMain.IsPointOnLine(pV)
                    && lineMain.StartPoint.DistanceTo(pV) >= dia2 * 1.5
                    && lineMain.EndPoint.DistanceTo(pV) >= dia2 * 1.5)
                {
                    ps = pipingMain.Separate(pV);
                    mp.MovePiping(ps[0]);
                    mp.MovePiping(ps[1]);
                    mp.MovePiping(p12);

                    doc.Regenerate();

                    pipeResult = FindFarthestPipe(ps, globalPnt);

                    pps = new List<Pipe>();
                    pps.Add(ps[0]);
                    pps.Add(ps[1]);
                    pps.Add(p12);
                    NewTeeFitting(ref pps, true);
                }
                else
                {
                    pps = new List<Pipe>();
                    pps.Add(pipingMain.Piping);
                    pps.Add(p12);
                    NewElbowFitting(pps, true);
                }

                if (bTran && !new GroupValueManage(p11.Document, p11, endPnt, 100, fsList, true).Go())
                {
                    throw new Exception(MessageCatalog.StringTable.GetString(7420));
                }
            }
            else
            {
                // A gap between the tolerance and that threshold builds nothing and only sets an
                // error message; the original main pipe is returned.
                sErr = MessageCatalog.StringTable.GetString(8062);
            }

            return pipeResult;
        }

        /// <summary>
        /// Works like ConnectParallelPipes, but the route from the free end falls by slope over the
        /// horizontal run before dropping to the main pipe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe ConnectParallelPipesWithOffset(HYPiping<Pipe> pipingExtend, HYPiping<Pipe> pipingMain,
            XYZ globalPnt, ref string sErr, double slope, bool bTran = false,
            List<FamilySymbol> fsList = null)
        {
            Pipe pipeResult = pipingMain.Piping;
            XYZ endPnt = null;
            Document doc = pipingExtend.Piping.Document;

            endPnt = pipingExtend.StartConnector.Connector.IsConnected
                ? pipingExtend.EndConnector.Origin : pipingExtend.StartConnector.Origin;

            double dia1 = pipingExtend.GetDiameter();
            double dia2 = pipingMain.GetDiameter();

            ObmeMex lineMain = new ObmeMex(pipingMain.StartConnector.Origin, pipingMain.EndConnector.Origin);
            lineMain.MakeUnBound();

            XYZ pV = lineMain.GetProject(endPnt);
            XYZ vV = new XYZ(pV.X, pV.Y, endPnt.Z);
            // oV sits at vV's plan position, with Z lowered by the horizontal run times slope.
            // Example: a free end at Z 10 with run 4 and slope 0.01 gives oV.Z 9.96; with the main
            // pipe at Z 9, dh is 0.96.
            XYZ oV = GetOffsetPoint(endPnt, vV, slope);

            // dh is signed: a negative value means the main pipe lies above the sloped point.
            double dh = oV.Z - pV.Z;

            List<Pipe> ps = null;
            IList<Pipe> pps = new List<Pipe>();
            HYRotateFamilyInstance mp = new HYRotateFamilyInstance();

            // A gap no larger than half the summed diameters is treated as touching, and p11 runs
            // straight from the free end to pV. In the example, with both diameters 0.1 the limit
            // is 0.1, so 0.96 goes on to the checks below.
            if (Math.Abs(dh) <= (dia1 + dia2) / 2)
            {
                Pipe p11 = BradaDor.NewPipe(pipingExtend.Piping, endPnt, pV);
                SetPipeDiameter(p11, dia1);

                pps.Add(p11);
                pps.Add(pipingExtend.Piping);
                NewElbowFitting(pps, true);

                if (lineMain.IsPointOnLine(pV)
                    && lineMain.StartPoint.DistanceTo(pV) >= dia2 * 1.5
                    && lineMain.EndPoint.DistanceTo(pV) >= dia2 * 1.5)
                {
                    ps = pipingMain.Separate(pV);
                    mp.MovePiping(ps[0]);
                    mp.MovePiping(ps[1]);

                    doc.Regenerate();

                    pipeResult = FindFarthestPipe(ps, globalPnt);

                    pps = new List<Pipe>();
                    pps.Add(ps[0]);
                    pps.Add(ps[1]);
                    pps.Add(p11);
                    NewTeeFitting(ref pps, true);
                }
                else
                {
                    pps = new List<Pipe>();
                    pps.Add(pipingMain.Piping);
                    pps.Add(p11);
                    NewElbowFitting(pps, true);
                }

                if (bTran && !new GroupValueManage(p11.Document, p11, endPnt, 100, fsList, true).Go())
                {
                    throw new Exception(MessageCatalog.StringTable.GetString(7420));
                }
            }
            else
            {
                // A main pipe above the sloped point, beyond that tolerance, gets an error and
                // nothing is built.
                if (dh < 0)
                {
                    sErr = MessageCatalog.StringTable.GetString(8094);
                    return pipeResult;
                }

                // A drop of at least (dia1 + dia2) * 1.5 (0.3 in the example) gets a sloped p11
                // from the free end to oV and a vertical p12 from oV to pV, joined by elbows and
                // then tied into the main pipe as in the level case.
                if (dh >= (dia1 + dia2) * 1.5)
                {
                    Pipe p11 = BradaDor.NewPipe(pipingExtend.Piping, endPnt, oV);
                    SetPipeDiameter(p11, dia1);

                    pps.Add(p11);
                    pps.Add(pipingExtend.Piping);
                    NewElbowFitting(pps, true);

                    Pipe p12 = BradaDor.NewPipe(pipingExtend.Piping, oV, pV);
                    SetPipeDiameter(p12, dia1);

                    pps = new List<Pipe>();
                    pps.Add(p11);
                    pps.Add(p12);
                    NewElbowFitting(pps, true);

                    if (lineMain.IsPointOnLine(pV)
                        && lineMain.StartPoint.DistanceTo(pV) >= dia2 * 1.5
                        && lineMain.EndPoint.DistanceTo(pV) >= dia2 * 1.5)
                    {
                        ps = pipingMain.Separate(pV);
                        mp.MovePiping(ps[0]);
                        mp.MovePiping(ps[1]);

                        doc.Regenerate();

                        pipeResult = FindFarthestPipe(ps, globalPnt);

                        pps = new List<Pipe>();
                        pps.Add(ps[0]);
                        pps.Add(ps[1]);
                        pps.Add(p12);
                        NewTeeFitting(ref pps, true);
                    }
                    else
                    {
                        pps = new List<Pipe>();
                        pps.Add(pipingMain.Piping);
                        pps.Add(p12);
                        NewElbowFitting(pps, true);
                    }

                    if (bTran && !new GroupValueManage(p11.Document, p11, endPnt, 100, fsList, true).Go())
                    {
                        throw new Exception(MessageCatalog.StringTable.GetString(7420));
                    }
                }
                else
                {
                    // A drop between the two limits sets an error and builds nothing.
                    sErr = MessageCatalog.StringTable.GetString(8138);
                    return pipeResult;
                }
            }

            return pipeResult;
        }

        /// <summary>
        /// Returns a point at eP's X and Y whose Z is sP.Z minus the straight distance from sP to
        /// eP times step. Example: sP (0,0,10), eP (3,4,10) and step 0.01 give (3,4,9.95). A
        /// negative step raises the point instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetOffsetPoint(XYZ sP, XYZ eP, double step)
        {
            Double dDelta = sP.DistanceTo(eP) * step;

            return new XYZ(eP.X, eP.Y, (sP.Z - dDelta));
        }
    }
}
