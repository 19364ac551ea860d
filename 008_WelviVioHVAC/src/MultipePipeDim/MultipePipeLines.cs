/*
 * Builds the leader geometry for a multi-pipe size tag: a main line from the user's pick point
 * across the selected pipes, plus short slanted ticks on each pipe. The constructor works out the
 * spread direction vVector from the first pipe toward the pick point and a plan reference
 * direction along that pipe. It then calls Draw at once, so callers read LeadLines and mainLine
 * right after construction. Pipe centrelines and foot points are projected onto the supplied work
 * plane with GetProject. When the first DimData is flagged VercialPipe, its own line and PointPro
 * points are used instead. Ticks are added only when the arrow style text contains a particular
 * CommonString value.
 */
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Transaction = Autodesk.Revit.DB.Transaction;

namespace WelviVio.HVAC.MultipePipeDim
{
    /// <summary>
    /// 生成若干管段尺寸标注的引线，包括直线部分和箭头部分。
    /// </summary>
    public class MultipePipeLines
    {
        private UIDocument uiDoc;

        /// <summary>
        /// 管道不标记时候的标志
        /// </summary>
        public string MarkSign { set => markSign = value; }
        /// <summary>
        /// Defaults to CommonString.StringValue590 in the constructor. While it keeps that value,
        /// ComputerEndPoint does not extend the main line. Draw already runs inside the
        /// constructor, so setting MarkSign later only affects later Draw calls.
        /// </summary>
        private string markSign;
        private Document doc;

        /// <summary>
        /// 尺寸标注线集合
        /// </summary>
        private List<DimData> ductList;

        /// <summary>
        /// 字体设置
        /// </summary>
        private CommonFont cFont;

        #region 构造函数
        /// <summary>
        /// 
        /// </summary>
        /// <param name="uiDoc">ui文档</param>
        /// <param name="workPlane">工作平面</param>
        /// <param name="multipePipeDimData">标记尺寸类型及文本内容</param>
        /// <param name="listDuct">管道集合</param>
        /// <param name="markPoint">标记的点</param>
        /// <param name="lineLength">多管标记指引线长度</param>
        /// <param name="fontHeight">字高</param>
        public MultipePipeLines(UIDocument uiDoc, Plane workPlane, MultipePipeDimData multipePipeDimData,
            List<DimData> listDuct, XYZ markPoint, double lineLength,double fontHeight)
        {
            markSign = CommonString.StringValue590;
            LeadLines = new List<ObmeMex>();
            LeadCurves = new List<Arc>();
            this.uiDoc = uiDoc;
            ductList = listDuct;
            // The pick point as given; Get3DVector, GetStartPoints and GetEndPoints all measure
            // from it.
            startPoint = markPoint;
            fontHigtht = fontHeight;
            this.lineLength = lineLength;
            doc = uiDoc.Document;
            workPlane_ = workPlane;

            //判断是否是立管
            if(listDuct.Count>0&&listDuct[0].VercialPipe)
            {
                // Vertical pipes skip the direction, scale and font setup below: fontScale stays
                // 1, cFont stays null, and Draw takes its separate branch.
                vercialPipe = true;
            }
            else
            {
                //获取管道的排布方向
                markPoint = GetProject(markPoint, workPlane_);
                // Must run before Draw: it fills vVector, the unit direction from the first pipe's
                // centreline toward the pick point.
                Get3DVector(ref vVector);

                //管段参考向量
                referVector = OrgDuctVector(listDuct.First().Element);
                // View scale / 100: at 1:100 tick and circle sizes are used as written, and at
                // 1:50 they halve.
                fontScale = (double)doc.ActiveView.Scale / 100;
                var fontSetting = new UserSetting();
                cFont = fontSetting.GetFontSetting();
            }

            // Assigned before Draw, which reads ArrowStyle from it.
            this.multipePipeDimData = multipePipeDimData;

            //绘制尺寸标注线集合
            Draw();
        }
        #endregion

