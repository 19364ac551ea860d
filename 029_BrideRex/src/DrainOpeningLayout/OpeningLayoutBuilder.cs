/*
 * Draws plan-view annotation for a selected drain group. It reads the opening data stored on the
 * group under "DataHole" and rebuilds the outline lines from their serialized strings. It moves
 * those lines to the group's location, and through the link transform when the group sits in a
 * linked model. It then dimensions them against the edge curves of the nearest wall, and adds a
 * depth and type label plus slope tags. GenerateOpenings is the entry point: it sets the shared
 * RevitDocument and runs every helper inside one transaction. A static form flag chooses between
 * the wall-curve path and the wall-data path.
 */
using Comparers;
using Annotation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using NorvaDor;
using ElementModels;
using ValteNia;
using WelviVio.LIB;
using BrideRex;
namespace DrainOpeningLayout
{
    partial class OpeningLayoutBuilder : OpeningAnnotator
    {
        private List<Autodesk.Revit.DB.Document> documents;

        /// <summary>
        /// 生成消声器打洞
        /// </summary>
        /// <param name="selectElement"></param>
        /// <param name="activeView"></param>
        /// <param name="wallDataDict"></param>
        /// <param name="wallCurveDict"></param>
        /// <param name="document"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GenerateOpenings(HostElementLink selectElement, Autodesk.Revit.DB.ViewPlan activeView, Dictionary<XYZ, BrideRex.DataWall> wallDataDict, Dictionary<XYZ, List<Curve>> wallCurveDict, Autodesk.Revit.DB.Document document)
        {
            // Set first because the helpers below read RevitDocument when they parse stored lines
            // and create slope tags.
            RevitDocument = document;
            Autodesk.Revit.DB.Transaction tr1 = new Autodesk.Revit.DB.Transaction(RevitDocument, "创建彩色平面图");

            // Any exception from either path, the label or the slope tags rolls back everything
            // drawn so far and is swallowed, so the caller gets no signal of failure.
            try
            {
                tr1.Start();

                // A static setting from the options form picks which wall input is used: the curve
                // dictionary for the grouped path, or the DataWall dictionary otherwise.
                if (BrideRex.OpeningViewDataSetForm.BRadSelGrid)
                {
                    createGroupOBJECTI1(selectElement, activeView, wallCurveDict);
                }
                else
                {
                    createOBJECTI1(selectElement, activeView, wallDataDict);
                }
                // The label is drawn after either path whatever its bool result, so a path that
                // returns false early still gets a label and slope tags.
                createPurFunctionFigure(selectElement, activeView);

                tr1.Commit();
            }
            catch (Exception)
            {
                tr1.RollBack();
            }
            return;
        }


        /// <summary>
        /// Places the depth and type label near the start of the stored start line. GetLabelText
        /// both fills the two label strings and draws the slope tags, so calling this also draws
        /// them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void createPurFunctionFigure(HostElementLink selectElement, Autodesk.Revit.DB.ViewPlan activeView)
        {
            string depthText = null;
            string typeName = null;
            Autodesk.Revit.DB.Group group = selectElement.HostElement as Autodesk.Revit.DB.Group;

            ValteNia.DrainBuryDataStruct info = new ValteNia.DrainBuryDataStruct();
            // The same read (resource key 354, field "DataHole") is repeated in each path method,
            // so each works from a fresh copy of the stored data.
            ValteNia.DrainBuryData.ReadDataFromDrain(ResourceStrings.StringLookup.GetString(354), group, "DataHole", out info);

            Autodesk.Revit.DB.Line startLine = null;

            GetLabelText(selectElement, ref depthText, ref typeName, info);

            string startLineText = info.m_strStartLine;
            NorvaDor.DataSerializeDeserialize.StringToLine(RevitDocument, startLineText, out startLine, true);
            Autodesk.Revit.DB.XYZ startPoint = startLine.GetEndPoint(0);
            // The label anchor sits 800 mm along +X and 400 mm along −Y from the start point,
            // converted to feet for Revit. For a start at (0,0,0) it lands near (2.62, −1.31, 0).
            Autodesk.Revit.DB.XYZ labelPoint = new Autodesk.Revit.DB.XYZ(
                startPoint.X + WelviVio.LIB.NumbericTools.mmToFeet(800), startPoint.Y - WelviVio.LIB.NumbericTools.mmToFeet(400), startPoint.Z);

            DrawOpeningLabels(startPoint, labelPoint, typeName, depthText, activeView);
        }


