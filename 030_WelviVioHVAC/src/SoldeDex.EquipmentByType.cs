/*
 * Connects selected parallel water pipes to HVAC equipment instances in a Revit model by building
 * short pipe runs and fittings between each equipment piping connector and a main pipe. The batch
 * overload checks that the pipes are parallel and pairs instances that face each other across the
 * first pipe. It then connects the groups from lowest to highest and re-resolves the pipe list
 * after each one, because connecting can split or replace pipe segments. The single-instance
 * overload first rotates or mirrors the instance through AdjustEquipmentConnector. Inside one
 * SubTransaction it then draws stubs, legs and vertical drops from the higher or the lower
 * connector, depending on connectorType, and joins them with TPipeConnectRPipe. Every unsupported
 * geometry rolls back and reports a message through BelbeTec.Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.LIB;
using Assist;
using WelviVio.Revit;
using WelviVio.Controls;

namespace WelviVio.HVAC
{

    /// <summary>
    /// 暖通管道接管路
    /// </summary>
    public partial class SoldeDex
    {
        //批量管道与设备连接
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewBeatchPipeEquipment(IList<FamilyInstance> familyInstances, ref IList<Pipe> pipes, string equipmentType, FamilySymbol familySymbol)
        {
            //初始化
            bool anyHandled = false;

            // These wrappers serve only the parallel check below; hypipes is cleared and refilled
            // later for each paired group.
            IList<HYPiping<Pipe>> hypipes = new List<HYPiping<Pipe>>();
            // For each selected pipe these record its original centreline and one endpoint; after
            // every connection they are the keys used to find which current segments still stand
            // for the original pipes.
            List<ObmeMex> allPipeLines = new List<ObmeMex>();
            List<XYZ> allPipeHigherEndPoints = new List<XYZ>();
            foreach (Pipe p in pipes)
            {
                HYPiping<Pipe> hypipe = new HYPiping<Pipe>(p);
                hypipes.Add(hypipe);
            }

            // Stays null when pipes is empty; it is the reference pipe passed to every distance
            // and facing test below.
            HYPiping<Pipe> selectedHYPipe = null;

            //所有管段几何方向须一致
            foreach (HYPiping<Pipe> h0 in hypipes)
            {
                // Only the first pipe acts as reference: the break after the inner loop ends the
                // outer loop, so h0 is always the first wrapper and each other pipe is checked
                // against it alone.
                selectedHYPipe = h0;
                foreach (HYPiping<Pipe> h1 in hypipes)
                {
                    // Any non-parallel pipe aborts the whole batch with an exception before any
                    // element is created.
                    if (!h0.IsParallel(h1.Piping))
                    {
                        throw new Exception("请选中一条或一组相互平行的管段执行自动连管操作！");
                    }

                    ObmeMex line1 = new ObmeMex(h1.StartConnector.Origin, h1.EndConnector.Origin);
                    allPipeLines.Add(line1);
                    // A pipe end connector's Z axis points outward along the pipe, so a start axis
                    // differing from the reference's means this pipe runs the opposite way; its
                    // start is then recorded, otherwise its end, which in both cases is the end on
                    // the side of the reference pipe's end connector.
                    if (!h1.StartConnector.Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(h0.StartConnector.Connector.CoordinateSystem.BasisZ))
                    {
                        allPipeHigherEndPoints.Add(h1.StartConnector.Origin);
                    }
                    else
                    {
                        allPipeHigherEndPoints.Add(h1.EndConnector.Origin);
                    }
                }
                break;
            }

            List<EquipmentCoilDouble> equipmentCoils = new List<EquipmentCoilDouble>();
            //两个设备，其中一对组合
            for (int i = 0; i < familyInstances.Count; i++)
            {
                // With a single instance it is added here as a single; the inner loop finds no
                // partner and the already-coiled checks keep it from being added twice. With more
                // instances the last index is skipped, since it is either a partner or is handled
                // when i is Count-2.
                if (familyInstances.Count == 1)
                    equipmentCoils.Add(new EquipmentCoilDouble(familyInstances[i], null, false, GetDistanceToPipe(familyInstances[i], selectedHYPipe)));
                else if (i >= familyInstances.Count - 1)
                    break;

                bool isPaired = false;

                // Pairs instance i with the first later instance that faces it across the
                // reference pipe; instances already in a pair are not paired again, so pairing
                // depends on list order.
                for (int j = i + 1; j < familyInstances.Count; j++)
                {
                    if (!IsInstanceAlreadyCoiled(equipmentCoils, familyInstances[i]) && !IsInstanceAlreadyCoiled(equipmentCoils, familyInstances[j]) && AreEquipmentsFacingAcrossPipe(familyInstances[i], familyInstances[j], selectedHYPipe))
                    {
                        equipmentCoils.Add(new EquipmentCoilDouble(familyInstances[i], familyInstances[j], true, GetDistanceToPipe(familyInstances[i], selectedHYPipe)));
                        isPaired = true;
                        break;
                    }
                }
                // An instance that found no partner and was not already taken by an earlier pair
                // becomes a single group.
                if (!isPaired && !IsInstanceAlreadyCoiled(equipmentCoils, familyInstances[i]))
                {
                    equipmentCoils.Add(new EquipmentCoilDouble(familyInstances[i], null, false, GetDistanceToPipe(familyInstances[i], selectedHYPipe)));
                }

                // The last index is never visited as i, so it is added here as a single when i
                // reaches the second-to-last position unpaired and it was not paired earlier.
                // Example: with three instances where only 0 and 1 face each other, i=0 pairs
                // them, i=1 adds nothing, and index 2 is added here.
                if (!isPaired && i == familyInstances.Count - 2)
                {
                    if (!IsInstanceAlreadyCoiled(equipmentCoils, familyInstances[i + 1]))
                    {
                        equipmentCoils.Add(new EquipmentCoilDouble(familyInstances[i + 1], null, false, GetDistanceToPipe(familyInstances[i + 1], selectedHYPipe)));
                    }
                }
            }
            // Each connection rewrites pipes, so later, higher groups are connected against the
            // segments left by the earlier, lower ones.
            equipmentCoils = equipmentCoils.OrderBy(e => e.EquipmentMaxHeigh).ToList();//优先连接最下的设备~!


            foreach (EquipmentCoilDouble equipmentCoilPair in equipmentCoils)
            {
                IList<Pipe> pipes2;
                //传入设备为组合设备
                if (equipmentCoilPair.IsDouble)
                {
                    //转换为list<hypipe>
                    hypipes.Clear();
                    // Wrappers are rebuilt from the current pipes because earlier iterations may
                    // have replaced the list with new segments.
                    foreach (Pipe fi3 in pipes)
                    {
                        hypipes.Add(new HYPiping<Pipe>(fi3));
                    }
                    IList<HYPiping<Pipe>> connectedPipes = CreatePipeConnections(equipmentCoilPair, hypipes, null);
                    // ConnectPipingPairs receives pipes by ref and can replace it with the
                    // segments it creates.
                    ConnectPipingPairs(connectedPipes, (equipmentCoilPair.ElemFirst as Element).Document, ref pipes, false, 0d, null);
                }
                else
                {
                    // A lone instance goes to the NewBeatchPipeEquipment overload that matches a
                    // FamilyInstance, the pipes, the type and a FamilySymbol; that call can also
                    // rewrite pipes.
                    NewBeatchPipeEquipment(equipmentCoilPair.ElemFirst as FamilyInstance, ref pipes, equipmentType, familySymbol);
                }
                //更新包含的管道
                {
                    // For each original centreline, the first current pipe lying on it that still
                    // ends at that pipe's recorded endpoint is taken; this tracks the piece of a
                    // split pipe that keeps the original end.
                    pipes2 = new List<Pipe>();
                    foreach (ObmeMex l1 in allPipeLines)
                    {
                        foreach (Pipe l2 in pipes)
                        {
                            bool pipeFlag = false;
                            HYPiping<Pipe> hY1 = new HYPiping<Pipe>(l2);
                            // Pipes that are not collinear with the original centreline are
                            // skipped.
                            if (l1.IsLineOnLine(hY1.GetLocationCurve() as Line))
                            {
                                foreach (XYZ highPoint in allPipeHigherEndPoints)
                                {
                                    if (highPoint.IsAlmostEqualTo(hY1.StartConnector.Origin) || highPoint.IsAlmostEqualTo(hY1.EndConnector.Origin))
                                    {
                                        pipes2.Add(l2);
                                        pipeFlag = true;
                                        break;
                                    }
                                }
                                if (pipeFlag)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // The list is replaced only when every original line found a match; otherwise
                    // the old list stays in use for the next group. Example: three selected pipes
                    // but only two matches leave pipes unchanged.
                    if (pipes2.Count == allPipeLines.Count)
                    {
                        pipes = pipes2;
                    }
                    // Set for every processed group whatever the connection outcome, so the method
                    // returns false only when no group was built, as with an empty instance list.
                    anyHandled = true;
                }
            }
            return anyHandled;
        }

        /// <summary>
        /// Prepares an instance before piping by choosing its higher piping connector. For
        /// connectorType "1" it rotates the instance and may mirror it so that connector can reach
        /// a riser; other types are only rotated. The instance needs at least two piping connectors
        /// and pipes must be non-empty. The return value is the instance to use afterwards, which
        /// after mirroring is the element looked up from the mirror result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilyInstance AdjustEquipmentConnector(FamilyInstance familyInstance, string connectorType, IList<Pipe> pipes)
        {
            Document doc = familyInstance.Document;
            //获取接管路设备的接头对象
            IList<Connector> connectors = new ConnectHelper().GetHYElementConnector(familyInstance, Domain.DomainPiping);
            Connector thiscenter = connectors[0];
            Pipe selectPipe = pipes[0];

            HYPiping<Pipe> hypipe = new HYPiping<Pipe>(selectPipe);
            // A strictly higher Z picks connectors[0]; on a tie connectors[1] is used. The single
            // overload repeats this rule, so both agree on which connector counts as higher.
            if (connectors[0].Origin.Z > connectors[1].Origin.Z)
            {
                thiscenter = connectors[0];
            }
            else
            {
                thiscenter = connectors[1];
            }

            if (connectorType == "1")
            {
                // An already connected higher connector means the instance is neither rotated nor
                // mirrored.
                if (thiscenter.IsConnected)
                    return familyInstance;
                {
                    // Rotation is applied before the riser direction checks below.
                    familyInstance = RotatePackageHeatExchanger(familyInstance, pipes);

                    XYZ thisUpVector = (thiscenter).CoordinateSystem.BasisZ.Normalize();
                    // Only risers get the mirror test; for a horizontal main the rotated instance
                    // is kept as is.
                    if (BradaDor.isRiserPipe(selectPipe))
                    {
                        ObmeMex obmeMex = new ObmeMex(hypipe.StartConnector.Origin, hypipe.EndConnector.Origin);
                        //判断 风机方向是否垂直管道向下
                        XYZ projectPoint = obmeMex.GetProject(thiscenter.Origin);
                        // The connector axis equal to the direction from the riser's axis to the
                        // connector means the connector faces straight away from the riser; the
                        // instance is returned without mirroring, and the single overload later
                        // rejects this case.
                        if (thisUpVector.IsAlmostEqualTo((thiscenter.Origin - projectPoint).Normalize()))
                            return familyInstance;

                        //判断当前设备端口与立管的夹角是否大于90°
                        XYZ connectorPoint = GetPointAlongConnector(thiscenter, 0.5);
                        XYZ plumbVector = (projectPoint - connectorPoint).Normalize();
                        // Angle in degrees between the connector axis and the direction from a
                        // point 0.5 out along the connector to the riser. Example: an axis
                        // pointing straight at the riser gives 0°, one pointing straight away
                        // gives 180°.
                        double conAngle = thisUpVector.AngleTo(plumbVector) / Math.PI * 180;
                        // Above 90° the connector points away from the riser, so the instance is
                        // mirrored across the plane through its location point whose normal is its
                        // hand orientation, which puts the connector on the riser's side.
                        if (conAngle > 90)
                        {
                            Plane plane1 = RevitVersionFuncs.CreatePlanByNormalAndOrigin(familyInstance.HandOrientation, (familyInstance.Location as LocationPoint).Point);
                            var Element1 = new List<ElementId> { (familyInstance).Id };
                            // 镜像
                            Element1 = RevitVersionFuncs.MirrorElements(familyInstance.Document,
                                Element1, plane1, BuiltInCategory.OST_MechanicalEquipment, false);
                            // If the mirror returns no ids, the rotated original instance is kept.
                            if (Element1 != null && Element1.Count > 0)
                            {
                                familyInstance = doc.GetElement(Element1.FirstOrDefault()) as FamilyInstance;
                            }
                        }
                    }
                }
            }
            else
            {
                familyInstance = RotatePackageHeatExchanger(familyInstance, pipes);
            }
            return familyInstance;
        }//返回完成后FamilyInstance

        /// <summary>
        /// 管道连接设备（+管道转化管，当选择连接类型为StartConnector 已连接）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewBeatchPipeEquipment(FamilyInstance familyInstance, ref IList<Pipe> pipes, string equipmentType, string connectorType = "1")
        {
            // This is the return value. It is true only when the final fitting calls leave no tip
            // text. The early exits for an already connected connector or an unsupported direction
            // also return true, after rolling back.
            bool isConnected = false;
            // Declared outside try so that finally can roll it back; each early exit nulls it
            // after its own rollback so finally does nothing more.
            SubTransaction subTransaction = null;
            try
            {
                // Runs before the argument check below and reads pipes[0], so pipes must already
                // be non-empty here; the instance it returns may be a mirrored copy and replaces
                // the argument.
                familyInstance = AdjustEquipmentConnector(familyInstance, connectorType, pipes);


                if (pipes == null || pipes.Count < 1 || familyInstance == null)
                {
                    throw new ArgumentNullException("pipes|familyInstance", "pipes or familyInstance is null");
                }


                Document doc = pipes[0].Document;
                //获取接管路设备的接头对象
                ConnectHelper ch = new ConnectHelper();
                SoldeDexorHelper hpc = new SoldeDexorHelper();
                string tips = "";
                // The fitting symbol passed to every TPipeConnectRPipe call is looked up by family
                // and type name in the document.
                FamilySymbol FamilySymbol = BradaDor.GetFamilySymbolByName("HY水力配管接头_20191211", "HY水力配管接头", doc, ref tips);
                bool otConnect = false;

                IList<Connector> connectors = ch.GetHYElementConnector(familyInstance, Domain.DomainPiping);

                // All pipes and fittings below are created inside this SubTransaction, so a
                // failure or an unsupported case discards them together; Revit needs an enclosing
                // Transaction to be open for this to start.
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();

                Connector thiscenter = connectors[0];
                Connector thiscenter2 = connectors[1];




                // Length of each vertical drop in Revit's internal length unit, feet; its sign,
                // set below from the main pipe's height, decides whether the drop goes up or down.
                double offest = 0.5;
                Pipe selectPipe = pipes[0];

                HYPiping<Pipe> hypipe = new HYPiping<Pipe>(selectPipe);
                // thiscenter becomes the higher connector and thiscenter2 the lower one, with the
                // same tie rule as AdjustEquipmentConnector.
                if (connectors[0].Origin.Z > connectors[1].Origin.Z)
                {
                    thiscenter = connectors[0];
                    thiscenter2 = connectors[1];
                }
                else
                {
                    thiscenter = connectors[1];
                    thiscenter2 = connectors[0];
                }

                // Type "1" pipes from the higher connector; any other type pipes from the lower
                // one.
                if (connectorType == "1")
                {
                    if (thiscenter.IsConnected)
                    {
                        BelbeTec.Show("设备已经存在连接");
                        subTransaction.RollBack();
                        subTransaction = null;
                        return true;
                    }
                    {
                        XYZ thisUpVector = (thiscenter).CoordinateSystem.BasisZ.Normalize();
                        if (BradaDor.isRiserPipe(selectPipe))
                        {
                            ObmeMex obmeMex = new ObmeMex(hypipe.StartConnector.Origin, hypipe.EndConnector.Origin);
                            //判断 风机方向是否垂直管道向下
                            XYZ projectPoint = obmeMex.GetProject(thiscenter.Origin);
                            // A connector facing straight away from the riser cannot be routed and
                            // is rejected.
                            if (thisUpVector.IsAlmostEqualTo((thiscenter.Origin - projectPoint).Normalize()))
                            {
                                BelbeTec.Show("暂时不支持该方向的立管连接");
                                subTransaction.RollBack();
                                subTransaction = null;
                                return true;
                            }
                            XYZ pOrigin = GetPointAlongConnector(thiscenter, 0.5);
                            XYZ plumbVector = (projectPoint - pOrigin).Normalize();
                            double conAngle = thisUpVector.AngleTo(plumbVector) / Math.PI * 180;
                            Pipe r1;
                            // Below 90° the connector faces the riser side and gets a stub from
                            // 0.5 out back to the connector origin, sized at twice the connector
                            // radius; otherwise the direction is rejected. Example: a connector
                            // radius of 0.05 gives a stub diameter of 0.1.
                            if (conAngle < 90)
                            {
                                //生成PIPE
                                r1 = BradaDor.NewPipe(selectPipe, pOrigin, thiscenter.Origin);
                                r1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter.Radius * 2);
                            }
                            else
                            {
                                BelbeTec.Show("暂时不支持该方向的立管连接");
                                subTransaction.RollBack();
                                subTransaction = null;
                                return true;

                            }
                            // The stub is attached to the instance and the model regenerated
                            // before fittings are placed, so the fitting helper works on updated
                            // geometry.
                            ConnectPipeToElement(familyInstance, r1);
                            doc.Regenerate();
                            //重绘管段连接配件
                            string tips0 = "";
                            // The first attempt passes mode 2; when it leaves text, the second
                            // attempt without that argument alone decides isConnected.
                            hpc.TPipeConnectRPipe(selectPipe, r1, doc, FamilySymbol, otConnect, 2, ref tips0);

                            //重绘设备与管的连接
                            if (tips0 != "")
                            {
                                tips0 = "";
                                hpc.TPipeConnectRPipe(selectPipe, r1, doc, FamilySymbol, otConnect, ref tips0);
                                if (tips0 != "")
                                {
                                    isConnected = false;
                                }
                                else
                                {
                                    isConnected = true;
                                }
                            }
                            else
                            {
                                isConnected = true;
                            }
                        }
                        else
                        {
                            // For a horizontal main the main's start height is compared with the
                            // connector. Example with connector Z 10: a main at 9 gives offset
                            // -0.5, a drop downward; a main at 10.5 lies inside the ±0.8 band and
                            // is rejected; a main at 11 keeps +0.5.
                            if (hypipe.StartConnector.Origin.Z <= thiscenter.Origin.Z - 0.8)
                                offest = -offest;
                            else if (hypipe.StartConnector.Origin.Z < thiscenter.Origin.Z + 0.8 && hypipe.StartConnector.Origin.Z > thiscenter.Origin.Z - 0.8)
                            {
                                BelbeTec.Show("暂时不支持该方向的立管连接");
                                subTransaction.RollBack();
                                subTransaction = null;
                                return true;
                            }

                            // p1 is the foot of the perpendicular from the connector onto the
                            // main's plan line raised to the connector's height.
                            XYZ p1 = new ObmeMex(new XYZ(hypipe.StartConnector.Origin.X, hypipe.StartConnector.Origin.Y, thiscenter.Origin.Z),
                                new XYZ(hypipe.EndConnector.Origin.X, hypipe.EndConnector.Origin.Y, thiscenter.Origin.Z)).GetProject(thiscenter.Origin);
                            // When IsPlumbVector accepts the connector axis against the main and
                            // that axis points straight at p1, a horizontal pipe runs from p1 to
                            // the connector and a vertical drop of offset length starts at p1.
                            if (BradaDor.IsPlumbVector(thisUpVector, hypipe.StartConnector.Origin, hypipe.EndConnector.Origin) && thisUpVector.IsAlmostEqualTo((p1 - thiscenter.Origin).Normalize()))
                            {
                                Pipe r1 = BradaDor.NewPipe(hypipe.Piping, p1, thiscenter.Origin);
                                ConnectPipeToElement(familyInstance, r1);
                                ApplyConnectorSizeToPipe(thiscenter, r1);
                                XYZ p2 = new XYZ(p1.X, p1.Y, p1.Z + offest);
                                Pipe r2 = BradaDor.NewPipe(hypipe.Piping, p2, p1);
                                r2.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter.Radius * 2);
                                doc.Regenerate();
                                //重绘管段连接配件
                                string tips0 = "";
                                // tips0 is not cleared between these two calls; its value after
                                // the second one decides the message and the result.
                                hpc.TPipeConnectRPipe(r2, selectPipe, doc, FamilySymbol, otConnect, 1, ref tips0);
                                hpc.TPipeConnectRPipe(r2, r1, doc, FamilySymbol, otConnect, 2, ref tips0);
                                if (tips0 != "")
                                {
                                    BelbeTec.Show(tips0);
                                }
                                else
                                {
                                    isConnected = true;
                                }
                            }
                            else
                            {
                                // Otherwise only a 0.5 stub along the connector and a vertical
                                // drop at its outer end are drawn, and the two fitting calls join
                                // the drop to the stub and to the main.
                                XYZ p3 = GetPointAlongConnector(thiscenter, 0.5);
                                Pipe r1 = BradaDor.NewPipe(hypipe.Piping, p3, thiscenter.Origin);
                                r1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter.Radius * 2);

                                ConnectPipeToElement(familyInstance, r1);
                                ApplyConnectorSizeToPipe(thiscenter, r1);

                                XYZ p4 = new XYZ(p3.X, p3.Y, p3.Z + offest);
                                Pipe r = BradaDor.NewPipe(hypipe.Piping, p4, p3);
                                r.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter.Radius * 2);
                                doc.Regenerate();
                                //重绘管段连接配件
                                string tips0 = "";

                                hpc.TPipeConnectRPipe(r, r1, doc, FamilySymbol, otConnect, 2, ref tips0);
                                hpc.TPipeConnectRPipe(r, selectPipe, doc, FamilySymbol, otConnect, 1, ref tips0);
                                if (tips0 != "")
                                {
                                    BelbeTec.Show(tips0);
                                }
                                else
                                {
                                    isConnected = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The lower connector is used here; an existing connection on it exits the
                    // same way as in the type "1" case.
                    if (thiscenter2.IsConnected)
                    {
                        BelbeTec.Show("设备已经存在连接");
                        subTransaction.RollBack();
                        subTransaction = null;
                        return true;
                    }
                    {
                        // The direction tests in this branch use the higher connector's axis,
                        // while the pipes start from the lower connector.
                        XYZ thisUpVector = (thiscenter).CoordinateSystem.BasisZ.Normalize();
                        XYZ lon5 = GetPointAlongConnector(thiscenter2, 0.5);
                        // r is a 0.5 stub out of the lower connector and is attached to the
                        // instance; each route below starts from lon5, its outer end.
                        Pipe r = BradaDor.NewPipe(hypipe.Piping, thiscenter2.Origin, lon5);
                        r.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter2.Radius * 2);
                        ConnectPipeToElement(familyInstance, r);
                        if (BradaDor.isRiserPipe(selectPipe))
                        {
                            ObmeMex obmeMex = new ObmeMex(hypipe.StartConnector.Origin, hypipe.EndConnector.Origin);
                            XYZ projectPoint = obmeMex.GetProject(lon5);
                            // plumbVector points from lon5 straight to the riser's axis.
                            XYZ plumbVector = (projectPoint - lon5).Normalize();
                            XYZ firstvector = thisUpVector;
                            Pipe r1;
                            string tips0;
                            // The angle between the higher connector's axis and plumbVector
                            // chooses the second leg. Under 88° it is a 0.5 leg along that axis
                            // and over 92° a 0.5 leg against it; from 88° to 92°, or at exactly
                            // 0°, it runs straight to the riser axis. Example: 45° gives the leg
                            // along the axis, 90° runs straight to the riser.
                            if (0 < thisUpVector.AngleTo(plumbVector) / Math.PI * 180 && thisUpVector.AngleTo(plumbVector) / Math.PI * 180 < 88)
                            {
                                firstvector = thisUpVector;
                                XYZ pOrigin1 = lon5 + 0.5 * firstvector;
                                r1 = BradaDor.NewPipe(hypipe.Piping, lon5, pOrigin1);
                                r1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter2.Radius * 2);
                            }
                            else if (thisUpVector.AngleTo(plumbVector) / Math.PI * 180 > 92)
                            {
                                firstvector = -thisUpVector;
                                XYZ pOrigin1 = lon5 + 0.5 * firstvector;
                                r1 = BradaDor.NewPipe(hypipe.Piping, lon5, pOrigin1);
                                r1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter2.Radius * 2);
                            }
                            else if (thisUpVector.AngleTo(plumbVector) / Math.PI * 180 == 0 || (thisUpVector.AngleTo(plumbVector) / Math.PI * 180 <= 92 && thisUpVector.AngleTo(plumbVector) / Math.PI * 180 >= 88))
                            {
                                r1 = BradaDor.NewPipe(hypipe.Piping, lon5, projectPoint);
                                r1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter2.Radius * 2);
                            }
                            else
                            {
                                BelbeTec.Show("暂时不支持该方向立管连接");
                                subTransaction.RollBack();
                                subTransaction = null;
                                return true;
                            }
                            doc.Regenerate();
                            tips0 = "";
                            // The stub is joined to the second leg first and the riser to that leg
                            // afterwards, so isConnected can already be true from the first join.
                            hpc.TPipeConnectRPipe(r, r1, doc, FamilySymbol, otConnect, 1, ref tips0);
                            if (tips0 != "")
                            {
                                BelbeTec.Show(tips0);
                            }
                            else
                            {
                                isConnected = true;
                            }

                            tips0 = "";
                            hpc.TPipeConnectRPipe(selectPipe, r1, doc, FamilySymbol, otConnect, 2, ref tips0);
                            //重绘设备与管的连接
                            if (tips0 != "")
                            {
                                tips0 = "";
                                // The retry result is ignored, so a failing retry leaves isConnected
                                // as the earlier fitting set it.
                                hpc.TPipeConnectRPipe(selectPipe, r1, doc, FamilySymbol, otConnect, ref tips0, false, 0);
                            }
                            else
                            {
                                isConnected = true;
                            }
                        }
                        else
                        {
                            // The same ±0.8 height band test as in the type "1" branch, now
                            // measured against the lower connector.
                            if (hypipe.StartConnector.Origin.Z <= thiscenter2.Origin.Z - 0.8)
                                offest = -offest;
                            else if (hypipe.StartConnector.Origin.Z > thiscenter2.Origin.Z - 0.8 && hypipe.StartConnector.Origin.Z < thiscenter2.Origin.Z + 0.8)
                            {
                                BelbeTec.Show("暂时不支持该方向立管连接");
                                subTransaction.RollBack();
                                subTransaction = null;
                                return true;
                            }

                            ObmeMex l1 = new ObmeMex(new XYZ(hypipe.StartConnector.Origin.X, hypipe.StartConnector.Origin.Y, lon5.Z),
                                new XYZ(hypipe.EndConnector.Origin.X, hypipe.EndConnector.Origin.Y, lon5.Z));
                            l1.MakeUnBound();
                            // p1 is where the perpendicular from lon5 meets the main's plan line
                            // at lon5's height.
                            XYZ p1 = l1.GetProject(lon5);
                            XYZ plumbVector = (p1 - lon5).Normalize();

                            // In the perpendicular case a horizontal leg runs from lon5 to p1 with
                            // a vertical drop at p1. Three fittings then join the stub to the leg,
                            // the drop to the leg and the drop to the main.
                            if (BradaDor.IsPlumbVector(thisUpVector, hypipe.StartConnector.Origin, hypipe.EndConnector.Origin))
                            {
                                Pipe r1 = BradaDor.NewPipe(hypipe.Piping, p1, lon5);
                                r1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter2.Radius * 2);
                                XYZ p2 = new XYZ(p1.X, p1.Y, p1.Z + offest);
                                Pipe r2 = BradaDor.NewPipe(hypipe.Piping, p1, p2);
                                r2.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter2.Radius * 2);
                                doc.Regenerate();

                                string tips0 = "";
                                hpc.TPipeConnectRPipe(r, r1, doc, FamilySymbol, otConnect, 1, ref tips0);
                                hpc.TPipeConnectRPipe(r2, r1, doc, FamilySymbol, otConnect, 2, ref tips0);
                                hpc.TPipeConnectRPipe(r2, selectPipe, doc, FamilySymbol, otConnect, 1, ref tips0);

                                if (tips0 != "")
                                {
                                    BelbeTec.Show(tips0);
                                }
                                else
                                {
                                    isConnected = true;
                                }
                            }
                            else
                            {
                                //D管
                                XYZ firstvector = thisUpVector;

                                // Otherwise the connector axis, flipped when it points away from
                                // the main, sets a 2.3-long leg from lon5; at exactly 90° the
                                // unflipped axis is kept. A vertical drop follows at the leg's end
                                // and the same three joins are made.
                                if (thisUpVector.AngleTo(plumbVector) / Math.PI * 180 < 90)
                                {
                                    firstvector = thisUpVector;
                                }
                                else if (thisUpVector.AngleTo(plumbVector) / Math.PI * 180 > 90)
                                {
                                    firstvector = -thisUpVector;
                                }

                                XYZ p2 = lon5 + 2.3 * firstvector;
                                Pipe r1 = BradaDor.NewPipe(hypipe.Piping, lon5, p2);
                                r1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter2.Radius * 2);
                                XYZ p3 = new XYZ(p2.X, p2.Y, p2.Z + offest);
                                Pipe r2 = BradaDor.NewPipe(hypipe.Piping, p2, p3);
                                r2.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(thiscenter2.Radius * 2);
                                doc.Regenerate();


                                string tips0 = "";
                                hpc.TPipeConnectRPipe(r, r1, doc, FamilySymbol, otConnect, 1, ref tips0);
                                hpc.TPipeConnectRPipe(r2, r1, doc, FamilySymbol, otConnect, 2, ref tips0);
                                hpc.TPipeConnectRPipe(r2, selectPipe, doc, FamilySymbol, otConnect, 1, ref tips0);


                                if (tips0 != "")
                                {
                                    BelbeTec.Show(tips0);
                                }
                                else
                                {
                                    isConnected = true;
                                }
                            }
                        }
                    }
                }
                //完成接管路
                subTransaction.Commit();
                // The commit happens even when a fitting call left text, so the created pipes stay
                // in the model and only the false result signals the failure.
                return isConnected;
            }
            catch (Exception ex)
            {


                // The exception is rethrown, and finally then rolls back the uncommitted
                // SubTransaction.
                isConnected = false;
                throw ex;
            }
            finally
            {
                //取消接管路（无报错的情况下，subTransaction == null）
                if (subTransaction != null && TransactionStatus.Committed != subTransaction.GetStatus())
                {
                    // Reached only after an exception, including the argument check; success and
                    // the early exits leave nothing to undo here.
                    subTransaction.RollBack();
                }
            }
        }
    }
}