        /// <summary>
        /// Orthogonal projection of p onto the plane through o with normal n, that is p - ((p-o)·n
        /// / |n|²)·n written out per coordinate, so n need not be unit length. Example: origin
        /// (0,0,0) and normal (0,0,1) give (p.X, p.Y, 0). A null plane returns null.
        /// </summary>
        public static Autodesk.Revit.DB.XYZ GetProject(Autodesk.Revit.DB.XYZ p, Autodesk.Revit.DB.Plane plane)
        {
            if (plane == null)
            {
                return null;
            }
            var o = plane.Origin;
            var x = plane.XVec;
            var y = plane.YVec;
            var n = plane.Normal;

            var px = (n.X * n.Y * o.Y + n.Y * n.Y * p.X - n.X * n.Y * p.Y + n.X * n.Z * o.Z + n.Z * n.Z * p.X - n.X * n.Z * p.Z + n.X * n.X * o.X) / (n.X * n.X + n.Y * n.Y + n.Z * n.Z);
            var py = (n.Y * n.Z * o.Z + n.Z * n.Z * p.Y - n.Y * n.Z * p.Z + n.Y * n.X * o.X + n.X * n.X * p.Y - n.X * n.Y * p.X + n.Y * n.Y * o.Y) / (n.X * n.X + n.Y * n.Y + n.Z * n.Z);
            var pz = (n.X * o.X * n.Z + n.X * n.X * p.Z - n.X * p.X * n.Z + n.Y * o.Y * n.Z + n.Y * n.Y * p.Z - n.Y * p.Y * n.Z + n.Z * n.Z * o.Z) / (n.X * n.X + n.Y * n.Y + n.Z * n.Z);

            return new Autodesk.Revit.DB.XYZ(px, py, pz);
        }

        #region  重要变量

        /// <summary>
        /// 用户输入的标记起点
        /// </summary>
        private XYZ startPoint;

        /// <summary>
        /// 多管标记方向方向向量，向右即为X的正向，向上即为Y正向
        /// </summary>
        public XYZ vVector;

        /// <summary>
        /// 管道水平方向的向量，即如果所有的管道都是水平的，垂直方向则是X或者Y的方向
        /// </summary>
        private XYZ referVector;

        /// <summary>
        /// 一系列直线集合
        /// </summary>
        public List<ObmeMex> LeadLines;

        /// <summary>
        /// 引线末端所画的圆的集合
        /// </summary>
        public List<Arc> LeadCurves;

        /// <summary>
        /// 两根直线垂直的距离
        /// </summary>
        private double lineLength;

        /// <summary>
        /// 字体高度
        /// </summary>
        private double fontHigtht;

        /// <summary>
        /// 字体的缩放值
        /// </summary>
        private double fontScale = 1;

        /// <summary>
        /// 包括直线和箭头弧
        /// </summary>
        public ObmeMex mainLine;

        #endregion

        #region 数据类
        /// <summary>
        /// 多管标记的数据类
        /// </summary>
        private MultipePipeDimData multipePipeDimData;
        /// <summary>
        /// 是否是立管
        /// </summary>
        private bool vercialPipe = false;
        /// <summary>
        /// 平面图的工作平面，用于获取管道的参考方向
        /// </summary>
        private Plane workPlane_;
        #endregion

