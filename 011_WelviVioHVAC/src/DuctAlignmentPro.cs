/*
 * Two Revit external commands let the user offset runs of elements relative to a first picked
 * element: the first command works on conduit, the second on cable tray. Each command checks the
 * active view with BradaDor, opens one manual transaction, shows FormRoundBeamUseHand, and then
 * branches on the dialog's model string into a parallel-spacing mode or a same-element two-point
 * mode. In both modes, the first NewPipePIANYI call on HYCableTrayRoundBeam seeds tempAngle,
 * tempCenter and tempIsChange. These are passed by ref to every later call, so results carry from
 * one pick to the next. Picking repeats until a pick is cancelled; the transaction then commits,
 * while a cancel or error earlier rolls it back in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Assist;
using WelviVio;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.Revit;


namespace WelviVio.HVAC
{
    #region 线管对齐
    /// <summary>
    /// Conduit version of the command: picks go through ConduitFilter and elements are wrapped in
    /// HYConduit. Manual transaction mode means Execute must start and commit its own Transaction,
    /// which it does below.
    /// </summary>
    [RegenerationAttribute(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class ConduitSJAndPYNew : IExternalCommand
    {



        /// <summary>
        /// 主程序入口
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Declared before the try so the finally block can read its status; it is assigned
            // only once the view check has passed.
            Transaction curTrans = null;
            if (null == commandData)
            {
                throw new ArgumentNullException(nameof(commandData));
            }

            //获取当前文档对象
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            
            //定义选择对象
            Selection sel = uidoc.Selection;

            //获取当前视图

            List<ViewType> ViewNeed = BradaDor.ListViewNeed(2);
            // The view check runs before any transaction exists, so a rejected view returns
            // Cancelled without touching the document.
            if (BradaDor.ViewCheck(uidoc, ViewNeed, false, "") == false)
            {
                return Result.Cancelled;
            }

            try
            {
                string strCmdNameId = "风管与预埋件对齐";
                curTrans = new Transaction(doc, strCmdNameId);
                // Everything up to Commit, including every edit NewPipePIANYI makes across
                // repeated picks, belongs to this one transaction, so the whole session becomes a
                // single undo step.
                curTrans.Start();


                //清理选择集
                RevitVersionFuncs.ClearSelection(sel);

                //定义选择过滤器
                ISelectionFilter selFilter = new PipeAutoConnect.Utils.RevitFilter.ConduitFilter();


                // The first constructor argument differs between the two commands, with π/2 here
                // and π/6 for cable trays. The dialog supplies the distance, angle, model and
                // SJORPY values used below.
                FormRoundBeamUseHand form = new FormRoundBeamUseHand(Math.PI / 2, (HYWindowHandle)null);
                // If the dialog is closed any other way, nothing is picked and the empty
                // transaction is committed with Succeeded.
                if (form.ShowDialog() == DialogResult.OK)//点击确定 begin-1
                {
                    // Captured once so that each later pick can reset form.distance to the value
                    // entered in the dialog before using it again.
                    double distance = form.distance;
                    //手动模式
                    Reference r1 = sel.PickObject(ObjectType.Element, selFilter,"请拾取第一个管路:");
                    //获取线管
                    Conduit Conduit = doc.GetElement(r1) as Conduit;
                    HYConduit HYConduit = new HYConduit(Conduit);
                    //获取第一个管路选择点
                    XYZ siteSelectOne = r1.GlobalPoint;
                    //选择第二个管的位置
                    if (form.model == "根据三点确定两管间距")
                    {

                        // Line through the first conduit's StartXYZ and EndXYZ. In this mode every
                        // later conduit must be parallel to it within 0.0001 to be offset.
                        ObmeMex LineSelectOne = new ObmeMex(HYConduit.StartXYZ, HYConduit.EndXYZ);
                        XYZ pipeTwoPoint;
                        while (true)
                        {
                            pipeTwoPoint = sel.PickObject(ObjectType.Element, selFilter, "拾取第二个风管管路位置:").GlobalPoint;

                            // Flattens the second pick to the first pick's elevation, so only the
                            // plan distance counts. 20.0 / 304.8 converts 20 mm into Revit's
                            // internal feet, about 0.0656 ft. A pick 10 mm away in plan but 1 m
                            // higher still fails, and the prompt repeats.
                            if (new XYZ(pipeTwoPoint.X, pipeTwoPoint.Y, siteSelectOne.Z).DistanceTo(siteSelectOne) >= 20.0 / 304.8) //当拾取点确实不在第一个管路上时
                            {
                                break;
                            }
                            // After the message the loop asks again. Cancelling here escapes to
                            // the outer catch, which returns Succeeded while the finally block
                            // rolls back.
                            BelbeTec.Show("请将第二个管路选择在第一个管路之外");
                        }

                        HYCableTrayRoundBeam pipeRoundBeam = new HYCableTrayRoundBeam();
                        double tempAngle = 0.0;
                        XYZ tempCenter = XYZ.Zero;
                        bool tempIsChange=false;

                        // First offset, applied to the first conduit with the first pick as base
                        // point and the second pick as reference point. tempAngle, tempCenter and
                        // tempIsChange start as 0, the origin and false, come back through ref,
                        // and feed every call in the loop below.
                        pipeRoundBeam.NewPipePIANYI(Conduit, siteSelectOne, form.distance, form.angle, form.SJORPY, pipeTwoPoint, ref tempAngle, ref tempCenter, ref tempIsChange, true);
                        // Each iteration handles one more conduit. Only a cancelled pick ends the
                        // loop, after which the code below commits everything done so far.
                        while (true)
                        {
                            try
                            {
                                Reference r2 = sel.PickObject(ObjectType.Element, selFilter, "请拾取后续风管管路位置:");
                                Conduit Conduit2 = doc.GetElement(r2) as Conduit;
                                HYConduit HYConduit2 = new HYConduit(Conduit2);
                                ObmeMex LineSelectTwo = new ObmeMex(HYConduit2.CustomConnectorStart.XYZ, HYConduit2.CustomConnectorEnd.XYZ);
                                // Both original picks are carried onto the new conduit through
                                // GetProject, so the same two reference positions serve every
                                // later element instead of fresh clicks.
                                XYZ pipeTwoPoint1 = HYConduit2.GetProject(siteSelectOne, true);
                                XYZ pipeTwoPoint2 = HYConduit2.GetProject(pipeTwoPoint, true);
                                // Only conduits parallel to the first one are processed. Any other
                                // conduit just gets a message, and the loop asks again.
                                if (LineSelectTwo.IsParallel(LineSelectOne.Line, 0.0001))
                                {
                                    // Only this SJORPY value shifts the base point before the
                                    // offset; any other value passes the projected points on
                                    // unchanged.
                                    if (form.SJORPY == "根据方向调整中心突偏移输入框")
                                    {
                                        HYCreatePipeHelper helper = new HYCreatePipeHelper();
                                        form.distance = distance;
                                        // Distance that the Line of LineSelectOne reports to the
                                        // projected base point. For two parallel runs this is
                                        // their spacing, and it becomes the length of the shift
                                        // below.
                                        double distanceForInto = LineSelectOne.Line.Distance(pipeTwoPoint1);//距离第一个管路的距离
                                        // The sign of the dialog distance and the result of
                                        // judgePointIsAnotherLine together choose the direction.
                                        // Positive with true, or non-positive with false, moves
                                        // pipeTwoPoint1 away from pipeTwoPoint2; the other two
                                        // combinations move it toward pipeTwoPoint2. Zero counts
                                        // as non-positive.
                                        if (distance > 0)
                                        {
                                            if (helper.judgePointIsAnotherLine(LineSelectOne.Line, HYConduit2.CustomConnectorStart.XYZ))//判断是否为同一条线
                                            {
                                                // Worked example: with pipeTwoPoint1 at (0,0,0),
                                                // pipeTwoPoint2 at (0,1,0) and distanceForInto 0.5,
                                                // the unit vector is (0,-1,0). Adding gives
                                                // (0,-0.5,0); the subtracting branches would give
                                                // (0,0.5,0).
                                                pipeTwoPoint1 = pipeTwoPoint1 + ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                            }
                                            else
                                            {
                                                pipeTwoPoint1 = pipeTwoPoint1 - ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                            }
                                        }
                                        else
                                        {
                                            if (helper.judgePointIsAnotherLine(LineSelectOne.Line, HYConduit2.CustomConnectorStart.XYZ))//判断是否为同一条线
                                            {
                                                pipeTwoPoint1 = pipeTwoPoint1 - ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                            }
                                            else
                                            {
                                                pipeTwoPoint1 = pipeTwoPoint1 + ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                            }
                                        }
                                    }


                                    // Both the shifted base point and the reference point must lie
                                    // on the conduit's curve according to IsPointOnDuctCurve. A
                                    // shift that runs past the conduit's end skips the offset and
                                    // only shows a message.
                                    if (HYConduit2.IsPointOnDuctCurve(pipeTwoPoint1)&&HYConduit2.IsPointOnDuctCurve(pipeTwoPoint2))
                                    {


                                        // Same call shape as the first offset, now on the next
                                        // conduit, reusing the ref values left by the previous
                                        // call.
                                        pipeRoundBeam.NewPipePIANYI(Conduit2, pipeTwoPoint1, form.distance, form.angle, form.SJORPY, pipeTwoPoint2, ref tempAngle, ref tempCenter, ref tempIsChange, true);
                                    }
                                    else
                                    {
                                        BelbeTec.Show("请选择实体上的点进行偏移操作");
                                    }
                                }
                                else
                                {
                                    BelbeTec.Show("当前所选中心线不平行,请重新进行操作");
                                }

                            }
                            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                            {

                                // PickObject raises this exception when the user cancels. Breaking
                                // here, instead of letting it reach the outer catch, keeps the
                                // transaction alive so the work done so far is committed.
                                break;
                            }

                        }



                    }
                    else if (form.model == "根据点选确定中心偏移距离与方向")
                    {
                        Reference r2 = null;
                        XYZ siteSelectTwo=null;
                        while (true)
                        {
                            r2 = sel.PickObject(ObjectType.Element, selFilter, "拾取第二点位置:");
                            siteSelectTwo = r2.GlobalPoint;
                            // Unlike the first mode, this check uses the full 3D distance between
                            // the two picks, with the same 20 mm threshold expressed in feet.
                            if (siteSelectTwo.DistanceTo(siteSelectOne) >= 20.0 / 304.8) //当拾取点确实不在第一点上时
                            {
                                break;
                            }
                            BelbeTec.Show("请将第二点选择在第一点之外");
                        }
                        Conduit Conduit2 = doc.GetElement(r2) as Conduit;
                        HYConduit HYConduit2 = new HYConduit(Conduit2);
                        // Built from the connector positions of the element under the second pick.
                        // In this mode later elements are tested for parallelism against this
                        // line, not against the first element's StartXYZ and EndXYZ.
                        ObmeMex LineSelectTwo = new ObmeMex(HYConduit2.CustomConnectorStart.XYZ, HYConduit2.CustomConnectorEnd.XYZ);

                        HYCableTrayRoundBeam pipeRoundBeam = new HYCableTrayRoundBeam();
                        double tempAngle = 0.0;
                        XYZ tempCenter = XYZ.Zero;
                        bool tempIsChange = false;
                        // Both picks must land on the same conduit. Otherwise a message is shown,
                        // nothing changes, and the empty transaction is still committed.
                        if (Conduit.Id == Conduit2.Id)
                        {
                            // Two-point overload: both picks are passed as points, followed by the
                            // false and true flags, and the ref values are seeded for the loop.
                            pipeRoundBeam.NewPipePIANYI(Conduit, siteSelectOne, siteSelectTwo, form.distance, form.angle, form.SJORPY, ref tempAngle, ref tempCenter, ref tempIsChange, false, true);

                            while (true)
                            {
                                try
                                {
                                    Reference r3 = sel.PickObject(ObjectType.Element, selFilter, "请拾取后续风管管路位置:");
                                    Conduit Conduit3 = doc.GetElement(r3) as Conduit;
                                    HYConduit HYConduit3 = new HYConduit(Conduit3);
                                    ObmeMex LineSelectThree = new ObmeMex(HYConduit3.CustomConnectorStart.XYZ, HYConduit3.CustomConnectorEnd.XYZ);
                                    XYZ pipeTwoPoint1 = HYConduit3.GetProject(siteSelectOne, true);
                                    XYZ pipeTwoPoint2 = HYConduit3.GetProject(siteSelectTwo, true);
                                    // Parallelism is tested against the line of the picked
                                    // conduit, with the same 0.0001 tolerance.
                                    if (LineSelectTwo.IsParallel(LineSelectThree.Line, 0.0001))
                                    {
                                        if (form.SJORPY == "根据方向调整中心突偏移输入框")
                                        {
                                            HYCreatePipeHelper helper = new HYCreatePipeHelper();
                                            form.distance = distance;
                                            // Same spacing measure as in the first mode, but taken
                                            // from LineSelectTwo.
                                            double distanceForInto = LineSelectTwo.Line.Distance(pipeTwoPoint1);//距离第一个管路的距离
                                            if (distance > 0)
                                            {
                                                if (helper.judgePointIsAnotherLine(LineSelectTwo.Line, HYConduit3.CustomConnectorStart.XYZ))//判断是否为同一条线
                                                {
                                                    // Order matters here, because the next line uses the
                                                    // already moved pipeTwoPoint1. Example: with p1 at
                                                    // (0,0,0), p2 at (0,1,0) and a shift of 0.5, p1
                                                    // becomes (0,-0.5,0). Then p2 - p1 is (0,1.5,0),
                                                    // whose unit vector is (0,1,0), so p2 becomes
                                                    // (0,1.5,0) and the gap widens from 1 to 2.
                                                    pipeTwoPoint1 = pipeTwoPoint1 + ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                                    pipeTwoPoint2 = pipeTwoPoint2 + ((pipeTwoPoint2 - pipeTwoPoint1).Normalize()) * distanceForInto;
                                                }
                                                else
                                                {
                                                    // Subtracting moves the points toward each other.
                                                    // With the same numbers, p1 becomes (0,0.5,0). Then
                                                    // p2 - p1 is (0,0.5,0), whose unit vector is
                                                    // (0,1,0), so p2 becomes (0,0.5,0) and both points
                                                    // meet.
                                                    pipeTwoPoint1 = pipeTwoPoint1 - ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                                    pipeTwoPoint2 = pipeTwoPoint2 - ((pipeTwoPoint2 - pipeTwoPoint1).Normalize()) * distanceForInto;
                                                }
                                            }
                                            else
                                            {
                                                if (helper.judgePointIsAnotherLine(LineSelectTwo.Line, HYConduit3.CustomConnectorStart.XYZ))//判断是否为同一条线
                                                {
                                                    pipeTwoPoint1 = pipeTwoPoint1 - ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                                    pipeTwoPoint2 = pipeTwoPoint2 - ((pipeTwoPoint2 - pipeTwoPoint1).Normalize()) * distanceForInto;
                                                }
                                                else
                                                {
                                                    pipeTwoPoint1 = pipeTwoPoint1 + ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                                    pipeTwoPoint2 = pipeTwoPoint2 + ((pipeTwoPoint2 - pipeTwoPoint1).Normalize()) * distanceForInto;
                                                }
                                            }
                                        }

                                        // Both moved points must still lie on the element;
                                        // otherwise no offset is made for this pick.
                                        if (HYConduit3.IsPointOnDuctCurve(pipeTwoPoint1) && HYConduit3.IsPointOnDuctCurve(pipeTwoPoint2))
                                        {


                                            // Two-point offset on the next element, reusing the
                                            // ref values left by the previous call.
                                            pipeRoundBeam.NewPipePIANYI(Conduit3, pipeTwoPoint1, pipeTwoPoint2, form.distance, form.angle, form.SJORPY, ref tempAngle, ref tempCenter, ref tempIsChange, false, true);
                                        }
                                        else
                                        {
                                            BelbeTec.Show("请选择实体上的点进行偏移操作");
                                        }
                                    }
                                    else
                                    {
                                        BelbeTec.Show("当前所选中心线不平行,请重新进行操作");
                                    }

                                }
                                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                                {

                                    // A cancelled pick ends the loop and falls through to Commit.
                                    break;
                                }

                            }
                        }
                        else
                        {
                            // Reached when the two picks hit different conduits; no offset has
                            // been made at this point.
                            BelbeTec.Show("两次偏移必须在同一管路上进行操作");
                        }



                    }
                }//点击确定 end-1
                // Reached after the dialog is dismissed, after a pick loop ends by cancel, or
                // after a mismatch message. All edits made so far become permanent here.
                curTrans.Commit();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {

                // A cancel outside the loops, such as during the first or second pick, lands here.
                // It reports Succeeded, but the transaction is still started, so the finally block
                // rolls it back.
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Any other exception passes its text back to Revit through message and fails the
                // command. The finally block then rolls back.
                message = ex.Message;
                return Result.Failed;
            }
            finally
            {
                // Runs on every exit from the try. After Commit the status is no longer Started,
                // so only uncommitted work is rolled back.
                if (TransactionStatus.Started == curTrans.GetStatus())
                {
                    curTrans.RollBack();
                }
            }
        }
    }
    #endregion

    #region 桥架对齐
    /// <summary>
    /// Cable tray version of the command, with the same flow and checks. Picks go through
    /// CableTraySelectFilter, elements are CableTray wrapped in HYCableTray, and the dialog
    /// receives π/6.
    /// </summary>
    [RegenerationAttribute(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class CableTraySJAndPYNew : IExternalCommand
    {
     


        /// <summary>
        /// 主程序入口
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Transaction curTrans = null;
            if (null == commandData)
            {
                throw new ArgumentNullException(nameof(commandData));
            }

            //获取当前文档对象
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            
            //定义选择对象
            Selection sel = uidoc.Selection;

            //获取当前视图

            List<ViewType> ViewNeed = BradaDor.ListViewNeed(2);
            if (BradaDor.ViewCheck(uidoc, ViewNeed, false, "") == false)
            {
                return Result.Cancelled;
            }

            try
            {
                // Uses the same transaction name as the conduit command.
                string strCmdNameId = "风管与预埋件对齐";
                curTrans = new Transaction(doc, strCmdNameId);
                curTrans.Start();


                //清理选择集
                RevitVersionFuncs.ClearSelection(sel);

                //定义选择过滤器
                ISelectionFilter selFilter = new CableTraySelectFilter();


                // Here the dialog's first argument is π/6; its distance, angle, model and SJORPY
                // drive the steps below.
                FormRoundBeamUseHand form = new FormRoundBeamUseHand(Math.PI / 6, (HYWindowHandle)null);
                if (form.ShowDialog() == DialogResult.OK)//点击确定 begin-1
                {
                    // Kept so that each later pick can reset form.distance to the value entered in
                    // the dialog.
                    double distance = form.distance;
                    //手动模式
                    Reference r1 = sel.PickObject(ObjectType.Element, selFilter, "请拾取第一个管路:");
                    //获取桥架
                    CableTray Conduit = doc.GetElement(r1) as CableTray;
                    HYCableTray HYConduit = new HYCableTray(Conduit);
                    //获取第一个管路选择点
                    XYZ siteSelectOne = r1.GlobalPoint;
                    //选择第二个管的位置
                    if (form.model == "根据三点确定两管间距")
                    {
                        

                        // Line of the first tray from StartXYZ to EndXYZ, which every later tray
                        // in this mode must be parallel to.
                        ObmeMex LineSelectOne = new ObmeMex(HYConduit.StartXYZ, HYConduit.EndXYZ);
                        XYZ pipeTwoPoint;
                        while (true)
                        {
                            pipeTwoPoint = sel.PickObject(ObjectType.Element, selFilter, "拾取第二个桥架管路位置:").GlobalPoint;

                            // Plan-only distance check against the first pick, with a threshold of
                            // 20 mm converted to feet.
                            if (new XYZ(pipeTwoPoint.X, pipeTwoPoint.Y, siteSelectOne.Z).DistanceTo(siteSelectOne) >= 20.0 / 304.8) //当拾取点确实不在第一个管路上时
                            {
                                break;
                            }
                            BelbeTec.Show("请将第二个管路选择在第一个管路之外");
                        }

                        HYCableTrayRoundBeam pipeRoundBeam = new HYCableTrayRoundBeam();
                        double tempAngle = 0.0;
                        XYZ tempCenter = XYZ.Zero;
                        bool tempIsChange = false;
                        // Seeds the ref values with the first tray's offset before the repeated
                        // picks.
                        pipeRoundBeam.NewPipePIANYI(Conduit, siteSelectOne, form.distance, form.angle, form.SJORPY, pipeTwoPoint, ref tempAngle, ref tempCenter, ref tempIsChange, true);
                        // Repeats for each further tray until a pick is cancelled.
                        while (true)
                        {
                            try
                            {
                                Reference r2 = sel.PickObject(ObjectType.Element, selFilter, "请拾取后续桥架管路位置:");
                                CableTray Conduit2 = doc.GetElement(r2) as CableTray;
                                HYCableTray HYConduit2 = new HYCableTray(Conduit2);
                                ObmeMex LineSelectTwo = new ObmeMex(HYConduit2.CustomConnectorStart.XYZ, HYConduit2.CustomConnectorEnd.XYZ);
                                // Both original picks are projected onto the newly picked tray and
                                // reused as its base and reference points.
                                XYZ pipeTwoPoint1 = HYConduit2.GetProject(siteSelectOne, true);
                                XYZ pipeTwoPoint2 = HYConduit2.GetProject(pipeTwoPoint, true);
                                if (LineSelectTwo.IsParallel(LineSelectOne.Line, 0.0001))
                                {
                                    if (form.SJORPY == "根据方向调整中心突偏移输入框")
                                    {
                                        HYCreatePipeHelper helper = new HYCreatePipeHelper();
                                        form.distance = distance;
                                        // Spacing between the first tray's line and the projected
                                        // base point, used as the shift length.
                                        double distanceForInto = LineSelectOne.Line.Distance(pipeTwoPoint1);//距离第一个管路的距离
                                        // The dialog distance sign and judgePointIsAnotherLine
                                        // pick the direction along the vector from pipeTwoPoint2
                                        // to pipeTwoPoint1, as in the conduit command.
                                        if (distance > 0)
                                        {
                                            if (helper.judgePointIsAnotherLine(LineSelectOne.Line, HYConduit2.CustomConnectorStart.XYZ))//判断是否为同一条线
                                            {
                                                pipeTwoPoint1 = pipeTwoPoint1 + ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                            }
                                            else
                                            {
                                                pipeTwoPoint1 = pipeTwoPoint1 - ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                            }
                                        }
                                        else
                                        {
                                            if (helper.judgePointIsAnotherLine(LineSelectOne.Line, HYConduit2.CustomConnectorStart.XYZ))//判断是否为同一条线
                                            {
                                                pipeTwoPoint1 = pipeTwoPoint1 - ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                            }
                                            else
                                            {
                                                pipeTwoPoint1 = pipeTwoPoint1 + ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                            }
                                        }
                                    }


                                    // An offset is made only when both points lie on the tray's
                                    // curve.
                                    if (HYConduit2.IsPointOnDuctCurve(pipeTwoPoint1)&&HYConduit2.IsPointOnDuctCurve(pipeTwoPoint2))
                                    {


                                        pipeRoundBeam.NewPipePIANYI(Conduit2, pipeTwoPoint1, form.distance, form.angle, form.SJORPY, pipeTwoPoint2, ref tempAngle, ref tempCenter, ref tempIsChange, true);
                                    }
                                    else
                                    {
                                        BelbeTec.Show("请选择实体上的点进行偏移操作");
                                    }
                                }
                                else
                                {
                                    BelbeTec.Show("当前所选中心线不平行,请重新进行操作");
                                }

                            }
                            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                            {

                                // A cancelled pick ends the loop without leaving the transaction,
                                // so the edits are committed.
                                break;
                            }

                        }



                    }
                    else if (form.model == "根据点选确定中心偏移距离与方向")
                    {
                        Reference r2 = null;
                        XYZ siteSelectTwo = null;

                        while (true)
                        {
                            r2 = sel.PickObject(ObjectType.Element, selFilter, "拾取第二点位置:");
                            siteSelectTwo = r2.GlobalPoint;
                            // Full 3D distance between the two picks must reach 20 mm in feet.
                            if (siteSelectTwo.DistanceTo(siteSelectOne) >= 20.0 / 304.8) //当拾取点确实不在第一点上时
                            {
                                break;
                            }
                            BelbeTec.Show("请将第二点选择在第一点之外");
                        }
                        CableTray Conduit2 = doc.GetElement(r2) as CableTray;
                        HYCableTray HYConduit2 = new HYCableTray(Conduit2);
                        ObmeMex LineSelectTwo = new ObmeMex(HYConduit2.CustomConnectorStart.XYZ, HYConduit2.CustomConnectorEnd.XYZ);
                        HYCableTrayRoundBeam pipeRoundBeam = new HYCableTrayRoundBeam();
                        // Both picks must fall on the same tray; otherwise only a message is
                        // shown.
                        if (Conduit.Id == Conduit2.Id)
                        {
                            double tempAngle = 0.0;
                            XYZ tempCenter = XYZ.Zero;
                            bool tempIsChange = false;
                            // Seeds the ref values with the two-point offset on the first tray.
                            pipeRoundBeam.NewPipePIANYI(Conduit, siteSelectOne, siteSelectTwo, form.distance, form.angle, form.SJORPY, ref tempAngle, ref tempCenter, ref tempIsChange, false, true);

                            while (true)
                            {
                                try
                                {
                                    Reference r3 = sel.PickObject(ObjectType.Element, selFilter, "请拾取后续桥架管路位置:");
                                    CableTray Conduit3 = doc.GetElement(r3) as CableTray;
                                    HYCableTray HYConduit3 = new HYCableTray(Conduit3);
                                    ObmeMex LineSelectThree = new ObmeMex(HYConduit3.CustomConnectorStart.XYZ, HYConduit3.CustomConnectorEnd.XYZ);
                                    XYZ pipeTwoPoint1 = HYConduit3.GetProject(siteSelectOne, true);
                                    XYZ pipeTwoPoint2 = HYConduit3.GetProject(siteSelectTwo, true);
                                    // Later trays must be parallel to the line built from the
                                    // picked tray's connectors.
                                    if (LineSelectTwo.IsParallel(LineSelectThree.Line, 0.0001))
                                    {
                                        if (form.SJORPY == "根据方向调整中心突偏移输入框")
                                        {
                                            HYCreatePipeHelper helper = new HYCreatePipeHelper();
                                            form.distance = distance;
                                            double distanceForInto = LineSelectTwo.Line.Distance(pipeTwoPoint1);//距离第一个管路的距离
                                            if (distance > 0)
                                            {
                                                if (helper.judgePointIsAnotherLine(LineSelectTwo.Line, HYConduit3.CustomConnectorStart.XYZ))//判断是否为同一条线
                                                {
                                                    // The second line uses the moved pipeTwoPoint1, so
                                                    // both points move outward by distanceForInto, as
                                                    // traced in the conduit command.
                                                    pipeTwoPoint1 = pipeTwoPoint1 + ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                                    pipeTwoPoint2 = pipeTwoPoint2 + ((pipeTwoPoint2 - pipeTwoPoint1).Normalize()) * distanceForInto;
                                                }
                                                else
                                                {
                                                    // Both points move inward by distanceForInto; with a
                                                    // gap of 1 and a shift of 0.5, they end at the same
                                                    // point.
                                                    pipeTwoPoint1 = pipeTwoPoint1 - ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                                    pipeTwoPoint2 = pipeTwoPoint2 - ((pipeTwoPoint2 - pipeTwoPoint1).Normalize()) * distanceForInto;
                                                }
                                            }
                                            else
                                            {
                                                if (helper.judgePointIsAnotherLine(LineSelectTwo.Line, HYConduit3.CustomConnectorStart.XYZ))//判断是否为同一条线
                                                {
                                                    pipeTwoPoint1 = pipeTwoPoint1 - ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                                    pipeTwoPoint2 = pipeTwoPoint2 - ((pipeTwoPoint2 - pipeTwoPoint1).Normalize()) * distanceForInto;
                                                }
                                                else
                                                {
                                                    pipeTwoPoint1 = pipeTwoPoint1 + ((pipeTwoPoint1 - pipeTwoPoint2).Normalize()) * distanceForInto;
                                                    pipeTwoPoint2 = pipeTwoPoint2 + ((pipeTwoPoint2 - pipeTwoPoint1).Normalize()) * distanceForInto;
                                                }
                                            }
                                        }

                                        // Both shifted points must still lie on the tray before
                                        // the offset is made.
                                        if (HYConduit3.IsPointOnDuctCurve(pipeTwoPoint1)&&HYConduit3.IsPointOnDuctCurve(pipeTwoPoint2))
                                        {


                                            pipeRoundBeam.NewPipePIANYI(Conduit3, pipeTwoPoint1, pipeTwoPoint2, form.distance, form.angle, form.SJORPY, ref tempAngle, ref tempCenter, ref tempIsChange, false, true);
                                        }
                                        else
                                        {
                                            BelbeTec.Show("请选择实体上的点进行偏移操作");
                                        }
                                    }
                                    else
                                    {
                                        BelbeTec.Show("当前所选中心线不平行,请重新进行操作");
                                    }
                                }

                                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                                {

                                    // Cancel ends the loop and leads to Commit.
                                    break;
                                }

                            }
                        }
                        else
                        {
                            // The trays differ, so nothing is offset and the empty transaction is
                            // committed.
                            BelbeTec.Show("两次偏移必须在同一管路上进行操作");
                        }



                    }
                }//点击确定 end-1
                // Commits every offset made during the loops, or an empty transaction if none was
                // made.
                curTrans.Commit();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {

                // Early cancel reports Succeeded, while the finally block discards the
                // still-started transaction.
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Passes the exception text back to Revit and marks the command failed.
                message = ex.Message;
                return Result.Failed;
            }
            finally
            {
                // Rolls back only if Commit was not reached.
                if (TransactionStatus.Started == curTrans.GetStatus())
                {
                    curTrans.RollBack();
                }
            }
        }
    }
    #endregion

}