        //获取构件布线图形信息
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetLabelText(HostElementLink selectElement, ref string depthText, ref string typeName, ValteNia.DrainBuryDataStruct info)
        {
            // Builds the text from the stored group name and depth. The type name is chosen by
            // exact, case-sensitive match against two group strings, and any other value falls to
            // "GRIN". Every branch uses the same "-MX" depth prefix.
            string group = info.m_strGroup;
            double defaultDepth = 0;
            string depth = info.m_strDeep;
            // An empty stored depth gives "0" rather than a parse error.
            if (depth.IsEmpty())
            {
                depth = Convert.ToInt32(defaultDepth).ToString();
            }
            else
            {
                // The stored depth is read as feet and converted to whole millimetres.
                // Convert.ToInt32 rounds to nearest, with halves going to even. Example: "1.5"
                // becomes 457.2 mm, then "457", so depthText is "-MX457".
                depth = Convert.ToInt32(WelviVio.LIB.NumbericTools.feetTomm(Convert.ToDouble(depth))).ToString();
            }

            if (group.Equals("FAME"))
            {
                typeName = "MFS";
                depthText = "-MX" + depth;
            }
            else
                if (group.Equals("FAMADE_2010"))
            {
                typeName = "ADMUFF";
                depthText = "-MX" + depth;
            }
            else
            {
                typeName = "GRIN";
                depthText = "-MX" + depth;
            }
            // Slope tags are drawn here as a side effect of computing label text.
            DrawSlopeTags(selectElement, info);
        }

        /// <summary>
        /// 绘制坡度线图形信息
        /// </summary>
        /// <param name="selectElement"></param>
        /// <param name="info"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawSlopeTags(HostElementLink selectElement, ValteNia.DrainBuryDataStruct info)
        {
            // One SlopeTag per stored slope entry, built from its location, direction and value.
            // An empty list draws nothing.
            foreach (SlopDataInfo slopInfo in info.GetAllSlopDataInfo())
            {
                Autodesk.Revit.DB.XYZ location = slopInfo.ThisLocation;
                Autodesk.Revit.DB.XYZ direction = slopInfo.ThisDriection;
                double value = slopInfo.ThisValue;

                BrideRex.SlopeTag slopeTag = new BrideRex.SlopeTag(RevitDocument, location, direction, value);
                slopeTag.DrawSlopeTag();
            }
        }

