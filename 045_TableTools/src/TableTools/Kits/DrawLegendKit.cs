/*
 * Turns the faces of a Revit family symbol's geometry into flat 2D curve loops for a legend, and
 * can then draw those loops as filled regions grouped in the active view. The constructor fixes a
 * view axis and a rotation that brings that axis onto +Z. GetLegendEdgeLoopList scales that
 * rotation, collects and sorts the faces, and turns each face's edges into lines or arcs in the
 * rotated frame. Those curves pass through a loop searcher, and every curve created widens the
 * shared 2D box exposed as BoundingBox. The static DrawFilledRegionAndCreateGroup then shifts the
 * loops, makes one filled region per face and groups them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

namespace TableTools.Kits
{
    /// <summary>
    /// Holds the view axis, the transform and the running 2D bounds of one symbol; each call to
    /// GetLegendEdgeLoopList scales the stored transform again, so scales accumulate across calls
    /// on one instance.
    /// </summary>
    public class DrawLegendKit
    {
        #region FIELD181

        /// <summary>【类型枚举】视图剖切标准名称
        ///     【注意】需要与视图旋转后的局部坐标系对应
        ///     【注意】VST_Top 不用转化，但需要将视图的 Center 移动到到原点位置
        /// </summary>
        public enum ViewSectionType
        {
            VST_Front,
            VST_Back,
            VST_Left,
            VST_Right,
            VST_Top,
            VST_Bottom
        }

        private readonly ExternalCommandData _cmdData;
        private readonly FamilySymbol _familySymbol;
        private readonly ViewDetailLevel _detailLevel;
        /// <summary>
        /// Unit axis the legend is viewed along; it decides which planar faces are kept or skipped,
        /// and which coordinate GetZeroCoordinatePointInView sets to zero.
        /// </summary>
        private readonly XYZ _direction;
        /// <summary>
        /// Origin-fixed rotation, later also scaled, applied to every edge point; all its parts are
        /// built at the origin, so it has no translation.
        /// </summary>
        private Transform _transform;
        private readonly XYZ _center;
        /// <summary>
        /// Stays null until the first line or arc is built, then grows by merging each new curve's
        /// box.
        /// </summary>
        private BoundingBoxUV _boundingBox2d;
        private bool _drawName;
        private bool _drawDimention;
        private readonly ViewSectionType _viewSectionType;

        #endregion

        /// <summary>
        /// Null if no line or arc has been produced yet, for example when the symbol has no solids.
        /// </summary>
        public BoundingBoxUV BoundingBox => _boundingBox2d;
        public DrawLegendKit(ExternalCommandData cmdData, FamilySymbol symbol, ViewSectionType viewSectionType,
            ViewDetailLevel detailLevel, XYZ position)
        {
            //直接使用归档好的族的视图朝向参数
            _cmdData = cmdData;
            _familySymbol = symbol;
            _detailLevel = detailLevel;
            _center = position;
            _viewSectionType = viewSectionType;
            // Assuming right-handed rotations, each case carries its _direction onto +Z, so the
            // view plane becomes XY. For Front, turning -90° about X sends (0,-1,0) to (0,0,1) and
            // model up (0,0,1) to (0,1,0). With *=, the Z or Y rotation is applied first: for
            // Left, -X turns to -Y, then to +Z.
            switch (viewSectionType)
            {
                case ViewSectionType.VST_Front:
                    _direction = -XYZ.BasisY;
                    _transform = Assist.RevitVersionFuncs.CreateRotationAtPoint(-XYZ.BasisX, Math.PI / 2, new XYZ(0, 0, 0));
                    break;
                case ViewSectionType.VST_Back:
                    _direction = XYZ.BasisY;
                    _transform = Assist.RevitVersionFuncs.CreateRotationAtPoint(-XYZ.BasisX, Math.PI / 2, new XYZ(0, 0, 0));
                    _transform *= Assist.RevitVersionFuncs.CreateRotationAtPoint(XYZ.BasisZ, Math.PI, new XYZ(0, 0, 0));
                    break;
                case ViewSectionType.VST_Left:
                    _direction = -XYZ.BasisX;
                    _transform = Assist.RevitVersionFuncs.CreateRotationAtPoint(-XYZ.BasisX, Math.PI / 2, new XYZ(0, 0, 0));
                    _transform *= Assist.RevitVersionFuncs.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2, new XYZ(0, 0, 0));
                    break;
                case ViewSectionType.VST_Right:
                    _direction = XYZ.BasisX;
                    _transform = Assist.RevitVersionFuncs.CreateRotationAtPoint(-XYZ.BasisX, Math.PI / 2, new XYZ(0, 0, 0));
                    _transform *= Assist.RevitVersionFuncs.CreateRotationAtPoint(-XYZ.BasisZ, Math.PI / 2, new XYZ(0, 0, 0));
                    break;
                case ViewSectionType.VST_Top:
                    _direction = XYZ.BasisZ;
                    _transform = Transform.Identity;
                    break;
                case ViewSectionType.VST_Bottom:
                    _direction = -XYZ.BasisZ;
                    _transform = Assist.RevitVersionFuncs.CreateRotationAtPoint(XYZ.BasisY, Math.PI, new XYZ(0, 0, 0));
                    _transform *= Assist.RevitVersionFuncs.CreateRotationAtPoint(XYZ.BasisZ, Math.PI, new XYZ(0, 0, 0));
                    break;
            }
        }

        /// <summary>
        /// Appends one entry per kept face to edgeLoopList, which must already exist, and always
        /// reports Succeeded; errors inside the loop search are swallowed per loop.
        /// </summary>
        public Result GetLegendEdgeLoopList(double scale,
            bool drawName,
            bool drawDimention,
            ref List<List<List<Curve>>> edgeLoopList)
        {
            _drawName = drawName;
            _drawDimention = drawDimention;
            //构造新变换
            _transform = _transform.ScaleBasis(scale);
            GetFamilyFaceCurveLoopList(ref edgeLoopList);

            return Result.Succeeded;
        }

        /// <summary>
        /// Each outer list item is a face and becomes one filled region, its inner lists being that
        /// face's loops. Revit requires an open transaction for FilledRegion.Create and group
        /// creation. groupId is written only when a group is made.
        /// </summary>
        public static Result DrawFilledRegionAndCreateGroup(ExternalCommandData cmdData,
            ElementId filledRegionTypeId,
            List<List<List<Curve>>> edgeLoopList,
            XYZ offset,
            string groupName,
            ref ElementId groupId)
        {
            // Only X and Y of the offset are used, so the regions stay in the z = 0 plane the
            // loops were flattened to.
            var translation = Assist.RevitVersionFuncs.CreateTranslation(new XYZ(offset.X, offset.Y, 0));


            var resultElementSet = new ElementSet();
            foreach (var face in edgeLoopList)
            {
                var curveLoopList = new List<CurveLoop>();
                foreach (var curveLoop in face)
                {
                    var currentCurveLoop = new CurveLoop();
                    // If Append throws (for example on curves that do not join end to end), the
                    // whole loop is dropped, not just the bad curve.
                    var flag = true;
                    foreach (var c in curveLoop)
                    {
                        var transformedCurve = Assist.RevitVersionFuncs.CreateTransformed(translation, c);
                        try
                        {
                            currentCurveLoop.Append(transformedCurve);
                        }
                        catch (Exception)
                        {
                            flag = false;
                            break;
                        }
                    }

                    if (flag)
                    {
                        curveLoopList.Add(currentCurveLoop);
                    }
                }

                try
                {
                    // All kept loops of one face go into a single region; if Create throws (for
                    // example on an empty or invalid loop set), that face is skipped and the rest
                    // still run.
                    var filledRegion = FilledRegion.Create(
                        cmdData.Application.ActiveUIDocument.Document,
                        filledRegionTypeId,
                        cmdData.Application.ActiveUIDocument.ActiveView.Id,
                        curveLoopList);
                    resultElementSet.Insert(filledRegion);
                }
                catch (Exception ex)
                {
                    var message = ex.Message;
                }
            }


            try //【NOTE】此处仅绘制填充区域
            {
                Group group = null;

                //将此族的填充区域组成组，然后返回组的 Id 使用
                if (resultElementSet.Size > 0)
                {
                    group = Assist.RevitVersionFuncs.NewGroup(cmdData.Application.ActiveUIDocument.Document,
                        resultElementSet);
                }

                if (group != null)
                {
                    // If renaming throws, the group keeps Revit's default name and its Id is still
                    // returned.
                    try
                    {
                        group.Name = groupName;
                    }
                    catch (Exception)
                    {
                        // ignored
                    }

                    groupId = group.Id;
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        #region METHOD

        #region CurveLoopList

        /// <summary>
        /// Faces come in sorted order. A planar face is taken exactly when IsParallel holds for its
        /// normal and the view axis. It is flattened onto the zero plane when its normal is under
        /// 90° from the axis, and skipped otherwise. Non-planar faces are always flattened. Every
        /// face that is not skipped adds one entry, even if it holds no loops.
        /// </summary>
        private void GetFamilyFaceCurveLoopList(ref List<List<List<Curve>>> edgeLoopList)
        {
            foreach (var face in GetFaceList())
            {
                List<List<Curve>> getLoops;

                if (face.GetType() == typeof(PlanarFace))
                {
                    var faceNormal = FaceNormal(face);
                    if (NorvaDor.Geometry.IsParallel(faceNormal, _direction))
                    {
                        getLoops = GetPlanarFaceLoops(face);
                    }
                    else
                    {
                        if (NorvaDor.Geometry.LessThan(faceNormal.AngleTo(_direction), Math.PI / 2))
                        {
                            getLoops = GetOtherFaceLoops(face);
                        }
                        else continue;
                    }
                }
                else
                {
                    getLoops = GetOtherFaceLoops(face);
                }

                var getFace = new List<List<Curve>>();
                foreach (var curveList in getLoops)
                {
                    // A new searcher per edge list; if one list fails, that loop contributes
                    // nothing while the face's other loops are still added.
                    var searcher = new TableTools.Utilities.LoopSearcher(_cmdData, true);
                    try
                    {
                        var getEdgeLoopList = searcher.GetEdgeLoopsByEdgeList(curveList);
                        getFace.AddRange(getEdgeLoopList);
                    }
                    catch (Exception ex)
                    {
                        var message = ex.Message;
                    }
                }

                edgeLoopList.Add(getFace);
            }
        }

        /// <summary>获取族的面
        /// </summary>
        /// <returns></returns>
        private List<Face> GetFaceList()
        {
            var faceList = new List<Face>();

            // Geometry is read at the stored detail level, so coarse and fine views of the same
            // symbol can yield different faces.
            GeometryElement elem = _familySymbol.get_Geometry(new Options
            {
                ComputeReferences = true,
                DetailLevel = _detailLevel
            });

            if (elem == null)
            {
                return faceList;
            }

            var geometryObjects = Assist.RevitVersionFuncs.GetGeometryObjectArray(elem);
            // Only Solid objects at the top level of the returned array are examined.
            foreach (var solid in geometryObjects.OfType<Solid>())
            {
                if (solid == null)
                {
                    continue;
                }

                foreach (Face face in solid.Faces)
                {
                    // Curved faces are always kept because they have no single normal to test.
                    if (face.GetType() != typeof(PlanarFace))
                    {
                        faceList.Add(face);
                        continue;
                    }

                    // A planar face perpendicular to the view is seen edge-on and would project to
                    // a line, so it is left out.
                    if (NorvaDor.Geometry.IsVertical(FaceNormal(face), _direction))
                    {
                        continue;
                    }

                    faceList.Add(face);
                }
            }

            // FaceSortComparison negates FacePositionComparer for the current section type, so
            // faces come out in that comparer's reverse order.
            faceList.Sort(FaceSortComparison);
            return faceList;
        }


        /// <summary>处理边缘
        /// </summary>
        /// <param name="curves">边缘回路的曲线</param>
        /// <param name="curve">收缩后的编缘回路的曲线</param>
        /// <returns></returns>
        private static void CurvesListCheckKit(ref List<Curve> curves, Curve curve)
        {
            // After RemoveAt, i-- keeps the index on the element that slid into the removed slot,
            // so no curve is skipped.
            var i = 0;
            if (curve.GetType() == typeof(Line))
            {
                var onlyToCheckb = curve as Line;

                for (; i < curves.Count; i++)
                {
                    var check = curves[i];

                    //【NOTE】只处理同类曲线
                    if (check.GetType() != typeof(Line))
                    {
                        continue;
                    }

                    // BerParallelAndOverlaps widens onlyToCheckb in place, so each later line is
                    // tested against the already merged span.
                    if (!BerParallelAndOverlaps(check as Line, ref onlyToCheckb)) continue;
                    curves.RemoveAt(i);
                    i--;
                }

                // The merged line is appended once, after all lines it absorbed were removed;
                // curves that are neither Line nor Arc are not added.
                curves.Add(onlyToCheckb);
            }
            else if (curve.GetType() == typeof(Arc))
            {
                var onlyToCheckb = curve as Arc;
                for (; i < curves.Count; i++)
                {
                    var check = curves[i];

                    if (check.GetType() != typeof(Arc))
                    {
                        continue;
                    }

                    if (!Arc_In(check as Arc, ref onlyToCheckb)) continue;
                    curves.RemoveAt(i);
                    i--;
                }

                curves.Add(onlyToCheckb);
            }
        }

        /// <summary>
        /// Returns false unless the lines are parallel and each has an endpoint on the other. On
        /// true, second is replaced by a line spanning both. Example on one axis: first 2→0 and
        /// second 1→3 give firstStart and secondStart on the other segment, so the result runs
        /// firstEnd 0 to secondEnd 3.
        /// </summary>
        private static bool BerParallelAndOverlaps(Line first, ref Line second)
        {
            //给定两条共线的线
            //下述方法：
            //【NOTE】先看是否有点包含，
            //【NOTE】再看反过来是否有包含，
            //【NOTE】如果有，以此根据起点终点建立新的线
            var firstStart = first.GetHYEndPoint(0);
            var firstEnd = first.GetHYEndPoint(1);
            var direction1 = firstEnd - firstStart;
            var secondStart = second.GetHYEndPoint(0);
            var secondEnd = second.GetHYEndPoint(1);
            var direction2 = secondEnd - secondStart;
            if (!NorvaDor.Geometry.IsParallel(direction1, direction2))
            {
                return false;
            }
            var oneToTwoStart = NorvaDor.Geometry.Is_Point_OnSegment(secondStart, secondEnd, firstStart);
            var oneToTwoEnd = NorvaDor.Geometry.Is_Point_OnSegment(secondStart, secondEnd, firstEnd);
            if (!oneToTwoStart && !oneToTwoEnd)
            {
                return false;
            }

            var twoOneToStart = NorvaDor.Geometry.Is_Point_OnSegment(firstStart, firstEnd, secondStart);
            var twoOneToEnd = NorvaDor.Geometry.Is_Point_OnSegment(firstStart, firstEnd, secondEnd);
            if (!twoOneToStart && !twoOneToEnd)
            {
                return false;
            }

            //求开始点和结束点
            XYZ startPoint = null;
            XYZ endPoint = null;
            // Checking containment first means that, when one segment lies inside the other, the
            // result is simply the outer segment.
            if (oneToTwoStart & oneToTwoEnd)
            {
                startPoint = secondStart;
                endPoint = secondEnd;
            }
            else if (twoOneToStart & twoOneToEnd)
            {
                startPoint = firstStart;
                endPoint = firstEnd;
            }
            else if (oneToTwoStart & twoOneToStart)
            {
                startPoint = firstEnd;
                endPoint = secondEnd;
            }
            else if (oneToTwoStart & twoOneToEnd)
            {
                startPoint = firstEnd;
                endPoint = secondStart;
            }
            else if (oneToTwoEnd & twoOneToStart)
            {
                startPoint = firstStart;
                endPoint = secondEnd;
            }
            else if (oneToTwoEnd & twoOneToEnd)
            {
                startPoint = firstStart;
                endPoint = secondStart;
            }

            second = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(startPoint, endPoint);
            return true;
        }

        private static bool Arc_In(Arc first, ref Arc second)
        {
            return false;
        }

        private XYZ FaceNormal(Face selectedFace)
        {
            // Uses the midpoint of the first edge of the first loop; for a planar face the normal
            // is the same everywhere, so any point on it gives the face normal.
            var edgeUv = selectedFace.EdgeLoops[0][0].EvaluateOnFace(0.5, selectedFace);
            return selectedFace.ComputeNormal(edgeUv);
        }

        /// <summary>
        /// Points are transformed in place and then joined in order; fewer than two points give an
        /// empty list. Segments of 1 mm or less are dropped, and if a transform throws, only the
        /// lines built so far are returned.
        /// </summary>
        private List<Line> CurvesToLines(IList<XYZ> points)
        {
            var lineList = new List<Line>();
            if (points.Count < 2)
            {
                return lineList;
            }

            try
            {
                //【NOTE】先在这里转换，方便后面处理标注中的点
                for (var i = 0; i < points.Count; i++)
                {
                    // Overwrites the caller's list, so after this call that list holds transformed
                    // points.
                    points[i]=NorvaDor.Geometry.TransformPoint(points[i], _transform);
                }

                //【NOTE】根据转换后的点连线创建线
                for (var i = 1; i < points.Count; i++)
                {
                    var startBefore = points[i - 1];
                    var endBefore = points[i];
                    //【NOTE】由于圆角贴近并映射在一个平面中，过小的线段会造成偏差，
                    //　　　　因此先判断，如果属于这种，就不显示了
                    var line = CreateLine(startBefore, endBefore);
                    if (null != line)
                    {
                        lineList.Add(line);
                    }
                }
            }
            catch (Exception e)
            {
                var message = e.Message;
                return lineList;
            }

            return lineList;
        }

        /// <summary>
        /// Used for ellipses on faces parallel to the view: the tessellated points become a chain
        /// of short straight lines.
        /// </summary>
        private List<Line> CurvesToLines(Curve sourceCurve)
        {
            var points = sourceCurve.Tessellate();

            return CurvesToLines(points);
        }

        /// <summary>
        /// Tessellates any curve, sets the view-axis coordinate of each point to zero, then
        /// transforms and joins them; a curve that cannot be tessellated gives no lines.
        /// </summary>
        private List<Line> ZeroPlaneCurveToLines(Curve sourceCurve)
        {
            IList<XYZ> points = new List<XYZ>();
            try
            {
                points = sourceCurve.Tessellate();
            }
            catch (Exception)
            {
                return new List<Line>();
            }

            if (points == null)
            {
                return new List<Line>();
            }

            //【NOTE】转化成直线
            IList<XYZ> to_CurvesToLines_Points = new List<XYZ>();
            for (var j = 0; j < points.Count; j++)
            {
                if (points[j] == null)
                {
                    continue;
                }

                var dChangeToLegendPoint = GetZeroCoordinatePointInView(points[j]);
                if (dChangeToLegendPoint != null)
                {
                    to_CurvesToLines_Points.Add(dChangeToLegendPoint);
                }
            }

            //处理后点全部转移到0平面

            return CurvesToLines(to_CurvesToLines_Points);
        }

        /// <summary>
        /// Despite the name, returns a single Arc, rebuilt from the transformed start, end and a
        /// computed midpoint. It returns null when the transformed chord is 1 mm or less, or when
        /// arc creation throws.
        /// </summary>
        private Arc ArcToLines(Arc sourceCurve)
        {
            var originStart = sourceCurve.GetHYEndPoint(0);
            var originEnd = sourceCurve.GetHYEndPoint(1);
            var originCenter = sourceCurve.Center;
            var originNormal = sourceCurve.Normal;

            var stirEndStart = NorvaDor.Geometry.TransformPoint(originStart, _transform);
            var stirEndEnd = NorvaDor.Geometry.TransformPoint(originEnd, _transform);
            var stirEndCenter = NorvaDor.Geometry.TransformPoint(originCenter, _transform);
            // Since the transform has no translation, treating the normal as a point rotates it,
            // and a scale other than 1 also changes its length.
            var stirEndNormal = NorvaDor.Geometry.TransformPoint(originNormal, _transform);

            //【NOTE】中间点应该和方向有关
            var middle = NorvaDor.Geometry.CalculatMidPoint(stirEndStart, stirEndEnd, stirEndCenter, stirEndNormal);
            // The test uses transformed points, so the 1 mm limit applies to the scaled legend
            // size, not the model size.
            if (NorvaDor.Geometry.Lessthan_Or_Equal((stirEndEnd - stirEndStart).GetLength(), Assist.AssistFunc.mmToFeet(1)))
            {
                return null;
            }

            Arc arc = null;
            try
            {
                //【NOTE】弃用原始变换直线方法，弧线直接创建线
                arc = _cmdData.Application.ActiveUIDocument.Document.CreatHYArc(stirEndStart, stirEndEnd, middle);
            }
            catch (Exception)
            {
                return null;
            }

            try
            {
                // The first curve sets the box; later ones merge into it, and a null box for a new
                // curve leaves the running box as it was.
                if (_boundingBox2d == null)
                {
                    _boundingBox2d = NorvaDor.Geometry.CalculateBoundingBox2D(arc);
                }
                else
                {
                    var newBoundingBox2D =
                        NorvaDor.Geometry.CalculateBoundingBox2D(arc);
                    if (newBoundingBox2D != null)
                    {
                        _boundingBox2d = NorvaDor.Geometry.BoundingBoxesMerge(_boundingBox2d, newBoundingBox2D);
                    }
                }
            }
            catch (Exception)
            {
                return arc;
            }

            return arc;
        }

        /// <summary>通过上一个点，下一个点创建平面视图中的直线
        /// </summary>
        /// <param name="startPt">起点</param>
        /// <param name="endPt">终点</param>
        /// <returns></returns>
        private Line CreateLine(XYZ startPt, XYZ endPt)
        {
            if (NorvaDor.Geometry.Lessthan_Or_Equal((endPt - startPt).GetLength(), Assist.AssistFunc.mmToFeet(1)))
            {
                return null;
            }

            Line line = null;
            try
            {
                line = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(new XYZ(startPt.X, startPt.Y, 0),
                    new XYZ(endPt.X, endPt.Y, 0));
            }
            catch (Exception)
            {
                return null;
            }

            try
            {
                if (_boundingBox2d == null)
                {
                    _boundingBox2d = NorvaDor.Geometry.CalculateBoundingBox2D(line);
                }
                else
                {
                    var newBoundingBox2D =
                        NorvaDor.Geometry.CalculateBoundingBox2D(line);
                    if (newBoundingBox2D != null)
                    {
                        _boundingBox2d = NorvaDor.Geometry.BoundingBoxesMerge(_boundingBox2d, newBoundingBox2D);
                    }
                }
            }
            catch (Exception)
            {
                return line;
            }

            return line;
        }

        private Line LineToLines(Line sourceCurve)
        {
            // The line's endpoints are transformed without flattening, which is exact for faces
            // parallel to the view.
            var originStart = sourceCurve.GetHYEndPoint(0);
            var originEnd = sourceCurve.GetHYEndPoint(1);

            var stirEndStart = NorvaDor.Geometry.TransformPoint(originStart, _transform);
            var stirEndEnd = NorvaDor.Geometry.TransformPoint(originEnd, _transform);

            return CreateLine(stirEndStart, stirEndEnd);
        }

        /// <summary>
        /// Only the spline's two endpoints are kept, so the drawn edge is the straight chord and
        /// its bends are lost.
        /// </summary>
        private Line HermiteSplineToLines(HermiteSpline sourceCurve)
        {
            var originStart = sourceCurve.GetHYEndPoint(0);
            var originEnd = sourceCurve.GetHYEndPoint(1);

            var stirEndStart = NorvaDor.Geometry.TransformPoint(originStart, _transform);
            var stirEndEnd = NorvaDor.Geometry.TransformPoint(originEnd, _transform);

            return CreateLine(stirEndStart, stirEndEnd);
        }

        /// <summary>
        /// Unlike LineToLines, the endpoints are first set onto the zero plane of the view axis,
        /// which projects edges of slanted faces before rotating them.
        /// </summary>
        private Line PointToLines(Line sourceCurve)
        {
            var originStart = GetZeroCoordinatePointInView(sourceCurve.GetHYEndPoint(0));
            var originEnd = GetZeroCoordinatePointInView(sourceCurve.GetHYEndPoint(1));
            var stirEndStart = NorvaDor.Geometry.TransformPoint(originStart, _transform);
            var stirEndEnd = NorvaDor.Geometry.TransformPoint(originEnd, _transform);

            return CreateLine(stirEndStart, stirEndEnd);
        }

        /// <summary>
        /// Sets to zero the coordinate along whichever axis _direction lies on: X for Left or
        /// Right, Y for Front or Back, else Z. Example with Front (0,-1,0): the point (3,5,2)
        /// becomes (3,0,2).
        /// </summary>
        private XYZ GetZeroCoordinatePointInView(XYZ point)
        {
            XYZ b = null;
            try
            {
                if (!NorvaDor.Geometry.IsEqual(_direction.X, 0))
                {
                    b = new XYZ(0, point.Y, point.Z);
                }
                else if (!NorvaDor.Geometry.IsEqual(_direction.Y, 0))
                {
                    b = new XYZ(point.X, 0, point.Z);
                }
                else
                {
                    b = new XYZ(point.X, point.Y, 0);
                }
            }
            catch (Exception e)
            {
                var message = e.Message;
                return b;
            }

            return b;
        }

        /// <summary>
        /// One curve list per edge loop of a face parallel to the view. Lines and splines become
        /// single lines, arcs stay arcs, ellipses are tessellated, and any other curve type is left
        /// out of the loop.
        /// </summary>
        private List<List<Curve>> GetPlanarFaceLoops(Face sourceFace)
        {
            List<List<Curve>> loops = new List<List<Curve>>();
            foreach (EdgeArray face in sourceFace.EdgeLoops)
            {
                var facesToCheck = new List<Curve>();
                foreach (Edge edge in face)
                {
                    var source = edge.AsCurve();

                    if (source.GetType() == typeof(Line))
                    {
                        var transformedCurve = LineToLines(source as Line);
                        if (null != transformedCurve)
                        {
                            facesToCheck.Add(transformedCurve);
                        }
                    }
                    else if (source.GetType() == typeof(Arc))
                    {
                        var transformedCurve = ArcToLines(source as Arc);
                        if (null != transformedCurve)
                        {
                            facesToCheck.Add(transformedCurve);
                        }
                    }
                    else if (source.GetType() == typeof(Ellipse))
                    {
                        var linesToTest = CurvesToLines(source);
                        facesToCheck.AddRange(linesToTest);
                    }
                    else if (source.GetType() == typeof(HermiteSpline))
                    {
                        var transformedCurve = HermiteSplineToLines(source as HermiteSpline);
                        if (null != transformedCurve)
                        {
                            facesToCheck.Add(transformedCurve);
                        }
                    }
                }

                loops.Add(facesToCheck);
            }

            return loops;
        }

        /// <summary>
        /// For slanted planar or curved faces, every edge is projected onto the zero plane;
        /// straight edges stay single lines, and all other curves become tessellated segments.
        /// </summary>
        private List<List<Curve>> GetOtherFaceLoops(Face sourceFace)
        {
            List<List<Curve>> loops = new List<List<Curve>>();
            foreach (EdgeArray face in sourceFace.EdgeLoops)
            {
                var facesToCheck = new List<Curve>();
                foreach (Edge edge in face)
                {
                    var source = edge.AsCurve();

                    if (source.GetType() == typeof(Line))
                    {
                        var transformedCurve = PointToLines(source as Line);
                        if (null != transformedCurve)
                        {
                            facesToCheck.Add(transformedCurve);
                        }
                    }
                    else
                    {
                        var linesToTest = ZeroPlaneCurveToLines(source);
                        facesToCheck.AddRange(linesToTest);
                    }
                }

                loops.Add(facesToCheck);
            }

            return loops;
        }

        private int FaceSortComparison(Face first, Face second)
        {
            // Negating the comparer's result reverses its order without changing which faces
            // compare as equal.
            return -FacePositionComparer.Compare(first, second, _viewSectionType);
        }

        #endregion

        #endregion
    }
}
