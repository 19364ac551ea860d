/*
 * Splits Revit walls at every level lying strictly between their bottom and top, inside one
 * transaction. For each crossing level the wall is copied in place and the copy is constrained
 * between two consecutive levels, while the original wall is moved up to become the top segment.
 * BreakByLevel sets stacked walls aside, sizes the optional progress bar with HasOffsetLevel, then
 * passes each remaining wall to HandleWallByBreakLevel. That method uses GetAttachedElements and
 * AdjustHostChildPosition to delete hosted instances and openings that fall outside each segment's
 * height range. A cancel from the progress bar rolls everything back and trims the caller's id
 * list; an exception rolls back and returns Failed.
 */
using NorvaDor;
using System;
using System.Collections.Generic;
using System.Linq;
using AlnoVia.Utils;
using Autodesk.Revit.DB;
using Transfer.CommonUnit;
using Result = Autodesk.Revit.UI.Result;
using ZalreNor.WinForm;

namespace AlnoVia.BreakWallByLevel
{
    public class WallBreakManager
    {

        #region 私有字段
        /// <summary>
        /// Document that every read and edit goes to; the edits only happen inside the transaction
        /// that BreakByLevel opens.
        /// </summary>
        private Document _doc;
        #endregion

        #region 构造函数
        public WallBreakManager(Document doc)
        {
            _doc = doc;
        }
        #endregion

        /// <summary>
        /// 按批量楼层打断墙
        /// </summary>
        /// <returns></returns>
        public Result BreakByLevel(List<Wall> walls, List<Level> levels, ref List<ElementId> lstNewWallId, bool hasProgressBar = false, WindowHandle hWndRevit = null)
        {
            // One transaction covers all walls, so a cancel or an exception undoes every split
            // together.
            Transaction transaction = new Transaction(_doc, "墙断点优化");
            try
            {
                transaction.Start();
                // Records the list length on entry, so a cancel removes exactly the ids this call
                // appended, stacked-wall ids included, and keeps the ids the caller passed in.
                int initialIdCount = lstNewWallId.Count;
                List<Wall> levelWalls = new List<Wall>();
                foreach (var wall in walls)
                {
                    // Stacked walls are never split, but their ids still go into the output list.
                    if (wall.WallType.Kind == WallKind.Stacked)
                    {
                        lstNewWallId.Add(wall.Id);
                        continue;
                    }
                    levelWalls.Add(wall);
                }
                //声明进度条上的项目
                List<KeyValuePair<int, string>> items = new List<KeyValuePair<int, string>>();
                int wallNumber = 1;
                int percent = 0;
                foreach (var wall in levelWalls)
                {
                    percent += GetOffsetLevelCount(levels, wall);
                    int startIndex = -1; int endIndex = -1;
                    // Only walls that have at least one level above their bottom get a progress
                    // item.
                    if (HasOffsetLevel(wall, levels, out startIndex, out endIndex))
                    {
                        string itemStr = "墙" + wallNumber + "   " + wall.Id + "拆墙中，请耐心等待...";
                        // There is one progress step per crossing level plus one for the original
                        // wall. For example, with levels at 0, 3, 6 and 9 and a wall from 0 to 9,
                        // startIndex is 1 and endIndex is 2, so 2 - 1 + 2 = 3 steps: two copies
                        // and the final step.
                        int alarmCount = endIndex - startIndex + 2;
                        KeyValuePair<int, string> info = new KeyValuePair<int, string>(alarmCount, itemStr);
                        items.Add(info);
                        wallNumber++;
                    }

                }
                MyProgressBar progressBar = null;
                if (hasProgressBar)
                {
                    progressBar = new MyProgressBar(hWndRevit, items, "墙断点优化", true);
                }
                foreach (var wall in levelWalls)
                {
                    // A false return means the user stopped the progress bar, so no further walls
                    // are processed.
                    if (!HandleWallByBreakLevel(levels, wall, ref lstNewWallId, ref progressBar))
                    {
                        break;
                    }
                }
                if (progressBar != null)
                {
                    // IsStoped decides between rollback and commit; walls already split in this
                    // run are discarded on rollback.
                    if (progressBar.IsStoped)
                    {
                        transaction.RollBack();
                        lstNewWallId.RemoveRange(initialIdCount, lstNewWallId.Count - initialIdCount);
                        progressBar.Dispose();
                        return Result.Cancelled;
                    }
                    else
                    {
                        transaction.Commit();
                    }
                    progressBar.Dispose();
                }
                else
                {
                    transaction.Commit();
                }
                return Result.Succeeded;
            }
            catch (Exception)
            {
                transaction.RollBack();
                return Result.Failed;
            }
        }


