/*
 * Builds the data and geometry for connecting radiators to supply and return mains in a Revit
 * model. CreateConnParams or CreateConnParam turn radiator family instances into RadiatorConnParam
 * records, and AssignPipeConnections fills in each record's branch pipes and their free
 * connectors. PrepareRadiatorConnectors then stretches the mains so every branch connector
 * projects onto them, classifies each inlet's direction and numbers the radiators by position
 * along the supply main. CreateBranchPipes ties one branch into a main by splitting the main and
 * adding elbows. The methods share the class's SupplyPipe, ReturnPipe, ConnStyle, branch-pipe
 * fields and document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Controls;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public partial class RadiatorConnHelper
    {
        /// <summary>
        /// Connects branch pipe ropipe to main supipe and returns the two pieces the main was split
        /// into, or an empty list when no split happened. The branch's open end is projected onto
        /// the main's unbounded line, and that point is projected back onto the branch's line. If
        /// the open end does not already face that point, the user may accept a two-segment detour
        /// first. The remaining gap then selects one of three cases: already aligned, long enough
        /// for a new straight link, or too short, which only sets info.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Pipe> CreateBranchPipes(Pipe ropipe, Pipe supipe, int typnum, ref string info, bool direction)
        {
            ////分割需要的末端
            List<Pipe> allresultpipe = new List<Pipe>();

            ////获取水平管道方向
            HYPiping<Pipe> sopipe = new HYPiping<Pipe>(supipe);
            HYPiping<Pipe> topipe = new HYPiping<Pipe>(ropipe);
            var doc = supipe.Document;

            //水平管道管径
            var toPipeDia = topipe.GetDiameter();
            var soPipeDia = sopipe.GetDiameter();
            //判断垂直连接所在管道的方向
            var soLine = new ObmeMex(sopipe.StartConnector.Origin, sopipe.EndConnector.Origin);
            soLine.MakeUnBound();
            var toLine = new ObmeMex(topipe.StartConnector.Origin, topipe.EndConnector.Origin);
            toLine.MakeUnBound();
            // FindFreeConnector supplies the unconnected end, the end the new pipes grow from; its
            // BasisZ is the direction the target point must lie in to skip the detour.
            var verConnector = FindFreeConnector(ropipe);
            //计算垂直管的投影线点
            var soPntonline = soLine.GetProject(verConnector.Origin);
            // Projecting the main's foot point back onto the branch line gives the point where a
            // straight link leaving the branch would start; dir shows which way that point lies
            // from the open end.
            var toPntonline = toLine.GetProject(soPntonline);
            var dir = toPntonline.Subtract(verConnector.Origin).Normalize();

            SoldeDex hYPipeConn = new SoldeDex();

            // Any direction other than the connector's BasisZ within Revit's tolerance triggers
            // the detour prompt, including a target lying back along the pipe.
            if (!dir.IsAlmostEqualTo(verConnector.CoordinateSystem.BasisZ))
            {
                info = "垂直连接";
                if (BelbeTec.Show(info, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                {
                    // Declining returns the empty list with no model change, and info still holds
                    // the prompt text.
                    return allresultpipe;
                }
                //调整管道位置,判断原连接点方向
                XYZ direction2 = new XYZ(0, 0, 1);
                // A false direction sends the detour downward; true keeps it along +Z.
                if (!direction)
                {
                    direction2 = -1 * direction2;
                }
                //上移或者下移12倍管径
                double height1 = topipe.GetDiameter() * 12;
                var pnt = verConnector.Origin.Add(height1 * direction2);
                Pipe pipe = CreatePipeSegment(topipe.Piping, verConnector.Origin, direction2, height1);
                // The first detour segment starts at the open connector and is elbowed onto the
                // original branch.
                ConnectElbowAndRegenerate(hYPipeConn, topipe.Piping, pipe);

                var dir2 = verConnector.CoordinateSystem.BasisZ * -1;
                // The second segment starts at the end of the first and runs opposite the original
                // connector's BasisZ for the same length.
                Pipe pipe2 = CreatePipeSegment(topipe.Piping, pnt, dir2, height1);
                ConnectElbowAndRegenerate(hYPipeConn, pipe2, pipe);
                
                // From here on the second detour segment counts as the branch, so the link and
                // elbows below attach to it rather than to the original pipe.
                topipe = new HYPiping<Pipe>(pipe2);

                // Projections are recomputed from the detour corner pnt: first onto the main, then
                // onto the unbounded line through pnt along the second segment's axis.
                soPntonline = soLine.GetProject(pnt);
                var anotherLine = new ObmeMex(pnt, pnt.Add(dir2 * 2));
                anotherLine.MakeUnBound();
                toPntonline = anotherLine.GetProject(soPntonline);
            }

            // height is the length of the straight link still needed between the branch line and
            // the main.
            var height = toPntonline.DistanceTo(soPntonline);
            var hYRotateFam = new HYRotateFamilyInstance();
            List<Pipe> pipes = new List<Pipe>();
            List<Pipe> reSelPipes = new List<Pipe>();
            // At or below 0.016404199475065617 the branch already reaches the projected point, so
            // no link pipe is made and the branch is elbowed straight onto a piece of the main.
            if (height <= 0.016404199475065617)
            {
                Pipe thisPipe = topipe.Piping;
                // The main is split only when the foot point lies on it at least 1.5 main
                // diameters from both ends. Otherwise nothing is built, info is left unchanged and
                // an empty list is returned.
                if (soLine.IsPointOnLine(soPntonline) && soLine.StartPoint.DistanceTo(soPntonline) >= soPipeDia * 1.5 && soLine.EndPoint.DistanceTo(soPntonline) >= soPipeDia * 1.5)
                {
                    // Separate yields the two pieces. Regenerate runs before the fitting so moved
                    // geometry is current. PickPipeByHeight chooses the upper piece for typnum 1
                    // and the lower for typnum 2, and that piece receives the elbow.
                    allresultpipe = sopipe.Separate(soPntonline);
                    hYRotateFam.MovePiping(allresultpipe[0]);
                    hYRotateFam.MovePiping(allresultpipe[1]);
                    hYRotateFam.MovePiping(thisPipe);
                    doc.Regenerate();
                    pipes = new List<Pipe>();
                    pipes.Add(PickPipeByHeight(allresultpipe, typnum));
                    pipes.Add(thisPipe);
                    hYPipeConn.NewElbowFitting(pipes, true);

                    reSelPipes.Add(allresultpipe[0]);
                    reSelPipes.Add(allresultpipe[1]);
                }
            }
            else if(height > (toPipeDia + soPipeDia) * 1.5)
            {
                Pipe thisPipe = topipe.Piping;
                // The link runs from the branch-line point to the main point, takes the branch
                // diameter, and is elbowed to the branch before the main is split.
                var newPipe = BradaDor.NewPipe(thisPipe, toPntonline, soPntonline);
                SetPipeDiameter(newPipe, toPipeDia);
                hYRotateFam.MovePiping(newPipe);
                pipes = new List<Pipe>();
                pipes.Add(thisPipe);
                pipes.Add(newPipe);
                hYPipeConn.NewElbowFitting(pipes, true);

                // This is the same split test as in the aligned case. If it fails, the link pipe
                // and its elbow stay in the model but an empty list is returned.
                if (soLine.IsPointOnLine(soPntonline) && soLine.StartPoint.DistanceTo(soPntonline) >= soPipeDia * 1.5 && soLine.EndPoint.DistanceTo(soPntonline) >= soPipeDia * 1.5)
                {
                    allresultpipe = sopipe.Separate(soPntonline);
                    hYRotateFam.MovePiping(allresultpipe[0]);
                    hYRotateFam.MovePiping(allresultpipe[1]);
                    hYRotateFam.MovePiping(newPipe);
                    doc.Regenerate();
                    pipes = new List<Pipe>();
                    pipes.Add(PickPipeByHeight(allresultpipe, typnum));
                    pipes.Add(newPipe);
                    hYPipeConn.NewElbowFitting(pipes, true);

                    reSelPipes.Add(allresultpipe[0]);
                    reSelPipes.Add(allresultpipe[1]);
                }
            }
            else
            {
                // Between the aligned tolerance and the link limit nothing is created, and info
                // carries the too-close message back to the caller.
                info = "散热器连接 - 连接实在是太难了 - 散热器连接管道和散热器距离过近，无法连接。";
            }

            return allresultpipe;
        }

        /// <summary>
        /// 获取管道未连接的端点连接件
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Connector FindFreeConnector(Pipe pipe)
        {
            // Returns the unconnected end connector. When both ends are free, the end connector
            // wins because it is checked last; when both are connected, the result is null.
            Connector resConnector = null;
            //取未连接的端点
            HYPiping<Pipe> pip = new HYPiping<Pipe>(pipe);
            if (!pip.StartConnector.Connector.IsConnected)
            {
                resConnector = pip.StartConnector.Connector;
            }

            if (!pip.EndConnector.Connector.IsConnected)
            {
                resConnector = pip.EndConnector.Connector;
            }
            return resConnector;
        }

        /// <summary>
        /// Returns the pipe whose midpoint is farthest from pnt. The comparison is strict against a
        /// running maximum that starts at 0, so ties keep the earlier pipe. An empty list, or
        /// midpoints lying exactly at pnt, give null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe FindFurthestPipe(IList<Pipe> pipes, XYZ pnt)
        {
            Pipe resPipe = null;
            //计算距离中间点最远的管段
            double maxDis = 0;
            foreach (var pipe in pipes)
            {
                HYPiping<Pipe> hYPipe = new HYPiping<Pipe>(pipe);
                XYZ xYZ = (hYPipe.StartConnector.Origin + hYPipe.EndConnector.Origin) / 2;
                if (xYZ.DistanceTo(pnt) > maxDis)
                {
                    maxDis = xYZ.DistanceTo(pnt);
                    resPipe = pipe;
                }
            }
            return resPipe;
        }

        /// <summary>
        /// Chooses between exactly two pipes by midpoint elevation: typnum 1 takes the higher and
        /// typnum 2 the lower. Any other count or typnum gives null. With equal Z, typnum 1 returns
        /// pipes[1] and typnum 2 returns pipes[0].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe PickPipeByHeight(IList<Pipe> pipes, int typnum)
        {
            Pipe resPipe = null;
            if (pipes.Count != 2)
            {
                return resPipe;
            }
            HYPiping<Pipe> hYPipe1 = new HYPiping<Pipe>(pipes[0]);
            HYPiping<Pipe> hYPipe2 = new HYPiping<Pipe>(pipes[1]);

            XYZ p1Xyz = (hYPipe1.StartConnector.Origin + hYPipe1.EndConnector.Origin) / 2;
            XYZ p2Xyz = (hYPipe2.StartConnector.Origin + hYPipe2.EndConnector.Origin) / 2;
            if (typnum == 1)
            {
                if (p1Xyz.Z > p2Xyz.Z)
                {
                    resPipe = pipes[0];
                }
                else
                {
                    resPipe = pipes[1];
                }
            }
            else if (typnum == 2)
            {
                if (p1Xyz.Z > p2Xyz.Z)
                {
                    resPipe = pipes[1];
                }
                else
                {
                    resPipe = pipes[0];
                }
            }
            return resPipe;
        }

        /// <summary>
        /// Returns the pipe whose midpoint is farthest from pnt for typenum 1, or nearest for
        /// typenum 2. minDis is seeded with the first pipe's distance and serves as the running
        /// best in both modes. Because the tests use &gt;= and &lt;=, the later of equally distant
        /// pipes wins. An empty list or any other typenum gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe PickPipeByDistance(IList<Pipe> pipes, XYZ pnt, int typenum)
        {
            Pipe resPipe = null;
            //按类型取距离中间点更远或更近的管段
            double minDis = 0;
            for (int i = 0; i < pipes.Count; i++)
            {
                HYPiping<Pipe> hYPipe = new HYPiping<Pipe>(pipes[i]);
                XYZ xYZ = (hYPipe.StartConnector.Origin + hYPipe.EndConnector.Origin) / 2;
                if (i == 0)
                {
                    minDis = xYZ.DistanceTo(pnt);
                }

                if (typenum == 1)
                {
                    if (xYZ.DistanceTo(pnt) >= minDis)
                    {
                        minDis = xYZ.DistanceTo(pnt);
                        resPipe = pipes[i];
                    }
                }

                if (typenum == 2)
                {
                    if (xYZ.DistanceTo(pnt) <= minDis)
                    {
                        minDis = xYZ.DistanceTo(pnt);
                        resPipe = pipes[i];
                    }
                }
            }
            return resPipe;
        }

        /// <summary>
        /// Returns whichever end of rippipe lies farther from the unbounded line through sppipe,
        /// and EndPoint on a tie. Only conLine's end points are read, so it stays bounded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetOuterEndPoint(HYPiping<Pipe> rippipe, HYPiping<Pipe> sppipe)
        {
            var conLine = new ObmeMex(rippipe.StartConnector.Origin, rippipe.EndConnector.Origin);
            var hLine = new ObmeMex(sppipe.StartConnector.Origin, sppipe.EndConnector.Origin);
            hLine.MakeUnBound();
            if (hLine.GetDistance(conLine.EndPoint) > hLine.GetDistance(conLine.StartPoint))
            {
                return conLine.StartPoint;
            }
            return conLine.EndPoint;
        }

        /// <summary>
        /// Extends the main for inlets, then the main for outlets, regenerating after each, and
        /// then sets DistanceOfEnd, ReDirection and IndexOfPipe on every radiator. Any failure
        /// shows a warning and returns an empty list. The result is a new list, sorted by distance,
        /// of the same parameter objects. Each record needs InExPipeConn and InConnector set
        /// beforehand, as AssignPipeConnections provides.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<RadiatorConnParam> PrepareRadiatorConnectors(List<RadiatorConnParam> radiatorList, ref XYZ startPoint)
        {
            List<RadiatorConnParam> atranum = new List<RadiatorConnParam>();

            //计算供回水管的管道连接
            //先供水管，这时默认供回水管道重合，或者起点重合
            if (!ExtendPipeToConnectors(ref radiatorList, 1, ref startPoint))
            {
                BelbeTec.Warning("供回水管道创建异常");
                return atranum;
            }

            // Regenerating lets the second pass, which may work on the same SupplyPipe, read its
            // extended ends.
            Doc.Regenerate();

            //回水管道
            if (!ExtendPipeToConnectors(ref radiatorList, 2, ref startPoint))
            {
                BelbeTec.Warning("供回水管道创建异常");
                return atranum;
            }

            Doc.Regenerate();

            //更新供回水
            if (SupplyPipe == null)
            {
                BelbeTec.Warning("供回水管道创建异常");
                return atranum;
            }

            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(SupplyPipe);
            var pnt1 = hyPipe.StartConnector.Origin;
            var pnt2 = hyPipe.EndConnector.Origin;
            //连接线主方向
            var dirVector = pnt1.Subtract(pnt2).Normalize();
            //确保pnt1与startpoint平齐
            startPoint = pnt1.DistanceTo(startPoint) > pnt2.DistanceTo(startPoint) ? pnt2 : pnt1;

            double ang = 0.0001;
            foreach (var radiatorParam in radiatorList)
            {
                var inPipeCon = radiatorParam.InExPipeConn;
                //距离供回水管道起点的距离
                var dis = inPipeCon.Origin.DistanceTo(startPoint);
                radiatorParam.DistanceOfEnd = dis;
                //计算垂直立管方向，使用散热器入口的方向
                var dirVector2 = radiatorParam.InConnector.CoordinateSystem.BasisZ;
                //计算主方向和垂直立管方向的垂直轴，然后计算其真实夹角
                var dirVectorCross = dirVector.CrossProduct(dirVector2);
                // The angle is measured about their cross-product axis, so it can fall anywhere in
                // a full turn; that is why both π/2 and 3π/2 count as perpendicular below.
                var angle = BradaDor.GetTwoVectorAngle(dirVector, dirVector2, dirVectorCross);

                // ReDirection 0 means the inlet axis is parallel or opposite to the main, 1 means
                // perpendicular, and 2 means any other angle, each within 0.0001 radians.
                if (angle <= ang || Math.Abs(angle - Math.PI) <= ang || Math.Abs(angle - 2 * Math.PI) < ang)
                {
                    radiatorParam.ReDirection = 0;
                }
                else if (Math.Abs(angle - 0.5 * Math.PI) <= ang || Math.Abs(angle - 1.5 * Math.PI) <= ang)
                {
                    radiatorParam.ReDirection = 1;
                }
                else
                {
                    radiatorParam.ReDirection = 2;
                }
            }
            // OrderBy is stable, so radiators at equal distance keep their input order.
            atranum = radiatorList.OrderBy(i => i.DistanceOfEnd).ToList();
            var indexOfPipe = 1;
            for (int i = 0; i < atranum.Count; i++)
            {
                if (i == 0)
                {
                    atranum[i].IndexOfPipe = indexOfPipe;
                }
                else
                {
                    // Each radiator is compared with its predecessor, not with its group's first
                    // member, so small gaps chain. Distances 1.00, 1.02, 1.04 and 2.00 give
                    // IndexOfPipe 1, 1, 1, 2, because each 0.02 step is below 0.0328 but the 0.96
                    // step is not.
                    if (Math.Abs(atranum[i].DistanceOfEnd - atranum[i - 1].DistanceOfEnd) < 0.03280839895013123)
                    {
                        atranum[i].IndexOfPipe = indexOfPipe;
                    }
                    else
                    {
                        indexOfPipe++;
                        atranum[i].IndexOfPipe = indexOfPipe;
                    }
                }
            }
            return atranum;
        }

        /// <summary>
        /// Performs the same computation as PrepareRadiatorConnectors but shows no warnings. The
        /// results of both extension passes are ignored, and only the regenerate inside
        /// ExtendPipeToConnectors runs. The sole early exit is a missing SupplyPipe, which silently
        /// returns an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<RadiatorConnParam> PrepareConnectorsQuietly(List<RadiatorConnParam> radiatorList, ref XYZ startPoint)
        {
            List<RadiatorConnParam> atranum = new List<RadiatorConnParam>();

            //计算供回水管的管道连接
            //先供水管，这时默认供回水管道重合，或者起点重合
            ExtendPipeToConnectors(ref radiatorList, 1, ref startPoint);
            //回水管道
            ExtendPipeToConnectors(ref radiatorList, 2, ref startPoint);

            //更新供回水
            if (SupplyPipe == null)
            {
                return atranum;
            }

            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(SupplyPipe);
            var pnt1 = hyPipe.StartConnector.Origin;
            var pnt2 = hyPipe.EndConnector.Origin;
            //连接线主方向
            var dirVector = pnt1.Subtract(pnt2).Normalize();
            //确保pnt1与startpoint平齐
            startPoint = pnt1.DistanceTo(startPoint) > pnt2.DistanceTo(startPoint) ? pnt2 : pnt1;

            double ang = 0.0001;
            foreach (var radiatorParam in radiatorList)
            {
                var inPipeCon = radiatorParam.InExPipeConn;
                //距离供回水管道起点的距离
                var dis = inPipeCon.Origin.DistanceTo(startPoint);
                radiatorParam.DistanceOfEnd = dis;
                //计算垂直立管方向，使用散热器入口的方向
                var dirVector2 = radiatorParam.InConnector.CoordinateSystem.BasisZ;
                //计算主方向和垂直立管方向的垂直轴，然后计算其真实夹角
                var dirVectorCross = dirVector.CrossProduct(dirVector2);
                var angle = BradaDor.GetTwoVectorAngle(dirVector, dirVector2, dirVectorCross);

                if (angle <= ang || Math.Abs(angle - Math.PI) <= ang || Math.Abs(angle - 2 * Math.PI) < ang)
                {
                    radiatorParam.ReDirection = 0;
                }
                else if (Math.Abs(angle - 0.5 * Math.PI) <= ang || Math.Abs(angle - 1.5 * Math.PI) <= ang)
                {
                    radiatorParam.ReDirection = 1;
                }
                else
                {
                    radiatorParam.ReDirection = 2;
                }
            }
            atranum = radiatorList.OrderBy(i => i.DistanceOfEnd).ToList();
            var indexOfPipe = 1;
            for (int i = 0; i < atranum.Count; i++)
            {
                if (i == 0)
                {
                    atranum[i].IndexOfPipe = indexOfPipe;
                }
                else
                {
                    if (Math.Abs(atranum[i].DistanceOfEnd - atranum[i - 1].DistanceOfEnd) < 0.03280839895013123)
                    {
                        atranum[i].IndexOfPipe = indexOfPipe;
                    }
                    else
                    {
                        indexOfPipe++;
                        atranum[i].IndexOfPipe = indexOfPipe;
                    }
                }
            }
            return atranum;
        }

        /// <summary>
        /// Stretches one main so it spans the projection of every radiator's branch connector, and
        /// records the projected points on each record. Import 1 reads inlet connectors and sets
        /// the In points; import 2 reads outlet connectors and sets the Out points. ReturnPipe is
        /// used only for import 2 with ConnStyle 1; every other case uses SupplyPipe. False is
        /// returned only when that pipe is null. startPoint comes back as the main's end nearest
        /// the incoming point, possibly moved outward.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExtendPipeToConnectors(ref List<RadiatorConnParam> radiatorList, int import, ref XYZ startPoint)
        {
            HYPiping<Pipe> hyPipe = null;
            if (import == 2 && ConnStyle == 1)
            {
                if (ReturnPipe != null)
                {
                    hyPipe = new HYPiping<Pipe>(ReturnPipe);
                }
            }
            else
            {
                if (SupplyPipe != null)
                {
                    hyPipe = new HYPiping<Pipe>(SupplyPipe);
                }
            }

            if (hyPipe == null)
            {
                return false;
            }

            var pnt1 = hyPipe.StartConnector.Origin;
            var pnt2 = hyPipe.EndConnector.Origin;
            XYZ startP;
            //确定第一个点
            if (pnt1.DistanceTo(startPoint) < pnt2.DistanceTo(startPoint))
            {
                startPoint = pnt1;
                startP = pnt2;
            }
            else
            {
                startPoint = pnt2;
                startP = pnt1;
            }
            var hLine = new ObmeMex(pnt1, pnt2);
            hLine.MakeUnBound();
            foreach (var radiatorParam in radiatorList)
            {
                Connector exPipeConn = radiatorParam.InExPipeConn;
                if (import == 2)
                {
                    exPipeConn = radiatorParam.OutExPipeConn;
                }

                if (exPipeConn != null)
                {
                    var pnt = exPipeConn.Origin;
                    var pointOnLine = hLine.GetProject(pnt);
                    if (import == 1)
                    {
                        radiatorParam.PntOnPipeIn = pointOnLine;
                        // PntOnFace keeps the projection's plan position but takes the connector's
                        // own elevation.
                        radiatorParam.PntOnFaceIn = new XYZ(pointOnLine.X, pointOnLine.Y, pnt.Z);
                    }
                    if (import == 2)
                    {
                        radiatorParam.PntOnPipeOut = pointOnLine;
                        radiatorParam.PntOnFaceOut = new XYZ(pointOnLine.X, pointOnLine.Y, pnt.Z);
                    }
                    // When IsPointOnLine rejects the projection, the nearer end moves to it. For a
                    // main from (0,0,0) to (10,0,0) with startPoint at the origin and a projection
                    // at (12,0,0), dis1 is 12 and dis2 is 2, so startP becomes (12,0,0) and the
                    // line is rebuilt from 0 to 12 for the next radiator.
                    if (!hLine.IsPointOnLine(pointOnLine))
                    {
                        //延长供回水管
                        //取更小的那个
                        var dis1 = startPoint.DistanceTo(pointOnLine);
                        var dis2 = startP.DistanceTo(pointOnLine);
                        if (dis1 > dis2)
                        {
                            startP = pointOnLine;
                        }
                        else
                        {
                            startPoint = pointOnLine;
                        }
                        hLine = new ObmeMex(startPoint, startP);
                        hLine.MakeUnBound();
                    }
                }
            }
            // The result goes to returnBranchPipe or supplyBranchPipe to match the pipe chosen at
            // the top, so both tests must stay identical.
            if (import == 2 && ConnStyle == 1)
            {
                returnBranchPipe = hyPipe.Extend(startPoint, startP);
            }
            else
            {
                supplyBranchPipe = hyPipe.Extend(startPoint, startP);
            }

            Doc.Regenerate();
            return true;
        }

        /// <summary>
        /// Builds one record per family instance, in input order, with the extension lengths
        /// converted from millimetres to API units. Pipe and projected-point fields remain unset
        /// until later steps; the fields match those set by CreateConnParam.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<RadiatorConnParam> CreateConnParams(IList<FamilyInstance> lsTalList)
        {
            List<RadiatorConnParam> paramList = new List<RadiatorConnParam>();
            //获取所有的末端属性
            foreach (var fi in lsTalList)
            {
                var conParam = new RadiatorConnParam();
                conParam.ElementId = fi.Id.IntegerValue;
                conParam.InExtend = UnitConvert.CovertToAPI(inExtendLength, DisplayUnitType.DUT_MILLIMETERS);
                conParam.OutExtend = UnitConvert.CovertToAPI(outExtendLength, DisplayUnitType.DUT_MILLIMETERS);

                //其进出管道连接
                Connector ipCon = null;
                Connector opCon = null;
                ResolveConnectors(fi, ref ipCon, ref opCon);
                conParam.InConnector = ipCon;
                conParam.OutConnector = opCon;
                conParam.FacingOrientation = fi.FacingOrientation;

                paramList.Add(conParam);
            }

            return paramList;
        }

        /// <summary>
        /// 读取元素的连接类型参数，确定供回水连接
        /// </summary>
        /// <param name="file"></param>
        /// <param name="supplyPipe"></param>
        /// <param name="returnPipe"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadConnectionFlags(int file, ref bool supplyPipe, ref bool returnPipe)
        {
            // Looks up the element by integer id in document and reads its "连接类型" text. When the
            // parameter is absent, both flags keep the caller's values.
            ElementId connId = new ElementId(file);
            var parameter = document.GetElementById(connId).GetParameter("连接类型");
            if (parameter == null)
            {
                return;
            }

            var style = parameter.AsString();
            switch (style)
            {
                case "供水No.1":
                case "供水":
                case "Supply No.1":
                case "Supply":
                    supplyPipe = true;
                    returnPipe = false;
                    break;
                case "回水No.2":
                case "回水":
                case "Return No.2":
                case "Return":
                    supplyPipe = false;
                    returnPipe = true;
                    break;
                case "供回水No.3":
                case "Supply and Return No.3":
                    supplyPipe = true;
                    returnPipe = true;
                    break;
                // The unnumbered supply-and-return value sets both flags, like the "No.3"
                // variant.
                case "供回水":
                case "Supply and Return":
                    supplyPipe = true;
                    returnPipe = true;
                    break;
                // Any other text, including a null string, falls back to supply only.
                default:
                    supplyPipe = true;
                    returnPipe = false;
                    break;
            }
        }

        /// <summary>
        /// Single-instance form of the per-instance setup in CreateConnParams.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private RadiatorConnParam CreateConnParam(FamilyInstance fi)
        {
            var conParam = new RadiatorConnParam() { ElementId = fi.Id.IntegerValue, InExtend = UnitConvert.CovertToAPI(inExtendLength, DisplayUnitType.DUT_MILLIMETERS), OutExtend = UnitConvert.CovertToAPI(outExtendLength, DisplayUnitType.DUT_MILLIMETERS) };
            Connector ipCon = null;
            Connector opCon = null;
            ResolveConnectors(fi, ref ipCon, ref opCon);
            conParam.InConnector = ipCon;
            conParam.OutConnector = opCon;
            conParam.FacingOrientation = fi.FacingOrientation;
            return conParam;
        }

        /// <summary>
        /// 为散热器参数分配连接管道
        /// </summary>
        /// <param name="radiatorList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<RadiatorConnParam> BuildConnParams(List<RadiatorConnParam> radiatorList)
        {
            // Keeps only records for which AssignPipeConnections returns non-null. The kept items
            // are the same objects passed in, now with their pipe fields filled.
            List<RadiatorConnParam> resultList = new List<RadiatorConnParam>();
            ////获取对应的管道
            foreach (var radParam in radiatorList)
            {
                //进出水管的顺序
                RadiatorConnParam newParam = AssignPipeConnections(radParam);
                if (newParam != null)
                {
                    resultList.Add(newParam);
                }
            }
            return resultList;
        }

        /// <summary>
        /// 为每一个散热器计算可以连接的供水管或者回水管
        /// </summary>
        /// <param name="conParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private RadiatorConnParam AssignPipeConnections(RadiatorConnParam conParam)
        {
            // The record is updated in place and returned, not copied. With no return main, the
            // outlet side is also taken from SupplyPipe using mode 2.
            var resPa = conParam;
            Pipe pipe = null;
            Connector conn = null;
            if (SupplyPipe != null)
            {
                pipe = CreateConnectedPipe(SupplyPipe, 1, conParam, ref conn);
                resPa.InPipe = pipe;
                resPa.InExPipeConn = conn;
            }
            if (ReturnPipe != null)
            {
                pipe = CreateConnectedPipe(ReturnPipe, 2, conParam, ref conn);
                resPa.OutPipe = pipe;
                resPa.OutExPipeConn = conn;
            }

            //只有供水，同样使用
            if (ReturnPipe == null && SupplyPipe != null)
            {
                pipe = CreateConnectedPipe(SupplyPipe, 2, conParam, ref conn);
                resPa.OutPipe = pipe;
                resPa.OutExPipeConn = conn;
            }

            //散热器入口与供回水管道均未连接，返回null
            if (pipe == null)
            {
                return null;
            }
            return resPa;
        }
    }
}
