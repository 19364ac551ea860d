/*
 * Realigns Revit ducts, and the duct branches reached through their fittings, in one of two ways:
 * vertically to a centre, top or bottom height, or sideways in plan onto a line through a
 * reference duct edge. AlignDuctSet collects the input by picking one or two ducts, an edge and a
 * point, or a crossing box in the active plan view, then passes each starting duct and point to
 * AlignBranchDucts or AlignBranchDuctsToLine. Those methods walk the duct network from the
 * connector nearest the point and collect the qualifying fittings. For each fitting they read its
 * family name, delete it along with any adjoining duct fittings, move the surrounding ducts, and
 * rebuild an elbow, transition, tee or cross at the recorded near endpoints. Changes are made
 * through sub-transactions or directly on the document, so the whole command must run inside an
 * open Revit Transaction. The picking steps also need the Document and Selection passed to the
 * two-argument constructor.
 */
using WelviVio.Controls;
using WelviVio.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Only _doc and _sel are kept between calls; every other value flows through parameters and
    /// ref arguments during one AlignDuctSet run.
    /// </summary>
    public class AlignmentDucts
    {
        /// <summary>
        /// Used by the region search, the pick helpers and the Regenerate call in AlignBranchDucts;
        /// the other helpers take the document from a duct's own Document property instead.
        /// </summary>
        private Document _doc;
        /// <summary>
        /// Drives every interactive pick, both PickBox and PickObject, and is set only by the
        /// two-argument constructor.
        /// </summary>
        private Selection _sel;

        /// <summary>
        /// Leaves _doc and _sel null, so this instance can only use methods that take the document
        /// from a duct, such as AlignNotConnedDucts; AlignDuctSet needs the constructor below.
        /// </summary>
        public AlignmentDucts() { }
        public AlignmentDucts(Document document, Selection selection)
        {
            _doc = document;
            _sel = selection;
        }

        /// <summary>
        /// 风管设备对齐
        /// </summary>
        /// <param name="alignmentType">设备对齐类型</param>
        /// <param name="beUser">false-用户选择设备，反之-偏移量</param>
        /// <param name="offset">设备对齐偏移量</param>
        /// <param name="nSelStype">是否区域选择(2-区域选择)</param>
        public void AlignDuctSet(string alignmentType,bool beUser,double offset,int nSelStype)
        {
            // alignmentType is matched against ConnectDuctStyle names. nSelStype 2 takes every
            // duct crossing a picked box, and any other value uses single picks. When beUser is
            // true, the given offset is the target height; when false, the target is derived from
            // a reference duct through GetOffset. The codes passed on are 1 for centre, 2 for top
            // and 3 for bottom.
            HYDuctAlignment alginment = new HYDuctAlignment();
            // basedDuct is the reference duct or the lone picked duct, inSetDuct is the duct whose
            // branch is moved, and LocalPoint is the point whose nearest connector starts the
            // branch search.
            Duct basedDuct = null;
            Duct inSetDuct = null;
            List<Duct> startDuctList = new List<Duct>();//参考点对应的风管集合
            XYZ LocalPoint = null;
            // Outside region mode outLine stays null, which tells AlignBranchDucts not to filter
            // fittings by their location.
            Outline outLine = null;
            #region 区域对正
            // Region mode is skipped for DuctLine, which always asks for its own edge pick and
            // duct pick.
            if(nSelStype == 2 && alignmentType != ConnectDuctStyle.DuctLine.ToString())
            {
                KeyValuePair<Outline, List<Duct>> ouLinAndDuctList = GetOutLineAndDucts();
                outLine = ouLinAndDuctList.Key;
                startDuctList = ouLinAndDuctList.Value;
                if(outLine == null || startDuctList == null)
                {
                    return;
                }
                // DuctListDis keeps one duct per system name. The list arrives sorted largest
                // first, so the loops below start once per system, from that system's largest
                // crossing duct.
                startDuctList = DuctListDis(startDuctList);
                if (startDuctList.Count < 1)
                {
                    return;
                }
            }
            #endregion
            if (beUser)
            {
                if (alignmentType == ConnectDuctStyle.DuctCenter.ToString())
                {
                    if (nSelStype == 2)
                    {
                        // Each kept duct starts its own branch search from the end chosen by
                        // GetCross, and the box is passed on so only fittings located inside it
                        // are rebuilt.
                        foreach(Duct duct in startDuctList)
                        {
                            inSetDuct = duct;
                            LocalPoint = GetCross(outLine, inSetDuct);
                            AlignBranchDucts(inSetDuct, LocalPoint, 1, offset, outLine);
                        }
                        return;
                    }
                    // With LocalDuct true only one pick happens, so the picked duct lands in
                    // basedDuct and is itself the duct aligned; inSetDuct stays null on this path.
                    GetPickDuct(ref basedDuct, ref inSetDuct, ref LocalPoint, true);
                    // No outline is passed, so every qualifying fitting on the picked duct's
                    // network is processed.
                    AlignBranchDucts(basedDuct, LocalPoint, 1, offset);
                    return;
                }
                else if(alignmentType == ConnectDuctStyle.DuctTop.ToString())
                {
                    if (nSelStype == 2)
                    {
                        foreach (Duct duct in startDuctList)
                        {
                            inSetDuct = duct;
                            LocalPoint = GetCross(outLine, inSetDuct);
                            // Code 2 makes AlignNotConnedDucts treat the offset as the top height
                            // and place each duct's centre half its own height lower.
                            AlignBranchDucts(inSetDuct, LocalPoint, 2, offset, outLine);
                        }
                        return;
                    }
                    GetPickDuct(ref basedDuct, ref inSetDuct, ref LocalPoint, true);
                    AlignBranchDucts(basedDuct, LocalPoint, 2, offset);
                    return;
                }
                else if(alignmentType == ConnectDuctStyle.DuctBottom.ToString())
                {
                    if (nSelStype == 2)
                    {
                        foreach (Duct duct in startDuctList)
                        {
                            inSetDuct = duct;
                            LocalPoint = GetCross(outLine, inSetDuct);
                            // Code 3 treats the offset as the bottom height, and each duct's
                            // centre is set half its own height above it.
                            AlignBranchDucts(inSetDuct, LocalPoint, 3, offset, outLine);
                        }
                        return;
                    }
                    GetPickDuct(ref basedDuct, ref inSetDuct, ref LocalPoint, true);
                    AlignBranchDucts(basedDuct, LocalPoint, 3, offset);
                    return;
                }
            }
            else
            {
                XYZ pickPoint = null;
                if (alignmentType == ConnectDuctStyle.DuctCenter.ToString())
                {
                    if (nSelStype == 2)
                    {
                        foreach (Duct duct in startDuctList)
                        {
                            inSetDuct = duct;
                            // Without a user offset each region duct supplies its own target
                            // through GetOffset case 1, which is its current LevelOffset, so the
                            // rest of its network is brought to the centre height of that starting
                            // duct.
                            offset = GetOffset(duct, 1);
                            LocalPoint = GetCross(outLine, inSetDuct);
                            AlignBranchDucts(inSetDuct, LocalPoint, 1, offset, outLine);
                        }
                        return;
                    }
                    // Two picks are made: the first duct is the reference and fills basedDuct, the
                    // second is the duct to move and fills inSetDuct, and LocalPoint ends up as
                    // the second pick's point.
                    GetPickDuct(ref basedDuct, ref inSetDuct, ref LocalPoint);
                    // The target is the reference duct's current centre. For example, a reference
                    // LevelOffset of 9 ft gives every aligned duct a centre offset of 9 ft.
                    offset = GetOffset(basedDuct, 1);
                    AlignBranchDucts(inSetDuct, LocalPoint, 1, offset, outLine);
                    return;
                }
                else if(alignmentType == ConnectDuctStyle.DuctTop.ToString())
                {
                    if (nSelStype == 2)
                    {
                        foreach (Duct duct in startDuctList)
                        {
                            inSetDuct = duct;
                            offset = GetOffset(duct, 2);
                            LocalPoint = GetCross(outLine, inSetDuct);
                            AlignBranchDucts(inSetDuct, LocalPoint, 2, offset, outLine);
                        }
                        return;
                    }
                    GetPickDuct(ref basedDuct, ref inSetDuct, ref LocalPoint);
                    // The top height from the reference is split back into a centre for each duct,
                    // so ducts of different heights end up sharing a top. For example, a reference
                    // LevelOffset of 3 ft and height 1 ft give a top of 3.5 ft, and a 2 ft high
                    // duct then gets a centre of 2.5 ft.
                    offset = GetOffset(basedDuct,2);
                    AlignBranchDucts(inSetDuct, LocalPoint, 2, offset, outLine);
                    return;
                }
                else if(alignmentType == ConnectDuctStyle.DuctBottom.ToString())
                {
                    if (nSelStype == 2)
                    {
                        foreach (Duct duct in startDuctList)
                        {
                            inSetDuct = duct;
                            offset = GetOffset(duct, 3);
                            LocalPoint = GetCross(outLine, inSetDuct);
                            AlignBranchDucts(inSetDuct, LocalPoint, 3, offset, outLine);
                        }
                        return;
                    }
                    GetPickDuct(ref basedDuct, ref inSetDuct, ref LocalPoint);
                    // For example, a reference LevelOffset of 3 ft and height 1 ft give a bottom
                    // of 2.5 ft, and a 0.5 ft high duct then gets a centre of 2.75 ft.
                    offset = GetOffset(basedDuct, 3);
                    AlignBranchDucts(inSetDuct, LocalPoint, 3, offset, outLine);
                    return;
                }
                else if(alignmentType == ConnectDuctStyle.DuctLine.ToString())
                {
                    // DuctLine works in plan: a reference edge defines a line, and the picked
                    // duct's branch is slid sideways onto it, with pickPoint deciding which side
                    // of that duct meets the line.
                    ObmeMex baseLine = null;
                    pickPoint = null;
                    Pick2DuctAndLine(ref baseLine, ref inSetDuct, ref LocalPoint, ref pickPoint);
                    // AlignNotConnedDuctToLine repeats the parallel test for every duct it moves
                    // and leaves any non-parallel duct where it is.
                    AlignBranchDuctsToLine(inSetDuct, pickPoint, baseLine);
                    return;
                }
            }
        }

        /// <summary>
        /// 按系统名称去除重复的风管
        /// </summary>
        /// <param name="ducts">风管集合</param>
        /// <returns></returns>
        private List<Duct> DuctListDis(List<Duct> ducts)
        {
            // Keeps the first duct seen for each system name and preserves the input order. For
            // example, [A(S1), B(S1), C(S2)] gives [A, C]. Ducts whose system name is null share
            // one entry, because List.Contains matches null.
            List<Duct> resultDucts = new List<Duct>();
            List<string> systemNames = new List<string>();
            foreach (Duct duct in ducts)
            {
                string systemName = duct.GetParameter(BuiltInParameter.RBS_SYSTEM_NAME_PARAM).AsString();
                if (!systemNames.Contains(systemName))
                {
                    resultDucts.Add(duct);
                    systemNames.Add(systemName);
                }
            }
            return resultDucts;
        }

        /// <summary>
        /// 通过参考点得到选择框以及范围内的参与对正的风管
        /// </summary>
        /// <returns></returns>
        private KeyValuePair<Outline, List<Duct>> GetOutLineAndDucts()
        {
            List<Duct> resultDucts = new List<Duct>();
            try
            {
                // The outline spans from the view level's elevation up by the view-range height,
                // so ducts whose extents miss that slab are not gathered even when they cross the
                // picked rectangle.
                double levelElevation = GetActiveViewGenLevelElevation(_doc.ActiveView);
                double dHeight = GetLevelToUpLevelHeight(_doc, levelElevation);
                // PickBox throws when the user cancels; the catch below rethrows it, so
                // AlignDuctSet ends with that exception.
                PickedBox box = _sel.PickBox(PickBoxStyle.Crossing, "选择参与对正的风管所在区域");
                double minX = box.Min.X;
                double maxX = box.Max.X;
                double minY = box.Min.Y;
                double maxY = box.Max.Y;
                // Min and Max are not assumed to be ordered, so each axis is swapped as needed to
                // give Outline a true minimum and maximum corner.
                if (box.Max.X < box.Min.X)
                {
                    minX = box.Max.X;
                    maxX = box.Min.X;
                }
                if (box.Max.Y < box.Min.Y)
                {
                    minY = box.Max.Y;
                    maxY = box.Min.Y;
                }
                Outline outLine = new Outline(new XYZ(minX, minY, levelElevation), new XYZ(maxX, maxY, levelElevation + dHeight));
                BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(outLine);
                // The bounding-box filter is a coarse pass on element extents; IsPartialDuct then
                // keeps only ducts that have exactly one end inside the outline, meaning ducts
                // that cross the box boundary.
                List<Element> filterDucts = new FilteredElementCollector(_doc).OfClass(typeof(Duct)).OfCategory(BuiltInCategory.OST_DuctCurves).WherePasses(bbFilter).ToElements().ToList();
                foreach (var e in filterDucts)
                {
                    if (e is Duct && IsPartialDuct(outLine, e as Duct))
                    {
                        resultDucts.Add(e as Duct);
                    }
                }
                // Sorted largest first, before DuctListDis keeps one duct per system.
                List<Duct> ductSortsList = GetDuctSortList(resultDucts);
                return new KeyValuePair<Outline, List<Duct>>(outLine, ductSortsList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 根据局部坐标和风管获取该风管在范围内的对正点
        /// </summary>
        /// <param name="outLine"></param>
        /// <param name="inSetDuct"></param>
        /// <returns></returns>
        private XYZ GetCross(Outline outLine, Duct inSetDuct)
        {
            try
            {
                HYPiping<Duct> hyDuct = new HYPiping<Duct>(inSetDuct);
                // When exactly one end is inside the outline, the end lying outside is returned,
                // so AlignBranchDucts starts its search from the connector beyond the box. If both
                // ends or neither end is inside, the start connector is used. Containment uses a
                // 1e-7 ft tolerance, and any exception returns null.
                if(outLine.Contains(hyDuct.StartConnector.Origin,1e-7) && !outLine.Contains(hyDuct.EndConnector.Origin,1e-7))
                {
                    return hyDuct.EndConnector.Origin;
                }
                else if(!outLine.Contains(hyDuct.StartConnector.Origin,1e-7) && outLine.Contains(hyDuct.EndConnector.Origin,1e-7))
                {
                    return hyDuct.StartConnector.Origin;
                }
                else
                {
                    return hyDuct.StartConnector.Origin;
                }
            }
            catch
            {
                return null;
            }

        }    
        
        /// <summary>
        /// 筛选风管
        /// </summary>
        /// <param name="outLine"></param>
        /// <param name="duct"></param>
        /// <returns></returns>
        private bool IsPartialDuct(Outline outLine, Duct duct)
        {
            try
            {
                HYPiping<Duct> hyDuct = new HYPiping<Duct>(duct);
                // Acts as an exclusive-or of the two end tests: start inside and end outside gives
                // true, both inside gives false, and both outside gives false. Any exception also
                // gives false.
                if (outLine.Contains(hyDuct.StartConnector.Origin, 1e-7) && !outLine.Contains(hyDuct.EndConnector.Origin, 1e-7))
                {
                    return true;
                }
                else if (!outLine.Contains(hyDuct.StartConnector.Origin, 1e-7) && outLine.Contains(hyDuct.EndConnector.Origin, 1e-7))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取活动视图的标高高度
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        private double GetActiveViewGenLevelElevation(View view)

        {
            double levelElevation = 0;
            // Views that are not tied to a level have no GenLevel, so the box then starts at
            // elevation 0.
            Level genLevel = view.GenLevel;
            if(genLevel == null)
            {
                return levelElevation;
            }
            levelElevation = genLevel.ProjectElevation;
            return levelElevation;
        }

        /// <summary>
        /// 根据视图范围获取标高到上层标高的高度
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="dElevation"></param>
        /// <returns></returns>
        public double GetLevelToUpLevelHeight(Document doc, double dElevation)
        {
            // The default is 8000 mm converted to Revit's internal feet at 304.8 mm per foot,
            // about 26.25 ft. It is returned whenever the view range cannot be read.
            double dHeight = 8000 / 304.8;
            try
            {
                // A non-plan active view makes the cast null and the GetViewRange call throw; the
                // catch then returns the default.
                PlanViewRange viewRange = (doc.ActiveView as ViewPlan).GetViewRange();
                ElementId topLevelId = viewRange.GetLevelId(PlanViewPlane.TopClipPlane);
                ElementId cutLevelId = viewRange.GetLevelId(PlanViewPlane.CutPlane);
                // Both view-range planes must resolve to elements, with the cut plane resolving to
                // a Level; otherwise the default stands. Only the difference of two Elevation
                // values is used, so the elevation base cancels out.
                if (cutLevelId != null && doc.GetElementById(topLevelId) != null && doc.GetElementById(cutLevelId) is Level)
                {
                    Level cutLevel = doc.GetElementById(cutLevelId) as Level;
                    Level topLevel = doc.GetElementById(topLevelId) as Level;
                    // dHeight = top level elevation + top-clip offset − cut level elevation: the
                    // view's top above its level. For example, a top level at 13 ft, no top offset
                    // and a cut level at 0 ft give 13 ft.
                    dHeight = topLevel.Elevation + viewRange.GetOffset(PlanViewPlane.TopClipPlane);
                    dHeight -= cutLevel.Elevation;
                }
                return dHeight;
            }
            catch
            {
                return dHeight;
            }
        }

        /// <summary>
        /// 获取高于指定高度的最近标高
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="dElevation"></param>
        /// <returns></returns>
        public static Level GetUpLevelByElevation(Document doc, double dElevation)
        {
            Level upLevel = null;
            List<Level> levels = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().ToList();
            // Only levels strictly above dElevation count, each keyed by its distance; a level at
            // a distance already present is dropped, so the first one found wins a tie.
            // SortedDictionary keeps keys ascending, so First() is the nearest. For example,
            // dElevation 10 with levels at 12, 20 and 8 keeps 2→12 and 10→20 and returns the level
            // at 12. With no level above, null is returned.
            SortedDictionary<double, Level> levelDistances = new SortedDictionary<double, Level>();
            foreach (Level level in levels)
            {
                if (level.Elevation > dElevation)
                {
                    double distance = Math.Abs(level.Elevation - dElevation);
                    if (!levelDistances.ContainsKey(distance))
                    {
                        levelDistances.Add(distance, level);
                    }
                }
            }
            if (levelDistances.Count > 0)
            {
                upLevel = levelDistances.First().Value;
            }
            return upLevel;
        }

        /// <summary>
        /// 排序风管，把风管尺寸大的排在前面
        /// </summary>
        /// <param name="ducts">风管集合</param>
        /// <returns></returns>
        private List<Duct> GetDuctSortList(List<Duct> ducts)
        {
            List<Duct> listDuctSorts = new List<Duct>();
            // List.Sort reorders the passed list in place using CompareDuct, and that same list is
            // returned.
            ducts.Sort(CompareDuct);
            return ducts;
        }

        /// <summary>
        /// 比较风管大小
        /// </summary>
        /// <param name="ductA">风管A</param>
        /// <param name="ductB">风管B</param>
        /// <returns></returns>
        private int CompareDuct(Duct ductA, Duct ductB)
        {
            HYPiping<Duct> pipingA = new HYPiping<Duct>(ductA);
            HYPiping<Duct> pipingB = new HYPiping<Duct>(ductB);
            double A_width = pipingA.GetWeightOrDiameter();
            double A_Height = pipingA.GetHeightOrDiameter();
            double B_width = pipingB.GetWeightOrDiameter();
            double B_Height = pipingB.GetHeightOrDiameter();
            // The tolerance is 5 mm in feet, about 0.0164 ft. A is placed first (-1) when it is
            // wider than B by more than that, or when it is not wider by more than that but is
            // taller by more than that; any other pair gets 1. For example, widths of 1.0 and 0.9
            // ft give -1, and equal widths with heights of 0.8 and 0.5 ft give -1.
            double compareFacor = 5 / 304.8;
            if(A_width - B_width > compareFacor)
            {
                return -1;
            }
            else if (A_width - B_width < compareFacor && A_Height - B_Height > compareFacor)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// 获取参考风管
        /// </summary>
        /// <param name="basedDuct"></param>
        /// <param name="locationDuct"></param>
        /// <param name="point"></param>
        private void GetPickDuct(ref Duct basedDuct,ref Duct locationDuct, ref XYZ point, bool LocalDuct = false)
        {
            ISelectionFilter ductFilter = new NRDuctFilter();
            Reference pickDuctReference = null;
            string firPickDuctMessage = "选择需要参考的风管";
            if (LocalDuct)
            {
                firPickDuctMessage = "选择需要对正的风管";
            }
            // PickObject throws if the user cancels, which ends AlignDuctSet. The picked element
            // is cast with "as", so a non-duct pick yields null.
            pickDuctReference = _sel.PickObject(ObjectType.Element, ductFilter, firPickDuctMessage);
            point = pickDuctReference.GlobalPoint;
            basedDuct = _doc.GetElementByRef(pickDuctReference) as Duct;
            if (!LocalDuct)
            {
                string secPickDuctMessage = "选择需要对正的风管";
                pickDuctReference = _sel.PickObject(ObjectType.Element, ductFilter, secPickDuctMessage);
                // point is overwritten by the second pick, so the branch search starts where the
                // duct to move was clicked, not where the reference was clicked.
                point = pickDuctReference.GlobalPoint;
                locationDuct = _doc.GetElementByRef(pickDuctReference) as Duct;

            }
        }

        /// <summary>
        /// 选择作为参考的标高和待对正的风管
        /// </summary>
        /// <param name="baseLine"></param>
        /// <param name="locationDuct"></param>
        /// <param name="localPoint"></param>
        /// <param name="globalPoint"></param>
        /// <returns></returns>
        private bool Pick2DuctAndLine(ref ObmeMex baseLine,ref Duct locationDuct, ref XYZ localPoint,ref XYZ globalPoint)
        {
            // Edge picks repeat until the edge belongs to a Duct; cancelling throws and ends the
            // loop.
            Reference pickLineReference = _sel.PickObject(ObjectType.Edge, "选取参考标高Line,ESC退出");
            XYZ point = pickLineReference.GlobalPoint;
            Duct basedDuct = _doc.GetElementByRef(pickLineReference) as Duct;
            while (basedDuct == null)
            {
                pickLineReference = _sel.PickObject(ObjectType.Edge, "选取参考标高Line,ESC退出");
                point = pickLineReference.GlobalPoint;
                basedDuct = _doc.GetElementByRef(pickLineReference) as Duct;
            }
            // baseLine runs through the clicked edge point along the reference duct's axis, so it
            // marks that edge's position in plan rather than the duct centre.
            baseLine = GetDuctOnLine(basedDuct, point);
            localPoint = point;
            // The duct to move is picked by PointOnElement; its clicked point is returned as
            // globalPoint and later decides which side of that duct is placed on the line.
            Reference pickDuctReference = _sel.PickObject(ObjectType.PointOnElement, "选取需要对正到参考标高上的风管");
            globalPoint = pickDuctReference.GlobalPoint;
            locationDuct = _doc.GetElementByRef(pickDuctReference) as Duct;
            while (locationDuct == null)
            {
                pickDuctReference = _sel.PickObject(ObjectType.PointOnElement, "选取需要对正到参考标高上的风管");
                globalPoint = pickDuctReference.GlobalPoint;
                locationDuct = _doc.GetElementByRef(pickDuctReference) as Duct;
            }
            ObmeMex localLine = GetDuctOnLine(locationDuct, globalPoint);
            // The two axis lines are compared with a 1e-4 tolerance; if they are not parallel, a
            // message goes to BelbeTec.Information and false is returned.
            if (baseLine.IsParallel(localLine.Line, 1E-4))
            {
                return true;
            }
            BelbeTec.Information($"请选择平行线段");
            return false;
        }

        /// <summary>
        /// 得到风管和该分支的中心线
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private ObmeMex GetDuctOnLine(Duct duct , XYZ point)
        {
            HYPiping<Duct> hyDuct = new HYPiping<Duct>(duct);
            XYZ startPoint = hyDuct.StartConnector.Origin;
            XYZ endPoint = hyDuct.EndConnector.Origin;
            // The direction is start minus end, normalised, so the result is a unit-length segment
            // from point along the duct axis. For example, start (10,0,3), end (0,0,3) and point
            // (4,1,3) give a line from (4,1,3) to (5,1,3).
            XYZ direction = startPoint.Subtract(endPoint).Normalize();
            return new ObmeMex(point, point.Add(direction));
        }

        /// <summary>
        /// 获取两个风管之间的偏移量
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="fromSet"> 1-中心对齐，2-顶部对齐，3底部对齐</param>
        /// <returns></returns>
        private double GetOffset(Duct duct,int fromSet)
        {
            HYPiping<Duct> hyDuct = new HYPiping<Duct>(duct);
            double offset = 0;
            switch (fromSet)
            {
                case 2:
                    // Case 2 gives the top height: LevelOffset (the centre) plus half the height. For
                    // example, LevelOffset 3 ft and height 1 ft give 3.5 ft.
                    offset = hyDuct.GetHeightOrDiameter() / 2 + duct.LevelOffset;
                    break;
                case 1:
                    // Case 1 passes LevelOffset through unchanged.
                    offset = duct.LevelOffset;
                    break;
                case 3:
                    // Case 3 gives the bottom height; for example, LevelOffset 3 ft and height 1
                    // ft give 2.5 ft. Any fromSet outside 1–3 returns 0.
                    offset = duct.LevelOffset - hyDuct.GetHeightOrDiameter() / 2;
                    break;
            }
            return offset;
        }

        /// <summary>
        /// 风管对正
        /// </summary>
        /// <param name="startDuct">起始风管</param>
        /// <param name="globalPoint">选取风管的点</param>
        /// <param name="alignTypeNum">1-center，2-top，3-bottom</param>
        /// <param name="alignOffset">对正偏移量</param>
        /// <returns></returns>
        public bool AlignBranchDucts(Duct startDuct, XYZ globalPoint, int alignTypeNum, double alignOffset, Outline oLine = null)
        {
            List<Connector> connectors = BradaDor.GetConnectorAll(startDuct);
            // The duct's two end connectors are compared, and the one nearer globalPoint starts
            // the network search. For example, with distances of 2 ft and 8 ft, the connector 2 ft
            // away is chosen.
            Connector startConnector = connectors[0].Origin.DistanceTo(globalPoint) > connectors[1].Origin.DistanceTo(globalPoint) ? connectors[1] : connectors[0];
            ElementNode startElementNode = new ElementNode(startDuct, startConnector);
            string alignMSG = "";
            List<ElementNode> listElementNode = new List<ElementNode>();
            // SearchBranchWay fills listElementNode with the fitting nodes to rebuild, in
            // depth-first order from the start connector.
            SearchBranchWay(startElementNode,ref listElementNode);
            // When no qualifying fitting is found, only the start duct itself is moved.
            if(listElementNode == null || listElementNode.Count == 0)
            {
                List<Duct> pickDucts = new List<Duct>();
                pickDucts.Add(startDuct);
                AlignNotConnedDucts(alignOffset, pickDucts, alignTypeNum, ref alignMSG);
            }    
            else
            {
                // One family type is looked up for the whole run, from the first BreaksInto
                // fitting, and it is used only when a two-duct fitting is rebuilt as an elbow.
                FamilySymbol fitingFamilySymbol = GetYShapeTeeFamilySymbol(listElementNode);
                foreach (ElementNode elementNode in listElementNode)
                {
                    Element thirdElement = elementNode.Element;
                    // Fittings are point-based, so their location point serves both for the region
                    // test and as the reference for choosing each duct's near end.
                    XYZ staggingPoint = (thirdElement.Location as LocationPoint).Point;
                    // With a region outline, fittings located outside the box are left untouched,
                    // so only the part of each network inside the selection is realigned.
                    if(oLine != null && !oLine.Contains(staggingPoint,1e-7))
                    {
                        continue;
                    }
                    // GetConnectedDucts can also reach through one adjoining fitting, so this list
                    // includes ducts one extra fitting away.
                    List<Duct> twoDucts = GetConnectedDucts(thirdElement);
                    int channelCount = twoDucts.Count;
                    if (channelCount < 1)
                    {
                        continue;
                    }
                    else if (channelCount < 2)
                    {
                        // With a single connected duct, that duct is moved and the fitting is
                        // kept.
                        AlignNotConnedDucts(alignOffset, twoDucts, alignTypeNum, ref alignMSG);
                    }
                    else
                    {
                        // The order matters here. The family name is read while the fitting still
                        // exists, and the fitting plus adjoining duct fittings are deleted. The
                        // near endpoints are recorded before the ducts move. RecreateFittings then
                        // reconnects the moved ducts using those endpoints.
                        string assemblyName = GetAssemblyName(elementNode);
                        DeleteFitting(thirdElement);
                        List<XYZ> localPointList = GetLocalPointList(twoDucts, staggingPoint);
                        AlignNotConnedDucts(alignOffset, twoDucts, alignTypeNum, ref alignMSG);
                        RecreateFittings(twoDucts, localPointList, staggingPoint, elementNode, fitingFamilySymbol, assemblyName);
                        // Regenerate updates connector positions, so the next fitting's
                        // GetConnectedDucts and GetLocalPointList see the moved ducts.
                        _doc.Regenerate();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 获取分支管件的族类型
        /// </summary>
        /// <param name="listElementNodes"></param>
        /// <returns></returns>
        private FamilySymbol GetYShapeTeeFamilySymbol(List<ElementNode> listElementNodes)
        {
            FamilySymbol _familySymbol = null;
            foreach(ElementNode node in listElementNodes)
            {
                // Each node is expected to be a FamilyInstance with a MechanicalFitting model. The
                // first BreaksInto part type wins, and null is returned if there is none.
                FamilyInstance fitting = node.Element as FamilyInstance;
                if ((fitting.MEPModel as MechanicalFitting).PartType == PartType.BreaksInto)
                {
                    _familySymbol = fitting.Symbol;
                    break;
                }
            }
            return _familySymbol;
        }

        /// <summary>
        /// 风管对正
        /// </summary>
        /// <param name="startDuct">起始风管</param>
        /// <param name="pickPoint">选取风管的点</param>
        /// <param name="baseLine">参考的标高线</param>
        /// <returns></returns>
        public bool AlignBranchDuctsToLine(Duct startDuct, XYZ pickPoint, ObmeMex baseLine)
        {
            List<Connector> connectors = BradaDor.GetConnectorAll(startDuct);
            Connector startConnector = connectors[0].Origin.DistanceTo(pickPoint) > connectors[1].Origin.DistanceTo(pickPoint) ? connectors[1] : connectors[0];
            ElementNode startElementNode = new ElementNode(startDuct, startConnector);
            string alignMSG = "";
            List<ElementNode> listElementNode = new List<ElementNode>();
            SearchBranchWay(startElementNode, ref listElementNode);
            if (listElementNode == null || listElementNode.Count == 0)
            {
               // Without qualifying fittings, the start duct is slid so that the line through the
               // picked point along its axis lands on baseLine.
               AlignNotConnedDuctToLine(startDuct, pickPoint, baseLine, ref alignMSG);
            }
            else
            {
                FamilySymbol fitingFamilySymbol = GetYShapeTeeFamilySymbol(listElementNode);
                Revit.HYPiping<Duct> startPiping = new Revit.HYPiping<Duct>(startDuct);
                // The start duct's axis and the pick point are flattened to Z=0, the axis is made
                // unbounded, and the pick point is projected onto it. dirStart is the unit vector
                // from the axis to the pick point, which marks the clicked side. For example, an
                // axis along X through the origin and a pick at (3,0.4,z) give projection (3,0,0)
                // and dirStart (0,1,0).
                XYZ sPoint = BradaDor.SetZToZero(startPiping.StartConnector.Origin);
                XYZ ePoint = BradaDor.SetZToZero(startPiping.EndConnector.Origin);
                pickPoint = BradaDor.SetZToZero(pickPoint);
                ObmeMex lineStart = new ObmeMex(sPoint, ePoint);
                lineStart.MakeUnBound();
                XYZ projectPoint = lineStart.GetProject(pickPoint);
                XYZ dirStart = pickPoint.Subtract(projectPoint).Normalize();
                // Unlike AlignBranchDucts, there is no region filter and no duct-count check here,
                // so every collected fitting is deleted and rebuilt.
                foreach (ElementNode elementNode in listElementNode)
                {
                    Element thirdElement = elementNode.Element;
                    XYZ staggingPoint = (thirdElement.Location as LocationPoint).Point;
                    List<Duct> twoDucts = GetConnectedDucts(thirdElement);
                    // As in AlignBranchDucts, the family name and near endpoints are captured
                    // before the fitting is deleted and the ducts move.
                    string assemblyName = GetAssemblyName(elementNode);
                    DeleteFitting(thirdElement);
                    List<XYZ> localPointList = GetLocalPointList(twoDucts, staggingPoint);
                    //移动风管
                    twoDuctsmoveToLine(baseLine, twoDucts, dirStart, ref alignMSG);
                    RecreateFittings(twoDucts, localPointList, staggingPoint, elementNode, fitingFamilySymbol, assemblyName);
                }
            }
            return true;
        }

        /// <summary>
        /// 将选取的风管价对正到参考线上
        /// </summary>
        /// <param name="baseLine"></param>
        /// <param name="ducts"></param>
        /// <param name="pickPoint"></param>
        /// <param name="alignMSG"></param>
        /// <returns></returns>
        private bool twoDuctsmoveToLine(ObmeMex baseLine, List<Duct> ducts, XYZ pickPoint,ref string alignMSG)
        {
            // pickPoint here carries the side direction from AlignBranchDuctsToLine, not a
            // location.
            Document document = ducts[0].Document;
            foreach (Duct duct in ducts)
            {
                HYPiping<Duct> hyDuct = new HYPiping<Duct>(duct);
                XYZ sPoint = BradaDor.SetZToZero(hyDuct.StartConnector.Origin);
                XYZ ePoint = BradaDor.SetZToZero(hyDuct.EndConnector.Origin);
                ObmeMex lineStart = new ObmeMex(sPoint, ePoint);
                // Only ducts that are parallel or collinear with baseLine in plan are moved; the
                // other ducts around the fitting stay in place.
                if (lineStart.IsParallel(baseLine.Line,1E-4)|| lineStart.IsLineOnLine(baseLine.Line))
                {
                    // The target point is the duct's plan midpoint pushed half its width toward
                    // the clicked side, which is a point on that side face. For example, midpoint
                    // (5,0,0), width 2 ft and direction (0,1,0) give (5,1,0), and that side is
                    // then slid onto baseLine.
                    XYZ midPoint = sPoint.Add(ePoint) / 2;
                    double radius = hyDuct.GetWeightOrDiameter() / 2;
                    XYZ movePoint = midPoint.Add(radius * pickPoint);
                    AlignNotConnedDuctToLine(duct, movePoint, baseLine, ref alignMSG);
                    // Regenerating after each move keeps the later connector reads current.
                    document.Regenerate();
                }
            }
            return true;
        }
        /// <summary>
        /// 将风管移动到线上
        /// </summary>
        /// <param name="inSetDuct"></param>
        /// <param name="pickPoint"></param>
        /// <param name="baseLine"></param>
        /// <returns></returns>
        private bool AlignNotConnedDuctToLine(Duct inSetDuct, XYZ pickPoint, ObmeMex baseLine,ref string alignMSG)
        {
            SubTransaction subTransaction = null;
            try
            {
                Document document = inSetDuct.Document;
                Revit.HYPiping<Duct> hyDuct = new Revit.HYPiping<Duct>(inSetDuct);
                XYZ startPoint = hyDuct.StartConnector.Origin;
                XYZ endPoint = hyDuct.EndConnector.Origin;
                Revit.ObmeMex locationLine = new Revit.ObmeMex(startPoint, endPoint);
                // A non-parallel duct returns false with a message before any sub-transaction
                // starts, so the finally block has nothing to close.
                if (!locationLine.IsParallel(baseLine.Line,1E-4)&& !locationLine.IsLineOnLine(baseLine.Line))
                {
                    alignMSG = "线段不平行";
                    return false;
                }
                //开始事务
                subTransaction = new SubTransaction(document);
                subTransaction.Start();
                // localCenterLine runs through pickPoint along the duct axis. Its XY distance to
                // baseLine, times the unit vector from baseLine.GetXYVector, gives the
                // translation. For example, a pickPoint 1.5 ft from the line gives a 1.5 ft move.
                XYZ localDir = startPoint.Subtract(endPoint).Normalize();
                Revit.ObmeMex localCenterLine = new Revit.ObmeMex(pickPoint, pickPoint.Add(localDir));
                double localXDis = localCenterLine.GetXYDistance(baseLine.Line,1E-4);
                XYZ localMoveDir = baseLine.GetXYVector(localCenterLine.Line,1E-4).Normalize();
                // LocationCurve.Move shifts the whole curve by one vector, so the duct keeps its
                // length and direction.
                return (hyDuct.Piping.Location as LocationCurve).Move(localXDis * localMoveDir);
            }
            catch (Exception ex)
            {
                alignMSG = ex.Message;
                return false;
            }
            finally
            {
                // The sub-transaction is committed while its status is still Started, including
                // after an exception caught above, and it is rolled back only when the status is
                // Error.
                if (subTransaction != null)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized; ;
                    status = subTransaction.GetStatus();
                    if (status == TransactionStatus.Started)
                    {
                        subTransaction.Commit();
                    }
                    else if (status == TransactionStatus.Error)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }
        /// <summary>
        /// 重新生成管件
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="pickPoints"></param>
        /// <param name="localPoint"></param>
        /// <param name="elementNode"></param>
        /// <param name="fitingFamilySymbol"></param>
        /// <param name="assemblyName"></param>
        private void RecreateFittings(List<Duct> ducts, List<XYZ> pickPoints, XYZ localPoint, ElementNode elementNode, FamilySymbol fitingFamilySymbol, string assemblyName)
        {
            // The rebuild is chosen by the number of ducts around the deleted fitting: 2 gives an
            // elbow or transition, 3 a tee or Y, and 4 a cross. Any other count rebuilds nothing,
            // and those ducts stay unconnected.
            switch (ducts.Count)
            {
                case 2:
                    CreateDuctPassFitting(ducts, localPoint, fitingFamilySymbol);
                    break;
                case 3:
                    CreateYShapeTee(ducts, pickPoints, elementNode, assemblyName);
                    break;
                case 4:
                    CreateCrossFitting(ducts, pickPoints, elementNode, assemblyName);
                    break;
            }
        }

        /// <summary>
        /// 根据标识位新建对应类型的Cross管件
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="pickPoints"></param>
        /// <param name="elementNode"></param>
        /// <param name="assemblyName"></param>
        private void CreateCrossFitting(List<Duct> ducts, List<XYZ> pickPoints, ElementNode elementNode, string assemblyName)
        {
            // GetAlignDir returns 1 or 2 only when all four ducts share a DuctLevel or
            // DuctVerticality connector name; any mix returns early, and the ducts stay
            // unconnected.
            int dir = GetAlignDir(ducts);
            if (dir != 1 && dir != 2)
            {
                return;
            }
            // The duct on the existing-fitting side is put first. OrderDucts4 then pairs it with
            // its parallel or collinear partner, larger equivalent diameter first, and leaves the
            // two remaining ducts last.
            List<HYPiping<Duct>> ductPipings = OrderDuctsByExistsFitting(ducts, pickPoints, elementNode);
            ductPipings = OrderDucts4(ductPipings);
            List<Duct> sDucts = null;
            List<XYZ> sPoints = null;
            DuctPipingsTransform(ductPipings, ref sDucts, ref sPoints);
            List<string> fittingNames = new List<string>();
            HYDuctConnect connectAssemblyType = new HYDuctConnect();
            string crossFittingMSG = "";
            ConnectDuctStyle channelDir = ConnectDuctStyle.Y2DFittingDown;
            ConnectDuctManage ductManage = new ConnectDuctManage();
            // The deleted fitting's family name is mapped back to a ConnectDuctStyle, so case 2
            // can reuse it when it is one of the two left or right cross styles.
            ConnectDuctStyle selectConnStyle = ductManage.GetConnDuctStyle(assemblyName);
            switch (dir)
            {
                case 1:
                    channelDir = ConnectDuctStyle.Cross水平方向Tee;
                    fittingNames = ductManage.GetFittingNames(channelDir);
                    connectAssemblyType.NewCrossFitting(sDucts, sPoints, fittingNames, ref crossFittingMSG);
                    break;
                case 2:
                    if (selectConnStyle == ConnectDuctStyle.Cross2DFittingLeft || selectConnStyle == ConnectDuctStyle.Cross2DFittingRight)
                    {
                        fittingNames = ductManage.GetConnFittingNames(selectConnStyle);
                    }
                    else
                    {
                        fittingNames = ductManage.GetConnFittingNames(ConnectDuctStyle.Cross垂直方向FillTee);
                    }
                    connectAssemblyType.IsConnecteddByCross(sDucts, sPoints, fittingNames, ref crossFittingMSG);
                    break;
            }        
        }

        /// <summary>
        /// 根据分支连接管管名得到族名
        /// </summary>
        /// <param name="elementNode"></param>
        /// <returns></returns>
        private string GetAssemblyName(ElementNode elementNode)
        {
            // This must run before DeleteFitting, because the fitting element no longer exists
            // afterwards.
            FamilyInstance fitting = elementNode.Element as FamilyInstance;
            return fitting.Symbol.Family.Name;
        }

        /// <summary>
        /// 根据标识位新建对应类型的YShapeTee管件
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="pickPoints"></param>
        /// <param name="elementNode"></param>
        /// <param name="assemblyName"></param>
        private void CreateYShapeTee(List<Duct> ducts, List<XYZ> pickPoints, ElementNode elementNode, string assemblyName)
        {
            int dir = GetAlignDir(ducts);
            if(dir != 1 && dir != 2)
            {
                return;
            }
            int dirYShapeNum = -1;
            // OrderDucts3 puts the existing-fitting duct first and reports the layout: 1 for a
            // straight run with a perpendicular branch, 2 when both other ducts are perpendicular
            // to the first, and 3 for anything else.
            List<HYPiping<Duct>> ductPipings = OrderDucts3(ducts, pickPoints, elementNode,ref dirYShapeNum);
            List<Duct> sDucts = null;
            List<XYZ> sPoints = null;
            DuctPipingsTransform(ductPipings, ref sDucts, ref sPoints);
            List<string> fittingNames = new List<string>();
            HYDuctConnect connectAssemblyType = new HYDuctConnect();
            string teeFittingMSG = "";
            ConnectDuctStyle channelDir = ConnectDuctStyle.Y2DFittingDown;
            ConnectDuctManage ductManage = new ConnectDuctManage();
            ConnectDuctStyle selectConnStyle = ductManage.GetConnDuctStyle(assemblyName);
            switch (dir)
            {
                case 1:
                    switch (dirYShapeNum)
                    {
                        case 1:
                            channelDir = ConnectDuctStyle.T水平方向主管道TeeT;
                            fittingNames = ductManage.GetFittingNames(channelDir);
                            connectAssemblyType.NewTeeFittingT(sDucts, sPoints, fittingNames, ref teeFittingMSG);
                            break;
                        case 2:
                            channelDir = ConnectDuctStyle.T水平方向主管道TeeT;
                            fittingNames = ductManage.GetFittingNames(channelDir);
                            // The duct list is rotated to [second, third, first], which puts the
                            // two ducts perpendicular to the existing-fitting duct ahead of it.
                            List<Duct> localDucts = new List<Duct>();
                            localDucts.Add(sDucts[1]);
                            localDucts.Add(sDucts[2]);
                            localDucts.Add(sDucts[0]);
                            connectAssemblyType.IsConnecteddByYShapeTee(localDucts, sPoints, fittingNames, ref teeFittingMSG);
                            break;
                        case 3:
                            channelDir = ConnectDuctStyle.T水平方向主管道TeeY;
                            fittingNames = ductManage.GetFittingNames(channelDir);
                            connectAssemblyType.NewTeeFittingY(sDucts, sPoints, fittingNames, ref teeFittingMSG);
                            break;
                    }
                    break;
                case 2:
                    switch (dirYShapeNum)
                    {
                        case 1:
                            // The deleted fitting's style is kept when it is one of the two
                            // Y2DFittingDown styles; otherwise the fixed fallback style's names
                            // are used.
                            if ((selectConnStyle == ConnectDuctStyle.Y2DFittingDown) || (selectConnStyle == ConnectDuctStyle.Y2DFittingDown455))
                            {
                                fittingNames = ductManage.GetConnFittingNames(selectConnStyle);
                            }
                            else
                            {
                                fittingNames = ductManage.GetConnFittingNames(ConnectDuctStyle.Y垂直圆方形下Angle);
                            }
                            connectAssemblyType.IsConnecteddByRoundAngleTee(sDucts, sPoints, fittingNames, ref teeFittingMSG);
                            break;
                        case 2:
                            if (selectConnStyle == ConnectDuctStyle.Y2DFittingHorizontal)
                            {
                                fittingNames = ductManage.GetConnFittingNames(selectConnStyle);
                            }
                            else
                            {
                                fittingNames = ductManage.GetConnFittingNames(ConnectDuctStyle.Y垂直方向FillY);
                            }
                            connectAssemblyType.IsConnecteddByYShapeTee(sDucts, sPoints, fittingNames, ref teeFittingMSG);
                            break;
                        case 3:
                            channelDir = ConnectDuctStyle.Y垂直方向ReturnTeeY;
                            fittingNames = ductManage.GetFittingNames(channelDir);
                            connectAssemblyType.NewTeeFittingY(sDucts, sPoints, fittingNames, ref teeFittingMSG);
                            break;
                    }
                    break;
            }
        }    

        /// <summary>
        /// 将排好序的风管拆分为风管集合和点集合
        /// </summary>
        /// <param name="ductPipings"></param>
        /// <param name="ducts"></param>
        /// <param name="points"></param>
        private void DuctPipingsTransform(List<HYPiping<Duct>> ductPipings, ref List<Duct> ducts, ref List<XYZ> points)
        {
            // Both lists are rebuilt from scratch, with index i of each list referring to the same
            // duct, in the order of ductPipings.
            ducts = new List<Duct>();
            points = new List<XYZ>();
            foreach (HYPiping<Duct> ductPiping in ductPipings)
            {
                ducts.Add(ductPiping.Piping);
                points.Add(ductPiping.GlobalPoint);
            }
        }
        
        /// <summary>
        /// 三通时排列风管
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="pickPoints"></param>
        /// <param name="elementNode"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        private List<HYPiping<Duct>> OrderDucts3(List<Duct> ducts, List<XYZ> pickPoints, ElementNode elementNode, ref int dir)
        {
            // Returns null unless there are exactly three ducts and the existing-fitting duct is
            // found. Each wrapper pairs a duct with its recorded endpoint by index.
            if (ducts.Count != 3)
            {
                return null;
            }
            Duct existsfitting = GetExistsfittingDuct(elementNode);
            if (existsfitting == null)
            {
                return null;
            }
            HYPiping<Duct> firstPiping = new HYPiping<Duct>(ducts[0], pickPoints[0]);
            HYPiping<Duct> secondPiping = new HYPiping<Duct>(ducts[1], pickPoints[1]);
            HYPiping<Duct> thirdPiping = new HYPiping<Duct>(ducts[2], pickPoints[2]);
            List<HYPiping<Duct>> listDucts = new List<HYPiping<Duct>>();
            // Matching is by element id; if neither of the first two ducts matches, the third is
            // treated as the existing-fitting duct without a further check.
            if (firstPiping.Piping.Id.IntegerValue == existsfitting.Id.IntegerValue)
            {
                listDucts = OverDucts3(firstPiping, secondPiping, thirdPiping, ref dir);
            }
            else if (secondPiping.Piping.Id.IntegerValue == existsfitting.Id.IntegerValue)
            {
                listDucts = OverDucts3(secondPiping, firstPiping, thirdPiping, ref dir);
            }
            else
            {
                listDucts = OverDucts3(thirdPiping, firstPiping, secondPiping, ref dir);
            }
            return listDucts;
        }

        /// <summary>
        /// 将已存在管件一侧的风管排在最前面
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="pickPoints"></param>
        /// <param name="elementNode"></param>
        /// <returns></returns>
        private List<HYPiping<Duct>> OrderDuctsByExistsFitting(List<Duct> ducts, List<XYZ> pickPoints, ElementNode elementNode)
        {
            List<HYPiping<Duct>> listDucts = new List<HYPiping<Duct>>();
            Duct existsfitting = GetExistsfittingDuct(elementNode);
            HYPiping<Duct> existsPiping = null;
            // The other ducts keep their order, and the matching duct is moved to the front. For
            // example, [A,B,C,D] with C matching gives [C,A,B,D].
            for (int i = 0; i < ducts.Count; i++)
            {
                HYPiping<Duct> ductPiping = new HYPiping<Duct>(ducts[i], pickPoints[i]);
                if (ductPiping.Piping.Id.IntegerValue != existsfitting.Id.IntegerValue)
                {
                    listDucts.Add(ductPiping);
                }
                else
                {
                    existsPiping = ductPiping;
                }
            }
            if (existsPiping != null)
            {
                listDucts.Insert(0, existsPiping);
            }
            return listDucts;
        }

        /// <summary>
        /// 四通时排列风管
        /// </summary>
        /// <param name="ductPipings"></param>
        /// <returns></returns>
        private List<HYPiping<Duct>> OrderDucts4(List<HYPiping<Duct>> ductPipings)
        {
            if (ductPipings == null || ductPipings.Count != 4)
            {
                return null;
            }
            List<HYPiping<Duct>> listDucts = new List<HYPiping<Duct>>();
            HYPiping<Duct> A = ductPipings[0];
            HYPiping<Duct> B = ductPipings[1];
            HYPiping<Duct> C = ductPipings[2];
            HYPiping<Duct> D = ductPipings[3];
            // Finds which of B, C or D lies along A, parallel or collinear, and places that pair
            // first, with the remaining two after in their current order. For example, A along C
            // gives (A,C,B,D). With no partner, A,B,C,D is returned unchanged.
            if (A.IsParallel(B.Piping)|| A.IsPipingOnLine(B.Piping))
            {
                listDucts = MyYShopDuctCon4(A, B, C, D);
            }
            else if (A.IsParallel(C.Piping)|| A.IsPipingOnLine(C.Piping))
            {
                listDucts = MyYShopDuctCon4(A, C, B, D);
            }
            else if (A.IsParallel(D.Piping)|| A.IsPipingOnLine(D.Piping))
            {
                listDucts = MyYShopDuctCon4(A, D, B, C);
            }
            else
            {
                listDucts.Add(A);
                listDucts.Add(B);
                listDucts.Add(C);
                listDucts.Add(D);
            }
            return listDucts;
        }

        /// <summary>
        /// 将风管按从大到小的顺序排列
        /// </summary>
        /// <param name="hyCon1"></param>
        /// <param name="hyCon2"></param>
        /// <param name="hyCon3"></param>
        /// <param name="hyCon4"></param>
        /// <returns></returns>
        private List<HYPiping<Duct>> MyYShopDuctCon4(HYPiping<Duct> hyCon1, HYPiping<Duct> hyCon2, HYPiping<Duct> hyCon3, HYPiping<Duct> hyCon4)
        {
            List<HYPiping<Duct>> listDD = new List<HYPiping<Duct>>();
            // Only the first pair is compared: if the second duct has the larger equivalent
            // diameter, the two swap. The last two keep their places, and equal diameters keep the
            // given order.
            if (hyCon1.GetDuctEQDiameter() < hyCon2.GetDuctEQDiameter())
            {
                listDD.Add(hyCon2);
                listDD.Add(hyCon1);
                listDD.Add(hyCon3);
                listDD.Add(hyCon4);
            }
            else
            {
                listDD.Add(hyCon1);
                listDD.Add(hyCon2);
                listDD.Add(hyCon3);
                listDD.Add(hyCon4);
            }
            return listDD;
        }

        /// <summary>
        /// 三通时，将风管排序，如果为Y形其值为3
        /// </summary>
        /// <param name="hyCon1"></param>
        /// <param name="hyCon2"></param>
        /// <param name="hyCon3"></param>
        /// <param name="dirYShapeNum"></param>
        /// <returns></returns>
        private List<HYPiping<Duct>> OverDucts3(HYPiping<Duct> hyCon1, HYPiping<Duct> hyCon2, HYPiping<Duct> hyCon3, ref int dirYShapeNum)
        {
            List<HYPiping<Duct>> listDD = new List<HYPiping<Duct>>();
            dirYShapeNum = -1;
            double d1 = hyCon1.GetDuctEQDiameter();
            double d2 = hyCon2.GetDuctEQDiameter();
            double d3 = hyCon3.GetDuctEQDiameter();
            // If hyCon1 has a parallel or collinear partner, the remaining duct must be IsVertical
            // to it; otherwise null is returned with dirYShapeNum left at -1. The straight partner
            // is placed second. For example, hyCon1 and hyCon3 along X with hyCon2 along Y give
            // [1,3,2] and code 1.
            if (hyCon1.IsPipingOnLine(hyCon2.Piping) || hyCon1.IsParallel(hyCon2.Piping))
            {
                if (!hyCon1.IsVertical(hyCon3.Piping))
                {
                    return null;
                }
                listDD.Add(hyCon1);
                listDD.Add(hyCon2);
                listDD.Add(hyCon3);

                dirYShapeNum = 1;
            }
            else if (hyCon1.IsPipingOnLine(hyCon3.Piping) || hyCon1.IsParallel(hyCon3.Piping))
            {
                if (!hyCon1.IsVertical(hyCon2.Piping))
                {
                    return null;
                }
                listDD.Add(hyCon1);
                listDD.Add(hyCon3);
                listDD.Add(hyCon2);
                dirYShapeNum = 1;
            }
            else if (hyCon1.IsVertical(hyCon3.Piping) && hyCon1.IsVertical(hyCon2.Piping))
            {
                listDD.Add(hyCon1);
                listDD.Add(hyCon2);
                listDD.Add(hyCon3);
                dirYShapeNum = 2;
            }
            else
            {
                listDD.Add(hyCon1);
                listDD.Add(hyCon2);
                listDD.Add(hyCon3);
                dirYShapeNum = 3;
            }
            return listDD;
        }

        /// <summary>
        /// 根据标高位得到已存在管件的风管
        /// </summary>
        /// <param name="elementNode"></param>
        /// <returns></returns>
        private Duct GetExistsfittingDuct(ElementNode elementNode)
        {
            Duct duct = null;
            // Looks one node back through Preview, then two nodes back, and returns the first Duct
            // found, or null if neither is a Duct.
            Element element = elementNode.Preview.Element;
            if (element is Duct)
            {
                duct = element as Duct;
            }
            else
            {
                Element otherElement = elementNode.Preview.Preview.Element;
                if (otherElement is Duct)
                {
                    duct = otherElement as Duct;
                }
            }
            return duct;
        }

        /// <summary>
        /// 得到对正方向
        /// </summary>
        /// <param name="ducts"></param>
        /// <returns></returns>
        private int GetAlignDir(List<Duct> ducts)
        {
            if(ducts == null || ducts.Count<1)
            {
                return -1;
            }
            // The first duct's connector name from GetConnectorSharpName must be DuctLevel or
            // DuctVerticality, and every duct must share it, otherwise -1 is returned. DuctLevel
            // gives 1 and DuctVerticality gives 2. For example, three DuctLevel ducts give 1,
            // while two DuctLevel ducts and one DuctVerticality duct give -1.
            string sharpName = BradaDor.GetConnectorSharpName(new HYPiping<Duct>(ducts[0]).StartConnector.Connector);
            if(sharpName != ConnectDuctStyle.DuctVerticality.ToString() && sharpName != ConnectDuctStyle.DuctLevel.ToString())
            {
                return -1;
            }
            foreach(Duct tempDuct in ducts)
            {
                if (BradaDor.GetConnectorSharpName(new HYPiping<Duct>(tempDuct).StartConnector.Connector) != sharpName)
                {
                    return -1;
                }
            }
            if(sharpName != ConnectDuctStyle.DuctVerticality.ToString())
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// 重新生成管件
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="pickPoint"></param>
        /// <param name="fitingFamilySymbol"></param>
        /// <returns></returns>
        private bool CreateDuctPassFitting(List<Duct> ducts, XYZ pickPoint, FamilySymbol fitingFamilySymbol)
        {
            if (ducts == null || ducts.Count != 2)
            {
                return false;
            }
            Document document = ducts[0].Document;
            HYPiping<Duct> hyCon1 = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> hyCon2 = new HYPiping<Duct>(ducts[1]);
            // Each duct contributes the connector nearest pickPoint, which here is the deleted
            // fitting's location.
            Connector connCon1 = hyCon1.GetCloseConnector(pickPoint, false);
            Connector connCon2 = hyCon2.GetCloseConnector(pickPoint, false);
            // Parallel ducts get a transition fitting. Other ducts get an elbow, switched to the
            // BreaksInto family type from the same run when one was found.
            if (hyCon1.IsParallel(hyCon2.Piping))
            {
                document.Create.NewTransitionFitting(connCon1, connCon2);
            }
            else
            {
                FamilyInstance fitting = document.Create.NewElbowFitting(connCon1, connCon2);
                if (fitingFamilySymbol != null)
                {
                    fitting.Symbol = fitingFamilySymbol;
                }
            }
            return true;
        }

        /// <summary>
        /// 得到各风管靠近管件一端的端点
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="pickPoint"></param>
        /// <returns></returns>
        private List<XYZ> GetLocalPointList(List<Duct> ducts, XYZ pickPoint)
        {
            List<XYZ> localPoints = new List<XYZ>();
            foreach (Duct tempDuct in ducts)
            {
                HYPiping<Duct> hyDuct = new HYPiping<Duct>(tempDuct);
                XYZ startPoint = hyDuct.StartConnector.Origin;
                XYZ endPoint = hyDuct.EndConnector.Origin;
                double startDistance = startPoint.DistanceTo(pickPoint);
                double endDistance = endPoint.DistanceTo(pickPoint);
                // The end nearer pickPoint is chosen, with the start end taken on a tie. For
                // example, distances of 0.2 ft for the start and 12 ft for the end give the start.
                // The result keeps the order of ducts.
                XYZ localPoint = startDistance > endDistance ? endPoint : startPoint;
                localPoints.Add(localPoint);
            }
            return localPoints;
        }

        /// <summary>
        /// 搜索分支管道
        /// </summary>
        /// <param name="startElementNode">开始管件</param>
        /// <param name="listElementNode">分支管件节点</param>
        private void SearchBranchWay(ElementNode startElementNode, ref List<ElementNode> listElementNode,bool onlyYshapeTee = false)
        {
            // DoSearch runs on the start node first; the recursive walk then reads that node's
            // Next and SubElementNode links.
            SearchBranch searchBranch = new SearchBranch(startElementNode);
            searchBranch.DoSearch();
            SearchFittingCompNodeFromStart(startElementNode, ref listElementNode,onlyYshapeTee);

        }
        /// <summary>
        /// 查找与分流管件相连的管件节点
        /// </summary>
        /// <param name="startElementNode"></param>
        /// <param name="listElementNode"></param>
        private void SearchFittingCompNodeFromStart(ElementNode startElementNode, ref List<ElementNode> listElementNode,bool onlyYshapeTee = false)
        {
            BuiltInCategory catg = (BuiltInCategory)startElementNode.Element.Category.Id.IntegerValue;
            if (startElementNode == null)
            {
                return;
            }
            // Only duct-fitting nodes can be collected; other nodes are passed through to reach
            // their Next and SubElementNode links.
            if (catg == BuiltInCategory.OST_DuctFitting)
            {
                List<Connector> allCons = BradaDor.GetElementAllConnector(startElementNode.Element);
                foreach(Connector tCon in allCons)
                {
                    // A fitting with any connector whose direction has a positive Z component
                    // returns at once, which also skips every node after it on that path.
                    if(tCon.CoordinateSystem.BasisZ.Z > 1e-5)
                    {
                        return;
                    }
                }
                SoldeDexorHelper onlyOne = new SoldeDexorHelper();
                int conCount = allCons.Count;
                // isYShapTee stays true for any fitting that does not have exactly two connectors,
                // both connected, so the add test below accepts such fittings.
                bool isYShapTee = true;
                bool isSameDir = false;
                if (conCount == 2 && allCons.ElementAt(0).IsConnected && allCons.ElementAt(1).IsConnected)
                {
                    XYZ firstDirection = allCons.ElementAt(0).CoordinateSystem.BasisZ;
                    XYZ secondDirection = allCons.ElementAt(1).CoordinateSystem.BasisZ;
                    // Opposite connector directions mean a straight-through two-connector fitting;
                    // with ducts on both sides it counts as isSameDir.
                    if(firstDirection.IsAlmostEqualTo(secondDirection * -1, 1e-4))
                    {
                        isYShapTee = false;
                    }
                    if(!isYShapTee && BradaDor.GetConnectConnector(allCons.ElementAt(0)).Owner is Duct && BradaDor.GetConnectConnector(allCons.ElementAt(1)).Owner is Duct)
                    {
                        isSameDir = true;
                    }    
                    // A non-straight two-connector fitting stays collected only when both sides
                    // lead to ducts, either directly or through one more two-connector element,
                    // and neither duct is a riser according to BradaDor.IsRiserDuct.
                    if(isYShapTee)
                    {
                        Duct firstDuct = GetDuctFromConnector(allCons.ElementAt(0));
                        Duct secondDuct = GetDuctFromConnector(allCons.ElementAt(1));
                        if(firstDuct == null || secondDuct == null || BradaDor.IsRiserDuct(firstDuct) || BradaDor.IsRiserDuct(secondDuct))
                        {
                            isYShapTee = false;
                        }
                    }    
                    
                }    
                // onlyYshapeTee mode collects only straight fittings with ducts on both sides. The
                // default mode collects three- and four-connector fittings, straight fittings
                // between ducts, non-straight fittings between non-riser ducts, and fittings that
                // skipped the two-connector test.
                if(onlyYshapeTee)
                {
                    if(isSameDir)
                    {
                        listElementNode.Add(startElementNode);
                    }
                }    
                else if (conCount == 3 || conCount == 4 || isYShapTee || isSameDir)
                {
                    listElementNode.Add(startElementNode);
                }
            }
            // Next is walked before each SubElementNode, which gives the list its depth-first
            // order.
            if (startElementNode.Next != null)
            {
                SearchFittingCompNodeFromStart(startElementNode.Next, ref listElementNode,onlyYshapeTee);
            }
            if (startElementNode.SubElementNode != null)
            {
                foreach (ElementNode node in startElementNode.SubElementNode)
                {
                    SearchFittingCompNodeFromStart(node, ref listElementNode,onlyYshapeTee);
                }
            }
        }

        /// <summary>
        /// 根据风管相连Connector连接的主键得到风管对象
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        private Duct GetDuctFromConnector(Connector connector)
        {
            Duct duct = null;
            // Follows the connection once. If the neighbour is not a duct but has exactly two
            // connectors, the walk steps through its other connector and returns the duct found
            // there. Any other case, or an unconnected end, gives null. For example, fitting →
            // transition → duct returns that duct.
            Connector conCon = BradaDor.GetConnectConnector(connector);
            if(conCon == null)
            {
                return null;
            }
            if(conCon.Owner is Duct)
            {
                duct = conCon.Owner as Duct;
            }
            else
            {
                List<Connector> otherAllCon = WelviVio.Revit.BradaDor.GetElementAllConnector(conCon.Owner);
                if(otherAllCon == null || otherAllCon.Count != 2)
                {
                    return null;
                }
                Connector targetCon = BradaDor.GetConnectConnector(otherAllCon[0] == conCon ? otherAllCon[1] : otherAllCon[0]);
                if (targetCon == null)
                {
                    return null;
                }
                Element element = targetCon.Owner;
                if(element is Duct)
                {
                    duct = element as Duct;
                }
            }
            return duct;
        }

        /// <summary>
        /// 根据管件得到所有的风管
        /// </summary>
        /// <param name="fitting"></param>
        /// <returns></returns>
        private List<Duct> GetConnectedDucts(Element fitting)
        {
            List<Connector> conns = BradaDor.GetElementAllConnector(fitting);
            List<Duct> connDucts = new List<Duct>();
            foreach (Connector conn in conns)
            {
                // Each connector of the fitting contributes its directly connected duct. If the
                // neighbour is another element instead, every duct connected to that element's
                // other connectors is added. Unconnected connectors add nothing. For example, a
                // tee with a transition on one outlet yields the two ducts on the tee plus the
                // duct beyond the transition.
                Connector preConn = BradaDor.GetConnectConnector(conn);
                if (preConn == null)
                {
                    continue;
                }
                if(preConn.Owner is Duct)
                {
                    connDucts.Add(preConn.Owner as Duct);
                    continue;
                }
                List<Connector> nextAllCons = BradaDor.GetElementAllConnector(preConn.Owner);
                foreach (Connector nextCon in nextAllCons)
                {
                    if (nextCon == preConn)
                    {
                        continue;
                    }
                    Connector farConnector = BradaDor.GetConnectConnector(nextCon);
                    if (farConnector == null)
                    {
                        continue;
                    }
                    Element owner = farConnector.Owner;
                    if (owner is Duct)
                    {
                        connDucts.Add(owner as Duct);
                    }
                }
            }
            return connDucts;
        }
        /// <summary>
        /// 删除管件
        /// </summary>
        /// <param name="element"></param>
        private void DeleteFitting(Element element)
        {
            Document document = element.Document;
            List<Element> elements = new List<Element>();
            elements.Add(element);
            // Besides the fitting itself, each directly connected family instance in the
            // duct-fitting category is deleted, matching the extra step in GetConnectedDucts.
            // Ducts and other neighbours are kept.
            foreach (Connector conn in BradaDor.GetElementAllConnector(element))
            {
                Connector preConn = BradaDor.GetConnectConnector(conn);
                if(preConn == null)
                {
                    continue;
                }
                Element owner = preConn.Owner;
                if (!(owner is FamilyInstance) || owner.Category.Id.IntegerValue != (int)BuiltInCategory.OST_DuctFitting)
                {
                    continue;
                }
                elements.Add(owner);
            }
            foreach (Element e in elements)
            {
                document.DeleteElement(e);
            }
        }

        /// <summary>
        /// Sets the centre offset of every listed duct from one target height inside a single
        /// sub-transaction: alignTypeNum 1 treats alignOffset as the centre, 2 as the top and 3 as
        /// the bottom. Null or empty input returns false with a message, and an exception is
        /// reported through alignMSG with false returned. The document comes from the first duct,
        /// so an instance built without arguments can call this.
        /// </summary>
        public bool AlignNotConnedDucts(double alignOffset, IList<Duct> ducts, int alignTypeNum, ref string alignMSG)
        {
            SubTransaction subTransaction = null;
            try
            {
                alignMSG = "";
                if (ducts == null || ducts.Count < 1)
                {
                    alignMSG = "输入风管";
                    return false;
                }
                Document document = ducts[0].Document;
                Revit.HYPiping<Duct>[] hyDucts = new Revit.HYPiping<Duct>[ducts.Count];
                for (int i = 0; i < ducts.Count; i++)
                {
                    hyDucts[i] = new Revit.HYPiping<Duct>(ducts[i]);
                }
                subTransaction = new SubTransaction(document);
                subTransaction.Start();
                // For an alignTypeNum outside 1–3 the switch sets nothing, so normOffset keeps its
                // previous value, which is 0 for the first duct.
                double normOffset = 0;
                foreach (Revit.HYPiping<Duct> hyDuct in hyDucts)
                {
                    double halfHeight = hyDuct.GetHeightOrDiameter() / 2;
                    switch (alignTypeNum)
                    {
                        case 2:
                            // SetOffSet receives the duct's centre. Top subtracts half
                            // the height and bottom adds it. For example, a height of 1 ft with
                            // top at 3.5 ft gives 3 ft.
                            normOffset = alignOffset - halfHeight;
                            break;
                        case 1:
                            normOffset = alignOffset;
                            break;
                        case 3:
                            // For example, a height of 2 ft with a bottom at 1 ft gives a centre
                            // of 2 ft.
                            normOffset = alignOffset + halfHeight;
                            break;
                    }
                    hyDuct.SetOffSet(normOffset);
                }
                return true;
            }
            catch (Exception ex)
            {
                alignMSG = ex.Message;
                return false;
            }
            finally
            {
                // Same closing rule as AlignNotConnedDuctToLine: committed while the status is
                // still Started, even after a caught exception, and rolled back only on Error.
                if (subTransaction != null)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized; ;
                    status = subTransaction.GetStatus();
                    if (status == TransactionStatus.Started)
                    {
                        subTransaction.Commit();
                    }
                    else if (status == TransactionStatus.Error)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }
    }
}
