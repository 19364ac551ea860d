/*
 * Dimensions each given MEP curve in a view: it takes the curve's end points and moves them onto
 * connected fittings whose ids are in m_ElemIdLst. It projects them onto the view plane and places
 * a dimension offset sideways by text height × view scale plus the pipe size. The two dimension
 * references are short detail lines drawn at the projected ends, and a text tag is added through
 * MepTextTagCreator. Dimension-type edits, the dimension and the tag run in SubTransactions, so
 * CreateDim needs an open transaction on m_Doc. The detail lines are created outside those
 * SubTransactions and stay even if the dimension is rolled back.
 */
using Autodesk.Revit.DB;
using Assist;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using NorvaDor;

namespace WelviVio.HVAC.Prefab.MachiningDrawing
{
    /// <summary>
    /// 预制加工_剪断图创建装配尺寸_材料标注复用的类
    /// </summary>
    public class AssemblyDimCreator
    {
        /// <summary>
        /// Document that receives the dimension type edits, detail lines and dimensions.
        /// </summary>
        private Document m_Doc;
        /// <summary>
        /// Curves to dimension, one dimension attempt per entry.
        /// </summary>
        private List<MEPCurve> m_MEPLineLst = new List<MEPCurve>();
        /// <summary>
        /// Ids of the fittings allowed to move a curve's end points; connected fittings not listed
        /// here are ignored.
        /// </summary>
        private List<ElementId> m_ElemIdLst = new List<ElementId>();
        /// <summary>
        /// View that supplies the projection plane and scale and that owns the created elements.
        /// </summary>
        private View m_DimView;

        /// <summary>
        /// Keeps the caller's lists as given.
        /// </summary>
        public AssemblyDimCreator(Document doc, List<MEPCurve> lstMep, List<ElementId> lstElemId, View dimView)
        {
            this.m_Doc = doc;
            this.m_MEPLineLst = lstMep;
            this.m_ElemIdLst = lstElemId;
            this.m_DimView = dimView;
        }

