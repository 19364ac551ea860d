/*
 * Builds the short pipe runs that join equipment connectors to existing system pipes in a Revit
 * model, and attaches them to the equipment. Each routing method pairs an unconnected connector
 * with a pipe not yet claimed. It creates a stub from a point offset from the connector back to
 * the connector origin, sizes it to the connector, regenerates the document and connects the stub
 * to the equipment. The riser variants may then add a horizontal leg, a vertical leg or both,
 * joined by elbows. Each match adds the source pipe and then the last pipe created for it to the
 * returned list. Helpers choose offsets from user settings or from the connector's height above a
 * horizontal pipe, and orient branch directions; the valve variant finds or loads a pipe accessory
 * family, places it in a gap between a pipe end and an equipment connector, rotates it and
 * connects both sides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;

using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// 水管按垂直方式对接
        /// </summary>
        private IList<HYPiping<Pipe>> ConnectPipeSegments(IList<Connector> AHUConnectorList, IList<Connector> EquipConnectorList, IList<Pipe> pipeList, Document doc, int flag = 0)
        {
            // Each match appends two entries: the wrapped source pipe, then the wrapped stub made
            // for it. An empty list means nothing matched.
            IList<HYPiping<Pipe>> resultpipeList = new List<HYPiping<Pipe>>();

            // Working copy of the candidate pipes, so matched pipes can be dropped without
            // changing the caller's list.
            IList<Pipe> restlist = new List<Pipe>();

            foreach (Pipe pipe in pipeList)
            {
                restlist.Add(pipe);
            }


            // Reassigned for every AHU connector to the owner of the connector being served, or
            // null when that owner is not a FamilyInstance.
            FamilyInstance adeEquipment = null;
            // Every equipment connector is tried against every AHU connector. The system type to
            // match comes from the equipment connector, while the stub is drawn to the AHU
            // connector.
            foreach (var equipConnector in EquipConnectorList)
            {
                foreach (var ahuConnector in AHUConnectorList)
                {
                    XYZ ahuPoint = ahuConnector.Origin;

                    adeEquipment = ahuConnector.Owner as FamilyInstance;

                    foreach (var restPipe in restlist)
                    {
                        HYPiping<Pipe> pipe = new HYPiping<Pipe>(restPipe);

                        // A pipe qualifies when its system type equals the equipment connector's
                        // and the AHU connector has no connection yet. Once an earlier stub has
                        // connected an AHU connector, later passes skip it.
                        if (equipConnector.PipeSystemType == pipe.GetConnectorPipingSystemType().pipeSystemType && ahuConnector.IsConnected == false)
                        {

                            // Default stub length of 0.2 in internal length units; any flag value
                            // other than 1 keeps it.
                            double furdistance = 0.2;
                            if (flag == 1) //末端水管使用系统管道设定距离
                            {
                                // For flag 1 the length comes from the per-system user setting;
                                // for example, SupplyHydronic reads the supply value.
                                furdistance = GetDistanceSystemTypeSet(equipConnector.PipeSystemType);
                            }
                            // Start point of the stub, taken at furdistance from the AHU
                            // connector; the stub then runs from there back to the connector
                            // origin.
                            XYZ connectorpt = GetPointAlongConnector(ahuConnector, furdistance);


                            // The source pipe is passed to NewPipe along with the two end points
                            // of the new stub.
                            Pipe newpipe = BradaDor.NewPipe(pipe.Piping, connectorpt, ahuPoint);

                            ApplyConnectorSizeToPipe(ahuConnector, newpipe);

                            // Regenerate so the new pipe's sized geometry and connectors are
                            // current before ConnectPipeToElement compares connector positions.
                            doc.Regenerate();

                            ConnectPipeToElement(adeEquipment, newpipe);


                            resultpipeList.Add(pipe);
                            resultpipeList.Add(new HYPiping<Pipe>(newpipe));

                            // Removing while enumerating works here only because the break right
                            // after it leaves the loop at once.
                            restlist.Remove(restPipe); //删除已匹配的管道,避免重复匹配

                            // Stops at the first matching pipe, so each AHU connector receives at
                            // most one stub per equipment connector.
                            break;

                        }

                    }
                }

            }

            return resultpipeList;
        }

        /// <summary>
        /// 根据系统类型设置  设置水管与末端距离
        /// </summary>
        /// <param name="systemName"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetDistanceSystemTypeSet(PipeSystemType systemName)
        {
            // Fallback in internal units, returned unchanged when reading the user settings
            // throws.
            double result = 0.8202099737532809d;

            try
            {
                // Settings are read again on every call.
                EquipmentCoilSetParam EquipmentCoilSet = new HVACUserSetting().GetEquipmentCoilSetText();

                // Setting values are divided by 1000 before LengthToStd; for example, a
                // ReturnWater of 300 becomes LengthToStd(0.3).
                switch (systemName)
                {
                    case PipeSystemType.ReturnHydronic:
                        result = UnitConvert.LengthToStd(EquipmentCoilSet.ReturnWater / 1000);
                        break;
                    case PipeSystemType.SupplyHydronic:
                        result = UnitConvert.LengthToStd(EquipmentCoilSet.SupplyWater / 1000);
                        break;
                    // Any system type other than return or supply hydronic uses the CoolWater
                    // setting.
                    default:
                        result = UnitConvert.LengthToStd(EquipmentCoilSet.CoolWater / 1000);
                        break;
                }
            }
            catch (Exception)
            {
            }
            return result;

        }

        /// <summary>
        /// 获取管道的x,y水平方向
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="connector"></param>
        /// <returns>0：X正方向或X负方向 1：y正方向或Y负方向 2：Z方向 其他：错误</returns>
        private int ClassifyPipeOrientation(Pipe pipe, Connector connector)
        {
            // Returns 0 when the pipe's plan direction is parallel or antiparallel to the
            // connector's Z axis, 1 when it is perpendicular, and 2 for any other angle, all
            // within 0.0001 radians.
            int result = 0;
            HYPiping<Pipe> p = new HYPiping<Pipe>(pipe);

            // Projects the end point onto the start point's elevation, so only the pipe's plan
            // direction is compared and a sloped pipe classifies like its horizontal projection.
            XYZ endPointAtStartZ = new XYZ(p.EndConnector.Origin.X, p.EndConnector.Origin.Y, p.StartConnector.Origin.Z);
            XYZ pipeDirection = p.StartConnector.Origin.Subtract(endPointAtStartZ).Normalize();

            XYZ connectorDirection = connector.CoordinateSystem.BasisZ;
            // AngleTo gives an unsigned angle; for example, a pipe along X with a connector facing
            // -X gives π, which classifies as 0.
            double angle = pipeDirection.AngleTo(connectorDirection);

            if (angle <= 0.0001 || Math.Abs(angle - Math.PI) <= 0.0001)
            {
                result = 0;
            }
            else if (Math.Abs(angle - Math.PI / 2) <= 0.0001 || Math.Abs(angle - Math.PI * 1.5) <= 0.0001)
            {
                result = 1;
            }
            else
            {
                result = 2;
            }

            return result;
        }

        /// <summary>
        /// 立管按垂直方式对接 - 可自修改方向
        /// </summary>
        private IList<HYPiping<Pipe>> RoutePipesWithElbows(IList<Connector> connectorList, IList<Pipe> pipeList, Document doc, string typeName)
        {
            // Holds pairs of source pipe and last created pipe, which is the vertical leg or, when
            // no leg is made, the stub.
            IList<HYPiping<Pipe>> resultpipeList = new List<HYPiping<Pipe>>();

            IList<Pipe> restlist = new List<Pipe>();

            foreach (Pipe pipe in pipeList)
            {
                restlist.Add(pipe);
            }


            FamilyInstance adeEquipment = null;
            // Each connector claims at most one pipe, and a pipe claimed by one connector is not
            // offered to later ones.
            foreach (var item in connectorList)
            {
                XYZ itemOrigin = item.Origin;

                adeEquipment = item.Owner as FamilyInstance;

                foreach (var pipe in restlist)
                {
                    HYPiping<Pipe> p = new HYPiping<Pipe>(pipe);

                    // Only unconnected inbound connectors whose system type matches the pipe's are
                    // served.
                    if (item.PipeSystemType == p.GetConnectorPipingSystemType().pipeSystemType && item.IsConnected == false && item.Direction == FlowDirectionType.In)
                    {
                        XYZ connectorpt = null;
                        Pipe newpipe = null;

                        #region//2024-3-2 判断风管Z方向 实际风管安装方向 大于0.5 则为下风口，小于0.5 则为上风口
                        // Nonzero only for a downward-facing connector over a horizontal pipe; for
                        // example, a connector at Z 10.6 over a pipe at Z 10.0 gives 0.6.
                        double elevation = GetConnectorHeightOffset(item, p);
                        bool isuvalve = false;

                        // A height strictly between 0.3 and 0.8 becomes the stub length and
                        // suppresses the vertical leg; for example, a height of 0.6 gives a 0.6
                        // stub.
                        if (elevation < 0.8 && elevation > 0.3)
                        {
                            connectorpt = GetPointAlongConnector(item, Math.Abs(elevation));
                            isuvalve = true;
                        }
                        else
                        {

                            // Otherwise the stub length is the pump valve setting's SupplyWater
                            // value, divided by 1000 and converted with LengthToStd.
                            PumpCoilSetParam PumpValveSet = new HVACUserSetting().GetPumpValveText();

                            connectorpt = GetPointAlongConnector(item, UnitConvert.LengthToStd(PumpValveSet.SupplyWater/1000));
                        }
                        #endregion 2024-3-2

                        // PipingPositionType 1 also suppresses the vertical leg, whatever the
                        // height.
                        if(p.PipingPositionType == 1)
                        {
                            isuvalve = true;
                        }


                        // The stub runs from the offset point to the connector origin, with the
                        // source pipe passed to NewPipe.
                        newpipe = BradaDor.NewPipe(p.Piping, connectorpt, itemOrigin);

                        ApplyConnectorSizeToPipe(item, newpipe);

                        doc.Regenerate();

                        // Joins the stub end that coincides with a piping connector of the owning
                        // equipment.
                        ConnectPipeToElement(adeEquipment, newpipe);


                        #region 是否生成下州方向支管？
                        {

                            Pipe valvepipe = null;

                            FamilyInstance adeEquip = adeEquipment;
                            XYZ adeEquipment_dir = adeEquip.HandOrientation;

                            if (BradaDor.IsPlumbVector(adeEquipment_dir, p.StartConnector.Origin, p.EndConnector.Origin) == true)//设备方向为水管本身方向
                            {
                                if (p.PipingPositionType == 1)
                                {
                                    var alignedDir = AlignDirectionToPipe(itemOrigin, p, adeEquipment_dir);

                                    if (alignedDir != null)
                                    {
                                        adeEquipment_dir = alignedDir;
                                    }
                                }
                                else
                                {
                                    var pipeDir = p.GetXYVectorPointToPiping(itemOrigin);

                                    if (pipeDir != null)
                                    {
                                        adeEquipment_dir = pipeDir;
                                    }
                                }
                            }

                            // The vertical leg starts at the stub's outer end, with no sideways
                            // offset.
                            XYZ branchStart = connectorpt;

                            //生成水平管弯头
                            IList<Pipe> elemt = new List<Pipe>();
                            elemt.Add(newpipe);

                            // The vertical leg is built only when neither the height range nor
                            // PipingPositionType 1 has suppressed it.
                            if (isuvalve == false)
                            {
                                XYZ branchEnd = null;

                                // Goes down 0.9 when the height exceeds 0.5 and up 0.9 otherwise.
                                // Only heights of 0.8 or more, or 0.3 or less, reach this point,
                                // so a height of 0 (connector not facing down, or a sloped pipe)
                                // or a negative height goes up.
                                if(elevation > 0.5)
                                {
                                    branchEnd = branchStart +
                                                 new XYZ(0, 0, -1) * 0.9;
                                }
                                else
                                {
                                    branchEnd = branchStart +
                                                 new XYZ(0, 0, 1) * 0.9;
                                }
                                
                                
                                valvepipe = BradaDor.NewPipe(p.Piping, branchStart, branchEnd);
                                ApplyConnectorSizeToPipe(item, valvepipe);
                                elemt.Add(valvepipe);
                                // The elbow joins the stub and the vertical leg, passed in that
                                // order.
                                NewElbowFitting(elemt, true);
                            }
                            else
                            {
                                // Without a vertical leg, the stub itself is reported as the
                                // created pipe.
                                valvepipe = newpipe;
                            }


                            resultpipeList.Add(p);
                            resultpipeList.Add(new HYPiping<Pipe>(valvepipe));

                            // Removing during enumeration works only because the break that
                            // follows ends the loop at once.
                            restlist.Remove(pipe);//删除已匹配的管道,避免重复匹配

                            break;
                        }
                        #endregion

                    }
                }

            }

            return resultpipeList;
        }

        /// <summary>
        /// 立管按垂直方式对接 - OK
        /// </summary>
        private IList<HYPiping<Pipe>> RouteConnectorPairPipes(IList<Connector> connectorList, IList<Pipe> pipeList, Document doc, string typeName, string branchMode = "1")
        {
            // One pair of source pipe and last created pipe per served connector.
            IList<HYPiping<Pipe>> resultpipeList = new List<HYPiping<Pipe>>();

            IList<Pipe> restlist = new List<Pipe>();

            foreach (Pipe pipe in pipeList)
            {
                restlist.Add(pipe);
            }


            FamilyInstance adeEquipment = null;

            // Midpoint of the first two connectors, which is the reference for choosing sides; the
            // list must hold at least two connectors.
            var midPoint = (connectorList[0].Origin + connectorList[1].Origin) / 2;
            foreach (var item in connectorList)
            {
                XYZ itemOrigin = item.Origin;

                adeEquipment = item.Owner as FamilyInstance;

                foreach (var pipe in restlist)
                {
                    HYPiping<Pipe> p = new HYPiping<Pipe>(pipe);

                    // For PipingPositionType 1, a pipe is kept for this connector only if it lies
                    // on the connector's side of the midpoint. For example, connectors at X 0 and
                    // X 2 give a midpoint at X 1, so the connector at X 0 keeps a pipe at X -3 and
                    // skips one at X 4.
                    if (p.PipingPositionType == 1)
                    {
                        // Pipe start moved to the connector's elevation, so the side test compares
                        // horizontal directions.
                        XYZ pipePoint = new XYZ(p.StartConnector.Origin.X, p.StartConnector.Origin.Y, itemOrigin.Z); //转执线与管道点的方向判断 

                        if (!((item.Origin - midPoint).Normalize().DotProduct((pipePoint - midPoint).Normalize()) > 0))
                            continue;
                    }


                    // No system type comparison is made here, so any unconnected inbound connector
                    // takes the first pipe that passed the side test.
                    if (item.IsConnected == false && item.Direction == FlowDirectionType.In)
                    {
                        XYZ connectorpt = null;
                        Pipe newpipe = null;

                        #region//2024-3-2 判断风管Z方向 实际风管安装方向 大于0.5 则为下风口，小于0.5 则为上风口
                        double elevation = GetConnectorHeightOffset(item, p);
                        bool isuvalve = false;

                        if (elevation < 0.8 && elevation > 0.3)
                        {
                            connectorpt = GetPointAlongConnector(item, Math.Abs(elevation));
                            isuvalve = true;
                        }
                        else
                        {
                            // Outside the 0.3 to 0.8 height range, the stub is a fixed 0.5 long.
                            connectorpt = GetPointAlongConnector(item, 0.5);
                        }
                        #endregion 2024-3-2


                        if (p.PipingPositionType == 1)
                        {
                            isuvalve = true;
                        }

                        newpipe = BradaDor.NewPipe(p.Piping, connectorpt, itemOrigin);
                        ApplyConnectorSizeToPipe(item, newpipe);

                        doc.Regenerate();

                        ConnectPipeToElement(adeEquipment, newpipe);

                        Pipe valvepipe = null;


                        #region 是否生成支管？
                        Pipe newvalvepipe = null;
                        // The branch is built when branchMode equals the catalog string or the
                        // pipe has PipingPositionType 1; otherwise the stub alone is reported.
                        if (branchMode == MessageCatalog.StringTable.m9JtkDngqg(8326) || p.PipingPositionType == 1)
                        {
                            XYZ adeEquipment_dir = adeEquipment.HandOrientation;

                            // When IsPlumbVector returns true, a PipingPositionType 1 pipe takes
                            // the hand orientation flipped toward the pipe, and other pipes take
                            // the direction from the midpoint to this connector.
                            if (BradaDor.IsPlumbVector(adeEquipment_dir, p.StartConnector.Origin, p.EndConnector.Origin) == true)//设备方向为水管本身方向
                            {
                                if (p.PipingPositionType == 1)
                                {
                                    var alignedDir = AlignDirectionToPipe(itemOrigin, p, adeEquipment_dir);

                                    if (alignedDir != null)
                                    {
                                        adeEquipment_dir = alignedDir;
                                    }
                                }
                                else
                                {
                                    XYZ itemPointDir = (item.Origin - midPoint).Normalize();

                                    if (itemPointDir != null)
                                        adeEquipment_dir = itemPointDir;

                                }
                            }
                            else //设备平面方式与水管平面平行，则水管支管方向一定要垂直水管方向
                            {
                                // The branch then points outward from the midpoint through this
                                // connector, so two connectors placed symmetrically about the
                                // midpoint branch in opposite directions.
                                XYZ itemPointDir = (item.Origin - midPoint).Normalize();

                                if (itemPointDir != null)
                                    adeEquipment_dir = itemPointDir;
                            }



                            // End of the horizontal leg, 1.8 along the chosen direction from the
                            // stub's outer end.
                            XYZ branchStart = connectorpt + 1.8 * adeEquipment_dir;

                            newvalvepipe = BradaDor.NewPipe(p.Piping, connectorpt, branchStart);
                            ApplyConnectorSizeToPipe(item, newvalvepipe);

                            //生成水平管弯头
                            IList<Pipe> elemt = new List<Pipe>();
                            elemt.Add(newpipe);
                            elemt.Add(newvalvepipe);

                            // The first elbow joins the stub and the horizontal leg.
                            NewElbowFitting(elemt, true);

                            if (isuvalve == false)
                            {
                                XYZ branchEnd = null;

                                // The vertical leg is 0.9 long, starting at the far end of the
                                // horizontal leg: down when the height exceeds 0.5 and up
                                // otherwise.
                                if (elevation > 0.5)
                                {
                                    branchEnd = branchStart +
                                                 new XYZ(0, 0, -1) * 0.9;
                                }
                                else
                                {
                                    branchEnd = branchStart +
                                                 new XYZ(0, 0, 1) * 0.9;
                                }
                                
                                valvepipe = BradaDor.NewPipe(p.Piping, branchStart, branchEnd);
                                ApplyConnectorSizeToPipe(item, valvepipe);

                                // The list is reused for the second elbow, between the vertical
                                // leg and the horizontal leg.
                                elemt.Clear();
                                elemt.Add(valvepipe);
                                elemt.Add(newvalvepipe);
                                NewElbowFitting(elemt, true);
                            }
                            else
                            {
                                // When the vertical leg is suppressed, the horizontal leg is the
                                // reported pipe.
                                valvepipe = newvalvepipe;
                            }

                        }
                        else
                        {
                            // With no branch built, the stub is the reported pipe.
                            valvepipe = newpipe;
                        }
                        #endregion

                        resultpipeList.Add(p);
                        resultpipeList.Add(new HYPiping<Pipe>(valvepipe));

                        restlist.Remove(pipe);//删除已匹配的管道,避免重复匹配

                        break;
                    }
                }
            }

            return resultpipeList;
        }
        /// <summary>
        /// 立管按垂直方式对接 - OK----兼容单管接入
        /// </summary>
        private IList<HYPiping<Pipe>> RouteSingleConnector(Connector item, Pipe systemPipe, Document doc, string typeName, string branchMode = "1")
        {
            // Holds at most one pair, and stays empty if the connector is already connected or is
            // not inbound.
            IList<HYPiping<Pipe>> resultpipeList = new List<HYPiping<Pipe>>();

            FamilyInstance adeEquipment = null;



            XYZ itemOrigin = item.Origin;

            adeEquipment = item.Owner as FamilyInstance;

            HYPiping<Pipe> p = new HYPiping<Pipe>(systemPipe);

            // No system type or side check is made; the given pipe is used as it is.
            if (item.IsConnected == false && item.Direction == FlowDirectionType.In)
            {
                XYZ connectorpt = null;
                Pipe newpipe = null;

                #region//2024-3-2 判断风管Z方向 实际风管安装方向 大于0.5 则为下风口，小于0.5 则为上风口
                double elevation = GetConnectorHeightOffset(item, p);
                bool isuvalve = false;

                if (elevation < 0.8 && elevation > 0.3)
                {
                    connectorpt = GetPointAlongConnector(item, Math.Abs(elevation));
                    isuvalve = true;
                }
                else
                {
                    // Fixed 0.5 stub outside the 0.3 to 0.8 height range.
                    connectorpt = GetPointAlongConnector(item, 0.5);
                }
                #endregion 2024-3-2
                if (p.PipingPositionType == 1)
                {
                    isuvalve = true;
                }

                newpipe = BradaDor.NewPipe(p.Piping, connectorpt, itemOrigin);
                ApplyConnectorSizeToPipe(item, newpipe);

                doc.Regenerate();

                ConnectPipeToElement(adeEquipment, newpipe);

                Pipe valvepipe = null;


                #region 是否生成支管？
                Pipe newvalvepipe = null;
                if (branchMode == MessageCatalog.StringTable.m9JtkDngqg(8326) || p.PipingPositionType == 1)
                {
                    // There is no midpoint here, so when IsPlumbVector returns false the hand
                    // orientation is used unchanged.
                    XYZ adeEquipment_dir = adeEquipment.HandOrientation;

                    if (BradaDor.IsPlumbVector(adeEquipment_dir, p.StartConnector.Origin, p.EndConnector.Origin) == true)//设备方向为水管本身方向
                    {
                        if (p.PipingPositionType == 1)
                        {
                            var alignedDir = AlignDirectionToPipe(itemOrigin, p, adeEquipment_dir);

                            if (alignedDir != null)
                            {
                                adeEquipment_dir = alignedDir;
                            }
                        }
                        else
                        {
                            // For other position types, the vector GetXYVectorPointToPiping
                            // returns for the connector origin replaces the hand orientation when
                            // it is not null.
                            var pipeDir = p.GetXYVectorPointToPiping(itemOrigin);

                            if (pipeDir != null)
                            {
                                adeEquipment_dir = pipeDir;
                            }
                        }
                    }

                    // Horizontal leg, 1.8 long, from the stub's outer end.
                    XYZ branchStart = connectorpt + 1.8 * adeEquipment_dir;

                    newvalvepipe = BradaDor.NewPipe(p.Piping, connectorpt, branchStart);
                    ApplyConnectorSizeToPipe(item, newvalvepipe);

                    //生成水平管弯头
                    IList<Pipe> elemt = new List<Pipe>();
                    elemt.Add(newpipe);
                    elemt.Add(newvalvepipe);

                    // The first elbow joins the stub and the horizontal leg.
                    NewElbowFitting(elemt, true);

                    if (isuvalve == false)
                    {
                        XYZ branchEnd = null;

                        if (elevation > 0.5)
                        {
                            branchEnd = branchStart +
                                         new XYZ(0, 0, -1) * 0.9;
                        }
                        else
                        {
                            branchEnd = branchStart +
                                         new XYZ(0, 0, 1) * 0.9;
                        }
                        
                        // Vertical leg of 0.9, down when the height exceeds 0.5 and up otherwise.
                        valvepipe = BradaDor.NewPipe(p.Piping, branchStart, branchEnd);
                        ApplyConnectorSizeToPipe(item, valvepipe);

                        elemt.Clear();
                        elemt.Add(valvepipe);
                        elemt.Add(newvalvepipe);
                        // The second elbow joins the vertical and horizontal legs.
                        NewElbowFitting(elemt, true);
                    }
                    else
                    {
                        valvepipe = newvalvepipe;
                    }
                }
                else
                {
                    valvepipe = newpipe;
                }
                #endregion

                // Same layout as the list-based variants: source pipe, then last created pipe.
                resultpipeList.Add(p);
                resultpipeList.Add(new HYPiping<Pipe>(valvepipe));
            }

            return resultpipeList;
        }



        /// <summary>
        /// 返回平行管道方向
        /// </summary>
        /// <param name="connectpt"></param>
        /// <param name="p"></param>
        /// <param name="adeEquipment_dir"></param>
        /// <returns></returns>
        private XYZ AlignDirectionToPipe(XYZ connectpt, HYPiping<Pipe> p, XYZ adeEquipment_dir)
        {
            // Never returns null. It returns the given direction or its negation, whichever has a
            // positive dot product with the direction from connectpt to the pipe start at
            // connectpt's elevation; a perpendicular input is negated. For example, connectpt
            // (0,0,3), pipe start (5,0,0) and input (-1,0,0) give (1,0,0).
            XYZ result = null;
            XYZ pipeDirection = (new XYZ(p.StartConnector.Origin.X, p.StartConnector.Origin.Y, connectpt.Z) - connectpt).Normalize();

            if (adeEquipment_dir.DotProduct(pipeDirection) > 0)
            {
                result = adeEquipment_dir;
            }
            else
            {
                result = -adeEquipment_dir;
            }

            return result;
        }

        /// <summary>
        /// 接口朝下且管道水平时，返回接口相对管道的高差，否则返回0
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="pipingobj"></param>
        /// <returns></returns>
        private double GetConnectorHeightOffset(Connector connector, HYPiping<Pipe> pipingobj)
        {
            // A connector not facing straight down yields 0, which callers treat as outside the
            // 0.3 to 0.8 range.
            if(connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, -1)) == false)
            {
                return 0;
            }

            // A pipe whose ends differ in Z by more than 0.0001 is not treated as horizontal.
            if (Math.Abs(pipingobj.StartConnector.Origin.Z - pipingobj.EndConnector.Origin.Z) > 0.0001)
            {
                return 0;
            }

            // Positive when the connector is above the pipe, measured from the pipe start's Z.
            return connector.Origin.Z - pipingobj.StartConnector.Origin.Z;
        }


        /// <summary>
        /// 将管道端部接口连接到设备上位置重合的接口
        /// </summary>
        /// <param name="adeEquip"></param>
        /// <param name="newpipe"></param>
        private void ConnectPipeToElement(FamilyInstance adeEquip, Pipe newpipe)
        {
            // Connects at most one pair: the first pipe end whose origin almost equals one of the
            // equipment's piping connectors. If none coincide, nothing is connected and no error
            // is raised.
            ConnectHelper helper1=new ConnectHelper();
            IList<Connector> pipeEndConnectorList = helper1.GetPipeConnectorEnd(newpipe);
            IList<Connector> adeFeasiblepipeConnectorList = helper1.GetHYElementConnector(adeEquip, Domain.DomainPiping);
            // The flag lets the outer loop stop as soon as the inner loop has connected a pair.
            bool finished = false; //2023-12-26：加快匹配循环停止时间，找到匹配对象就退出循环，一般情况下，单个设备对应单个系统的管道
            foreach (var eneConnector in pipeEndConnectorList)
            {
                foreach (var itemx in adeFeasiblepipeConnectorList)
                {
                    // Matching is by position only, using IsAlmostEqualTo's default tolerance.
                    if (eneConnector.Origin.IsAlmostEqualTo(itemx.Origin))
                    {
                        eneConnector.ConnectTo(itemx);
                        finished = true;
                        break;
                    }
                }
                if (finished)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// 设备连管式接管
        /// </summary>
        /// <param name="adeEquip"></param>
        /// <param name="newpipe"></param>
        /// <param name="addValve"></param>
        /// <param name="offSetX"></param>
        /// <param name="doc"></param>
        private void ConnectPipeWithValve(FamilyInstance adeEquip, Pipe newpipe,bool addValve,double offSetX,Document doc)
        {
            // Here the inner break only leaves the current pipe end, so every end is handled. With
            // addValve, a valve is placed in a gap of offSetX instead of joining coincident
            // connectors.
            ConnectHelper helper1 = new ConnectHelper();
            IList<Connector> pipeEndConnectorList = helper1.GetPipeConnectorEnd(newpipe);
            IList<Connector> adeFeasiblepipeConnectorList = helper1.GetHYElementConnector(adeEquip, Domain.DomainPiping);
            foreach (var eneConnector in pipeEndConnectorList)
            {
                foreach (var itemx in adeFeasiblepipeConnectorList)
                {
                    if (addValve)
                    {
                        // Gap test: offSetX is divided by 1000 and converted with LengthToStd,
                        // with a tolerance of 0.001. For example, an offSetX of 150 matches a pipe
                        // end lying LengthToStd(0.15) from an equipment connector.
                        if (Math.Abs(eneConnector.Origin.DistanceTo(itemx.Origin) - UnitConvert.LengthToStd(offSetX / 1000d)) < 0.001)
                        {

                            FamilyInstance dampingElem = null;
                            // The symbol is activated and the document regenerated before any
                            // instance is placed.
                            FamilySymbol symbol = FindOrLoadFamilySymbol(MessageCatalog.StringTable.m9JtkDngqg(8504), MessageCatalog.StringTable.m9JtkDngqg(8514), doc);
                            UnifiedModified.ActivateFamilySymbol(symbol);
                            doc.Regenerate();
                            var pointDamperDict = new List<XYZ>();
                            // A single insertion point, at the midpoint between the pipe end and
                            // the equipment connector.
                            pointDamperDict.Add((itemx.Origin - eneConnector.Origin)/2+eneConnector.Origin);
                            ElementSet damperList = helper1.LayFamilyInstance(pointDamperDict, symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural, doc);
                            foreach (var item in damperList)
                            {
                                dampingElem = item as FamilyInstance;
                                // Sets a parameter of each placed instance to the gap length.
                                dampingElem.GetParameter(MessageCatalog.StringTable.m9JtkDngqg(8522)).Set(UnitConvert.LengthToStd(offSetX / 1000d));  
                            }

                            // Valve axis, running from the nearest equipment connector to the pipe
                            // end; the valve is turned to it about a vertical axis through the
                            // midpoint.
                            Autodesk.Revit.DB.XYZ normal = (eneConnector.Origin - adeFeasiblepipeConnectorList.GetNearestConnector(eneConnector.Origin).Origin).Normalize();
                            RotateFamilyToOrientation(normal, doc, dampingElem, helper1, pointDamperDict.FirstOrDefault());
                            doc.Regenerate();
                            foreach (var itemFeValve in damperList)
                            {
                                // Only the first placed instance is moved, by the difference
                                // between its location point after rotation and the insertion
                                // point.
                                Autodesk.Revit.DB.XYZ movTransXYZ = (((itemFeValve as FamilyInstance).Location as LocationPoint).Point.Subtract(pointDamperDict.First()));
                                HYRotateFamilyInstance MoveXYZ = new HYRotateFamilyInstance();
                                MoveXYZ.MoveElem(movTransXYZ, itemFeValve as FamilyInstance);
                                break;
                            }
                            // Both valve connectors are joined: the one nearest the equipment
                            // connector to that connector, and the one nearest the pipe end to the
                            // pipe.
                            helper1.GetHYElementConnector(dampingElem, Domain.DomainPiping).GetNearestConnector(itemx.Origin).ConnectTo(itemx);
                            helper1.GetHYElementConnector(dampingElem, Domain.DomainPiping).GetNearestConnector(eneConnector.Origin).ConnectTo(eneConnector);
                            // After one valve is placed, the loop moves on to the next pipe end.
                            break;
                        }


                    }
                    else
                    {
                        // Without a valve, coincident connectors are joined directly.
                        if (eneConnector.Origin.IsAlmostEqualTo(itemx.Origin))
                        {
                            eneConnector.ConnectTo(itemx);
                            break;
                        }
                    }


                }

            }
        }

        /// <summary>
        /// 旋转阀门
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="doc"></param>
        /// <param name="dampingElem"></param>
        /// <param name="helper1"></param>
        /// <param name="basePoint"></param>
        private void RotateFamilyToOrientation(XYZ normal, Document doc, FamilyInstance dampingElem, ConnectHelper helper1, XYZ basePoint)
        {
            // Axis for both rotations, built by CreatObmeMex from basePoint and the +Z vector.
            var linetest = RevitDocumentExtension.CreatObmeMex(doc, basePoint, new Autodesk.Revit.DB.XYZ(0, 0, 1), false);

            // AngleTo is unsigned, from 0 to π, so rotating by its negative can turn the wrong
            // way.
            double distanceRotate2=  normal.AngleTo(new Autodesk.Revit.DB.XYZ(1, 0, 0));
            Autodesk.Revit.DB.ElementTransformUtils.RotateElement(doc, dampingElem.Id,linetest, -distanceRotate2);

            IList<Connector> dampingConnList = helper1.GetHYElementConnector(dampingElem, Domain.DomainPiping);
            // If the first piping connector is parallel to normal in neither direction, a second
            // rotation of -(2π - 2θ) makes the net rotation +θ. For example, θ = π/2 gives -π/2
            // and then -π, a net -3π/2, which equals +π/2. The instance must have at least one
            // piping connector.
            if (!normal.IsAlmostEqualTo(dampingConnList[0].CoordinateSystem.BasisZ,0.0001)&& !normal.IsAlmostEqualTo(-dampingConnList[0].CoordinateSystem.BasisZ, 0.0001))
            {
                distanceRotate2 = 2 * Math.PI - 2 * distanceRotate2;
                Autodesk.Revit.DB.ElementTransformUtils.RotateElement(doc,dampingElem.Id, linetest, -distanceRotate2);
            }

        }

        /// <summary>
        /// 查找阀门族类型，找不到时从族库加载
        /// </summary>
        /// <param name="ductValveName"></param>
        /// <param name="symbolName"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private FamilySymbol FindOrLoadFamilySymbol(string ductValveName, string symbolName, Document doc)
        {
            FamilySymbol result;

            FamilySymbol familySymbol = null;
           
            // Scans every pipe accessory symbol without a break, so the last symbol whose family
            // name contains ductValveName wins.
            foreach (var item in HYElementFilter.GetElementsOfType(doc, typeof(FamilySymbol), BuiltInCategory.OST_PipeAccessory))
            {
                if ((item as FamilySymbol).Family.Name.Contains(ductValveName)) { familySymbol = item as FamilySymbol; }

            }
            if (familySymbol == null)
            {
                SubTransaction subTransaction = null;

                try
                {
                    // The path joins the product family folder, the document's Revit version
                    // number, a catalog folder name, and ductValveName plus a catalog suffix.
                    string familyPath = Path.Combine(Product.FamilyLocation, RevitVersion.GetVersionNumber(doc), MessageCatalog.StringTable.m9JtkDngqg(4718), ductValveName + MessageCatalog.StringTable.m9JtkDngqg(8536));

                    // The load runs in a SubTransaction, which Revit only allows while a
                    // transaction is open.
                    subTransaction = new SubTransaction(doc);
                    subTransaction.Start();
                    // If loading throws, the exception is discarded and familySymbol stays null,
                    // so callers may receive null.
                    doc.LoadFamilySymbol(familyPath, symbolName, out result);

                    familySymbol = result;

                    subTransaction.Commit();
                }
                catch (Exception exp)
                {
                    exp.ToString();
                }
                finally
                {
                    // Any path that did not commit, including one that threw, rolls the
                    // sub-transaction back.
                    if (subTransaction != null && subTransaction.GetStatus() != TransactionStatus.Committed)
                    {
                        subTransaction.RollBack();
                    }
                }
            }

            return familySymbol;
        }
    }
}
