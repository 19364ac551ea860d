/*
 * Connects batches of HVAC equipment instances to a set of parallel main pipes in a Revit
 * document. The batch methods take the first pipe as the reference. They record each pipe's line
 * and one endpoint, then pair units that face each other across the reference pipe, and sort the
 * entries by distance along that pipe. A pair gets shared branch pipes from CreatePipeConnections.
 * A lone unit goes through the single-instance overload, which works inside its own
 * SubTransaction. The pipes list is passed by ref and re-selected after each unit, so the next
 * unit connects to the current mains.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.LIB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC {
    /// <summary>
    /// 管道批量连接(管道与管道相互平行)
    /// </summary>
    public partial class SoldeDex
    {
        /// <summary>
        /// 混合进出
        /// </summary>
        /// <param name="familyInstances"></param>
        /// <param name="pipes"></param>
        /// <returns></returns>
        public bool NewBeatchPipeEquipment(IList<FamilyInstance> familyInstances, IList<Pipe> pipes)
        {
            // anyHandled turns true once any equipment entry has been processed, so with no
            // instances the result stays false.
            bool anyHandled = false;
            //平行管道Group
            IList<HYPiping<Pipe>> pipings = new List<HYPiping<Pipe>>();
            //源管道XYZ集合    与之平行的管道XYZ集合
            List<ObmeMex> sourceLines = new List<ObmeMex>();
            //源管道起点XYZ集合
            List<XYZ> oldPoints = new List<XYZ>();
            foreach (var item in pipes)
            {
                HYPiping<Pipe> unit = new HYPiping<Pipe>(item);
                pipings.Add(unit);
            }

            // The outer loop breaks after its first pass, so only pipings[0] becomes the reference
            // (CompareObj). Every pipe, the reference included, adds one sourceLine and one
            // oldPoint, so both lists hold pipes.Count entries in pipe order.
            HYPiping<Pipe> CompareObj = null;
            foreach (var pipe1 in pipings)
            {
                CompareObj = pipe1;
                foreach (var pipe2 in pipings)
                {
                    ObmeMex l = new ObmeMex(pipe2.StartConnector.Origin, pipe2.EndConnector.Origin);
                    sourceLines.Add(l);
                    // This picks the endpoint on a common side. In Revit a pipe's end connectors
                    // face outward. Take a reference drawn left to right, whose start connector
                    // faces left. A parallel pipe drawn right to left has a start connector facing
                    // right, so its start (the right end) is recorded. The reference records its
                    // end, which is also the right end.
                    if (!pipe2.StartConnector.Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(pipe1.StartConnector.Connector.CoordinateSystem.BasisZ))
                    {
                        oldPoints.Add(pipe2.StartConnector.Origin);
                        continue;
                    }
                    oldPoints.Add(pipe2.EndConnector.Origin);
                }
                break;
            }

            //Judge
            List<EquipmentCoilDouble> doubleCoilEquipments = new List<EquipmentCoilDouble>();
            // Pairing pass. Each unit is paired with the first later unpaired unit facing it
            // across the reference pipe. Example with units A, B, C where only A faces C: i=0
            // gives the pair (A,C). At i=1, C is skipped as already paired, so B becomes a single.
            // Then C is not added again.
            for (int i = 0; i < familyInstances.Count; i++)
            {
                // With exactly one instance, a single entry is added here. The checks below add
                // nothing more, since the index tests fail and the unit is already recorded.
                if (familyInstances.Count == 1)
                {
                    doubleCoilEquipments.Add(new EquipmentCoilDouble(familyInstances[i], null, false, GetDistanceToPipe(familyInstances[i], CompareObj)));
                }
                else if (i >= familyInstances.Count - 1) break;
                bool isDouble = false;
                for (int j = i + 1; j < familyInstances.Count; j++)
                {
                    // The first later unpaired instance that faces this one across the reference pipe is
                    // taken as its partner, and the search stops there.
                    if (!IsInstanceAlreadyCoiled(doubleCoilEquipments, familyInstances[i]) && !IsInstanceAlreadyCoiled(doubleCoilEquipments, familyInstances[j]) && AreEquipmentsFacingAcrossPipe(familyInstances[i], familyInstances[j], CompareObj))
                    {
                        doubleCoilEquipments.Add(new EquipmentCoilDouble(familyInstances[i], familyInstances[j], true, GetDistanceToPipe(familyInstances[i], CompareObj)));
                        isDouble = true;
                        break;
                    }
                }
                // A unit that is already recorded as the second member of an earlier pair is not
                // added again. A unit already paired cannot start a new pair of its own,
                // because the partner search above skips paired units.
                if (!isDouble && !IsInstanceAlreadyCoiled(doubleCoilEquipments, familyInstances[i]))
                {
                    doubleCoilEquipments.Add(new EquipmentCoilDouble(familyInstances[i], null, false, GetDistanceToPipe(familyInstances[i], CompareObj)));
                }
                // When Count > 1 the loop breaks before i reaches the last index. The last unit is
                // added here as a single when i is second-to-last, no pair formed, and it is not
                // already the second member of an earlier pair.
                if (!isDouble && i == familyInstances.Count - 2 && !IsInstanceAlreadyCoiled(doubleCoilEquipments, familyInstances[i + 1]))
                {
                    doubleCoilEquipments.Add(new EquipmentCoilDouble(familyInstances[i + 1], null, false, GetDistanceToPipe(familyInstances[i + 1], CompareObj)));
                }
            }

            // Position is measured along the reference from its start connector, using ElemFirst
            // for pairs. Units are processed in that order from the start end of the reference.
            doubleCoilEquipments = doubleCoilEquipments.OrderBy(p => p.Position).ToList();
            foreach (var item in doubleCoilEquipments)
            {
                IList<Pipe> tempPipes;
                if (item.IsDouble)
                {
                    // An earlier iteration may have replaced the pipes list, so pipings is rebuilt
                    // from the current pipes before mains are matched by system type.
                    pipings.Clear();
                    foreach (var p in pipes)
                    {
                        pipings.Add(new HYPiping<Pipe>(p));
                    }
                    var doublePipes = CreatePipeConnections(item, pipings);
                    // ConnectPipingPairs receives the flat main/branch list and may change pipes
                    // through ref. The document comes from the first unit of the pair.
                    ConnectPipingPairs(doublePipes, ((Element)(item.ElemFirst as FamilyInstance)).Document, ref pipes, false, 0, null);
                }
                else
                {
                    // A lone unit takes the single-instance path with its own SubTransaction. This
                    // overload always passes equipmentType 1, while the overload taking type
                    // forwards its caller's value.
                    NewBeatchPipeEquipment(item.ElemFirst as FamilyInstance, ref pipes, 1);
                }
                // For each original line in order, this takes the first current pipe that lies on
                // that line and has an endpoint matching any recorded oldPoint. At most one pipe
                // is taken per line because of the bReturn break.
                tempPipes = new List<Pipe>(); 
                foreach (var l in sourceLines)
                {
                    foreach (Pipe pipe in pipes)
                    {
                        bool bReturn = false;
                        HYPiping<Pipe> yp = new HYPiping<Pipe>(pipe);
                        if (l.IsLineOnLine(yp.GetLocationCurve() as Line))
                        {
                            foreach (var point in oldPoints)
                            {
                                if (point.IsAlmostEqualTo(yp.StartConnector.Origin) || point.IsAlmostEqualTo(yp.EndConnector.Origin))
                                {
                                    tempPipes.Add(pipe);
                                    bReturn = true;
                                    break;
                                }
                            }
                            if (bReturn) break;
                        }
                    }
                }
                // Only when every source line found such a pipe does pipes become tempPipes, which
                // restores one pipe per original line in original order. Otherwise pipes keeps
                // whatever the connection call left in it.
                if (tempPipes.Count == sourceLines.Count)
                {
                    //判断连接完成后管道是否与准备连接的管道都在一直线上
                    pipes = tempPipes;
                }
                anyHandled = true;
            }            
            return anyHandled;
        }

        /// <summary>
        /// 水进出
        /// </summary>
        /// <param name="familyInstances"></param>
        /// <param name="pipes"></param>
        /// <returns></returns>
        public bool NewBeatchPipeEquipment(IList<FamilyInstance> familyInstances, IList<Pipe> pipes,int type)
        {
            // Follows the same flow as the two-argument overload, except that lone units get the
            // caller's type and any exception is turned into false. A false result can therefore
            // mean either no instances or a failure, and the exception is not kept.
            try
            {
                bool anyHandled = false;
                //平行管道GroupList
                IList<HYPiping<Pipe>> pipings = new List<HYPiping<Pipe>>();
                //源管道线段 与之平行的管道线段
                List<ObmeMex> sourceLines = new List<ObmeMex>();
                //源管道起点XYZ集合
                List<XYZ> oldPoints = new List<XYZ>();
                foreach (var item in pipes)
                {
                    HYPiping<Pipe> unit = new HYPiping<Pipe>(item);
                    pipings.Add(unit);
                }

                HYPiping<Pipe> CompareObj = null;
                foreach (var pipe1 in pipings)
                {
                    CompareObj = pipe1;
                    foreach (var pipe2 in pipings)
                    {
                        ObmeMex l = new ObmeMex(pipe2.StartConnector.Origin, pipe2.EndConnector.Origin);
                        sourceLines.Add(l);
                        if (!pipe2.StartConnector.Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(pipe1.StartConnector.Connector.CoordinateSystem.BasisZ))
                        {
                            oldPoints.Add(pipe2.StartConnector.Origin);
                            continue;
                        }
                        oldPoints.Add(pipe2.EndConnector.Origin);
                    }
                    break;
                }

                //Judge
                List<EquipmentCoilDouble> doubleCoilEquipments = new List<EquipmentCoilDouble>();
                for (int i = 0; i < familyInstances.Count; i++)
                {
                    if (familyInstances.Count == 1)
                    {
                        doubleCoilEquipments.Add(new EquipmentCoilDouble(familyInstances[i], null, false, GetDistanceToPipe(familyInstances[i], CompareObj)));
                    }
                    else if (i >= familyInstances.Count - 1) break;
                    bool isDouble = false;
                    for (int j = i + 1; j < familyInstances.Count; j++)
                    {
                        if (!IsInstanceAlreadyCoiled(doubleCoilEquipments, familyInstances[i]) && !IsInstanceAlreadyCoiled(doubleCoilEquipments, familyInstances[j]) && AreEquipmentsFacingAcrossPipe(familyInstances[i], familyInstances[j], CompareObj))
                        {
                            doubleCoilEquipments.Add(new EquipmentCoilDouble(familyInstances[i], familyInstances[j], true, GetDistanceToPipe(familyInstances[i], CompareObj)));
                            isDouble = true;
                            break;
                        }
                    }
                    if (!isDouble && !IsInstanceAlreadyCoiled(doubleCoilEquipments, familyInstances[i]))
                    {
                        doubleCoilEquipments.Add(new EquipmentCoilDouble(familyInstances[i], null, false, GetDistanceToPipe(familyInstances[i], CompareObj)));
                    }
                    if (!isDouble && i == familyInstances.Count - 2 && !IsInstanceAlreadyCoiled(doubleCoilEquipments, familyInstances[i + 1]))
                    {
                        doubleCoilEquipments.Add(new EquipmentCoilDouble(familyInstances[i + 1], null, false, GetDistanceToPipe(familyInstances[i + 1], CompareObj)));
                    }
                }

                doubleCoilEquipments = doubleCoilEquipments.OrderBy(p => p.Position).ToList();
                foreach (var item in doubleCoilEquipments)
                {
                    IList<Pipe> tempPipes;
                    if (item.IsDouble)
                    {
                        pipings.Clear();
                        foreach (var p in pipes)
                        {
                            pipings.Add(new HYPiping<Pipe>(p));
                        }
                        var doublePipes = CreatePipeConnections(item, pipings);
                        ConnectPipingPairs(doublePipes, ((Element)(item.ElemFirst as FamilyInstance)).Document, ref pipes, false, 0, null);
                    }
                    else
                    {
                        // Unlike the two-argument overload, the caller's type is forwarded here.
                        NewBeatchPipeEquipment(item.ElemFirst as FamilyInstance, ref pipes, type);
                    }
                    tempPipes = new List<Pipe>();
                    foreach (var l in sourceLines)
                    {
                        foreach (Pipe pipe in pipes)
                        {
                            bool bReturn = false;
                            HYPiping<Pipe> yp = new HYPiping<Pipe>(pipe);
                            if (l.IsLineOnLine(yp.GetLocationCurve() as Line))
                            {
                                foreach (var point in oldPoints)
                                {
                                    if (point.IsAlmostEqualTo(yp.StartConnector.Origin) || point.IsAlmostEqualTo(yp.EndConnector.Origin))
                                    {
                                        tempPipes.Add(pipe);
                                        bReturn = true;
                                        break;
                                    }
                                }
                                if (bReturn) break;
                            }
                        }
                    }
                    if (tempPipes.Count == sourceLines.Count)
                    {
                        //判断连接完成后管道是否与准备连接的管道都在一直线上
                        pipes = tempPipes;
                    }
                    anyHandled = true;
                }
                return anyHandled;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 单个从下进出
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public bool NewBeatchPipeEquipmentS(FamilyInstance familyInstance, Pipe pipe)
        {
            // Only sets up LayTrapsParam values. When the level elevation is within 50 mm of zero,
            // TrapsType is 2; otherwise it is 1.
            bool iReturn = false;
            if (familyInstance != null)
            {
               double dLevel = familyInstance.GetHYLevel().Elevation;
                LayTrapsParam lp = new LayTrapsParam();
                if (Math.Abs(dLevel) < NumbericTools.mmToFeet(50))
                {
                    lp.TrapsType = 2;
                }
                else
                {
                    lp.TrapsType = 1;
                }
                lp.Conn = BradaDor.GetElementConnector(familyInstance);
                lp.Fs = null;
                // SPipeXYZ keeps the connector's X and Y, and its Z works out to |dLevel − 150
                // mm|. Example: a level at 3000 mm gives Z = 2850 mm, i.e. 150 mm below the level.
                // A level at 0 gives Z = 150 mm.
                double distance =  lp.Conn.Origin.Z - (Math.Abs(dLevel - NumbericTools.mmToFeet(150)));
                lp.SPipeXYZ = lp.Conn.Origin + new XYZ(0, 0, -1) * distance;
            }
            return iReturn;
        }

        /// <summary>
        /// 判断设备是否重复
        /// </summary>
        /// <param name="ceml"></param>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        private bool IsInstanceAlreadyCoiled(IList<EquipmentCoilDouble> ceml, FamilyInstance familyInstance)
        {
            // Scans every entry without stopping early and matches by ElementId against either
            // member. The null ElemSecond of single entries is skipped by the null check.
            bool iReturn = false;
            foreach (var item in ceml)
            {
                if (item.ElemFirst != null && familyInstance.Id == (item.ElemFirst as FamilyInstance).Id)
                {
                    iReturn = true;
                    continue;
                }
                else if (item.ElemSecond != null && familyInstance.Id == (item.ElemSecond as FamilyInstance).Id)
                {
                    iReturn = true;
                    continue;
                }
            }
            return iReturn;
        }

        /// <summary>
        /// 连接双盘管(Group-Index)
        /// </summary>
        /// <param name="ceml"></param>
        /// <param name="pipes"></param>
        /// <returns></returns>
        private IList<HYPiping<Pipe>> CreatePipeConnections(EquipmentCoilDouble ceml, IList<HYPiping<Pipe>> pipes,List<FamilySymbol> fss = null)
        {
            // Each piping connector of the first unit is matched with the first same-system
            // connector of the second unit for which a main of that system exists. A new pipe is
            // drawn between the two connectors and linked to both units. pipingGroup is a flat
            // list in which each main is followed by its branch, and ConnectPipingPairs consumes
            // it in that order.
            IList<HYPiping<Pipe>> pipingGroup = new List<HYPiping<Pipe>>();
            Document doc = (ceml.ElemFirst as FamilyInstance).Document;
            List<Connector> ceo = BradaDor.GetElementConnector(ceml.ElemFirst as FamilyInstance, Domain.DomainPiping);
            List<Connector> ces = BradaDor.GetElementConnector(ceml.ElemSecond as FamilyInstance, Domain.DomainPiping);
            foreach (var co in ceo)
            {
                foreach (var cs in ces)
                {
                    if (co.PipeSystemType == cs.PipeSystemType)
                    {
                        //寻找对应管道
                        HYPiping<Pipe> unit = FindPipingBySystemType(pipes, cs);
                        // If no main carries this system, the next connector of the second unit is
                        // tried, so co may stay unconnected.
                        if (unit == null)
                            continue;
                        Pipe pipe = BradaDor.NewPipe(unit.Piping, co, cs);
                        doc.Regenerate();
                        // Removing cs inside the foreach works only because the break at the end
                        // of this block leaves the loop before the enumerator advances. Adding a
                        // continue between them would throw. Each connector of the second unit is
                        // used at most once.
                        ces.Remove(cs);
                        LinkPipeToEquipments(ceml, pipe);
                        // When given, fss must hold four entries. Entries 0 and 1 serve supply
                        // hydronic and entries 2 and 3 serve return hydronic; other systems get
                        // none. Groups are placed at both ends of the new pipe, and each step
                        // continues on the pipe GetEndPipe returns. A failed Go throws and
                        // abandons the remaining connectors.
                        if (fss != null)
                        {
                            List<FamilySymbol> fsl = new List<FamilySymbol>();
                            if (co.PipeSystemType == PipeSystemType.SupplyHydronic)
                            {
                                if (fss[0] != null) fsl.Add(fss[0]);
                                if (fss[1] != null) fsl.Add(fss[1]);
                            }
                            else if (co.PipeSystemType == PipeSystemType.ReturnHydronic)
                            {
                                if (fss[2] != null) fsl.Add(fss[2]);
                                if (fss[3] != null) fsl.Add(fss[3]);
                            }
                            if (fsl.Count > 0)
                            {
                                GroupValueManage gvm_cco = new GroupValueManage(doc, pipe, co.Origin, 100, fsl);
                                if (!gvm_cco.Go())
                                    throw new Exception("出现未知错误");
                                pipe = gvm_cco.GetEndPipe();
                                GroupValueManage gvm_ccs = new GroupValueManage(doc, pipe, cs.Origin, 100, fsl);
                                if (!gvm_ccs.Go())
                                    throw new Exception("出现未知错误");
                                pipe = gvm_ccs.GetEndPipe();
                            }
                        }
                        
                        // The same main may appear several times when several connectors share its
                        // system.
                        pipingGroup.Add(unit);
                        pipingGroup.Add(new HYPiping<Pipe>(pipe));
                        doc.Regenerate();
                        break;
                    }
                }
            }
            doc.Regenerate();
            return pipingGroup;
        }

        /// <summary>
        /// 连线
        /// </summary>
        /// <param name="ceml"></param>
        /// <param name="pipe"></param>
        private void LinkPipeToEquipments(EquipmentCoilDouble ceml,Pipe pipe)
        {
            // The single new pipe is connected to both units of the pair.
            BradaDor rt = new BradaDor();
            rt.ConnectPipeToEquipment(ceml.ElemFirst as FamilyInstance, pipe);
            rt.ConnectPipeToEquipment(ceml.ElemSecond as FamilyInstance, pipe);
        }
        
        /// <summary>
        /// 寻找对应类型的连接件
        /// </summary>
        /// <param name="pipings"></param>
        /// <param name="connector"></param>
        /// <returns></returns>
        private HYPiping<Pipe> FindPipingBySystemType(IList<HYPiping<Pipe>> pipings, Connector connector)
        {
            // When several mains share a system type, the earliest in the list wins. The result is
            // null when none match.
            HYPiping<Pipe> unit = null;
            foreach (var item in pipings)
            {
                if (item.StartConnector.Connector.PipeSystemType == connector.PipeSystemType)
                {
                    unit = item;
                    break;
                }
            }
            return unit;
        }

        /// <summary>
        /// 获取连接件对干管的距离
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="hyp"></param>
        /// <returns></returns>
        private double GetDistanceToPipe(FamilyInstance fi,HYPiping<Pipe> hyp)
        {
            // Position value. Example: if hyp.GetProject returns (12,0,3) for a reference starting
            // at (0,0,3), the distance is 12. Units are expected to be point-placed, since
            // Location is read as a LocationPoint.
            XYZ origin = (fi.Location as LocationPoint).Point;
            XYZ point = hyp.GetProject(origin, true);
            return BradaDor.DistanceTwoXYZ(hyp.StartConnector.Origin, point);
        }

        /// <summary>
        /// 判断是否是双盘管连接
        /// </summary>
        /// <param name="fi1"></param>
        /// <param name="fi2"></param>
        /// <returns></returns>
        private bool AreEquipmentsFacingAcrossPipe(FamilyInstance fi1, FamilyInstance fi2,HYPiping<Pipe> hyp)
        {
            // Two units count as facing when three checks all hold. Their same-system connectors
            // point at each other, the line between them is perpendicular to the reference, and
            // that line crosses the reference in plan.
            bool isFacing = false;
            XYZ line1 = hyp.StartConnector.Origin - hyp.EndConnector.Origin;
            XYZ origin1 = (fi1.Location as LocationPoint).Point;
            XYZ origin2 = (fi2.Location as LocationPoint).Point;
            XYZ interest1 = new XYZ(origin1.X, origin1.Y, hyp.StartConnector.Origin.Z);
            XYZ interest2 = new XYZ(origin2.X, origin2.Y, hyp.StartConnector.Origin.Z);
            XYZ vector1 = origin1 - origin2;
            IList<Connector> elementConnectors = BradaDor.GetElementConnector(fi1, Domain.DomainPiping);
            IList<Connector> elementConnectors2 = BradaDor.GetElementConnector(fi2, Domain.DomainPiping);
            // iJudge counts same-system connector pairs where fi1's connector points toward fi2
            // (−vector1) and fi2's connector points toward fi1.
            int iJudge = 0;
            foreach (var cC in elementConnectors)
            {
                foreach (var pC in elementConnectors2)
                {
                    if (cC.PipeSystemType == pC.PipeSystemType)
                    {
                        if (cC.CoordinateSystem.BasisZ.IsAlmostEqualTo(-vector1.Normalize()) && pC.CoordinateSystem.BasisZ.IsAlmostEqualTo(vector1.Normalize()))
                        {
                            iJudge++;
                        }
                    }
                }
            }
            // The count must equal fi1's number of piping connectors. If fi1 has none, 0 == 0 lets
            // this test pass.
            if (iJudge == elementConnectors.Count)
            {
                // The offset between the units must be within 0.0001 rad of perpendicular to the
                // reference direction.
                if (Math.Abs(vector1.AngleTo(line1) - Math.PI / 2) < 0.0001)
                {
                    // Both origins are flattened to the reference start Z so that only the plan
                    // offset matters. Example: a pipe along X at y=0, z=3 and units at (5,2,2) and
                    // (5,−2,2) give the segment (5,2,3)–(5,−2,3). That segment meets the pipe line
                    // at (5,0,3), so the units face each other.
                    WelviVio.Revit.ObmeMex unit1 = new WelviVio.Revit.ObmeMex(interest1, interest2);
                    WelviVio.Revit.ObmeMex unit2 = new WelviVio.Revit.ObmeMex(hyp.StartConnector.Origin, hyp.EndConnector.Origin);
                    if (unit1.IntersectionPoint(unit2.Line) != null)
                        isFacing = true;
                    else
                        isFacing = false;
                }
            }
            return isFacing;
        }

        /// <summary>
        /// 混合进出
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="pipes"></param>
        /// <param name="equipmentType">0 冷热(3管  4管)，1 冷冻 2 冷却 3 空调热媒</param>
        /// <returns></returns>
        public bool NewBeatchPipeEquipment(FamilyInstance familyInstance,ref IList<Pipe> pipes, int equipmentType = 0)
        {
            SubTransaction subTransaction = null;
            try
            {
                // A null or empty pipe list or a null instance throws before any model change. The
                // document is taken from pipes[0].
                if (pipes == null || pipes.Count < 1 || familyInstance == null)
                {
                    throw (new ArgumentNullException("pipes", "管道空间不是合格或者设备还没选择"));
                }
                Document doc = pipes[0].Document;
                IList<Connector> ceList = new ConnectHelper().GetHYElementConnector(familyInstance, Domain.DomainPiping);
                IList<HYPiping<Pipe>> pipings = new List<HYPiping<Pipe>>();
                // A SubTransaction needs an already open Transaction on doc. The finally block
                // rolls back whenever Commit was not reached, including the early false return and
                // any exception.
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();
                pipings = ConnectPipesAtOrigins(ceList, pipes, doc, equipmentType);
                // A null result from ConnectPipesAtOrigins returns false, and the finally block
                // then undoes any partial work.
                if (pipings == null) return false;
                bool result = ConnectPipingPairs(pipings, doc, ref pipes, false, 0, null);
                subTransaction.Commit();
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (subTransaction != null)
                {
                    if (TransactionStatus.Committed != subTransaction.GetStatus())
                    {
                        subTransaction.RollBack();
                    }
                }

            }
        }

        /// <summary>
        /// 混合进出(从下到上) 自动调整方向
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="pipes"></param>
        /// <param name="equipmentType">0 冷热(3管  4管)，1 冷冻 2 冷却 3 空调热媒</param>
        /// <returns></returns>
        public bool NewBeatchPipeEquipment(FamilyInstance familyInstance,ref IList<Pipe> pipes,bool bFlex,double flexLength, int equipmentType = 0)
        {
            SubTransaction subTransaction = null;
            try
            {
                if (pipes == null || pipes.Count < 1 || familyInstance == null)
                {
                    throw (new ArgumentNullException("pipes", "管道空间不是合格或者设备还没选择"));
                }
                Document doc = pipes[0].Document;
                IList<Connector> ceList = new ConnectHelper().GetHYElementConnector(familyInstance, Domain.DomainPiping);
                // Connectors that are already connected are dropped, so repeated runs only wire
                // free ports. bFlex and flexLength are passed through to ConnectPipesToConnectors.
                ceList = GetUnconnectedConnectors(ceList);
                IList<HYPiping<Pipe>> pipings = new List<HYPiping<Pipe>>();
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();
                pipings = ConnectPipesToConnectors(ceList, pipes, doc, bFlex,flexLength, equipmentType);
                if (pipings == null) return false;
                bool result = ConnectPipingPairs(pipings, doc, ref pipes, false, 0, null);
                subTransaction.Commit();
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (subTransaction != null)
                {
                    if (TransactionStatus.Committed != subTransaction.GetStatus())
                    {
                        subTransaction.RollBack();
                    }
                }

            }
        }

        /// <summary>
        /// Returns null when the instance is not placed by a single point.
        /// </summary>
        private XYZ GetLocationPoint2(FamilyInstance fi)
        {
            XYZ fiXYZ = null;
            if ((fi.Location as LocationPoint) != null)
            {
                fiXYZ = (fi.Location as LocationPoint).Point;
            }
            return fiXYZ;
        }

        /// <summary>
        /// 剔除已经连接的pipe
        /// </summary>
        /// <returns></returns>
        private List<Connector> GetUnconnectedConnectors(IList<Connector> cList)
        {
            // Builds a new list and leaves the input untouched. It drops null entries and any
            // connector that is already connected.
            List<Connector> tempList = new List<Connector>();
            foreach (var item in cList)
            {
                if (item != null && !item.IsConnected)
                    tempList.Add(item);
            }
            return tempList;
        }
    }
}
