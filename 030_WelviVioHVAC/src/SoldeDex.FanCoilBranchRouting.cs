/*
 * Builds the pipe work that takes a main pipe to a secondary pipe and takes a pipe to each fan
 * coil connector, all as partial members of SoldeDex. ConnectPipeWithFittings and
 * ConnectPipeWithOffset both find the main pipe's end nearer the secondary pipe and project it
 * onto the secondary pipe's unbounded line. From the height gap between the two pipes they either
 * join at that level or add a vertical run, then place a tee or an elbow. Each returns the split
 * piece of the secondary pipe to branch from next. The fan coil methods create connecting pipes,
 * then hand the remaining coils to CreateBranchPipes from a starting point chosen by
 * GetNearerConnectorOrigin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// 从主管道往次管道布管
        /// </summary>
        /// <param name="p_pipeMain">主管道</param>
        /// <param name="p_pipeLong">次管道</param>
        /// <param name="p_xyz">分支B点位置</param>
        /// <param name="error">报错信息有的话返回</param>
        /// <param name="isGroup">是否进行成组操作</param>
        /// <returns>下一次分支所使用的主管道</returns>
        private Pipe ConnectPipeWithFittings(Pipe p_pipeMain, Pipe p_pipeLong, XYZ p_xyz, ref string error, bool isGroup = false, List<FamilySymbol> p_list = null)
        {
            // Stays the unsplit secondary pipe unless a tee is placed, in which case it becomes
            // the split piece farther from p_xyz.
            Pipe p_returnPipe = p_pipeLong;
            HYPiping<Pipe> piping0 = new HYPiping<Pipe>(p_pipeMain);
            HYPiping<Pipe> piping = new HYPiping<Pipe>(p_pipeLong);

            Document doc = p_pipeMain.Document;
            double diameter0 = piping0.GetDiameter();
            double diameter = piping.GetDiameter();

            XYZ xyz1 = piping.StartConnector.Origin;
            XYZ xyz2 = piping.EndConnector.Origin;
            ObmeMex line1 = new ObmeMex(xyz1, xyz2);
            // The secondary pipe's line is made unbounded so the projection below can land beyond
            // either end; whether it lands on the real pipe is tested later with IsPointOnLine.
            line1.MakeUnBound();
            XYZ xyz3 = piping0.StartConnector.Origin;
            XYZ xyz4 = piping0.EndConnector.Origin;
            ObmeMex line0 = new ObmeMex(xyz3, xyz4);
            // xyz0 is the endpoint of the main pipe that lies nearer the secondary pipe's line, so
            // new runs always start from that end.
            XYZ xyz0 = GetFartherEndPoint(piping0, piping);
            // pa1 is xyz0 projected onto the secondary pipe's line. pa keeps pa1's plan position
            // but takes xyz0's height, so it is the corner point at the main pipe's level.
            XYZ pa1 = line1.GetProject(xyz0);
            XYZ pa = new XYZ(pa1.X, pa1.Y, xyz0.Z);
            // pa and pa1 differ only in Z, so dis is the vertical gap between the main pipe's end
            // and the secondary pipe at the projected point.
            double dis = pa1.DistanceTo(pa);
            List<Pipe> pipes = null;
            IList<Pipe> fittingList = new List<Pipe>();
                     
            HYRotateFamilyInstance m_RotationFitting_per = new HYRotateFamilyInstance();            
            // A gap at or below this fixed threshold counts as the same level, and no vertical run
            // is added.
            if (dis <= 0.016404199475065617) {
                Pipe branchPipe = piping0.Piping;
                // If pa1 is not on the main pipe's line, a new run from the main pipe's end to pa1
                // is added and elbowed on. From then on it stands in as branchPipe.
                if (!line0.IsPointOnCurveLine(pa1))
                {
                    Pipe newRun = BradaDor.NewPipe(piping0.Piping, xyz0, pa1);
                    SetPipeDiameter(branchPipe, diameter0);
                    fittingList = new List<Pipe>();
                    fittingList.Add(branchPipe);
                    fittingList.Add(newRun);
                    NewElbowFitting(fittingList, true);
                    branchPipe = newRun;
                }
                // A tee is only placed when pa1 lies on the secondary pipe and is at least 1.5
                // diameters from each end. For example, with diameter 0.1 and pa1 0.12 from the
                // start, 0.12 < 0.15, so the elbow branch below is used and the secondary pipe is
                // not split.
                if (line1.IsPointOnLine(pa1) && line1.StartPoint.DistanceTo(pa1) >= diameter * 1.5 && line1.EndPoint.DistanceTo(pa1) >= diameter * 1.5)
                {                   
                    // Separate splits the secondary pipe at pa1, and pipes[0] and pipes[1] are the
                    // two pieces the tee joins.
                    pipes = piping.Separate(pa1);
                    m_RotationFitting_per.MovePiping(pipes[0]);
                    m_RotationFitting_per.MovePiping(pipes[1]);
                    m_RotationFitting_per.MovePiping(branchPipe);
                    // The model is regenerated after the split and moves so that the pieces'
                    // connector positions are current before they are measured and fitted.
                    doc.Regenerate();
                    
                    // The piece whose midpoint is farther from p_xyz is returned as the main pipe
                    // for the next branch.
                    p_returnPipe = FindFarthestPipe(pipes, p_xyz);
                    fittingList = new List<Pipe>();
                    fittingList.Add(pipes[0]);
                    fittingList.Add(pipes[1]);
                    fittingList.Add(branchPipe);
                    NewTeeFitting(ref fittingList, true);
                }
                else
                {
                    // Too close to an end, or off the pipe: the branch run is joined straight to
                    // the whole secondary pipe with an elbow, and p_returnPipe stays the unsplit
                    // pipe.
                    fittingList = new List<Pipe>();
                    fittingList.Add(piping.Piping);
                    fittingList.Add(branchPipe);
                    NewElbowFitting(fittingList, true);
                }
                if (isGroup)
                {
                    // The grouping is run on branchPipe from xyz0 after the fittings are placed. A
                    // false result throws, so the pipes and fittings made above exist when the
                    // exception leaves.
                    GroupValueManage manage = new GroupValueManage(branchPipe.Document, branchPipe, xyz0, 100, p_list, true);
                    if (!manage.Go())
                        throw new Exception("更改组名失败");
                }
            }
            else if (dis > (diameter0 + diameter) * 1.5)
            {
                Pipe branchPipe = piping0.Piping;
                // Same extension as the level case, but the new run ends at pa, at the main pipe's
                // height, so the vertical run can start there.
                if (!line0.IsPointOnCurveLine(pa))
                {
                    Pipe newRun = BradaDor.NewPipe(piping0.Piping, xyz0, pa);
                    SetPipeDiameter(branchPipe, diameter0);
                    fittingList = new List<Pipe>();
                    fittingList.Add(branchPipe);
                    fittingList.Add(newRun);
                    NewElbowFitting(fittingList, true);
                    branchPipe = newRun;
                }
                // pipe_each is the vertical run from pa down or up to pa1 on the secondary pipe,
                // made at the main pipe's diameter.
                Pipe pipe_each = BradaDor.NewPipe(piping0.Piping, pa, pa1);
                SetPipeDiameter(pipe_each, diameter0);
                m_RotationFitting_per.MovePiping(pipe_each);
                fittingList = new List<Pipe>();
                fittingList.Add(branchPipe);
                fittingList.Add(pipe_each);
                NewElbowFitting(fittingList, true);
                // The secondary pipe is joined to the lower end of pipe_each with the same
                // tee-or-elbow rule as the level case.
                if (line1.IsPointOnLine(pa1) && line1.StartPoint.DistanceTo(pa1) >= diameter * 1.5 && line1.EndPoint.DistanceTo(pa1) >= diameter * 1.5)
                {
                    pipes = piping.Separate(pa1);
                    m_RotationFitting_per.MovePiping(pipes[0]);
                    m_RotationFitting_per.MovePiping(pipes[1]);
                    m_RotationFitting_per.MovePiping(pipe_each);
                    doc.Regenerate();
                    p_returnPipe = FindFarthestPipe(pipes, p_xyz);
                    fittingList = new List<Pipe>();
                    fittingList.Add(pipes[0]);
                    fittingList.Add(pipes[1]);
                    fittingList.Add(pipe_each);
                    NewTeeFitting(ref fittingList, true);
                }
                else
                {
                    fittingList = new List<Pipe>();
                    fittingList.Add(piping.Piping);
                    fittingList.Add(pipe_each);
                    NewElbowFitting(fittingList, true);
                }
                if (isGroup)
                {
                    GroupValueManage manage = new GroupValueManage(branchPipe.Document, branchPipe, xyz0, 100, p_list, true);
                    if (!manage.Go())
                        throw new Exception("更改组名失败");
                }
            }          
            else
            {
                // Gaps above the level threshold but not above 1.5 times the summed diameters
                // leave no room for two elbows. Nothing is created, and the unsplit secondary pipe
                // is returned.
                error = "主管道或次管道直径太小";                
            }
            return p_returnPipe;
        }

        /// <summary>
        /// Works like ConnectPipeWithFittings, but the height of the vertical run's top comes from
        /// GetOffsetPoint with disA instead of the main pipe's end. Only upward runs are allowed,
        /// and error is set instead of creating pipes when the gap is downward or too small.
        /// </summary>
        private Pipe ConnectPipeWithOffset(Pipe p_pipeMain, Pipe p_pipeLong, XYZ p_xyz, ref string error, double disA,
            bool isGroup = false, List<FamilySymbol> p_list = null)
        {
            Pipe p_returnPipe = p_pipeLong;
            HYPiping<Pipe> piping0 = new HYPiping<Pipe>(p_pipeMain);
            HYPiping<Pipe> piping = new HYPiping<Pipe>(p_pipeLong);

            Document doc = p_pipeMain.Document;
            double diameter0 = piping0.GetDiameter();
            double diameter = piping.GetDiameter();

            XYZ xyz1 = piping.StartConnector.Origin;
            XYZ xyz2 = piping.EndConnector.Origin;
            ObmeMex line1 = new ObmeMex(xyz1, xyz2);
            line1.MakeUnBound();
            XYZ xyz3 = piping0.StartConnector.Origin;
            XYZ xyz4 = piping0.EndConnector.Origin;
            ObmeMex line0 = new ObmeMex(xyz3, xyz4);
            XYZ xyz0 = GetFartherEndPoint(piping0, piping);
            XYZ pa1 = line1.GetProject(xyz0);
            XYZ pa = new XYZ(pa1.X, pa1.Y, xyz0.Z);

            // singleDis is the height of the offset point above pa1. Negative values mean the
            // offset point is below the secondary pipe.
            double singleDis = GetOffsetPoint(xyz0, pa, disA).Z - pa1.Z;
            List<Pipe> pipes = null;
            IList<Pipe> fittingList = new List<Pipe>();
            HYRotateFamilyInstance m_RotationFitting_per = new HYRotateFamilyInstance();
            // line0 is rebuilt at xyz0's height, so the on-line test below compares plan positions
            // at the main pipe end's level.
            line0 = new ObmeMex(new XYZ(xyz3.X, xyz3.Y, xyz0.Z), new XYZ(xyz4.X, xyz4.Y, xyz0.Z));
            // Offsets within half the summed diameters are treated as one level. With both
            // diameters 0.1, |singleDis| ≤ 0.1 joins directly, singleDis < −0.1 is rejected as
            // downward, 0.1 to 0.3 is rejected as too small, and 0.3 or more gets a vertical run.
            if (Math.Abs(singleDis) <= (diameter0 + diameter) / 2)
            {
                Pipe branchPipe = piping0.Piping;
                if (!line0.IsPointOnCurveLine(pa))
                {
                    // In this level case the run goes straight to pa1 on the secondary pipe rather
                    // than to pa.
                    Pipe newRun = BradaDor.NewPipe(piping0.Piping, xyz0, pa1);
                    SetPipeDiameter(branchPipe, diameter0);
                    fittingList = new List<Pipe>();
                    fittingList.Add(branchPipe);
                    fittingList.Add(newRun);
                    NewElbowFitting(fittingList, true);
                    branchPipe = newRun;
                }
                if (line1.IsPointOnLine(pa1) && line1.StartPoint.DistanceTo(pa1) >= diameter * 1.5 && line1.EndPoint.DistanceTo(pa1) >= diameter * 1.5)
                {
                    pipes = piping.Separate(pa1);
                    m_RotationFitting_per.MovePiping(pipes[0]);
                    m_RotationFitting_per.MovePiping(pipes[1]);
                    doc.Regenerate();
                    p_returnPipe = FindFarthestPipe(pipes, p_xyz);
                    fittingList = new List<Pipe>();
                    fittingList.Add(pipes[0]);
                    fittingList.Add(pipes[1]);
                    fittingList.Add(branchPipe);
                    NewTeeFitting(ref fittingList, true);
                }
                else
                {
                    fittingList = new List<Pipe>();
                    fittingList.Add(piping.Piping);
                    fittingList.Add(branchPipe);
                    NewElbowFitting(fittingList, true);
                }
                if (isGroup)
                {
                    GroupValueManage manage = new GroupValueManage(branchPipe.Document, branchPipe, xyz0, 100, p_list, true);
                    if (!manage.Go())
                        throw new Exception("更改组名失败");
                }
            }
            else if (singleDis < 0)
            {                
                error = "目前只能向上布管，无法向下布管，垂直方向坐标计算此水管穿过";
            }
            else if (singleDis >= (diameter0 + diameter) * 1.5)
            {                
                // xyzNew is the top of the vertical run. It stays pa when pa already lies on the
                // flattened main pipe line, and otherwise moves to the offset point.
                XYZ xyzNew = pa;
                Pipe branchPipe = piping0.Piping;
                if (!line0.IsPointOnCurveLine(pa))
                {
                    // The main pipe is extended to the offset point, and the vertical run then
                    // starts there.
                    xyzNew = GetOffsetPoint(xyz0, pa, disA);
                    Pipe newRun = BradaDor.NewPipe(piping0.Piping, xyz0, xyzNew);
                    SetPipeDiameter(branchPipe, diameter0);
                    fittingList = new List<Pipe>();
                    fittingList.Add(branchPipe);
                    fittingList.Add(newRun);
                    NewElbowFitting(fittingList, true);
                    branchPipe = newRun;
                }
                // The vertical run goes from xyzNew to pa1 on the secondary pipe, at the main
                // pipe's diameter.
                Pipe pipe_each = BradaDor.NewPipe(piping0.Piping, xyzNew, pa1);
                SetPipeDiameter(pipe_each, diameter0);
                m_RotationFitting_per.MovePiping(pipe_each);
                fittingList = new List<Pipe>();
                fittingList.Add(branchPipe);
                fittingList.Add(pipe_each);
                NewElbowFitting(fittingList, true);

                if (line1.IsPointOnLine(pa1) && line1.StartPoint.DistanceTo(pa1) >= diameter * 1.5 && line1.EndPoint.DistanceTo(pa1) >= diameter * 1.5)
                {
                    pipes = piping.Separate(pa1);                    
                    m_RotationFitting_per.MovePiping(pipes[0]);
                    m_RotationFitting_per.MovePiping(pipes[1]);
                    doc.Regenerate();
                    p_returnPipe = FindFarthestPipe(pipes, p_xyz);
                    fittingList = new List<Pipe>();
                    fittingList.Add(pipes[0]);
                    fittingList.Add(pipes[1]);
                    fittingList.Add(pipe_each);
                    NewTeeFitting(ref fittingList, true);
                }
                else
                {
                    fittingList = new List<Pipe>();
                    fittingList.Add(piping.Piping);
                    fittingList.Add(pipe_each);
                    NewElbowFitting(fittingList, true);
                }
                if (isGroup)
                {
                    GroupValueManage manage = new GroupValueManage(branchPipe.Document, branchPipe, xyz0, 100, p_list, true);
                    if (!manage.Go())
                        throw new Exception("更改组名失败");
                }
            }
            else
            {
                // Upward offsets between half and 1.5 times the summed diameters land here, and no
                // pipes are created.
                error = "主管道或次管道直径太小";
            }
            return p_returnPipe;
        }

        /// <summary>
        /// 求一条管道上距另一条管道所在直线较近的端点
        /// </summary>
        /// <param name="pipe13">取端点的管道</param>
        /// <param name="pipe23">另一条管道</param>
        /// <returns></returns>
        private XYZ GetFartherEndPoint(HYPiping<Pipe> pipe13, HYPiping<Pipe> pipe23)
        {
            // Both lines come from the pipes' connector origins, and only the other pipe's line is
            // made unbounded, so distances are measured to its infinite extension.
            ObmeMex line13 = new ObmeMex(pipe13.StartConnector.Origin, pipe13.EndConnector.Origin);
            ObmeMex line23 = new ObmeMex(pipe23.StartConnector.Origin, pipe23.EndConnector.Origin);
            line23.MakeUnBound();
            // Returns the endpoint of pipe13 nearer to pipe23's line. When both ends are equally
            // near, EndPoint is returned.
            if (line23.GetDistance(line13.EndPoint) > line23.GetDistance(line13.StartPoint))
                return line13.StartPoint;
            else
                return line13.EndPoint;
        }
        /// <summary>
        /// 获取管径
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <returns></returns>
        private double GetPipeDiameter(Pipe pipe)
        {
            Document doc = pipe.Document;
            // The diameter parameter is read with AsDouble, so it is in Revit internal units, the
            // same units as the coordinates used elsewhere here.
            return pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
        }
        /// <summary>
        /// 从多管道中获取中点距离目标点最远的管道
        /// </summary>
        /// <param name="pipes"></param>
        /// <param name="p3"></param>
        /// <returns></returns>
        private Pipe FindFarthestPipe(List<Pipe> pipes, XYZ p3)
        {
            // Starting from null and distance 0 means an empty list, or pieces whose midpoints all
            // sit on p3, returns null.
            Pipe farthestPipe = null;
            double distance = 0;
            foreach (Pipe pipe in pipes)
            {
                HYPiping<Pipe> piping = new HYPiping<Pipe>(pipe);
                XYZ pipeMidpoint = piping.StartConnector.Origin.Add(piping.EndConnector.Origin) / 2;
                // The comparison is strict, so on equal distances the earlier pipe in the list is
                // kept.
                if (pipeMidpoint.DistanceTo(p3) > distance)
                {
                    distance = pipeMidpoint.DistanceTo(p3);
                    farthestPipe = pipe;
                }
            }
            return farthestPipe;
        }

        /// <summary>
        /// 查找与次管道同向且与主管道相连的另一段管道
        /// </summary>
        /// <param name="p_pipeMain">主管道</param>
        /// <param name="p_pipe">次管道</param>
        /// <param name="p_xyz">参考点</param>
        /// <returns>找到的管道，没有则返回null</returns>
        private Pipe FindAlignedNeighborPipe(Pipe p_pipeMain, Pipe p_pipe, XYZ p_xyz)
        {
            // Returns null unless exactly two pipes parallel to p_pipe are found in the results of
            // ConnectPipingPairs.
            Pipe p_returnPipe = null;
            IList<Pipe> pipeList = new List<Pipe>();
            List<HYPiping<Pipe>> pipings = new List<HYPiping<Pipe>>();
            HYPiping<Pipe> piping = new HYPiping<Pipe>(p_pipe);
            // The direction runs from end to start. Both it and its negation are accepted below,
            // so a pipe drawn either way counts as aligned.
            XYZ direction = piping.StartConnector.Origin.Subtract(piping.EndConnector.Origin).Normalize();
            pipings.Add(new HYPiping<Pipe>(p_pipeMain));
            pipings.Add(new HYPiping<Pipe>(p_pipe));
            // The main and secondary pipes are passed to ConnectPipingPairs, and the pipes it puts
            // in pipeList are the candidates searched.
            ConnectPipingPairs(pipings, p_pipe.Document, ref pipeList, false, 0, null);
            List<HYPiping<Pipe>> alignedPipings = new List<HYPiping<Pipe>>();
            HYPiping<Pipe> pipingMain = new HYPiping<Pipe>(p_pipeMain);
            foreach (Pipe pipe in pipeList)
            {
                HYPiping<Pipe> tempPiping = new HYPiping<Pipe>(pipe);
                XYZ tempDirection = tempPiping.StartConnector.Origin.Subtract(tempPiping.EndConnector.Origin).Normalize();
                // Candidates are kept when parallel to p_pipe within 0.0001 and not the main pipe
                // itself.
                if ((tempDirection.IsAlmostEqualTo(direction, 0.0001) || tempDirection.IsAlmostEqualTo(direction.Negate(), 0.0001))
                    && pipingMain.Piping.UniqueId != tempPiping.Piping.UniqueId)
                {
                    alignedPipings.Add(tempPiping);
                }
            }
            if (alignedPipings.Count == 2)
            {
                XYZ firstMidpoint = alignedPipings[0].StartConnector.Origin.Add(alignedPipings[0].EndConnector.Origin) / 2;
                XYZ secondMidpoint = alignedPipings[1].StartConnector.Origin.Add(alignedPipings[1].EndConnector.Origin) / 2;
                // Picks the aligned pipe whose midpoint is farther from p_xyz. On a tie the second
                // one is returned.
                p_returnPipe = p_xyz.DistanceTo(firstMidpoint) > secondMidpoint.DistanceTo(p_xyz) ? alignedPipings[0].Piping : alignedPipings[1].Piping;
            }
            return p_returnPipe;
        }

        /// <summary>
        /// 查找与目标管道同向、且不是给定两条管道的另一段管道
        /// </summary>
        /// <param name="p_pipe1">排除的管道1</param>
        /// <param name="p_pipe2">排除的管道2</param>
        /// <param name="p_pipe">目标管道</param>
        /// <param name="p_xyz">参考点</param>
        /// <returns>找到的管道，没有则返回null</returns>
        private Pipe FindOtherAlignedPipe(Pipe p_pipe1, Pipe p_pipe2, Pipe p_pipe, XYZ p_xyz)
        {
            // Same search as FindAlignedNeighborPipe with three pipes passed to
            // ConnectPipingPairs, excluding both p_pipe1 and p_pipe2 from the candidates.
            Pipe p_returnPipe = null;
            IList<Pipe> pipeList = new List<Pipe>();
            List<HYPiping<Pipe>> pipings = new List<HYPiping<Pipe>>();
            HYPiping<Pipe> piping = new HYPiping<Pipe>(p_pipe);
            XYZ direction = piping.StartConnector.Origin.Subtract(piping.EndConnector.Origin).Normalize();
            pipings.Add(new HYPiping<Pipe>(p_pipe1));
            pipings.Add(new HYPiping<Pipe>(p_pipe2));
            pipings.Add(new HYPiping<Pipe>(p_pipe));
            ConnectPipingPairs(pipings, p_pipe.Document, ref pipeList, false, 0, null);
            List<HYPiping<Pipe>> alignedPipings = new List<HYPiping<Pipe>>();
            HYPiping<Pipe> piping1 = new HYPiping<Pipe>(p_pipe1);
            HYPiping<Pipe> piping2 = new HYPiping<Pipe>(p_pipe2);
            foreach (Pipe pipe in pipeList)
            {
                HYPiping<Pipe> tempPiping = new HYPiping<Pipe>(pipe);
                XYZ tempDirection = tempPiping.StartConnector.Origin.Subtract(tempPiping.EndConnector.Origin).Normalize();
                if ((tempDirection.IsAlmostEqualTo(direction, 0.0001) || tempDirection.IsAlmostEqualTo(direction.Negate(), 0.0001))
                    && piping1.Piping.UniqueId != tempPiping.Piping.UniqueId
                    && piping2.Piping.UniqueId != tempPiping.Piping.UniqueId)
                {
                    alignedPipings.Add(tempPiping);
                }
            }
            // Exactly two aligned candidates are required, so zero, one, or three or more return
            // null.
            if (alignedPipings.Count == 2)
            {
                XYZ firstMidpoint = alignedPipings[0].StartConnector.Origin.Add(alignedPipings[0].EndConnector.Origin) / 2;
                XYZ secondMidpoint = alignedPipings[1].StartConnector.Origin.Add(alignedPipings[1].EndConnector.Origin) / 2;
                p_returnPipe = p_xyz.DistanceTo(firstMidpoint) > secondMidpoint.DistanceTo(p_xyz) ? alignedPipings[0].Piping : alignedPipings[1].Piping;
            }
            return p_returnPipe;
        }

        /// <summary>
        /// 沿主管道为每个风机盘管生成连接管并用弯头连接
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="p_pipeMain">主管道</param>
        /// <param name="p_fanCoils">风机盘管参数</param>
        /// <param name="error">报错信息</param>
        private void ConnectElbowsAlongPipe(Document doc, Pipe p_pipeMain, IList<FanCoilParameter> p_fanCoils, ref string error)
        {
            // Each fan coil gets its own connecting pipe from the main pipe, joined to it through
            // ElbowSlopePipeConnector.
            foreach (FanCoilParameter fanCoil in p_fanCoils)
            {
                Pipe pipe = CreateConnectingPipe(doc, p_pipeMain, fanCoil);
                ElbowSlopePipeConnector(pipe, p_pipeMain, ref error);
                // Regenerating inside the loop keeps the model current before the next fan coil's
                // pipe is created and connected.
                doc.Regenerate();
            }
        }

        /// <summary>
        /// 为每个风机盘管生成支管
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="p_pipe">主管道</param>
        /// <param name="p_fanCoils">风机盘管参数</param>
        /// <param name="p_index">序号</param>
        /// <param name="p_xyz">参考点</param>
        /// <param name="error">报错信息</param>
        /// <returns></returns>
        private XYZ CreateBranchPipes(Document doc, ref Pipe p_pipe, IList<FanCoilParameter> p_fanCoils, int p_index, XYZ p_xyz, ref string error)
        {
            // Every fan coil gets a connecting pipe from p_pipe. An extra pipe to the face point
            // is added only when the gap allows it.
            foreach (FanCoilParameter fanCoil in p_fanCoils)
            {
                Pipe connectPipe = CreateConnectingPipe(doc, p_pipe, fanCoil);
                // dis is the length from the point on the pipe to the point on the face.
                // connDiameter is the fan coil connector's diameter.
                double dis = fanCoil.PointOnPipe.DistanceTo(fanCoil.PointOnFace);
                double connDiameter = fanCoil.Connector.Radius * 2;
                HYPiping<Pipe> piping = new HYPiping<Pipe>(p_pipe);
                double diameter = piping.GetDiameter();
                // A pipe is only added when the gap exceeds 1.5 times the summed diameters. With
                // diameter 0.1 and connDiameter 0.05, that means dis above 0.225. Shorter gaps
                // keep only the connecting pipe.
                if (dis > (diameter + connDiameter) * 1.5)
                {
                    // The new pipe takes p_pipe's system type and pipe type, the active view's
                    // level and the connector's diameter, and runs from the face point to the pipe
                    // point.
                    Pipe pipe_each = RevitDocumentExtension.CreatHYPipe(doc, GetPipingSystemType(p_pipe), GetPipeType(p_pipe),
                        doc.ActiveView.GenLevel, fanCoil.PointOnFace, fanCoil.PointOnPipe, connDiameter);
                    // The elbow joins the connecting pipe and the new pipe at the face point.
                    ConnectWithElbow(connectPipe, pipe_each, fanCoil.PointOnFace, fanCoil.PointOnFace);
                    doc.Regenerate();
                }
            }
            doc.Regenerate();
            // p_xyz is returned unchanged.
            return p_xyz;
        }

        /// <summary>
        /// 连接同一设备两侧的支管，并继续为后续风机盘管布管
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="p_pipe">主管道</param>
        /// <param name="p_fanCoils">风机盘管参数</param>
        /// <param name="p_index">序号</param>
        /// <param name="p_xyz">参考点</param>
        /// <param name="error">报错信息</param>
        /// <returns></returns>
        private XYZ ConnectBranchPipes(Document doc, ref Pipe p_pipe, IList<FanCoilParameter> p_fanCoils, int p_index, XYZ p_xyz, ref string error)
        {
            // sameIndex ends as the last index whose IndexOfElement equals the first fan coil's.
            // It stays 0 when no other fan coil shares that element. An empty list reaches
            // p_fanCoils[0] in the else branch and throws.
            int sameIndex = 0;
            for (int i = 0; i < p_fanCoils.Count; i++)
            {
                if (p_fanCoils[0].IndexOfElement == p_fanCoils[i].IndexOfElement)
                {
                    sameIndex = i;
                }
            }
            IList<Pipe> fittingList = new List<Pipe>();
            // Two fan coil entries on the same element, at index 0 and sameIndex, each get a
            // connecting pipe from p_pipe.
            if (sameIndex != 0)
            {
                Pipe firstConnectingPipe = CreateConnectingPipe(doc, p_pipe, p_fanCoils[0]);
                Pipe secondConnectingPipe = CreateConnectingPipe(doc, p_pipe, p_fanCoils[sameIndex]);
                XYZ xyz0 = p_fanCoils[0].ConnPoint;
                XYZ xyz1 = p_fanCoils[sameIndex].ConnPoint;
                double connDiameter = p_fanCoils[0].Connector.Radius * 2;
                double diameter = new HYPiping<Pipe>(p_pipe).GetDiameter();
                // When both entries share one face point (within 0.001), the two connecting pipes
                // meet there, and the gap from that point to the pipe decides the fitting.
                if (p_fanCoils[0].PointOnFace.IsAlmostEqualTo(p_fanCoils[sameIndex].PointOnFace, 0.001))
                {
                    double dis = p_fanCoils[0].PointOnFace.DistanceTo(p_fanCoils[0].PointOnPipe);
                    // At or under the same-level threshold, a cross is made from both connecting
                    // pipes with p_pipe listed twice. Larger gaps above 1.5 times the summed
                    // diameters get a pipe between the points, and gaps in between get nothing.
                    if (dis <= 0.016404199475065617)
                    {
                        fittingList.Add(firstConnectingPipe);
                        fittingList.Add(secondConnectingPipe);
                        fittingList.Add(p_pipe);
                        fittingList.Add(p_pipe);
                        NewCrossFitting(ref fittingList, true);
                    }
                    else if (dis > (connDiameter + diameter) * 1.5)
                    {
                        CreatePipeBetween(p_pipe, p_fanCoils[0].PointOnFace, p_fanCoils[0].PointOnPipe, connDiameter);
                    }
                }
                ConnectHelper helper = new ConnectHelper();
                IList<FanCoilParameter> fanCoils = new List<FanCoilParameter>();
                // The remaining coils are split into two groups by position. For IndexOfElement
                // values [5, 7, 5, 8], sameIndex is 2, so one group is collected from index 1 and
                // another from index 3, each routed from one of the two connecting pipes.
                if (sameIndex > 1)
                {
                    // The side is chosen by whether fan coil 1's extend point projects onto
                    // firstConnectingPipe. If it does not, secondConnectingPipe takes the first group.
                    if (helper.GetProjectOnPipe(firstConnectingPipe, p_fanCoils[1].ExtendPoint) != null)
                    {
                        fanCoils = CollectFanCoilsFromIndex(doc, p_fanCoils, 1);
                        // Each group's start point is the end of its connecting pipe nearer to the
                        // matching coil's ExtendPoint.
                        xyz0 = GetNearerConnectorOrigin(firstConnectingPipe, p_fanCoils[0].ExtendPoint);
                        CreateBranchPipes(doc, ref firstConnectingPipe, fanCoils, p_index, xyz0, ref error);
                        fanCoils = CollectFanCoilsFromIndex(doc, p_fanCoils, sameIndex + 1);
                        xyz1 = GetNearerConnectorOrigin(secondConnectingPipe, p_fanCoils[sameIndex].ExtendPoint);
                        CreateBranchPipes(doc, ref secondConnectingPipe, fanCoils, p_index, xyz1, ref error);
                    }
                    else
                    {
                        fanCoils = CollectFanCoilsFromIndex(doc, p_fanCoils, 1);
                        xyz0 = GetNearerConnectorOrigin(secondConnectingPipe, p_fanCoils[0].ExtendPoint);
                        CreateBranchPipes(doc, ref secondConnectingPipe, fanCoils, p_index, xyz0, ref error);
                        fanCoils = CollectFanCoilsFromIndex(doc, p_fanCoils, sameIndex + 1);
                        xyz1 = GetNearerConnectorOrigin(firstConnectingPipe, p_fanCoils[sameIndex].ExtendPoint);
                        CreateBranchPipes(doc, ref firstConnectingPipe, fanCoils, p_index, xyz1, ref error);
                    }
                }
                else if (sameIndex + 1 < p_fanCoils.Count)
                {
                    if (helper.GetProjectOnPipe(firstConnectingPipe, p_fanCoils[1].ExtendPoint) != null)
                    {
                        fanCoils = CollectFanCoilsFromIndex(doc, p_fanCoils, sameIndex + 1);
                        xyz1 = GetNearerConnectorOrigin(firstConnectingPipe, p_fanCoils[sameIndex].ExtendPoint);
                        CreateBranchPipes(doc, ref firstConnectingPipe, fanCoils, p_index, xyz1, ref error);
                    }
                    else
                    {
                        fanCoils = CollectFanCoilsFromIndex(doc, p_fanCoils, sameIndex + 1);
                        xyz1 = GetNearerConnectorOrigin(secondConnectingPipe, p_fanCoils[sameIndex].ExtendPoint);
                        CreateBranchPipes(doc, ref secondConnectingPipe, fanCoils, p_index, xyz1, ref error);
                    }
                }
            }
            else
            {
                // When no other entry shares the first fan coil's element, a single connecting
                // pipe is made and every following coil is routed from its end nearer fan coil 0's
                // ExtendPoint.
                Pipe pipe = CreateConnectingPipe(doc, p_pipe, p_fanCoils[0]);
                IList<FanCoilParameter> fanCoils = CollectFanCoilsFromIndex(doc, p_fanCoils, 1);
                XYZ xyz = GetNearerConnectorOrigin(pipe, p_fanCoils[0].ExtendPoint);
                CreateBranchPipes(doc, ref pipe, fanCoils, p_index, xyz, ref error);
            }
            // p_xyz is returned unchanged, and p_pipe is not reassigned here.
            return p_xyz;
        }

        /// <summary>
        /// 获取管道上距离给定点较近的连接件位置
        /// </summary>
        /// <param name="p_pipe">管道</param>
        /// <param name="p_xyz">给定点</param>
        /// <returns></returns>
        private XYZ GetNearerConnectorOrigin(Pipe p_pipe, XYZ p_xyz)
        {
            // The initial value is always replaced by one of the two connector origins below.
            XYZ returnXYZ = new XYZ();
            HYPiping<Pipe> temPipe = new HYPiping<Pipe>(p_pipe);
            IList<Connector> ConnectorList = new List<Connector>();
            ConnectorList.Add(temPipe.StartConnector.Connector);
            ConnectorList.Add(temPipe.EndConnector.Connector);
            // Returns the nearer connector's origin. On equal distances the start connector is
            // returned.
            if (ConnectorList[0].Origin.DistanceTo(p_xyz) > ConnectorList[1].Origin.DistanceTo(p_xyz))
            {
                returnXYZ = ConnectorList[1].Origin;
            }
            else
            {
                returnXYZ = ConnectorList[0].Origin;
            }
            return returnXYZ;
        }
    }
}