        #region 绘制部分
        /// <summary>
        /// 绘制方法
        /// </summary>
        public void Draw()
        {
            // Draw rebuilds LeadLines but leaves LeadCurves alone. Any exception is swallowed,
            // leaving whatever lines were already added.
            try
            {

                LeadLines = new List<ObmeMex>();
                if (ductList.Count > 0 && ductList[0].VercialPipe)
                {
                    LeadLines.Add(ductList[0].Line);
                    mainLine = ductList[0].Line;
                    // In the vertical case vVector is replaced by the supplied line's direction,
                    // which GetArrow then uses for the tick slant.
                    vVector = ductList[0].Line.LineVector.Normalize();
                    // Perpendicular to the line within the view plane; it is the second direction
                    // of each tick, and the ticks sit at every DimData.PointPro.
                    var direction = ductList[0].Line.LineVector.CrossProduct(doc.ActiveView.ViewDirection).Normalize();

                    List<XYZ> startPts = new List<XYZ>();
                    foreach (var dim in ductList)
                    {
                        startPts.Add(dim.PointPro);
                    }

                    // Ticks are added only when the arrow style contains this CommonString value;
                    // otherwise only the line is kept.
                    if (multipePipeDimData.ArrowStyle.Contains(CommonString.StringValue3150))
                    {
                        DrawArrow(startPts , direction);
                    }
                    // Returning here skips the layout for horizontal pipes.
                    return;

                }


                var mainLine1 = new ObmeMex(startPoint, startPoint.Add(vVector));
                mainLine1.MakeUnBound();

                
                var localVector = referVector;

                // Points spaced by fontHigtht along vVector; the first entry is always startPoint.
                List<XYZ> pointList = GetStartPoints(vVector);
                // One point per pipe, in list order: the foot of the pick point on that pipe's
                // projected centreline.
                List<XYZ> endPoints = GetEndPoints();
                // The main line ends at the last pipe's foot point, or 200 mm beyond it along
                // -vVector, away from the pick point, when markSign no longer holds its default.
                XYZ endPoint = ComputerEndPoint(endPoints.Last(), -1 * vVector);
                this.mainLine = new ObmeMex(pointList.First(), endPoint);

                LeadLines.Add(this.mainLine);

                if (multipePipeDimData.ArrowStyle.Contains(CommonString.StringValue3150))
                {
                    // A tick on each pipe's foot point, slanted between vVector and referVector.
                    DrawArrow(endPoints, localVector);
                }
            }
            catch(Exception ex)
            {
                ex.ToString();
            }
        }
        #endregion
        #region 小工具

        #region 获得3d向量
        /// <summary>
        /// 获得3D的向量，将其保存到变量vector中
        /// </summary>
        /// <param name="vector"></param>
        private void Get3DVector(ref XYZ vector)
        {
            // If the first element has no LocationCurve, GetCurve returns null and the next line
            // throws out of the constructor.
            Autodesk.Revit.DB.Curve _line = GetCurve(ductList.First().Element);
            var line = new ObmeMex(GetProject(_line.GetEndPoint(0),workPlane_),GetProject(_line.GetEndPoint(1),workPlane_));
            line.MakeUnBound();
            var point = line.GetProject(startPoint);
            point = GetProject(point, workPlane_);
            // Unit vector from the pick point's foot on the first pipe's unbounded projected
            // centreline back to the pick point.
            vector = startPoint.Subtract(point).Normalize();
        }
        #endregion

        #region 引线部分
        /// <summary>
        /// 从每个点沿给定方向绘制指引线
        /// </summary>
        /// <param name="list"></param>
        /// <param name="lineDirection"></param>
        private void DrawLeadLines(List<XYZ> list, XYZ lineDirection)
        {
            ObmeMex line = null;
            XYZ endPoint = null;

            foreach (var point in list)
            {
                // Each segment is lineLength millimetres long, converted to API units, and
                // appended to LeadLines without clearing it.
                endPoint = point.Add(lineDirection * UnitConvert.CovertToAPI(lineLength, DisplayUnitType.DUT_MILLIMETERS));
                line = new ObmeMex(point, endPoint);
                LeadLines.Add(line);
            }
        }
        #endregion

