/*
 * Finds the exterior walls on one level of a Revit model by placing temporary rooms in every
 * enclosed plan region and checking which wall sides those rooms' boundaries touch. Each public
 * Search overload funnels into a SearchOutWall variant. That variant gathers candidate walls,
 * turns each into a WallData holding its center line and the two edges offset by half its width,
 * and gets room boundary segments from GetAllRoomsByLevel. RoomSearchOutWalls then records, per
 * wall side, the stretches covered by segments naming that wall, and keeps the walls
 * WallData.IsOutWall accepts. Room deletion and creation need an open transaction, either opened
 * and rolled back here or supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorvaDor;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Exceptions;
using WelviVio.Revit;
using Assist;
using System.Runtime.CompilerServices;

namespace ZallaNo.OutWallSearch
{
    /// <summary>
    /// 外墙搜索过滤器
    /// </summary>
    public class OutWallFilter
    {
        //导出外墙信息
        /// <summary>
        /// 获取文档中外墙信息
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="viewId"></param>
        /// <param name="outWallList"></param>
        /// <param name="includLinkDocument"></param>
        /// <param name="IsOpenTran"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Search(Document doc, ElementId viewId, ref List<WallData> outWallList, bool includLinkDocument = false,
            bool IsOpenTran = true)
        {
            // The orientation flags are gathered into this local list and dropped, so callers of
            // this overload get only the walls.
            List<bool> isOrientationRight = new List<bool>();
            return Search(doc, viewId, ref outWallList, ref isOrientationRight, includLinkDocument, IsOpenTran);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Search(Document doc, ElementId viewId, ref List<WallData> outWallList, ref List<bool> isOrientationRight, bool includLinkDocument = false,
            bool IsOpenTran = true)
        {
            // Results are appended, so both lists must be non-null and entries already in them are
            // kept; a flag lines up with the wall at the same index only if both lists start
            // equally long.
            return SearchOutWall(doc, viewId, ref outWallList, ref isOrientationRight, includLinkDocument, IsOpenTran);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Search(Document doc, ElementId levelId, List<Wall> wallsByLevel, ref List<WallData> outWallList, bool includLinkDocument = false)
        {
            // The level is given directly and the walls come from the caller, so no view is read
            // to collect walls, though GetAllRoomsByLevel still looks up a plan view for the
            // level.
            List<bool> isOrientationRight = new List<bool>();
            return SearchOutWall(doc, levelId, wallsByLevel, ref outWallList, ref isOrientationRight, includLinkDocument);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Search(Document doc, ElementId viewId, ref List<Wall> outWallList, bool includLinkDocument = false,
            bool IsOpenTran = true)
        {
            List<bool> isOrientationRight = new List<bool>();
            return Search(doc, viewId, ref outWallList, ref isOrientationRight, includLinkDocument, IsOpenTran);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Search(Document doc, ElementId viewId, ref List<Wall> outWallList, ref List<bool> isOrientationRight, bool includLinkDocument = false,
            bool IsOpenTran = true)
        {
            // The search runs on WallData first; each result is then resolved back to its Wall
            // through the document it came from, which for a linked wall is the link document
            // rather than doc.
            List<WallData> wallDataList = new List<WallData>();
            bool success = SearchOutWall(doc, viewId, ref wallDataList, ref isOrientationRight, includLinkDocument, IsOpenTran);
            foreach(WallData wallData in wallDataList)
            {
                // The as-cast gives null if the id does not resolve to a Wall in that document,
                // and such a null is added to outWallList like any other entry.
                Wall wall = wallData.Doc.GetElement(wallData.Id) as Wall;
                outWallList.Add(wall);
            }
            return success;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Search(Document doc, ElementId levelId, List<Wall> wallsByLevel, ref List<Wall> outWallList, bool includLinkDocument = false)
        {
            List<WallData> wallDataList = new List<WallData>();
            List<bool> isOrientationRight = new List<bool>();
            bool success = SearchOutWall(doc, levelId, wallsByLevel, ref wallDataList, ref isOrientationRight, includLinkDocument);
            foreach (WallData wallData in wallDataList)
            {
                Wall wall = wallData.Doc.GetElement(wallData.Id) as Wall;
                outWallList.Add(wall);
            }
            return success;
        }


        /// <summary>
        /// 搜索指定视图平面文档中的外墙
        /// </summary>
        /// <param name="doc">项目文档</param>
        /// <param name="levelId">标高Id</param>
        /// <param name="outWallList">输出搜索完成的外墙信息</param>
        /// <param name="includLinkDocument">是否包含链接文档</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool SearchOutWall(Document doc, ElementId levelId, List<Wall> wallsByLevel, 
            ref List<WallData> outWallList, ref List<bool> isOrientationRight, bool includLinkDocument = false)
        {
            List<RoomData> roomList = new List<RoomData>();
            List<WallData> linkWallList = new List<WallData>();
            // The last argument is fixed to true, so on this path GetAllRoomsByLevel always opens
            // its own transaction and rolls it back.
            bool success = GetAllRoomsByLevel(doc, levelId, ref roomList, ref linkWallList, true);
            if(!success)
            {
                return false;
            }

            List<WallData> wallList = new List<WallData>();
            // A wall whose location is neither a line nor an arc yields a null WallData, which is
            // left out of the list.
            success = ChangeWallsToWallData(wallsByLevel, ref wallList);
            if(!success)
            {
                return false;
            }
            // Linked walls are added only on request; without them, boundary segments that name a
            // linked wall find no matching WallData and record nothing.
            if(includLinkDocument)
            {
                wallList.AddRange(linkWallList);
            }
            return RoomSearchOutWalls(roomList, wallList, ref outWallList, ref isOrientationRight);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool SearchOutWall(Document doc, ElementId viewId,
            ref List<WallData> outWallList, ref List<bool> isOrientationRight, bool includLinkDocument = false, bool IsOpenTran = true)
        {
            // This overload casts the view without a null check, so a viewId that is not a
            // ViewPlan raises NullReferenceException inside GetWallsByLevel instead of returning
            // false.
            List<Wall> lstWallsByLevel = GetWallsByLevel(doc, viewId);

            Level lstLevel = (doc.GetElement(viewId) as ViewPlan).GenLevel;
            List<RoomData> roomList = new List<RoomData>();
            List<WallData> linkWallList = new List<WallData>();
            // With IsOpenTran false, the room deletion and creation run inside a transaction the
            // caller already holds and are left in the document for the caller to keep or roll
            // back.
            bool success = GetAllRoomsByLevel(doc, lstLevel.Id, ref roomList, ref linkWallList, IsOpenTran);
            if (!success)
            {
                return false;
            }

            List<WallData> wallList = new List<WallData>();
            success = ChangeWallsToWallData(lstWallsByLevel, ref wallList);
            if (!success)
            {
                return false;
            }
            if (includLinkDocument)
            {
                wallList.AddRange(linkWallList);
            }
            return RoomSearchOutWalls(roomList, wallList, ref outWallList, ref isOrientationRight);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool SearchOutWall(Document doc, ElementId viewId, List<Wall> lstWallsByLevel,
            ref List<WallData> outWallList, ref List<bool> isOrientationRight, bool includLinkDocument = false, bool IsOpenTran = true)
        {
            // This variant rejects anything that is not a plan view before any transaction starts.
            ViewPlan viewPlan = doc.GetElement(viewId) as ViewPlan;
            if (viewPlan == null)
            {
                return false;
            }
            Level lstLevel = viewPlan.GenLevel;
            List<RoomData> roomList = new List<RoomData>();
            List<WallData> linkWallList = new List<WallData>();
            bool success = GetAllRoomsByLevel(doc, lstLevel.Id, ref roomList, ref linkWallList, IsOpenTran);
            if (!success)
            {
                return false;
            }

            List<WallData> wallList = new List<WallData>();
            success = ChangeWallsToWallData(lstWallsByLevel, ref wallList);
            if (!success)
            {
                return false;
            }
            if (includLinkDocument)
            {
                wallList.AddRange(linkWallList);
            }
            return RoomSearchOutWalls(roomList, wallList, ref outWallList, ref isOrientationRight);
        }

        /// <summary>
        /// 在指定视图平面中从给定墙体里搜索外墙
        /// </summary>
        /// <param name="doc">项目文档</param>
        /// <param name="viewId">视图Id</param>
        /// <param name="lstWallsByLevel">待搜索的墙体</param>
        /// <param name="outWallList">输出搜索完成的外墙信息</param>
        /// <param name="IsOpenTran">是否开启事务</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SearchOutWall(Document doc, ElementId viewId, List<Wall> lstWallsByLevel,
            ref List<WallData> outWallList, bool IsOpenTran = true)
        {
            // Linked walls are always excluded through this public entry point, even when the
            // level's rooms are bounded by them.
            bool includLinkDocument = false;
            List<bool> isOrientationRight = new List<bool>();
            return SearchOutWall(doc, viewId, lstWallsByLevel, ref outWallList, ref isOrientationRight, includLinkDocument, IsOpenTran);
        }


        /// <summary>
        /// Every boundary segment of every room is checked against every candidate wall, so the
        /// work grows as rooms × segments × walls; segments naming no candidate wall are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool RoomSearchOutWalls(List<RoomData> lstRooms, List<WallData> lstAllWalls, 
            ref List<WallData> lstOutWalls, ref List<bool> isOrientationRight)
        {
            //查找实际使用的外墙
            foreach (RoomData room in lstRooms)
            {
                foreach (RoomData.BoundingSegment boundingSegment in room.WallSegmentList)
                {

                    for (int i = 0; i < lstAllWalls.Count; ++i)
                    {
                        WallData findWall = lstAllWalls[i];
                        SearchWallsByBoundingSegment(boundingSegment, ref findWall);
                        // Because WallData is a class, findWall and lstAllWalls[i] are the same
                        // object, so overlaps recorded by SearchWallsByBoundingSegment already sit
                        // on it before SetFindedInfos is called with it.
                        lstAllWalls[i].SetFindedInfos(findWall);
                    }
                }
            }

            //去除非外墙
            foreach (WallData wallData in lstAllWalls)
            {
                // IsOutWall reports the orientation through this ref argument, but only its
                // boolean result decides whether the wall is kept here.
                WallData.OutWallOrientations outWallOrientation = WallData.OutWallOrientations.OWO_Two_Sided;
                if (!wallData.IsOutWall(ref outWallOrientation))
                {
                    continue;
                }
                lstOutWalls.Add(wallData);

                // 判断方位是否正确（墙方向与墙中心线方向是否一致）
                bool isRight = false;
                wallData.IsOrientationRight(ref isRight);
                // Adding the flag right after the wall keeps the entries appended to
                // isOrientationRight parallel to those appended to lstOutWalls.
                isOrientationRight.Add(isRight);
            }

            // The result is always true, even when no room or wall matched and nothing was added.
            return true;
        }

        //从指定视图平面获取标高下的房间信息
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetAllRoomsByLevel(Document doc, ElementId levelId, ref List<RoomData> lstRooms, ref List<WallData> outWallList, bool IsOpenTran = true)
        {

            // Builds the rooms of a level by editing the document. It finds a plan view for the
            // level, deletes that view's rooms, places a fresh room in each enclosed region, and
            // reads their boundaries into lstRooms. Linked walls met on those boundaries are
            // appended to outWallList.
            Transaction transaction = null;
            try
            {
                // Without its own transaction, the deletions and new rooms stay in the document,
                // so the caller must already have a transaction open and decide whether to keep
                // them.
                if (false == IsOpenTran)
                {
                    Level lstLevel = doc.GetElement(levelId) as Level;
                    ElementId viewId = GetViewPlanByLevel(doc, lstLevel);
                    if (viewId == null)
                    {
                        return false;
                    }
                    // Removing the existing rooms first leaves every enclosed circuit unroomed, so
                    // FindAllRoomsInViewPlan creates a room, and reads boundaries, in every
                    // region, not only those that had no room before.
                    DeleteRoomsInViewPlan(doc, viewId);
                    lstRooms = FindAllRoomsInViewPlan(doc, lstLevel, ref outWallList);

                }
                else
                {
                    // This transaction only permits the temporary edits; on every path below it is
                    // rolled back and never committed, so the model ends as it started.
                    transaction = new Transaction(doc);
                    transaction.Start(ResourceStrings.OutWallFilter_Start);
                    Level lstLevel = doc.GetElement(levelId) as Level;
                    ElementId viewId = GetViewPlanByLevel(doc, lstLevel);

                    if (viewId == null)
                    {
                        if (transaction!=null&&transaction.HasStarted() && !transaction.HasEnded())
                        {
                            transaction.RollBack();
                        }
                        return false;
                    }
                    DeleteRoomsInViewPlan(doc, viewId);
                    lstRooms = FindAllRoomsInViewPlan(doc, lstLevel, ref outWallList);
                    // The boundary data were read while the new rooms existed; rolling back then
                    // removes those rooms and restores the deleted ones.
                    if(transaction != null && transaction.HasStarted() && !transaction.HasEnded())
                    {
                        transaction.RollBack();
                    }
                    
                    
                }
                
            }
            catch(Exception)
            {
                // Any exception, such as a level id that does not resolve, rolls back what was
                // started and reports false; lstRooms is then not assigned, while outWallList may
                // already hold some linked walls.
                if (transaction != null && transaction.HasStarted() && !transaction.HasEnded())
                {
                    transaction.RollBack();
                }
                return false;
            }

            return true;
        }

        //查询标高下的所有墙
        [MethodImpl(MethodImplOptions.NoInlining)]
        static List<Wall> GetWallsByLevel(Document doc, ElementId viewId)
        {
            // Collects only walls visible in the given view, then keeps those carrying a parameter
            // named Structural or 结构用途 whose top rises above the view's level.
            FilteredElementCollector wallCollector = new FilteredElementCollector(doc, viewId);
            // The comparison elevation is the elevation of the level that generated the view, in
            // Revit internal feet.
            double levelElevation = (doc.GetElement(viewId) as ViewPlan).GenLevel.Elevation;
            IList<Element> lstWallsElements = wallCollector.OfClass(typeof(Wall)).ToElements();
            List<Wall> lstWallsByLelvel = new List<Wall>();
            foreach (Element element in lstWallsElements)
            {
                Wall wall = element as Wall;
                // The parameter is looked up by name in either the English or the Chinese form;
                // only its presence is tested, not its value, and a wall with neither is skipped.
                if (wall.ParametersMap.Contains("Structural") || wall.ParametersMap.Contains("结构用途"))
                {
                    double wallBottom = 0.0;
                    double wallTop = 0.0;
                    GetWallBottomTopElevation(doc, wall, ref wallBottom, ref wallTop);
                    // Only the top is compared. With the level at 10 ft, a wall running from 0 to
                    // 10 ft fails because its top does not rise above the level, while one running
                    // from 0 to 20 ft passes. The bottom elevation is not part of the test.
                    if (Geometry.GreaterThan(wallTop, levelElevation))
                    {
                        lstWallsByLelvel.Add(wall);
                    }
                }
            }
            return lstWallsByLelvel;
        }

        // 获取墙的底部和顶部标高
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void GetWallBottomTopElevation(Document doc, Wall wall, ref double wallBottom, ref double wallTop)
        {
            // The bottom is the base level elevation plus the base offset; a base level at 0 ft
            // with a 1 ft offset gives a bottom of 1 ft.
            ElementId levelId = wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
            Level baseLevel = doc.GetElement(levelId) as Level;
            wallBottom = baseLevel.Elevation;
            double baseOffset = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();
            wallBottom = wallBottom + baseOffset;
            ElementId topLevelId = wall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId();
            double stuff = 0.0;
            // An invalid top constraint means the wall is unconnected, so its top is the bottom
            // plus its unconnected height: 1 ft + 10 ft gives 11 ft.
            if (topLevelId == ElementId.InvalidElementId)
            {
                stuff = wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
                wallTop = wallBottom + stuff;
            }
            else
            {
                // A constrained wall's top is its top level elevation plus its top offset,
                // regardless of where the bottom is.
                Level topLevel = doc.GetElement(topLevelId) as Level;
                wallTop = topLevel.Elevation;
                double topOffset = wall.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).AsDouble();
                wallTop = wallTop + topOffset;
            }
        }

        //根据标高获取对应的平面视图
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ElementId GetViewPlanByLevel(Document doc, Level findLevel)
        {
            // Returns the first floor or engineering plan whose generating level has the same
            // elevation as findLevel; the match is by elevation, so a different level at the same
            // height can supply the view.
            FilteredElementCollector viewCollector = new FilteredElementCollector(doc);
            ICollection<Element> ltsView = viewCollector.OfClass(typeof(View)).ToElements();
            foreach (View view in ltsView)
            {
                // A view that throws while being read is skipped by the empty catch, so one bad
                // view does not stop the scan.
                try
                {
                    if (view.GenLevel == null)
                    {
                        continue;
                    }
                    else if (view.ViewType == ViewType.FloorPlan || view.ViewType == ViewType.EngineeringPlan)
                    {
                        if (Geometry.IsEqual(view.GenLevel.Elevation, findLevel.Elevation))
                        {
                            return view.Id;
                        }
                    }
                }
                catch (Exception)
                {
 
                }
            }

            // No matching plan view gives null, which GetAllRoomsByLevel treats as failure.
            return null;
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool ChangeWallsToWallData(List<Wall> lstWalls, ref List<WallData> lstWallData)
        {
            foreach (Wall wall in lstWalls)
            {
                if (wall != null)
                {
                    //将墙信息换为墙线等的数据
                    WallData wallData = WallToWallData(wall);
                    //添加区间的墙到所有墙
                    if (wallData != null)
                    {
                        lstWallData.Add(wallData);
                    }
                }
            }
            // The result is always true, so the callers' failure checks after this step never
            // fire.
            return true;
        }

        //墙转墙数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        static WallData WallToWallData(Wall wall)
        {
            //墙宽1/2数值
            double wallWidth = wall.Width / 2;
            //墙中线
            Curve centerLine = (wall.Location as LocationCurve).Curve;
            // The exact runtime type is compared, and the location is cast to LocationCurve
            // without a check, so the wall must be curve-based. Each wall gets its center line
            // plus two edges offset by half its width: a 0.8 ft wall gets offsets of +0.4 ft and
            // −0.4 ft.
            if (centerLine.GetType() == typeof(Line))
            {
                Line centLine = centerLine as Line;
                //处理正偏移线，并存储正偏移线、负偏移线和中心线信息
                EdgeInfo positiveLine = new EdgeInfo(Geometry.OffsetLine(centLine, wallWidth));
                //处理负偏移线，并存储正偏移线、负偏移线和中心线信息
                EdgeInfo negativeLine = new EdgeInfo(Geometry.OffsetLine(centLine, -wallWidth));
                //存储正偏移线、负偏移线和中心线信息
                EdgeInfo centerLineInfo = new EdgeInfo(centLine);

                // The wall's own document and id are kept so the WallData can be matched to
                // boundary segments and resolved back to the Wall afterwards.
                return new WallData(positiveLine, negativeLine, centerLineInfo, wall.Document, wall.Id);
            }
            else if (centerLine.GetType() == typeof(Arc))
            {
                Arc centArc = centerLine as Arc;
                //处理正偏移线，并存储正偏移线、负偏移线和中心线信息
                EdgeInfo positiveLine = new EdgeInfo(Geometry.OffsetArc(centArc, wallWidth));
                //处理负偏移线，并存储正偏移线、负偏移线和中心线信息
                EdgeInfo negativeLine = new EdgeInfo(Geometry.OffsetArc(centArc, -wallWidth));
                //存储正偏移线、负偏移线和中心线信息
                EdgeInfo centerLineInfo = new EdgeInfo(centArc);

                return new WallData(positiveLine, negativeLine, centerLineInfo, wall.Document, wall.Id);
            }

            // Any other curve type, such as an ellipse or a spline, yields null.
            return null;

        }

        //删除项目文档某视图下的房间图元
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void DeleteRoomsInViewPlan(Document doc, ElementId viewId)
        {
            //1-查找文档中的房间图元构件
            FilteredElementCollector roomCollector = new FilteredElementCollector(doc, viewId).OfClass(typeof(SpatialElement));
            //创建删除图元Id集合
            List<ElementId> lstDeleteRooms = new List<ElementId>();
            
            // Only Room instances are collected, so other spatial elements in the view, such as
            // areas or spaces, stay; doc.Delete changes the model and therefore needs an open
            // transaction.
            foreach (Element element in roomCollector)
            {
                Room room = element as Room;
                if (room != null)
                {
                    lstDeleteRooms.Add(room.Id);
                }
            }
            //删除该房间
            doc.Delete(lstDeleteRooms);
        }


        //查询某视图所对应标高下的所有房间匹配结果
        [MethodImpl(MethodImplOptions.NoInlining)]
        static List<RoomData> FindAllRoomsInViewPlan(Document doc, Level lstLevel, ref List<WallData> lstWallData)
        {
            // Creates a room in each unroomed plan circuit of the level and turns its boundary
            // segments into BoundingSegments. Only segments bounded by a host wall or by a wall in
            // a linked model are kept; those of other elements, such as room separation lines or
            // columns, are dropped.
            List<RoomData> lstRoom = new List<RoomData>();

            double planCircuitTolerance = AssistFunc.mmToFeet(10);

            // The area threshold is the square of 10 mm, that is 100 mm²: 10 mm is about 0.0328
            // ft, so circuits smaller than about 0.00108 ft² are skipped as slivers.
            planCircuitTolerance = planCircuitTolerance * planCircuitTolerance;
            //设定Boundary Segments的属性
            SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions();
            //查找该标高视图下所有闭合区间
            foreach (PlanCircuit circuit in doc.get_PlanTopology(lstLevel).Circuits)
            {
                //判断当前闭合区域是否不是房间 且 面积是否大于10平方毫米
                if (!circuit.IsRoomLocated && !Geometry.LessThan(circuit.Area, planCircuitTolerance))
                {
                    //如果是闭合区域，则创建房间
                    Room newRoom = doc.Create.NewRoom(null, circuit);
                    // One room becomes one RoomData, with the segments of all its boundary loops,
                    // outer and inner, gathered into a single list.
                    List<RoomData.BoundingSegment> lstBoundingSegment = new List<RoomData.BoundingSegment>();
                    //获取该房间的Boundary Segments
                    foreach (IList<BoundarySegment> lstBoundarySegments in newRoom.GetBoundarySegments(options))
                    {
                        foreach(BoundarySegment boundarySegment in lstBoundarySegments)
                        {
                            //判断boundary segments是否有效
                            Element element = boundarySegment.GetElement(doc);
                            // A segment whose element does not resolve in doc gives null and is
                            // skipped.
                            if (element != null)
                            {
                                // The exact type is compared, so only elements whose runtime type
                                // is Wall count; these are walls of the host model.
                                if (element.GetType() == typeof(Wall))
                                {
                                    //创建该房间的BoundingSegment对象，即构造一个RoomData.BoundingSegment对象
                                    RoomData.BoundingSegment boundingSegment_temp = new RoomData.BoundingSegment(new EdgeInfo(boundarySegment.GetCurve()), doc, element.Id);
                                    //添加到RoomData.BoundingSegment链表
                                    lstBoundingSegment.Add(boundingSegment_temp);
                                }

                                //if in linkDocument
                                else if (element.GetType() == typeof(RevitLinkInstance))
                                {
                                    // When the document reports version 2019, linked boundaries
                                    // are skipped entirely, so linked walls never take part.
                                    if (WelviVio.Revit.RevitVersion.GetVersionNumber(doc) == "2019")
                                    {
                                        continue;
                                    }
                                    Document linkDocument = (element as RevitLinkInstance).GetLinkDocument();
                                    // The id refers to the element inside the link; an invalid id
                                    // means the segment cannot be tied to a linked element and is
                                    // skipped.
                                    ElementId linkElementId = WelviVio.Revit.UnifiedModified.GetBoundarySegmentLinkElementId(boundarySegment);
                                    if (linkElementId == ElementId.InvalidElementId)
                                    {
                                        continue;
                                    }
                                    Wall wall = null;

                                    // 判断是否为墙体
                                    bool success = IsLinkWall(linkDocument, linkElementId, ref wall);
                                    // Only a linked Wall is accepted; other linked elements are
                                    // skipped, just as non-wall host elements are.
                                    if (!success)
                                    {
                                        continue;
                                    }
                                    //创建该房间的BoundingSegment对象，即构造一个RoomData.BoundingSegment对象
                                    RoomData.BoundingSegment boundingSegment_temp = new RoomData.BoundingSegment(new EdgeInfo(boundarySegment.GetCurve()), linkDocument, linkElementId);
                                    //添加到RoomData.BoundingSegment链表
                                    lstBoundingSegment.Add(boundingSegment_temp);

                                    // The linked wall is added only the first time a boundary
                                    // segment touches it, so it shows up once in lstWallData; one
                                    // that is neither a line nor an arc is left out.
                                    if (!lstWallData.Any(w => w != null && w.Doc.Equals(linkDocument) && w.Id.IntegerValue == linkElementId.IntegerValue))
                                    {
                                        WallData wallData = WallToWallData(wall);
                                        if (wallData != null)
                                        {
                                            lstWallData.Add(wallData);
                                        }
                                    }

                                }
                            }

                        }
                    }
                    
                    //房间图元转为RoomData.BoundRoom对象
                    RoomData boundroom = new RoomData(lstBoundingSegment);
                    // A room with no qualifying segment is still added with an empty list and
                    // matches no wall later.
                    lstRoom.Add(boundroom);
                }
            }

            return lstRoom;
        }

        /// <summary>
        /// Resolves linkElementId inside the linked document and hands back the Wall through the
        /// ref argument only when the element exists and is exactly of type Wall; otherwise wall
        /// keeps the value passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsLinkWall(Document doc, ElementId linkElementId, ref Wall wall)
        {
            //this linked element is reference to a wall in external document
            Element linkElement = doc.GetElement(linkElementId);
            if (linkElement == null)
            {
                return false;
            }
            if (linkElement.GetType() != typeof(Wall))
            {
                return false;
            }
            wall = linkElement as Wall;
            return true;
        }

        //查找房间边界段线程关联的墙体数据结构，并进行外轮廓判断
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SearchWallsByBoundingSegment(RoomData.BoundingSegment planCircuit, ref WallData wallData)
        {
            //首先房间边界段线程的ElementId与墙体的ElementId相同
            if (planCircuit.WallId.IntegerValue != wallData.Id.IntegerValue)
            {
                // Walls and segments are matched by integer id only, so a segment affects only the
                // WallData whose id it names.
                return;
            }

            //容差
            double tolerance = 0.01;

            //边界段线程为直线，墙中线也为直线，进行直线相交计算
            if (!planCircuit.Curve.IsArc && !wallData.PositiveLine.IsArc)
            {
                // A straight segment is compared only with a straight wall and an arc only with an
                // arc; a mixed pair records nothing. temp is the same object as wallData, so
                // findings recorded through it land on wallData.
                WallData temp = wallData;
                SearchWallLineByXYXY(planCircuit, tolerance, ref temp);
            }

            //边界段线程为弧线，墙中线也为弧线，进行弧线相交计算
            else if (planCircuit.Curve.IsArc && wallData.PositiveLine.IsArc)
            {
                WallData temp = wallData;
                SearchWallArcByXYXY(planCircuit, tolerance, ref temp);
            }

        }
        
        /// <summary>
        /// Overlaps the boundary segment with each offset edge of a straight wall and records each
        /// real overlap on that side, projected onto the center line. For example, with center line
        /// (0,0)–(10,0) and width 1, one offset edge lies on y = 0.5. A boundary from (2,0.5) to
        /// (6,0.5) overlaps it, and its ends project to (2,0) and (6,0), stored as a straight piece
        /// with bulge 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SearchWallLineByXYXY(RoomData.BoundingSegment planCircuit, double tolerance, ref WallData wallData)
        {
            //计算交叠区域的起始点数据结构
            XYZ ptStart = null;
            //计算交叠区域的结束点数据结构
            XYZ ptEnd = null;
            //墙中线外轮廓转成Line数据结构
            Line line = wallData.CenterLine.ConvertToCurve() as Line;



            EdgeInfo edgeInfos1 = planCircuit.Curve;
            EdgeInfo edgeInfos2 = wallData.PositiveLine;
            Geometry.OverlapType overlapType = OverlapFinder.OverlapFind(edgeInfos1, edgeInfos2, ref ptStart, ref ptEnd);
            // None (no contact) and Linked (touching without overlapping) record nothing; every
            // other overlap type records its end points.
            switch (overlapType)
            {
                //没有交点
                case Geometry.OverlapType._OT_None:
                    {
                        break;
                    }
                //close but not overlap.
                case Geometry.OverlapType._OT_Linked:
                    {
                        break;
                    }
                default:
                    //转换为在墙中线中的截取坐标
                    XYZ projectStart = ProjectPoint(line, ptStart);
                    XYZ projectEnd = ProjectPoint(line, ptEnd);
                    // Findings from either side are stored in center-line coordinates, whichever
                    // offset edge they came from.
                    wallData.AddPositiveFindedInfo(new EdgeInfo(projectStart, projectEnd, 0));
                    break;
            }

            // ptStart and ptEnd are reused for the negative side and read only when this second
            // overlap is real, so values left over from the first test are never used.
            overlapType = OverlapFinder.OverlapFind(edgeInfos1, wallData.NegativeLine, ref ptStart, ref ptEnd);
            switch (overlapType)
            {
                //没有交点
                case Geometry.OverlapType._OT_None:
                    {
                        break;
                    }
                //close but not overlap.
                case Geometry.OverlapType._OT_Linked:
                    {
                        break;
                    }
                default:
                    //转换为在墙中线中的截取坐标
                    XYZ projectStart = ProjectPoint(line, ptStart);
                    XYZ projectEnd = ProjectPoint(line, ptEnd);
                    wallData.AddNegativeFindedInfo(new EdgeInfo(projectStart, projectEnd, 0));
                    break;
            }

        }

        //将点投影到曲线上
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ ProjectPoint(Curve curve, XYZ point)
        {
            // Curve.Project returns the nearest point on the curve, so each overlap end is moved
            // onto the center line.
            return curve.Project(point).XYZPoint;
        }

        //查找房间边界段线程关联的墙体数据结构，并进行外轮廓判断(弧形)
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SearchWallArcByXYXY(RoomData.BoundingSegment planCircuit, double tolerance, ref WallData wallData)
        {
            //墙中线外轮廓转成Arc数据结构
            Arc arc = wallData.CenterLine.ConvertToCurve() as Arc;
            // The center arc serves both as the projection target and as the source of the center
            // used for each recorded piece's bulge, so stored pieces follow the center arc.
            XYZ center = arc.Center;

            //计算交叠区域的起始点数据结构
            XYZ ptStart = null;
            //计算交叠区域的结束点数据结构
            XYZ ptEnd = null;

            EdgeInfo edgeInfos1 = planCircuit.Curve;
            EdgeInfo edgeInfos2 = wallData.PositiveLine;
            Geometry.OverlapType overlapType = OverlapFinder.OverlapFind(edgeInfos1, edgeInfos2, ref ptStart, ref ptEnd);
            switch (overlapType)
            {
                //没有交点
                case Geometry.OverlapType._OT_None:
                    {
                        break;
                    }
                //close but not overlap.
                case Geometry.OverlapType._OT_Linked:
                    {
                        break;
                    }
                default:
                    //转换为在墙中线中的截取坐标
                    XYZ projectStart = ProjectPoint(arc, ptStart);
                    XYZ projectEnd = ProjectPoint(arc, ptEnd);

                    // The same GetBulge call is used on both sides, so positive and negative
                    // findings share one bulge convention.
                    double bulgeArc = Geometry.GetBulge(projectStart, projectEnd, center, true);
                    wallData.AddPositiveFindedInfo(new EdgeInfo(projectStart, projectEnd, bulgeArc));
                    break;
            }

            overlapType = OverlapFinder.OverlapFind(edgeInfos1, wallData.NegativeLine, ref ptStart, ref ptEnd);
            switch (overlapType)
            {
                //没有交点
                case Geometry.OverlapType._OT_None:
                    {
                        break;
                    }
                //close but not overlap.
                case Geometry.OverlapType._OT_Linked:
                    {
                        break;
                    }
                default:
                    //转换为在墙中线中的截取坐标
                    XYZ projectStart = ProjectPoint(arc, ptStart);
                    XYZ projectEnd = ProjectPoint(arc, ptEnd);
                    double bulgeArc = Geometry.GetBulge(projectStart, projectEnd, center, true);
                    wallData.AddNegativeFindedInfo(new EdgeInfo(projectStart, projectEnd, bulgeArc));
                    break;
            }
        }



    }
}
