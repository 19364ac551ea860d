/*
 * Sorts a list of pipes into groups in two passes. First, each pipe joins the first existing group
 * whose first pipe HYPiping reports as parallel, or it starts a new group. Then each parallel
 * group is split again around its shortest pipe's midpoint: pipes whose curve holds that
 * midpoint's projection are gathered, and the rest are handled recursively. The constructor only
 * stores the input list, and GroupedPipes stays null until SpliteAndGroupPipes has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 按平行及共线关系对管道进行分组
    /// </summary>
    public class GroupingPipes
    {
        private List<Pipe> inputPipes = null;
        /// <summary>
        /// Holds one list per final group, in the order the groups are produced.
        /// </summary>
        private List<List<Pipe>> groupedPipes = null;
        public GroupingPipes(List<Pipe> listPipe)
        {
            inputPipes = listPipe;
        }

        public List<List<Pipe>> GroupedPipes
        {
            get
            {
                return groupedPipes;
            }
        }

        /// <summary>
        /// 进行判断将各个管道分组
        /// </summary>
        public void SpliteAndGroupPipes()
        {
            // inputPipes must not be null here, because the foreach over it in
            // GroupingSubstitutePipes would throw.
            List<List<Pipe>> listPipes = GroupingSubstitutePipes();
            // A new list is made on every call, so repeated calls rebuild the groups rather than
            // piling them up.
            groupedPipes = new List<List<Pipe>>();
            foreach (var pipes in listPipes)
            {
                SpliteAndGroupPipes(pipes, ref groupedPipes);
            }
        }

        /// <summary>
        /// 将平行的管道进行分组
        /// </summary>
        /// <returns></returns>
        private List<List<Pipe>> GroupingSubstitutePipes()
        {
            List<List<Pipe>> listGroupedPipes = new List<List<Pipe>>();
            foreach (var pipe in inputPipes)
            {
                // Input order matters, because a pipe is compared only with each group's first
                // member, so the first pipe seen in a direction becomes that group's reference.
                GroupedPipesIntoBranchOrTrunk(ref listGroupedPipes, pipe);
            }

            return listGroupedPipes;
        }

        /// <summary>
        /// 群分离支管或主管道
        /// </summary>
        private void SpliteAndGroupPipes(List<Pipe> inpipes, ref List<List<Pipe>> outGroupedPipes)
        {
            if (inpipes == null || inpipes.Count < 1)
            {
                return;
            }

            List<Pipe> middleBranchOrTrunkPipes = new List<Pipe>();
            // A lone pipe needs no midpoint test and forms its own group.
            if (inpipes.Count == 1)
            {
                middleBranchOrTrunkPipes.Add(inpipes.First());
                outGroupedPipes.Add(middleBranchOrTrunkPipes);
                return;
            }

            //对管道进行排序
            inpipes = inpipes.OrderBy(t => GetPipeLenth(t)).ToList();
            // After the ascending sort this is the shortest pipe's midpoint; with lengths 2, 5 and
            // 8, the 2-long pipe is the reference and joins the group untested.
            XYZ maxPipeMidPoint = GetPipeMidPoint(inpipes.First());
            List<Pipe> notPassPipes = new List<Pipe>();
            middleBranchOrTrunkPipes.Add(inpipes.First());

            for (int i = 1; i < inpipes.Count; i++)
            {
                // 判断点是否在线上
                if (PointOnPipeCurve(maxPipeMidPoint, inpipes[i]))
                {
                    middleBranchOrTrunkPipes.Add(inpipes[i]);
                }
                else
                {
                    notPassPipes.Add(inpipes[i]);
                }

            }

            // The group is added before recursing. The recursion ends because each call removes at
            // least its reference pipe; three pipes where one fails the test give a group of two,
            // then a one-pipe group.
            outGroupedPipes.Add(middleBranchOrTrunkPipes);
            if (notPassPipes.Count > 0)
            {
                //还有必要再次进行判断
                // notPassPipes 递归该函数
                SpliteAndGroupPipes(notPassPipes, ref outGroupedPipes);

            }

        }


        /// <summary>
        /// 点是否在线上
        /// </summary>
        /// <param name="p"></param>
        /// <param name="pipe"></param>
        /// <returns></returns>
        private bool PointOnPipeCurve(XYZ p, Pipe pipe)
        {
            HYPiping<Pipe> combinePipeUtil = new HYPiping<Pipe>(pipe);
            // The point is first projected onto this pipe's curve, and only the projected point is
            // tested against the curve.
            XYZ newPoint = combinePipeUtil.GetProject(p, true);
            return combinePipeUtil.IsPointOnPipingCurve(newPoint);
        }

        /// <summary>
        /// 获取管道中点
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        private XYZ GetPipeMidPoint(Pipe pipe)
        {
            HYPiping<Pipe> pideUtil = new HYPiping<Pipe>(pipe);
            XYZ startOrigin = pideUtil.StartConnector.Origin;
            XYZ endOrigin = pideUtil.EndConnector.Origin;
            // Averages the two connector origins; (0,0,0) and (10,0,0) give (5,0,0).
            return startOrigin.Add(endOrigin) / 2;
        }


        /// <summary>
        /// 获取管道长度
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        private double GetPipeLenth(Pipe pipe)
        {
            HYPiping<Pipe> hypipe = new HYPiping<Pipe>(pipe);
            // The length comes from the location curve, not from the connector positions.
            return hypipe.GetLocationCurve().ApproximateLength;
        }

        /// <summary>
        /// 将管道归入与其平行的管道组
        /// </summary>
        /// <param name="inoutAllGetPipes"></param>
        /// <param name="pipe"></param>
        private void GroupedPipesIntoBranchOrTrunk(ref List<List<Pipe>> inoutAllGetPipes, Pipe pipe)
        {
            // Through ref, a list created here replaces the caller's null.
            if (inoutAllGetPipes == null)
            {
                inoutAllGetPipes = new List<List<Pipe>>();
            }

            if (inoutAllGetPipes.Count < 1)
            {
                List<Pipe> pts = new List<Pipe>();
                pts.Add(pipe);
                inoutAllGetPipes.Add(pts);
                return;
            }

            // After the loop, p is true only if it broke on a match, so null or empty inner lists
            // are skipped without changing the outcome.
            bool p = false;
            foreach (var pipes in inoutAllGetPipes)
            {
                if (pipes != null && pipes.Count >= 1)
                {
                    p = IsPipesParallel(pipes.First(), pipe);
                    if (p)
                    {
                        pipes.Add(pipe);
                        break;
                    }
                }
            }

            // No group matched, so the pipe starts a new group with itself as the reference.
            if (!p)
            {
                List<Pipe> pts = new List<Pipe>();
                pts.Add(pipe);
                inoutAllGetPipes.Add(pts);
            }
        }

        /// <summary>
        /// 判断两根管道是否平行
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private bool IsPipesParallel(Pipe a, Pipe b)
        {
            HYPiping<Pipe> combinePipeUtil = new HYPiping<Pipe>(a);
            return combinePipeUtil.IsParallel(b);
        }

        /// <summary>
        /// 获取管道方向
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        private XYZ GetPipeDir(Pipe pipe)
        {
            HYPiping<Pipe> combinePipeUtil = new HYPiping<Pipe>(pipe);
            XYZ startOrigin = combinePipeUtil.StartConnector.Origin;
            XYZ endOrigin = combinePipeUtil.EndConnector.Origin;
            return startOrigin.Subtract(endOrigin).Normalize();
        }
    }



}