        #region 箭头部分
        private void DrawArrow(List<XYZ> list, XYZ lineDirection)
        {
            ObmeMex line = null;

            foreach (var point in list)
            {
                // GetArrow negates the direction again, so the tick slant ends up along vVector +
                // lineDirection.
                line = GetArrow(point, -1 * lineDirection);
                LeadLines.Add(line);
            }
        }
        /// <summary>
        /// 绘制顺时针箭头
        /// </summary>
        /// <param name="list"></param>
        private void DrawClockwision(List<XYZ> list)
        {
            // Replaces LeadCurves rather than appending, so each call keeps only its own circles.
            LeadCurves = new List<Arc>();

            foreach (var point in list)
            {
                var temF = GetClockwision(point);
                LeadCurves.AddRange(temF);
            }
        }
        #region 平行引线箭头
        /// <summary>
        /// 引线中的线，把它变成短箭头
        /// </summary>
        /// <param name="startPoint">每根直线的起点</param>
        /// <param name="lineDirection">直线的方向</param>
        /// <returns></returns>
        private ObmeMex GetArrow(XYZ startPoint, XYZ lineDirection)
        {
            // Half the tick length, scaled by fontScale. The segment runs this far to each side of
            // the point, so it is centred on it.
            double length = 0.49212598425196846 * fontScale;   //现在的长度是箭头长度的一半
            // Example: vVector (0,1,0) with lineDirection (-1,0,0) gives (1,1,0)/√2, a 45° slash.
            // This holds whenever the two vectors are perpendicular unit vectors.
            XYZ endDirection = vVector.Add(-1 * lineDirection).Normalize();

            XYZ pt1 = startPoint.Add(endDirection * length);
            XYZ pt2 = startPoint.Add(endDirection * -length);

            return new ObmeMex(pt1, pt2);
        }
        /// <summary>
        /// 在尾部输入顺时针箭头，外部只需要画出外部那个圆即可
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private List<Arc> GetClockwision(XYZ point)
        {
            List<Arc> arcList = new List<Arc>();

            // The radius is 100 mm in internal units times fontScale. Each arc uses half of it, so
            // at scale 100 the circle is 100 mm across.
            var radius = UnitUtils.ConvertToInternalUnits(100, DisplayUnitType.DUT_MILLIMETERS) * fontScale;
            // Two half arcs, 0 to π and π to 2π in the XY basis, together close the circle around
            // the point.
            Arc curve = doc.CreatHYArc(point, radius / 2.0, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
            arcList.Add(curve);

            curve = doc.CreatHYArc(point, radius / 2.0, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);
            arcList.Add(curve);
            return arcList;
        }
        #endregion

        #region 终点坐标
        /// <summary>
        /// 获取一系列终点的坐标
        /// </summary>
        /// <returns></returns>
        private XYZ ComputerEndPoint(XYZ endPoint, XYZ direction)
        {
            XYZ point = null;
            // An unchanged marker means the main line stops exactly at the last pipe.
            if (markSign == CommonString.StringValue590)
            {
                point = endPoint;

            }
            else
            {

                // 转成毫米  再乘上       毫米转feet
                point = endPoint + direction * UnitUtils.ConvertToInternalUnits(200, DisplayUnitType.DUT_MILLIMETERS);
            }
            return point;
        }
        #endregion
        #endregion
        #region 获取参考向量
        /// <summary>
        /// 获取各条管段的排布参考向量
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private XYZ OrgDuctVector(Element element)
        {
            XYZ result = new XYZ();
            try
            {


                Autodesk.Revit.DB.Curve _line = GetCurve(element);
                // Z is dropped so the direction is measured in plan.
                XYZ sConnector = (_line.GetEndPoint(0)).SetZToZero();

                XYZ eConnector = (_line.GetEndPoint(1)).SetZToZero();

                //正向量   除以  正向量长度=单位正向量
                result = (eConnector - sConnector).Normalize();
                XYZ addVector = new XYZ(1, 0, 0);

                // Flip so the vector makes at most 90° with +X, i.e. its X component is not
                // negative. Example: a pipe from (5,0) to (0,0) gives (-1,0,0), whose angle is π
                // against 0 for its opposite, so it becomes (1,0,0).
                if (addVector.AngleTo(result) > addVector.AngleTo(-1 * result))
                {
                    result = -1 * result;
                }

                else if (Math.Abs(addVector.AngleTo(result) - addVector.AngleTo(-1 * result)) < 0.0001)   //如果是水平的管道，则依照快捷键排布
                {
                    if (sConnector.Y > eConnector.Y)
                    {
                        result = -1 * result;
                    }
                }
            }
            catch
            {

            }


            // On a failure this is (0,0,0), or the direction computed before the failure.
            return result;
        }
        #endregion



        #region 绘制直线的辅助方法

        /// <summary>
        /// 适用于传入其它类型，转化为曲线的方法
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private Autodesk.Revit.DB.Curve GetCurve(Element element)
        {
            Autodesk.Revit.DB.Curve result = null;
            try
            {
                // The as cast yields null for a non-curve location; the next line then throws, and
                // the catch returns null to the caller.
                var locationCurve = element.Location as LocationCurve;
                result = locationCurve.Curve;
            }
            catch
            {

            }

            return result;
        }
        #endregion
        #region 开始点集合
        /// <summary>
        /// 生成标记起点集合,用于绘制多管线的垂线
        /// </summary>
        /// <returns></returns>
        private List<XYZ> GetStartPoints(XYZ localVector)
        {
            List<XYZ> pointList = new List<XYZ>();
            pointList.Add(startPoint);
            XYZ point = null;

            for (int i = 1; i < ductList.Count; i++)
            {
                // The i-th point is startPoint + i·fontHigtht mm along localVector. With three
                // pipes and fontHigtht 3.5 the points lie 0, 3.5 and 7 mm from the pick point.
                point = startPoint.Add((localVector * i) * UnitUtils.ConvertToInternalUnits(fontHigtht, DisplayUnitType.DUT_MILLIMETERS));
                pointList.Add(point);
            }
            return pointList;
        }
        #endregion

        #region 终点集合
        /// <summary>
        /// 生成标记终点集合,终点的长度会根据参数来确定
        /// </summary>
        /// <returns></returns>
        private List<XYZ> GetEndPoints()
        {
            List<XYZ> pointList = new List<XYZ>();

            XYZ point = null;

            for (int i = 0; i < ductList.Count; i++)
            {
                // The last pipe passes bigger = true, but GetEndPoint returns the same projected
                // foot point either way.
                if (i == ductList.Count - 1)
                {
                    point = GetEndPoint(ductList[i].Element, startPoint,true);
                }
                else
                {
                    point = GetEndPoint(ductList[i].Element, startPoint);
                }

                pointList.Add(point);
            }
            return pointList;
        }

        /// <summary>
        /// 获取单跟管段的绘制点
        /// </summary>
        /// <param name="element"></param>
        /// <param name="referPoint"></param>
        /// <param name="bigger"></param>
        /// <returns></returns>
        private XYZ GetEndPoint(Element element, XYZ referPoint,bool bigger=false)
        {
            XYZ ductStartPoint = null;

            Autodesk.Revit.DB.Curve _line = GetCurve(element);
            var _proLine = new ObmeMex(GetProject(_line.GetEndPoint(0), workPlane_), GetProject(_line.GetEndPoint(1), workPlane_));
            _proLine.MakeUnBound();
            // Both ends are projected onto the work plane and the line is made unbounded, so a
            // pick point beyond the pipe's ends still gets a foot.
            XYZ proPoint = _proLine.GetProject(referPoint);
            proPoint = GetProject(proPoint, workPlane_);
                       

            XYZ local = referPoint.Subtract(proPoint).Normalize();
            double tWeight = GetWeightOrDiameter(element);

            //获得顶部和底部的引线所处的位置
            if (bigger)
            {
                ductStartPoint = proPoint;
            }
            else
            {
                
                ductStartPoint = proPoint;
            }

            // Projected once more so the returned point lies on the work plane.
            return GetProject(ductStartPoint, workPlane_);
        }
        #endregion
        /// <summary>
        /// 得到管道的直径或者宽度
        /// </summary>
        /// <param name="piping"></param>
        /// <returns></returns>
        public double GetWeightOrDiameter(Element piping)
        {
            double result = 0;
            // AsDouble returns Revit internal units (feet). Ducts use the diameter parameter when
            // it exists and the width otherwise; pipes use diameter; cable trays use width; any
            // other element gives 0.
            if (piping is Autodesk.Revit.DB.Mechanical.Duct)
            {
                if (((Autodesk.Revit.DB.Mechanical.Duct)piping).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                {
                    result = ((Autodesk.Revit.DB.Mechanical.Duct)piping).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                }
                else
                {
                    result = ((Autodesk.Revit.DB.Mechanical.Duct)piping).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                }
            }
            else if (piping is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                result = ((Autodesk.Revit.DB.Plumbing.Pipe)piping).get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            }
            else if (piping is Autodesk.Revit.DB.Electrical.CableTray)
            {
                result = ((Autodesk.Revit.DB.Electrical.CableTray)piping).get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).AsDouble();
            }
            return result;
        }
        #endregion
    }
}