        /// <summary>
        /// 创建尺寸信息
        /// </summary>
        public void CreateDim()
        {
            // Each curve must be located by a straight Line, because the end points and the
            // sideways offset are all taken from that line.
            foreach (var item in m_MEPLineLst)
            {
                Line curve = (item.Location as LocationCurve).Curve as Line;
                XYZ originStartPt = curve.GetEndPoint(0);
                XYZ originEndpt = curve.GetEndPoint(1);

                //从mep管段获取起点终点对应的接管族，获取接管的朝向对起点终点进行修正
                GetRevisePoint(item, ref originStartPt, ref originEndpt);

                //从绘制视图获取坐标系
                Plane planeSketch = Assist.RevitVersionFuncs.CreatePlanByOriginAndBasis(m_DimView.Origin, m_DimView.UpDirection, m_DimView.RightDirection);

                //利用坐标系投影修正后的点
                XYZ startPtPrj = ProjectPt(planeSketch, originStartPt);
                // If both ends project to the same point, for example a pipe running along the
                // view direction, nothing is created for it.
                XYZ endPtPrj = ProjectPt(planeSketch, originEndpt);

                //起点和终点投影后不重合才创建尺寸
                if (!startPtPrj.IsAlmostEqualTo(endPtPrj))
                {
                    // 计算尺寸线的位置
                    // 计算准线起点和终点的向量

                    XYZ vec = (endPtPrj - startPtPrj).Normalize();

                    // A 90° turn about the plane normal gives an in-plane direction perpendicular
                    // to the run, which is used for both the detail lines and the dimension line
                    // offset.
                    vec = NorvaDor.Geometry.RotateTo(vec, Math.PI / 2, planeSketch.Normal);

                    //视图比例
                    int viewScale = m_DimView.get_Parameter(BuiltInParameter.VIEW_SCALE).AsInteger();

                    // If any step below throws, the parameter edits are rolled back. dimensionType
                    // keeps whatever value it already had, possibly null, which is then passed to
                    // NewDimension.
                    SubTransaction st = new SubTransaction(m_Doc);
                    DimensionType dimensionType = null;

                    try
                    {
                        st.Start();
                        dimensionType = new MarkOperation().GetDimensionTypeByName(m_Doc);
                        // Each parameter is set only when the type has it, so a type missing one
                        // still gets the others.
                        var para1 = dimensionType.GetParameter(BuiltInParameter.TEXT_BACKGROUND);
                        if (para1 != null)
                            para1.Set(0);
                        var para2 = dimensionType.GetParameter(BuiltInParameter.DIM_LEADER);
                        if (para2 != null)
                            para2.Set(0);

                        //设置文字偏移为1毫米
                        var para3 = dimensionType.GetParameter(BuiltInParameter.TEXT_DIST_TO_LINE);
                        // 1 mm, converted because Revit stores lengths in feet.
                        if (para3 != null)
                            para3.Set(Assist.AssistFunc.mmToFeet(1d));

                        st.Commit();
                    }
                    catch
                    {
                        if (st.HasStarted())
                            st.RollBack();
                    }

                    //尺寸文本样式的文本高度
                    double refTextHeight = 0;

                    // With no type or no parameter of that name, refTextHeight stays 0 and the
                    // offset is only the pipe size.
                    if (dimensionType != null)
                    {
                        var para = dimensionType.GetParameter("文字高度");
                        if (para != null)
                            refTextHeight = Assist.AssistFunc.feetToMM(para.AsDouble());
                    }

                    //尺寸线距离管道中线的距离 为字高乘以视图比例再加上管道外侧距离
                    double distMm = refTextHeight * viewScale;

                    // GetPipeOutsideDist already returns feet, so only the text part is converted.
                    double dimLineDist = Assist.AssistFunc.mmToFeet(distMm) + GetPipeOutsideDist(item);

                    //计算带线偏移距离
                    double dimDist = Assist.AssistFunc.mmToFeet(1d);

                    //标注线的单位矢量
                    XYZ dirVec = vec.Normalize();

                    //获取尺寸线带计算出的移动矢量
                    XYZ dimDirVec = -dirVec.Multiply(dimLineDist);

                    //获取尺寸线起点偏移的位置
                    XYZ startDimPt = startPtPrj;
                    // The detail lines run 1 mm along +dirVec while the dimension line lies along
                    // -dirVec. This keeps each reference short and on the opposite side from the
                    // dimension.
                    var startDimPtOffset = startDimPt + dirVec.Multiply(dimDist);

                    //获取尺寸线终点偏移的位置
                    XYZ endDimPt = endPtPrj;
                    var endDimPtOffset = endDimPt + dirVec.Multiply(dimDist);

                    Line line1 = Line.CreateBound(startDimPt, startDimPtOffset);
                    Line line2 = Line.CreateBound(endDimPt, endDimPtOffset);

                    // This is the dimension line: the projected run shifted by dimDirVec, so it is
                    // parallel to the pipe and dimLineDist away.
                    Line curveDim = Line.CreateBound(startPtPrj + dimDirVec, endPtPrj + dimDirVec);

                    ReferenceArray referenceArray = new ReferenceArray();

                    List<ElementId> lstElemId = new List<ElementId>();

                    //创建准线
                    var dimGuideLine1 = m_Doc.Create.NewDetailCurve(m_DimView, line1) as DetailLine;
                    var dimGuideLine2 = m_Doc.Create.NewDetailCurve(m_DimView, line2) as DetailLine;

                    //获取详图线的引用
                    Reference reference1 = dimGuideLine1.GeometryCurve.Reference;
                    Reference reference2 = dimGuideLine2.GeometryCurve.Reference;

                    referenceArray.Append(reference1);
                    referenceArray.Append(reference2);

                    lstElemId.Add(dimGuideLine1.Id);
                    lstElemId.Add(dimGuideLine2.Id);

                    // The dimension and the tag share one SubTransaction, so a failure in either
                    // removes both. The guide lines above are not rolled back.
                    SubTransaction tranc = new SubTransaction(m_Doc);
                    try
                    {
                        tranc.Start();

                        //创建尺寸标注
                        m_Doc.Create.NewDimension(m_DimView, curveDim, referenceArray, dimensionType);

                        //创建标注
                        MepTextTagCreator mepTextTag = new MepTextTagCreator(item, m_DimView);
                        mepTextTag.CreateTextTag();

                        tranc.Commit();
                    }
                    catch (Exception)
                    {
                        // Failures are dropped and the loop moves on to the next curve.
                        tranc.RollBack();
                    }
                }
            }
        }
        /// <summary>
        /// Reflecting a point across the plane and averaging it with the original gives its
        /// orthogonal foot. For example, across z = 0 the point (1,2,6) mirrors to (1,2,-6), and
        /// the average is (1,2,0).
        /// </summary>
        private XYZ ProjectPt(Plane Plane, XYZ o)
        {
            Transform transform = Transform.CreateReflection(Plane);

            return (transform.OfPoint(o) + o) * 0.5;
        }

