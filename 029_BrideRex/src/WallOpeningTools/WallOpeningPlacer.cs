/*
 * Annotates a wall opening (a family instance with a point location) on a plan view with
 * dimensions and two lines of text. CreateWallOpening first runs FindTransom, which measures where
 * the opening outline crosses a wall side line and stores that length in transomDistance. Then,
 * inside one Revit transaction, it draws dimensions either against grid curves
 * (AnnotateGridOpening) or against wall face data (AnnotateWallOpening). LabelOpening then builds
 * size and elevation text through BuildLabelText, which reads family parameters,
 * GetBottomFacePoints and the stored transomDistance. The grid path appends to the caller's points
 * list before LabelOpening reads the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using WelviVio.LIB;
using WelviVio.Revit;
using BrideRex;
using NorvaDor;

namespace WallOpeningTools
{
    /// <summary>
    /// Instances keep transomDistance between calls, so reusing one instance carries the last
    /// measured value into a later call whose outline crosses no side line.
    /// </summary>
    internal class WallOpeningPlacer : Commands.AddInCommand//推拉门
    {
        /// <summary>
        /// A length in Revit internal feet. BuildLabelText converts it with feetTomm and treats 0
        /// as no transom. Only FindTransom writes it, and only when an outline edge crosses a wall
        /// side line.
        /// </summary>
        private double transomDistance; //冒头距墙内侧距离
        /// <summary>
        /// points is the opening outline in plan and must hold at least four corners, since
        /// FindTransom indexes corners 0 to 3. labelType selects the text format in BuildLabelText.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CreateWallOpening(ElementModels.HostElementLink hostLink, Wall wall, List<XYZ> points, ViewPlan viewPlan
            , Dictionary<XYZ, DataWall> wallData, Dictionary<XYZ, List<Curve>> gridCurves, Document doc, int labelType)
        {
            // Set before the Transaction is built, because the transaction is opened on
            // RevitDocument.
            RevitDocument = doc;
            // Runs outside the transaction because it only reads geometry and sets
            // transomDistance, which the labelling step inside the transaction needs.
            FindTransom(wall, hostLink,
            points);
            Transaction trans = new Transaction(RevitDocument,
            ResourceStrings.StringLookup
            .GetString(0)); //启动事务
            // Any exception from the dimensioning or labelling steps rolls back everything created
            // so far and is swallowed, so the caller receives no failure signal.
            try
            {
                trans.Start();
                // The static flag chooses between dimensioning against grid curves and against
                // wall face data. The bool each path returns is ignored, and labelling runs either
                // way.
                if (OpeningViewDataSetForm.BRadSelGrid) //是否选择网格
                {
                    AnnotateGridOpening(hostLink, points, viewPlan,
            gridCurves); //标注选择网格时生成的门窗
                }
                else//如果是立面门窗
                {
                    AnnotateWallOpening(hostLink, wall, points, viewPlan,
            wallData); //标注立面门窗
                }

                LabelOpening(hostLink, points, viewPlan,
            labelType); //在目标轴上标注门窗
                trans.Commit(); //提交
            }
            catch (Exception )//回滚
            {
                trans.RollBack();
            }
        }
        /// <summary>
        /// Places the two texts near the opening. points is sorted by Y into a new list, and the
        /// midpoint of its first two entries is the dimension anchor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LabelOpening(ElementModels.HostElementLink hostLink, List<XYZ> points, ViewPlan viewPlan
            , int labelType)
        {
            string elevationText = null;
            string sizeText = null;
            // Level elevation in feet, used to turn the lowest bottom-face Z into a height above
            // this view's level.
            double levelElevation =
            viewPlan.GenLevel.Elevation;
            // If it returns false, there is no text and no label is drawn; the dimensions stay.
            if (!BuildLabelText(hostLink,
            labelType, levelElevation, ref elevationText,
            ref sizeText))
            {
                return;
            }
            points = points.OrderBy(
            (o1) => o1.Y)
            .ToList(); //按照y值进行排序
            // Example: points (0,0), (2,5), (1,1), (3,6) sort to (0,0) and (1,1) first, so center
            // is (0.5,0.5). The text point then sits mmToFeet(800) toward +X and mmToFeet(400)
            // toward −Y of it.
            XYZ center = points[0].Add(points[1]).Divide(2);
            XYZ textPoint = new XYZ(center.X +
            NumbericTools.mmToFeet(800), center.Y - NumbericTools.mmToFeet(400),
            center.Z); //计算图片中心点坐标
            DrawOpeningLabels(center, textPoint, sizeText, elevationText, viewPlan); //标注门窗
        }
        /// <summary>
        /// Draws one dimension from the opening to a wall face. It takes the wallData entry whose
        /// key is nearest the insert point, offsets one of that entry's faces toward the opening
        /// and measures to the closest outline point. Returns false when wallData is empty or
        /// neither face is parallel to the centre line. The wall's location curve must be a Line,
        /// and points needs at least two entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool AnnotateWallOpening(ElementModels.HostElementLink hostLink, Wall wall, List<XYZ> points
            , ViewPlan viewPlan, Dictionary<XYZ, DataWall> wallData)
        {
            XYZ insertPoint = null;
            Curve wallCurve =
            (wall.Location
            as LocationCurve).Curve;
            LocationPoint location =
            hostLink.HostElement.Location
            as LocationPoint;
            // A linked host element's location is in the link's coordinates, so it is moved into
            // this model with the link transform. Otherwise it is used as is.
            if (hostLink.LinkInstance != null)
            {
                Transform transform =
            hostLink.LinkInstance.GetTransform();
                insertPoint = transform.OfPoint(location.Point);
            }
            else
            {
                insertPoint = location.Point;
            }

            DataWall nearestData = null;
            // Entries whose face curves match this wall's location line are preferred. When none
            // match, the full wallData stays, so the nearest entry may come from another wall.
            if (
            FilterWallData(wall, wallData,
            out Dictionary<XYZ, DataWall> filteredData))
            {
                wallData = filteredData;
            }

            // Sorting by key distance to the insert point and rebuilding the dictionary lets
            // ElementAt(0) below read the nearest entry.
            wallData = wallData.OrderBy(
            (o1) => o1.Key.DistanceTo(insertPoint))
            .ToDictionary((o1) => o1.Key, (o1) => o1.Value);
            if (wallData.Count > 0)
            {
                nearestData = wallData.ElementAt(0).Value;
            }
            else
            {
                return false;
            }

            Line wallLine = wallCurve as
            Line; //当前墙中心线
            ObmeMex hyWallLine = new ObmeMex(wallLine);
            Line firstFace = nearestData.curvrFirst as Line; //墙面
            Line secondFace = nearestData.curveSecond as Line; //墙面
            double firstWidth = nearestData.dFirstWallWidth; //第一面墙宽度
            double secondWidth = nearestData.dSecondWallWidth; //第二面墙宽度
            if (!hyWallLine.IsParallel(firstFace, 0.0001) && !hyWallLine.IsParallel(secondFace, 0.0001))//当前墙中心线不平行墙面
            {
                return false;
            }

            Line parallelFace = null; //与墙平行的墙面
            double faceWidth = 0; //墙宽度
            // The faces are used crosswise. When the centre line is parallel to curvrFirst,
            // curveSecond becomes the reference face with dFirstWallWidth as the offset, and the
            // reverse applies for the second face. When both are parallel, the first branch wins.
            if (hyWallLine.IsParallel(firstFace, 0.0001)) //当前墙中心线平行第一面墙
            {
                parallelFace = secondFace; //墙面
                faceWidth = firstWidth; //墙宽度
            }
            else if (hyWallLine.IsParallel(secondFace, 0.0001))//当前墙中心线平行第二面墙
            {
                parallelFace = firstFace; //墙面
                faceWidth = secondWidth; //墙宽度
            }

            // Flattening the insert point to the centre line's Z keeps the projection and the
            // direction in plan. The direction points from the face toward the opening.
            XYZ levelPoint = new XYZ(insertPoint.X, insertPoint.Y, (wallLine as
            Curve).GetEndPoint(0).Z); //与当前门同Z的点
            XYZ footPoint = new ObmeMex(parallelFace).GetProject(levelPoint); //垂足点
            XYZ direction = levelPoint.Subtract(footPoint).Normalize(); //方向从墙面指向墙中心线
            List<XYZ> projectedPoints = new List<XYZ>();
            points.ForEach(
            (o1) => projectedPoints.Add(new XYZ(o1.X, o1.Y, parallelFace.GetEndPoint(0).Z)));
            // Shifting the face by faceWidth along that direction gives the line the dimension is
            // measured from. The sort then puts the outline point closest to it at
            // projectedPoints[0].
            Curve referenceCurve = Geometry2.GeometryHelper.OffsetCurve(parallelFace, direction, faceWidth);
            projectedPoints = projectedPoints.OrderBy(
            (o1) => referenceCurve.Distance(o1))
            .ToList();
            XYZ projectPoint = new ObmeMex(referenceCurve as Line).GetProject(projectedPoints[0]);
            // The dimension direction runs from the closest outline point toward the second
            // closest. The dimension line runs from that point's projection on the offset face to
            // the point itself.
            XYZ dimensionDirection = projectedPoints[0].Subtract(projectedPoints[1]).Normalize();
            Line dimensionLine = Line.CreateBound(projectPoint, projectedPoints[0]);
            DrawDimension(projectedPoints[0], projectPoint, dimensionDirection, viewPlan, dimensionLine, false);
            return true;
        }
        /// <summary>
        /// Dimensions the opening against the wall curves stored under the gridCurves key nearest
        /// the host location. The outline is closed into edges at the key's Z and intersected with
        /// those curves, and the crossing count picks the layout. Counts 0, 2 and 4 draw
        /// dimensions, any other count draws nothing, and false is returned only when gridCurves is
        /// empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool AnnotateGridOpening(ElementModels.HostElementLink hostLink, List<XYZ> points, ViewPlan viewPlan
            , Dictionary<XYZ, List<Curve>> gridCurves)
        {
            XYZ origin = null;
            LocationPoint location =
            hostLink.HostElement.Location
            as LocationPoint;
            if (hostLink.LinkInstance != null)
            {
                Transform transform =
            hostLink.LinkInstance.GetTransform();
                origin = transform.OfPoint(location.Point);
            }
            else
            {
                origin = location.Point;
            }

            XYZ nearestKey = null;
            List<Curve> wallCurves = null;
            gridCurves = gridCurves.OrderBy(
            (o1) => o1.Key.DistanceTo(origin))
            .ToDictionary((o1) => o1.Key, (o1) => o1.Value);
            if (gridCurves.Count > 0)
            {
                nearestKey = gridCurves.ElementAt(0).Key;
                wallCurves = gridCurves.ElementAt(0).Value;
            }
            else
            {
                return false;
            }

            // cornerPoints is copied before points[0] is appended below. That append changes the
            // caller's list, which CreateWallOpening later passes to LabelOpening.
            List<XYZ>
            cornerPoints = new List<XYZ>();
            points.ForEach(
            (o1) => cornerPoints.Add(o1));
            points.Add(points[0]);
            List<Line>
            gridLines = new List<Line>();
            List<XYZ>
            gridPoints = new List<XYZ>();
            // After the append, n outline points give n closing edges. With 4 corners the list has
            // 5 entries, and the loop builds edges 0-1, 1-2, 2-3 and 3-0, recording each edge's
            // start point.
            for (int i = 0; i < points.Count - 1; i++) //遍历网格点生成网格线
            {
                XYZ startPoint = new XYZ(points[i].X, points[i].Y, nearestKey.Z); //与网格点同Z轴的点
                XYZ endPoint = new XYZ(points[i + 1].X, points[i + 1].Y, nearestKey.Z); //与网格点同Z轴的点
                Line gridLine = Line.CreateBound(startPoint, endPoint); //生成网格线
                gridLines.Add(gridLine);
                if (i < points.Count)
                {
                    gridPoints.Add(startPoint);
                }
            }

            List<XYZ> intersections = new List<XYZ>();
            List<Line> crossLines = new List<Line>();
            foreach (Line gridLine in gridLines) //遍历网格线
            {
                // crossLines gets a grid edge once for each wall curve it crosses, so it stays
                // index-aligned with intersections and can hold the same edge twice.
                foreach (Curve wallCurve in wallCurves) //遍历墙中心线
                {
                    XYZ intersection = new ObmeMex(wallCurve as Line
                        ).IntersectionPoint(gridLine); //获取墙中心线与网格线的焦点
                    if (
            intersection != null)
                    {
                        intersections.Add(intersection); //添加到焦点列表
                        crossLines.Add(gridLine); //添加网格线到列表
                    }
                }
            }

            // No crossings: the outline corner nearest the key is dimensioned to its foot points
            // on the first two wall curves. With fewer than two wall curves, reading footPoints[1]
            // raises an exception and the transaction rolls back.
            if (intersections.Count ==
            0) //如果焦点列表没有数据，说明选中的是直线墙
            {
                gridPoints = gridPoints.OrderBy(
            (o1) => o1.DistanceTo(nearestKey)).ToList(); //网格点按照距离最近墙中心端点排序
                XYZ trackPoint = gridPoints[0]; //获取跟踪点
                List<XYZ> footPoints = new List<XYZ>();
                foreach (Curve wallCurve in
            wallCurves) //遍历墙中心线
                {
                    ObmeMex obmeMex = new ObmeMex(wallCurve as Line);
                    footPoints.Add(obmeMex.GetProject(trackPoint)); //获取跟踪点与墙中心线的垂足点
                }

                // One direction, from the second foot point to the tracked corner, is reused for
                // both dimensions.
                XYZ direction =
            trackPoint.Subtract(footPoints[1]).Normalize();
                DrawSpanDimension(footPoints[0], trackPoint, direction, viewPlan);
                DrawSpanDimension(footPoints[1], trackPoint, direction, viewPlan);
            }

            // Two crossings: a wall curve parallel to a crossing edge serves as reference. The
            // break leaves only the inner loop, so the last wall curve parallel to any crossing
            // edge is kept. If none is parallel, parallelCurve stays null and the sort below
            // raises an exception.
            if (intersections.Count == 2) //如果焦点大于1，说明选中的是弧形墙
            {
                Curve parallelCurve = null; //用来保存平行墙中心线
                foreach (Curve wallCurve in wallCurves)
                {
                    ObmeMex obmeMex = new ObmeMex(wallCurve as Line);
                    foreach (Line crossLine in crossLines)
                    {
                        if (
            obmeMex.IsParallel(crossLine, 0.0001))
                        {
                            parallelCurve = wallCurve;
                            break;
                        }
                    }
                }

                // After sorting, intersections[0] is the crossing nearest the parallel curve, and
                // crossLines[0] is the crossing edge nearest the key point.
                intersections = intersections.OrderBy(
            (o1) => parallelCurve.Distance(o1))
                .ToList(); //按照焦点到平行墙中心线的距离排序
                crossLines =
            crossLines.OrderBy((o1) => o1.Distance(
            nearestKey)).ToList(); //按照网格线到当前墙中心线的距离排序

                ObmeMex hyParallel = new ObmeMex(parallelCurve as Line);
                XYZ startPoint =
            hyParallel.GetProject(
            crossLines[0].GetEndPoint(0)); //排序后第一个网格线端点到平行墙中心线的垂足以后作为起始点来生成图片

                XYZ gridDirection =
            crossLines[0].GetEndPoint(0).Subtract(intersections[0]).Normalize(); //方向为离远的网格点指向近的网格点
                XYZ wallDirection =
            intersections[0].Subtract(nearestKey).Normalize(); //方向为离平行墙中心线的距离最近的焦点指向墙中心线上对应的点

                // The first dimension runs from the start of that edge to its projection on the
                // parallel curve. The next two run from each end of the edge to the nearest
                // crossing, along the direction from that crossing toward the key point.
                DrawSpanDimension(crossLines[0].GetEndPoint(0), startPoint, gridDirection, viewPlan);
                DrawSpanDimension(
            crossLines[0].GetEndPoint(0), intersections[0], -wallDirection, viewPlan);
                DrawSpanDimension(
            crossLines[0].GetEndPoint(1), intersections[0], -wallDirection, viewPlan);
            }

            // Four crossings: the outline corner nearest the key is found, and every grid edge
            // that ObmeMex reports as containing it gets two dimensions.
            if (intersections.Count == 4)//如果是宿舍
            {
                List<Line> cornerLines = new List<Line>();
                cornerPoints = cornerPoints.OrderBy(
            (o1) => o1.DistanceTo(nearestKey)).ToList(); //网格点按照距离墙中心线最近的端点排序
                foreach (Line gridLine in gridLines)
                {
                    if (
            new ObmeMex(gridLine).IsPointOnLine(cornerPoints[0]))
                    {
                        cornerLines.Add(gridLine); //所有与距离墙中心线最近的端点一致的网格线
                    }
                }

                // For each such edge, the crossing nearest that edge is chosen. Dimensions run
                // from the edge start to that crossing and across the whole edge, both along the
                // direction from the key point toward the crossing.
                foreach (Line cornerLine in cornerLines) //在柱的左右两侧标注距离
                {
                    intersections = intersections.OrderBy(
            (o1) => cornerLine.Distance(o1))
                    .ToList();
                    XYZ
            direction = nearestKey.Subtract(intersections[0]).Normalize(); //方向为离远的网格点指向近的网格点
                    DrawSpanDimension(cornerLine.GetEndPoint(0), intersections[0], -direction, viewPlan);
                    DrawSpanDimension(cornerLine.GetEndPoint(0), cornerLine.GetEndPoint(1), -direction, viewPlan);
                }
            }

            return true;
        }
        /// <summary>
        /// Fills elevationText and sizeText from family parameters and from the opening's lowest
        /// bottom-face point. Parameter values are read in feet and converted to millimetres, and
        /// missing parameters leave 0. labelType picks one of four formats: 0; 1 to 3; 4; and every
        /// other value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private
            bool BuildLabelText(ElementModels.HostElementLink hostLink, int labelType, double levelElevation, ref string elevationText, ref string sizeText)//生成标注文本
        {
            List<XYZ>
            facePoints = GetBottomFacePoints(hostLink);
            // A null or empty list returns false here, before facePoints[0] is read.
            if (facePoints == null || facePoints.Count == 0)
            {
                return false;
            }

            facePoints = facePoints.OrderBy(
            (o1) => o1.Z).ToList(); //得到的点从小到大排序
            // After the ascending sort, this is the bottom-face origin with the smallest Z.
            XYZ lowestPoint = facePoints[0];
            // instance.Symbol is read further down, so the host element must be a FamilyInstance.
            FamilyInstance instance =
            (hostLink.HostElement as FamilyInstance); //类型为族实例
            double sillHeight = 0; //窗台高
            double height = 0; //窗高
            double unconnectedHeight =
            0; //UnConditiondHeight
            double doorHeight = 0; //门高
            double frameWidth = 0; //frameWidth
            double lintelHeight = 0;
            double otherSize = 0;
            double width =
            0; //width
            Parameter widthParam = FindParameter(instance, ResourceStrings.StringLookup
            .GetString(10));
            Parameter sillParam = FindParameter(instance, ResourceStrings.StringLookup
            .GetString(18));
            Parameter heightParam = FindParameter(instance, ResourceStrings.StringLookup
            .GetString(26));
            Parameter openingHeightParam = FindParameter(instance, ResourceStrings.StringLookup
            .GetString(34));
            Parameter kWidthParam = FindParameter(instance, ResourceStrings.StringLookup
            .GetString(42));
            Parameter unconnectedParam = FindParameter(instance, ResourceStrings.StringLookup
            .GetString(50));
            Parameter doorHeightParam = FindParameter(instance, ResourceStrings.StringLookup
            .GetString(62));
            Parameter frameWidthParam = FindParameter(instance, ResourceStrings.StringLookup
            .GetString(74));
            Parameter lintelParam = FindParameter(instance, ResourceStrings.StringLookup
            .GetString(86));
            Parameter otherParam = FindParameter(instance, ResourceStrings.StringLookup
            .GetString(98));
            // width is assigned by three lookups in turn. When several exist, the last non-null of
            // widthParam, openingHeightParam and kWidthParam wins.
            if (widthParam != null)
            {
                width = NumbericTools.feetTomm(widthParam.AsDouble()); //width
            }

            if (sillParam != null)
            {
                sillHeight = NumbericTools.feetTomm(sillParam.AsDouble()); //DesiredSillHeight
            }

            if (heightParam !=
            null)
            {
                height = NumbericTools.feetTomm(heightParam.AsDouble()); //Height
            }

            if (openingHeightParam != null)
            {
                width = NumbericTools.feetTomm(openingHeightParam.AsDouble());
            }

            if (kWidthParam != null)
            {
                width = NumbericTools.feetTomm(kWidthParam.AsDouble()); //k_width
            }

            if (unconnectedParam != null)
            {
                unconnectedHeight = NumbericTools.feetTomm(unconnectedParam.AsDouble()); //UnConditiondHeight
            }

            if (doorHeightParam != null)
            {
                doorHeight = NumbericTools.feetTomm(doorHeightParam.AsDouble());
            }

            if (frameWidthParam != null)
            {
                frameWidth = NumbericTools.feetTomm(frameWidthParam.AsDouble());
            }

            if (lintelParam != null)
            {
                lintelHeight = NumbericTools.feetTomm(lintelParam.AsDouble());
            }

            if (otherParam != null)
            {
                otherSize = NumbericTools.feetTomm(otherParam.AsDouble());
            }

            // Example: a lowest Z of 3.5 ft on a level at 0.5 ft gives 3 ft, about 914.4 mm, which
            // Convert.ToInt32 rounds to 914 below.
            double absoluteElevation =
            NumbericTools.feetTomm(lowestPoint.Z - levelElevation); //图元绝对标高
            // Convert.ToInt32 rounds to the nearest integer with halves going to even, so 1200.5
            // becomes 1200.
            string sillText = Convert.ToInt32(sillHeight).ToString();
            string heightText =
            Convert.ToInt32(height).ToString();
            string familyName =
            (instance.Symbol.Family
                        as Family).Name
            .ToString(); //门窗类型
            string unconnectedText =
            Convert.ToInt32(unconnectedHeight).ToString();
            // Convert.ToUInt32 raises OverflowException when the value rounds below zero. That
            // exception reaches the catch in CreateWallOpening and rolls the transaction back;
            // widthText below behaves the same way.
            string doorHeightText =
            Convert.ToUInt32(doorHeight).ToString();
            string frameWidthText =
            Convert.ToInt32(frameWidth).ToString();
            string lintelText =
            Convert.ToInt32(lintelHeight).ToString();
            string otherText =
            Convert.ToInt32(otherSize).ToString();
            string widthText =
            Convert.ToUInt32(width).ToString();
            if (labelType == 0)
            {
                // A zero transomDistance, within Geometry.IsEqual tolerance, means no transom was
                // measured, so the sill height is printed. Otherwise the transom distance,
                // converted from feet, takes the sill height's place.
                if (Geometry.IsEqual(transomDistance, 0))
                {
                    sizeText = ResourceStrings.StringLookup.GetString(110
            ) + widthText +
            ResourceStrings.StringLookup.GetString(120) + heightText
             +
            ResourceStrings.StringLookup.GetString(126) + sillText;
                }
                else
                {
                    string transomText =
            Convert.ToInt32(NumbericTools.feetTomm(transomDistance))
                    .ToString();
                    sizeText =
            ResourceStrings.StringLookup.GetString(110
            ) + widthText + ResourceStrings.StringLookup.GetString(120) +
            heightText + ResourceStrings.StringLookup.GetString(126) + transomText;
                }

                elevationText = ResourceStrings.StringLookup.GetString(
            138) + Convert.ToInt32(absoluteElevation)
                .ToString();
            }
            else if (labelType == 1 || labelType == 2 || labelType == 3)
            {
                // The family name is matched by exact, case-sensitive string equality.
                if (familyName
                    .Equals(ResourceStrings.StringLookup.GetString(
            158))) //如果是百叶窗
                {
                    double louverWidth = 0;
                    double
            louverOpeningHeight = 0;
                    double louverHeight = 0;
                    if (widthParam != null)
                    {
                        louverWidth = NumbericTools.feetTomm(widthParam.AsDouble
                            ()); //width
                    }

                    if (openingHeightParam != null)
                    {
                        louverOpeningHeight = NumbericTools.feetTomm(openingHeightParam.AsDouble
                            ()); //洞口高
                    }

                    if (sillParam !=
            null)
                    {
                        louverHeight = NumbericTools.feetTomm(sillParam.AsDouble());
                    }

                    // 100 is added to the width and to the sill-parameter value before rounding,
                    // and the opening height is printed unchanged. For example, width 900 and sill
                    // 600 print as 1000 and 700.
                    sizeText = familyName +
            Convert.ToInt32(louverWidth + 100).ToString() +
            ResourceStrings.StringLookup.GetString(120) + Convert
            .ToInt32(louverHeight + 100)
                    .ToString() + ResourceStrings.StringLookup.GetString(126
            ) + Convert.ToInt32(louverOpeningHeight);
                }
                else
                {
                    // Here 100 is added to the sill height and the height, while widthText,
                    // printed last, has no addition.
                    sizeText = familyName +
            Convert.ToInt32(sillHeight + 100).ToString() +
            ResourceStrings.StringLookup.GetString(120) + Convert
            .ToInt32(height + 100)
                    .ToString() + ResourceStrings.StringLookup.GetString(126
            ) + widthText;
                }

                // The elevation is lowered by 50 before rounding, so 914.4 becomes 864.4 and
                // prints as 864. The prefix depends on whether that text contains the looked-up
                // string.
                string bottomText =
            Convert.ToInt32(absoluteElevation - 50).ToString();
                if (bottomText.Contains(
            ResourceStrings.StringLookup.GetString(168)))
                {
                    elevationText = ResourceStrings.StringLookup.GetString(
            174) + bottomText;
                }
                else
                {
                    elevationText = ResourceStrings.StringLookup.GetString(
            138) + bottomText;
                }
            }
            else if (labelType == 4)
            {
                // labelType 4 ignores the geometry: sizeText is a fixed string, and elevationText
                // joins the frame width, lintel and other size.
                sizeText =
            ResourceStrings.StringLookup.GetString(192);
                elevationText = frameWidthText + ResourceStrings.StringLookup.GetString(120
            ) + lintelText + ResourceStrings.StringLookup.GetString(126) + otherText;
            }
            else
            {
                // Any labelType not matched above, including negative values and values over 4,
                // uses the unconnected height and the door height.
                sizeText =
            ResourceStrings.StringLookup.GetString(204
            ) + unconnectedText + ResourceStrings.StringLookup.GetString(120) +
            doorHeightText + ResourceStrings.StringLookup.GetString(212);
                elevationText = ResourceStrings.StringLookup.GetString(
            138) + Convert.ToInt32(absoluteElevation)
                .ToString();
            }

            return true;
        }
        /// <summary>
        /// Collects faces of the host element filtered with XYZ.BasisZ and maps each planar face's
        /// Origin into model coordinates with the instance's total transform. Non-planar faces are
        /// skipped. The list can come back empty, which makes BuildLabelText return false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<XYZ>
            GetBottomFacePoints(ElementModels.HostElementLink hostLink)
        {
            List<Face> faces = new List<Face>();
            List<XYZ
            > facePoints = new List<XYZ>();
            Geometry2.GeometryHelper.CollectFacesByNormal(hostLink.HostElement,
            ref faces, XYZ.BasisZ, null); //获取所有扫掠体的底面
            foreach (Face face in faces)
            {
                PlanarFace planarFace =
            face as PlanarFace;
                if (planarFace != null)
                {
                    Transform transform = (hostLink.HostElement as FamilyInstance
                        ).GetTotalTransform();
                    if (transform != null)
                    {
                        XYZ point =
            transform.OfPoint(planarFace.Origin);
                        facePoints.Add(point);
                    }
                }
            }

            return facePoints;
        }
        /// <summary>
        /// Measures where the opening outline meets a wall side. Side lines are the wall curve
        /// offset by the full wall thickness both ways. The four corners form a closed loop of
        /// edges at the curve's Z, and the first edge crossing a side line gives the distance from
        /// one of its ends to the crossing. Needs at least four points and a FamilyInstance host.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FindTransom(Wall wall, ElementModels.HostElementLink hostLink
            , List<XYZ> points) //查找推拉门冒头
        {
            FamilyInstance instance = hostLink.HostElement
            as FamilyInstance;
            XYZ facing = instance.FacingOrientation.Normalize();
            XYZ wallOrientation = wall.Orientation.Normalize();
            Curve wallCurve =
            (wall.Location
                        as LocationCurve).Curve;
            double wallWidth =
            Geometry2.GeometryHelper
            .GetWallThickness(wall);
            List<Curve> sideLines = new List<Curve>();

            //创建墙两侧的红色线
            sideLines.Add(Geometry2.GeometryHelper.OffsetCurve(wallCurve,
            wallOrientation, wallWidth));
            sideLines.Add(Geometry2.GeometryHelper.OffsetCurve(wallCurve,
            -wallOrientation, wallWidth));

            List<XYZ> corners = new List<XYZ>();
            points.ForEach(
            (o1) => corners.Add(new XYZ(o1.X, o1.Y, wallCurve
                        .GetEndPoint(0)
            .Z))); //获得冒头红色线的四个端点坐标

            List<Curve> edges = new List<Curve>();
            edges.Add(
            Line.CreateBound(corners[0], corners[1]) as
            Curve); //将红色线添加到列表
            edges.Add(Line.CreateBound(corners[1], corners[2]) as
            Curve);
            edges.Add(Line.CreateBound(corners[2], corners[3]) as
            Curve);
            edges.Add(Line.CreateBound(corners[3], corners[0]) as
            Curve);
            XYZ intersection = null;
            Curve edge =
            FindIntersectingCurve(edges, sideLines,
            ref intersection);
            // When no edge crosses, transomDistance is left unchanged.
            if (edge != null)
            {
                Line edgeLine = edge as
            Line;
                // The end that is measured from depends on the edge direction relative to
                // FacingOrientation. Example: on a 3 ft edge crossed 1 ft from its start, an edge
                // pointing the same way as facing gives 2 ft (measured from its end), and any
                // other direction gives 1 ft.
                if (!IsSameDirection(edgeLine.Direction, facing))
                {
                    transomDistance = edgeLine.GetEndPoint(0)
            .DistanceTo(intersection);
                }
                else
                {
                    transomDistance = edgeLine.GetEndPoint(1)
            .DistanceTo(intersection);
                }
            }
        }
        /// <summary>
        /// Returns the first curve, in list order, that crosses any target, testing each curve
        /// against every target in turn. intersection is overwritten on each test, so it holds the
        /// crossing on a hit and the last test's result, null, when there is none.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Curve
            FindIntersectingCurve(List<Curve> curves, List<Curve> targets, ref XYZ intersection)
        {
            Curve result = null;
            foreach (Curve curve in curves) //两个list拿出所有的线做判断，判断两个线有没有交点，有就返回度
            {
                HYCurve hyCurve =
            new HYCurve(curve);
                foreach (Curve target in targets)
                {
                    intersection =
            hyCurve.IntersectionPoint(target);
                    if (intersection != null)
                    {
                        result = curve;
                        return result;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Keeps the entries whose first or second face curve IsSameLine reports as equal to the
        /// wall's location line, and returns whether any were kept. filteredData is always a new
        /// dictionary, possibly empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool FilterWallData(Wall wall, Dictionary<XYZ, DataWall> wallData
            , out Dictionary<XYZ, DataWall> filteredData)
        {
            Curve locationLine =
            Geometry2.GeometryHelper.GetLocationLine(wall);
            filteredData = new Dictionary<XYZ,
            DataWall>();
            foreach (KeyValuePair<XYZ, DataWall> pair in wallData)
            {
                if (IsSameLine(locationLine, pair.Value.curvrFirst) ||
            IsSameLine(locationLine, pair.Value.curveSecond))
                {
                    filteredData.Add(pair.Key, pair.Value);
                }
            }

            return filteredData.Count != 0;
        }
        /// <summary>
        /// Treats two lines as the same when their endpoints match pairwise: in order when their
        /// directions are equal, and reversed otherwise. Both arguments must be Line instances,
        /// since Direction is read from the cast results.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsSameLine(Curve first, Curve second)
        {
            Line firstLine = first as
            Line;
            Line secondLine = second as Line;
            if (
            Geometry.IsEqual(firstLine.Direction.Normalize().AngleTo(secondLine.Direction
                        .Normalize()), 0))
            {
                if (firstLine.GetEndPoint(0)
                    .IsAlmostEqualTo(secondLine.GetEndPoint(0)) && firstLine.GetEndPoint(1)
                    .IsAlmostEqualTo(secondLine.GetEndPoint(1)))
                {
                    return true;
                }
            }
            else if (firstLine.GetEndPoint(0)
                .IsAlmostEqualTo(secondLine.GetEndPoint(1)) && firstLine
                .GetEndPoint(1).IsAlmostEqualTo(secondLine.GetEndPoint(0)))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// True only for vectors at zero angle within Geometry.IsEqual tolerance. Opposite vectors,
        /// at an angle of pi, return false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsSameDirection(XYZ first, XYZ second)
        {
            if (Geometry.IsEqual(first.Normalize().AngleTo(second.Normalize())
                        , 0))
            {
                return true;
            }

            return false;
        }
    }
}
