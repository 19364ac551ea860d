/*
 * Runs an interactive Revit command that keeps creating chains of linear dimensions across pipes,
 * ducts and cable trays, and across the walls, grids, floors and structural framing near them. In
 * each round the user either picks a set of elements or picks two points. In plan views the
 * element curves are flattened onto the sketch plane and grouped into MarkState and BaseMark lists
 * through SectionDimHelper. AddReference then turns them into face or element references, and
 * SetDimValue creates the dimensions inside one transaction per round. Section, detail and
 * elevation views go instead through SelectObjectsFromSectionView and CreateSectionDimensions,
 * which map SectionDimData onto one common line first. The modeless FormQuickLocate supplies the
 * pick mode, font and text height on every round, while the static window handle outlives a single
 * run.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ElementType = Autodesk.Revit.DB.ElementType;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.LIB;
using WelviVio.Revit;
using WelviVio.Controls;
using Transfer.Utils;
using Autodesk.Revit.Attributes;
using WelviVio.Revit.RevitExtension;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using WelviVio.HVAC.Marking;
using SectionDimensioning;

namespace WelviVio.HVAC
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public partial class CmdQuickLocate : IExternalCommand
    {
        /// <summary>
        /// Built once, on the first run, from the main window handle of the current process, and
        /// kept for later runs because it is static. The form is given it as its owner whenever its
        /// Handle is non-zero.
        /// </summary>
        public static HYWindowHandle hWndRevit;

        /// <summary>
        /// These six constants cast raw negative integers to BuiltInParameter.
        /// GetDimensionTypeByName writes to all six on the dimension type it returns. SetDimValue
        /// reads and sets DimTextBackgroundParam on each new dimension's type. Changing one of
        /// these values changes which type parameter both methods touch.
        /// </summary>
        private const BuiltInParameter DimTextBackgroundParam = (BuiltInParameter)(-1006432);
        private const BuiltInParameter DimTextFontParam = (BuiltInParameter)(-1006300);
        private const BuiltInParameter DimTextSizeParam = (BuiltInParameter)(-1006301);
        private const BuiltInParameter DimTickMarkParam = (BuiltInParameter)(-1006429);
        private const BuiltInParameter DimTextOffsetParam = (BuiltInParameter)(-1006401);
        private const BuiltInParameter DimTextStyleParam = (BuiltInParameter)(-1006304);

        /// <summary>
        /// 快速标注
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, 
            ref string message,
            ElementSet elements)
        {
            // 验证
            bool bCheck = false;
            // The command returns Result.Failed before it touches the active document unless
            // EMIAutorizeCheck accepts the HVAC module.
            if (Product.IsMEIPRO())
            {
                bCheck = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.HVAC);
            }
            else
            {
                bCheck = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.HVAC);
            }
            if (bCheck == false)
            {
                return Result.Failed;
            }

            // doc, uiapp and uidoc all come from the active UI document. selection is used for the
            // two-point PickPoint and for clearing the selection between rounds.
            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Selection selection = uiapp.ActiveUIDocument.Selection;//直接获取Selection实例供下面使用

            //视图检测
            List<ViewType> lstViewType = GetCheckViewTypes();
            // GetCheckViewTypes supplies the accepted view kinds. If BradaDor.ViewCheck rejects
            // the active view, the command ends as Cancelled before any form or transaction
            // exists.
            if (BradaDor.ViewCheck(uidoc, lstViewType, false, "") == false)
            {
                return Result.Cancelled;
            }

            // The handle is only created when it is still null, so every later run reuses the one
            // captured the first time.
            if (hWndRevit == null)
            {
                hWndRevit = new HYWindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
            }

            // The only call made on entListCore is HookStop, and it is made on each exit that
            // closes the form.
            VelbeNex.EntQuickSel entListCore = new VelbeNex.EntQuickSel();

            //图纸字体
            LoadFontFamilies(doc);

            #region 平面 和 立面 和 天花板 判定------------------------
            // When the active view has no sketch plane, CreatHYSketchPlane builds one from the
            // view direction and origin and assigns it in its own transaction. That has to happen
            // here, before any other transaction is open. workPlane is then the plane that the
            // picked element curves get projected onto.
            SketchPlane plane = doc.ActiveView.SketchPlane;//视图参考平面
            if (plane == null)
            {
                plane = CreatHYSketchPlane(doc);
            }
            Plane workPlane = plane.GetPlane();//工作平面的平面
            #endregion

            // The saved positioning mode becomes an integer: Ground gives 0, Center gives 1 and
            // Off gives 2, and any other value leaves 0. nType later goes to
            // FilterOverlappingElements and GetMarkingList. SelectObjectsFromSectionView also uses
            // it, where 0 and 2 make it collect walls, floors, grids and framing as well.
            int nType = 0;
            #region 获取当前定位方式--------------------
            QuickPosition.QuickType quickPostionType = new UserSetting().GetQuickPositionType();
            switch (quickPostionType)
            {
                case QuickPosition.QuickType.Ground:
                    nType = 0;
                    break;
                case QuickPosition.QuickType.Center:
                    nType = 1;
                    break;
                case QuickPosition.QuickType.Off:
                    nType = 2;
                    break;
            }
            #endregion

            // The form is shown modeless, so Revit picks can go on while it is open. Its radio
            // buttons and combo boxes are read again in every round, which means the user can
            // switch modes between dimension chains.
            FormQuickLocate frmQuickLocate = new FormQuickLocate(hWndRevit);
            if (hWndRevit.Handle != IntPtr.Zero) frmQuickLocate.Show(hWndRevit); else frmQuickLocate.Show();

            // Both lists live across rounds. They are cleared at the start of every round except
            // the first, so nothing picked in one round leaks into the next.
            IList<MarkState> lstOperatorClass = new List<MarkState>();
            IList<Autodesk.Revit.DB.Reference> refElems = new List<Reference>();//拾取构件

            int FormQuickLocateCount = 0;
            // Each pass through this loop makes at most one set of dimension chains. A null second
            // point or an unexpected exception leaves it with break. Esc, a cancelled plan
            // placement pick, or a plan group with no pipe, duct or tray return Succeeded
            // directly. A section pass that does not succeed returns Failed.
            while (true)
            {
                // EscFlag is reset to true at the start of every round and checked in the
                // OperationCanceledException handler. If it is false when a pick is cancelled, the
                // cancellation is swallowed and a new round begins instead of the command closing.
                frmQuickLocate.EscFlag = true;
                frmQuickLocate.SetRvtFocus();
                // Reset every round. In box mode it ends up as the largest distance found between
                // any two picked elements, and it is copied into each DimDataClass as m_dMaxDis.
                // In two-point mode it stays 0.
                double dMaxValue = 0;//标注线最终最大值
                try
                {
                    #region//获取操作的点标注点
                    // The counter is only used to skip the clearing on the first round, when the
                    // selection and lists are still empty.
                    if (FormQuickLocateCount != 0)
                    {
                        Assist.RevitVersionFuncs.ClearSelection(selection);
                        //清空拾取构件
                        refElems.Clear();
                        //模型线数据集合
                        lstOperatorClass.Clear();
                    }
                    FormQuickLocateCount++;
                    #endregion
                    //选择两点
                    XYZ point1 = new XYZ();
                    XYZ point2 = new XYZ();

                    #region 拾取BOX
                    // Box mode: the user picks elements, and the code derives the two pick points
                    // from them instead of asking for points.
                    if (frmQuickLocate.rdoPickBox.Checked == true)
                    {
                        //拾取图元
                        LocateElemsFilter elemsFilterLocate = new LocateElemsFilter();
                        // Only elements passing LocateElemsFilter can be picked. Cancelling the
                        // pick throws OperationCanceledException, which the outer handler treats
                        // as Esc.
                        refElems = uidoc.Selection.PickObjects(ObjectType.Element, elemsFilterLocate, ResourceStrings.StringLookup.Get(834));
                        
                        #region 确定初始值
                        // For every ordered pair of different picked elements, both curves are
                        // flattened onto workPlane. The pair that lies farthest apart decides
                        // point1 and point2. Every picked element must be a Grid or have a
                        // LocationCurve, since the cast is used without a check. With only one
                        // picked element no pair forms, and point1 and point2 stay at the origin.
                        foreach (Reference itemRefA in refElems)
                        {
                            Element itemElemA = doc.GetElement(itemRefA);
                            Curve curveA;
                            if (itemElemA is Grid)
                            {
                                curveA = (itemElemA as Grid).Curve;
                            }
                            else
                            {
                                curveA = (itemElemA.Location as LocationCurve).Curve;
                            }
                            XYZ pointA = SectionDimHelper.ProjectOntoPlane(curveA.GetEndPoint(0), workPlane);
                            XYZ pointB = SectionDimHelper.ProjectOntoPlane(curveA.GetEndPoint(1), workPlane);
                            ObmeMex hyelineA = new ObmeMex(pointA, pointB);
                            foreach (Reference itemRefB in refElems)
                            {
                                Element itemElemB = doc.GetElement(itemRefB);
                                if (itemElemB.Id.Equals(itemElemA.Id))
                                {
                                    continue;
                                }
                                Curve curveB;
                                if (itemElemB is Grid)
                                {
                                    curveB = (itemElemB as Grid).Curve;
                                }
                                else
                                {
                                    curveB = (itemElemB.Location as LocationCurve).Curve;
                                }
                                XYZ pointC = SectionDimHelper.ProjectOntoPlane(curveB.GetEndPoint(0), workPlane);
                                XYZ pointD = SectionDimHelper.ProjectOntoPlane(curveB.GetEndPoint(1), workPlane);
                                ObmeMex obmemexB = new ObmeMex(pointC, pointD);
                                // TempPA and TempPB are the midpoints of the two flattened curves.
                                // From them, point1 becomes TempPB and point2 becomes TempPA.
                                // Example: TempPA=(0,0,0) and TempPB=(10,0,0) give
                                // vDirection=(1,0,0) and a distance of 10, so point1=(10,0,0) and
                                // point2=(0,0,0).
                                XYZ TempPA = (hyelineA.StartPoint + hyelineA.EndPoint) / 2;
                                XYZ TempPB = (obmemexB.StartPoint + obmemexB.EndPoint) / 2;
                                XYZ vDirection = (TempPB - TempPA).Normalize();
                                double dTempMax = 0;
                                try
                                {
                                    // Curve A is made unbound, so GetProject below measures the
                                    // perpendicular distance to the infinite line. Any failure of
                                    // MakeUnBound is ignored.
                                    hyelineA.MakeUnBound();
                                }
                                catch
                                {
                                }
                                // A curve that flattens to a single point within 0.001, such as
                                // one running along the plane normal, has no usable direction. For
                                // such pairs the distance between the two start points is used
                                // instead of the perpendicular distance.
                                if (Transfer.Utils.Geometry.IsEqual(pointA,pointB,0.001) || Transfer.Utils.Geometry.IsEqual(pointC, pointD, 0.001))
                                {
                                    dTempMax = pointA.DistanceTo(pointC);
                                }
                                else
                                {
                                    // This is the perpendicular distance from B's flattened start
                                    // point to the unbound line through A.
                                    dTempMax = hyelineA.GetProject(obmemexB.StartPoint).DistanceTo(obmemexB.StartPoint);
                                }
                                // The test on dMaxValue == 0 lets the first pair win outright.
                                // After that only a strictly larger distance replaces it, so ties
                                // keep the earlier pair.
                                if (dMaxValue < dTempMax || dMaxValue == 0)
                                {
                                    dMaxValue = dTempMax;
                                    point1 = TempPA + vDirection * (TempPA.DistanceTo(TempPB));
                                    point2 = TempPB - vDirection * (TempPA.DistanceTo(TempPB));
                                }
                            }
                        }
                        #endregion
                        // This line joins the two derived points. It is the pick line handed to
                        // AddElementSection for vertical elements and for section-type views.
                        ObmeMex tempObmeMex = new ObmeMex(point1, point2);

                        #region 拾取图元转化为全局变量
                        // Each picked element is wrapped with the host document and a null
                        // LinkDoc, because PickObjects here only returns host elements.
                        List<ElemAndDoc> picPointElemsAndDocLst = new List<ElemAndDoc>();
                        foreach (Reference itemRef in refElems)
                        {
                            Element itemElem = doc.GetElement(itemRef);
                            ElemAndDoc newEle = new ElemAndDoc();
                            newEle.elem = itemElem;
                            newEle.Doc = doc;
                            newEle.LinkDoc = null;
                            picPointElemsAndDocLst.Add(newEle);
                        }
                        #endregion

                        #region 拾取点的值转化
                        // Vertical curves, and all curves when the view is a section, detail or
                        // elevation, go to AddElementSection together with the derived pick line.
                        // All other curves are flattened and stored as unplaced, unreversed
                        // MarkState entries.
                        foreach (ElemAndDoc target in picPointElemsAndDocLst)
                        {
                            Curve curve1;
                            if (target.elem is Grid)
                            {
                                curve1 = (target.elem as Grid).Curve;
                            }
                            else
                            {
                                curve1 = (target.elem.Location as LocationCurve).Curve;
                            }
                            OperatorType type = GetElemType(target.elem, workPlane);
                            // IsParallelTo matches both +Z and −Z, so a vertical curve counts
                            // whichever way it runs.
                            if ((curve1.GetEndPoint(1) - curve1.GetEndPoint(0)).IsParallelTo(XYZ.BasisZ)
                                || IsEmitDoc(doc))
                            {
                                SectionDimHelper.AddElementSection(ref lstOperatorClass,
                                    target, false, tempObmeMex, type, doc, frmQuickLocate);
                            }
                            else
                            {
                                XYZ startPoint;
                                XYZ endPoint;
                                startPoint = SectionDimHelper.ProjectOntoPlane(curve1.GetEndPoint(0), workPlane);
                                endPoint = SectionDimHelper.ProjectOntoPlane(curve1.GetEndPoint(1), workPlane);
                                // Lengths are in feet, so multiplying by 304.8 gives millimetres.
                                // Flattened curves shorter than 1 mm are dropped before an ObmeMex
                                // is built from them.
                                if (startPoint.DistanceTo(endPoint) * 304.8 < 1)
                                {
                                    continue;
                                }
                                ObmeMex curveLine = new ObmeMex(startPoint, endPoint);
                                // An entry is only added when ObmeMex produced a Line from the two
                                // points.
                                if (curveLine.Line != null)
                                {
                                    MarkState lineData = new MarkState();
                                    lineData.SetIsPlaced(false);
                                    lineData.SetElement(target.elem);
                                    lineData.SetLine(curveLine);
                                    lineData.SetOperatorType(type);
                                    lineData.SetIsReversed(false);
                                    lstOperatorClass.Add(lineData);
                                }
                            }
                        }
                        #endregion

                        //如果是剖面视图
                        if (IsEmitDoc(doc))
                        {
                            // In section-type views the picked data goes to
                            // SelectObjectsFromSectionView, which creates its dimensions in its
                            // own transaction. On success the round ends here and skips the plan
                            // grouping below. The method returns Succeeded on every path that
                            // returns, so its exceptions reach the outer handlers instead.
                            if (SelectObjectsFromSectionView(uidoc, point1, point2, workPlane, nType, frmQuickLocate, lstOperatorClass) == Result.Succeeded)
                            {
                                continue;
                            }
                            else
                            {
                                return Result.Failed;
                            }
                        }
                    }
                    else
                    {
                        // Two-point mode: the first point is a plain pick, and cancelling it
                        // throws OperationCanceledException.
                        point1 = selection.PickPoint(ResourceStrings.StringLookup.Get(858));
                        point2 = new XYZ();
                        // The jig starts rubber-banding from point1 and returns the second point.
                        // A null result leaves the loop, which leads to the normal cleanup and a
                        // Succeeded result.
                        using (QuickLocateJip quicLocateJip = new QuickLocateJip(uidoc))
                        {
                            quicLocateJip.StartPoint = point1;
                            point2 = quicLocateJip.PickEndPoint(point1, ResourceStrings.StringLookup.Get(960));
                            quicLocateJip.Dispose();
                        }
                        if (point2 == null)
                        {
                            break;
                        }

                        //剖面视图要处理一下
                        if (IsEmitDoc(doc))
                        {
                            // This is the same section-view hand-off as in box mode, using the two
                            // picked points directly.
                            if (SelectObjectsFromSectionView(uidoc, point1, point2, workPlane, nType, frmQuickLocate, lstOperatorClass) == Result.Succeeded)
                            {
                                continue;
                            }
                            else
                            {
                                return Result.Failed;
                            }
                        }

                        // In plan views the marks are rebuilt from whatever SectionDimHelper finds
                        // along the segment from point1 to point2 on workPlane.
                        lstOperatorClass = SectionDimHelper.CollectElementsAlongLine(doc, point1, point2, workPlane, frmQuickLocate);
                    }
                    #endregion
                    #region 垂直管线统一测量
                    // The marks are regrouped. Grid and Undefined marks are then gathered from all
                    // groups. In two-point mode only those nearly perpendicular to the pick line
                    // are kept (absolute dot product under 0.01). Example: a pick along X keeps a
                    // grid running along Y (dot 0) and drops one along X (dot 1). In box mode all
                    // of them are kept.
                    IList<IList<MarkState>> allGroup = SectionDimHelper.GroupParallelMarks(lstOperatorClass);//按垂直管子重新组装
                    IList<MarkState> afterAccess = new List<MarkState>();

                    foreach (IList<MarkState> lstOper in allGroup)
                    {
                        foreach (MarkState cls in lstOper)
                        {
                            if (cls.GetOperatorType() == OperatorType.Grid || cls.GetOperatorType() == OperatorType.Undefined)
                            {
                                if (frmQuickLocate.rdoTwoPoint.Checked == true)
                                {
                                    XYZ normal = (point1 - point2).Normalize();
                                    if (Transfer.Utils.Geometry.LessThan(Math.Abs(cls.GetLine().Line.Direction.DotProduct(normal)), 0.01))
                                    {
                                        afterAccess.Add(cls);
                                    }
                                }
                                else
                                {
                                    afterAccess.Add(cls);
                                }
                            }
                        }
                    }

                    // The gathered grid and Undefined marks are appended only to the first group
                    // whose first mark is placed. If no group starts with a placed mark, they are
                    // not appended anywhere. LongestMarkList then picks the one group the round
                    // works with.
                    for (int i = 0; i < allGroup.Count; i++)
                    {
                        IList<MarkState> lstOper = allGroup[i];
                        if (lstOper.Count > 0 && lstOper[0].GetIsPlaced())
                        {
                            foreach (MarkState cls in afterAccess)
                            {
                                lstOper.Add(cls);
                            }
                            break;
                        }
                    }
                    lstOperatorClass = SectionDimHelper.LongestMarkList(allGroup);
                    #endregion
                    // Only two-point mode passes through FilterOverlappingElements, measured from
                    // point2 with the positioning mode.
                    if (frmQuickLocate.rdoTwoPoint.Checked == true)
                    {
                        SectionDimHelper.FilterOverlappingElements(lstOperatorClass, point2, doc, nType);
                    }
                    // A round needs at least two marks and at least one pipe, duct or cable tray.
                    // Otherwise a message is shown and the loop starts the next round without
                    // creating anything.
                    if (lstOperatorClass.Count < 2 || !SectionDimHelper.HasPipeDuctOrTray(lstOperatorClass))
                    {
                        BelbeTec.Show(ResourceStrings.StringLookup.Get(984));
                        continue;
                    }
                    // Sorting by GetFirstDim relative to point2 fixes the order the references
                    // follow. GetMarkingList then splits the sorted marks into groups of BaseMark,
                    // and each group can become one dimension.
                    lstOperatorClass = lstOperatorClass.OrderBy(t => SectionDimHelper.GetFirstDim(t, point2)).ToList();
                    IList<IList<BaseMark>> lstGroups = SectionDimHelper.GetMarkingList(lstOperatorClass, point2, nType);

                    #region 标注

                    // A single transaction covers every dimension of this round. An exception
                    // anywhere inside rolls all of them back, shows the message, and lets the loop
                    // continue.
                    Transaction tran = new Transaction(doc, ResourceStrings.StringLookup.Get(1028));
                    tran.Start();
                    try
                    {
                        #region 创建标注
                        Autodesk.Revit.DB.Line dimLine = null;
                        Autodesk.Revit.DB.Dimension dimention = null;
                        Autodesk.Revit.DB.DimensionType dimType = null;
                        Autodesk.Revit.DB.ReferenceArray referArray = null;
                        List<DimDataClass> lstData = new List<DimDataClass>();//统计所有标记点位数据的集合
                        List<Dimension> dimsTotal = new List<Dimension>();
                        bool VercialPipe = false;
                        // This call has to come after tran.Start, because GetDimensionTypeByName
                        // may write type parameters and regenerates the document.
                        dimType = GetDimensionTypeByName(doc, frmQuickLocate);
                        // planePrj passes through the view origin with the view direction as its
                        // normal. Points projected onto it by GetProjectPointByPlane lie in the
                        // view plane, where the dimension is drawn.
                        Plane planePrj = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection,
                            doc.ActiveView.Origin);

                        // dimLine is declared outside this loop. It is therefore built from the
                        // first group that yields one and reused for every later group.
                        foreach (IList<BaseMark> lstOper in lstGroups)
                        {
                            #region 标注数据的赋值
                            referArray = new ReferenceArray();
                            //生成的标注线的集合
                            List<Autodesk.Revit.DB.Line> lstLine = new List<Autodesk.Revit.DB.Line>();
                            //查找首构件的底面和标注起点
                            XYZ startPoint = null;
                            XYZ elemDirection = null;
                            // The first pipe, duct or tray in the group supplies the datum point
                            // (its start projected onto the view plane) and the element direction.
                            // The curve is cast to Line, so a curved element yields a null
                            // direction.
                            foreach (BaseMark itemMark in lstOper)
                            {
                                if ((itemMark.element is Duct) || (itemMark.element is Pipe) || (itemMark.element is CableTray))
                                {
                                    Curve curve = (itemMark.element.Location as LocationCurve).Curve;
                                    startPoint = GetProjectPointByPlane(curve.GetEndPoint(0), planePrj);
                                    elemDirection = (curve as Line).Direction;
                                    break;
                                }
                            }
                            // A group with no pipe, duct or tray ends the whole command, not just
                            // the round. Since SetDimValue has not run yet, rolling back discards
                            // no dimensions created earlier in this round.
                            if (startPoint == null)
                            {
                                tran.RollBack();
                                // 关闭钩子
                                entListCore.HookStop();
                                // 关闭窗口
                                frmQuickLocate.Close();
                                return Result.Succeeded;
                            }
                            #endregion
                            // Until dimLine exists, each mark tries to span from its own PPoint to
                            // the PPoint of the last mark of the last group. When those coincide,
                            // the PPointNew of the first element that is a duct, tray, wall, floor
                            // or framing is used instead. A mark is skipped when its points still
                            // coincide, when neither element qualifies, or when CreateBound
                            // throws. VercialPipe ends up holding the last mark's flag.
                            foreach (BaseMark itemMark in lstOper)
                            {
                                VercialPipe = itemMark.VercialPipe;
                                if (dimLine == null)
                                {
                                    XYZ ptTemp = itemMark.PPoint;
                                    XYZ ptTemp1 = lstGroups.Last().Last().PPoint;
                                    try
                                    {
                                        if (ptTemp.IsAlmostEqualTo(ptTemp1))
                                        {
                                            Element elem1 = itemMark.element;
                                            Element elem2 = lstGroups.Last().Last().element;
                                            if (elem1 is Duct || elem1 is CableTray || elem1 is Wall || elem1 is Autodesk.Revit.DB.Floor
                                                || elem1.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                                            {
                                                XYZ temp1 = itemMark.PPointNew;
                                                if (temp1.IsAlmostEqualTo(ptTemp1))
                                                {
                                                    continue;
                                                }
                                                dimLine = Autodesk.Revit.DB.Line.CreateBound(temp1, ptTemp1);
                                            }
                                            else if (elem2 is Duct || elem2 is CableTray || elem2 is Wall || elem2 is Autodesk.Revit.DB.Floor
                                                || elem2.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                                            {
                                                XYZ temp2 = lstGroups.Last().Last().PPointNew;
                                                if (temp2.IsAlmostEqualTo(ptTemp))
                                                {
                                                    continue;
                                                }
                                                dimLine = Autodesk.Revit.DB.Line.CreateBound(temp2, ptTemp);
                                            }
                                        }
                                        else
                                        {
                                            dimLine = Autodesk.Revit.DB.Line.CreateBound(ptTemp, ptTemp1);
                                        }
                                    }
                                    catch
                                    {
                                        continue;
                                    }
                                }
                            }

                            // In box mode, or when the last mark is vertical, the user places the
                            // dimension with IndependentTagJig. A null pick regenerates, rolls
                            // back and ends the command. Vertical marks get an unbound line
                            // through the pick, parallel to dimLine. Otherwise the line runs along
                            // the element direction crossed with the view direction. Example: an
                            // element along X in a plan viewed along Z gives X×Z=(0,−1,0), so the
                            // line runs along −Y.
                            Line dimLineNew = null;
                           
                            // The single | evaluates both operands. With bool operands it gives
                            // the same result as ||.
                            if (frmQuickLocate.rdoPickBox.Checked | VercialPipe == true)
                            {
                                //标注点位移
                                XYZ midpoint = (dimLine.GetEndPoint(0) + dimLine.GetEndPoint(1)) / 2;
                                XYZ tempPointCur = midpoint;
                                List<DimDataClass> DimDatas = new List<DimDataClass>();
                                DimDataClass data = new DimDataClass();
                                data.m_line = dimLine;
                                data.m_lineNew = dimLine;
                                data.m_lstLine = lstLine;
                                data.m_refArray = referArray;
                                data.m_elemDirection = elemDirection;
                                data.m_dMaxDis = dMaxValue;
                                data.m_VercialPipe = VercialPipe;
                                DimDatas.Add(data);
                                using (IndependentTagJig Dimjig = new IndependentTagJig(uidoc, DimDatas))
                                {
                                    tempPointCur = Dimjig.PickDimPoint(midpoint, ResourceStrings.StringLookup.Get(1040));
                                    if (tempPointCur == null)
                                    {
                                        doc.Regenerate();
                                        tran.RollBack();
                                        // 关闭钩子
                                        entListCore.HookStop();
                                        // 关闭窗口
                                        frmQuickLocate.Close();
                                        return Result.Succeeded;
                                    }                                    
                                }
                                if (VercialPipe)
                                {
                                    //垂直管线标注线
                                    dimLineNew = Autodesk.Revit.DB.Line.CreateUnbound(tempPointCur, dimLine.Direction);
                                }
                                else
                                {
                                    XYZ vPick = elemDirection.CrossProduct(doc.ActiveView.ViewDirection).Normalize();
                                    dimLineNew = Autodesk.Revit.DB.Line.CreateUnbound(tempPointCur, vPick);
                                }
                            }

                            #region 循环生成标注
                            // Each mark adds references for the same group. curtLoca is the pick
                            // segment projected onto the view plane and made unbound. Ducts whose
                            // start connector shape name equals resource string 1060, as well as
                            // all cable trays and walls, get face references from AddReference,
                            // which may also replace dimLine and dimLineNew. Every other element,
                            // pipes included, is referenced as a whole element.
                            foreach (BaseMark itemMark in lstOper)
                            {
                                VercialPipe = itemMark.VercialPipe;
                                ObmeMex curtLoca = new ObmeMex(GetProjectPointByPlane(point1, planePrj),
                                    GetProjectPointByPlane(point2, planePrj));
                                curtLoca.MakeUnBound();

                                if (itemMark.element is Duct)
                                {
                                    if (BradaDor.GetConnectorSharpName(new HYPiping<Duct>(itemMark.element as Duct).StartConnector.Connector) == ResourceStrings.StringLookup.Get(1060))
                                    {
                                        AddReference(ref referArray, itemMark, VercialPipe,
                                            doc, planePrj, curtLoca, startPoint, ref dimLine, ref dimLineNew, frmQuickLocate);
                                    }
                                    else
                                    {
                                        Autodesk.Revit.DB.Reference reference = new Reference(itemMark.element);
                                        referArray.Append(reference);
                                    }
                                }
                                else if (itemMark.element is CableTray)
                                {
                                    //for CableTray
                                    AddReference(ref referArray, itemMark, VercialPipe,
                                        doc, planePrj, curtLoca, startPoint, ref dimLine, ref dimLineNew, frmQuickLocate);
                                }
                                else if (itemMark.element is Wall)
                                {
                                    //for Wall
                                    AddReference(ref referArray, itemMark, VercialPipe,
                                        doc, planePrj, curtLoca, startPoint, ref dimLine, ref dimLineNew, frmQuickLocate);
                                }
                                else
                                {
                                    Autodesk.Revit.DB.Reference reference = new Reference(itemMark.element);
                                    referArray.Append(reference);
                                }
                            }
                            #endregion
                            // Groups that collected no reference are dropped. The line stored with
                            // each group is the placed line in box or vertical mode and dimLine
                            // otherwise. The vertical flag here is the value left by the last mark
                            // of the group.
                            if (!referArray.IsEmpty)
                            {
                                #region 创建标注并赋值 分组-----------
                                DimDataClass Data = new DimDataClass();
                                Line LinCur = null;
                                if (frmQuickLocate.rdoPickBox.Checked | VercialPipe == true)
                                {
                                    LinCur = dimLineNew;
                                }
                                else
                                {
                                    LinCur = dimLine;
                                }
                                Data.m_line = LinCur;
                                Data.m_lineNew = LinCur;
                                Data.m_lstLine = lstLine;
                                Data.m_refArray = referArray;
                                Data.m_elemDirection = elemDirection;
                                Data.m_dMaxDis = dMaxValue;
                                lstData.Add(Data);
                                #endregion
                            }
                        }

                        if (VercialPipe == false)
                        {
                            SetDimValue(lstData, doc, dimType, dimention, dimsTotal);
                        }
                        else
                        {
                            //垂直管线标注
                            SetDimValue(lstData, doc, dimType, dimention, dimsTotal);
                        }
                        // Regeneration before commit makes the new dimensions and type changes
                        // current in the model. If SetDimValue stopped early on a failed
                        // NewDimension, the dimensions made before the failure are still committed
                        // here.
                        doc.Regenerate();
                        tran.Commit();
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // A failure while building references or lines discards only this round's
                        // dimensions. The form stays open and the next round starts.
                        tran.RollBack();
                        BelbeTec.Show(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    #endregion
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    // Any cancelled pick or jig lands here. With EscFlag still true the hook is
                    // stopped, the form is closed, and the command ends as Succeeded. Otherwise
                    // the loop just repeats.
                    if (frmQuickLocate.EscFlag == true)
                    {
                        // 关闭钩子
                        entListCore.HookStop();
                        // 关闭窗口
                        frmQuickLocate.Close();
                        return Result.Succeeded;
                    }
                }
                catch (Exception)
                {
                    // Any other exception shows a fixed resource message and leaves the loop. The
                    // cleanup after the loop still stops the hook and closes the form.
                    BelbeTec.Show(ResourceStrings.StringLookup.Get(1068), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                }
            }

            // 关闭钩子
            entListCore.HookStop();
            //关闭窗口
            frmQuickLocate.Close();
            return Result.Succeeded;
        }

        /// <summary>
        /// 读取系统字体
        /// </summary>
        /// <param name="doc"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFontFamilies(Document doc)
        {
            // The static font list is replaced rather than appended to, so repeated runs do not
            // add duplicate names. It ends up holding the name of every font family installed on
            // the machine.
            LocateDimDate.FontFamily = new List<string>();
            InstalledFontCollection installedFontCollection = new InstalledFontCollection();
            foreach (System.Drawing.FontFamily font in installedFontCollection.Families)
            {
                LocateDimDate.FontFamily.Add(font.Name);
            }
        }

        /// <summary>
        /// 获取元素类型
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="workPlane"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OperatorType GetElemType(Element elem, Plane workPlane)
        {
            // Pipes, ducts, cable trays, grids and walls map to their OperatorType, unless
            // IsHidden reports them hidden in the active view. Hidden elements and every other
            // element class give Undefined. Execute uses this value for the MarkState entries it
            // builds in box mode.
            Document doc = elem.Document;
            OperatorType type = OperatorType.Undefined;
            if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                if (pipe.IsHidden(doc.ActiveView))
                {
                    return OperatorType.Undefined;
                }
                type = OperatorType.Pipe;
                Curve curve = (pipe.Location as LocationCurve).Curve;
            }
            else if (elem is Duct)
            {
                Duct duct = elem as Duct;
                if (duct.IsHidden(doc.ActiveView))
                {
                    return OperatorType.Undefined;
                }
                type = OperatorType.Duct;
                Curve curve = (duct.Location as LocationCurve).Curve;
            }
            else if (elem is CableTray)
            {
                CableTray cableTray = elem as CableTray;
                if (cableTray.IsHidden(doc.ActiveView))
                {
                    return OperatorType.Undefined;
                }
                type = OperatorType.CableTray;
                Curve curve = (cableTray.Location as LocationCurve).Curve;
            }
            else if (elem is Grid)
            {
                Grid gri = elem as Grid;
                if (gri.IsHidden(doc.ActiveView))
                {
                    return OperatorType.Undefined;
                }
                type = OperatorType.Grid;
                Curve curve = gri.Curve;
            }
            else if (elem is Wall)
            {
                Wall wall = elem as Wall;
                if (wall.IsHidden(doc.ActiveView))
                {
                    return OperatorType.Undefined;
                }
                type = OperatorType.Wall;
                Curve curve = (wall.Location as LocationCurve).Curve;
            }

            return type;
        }

        /// <summary>
        /// 获取元素类和数据
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="workPlane"></param>
        /// <param name="IsLinkedElement"></param>
        /// <param name="type"></param>
        /// <param name="locationLine"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetElemData(Element elem, Plane workPlane, ref bool IsLinkedElement, ref OperatorType type,
            ref ObmeMex locationLine)
        {
            // The returned bool is false only for a recognised element hidden in the active view.
            // Unrecognised classes return true with type left as passed in. IsLinkedElement is
            // always set to false.
            Curve curve = null;
            Document doc = elem.Document;
            IsLinkedElement = false;
            if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                if (pipe.IsHidden(doc.ActiveView))
                {
                    return false;
                }
                type = OperatorType.Pipe;
                curve = (pipe.Location as LocationCurve).Curve;
            }
            else if (elem is Duct)
            {
                Duct duct = elem as Duct;
                if (duct.IsHidden(doc.ActiveView))
                {
                    return false;
                }
                type = OperatorType.Duct;
                curve = (duct.Location as LocationCurve).Curve;
            }
            else if (elem is CableTray)
            {
                CableTray cableTray = elem as CableTray;
                if (cableTray.IsHidden(doc.ActiveView))
                {
                    return false;
                }
                type = OperatorType.CableTray;
                curve = (cableTray.Location as LocationCurve).Curve;
            }
            else if (elem is Grid)
            {
                Grid gri = elem as Grid;
                if (gri.IsHidden(doc.ActiveView))
                {
                    return false;
                }
                type = OperatorType.Grid;
                curve = gri.Curve;
            }
            else if (elem is Wall)
            {
                Wall wall = elem as Wall;
                if (wall.IsHidden(doc.ActiveView))
                {
                    return false;
                }
                type = OperatorType.Wall;
                curve = (wall.Location as LocationCurve).Curve;
            }
            // locationLine is only replaced outside section, detail and elevation views, and only
            // when the flattened curve is longer than 1 mm (feet × 304.8). Otherwise the caller's
            // value is left as it was.
            if (!IsEmitDoc(doc) && curve != null)
            {
                XYZ startPoint = SectionDimHelper.ProjectOntoPlane(curve.GetEndPoint(0), workPlane);
                XYZ endPoint = SectionDimHelper.ProjectOntoPlane(curve.GetEndPoint(1), workPlane);
                if (startPoint.DistanceTo(endPoint) * 304.8 > 1)
                {
                    //创建线
                    locationLine = new ObmeMex(startPoint, endPoint);
                }
            }
            return true;
        }

        /// <summary>
        /// The type name is built from resource fragments around the font and text-height combo
        /// texts, and SearchDimesionTypeByName looks it up with a resource prefix. When the search
        /// leaves bJudge true, six type parameters are overwritten. Callers must have a transaction
        /// open, since both parameter writes and Regenerate need one. Both callers in this class
        /// start theirs first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Autodesk.Revit.DB.DimensionType GetDimensionTypeByName(Autodesk.Revit.DB.Document doc, FormQuickLocate frmQuickLocate)
        {
            CommonFont UserDefFont = new UserSetting().GetFontSetting();
            //获取下拉框中的字体字高
            string newname = ResourceStrings.StringLookup.Get(1082) + frmQuickLocate.cmbTextFont.Text + ResourceStrings.StringLookup.Get(1092) + frmQuickLocate.cmbTextHeight.Text + ResourceStrings.StringLookup.Get(1098);
            string startWith = ResourceStrings.StringLookup.Get(1106);
            //查找
            List<Element> dimTypes = null;
            DimensionType tempType = null;
            bool bJudge = true;
            DimensionType dimTyp = new MarkOperation().SearchDimesionTypeByName(newname, doc, ref dimTypes, ref tempType, startWith, ref bJudge);
            doc.Regenerate();
            if (bJudge == true)
            {
                Parameter param = dimTyp.GetParameter(DimTextBackgroundParam);
                if (param != null)
                {
                    param.Set(1);
                }
                param = dimTyp.GetParameter(DimTextFontParam);
                if (param != null)
                {
                    param.Set(frmQuickLocate.cmbTextFont.Text);
                }
                param = dimTyp.GetParameter(DimTextSizeParam);
                if (param != null)
                {
                    // The combo text is in millimetres and is divided by 304.8 to give feet.
                    // Example: "3.5" becomes about 0.01148. Non-numeric text makes double.Parse
                    // throw, which rolls back the caller's transaction.
                    param.Set(double.Parse(frmQuickLocate.cmbTextHeight.Text) / 304.8);
                }
                param = dimTyp.GetParameter(DimTickMarkParam);
                if (param != null)
                {
                    param.Set(1);
                }
                param = dimTyp.GetParameter(DimTextOffsetParam);
                if (param != null)
                {
                    // The user's LeadDistance setting is likewise turned from millimetres into
                    // feet before being written.
                    param.Set(UserDefFont.LeadDistance / 304.8);
                }
                param = dimTyp.GetParameter(DimTextStyleParam);
                if (param != null)
                {
                    param.Set(0);
                }
            }
            return dimTyp;
        }

        #region 添加标注数据
        /// <summary>
        /// 添加标注数据
        /// </summary>
        /// <param name="refArray"></param>
        /// <param name="baseMark"></param>
        /// <param name="VercialPipe"></param>
        /// <param name="doc"></param>
        /// <param name="plane"></param>
        /// <param name="obmemex">拾取线投影到视图平面</param>
        /// <param name="datumPoint"></param>
        /// <param name="line"></param>
        /// <param name="lineSec"></param>
        /// <param name="frmQuickLocate"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddReference(ref ReferenceArray refArray,
            BaseMark baseMark, bool VercialPipe,
            Document doc, Plane plane, ObmeMex obmemex, XYZ datumPoint,
            ref Autodesk.Revit.DB.Line line, ref Autodesk.Revit.DB.Line lineSec,
            FormQuickLocate frmQuickLocate)
        {
            // ComputeReferences must be true for PlanarFace.Reference to be usable in
            // NewDimension. Faces whose normal is parallel to the element's own direction, such as
            // end caps, are skipped in both branches.
            Options options = new Options();
            options.ComputeReferences = true;
            foreach (GeometryObject geoObj in baseMark.element.get_Geometry(options))
            {
                Solid soild = geoObj as Solid;
                PlanarFace planarFaceTemp = null;
                if (soild != null)
                {
                    foreach (Face face in soild.Faces)
                    {
                        PlanarFace planarFaceOrg = face as PlanarFace;
                        if (planarFaceOrg == null)
                        {
                            continue;
                        }

                        // For non-vertical marks, a face qualifies when its normal is more than
                        // 45° from the view direction in both senses, so the face is seen nearly
                        // edge-on. Example: in a plan viewed along Z, a pipe side face with normal
                        // (0,1,0) is at 90° and qualifies. The top face with normal (0,0,1) is
                        // parallel to the view direction and is rejected.
                        if (!VercialPipe)
                        {
                            if (!((baseMark.element.Location as LocationCurve).Curve as Line).Direction.IsParallelTo(planarFaceOrg.FaceNormal))
                            {
                                if (!doc.ActiveView.ViewDirection.IsParallelTo(planarFaceOrg.FaceNormal))
                                {
                                    double normalAngle = doc.ActiveView.ViewDirection.AngleTo(planarFaceOrg.FaceNormal);
                                    double reversedNormalAngle = doc.ActiveView.ViewDirection.AngleTo(planarFaceOrg.FaceNormal * -1);
                                    if (normalAngle > Math.PI / 4.0 && reversedNormalAngle > Math.PI / 4.0)
                                    {
                                        // Walls, floors and framing have paired faces. The first
                                        // qualifying face is held, and each later one is compared
                                        // with it by the distance from datumPoint to each face's
                                        // plane. Only the nearer face is appended, and equal
                                        // distances append nothing. Example: distances 2.0 and 2.5
                                        // append the held face. The held face resets for each
                                        // geometry object.
                                        if (baseMark.element is Wall || baseMark.element is Autodesk.Revit.DB.Floor
                                            || baseMark.element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)//墙也是成对的需要特殊测量
                                        {
                                            if (planarFaceTemp == null)
                                            {
                                                planarFaceTemp = planarFaceOrg;
                                            }
                                            else
                                            {
                                                Plane plane1 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceTemp.FaceNormal,
                                                    planarFaceTemp.Origin);
                                                Plane plane2 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceOrg.FaceNormal,
                                                    planarFaceOrg.Origin);
                                                double dDis1 = GetProjectPointByPlane(datumPoint, plane1).DistanceTo(datumPoint);
                                                double dDis2 = GetProjectPointByPlane(datumPoint, plane2).DistanceTo(datumPoint);
                                                if (dDis1 < dDis2)
                                                {
                                                    Reference TempReference = planarFaceTemp.Reference;
                                                    refArray.Append(TempReference);
                                                }
                                                else if (dDis1 > dDis2)
                                                {
                                                    Reference TempReference = planarFaceOrg.Reference;
                                                    refArray.Append(TempReference);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Reference TempReference = planarFaceOrg.Reference;
                                            refArray.Append(TempReference);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For vertical marks, each face's edge loops are walked. The start
                            // point of every edge is projected onto the view plane, and a segment
                            // is formed from the loop's first point to each later distinct point.
                            // A segment crossing the unbound pick line decides that the face
                            // contributes, and break then leaves the edge loop.
                            if (((baseMark.element.Location as LocationCurve).Curve as Line).Direction.IsParallelTo(planarFaceOrg.FaceNormal))
                            {
                                //Do nothing
                            }
                            else
                            {
                                foreach (EdgeArray edgeArray in planarFaceOrg.EdgeLoops)
                                {
                                    XYZ startPoint = null;
                                    foreach (Edge edge in edgeArray)
                                    {
                                        Line curEdge = edge.AsCurve() as Line;
                                        XYZ pointBO = GetProjectPointByPlane(curEdge.GetEndPoint(0), plane);
                                        if (startPoint == null)
                                        {
                                            startPoint = pointBO;
                                        }
                                        else
                                        {
                                            if (!startPoint.IsAlmostEqualTo(pointBO))
                                            {
                                                Line newline = Line.CreateBound(startPoint, pointBO);
                                                if (obmemex.IntersectionPoint(newline) != null)
                                                {
                                                    // For walls, floors and framing the held-face rule
                                                    // applies again. The continue after holding the
                                                    // first crossing face moves on to that face's next
                                                    // edge, not to the next face.
                                                    if (baseMark.element is Wall || baseMark.element is Autodesk.Revit.DB.Floor
                                                        || baseMark.element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)//墙也是成对的需要特殊测量
                                                    {
                                                        if (planarFaceTemp == null)
                                                        {
                                                            planarFaceTemp = planarFaceOrg;
                                                            continue;
                                                        }
                                                        Plane plane1 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceTemp.FaceNormal,
                                                                planarFaceTemp.Origin);
                                                        Plane plane2 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceOrg.FaceNormal,
                                                            planarFaceOrg.Origin);
                                                        double dDis1 = GetProjectPointByPlane(datumPoint, plane1).DistanceTo(datumPoint);
                                                        double dDis2 = GetProjectPointByPlane(datumPoint, plane2).DistanceTo(datumPoint);
                                                        if (dDis1 < dDis2)
                                                        {
                                                            Reference TempReference = planarFaceTemp.Reference;
                                                            refArray.Append(TempReference);
                                                            break;
                                                        }
                                                        else if (dDis1 > dDis2)
                                                        {
                                                            Reference TempReference = planarFaceOrg.Reference;
                                                            refArray.Append(TempReference);
                                                            break;
                                                        }
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // For other elements the dimension lines are rebuilt
                                                        // before the face is added. line and lineSec each
                                                        // become one-foot bound lines from their Origin
                                                        // along the face normal. The caller's dimension
                                                        // lines then follow that face's normal.
                                                        if (VercialPipe)
                                                        {
                                                            XYZ org = line.Origin;
                                                            line = Line.CreateBound(org,
                                                                org + planarFaceOrg.FaceNormal.Normalize());
                                                            XYZ org1 = lineSec.Origin;
                                                            lineSec = Line.CreateBound(org1,
                                                                org1 + planarFaceOrg.FaceNormal.Normalize());
                                                        }
                                                        Reference TempReference = face.Reference;
                                                        refArray.Append(TempReference);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reflecting a point across the plane and taking the midpoint of the point and its mirror
        /// image gives its orthogonal projection. Example: plane z=0 and point (3,4,5) give the
        /// mirror (3,4,−5) and the result (3,4,0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetProjectPointByPlane(XYZ ptTest, Plane pl)
        {
            Transform trf = Transform.CreateReflection(pl);
            XYZ pt1 = trf.OfPoint(ptTest);
            pt1 = (ptTest + pt1) * 0.5;
            return pt1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Autodesk.Revit.DB.RevitLinkInstance> GetAllLinkedInstance(Autodesk.Revit.DB.Document doc)
        {
            // Ids of RevitLinkInstance elements are collected, and only elements whose runtime
            // type is exactly RevitLinkInstance are kept.
            ICollection<ElementId> linkIdList = new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).ToElementIds();
            List<Autodesk.Revit.DB.RevitLinkInstance> retRevitLinks = new List<RevitLinkInstance>();
            foreach (var item in linkIdList)
            {
                Element element = doc.GetElement(item);
                if (element.GetType() == typeof(RevitLinkInstance))
                {
                    Autodesk.Revit.DB.RevitLinkInstance revitlinkInstance = element as Autodesk.Revit.DB.RevitLinkInstance;
                    if (revitlinkInstance != null)
                    {
                        retRevitLinks.Add(revitlinkInstance);
                    }
                }
            }
            return retRevitLinks;
        }

        /// <summary>
        /// 剖面视图标注
        /// </summary>
        /// <param name="uidoc"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="workPlane"></param>
        /// <param name="nType"></param>
        /// <param name="frmQuickLocate"></param>
        /// <param name="lstOperator"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result SelectObjectsFromSectionView(UIDocument uidoc, 
            XYZ point1, XYZ point2,
            Plane workPlane, int nType, FormQuickLocate frmQuickLocate,
            IList<MarkState> lstOperator)
        {
            // In two-point mode every pipe, duct and tray of the document and its loaded links is
            // collected. In box mode only those among the picked marks are used.
            Document doc = uidoc.Document;
            List<Element> lstElemId1 = new List<Element>();
            if (frmQuickLocate.rdoTwoPoint.Checked == true)
            {
                lstElemId1 = GetElemsOfComprhsivPipeline(doc, true);
            }
            else
            {
                foreach (MarkState operc in lstOperator)
                {
                    if (operc.GetElement() is Pipe ||
                        operc.GetElement() is Duct ||
                        operc.GetElement() is CableTray)
                    {
                        lstElemId1.Add(operc.GetElement());
                    }               
                }
            }
            List<Element> lstElemId4 = new List<Element>();
            // Walls, floors, grids and framing are only gathered for positioning modes 0 and 2. In
            // mode 1 the structural lists stay empty and only pipes, ducts and trays are
            // dimensioned.
            if (nType == 2 || nType == 0)
            {
                if (frmQuickLocate.rdoTwoPoint.Checked == true)
                {
                    lstElemId4 = GetElemsOfComprhsivPipeline(doc, false);
                }
                else
                {
                    foreach (MarkState operc in lstOperator)
                    {
                        if (operc.GetElement() is Wall ||
                           operc.GetElement() is Autodesk.Revit.DB.Floor ||
                           operc.GetElement() is Grid ||
                           operc.GetElement().Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_StructuralFraming))
                        {
                            lstElemId4.Add(operc.GetElement());
                        }
                    }
                }
            }
            //去除与视图方向平行的构件
            List<Element> lstVertical1 = RemoveElemsParallelToView(doc, ref lstElemId1);
            // RemoveElemsParallelToView moves elements that run along the view direction, seen
            // end-on in a section, into the returned lists. It leaves the in-plane ones behind in
            // lstElemId1 and lstElemId4.
            List<Element> lstVertical4 = RemoveElemsParallelToView(doc, ref lstElemId4);
            List<Element> lstFloorElems = new List<Element>();
            // Floors, levels and framing that remain in-plane are collected separately so their
            // section data can be added as a fallback below.
            for (int i = 0; i < lstElemId4.Count; i++)
            {
                if (lstElemId4[i] is Autodesk.Revit.DB.Floor || lstElemId4[i] is Level
                    || lstElemId4[i].Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                {
                    lstFloorElems.Add(lstElemId4[i]);
                }
            }
            // The second argument selects the end-on mode of CollectSectionDims. It is false only
            // for the in-plane pipes, ducts and trays and true for the three other lists.
            List<SectionDimData> listSecData1 = SectionDimHelper.CollectSectionDims(doc, 
                false, lstElemId1, 
                point1, point2, workPlane, frmQuickLocate);
            List<SectionDimData> listSecData2 = SectionDimHelper.CollectSectionDims(doc, 
                true, lstVertical1, 
                point1, point2, workPlane, frmQuickLocate);
            List<SectionDimData> listSecData3 = SectionDimHelper.CollectSectionDims(doc,
                true, lstVertical4, 
                point1, point2, workPlane, frmQuickLocate);
            List<SectionDimData> listSecData4 = SectionDimHelper.CollectSectionDims(doc,
                true, lstFloorElems,
                point1, point2, workPlane, frmQuickLocate);
            //移除线上点
            RemoveSecDimDatasOnLine(ref listSecData1);
            // Entries collinear with another element's entry are removed first.
            // GroupParallelSections and LongestSection then keep the largest parallel group of
            // in-plane data.
            List<SectionDimData> lstLongest = SectionDimHelper.LongestSection(SectionDimHelper.GroupParallelSections(listSecData1));
            List<List<SectionDimData>> lstGroups = new List<List<SectionDimData>>();
            List<ElementId> lstIds1 = new List<ElementId>();
            foreach (SectionDimData secData in lstLongest)
            {
                if (!lstIds1.Contains(secData.Element.Id))
                {
                    lstIds1.Add(secData.Element.Id);
                }
            }
            List<ElementId> lstIds2 = new List<ElementId>();
            foreach (SectionDimData secData in listSecData2)
            {
                if (!lstIds2.Contains(secData.Element.Id))
                {
                    lstIds2.Add(secData.Element.Id);
                }
            }
            // Distinct element ids are counted on both sides, so several SectionDimData entries
            // from one element count once. With no element on either side, a message is shown and
            // no dimension is made.
            if (lstIds1.Count < 1 && lstIds2.Count < 1)
            {
                BelbeTec.Show(ResourceStrings.StringLookup.Get(984));
                return Result.Succeeded;
            }
            // The side with more distinct elements wins, and a tie goes to the in-plane group.
            // Structural data is appended only when its first line is parallel, within 0.0001, to
            // the first line of the winning side. End-on structure is tried before floors and
            // framing. The winning side is never empty here, so indexing [0] is valid.
            if (lstIds2.Count > lstIds1.Count)
            {
                if (listSecData3.Count > 0 && listSecData2[0].Line.IsParallel(listSecData3[0].Line.Line, 0.0001))
                {
                    listSecData2.AddRange(listSecData3);
                }
                else if (listSecData4.Count > 0 && listSecData2[0].Line.IsParallel(listSecData4[0].Line.Line, 0.0001))
                {
                    listSecData2.AddRange(listSecData4);
                }
                ObmeMex commonLine = null;
                Line cloneLine = null;
                #region 将相关参考点映射到公共线上
                // Every entry is moved onto the first entry's line. PointPro and PointProNew are
                // projected onto an unbound clone of it. Example: a common line along X through
                // y=0 maps (3,2,0) to (3,0,0). After this all references can sit on one straight
                // dimension.
                for (int i = 0; i < listSecData2.Count; i++)
                {
                    if (commonLine == null)
                    {
                        commonLine = listSecData2[i].Line;
                    }
                    else
                    {
                        listSecData2[i].Line = commonLine;
                    }
                    //克隆
                    if (cloneLine == null)
                    {
                        cloneLine = ((commonLine.Line).Clone()) as Line;
                        cloneLine.MakeUnbound();
                    }
                    //执行映射关系
                    listSecData2[i].PointPro = cloneLine.Project(listSecData2[i].PointPro).XYZPoint;
                    listSecData2[i].PointProNew = cloneLine.Project(listSecData2[i].PointProNew).XYZPoint;
                }
                #endregion
                // Sorting along the common line has to come before SplitSectionsByBoundary, which
                // cuts the ordered list into the groups dimensioned separately.
                listSecData2.Sort(new SectionDimDataSort());
                lstGroups = SectionDimHelper.SplitSectionsByBoundary(listSecData2);
                CreateSectionDimensions(uidoc, lstGroups, point1, point2, frmQuickLocate);
            }
            else
            {
                if (lstLongest.Count > 0 && listSecData3.Count > 0 && lstLongest[0].Line.IsParallel(listSecData3[0].Line.Line, 0.0001))
                {
                    lstLongest.AddRange(listSecData3);
                }
                else if (lstLongest.Count > 0 && listSecData4.Count > 0 && lstLongest[0].Line.IsParallel(listSecData4[0].Line.Line, 0.0001))
                {
                    lstLongest.AddRange(listSecData4);
                }
                ObmeMex commonLine = null;
                Line cloneLine = null;
                #region 将相关参考点映射到公共线上
                for (int i = 0; i < lstLongest.Count; i++)
                {
                    if (commonLine == null)
                    {
                        commonLine = lstLongest[i].Line;
                    }
                    else
                    {
                        lstLongest[i].Line = commonLine;
                    }
                    //克隆
                    if (cloneLine == null)
                    {
                        cloneLine = ((commonLine.Line).Clone()) as Line;
                        cloneLine.MakeUnbound();
                    }
                    //执行映射关系
                    lstLongest[i].PointPro = cloneLine.Project(lstLongest[i].PointPro).XYZPoint;
                    lstLongest[i].PointProNew = cloneLine.Project(lstLongest[i].PointProNew).XYZPoint;
                }
                #endregion
                lstLongest.Sort(new SectionDimDataSort());
                lstGroups = SectionDimHelper.SplitSectionsByBoundary(lstLongest);
                CreateSectionDimensions(uidoc, lstGroups, point1, point2, frmQuickLocate);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// 剖面视图创建标注
        /// </summary>
        /// <param name="uidoc"></param>
        /// <param name="lstGroups"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="frmQuickLocate"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateSectionDimensions(UIDocument uidoc, List<List<SectionDimData>> lstGroups,
           XYZ point1, XYZ point2, FormQuickLocate frmQuickLocate)
        {
            // This runs in its own transaction, separate from Execute's. It makes two passes over
            // the groups: the first fixes the dimension line and the placement, the second
            // collects references and creates the dimensions. A cancelled placement or a missing
            // datum rolls back and simply returns, so Execute's loop carries on with its next
            // round.
            Document doc = uidoc.Document;
            Transaction tran = new Transaction(doc, ResourceStrings.StringLookup.Get(1028));
            tran.Start();
            try
            {
                Autodesk.Revit.DB.Line dimLine = null;
                Autodesk.Revit.DB.Line dimLineNew = null;
                Autodesk.Revit.DB.Dimension dimention = null;
                Autodesk.Revit.DB.DimensionType dimType = null;
                Autodesk.Revit.DB.ReferenceArray referArray = null;

                List<DimDataClass> listData = new List<DimDataClass>();//标注集合
                List<Dimension> dimsTotal = new List<Dimension>();
                bool VercialPipe = false;
                dimType = GetDimensionTypeByName(doc, frmQuickLocate);

                #region 计算标注线
                // The first pass works like Execute: dimLine is built once, from the first usable
                // entry, reaching towards the last entry of the last group. Here the points are
                // first projected onto an unbound clone of the entry's line. Failures of
                // CreateBound are swallowed, and the next entry tries again.
                foreach (List<SectionDimData> secDimDatas in lstGroups)
                {
                    referArray = new ReferenceArray();
                    XYZ datumPoint = null;
                    foreach (SectionDimData secData in secDimDatas)
                    {
                        if (secData.Element is Duct || secData.Element is Pipe || secData.Element is CableTray)
                        {
                            Curve curve = (secData.Element.Location as LocationCurve).Curve;
                            Plane planePrj = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection,
                                doc.ActiveView.Origin);
                            datumPoint = GetProjectPointByPlane(curve.GetEndPoint(0), planePrj);
                            break;
                        }
                    }
                    if (datumPoint == null)
                    {
                        tran.RollBack();
                        return;
                    }

                    foreach (SectionDimData secData in secDimDatas)
                    {
                        VercialPipe = secData.VercialPipe;
                        if (dimLine == null)
                        {
                            Line line = secData.Line.Line.Clone() as Line;
                            if (line.IsBound)
                            {
                                line.MakeUnbound();
                            }
                            XYZ ptTemp = line.Project(secData.PointPro).XYZPoint;
                            XYZ ptTemp1 = line.Project(lstGroups.Last().Last().PointPro).XYZPoint;
                            try
                            {
                                if (ptTemp.IsAlmostEqualTo(ptTemp1))
                                {
                                    Element elem1 = secData.Element;
                                    Element elem2 = lstGroups.Last().Last().Element;
                                    if (elem1 is Duct || elem1 is CableTray || elem1 is Wall || elem1 is Autodesk.Revit.DB.Floor
                                        || elem1.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                                    {
                                        XYZ temp1 = line.Project(secData.PointProNew).XYZPoint;
                                        if (temp1.IsAlmostEqualTo(ptTemp1))
                                        {
                                            continue;
                                        }
                                        dimLine = Line.CreateBound(temp1, ptTemp1);
                                    }
                                    else if (elem2 is Duct || elem2 is CableTray || elem2 is Wall || elem2 is Autodesk.Revit.DB.Floor
                                        || elem2.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                                    {
                                        XYZ temp2 = line.Project(lstGroups.Last().Last().PointProNew).XYZPoint;
                                        if (temp2.IsAlmostEqualTo(ptTemp))
                                        {
                                            continue;
                                        }
                                        dimLine = Line.CreateBound(temp2, ptTemp);
                                    }
                                }
                                else
                                {
                                    dimLine = Line.CreateBound(ptTemp, ptTemp1);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                XYZ maxPoint = new XYZ();
                // The vertical flag tested here is the one left by the last entry of the first
                // pass.
                if (frmQuickLocate.rdoPickBox.Checked == true | VercialPipe == true)
                {
                    DimDataClass data = new DimDataClass();
                    data.m_line = dimLine;
                    data.m_VercialPipe = true;
                    data.m_lineNew = dimLine;
                    List<Line> lstLine = new List<Line>();
                    data.m_lstLine = lstLine;
                    List<DimDataClass> listData1 = new List<DimDataClass>();
                    listData1.Add(data);
                    XYZ midpoint = (dimLine.GetEndPoint(0) + dimLine.GetEndPoint(1)) / 2;
                    XYZ tempPointCur = midpoint;
                    
                    // The picked point is projected onto the view plane before the unbound
                    // dimension line is drawn through it, parallel to dimLine.
                    using (IndependentTagJig Dimjig = new IndependentTagJig(uidoc, listData1))
                    {
                        tempPointCur = Dimjig.PickDimPoint(midpoint, ResourceStrings.StringLookup.Get(1040));
                        if (tempPointCur == null)
                        {
                            tran.RollBack();
                            return;
                        }
                        Plane plane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
                        tempPointCur = GetProjectPointByPlane(tempPointCur, plane);
                        dimLineNew = Line.CreateUnbound(tempPointCur, dimLine.Direction);
                        // maxPoint becomes whichever of view up, down, right and left makes the
                        // largest angle with the direction from the midpoint to the pick. Example:
                        // a pick straight above gives up 0, down π and sideways π/2, so down is
                        // chosen. AddSecReferenceBox only tests parallelism against it, so up and
                        // down act alike.
                        XYZ dDimLineNewP0ToContent = (tempPointCur - midpoint).Normalize();
                        XYZ viewUpDirection = doc.ActiveView.UpDirection;
                        XYZ viewRightDirection = doc.ActiveView.RightDirection;
                        List<XYZ> viewDirectionGroup = new List<XYZ>();
                        viewDirectionGroup.Add(viewUpDirection);
                        viewDirectionGroup.Add(viewUpDirection.Negate());
                        viewDirectionGroup.Add(viewRightDirection);
                        viewDirectionGroup.Add(viewRightDirection.Negate());
                        double dMaxAngle = 0;
                        foreach (XYZ itemUtoV in viewDirectionGroup)
                        {
                            //判断向量数组里面的最大值
                            if (dMaxAngle == 0)
                            {
                                dMaxAngle = dDimLineNewP0ToContent.AngleTo(itemUtoV);
                                maxPoint = itemUtoV;
                            }
                            else
                            {
                                if (dMaxAngle < dDimLineNewP0ToContent.AngleTo(itemUtoV))
                                {
                                    dMaxAngle = dDimLineNewP0ToContent.AngleTo(itemUtoV);
                                    maxPoint = itemUtoV;
                                }
                            }
                        }
                    }
                }
                else
                {
                    dimLineNew = dimLine;
                }
                #endregion 计算标注线

                // The second pass rebuilds the datum for each group and collects its references.
                // Every group is dimensioned along the same dimLineNew.
                foreach (List<SectionDimData> secDimDatas in lstGroups)
                {
                    referArray = new ReferenceArray();
                    List<Line> lstLine = new List<Line>();
                    XYZ datumPoint = null;
                    foreach (SectionDimData secData in secDimDatas)
                    {
                        if (secData.Element is Duct || secData.Element is Pipe || secData.Element is CableTray)
                        {
                            Curve curve = (secData.Element.Location as LocationCurve).Curve;
                            Plane planePrj = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection,
                                doc.ActiveView.Origin);
                            datumPoint = GetProjectPointByPlane(curve.GetEndPoint(0), planePrj);
                            break;
                        }
                    }
                    // A group without any pipe, duct or tray ends the method. The transaction is
                    // rolled back.
                    if (datumPoint == null)
                    {
                        tran.RollBack();
                        return;
                    }

                    foreach (SectionDimData secData in secDimDatas)
                    {
                        VercialPipe = secData.VercialPipe;
                        Plane planePrj = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection,
                            doc.ActiveView.Origin);
                        ObmeMex curtLoca = new ObmeMex(GetProjectPointByPlane(point1, planePrj),
                            GetProjectPointByPlane(point2, planePrj));
                        curtLoca.MakeUnBound();
                        // Shaped ducts and all cable trays use AddSecReference against the pick
                        // line in two-point mode. In box mode they use AddSecReferenceBox, which
                        // tests against maxPoint because box mode has no drawn pick line. Walls,
                        // floors and framing always use the pick line. Everything else, pipes
                        // included, is referenced as a whole element.
                        if (secData.Element is Duct)
                        {
                            if (BradaDor.GetConnectorSharpName(new HYPiping<Duct>(secData.Element as Duct).StartConnector.Connector) == ResourceStrings.StringLookup.Get(1060))
                            {
                                //for Duct
                                if (frmQuickLocate.rdoTwoPoint.Checked == true)
                                {
                                    AddSecReference(ref referArray, secData, VercialPipe,
                                    doc, planePrj, curtLoca, datumPoint);
                                }
                                else
                                {
                                    AddSecReferenceBox(ref referArray, secData, VercialPipe,
                                        doc, planePrj, maxPoint, datumPoint);
                                }
                            }
                            else
                            {
                                Autodesk.Revit.DB.Reference reference = new Reference(secData.Element);
                                referArray.Append(reference);
                            }
                        }
                        else if (secData.Element is CableTray)
                        {
                            //for CableTray
                            if (frmQuickLocate.rdoTwoPoint.Checked == true)
                            {
                                AddSecReference(ref referArray, secData, VercialPipe,
                                    doc, planePrj, curtLoca, datumPoint);
                            }
                            else
                            {
                                AddSecReferenceBox(ref referArray, secData, VercialPipe,
                                    doc, planePrj, maxPoint, datumPoint);
                            }
                        }
                        else if (secData.Element is Wall)
                        {
                            //for Wall
                            AddSecReference(ref referArray, secData, VercialPipe,
                                doc, planePrj, curtLoca, datumPoint);
                        }
                        else if (secData.Element is Autodesk.Revit.DB.Floor)
                        {
                            //for Floor
                            AddSecReference(ref referArray, secData, VercialPipe,
                                doc, planePrj, curtLoca, datumPoint);
                        }
                        else if (secData.Element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                        {
                            AddSecReference(ref referArray, secData, VercialPipe,
                                doc, planePrj, curtLoca, datumPoint);
                        }
                        else
                        {
                            Autodesk.Revit.DB.Reference reference = new Reference(secData.Element);
                            referArray.Append(reference);
                        }
                    }
                    if (!referArray.IsEmpty)
                    {
                        DimDataClass data = new DimDataClass();
                        Line LinCur = dimLineNew;
                        data.m_line = LinCur;
                        data.m_lineNew = LinCur;
                        data.m_lstLine = lstLine;
                        data.m_refArray = referArray;
                        data.m_VercialPipe = VercialPipe;
                        listData.Add(data);
                    }
                }
                if (VercialPipe == false)
                {
                    SetDimValue(listData, doc, dimType, dimention, dimsTotal);
                }
                else
                {
                    SetDimValue(listData, doc, dimType, dimention, dimsTotal);
                }
                doc.Regenerate();
                tran.Commit();
            }
            catch (Exception)
            {
                // Any failure rolls back every section dimension of this call and shows resource
                // message 984. The exception is not passed on to Execute.
                tran.RollBack();
                BelbeTec.Show(ResourceStrings.StringLookup.Get(984));
            }
        }

        /// <summary>
        /// 添加标注数据
        /// </summary>
        /// <param name="refArray"></param>
        /// <param name="sectionDimData"></param>
        /// <param name="VercialPipe"></param>
        /// <param name="doc"></param>
        /// <param name="plane"></param>
        /// <param name="obmemex"></param>
        /// <param name="datumPoint"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddSecReference(ref ReferenceArray refArray,
            SectionDimData sectionDimData, bool VercialPipe,
            Document doc, Plane plane, ObmeMex obmemex, XYZ datumPoint)
        {
            // This mirrors AddReference for section data but never changes the dimension lines.
            // Framing geometry is read as a GeometryInstance, and the first symbol solid with more
            // than one face is used.
            Options options = new Options();
            options.ComputeReferences = true;
            foreach (GeometryObject geoObj in sectionDimData.Element.get_Geometry(options))
            {
                Solid soild = null;

                //针对异形构件添加
                if (sectionDimData.Element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                {
                    foreach (Solid temps in (geoObj as GeometryInstance).SymbolGeometry)
                    {
                        //异形构建的solid
                        if (temps.Faces.Size > 1)
                        {
                            soild = temps;
                            break;
                        }

                    }
                }
                else
                {
                    soild = geoObj as Solid;
                }

                PlanarFace planarFaceTemp = null;
                if (soild != null)
                {
                    foreach (Face face in soild.Faces)
                    {
                        PlanarFace planarFaceOrg = face as PlanarFace;
                        if (planarFaceOrg == null)
                        {
                            continue;
                        }
                        // The passed-in VercialPipe only holds until the first planar face. There
                        // it is recomputed from whether the element's line is parallel to the view
                        // direction, so end-on elements always take the edge-loop branch.
                        if (((sectionDimData.Element.Location as LocationCurve).Curve as Line).Direction.IsParallelTo(doc.ActiveView.ViewDirection))
                        {
                            VercialPipe = true;
                        }
                        else
                        {
                            VercialPipe = false;
                        }
                        if (!VercialPipe)
                        {
                            if (!((sectionDimData.Element.Location as LocationCurve).Curve as Line).Direction.IsParallelTo(planarFaceOrg.FaceNormal))
                            {
                                if (!doc.ActiveView.ViewDirection.IsParallelTo(planarFaceOrg.FaceNormal))
                                {
                                    double normalAngle = doc.ActiveView.ViewDirection.AngleTo(planarFaceOrg.FaceNormal);
                                    double reversedNormalAngle = doc.ActiveView.ViewDirection.AngleTo(planarFaceOrg.FaceNormal * -1);
                                    if (normalAngle > Math.PI / 4.0 && reversedNormalAngle > Math.PI / 4.0)
                                    {
                                        // For walls, floors and framing the held-face rule picks
                                        // the face nearer to datumPoint, and equal distances
                                        // append nothing. Other elements append every face that
                                        // passes the angle tests.
                                        if (sectionDimData.Element is Wall||sectionDimData.Element is Autodesk.Revit.DB.Floor
                                            ||sectionDimData.Element.Category.Id.IntegerValue==(int)BuiltInCategory.OST_StructuralFraming)//墙也是成对的需要特殊测量
                                        {
                                            if (planarFaceTemp == null)
                                            {
                                                planarFaceTemp = planarFaceOrg;
                                            }
                                            else
                                            {
                                                Plane plane1 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceTemp.FaceNormal,
                                                    planarFaceTemp.Origin);
                                                Plane plane2 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceOrg.FaceNormal,
                                                    planarFaceOrg.Origin);
                                                double dDis1 = GetProjectPointByPlane(datumPoint, plane1).DistanceTo(datumPoint);
                                                double dDis2 = GetProjectPointByPlane(datumPoint, plane2).DistanceTo(datumPoint);
                                                if (dDis1 < dDis2)
                                                {
                                                    Reference TempReference = planarFaceTemp.Reference;
                                                    refArray.Append(TempReference);
                                                }
                                                else if (dDis1 > dDis2)
                                                {
                                                    Reference TempReference = planarFaceOrg.Reference;
                                                    refArray.Append(TempReference);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Reference TempReference = face.Reference;
                                            refArray.Append(TempReference);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (((sectionDimData.Element.Location as LocationCurve).Curve as Line).Direction.IsParallelTo(planarFaceOrg.FaceNormal))
                            {
                                //Do nothing
                            }
                            else
                            {
                                foreach (EdgeArray edgeArray in planarFaceOrg.EdgeLoops)
                                {
                                    XYZ startPoint = null;
                                    foreach (Edge edge in edgeArray)
                                    {
                                        Line curEdge = edge.AsCurve() as Line;
                                        XYZ pointBO = GetProjectPointByPlane(curEdge.GetEndPoint(0), plane);
                                        if (startPoint == null)
                                        {
                                            startPoint = pointBO;
                                        }
                                        else
                                        {
                                            if (!startPoint.IsAlmostEqualTo(pointBO))
                                            {
                                                Line newline = Line.CreateBound(startPoint, pointBO);
                                                // A face contributes when a segment of its projected
                                                // edge loop crosses the unbound pick line. The
                                                // breaks leave only the current edge loop.
                                                if (obmemex.IntersectionPoint(newline) != null)
                                                {
                                                    if (sectionDimData.Element is Wall||sectionDimData.Element is Autodesk.Revit.DB.Floor
                                                        || sectionDimData.Element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)//墙也是成对的需要特殊测量
                                                    {
                                                        if (planarFaceTemp == null)
                                                        {
                                                            planarFaceTemp = planarFaceOrg;
                                                            continue;
                                                        }
                                                        Plane plane1 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceTemp.FaceNormal,
                                                                planarFaceTemp.Origin);
                                                        Plane plane2 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceOrg.FaceNormal,
                                                            planarFaceOrg.Origin);
                                                        double dDis1 = GetProjectPointByPlane(datumPoint, plane1).DistanceTo(datumPoint);
                                                        double dDis2 = GetProjectPointByPlane(datumPoint, plane2).DistanceTo(datumPoint);
                                                        if (dDis1 < dDis2)
                                                        {
                                                            Reference TempReference = planarFaceTemp.Reference;
                                                            refArray.Append(TempReference);
                                                            break;
                                                        }
                                                        else if (dDis1 > dDis2)
                                                        {
                                                            Reference TempReference = planarFaceOrg.Reference;
                                                            refArray.Append(TempReference);
                                                            break;
                                                        }
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        Reference TempReference = face.Reference;
                                                        refArray.Append(TempReference);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加标注数据
        /// </summary>
        /// <param name="refArray"></param>
        /// <param name="sectionDimData"></param>
        /// <param name="VercialPipe"></param>
        /// <param name="doc"></param>
        /// <param name="plane"></param>
        /// <param name="tagDirection"></param>
        /// <param name="datumPoint"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddSecReferenceBox(ref ReferenceArray refArray,
            SectionDimData sectionDimData, bool VercialPipe,
            Document doc, Plane plane,
            XYZ tagDirection,
            XYZ datumPoint)
        {
            // This is the box-mode twin of AddSecReference. Instead of crossing the pick line, a
            // projected edge segment must run parallel to tagDirection, the view axis chosen in
            // CreateSectionDimensions.
            Options options = new Options();
            options.ComputeReferences = true;
            foreach (GeometryObject geoObj in sectionDimData.Element.get_Geometry(options))
            {
                Solid soild = null;

                //针对异形构件添加
                if (sectionDimData.Element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                {
                    foreach (Solid temps in (geoObj as GeometryInstance).SymbolGeometry)
                    {
                        //异形构建的solid
                        if (temps.Faces.Size > 1)
                        {
                            soild = temps;
                            break;
                        }

                    }
                }
                else
                {
                    soild = geoObj as Solid;
                }
                PlanarFace planarFaceTemp = null;
                if (soild != null)
                {
                    foreach (Face face in soild.Faces)
                    {
                        PlanarFace planarFaceOrg = face as PlanarFace;
                        // VercialPipe is recomputed for every face from the element's line and the
                        // view direction, replacing the caller's value.
                        if ((((sectionDimData.Element.Location as LocationCurve).Curve as Line).Direction.IsParallelTo(doc.ActiveView.ViewDirection)))
                        {
                            VercialPipe = true;
                        }
                        else
                        {
                            VercialPipe = false;
                        }
                        if (!VercialPipe)
                        {
                            if (!((sectionDimData.Element.Location as LocationCurve).Curve as Line).Direction.IsParallelTo(planarFaceOrg.FaceNormal))
                            {
                                if (!doc.ActiveView.ViewDirection.IsParallelTo(planarFaceOrg.FaceNormal))
                                {
                                    double normalAngle = doc.ActiveView.ViewDirection.AngleTo(planarFaceOrg.FaceNormal);
                                    double reversedNormalAngle = doc.ActiveView.ViewDirection.AngleTo(planarFaceOrg.FaceNormal * -1);
                                    if (normalAngle > Math.PI / 4.0 && reversedNormalAngle > Math.PI / 4.0)
                                    {
                                        if (sectionDimData.Element is Wall || sectionDimData.Element is Autodesk.Revit.DB.Floor 
                                            || sectionDimData.Element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)//墙也是成对的需要特殊测量
                                        {
                                            if (planarFaceTemp == null)
                                            {
                                                planarFaceTemp = planarFaceOrg;
                                            }
                                            else
                                            {
                                                Plane plane1 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceTemp.FaceNormal,
                                                    planarFaceTemp.Origin);
                                                Plane plane2 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceOrg.FaceNormal,
                                                    planarFaceOrg.Origin);
                                                double dDis1 = GetProjectPointByPlane(datumPoint, plane1).DistanceTo(datumPoint);
                                                double dDis2 = GetProjectPointByPlane(datumPoint, plane2).DistanceTo(datumPoint);
                                                if (dDis1 < dDis2)
                                                {
                                                    Reference TempReference = planarFaceTemp.Reference;
                                                    refArray.Append(TempReference);
                                                }
                                                else if (dDis1 > dDis2)
                                                {
                                                    Reference TempReference = planarFaceOrg.Reference;
                                                    refArray.Append(TempReference);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Reference TempReference = face.Reference;
                                            refArray.Append(TempReference);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (((sectionDimData.Element.Location as LocationCurve).Curve as Line).Direction.IsParallelTo(planarFaceOrg.FaceNormal))
                            {
                                //Do nothing
                            }
                            else
                            {
                                foreach (EdgeArray edgeArray in planarFaceOrg.EdgeLoops)
                                {
                                    XYZ startPoint = null;
                                    foreach (Edge edge in edgeArray)
                                    {
                                        Line curEdge = edge.AsCurve() as Line;
                                        XYZ pointBO = GetProjectPointByPlane(curEdge.GetEndPoint(0), plane);
                                        if (startPoint == null)
                                        {
                                            startPoint = pointBO;
                                        }
                                        else
                                        {
                                            if (!startPoint.IsAlmostEqualTo(pointBO))
                                            {
                                                Line newline = Line.CreateBound(startPoint, pointBO);
                                                // IsParallelTo accepts both senses, so an edge
                                                // running up or down matches whichever of the two
                                                // was chosen as tagDirection.
                                                if (tagDirection.IsParallelTo(newline.Direction))
                                                {
                                                    if (sectionDimData.Element is Wall || sectionDimData.Element is Autodesk.Revit.DB.Floor
                                                        || sectionDimData.Element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)//墙也是成对的需要特殊测量
                                                    {
                                                        if (planarFaceTemp == null)
                                                        {
                                                            planarFaceTemp = planarFaceOrg;
                                                            continue;
                                                        }
                                                        Plane plane1 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceTemp.FaceNormal,
                                                                planarFaceTemp.Origin);
                                                        Plane plane2 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(planarFaceOrg.FaceNormal,
                                                            planarFaceOrg.Origin);
                                                        double dDis1 = GetProjectPointByPlane(datumPoint, plane1).DistanceTo(datumPoint);
                                                        double dDis2 = GetProjectPointByPlane(datumPoint, plane2).DistanceTo(datumPoint);
                                                        if (dDis1 < dDis2)
                                                        {
                                                            Reference TempReference = planarFaceTemp.Reference;
                                                            refArray.Append(TempReference);
                                                            break;
                                                        }
                                                        else if (dDis1 > dDis2)
                                                        {
                                                            Reference TempReference = planarFaceOrg.Reference;
                                                            refArray.Append(TempReference);
                                                            break;
                                                        }
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        Reference TempReference = face.Reference;
                                                        refArray.Append(TempReference);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 判断两个点投影到线上的距离是否小于1
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="link2DLine"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsMaxDistanceLessThan1(XYZ point1, XYZ point2, Line link2DLine)
        {
            // Both points are projected onto the line, and true is returned when they land less
            // than 1 mm apart after Common.FeetToMM. Any exception, such as from a null line,
            // yields false.
            try
            {
                point1 = link2DLine.Project(point1).XYZPoint;
                point2 = link2DLine.Project(point2).XYZPoint;
                if (Geometry.LessThan(Common.FeetToMM(point1.DistanceTo(point2)), 1))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        #region 标注方法
        /// <summary>
        /// 根据曲线标注数据类集合设置标注数据
        /// </summary>
        /// <param name="listData"></param>
        /// <param name="doc"></param>
        /// <param name="dimType"></param>
        /// <param name="dimention"></param>        
        /// <param name="dimsTotal"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDimValue(List<DimDataClass> listData, Document doc, DimensionType dimType, Autodesk.Revit.DB.Dimension dimention, List<Dimension> dimsTotal)
        {
            // One dimension is created per DimDataClass in the active view, from its m_lineNew and
            // m_refArray. The first failing NewDimension shows its message and returns, and the
            // dimensions made before it stay in the caller's transaction. dimention is only a
            // local copy, so the caller sees the results through dimsTotal.
            foreach (DimDataClass data in listData)
            {
                Line LinCur = data.m_lineNew;
                ReferenceArray referArray = data.m_refArray;
                try
                {
                    dimention = doc.Create.NewDimension(doc.ActiveView, LinCur, referArray, dimType);
                }
                catch (Exception e)
                {
                    BelbeTec.Show(e.Message);
                    return;
                }
                // The type actually used by the new dimension is read back. Its
                // DimTextBackgroundParam is set to 1 if it was 0, and ResetDimTextPos then puts
                // the text back at its default position.
                dimType = dimention.DimensionType;
                if (dimType.GetParameter(DimTextBackgroundParam).AsInteger() == 0)
                {
                    dimType.GetParameter(DimTextBackgroundParam).Set(1);
                }
                dimention.ResetDimTextPos();
                dimsTotal.Add(dimention);
            }
        }
        #endregion

        /// <summary>
        /// 将曲线投影到平面
        /// </summary>
        /// <param name="cv"></param>
        /// <param name="planePrj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Curve CalcProjCurveOnPlane(Curve cv, Plane planePrj)
        {
            // The whole curve is moved by the vector that brings its start point onto the plane,
            // and is not flattened point by point. Example: the line (0,0,5)–(10,0,8) with the
            // plane z=0 moves by (0,0,−5) and becomes (0,0,0)–(10,0,3).
            XYZ startPoint = cv.GetEndPoint(0);
            XYZ vMove = ProjectPointOnPlane(startPoint, planePrj) - startPoint;
            return cv.CreateTransformed(Transform.CreateTranslation(vMove));
        }

        /// <summary>
        /// Uses the same reflection-midpoint projection as GetProjectPointByPlane.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ ProjectPointOnPlane(XYZ point, Plane plane)
        {
            return (Transform.CreateReflection(plane).OfPoint(point) + point) * 0.5;
        }

        /// <summary>
        /// 当前视图是否为剖面、详图或立面视图
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsEmitDoc(Document doc)
        {
            // Returns true only when the active view type is Section, Detail or Elevation. Execute
            // and GetElemData use it to choose the section path over plan flattening.
            bool bResult = false;
            List<ViewType> lstViewType = new List<ViewType>();
            lstViewType.Add(ViewType.Section);
            lstViewType.Add(ViewType.Detail);
            lstViewType.Add(ViewType.Elevation);
            foreach (ViewType viewType in lstViewType)
            {
                if (doc.ActiveView.ViewType == viewType)
                {
                    bResult = true;
                    break;
                }
            }
            return bResult;
        }

        /// <summary>
        /// 移除共线的剖面标注数据
        /// </summary>
        /// <param name="lstData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveSecDimDatasOnLine(ref List<SectionDimData> lstData)
        {
            // Null or empty input returns unchanged. Entries without a LocationLine are dropped.
            // For each kept entry, later entries of other elements lying on its line are removed,
            // so the first of each collinear set survives. Later entries of the same element are
            // never compared, and they are kept when the loop reaches them. Example: A, B
            // collinear with A from another element, and C from A's element give A, C.
            if (lstData == null || lstData.Count < 1)
            {
                return;
            }
            List<SectionDimData> lstResult = new List<SectionDimData>();
            for (int i = 0; i < lstData.Count; i++)
            {
                ObmeMex line1 = lstData[i].LocationLine;
                if (line1 == null)
                {
                    lstData.RemoveAt(i);
                    i--;
                }
                else
                {
                    lstResult.Add(lstData[i]);
                    for (int j = i + 1; j < lstData.Count; j++)
                    {
                        if (lstData[i].Element.Id != lstData[j].Element.Id)
                        {
                            ObmeMex line2 = lstData[j].LocationLine;
                            if (line2 == null)
                            {
                                lstData.RemoveAt(j);
                                j--;
                            }
                            else if (line1.IsLineOnLine(line2.Line))
                            {
                                lstData.RemoveAt(j);
                                j--;
                            }
                        }
                    }
                }
            }
            lstData = lstResult;
        }

        /// <summary>
        /// 移除共线的构件
        /// </summary>
        /// <param name="lstElems"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveElemsOnLine(ref List<Element> lstElems)
        {
            // Works like RemoveSecDimDatasOnLine but on elements, comparing every pair regardless
            // of id. Elements without a LocationCurve are dropped along the way.
            if (lstElems == null || lstElems.Count < 1)
            {
                return;
            }
            List<Element> lstResult = new List<Element>();
            for (int i = 0; i < lstElems.Count; i++)
            {
                ObmeMex line1 = GetElemLocationLine(lstElems[i]);
                if (line1 == null)
                {
                    lstElems.RemoveAt(i);
                    i--;
                }
                else
                {
                    lstResult.Add(lstElems[i]);
                    for (int j = i + 1; j < lstElems.Count; j++)
                    {
                        ObmeMex line2 = GetElemLocationLine(lstElems[j]);
                        if (line2 == null)
                        {
                            lstElems.RemoveAt(j);
                            j--;
                        }
                        else if (line1.IsLineOnLine(line2.Line))
                        {
                            lstElems.RemoveAt(j);
                            j--;
                        }
                    }
                }
            }
            lstElems = lstResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ObmeMex GetElemLocationLine(Element elem)
        {
            // Returns null when the element has no LocationCurve. Otherwise the line runs between
            // the curve's two end points as read by RevitDocumentExtension.GetHYEndPoint.
            LocationCurve locationCurve = elem.Location as LocationCurve;
            if (locationCurve == null)
            {
                return null;
            }
            return new ObmeMex(RevitDocumentExtension.GetHYEndPoint(locationCurve.Curve, 0), RevitDocumentExtension.GetHYEndPoint(locationCurve.Curve, 1));
        }

        /// <summary>
        /// 获取本文档及链接文档中指定类别的构件
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="buildInCategory"></param>
        /// <returns></returns>
        /// <summary>
        /// The pipes, ducts and cable trays (operateElems), or else the walls, floors, grids and
        /// structural framing, of this document and its links.
        /// </summary>
        public List<Element> GetElemsOfComprhsivPipeline(Document doc, bool operateElems)
        {
            // Elements are collected category by category in the order listed, so the result keeps
            // that order: host elements first, then link elements, for each category in turn.
            BuiltInCategory[] categories = operateElems
                ? new[] { BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_CableTray }
                : new[] { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors, BuiltInCategory.OST_Grids, BuiltInCategory.OST_StructuralFraming };
            List<Element> lstResult = new List<Element>();
            foreach (BuiltInCategory category in categories)
            {
                lstResult.AddRange(GetElemsOfComprhsivPipeline(doc, category));
            }
            return lstResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Element> GetElemsOfComprhsivPipeline(Document doc, BuiltInCategory buildInCategory)
        {
            // Only link instances in the active view are considered, but host elements are
            // collected from the whole document without a view filter. Links whose document is not
            // loaded (GetLinkDocument returns null) are skipped.
            List<Element> lstResult = new List<Element>();
            List<Element> lstLinks = new FilteredElementCollector(doc, doc.ActiveView.Id)
                .OfCategory(BuiltInCategory.OST_RvtLinks)
                .WhereElementIsNotElementType()
                .ToElements()
                .ToList();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            List<Element> lstElems = collector.OfCategory(buildInCategory).WhereElementIsNotElementType().ToElements().ToList();
            lstResult.AddRange(lstElems);
            if (lstLinks.Count > 0)
            {
                List<Element> lstLinkElems = new List<Element>();
                foreach (Element link in lstLinks)
                {
                    lstLinkElems.Clear();
                    Document linkDoc = (link as RevitLinkInstance).GetLinkDocument();
                    if (linkDoc == null)
                    {
                        continue;
                    }
                    FilteredElementCollector linkCollector = new FilteredElementCollector(linkDoc);
                    lstLinkElems = linkCollector.OfCategory(buildInCategory).WhereElementIsNotElementType().ToElements().ToList();
                    lstResult.AddRange(lstLinkElems);
                }
            }
            return lstResult;
        }

        /// <summary>
        /// 移出与视图方向平行的构件
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="lstElemId1"></param>
        /// <returns>被移出的构件</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Element> RemoveElemsParallelToView(Document doc, ref List<Element> lstElemId1)
        {
            // Elements that IsParallelOnXY reports as running along the view direction are moved
            // out of the ref list into the returned list. Decrementing i after RemoveAt keeps the
            // next element from being skipped.
            List<Element> retList = new List<Element>();
            for (int i = 0; i < lstElemId1.Count; i++)
            {
                Element item = lstElemId1[i];
                if (IsParallelOnXY(doc, item))
                {
                    retList.Add(item);
                    lstElemId1.RemoveAt(i);
                    i--;
                }
            }
            return retList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsParallelOnXY(Document doc, Element item)
        {
            // The direction runs from end 1 to end 0 of the grid's line or of the location curve.
            // It counts as parallel when its angle to the view direction is within 0.1 rad (about
            // 5.7°) of 0 or of π. Grids with curved geometry, and any exception such as a missing
            // LocationCurve, give false.
            try
            {
                XYZ dir = XYZ.BasisX;
                Grid grid = item as Grid;
                if (grid != null)
                {
                    Line lineLocationCur = grid.Curve as Line;
                    if (lineLocationCur == null)
                    {
                        return false;
                    }

                    dir = lineLocationCur.GetEndPoint(0) - lineLocationCur.GetEndPoint(1);
                }
                else
                {
                    dir = ((item.Location as LocationCurve).Curve.GetEndPoint(0)
                    - (item.Location as LocationCurve).Curve.GetEndPoint(1));
                }
                if (Math.Abs(dir.Normalize().AngleTo(doc.ActiveView.ViewDirection)) <= 0.1
                || Math.Abs(dir.Normalize().AngleTo(doc.ActiveView.ViewDirection) - Math.PI) <= 0.1)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private SketchPlane CreatHYSketchPlane(Document doc)
        {
            // This opens its own transaction, so it must run while no other transaction is open.
            // The new sketch plane uses the view direction as its normal through the view origin
            // and is assigned to the active view before commit.
            Transaction trans = new Transaction(doc, ResourceStrings.StringLookup.Get(636));
            trans.Start();
            Plane plane = UnifiedModified.CreatePlane(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
            SketchPlane sketchPlane1 = doc.CreatHYSketchPlane(plane);
            doc.ActiveView.SketchPlane = sketchPlane1;
            trans.Commit();
            return sketchPlane1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ViewType> GetCheckViewTypes()
        {
            // These are the view kinds passed to BradaDor.ViewCheck at the start of Execute.
            return new List<ViewType>()
            {
                ViewType.FloorPlan,
                ViewType.CeilingPlan,
                ViewType.Elevation,
                ViewType.Section,
                ViewType.EngineeringPlan
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveGroupLabels(Dictionary<Element,IList<int>> lstGroupsData)
        {
            // Null or empty input does nothing. For each element, the key is built from the
            // element id and its formatted curve midpoint through a resource format string, and
            // the value joins its group numbers with a resource separator. One single-entry map
            // per element is saved through SectionDimHelper.SaveLabelMap.
            if (lstGroupsData == null || lstGroupsData.Count <= 0)
            {
                return;
            }
            Curve curve = null;
            string level1 = string.Empty;
            string level2 = string.Empty;
            string level3 = string.Empty;
            IList<int> lstGroup = null;
            foreach (Element item in lstGroupsData.Keys)
            {
                IDictionary<string,string> shemaData = new Dictionary<string, string>();
                if (item is Grid)
                {
                    curve = (item as Grid).Curve;
                }
                else
                {
                    curve = (item.Location as LocationCurve).Curve;
                }
                XYZ middlePoint = (curve.GetEndPoint(0) + curve.GetEndPoint(1)) * 0.5;
                lstGroup = lstGroupsData[item];
                level3 = string.Join(ResourceStrings.StringLookup.Get(1116), lstGroup);
                level1 = SectionDimHelper.FormatPoint(middlePoint);
                level2 = string.Format(ResourceStrings.StringLookup.Get(1122), item.Id.IntegerValue.ToString(), level1);
                shemaData.Add(level2, level3);
                SectionDimHelper.SaveLabelMap(item, shemaData, true);
            }
        }

        /// <summary>
        /// 按名称查找标注类型，找不到则从模板复制
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="strFont"></param>
        /// <param name="strPrecision"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DimensionType GetDimensionTypeByFont(Document doc, string strFont, string strPrecision)
        {
            // The first DimensionType whose name equals strFont is returned. Only when none exists
            // is a copy made through CopyTypeFromTemplate, which needs an open transaction and may
            // return null.
            DimensionType dimType = null;
            FilteredElementCollector FilEleCollc = new FilteredElementCollector(doc);
            foreach (Element ele in FilEleCollc.OfClass(typeof(DimensionType)).ToElements())
            {
                if (ele.Name == strFont)
                {
                    dimType = ele as DimensionType;
                    break;
                }
            }
            if (dimType == null)
            {
                dimType = CopyTypeFromTemplate(doc, typeof(DimensionType), strFont, strPrecision) as DimensionType;//复制一份数据
            }
            return dimType;
        }

        /// <summary>
        /// 从模板文件中复制类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="targetType"></param>
        /// <param name="strLabel"></param>
        /// <param name="strMark"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Element CopyTypeFromTemplate(Document doc, Type targetType, string strLabel, string strMark)
        {
            // The template path is built from Product.FamilyLocation, the document's Revit version
            // number and two resource names. A missing file returns null before anything is
            // opened. The template is opened as a separate document, searched for an element of
            // targetType named strLabel, and, when strMark is not blank, for an ElementType named
            // strMark.
            Element elementType = null;
            string filepath = "";
            string strVersion = RevitVersion.GetVersionNumber(doc);
            filepath = System.IO.Path.Combine(Product.FamilyLocation, strVersion, ResourceStrings.StringLookup.Get(1140), ResourceStrings.StringLookup.Get(1160));
            Document TmpltDcmt1 = null;
            if (!System.IO.File.Exists(filepath))
            {
                return null;
            }
            TmpltDcmt1 = doc.Application.OpenDocumentFile(filepath);
            Element eleLabs = null;
            FilteredElementCollector FilEleCollc = new FilteredElementCollector(TmpltDcmt1);
            foreach (Element item in FilEleCollc.OfClass(targetType).ToElements())
            {
                if (item.Name == strLabel)
                {
                    eleLabs = item;
                    break;
                }
            }
            Element eleMark = null;
            if (strMark.Trim() != "")
            {
                FilteredElementCollector FilEleCollc1 = new FilteredElementCollector(TmpltDcmt1);
                foreach (Element item in FilEleCollc1.OfClass(typeof(ElementType)).ToElements())
                {
                    if (item.Name == strMark)
                    {
                        eleMark = item;
                        break;
                    }
                }
            }
            if (eleLabs == null && eleMark == null)
            {
                return null;
            }
            //复制一份数据
            if (eleMark != null)
            {
                List<ElementId> ids = new List<ElementId>();
                ids.Add(eleLabs.Id);
                List<ElementId> idMarks = new List<ElementId>();
                idMarks.Add(eleMark.Id);
                // Copying runs in a SubTransaction, so the caller must already have a transaction
                // open. The element of the first copied id is returned. When the copy throws, the
                // sub-transaction is rolled back and null is returned.
                SubTransaction subCreTmp = new SubTransaction(doc);
                subCreTmp.Start();
                try
                {
                    ICollection<ElementId> destMarkIds = ElementTransformUtils.CopyElements(
                        TmpltDcmt1, ids, doc, Autodesk.Revit.DB.Transform.Identity, new CopyPasteOptions());
                    ICollection<ElementId> destMarkIdsTemp = ElementTransformUtils.CopyElements(
                        TmpltDcmt1, idMarks, doc, Autodesk.Revit.DB.Transform.Identity, new CopyPasteOptions());
                    subCreTmp.Commit();
                    if (destMarkIds.Count > 0)
                    {
                        elementType = doc.GetElement(destMarkIds.ElementAt<ElementId>(0));
                    }
                }
                catch
                {
                    subCreTmp.RollBack();
                }
            }
            else
            {
                List<ElementId> ids = new List<ElementId>();
                ids.Add(eleLabs.Id);
                SubTransaction subCreTmp = new SubTransaction(doc);
                subCreTmp.Start();
                try
                {
                    ICollection<ElementId> destMarkIds = ElementTransformUtils.CopyElements(
                        TmpltDcmt1, ids, doc, Autodesk.Revit.DB.Transform.Identity, new CopyPasteOptions());//在新文件复制数据
                    subCreTmp.Commit();
                    if (destMarkIds.Count > 0)
                    {
                        elementType = doc.GetElement(destMarkIds.ElementAt<ElementId>(0));
                    }
                }
                catch
                {
                    subCreTmp.RollBack();
                }
            }
            //关闭模板文件
            TmpltDcmt1.Close();
            return elementType;
        }

    }
}
