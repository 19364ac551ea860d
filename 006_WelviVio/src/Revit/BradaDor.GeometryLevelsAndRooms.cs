/*
 * Static helpers for a Revit add-in that cover point and line geometry, MEP connectors, family
 * hosting, levels, views, and room and space boundaries. Most methods stand alone: they read an
 * element's location, parameters or geometry and return a point, line, angle, list or flag. A few
 * change the model: they connect connectors, set diameter, level and offset parameters, change a
 * view's detail level and switch the active view. The flat math for area, point-in-polygon and
 * centroid uses only X and Y, and takes Z from an input point. Door and window lookups, connector
 * lists and line building are passed on to GetDoorsOrWindowsInSpaceOrRoom, GetConnectorAll,
 * GetElementAllConnector and ObmeMexEx.HYGetBound.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.LIB;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using ConnectorSharp = Autodesk.Revit.DB.ConnectorProfileType;
using View = Autodesk.Revit.DB.View;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using WelviVio.Revit;

namespace WelviVio.Revit
{
    public partial class BradaDor
    {
        #region 空间定位(获取位置点)
        /// <summary>
        /// 获取元素所在的定位点
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetLoctaionPoint(Element elem)
        { 
            // Precondition: elem.Location must be a LocationPoint. For an element placed by a
            // curve, such as a wall or pipe, the as-cast yields null and reading Point throws.
            return (elem.Location as LocationPoint).Point;
        }
        #endregion
        #region 族管理
        /// <summary>
        /// Reads the integer FAMILY_HOSTING_BEHAVIOR parameter of the family. The FamilySymbol and
        /// FamilyInstance overloads below climb to this one through Symbol and Family, so all three
        /// give the same value for one family.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetFamilyHost(Family family)
        {
            var value = 0;
            value = family.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR).AsInteger();
            return value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetFamilyHost(FamilySymbol fs)
        {
            var value = 0;
            value = GetFamilyHost(fs.Family);
            return value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetFamilyHost(FamilyInstance fi)
        {
            var value = 0;
            value = GetFamilyHost(fi.Symbol);
            return value;
        }
        /// <summary>
        /// 族的主体行为值是否为1或2
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsBaseOnFace(FamilyInstance fi)
        {
            // True only when the hosting value from GetFamilyHost is 1 or 2; any other value,
            // including 0, gives false.
            int gwValue = 0;
            bool value = false;
            gwValue = BradaDor.GetFamilyHost(fi);
            if (1 == gwValue || 2 == gwValue)
            {
                value = true;
            }
            return value;
        }
        #endregion
        #region 是否相交
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsElementIntersectsElement(Element elem1, Element elem2)
        {
            // The filter is built around elem1 and elem2 is tested against it, so the result says
            // whether elem2's geometry intersects elem1's.
            ElementFilter elemF = new ElementIntersectsElementFilter(elem1);
            return elemF.PassesFilter(elem2);
        }
        #endregion
        #region 获取族实例的所有平面
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<PlanarFace> GetFamilyInstaceAllFaces(FamilyInstance fInstance)
        {
            // Collects every planar face of the solids nested in the instance's GeometryInstance
            // entries; top-level solids and non-planar faces are skipped. It sets the active view
            // to Fine detail and regenerates, and both change the document, so it must run inside
            // an open transaction. The earlier detail level is put back at the end.
            List<PlanarFace> faces = new List<PlanarFace>();
            // Saved before the switch to Fine so it can be restored after the geometry is read.
            ViewDetailLevel viewDetailLevel = fInstance.Document.ActiveView.DetailLevel;
            Options opt = new Options();
            fInstance.Document.ActiveView.DetailLevel = ViewDetailLevel.Fine;
            opt.View = fInstance.Document.ActiveView;
            // With ComputeReferences the returned faces carry References that can be used for
            // dimensions or face-based placement.
            opt.ComputeReferences = true;
            fInstance.Document.Regenerate();
            GeometryObject geomObj = null;
            var geomElement = fInstance.get_Geometry(opt);
            IEnumerator<GeometryObject> geomObjects = geomElement.GetEnumerator();
            geomObjects.Reset();
            while (geomObjects.MoveNext())
            {
                geomObj = geomObjects.Current;
                if (geomObj is GeometryInstance)
                {
                    // GetInstanceGeometry gives geometry in model coordinates, so face positions
                    // match the project rather than the family definition.
                    foreach (GeometryObject geomObjInst in (geomObj as GeometryInstance).GetInstanceGeometry())
                    {
                        if (geomObjInst is Solid)
                        {
                            Solid solid = geomObjInst as Solid;
                            if (solid != null)
                            {
                                foreach (var face in solid.Faces)
                                {
                                    PlanarFace myFace = (face as Face) as PlanarFace;
                                    if (myFace != null)
                                    {
                                        faces.Add(myFace);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            fInstance.Document.ActiveView.DetailLevel = viewDetailLevel;
            return faces;
        }
        #endregion
        #region 获取风管或者管道的直线
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Line getDuctOrPipeLine(Duct duct)
        {
            // Takes the ends of the duct's location curve at indexes 0 and 1 and builds a line
            // from them with ObmeMexEx.HYGetBound. The Pipe overload below does the same, and both
            // need a LocationCurve location.
            XYZ endPoint1 = (duct.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPoint2 = (duct.Location as LocationCurve).Curve.GetHYEndPoint(1);
            return ObmeMexEx.HYGetBound(endPoint1, endPoint2);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Line getDuctOrPipeLine(Pipe duct)
        {
            XYZ endPoint1 = (duct.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPoint2 = (duct.Location as LocationCurve).Curve.GetHYEndPoint(1);
            return ObmeMexEx.HYGetBound(endPoint1, endPoint2);
        }
        #endregion
        #region 把平面的直线往下移动
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Line getIntersectLine(Line line1, Line line2)
        {
            // Returns line2 moved vertically to the height of line1's first end, keeping line2's X
            // and Y. Example: line1 starting at Z=3 and line2 from (0,0,10) to (5,0,10) give a
            // line from (0,0,3) to (5,0,3).
            double z = line1.GetHYEndPoint(0).Z;
            XYZ startP = line2.GetHYEndPoint(0);
            XYZ endP = line2.GetHYEndPoint(1);
            XYZ startP1 = new XYZ(startP.X, startP.Y, z);
            XYZ endP1 = new XYZ(endP.X, endP.Y, z);
            return ObmeMexEx.HYGetBound(startP1,endP1);
        }
        #endregion 
        #region 根据向量和直线，判断向量是否与直线垂直，true是垂直
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPlumbVector(XYZ vector, XYZ point1, XYZ point2)
        { 
          // Perpendicular means the absolute dot product with the normalized line direction is
          // under 0.0001. The vector itself is not normalized, so the tolerance scales with its
          // length. Example: vector (1,0,0) with points (0,0,0) and (0,5,0) gives direction
          // (0,-1,0), dot 0, so true.
          bool isplumb = false;
          XYZ lineVector = (point1 - point2).Normalize();
          double angle = Math.Abs(vector.DotProduct(lineVector));
          if (angle < 0.0001)
          {
              isplumb = true;
          }
          return isplumb;
        }
        #endregion
        #region 计算点到连接件一定距离的点
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetConnectorDirectionPoint(Connector connector, double distance)
        {
            // Steps distance along the connector's local Z axis from its origin, and a null
            // connector gives null. Example: origin (1,2,3), BasisZ (0,0,1) and distance 2 give
            // (1,2,5).
            XYZ point = null;
            if (connector != null)
            {
                Autodesk.Revit.DB.Transform t = connector.CoordinateSystem;
                point = connector.Origin + distance * t.BasisZ;
            }
            return point;
        }
        #endregion 
        #region 连接连接件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ConnectTwoElement(Element elem1, Pipe elem2)
        {
            // Joins the first pair in which a connector of elem1 and one of the pipe sit at the
            // same point within 0.01, have opposite BasisZ within 0.01 and are both free. breakOut
            // then ends the outer loop as well, so at most one connection is made, and the return
            // value says whether one was.
            bool isConnect = false;
            List<Connector> elememConnectors = GetElementAllConnector(elem1);
            List<Connector> elem2Connectors = GetConnectorAll(elem2);
            foreach (Connector elem1Connector in elememConnectors)
            {
                bool breakOut = false;
                foreach (Connector elem2Connector in elem2Connectors)
                {
                    // Opposite Z axes mean the two connectors face each other, as mating ends do.
                    if (elem1Connector.Origin.IsAlmostEqualTo(elem2Connector.Origin , 0.01)
                        && elem1Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(- elem2Connector.CoordinateSystem.BasisZ , 0.01)
                        && !elem1Connector.IsConnected && !elem2Connector.IsConnected)
                    {
                        elem1Connector.ConnectTo(elem2Connector);
                        isConnect = true;
                        breakOut = true;
                        break;
                    }
                }
                if(breakOut)
                {
                    break;
                }
            }
            return isConnect;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ConnectTwoElement(Connector conn, Pipe elem2)
        {
            // Same test as the Element overload, but for one given connector and with the default
            // IsAlmostEqualTo tolerance. The first matching pipe connector is joined and the loop
            // stops.
            bool isConnect = false;
            List<Connector> elem2Connectors = GetConnectorAll(elem2);
            foreach (Connector elem2Connector in elem2Connectors)
            {
                if (conn.Origin.IsAlmostEqualTo(elem2Connector.Origin)
                    && conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-elem2Connector.CoordinateSystem.BasisZ)
                    && !conn.IsConnected && !elem2Connector.IsConnected)
                {
                    conn.ConnectTo(elem2Connector);
                    isConnect = true;
                    break;
                }
            }
            return isConnect;
        }
        #endregion
        #region 角度计算
        /// <summary>
        /// 计算两个xy平面向量的夹角
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetTwoXYVectorAngle(XYZ vector1, XYZ vector2)
        {
            double angleRad = 0;
            // Both vectors are flattened to XY. AngleTo gives the unsigned angle, and when the
            // normalized cross product is not +Z it is replaced by 2π minus that angle. Example:
            // (1,0,0) to (0,-1,0) gives cross (0,0,-1) and AngleTo π/2, so the result is 3π/2.
            XYZ vector1XY = new XYZ(vector1.X,vector1.Y,0);
            XYZ vector2XY = new XYZ(vector2.X,vector2.Y,0);
            XYZ n = vector1XY.CrossProduct(vector2XY).Normalize();
            angleRad = vector1XY.AngleTo(vector2XY);
            if(!n.IsAlmostEqualTo(XYZ.BasisZ))
            {
                angleRad = 2*Math.PI - vector1XY.AngleTo(vector2XY);
            }
            return angleRad;
        }
        /// <summary>
        /// 计算两个向量的夹角
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetTwoVectorAngle(XYZ vector1, XYZ vector2, XYZ direction)
        {
            double angleRad = 0;
            // The unsigned angle is kept when the normalized cross product matches the normalized
            // direction; otherwise it becomes 2π minus it. The two tests are exact opposites, so
            // exactly one applies. Example: X to Y about +Z gives π/2, and about -Z gives 3π/2.
            XYZ n = vector1.CrossProduct(vector2).Normalize();
            if (n.IsAlmostEqualTo(direction.Normalize()))
            {
                angleRad = vector1.AngleTo(vector2);
            }
            if(!n.IsAlmostEqualTo(direction.Normalize()))
            {
                angleRad = 2*Math.PI - vector1.AngleTo(vector2);
            }
            return angleRad;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetAngleOnPlaneTo(XYZ vectorStart, XYZ vectorEnd, XYZ planeNormal)
        { 
           // Wraps XYZ.AngleOnPlaneTo, which measures from vectorStart to vectorEnd
           // counterclockwise around planeNormal.
           return vectorStart.AngleOnPlaneTo(vectorEnd,planeNormal);
        }
        #endregion 
        #region 设置直径
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SetFamilyInstanceDiameter(FamilyInstance fi, double diameter,ref string errormsg)
        {
            // Prefers the 半径 (radius) parameter and writes half the diameter; if that one is
            // read-only it writes the full value to 直径 (diameter). Input is in millimetres and
            // goes through NumbericTools.mmToFeet first; for example, 100 writes 50 mm, in feet,
            // to 半径. When both are read-only it returns false and sets errormsg.
            bool isSet = false ;
            Parameter radius = fi.GetParameter("半径"); 
            if(radius.IsReadOnly)
            {
                radius = fi.GetParameter("直径");
                if (radius.IsReadOnly)
                {
                    errormsg = "直径只读";
                }
                else
                {
                    radius.Set(NumbericTools.mmToFeet(diameter));
                    isSet = true;
                }
            }
            else
            {
                radius.Set(NumbericTools.mmToFeet(diameter /2.0));
                isSet = true;
            }
            return isSet;
        }
        #endregion 
        #region 根据坐标得到对应的标高
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Level GetLevelClose(XYZ xyz ,Document doc)
        { 
            // Picks the level whose Elevation is nearest to xyz.Z. minElevation starts at 1000, so
            // a level 1000 or more units away is never chosen, and null comes back if none is
            // closer. Example: levels at 0 and 10 with Z=7 give offsets 7 and 3, so the level at
            // 10 wins. The strict comparison keeps the first of equal candidates.
            Level level = null;
            List<Element> levels = HYElementFilter.GetElementByClass(typeof(Level) ,doc);
            double minElevation = 1000;
            double offset = 0;
            foreach (Level levelTemp in levels)
            {
                offset = Math.Abs(levelTemp.Elevation - xyz.Z);
                if(minElevation > offset)
                {
                    level = levelTemp;
                    minElevation = offset;
                }
            }
            return level;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSameSizeTwoConnector(Connector conn1, Connector conn2)
        { 
           // Different shapes never match. Round connectors need equal radii within 0.001; any
           // other shape needs equal width and height within 0.001.
           bool isTheSameSize = false;
            if(conn1.Shape == conn2.Shape)
            {
                if(conn1.Shape == ConnectorSharp.Round)
                {
                    if(Math.Abs(conn1.Radius - conn2.Radius) < 0.001)
                    {
                        isTheSameSize = true;
                    }
                }
                else 
                {
                    if(Math.Abs(conn1.Width - conn2.Width) < 0.001 && Math.Abs(conn1.Height - conn2.Height) < 0.001)
                    {
                        isTheSameSize = true;
                    }
                }
            }
           return isTheSameSize;
        }
        #endregion 
        #region 设置参数 标注和偏移值
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFamilyInstanceOffSet(Element elem, Level level, double offset)
        { 
            // The host level is set only when both the parameter and the level exist. The offset
            // is written unchanged through Parameter.Set, so it must already be in Revit internal
            // units.
            Parameter para1 = elem.get_Parameter(BuiltInParameter.FAMILY_HOST_LEVEL_PARAM);
            if(para1 != null && level != null)
            {
                para1.Set(level.Id);
            }
            Parameter para2 = elem.GetParameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM); 
            if(para2 != null)
            {
                para2.Set(offset);
            }
        }
        #endregion 
        #region 计算面积（带方向）
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double CalArea(List<XYZ> points)
        {
            // Flat XY area by a fan of triangles from points[0]; each term is twice the signed
            // area of triangle 0, i, i+1. A closing point equal under == to the first is not
            // counted, and fewer than three vertices give 0. Taking the absolute value makes
            // vertex order irrelevant. Example: square (0,0),(2,0),(2,2),(0,2) gives terms 4 and
            // 4, sum 8, area 4.
            int j, vertexCount = points.Count;
            if (points.First() == points.Last())
                --vertexCount;
            if (vertexCount < 3)
                return 0;

            double area = 0;
            for (int i = 1; i < vertexCount - 1; ++i)
            {
                j = i + 1;
                area += (points[i].X - points[0].X) * (points[j].Y - points[0].Y) - (points[j].X - points[0].X) * (points[i].Y - points[0].Y);
            }
            if (Math.Abs(area) > 0)
                return Math.Abs(area / 2);
            return 0.0;
        }
        #endregion 
        #region 根据模型判断需要创建的平面详图建模
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<ViewType> ListViewNeed(int model)
        { 
            // Floor and ceiling plans are always listed; model 2 adds 3D and elevation, and any
            // other value leaves just the two plan types.
            List<ViewType> views = new List<ViewType>();
            views.Add(ViewType.FloorPlan);
            views.Add(ViewType.CeilingPlan);
            if(model == 2)
            {
                views.Add(ViewType.ThreeD);
                views.Add(ViewType.Elevation);
            }
            return views;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ViewCheck(Autodesk.Revit.UI.UIDocument uiDoc, List<ViewType> viewTypes, bool bNoVeiwToshow = false, string strMsg = "")
        {
            // Returns true at once when the active view's type is in viewTypes. Otherwise it
            // collects every non-template view of those types and lets the user pick one in
            // ViewFormSelect, which then becomes active. Cancel or no selection returns false, so
            // the caller stops its current drawing.
            Document doc = uiDoc.Document;
            bool isContinue = false;
            //判断是不是在正在在指定的平面视图中
            foreach (var viewTemp in viewTypes)
            {
                if (doc.ActiveView.ViewType == viewTemp)
                {
                    isContinue = true;
                }
            }
            if (!isContinue)
            {
                List<Element> views = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_Views);
                List<View> purposeViews = new List<View>();
                foreach (Element viewTemp in views)
                {
                    foreach (var viewTypeTemp in viewTypes)
                    {
                        if ((viewTemp as View).ViewType == viewTypeTemp && !(viewTemp as View).IsTemplate)
                        {
                            purposeViews.Add(viewTemp as View);
                            break;
                        }
                    }
                }
                // Only with bNoVeiwToshow set does an empty result show strMsg and return false;
                // without it the dialog opens even with no views to choose.
                if (bNoVeiwToshow && purposeViews.Count == 0)
                {
                    WelviVio.Controls.BelbeTec.Show(strMsg);
                    return false;
                }
                else
                {
                    ViewFormSelect viewSelect = new ViewFormSelect(purposeViews);
                    if (viewSelect.ShowDialog() == DialogResult.OK && viewSelect.viewId != null)
                    {
                        uiDoc.ActiveView = doc.GetElementById(viewSelect.viewId) as View;
                    }
                    else
                    {
                        //退出当前绘制 
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion 
        #region 根据射线法判断点是否在多边形内
        /// <summary>
        /// 根据射线的方法判断 点 是否在多边形中
        /// </summary>
        /// <param name="pt">待定点</param>
        /// <param name="lstPts">多边形顶点</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Contains(XYZ pt, List<XYZ> lstPts)
        {
            // Ray casting: counts the edges that cross the vertical line through pt above pt.Y,
            // and an odd count means inside. Each edge's X span is half-open, so a vertex shared
            // by two edges is counted once. The last iteration closes the polygon with the edge
            // back to vertex 0. Example: square (0,0),(2,0),(2,2),(0,2) with pt (1,1): only the
            // top edge passes, count 1, inside.
            int nCross = 0;
            if (lstPts.Count < 3)
            {
                return false;
            }
            for (int p1 = 0; p1 < lstPts.Count; p1++)//P1是点数组的下标
            {
                if (p1 == lstPts.Count - 1)
                {
                    double k = (lstPts[0].Y - lstPts[p1].Y) / (lstPts[0].X - lstPts[p1].X);//计算斜率
                    bool t1 = lstPts[p1].X <= pt.X && pt.X < lstPts[0].X;//点在末尾和开始点的水平线之间
                    bool t2 = lstPts[0].X <= pt.X && pt.X < lstPts[p1].X;//反向
                    bool t3 = pt.Y < (k * (pt.X - lstPts[p1].X) + lstPts[p1].Y);//点在射线上面
                    if ((t1 || t2) && t3)
                    {
                        nCross++;
                    }
                    continue;
                }
                double k1 = (lstPts[p1 + 1].Y - lstPts[p1].Y)/(lstPts[p1+1].X - lstPts[p1].X);
                bool t1_1 = lstPts[p1].X <= pt.X && pt.X < lstPts[p1+1].X;
                bool t2_2 = lstPts[p1+1].X <= pt.X && pt .X < lstPts[p1].X;
                bool t3_3 = pt.Y < (k1 * (pt.X - lstPts[p1].X)+ lstPts[p1].Y);
                if((t1_1 || t2_2) && t3_3)
                {
                    nCross++;
                }
            }
            return (nCross % 2 != 0);
        }
        #endregion
        #region 计算房间形心
        /// <summary>
        /// 计算房间中心
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ Centroid(Element room)
        {
            // Gathers the boundary curves of a Room or Space with default options and flattens all
            // loops into one CurveArray for the centroid. Z is taken from the element's location
            // point, not from the boundary.
            CurveArray curveArray = new CurveArray();
            IList<IList<BoundarySegment>> Bs = null;
            if (room is Room)
            {
                Bs = (room as Room).GetBoundarySegments(new SpatialElementBoundaryOptions());
            }
            else if (room is Autodesk.Revit.DB.Mechanical.Space)
            { 
                Bs =  (room as Autodesk.Revit.DB.Mechanical.Space).GetBoundarySegments(new SpatialElementBoundaryOptions());
            }
            foreach (Autodesk.Revit.DB.Curve c in Bs.SelectMany(o => o.Select(s => s.GetCurve())))
            {
                curveArray.Append(c);
            }
            XYZ xyzt = Centroid(curveArray);
            var orginP = (room.Location as LocationPoint).Point;
            return new XYZ(xyzt.X, xyzt.Y, orginP.Z);
        }
        /// <summary>
        /// 房间形心 - 针对闭合
        /// </summary>
        /// <param name="curveArray"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ Centroid(CurveArray curveArray)
        {
            // Shoelace centroid. Each tessellated curve drops its last point, which repeats the
            // next curve's start, so the curves must run in order around a closed loop. Each cross
            // term adds to twice the signed area and, weighted by summed coordinates, to the
            // moments, which are divided by 6 times the area. Example: square
            // (0,0),(2,0),(2,2),(0,2) gives area 4 and sums of 24 each, so the centroid is (1,1).
            List<XYZ> points = new List<XYZ>();
            double sum_x = 0, sum_y = 0, area = 0;
            foreach (Curve c in curveArray)
            {
                var ps = c.Tessellate();
                for (int i = 0; i < ps.Count - 1; i++)
                {
                    points.Add(ps[i]);
                }
            }
            int last = points.Count;
            for (int i = 0; i < last - 1; i++)
            {
                area += (points[i].X * points[i + 1].Y - points[i + 1].X * points[i].Y) / 2;
                sum_x += (points[i].X * points[i + 1].Y - points[i + 1].X * points[i].Y) * (points[i].X + points[i + 1].X);
                sum_y += (points[i].X * points[i + 1].Y - points[i + 1].X * points[i].Y) * (points[i].Y + points[i + 1].Y);
            }
            // Adds the closing edge from the last point back to the first, which the loop above
            // leaves out.
            area += (points[last - 1].X * points[0].Y - points[0].X * points[last - 1].Y) / 2;
            sum_x += (points[last - 1].X * points[0].Y - points[0].X * points[last - 1].Y) * (points[last - 1].X + points[0].X);
            sum_y += (points[last - 1].X * points[0].Y - points[0].X * points[last - 1].Y) * (points[last - 1].Y + points[0].Y);
            // A clockwise loop makes both the area and the moments negative, so the quotient is
            // unchanged.
            sum_x /= (6 * area);
            sum_y /= (6 * area);
            return new XYZ(sum_x, sum_y, points[0].Z);
        }
        #endregion 
        #region Room门窗方法
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetDoorInRoom(Room room)
        {
            return GetDoorsInSpaceOrRoom(room);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetWindowsInRoom(Room room)
        {
            return GetWindowsInSpaceOrRoom(room);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetDoorsAndWindowsInRoom(Room room)
        {
            // Windows are appended after the doors. If the door lookup returns null, null is
            // returned without adding windows.
            List<Element> doors = GetDoorInRoom(room);
            if(doors != null)
            {
                doors.AddRange(GetWindowsInRoom(room));
            }
            return doors;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetWindowsInSpaceOrRoom(Element spaceOrRoom)
        {
            // Windows and doors share one lookup that differs only in the category passed:
            // OST_Windows here and OST_Doors below.
            return GetDoorsOrWindowsInSpaceOrRoom(spaceOrRoom, BuiltInCategory.OST_Windows);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetDoorsInSpaceOrRoom(Element spaceOrRoom)
        {
            return GetDoorsOrWindowsInSpaceOrRoom(spaceOrRoom, BuiltInCategory.OST_Doors);
        }
        #endregion
        #region 判断管道是否是指定的系统类型
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BePipeSysClassType(Pipe pipe, MEPSystemClassification mepSysClass)
        {
            bool isValid = false;
            // A pipe with no system gives false; otherwise the system's classification is
            // compared.
            if(pipe.MEPSystem != null && pipe.MEPSystem.GetSystemClass() == mepSysClass)
            {
                isValid = true;
            }
            return isValid;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BePipeSystemType(Pipe pipe, PipeSystemType mepSysClass)
        {
            bool isValid = false;
            try
            {
                // A missing system, or one that is not a PipingSystem, makes the cast null; the
                // exception is caught and false stays.
                if ((pipe.MEPSystem as PipingSystem).SystemType == mepSysClass)
                {
                    isValid = true;
                }
            }
            catch
            {
            }
                return isValid;
        }
        #endregion
    }
}
