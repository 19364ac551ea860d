/*
 * Connects two, three or four selected cable trays with a fitting by trying creation strategies in
 * turn and returning whether one worked. AutoCreateCableTrayFitting picks a routine by the tray
 * count. For two trays, Create1 may first try an angle-based connector, then a generic fitting
 * helper, then cross, tee and elbow attempts on an HYCableTrayConnect, stopping at the first
 * success and swallowing each attempt's exceptions. Before most attempts the trays are re-read
 * from the document by their saved integer ids. GetPipesByPipeType orders them into the
 * repeated-element lists that the cross and tee calls receive, and dAngle is shared by every
 * angle-aware attempt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using WelviVio.HVAC.PipeAutoConnect.Utils;
using WelviVio.HVAC.RiserAutoConnectUtils;
using PipeConnectOperationPro.FultFIttingClass;

namespace PipeConnectOperationPro.Commands
{

    /// <summary>
    /// 桥架自动连接命令
    /// </summary>
    internal class CableTrayAutoConnectCommand
    {
        /// <summary>
        /// 自动连接夹角
        /// </summary>
        public double dAngle = Math.PI / 2;
        /// <summary>
        /// When true, Create1 first tries RiserAutoConnectUtil inside its own transaction; it
        /// starts false, so that step is skipped unless a caller sets it.
        /// </summary>
        public bool isNewRevitSpiralLogic = false;
        /// <summary>
        ///  自动创建桥架管件
        /// </summary>
        /// <param name="curves">选中的管道集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AutoCreateCableTrayFitting(IList<CableTray> curves)
        {
            bool isSuccess = true;
            // An empty list throws here, since the document is taken from the first tray.
            var doc = curves[0].Document;
            var conn = new HYCableTrayConnect();

            // A count other than 2, 3 or 4 matches no case, so the method returns true without
            // creating anything.
            switch (curves.Count)
            {
                case 2:
                    isSuccess = Create1(doc, conn, curves);
                    break;
                case 3:
                    isSuccess = Create2(doc, conn, curves);
                    break;
                case 4:
                    isSuccess = Create3(conn, curves);
                    break;
            }

            return isSuccess;
        }

        /// <summary>
        /// 两线管径等高创建弯头或三通
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Create1(Document doc, HYCableTrayConnect connect, IList<CableTray> pipes)
        {
            bool isSuccess = false;
            // The ids are kept so that later attempts can fetch the trays afresh through
            // GetPipesFromCategory.
            int pipeId1 = pipes[0].Id.IntegerValue;
            int pipeId2 = pipes[1].Id.IntegerValue;
            var isTrue = isNewRevitSpiralLogic;
            if (isTrue)
            {
                // The transaction is declared outside the try so the catch can roll it back; an
                // exception leaves isSuccess false and falls through to the helper-based attempts.
                var transWithLock = new Autodesk.Revit.DB.Transaction(doc, "自动连管件2");
                try
                {
                    var cableTrays = pipes.Cast<MEPCurve>().ToList();
                    RiserAutoConnectUtil newOperationPileines = new RiserAutoConnectUtil(cableTrays);
                    transWithLock.Start();
                    isSuccess = newOperationPileines.AutoConnectTwoMepWithAngle(cableTrays, dAngle);
                    // Commit runs whether the connector reported success or not.
                    transWithLock.Commit();
                }
                catch (Exception)
                {
                    if (transWithLock.GetStatus() == TransactionStatus.Started)
                        transWithLock.RollBack();
                }
                if (isSuccess)
                    return isSuccess;
            }
            try
            {
                // Angle_rad receives dAngle in radians, so the default π/2 asks for a right angle.
                FittingCreateHelper pipeFittingCreator = new FittingCreateHelper() { Angle_rad = dAngle };
                isSuccess = pipeFittingCreator.CreateElement(pipes);
            }
            catch (Exception)
            {
            }
            if (isSuccess)
                return isSuccess;
            try
            {
                // From here on the trays are re-read by id, and their order follows the collector
                // rather than the input; for two trays the cross list becomes [p0, p0, p1, p1].
                pipes = GetPipesFromCategory(doc, pipeId1, pipeId2);
                IList<CableTray> pipes1 = GetPipesByPipeType(false, pipes, 2);
                isSuccess = connect.NewCrossFitting(pipes1);
            }
            catch (Exception)
            {
            }
            if (isSuccess)
                return isSuccess;
            try
            {
                // iFlag is passed by ref to NewTeeFitting, but its value afterwards is not read
                // here.
                int iFlag = 0;
                pipes = GetPipesFromCategory(doc, pipeId1, pipeId2);
                // The tee list puts the tray whose segment contains the other's projected end
                // first, twice, and the other tray last.
                IList<CableTray> pipes1 = GetPipesByPipeType(true, pipes, 2);
                isSuccess = connect.NewTeeFitting(pipes1, ref iFlag);
            }
            catch (Exception)
            {
            }
            if (isSuccess)
                return isSuccess;
            try
            {
                pipes = GetPipesFromCategory(doc, pipeId1, pipeId2);
                IList<CableTray> pipes1 = GetPipesByPipeType(true, pipes, 2);
                // The connector's angle is set before each level-aware call, so both see the
                // current dAngle.
                connect.dAngle = dAngle;
                isSuccess = connect.NewTeeFittingHasLevel(pipes1);
            }
            catch (Exception)
            {
            }
            if (isSuccess)
                return isSuccess;
            try
            {
                connect.dAngle = dAngle;
                // This attempt reuses whatever pipes last held instead of fetching again.
                isSuccess = connect.NewElbowFittingHasLevel(pipes);
            }
            catch (Exception)
            {
            }
            if (isSuccess)
                return isSuccess;
            try
            {
                pipes = GetPipesFromCategory(doc, pipeId1, pipeId2);
                // This is the last resort, a plain elbow on freshly fetched trays, and its result
                // is returned as is.
                isSuccess = connect.NewElbowFitting(pipes);
            }
            catch (Exception)
            {
            }
            return isSuccess;
        }


        /// <summary>
        /// 三线管径等高创建三通
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Create2(Document doc, HYCableTrayConnect connect, IList<CableTray> pipes)
        {
            bool isSuccess = false;
            int pipeId1 = pipes[0].Id.IntegerValue;
            int pipeId2 = pipes[1].Id.IntegerValue;
            int pipeId3 = pipes[2].Id.IntegerValue;
            //1. 先判断十字
            try
            {

                // For three trays the cross attempt gets a four-element list with one tray
                // repeated; on an exception it falls through to the tee.
                IList<CableTray> pipes1 = GetPipesByPipeType(false, pipes, 3);
                isSuccess = connect.NewCrossFitting(pipes1);
            }
            catch (Exception)
            {
            }
            if (isSuccess)
                return isSuccess;
            // Unlike the other attempts, the tee call has no try, so an exception here reaches the
            // caller.
            int iFlag = 0;
            pipes = GetPipesFromCategory(doc, pipeId1, pipeId2, pipeId3);
            isSuccess = connect.NewTeeFitting(pipes, ref iFlag);
            return isSuccess;
        }


        /// <summary>
        /// 四根线生成十字
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Create3(HYCableTrayConnect connect, IList<CableTray> pipes)
        {
            // The four trays go to the cross call as given, with no reordering or re-fetch.
            return connect.NewCrossFitting(pipes);
        }

        /// <summary>
        /// 根据管道的类型，最大的在最后一个 (两根管等高返回)
        /// </summary>
        /// <param name="bIsTee">是否是三通类型</param>
        /// <param name="iCount">总数</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<CableTray> GetPipesByPipeType(bool bIsTee, IList<CableTray> pipes, int iCount = 2)
        {
            List<CableTray> listPipe = new List<CableTray>();
            HYCableTray<CableTray> hypipe1 = new HYCableTray<CableTray>(pipes[0]);
            HYCableTray<CableTray> hypipe2 = new HYCableTray<CableTray>(pipes[1]);

            // A tee list has three entries: a tray whose segment contains the projection of the
            // other's end point, listed twice, then the other tray.
            if (bIsTee)
            {
                //两个都是同轴
                bool b = TwoCenterColinear(hypipe1, hypipe2);
                if (b)
                {
                    listPipe.Add(pipes[0]);
                    listPipe.Add(pipes[0]);
                    listPipe.Add(pipes[1]);
                }
                else
                {
                    listPipe.Add(pipes[1]);
                    listPipe.Add(pipes[1]);
                    listPipe.Add(pipes[0]);
                }

                return listPipe;
            }
            else
            {
                // With two trays no geometry test is run, and each tray is simply listed twice.
                if (iCount == 2)
                {
                    listPipe.Add(pipes[0]);
                    listPipe.Add(pipes[0]);
                    listPipe.Add(pipes[1]);
                    listPipe.Add(pipes[1]);
                    return listPipe;
                }
                HYCableTray<CableTray> hypipe3 = new HYCableTray<CableTray>(pipes[2]);
                // The tests run in order, and the first tray that passes is listed twice before
                // the remaining two. For example, if tray 2's segment contains tray 3's projected
                // end, the list is [2, 2, 1, 3]. If no test passes, tray 3 is doubled.
                if (TwoCenterColinear(hypipe1, hypipe2) || TwoCenterColinear(hypipe1, hypipe3))
                {
                    listPipe.Add(hypipe1.CableTray);
                    listPipe.Add(hypipe1.CableTray);
                    listPipe.Add(hypipe2.CableTray);
                    listPipe.Add(hypipe3.CableTray);
                }
                else if (TwoCenterColinear(hypipe2, hypipe3) || TwoCenterColinear(hypipe2, hypipe1))
                {
                    listPipe.Add(hypipe2.CableTray);
                    listPipe.Add(hypipe2.CableTray);
                    listPipe.Add(hypipe1.CableTray);
                    listPipe.Add(hypipe3.CableTray);
                }
                else
                {
                    listPipe.Add(hypipe3.CableTray);
                    listPipe.Add(hypipe3.CableTray);
                    listPipe.Add(hypipe1.CableTray);
                    listPipe.Add(hypipe2.CableTray);
                }
            }
            return listPipe;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TwoCenterColinear(HYCableTray<CableTray> pipe1, HYCableTray<CableTray> pipe2)
        {
            // The result is true when p lies strictly between pipe1's ends. For example, with
            // pipe1 from (0,0,0) to (10,0,0) and p = (4,0,0), the unit vectors are (-1,0,0) and
            // (1,0,0), which are opposite. With p = (12,0,0) both are (-1,0,0), so the result is
            // false.
            var p = pipe1.GetLineProject(pipe2.EndXYZ);
            bool b = false;
            XYZ xyz1 = (pipe1.StartXYZ - p).Normalize();
            XYZ xyz2 = (pipe1.EndXYZ - p).Normalize();
            // The 0.01 tolerance is compared on unit vectors, so the two directions must be almost
            // exactly opposite.
            if (xyz1.IsAlmostEqualTo(-xyz2, 0.01))
            {
                b = true;
            }
            return b;
        }

        /// <summary>
        /// 从文档中获取水管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CableTray> GetPipesFromCategory(Document doc, int pipeId1, int pipeId2)
        {
            List<CableTray> pipes = new List<CableTray>();

            var itemsCategory_Pipe =
                RevitFilter.GetElementsOfType(doc, typeof(CableTray)).ToElements();
            // The break is reached only on a non-matching element after both ids have been found;
            // if an id is absent, the list comes back shorter than two.
            int count = 0;
            foreach (Element item in itemsCategory_Pipe)
            {
                CableTray currCableTray = item as CableTray;

                // The trays are added in collector order, not in pipeId1, pipeId2 order.
                if (currCableTray.Id.IntegerValue == pipeId1)
                {
                    pipes.Add(currCableTray);
                    count++;
                }
                else
                if (currCableTray.Id.IntegerValue == pipeId2)
                {
                    pipes.Add(currCableTray);
                    count++;
                }
                else
                if (count == 2)
                    break;
            }
            return pipes;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CableTray> GetPipesFromCategory(Document doc, int pipeId1, int pipeId2, int pipeId3)
        {
            List<CableTray> pipes = new List<CableTray>();

            var itemsCategory_Pipe =
                RevitFilter.GetElementsOfType(doc, typeof(CableTray)).ToElements();
            // This works like the two-id overload, stopping after three matches and returning
            // fewer trays if any id is missing.
            int count = 0;

            foreach (Element item in itemsCategory_Pipe)
            {
                CableTray currPipe = item as CableTray;

                if (currPipe.Id.IntegerValue == pipeId1)
                {
                    pipes.Add(currPipe);
                    count++;
                }
                else
                if (currPipe.Id.IntegerValue == pipeId2)
                {
                    pipes.Add(currPipe);
                    count++;
                }
                else
                if (currPipe.Id.IntegerValue == pipeId3)
                {
                    pipes.Add(currPipe);
                    count++;
                }
                else
                if (count == 3)
                    break;
            }
            return pipes;
        }
    }
}
