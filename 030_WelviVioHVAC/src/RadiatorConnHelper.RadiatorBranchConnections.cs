/*
 * Connects a radiator's branch duct to a main duct in a Revit document, in four variants that
 * share one geometric recipe. Each method projects the branch's free connector onto the main axis.
 * If the branch does not already face that point, it shows a yes/no prompt and then adds a riser
 * and a return segment to re-aim the branch. The gap between the branch axis and the main axis
 * then picks the case: a near-coincident gap joins directly, a long enough gap adds a bridging
 * pipe with an elbow, and any gap in between only sets Message. The main is split and teed when
 * the joint sits far enough from its ends, and elbowed otherwise. The variants differ in the
 * length limit and in how ConnectPipe is joined.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using WelviVio.Controls;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public partial class RadiatorConnHelper
    {
        #region 修改后代码-有转换接头
        /// <summary>
        /// 与支风管的连接
        /// </summary>
        /// <param name="FanPipe">散热器的支风管</param>
        /// <param name="MainPipe">主风管</param>
        /// <param name="ConnectPipe">连接管</param>
        /// <param name="ExpLoc">散热器最远点</param>
        /// <param name="Message">返回信息</param>
        /// <param name="IsUP">分段器在横管的上下.true:上，false:下</param>
        /// <returns>主风管打断后的风管集合</returns>
        private List<Pipe> ConnectRadiatorBranch(Pipe FanPipe, Pipe MainPipe, Pipe ConnectPipe, XYZ ExpLoc, ref string Message, bool IsUP = true)
        {
            // 主风管打断后的风管
            List<Pipe> functionReturnValue = new List<Pipe>();

            // 主风管
            HYPiping<Pipe> OpiMain = new HYPiping<Pipe>(MainPipe);
            // 支风管
            HYPiping<Pipe> OpiFan = new HYPiping<Pipe>(FanPipe);
            // 当前文档
            Document doc = MainPipe.Document;
            // 支风管直径
            double FanDia = OpiFan.GetDiameter();
            // 主风管直径
            double MainDia = OpiMain.GetDiameter();
            // 主风管轴线
            ObmeMex ln = new ObmeMex(OpiMain.StartConnector.Origin, OpiMain.EndConnector.Origin);
            ln.MakeUnBound();
            // 支风管轴线
            ObmeMex fanLn = new ObmeMex(OpiFan.StartConnector.Origin, OpiFan.EndConnector.Origin);
            fanLn.MakeUnBound();

            // 支风管连接端接头
            Connector OOpiFanConn = FindFreeConnector(FanPipe);
            // 支风管接头在主风管轴线上的投影点
            XYZ MainStart = ln.GetProject(OOpiFanConn.Origin);
            // MainStart在支风管轴线上的投影点
            XYZ FanEndPoint = fanLn.GetProject(MainStart);
            // dir runs from the free connector to FanEndPoint along the branch axis. It is
            // compared with the connector's Z axis below and is not recomputed after the offset
            // step, so later uses still see the original direction.
            XYZ dir = FanEndPoint.Subtract(OOpiFanConn.Origin).Normalize();

            //用于旋转调整支风管朝向
            HYRotateFamilyInstance FRotateAdust = new HYRotateFamilyInstance();
            // Every fitting in this method is requested through PC, and piplst is replaced with a
            // fresh list before each fitting call.
            SoldeDex PC = new SoldeDex();
            IList<Pipe> piplst = new List<Pipe>();

            // The offset step runs only when dir differs from the connector's Z axis, that is,
            // when the point to reach is not straight ahead of the open end.
            if (dir.IsAlmostEqualTo(OOpiFanConn.CoordinateSystem.BasisZ) == false)
            {
                // 风管居中处理
                if (BelbeTec.Show(MessageCatalog.StringTable.m9JtkDngqg(9674), MessageBoxButtons.YesNo, MessageBoxIcon.Information)
                    == DialogResult.No)
                {
                    // Answering No returns the still-empty list before anything is created, and
                    // Message is left as it was.
                    return functionReturnValue;
                }
                // 添加斜接,需要计算一个最小长度，使通过该斜接连接的支风管与主风管大致对中
                XYZ upVector = new XYZ(0, 0, 1);
                // IsUP chooses whether the riser leaves the connector upward (+Z) or downward
                // (-Z).
                if (IsUP == false)
                {
                    upVector = -1 * upVector;
                }
                // 直径12倍长度
                double lenth = OpiFan.GetDiameter() * 12;
                // 支风管中心到顶端的直线端点
                XYZ ptEnd = OOpiFanConn.Origin.Add(lenth * upVector);
                //新建顶端直线
                Pipe ppNew = CreatePipeSegment(OpiFan.Piping, OOpiFanConn.Origin, upVector, lenth);
                // The riser is 12 branch diameters long, so a 0.1 ft branch gives a 1.2 ft riser
                // ending at ptEnd. It is created from the branch with CreatePipeSegment and joined
                // to it through ConnectElbowAndRegenerate before the next segment is built from
                // its end.
                ConnectElbowAndRegenerate(PC, OpiFan.Piping, ppNew);

                // ptTTemp points opposite the original connector's Z axis, so the return segment
                // runs back along the branch direction, one riser length above or below it.
                XYZ ptTTemp = OOpiFanConn.CoordinateSystem.BasisZ * -1;

                Pipe pp2 = CreatePipeSegment(OpiFan.Piping, ptEnd, ptTTemp, lenth);

                // The second elbow joins the return segment to the riser, completing a U-shaped
                // detour from the open end.
                ConnectElbowAndRegenerate(PC, pp2, ppNew);

                // From here on, OpiFan wraps the return segment, so the gap check, elbow, tee and
                // union below all act on it rather than on the original branch.
                OpiFan = new HYPiping<Pipe>(pp2);

                // The return segment lies one riser length off the original axis, so MainStart is
                // re-projected from ptEnd. FanEndPoint is then taken on an unbounded line through
                // ptEnd along ptTTemp; the factor 2 only supplies a second point for that line.
                MainStart = ln.GetProject(ptEnd);

                ObmeMex TEmpLn = new ObmeMex(ptEnd, ptEnd.Add(ptTTemp * 2));
                TEmpLn.MakeUnBound();
                FanEndPoint = TEmpLn.GetProject(MainStart);

            }

            // FanEndPoint is the foot of MainStart on the branch axis, so dist is the gap,
            // measured square to the branch, that still has to be bridged to reach the main axis.
            double dist = FanEndPoint.DistanceTo(MainStart);

            List<Pipe> upg = new List<Pipe>();

            // 距离不超过5mm视为重合
            if (dist <= 0.016404199475065617)
            {
                // Revit lengths are in feet, and 0.016404… ft equals the 5 mm tolerance. Only this
                // variant calls Extend on the branch, passing FanEndPoint and the origin from
                // GetFarConnectorOrigin, and uses the returned pipe for the joint.
                Pipe pptemp = OpiFan.Extend(FanEndPoint, GetFarConnectorOrigin(OpiFan));

                // Tee rule: the foot must pass IsPointOnLine and lie at least 1.5 main diameters
                // from each stored end. With a 0.2 ft main, that means 0.3 ft of clearance on both
                // sides; otherwise the main stays whole and gets an elbow.
                if (ln.IsPointOnLine(MainStart) && ln.StartPoint.DistanceTo(MainStart) >= MainDia * 1.5
                    && ln.EndPoint.DistanceTo(MainStart) >= MainDia * 1.5)
                {
                    // Separate splits the main at MainStart. Only the first two pieces are
                    // indexed, and this list becomes the method's return value.
                    functionReturnValue = OpiMain.Separate(MainStart);
                    // Both halves and the branch pass through MovePiping, and the document is
                    // regenerated before the tee is requested from the three pipes.
                    FRotateAdust.MovePiping(functionReturnValue[0]);
                    FRotateAdust.MovePiping(functionReturnValue[1]);

                    FRotateAdust.MovePiping(pptemp);
                    doc.Regenerate();

                    piplst = new List<Pipe>();
                    piplst.Add(functionReturnValue[0]);
                    piplst.Add(functionReturnValue[1]);
                    piplst.Add(pptemp);

                    PC.NewTeeFitting(ref piplst, true);
                    upg.Add(functionReturnValue[0]);
                    upg.Add(functionReturnValue[1]);
                }
                else
                {
                    piplst = new List<Pipe>();
                    piplst.Add(OpiMain.Piping);
                    piplst.Add(pptemp);
                    // This elbow uses NewElbowFitting2, while the other direct elbow calls in this
                    // file use NewElbowFitting with a true flag.
                    PC.NewElbowFitting2(piplst);

                    upg.Add(OpiMain.Piping);
                }
                List<Pipe> lsFitting = new List<Pipe>();
                // The union between the joined branch and ConnectPipe is added after the main
                // joint, with ExpLoc passed along. Any fittings it reports into lsFitting are not
                // used further.
                PC.NewUnionFittings(pptemp, ConnectPipe, doc, ExpLoc, ref Message, ref lsFitting);
            }
            // 正常情况
            else if (dist > (FanDia + MainDia) * 1.5)
            {
                // The normal case needs dist above 1.5 times the sum of both diameters. A 0.1 ft
                // branch and a 0.2 ft main need more than 0.45 ft; gaps between 5 mm and that
                // limit fall through to the Message case. pp1 is the branch, or the return segment
                // if the offset step ran.
                Pipe pp1 = OpiFan.Piping;

                // 新建直线
                Pipe pp2 = BradaDor.NewPipe(OpiFan.Piping, FanEndPoint, MainStart);

                // 将管径修正到支风管管径
                SetPipeDiameter(pp2, FanDia);

                // pp2 spans from FanEndPoint on the branch axis to MainStart on the main axis,
                // square to the branch. It is set to the branch diameter before MovePiping and
                // before the elbow that joins it to pp1.
                FRotateAdust.MovePiping(pp2);
                piplst = new List<Pipe>();
                piplst.Add(pp1);
                piplst.Add(pp2);
                PC.NewElbowFitting(piplst, true);

                // The clearance test is the same as in the coincident case, but here pp2, not the
                // branch, becomes the tee's third leg.
                if (ln.IsPointOnLine(MainStart) && ln.StartPoint.DistanceTo(MainStart) >= MainDia * 1.5
                    && ln.EndPoint.DistanceTo(MainStart) >= MainDia * 1.5)
                {
                    functionReturnValue = OpiMain.Separate(MainStart);
                    FRotateAdust.MovePiping(functionReturnValue[0]);
                    FRotateAdust.MovePiping(functionReturnValue[1]);

                    FRotateAdust.MovePiping(pp2);
                    doc.Regenerate();
                    piplst = new List<Pipe>();
                    piplst.Add(functionReturnValue[0]);
                    piplst.Add(functionReturnValue[1]);
                    piplst.Add(pp2);
                    PC.NewTeeFitting(ref piplst, true);

                    upg.Add(functionReturnValue[0]);
                    upg.Add(functionReturnValue[1]);
                }
                else
                {
                    piplst = new List<Pipe>();
                    piplst.Add(OpiMain.Piping);
                    piplst.Add(pp2);
                    PC.NewElbowFitting(piplst, true);
                    upg.Add(OpiMain.Piping);
                }
                List<Pipe> lsFitting = new List<Pipe>();
                // Here the union joins pp1, the branch itself, to ConnectPipe, not the bridging
                // pipe pp2.
                PC.NewUnionFittings(pp1, ConnectPipe, doc, ExpLoc, ref Message, ref lsFitting);
            }
            else
            {
                // A gap above 5 mm but not above the limit only sets Message; nothing is created
                // and the list stays empty.
                Message = MessageCatalog.StringTable.m9JtkDngqg(8062);
            }

            // The list holds the split main pieces only when a tee was made. Elbow joins, the
            // too-short gap and a declined prompt all return it empty.
            return functionReturnValue;
        }

        #endregion


        #region 修改为有转换接头
        /// <summary>
        /// 与主风管的连接
        /// </summary>
        /// <param name="FanPipe">与主风管连接的散热器的支风管</param>
        /// <param name="MainPipe">主风管</param>
        /// <param name="ConnectPipe">连接管</param>
        /// <param name="Message">返回信息</param>
        /// <param name="IsUP">分段器在横管的上下.true:上，false:下</param>
        /// <returns>主风管打断后的风管集合</returns>
        private List<Pipe> ConnectRadiatorBranchSimple(Pipe FanPipe, Pipe MainPipe, Pipe ConnectPipe, ref string Message, bool IsUP = true)
        {
            // 主风管打断后的风管
            List<Pipe> functionReturnValue = new List<Pipe>();

            // 主风管
            HYPiping<Pipe> OpiMain = new HYPiping<Pipe>(MainPipe);
            // 支风管
            HYPiping<Pipe> OpiFan = new HYPiping<Pipe>(FanPipe);
            // 当前文档
            Document doc = MainPipe.Document;
            // 支风管直径
            double FanDia = OpiFan.GetDiameter();
            // 主风管直径
            double MainDia = OpiMain.GetDiameter();
            // 主风管轴线
            ObmeMex ln = new ObmeMex(OpiMain.StartConnector.Origin, OpiMain.EndConnector.Origin);
            ln.MakeUnBound();
            // 支风管轴线
            ObmeMex fanLn = new ObmeMex(OpiFan.StartConnector.Origin, OpiFan.EndConnector.Origin);
            fanLn.MakeUnBound();

            // 支风管连接端接头
            Connector OOpiFanConn = FindFreeConnector(FanPipe);
            // 支风管接头在主风管轴线上的投影点
            XYZ MainStart = ln.GetProject(OOpiFanConn.Origin);
            // MainStart在支风管轴线上的投影点
            XYZ FanEndPoint = fanLn.GetProject(MainStart);
            // The projections, direction test and offset detour below follow the same steps as
            // ConnectRadiatorBranch, including its 12-diameter riser.
            XYZ dir = FanEndPoint.Subtract(OOpiFanConn.Origin).Normalize();

            //用于旋转调整支风管朝向
            HYRotateFamilyInstance FRotateAdust = new HYRotateFamilyInstance();
            SoldeDex PC = new SoldeDex();
            IList<Pipe> piplst = new List<Pipe>();

            if (dir.IsAlmostEqualTo(OOpiFanConn.CoordinateSystem.BasisZ) == false)
            {
                // 风管居中处理
                if (BelbeTec.Show(MessageCatalog.StringTable.m9JtkDngqg(9674), MessageBoxButtons.YesNo, MessageBoxIcon.Information)
                    == DialogResult.No)
                {
                    // Declining the prompt leaves the model untouched and returns an empty list.
                    return functionReturnValue;
                }
                // 添加斜接,需要计算一个最小长度，使通过该斜接连接的支风管与主风管大致对中
                XYZ upVector = new XYZ(0, 0, 1);
                if (IsUP == false)
                {
                    upVector = -1 * upVector;
                }
                // 直径12倍长度
                double lenth = OpiFan.GetDiameter() * 12;
                // 支风管中心到顶端的直线端点
                XYZ ptEnd = OOpiFanConn.Origin.Add(lenth * upVector);
                //新建顶端直线
                Pipe ppNew = CreatePipeSegment(OpiFan.Piping, OOpiFanConn.Origin, upVector, lenth);
                ConnectElbowAndRegenerate(PC, OpiFan.Piping, ppNew);

                XYZ ptTTemp = OOpiFanConn.CoordinateSystem.BasisZ * -1;

                Pipe pp2 = CreatePipeSegment(OpiFan.Piping, ptEnd, ptTTemp, lenth);

                ConnectElbowAndRegenerate(PC, pp2, ppNew);

                // After the detour, OpiFan wraps the return segment, so the coincident and normal
                // cases below connect that segment to the main.
                OpiFan = new HYPiping<Pipe>(pp2);

                MainStart = ln.GetProject(ptEnd);

                ObmeMex TEmpLn = new ObmeMex(ptEnd, ptEnd.Add(ptTTemp * 2));
                TEmpLn.MakeUnBound();
                FanEndPoint = TEmpLn.GetProject(MainStart);

            }

            // The gap is measured square to the branch axis, from its foot to MainStart on the
            // main axis.
            double dist = FanEndPoint.DistanceTo(MainStart);

            List<Pipe> upg = new List<Pipe>();

            // 距离不超过5mm视为重合
            if (dist <= 0.016404199475065617)
            {
                // Unlike ConnectRadiatorBranch, the coincident case joins the branch as it stands:
                // there is no Extend and no union with ConnectPipe.
                Pipe pptemp = OpiFan.Piping;


                // The tee needs at least 1.5 main diameters of clearance from both stored ends of
                // the main; otherwise a single elbow joins main and branch.
                if (ln.IsPointOnLine(MainStart) && ln.StartPoint.DistanceTo(MainStart) >= MainDia * 1.5 && ln.EndPoint.DistanceTo(MainStart) >= MainDia * 1.5)
                {
                    functionReturnValue = OpiMain.Separate(MainStart);
                    FRotateAdust.MovePiping(functionReturnValue[0]);
                    FRotateAdust.MovePiping(functionReturnValue[1]);

                    FRotateAdust.MovePiping(pptemp);
                    doc.Regenerate();

                    piplst = new List<Pipe>();
                    piplst.Add(functionReturnValue[0]);
                    piplst.Add(functionReturnValue[1]);
                    piplst.Add(pptemp);
                    PC.NewTeeFitting(ref piplst, true);

                    upg.Add(functionReturnValue[0]);
                    upg.Add(functionReturnValue[1]);
                }
                else
                {
                    piplst = new List<Pipe>();
                    piplst.Add(OpiMain.Piping);
                    piplst.Add(pptemp);
                    // This elbow goes through NewElbowFitting, unlike the NewElbowFitting2 call in
                    // the matching case of ConnectRadiatorBranch.
                    PC.NewElbowFitting(piplst, true);

                    upg.Add(OpiMain.Piping);
                }
            }
            // 正常情况
            else if (dist > (FanDia + MainDia) * 1.5)
            {
                // The normal case uses the same limit as ConnectRadiatorBranch, (FanDia + MainDia)
                // × 1.5; with 0.1 ft and 0.2 ft diameters, dist must exceed 0.45 ft.
                Pipe pp1 = OpiFan.Piping;

                // 新建直线
                Pipe pp2 = BradaDor.NewPipe(OpiFan.Piping, FanEndPoint, MainStart);

                // 将管径修正到支风管管径
                SetPipeDiameter(pp2, FanDia);

                // The bridging pipe is resized to the branch diameter before it is moved and
                // elbowed to pp1.
                FRotateAdust.MovePiping(pp2);
                piplst = new List<Pipe>();
                piplst.Add(pp1);
                piplst.Add(pp2);
                PC.NewElbowFitting(piplst, true);

                if (ln.IsPointOnLine(MainStart) && ln.StartPoint.DistanceTo(MainStart) >= MainDia * 1.5
                    && ln.EndPoint.DistanceTo(MainStart) >= MainDia * 1.5)
                {
                    // The main's split pieces become the return value; indexes 0 and 1 are used
                    // directly.
                    functionReturnValue = OpiMain.Separate(MainStart);
                    FRotateAdust.MovePiping(functionReturnValue[0]);
                    FRotateAdust.MovePiping(functionReturnValue[1]);

                    FRotateAdust.MovePiping(pp2);
                    doc.Regenerate();
                    piplst = new List<Pipe>();
                    piplst.Add(functionReturnValue[0]);
                    piplst.Add(functionReturnValue[1]);
                    piplst.Add(pp2);
                    PC.NewTeeFitting(ref piplst, true);

                    upg.Add(functionReturnValue[0]);
                    upg.Add(functionReturnValue[1]);
                }
                else
                {
                    piplst = new List<Pipe>();
                    piplst.Add(OpiMain.Piping);
                    piplst.Add(pp2);
                    PC.NewElbowFitting(piplst, true);
                    upg.Add(OpiMain.Piping);
                }
                List<Pipe> lsFitting = new List<Pipe>();
                // The union joins pp2 to ConnectPipe and passes dir where ConnectRadiatorBranch
                // passes ExpLoc. dir still holds the direction computed before any offset step.
                PC.NewUnionFittings(pp2, ConnectPipe, doc, dir, ref Message, ref lsFitting);
            }
            else
            {
                // A gap above 5 mm but not above the limit only sets Message; the returned list is
                // empty.
                Message = MessageCatalog.StringTable.m9JtkDngqg(8062);
            }

            return functionReturnValue;
        }


        #endregion

        #region 连接主风管的单弯头方案
        /// <summary>
        /// 与主风管的连接
        /// </summary>
        /// <param name="FanPipe">与主风管连接的散热器的支风管</param>
        /// <param name="MainPipe">主风管</param>
        /// <param name="ConnectPipe">连接管</param>
        /// <param name="Message">返回信息</param>
        /// <param name="IsUP">分段器在横管的上下.true:上，false:下</param>
        /// <returns>主风管打断后的风管集合</returns>
        private List<Pipe> ConnectRadiatorBranchSingleElbow(Pipe FanPipe, Pipe MainPipe, Pipe ConnectPipe, ref string Message, bool IsUP = true)
        {
            // 主风管打断后的风管
            List<Pipe> functionReturnValue = new List<Pipe>();

            // 主风管
            HYPiping<Pipe> OpiMain = new HYPiping<Pipe>(MainPipe);
            // 支风管
            HYPiping<Pipe> OpiFan = new HYPiping<Pipe>(FanPipe);
            // 温度连接管
            HYPiping<Pipe> OpiConnect = new HYPiping<Pipe>(ConnectPipe);
            // 当前文档
            Document doc = MainPipe.Document;
            // 支风管直径
            double FanDia = OpiFan.GetDiameter();
            // 主风管直径
            double MainDia = OpiMain.GetDiameter();
            // 支风管外径的一半
            double FanOuterR = OpiFan.GetOuterDiameter() / 2;
            // 温度连接管外径的一半
            double ConnectOuterR = OpiConnect.GetOuterDiameter() / 2;
            // 主风管轴线
            ObmeMex ln = new ObmeMex(OpiMain.StartConnector.Origin, OpiMain.EndConnector.Origin);
            ln.MakeUnBound();
            // 支风管轴线
            ObmeMex fanLn = new ObmeMex(OpiFan.StartConnector.Origin, OpiFan.EndConnector.Origin);
            fanLn.MakeUnBound();

            // 支风管连接端接头
            Connector OOpiFanConn = FindFreeConnector(FanPipe);
            // 支风管接头在主风管轴线上的投影点
            XYZ MainStart = ln.GetProject(OOpiFanConn.Origin);
            // MainStart在支风管轴线上的投影点
            XYZ FanEndPoint = fanLn.GetProject(MainStart);
            // The projections, the direction test and the offset detour repeat those of the other
            // variants. ConnectPipe enters this variant only through its outer radius.
            XYZ dir = FanEndPoint.Subtract(OOpiFanConn.Origin).Normalize();

            //用于旋转调整支风管朝向
            HYRotateFamilyInstance FRotateAdust = new HYRotateFamilyInstance();
            SoldeDex PC = new SoldeDex();
            IList<Pipe> piplst = new List<Pipe>();

            if (dir.IsAlmostEqualTo(OOpiFanConn.CoordinateSystem.BasisZ) == false)
            {
                // 风管居中处理
                if (BelbeTec.Show(MessageCatalog.StringTable.m9JtkDngqg(9674), MessageBoxButtons.YesNo, MessageBoxIcon.Information)
                    == DialogResult.No)
                {
                    // A No answer returns the empty list before any pipe is created.
                    return functionReturnValue;
                }
                // 添加斜接,需要计算一个最小长度，使通过该斜接连接的支风管与主风管大致对中
                XYZ upVector = new XYZ(0, 0, 1);
                if (IsUP == false)
                {
                    upVector = -1 * upVector;
                }
                // 直径12倍长度
                double lenth = OpiFan.GetDiameter() * 12;
                // 支风管中心到顶端的直线端点
                XYZ ptEnd = OOpiFanConn.Origin.Add(lenth * upVector);
                //新建顶端直线
                Pipe ppNew = CreatePipeSegment(OpiFan.Piping, OOpiFanConn.Origin, upVector, lenth);
                ConnectElbowAndRegenerate(PC, OpiFan.Piping, ppNew);

                XYZ ptTTemp = OOpiFanConn.CoordinateSystem.BasisZ * -1;

                Pipe pp2 = CreatePipeSegment(OpiFan.Piping, ptEnd, ptTTemp, lenth);

                ConnectElbowAndRegenerate(PC, pp2, ppNew);

                // OpiFan now refers to the return segment of the detour, so the NotchPt
                // calculation below steps along that segment's line.
                OpiFan = new HYPiping<Pipe>(pp2);

                MainStart = ln.GetProject(ptEnd);

                ObmeMex TEmpLn = new ObmeMex(ptEnd, ptEnd.Add(ptTTemp * 2));
                TEmpLn.MakeUnBound();
                FanEndPoint = TEmpLn.GetProject(MainStart);

            }

            // 端点处距离
            double dist = FanEndPoint.DistanceTo(MainStart);

            List<Pipe> upg = new List<Pipe>();

            // 距离不超过5mm视为重合
            if (dist <= 0.016404199475065617)
            {
                // The coincident case joins the branch directly to the main, with no union, just
                // as in ConnectRadiatorBranchSimple.
                Pipe pptemp = OpiFan.Piping;


                // The same 1.5-main-diameter clearance from each stored end decides between
                // splitting with a tee and joining with one elbow.
                if (ln.IsPointOnLine(MainStart) && ln.StartPoint.DistanceTo(MainStart) >= MainDia * 1.5 && ln.EndPoint.DistanceTo(MainStart) >= MainDia * 1.5)
                {
                    functionReturnValue = OpiMain.Separate(MainStart);
                    FRotateAdust.MovePiping(functionReturnValue[0]);
                    FRotateAdust.MovePiping(functionReturnValue[1]);

                    FRotateAdust.MovePiping(pptemp);
                    doc.Regenerate();

                    piplst = new List<Pipe>();
                    piplst.Add(functionReturnValue[0]);
                    piplst.Add(functionReturnValue[1]);
                    piplst.Add(pptemp);
                    PC.NewTeeFitting(ref piplst, true);
                    upg.Add(functionReturnValue[0]);
                    upg.Add(functionReturnValue[1]);
                }
                else
                {
                    piplst = new List<Pipe>();
                    piplst.Add(OpiMain.Piping);
                    piplst.Add(pptemp);
                    PC.NewElbowFitting(piplst, true);

                    upg.Add(OpiMain.Piping);
                }
            }
            // 正常情况
            else if (dist > GetMinSingleElbowLength(FanOuterR, ConnectOuterR))
            {
                // The limit here is GetMinSingleElbowLength of the branch and ConnectPipe outer
                // radii. NotchPt steps back from FanEndPoint along -dir by dist: with dist 0.8 ft
                // it sits 0.8 ft behind FanEndPoint. Both legs then equal dist, so pp2 meets the
                // branch axis at 45 degrees instead of square.
                XYZ NotchPt = FanEndPoint.Add(-dir.Normalize() * MainStart.DistanceTo(FanEndPoint));
                // pp1 is the existing branch. Only pp2 is new; it is sized to the branch diameter
                // and joined to pp1 by a single elbow.
                Pipe pp1 = OpiFan.Piping;

                // 新建直线
                Pipe pp2 = BradaDor.NewPipe(OpiFan.Piping, NotchPt, MainStart);

                // 将管径修正到支风管管径
                SetPipeDiameter(pp2, FanDia);

                FRotateAdust.MovePiping(pp2);
                piplst = new List<Pipe>();
                piplst.Add(pp1);
                piplst.Add(pp2);
                PC.NewElbowFitting(piplst, true);

                // After the slanted bridge is in place, the tee-or-elbow choice on the main uses
                // the same clearance rule as the coincident case.
                if (ln.IsPointOnLine(MainStart) && ln.StartPoint.DistanceTo(MainStart) >= MainDia * 1.5
                    && ln.EndPoint.DistanceTo(MainStart) >= MainDia * 1.5)
                {
                    functionReturnValue = OpiMain.Separate(MainStart);
                    FRotateAdust.MovePiping(functionReturnValue[0]);
                    FRotateAdust.MovePiping(functionReturnValue[1]);

                    FRotateAdust.MovePiping(pp2);
                    doc.Regenerate();
                    piplst = new List<Pipe>();
                    piplst.Add(functionReturnValue[0]);
                    piplst.Add(functionReturnValue[1]);
                    piplst.Add(pp2);
                    PC.NewTeeFitting(ref piplst, true);

                    upg.Add(functionReturnValue[0]);
                    upg.Add(functionReturnValue[1]);
                }
                else
                {
                    piplst = new List<Pipe>();
                    piplst.Add(OpiMain.Piping);
                    piplst.Add(pp2);
                    PC.NewElbowFitting(piplst, true);
                    upg.Add(OpiMain.Piping);
                }
            }
            else
            {
                // A gap above 5 mm but not above GetMinSingleElbowLength only sets Message;
                // nothing is created.
                Message = MessageCatalog.StringTable.m9JtkDngqg(8062);
            }
            // No fitting in this variant touches ConnectPipe. The returned list holds the split
            // main pieces only when a tee was made.
            return functionReturnValue;
        }
        #endregion

        #region 连接主风管的双弯头方案
        /// <summary>
        /// 与主风管的连接
        /// </summary>
        /// <param name="FanPipe">与主风管连接的散热器的支风管</param>
        /// <param name="MainPipe">主风管</param>
        /// <param name="ConnectPipe">连接管</param>
        /// <param name="Message">返回信息</param>
        /// <param name="IsUP">分段器在横管的上下.true:上，false:下</param>
        /// <returns>主风管打断后的风管集合</returns>
        private List<Pipe> ConnectRadiatorBranchDoubleElbow(Pipe FanPipe, Pipe MainPipe, Pipe ConnectPipe, ref string Message, bool IsUP = true)
        {
            // 主风管打断后的风管
            List<Pipe> functionReturnValue = new List<Pipe>();

            // 主风管
            HYPiping<Pipe> OpiMain = new HYPiping<Pipe>(MainPipe);
            // 支风管
            HYPiping<Pipe> OpiFan = new HYPiping<Pipe>(FanPipe);
            // 温度连接管
            HYPiping<Pipe> OpiConnect = new HYPiping<Pipe>(ConnectPipe);
            // 当前文档
            Document doc = MainPipe.Document;
            // 支风管直径
            double FanDia = OpiFan.GetDiameter();
            // 主风管直径
            double MainDia = OpiMain.GetDiameter();
            // 支风管外径的一半
            double FanOuterR = OpiFan.GetOuterDiameter() / 2;
            // 主风管外径的一半
            double MainOuterR = OpiMain.GetOuterDiameter() / 2;
            // 温度连接管外径的一半
            double ConnectOuterR = OpiConnect.GetOuterDiameter() / 2;
            // 主风管轴线
            ObmeMex ln = new ObmeMex(OpiMain.StartConnector.Origin, OpiMain.EndConnector.Origin);
            ln.MakeUnBound();
            // 支风管轴线
            ObmeMex fanLn = new ObmeMex(OpiFan.StartConnector.Origin, OpiFan.EndConnector.Origin);
            fanLn.MakeUnBound();

            // 支风管连接端接头
            Connector OOpiFanConn = FindFreeConnector(FanPipe);
            // 支风管接头在主风管轴线上的投影点
            XYZ MainStart = ln.GetProject(OOpiFanConn.Origin);
            // MainStart在支风管轴线上的投影点
            XYZ FanEndPoint = fanLn.GetProject(MainStart);
            // The projections and the optional detour match the other variants. The extra
            // MainOuterR and ConnectOuterR feed the double-elbow length limit below.
            XYZ dir = FanEndPoint.Subtract(OOpiFanConn.Origin).Normalize();

            //用于旋转调整支风管朝向
            HYRotateFamilyInstance FRotateAdust = new HYRotateFamilyInstance();
            SoldeDex PC = new SoldeDex();
            IList<Pipe> piplst = new List<Pipe>();

            if (dir.IsAlmostEqualTo(OOpiFanConn.CoordinateSystem.BasisZ) == false)
            {
                // 风管居中处理
                if (BelbeTec.Show(MessageCatalog.StringTable.m9JtkDngqg(9674), MessageBoxButtons.YesNo, MessageBoxIcon.Information)
                    == DialogResult.No)
                {
                    // Declining returns the empty list and builds nothing.
                    return functionReturnValue;
                }
                // 添加斜接,需要计算一个最小长度，使通过该斜接连接的支风管与主风管大致对中
                XYZ upVector = new XYZ(0, 0, 1);
                if (IsUP == false)
                {
                    upVector = -1 * upVector;
                }
                // 直径12倍长度
                double lenth = OpiFan.GetDiameter() * 12;
                // 支风管中心到顶端的直线端点
                XYZ ptEnd = OOpiFanConn.Origin.Add(lenth * upVector);
                //新建顶端直线
                Pipe ppNew = CreatePipeSegment(OpiFan.Piping, OOpiFanConn.Origin, upVector, lenth);
                ConnectElbowAndRegenerate(PC, OpiFan.Piping, ppNew);

                XYZ ptTTemp = OOpiFanConn.CoordinateSystem.BasisZ * -1;

                Pipe pp2 = CreatePipeSegment(OpiFan.Piping, ptEnd, ptTTemp, lenth);

                ConnectElbowAndRegenerate(PC, pp2, ppNew);

                // After the detour, the return segment is treated as the branch to connect.
                OpiFan = new HYPiping<Pipe>(pp2);

                MainStart = ln.GetProject(ptEnd);

                ObmeMex TEmpLn = new ObmeMex(ptEnd, ptEnd.Add(ptTTemp * 2));
                TEmpLn.MakeUnBound();
                FanEndPoint = TEmpLn.GetProject(MainStart);

            }

            // 端点处距离
            double dist = FanEndPoint.DistanceTo(MainStart);

            List<Pipe> upg = new List<Pipe>();

            // 距离不超过5mm视为重合
            if (dist <= 0.016404199475065617)
            {
                // The coincident case joins the branch as it stands, with no call involving
                // ConnectPipe.
                Pipe pptemp = OpiFan.Piping;


                // A tee is used only when the foot sits at least 1.5 main diameters from each
                // stored end of the main.
                if (ln.IsPointOnLine(MainStart) && ln.StartPoint.DistanceTo(MainStart) >= MainDia * 1.5 && ln.EndPoint.DistanceTo(MainStart) >= MainDia * 1.5)
                {
                    functionReturnValue = OpiMain.Separate(MainStart);
                    FRotateAdust.MovePiping(functionReturnValue[0]);
                    FRotateAdust.MovePiping(functionReturnValue[1]);

                    FRotateAdust.MovePiping(pptemp);
                    doc.Regenerate();

                    piplst = new List<Pipe>();
                    piplst.Add(functionReturnValue[0]);
                    piplst.Add(functionReturnValue[1]);
                    piplst.Add(pptemp);
                    PC.NewTeeFitting(ref piplst, true);
                    upg.Add(functionReturnValue[0]);
                    upg.Add(functionReturnValue[1]);
                }
                else
                {
                    piplst = new List<Pipe>();
                    piplst.Add(OpiMain.Piping);
                    piplst.Add(pptemp);
                    PC.NewElbowFitting(piplst, true);

                    upg.Add(OpiMain.Piping);
                }
            }
            // 正常情况
            else if (dist > GetMinDoubleElbowLength(ConnectOuterR, MainOuterR, FanOuterR))
            {
                // 原有的支风管
                Pipe pp1 = OpiFan.Piping;

                // 新建直线
                Pipe pp2 = BradaDor.NewPipe(OpiFan.Piping, FanEndPoint, MainStart);

                // 将管径修正到支风管管径
                SetPipeDiameter(pp2, FanDia);

                // This case needs dist above GetMinDoubleElbowLength of the ConnectPipe, main and
                // branch outer radii. pp2 again runs square from FanEndPoint to MainStart at the
                // branch diameter.
                FRotateAdust.MovePiping(pp2);
                piplst = new List<Pipe>();
                piplst.Add(pp1);
                piplst.Add(pp2);
                // Unlike the other variants, branch and bridge are joined through NewElbowConnect,
                // which also receives ConnectPipe and the document and may write to Message.
                PC.NewElbowConnect(pp1, pp2, ConnectPipe, doc, ref Message);
                if (ln.IsPointOnLine(MainStart) && ln.StartPoint.DistanceTo(MainStart) >= MainDia * 1.5
                    && ln.EndPoint.DistanceTo(MainStart) >= MainDia * 1.5)
                {
                    // 主风管分段
                    functionReturnValue = OpiMain.Separate(MainStart);

                    // The two main pieces and pp2 are moved and the document regenerated before
                    // the tee is requested.
                    FRotateAdust.MovePiping(functionReturnValue[0]);
                    FRotateAdust.MovePiping(functionReturnValue[1]);

                    FRotateAdust.MovePiping(pp2);
                    doc.Regenerate();
                    piplst = new List<Pipe>();
                    piplst.Add(functionReturnValue[0]);
                    piplst.Add(functionReturnValue[1]);
                    piplst.Add(pp2);
                    PC.NewTeeFitting(ref piplst, true);

                    upg.Add(functionReturnValue[0]);
                    upg.Add(functionReturnValue[1]);
                }
                else
                {
                    // Without enough clearance, the main stays whole and one elbow joins it to
                    // pp2.
                    piplst = new List<Pipe>();
                    piplst.Add(OpiMain.Piping);
                    piplst.Add(pp2);
                    PC.NewElbowFitting(piplst, true);
                    upg.Add(OpiMain.Piping);
                }
            }
            else
            {
                // A gap above 5 mm but not above GetMinDoubleElbowLength only sets Message.
                Message = MessageCatalog.StringTable.m9JtkDngqg(8062);
            }

            // Only a tee join fills the returned list with the main's split pieces; every other
            // path returns it empty.
            return functionReturnValue;
        }
        #endregion
    }
}