        /// <summary>
        /// 创建打洞管
        /// </summary>
        /// <param name="selectElement"></param>
        /// <param name="activeView"></param>
        /// <param name="wallDataDict"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool createOBJECTI1(HostElementLink selectElement, Autodesk.Revit.DB.ViewPlan activeView, Dictionary<XYZ, BrideRex.DataWall> wallDataDict)
        {
            // Wall-data path. It returns false when the stored location point fails to parse or no
            // walls are supplied.
            Autodesk.Revit.DB.Group collectSelectedGroup = selectElement.HostElement as Autodesk.Revit.DB.Group;

            ValteNia.DrainBuryDataStruct info = new ValteNia.DrainBuryDataStruct();

            ValteNia.DrainBuryData.ReadDataFromDrain(ResourceStrings.StringLookup.GetString(354), collectSelectedGroup, "DataHole", out info);

            XYZ firstCurvePoint2 = new XYZ();

            List<string> curveString = info.m_lstLineString;
            List<Curve> curveAllLine = new List<Curve>();

            XYZ groupPoint = (collectSelectedGroup.Location as LocationPoint).Point;
            Line curveLineData1 = null;

            // Stored lines that fail to parse are skipped silently, so the outline may hold fewer
            // curves than strings.
            foreach (string sp in curveString)
            {
                if (NorvaDor.DataSerializeDeserialize.StringToLine(RevitDocument, sp, out curveLineData1, true))
                {
                    curveAllLine.Add(curveLineData1);
                }
            }

            // The stored location point is the reference the stored lines were recorded against.
            bool isLocat = NorvaDor.DataSerializeDeserialize.StringToPoint(info.m_strLocationPoint, out firstCurvePoint2); // 洞口详细信息中的相对点
            // Translating by group location minus the stored point carries the lines to where the
            // group now stands. Example: stored point (10,0,0) with the group at (25,5,0) gives a
            // shift of (15,5,0).
            Transform tran = Transform.CreateTranslation(groupPoint - firstCurvePoint2);
            for (int i = 0; i < curveAllLine.Count; i++)//偏移整个线
            {
                curveAllLine[i] = curveAllLine[i].CreateTransformed(tran);
            }
            if (!isLocat)
            {
                return false;
            }

            // For an element in a linked model, the reference point and the lines are mapped into
            // host coordinates, so the distances below compare like with like.
            if (selectElement.LinkInstance != null)
            {
                Transform instTransfrom = selectElement.LinkInstance.GetTransform();
                firstCurvePoint2 = instTransfrom.OfPoint(firstCurvePoint2);
                for (int i = 0; i < curveAllLine.Count; i++)
                {
                    curveAllLine[i] = curveAllLine[i].CreateTransformed(instTransfrom);
                }
            }

            XYZ firstTransPoint = null;
            DataWall firData = null;
            // Walls are ranked by the distance from their key point to the mapped stored reference
            // point. ElementAt(0) then takes the nearest one, because the dictionary is rebuilt in
            // sorted insertion order.
            wallDataDict = wallDataDict.OrderBy(kv => kv.Key.DistanceTo(firstCurvePoint2)).
                ToDictionary(kv => kv.Key, kv => kv.Value);


            // With no walls there is nothing to dimension against, so the path ends without
            // drawing outline dimensions.
            if (wallDataDict.Count > 0) 
            {
                firData = wallDataDict.ElementAt(0).Value;
                firstTransPoint = wallDataDict.ElementAt(0).Key; 
            }
            else
            {
                return false;
            }
            // 将PT点偏移到正确的位置
            List<Curve> mResultLineAry = Geometry2.GeometryHelper.ProjectCurvesToElevation(curveAllLine, firstTransPoint);

            Curve curveFirst, curveSecond;
            double dFirstWallWidth, dSecondWallWidth;

            // Both edges and widths come from the single nearest DataWall.
            curveFirst = firData.curvrFirst;
            curveSecond = firData.curveSecond;
            dFirstWallWidth = firData.dFirstWallWidth;
            dSecondWallWidth = firData.dSecondWallWidth;

            // Called twice with the roles swapped so each wall edge gets its own chain, offset by
            // its own wall width.
            CreateWallEdgeLines(curveFirst, dFirstWallWidth, curveSecond, mResultLineAry, activeView);
            CreateWallEdgeLines(curveSecond, dSecondWallWidth, curveFirst, mResultLineAry, activeView);

            return true;
        }


