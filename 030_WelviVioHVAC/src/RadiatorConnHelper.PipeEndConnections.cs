/*
 * Connects one pipe to another in a Revit document. It projects a free or outer end of the first
 * pipe onto the second pipe's unbounded line, then builds connecting pipes and fittings. The
 * height gap between that end and its projection picks the case: within NearDistance one run
 * reaches the projection; above 1.5 times the summed diameters a level run plus a vertical riser
 * are drawn; anything between only sets a warning message. When the projection lies on the second
 * pipe at least 1.5 of its diameters from both ends, that pipe is split there and joined with an
 * elbow or a tee. New pipes pass through MovePiping, and the document is regenerated before
 * fittings go onto split pieces.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Architecture;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 散热器连接助手
    /// </summary>
    public partial class RadiatorConnHelper
    {
        /// <summary>
        /// 距离很近的判定值（5mm，英尺）
        /// </summary>
        private const double NearDistance = 0.016404199475065617;

        #region << 方法定义 >>

        /// 由目标管的自由端连接源管
        /// <param name="targetPipe">目标管</param>
        /// <param name="sourcePipe">源管</param>
        /// <param name="mousePoint"></param>
        /// <param name="m_ConnectPointIndex"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private List<Pipe> ConnectPipesByFirstLine(Pipe targetPipe, Pipe sourcePipe, XYZ mousePoint,
            int m_ConnectPointIndex, ref string message)
        {
            HYPiping<Pipe> piping1 = new HYPiping<Pipe>(targetPipe);
            HYPiping<Pipe> piping2 = new HYPiping<Pipe>(sourcePipe);
            //存储生成管段操作的管线
            List<Pipe> list = new List<Pipe>();
            Pipe p_Pipe = piping2.Piping;
            XYZ p_ProjectPoint = null;
            Document document = piping1.Piping.Document;
            //管段
            p_ProjectPoint = piping1.StartConnector.Connector.IsConnected
                    ? p_ProjectPoint = piping1.EndConnector.Origin
                    : p_ProjectPoint = piping1.StartConnector.Origin;
            // p_ProjectPoint is the target's free end: the end connector's origin when the start
            // connector is already connected, otherwise the start's. d1 and d2, the target and
            // source diameters, drive every clearance threshold below.
            double d1 = piping1.GetDiameter();
            double d2 = piping2.GetDiameter();
            ObmeMex line2 = new ObmeMex(piping2.StartConnector.Origin, piping2.EndConnector.Origin);
            // Unbinding lets the projection fall beyond the source pipe's ends; whether it lies
            // inside is checked later with IsPointOnLine and the end clearances.
            line2.MakeUnBound();
            //投影点
            XYZ p_Projection = line2.GetProject(p_ProjectPoint); //实际投影点
            XYZ p_TempProjection = new XYZ(p_Projection.X, p_Projection.Y, p_ProjectPoint.Z); //理论投影点
            // p_TempProjection copies the projection's X and Y, so project_distance is purely the
            // height difference. Example: free end at Z=10, projection at Z=10.5 gives 0.5 ft.
            double project_distance = p_Projection.DistanceTo(p_TempProjection);
            List<Pipe> pipes = null;
            IList<Pipe> pipeCollection = new List<Pipe>();
            HYRotateFamilyInstance hY_RotateFamilyInstance = new HYRotateFamilyInstance();
            SoldeDex soldeDex = new SoldeDex();
            //如果投影点距离管段很近的话，直接将管段延伸，在分割
            if (project_distance <= NearDistance)
            {
                //把理论投影点和实际投影点连接在一起
                Pipe p_Connect_Pipe = BradaDor.NewPipe(piping1.Piping, p_ProjectPoint, p_Projection);
                // Near case: a single pipe, sized like the target, runs from the free end to the
                // projection and is elbowed to the target.
                SetPipeDiameter(p_Connect_Pipe, d1);
                pipeCollection.Add(p_Connect_Pipe);
                pipeCollection.Add(piping1.Piping);
                soldeDex.NewElbowFitting(pipeCollection, true);
                // The split needs the projection on the source line and at least 1.5*d2 from each
                // end. With d2=0.0656 ft, each side must keep at least 0.098 ft, so neither piece
                // ends up shorter than that.
                if (line2.IsPointOnLine(p_Projection) && line2.StartPoint.DistanceTo(p_Projection) >= d2 * 1.5 &&
                    line2.EndPoint.DistanceTo(p_Projection) >= d2 * 1.5)
                {
                    // Separate yields the two source pieces meeting at the projection. They and
                    // the connecting pipe go through MovePiping, and the document is regenerated
                    // before the elbow is placed.
                    pipes = piping2.Separate(p_Projection);
                    hY_RotateFamilyInstance.MovePiping(pipes[0]);
                    hY_RotateFamilyInstance.MovePiping(pipes[1]);
                    hY_RotateFamilyInstance.MovePiping(p_Connect_Pipe);
                    document.Regenerate();
                    pipeCollection = new List<Pipe>();
                    // PickPipeByDistance chooses one piece from the mouse point and
                    // m_ConnectPointIndex. Only that piece is elbowed to the connector pipe, but
                    // both pieces are returned.
                    pipeCollection.Add(PickPipeByDistance(pipes, mousePoint, m_ConnectPointIndex));
                    pipeCollection.Add(p_Connect_Pipe);
                    soldeDex.NewElbowFitting(pipeCollection, true);
                    list.Add(pipes[0]);
                    list.Add(pipes[1]);
                }
            }
            else if (project_distance >= (d1 + d2) * 1.5)
            {
                // Far case, reached when the offset is at least (d1+d2)*1.5. With d1=d2=0.0656 ft
                // the threshold is 0.197 ft, so a 0.5 ft offset lands here while 0.1 ft falls
                // through to the message. The first pipe runs level from the free end to the
                // theoretical point.
                Pipe p_Connect1 = BradaDor.NewPipe(piping1.Piping, p_ProjectPoint, p_TempProjection); //理论投影点和管段末端相连
                SetPipeDiameter(p_Connect1, d1);
                pipeCollection.Add(p_Connect1);
                pipeCollection.Add(piping1.Piping);
                soldeDex.NewElbowFitting(pipeCollection, true);
                // The second pipe rises or drops from the theoretical point to the real projection
                // on the source line and is elbowed to the level run.
                Pipe p_Connect2 = BradaDor.NewPipe(piping1.Piping, p_TempProjection, p_Projection); //理论投影点和实际投影点相连
                SetPipeDiameter(p_Connect2, d1);
                pipeCollection = new List<Pipe>();
                pipeCollection.Add(p_Connect1);
                pipeCollection.Add(p_Connect2);
                hY_RotateFamilyInstance.MovePiping(p_Connect2);
                soldeDex.NewElbowFitting(pipeCollection, true);
                if (line2.IsPointOnLine(p_Projection) && line2.StartPoint.DistanceTo(p_Projection) >= d2 * 1.5 &&
                    line2.EndPoint.DistanceTo(p_Projection) >= d2 * 1.5)
                {
                    pipes = piping2.Separate(p_Projection);
                    hY_RotateFamilyInstance.MovePiping(pipes[0]);
                    hY_RotateFamilyInstance.MovePiping(pipes[1]);
                    hY_RotateFamilyInstance.MovePiping(p_Connect2);
                    document.Regenerate();
                    pipeCollection = new List<Pipe>();
                    pipeCollection.Add(PickPipeByDistance(pipes, mousePoint, m_ConnectPointIndex));
                    pipeCollection.Add(p_Connect2);
                    soldeDex.NewElbowFitting(pipeCollection, true);
                    list.Add(pipes[0]);
                    list.Add(pipes[1]);
                }
            }
            else
            {
                // Offsets between NearDistance and the far threshold create nothing; only the
                // message is set and an empty list is returned.
                message = HYLanguage.GetString(CommForPipeConnect.MT_ConnectPieItemTra_21);
            }

            // Holds the two split source pieces, or nothing when no split took place, even if
            // connecting pipes were created.
            return list;
        }
        /// 由目标管的外端点连接源管
        /// <param name="targetPipe">目标管</param>
        /// <param name="sourcePipe">源管</param>
        /// <param name="mousePoint"></param>
        /// <param name="m_ConnectPointIndex"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private List<Pipe> ConnectPipesBySecondLine(Pipe targetPipe, Pipe sourcePipe, XYZ mousePoint,
            int m_ConnectPointIndex, ref string message)
        {
            HYPiping<Pipe> piping1 = new HYPiping<Pipe>(targetPipe);
            HYPiping<Pipe> piping2 = new HYPiping<Pipe>(sourcePipe);
            //存储生成管段操作的管线
            List<Pipe> list = new List<Pipe>();
            Document document = targetPipe.Document;
            double d1 = piping1.GetDiameter();
            double d2 = piping2.GetDiameter();
            ObmeMex line2 = new ObmeMex(piping2.StartConnector.Origin, piping2.EndConnector.Origin);
            line2.MakeUnBound();
            // line1 stays bounded, so IsPointOnCurveLine tests against the target's actual
            // segment, not its infinite extension.
            ObmeMex line1 = new ObmeMex(piping1.StartConnector.Origin, piping1.EndConnector.Origin);
            // The start point comes from GetOuterEndPoint with both pipes, instead of the
            // free-connector test used by ConnectPipesByFirstLine.
            XYZ p_ProjectPoint = GetOuterEndPoint(piping1, piping2);
            XYZ p_Projection = line2.GetProject(p_ProjectPoint); //实际投影点
            XYZ p_TempProjection = new XYZ(p_Projection.X, p_Projection.Y, p_ProjectPoint.Z); //理论投影点
            double project_distance = p_Projection.DistanceTo(p_TempProjection);
            List<Pipe> pipes = null;
            IList<Pipe> pipeCollection = new List<Pipe>();
            HYRotateFamilyInstance hY_RotateFamilyInstance = new HYRotateFamilyInstance();
            SoldeDex soldeDex = new SoldeDex();
            //如果投影点距离管段很近的话，直接将管段延伸，在分割
            if (project_distance <= NearDistance)
            {
                Pipe p_Pipe = piping1.Piping;
                // If the projection already lies on the target's segment, the target itself is
                // joined to the source. Otherwise an extension from the outer end to the
                // projection is elbowed on and takes over as p_Pipe.
                if (!line1.IsPointOnCurveLine(p_Projection))
                {
                    Pipe p__Adder_Pipe = BradaDor.NewPipe(piping1.Piping, p_ProjectPoint, p_Projection);
                    SetPipeDiameter(p_Pipe, d1);
                    pipeCollection = new List<Pipe>();
                    pipeCollection.Add(p_Pipe);
                    pipeCollection.Add(p__Adder_Pipe);
                    soldeDex.NewElbowFitting(pipeCollection, true);
                    p_Pipe = p__Adder_Pipe;
                }

                if (line2.IsPointOnLine(p_Projection) && line2.StartPoint.DistanceTo(p_Projection) >= d2 * 1.5 &&
                    line2.EndPoint.DistanceTo(p_Projection) >= d2 * 1.5)
                {
                    pipes = piping2.Separate(p_Projection);
                    hY_RotateFamilyInstance.MovePiping(pipes[0]);
                    hY_RotateFamilyInstance.MovePiping(pipes[1]);
                    // p_Pipe is either the target or its extension, whichever ends at the
                    // projection.
                    hY_RotateFamilyInstance.MovePiping(p_Pipe);
                    document.Regenerate();
                    pipeCollection = new List<Pipe>();
                    pipeCollection.Add(PickPipeByDistance(pipes, mousePoint, m_ConnectPointIndex));
                    pipeCollection.Add(p_Pipe);
                    soldeDex.NewElbowFitting(pipeCollection, true);
                    list.Add(pipes[0]);
                    list.Add(pipes[1]);
                }
            }
            else if (project_distance > (d1 + d2) * 1.5)
            {
                // This far test is strict (>), unlike the >= in ConnectPipesByFirstLine, so an
                // offset exactly at the threshold gets the message here.
                Pipe p_Pipe = piping1.Piping;
                // The extension here targets the theoretical point at the end's height, so it
                // stays level before the vertical run is added.
                if (!line1.IsPointOnCurveLine(p_TempProjection))
                {
                    Pipe p__Adder_Pipe = BradaDor.NewPipe(piping1.Piping, p_ProjectPoint, p_TempProjection);
                    SetPipeDiameter(p_Pipe, d1);
                    pipeCollection = new List<Pipe>();
                    pipeCollection.Add(p_Pipe);
                    pipeCollection.Add(p__Adder_Pipe);
                    soldeDex.NewElbowFitting(pipeCollection, true);
                    p_Pipe = p__Adder_Pipe;
                }
                // The vertical run from the theoretical point to the real projection is always
                // created in this case and elbowed to whichever pipe reaches that point.
                Pipe p_Connect = BradaDor.NewPipe(piping1.Piping, p_TempProjection, p_Projection);
                SetPipeDiameter(p_Connect, d1);
                hY_RotateFamilyInstance.MovePiping(p_Connect);
                pipeCollection = new List<Pipe>();
                pipeCollection.Add(p_Pipe);
                pipeCollection.Add(p_Connect);
                soldeDex.NewElbowFitting(pipeCollection, true);
                if (line2.IsPointOnLine(p_Projection) && line2.StartPoint.DistanceTo(p_Projection) >= d2 * 1.5 &&
                    line2.EndPoint.DistanceTo(p_Projection) >= d2 * 1.5)
                {
                    pipes = piping2.Separate(p_Projection);
                    hY_RotateFamilyInstance.MovePiping(pipes[0]);
                    hY_RotateFamilyInstance.MovePiping(pipes[1]);
                    hY_RotateFamilyInstance.MovePiping(p_Connect);
                    document.Regenerate();
                    pipeCollection = new List<Pipe>();
                    pipeCollection.Add(p_Connect);
                    pipeCollection.Add(PickPipeByDistance(pipes, mousePoint, m_ConnectPointIndex));
                    soldeDex.NewElbowFitting(pipeCollection, true);
                    list.Add(pipes[0]);
                    list.Add(pipes[1]);
                }
            }
            else
            {
                // Same middle-gap rule: no geometry, only the message, and an empty list.
                message = HYLanguage.GetString(CommForPipeConnect.MT_ConnectPieItemTra_21);
            }

            return list;
        }
        /// 由目标管的外端点以三通连接源管
        /// <param name="targetPipe">目标管</param>
        /// <param name="sourcePipe">源管</param>
        /// <param name="message"></param>
        /// <returns></returns>
        private List<Pipe> ConnectPipesWithTee(Pipe targetPipe, Pipe sourcePipe, ref string message)
        {
            HYPiping<Pipe> piping1 = new HYPiping<Pipe>(targetPipe);
            HYPiping<Pipe> piping2 = new HYPiping<Pipe>(sourcePipe);
            //存储生成管段操作的管线
            List<Pipe> list = new List<Pipe>();
            Document document = targetPipe.Document;
            double d1 = piping1.GetDiameter();
            double d2 = piping2.GetDiameter();
            ObmeMex line2 = new ObmeMex(piping2.StartConnector.Origin, piping2.EndConnector.Origin);
            line2.MakeUnBound();
            ObmeMex line1 = new ObmeMex(piping1.StartConnector.Origin, piping1.EndConnector.Origin);
            // Geometry setup matches ConnectPipesBySecondLine; the difference lies in how the
            // branch meets the source.
            XYZ endPoint = GetOuterEndPoint(piping1, piping2);
            XYZ projection = line2.GetProject(endPoint); //实际投影点
            XYZ levelPoint = new XYZ(projection.X, projection.Y, endPoint.Z); //理论投影点
            double distance = projection.DistanceTo(levelPoint);
            List<Pipe> parts = null;
            IList<Pipe> fittingPipes = new List<Pipe>();
            HYRotateFamilyInstance rotateFI = new HYRotateFamilyInstance();
            SoldeDex pipeConnect = new SoldeDex();
            if (distance <= NearDistance)
            {
                Pipe branch = piping1.Piping;
                // The branch is the target itself when the projection lies on it; otherwise it is
                // a new extension elbowed to the target.
                if (!line1.IsPointOnCurveLine(projection))
                {
                    Pipe extension = BradaDor.NewPipe(piping1.Piping, endPoint, projection);
                    SetPipeDiameter(branch, d1);
                    fittingPipes = new List<Pipe> { branch, extension };
                    pipeConnect.NewElbowFitting(fittingPipes, true);
                    branch = extension;
                }

                if (line2.IsPointOnLine(projection) && line2.StartPoint.DistanceTo(projection) >= d2 * 1.5 &&
                    line2.EndPoint.DistanceTo(projection) >= d2 * 1.5)
                {
                    // After the split, both pieces and the branch go into one tee. NewTeeFitting
                    // takes the list by ref, so it may replace fittingPipes.
                    parts = piping2.Separate(projection);
                    rotateFI.MovePiping(parts[0]);
                    rotateFI.MovePiping(parts[1]);
                    rotateFI.MovePiping(branch);
                    document.Regenerate();
                    fittingPipes = new List<Pipe> { parts[0], parts[1], branch };
                    pipeConnect.NewTeeFitting(ref fittingPipes, true);
                    list.Add(parts[0]);
                    list.Add(parts[1]);
                }
                else
                {
                    // Without room to split, the branch is elbowed to the whole source pipe, and
                    // that pipe alone is returned.
                    fittingPipes = new List<Pipe> { piping2.Piping, branch };
                    pipeConnect.NewElbowFitting(fittingPipes, true);
                    list.Add(piping2.Piping);
                }
            }
            else if (distance > (d1 + d2) * 1.5)
            {
                Pipe branch = piping1.Piping;
                if (!line1.IsPointOnCurveLine(levelPoint))
                {
                    Pipe extension = BradaDor.NewPipe(piping1.Piping, endPoint, levelPoint);
                    SetPipeDiameter(branch, d1);
                    fittingPipes = new List<Pipe> { branch, extension };
                    pipeConnect.NewElbowFitting(fittingPipes, true);
                    branch = extension;
                }
                //理论投影点和实际投影点相连
                Pipe riser = BradaDor.NewPipe(piping1.Piping, levelPoint, projection);
                // The riser joins the level point to the real projection and is elbowed to the
                // level branch before the source is split or elbowed.
                SetPipeDiameter(riser, d1);
                rotateFI.MovePiping(riser);
                fittingPipes = new List<Pipe> { branch, riser };
                pipeConnect.NewElbowFitting(fittingPipes, true);
                if (line2.IsPointOnLine(projection) && line2.StartPoint.DistanceTo(projection) >= d2 * 1.5 &&
                    line2.EndPoint.DistanceTo(projection) >= d2 * 1.5)
                {
                    parts = piping2.Separate(projection);
                    rotateFI.MovePiping(parts[0]);
                    rotateFI.MovePiping(parts[1]);
                    rotateFI.MovePiping(riser);
                    document.Regenerate();
                    fittingPipes = new List<Pipe> { parts[0], parts[1], riser };
                    pipeConnect.NewTeeFitting(ref fittingPipes, true);
                    list.Add(parts[0]);
                    list.Add(parts[1]);
                }
                else
                {
                    fittingPipes = new List<Pipe> { piping2.Piping, riser };
                    pipeConnect.NewElbowFitting(fittingPipes, true);
                    list.Add(piping2.Piping);
                }
                // Only the far case records a pipe in the class-level createdPipes collection,
                // namely the riser; extensions are not recorded.
                createdPipes.Add(riser);
            }
            else
            {
                message = HYLanguage.GetString(CommForPipeConnect.MT_ConnectPieItemTra_21);
            }

            // Returns both split pieces or the unsplit source; it stays empty only in the
            // middle-gap case.
            return list;
        }
        /// <summary>
        /// 两根管道间加弯头并重新生成
        /// </summary>
        /// <param name="pipeConnect">hy管件</param>
        /// <param name="pipe1">管道</param>
        /// <param name="pipe2">管道</param>
        private void ConnectElbowAndRegenerate(SoldeDex pipeConnect, Pipe pipe1, Pipe pipe2)
        {
            IList<Pipe> pipeCollection = new List<Pipe>();
            pipeCollection.Add(pipe1);
            pipeCollection.Add(pipe2);
            // Uses the class-level document, not a local, and regenerates so later geometry reads
            // include the new elbow.
            pipeConnect.NewElbowFitting(pipeCollection, true);
            document.Regenerate();
        }
        /// <summary>
        /// 沿方向添加短管
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="newPoint">起点</param>
        /// <param name="direction">向量方向</param>
        /// <param name="length">长度</param>
        /// <returns></returns>
        private Pipe CreatePipeSegment(Pipe pipe, XYZ newPoint, XYZ direction, double length)
        {
            Pipe p_NewPipe = null;
            //开始进行2根管道的连接
            XYZ p_NewXYZ = newPoint.Add(length * direction);
            p_NewPipe = BradaDor.NewPipe(pipe, newPoint, p_NewXYZ);
            // The new pipe is regenerated and moved but gets no fitting; callers connect it
            // themselves.
            document.Regenerate();
            HYRotateFamilyInstance rotateFI = new HYRotateFamilyInstance();
            rotateFI.MovePiping(p_NewPipe);
            return p_NewPipe;
        }
        /// <summary>
        /// 连接散热器管道
        /// </summary>
        /// <param name="pipe1">管道</param>
        /// <param name="pipe2">管道</param>
        /// <param name="message"></param>
        /// <param name="addIfVertical">短管向上</param>
        /// <returns></returns>
        private List<Pipe> ConnectRadiatorPipes(Pipe pipe1, Pipe pipe2, ref string message,
            bool addIfVertical = true)
        {
            List<Pipe> list = new List<Pipe>();
            // The wrappers are crossed: piping1 wraps pipe2, the pipe that may be split, and
            // piping2 wraps pipe1, which owns the free connector. Hence d1 is pipe1's diameter and
            // d2 is pipe2's.
            HYPiping<Pipe> piping1 = new HYPiping<Pipe>(pipe2);
            HYPiping<Pipe> piping2 = new HYPiping<Pipe>(pipe1);
            Document document = pipe2.Document;
            double d1 = piping2.GetDiameter();
            double d2 = piping1.GetDiameter();
            ObmeMex line1 = new ObmeMex(piping1.StartConnector.Origin, piping1.EndConnector.Origin);
            line1.MakeUnBound();
            ObmeMex line2 = new ObmeMex(piping2.StartConnector.Origin, piping2.EndConnector.Origin);
            line2.MakeUnBound();
            //管道1的空闲连接件
            Connector connector = FindFreeConnector(pipe1);
            //求投影点
            XYZ projection1 = line1.GetProject(connector.Origin);
            // projection1 is the free connector projected onto pipe2's line, and projection maps
            // that back onto pipe1's line. direction then points from the free connector toward
            // where pipe1 must reach.
            XYZ projection = line2.GetProject(projection1);
            XYZ direction = (projection.Subtract(connector.Origin)).Normalize();
            HYRotateFamilyInstance rotateFI = new HYRotateFamilyInstance();
            SoldeDex soldeDex = new SoldeDex();
            IList<Pipe> pipeCollection = new List<Pipe>();
            // If that direction differs from the free connector's BasisZ, pipe1 cannot simply be
            // extended. The user is asked whether to build a vertical detour.
            if (!direction.IsAlmostEqualTo(connector.CoordinateSystem.BasisZ))
            {
                //需要垂直连接
                if (WelviVio.Controls.BelbeTec.Show(HYLanguage.GetString(
                        CommForPipeConnect.MT_ConnectPieItemTra_31),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) ==
                    System.Windows.Forms.DialogResult.No)
                {
                    // Answering No returns an empty list with nothing created.
                    return list;
                }
                XYZ temp = new XYZ(0, 0, 1);
                if (!addIfVertical)
                {
                    // addIfVertical false turns the detour downward instead of upward.
                    temp = -1 * temp;
                }
                // The detour legs are 12 pipe1 diameters long; for d1=0.0656 ft that is about
                // 0.787 ft.
                double length = piping2.GetDiameter() * 12;
                XYZ p_NewPoint = connector.Origin.Add(length * temp);
                //添加竖向短管
                Pipe p_NewPipe = CreatePipeSegment(piping2.Piping, connector.Origin, temp, length);
                ConnectElbowAndRegenerate(soldeDex, piping2.Piping, p_NewPipe);
                XYZ opposite = -1 * connector.CoordinateSystem.BasisZ;
                Pipe p_NewPipe1 = CreatePipeSegment(piping2.Piping, p_NewPoint, opposite, length);
                ConnectElbowAndRegenerate(soldeDex, p_NewPipe1, p_NewPipe);
                // From here on, piping2 is the new level leg, so the extension or connector pipe
                // below attaches to the detour rather than to pipe1.
                piping2 = new HYPiping<Pipe>(p_NewPipe1);
                //需要重新计算连接点
                projection1 = line1.GetProject(p_NewPoint);
                ObmeMex p_OppositeLine = new ObmeMex(p_NewPoint, p_NewPoint.Add(opposite * 2));
                p_OppositeLine.MakeUnBound();
                // Both points are recomputed: projection1 from the detour corner onto pipe2's
                // line, then projection onto the level leg's unbounded line.
                projection = p_OppositeLine.GetProject(projection1);
            }
            // The same NearDistance and (d1+d2)*1.5 thresholds decide between extending, adding a
            // connecting pipe, or only reporting.
            double project_distance = projection1.DistanceTo(projection);
            List<Pipe> pipes = new List<Pipe>();
            if (project_distance <= NearDistance)
            {
                // Extend stretches piping2 to the projection; the origin from
                // GetFarConnectorOrigin is passed along with it.
                Pipe newpipe = piping2.Extend(projection, GetFarConnectorOrigin(piping2));
                if (line1.IsPointOnLine(projection1) && line1.StartPoint.DistanceTo(projection1) >= d2 * 1.5 &&
                    line1.EndPoint.DistanceTo(projection1) >= d2 * 1.5)
                {
                    list = piping1.Separate(projection1);
                    rotateFI.MovePiping(list[0]);
                    rotateFI.MovePiping(list[1]);
                    rotateFI.MovePiping(newpipe);
                    document.Regenerate();
                    pipeCollection = new List<Pipe>();
                    pipeCollection.Add(list[0]);
                    pipeCollection.Add(list[1]);
                    pipeCollection.Add(newpipe);
                    // The split pieces and the extended pipe meet in a tee.
                    soldeDex.NewTeeFitting(ref pipeCollection, true);
                    pipes.Add(list[0]);
                    pipes.Add(list[1]);
                }
                else
                {
                    pipeCollection = new List<Pipe>();
                    pipeCollection.Add(piping1.Piping);
                    pipeCollection.Add(newpipe);
                    // With no room to split, the extended pipe is elbowed to pipe2 through
                    // NewElbowFitting2 rather than NewElbowFitting.
                    soldeDex.NewElbowFitting2(pipeCollection);
                    pipes.Add(piping1.Piping);
                }
            }
            else if (project_distance > (d1 + d2) * 1.5)
            {
                Pipe p_Connect_Pipe = piping2.Piping;
                // pipe_row spans from the point on pipe1's line to the point on pipe2's line, is
                // sized like pipe1 and is elbowed to it.
                Pipe pipe_row = BradaDor.NewPipe(piping2.Piping, projection, projection1);
                SetPipeDiameter(pipe_row, d1);
                rotateFI.MovePiping(pipe_row);
                pipeCollection = new List<Pipe>();
                pipeCollection.Add(p_Connect_Pipe);
                pipeCollection.Add(pipe_row);
                soldeDex.NewElbowFitting(pipeCollection, true);

                if (line1.IsPointOnLine(projection1) && line1.StartPoint.DistanceTo(projection1) >= d2 * 1.5 &&
                    line1.EndPoint.DistanceTo(projection1) >= d2 * 1.5)
                {
                    list = piping1.Separate(projection1);
                    rotateFI.MovePiping(list[0]);
                    rotateFI.MovePiping(list[1]);
                    rotateFI.MovePiping(pipe_row);
                    document.Regenerate();
                    pipeCollection = new List<Pipe>();
                    pipeCollection.Add(list[0]);
                    pipeCollection.Add(list[1]);
                    pipeCollection.Add(pipe_row);
                    soldeDex.NewTeeFitting(ref pipeCollection, true);
                    pipes.Add(list[0]);
                    pipes.Add(list[1]);
                }
                else
                {
                    pipeCollection = new List<Pipe>();
                    pipeCollection.Add(piping1.Piping);
                    pipeCollection.Add(pipe_row);
                    soldeDex.NewElbowFitting(pipeCollection, true);
                    pipes.Add(piping1.Piping);
                }
            }
            else
            {
                // Gaps between NearDistance and the far threshold create nothing beyond any detour
                // already built, and only set the message.
                message = HYLanguage.GetString(CommForPipeConnect.MT_ConnectPieItemTra_21);
            }
            // list is filled only by piping1.Separate, so it holds the two split pieces of pipe2,
            // or nothing when no split took place.
            return list;
        }
        /// <summary>
        /// 获取远端连接件位置
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <returns></returns>
        private XYZ GetFarConnectorOrigin(HYPiping<Pipe> pipe)
        {
            // A free start yields the end connector's origin. Whenever the start is connected, the
            // start's origin is returned whatever the end's state.
            if (!pipe.StartConnector.Connector.IsConnected)
            {
                return pipe.EndConnector.Origin;
            }
            else
            {
                return pipe.StartConnector.Origin;
            }
        }

        #endregion
    }

}
