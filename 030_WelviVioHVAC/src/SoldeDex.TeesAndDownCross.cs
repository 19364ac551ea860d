/*
 * Builds Revit pipe tees from existing pipes, and a composite four-way fitting from a family
 * symbol. For a tee, the input pipes are first reordered so the branch and the collinear run are
 * in known positions. Next the branch-to-run intersection is found, the run is split there if one
 * pipe serves as both legs, and the connectors are handed to Document.Create.NewTeeFitting. The
 * four-way path runs in order: FindCrossPoints validates the layout, CreateSplitPipes cuts the
 * four pipes at the shared point, then the fitting is placed, parameterised, rotated, moved and
 * connected. Work is wrapped in a SubTransaction that the finally blocks roll back unless it was
 * committed, so callers must already have a transaction open.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        #region 三通类

        #region 已有的管道生成三通

        /// <summary>
        /// 在管道上生成三通
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        public bool NewTeeFitting(
            ref IList<Pipe> pipes,
            bool beReginerate = true)
        {
            // Stays false unless a tee is actually created, so a missing intersection, a missing
            // third leg or an occupied branch connector all return false rather than throwing.
            bool success = false;
            // Left null when beReginerate is false, so the finally block skips the rollback and
            // the tee is created directly in the caller's transaction.
            SubTransaction subTr = null;
            try
            {
                // This exception is raised inside the try, so the catch below replaces it and the
                // caller only sees the generic failure message.
                if (pipes.Count < 3)
                {
                    throw new ArgumentNullException("pipes", "空三通");
                }
                //获取文档
                Document doc = pipes[0].Document;

                // For three pipes the branch comes first. With input [A, B, C] where A and B are
                // collinear or XY-parallel, the result is [C, A, B], so C is treated as the
                // branch.
                IList<Pipe> localPipes = SortPipesForTee(pipes);
                HYPiping<Pipe> hPipe0 = new HYPiping<Pipe>(localPipes[0]);
                HYPiping<Pipe> hPipe1 = new HYPiping<Pipe>(localPipes[1]);
                HYPiping<Pipe> hPipe2 = new HYPiping<Pipe>(localPipes[2]);

                // Holds the second run leg once it is known; it stays null when the third pipe
                // neither equals nor lines up with the second.
                HYPiping<Pipe> hPipe2New = null;
                if (beReginerate)
                {
                    subTr = new SubTransaction(doc);
                    subTr.Start();
                }

                //计算三通中心点全局坐标
                XYZ globalPoint = hPipe0.IntersectionPoint(hPipe1.Piping, 0.03);
                if (globalPoint != null)
                {
                    //1.2 通过中心点求出三通所需的距离
                    //1.2.1返回正确顺序
                    if (hPipe1.Piping.UniqueId == hPipe2.Piping.UniqueId)
                    {
                        hPipe2New = new HYPiping<Pipe>(hPipe1.Separate(globalPoint)[1]);
                    }
                    else if (hPipe1.IsPipingOnLine(hPipe2.Piping))
                    {
                        hPipe2New = new HYPiping<Pipe>(hPipe2.Piping);
                    }

                    if (hPipe2New != null)
                    {
                        Connector maincon = hPipe0.GetCloseConnector(globalPoint, false);
                        Connector connectPipeCon = null;
                        Connector connector2 = null;

                        //1.2.1返回正确的连接件
                        GetConnectorsByDiameter(hPipe1, hPipe2New, globalPoint, ref connectPipeCon, ref connector2);

                        // Only the branch connector is tested for being free; the run connectors
                        // are passed on as GetConnectorsByDiameter returned them.
                        if (maincon != null && !maincon.IsConnected)
                        {
                            //三通
                            doc.Create.NewTeeFitting(connectPipeCon, connector2, maincon);
                            success = true;

                        }

                    }

                    // When a third leg is found, the caller's list is replaced with the pipes in tee
                    // order, branch first, so that a piece made by splitting is handed back.
                    if (hPipe2New != null)
                    {
                        pipes.Clear();
                        pipes.Add(hPipe0.Piping);
                        pipes.Add(hPipe1.Piping);
                        pipes.Add(hPipe2New.Piping);
                    }
                }
                // Regeneration happens before the commit, so the new fitting's geometry is current
                // when the subtransaction closes.
                if (beReginerate)
                {
                    doc.Regenerate();
                    subTr.Commit();

                }
                return success;
            }
            catch (Exception ex)
            {
                // The caught exception's details are not passed on; callers receive only the fixed
                // message below.
                ex.ToString();
                success = false;
                throw new Exception("生成三通失败");
            }
            finally
            {
                // Any exception after Start leaves the subtransaction uncommitted, so it is rolled
                // back here and the split and tee are undone together.
                if (subTr != null)
                {
                    TransactionStatus status = subTr.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        subTr.RollBack();

                    }
                }
            }
        }

        /// <summary>
        /// 按预定义的样式，返回一个新的管道数组
        /// </summary>
        /// <param name="pipes"></param>
        private IList<Pipe> SortPipesForTee(IList<Pipe> pipes)
        {
            // When no pair matches, the caller's own list instance is returned rather than a copy,
            // so later changes to it affect the input too.
            IList<Pipe> newPipes = new List<Pipe>();
            HYPiping<Pipe> firstPipe = new HYPiping<Pipe>(pipes[0]);
            HYPiping<Pipe> secondPipe = new HYPiping<Pipe>(pipes[1]);
            HYPiping<Pipe> thirdPipe = new HYPiping<Pipe>(pipes[2]);
            // Three pipes give branch-first order and four pipes give the collinear pair first.
            // Any other count returns an empty list, and fewer than three fails on the index reads
            // above.
            if (3 == pipes.Count)
            {
                // Collinear or parallel in plan view counts as the same run.
                if (firstPipe.IsPipingOnLine(secondPipe.Piping) || firstPipe.IsXYParallel(secondPipe.Piping))
                {
                    newPipes.Add(thirdPipe.Piping);
                    newPipes.Add(firstPipe.Piping);
                    newPipes.Add(secondPipe.Piping);
                }
                else if (firstPipe.IsPipingOnLine(thirdPipe.Piping) || firstPipe.IsXYParallel(thirdPipe.Piping))
                {
                    newPipes.Add(secondPipe.Piping);
                    newPipes.Add(firstPipe.Piping);
                    newPipes.Add(thirdPipe.Piping);
                }
                else
                {
                    newPipes = pipes;
                }
            }
            else if (4 == pipes.Count)
            {
                HYPiping<Pipe> forthPipe = new HYPiping<Pipe>(pipes[3]);
                if (firstPipe.IsPipingOnLine(secondPipe.Piping) || firstPipe.IsXYParallel(secondPipe.Piping))
                {
                    newPipes = pipes;
                }
                else if (firstPipe.IsPipingOnLine(thirdPipe.Piping) || firstPipe.IsXYParallel(thirdPipe.Piping))
                {
                    // Four-pipe example: [A, B, C, D] with A and C on one line becomes [A, C, B,
                    // D], so the run pair always takes slots 0 and 1.
                    newPipes.Add(firstPipe.Piping);
                    newPipes.Add(thirdPipe.Piping);
                    newPipes.Add(secondPipe.Piping);
                    newPipes.Add(forthPipe.Piping);
                }
                else if (firstPipe.IsPipingOnLine(forthPipe.Piping) || firstPipe.IsXYParallel(forthPipe.Piping))
                {
                    newPipes.Add(firstPipe.Piping);
                    newPipes.Add(forthPipe.Piping);
                    newPipes.Add(secondPipe.Piping);
                    newPipes.Add(thirdPipe.Piping);
                }
                else
                {
                    newPipes = pipes;
                }
            }
            return newPipes;
        }

        #endregion



        #region 已有的管道生成组合三通

        /// <summary>
        /// 按预定义的样式，返回一个新的管道数组及新点
        /// </summary>
        /// <param name="pipes"></param>
        private IList<Pipe> SortPipesWithPoints(IList<Pipe> pipes, ref IList<XYZ> points)
        {
            // Applies the same reordering as SortPipesForTee but keeps the points list in step
            // with the pipes. Here the three-pipe case tests full 3D parallelism instead of plan
            // parallelism, and the four-pipe case tests collinearity only.
            IList<Pipe> newPipes = new List<Pipe>();
            IList<XYZ> newPoints = new List<XYZ>();

            // points must have at least three entries, because each of the first three wrappers
            // reads one before any count check.
            HYPiping<Pipe> firstPipe = new HYPiping<Pipe>(pipes[0], points[0]);
            HYPiping<Pipe> secondPipe = new HYPiping<Pipe>(pipes[1], points[1]);
            HYPiping<Pipe> thirdPipe = new HYPiping<Pipe>(pipes[2], points[2]);
            if (3 == pipes.Count)
            {
                if (firstPipe.IsPipingOnLine(secondPipe.Piping) || firstPipe.IsParallel(secondPipe.Piping))
                {
                    newPipes.Add(thirdPipe.Piping);
                    newPipes.Add(firstPipe.Piping);
                    newPipes.Add(secondPipe.Piping);
                    newPoints.Add(thirdPipe.GlobalPoint);
                    newPoints.Add(firstPipe.GlobalPoint);
                    newPoints.Add(secondPipe.GlobalPoint);
                }
                else if (firstPipe.IsPipingOnLine(thirdPipe.Piping) || firstPipe.IsPipingOnLine(thirdPipe.Piping))
                {
                    newPipes.Add(secondPipe.Piping);
                    newPipes.Add(firstPipe.Piping);
                    newPipes.Add(thirdPipe.Piping);
                    newPoints.Add(secondPipe.GlobalPoint);
                    newPoints.Add(firstPipe.GlobalPoint);
                    newPoints.Add(thirdPipe.GlobalPoint);
                }
                else
                {
                    newPipes = pipes;
                    newPoints = points;
                }
            }
            else if (4 == pipes.Count)
            {
                // The fourth wrapper is built without a point. In the reordered four-pipe cases,
                // its GlobalPoint is what goes into the fourth slot of the new points.
                HYPiping<Pipe> forthPipe = new HYPiping<Pipe>(pipes[3]);
                if (firstPipe.IsPipingOnLine(secondPipe.Piping))
                {
                    newPipes = pipes;
                    newPoints = points;
                }
                else if (firstPipe.IsPipingOnLine(thirdPipe.Piping))
                {
                    newPipes.Add(firstPipe.Piping);
                    newPipes.Add(thirdPipe.Piping);
                    newPipes.Add(secondPipe.Piping);
                    newPipes.Add(forthPipe.Piping);
                    newPoints.Add(firstPipe.GlobalPoint);
                    newPoints.Add(thirdPipe.GlobalPoint);
                    newPoints.Add(secondPipe.GlobalPoint);
                    newPoints.Add(forthPipe.GlobalPoint);
                }
                else if (firstPipe.IsPipingOnLine(forthPipe.Piping))
                {
                    newPipes.Add(firstPipe.Piping);
                    newPipes.Add(forthPipe.Piping);
                    newPipes.Add(secondPipe.Piping);
                    newPipes.Add(thirdPipe.Piping);
                    newPoints.Add(firstPipe.GlobalPoint);
                    newPoints.Add(forthPipe.GlobalPoint);
                    newPoints.Add(secondPipe.GlobalPoint);
                    newPoints.Add(thirdPipe.GlobalPoint);
                }
                else
                {
                    newPipes = pipes;
                    newPoints = points;
                }
            }
            // Replaces the caller's reference, so the points follow the pipe order. In the
            // fall-through cases it is the same list that came in.
            points = newPoints;
            return newPipes;
        }

        #endregion

        //已知管道和两个交点

        /// <summary>
        /// 在管道上生成三通
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        public FamilyInstance NewTeeFitting(
            ref IList<Pipe> pipes,
            IList<XYZ> listPoints
            )
        {
            // Returns the created instance, or null when there is no intersection, no third leg,
            // or the branch connector is occupied. This overload starts no subtransaction and does
            // no regeneration.
            FamilyInstance tee = null;
            SubTransaction subTr = null;
            try
            {
                if (pipes.Count < 3)
                {
                    throw new ArgumentNullException("pipes", "空三通");
                }
                //获取文档
                Document doc = pipes[0].Document;

                IList<Pipe> localPipes = SortPipesForTee(pipes);
                HYPiping<Pipe> hPipe0 = new HYPiping<Pipe>(localPipes[0]);
                HYPiping<Pipe> hPipe1 = new HYPiping<Pipe>(localPipes[1]);
                HYPiping<Pipe> hPipe2 = new HYPiping<Pipe>(localPipes[2]);

                HYPiping<Pipe> hPipe2New = null;

                //计算三通中心点全局坐标
                XYZ globalPoint = hPipe0.IntersectionPoint(hPipe1.Piping, 0.03);
                if (globalPoint != null)
                {
                    //1.2 通过中心点求出三通所需的距离
                    //1.2.1返回正确顺序
                    if (hPipe1.Piping.UniqueId == hPipe2.Piping.UniqueId)
                    {
                        hPipe2New = new HYPiping<Pipe>(hPipe1.Separate(globalPoint)[1]);
                    }
                    else if (hPipe1.IsPipingOnLine(hPipe2.Piping))
                    {
                        hPipe2New = new HYPiping<Pipe>(hPipe2.Piping);
                    }

                    if (hPipe2New != null)
                    {
                        Connector maincon = hPipe0.GetCloseConnector(globalPoint, false);
                        Connector connectPipeCon = null;
                        Connector connector2 = null;

                        //1.2.1返回正确的连接件
                        GetConnectorsByDiameter(hPipe1, hPipe2New, globalPoint, ref connectPipeCon, ref connector2);

                        // An occupied branch connector leaves tee null without throwing.
                        if (maincon != null && !maincon.IsConnected)
                        {
                            //三通
                            tee = doc.Create.NewTeeFitting(connectPipeCon, connector2, maincon);
                        }
                    }

                    // The caller's list is rewritten even when no tee was made, as long as a
                    // second run leg was found.
                    if (hPipe2New != null)
                    {
                        pipes.Clear();
                        pipes.Add(hPipe0.Piping);
                        pipes.Add(hPipe1.Piping);
                        pipes.Add(hPipe2New.Piping);
                    }
                }
                return tee;
            }
            catch (Exception ex)
            {
                // Input errors and API failures alike surface as one generic exception.
                ex.ToString();
                tee = null;
                throw new Exception("生成三通失败");
            }
            finally
            {
                if (subTr != null)
                {
                    TransactionStatus status = subTr.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        subTr.RollBack();

                    }
                }
            }
        }

        /// <summary>
        /// 按指定的三通族类型在管道上生成三通
        /// </summary>
        /// <param name="pipes"></param>
        /// <param name="xyzs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public FamilyInstance NewTeeFitting(
            IList<Pipe> pipes,
            IList<XYZ> xyzs,
            FamilySymbol fs)
        {
            // Unlike the other overloads, this one throws when the layout or connectors are
            // unsuitable, and it always runs its own subtransaction.
            FamilyInstance tee = null;
            SubTransaction subTr = null;
            try
            {
                // Both lists need three entries; the catch rethrows, so this exception reaches the
                // caller as is.
                if (pipes.Count < 3 || xyzs.Count < 3)
                {
                    throw new ArgumentNullException("pipes", "空三通");
                }
                //获取文档
                Document doc = pipes[0].Document;

                // Pipes and points are reordered together, so index i in each still refers to the
                // same pipe.
                pipes = SortPipesWithPoints(pipes, ref xyzs);
                // Each wrapper takes a point at a shifted index: pipe 0 takes xyzs[2], pipe 1
                // takes xyzs[0], and pipe 2 takes xyzs[1].
                HYPiping<Pipe> hPipe0 = new HYPiping<Pipe>(pipes[0], xyzs[2]);
                HYPiping<Pipe> hPipe1 = new HYPiping<Pipe>(pipes[1], xyzs[0]);
                HYPiping<Pipe> hPipe2 = new HYPiping<Pipe>(pipes[2], xyzs[1]);

                HYPiping<Pipe> hPipe2New = null;

                //设置三通类型
                hPipe0.ChangeFirstTee(fs);
                hPipe1.ChangeFirstTee(fs);
                hPipe2.ChangeFirstTee(fs);

                subTr = new SubTransaction(doc);
                subTr.Start();

                //计算三通中心点全局坐标
                XYZ globalPoint = hPipe0.IntersectionPoint(hPipe1.Piping, 0.001);
                if (globalPoint != null)
                {
                    if (pipes[1].UniqueId == pipes[2].UniqueId)
                    {
                        hPipe2New = new HYPiping<Pipe>(hPipe1.Separate(globalPoint)[1], xyzs[2]);
                    }
                    else if (hPipe1.IsPipingOnLine(pipes[2]))
                    {
                        hPipe2New = new HYPiping<Pipe>(pipes[2], xyzs[2]);
                    }

                    if (hPipe2New != null)
                    {
                        // Here all three connectors are chosen relative to the intersection point,
                        // and each must be free before the tee is made.
                        Connector maincon = hPipe0.GetAppropriateConnector(globalPoint);
                        Connector connector1 = hPipe1.GetAppropriateConnector(globalPoint);
                        Connector connector2 = hPipe2New.GetAppropriateConnector(globalPoint);

                        if (maincon != null && !maincon.IsConnected
                            && connector1 != null && !connector1.IsConnected
                            && connector2 != null && !connector2.IsConnected)
                        {
                            //三通
                            tee = doc.Create.NewTeeFitting(connector1, connector2, maincon);
                        }
                        else
                        {
                            throw new Exception("管道连接件不可用");
                        }
                    }
                    else
                    {
                        throw new Exception("管道位置不符合三通要求");
                    }
                }
                // When no intersection is found, nothing is thrown: the empty subtransaction is
                // committed and null is returned.
                subTr.Commit();
                return tee;
            }
            catch (Exception e)
            {
                tee = null;
                throw e;
            }
            finally
            {
                if (subTr != null)
                {
                    TransactionStatus status = subTr.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        subTr.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// 判断三根管道是否是公用一个端头
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        private string FindCrossPoints(IList<Pipe> pipes, ref IList<XYZ> points)
        {
            // Returns an empty string on success and a message otherwise. Success needs exactly
            // four pipes, the first two collinear, and pipes 3 and 4 each meeting pipe 1 within
            // 0.02. Their two meeting points must also agree in X and Y within 0.0001.
            if (4 != pipes.Count)
            {
                return "不是三个管道组成的三通";
            }
            HYPiping<Pipe> pipe1 = new HYPiping<Pipe>(pipes[0]);
            HYPiping<Pipe> pipe2 = new HYPiping<Pipe>(pipes[1]);
            HYPiping<Pipe> pipe3 = new HYPiping<Pipe>(pipes[2]);
            HYPiping<Pipe> pipe4 = new HYPiping<Pipe>(pipes[3]);
            if (!pipe1.IsPipingOnLine(pipe2.Piping))
            {
                return "不是三个管道组成的三通";
            }
            XYZ _ptsloc1 = pipe1.IntersectionPoint(pipe3.Piping, 0.02);
            if (null == _ptsloc1)
            {
                return "不是三个管道组成的三通";
            }
            XYZ _ptsloc2 = pipe1.IntersectionPoint(pipe4.Piping, 0.02);
            if (null == _ptsloc2)
            {
                return "不是三个管道组成的三通";
            }
            if (Math.Abs(_ptsloc1.X - _ptsloc2.X) > 0.0001 || Math.Abs(_ptsloc1.Y - _ptsloc2.Y) > 0.0001)
            {

                return "不是三个管道组成的三通";
            }

            // Points (10,5,3) and (10,5,3) give one shared end; points (10,5,3) and (10,5,0) share
            // a plan position but not Z, so both are kept.
            points = new List<XYZ>();//创建一个新的集合来存储公共点坐标
            if (Math.Abs(_ptsloc1.Z - _ptsloc2.Z) < 0.0001)//如果切点的Z坐标一致，说明将投影到一个平面，只有一个共同的端头
            {
                points.Add(_ptsloc1);//保存为后续生成的点
            }
            else
            {
                points.Add(_ptsloc1);//保存为后续生成的点
                points.Add(_ptsloc2);//保存为后续生成的点
            }
            return "";
        }

        #region 根据管道，截断并生成公共端头的新管道
        /// <summary>
        /// 根据管道，截断并生成公共端头的新管道
        /// </summary>
        /// <param name="pipes"></param>
        private IList<Pipe> CreateSplitPipes(
            IList<Pipe> pipes,
            bool upOrDown,
            ref XYZ common_point)
        {

            // The result keeps the input order, one new pipe per input pipe: indices 0 and 1 are
            // the collinear pair, and 2 and 3 are the other two.
            IList<Pipe> separate_pipes = new List<Pipe>();//创建一个新的集合来存储分段生成的管道
            IList<XYZ> points = new List<XYZ>();//创建一个新的集合来存储公共端头点坐标
            string error = FindCrossPoints(pipes, ref points);//判断管道是否是公用一个端头
            if (!string.IsNullOrEmpty(error))
            {
                throw new Exception(error);
            }

            // One point is always used. With two points, only upOrDown true picks the first one,
            // found against the third pipe; otherwise the value the caller passed through the ref
            // is kept.
            if (points.Count == 1)
            {
                common_point = points[0];
            }
            else if ((2 == points.Count) && upOrDown)
            {
                common_point = points[0];
            }
            // A null here means two points with upOrDown false and no point from the caller, so
            // nothing is split.
            if (null == common_point)
            {
                return null;
            }

            Document doc = pipes[0].Document;

            //取得公共端头点起始的相连的新管道
            Pipe newPipe = BradaDor.getNewPipe(pipes[0], common_point, doc);
            Connector con = BradaDor.SeparatePipeEndPoint(newPipe);

            if (con != null)
            {
                //连接管道
                HYPiping<Pipe> newhpipe = new HYPiping<Pipe>(newPipe);
                newhpipe.ConnectCloseConnector(con);
            }
            separate_pipes.Add(newPipe);

            newPipe = BradaDor.getNewPipe(pipes[1], common_point, doc);
            con = BradaDor.SeparatePipeEndPoint(newPipe);
            if (con != null)
            {
                HYPiping<Pipe> newhpipe = new HYPiping<Pipe>(newPipe);
                newhpipe.ConnectCloseConnector(con);
            }
            separate_pipes.Add(newPipe);

            newPipe = BradaDor.getNewPipe(pipes[2], common_point, doc);
            con = BradaDor.SeparatePipeEndPoint(newPipe);

            if (con != null)
            {
                HYPiping<Pipe> newhpipe = new HYPiping<Pipe>(newPipe);
                newhpipe.ConnectCloseConnector(con);
            }
            separate_pipes.Add(newPipe);

            newPipe = BradaDor.getNewPipe(pipes[3], common_point, doc);
            con = BradaDor.SeparatePipeEndPoint(newPipe);
            if (con != null)
            {
                HYPiping<Pipe> newhpipe = new HYPiping<Pipe>(newPipe);
                newhpipe.ConnectCloseConnector(con);
            }
            separate_pipes.Add(newPipe);

            //更新文档
            doc.Regenerate();

            return separate_pipes;
        }

        #endregion




        //从截管开始，到生成组合管配件并移动到合适的位置---创建组合四通配件
        public List<Pipe> NewDownCrossFitting(
            IList<Pipe> pipes,
            FamilySymbol fs)
        {
            // Cuts the four pipes at their shared point, places the fitting family there, and
            // sizes and angles its legs. It then turns the fitting to match the pipes and extends
            // each pipe onto it, all inside one subtransaction.
            List<Pipe> newPipes = new List<Pipe>();
            SubTransaction subTr = null;
            FamilyInstance tee = null;
            Document doc = null;

            try
            {
                // Raised inside the try; the catch rethrows it, and the finally rolls back the
                // started subtransaction.
                if (pipes.Count != 4)
                {
                    throw new ArgumentNullException("pipes", "不是四个管道组成的组合三通");
                }

                doc = pipes[0].Document;
                subTr = new SubTransaction(doc);
                subTr.Start();


                //截断管道
                XYZ common_point = null;//点
                // Passing true makes the first crossing point win when the two branch pipes meet
                // the run at different heights.
                IList<Pipe> newpipes = CreateSplitPipes(
                    pipes,
                    true,
                    ref common_point
                    );

                if (null == newpipes || newpipes.Count < 1)
                {
                    throw new Exception("截断管道失败");
                }

                //生成组合配件
                UnifiedModified.ActivateFamilySymbol(fs);
                tee = doc.Create.NewFamilyInstance(common_point, fs, StructuralType.NonStructural);
                doc.Regenerate();

                //------------------1、计算管1方向
                XYZ p1_ = GetFarEndPoint(newpipes[0], common_point);
                XYZ r1 = p1_.Subtract(common_point).Normalize();

                //------------------2、计算管3、管4方向
                XYZ r3_ = GetFarEndPoint(newpipes[2], common_point).Subtract(common_point).Normalize();
                XYZ r4_ = GetFarEndPoint(newpipes[3], common_point).Subtract(common_point).Normalize();

                //------------------3、设置配件参数
                SetFittingParameters(tee, newpipes[0], 0, 0);

                SetFittingParameters(tee, newpipes[0], 0, 1);

                // Each angle is measured about the axis given by the cross product with r1 and
                // converted to degrees, so π/2 radians becomes 90.
                double radian3 = BradaDor.GetTwoVectorAngle(r3_, r1, r3_.CrossProduct(r1).Normalize()) * 180 / (Math.PI);//弧度转变角度
                SetFittingParameters(tee, newpipes[2], radian3, 3);
                double radian2 = BradaDor.GetTwoVectorAngle(r4_, r1, r4_.CrossProduct(r1).Normalize()) * 180 / (Math.PI);//弧度转变角度
                SetFittingParameters(tee, newpipes[3], radian2, 2);

                doc.Regenerate();

                /****************配件的旋转********************/
                HYRotateFamilyInstance hmrotate = new HYRotateFamilyInstance();

                // Turns the fitting about a Y-direction axis through the shared point, before it
                // is aligned in plan.
                hmrotate.RotateElem(tee,
                        common_point,
                        new XYZ(0, 1, 0),
                        270);

                XYZ p3_ = GetFarEndPoint(newpipes[2], common_point);
                XYZ p3xy_ = new XYZ(p3_.X, p3_.Y, 0);
                XYZ r3xy_ = p3xy_.Subtract(new XYZ(common_point.X, common_point.Y, 0)).Normalize();
                // This is the plan-view angle from -Y to the direction of pipe index 2; a far end
                // lying straight along -Y gives 0.
                double vecter_Z = BradaDor.GetTwoXYVectorAngle(new XYZ(0, -1, 0), r3xy_) * 180 / (Math.PI);//弧度转变角度

                hmrotate.RotateElem(doc, tee, vecter_Z);
                // Moving comes after both rotations, so the fitting ends up at the shared point
                // whatever the rotations did to its location.
                hmrotate.MoveElem(tee, common_point);
                doc.Regenerate();

                //连接配件和管道
                ConnectFittingToPipe(tee, newpipes[0]);
                ConnectFittingToPipe(tee, newpipes[1]);
                ConnectFittingToPipe(tee, newpipes[3]);
                ConnectFittingToPipe(tee, newpipes[2]);
                doc.Regenerate();

                // Holds the same Pipe references the caller passed in, not the split pipes.
                foreach (Pipe p in pipes)
                {
                    newPipes.Add(p);
                }

                subTr.Commit();
            }
            catch (Exception e)
            {

                throw e;

            }
            finally
            {
                if (subTr != null)
                {
                    TransactionStatus status = subTr.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        subTr.RollBack();
                    }
                }
            }
            return newPipes;
        }


        //将管道延伸连接到配件
        private void ConnectFittingToPipe(FamilyInstance elem,
            Pipe pipe)
        {

            // The fitting's insertion point serves as the reference for choosing pipe connectors.
            XYZ elem_node = ((elem.Location) as LocationPoint).Point;
            HYPiping<Pipe> hpipe = new HYPiping<Pipe>(pipe);
            // con is the pipe's connector nearest the fitting; mainCon is used to find the
            // matching fitting connector.
            Connector con = hpipe.GetCloseConnector(elem_node, false);
            Connector mainCon = hpipe.GetDistanceConnector(elem_node);
            Connector teepipeCon = new ConnectHelper().GetNearConnector(
                            elem,
                            mainCon);
            // Refuses to extend a pipe onto a fitting connector that does not line up with it.
            if (!AreConnectorsAligned(con, teepipeCon))
            {
                throw new Exception("生成有误");
            };

            // Stretches the pipe end onto the chosen fitting connector.
            hpipe.Extend(teepipeCon);

        }
        #endregion
    }



}