        /// <summary>
        /// 进行创建
        /// </summary>
        /// <param name="selectElement"></param>
        /// <param name="activeView"></param>
        /// <param name="wallCurveDict"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool createGroupOBJECTI1(HostElementLink selectElement, Autodesk.Revit.DB.ViewPlan activeView, Dictionary<XYZ, List<Curve>> wallCurveDict)
        {
            // Wall-curve path. Unlike the wall-data path, it ranks walls by the group location
            // rather than the stored reference point, and it picks the dimension style from how
            // the outline crosses the two edges.
            Autodesk.Revit.DB.Group collectSelectedGroup = selectElement.HostElement as Autodesk.Revit.DB.Group;

            ValteNia.DrainBuryDataStruct info = new ValteNia.DrainBuryDataStruct();

            ValteNia.DrainBuryData.ReadDataFromDrain(ResourceStrings.StringLookup.GetString(354), collectSelectedGroup, "DataHole", out info);


            XYZ curveAllLineFirstPoint = new XYZ();
            XYZ tempLocat = (collectSelectedGroup.Location as LocationPoint).Point;

            List<string> curveString = info.m_lstLineString;
            List<Curve> curveAllLine = new List<Curve>();
            Line curveLineData1 = null;

            foreach (string sp in curveString)
            {
                if (NorvaDor.DataSerializeDeserialize.StringToLine(RevitDocument, sp, out curveLineData1, true))
                {
                    curveAllLine.Add(curveLineData1);
                }
            }

            bool isLocat = NorvaDor.DataSerializeDeserialize.StringToPoint(info.m_strLocationPoint, out curveAllLineFirstPoint);

            // 洞口详细信息中的相对点
            Transform tran = Transform.CreateTranslation(tempLocat - curveAllLineFirstPoint);
            for (int i = 0; i < curveAllLine.Count; i++)//偏移整个线
            {
                curveAllLine[i] = curveAllLine[i].CreateTransformed(tran);
            }
            if (!isLocat)
            {
                return false;
            }

            if (selectElement.LinkInstance != null)
            {
                Transform instTransfrom = selectElement.LinkInstance.GetTransform();
                curveAllLineFirstPoint = instTransfrom.OfPoint(curveAllLineFirstPoint);
                // The group location is also mapped through the link transform here, since it is
                // the ranking point below.
                tempLocat = instTransfrom.OfPoint(tempLocat);
                for (int i = 0; i < curveAllLine.Count; i++)
                {
                    curveAllLine[i] = curveAllLine[i].CreateTransformed(instTransfrom);
                }
            }
            Curve firstCurve = null;
            Curve SecondCurve = null;

            wallCurveDict = wallCurveDict.OrderBy(kv => kv.Key.DistanceTo(tempLocat)).
                ToDictionary(kv => kv.Key, kv => kv.Value);

            if (wallCurveDict.Count > 0) 
            {
                // The nearest entry must hold at least two curves; index 0 and 1 are used as the
                // two wall edges.
                firstCurve = wallCurveDict.ElementAt(0).Value[0];
                SecondCurve = wallCurveDict.ElementAt(0).Value[1];
            }
            else
            {
                return false;
            }

            // 获取与墙边线的交点
            List<XYZ> firTransPoint = GetIntersection(firstCurve, curveAllLine);
            List<XYZ> secondtransPoint = GetIntersection(SecondCurve, curveAllLine);

            bool firIsEmty = false;
            bool secondIsEmty = false;
            // Despite the name, each flag is true when its edge has at least one intersection.
            if (firTransPoint != null && firTransPoint.Count > 0)
            {
                firIsEmty = true;
            }
            if (secondtransPoint != null && secondtransPoint.Count > 0)
            {
                secondIsEmty = true;
            }


            // When neither edge meets the outline, both edges get a cross chain, each measured
            // from its own edge.
            if (!firIsEmty && !secondIsEmty)
            {
                CreateCrossEdgeLines(firstCurve, SecondCurve, curveAllLine, activeView);
                CreateCrossEdgeLines(SecondCurve, firstCurve, curveAllLine, activeView);
            }
            // When exactly one edge meets the outline, that edge is passed first to both a cross
            // chain and a parallel chain, and the other edge gets no chain of its own.
            if ((firIsEmty && !secondIsEmty) ||
                        (!firIsEmty && secondIsEmty))
            {
                if (firIsEmty)
                {
                    CreateCrossEdgeLines(firstCurve, SecondCurve, curveAllLine, activeView);
                    CreateParallelEdgeLines(firstCurve, SecondCurve, curveAllLine, activeView);
                }
                else
                {
                    CreateCrossEdgeLines(SecondCurve, firstCurve, curveAllLine, activeView);
                    CreateParallelEdgeLines(SecondCurve, firstCurve, curveAllLine, activeView);
                }
            }
            // When both edges meet the outline, each gets a parallel chain.
            if (firIsEmty && secondIsEmty)
            {
                CreateParallelEdgeLines(firstCurve, SecondCurve, curveAllLine, activeView);
                CreateParallelEdgeLines(SecondCurve, firstCurve, curveAllLine, activeView);
            }

            return true;
        }