        /// <summary>
        /// 计算墙的偏移数量
        /// </summary>
        /// <param name="levels"></param>
        /// <param name="wall"></param>
        /// <returns></returns>
        private int GetOffsetLevelCount(List<Level> levels, Wall wall)
        {
            // Counts levels strictly between the wall's bottom (base level elevation plus base
            // offset) and that bottom plus the unconnected-height value. This is the same filter
            // HandleWallByBreakLevel uses.
            ElementId baseLevel = wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
            Level level1 = _doc.GetElement(baseLevel) as Level;
            double offSet1 = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();
            double offSet2 = wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
            double bottomNum = level1.Elevation + offSet1;
            double topNum = bottomNum + offSet2;
            List<Level> offSetLevels = new List<Level>();
            foreach (var item in levels)
            {
                if (bottomNum < item.Elevation && item.Elevation < topNum)
                {
                    offSetLevels.Add(item);
                }
            }

            return offSetLevels.Count;
        }

        /// <summary>
        /// 处理墙的主题方法
        /// </summary>
        /// <param name="levels"></param>
        /// <param name="wall"></param>
        /// <param name="lstNewWallId"></param>
        /// <param name="progressBar"></param>
        private bool HandleWallByBreakLevel(List<Level> levels, Wall wall, ref List<ElementId> lstNewWallId, ref MyProgressBar progressBar)
        {
            // Bottom and top are absolute elevations. Levels exactly at the bottom or top are
            // excluded by the strict comparisons. Levels are taken in list order, so the segments
            // only stack correctly when the levels are sorted by ascending elevation.
            ElementId baseLevel = wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
            Level level1 = _doc.GetElement(baseLevel) as Level;
            double offSet1 = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();
            double offSet2 = wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
            double bottomNum = level1.Elevation + offSet1;
            double topNum = bottomNum + offSet2;
            List<Level> offSetLevels = new List<Level>();
            //过滤出偏移值的底部和顶部范围内的楼层
            foreach (var item in levels)
            {
                if (bottomNum < item.Elevation && item.Elevation < topNum)
                {
                    offSetLevels.Add(item);
                }
            }
            // The original wall id is appended first, then each copy's id. A wall with no crossing
            // level is recorded unchanged.
            lstNewWallId.Add(wall.Id);
            if (offSetLevels.Count == 0)
            {
                return true;
            }
            //复制一份墙到指定楼层
            var alAttachedId = GetAttachedElements(wall);
            Level newBaseLevel;
            Level lastLevel = level1;
            for (int i = 0; i < offSetLevels.Count; i++)
            {
                //生成新墙
                int elementCountBefore = MirrorOperater.GetElementCount(_doc);
                // A zero translation duplicates the wall in place together with the elements it
                // hosts. The element count taken before the copy lets MirrorOperater return the
                // ids created by it.
                ICollection<ElementId> ids = ElementTransformUtils.CopyElement(_doc, wall.Id, XYZ.Zero);
                var newWall = _doc.GetElement(ids.ElementAt(0)) as Wall;
                lstNewWallId.Add(newWall.Id);
                List<ElementId> alSpace = MirrorOperater.GetElementsIdAfter(elementCountBefore, _doc);
                //在新墙添加需要偏移的构件
                newBaseLevel = offSetLevels[i];
                // The copy keeps only children within [bottomNum, crossing level]. For a wall from
                // 0 to 9 with crossings at 3 and 6, the first copy keeps 0 to 3 and the second
                // keeps 3 to 6.
                AdjustHostChildPosition(bottomNum, newBaseLevel.Elevation, newWall, alSpace);
                // The first copy keeps the original base constraint and offset. Later copies start
                // on the previous crossing level with zero offset.
                if (i > 0)
                {
                    newWall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).Set(lastLevel.Id);
                    newWall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(0);
                }
                // Setting the top constraint to the crossing level with zero offset makes the copy
                // end exactly at that level.
                newWall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).Set(newBaseLevel.Id);
                newWall.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).Set(0);
                lastLevel = newBaseLevel;
                //重置底部数据
                bottomNum = lastLevel.Elevation;
                // A false ProgressStep only aborts the wall when IsStoped is also set; otherwise
                // the loop goes on.
                if (progressBar != null && !progressBar.ProgressStep(1))
                {
                    if (progressBar.IsStoped) {
                        return false;
                    }
                }
            }
            //修改初始墙标高
            AdjustHostChildPosition(bottomNum, topNum, wall, alAttachedId);
            wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).Set(lastLevel.Id);
            wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(0);
            ElementId topId = wall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId();
            // Only a wall with an unconnected top gets its height recomputed, so its top stays at
            // topNum (9 - 6 = 3 in the example). A level-constrained top keeps its level.
            if (ElementId.InvalidElementId == topId)
            {
                wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).Set(topNum - lastLevel.Elevation);
            }
            if (progressBar != null && !progressBar.ProgressStep(1))
            {
                if (progressBar.IsStoped)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 获取墙上附着的各种构件
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private List<ElementId> GetAttachedElements(Wall element)
        {
            // Scans every FamilyInstance and Opening in the document and keeps those whose Host
            // has the wall's id.
            List<ElementId> alAttached = new List<ElementId>();
            FilteredElementCollector ep = new FilteredElementCollector(_doc);
            IList<Element> eltFamilyInstances = ep.OfClass(typeof(FamilyInstance)).ToElements();
            FilteredElementCollector ep2 = new FilteredElementCollector(_doc);
            ICollection<Element> openElements = ep2.OfClass(typeof(Opening)).ToElements();
            foreach (Element elt in eltFamilyInstances)
            {
                FamilyInstance fm = elt as FamilyInstance;
                if (fm != null
                    && fm.Host != null
                    && fm.Host != null
                    && fm.Host.Id == element.Id)
                {
                    alAttached.Add(elt.Id);
                }
            }

            foreach (Element elt in openElements)
            {
                Opening op = elt as Opening;
                if (op.Host != null
                    && op.Host.Id == element.Id)
                {
                    alAttached.Add(elt.Id);
                }
            }
            return alAttached;
        }

        /// <summary>
        /// 根据高度范围删除墙主体上超出范围的构件
        /// </summary>
        /// <param name="bottomNum"></param>
        /// <param name="topNum"></param>
        /// <param name="wall"></param>
        /// <param name="alAttachedId"></param>
        private void AdjustHostChildPosition(double bottomNum, double topNum, Wall wall, List<ElementId> alAttachedId)
        {
            //不处理幕墙
            if (wall.WallType.Kind == WallKind.Curtain)
            {
                return;
            }

            foreach (var eId in alAttachedId)
            {
                Element e = _doc.GetElement(eId);
                FamilyInstance eInstance = e as FamilyInstance;
                if (eInstance != null)
                {
                    Parameter levelParam = eInstance.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM);
                    Parameter sillParam = eInstance.get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM);
                    Parameter headParam = eInstance.get_Parameter(BuiltInParameter.INSTANCE_HEAD_HEIGHT_PARAM);
                    // Instances missing a level, sill or head parameter are skipped and kept.
                    if (levelParam == null || sillParam == null || headParam == null)
                    {
                        continue;
                    }
                    ElementId pid = levelParam.AsElementId();
                    double x1 = (_doc.GetElement(pid) as Level).Elevation;
                    double y1 = sillParam.AsDouble();
                    double y2 = headParam.AsDouble();
                    // Sill and head become absolute elevations by adding the host level's
                    // elevation.
                    y1 = y1 + x1;
                    y2 = y2 + x1;
                    // Deletion happens only when the sill lies outside [bottomNum, topNum). An
                    // element whose sill is inside the range but whose head rises above topNum is
                    // kept. For the range [3, 6), a window on level 0 with sill 4 and head 5.5 is
                    // kept, while one with sill 1 is deleted.
                    if (y1 >= bottomNum && y1 < topNum)
                    {
                        if (y2 >= bottomNum && y2 <= topNum)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        _doc.Delete(e.Id);
                    }
                }
                Opening op = e as Opening;
                if (op != null)
                {
                    // An opening's absolute bottom and top come from its base and top constraint
                    // levels plus their offsets. The same keep and delete rule is then applied.
                    ElementId pid = op.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
                    double x1 = (_doc.GetElement(pid) as Level).Elevation;
                    ElementId cid = op.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId();
                    double x2 = (_doc.GetElement(cid) as Level).Elevation;
                    double y1 = op.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();
                    double y2 = op.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).AsDouble();
                    x1 = x1 + y1;
                    x2 = x2 + y2;
                    if (x1 >= bottomNum && x1 < topNum)
                    {
                        if (x2 >= bottomNum && x2 <= topNum)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        _doc.Delete(e.Id);
                    }
                }
            }
        }

        /// <summary>
        /// 判断墙是否有偏移楼层，并对起始楼层和终止楼层赋值
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="levels"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        private bool HasOffsetLevel(Wall wall, List<Level> levels, out int startIndex, out int endIndex)
        {
            // Despite the name, topNum here holds the wall's absolute bottom elevation.
            double topNum = GetWallBottomOffset(wall);
            ElementId topId = wall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId();
            double maxHeight = 0;
            // The top is the bottom plus the unconnected height when no top level is set,
            // otherwise the top level's elevation plus the top offset.
            if (ElementId.InvalidElementId == topId)
            {
                double maxOffset = wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
                maxHeight = topNum + maxOffset;
            }
            else
            {
                double maxLevelOffset = wall.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).AsDouble();
                maxHeight = (_doc.GetElement(topId) as Level).Elevation + maxLevelOffset;
            }

            startIndex = -1;
            endIndex = -1;
            // startIndex is the first level above the bottom, and endIndex is the level just
            // before the first level at or above the top. Both assume levels sorted by ascending
            // elevation; comparisons go through Geometry.GreaterThan and Greaterthan_Or_Equal.
            for (int i = 0; i < levels.Count; i++)
            {
                if (-1 == startIndex)
                {
                    if (Geometry.GreaterThan(levels[i].Elevation, topNum))
                    {
                        startIndex = i;
                    }
                }
                else
                {
                    if (-1 == endIndex)
                    {
                        if (Geometry.Greaterthan_Or_Equal(levels[i].Elevation, maxHeight))
                        {
                            endIndex = i - 1;
                            break;
                        }
                    }
                }
            }
            if (-1 == startIndex)
            {
                return false;
            }

            // If no level reaches the top, every level from startIndex to the end of the list
            // counts.
            if (-1 == endIndex)
            {
                endIndex = levels.Count - 1;
            }
            return true;
        }
        /// <summary>
        /// 获得墙的底偏移
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        private double GetWallBottomOffset(Wall wall)
        {
            // Returns an absolute elevation, the base level's elevation plus the base offset, not
            // the offset alone.
            ElementId baseId = wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
            double baseOffset = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();
            return (_doc.GetElement(baseId) as Level).Elevation + baseOffset;
        }
    }
}
