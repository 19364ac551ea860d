/*
 * Finds the doors or windows on the boundary of a room or space, reads plumbing-fixture data kept
 * in Revit extensible storage, and offers a few view-range and line-style helpers. The opening
 * searches start from boundary segment elements or from walls near the boundary. They collect
 * openings whose bounding boxes meet those elements, then keep the ones whose location point lies
 * within a width-based distance of a boundary curve. Fixture data comes through a chain of schema
 * lookups: the element itself, another host instance of the same family, then project information.
 * The ref parameter of GetSanitaryEntity and local reassignment switch which element the fields
 * are read from, while the original element is kept for placing the hot and cold points on the
 * active view's level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using Autodesk.Revit.DB.Mechanical;
using System.Drawing;
using Autodesk.Revit.DB.ExtensibleStorage;
using Color = Autodesk.Revit.DB.Color;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.DB.Architecture;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit工具类（修改用）
    /// </summary>
    public partial class BradaDor
    {
        #region 动态字段

        //根据房间或者空间，找到房间边界边上的门窗
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetDoorsOrWindowsInSpaceOrRoom(Element spaceOrRoom,
            BuiltInCategory doorOrwindowBuiltInCategory)
        {
            // Any element other than a Room or Space returns null rather than an empty list, so
            // callers must check for null.
            if (!(spaceOrRoom is Room) && !(spaceOrRoom is Space))
            {
                return null;
            }
            var result = new List<Element>();
            List<Element> elements = new List<Element>();
            // Default boundary options are used. Each inner list is one boundary loop, and each
            // segment's element id is resolved in the room's own document, so ids that resolve to
            // nothing give nulls that are skipped below.
            var boundaries = (spaceOrRoom as SpatialElement).GetBoundarySegments(new SpatialElementBoundaryOptions());
            var doc = spaceOrRoom.Document;
            foreach (IList<BoundarySegment> boundary in boundaries)
            {
                elements.AddRange(boundary.Select(b => doc.GetElementById(b.ElementId)));
            }

            // These curves from GetSpaceOrRoomBoundaryCurve are the reference lines that every
            // candidate opening is measured against, whichever boundary element found it.
            var baseCurves = GetSpaceOrRoomBoundaryCurve(spaceOrRoom);
            foreach (var element in elements)
            {
                if (element != null)
                {
                    // The box is taken in the active view. An element not shown there can give a
                    // null box, and such an element is skipped. Null ids from boundary segments are skipped
                    // just above.
                    var box = element.get_BoundingBox(doc.ActiveView);
                    if (box == null)
                    {
                        continue;
                    }
                    // This is bounding-box overlap only, so openings in walls that merely touch
                    // the box also come back; the distance test below narrows them.
                    BoundingBoxIntersectsFilter bb = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max));
                    var e = new FilteredElementCollector(doc).OfCategory(doorOrwindowBuiltInCategory).WherePasses(bb)
                        .ToElements();
                    foreach (var elem in e)
                    {
                        // Openings without a location are skipped, and the rest are read as a
                        // LocationPoint.
                        if (elem.Location != null)
                        {
                            // The limit is the hypotenuse of the opening's width parameter and a
                            // fixed constant, so wider openings may sit farther from the curve.
                            // For example, a width of 0.5 gives sqrt(0.25 + 0.96875), about 1.104.
                            var w = elem.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
                            var max = Math.Sqrt(w * w + Math.Pow(0.9842519685039369, 2));
                            foreach (var baseCurve in baseCurves)
                            {
                                var p = (elem.Location as LocationPoint).Point;
                                Curve curv = baseCurve;
                                var project = new HYCurve(curv).GetProject(p, false);
                                // An opening is kept once its point is nearer than max to the
                                // point HYCurve.GetProject gives on any boundary curve. The break
                                // stops testing further curves, so it is added at most once per
                                // boundary element.
                                if (project.DistanceTo(p) < max)
                                {
                                    result.Add(elem);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // One opening can be found through several boundary elements whose boxes overlap it,
            // so results are grouped by Id and the first of each group kept.
            return result.GroupBy(e => e.Id).Select(e => e.FirstOrDefault()).ToList();
        }


        //根据房间或者空间，找到房间边界边上的门窗
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetSapceElements(Element spaceOrRoom, BuiltInCategory doorOrwindowBuiltInCategory)
        {
            // As in GetDoorsOrWindowsInSpaceOrRoom, input that is not a room or space returns
            // null.
            if (!(spaceOrRoom is Room) && !(spaceOrRoom is Space))
            {
                return null;
            }

            List<Element> elements = new List<Element>();
            var boundaries = (spaceOrRoom as SpatialElement).GetBoundarySegments(new SpatialElementBoundaryOptions());
            var doc = spaceOrRoom.Document;
            foreach (IList<BoundarySegment> boundary in boundaries)
            {
                elements.AddRange(boundary.Select(b => doc.GetElementById(b.ElementId)));
            }

            // Here walls are found near the start point of each boundary curve instead of from the
            // segment elements, and walls from linked documents are included.
            var baseCurves = GetSpaceOrRoomBoundaryCurve(spaceOrRoom);
            List<Wall> walls = new List<Wall>();
            foreach (var baseCurve in baseCurves)
            {
                foreach (var wall in GetWallsNearCurve(baseCurve, spaceOrRoom.Document))
                {
                    // Walls are added once by Equals, since neighbouring boundary curves can find
                    // the same wall.
                    if (!walls.Where(w => w.Equals(wall)).Any())
                    {
                        walls.Add(wall);
                    }
                }
            }

            List<Element> result = new List<Element>();
            foreach (var wall in walls)
            {
                // Each wall's openings are appended as they are, so an opening that passes for two
                // listed walls appears once per wall.
                result.AddRange(GetDoorsOrWindowsFromWall(wall, doorOrwindowBuiltInCategory, baseCurves));
            }

            return result;
        }

        //检查墙上是否有门窗
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<Element> GetDoorsOrWindowsFromWall(Wall wall, BuiltInCategory doorOrwindowBuiltInCategory,
            List<Curve> baseCurves)
        {
            List<Element> elements = new List<Element>();
            // The wall's box is taken in the active view. Each door or window meeting it is tested
            // against all boundary curves, not only the curve that found this wall.
            var box = wall.get_BoundingBox(wall.Document.ActiveView);
            BoundingBoxIntersectsFilter bb = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max));
            var e = new FilteredElementCollector(wall.Document).OfCategory(doorOrwindowBuiltInCategory).WherePasses(bb)
                .ToElements();
            foreach (var elem in e)
            {
                var w = elem.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
                // This is the same width-based limit as in GetDoorsOrWindowsInSpaceOrRoom, for
                // example about 1.104 for a width of 0.5.
                var max = Math.Sqrt(w * w + Math.Pow(0.9842519685039369, 2));
                foreach (var baseCurve in baseCurves)
                {
                    var p = (elem.Location as LocationPoint).Point;
                    Curve curv = baseCurve;
                    // The first boundary curve within the limit adds the element and stops the
                    // curve loop.
                    if (new HYCurve(curv).GetProject(p, false).DistanceTo(p) < max)
                    {
                        elements.Add(elem);
                        break;
                    }
                }
            }

            return elements;
        }

        //找到空间或房间边界起点50毫米之内的墙体
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<Wall> GetWallsNearCurve(Curve curv, Document doc)
        {
            FilteredElementCollector fc = new FilteredElementCollector(doc);
            XYZ a = curv.GetEndPoint(0);
            XYZ b = curv.GetEndPoint(1);
            // The box is a cube with half-size ProximityRadius centred on the curve's start point,
            // so only walls near that end are found.
            double ProximityRadius = WelviVio.LIB.NumbericTools.mmToFeet(50);
            BoundingBoxIntersectsFilter bb = new BoundingBoxIntersectsFilter(new Outline(
                new XYZ(a.X - ProximityRadius
                    , a.Y - ProximityRadius
                    , a.Z - ProximityRadius),
                new XYZ(a.X + ProximityRadius
                    , a.Y + ProximityRadius
                    , a.Z + ProximityRadius)));
            List<Wall> walls = fc.OfClass(typeof(Wall)).WherePasses(bb).ToElements().Cast<Wall>().ToList();
            // The same box, in host coordinates, is applied to each linked document returned by
            // RevitUtility.GetLinkedDocuments, and the matching walls are appended to the host
            // walls.
            foreach (LinkedDocument linkdoc in RevitUtility.GetLinkedDocuments(doc))
            {
                List<Wall> wList =
                    new FilteredElementCollector(linkdoc.Document).OfClass(typeof(Wall)).WherePasses(bb).ToElements()
                        .Cast<Wall>().ToList();
                walls.AddRange(wList);
            }

            return walls;
        }

        /// <summary>
        /// 立面偏移
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ SetZToZero(XYZ xyz)
        {
            // Null passes through as null. Otherwise a new point keeps X and Y and has Z set to 0.
            if (xyz == null)
            {
                return null;
            }
            return new XYZ(xyz.X, xyz.Y, 0);
        }

        /// <summary>
        /// Works like SetZToZero, but Z becomes zValue; null input again gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ SetZToSpecValue(XYZ xyz, double zValue)
        {
            if (xyz == null)
            {
                return null;
            }
            return new XYZ(xyz.X, xyz.Y, zValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WelviVio.Revit.BraleZaRange GetFloorHeigh(Document doc, View view)
        {
            // This fresh range is what every failure path returns, with its fields left at their
            // initial values.
            BraleZaRange viewRange = new BraleZaRange();
            try
            {
                // If the view is not a ViewPlan, the cast gives null and the call throws; the
                // catch below then returns the unfilled range.
                Autodesk.Revit.DB.PlanViewRange planViewRange = (view as ViewPlan).GetViewRange();
                ElementId topId = planViewRange.GetLevelId(PlanViewPlane.TopClipPlane);
                ElementId bottomId = planViewRange.GetLevelId(PlanViewPlane.BottomClipPlane);
                Level topLevel = doc.GetElementById(topId) as Autodesk.Revit.DB.Level;
                Level bottomLevel = doc.GetElementById(bottomId) as Autodesk.Revit.DB.Level;
                // When neither clip plane is tied to a level, the height is the absolute bottom
                // clip offset and the view counts as a middle floor.
                if (topLevel == null && bottomLevel == null)
                {
                    viewRange.height = Math.Abs(planViewRange.GetOffset(PlanViewPlane.BottomClipPlane));
                    viewRange.floorM = WelviVio.Revit.BraleZaRange.FloorMark.MidFloor;
                    return viewRange;
                }
                else if (topLevel != null && bottomLevel == null)
                {
                    // With only a top level, the floor is marked TopFloor and height keeps its
                    // initial value.
                    viewRange.floorM = WelviVio.Revit.BraleZaRange.FloorMark.TopFloor;
                    return viewRange;
                }
                else if (topLevel == null && bottomLevel != null)
                {
                    // With only a bottom level, the floor is marked ButtonFloor and height keeps
                    // its initial value.
                    viewRange.floorM = WelviVio.Revit.BraleZaRange.FloorMark.ButtonFloor;
                    return viewRange;
                }
                else
                {
                    viewRange.floorM = WelviVio.Revit.BraleZaRange.FloorMark.MidFloor;
                    // When both clip planes use the same level name, the height falls back to the
                    // bottom offset. Otherwise it is the elevation difference, for example levels
                    // at 0 and 10 give 10.
                    if (topLevel.Name == bottomLevel.Name)
                    {
                        viewRange.height = Math.Abs(planViewRange.GetOffset(PlanViewPlane.BottomClipPlane));
                    }
                    else
                    {
                        viewRange.height = Math.Abs(topLevel.Elevation - bottomLevel.Elevation);
                    }

                    return viewRange;
                }
            }
            catch
            {
                return viewRange;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSetSanitaryShortName(Document doc, Element elem)
        {
            try
            {
                // Both missing data and any exception give an empty string, so callers cannot tell
                // the two apart.
                var sanitaryData = GetSetSanitaryData(doc, elem);
                if (sanitaryData == null)
                {
                    return string.Empty;
                }

                return sanitaryData.ShortName;
            }
            catch
            {
                return string.Empty;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SetSanitaryData GetSetSanitaryData(Document doc, string familyName)
        {
            try
            {
                // The host document is searched first, then each linked document. The first
                // plumbing fixture instance whose family name matches exactly, case-sensitive,
                // wins.
                List<Document> docs = new List<Document>();
                docs.Add(doc);
                foreach (LinkedDocument linkdoc in RevitUtility.GetLinkedDocuments(doc))
                {
                    docs.Add(linkdoc.Document);
                }

                foreach (Document document in docs)
                {
                    var collector = new FilteredElementCollector(document);
                    collector.OfCategory(BuiltInCategory.OST_PlumbingFixtures);
                    collector.OfClass(typeof(FamilyInstance));
                    foreach (var inst in collector)
                    {
                        if ((inst as FamilyInstance).Symbol.Family.Name.Equals(familyName))
                        {
                            // The instance's data is read through the Element overload with the
                            // host document, which that overload uses for its lookups and the
                            // active view.
                            return GetSetSanitaryData(doc, inst);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// 修改线类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="newLineStyleName">修改的线类型名称</param>
        /// <param name="LinePatternId">线样式</param>
        /// <param name="LineWeight">线宽</param>
        /// <param name="LineColor">线颜色</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ModifyLineCategory(Document doc, string newLineStyleName, ElementId LinePatternId,
            int LineWeight, Color LineColor)
        {
            // Gets or creates the subcategory of Lines named newLineStyleName and then applies
            // only the settings given. Like any model change, it needs an open transaction.
            Category lineCategory = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            Category CategoryIsSubCategories = null;
            if (!lineCategory.SubCategories.Contains(newLineStyleName))
            {
                CategoryIsSubCategories = doc.Settings.Categories.NewSubcategory(lineCategory, newLineStyleName);
            }
            else
            {
                CategoryIsSubCategories = lineCategory.SubCategories.get_Item(newLineStyleName);
            }

            if (LinePatternId != null)
            {
                // A pattern id is applied only if it resolves to an element or equals the solid
                // pattern id, which is checked separately. A null id leaves the pattern unchanged.
                if (doc.GetElement(LinePatternId) != null ||
                    LinePatternId == LinePatternElement.GetSolidPatternId())
                {
                    CategoryIsSubCategories.SetLinePatternId(LinePatternId,
                        GraphicsStyleType.Projection);
                }
            }

            // Weights outside 1 to 16 are ignored, so 0 or 17 leaves the current weight.
            if (LineWeight > 0 && LineWeight < 17)
            {
                CategoryIsSubCategories.SetLineWeight(LineWeight,
                    GraphicsStyleType.Projection);
            }

            // A null color leaves the current color.
            if (LineColor != null)
            {
                CategoryIsSubCategories.LineColor = LineColor;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetLineCategory(Document doc, string newLineStyleName, ElementId LinePatternId,
            int LineWeight, Color LineColor)
        {
            Category lineCategory = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            Category CategoryIsSubCategories = null;
            // Unlike ModifyLineCategory, this always calls NewSubcategory and sets no pattern.
            // Only weight and color are applied, under the same rules.
            CategoryIsSubCategories = doc.Settings.Categories.NewSubcategory(lineCategory, newLineStyleName);


            if (LineWeight > 0 && LineWeight < 17)
            {
                CategoryIsSubCategories.SetLineWeight(LineWeight,
                    GraphicsStyleType.Projection);
            }

            if (LineColor != null)
            {
                CategoryIsSubCategories.LineColor = LineColor;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SetSanitaryData GetSetSanitaryData(Document doc, Element elem)
        {
            var setSanitaryData = new SetSanitaryData();
            Schema schema = null;
            Entity entity = null;
            // curElem keeps the element passed in, because elem may be replaced by the host
            // instance or project information that holds the entity.
            var curElem = elem;
            if (elem.Document.IsLinked)
            {
                // For a linked element, three lookups are tried in turn. First the default schema,
                // through a same-family host instance; then a family-specific schema on project
                // information; then the default schema on the linked element itself.
                schema = GetSchemaByName(null);
                entity = GetSanitaryEntity(ref elem, schema, doc);
                if (entity == null || entity.Schema == null)
                {
                    schema = GetSchemaByName(HYBathroomPre + (elem as FamilyInstance).Symbol.Family.Name);
                    if (schema != null)
                    {
                        entity = doc.ProjectInformation.GetEntity(schema);
                        elem = doc.ProjectInformation;
                    }

                    if (entity == null || entity.Schema == null)
                    {
                        // elem is reset because the project-information attempt may have replaced
                        // it.
                        elem = curElem;
                        schema = GetSchemaByName();
                        if (schema == null)
                        {
                            return null;
                        }

                        entity = elem.GetEntity(schema);
                    }
                }
            }
            else
            {
                // For a host element, the schema registered under SanitaryGuid is used.
                // GetSanitaryEntity tries the element itself and then other host instances of its
                // family.
                schema = Schema.Lookup(SanitaryGuid);
                entity = GetSanitaryEntity(ref elem, schema, doc);

                if (entity == null || entity.Schema == null)
                {
                    //基础洁具
                    var schemaName = HYBathroomPre + (elem as FamilyInstance).Symbol.Family.Name;
                    // The schema is looked up by the family-specific name.
                    // Project information is tried as a fallback holder of the data.
                    schema = GetSchemaByName(schemaName);
                    // The family-specific schema is matched by name after CheckSchemaName strips
                    // the combined prefix and family name.
                    if (schema != null)
                    {
                        entity = doc.ProjectInformation.GetEntity(schema);
                        elem = doc.ProjectInformation;
                    }
                }
            }

            // If no lookup found an entity, the result is null with no message.
            if (entity == null || entity.Schema == null)
            {
                return null;
            }

            // Fields are read from elem, the holder of the entity, through GetValue. Every call
            // passes a Type as the default, so a missing field gives null for strings and XYZ and
            // 0 for numbers.
            try
            {
                //族类型 （Type1或Type2或Type3）
                setSanitaryData.SanitaryType =
                    GetValue<string>(schema, elem, SanitaryPara.SanitaryType.ToString(), typeof(string));

                setSanitaryData.HotPointVector =
                    GetValue<XYZ>(schema, elem, SanitaryPara.HotPointVector.ToString(), typeof(XYZ));

                setSanitaryData.ColdPointVector =
                    GetValue<XYZ>(schema, elem, SanitaryPara.ColdPointVector.ToString(), typeof(XYZ));

                setSanitaryData.PointOffset =
                    GetValue<double>(schema, elem, SanitaryPara.PointOffset.ToString(), typeof(double));

                setSanitaryData.ColdOffset =
                    GetValue<double>(schema, elem, SanitaryPara.ColdOffset.ToString(), typeof(double));

                setSanitaryData.HotOffset =
                    GetValue<double>(schema, elem, SanitaryPara.HotOffset.ToString(), typeof(double));

                setSanitaryData.Trap =
                    GetValue<int>(schema, elem, SanitaryPara.Trap.ToString(), typeof(int));

                setSanitaryData.DrainEquivalent =
                    GetValue<double>(schema, elem, SanitaryPara.DrainEquivalent.ToString(), typeof(double));

                setSanitaryData.DrainFlow =
                    GetValue<double>(schema, elem, SanitaryPara.DrainFlow.ToString(), typeof(double));

                setSanitaryData.FeedEquivalent =
                    GetValue<double>(schema, elem, SanitaryPara.FeedEquivalent.ToString(), typeof(double));

                setSanitaryData.FeedFlow =
                    GetValue<double>(schema, elem, SanitaryPara.FeedFlow.ToString(), typeof(double));

                setSanitaryData.HotAngle =
                    GetValue<double>(schema, elem, SanitaryPara.HotAngle.ToString(), typeof(double));

                setSanitaryData.ColdAngle =
                    GetValue<double>(schema, elem, SanitaryPara.ColdAngle.ToString(), typeof(double));

                setSanitaryData.ShortName =
                    GetValue<string>(schema, elem, SanitaryPara.ShortName.ToString(), typeof(string));
                // The key terminal value comes from the field named by SanitaryPara.fieldNew, and
                // the legend name from a literal field name.
                setSanitaryData.KeyTerminal =
                    GetValue<string>(schema, elem,
                        SanitaryPara.fieldNew.ToString(), typeof(string));
                setSanitaryData.TerminalLegendName =
                    GetValue<string>(schema, elem,
                        "TerminalLegendName", typeof(string));
                //如果冷热水存在，把相对位置转换成绝对位置
                if (setSanitaryData.HotPointVector != null &&
                    !setSanitaryData.HotPointVector.IsAlmostEqualTo(new XYZ(0, 0, 0)) &&
                    doc.ActiveView.ViewType != ViewType.ThreeD && doc.ActiveView.ViewType != ViewType.DraftingView)
                {
                    // A hot point is made only when its vector is set and not near zero, and only
                    // when the active view is neither 3D nor drafting, since GetSanitaryPoint uses
                    // the active view's level. It is placed from curElem, the original instance.
                    setSanitaryData.HotPoint = GetSanitaryPoint(setSanitaryData, setSanitaryData.HotPointVector,
                        setSanitaryData.HotAngle, curElem, doc);
                }

                if (setSanitaryData.ColdPointVector != null &&
                    !setSanitaryData.ColdPointVector.IsAlmostEqualTo(new XYZ(0, 0, 0)) &&
                    doc.ActiveView.ViewType != ViewType.ThreeD && doc.ActiveView.ViewType != ViewType.DraftingView)
                {
                    // The cold point follows the same rules, using ColdPointVector and ColdAngle.
                    setSanitaryData.ColdPoint = GetSanitaryPoint(setSanitaryData, setSanitaryData.ColdPointVector,
                        setSanitaryData.ColdAngle, curElem, doc);
                }

                return setSanitaryData;
            }
            catch (Exception)
            {
                // Any exception while reading fields or placing points shows this message box and
                // returns null.
                MessageBox.Show("卫浴设备不存在自定义数据，请确认族类型是否正确");
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Entity GetSanitaryEntity(ref Element elem, Schema schema, Document doc)
        {
            // Returns the entity and, through ref, the element it was found on, so the caller
            // reads fields from the right element.
            if (elem == null || schema == null)
            {
                return null;
            }

            Entity entity = null;
            //项目模型族或组可以取到数据，直接取
            if (!elem.Document.IsLinked)
            {
                entity = elem.GetEntity(schema);
                if (entity != null && entity.Schema != null)
                {
                    return entity;
                }
            }

            //链接的模型族，需要遍历项目文档中一个没有数据的族库
            var famInstance = elem as FamilyInstance;
            // Only family instances can be matched by family name, so anything else gives null.
            if (famInstance == null)
            {
                return null;
            }

            try
            {
                new List<Element>();
                // Searches the given host document's plumbing fixture instances. The first with
                // the same family name, compared case-sensitively, and an entity for this schema
                // is taken.
                var collector = new FilteredElementCollector(doc);
                collector.OfCategory(BuiltInCategory.OST_PlumbingFixtures);
                collector.OfClass(typeof(FamilyInstance));
                foreach (var inst in collector)
                {
                    if ((inst as FamilyInstance).Symbol.Family.Name.Equals(famInstance.Symbol.Family.Name))
                    {
                        entity = inst.GetEntity(schema);
                        if (entity != null && entity.Schema != null)
                        {
                            elem = inst;
                            return entity;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }


        /// <summary>
        /// 获取卫浴设备指定类型的值
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="elem"></param>
        /// <param name="fieldName"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static T GetValue<T>(Schema schema, Element elem, string fieldName, object defaultvalue)
        {
            // The entity is read again from elem, so the caller must pass the same element and
            // schema it found. Values are read with DUT_METERS.
            Entity entity = elem.GetEntity(schema);
            var field = schema.GetField(fieldName);
            if (field != null)
            {
                return entity.Get<T>(field, DisplayUnitType.DUT_METERS);
            }

            // When a field is missing, the default is cast to T if it is a T. Otherwise, such as
            // when a Type object is passed, the default value of T is returned.
            return defaultvalue is T ? (T)defaultvalue : default(T);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Schema GetSchemaByName(string schemaName = null)
        {
            // Without a name, the default schema name is used.
            string SchemaName = "DoubleArrowLink";
            if (schemaName != null)
            {
                SchemaName = schemaName;
            }

            // Names pass through CheckSchemaName before matching, so a family name with spaces or
            // punctuation is compared in its stripped form.
            SchemaName = CheckSchemaName(SchemaName);
            // Only schemas returned by ListSchemas are searched, matching SchemaName exactly. null
            // is returned if none matches.
            foreach (Schema schema in Schema.ListSchemas())
            {
                if (schema.SchemaName == SchemaName)
                    return schema;
            }

            return null;
        }


        /// <summary>
        /// 检查schema name是否符合要求
        /// </summary>
        /// <param name="szScName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CheckSchemaName(string szScName)
        {
            // Keeps letters and digits and drops everything else, for example "HY_Basin-1 A"
            // becomes "HYBasin1A". char.IsLetter accepts non-Latin letters, so such characters in
            // family names are kept.
            string szName = "";
            foreach (var c in szScName)
            {
                if (char.IsLetter(c) || char.IsNumber(c))
                {
                    szName = szName + c.ToString();
                }
            }

            return szName;
        }

        /// <summary>
        /// 计算卫浴设备冷热水的绝对位置
        /// </summary>
        /// <param name="setSanitaryData"></param>
        /// <param name="vector"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ GetSanitaryPoint(SetSanitaryData setSanitaryData, XYZ vector, double angle,
            Element elem, Document doc)
        {
            // The element must have a LocationPoint; its point is the base the offset is added to.
            var basePoint = (elem.Location as LocationPoint).Point;
            // The BasisZ direction is passed to Rotate with the Z axis and -angle, then scaled by
            // the vector's horizontal length and added to the base point. The vector's own Z is
            // dropped, for example (0.3, 0.4, 0.2) gives a length of 0.5.
            vector = Rotate(BasisZ(elem), new XYZ(0, 0, 1), -angle) *
                     Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y) + basePoint;
            // Z is replaced by the view level's elevation plus PointOffset times 1000/304.8. For
            // example, a PointOffset of 0.5 adds about 1.640.
            vector = new XYZ(vector.X, vector.Y, doc.ActiveView.GenLevel.Elevation + setSanitaryData.PointOffset * 1000
                / 304.8);
            return vector;
        }

        /// <summary>
        /// 卫浴设备的定义朝向
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ BasisZ(Element elem)
        {
            // Starts from the Y axis and passes it to Rotate about Z with the placement rotation.
            // The element must have a LocationPoint.
            var locationPoint = elem.Location as LocationPoint;
            var vector = new XYZ(0, 1, 0);
            return Rotate(vector, new XYZ(0, 0, 1), locationPoint.Rotation);
        }

        #endregion
    }
}