        //创建消声器管线
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateWallEdgeLines(Curve firstEdge, double wallWidth, Curve secondEdge, List<Curve> outlineCurves, Autodesk.Revit.DB.ViewPlan activeView)
        {
            // Dimensions the outline against one wall edge, starting half a wall width in from it.
            // It needs at least one outline line parallel to firstEdge within 0.0001; otherwise
            // listPoint[0] throws and GenerateOpenings rolls back. Both edges are cast to Line, so
            // arcs are not handled.
            Curve secondCurve = secondEdge;
            Curve firstCurve = firstEdge;
            ObmeMex heightLine = new ObmeMex(firstCurve as Line);

            // 将风管腰线上的所有线投影到cad上，返回一组投影点来创建消声器线
            List<XYZ> listPoint = new List<XYZ>();

            // Only endpoints of outline lines parallel to the first edge take part; others are
            // ignored.
            foreach (Curve curve in outlineCurves)
            {
                Line cadLine = curve as Line;
                if (heightLine.IsParallel(cadLine, 0.0001))
                {
                    listPoint.Add(curve.GetEndPoint(0));
                    listPoint.Add(curve.GetEndPoint(1));
                }
            }

            // The point farthest from the second edge comes first and anchors the projection line.
            listPoint = listPoint.OrderByDescending(
                p => secondCurve.Distance(p)).ToList();

            // Every point is projected onto an unbounded line through that anchor, running along
            // the second edge. The chain therefore lies on one straight line.
            ObmeMex newLine = new ObmeMex(Line.CreateUnbound(
                listPoint[0], (secondCurve as Line).Direction.Normalize()));

            List<XYZ> newListPoint = new List<XYZ>();

            foreach (XYZ point in listPoint)
            {
                XYZ project = newLine.GetProject(point);

                // 创建一条通行线在点上，目前是创建一条通过在点，方向同风管线的线
                if (!newListPoint.Contains(project, new PointAlmostEqualComparer()))
                {
                    newListPoint.Add(project);
                }
            }

            // Nearest to the first edge first, so the chain runs outward from that edge.
            newListPoint = newListPoint.OrderBy(
                p => firstCurve.Distance(p)).ToList();

            // The foot of the nearest chain point on the first edge, which is the reference for
            // the half-width offset.
            XYZ tempSecondPoint = heightLine.GetProject(newListPoint[0]);
            XYZ start = newListPoint[0].Subtract(tempSecondPoint).Normalize();
            // The start moves from the foot toward the chain by half the wall width. Example: foot
            // (0,0,0), nearest point (0,2,0) and width 0.8 ft give a start at (0,0.4,0), so the
            // first dimension spans 1.6 ft.
            XYZ edgeStartPoint = tempSecondPoint.Add(start * 0.5 * wallWidth);

            XYZ newDirection = (firstCurve as Line).Direction.Normalize();
            Line insideLine = Line.CreateBound(edgeStartPoint, newListPoint[0]);

            DrawDimension(edgeStartPoint, newListPoint[0], newDirection, activeView, insideLine, false);

            // Consecutive pairs give n−1 dimensions for n distinct points, all measured along the
            // first edge's direction.
            for (int i = 0; i < newListPoint.Count - 1; ++i)
            {
                int j = i + 1;
                // 创建中间线
                Line fiveLine = Line.CreateBound(newListPoint[i], newListPoint[j]);
                DrawDimension(newListPoint[i], newListPoint[j],newDirection, activeView, fiveLine, false);   
            }
        }


        //创建边线
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateCrossEdgeLines(Curve firstEdge, Curve secondEdge, List<Curve> outlineCurves, Autodesk.Revit.DB.ViewPlan activeView)
        {
            // Same chain as CreateWallEdgeLines, except the first dimension starts on the first
            // edge itself with no wall-width offset. The same non-empty parallel-line requirement
            // applies.
            Curve secondCurve = secondEdge;
            Curve firstCurve = firstEdge;

            ObmeMex heightLine = new ObmeMex(firstCurve as Line);

            // 将风管腰线上的所有线投影到cad上，返回一组投影点来创建消声器线
            List<XYZ> listPoint = new List<XYZ>();

            foreach (Curve curve in outlineCurves)
            {
                Line cadLine = curve as Line;
                if (heightLine.IsParallel(cadLine, 0.0001))
                {
                    listPoint.Add(curve.GetEndPoint(0));
                    listPoint.Add(curve.GetEndPoint(1));
                }
            }

            listPoint = listPoint.OrderByDescending(
                p => secondCurve.Distance(p)).ToList();

            ObmeMex newLine = new ObmeMex(Line.CreateUnbound(
                listPoint[0], (secondCurve as Line).Direction.Normalize()));

            List<XYZ> newListPoint = new List<XYZ>();

            foreach (XYZ point in listPoint)
            {
                XYZ project = newLine.GetProject(point);

                // 创建一条通行线在点上，目前是创建一条通过在点，方向同风管线的线
                if (!newListPoint.Contains(project, new PointAlmostEqualComparer()))
                {
                    newListPoint.Add(project);
                }
            }

            newListPoint = newListPoint.OrderBy(
                p => firstCurve.Distance(p)).ToList();

            XYZ tempSecondPoint = heightLine.GetProject(newListPoint[0]);
            XYZ direction = (firstCurve as Line).Direction.Normalize();

            // Measures from the edge foot to the nearest projected point, then continues the chain
            // between consecutive points.
            Line firstLine = Line.CreateBound(tempSecondPoint, newListPoint[0]);
            DrawDimension(tempSecondPoint, newListPoint[0], direction, activeView, firstLine, false);
            for (int i = 0; i < newListPoint.Count - 1; ++i)
            {
                int j = i + 1;
                Line secondLine = Line.CreateBound(newListPoint[i], newListPoint[j]);
                DrawDimension(newListPoint[i], newListPoint[j], direction, activeView, secondLine, false);
            }
        }


