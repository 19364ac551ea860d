/*
 * Builds offset detours that carry straight MEP runs (pipes, ducts, conduits, cable trays) past
 * obstacle elements inside a Revit transaction, either as a preview or committed. The constructor
 * stores the runs to change and the obstacles. For each run, MakePreviewModel derives a working
 * frame from the run and first-obstacle directions, then measures the obstacle's extent along the
 * run with GetMaxMinWidthPoint and across it with GetMaxMinHeightPoint. It sizes the offsets from
 * form settings, element sizes and insulation, and hands two points on the run to a type-specific
 * offset builder. GetProjectXYZ and GetProjectCurve supply the plane projections those steps use,
 * and static helpers classify directions, slopes and sizes. The caller owns the transaction: a
 * call rolls back one left started by an earlier preview before starting again, and commits only
 * when asked.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using WelviVio;
using WelviVio.Controls;
using WelviVio.Revit;
using ZalreNor.Math;
using VelbeNex.XYZUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelviVio.HVAC.PreviewCreateModel
{
    /// <summary>
    /// Holds the runs to change (as elements and as ids), the obstacles and the owning document,
    /// all set at construction. m_linkMatrix is public and is handed to each ElementBoundingBoxUtil
    /// built by the width and height methods, so set it before calling them or MakePreviewModel.
    /// </summary>
    public class AutoRoungBeamManager
    {
        //总变换矩阵.
        public Transform m_linkMatrix;

        /// <summary>
        /// 当前文档.
        /// </summary>
        private Document doc;

        /// <summary>
        /// 管道列表.
        /// </summary>
        private List<Element> LstChgElem;

        /// <summary>
        /// 需要处理元素的元素ID.
        /// </summary>
        private List<ElementId> LstChgElementId;

        /// <summary>
        /// 需要避让措施的元素列表.
        /// </summary>
        private List<Element> LstNeedAvoid;

        /// <summary>
        /// lstChgElem must hold at least one element, because the document is read from its first
        /// item. Both lists are stored by reference, so later changes made by the caller show
        /// through here. The ids are copied once, and MakePreviewModel works from them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AutoRoungBeamManager(List<Element> lstChgElem, List<Element> lstNeedAvoid)
        {
            LstChgElem = new List<Element>();
            LstChgElementId = new List<ElementId>();
            LstNeedAvoid = new List<Element>();

            #region 赋值
            LstChgElem = lstChgElem;

            // Every stored id is later resolved against this one document through doc.GetElement.
            doc = LstChgElem.First().Document;
            foreach (Element item in lstChgElem)
            {
                // Ids are kept alongside the elements so that MakePreviewModel reads each run from
                // the document by id on every pass.
                LstChgElementId.Add(item.Id);
            }

            LstNeedAvoid = lstNeedAvoid;
            #endregion
        }
        /// <summary>
        /// 获取所有管道的最大最小的交点.
        /// </summary>
        /// <param name="ptMin"></param>
        /// <param name="ptMax"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetMaxMinPoint(out XYZ ptMin, out XYZ ptMax)
        {
            // Collects the points where each straight run meets an obstacle edge, then keeps the
            // two farthest apart. For each run and obstacle, a plane is built that contains the
            // run line. Its normal is the run direction crossed with the obstacle normal: vertical
            // for point-based obstacles, the axis for line-based ones. Each obstacle edge is moved
            // onto that plane and intersected with the bound run line, and only single-point hits
            // count.
            ptMax = null;
            ptMin = null;
            List<XYZ> lstPoint = new List<XYZ>();
            foreach (var element in LstChgElem)
            {
                // Elements in the run list that are not MEP curves contribute no points.
                if (element is MEPCurve)
                {
                    Line lineScourse = (element.Location as LocationCurve).Curve as Line;
                    XYZ dir = lineScourse.Direction;
                    foreach (Element eleObl in LstNeedAvoid)
                    {
                        XYZ ptNormal = null;
                        if (eleObl.Location is LocationPoint)
                        {
                            ptNormal = XYZ.BasisZ;
                        }
                        else if (eleObl.Location is LocationCurve)
                        {
                            ptNormal = ((eleObl.Location as LocationCurve).Curve as Line).Direction;
                        }
                        // Crossing the run direction with the obstacle axis gives a normal
                        // perpendicular to both. The plane through the run origin therefore holds
                        // the run line and runs parallel to the obstacle axis.
                        Plane plane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(dir.CrossProduct(ptNormal), lineScourse.Origin);
                        Element eleAvoid = eleObl;
                        Autodesk.Revit.DB.Options op = new Options();
                        op.IncludeNonVisibleObjects = true;
                        // Non-visible geometry is included when the obstacle's edges are gathered.
                        List<Autodesk.Revit.DB.Curve> lstCurveObl = GeometryObjectHelper.GetElemAllEdge(eleAvoid, op);
                        foreach (var curveTemp in lstCurveObl)
                        {
                            //【第二步】: 将该边投影到平面上去.
                            var curveTempPorject = GetProjectCurve(curveTemp, plane);
                          
                            //【第三步】: 替换后交点
                            IntersectionResultArray resultArray = null;
                            lineScourse.Intersect(curveTempPorject, out resultArray);
                            // Only results with exactly one intersection are kept; a null result
                            // or several hits add nothing.
                            if (resultArray != null && resultArray.Size == 1)
                            {
                                lstPoint.Add(resultArray[0].XYZPoint);
                            }
                        }
                    }
                }
            }

            // Reduces the hits to the pair farthest apart; First/Last follow discovery order, not
            // size. With hits (0,0,0), (3,0,0) and (0,4,0), the pair at distance 5 wins, so ptMax
            // becomes (3,0,0) and ptMin becomes (0,4,0). Fewer than two distinct points give an
            // empty list.
            List<XYZ> lstPointReal = GetMaxMinXYZByList(lstPoint);

            ptMax = lstPointReal.First();
            ptMin = lstPointReal.Last();
        }

        /// <summary>
        /// 计算碰撞点(宽度).
        /// </summary>
        /// <param name="eleChg"></param>
        /// <param name="ptWMin"></param>
        /// <param name="ptWMax"></param>
        /// <param name="transNormal"></param>
        /// <param name="projNormal"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetMaxMinWidthPoint(Element eleChg, out XYZ ptWMin, out XYZ ptWMax, XYZ transNormal, XYZ projNormal)
        {
            // Finds where the obstacle's extent across the run begins and ends on the run axis.
            // The box from GetTransMaxBox is flattened twice: first onto a plane normal to
            // projNormal, then onto one normal to transNormal, both through the box minimum. Lines
            // through the flattened corners along projNormal are intersected with the run
            // flattened onto the transNormal plane. Each hit is then projected back onto the
            // unbounded original run, and outputs stay null where no point is found.
            ptWMax = null;
            ptWMin = null;

            ElementBoundingBoxUtil elementBoundingBoxLink = new ElementBoundingBoxUtil(eleChg, eleChg.Document.ActiveView);
            elementBoundingBoxLink.m_linkMatrix = this.m_linkMatrix;

            //采用基于本身的元素的包围盒.
            BoundingBoxXYZ box = elementBoundingBoxLink.GetTransMaxBox(LstNeedAvoid, transNormal);
            // Both planes pass through the box minimum, so that corner stays fixed and the maximum
            // is brought into the same reference planes.
            XYZ ptRefe = box.Min;
            Plane planeProjected = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(projNormal, ptRefe);
            var ptMin = GetProjectXYZ(box.Min,planeProjected);
            var ptMax = GetProjectXYZ(box.Max, planeProjected);


            Plane planeTran = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(transNormal, ptRefe);
            ptMin = GetProjectXYZ(ptMin, planeTran);
            ptMax = GetProjectXYZ(ptMax, planeTran);

            Autodesk.Revit.DB.Curve curveElem = (eleChg.Location as LocationCurve).Curve;
            GetCurveElementDirection(eleChg, null);
            //投影点生成的线
            Line lineMin = Line.CreateUnbound(ptMin, projNormal);
            Line lineMax = Line.CreateUnbound(ptMax, projNormal);
            //本身线投影到基准面上
            Curve curveProject = GetProjectCurve(curveElem, planeTran);
            // An unbounded copy lets Project return a foot point even when it falls beyond the
            // run's ends.
            Curve curveEleUnBound = curveElem.Clone();
            curveEleUnBound.MakeUnbound();
            IntersectionResultArray result = null;
            lineMin.Intersect(curveProject, out result);
            // A null result means the corner line missed the flattened run. The fallback builds a
            // segment along projNormal around each corner and asks BradaDor.GetDLineP for a point
            // relative to each segment in turn. A side is accepted only when its two answers lie
            // within 1 mm (1/304.8 ft) of each other.
            if (result == null)
            {
                double dBoxDis = ptMin.DistanceTo(ptMax);
                // The half-length equals the corner-to-corner distance, so corners 2 ft apart give
                // a 4 ft segment centred on each corner.
                XYZ offSetMin = projNormal.Multiply(dBoxDis);
                XYZ minMin = BradaDor.GetDLineP(ptMin - offSetMin, ptMin + offSetMin, curveProject.GetEndPoint(0), curveProject.GetEndPoint(1));
                XYZ minMeP = BradaDor.GetDLineP(curveProject.GetEndPoint(0), curveProject.GetEndPoint(1), ptMin - offSetMin, ptMin + offSetMin);
                if (minMin.DistanceTo(minMeP) < 1 / 304.8)
                {
                    ptWMin = curveEleUnBound.Project(minMeP).XYZPoint;
                }
                XYZ maxMin = BradaDor.GetDLineP(ptMax - offSetMin, ptMax + offSetMin, curveProject.GetEndPoint(0), curveProject.GetEndPoint(1));
                XYZ maxMeP = BradaDor.GetDLineP(curveProject.GetEndPoint(0), curveProject.GetEndPoint(1), ptMax - offSetMin, ptMax + offSetMin);
                if (maxMin.DistanceTo(maxMeP) < 1 / 304.8)
                {
                    ptWMax = curveEleUnBound.Project(maxMeP).XYZPoint;
                }
                // This path always returns here, so the line-intersection steps below are not run
                // even for ptWMax.
                return;
            }
            // A result with more than one entry leaves ptWMin null.
            if (result != null && result.Size == 1)
            {
                var ptTrans1 = result[0].XYZPoint;
                ptWMin = curveEleUnBound.Project(ptTrans1).XYZPoint;
            }

            result = null;
            // ptWMax is found independently in the same way, so one side can be found while the
            // other stays null.
            lineMax.Intersect(curveProject, out result);
            if (result != null && result.Size == 1)
            {
                var ptTrans1 = result[0].XYZPoint;
                ptWMax = curveEleUnBound.Project(ptTrans1).XYZPoint;
            }
        }

        /// <summary>
        /// 计算碰撞点(高度).
        /// </summary>
        /// <param name="eleChg"></param>
        /// <param name="ptHMin"></param>
        /// <param name="ptHMax"></param>
        /// <param name="ptInter"></param>
        /// <param name="transNormal"></param>
        /// <param name="projNormal"></param>
        /// <param name="heightNormal"></param>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetMaxMinHeightPoint(Element eleChg, out XYZ ptHMin, out XYZ ptHMax, out XYZ ptInter, XYZ transNormal, XYZ projNormal, XYZ heightNormal)
        {
            // Returns the obstacle's span measured along heightNormal and where the run sits on
            // that span. The box corners are flattened onto a plane normal to projNormal through
            // the box minimum. Both are then dropped onto an unbounded line along heightNormal
            // through their midpoint. ptHMin and ptHMax are the feet of the corners, and ptInter
            // is the foot of the run's start point. transNormal only shapes the box here; no
            // second projection is applied.
            ptHMax = null;
            ptHMin = null;

            Element eleChgTemp = eleChg;
            Autodesk.Revit.DB.View actView = eleChgTemp.Document.ActiveView;
            //碰撞检测构件时，选取基准面时，是当前面与要碰撞的构件的最大的宽度，而不是根据当前面朝向.
            ElementBoundingBoxUtil elementBoundingBoxLink = new ElementBoundingBoxUtil(eleChgTemp, actView);
            elementBoundingBoxLink.m_linkMatrix = this.m_linkMatrix;
            //采用基于本身的元素的包围盒.
            BoundingBoxXYZ box = elementBoundingBoxLink.GetTransMaxBox(LstNeedAvoid, transNormal);
            XYZ ptRefe = box.Min;
            Plane planeProjected = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(projNormal, ptRefe);

            var ptMin = GetProjectXYZ(box.Min, planeProjected);
            var ptMax = GetProjectXYZ(box.Max, planeProjected);

            //投影点生成的线
            Curve curveCheckProj = null;


            // Projection onto a line keeps midpoints, and the line passes through the corner
            // midpoint, so ptHMin and ptHMax lie symmetrically about ptMid.
            XYZ ptMid = XYZUtilityMethod.CalculatMidPoint(ptMin,ptMax);
            curveCheckProj = Line.CreateUnbound(ptMid, heightNormal);

            ptHMin = curveCheckProj.Project(ptMin).XYZPoint;
            ptHMax = curveCheckProj.Project(ptMax).XYZPoint;
            Curve curveElem = (eleChg.Location as LocationCurve).Curve;
            // The run's start point represents the run on the height line; MakePreviewModel
            // receives it as ptNormal.
            ptInter = curveCheckProj.Project(curveElem.GetEndPoint(0)).XYZPoint;
        }

        /// <summary>
        /// 真正生成逻辑.
        /// </summary>
        /// <returns>处理是否成功的结果.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool MakePreviewModel(FormAutoRoungBeam newForm,bool bInter,Transaction trans,ExternalCommandData commandData,bool bIsCommit = false)
        {
            // Rolling back a transaction left open by an earlier preview lets each call rebuild
            // the detours from the unmodified model. On any false return, the transaction is left
            // started and uncommitted for the caller to handle.
            if (trans.GetStatus() == TransactionStatus.Started)
            {
                trans.RollBack();
            }
            trans.Start();
            Element ele = LstChgElem.First();
            // Form values are millimetres converted to feet, Revit's internal length unit. The
            // horizontal input is a full width, so it is halved.
            double dVerOffSet = UnitUtility.MMToFeet(newForm.offSet);
            double dAngle = newForm.angle;
            double dHoriOffSet = UnitUtility.MMToFeet(newForm.width) / 2;

            // Outside the total-space style, the opposite-side clearances replace these values,
            // and the vertical one is negated when bIsUp is false.
            if (!newForm.IsTotalSpaceStyle())
            {
                dVerOffSet = UnitUtility.MMToFeet(newForm.dOppositeVert);
                dHoriOffSet = UnitUtility.MMToFeet(newForm.dOppositeHori);
                if (!newForm.bIsUp)
                {
                    dVerOffSet = -dVerOffSet;
                }
            }

            //.遍历所有的构件生成避让.
            foreach (ElementId item in LstChgElementId)
            {
                // Each run is read from the document by id on every pass.
                ele = doc.GetElement(item);
                XYZ ptMax = null;
                XYZ ptMin = null;
                // Takes the run's line direction. The first obstacle's direction is then chosen
                // relative to it and may come back null (a point-based instance outside the four
                // handled categories) or zero.
                var eleDirection = GetCurveElementDirection(ele, null);
                //Get Obs Ele Direction,
                var eleObsDirection = GetCurveElementDirection(LstNeedAvoid.First(), eleDirection);
                XYZ ptProject = null;
                XYZ ptRefe = null;
                XYZ dirTrans = null;
                // With no obstacle direction, transNormal is vertical and the reference axis is
                // horizontal and perpendicular to the run. Otherwise, transNormal is normal to the
                // plane spanned by the run and obstacle axes, and the reference axis is the
                // obstacle axis.
                if (eleObsDirection == null)
                {
                    dirTrans = XYZ.BasisZ;
                    ptProject = dirTrans;
                    ptRefe = eleDirection.CrossProduct(dirTrans).Normalize();
                }
                else
                {
                    dirTrans = eleDirection.CrossProduct(eleObsDirection).Normalize();
                    ptRefe = eleObsDirection.Normalize();
                    ptProject = dirTrans;
                }

                //1.对准备生成的构件的最大宽度点计算.
                GetMaxMinWidthPoint(ele, out ptMax, out ptMin, dirTrans, ptRefe);
                XYZ pt1 = null;
                XYZ pt2 = null;
                XYZ ptNormal = null;
                // For a missing or vertical obstacle, left/right detours switch to a vertical
                // reference, with the height axis horizontal across the run. Otherwise, the height
                // axis follows transNormal. For a directed vertical obstacle, that is the obstacle
                // axis, with run × obstacle as the reference.
                if (eleObsDirection == null || eleObsDirection.IsAlmostEqualTo(XYZ.BasisZ) || eleObsDirection.IsAlmostEqualTo(-XYZ.BasisZ))
                {
                    if (newForm.IsLeftDirction() || newForm.IsRightDirction())
                    {
                        ptRefe = XYZ.BasisZ;
                        dirTrans = ptRefe;
                        ptProject = eleDirection.CrossProduct(ptRefe).Normalize();
                    }
                    else
                    {
                        if (eleObsDirection != null)
                        {
                            ptRefe = eleDirection.CrossProduct(eleObsDirection.Normalize()).Normalize();
                            dirTrans = eleObsDirection.Normalize();
                        }
                        ptProject = dirTrans;
                    }
                }
                else
                {
                    // A vertical run against a non-vertical obstacle uses the run direction as
                    // transNormal.
                    if (eleDirection.IsAlmostEqualTo(XYZ.BasisZ) || eleDirection.IsAlmostEqualTo(-XYZ.BasisZ))
                    {
                        dirTrans = eleDirection;
                    }
                }

                //2.对准备生成的构件的高度的计算.
                GetMaxMinHeightPoint(ele, out pt1, out pt2, out ptNormal, dirTrans, ptRefe, ptProject);
                //计算需要便宜的向量.
                if (ptMax == null || ptMin == null || pt1 == null || pt2 == null)
                {
                    // pt1 and pt2 come from GetMaxMinHeightPoint with transNormal = dirTrans,
                    // projNormal = ptRefe and heightNormal = ptProject, and its ptInter arrives as
                    // ptNormal. This test mainly catches width points left null when no crossing
                    // was found.
                    BelbeTec.Show("未找到最大最小碰撞点，无法创建防碰撞构件");
                    return false;
                }

                // dirMep is the detour's move direction for the chosen side, worked out against
                // the first obstacle.
                XYZ dirMep = GetDealMepCurveDirection(ele as MEPCurve, LstNeedAvoid.First(), newForm.IsLeftDirction(), newForm.IsRightDirction(), newForm.IsUpDirection(), newForm.IsDownDirection());
                //出现立管变久报错.
                bool bMepIsVert = new HYPiping<MEPCurve>(ele as MEPCurve).IsZAxis();
                if ((newForm.IsUpDirection() || newForm.IsDownDirection()) & bMepIsVert)
                {
                    BelbeTec.Show("被影响构件是立管，不能圆弧");
                    return false;
                }

                // pMax1 is the centre of the obstacle's span on the height line.
                XYZ pMax1 = XYZUtilityMethod.CalculatMidPoint(pt2, pt1);
                // Half the run's size across the detour: the width for sideways moves, the height
                // for up/down moves or vertical runs.
                double dEleWidth = GetCurveWidth(ele) / 2;
                if (newForm.IsUpDirection() || newForm.IsDownDirection() || bMepIsVert)
                {
                    dEleWidth = GetCurveHeight(ele) / 2;
                }
                //加一加入构件宽度.
                double dHorMove = dHoriOffSet;
                // Total-space style uses the form's half width as the distance along the run. The
                // other style derives both distances from the measured obstacle span.
                if (newForm.IsTotalSpaceStyle())
                {
                    dHorMove = dHoriOffSet;
                }
                else
                {
                    // dDis is how far the run's axis point lies from the span centre. The two
                    // angles test which span end (pt2 or pt1) and which side of the centre the run
                    // lies on, relative to dirMep. An angle under 90° means the same side as the
                    // move.
                    double dDis = ptNormal.DistanceTo(pMax1);
                    XYZ dirEleMax = (pt2 - pMax1).Normalize();
                    XYZ dirEleMin = (ptNormal - pMax1).Normalize();
                    double dAngleMax = dirEleMax.AngleTo(dirMep);
                    double dAngleMin = dirEleMin.AngleTo(dirMep);
                    XYZ ptMarked = null;
                    // dVerOffSet = clearance + half span on the move side + half run size, then
                    // corrected by the run's distance from the centre. Example: clearance 0.3 ft,
                    // half span 0.5 ft and half run 0.25 ft. With the run 0.2 ft toward the move
                    // side, this gives 0.3+0.5+0.25-0.2 = 0.85 ft. With the run on the far side,
                    // it gives 1.25 ft.
                    if (dAngleMax < Math.PI / 2)
                    {
                        dVerOffSet = UnitUtility.MMToFeet(newForm.dOppositeVert) + pMax1.DistanceTo(pt2) + dEleWidth;
                        ptMarked = pt2;
                    }
                    else
                    {
                        dVerOffSet = UnitUtility.MMToFeet(newForm.dOppositeVert) + pMax1.DistanceTo(pt1) + dEleWidth;
                        ptMarked = pt1;
                    }

                    if (dAngleMin < Math.PI / 2)
                    {
                        dVerOffSet -= dDis;
                    }
                    else
                    {
                        dVerOffSet += dDis;
                    }
                    // Vertical-angle detours add the half run size and half the obstacle's width
                    // span to the opposite-side horizontal clearance.
                    if (newForm.IsVertAngle())
                    {
                        dHorMove += dEleWidth + ptMax.DistanceTo(ptMin) / 2;
                    }
                    else
                    {
                        // Angled detours use half the width span plus the run length needed to
                        // climb the offset at dAngle, in radians as Math.Sin and Math.Tan expect,
                        // which must be non-zero. Example: clearance plus half diagonal 0.5 ft and
                        // dAngle = π/6 give dMaxH = 0.5/0.5 = 1.0 ft. With dDelteNormalDis = 0.2
                        // ft, the last term is 0.2/0.577 ≈ 0.35 ft, so dHorMove ≈ half span + 1.35
                        // ft.
                        dHoriOffSet = ptMin.DistanceTo(ptMax) / 2;
                        double dDelteNormalDis = ptNormal.DistanceTo(ptMarked);
                        //获取碰撞构件高度.
                        double dStyleV = UnitUtility.MMToFeet(newForm.dOppositeHori);
                        //自身高度
                        double dEleV = GetCurveHeightArry(ele, true);
                        double dMaxH = (dStyleV + dEleV) / (Math.Sin(dAngle));
                        dHorMove = dHoriOffSet + dMaxH + dDelteNormalDis / (Math.Tan(dAngle));
                    }

                    // dDelte is the existing clear gap on the pt2 side: the axis-to-centre
                    // distance minus half the run size minus half the obstacle span.
                    double dDelte = ptNormal.DistanceTo(pMax1) - dEleWidth - pMax1.DistanceTo(pt2);
                    // With insulation on, the run's insulation thickness, plus the first
                    // obstacle's if it is an MEP curve, widens both offsets. The same amount
                    // shrinks the measured gap, and missing parameters count as zero.
                    if (newForm.IsBaoWen())
                    {
                        double dObsWidth = 0;
                        if (LstNeedAvoid.First() is MEPCurve)
                        {
                            Parameter paraObsInsulation = LstNeedAvoid.First().GetParameter(BuiltInParameter.RBS_PIPE_INSULATION_THICKNESS);
                            dObsWidth = paraObsInsulation != null ? paraObsInsulation.AsDouble() : 0;
                        }
                        Parameter paraSelfInsulation = ele.GetParameter(BuiltInParameter.RBS_PIPE_INSULATION_THICKNESS);
                        double dSelfWidth = paraSelfInsulation != null ? paraSelfInsulation.AsDouble() : 0;
                        dHorMove += dSelfWidth + dObsWidth;
                        dVerOffSet += dSelfWidth + dObsWidth;
                        dDelte -= dSelfWidth + dObsWidth;
                    }
                    // When not checking interference, a gap already larger than the clearance
                    // fails the method, as the other refusals do.
                    if (dDelte > UnitUtility.MMToFeet(newForm.dOppositeVert) && !bInter)
                    {
                        BelbeTec.Show("避让距离不够!");
                        return false;
                    }
                }

                //3.根据中心点的方式，做路由创建.
                XYZ pMax = XYZUtilityMethod.CalculatMidPoint(ptMax, ptMin);
                // pMax is the centre of the crossing on the run axis. The two detour points are
                // taken about it, with dHorMove passed as the distance.
                var eleCrv = (ele.Location as LocationCurve).Curve as Line;
                ObmeMex lineChg = new ObmeMex(eleCrv);
                //根据改变长度在源管线上获取新点.
                List<XYZ> lstResult = lineChg.GetLineXYZList(pMax, dHorMove);

                // Both detour points must lie on the run, otherwise the call stops with a message.
                if (lineChg.IsPointOnLine(lstResult.ElementAt(0)) && lineChg.IsPointOnLine(lstResult.ElementAt(1)))
                {
                    // Each supported type uses its own offset builder with the same points,
                    // offset, angle and move direction. Side moves pass OFFSET_MODE_SIDE, and the
                    // others pass OFFSET_MODE_DEFAULT. A false result ends the whole call, and
                    // runs already changed in this transaction are not rolled back here.
                    if (IsFittingFamilyLoaded(ele))
                    {
                        if (ele is Pipe)
                        {
                            Pipe pipe = ele as Pipe;
                            SoldeDex pipeConnect = new SoldeDex();
                            double _dSlope = 0;
                            XYZ _ptEnd = XYZ.Zero;
                            bool _bIsisSameSlop = false;
                            string strMode = "OFFSET_MODE_DEFAULT";
                            if (newForm.IsLeftDirction() || newForm.IsRightDirction())
                            {
                                strMode = "OFFSET_MODE_SIDE";
                            }
                            // Only the pipe builder takes one extra trailing flag.
                            if (!pipeConnect.NewPipePIANYI(pipe, lstResult.ElementAt(0), lstResult.ElementAt(1), dVerOffSet, dAngle, dirMep, strMode, ref _dSlope, ref _ptEnd, ref _bIsisSameSlop, false, true, true))
                            {
                                return false;
                            }
                        }
                        else if (ele is Duct)
                        {
                            Duct pipe = ele as Duct;
                            HYDuctAlignment pipeConnect = new HYDuctAlignment();
                            double _dSlope = 0;
                            XYZ _ptEnd = XYZ.Zero;
                            bool _bIsisSameSlop = false;
                            string strMode = "OFFSET_MODE_DEFAULT";
                            if (newForm.IsLeftDirction() || newForm.IsRightDirction())
                            {
                                strMode = "OFFSET_MODE_SIDE";
                            }
                            if (!pipeConnect.NewPipePIANYI(pipe, lstResult.ElementAt(0), lstResult.ElementAt(1), dVerOffSet, dAngle, dirMep, strMode, ref _dSlope, ref _ptEnd, ref _bIsisSameSlop, false, true))
                            {
                                return false;
                            }
                        }
                        else if (ele is Conduit)
                        {
                            Conduit pipe = ele as Conduit;
                            HYCableTrayRoundBeam pipeConnect = new HYCableTrayRoundBeam();
                            double _dSlope = 0;
                            XYZ _ptEnd = XYZ.Zero;
                            bool _bIsisSameSlop = false;
                            string strMode = "OFFSET_MODE_DEFAULT";
                            if (newForm.IsLeftDirction() || newForm.IsRightDirction())
                            {
                                strMode = "OFFSET_MODE_SIDE";
                            }
                            if (!pipeConnect.NewPipePIANYI(pipe, lstResult.ElementAt(0), lstResult.ElementAt(1), dVerOffSet, dAngle, dirMep, strMode, ref _dSlope, ref _ptEnd, ref _bIsisSameSlop, false, true))
                            {
                                return false;
                            }
                        }
                        else if (ele is CableTray)
                        {
                            Autodesk.Revit.DB.Electrical.CableTray pipe = ele as Autodesk.Revit.DB.Electrical.CableTray;
                            HYCableTrayRoundBeam pipeConnect = new HYCableTrayRoundBeam();
                            double _dSlope = 0;
                            XYZ _ptEnd = XYZ.Zero;
                            bool _bIsisSameSlop = false;
                            string strMode = "OFFSET_MODE_DEFAULT";
                            if (newForm.IsLeftDirction() || newForm.IsRightDirction())
                            {
                                strMode = "OFFSET_MODE_SIDE";
                            }
                            if (!pipeConnect.NewPipePIANYI(pipe, lstResult.ElementAt(0), lstResult.ElementAt(1), dVerOffSet, dAngle, dirMep, strMode, ref _dSlope, ref _ptEnd, ref _bIsisSameSlop, false, true))
                            {
                                return false;
                            }
                        }
                        // An element of none of the four types creates nothing but still counts as
                        // done, because IsFittingFamilyLoaded passes it.
                        continue;
                    }
                    BelbeTec.Show("管道不满足创建条件!请检查族或者联系开发人员!");
                    return false;
                }
                BelbeTec.Show("管道创建点不在管道上，无法生成转弯.");
                return false;
            }

            //创建成功，是否提交并创建.
            if (bIsCommit)
            {
                // Committing ends the preview cycle. Otherwise the transaction stays open, and the
                // next call rolls it back before redrawing.
                trans.Commit();
            }
            else
            {
                //强制刷新界面.
                Application.DoEvents();
                commandData.Application.ActiveUIDocument.RefreshActiveView();
            }
            return true;
        }

        /// <summary>
        /// 获取构件指向的方向.
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="ptElem">构件自身的方向.</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static XYZ GetCurveElementDirection(Element ele, XYZ ptElem)
        {
            // For a line location, returns the line's direction. For a point-based family instance
            // in the framing, duct, pipe or cable tray fitting categories, returns its hand
            // orientation, switching to the facing orientation when the hand is parallel to
            // ptElem. Those categories with a null ptElem, non-family point elements and other
            // locations return zero. Point-based instances of other categories return null, which
            // callers treat as no direction.
            XYZ returnDirection = XYZ.Zero;
            if (ele.Location is LocationCurve)
            {
                returnDirection = ((ele.Location as LocationCurve).Curve as Line).Direction;
            }
            else if (ele.Location is LocationPoint)
            {
                FamilyInstance fi = ele as FamilyInstance;
                if (fi != null)
                {
                    if (fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming ||
                        fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting ||
                        fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting ||
                        fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_CableTrayFitting)
                    {
                        if (ptElem != null)
                        {
                            returnDirection = fi.HandOrientation.Normalize();
                            // Switching axes keeps the result off the run's own direction, where a
                            // later cross product with the run would be zero.
                            if (returnDirection.IsParallelTo(ptElem))
                            {
                                returnDirection = fi.FacingOrientation.Normalize();
                            }
                        }
                    }
                    else
                    {
                        returnDirection = null;
                    }
                }
            }
            return returnDirection;
        }


        /// <summary>
        /// 判断需要处理的类型，来决定执行的逻辑.
        /// </summary>
        /// <param name="bHoriToHori">水平管之间.</param>
        /// <param name="bVert">立管.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void GetDealType(MEPCurve mep, Element eleAvoid, ref bool bHoriToHori, ref bool bVert)
        {
            // bHoriToHori is set when neither the run nor the obstacle is vertical, and bVert when
            // the run is vertical. A horizontal run against a vertical obstacle leaves both false.
            // A point-based family instance counts as vertical. A line-based one counts only when
            // its axis points up within 0.001, so a downward axis does not.
            bHoriToHori = false;
            bVert = false;

            bool bClashIsVert = new HYPiping<MEPCurve>(mep).IsZAxis();
            bool bObsIsVert = false;
            if (eleAvoid is MEPCurve)
            {
                if (new HYPiping<MEPCurve>(eleAvoid as MEPCurve).IsZAxis())
                {
                    bObsIsVert = true;
                }
            }
            else if (eleAvoid is FamilyInstance)
            {
                if (eleAvoid.Location is LocationPoint)
                {
                    bObsIsVert = true;
                }
                else if (eleAvoid.Location is LocationCurve)
                {
                    if (((eleAvoid.Location as LocationCurve).Curve as Line).Direction.Normalize().IsAlmostEqualTo(XYZ.BasisZ, 0.001))
                    {
                        bObsIsVert = true;
                    }
                }
            }

            if (!bClashIsVert && !bObsIsVert)
            {
                bHoriToHori = true;
                return;
            }

            if (bClashIsVert)
            {
                bVert = true;
            }
        }

        /// <summary>
        /// 获取反射点.
        /// </summary>
        /// <param name="ptPassIn">传入的点.</param>
        /// <param name="planeProject">反射的面.</param>
        /// <returns>反射的点.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private XYZ GetProjectXYZ(XYZ ptPassIn, Plane planeProject)
        {
            // Projects a point orthogonally onto the plane: reflecting it across the plane and
            // averaging with the original gives the foot point. Example: on the plane z = 0, the
            // point (1,2,6) reflects to (1,2,-6), and the midpoint is (1,2,0).
            Autodesk.Revit.DB.Transform transform = Autodesk.Revit.DB.Transform.CreateReflection(planeProject);
            XYZ utilMid = transform.OfPoint(ptPassIn);
            //临时几何计算中点.
            var dir = (utilMid + ptPassIn) * 0.5;
            return dir;
        }

        /// <summary>
        /// 获取投影线.
        /// </summary>
        /// <param name="curvePass"></param>
        /// <param name="planeProject"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Curve GetProjectCurve(Curve curvePass, Plane planeProject)
        {
            // Moves the whole curve by the offset that brings its start point onto the plane. The
            // result lies in the plane only when the curve is parallel to it; otherwise only the
            // start point does.
            var ptCurve = curvePass.GetEndPoint(0);
            var dir = GetProjectXYZ(ptCurve, planeProject);
            var offset = dir - ptCurve;
            return curvePass.CreateTransformed(Autodesk.Revit.DB.Transform.CreateTranslation(offset));
        }
        
        /// <summary>
        /// 获取List中最大点和最小点.
        /// </summary>
        /// <param name="lstPoint"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<XYZ> GetMaxMinXYZByList(List<XYZ> lstPoint)
        {
            // Returns the two points farthest apart. Each ordered pair of unequal points is
            // measured, and the first pair found at each distance is stored in a SortedDictionary
            // keyed by distance. The last entry therefore holds the largest distance. Equal
            // distances keep only the earliest pair, and fewer than two distinct points return an
            // empty list.
            List<XYZ> lstXYZ = new List<XYZ>();
            //键是距离， 值是Linq，进行排序.
            SortedDictionary<double, List<XYZ>> dictLinq = new SortedDictionary<double, List<XYZ>>();
            foreach (var item in lstPoint)
            {
                foreach (var item2 in lstPoint)
                {
                    if (!item.Equals(item2))
                    {
                        double dummyDis = item.DistanceTo(item2);
                        if (!dictLinq.ContainsKey(dummyDis))
                        {
                            List<XYZ> lstLinq = new List<XYZ>();
                            lstLinq.Add(item);
                            lstLinq.Add(item2);
                            dictLinq.Add(dummyDis, lstLinq);
                        }
                    }
                }
            }

            if (dictLinq.Count > 0)
            {
                lstXYZ.AddRange(dictLinq.Last().Value);
            }
            return lstXYZ;
        }

        /// <summary>
        /// 处理需要生成构件的方向.
        /// </summary>
        /// <param name="mep">处理对象</param>
        /// <param name="bIsLeft">左边.</param>
        /// <param name="bIsRight">右边.</param>
        /// <param name="bIsUp">上边.</param>
        /// <param name="bIsDown">下边.</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static XYZ GetDealMepCurveDirection(MEPCurve mep, Element eleAoid, bool bIsLeft = true, bool bIsRight = false, bool bIsUp = true, bool bIsDown = false)
        {
            // Cases in order: a vertical run against a non-vertical obstacle moves along the
            // obstacle's positive vector, reversed for right. A vertical obstacle gives the run's
            // positive vector for left/right and ±Z otherwise. A sloped run gives zero for
            // left/right and its up/down vector otherwise. The default case matches the
            // vertical-obstacle case. With the default arguments both bIsLeft and bIsUp are true,
            // so the side branch is taken.
            bool bMepIsVert = new HYPiping<MEPCurve>(mep).IsZAxis();
            bool bObstistance = false;
            XYZ ptReFreDirection = XYZ.Zero;
            XYZ ptTrans = XYZ.Zero;
            bool bObsIsVert = false;
            if (eleAoid is MEPCurve)
            {
                if (new HYPiping<MEPCurve>(eleAoid as MEPCurve).IsZAxis())
                {
                    bObsIsVert = true;
                }
            }
            else if (eleAoid is FamilyInstance)
            {
                if (eleAoid.Location is LocationPoint)
                {
                    // Point-based structural framing is not treated as vertical; its hand
                    // orientation becomes the reference axis instead. Other point-based instances
                    // count as vertical.
                    if (eleAoid.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                    {
                        bObsIsVert = false;
                        bObstistance = true;
                        //需要考量第三方族,需要探针不要找不到基准方向.
                        ptReFreDirection = (eleAoid as FamilyInstance).HandOrientation.Normalize();
                    }
                    else
                    {
                        bObsIsVert = true;
                    }
                }
                else if (eleAoid.Location is LocationCurve)
                {
                    if (((eleAoid.Location as LocationCurve).Curve as Line).Direction.Normalize().IsAlmostEqualTo(XYZ.BasisZ, 0.001))
                    {
                        bObsIsVert = true;
                    }
                }
            }

            //立管避让的方向根据三个参数放回来处理.
            //传入的是立管.
            if (bMepIsVert && !bObsIsVert)
            {
                Curve curve = null;
                if (bObstistance)
                {
                    // A short bound line from the origin along the hand orientation supplies the
                    // curve that MepVectorUtils.GetPositiveVVector takes.
                    curve = Line.CreateBound(XYZ.Zero, XYZ.Zero + (ptReFreDirection.Multiply(0.23)));
                }
                else
                {
                    // Otherwise the obstacle's location is read as a curve.
                    curve = (eleAoid.Location as LocationCurve).Curve;
                }
                //取模，目前的来是正轴，所以取模一定是X,所以获取的模也是X,所以y要取反.
                ptTrans = MepVectorUtils.GetPositiveVVector(curve);
                // bIsLeft is not checked in this case: any call that is not right keeps the
                // positive vector, including up or down.
                if (bIsRight)
                {
                    ptTrans = -ptTrans;
                }
            }
            //获取碰撞构件的.
            //第二个构件的移动，依然是对的
            else if (bObsIsVert)
            {
                if (bIsLeft || bIsRight)
                {
                    ptTrans = MepVectorUtils.GetPositiveVVector(mep);
                    if (bIsRight)
                    {
                        ptTrans = -ptTrans;
                    }
                }
                else
                {
                    ptTrans = XYZ.BasisZ;
                    if (bIsDown)
                    {
                        ptTrans = -ptTrans;
                    }
                }
            }
            //如果是坡度管或者坡度桥架处理
            else if (IsSolpeMep(mep))
            {
                // A sloped run gives a zero vector for left/right, and its up/down vector is
                // reversed for down.
                if (bIsLeft || bIsRight)
                {
                    ptTrans = XYZ.Zero;
                }
                else
                {
                    ptTrans = MepVectorUtils.CalcPipeUpDownVector((mep.Location as LocationCurve).Curve, true);
                    if (bIsDown)
                    {
                        ptTrans = -ptTrans;
                    }
                }
            }
            //基础情况
            else
            {
                if (bIsLeft || bIsRight)
                {
                    ptTrans = MepVectorUtils.GetPositiveVVector(mep);
                    if (bIsRight)
                    {
                        ptTrans = -ptTrans;
                    }
                }
                else
                {
                    ptTrans = XYZ.BasisZ;
                    if (bIsDown)
                    {
                        ptTrans = -ptTrans;
                    }
                }
            }
            return ptTrans;
        }

        /// <summary>
        /// 判断构件类型的弯头族是否可用.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsFittingFamilyLoaded(Element e)
        {
            // True when an elbow or bend family type is available for the run's type. Pipes and
            // ducts check the first elbow routing rule, conduits the default bend, and cable trays
            // the default horizontal bend. Any exception during the pipe or duct lookup, such as a
            // missing rule, counts as not loaded. Element types outside the four always pass.
            bool bIsCreateFinish = true;
            if (e is Pipe)
            {
                Pipe pipe = e as Pipe;
                var _RoutingPreferenceManager = pipe.PipeType.RoutingPreferenceManager;
                try
                {
                    if (!(e.Document.GetElementById(pipe.PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) is FamilySymbol))
                    {
                        bIsCreateFinish = false;
                    }
                }
                catch
                {
                    bIsCreateFinish = false;
                }
            }
            else if (e is Duct)
            {
                Duct pipe = e as Duct;
                var _RoutingPreferenceManager = pipe.DuctType.RoutingPreferenceManager;
                try
                {
                    if (!(e.Document.GetElementById(pipe.DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) is FamilySymbol))
                    {
                        bIsCreateFinish = false;
                    }
                }
                catch
                {
                    bIsCreateFinish = false;
                }
            }
            else if (e is Conduit)
            {
                Conduit conduit = e as Conduit;
                // Reads the conduit's type element, then the family type set as that type's
                // default bend.
                Element ele_cit = e.Document.GetElementById(conduit.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId());
                Element ele_art = e.Document.GetElementById(ele_cit.get_Parameter(BuiltInParameter.RBS_CURVETYPE_DEFAULT_BEND_PARAM).AsElementId());
                if (!(ele_art is FamilySymbol))
                {
                    bIsCreateFinish = false;
                }
            }
            else if (e is CableTray)
            {
                Autodesk.Revit.DB.Electrical.CableTray conduit = e as Autodesk.Revit.DB.Electrical.CableTray;
                Element ele_cit = e.Document.GetElementById(conduit.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId());
                Element ele_art = e.Document.GetElementById(ele_cit.get_Parameter(BuiltInParameter.RBS_CURVETYPE_DEFAULT_HORIZONTAL_BEND_PARAM).AsElementId());
                if (!(ele_art is FamilySymbol))
                {
                    bIsCreateFinish = false;
                }

            }
            return bIsCreateFinish;
        }

        /// <summary>
        /// 在两点之间创建偏移连接.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="lstPoint"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CreateOffsetConnect(MEPCurve e, List<XYZ> lstPoint, XYZ dirMep, double dVerOffSet, double dAngle)
        {
            // Repeats the loop's dispatch from MakePreviewModel for one run and a given point
            // pair, without a move direction or mode. Exactly two points are required, and both
            // must lie on the run. The builders' own results are not checked, so true only means a
            // builder was reached or the type matched none.
            if (2 != lstPoint.Count)
            {
                return false;
            }

            XYZ pMin = lstPoint.ElementAt(0);
            XYZ pMax = lstPoint.ElementAt(1);
            ObmeMex line = new ObmeMex((e.Location as LocationCurve).Curve as Line);
            if (line.IsPointOnLine(pMin) && line.IsPointOnLine(pMax))
            {
                //管道数据.
                if (IsFittingFamilyLoaded(e))
                {
                    if (e is Pipe)
                    {
                        Pipe pipe = e as Pipe;
                        SoldeDex pipeConnect = new SoldeDex();
                        double _dSlope = 0;
                        XYZ _ptEnd = XYZ.Zero;
                        bool _bIsisSameSlop = false;
                        pipeConnect.NewPipePIANYI(pipe, pMin, pMax, dVerOffSet, dAngle, "OFFSET_MODE_DEFAULT", ref _dSlope, ref _ptEnd, ref _bIsisSameSlop, false, true, true);
                    }
                    else if (e is Duct)
                    {
                        Duct pipe = e as Duct;
                        HYDuctAlignment pipeConnect = new HYDuctAlignment();
                        double _dSlope = 0;
                        XYZ _ptEnd = XYZ.Zero;
                        bool _bIsisSameSlop = false;
                        pipeConnect.NewPipePIANYI(pipe, pMin, pMax, dVerOffSet, dAngle, "OFFSET_MODE_DEFAULT", ref _dSlope, ref _ptEnd, ref _bIsisSameSlop, false, true);
                    }
                    else if (e is Conduit)
                    {
                        Conduit pipe = e as Conduit;
                        HYCableTrayRoundBeam pipeConnect = new HYCableTrayRoundBeam();
                        double _dSlope = 0;
                        XYZ _ptEnd = XYZ.Zero;
                        bool _bIsisSameSlop = false;
                        pipeConnect.NewPipePIANYI(pipe, pMin, pMax, dVerOffSet, dAngle, "OFFSET_MODE_DEFAULT", ref _dSlope, ref _ptEnd, ref _bIsisSameSlop, false, true);
                    }
                    else if (e is CableTray)
                    {
                        Autodesk.Revit.DB.Electrical.CableTray pipe = e as Autodesk.Revit.DB.Electrical.CableTray;
                        HYCableTrayRoundBeam pipeConnect = new HYCableTrayRoundBeam();
                        double _dSlope = 0;
                        XYZ _ptEnd = XYZ.Zero;
                        bool _bIsisSameSlop = false;
                        pipeConnect.NewPipePIANYI(pipe, pMin, pMax, dVerOffSet, dAngle, "OFFSET_MODE_DEFAULT", ref _dSlope, ref _ptEnd, ref _bIsisSameSlop, false, true);
                    }
                    return true;
                }
                BelbeTec.Show("管道不满足创建条件!请检查族或者联系开发人员!");
                return false;
            }
            return false;
        }

        /// <summary>
        /// 是否为坡度管.
        /// </summary>
        /// <param name="mep"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsSolpeMep(MEPCurve mep)
        {
            // Only a positive double slope parameter counts; a missing, zero, negative or
            // non-double value reads as not sloped.
            Parameter param = mep.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE);
            if (param != null && param.StorageType == StorageType.Double && param.AsDouble() > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取默认的三维视图.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Autodesk.Revit.DB.View FindView3D(Document doc)
        {
            // Returns the first non-template 3D view in collector order, or null when the document
            // has none.
            Autodesk.Revit.DB.View view = null;
            foreach (View3D v in new FilteredElementCollector(doc).OfClass(typeof(View3D)))
            {
                if (v.ViewType == ViewType.ThreeD && !v.IsTemplate)
                {
                    view = v;
                    break;
                }
            }

            return view;
        }

        /// <summary>
        /// 获取构件宽度.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double GetCurveWidth(Element e)
        {
            // Size across the run in feet: pipe outer diameter, the HYPiping value for ducts,
            // conduit diameter or cable tray width. Other types give 0, as does a pipe or conduit
            // missing its parameter.
            double dEleWidth = 0;
            if (e is Pipe)
            {
                Parameter para1 = e.GetParameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER);
                if (para1 != null)
                {
                    dEleWidth = para1.AsDouble();
                }
            }
            else if (e is Duct)
            {
                dEleWidth = new HYPiping<Duct>(e as Duct).GetWeightOrDiameter();
            }

            // This second chain is separate from the first, but the types do not overlap, so at
            // most one branch sets the value.
            if (e is Conduit)
            {
                Parameter para1 = e.GetParameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM);
                if (para1 != null)
                {
                    dEleWidth = para1.AsDouble();
                }
            }
            else if( e is CableTray)
            {
                dEleWidth = (e as CableTray).GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).AsDouble();
            }
            return dEleWidth;
        }

        /// <summary>
        /// 获取构件高度.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double GetCurveHeight(Element e)
        {
            // Same lookup as GetCurveWidth but for the vertical size: cable trays read their
            // height, and ducts read HYPiping's height value.
            double dEleHeight = 0;
            if (e is Pipe)
            {
                Parameter para1 = e.GetParameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER);
                if (para1 != null)
                {
                    dEleHeight = para1.AsDouble();
                }
            }
            else if (e is Duct)
            {
                dEleHeight = new HYPiping<Duct>(e as Duct).GetHeightOrDiameter();
            }

            if (e is Conduit)
            {
                Parameter para1 = e.GetParameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM);
                if (para1 != null)
                {
                    dEleHeight = para1.AsDouble();
                }
            }
            else if (e is CableTray)
            {
                dEleHeight = (e as CableTray).GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
            }
            return dEleHeight;
        }

        /// <summary>
        /// 获取构建宽度的一半, + 保温层考虑进去
        /// </summary>
        /// <param name="e"></param>
        /// <param name="bAddInsulation"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double GetCurveHeightArry(Element e, bool bAddInsulation = true)
        {
            // Returns a radius-like size: half the cross-section diagonal for ducts and cable
            // trays, half the width for others, with insulation added first when asked. Example: a
            // 0.6 by 0.8 ft duct without insulation gives sqrt(0.36 + 0.64) / 2 = 0.5 ft. For a
            // pipe the full insulation thickness is added to the half width. Any exception yields
            // 0.
            double dInsulation = 0;
            try
            {
                // An element without an insulation parameter is treated as having no insulation.
                Parameter paraInsulation = e.GetParameter(BuiltInParameter.RBS_PIPE_INSULATION_THICKNESS);
                if (paraInsulation != null)
                {
                    dInsulation = paraInsulation.AsDouble();
                }
                double dWidth, dHeight;
                if (e is Duct || e is CableTray)
                {
                    //宽度.
                    dWidth = GetCurveWidth(e);
                    dHeight = GetCurveHeight(e);
                    if (bAddInsulation)
                    {
                        // Insulation is added once to each side length. A 0.6 by 0.8 ft duct with
                        // 0.1 ft of insulation gives sqrt(0.49 + 0.81) / 2 ≈ 0.57 ft.
                        dWidth += dInsulation;
                        dHeight += dInsulation;
                    }
                    return Math.Sqrt(dWidth * dWidth + dHeight * dHeight) / 2;
                }
                double dRes = GetCurveWidth(e) / 2;
                if (bAddInsulation)
                {
                    dRes += dInsulation;
                }
                return dRes;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