        /// <summary>
        /// The first round, oval or rectangular connector decides the result, in feet. For round
        /// pipes this is the diameter with a floor of 400 mm: a radius of 0.25 ft gives 0.5 ft
        /// (≈152 mm), which is raised to ≈1.312 ft. Oval and rectangular pipes use the width. It
        /// returns 0 when no connector matches.
        /// </summary>
        private double GetPipeOutsideDist(MEPCurve mEP)
        {
            foreach (Connector item in mEP.ConnectorManager.Connectors)
            {
                if (item == null)
                    continue;

                if (item.Shape == ConnectorProfileType.Round)
                {
                    double distMm = item.Radius * 2.0;
                    double distMmRef = Assist.AssistFunc.mmToFeet(400d);

                    //直径小于400毫米的就取400毫米
                    if (distMm < distMmRef)
                        distMm = distMmRef;

                    return distMm;
                }
                else if (item.Shape == ConnectorProfileType.Oval || item.Shape == ConnectorProfileType.Rectangular)
                {
                    return item.Width;
                }
            }

            return 0.0;
        }

        /// <summary>
        ///  获取mep管段两端对应接管的位置
        /// </summary>
        /// <param name="mEP">mep的管段</param>
        /// <param name="endStart">起始点通过接管族修正的点的位置</param>
        /// <param name="endEnd">终点通过接管族修正的点的位置</param>
        /// <param name="bIndependence">为true时不做修正</param>
        private void GetRevisePoint(MEPCurve mEP, ref XYZ endStart, ref XYZ endEnd, bool bIndependence = false)
        {

            // With no correction the raw curve end points are used as they are.
            if (bIndependence)
                return;

            //获取起点和终点的接管
            List<FamilyInstance> listFam = GetFamInstStartEnd(mEP);

            //根据存储接管的数量进行分类赋值
            int cnt = listFam.Count;

            // One fitting corrects endStart, and endEnd becomes the raw end point farther from it.
            // If that fitting sits at end point 1, endEnd becomes end point 0, so the pair may
            // come out reversed from the curve's direction. Zero fittings, or more than two, leave
            // both points unchanged.
            if (cnt == 1)
            {
                //获取起点矫正
                GetRevisePoint(mEP, listFam.First(), ref endStart);

                Curve ctmp = (mEP.Location as LocationCurve).Curve;

                XYZ tmp1 = ctmp.GetEndPoint(0);
                XYZ tmp2 = ctmp.GetEndPoint(1);

                //根据距离判断哪个端点距离接管的起点更远
                if (tmp1.DistanceTo(endStart) > tmp2.DistanceTo(endStart))
                    endEnd = tmp1;
                else
                    endEnd = tmp2;
            }
            else if (cnt == 2)
            {
                //起始点矫正
                GetRevisePoint(mEP, listFam.First(), ref endStart);
                //结尾点矫正
                GetRevisePoint(mEP, listFam.Last(), ref endEnd);
            }
        
        }
        /// <summary>
        /// 获取mep管段起点和终点对应接管的族实例
        /// </summary>
        /// <param name="mEP">mep管段</param>
        /// <returns></returns>
        private List<FamilyInstance> GetFamInstStartEnd(MEPCurve mEP)
        {
            // Collects listed fittings reached through the curve's End-type connectors, in
            // connector enumeration order, so First and Last follow that order. An exception
            // returns whatever was gathered so far.
            List<FamilyInstance> listFamInst = new List<FamilyInstance>();
            //获取与当前管段连接的族实例列表

            try
            {
                ConnectorSet set = mEP.ConnectorManager.Connectors;
                foreach (Connector item in set)
                {
                    if (item.ConnectorType == ConnectorType.End)
                    {
                        foreach (Connector c in item.AllRefs)
                        {
                            //判断非mep类型的物体
                            if (c.Owner.Category.Id.IntegerValue != mEP.Category.Id.IntegerValue)
                            {
                                //如果构件ID在给定的列表中则将数据Add入列表
                                FamilyInstance fam = c.Owner as FamilyInstance;

                                if (fam != null)
                                {
                                    // Ids are compared by IntegerValue, and Find returns null when
                                    // the fitting is not in m_ElemIdLst.
                                    if (null != m_ElemIdLst.Find((o) => o.IntegerValue == fam.Id.IntegerValue))
                                        listFamInst.Add(fam);

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                
            }


            return listFamInst;

        }

        /// <summary>
        /// 获取mep管段起点和终点对应接管的位置
        /// </summary>
        /// <param name="mEP">mep管段</param>
        /// <param name="fam">mep管段连接的接管族族实例</param>
        /// <param name="pt">修正后的点</param>
        /// <returns></returns>
        private bool GetRevisePoint(MEPCurve mEP, FamilyInstance fam, ref XYZ pt)
        {
            // Resolves one end point from one fitting. pt is always changed by
            // IsVerticalFamilyInst first, so on any later false return it holds the fitting
            // connector farthest from the curve's midpoint.
            try
            {
                if (IsVerticalFamilyInst(fam, mEP, ref pt))
                    return true;

                List<Connector> lstStart = new List<Connector>();

                //如果向连接器列表添加连接器末端上的相邻连接器失败则返回false
                if (!GetLstConnByCset(fam.MEPModel.ConnectorManager, ref lstStart))
                    return false;

                Connector curveConn = null;

                //如果获取连接管族对应mep管段指定的连接器失败则返回false
                if (!GetCurveConn(mEP, lstStart, out curveConn))
                    return false;

                //通过起始点连接器获取绘制方向
                XYZ basisZTmp = curveConn.CoordinateSystem.BasisZ;

                // Tries to find the corner of a bend: the point where the curve connector's axis
                // meets another connector's axis.
                bool bPt_flo = false;
                //先求得平行平面的中垂线交点 然后看中垂线方向是否有正交
                foreach (Connector item in fam.MEPModel.ConnectorManager.Connectors)
                {
                    XYZ basisZ = item.CoordinateSystem.BasisZ;

                    //如果接头的两方向不平行 则存在平行平面的中垂线交点
                    if (!basisZTmp.IsParallelTo(basisZ))
                    {
                        //获取交线的向量
                        var normalTmp = basisZTmp.CrossProduct(basisZ);

                        //获取平面
                        var planeTmp = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(normalTmp, curveConn.Origin);

                        //构建接管的末端连接器起始点到朝向方向矢量Multiply乘1/2后的点
                        XYZ pt1 = item.Origin - 0.5 * basisZ;

                        //构建mep管段起点到朝向方向矢量Multiply乘1/2的点
                        XYZ pt2 = curveConn.Origin - 0.5 * basisZTmp;

                        //获取两个点之间创建的直线
                        var line1 = Line.CreateBound(item.Origin, pt1);
                        //获取直线在构建的平面上的投影
                        var lineprj1 = PlanarPrjLine(line1, planeTmp);

                        //获取两个点之间创建的直线
                        var line2 = Line.CreateBound(curveConn.Origin, pt2);
                        //获取直线在构建的平面上的投影
                        var lineprj2 = PlanarPrjLine(line2, planeTmp);

                        //将直线设置为无限长 忽略绑定的端点
                        lineprj1.MakeUnbound();
                        // If a projection gives null, these calls throw and the method returns
                        // false with pt at the farthest connector.
                        lineprj2.MakeUnbound();

                        var resTmp = new IntersectionResultArray();

                        //求交 获取交点
                        lineprj2.Intersect(lineprj1, out resTmp);

                        //如果存在交点
                        if (resTmp != null && !resTmp.IsEmpty && resTmp.Size == 1)
                        {
                            // The first non-parallel connector with a single intersection wins,
                            // and the loop stops there.
                            pt = resTmp[0].XYZPoint;
                            bPt_flo = true;
                            break;
                        }

                    }
                }
                //如果没有交点 则取接头首尾连接器在mep管段连接器高程上的中点
                if (!bPt_flo)
                {
                    //获取mep管线连接器的高程
                    double zMid = curveConn.Origin.Z;

                    // Fallback: the midpoint in plan of the first and last fitting connectors, at
                    // the curve connector's height. For example, (0,0,1) and (2,0,3) with zMid 1.5
                    // give (1,0,1.5).
                    var lstConn = fam.MEPModel.ConnectorManager.Connectors.AsEnumerable();
                    Connector star = lstConn.First();
                    Connector end = lstConn.Last();

                    XYZ startXY = new XYZ(star.Origin.X, star.Origin.Y, zMid);
                    XYZ endXY = new XYZ(end.Origin.X, end.Origin.Y, zMid);

                    //计算两点连线的中点
                    pt = NorvaDor.Geometry.CalculatMidPoint(startXY, endXY);
                }
            }
            catch (Exception)
            {
                return false;
            }


            return true;
        }



        /// <summary>
        /// 从连接器列表中获取属于指定mep管段的连接器
        /// </summary>
        /// <param name="mEP">mep管段</param>
        /// <param name="lstConn">连接器列表</param>
        /// <param name="curveConn">获取到的连接器</param>
        /// <returns>true表示获取的起始点连接器成功，false表示失败</returns>
        private bool GetCurveConn(MEPCurve mEP, List<Connector> lstConn, out Connector curveConn)
        {
            // It returns true even when no connector's owner matches, leaving curveConn null. The
            // caller then throws on curveConn and returns false from its catch.
            curveConn = null;

            //没有对象可获取直接退出
            if (mEP == null || lstConn == null || lstConn.Count == 0)
                return false;

            try
            {
                var elementId = mEP.Id;

                //在连接器列表中查找
                foreach (var item in lstConn)
                {
                    //根据和调用函数的构件ID相同的连接器赋值
                    if (item.Owner.Id.IntegerValue == elementId.IntegerValue)
                    {
                        curveConn = item;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 通过连接器管理者获取连接器的列表 连接器可以是其它连接器的引用
        /// </summary>
        ///<param name="cm">连接器管理者</param>
        ///<param name="lstConn">连接器列表</param>
        ///<param name="isCalledCoord_flg">
        ///是否是由调用获取坐标系 默认为true
        ///为false时只增加域不是未定义的连接器
        ///</param>
        private bool GetLstConnByCset(ConnectorManager cm, ref List<Connector> lstConn, bool isCalledCoord_flg = true)
        {
            // Gathers the connectors joined to each of the fitting's connectors. Here that
            // includes the curve's own end connector, which GetCurveConn then picks out by owner
            // id.
            if (cm == null)
                return false;

            try
            {
                foreach (var item in cm.Connectors)
                    foreach (Connector allref in ((Connector)item).AllRefs)
                    {

                        //如果是获取坐标系的调用 则直接增加该连接器
                        if (isCalledCoord_flg)
                            if (allref != null)
                                lstConn.Add(allref);


                        //非坐标系获取时 如果连接器存在且连接器的域不是未定义的则增加
                        if (!isCalledCoord_flg)
                            if (allref != null && allref.Domain != Domain.DomainUndefined)
                                lstConn.Add(allref);

                    }

            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 获取把一条直线投影到一个绘制平面上的投影线
        /// </summary>
        /// <param name="a">投影的线</param>
        /// <param name="b">绘制的平面</param>
        /// <returns>返回一个投影的线的直线对象</returns>
        private Line PlanarPrjLine(Line a, Plane b)
        {
            // Returns null for an unbound line, or when CreateBound rejects the projected points,
            // such as when both ends project to nearly the same point.
            if (!a.IsBound)
                return null;

            //生成线段的起点和终点的投影
            XYZ pt1 = ProjectPt(b, a.GetEndPoint(0));

            XYZ pt2 = ProjectPt(b,a.GetEndPoint(1));

            Line line = null;

            try
            {
                line = Line.CreateBound(pt1, pt2);
            }
            catch (Exception)
            {

            }

            return line;
        }

        /// <summary>
        /// 如果族实例为立着的或者三通则直接看族朝向的长度
        /// </summary>
        /// <param name="fam">族实例</param>
        /// <param name="mEP">mep管段</param>
        /// <param name="pt">距离管段中点最远的连接器位置</param>
        /// <returns></returns>
        private bool IsVerticalFamilyInst(FamilyInstance fam, MEPCurve mEP, ref XYZ pt)
        {
            // Sets pt to the fitting connector farthest from the curve's midpoint. It returns true
            // only for a fitting with exactly two connectors whose axes are the same or opposite;
            // a tee, a bend or any other count returns false, and the bend search runs next.
            LocationCurve LocaCurve = mEP.Location as LocationCurve;
            XYZ pt1 = LocaCurve.Curve.GetEndPoint(0);
            XYZ pt2 = LocaCurve.Curve.GetEndPoint(1);
            XYZ ptMid = (pt1 + pt2) / 2;
            // Starting at MinValue ensures the first non-null connector always sets pt.
            double outDist_mm = double.MinValue;

            ConnectorSet connSet = fam.MEPModel.ConnectorManager.Connectors;
            List<Connector> listConn = new List<Connector>();

            foreach (Connector conn in connSet)
            {
                if (conn != null)
                {
                    //管道中点到接头连接器的距离
                    double dist = ptMid.DistanceTo(conn.Origin);

                    if (dist > outDist_mm)
                    {
                        pt = conn.Origin;
                        outDist_mm = dist;
                    }

                    listConn.Add(conn);
                }

            }

            //有两个连接器 并且方向相同或相反
            if (listConn.Count == 2)
            {
                XYZ Face1 = listConn.First().CoordinateSystem.BasisZ;
                XYZ Face2 = listConn.Last().CoordinateSystem.BasisZ;

                // The comparison uses IsAlmostEqualTo, so nearly opposite axes also count as a
                // straight-through fitting.
                if (Face1.IsAlmostEqualTo(Face2) ||
                    Face1.IsAlmostEqualTo(-Face2))
                    return true;

                return false;
            }

            return false;
        }

    }
}