        /// <summary>
        /// Dimensions along the first edge's direction. It adds the points where the second edge
        /// crosses the outline to the parallel-line endpoints, so the chain reaches that edge.
        /// Dimensions use the second edge's direction, unlike the two cross variants.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateParallelEdgeLines(Curve firstEdge, Curve secondEdge, List<Curve> outlineCurves, Autodesk.Revit.DB.ViewPlan activeView)
        {
            // 获取风管线的法线
            ObmeMex firstLine = new ObmeMex(firstEdge as Line);

            List<XYZ> listPoint = new List<XYZ>();

            foreach (Curve curve in outlineCurves)
            {
                Line line1 = curve as Line;
                if (firstLine.IsParallel(line1, 0.0001))
                {
                    listPoint.Add(curve.GetEndPoint(0));
                    listPoint.Add(curve.GetEndPoint(1));
                }
            }

            List<XYZ> projectP = GetIntersection(secondEdge, outlineCurves);
            if (projectP != null || projectP.Count > 0)
            {
                projectP.ForEach(p => listPoint.Add(p));
            }

            // The point farthest from the second edge anchors an unbounded line running along the
            // first edge, and every point is projected onto it.
            listPoint = listPoint.OrderByDescending(p => secondEdge.Distance(p)).ToList();


            // 创建一条通行线在点上，目前是创建一条通过在点，方向同风管线的线
            ObmeMex newLine = new ObmeMex(Line.CreateUnbound(
                listPoint[0], (firstEdge as Line).Direction.Normalize()));

            List<XYZ> newListPoint = new List<XYZ>();
            foreach (XYZ p in listPoint)
            {
                XYZ project = newLine.GetProject(p);
                if (!newListPoint.Contains(project, new PointAlmostEqualComparer()))
                {
                    newListPoint.Add(project);
                }
            }

            XYZ direction = (secondEdge as Line).Direction.Normalize();
            // After this sort the first element is the point farthest from the second edge.
            newListPoint = newListPoint.OrderByDescending(p => secondEdge.Distance(p)).ToList();
            // Keys are computed while that point is still first, so the list runs from the point
            // farthest from it back to it. Example: positions 0 (anchor), 3 and 7 become 7, 3, 0,
            // giving dimensions 7–3 and 3–0.
            newListPoint = newListPoint.OrderByDescending(
                p => newListPoint[0].DistanceTo(p)).ToList();

            for (int i = 0; i < newListPoint.Count - 1; ++i)
            {
                int j = i + 1;
                Line line2 = Line.CreateBound(newListPoint[i], newListPoint[j]);
                DrawDimension(newListPoint[i], newListPoint[j], direction, activeView, line2, false);
            }
        }


        /// <summary>
        /// Returns at most one point per curve, namely where prjCurve meets that curve as
        /// IntersectionPoint reports it; curves with no point add nothing. The list is never null,
        /// and it is empty when nothing meets.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<XYZ> GetIntersection(Curve prjCurve, List<Curve> curves)
        {
            List<XYZ> result = new List<XYZ>();
            HYCurve prjCurveL = new HYCurve(prjCurve);

            foreach (Curve curve in curves)
            {
                XYZ p = prjCurveL.IntersectionPoint(curve);
                if (p != null)
                {
                    result.Add(p);
                }
            }

            return result;
        }
    }
}
