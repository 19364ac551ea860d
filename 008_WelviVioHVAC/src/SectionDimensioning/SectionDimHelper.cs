/*
 * Static helpers that turn the elements a picked section line crosses in the active Revit view
 * into dimension data. CollectElementsAlongLine and AddElementSection yield MarkState records.
 * FilterOverlappingElements prunes coincident or covered ones, and GroupParallelMarks and
 * SortByDistance group and order them. GetMarkingList chains neighbours into BaseMark lists
 * through BuildMarkLines or GetDimMarkList, which get their points from CreateMark and
 * CreateMarks. CollectSectionDims is a second path that builds SectionDimData for walls, floors,
 * grids, levels, beams and MEP runs; SplitSectionsByBoundary and GroupParallelSections then split
 * and group that data. The class holds no fields, so all state travels through arguments and
 * return values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.HVAC;
using WelviVio.HVAC.Collections;
using WelviVio.HVAC.Marking;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Assist;

namespace SectionDimensioning
{
    /// <summary>
    /// 剖面尺寸标注及标记相关的工具方法
    /// </summary>
    internal class SectionDimHelper
    {
        /// <summary>
        /// 判断传入的标记中是否有属于管线的标记
        /// </summary>
        public static bool HasPipeDuctOrTray(IList<MarkState> pValues)
        {
            // A null list counts as holding no pipe, duct or cable tray; an empty list reaches the
            // loop and also yields false.
            if (pValues == null)
            {
                return false;
            }
            bool pBool = false;
            // The scan stops at the first Pipe, Duct or CableTray entry, so the result only tells
            // whether one exists, not how many; Grid, Wall, Axis and every other type are passed
            // over.
            foreach (var item in pValues)
            {
                if (item.GetOperatorType() == OperatorType.Pipe || item.GetOperatorType() == OperatorType.Duct || item.GetOperatorType() == OperatorType.CableTray)
                {
                    pBool = true;
                    break;
                }
            }
            return pBool;
        }

        /// <summary>
        /// 找到集合中元素数量最大的集合
        /// </summary>
        public static List<SectionDimData> LongestSection(List<List<SectionDimData>> pSectionDimDatasList)
        {
            // Only a strictly larger count replaces the current best, so among lists of equal
            // length the earliest wins; for example counts 2, 5, 5 return the first list of five.
            // When every inner list is empty, or there are none, a new empty list is returned
            // rather than null.
            int pI = 0;
            List<SectionDimData> pSectionDimDataList = new List<SectionDimData>();
            foreach (var item in pSectionDimDatasList)
            {
                if (pI < item.Count)
                {
                    pI = item.Count;
                    pSectionDimDataList = item;
                }
            }
            return pSectionDimDataList;
        }

        /// <summary>
        /// 找到集合中元素数量最大的集合
        /// </summary>
        public static IList<MarkState> LongestMarkList(IList<IList<MarkState>> pMarkStatesList)
        {
            // Same selection rule as LongestSection, applied to MarkState lists: ties keep the
            // earlier list, and all-empty input gives a fresh empty list.
            int pI = 0;
            IList<MarkState> pMarkStates = new List<MarkState>();
            foreach (IList<MarkState> item in pMarkStatesList)
            {
                if (pI < item.Count)
                {
                    pI = item.Count;
                    pMarkStates = item;
                }
            }

            return pMarkStates;
        }

        /// <summary>
        /// 获取标记列表
        /// </summary>
        public static IList<IList<BaseMark>> GetMarkingList(IList<MarkState> pMarkStates, XYZ pViewDir, int pMarkingLayoutMethod)
        {
            IList<IList<BaseMark>> pMyMarkList = new List<IList<BaseMark>>();
            // The layout method only matters when the states hold both a Grid and an Axis entry;
            // otherwise BuildMarkLines runs whatever pMarkingLayoutMethod says. The placeholder
            // list is always replaced, so the caller can receive null: with fewer than two states,
            // or with both Grid and Axis present and a layout value other than 0, 1 or 2.
            if (HasGridAndBlank(pMarkStates))
            {
                pMyMarkList = GetChartsMarkList(pMarkStates, pViewDir, pMarkingLayoutMethod);
            }
            else
            {
                pMyMarkList = BuildMarkLines(pMarkStates, pViewDir);
            }
            return pMyMarkList;
        }

        /// <summary>
        /// 按布置方式获取图表标记
        /// </summary>
        private static IList<IList<BaseMark>> GetChartsMarkList(IList<MarkState> pMarkStates, XYZ pViewDir, int pMarkingLayoutMethod)
        {
            IList<IList<BaseMark>> pMarkList = null;
            // Layout 0 keeps every state and chains them with GetDimMarkList. Layout 1 removes
            // Wall states and layout 2 removes Grid states before BuildMarkLines runs. Any other
            // value leaves the result null.
            switch (pMarkingLayoutMethod)
            {
                case 0:
                    pMarkList = GetDimMarkList(pMarkStates, pViewDir);
                    break;
                case 1:
                    pMarkList = GetMarkListWithoutWalls(pMarkStates, pViewDir);
                    break;
                case 2:
                    pMarkList = GetMarkListWithoutGrids(pMarkStates, pViewDir);
                    break;
                default:
                    break;
            }
            return pMarkList;
        }

        /// <summary>
        /// 获取尺寸标记列表
        /// </summary>
        public static IList<IList<BaseMark>> GetDimMarkList(IList<MarkState> pMarkStates, XYZ pViewDir)
        {
            // Fewer than two states cannot form a neighbouring pair, so null is returned here
            // rather than an empty list.
            if (pMarkStates == null || pMarkStates.Count < 2)
            {
                return null;
            }

            // pMarkList collects finished chains and pListAuto is the chain being built. A chain
            // is closed whenever an Axis starts a pair, or a Grid is followed by an Axis or Grid,
            // so marks separated by such a break never share a chain.
            IList<IList<BaseMark>> pMarkList = new List<IList<BaseMark>>();
            List<BaseMark> pListAuto = new List<BaseMark>();

            // Remembers the last Grid added as the second half of a pair, so that when that Grid
            // becomes the first state of the next pair it is not added a second time.
            MarkState pCurrentMarkState = null;
            // Each step looks at a neighbouring pair (i, i+1), so the list must already be ordered
            // along the section, and the last state is handled only in the step where i equals
            // Count - 2. Trace for [Pipe P, Axis A, Axis B, Pipe Q]: step 0 adds P and A's near
            // side, step 1 closes [P, A], and step 2 starts [B far side, Q], giving two chains.
            for (int i = 0; i < pMarkStates.Count - 1; i++)
            {
                MarkState pFirstMarkState = pMarkStates[i];
                MarkState pSecondMarkState = pMarkStates[i + 1];
                // An Axis always closes the running chain. It opens a new chain with the mark on
                // its far side (pFarSide true) only when the next state is an ordinary element; an
                // Axis followed by a Grid or another Axis contributes no mark here.
                if (pFirstMarkState.GetOperatorType() == OperatorType.Axis)
                {
                    if (pListAuto.Count > 0)
                    {
                        pMarkList.Add(pListAuto);
                        pListAuto = new List<BaseMark>();
                    }
                    if (pSecondMarkState.GetOperatorType() != OperatorType.Grid && pSecondMarkState.GetOperatorType() != OperatorType.Axis)
                    {
                        pListAuto.Add(CreateMark(pFirstMarkState, pViewDir, true));
                        // 如果是最后一个，还要加上第二个
                        if (i == pMarkStates.Count - 2)
                        {
                            pListAuto.AddRange(CreateMarks(pSecondMarkState, pViewDir));
                        }
                    }
                }
                else if (pFirstMarkState.GetOperatorType() == OperatorType.Grid)
                {
                    // A Grid next to an Axis or another Grid only closes the chain. Otherwise the
                    // Grid is added, unless pCurrentMarkState shows that it was already added as
                    // the second half of the previous pair.
                    if (pSecondMarkState.GetOperatorType() == OperatorType.Axis || pSecondMarkState.GetOperatorType() == OperatorType.Grid)
                    {
                        if (pListAuto.Count > 0)
                        {
                            pMarkList.Add(pListAuto);
                            pListAuto = new List<BaseMark>();
                        }
                    }
                    else
                    {
                        if (pFirstMarkState != pCurrentMarkState)
                        {
                            pListAuto.AddRange(CreateMarks(pFirstMarkState, pViewDir));
                            pCurrentMarkState = pFirstMarkState;
                        }
                        // When the Grid starts the final pair, the element after it is appended
                        // here, because no later step will visit it.
                        if (i == pMarkStates.Count - 2)
                        {
                            pListAuto.AddRange(CreateMarks(pSecondMarkState, pViewDir));
                        }
                    }
                }
                else
                {
                    // An ordinary element (pipe, duct, cable tray, wall or any other type that is
                    // neither Axis nor Grid) always adds its own marks, then looks ahead. A
                    // following Axis adds that axis's near-side mark, and the chain is closed when
                    // that Axis starts the next pair. A following Grid is added now and remembered
                    // in pCurrentMarkState.
                    pListAuto.AddRange(CreateMarks(pFirstMarkState, pViewDir));
                    if (pSecondMarkState.GetOperatorType() == OperatorType.Axis)
                    {
                        pListAuto.Add(CreateMark(pSecondMarkState, pViewDir, false));
                    }
                    else if (pSecondMarkState.GetOperatorType() == OperatorType.Grid)
                    {
                        pListAuto.AddRange(CreateMarks(pSecondMarkState, pViewDir));
                        pCurrentMarkState = pSecondMarkState;
                    }
                    // 如果最后一个是管线
                    if (i == pMarkStates.Count - 2 && pSecondMarkState.GetOperatorType() != OperatorType.Axis && pSecondMarkState.GetOperatorType() != OperatorType.Grid)
                    {
                        pListAuto.AddRange(CreateMarks(pSecondMarkState, pViewDir));
                    }
                }
            }
            // The last chain is never closed inside the loop, so it is flushed here when it holds
            // any mark.
            if (pListAuto.Count > 0)
            {
                pMarkList.Add(pListAuto);
            }
            // 返回数据结果
            return pMarkList;
        }

        /// <summary>
        /// 按边界类型（轴线、楼板、轴网、标高、梁）把剖面数据分段
        /// </summary>
        public static List<List<SectionDimData>> SplitSectionsByBoundary(List<SectionDimData> pSectionDimDatas)
        {
            List<List<SectionDimData>> pSectionDimDatasList = new List<List<SectionDimData>>();
            List<SectionDimData> pCurrentList = new List<SectionDimData>();
            // Unlike the mark builders, fewer than two entries give an empty outer list rather
            // than null.
            if (pSectionDimDatas == null || pSectionDimDatas.Count < 2)
            {
                return pSectionDimDatasList;
            }
            for (int i = 0; i < pSectionDimDatas.Count - 1; i++)
            {
                SectionDimData pFirstData = pSectionDimDatas[i];
                SectionDimData pSecondData = pSectionDimDatas[i + 1];
                // Axis, Floor, Grid, Level and StructuralFraming count as boundaries.
                // CollectSectionDims records levels with the Floor type, so levels split segments
                // through the Floor test.
                bool pFirstIsBoundary = pFirstData.Type == OperatorType.Axis || pFirstData.Type == OperatorType.Floor || pFirstData.Type == OperatorType.Grid || pFirstData.Type == OperatorType.Level || pFirstData.Type == OperatorType.StructuralFraming;
                bool pSecondIsBoundary = pSecondData.Type == OperatorType.Axis || pSecondData.Type == OperatorType.Floor || pSecondData.Type == OperatorType.Grid || pSecondData.Type == OperatorType.Level || pSecondData.Type == OperatorType.StructuralFraming;
                // A segment runs from one boundary to the next, and a boundary shared by two
                // segments appears in both. Trace [Floor F, Pipe P1, Pipe P2, Grid G, Pipe P3]: F
                // opens a segment, P1 and P2 join it, G closes [F, P1, P2, G] and then reopens a
                // segment with itself, and P3 is appended as the last entry, giving [[F, P1, P2,
                // G], [G, P3]].
                if (pFirstIsBoundary)
                {
                    if (pCurrentList.Count > 0)
                    {
                        pCurrentList.Add(pFirstData);
                        pSectionDimDatasList.Add(pCurrentList);
                        pCurrentList = new List<SectionDimData>();
                    }
                    // Two boundaries in a row produce no segment between them, so [Floor F, Grid
                    // G] on its own yields an empty result.
                    if (!pSecondIsBoundary)
                    {
                        pCurrentList.Add(pFirstData);
                        if (i == pSectionDimDatas.Count - 2)
                        {
                            pCurrentList.Add(pSecondData);
                        }
                    }
                }
                else
                {
                    // A non-boundary entry always joins the current segment. A boundary that
                    // follows it is appended and closes the segment, and in the next step that
                    // boundary opens the following segment if an element comes after it.
                    pCurrentList.Add(pFirstData);
                    if (pSecondIsBoundary)
                    {
                        pCurrentList.Add(pSecondData);
                        pSectionDimDatasList.Add(pCurrentList);
                        pCurrentList = new List<SectionDimData>();
                    }
                    // The last entry is visited only here, as the second half of the final pair. A
                    // trailing boundary was already added and closed above, so only a trailing
                    // element needs appending.
                    if (i == pSectionDimDatas.Count - 2 && !pSecondIsBoundary)
                    {
                        pCurrentList.Add(pSecondData);
                    }
                }
            }
            // Flushes a segment that ran to the end of the list without meeting a closing
            // boundary.
            if (pCurrentList.Count > 0)
            {
                pSectionDimDatasList.Add(pCurrentList);
            }
            return pSectionDimDatasList;
        }

        /// <summary>
        /// 获取图表标记列表
        /// </summary>
        private static IList<MarkCollection> GetPieMarkList(IList<MarkState> pMarkStates, XYZ pViewDir)
        {
            if (pMarkStates == null || pMarkStates.Count < 2)
            {
                return null;
            }

            // Each MarkCollection built here receives two marks, which form one span to dimension.
            // Trace [Axis A, Duct D, Pipe P]: step 0 gives [A far, D near]; step 1 gives D's own
            // width [D near, D far] and the gap [D far, P near]; the result has three pairs.
            IList<MarkCollection> pMarkList = new List<MarkCollection>();

            for (int i = 0; i < pMarkStates.Count - 1; i++)
            {
                MarkState pFirstMarkState = pMarkStates[i];
                MarkState pSecondMarkState = pMarkStates[i + 1];

                // An Axis pairs its far side with the near side of the next state. No pair is made
                // when that next state is a Grid, and an Axis followed by another Axis fails the
                // condition and is passed over.
                if (pFirstMarkState.GetOperatorType() == OperatorType.Axis && pSecondMarkState.GetOperatorType() != OperatorType.Axis)
                {
                    if (pSecondMarkState.GetOperatorType() == OperatorType.Grid)
                    {
                        continue;
                    }
                    MarkCollection pBaseMarkList = new MarkCollection();
                    pBaseMarkList.GetMarks().Add(CreateMark(pFirstMarkState, pViewDir, true));
                    pBaseMarkList.GetMarks().Add(CreateMark(pSecondMarkState, pViewDir, false));
                    pMarkList.Add(pBaseMarkList);
                }
                else if (pFirstMarkState.GetOperatorType() == OperatorType.Duct || pFirstMarkState.GetOperatorType() == OperatorType.CableTray)
                {
                    // Ducts and cable trays yield two pairs: their own width, then the gap from
                    // their far side to the next state. The far-side BaseMark object is placed in
                    // both collections, so a change made through one collection is seen in the
                    // other.
                    MarkCollection pBaseMarkList = new MarkCollection();
                    pBaseMarkList.GetMarks().Add(CreateMark(pFirstMarkState, pViewDir, false));
                    BaseMark pBaseMark = CreateMark(pFirstMarkState, pViewDir, true);
                    pBaseMarkList.GetMarks().Add(pBaseMark);
                    pMarkList.Add(pBaseMarkList);

                    pBaseMarkList = new MarkCollection();
                    pBaseMarkList.GetMarks().Add(pBaseMark);
                    pBaseMarkList.GetMarks().Add(CreateMark(pSecondMarkState, pViewDir, false));
                    pMarkList.Add(pBaseMarkList);
                }
                else if (pFirstMarkState.GetOperatorType() == OperatorType.Pipe || pFirstMarkState.GetOperatorType() == OperatorType.Grid)
                {
                    // Pipes and grids form pairs of single points, except that a Grid followed by
                    // an Axis is skipped. Walls, and any type not named in these branches, start
                    // no pair, though they still appear as the second half of the pair before
                    // them.
                    if (pFirstMarkState.GetOperatorType() == OperatorType.Grid && pSecondMarkState.GetOperatorType() == OperatorType.Axis)
                    {
                        continue;
                    }
                    MarkCollection pBaseMarkList = new MarkCollection();
                    pBaseMarkList.GetMarks().Add(CreateMark(pFirstMarkState, pViewDir, false));
                    pBaseMarkList.GetMarks().Add(CreateMark(pSecondMarkState, pViewDir, false));
                    pMarkList.Add(pBaseMarkList);
                }
                // The final state is only ever a second half, so without this step a trailing duct
                // or cable tray would lack the pair for its own width.
                if (i == pMarkStates.Count - 2)
                {
                    if (pSecondMarkState.GetOperatorType() == OperatorType.Duct || pSecondMarkState.GetOperatorType() == OperatorType.CableTray)
                    {
                        MarkCollection pLastMarkList = new MarkCollection();
                        pLastMarkList.GetMarks().Add(CreateMark(pSecondMarkState, pViewDir, false));
                        pLastMarkList.GetMarks().Add(CreateMark(pSecondMarkState, pViewDir, true));
                        pMarkList.Add(pLastMarkList);
                    }
                }
            }
            return pMarkList;
        }

        /// <summary>
        /// 去掉墙体后获取标记列表
        /// </summary>
        private static IList<IList<BaseMark>> GetMarkListWithoutWalls(IList<MarkState> pMarkStates, XYZ pViewDir)
        {
            if (pMarkStates == null || pMarkStates.Count < 2)
            {
                return null;
            }
            // The two-state check runs on the unfiltered list; if removing walls leaves fewer than
            // two states, BuildMarkLines returns null as well. ExcludeType builds a new list, so
            // the caller's list keeps its walls.
            return BuildMarkLines(ExcludeType(pMarkStates, OperatorType.Wall), pViewDir);
        }

        /// <summary>
        /// 去掉轴网后获取标记列表
        /// </summary>
        private static IList<IList<BaseMark>> GetMarkListWithoutGrids(IList<MarkState> pMarkStates, XYZ pViewDir)
        {
            // Same as the wall variant but removing Grid states; null can come from either check,
            // the one before the filter or the one inside BuildMarkLines.
            if (pMarkStates == null || pMarkStates.Count < 2)
            {
                return null;
            }
            return BuildMarkLines(ExcludeType(pMarkStates, OperatorType.Grid), pViewDir);
        }

        /// <summary>
        /// 移除轴网两侧相邻的轴线标记
        /// </summary>
        private static void RemoveAxesBesideGrids(IList<MarkState> pMarkStates)
        {
            if (pMarkStates == null)
            {
                return;
            }
            // Indexes come from a snapshot array, and removals happen only after the scan, so
            // deleting entries cannot shift the positions still being examined.
            MarkState[] pValues = pMarkStates.ToArray();

            //需要从 pValues 中移除的标记
            IList<MarkState> pRemoveMarkStates = new List<MarkState>();

            //轴网所在的位置
            IDictionary<int, MarkState> pGridDictionary = new Dictionary<int, MarkState>();
            for (int i = 0; i < pValues.Length; i++)
            {
                if (pValues[i].GetOperatorType() == OperatorType.Grid)
                {
                    pGridDictionary.Add(i, pValues[i]);
                }
            }

            // From each Grid the scan walks outward through consecutive Axis entries on both sides
            // and stops at the first entry of another type. Example [Axis, Axis, Grid, Pipe,
            // Axis]: both leading axes are removed, and the last one stays because the Pipe stops
            // the forward walk.
            foreach (var item in pGridDictionary.Keys)
            {
                // Index 0 has nothing before it, so only the forward walk runs there.
                if (item <= 0)
                {
                    for (int u = item + 1; u < pValues.Length; u++)
                    {
                        if (pValues[u].GetOperatorType() != OperatorType.Axis)
                        {
                            break;
                        }
                        // The Contains check keeps an axis that lies between two grids from being
                        // queued twice.
                        if (!pRemoveMarkStates.Contains(pValues[u]))
                        {
                            pRemoveMarkStates.Add(pValues[u]);
                        }
                    }
                }
                else
                {
                    for (int u = item - 1; u >= 0; u--)
                    {
                        if (pValues[u].GetOperatorType() != OperatorType.Axis)
                        {
                            break;
                        }
                        if (!pRemoveMarkStates.Contains(pValues[u]))
                        {
                            pRemoveMarkStates.Add(pValues[u]);
                        }
                    }
                    for (int u = item + 1; u < pValues.Length; u++)
                    {
                        if (pValues[u].GetOperatorType() != OperatorType.Axis)
                        {
                            break;
                        }
                        if (!pRemoveMarkStates.Contains(pValues[u]))
                        {
                            pRemoveMarkStates.Add(pValues[u]);
                        }
                    }
                }
            }

            // Removal goes through IList.Remove, which drops one matching entry for each queued
            // state.
            foreach (var item in pRemoveMarkStates)
            {
                pMarkStates.Remove(item);
            }
        }

        /// <summary>
        /// 移除轴线两侧相邻的轴网标记
        /// </summary>
        private static void RemoveGridsBesideAxes(IList<MarkState> pMarkStates)
        {
            if (pMarkStates == null)
            {
                return;
            }
            // Mirror of RemoveAxesBesideGrids with the roles swapped: runs of Grid entries that
            // directly touch an Axis on either side are collected from a snapshot and removed
            // afterwards. Example [Grid, Axis, Grid, Grid, Pipe] drops all three grids.
            MarkState[] pValues = pMarkStates.ToArray();

            //需要从 pValues 中移除的标记
            IList<MarkState> pRemoveMarkStates = new List<MarkState>();

            //轴线所在的位置
            IDictionary<int, MarkState> pAxisDictionary = new Dictionary<int, MarkState>();
            for (int i = 0; i < pValues.Length; i++)
            {
                if (pValues[i].GetOperatorType() == OperatorType.Axis)
                {
                    pAxisDictionary.Add(i, pValues[i]);
                }
            }

            foreach (var item in pAxisDictionary.Keys)
            {
                if (item <= 0)
                {
                    for (int u = item + 1; u < pValues.Length; u++)
                    {
                        if (pValues[u].GetOperatorType() != OperatorType.Grid)
                        {
                            break;
                        }
                        if (!pRemoveMarkStates.Contains(pValues[u]))
                        {
                            pRemoveMarkStates.Add(pValues[u]);
                        }
                    }
                }
                else
                {
                    for (int u = item - 1; u >= 0; u--)
                    {
                        if (pValues[u].GetOperatorType() != OperatorType.Grid)
                        {
                            break;
                        }
                        if (!pRemoveMarkStates.Contains(pValues[u]))
                        {
                            pRemoveMarkStates.Add(pValues[u]);
                        }
                    }
                    for (int u = item + 1; u < pValues.Length; u++)
                    {
                        if (pValues[u].GetOperatorType() != OperatorType.Grid)
                        {
                            break;
                        }
                        if (!pRemoveMarkStates.Contains(pValues[u]))
                        {
                            pRemoveMarkStates.Add(pValues[u]);
                        }
                    }
                }
            }

            foreach (var item in pRemoveMarkStates)
            {
                pMarkStates.Remove(item);
            }
        }

        /// <summary>
        /// 排除指定类型的标记
        /// </summary>
        private static IList<MarkState> ExcludeType(IList<MarkState> pMarkStates, OperatorType pType)
        {
            // A null list is returned as it is. Otherwise a new list keeps every state whose type
            // differs from pType, in the original order, and the input is left unchanged.
            if (pMarkStates == null)
            {
                return pMarkStates;
            }
            IList<MarkState> pResult = new List<MarkState>();
            foreach (MarkState item in pMarkStates)
            {
                if (item.GetOperatorType() != pType)
                {
                    pResult.Add(item);
                }
            }
            return pResult;
        }

        /// <summary>
        /// 获取连续的标记列表
        /// </summary>
        public static IList<IList<BaseMark>> BuildMarkLines(IList<MarkState> pMarkStates, XYZ pViewDir)
        {
            // Same rule as GetDimMarkList: fewer than two states give null.
            if (pMarkStates == null || pMarkStates.Count < 2)
            {
                return null;
            }

            IList<IList<BaseMark>> pMarkList = new List<IList<BaseMark>>();
            List<BaseMark> pListAuto = new List<BaseMark>();

            // Chains are built the same way as in GetDimMarkList, with two differences. An Axis
            // starts a chain unless the next state is also an Axis, so an Axis before a Grid keeps
            // its far-side mark. A Grid closes the chain only when another Grid follows it. Trace
            // [Axis A, Grid G, Pipe P]: this method returns [[A far, G, P]], whereas
            // GetDimMarkList returns [[G, P]].
            MarkState pCurrentMarkState = null;
            for (int i = 0; i < pMarkStates.Count - 1; i++)
            {
                MarkState pFirstMarkState = pMarkStates[i];
                MarkState pSecondMarkState = pMarkStates[i + 1];
                if (pFirstMarkState.GetOperatorType() == OperatorType.Axis)
                {
                    if (pListAuto.Count > 0)
                    {
                        pMarkList.Add(pListAuto);
                        pListAuto = new List<BaseMark>();
                    }
                    if (pSecondMarkState.GetOperatorType() != pFirstMarkState.GetOperatorType())
                    {
                        pListAuto.Add(CreateMark(pFirstMarkState, pViewDir, true));
                        // 如果是最后一个，还要加上第二个
                        if (i == pMarkStates.Count - 2)
                        {
                            pListAuto.AddRange(CreateMarks(pSecondMarkState, pViewDir));
                        }
                    }
                }
                else if (pFirstMarkState.GetOperatorType() == OperatorType.Grid)
                {
                    // Two Grids in a row close the chain. The second Grid is then added when it
                    // starts the next pair, because it differs from pCurrentMarkState, so [Pipe P,
                    // Grid G1, Grid G2, Pipe Q] gives [[P, G1], [G2, Q]].
                    if (pFirstMarkState.GetOperatorType() == pSecondMarkState.GetOperatorType())
                    {
                        if (pListAuto.Count > 0)
                        {
                            pMarkList.Add(pListAuto);
                            pListAuto = new List<BaseMark>();
                        }
                    }
                    else if (pFirstMarkState != pCurrentMarkState)
                    {
                        pListAuto.AddRange(CreateMarks(pFirstMarkState, pViewDir));
                        pCurrentMarkState = pFirstMarkState;
                    }
                    // When the Grid starts the last pair, the last state is appended here unless
                    // it is another Grid.
                    if (i == pMarkStates.Count - 2 && pSecondMarkState.GetOperatorType() != OperatorType.Grid)
                    {
                        pListAuto.AddRange(CreateMarks(pSecondMarkState, pViewDir));
                    }
                }
                else
                {
                    // Ordinary elements behave as in GetDimMarkList: their own marks come first, a
                    // following Axis then contributes its near side, and a following Grid is added
                    // early and remembered.
                    pListAuto.AddRange(CreateMarks(pFirstMarkState, pViewDir));
                    if (pSecondMarkState.GetOperatorType() == OperatorType.Axis)
                    {
                        pListAuto.Add(CreateMark(pSecondMarkState, pViewDir, false));
                    }
                    else if (pSecondMarkState.GetOperatorType() == OperatorType.Grid)
                    {
                        pListAuto.AddRange(CreateMarks(pSecondMarkState, pViewDir));
                        pCurrentMarkState = pSecondMarkState;
                    }
                    // 如果最后一个是管线
                    if (i == pMarkStates.Count - 2 && pSecondMarkState.GetOperatorType() != OperatorType.Axis && pSecondMarkState.GetOperatorType() != OperatorType.Grid)
                    {
                        pListAuto.AddRange(CreateMarks(pSecondMarkState, pViewDir));
                    }
                }
            }
            // Flushes the open chain, as in GetDimMarkList.
            if (pListAuto.Count > 0)
            {
                pMarkList.Add(pListAuto);
            }
            return pMarkList;
        }

        /// <summary>
        /// 获取成对的标记列表
        /// </summary>
        public static IList<MarkCollection> GetPairMarkList(IList<MarkState> pMarkStates, XYZ pViewDir)
        {
            if (pMarkStates == null || pMarkStates.Count < 2)
            {
                return null;
            }

            // Builds the same two-mark spans as GetPieMarkList, but without its Grid exceptions:
            // an Axis followed by a Grid still pairs with it, and a Grid followed by an Axis still
            // forms a pair.
            IList<MarkCollection> pMarkList = new List<MarkCollection>();

            for (int i = 0; i < pMarkStates.Count - 1; i++)
            {
                MarkState pFirstMarkState = pMarkStates[i];
                MarkState pSecondMarkState = pMarkStates[i + 1];

                if (pFirstMarkState.GetOperatorType() == OperatorType.Axis && pSecondMarkState.GetOperatorType() != OperatorType.Axis)
                {
                    MarkCollection pBaseMarkList = new MarkCollection();
                    pBaseMarkList.GetMarks().Add(CreateMark(pFirstMarkState, pViewDir, true));
                    pBaseMarkList.GetMarks().Add(CreateMark(pSecondMarkState, pViewDir, false));
                    pMarkList.Add(pBaseMarkList);
                }
                else if (pFirstMarkState.GetOperatorType() == OperatorType.Duct || pFirstMarkState.GetOperatorType() == OperatorType.CableTray)
                {
                    // The far-side mark is created once and shared by the width pair and the gap
                    // pair that follows, so both spans meet at the same BaseMark instance.
                    MarkCollection pBaseMarkList = new MarkCollection();
                    pBaseMarkList.GetMarks().Add(CreateMark(pFirstMarkState, pViewDir, false));
                    BaseMark pBaseMark = CreateMark(pFirstMarkState, pViewDir, true);
                    pBaseMarkList.GetMarks().Add(pBaseMark);
                    pMarkList.Add(pBaseMarkList);

                    pBaseMarkList = new MarkCollection();
                    pBaseMarkList.GetMarks().Add(pBaseMark);
                    pBaseMarkList.GetMarks().Add(CreateMark(pSecondMarkState, pViewDir, false));
                    pMarkList.Add(pBaseMarkList);
                }
                else if (pFirstMarkState.GetOperatorType() == OperatorType.Pipe || pFirstMarkState.GetOperatorType() == OperatorType.Grid)
                {
                    // Walls and other types start no pair of their own; they appear only as the
                    // second point of the preceding pair. Example [Pipe P, Wall W, Pipe Q] yields
                    // just [P, W near].
                    MarkCollection pBaseMarkList = new MarkCollection();
                    pBaseMarkList.GetMarks().Add(CreateMark(pFirstMarkState, pViewDir, false));
                    pBaseMarkList.GetMarks().Add(CreateMark(pSecondMarkState, pViewDir, false));
                    pMarkList.Add(pBaseMarkList);
                }
                // A trailing duct or cable tray gets its own width pair here, because the loop
                // never visits it as a first state.
                if (i == pMarkStates.Count - 2)
                {
                    if (pSecondMarkState.GetOperatorType() == OperatorType.Duct || pSecondMarkState.GetOperatorType() == OperatorType.CableTray)
                    {
                        MarkCollection pLastMarkList = new MarkCollection();
                        pLastMarkList.GetMarks().Add(CreateMark(pSecondMarkState, pViewDir, false));
                        pLastMarkList.GetMarks().Add(CreateMark(pSecondMarkState, pViewDir, true));
                        pMarkList.Add(pLastMarkList);
                    }
                }
            }
            return pMarkList;
        }

        /// <summary>
        /// 由标记生成标注点
        /// </summary>
        public static IList<BaseMark> CreateMarks(MarkState pMarkState, XYZ pViewDir)
        {
            // Null input gives null, not an empty list. Every other path returns a list, and that
            // list is empty for types without a case below.
            if (pMarkState == null)
            {
                return null;
            }
            double pAreaWidth = 0;
            IList<BaseMark> pMarks = new List<BaseMark>();
            BaseMark pBaseMark = null;
            // A placed state (AddElementSection sets this for vertical elements) yields a single
            // mark at its first stored point, because the loop breaks after one pass. PPoint and
            // PPointNew coincide, and the line comes from the element's own location line. An
            // empty point list gives an empty result.
            if (pMarkState.GetIsPlaced())
            {
                foreach (XYZ pPoint in pMarkState.GetPoints())
                {
                    pBaseMark = new BaseMark();
                    pBaseMark.PPoint = pPoint;
                    pBaseMark.PPointNew = pPoint;
                    pBaseMark.Line = new ObmeMex((pMarkState.GetElement().Location as LocationCurve).Curve as Line);
                    pBaseMark.element = pMarkState.GetElement();
                    pBaseMark.IsLinkedElement = pMarkState.GetIsReversed();
                    pBaseMark.VercialPipe = pMarkState.GetIsPlaced();
                    pMarks.Add(pBaseMark);
                    break;
                }
                return pMarks;
            }
            // For other states the stored line is made unbound and GetProject is taken with
            // pViewDir, which is used here as a position. pDirXYZ is the unit vector from that
            // position to the base point, so offsets along -pDirXYZ move toward it and offsets
            // along +pDirXYZ move away from it.
            ObmeMex pObmeMex = pMarkState.GetLine();
            pObmeMex.MakeUnBound();
            XYZ pBasePoint = pObmeMex.GetProject(pViewDir);
            XYZ pDirXYZ = pBasePoint.Subtract(pViewDir).Normalize();
            switch (pMarkState.GetOperatorType())
            {
                // Grids and pipes are marked by one point on their line with no width; PPointNew
                // is not assigned in this case.
                case OperatorType.Grid:
                case OperatorType.Pipe:
                    pBaseMark = new BaseMark();
                    pBaseMark.PPoint = pBasePoint;
                    pBaseMark.Line = pObmeMex;
                    pBaseMark.element = pMarkState.GetElement();
                    pBaseMark.VercialPipe = pMarkState.GetIsPlaced();
                    pBaseMark.IsLinkedElement = pMarkState.GetIsReversed();
                    pMarks.Add(pBaseMark);
                    break;
                // Ducts, cable trays and walls get half their width on each side: PPoint on the
                // near side, PPointNew on the far side, and the mark line shifted to the near
                // side. Example: width 0.5 ft, base (10, 0, 0), view position (0, 0, 0) give
                // pDirXYZ (1, 0, 0), PPoint (9.75, 0, 0) and PPointNew (10.25, 0, 0).
                case OperatorType.Duct:
                    pAreaWidth = BradaDor.getDuctWidth(pMarkState.GetElement() as Duct);
                    pBaseMark = new BaseMark();
                    pBaseMark.PPoint = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                    pBaseMark.PPointNew = pBasePoint.Add(pAreaWidth / 2 * pDirXYZ);
                    pBaseMark.Line = new ObmeMex(pObmeMex.StartPoint.Add(pAreaWidth / 2 * -pDirXYZ), pObmeMex.EndPoint.Add(pAreaWidth / 2 * -pDirXYZ));
                    pBaseMark.element = pMarkState.GetElement();
                    pBaseMark.VercialPipe = pMarkState.GetIsPlaced();
                    pBaseMark.IsLinkedElement = pMarkState.GetIsReversed();
                    pMarks.Add(pBaseMark);
                    break;
                case OperatorType.CableTray:
                    pAreaWidth = (pMarkState.GetElement() as CableTray).Width;
                    pBaseMark = new BaseMark();
                    pBaseMark.PPoint = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                    pBaseMark.PPointNew = pBasePoint.Add(pAreaWidth / 2 * pDirXYZ);
                    pBaseMark.Line = new ObmeMex(pObmeMex.StartPoint.Add(pAreaWidth / 2 * -pDirXYZ), pObmeMex.EndPoint.Add(pAreaWidth / 2 * -pDirXYZ));
                    pBaseMark.element = pMarkState.GetElement();
                    pBaseMark.VercialPipe = pMarkState.GetIsPlaced();
                    pBaseMark.IsLinkedElement = pMarkState.GetIsReversed();
                    pMarks.Add(pBaseMark);
                    break;
                // Wall.Width is the wall thickness in Revit internal units; the side rule is the
                // same as for ducts.
                case OperatorType.Wall:
                    pAreaWidth = (pMarkState.GetElement() as Wall).Width;
                    pBaseMark = new BaseMark();
                    pBaseMark.PPoint = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                    pBaseMark.PPointNew = pBasePoint.Add(pAreaWidth / 2 * pDirXYZ);
                    pBaseMark.Line = new ObmeMex(pObmeMex.StartPoint.Add(pAreaWidth / 2 * -pDirXYZ), pObmeMex.EndPoint.Add(pAreaWidth / 2 * -pDirXYZ));
                    pBaseMark.element = pMarkState.GetElement();
                    pBaseMark.VercialPipe = pMarkState.GetIsPlaced();
                    pBaseMark.IsLinkedElement = pMarkState.GetIsReversed();
                    pMarks.Add(pBaseMark);
                    break;
                // Any other type, Axis and Floor included, adds nothing, so the returned list is
                // empty.
                default:
                    break;
            }
            return pMarks;
        }

        /// <summary>
        /// 获取标记的单个标注点，pFarSide 为 true 时取远离视点一侧
        /// </summary>
        public static BaseMark CreateMark(MarkState pMarkState, XYZ pViewDir, bool pFarSide = false)
        {
            // Unlike CreateMarks, this method ignores the placed flag: the mark is always derived
            // from the stored line, and exactly one BaseMark is returned for any non-null state.
            if (pMarkState == null)
            {
                return null;
            }
            double pAreaWidth = 0;
            // The projection and direction are found as in CreateMarks, with pViewDir taken as a
            // position.
            ObmeMex pObmeMex = pMarkState.GetLine();
            pObmeMex.MakeUnBound();
            XYZ pBasePoint = pObmeMex.GetProject(pViewDir);
            XYZ pDirXYZ = pBasePoint.Subtract(pViewDir).Normalize();
            // Element and flags are set before the switch, so types with no case, such as Axis,
            // still return a mark that carries its element but has no points or line.
            BaseMark pBaseMark = new BaseMark();
            pBaseMark.element = pMarkState.GetElement();
            pBaseMark.VercialPipe = pMarkState.GetIsPlaced();
            pBaseMark.IsLinkedElement = pMarkState.GetIsReversed();
            switch (pMarkState.GetOperatorType())
            {
                // Grids and pipes put PPoint and PPointNew both on the projected point, whichever
                // side is requested.
                case OperatorType.Grid:
                case OperatorType.Pipe:
                    pBaseMark.PPoint = pBasePoint;
                    pBaseMark.PPointNew = pBasePoint;
                    pBaseMark.Line = pObmeMex;
                    break;
                case OperatorType.Duct:
                    pAreaWidth = BradaDor.getDuctWidth(pMarkState.GetElement() as Duct);
                    // pFarSide swaps the sides used by CreateMarks: true puts PPoint and the mark
                    // line half a width away from the view position and PPointNew toward it. With
                    // width 0.5 ft, base (10, 0, 0) and the view position at the origin, the far
                    // side is (10.25, 0, 0) and the near side (9.75, 0, 0).
                    if (pFarSide)
                    {
                        pBaseMark.PPoint = pBasePoint.Add(pAreaWidth / 2 * pDirXYZ);
                        pBaseMark.PPointNew = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                        pBaseMark.Line = new ObmeMex(pObmeMex.StartPoint.Add(pAreaWidth / 2 * pDirXYZ), pObmeMex.EndPoint.Add(pAreaWidth / 2 * pDirXYZ));
                    }
                    else
                    {
                        pBaseMark.PPoint = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                        pBaseMark.PPointNew = pBasePoint.Add(pAreaWidth / 2 * pDirXYZ);
                        pBaseMark.Line = new ObmeMex(pObmeMex.StartPoint.Add(pAreaWidth / 2 * -pDirXYZ), pObmeMex.EndPoint.Add(pAreaWidth / 2 * -pDirXYZ));
                    }
                    break;
                case OperatorType.CableTray:
                    // Cable tray width is read directly from CableTray.Width; the side rule
                    // matches the duct case.
                    pAreaWidth = (pMarkState.GetElement() as CableTray).Width;
                    if (pFarSide)
                    {
                        pBaseMark.PPoint = pBasePoint.Add(pAreaWidth / 2 * pDirXYZ);
                        pBaseMark.PPointNew = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                        pBaseMark.Line = new ObmeMex(pObmeMex.StartPoint.Add(pAreaWidth / 2 * pDirXYZ), pObmeMex.EndPoint.Add(pAreaWidth / 2 * pDirXYZ));
                    }
                    else
                    {
                        pBaseMark.PPoint = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                        pBaseMark.PPointNew = pBasePoint.Add(pAreaWidth / 2 * pDirXYZ);
                        pBaseMark.Line = new ObmeMex(pObmeMex.StartPoint.Add(pAreaWidth / 2 * -pDirXYZ), pObmeMex.EndPoint.Add(pAreaWidth / 2 * -pDirXYZ));
                    }
                    break;
                case OperatorType.Wall:
                    // Walls use their thickness with the same side rule.
                    pAreaWidth = (pMarkState.GetElement() as Wall).Width;
                    if (pFarSide)
                    {
                        pBaseMark.PPoint = pBasePoint.Add(pAreaWidth / 2 * pDirXYZ);
                        pBaseMark.PPointNew = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                        pBaseMark.Line = new ObmeMex(pObmeMex.StartPoint.Add(pAreaWidth / 2 * pDirXYZ), pObmeMex.EndPoint.Add(pAreaWidth / 2 * pDirXYZ));
                    }
                    else
                    {
                        pBaseMark.PPoint = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                        pBaseMark.PPointNew = pBasePoint.Add(pAreaWidth / 2 * pDirXYZ);
                        pBaseMark.Line = new ObmeMex(pObmeMex.StartPoint.Add(pAreaWidth / 2 * -pDirXYZ), pObmeMex.EndPoint.Add(pAreaWidth / 2 * -pDirXYZ));
                    }
                    break;
                default:
                    break;
            }
            return pBaseMark;
        }

        /// <summary>
        /// 判断标记中是否同时含有轴网和轴线
        /// </summary>
        public static bool HasGridAndBlank(IList<MarkState> pMarkStates)
        {
            // Fewer than two states return false before any scan.
            if (pMarkStates == null || pMarkStates.Count < 2)
            {
                return false;
            }
            bool pHasGrid = false;
            bool pHasAxis = false;
            foreach (MarkState item in pMarkStates)
            {
                if (item.GetOperatorType() == OperatorType.Grid)
                {
                    pHasGrid = true;
                }
                else if (item.GetOperatorType() == OperatorType.Axis)
                {
                    pHasAxis = true;
                }
            }
            // True only when at least one Grid and at least one Axis were seen; any other mix,
            // such as grids with walls or pipes only, gives false.
            if (pHasGrid & pHasAxis)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取管线在剖面上的宽度
        /// </summary>
        public static double GetElementWidth(Element pElement, Document pDoc, Plane pPlane)
        {
            List<Curve> pCurves = new List<Curve>();
            // The element must have a straight LocationCurve; its direction selects the end face
            // whose edges outline the cross section.
            XYZ pDirection = ((pElement.Location as LocationCurve).Curve as Line).Direction;
            // Cable trays, ducts and pipes all read the face that faces along the run. Other
            // element types leave the curve list empty, and the result is 0.
            if (pElement is CableTray)
            {
                pCurves = GetFaceCurves(pElement, pDirection);
            }
            else if (pElement is Duct)
            {
                pCurves = GetFaceCurves(pElement, pDirection);
            }
            else if (pElement is Pipe)
            {
                pCurves = GetFaceCurves(pElement, pDirection);
            }
            // The width is measured across the run as seen in the active view: the measuring axis
            // passes through the projected start point along the projected location line crossed
            // with the view direction.
            ObmeMex pObmeMex = GetProjectedLocationLine(pElement, pPlane);
            XYZ pCrossDir = pObmeMex.LineVector.CrossProduct(pDoc.ActiveView.ViewDirection);
            Line pUnboundLine = Line.CreateUnbound(pObmeMex.StartPoint, pCrossDir);
            List<XYZ> pPoints = new List<XYZ>();
            // A round section (any arc edge) returns its diameter at once; otherwise the start
            // point of each edge is projected onto the measuring axis.
            foreach (Curve pCurve in pCurves)
            {
                if (pCurve is Arc)
                {
                    return (pCurve as Arc).Radius * 2;
                }
                pPoints.Add(pUnboundLine.Project(pCurve.GetEndPoint(0)).XYZPoint);
            }
            // The width is the distance between the first and last projected points after
            // PointSort orders them; one point or none gives 0.
            pPoints.Sort(new PointSort());
            if (pPoints.Count > 1)
            {
                return pPoints[0].DistanceTo(pPoints[pPoints.Count - 1]);
            }
            return 0;
        }

        /// <summary>
        /// 获取墙体底部和顶部标高
        /// </summary>
        public static void GetWallElevationRange(Wall pWall, ref double pBottom, ref double pTop)
        {
            // Both outputs are reset first. The bottom is the base-constraint level's elevation
            // plus the base offset, and the top adds the user height parameter; for example a
            // level at 10 ft, an offset of 1 ft and a height of 9 ft give 11 ft and 20 ft. Only
            // the height parameter sets the top.
            pBottom = 0;
            pTop = 0;
            ElementId pLevelId = pWall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
            Level pLevel = pWall.Document.GetElement(pLevelId) as Level;
            double pBaseOffset = pWall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();
            double pHeight = pWall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
            pBottom = pLevel.Elevation + pBaseOffset;
            pTop = pBottom + pHeight;
        }

        /// <summary>
        /// 收集剖切线经过的构件的剖面标注数据
        /// </summary>
        public static List<SectionDimData> CollectSectionDims(Document pDoc, bool pByFaces, List<Element> pElements, XYZ pStartPoint, XYZ pEndPoint, Plane pPlane, FormQuickLocate pForm)
        {
            List<SectionDimData> pResult = new List<SectionDimData>();
            // All geometry is projected onto pPlane first. pHorizontalLine and pVerticalLine run
            // from the pick start to the pick end's projection onto the view's right and up axes,
            // which are the horizontal and vertical components of the pick; face-based MEP
            // dimensions snap to one of them when the pick is nearly aligned.
            ObmeMex pPickLine = new ObmeMex(ProjectOntoPlane(pStartPoint, pPlane), ProjectOntoPlane(pEndPoint, pPlane));
            XYZ pProject = Line.CreateUnbound(pPickLine.StartPoint, pDoc.ActiveView.RightDirection).Project(pPickLine.EndPoint).XYZPoint;
            ObmeMex pHorizontalLine = new ObmeMex(pPickLine.StartPoint, pProject);
            pProject = Line.CreateUnbound(pPickLine.StartPoint, pDoc.ActiveView.UpDirection).Project(pPickLine.EndPoint).XYZPoint;
            ObmeMex pVerticalLine = new ObmeMex(pPickLine.StartPoint, pProject);
            // pUpDimLine and pRightDimLine are shared across the loop. The first wall, grid or
            // crosswise MEP run creates pRightDimLine, and the first level, or MEP run parallel to
            // the view's right direction, creates pUpDimLine. Later entries reuse the same object,
            // so their Line fields refer to one shared ObmeMex.
            ObmeMex pUpDimLine = null;
            ObmeMex pRightDimLine = null;
            // Element order is kept in the result. With rdoTwoPoint checked, an element is kept
            // only if the pick line meets its projected geometry; with it unchecked, most elements
            // passed in produce data without that test.
            foreach (Element pElement in pElements)
            {
                if (pElement is Wall)
                {
                    Wall pWall = pElement as Wall;
                    double pBottom = 0;
                    double pTop = 0;
                    GetWallElevationRange(pElement as Wall, ref pBottom, ref pTop);
                    // The wall is represented by a vertical segment above the start of its
                    // location curve, running from its bottom to its top elevation.
                    XYZ pBottomPoint = ProjectOntoPlane((pElement.Location as LocationCurve).Curve.GetEndPoint(0), pPlane);
                    pBottomPoint = new XYZ(pBottomPoint.X, pBottomPoint.Y, pBottom);
                    XYZ pTopPoint = new XYZ(pBottomPoint.X, pBottomPoint.Y, pTop);
                    ObmeMex pWallLine = new ObmeMex(pBottomPoint, pTopPoint);
                    if (!pForm.rdoTwoPoint.Checked || pPickLine.IntersectionPoint(pWallLine.Line) != null)
                    {
                        double pWidth = pWall.Width;
                        // The two faces lie half the thickness either side of the segment's
                        // midpoint, along the view's right direction; for example a width of 0.6
                        // ft puts them 0.3 ft each way.
                        XYZ pMidPoint = (pBottomPoint + pTopPoint) / 2;
                        XYZ pLeftPoint = pMidPoint + pDoc.ActiveView.RightDirection * pWidth / 2;
                        XYZ pRightPoint = pMidPoint - pDoc.ActiveView.RightDirection * pWidth / 2;
                        if (pRightDimLine == null)
                        {
                            pRightDimLine = new ObmeMex(pLeftPoint, pRightPoint);
                        }
                        SectionDimData pData = new SectionDimData();
                        pData.Element = pElement;
                        pData.Type = OperatorType.Wall;
                        pData.VercialPipe = false;
                        // Line is the shared right-hand dimension line, while PointPro and
                        // PointProNew hold this wall's own faces.
                        pData.Line = pRightDimLine;
                        pData.LocationLine = pWallLine;
                        pData.PointPro = pLeftPoint;
                        pData.PointProNew = pRightPoint;
                        pResult.Add(pData);
                    }
                }
                else if (pElement is Floor)
                {
                    // A floor uses the edges of its upward-facing face. Their start points are
                    // projected and sorted by PointSort, and the first and last are taken as the
                    // floor's extent in the section.
                    List<Curve> pCurves = GetFaceCurves(pElement, XYZ.BasisZ);
                    List<XYZ> pPoints = new List<XYZ>();
                    foreach (Curve pCurve in pCurves)
                    {
                        pPoints.Add(ProjectOntoPlane(pCurve.GetEndPoint(0), pPlane));
                    }
                    pPoints.Sort(new PointSort());
                    if (pPoints.Count > 0)
                    {
                        ObmeMex pFloorLine = new ObmeMex(pPoints[0], pPoints[pPoints.Count - 1]);
                        if (!pForm.rdoTwoPoint.Checked || pPickLine.IntersectionPoint(pFloorLine.Line) != null)
                        {
                            // The dimension runs straight down from the middle of that extent by
                            // the floor thickness; for example extent ends (0, 0, 10) and (20, 0,
                            // 10) with a thickness of 0.5 ft give top (10, 0, 10) and bottom (10,
                            // 0, 9.5).
                            double pThickness = pElement.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM).AsDouble();
                            XYZ pTopPoint = (pPoints[0] + pPoints[pPoints.Count - 1]) / 2;
                            XYZ pBottomPoint = pTopPoint - pThickness * XYZ.BasisZ;
                            ObmeMex pLocationLine = new ObmeMex(pPoints[0], pPoints[pPoints.Count - 1]);
                            ObmeMex pDimLine = new ObmeMex(pTopPoint, pBottomPoint);
                            SectionDimData pData = new SectionDimData();
                            pData.Element = pElement;
                            pData.Line = pDimLine;
                            pData.Type = OperatorType.Floor;
                            pData.LocationLine = pLocationLine;
                            // VercialPipe true means GroupParallelSections never pulls this entry
                            // into another entry's group; it can only start a group of its own.
                            pData.VercialPipe = true;
                            pData.PointPro = pTopPoint;
                            pData.PointProNew = pBottomPoint;
                            pResult.Add(pData);
                        }
                    }
                }
                else if (pElement is Grid)
                {
                    // A grid becomes a vertical segment through its projected start point,
                    // reaching 1e7 mm above and below zero (divided by 304.8 to get feet), so a
                    // pick at any realistic height can meet it.
                    XYZ pTopPoint = ProjectOntoPlane((pElement as Grid).Curve.GetEndPoint(0), pPlane);
                    pTopPoint = new XYZ(pTopPoint.X, pTopPoint.Y, 1e7 / 304.8);
                    XYZ pBottomPoint = new XYZ(pTopPoint.X, pTopPoint.Y, -1e7 / 304.8);
                    ObmeMex pGridLine = new ObmeMex(pTopPoint, pBottomPoint);
                    XYZ pCrossPoint = pPickLine.IntersectionPoint(pGridLine.Line);
                    if (!pForm.rdoTwoPoint.Checked || pCrossPoint != null)
                    {
                        XYZ pMidPoint = (pTopPoint + pBottomPoint) / 2;
                        XYZ pLeftPoint, pRightPoint;
                        // When there is no intersection, which is only possible with rdoTwoPoint
                        // unchecked, the dimension line is centred on the segment midpoint at zero
                        // elevation; otherwise it is centred on the crossing. The two points lie
                        // one foot either side along the view's right direction.
                        if (pCrossPoint == null)
                        {
                            pLeftPoint = pMidPoint + pDoc.ActiveView.RightDirection;
                            pRightPoint = pMidPoint - pDoc.ActiveView.RightDirection;
                        }
                        else
                        {
                            pLeftPoint = pCrossPoint + pDoc.ActiveView.RightDirection;
                            pRightPoint = pCrossPoint - pDoc.ActiveView.RightDirection;
                        }
                        if (pRightDimLine == null)
                        {
                            pRightDimLine = new ObmeMex(pLeftPoint, pRightPoint);
                        }
                        SectionDimData pData = new SectionDimData();
                        pData.Type = OperatorType.Grid;
                        pData.Element = pElement;
                        pData.VercialPipe = false;
                        pData.Line = pRightDimLine;
                        pData.LocationLine = pGridLine;
                        // PointPro and PointProNew both hold the crossing point, and both stay
                        // null when the grid was kept without one.
                        pData.PointPro = pCrossPoint;
                        pData.PointProNew = pCrossPoint;
                        pResult.Add(pData);
                    }
                }
                else if (pElement is Level)
                {
                    Level pLevel = pElement as Level;
                    // A level is placed at the midpoint of the raw pick points, lifted to the
                    // level's elevation and then projected. It is drawn as a line running 1e7 mm
                    // each way along the view's right direction.
                    XYZ pCenter = (pStartPoint + pEndPoint) / 2;
                    pCenter = new XYZ(pCenter.X, pCenter.Y, pLevel.Elevation);
                    pCenter = ProjectOntoPlane(pCenter, pPlane);
                    XYZ pLeftPoint = pCenter + pDoc.ActiveView.RightDirection * 1e7 / 304.8;
                    XYZ pRightPoint = pCenter - pDoc.ActiveView.RightDirection * 1e7 / 304.8;
                    ObmeMex pLevelLine = new ObmeMex(pLeftPoint, pRightPoint);
                    XYZ pCrossPoint = pPickLine.IntersectionPoint(pLevelLine.Line);
                    if (!pForm.rdoTwoPoint.Checked || pCrossPoint != null)
                    {
                        // The crossing point is preferred as the base of the vertical dimension
                        // line, and the level centre is used only when there is none. As with
                        // grids, PointPro stays null in that case.
                        XYZ pBasePoint = pCrossPoint ?? pCenter;
                        XYZ pUpPoint = pBasePoint + pDoc.ActiveView.UpDirection;
                        XYZ pDownPoint = pBasePoint - pDoc.ActiveView.UpDirection;
                        if (pUpDimLine == null)
                        {
                            pUpDimLine = new ObmeMex(pUpPoint, pDownPoint);
                        }
                        SectionDimData pData = new SectionDimData();
                        pData.Element = pElement;
                        pData.Line = pUpDimLine;
                        // Levels are recorded with the Floor type, which SplitSectionsByBoundary
                        // treats as a boundary.
                        pData.Type = OperatorType.Floor;
                        pData.LocationLine = pLevelLine;
                        pData.VercialPipe = true;
                        pData.PointPro = pCrossPoint;
                        pData.PointProNew = pCrossPoint;
                        pResult.Add(pData);
                    }
                }
                else if (pElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                {
                    // Only beams with a curve location are handled; other elements of this
                    // category add nothing.
                    if (pElement.Location is LocationCurve)
                    {
                        LocationCurve pLocationCurve = pElement.Location as LocationCurve;
                        double pYOffset = 0;
                        double pZOffset = 0;
                        XYZ pYOffsetVector = new XYZ(0, 0, 0);
                        XYZ pZOffsetVector = new XYZ(0, 0, 0);
                        // The z-offset parameter raises or lowers both beam ends; a missing or
                        // zero parameter leaves the zero vector.
                        Parameter pZParameter = pElement.get_Parameter(BuiltInParameter.Z_OFFSET_VALUE);
                        if (pZParameter != null)
                        {
                            pZOffset = pZParameter.AsDouble();
                        }
                        if (pZOffset != 0)
                        {
                            pZOffsetVector = new XYZ(0, 0, pZOffset);
                        }
                        XYZ pBeamDir = (pLocationCurve.Curve as Line).Direction.Normalize();
                        // The beam direction is flattened to the horizontal plane before turning
                        // and is not renormalised, so a sloped beam yields a side vector shorter
                        // than one.
                        pBeamDir = new XYZ(pBeamDir.X, pBeamDir.Y, 0);
                        // The lateral direction is the beam's horizontal direction turned 270
                        // degrees about Z, which is 90 degrees clockwise seen from above. A beam
                        // along (1, 0, 0) gets (0, -1, 0), so a y-offset of 0.2 ft shifts it by
                        // (0, -0.2, 0).
                        XYZ pSideDir = Transform.CreateRotation(XYZ.BasisZ, Math.PI * 1.5).OfVector(pBeamDir);
                        Parameter pYParameter = pElement.get_Parameter(BuiltInParameter.Y_OFFSET_VALUE);
                        if (pYParameter != null)
                        {
                            pYOffset = pYParameter.AsDouble();
                        }
                        if (pYOffset != 0)
                        {
                            pYOffsetVector = pYOffset * pSideDir;
                        }
                        // GetHYEndPoint reads each curve end, both offsets are applied, and only
                        // then is the result projected onto the section plane.
                        XYZ pBeamStart = ProjectOntoPlane(RevitDocumentExtension.GetHYEndPoint(pLocationCurve.Curve, 0) + pYOffsetVector + pZOffsetVector, pPlane);
                        XYZ pBeamEnd = ProjectOntoPlane(RevitDocumentExtension.GetHYEndPoint(pLocationCurve.Curve, 1) + pYOffsetVector + pZOffsetVector, pPlane);
                        // A beam seen end-on projects to a single point and is skipped, because an
                        // ObmeMex cannot be built from it.
                        if (!pBeamStart.IsAlmostEqualTo(pBeamEnd))
                        {
                            ObmeMex pBeamLine = new ObmeMex(pBeamStart, pBeamEnd);
                            // pBeamVector runs from end to start; only its direction matters, both
                            // for the axis-parallel test and as the normal of the cutting plane.
                            XYZ pBeamVector = pBeamStart - pBeamEnd;
                            XYZ pBeamMid = (pBeamStart + pBeamEnd) / 2;
                            if (!pForm.rdoTwoPoint.Checked || pPickLine.IntersectionPoint(pBeamLine.Line) != null)
                            {
                                // The depth is measured only for beams running along the X or Y
                                // axis. The view bounding-box corners are flattened to Z = 0 and
                                // projected onto the plane through the beam midpoint normal to the
                                // beam, and their separation becomes pBeamSize. Beams in other
                                // directions keep 0, so their top and bottom points coincide.
                                double pBeamSize = 0;
                                if (RevitElementExtension.IsParallelTo(pBeamVector, XYZ.BasisX) || RevitElementExtension.IsParallelTo(pBeamVector, XYZ.BasisY))
                                {
                                    BoundingBoxXYZ pBox = pElement.get_BoundingBox(pDoc.ActiveView);
                                    XYZ pMax = new XYZ(pBox.Max.X, pBox.Max.Y, 0);
                                    XYZ pMin = new XYZ(pBox.Min.X, pBox.Min.Y, 0);
                                    Plane pBeamPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(pBeamVector, pBeamMid);
                                    XYZ pMaxOnPlane = ProjectByReflection(pMax, pBeamPlane);
                                    XYZ pMinOnPlane = ProjectByReflection(pMin, pBeamPlane);
                                    pBeamSize = pMaxOnPlane.DistanceTo(pMinOnPlane);
                                }
                                XYZ pTopPoint = pBeamMid;
                                // The dimension hangs down from the beam midpoint by twice
                                // pBeamSize; for example a size of 1 ft gives a 2 ft vertical
                                // segment.
                                XYZ pBottomPoint = pBeamMid - pBeamSize * 2 * XYZ.BasisZ;
                                SectionDimData pData = new SectionDimData();
                                pData.Element = pElement;
                                pData.Line = new ObmeMex(pTopPoint, pBottomPoint);
                                pData.Type = OperatorType.StructuralFraming;
                                pData.LocationLine = new ObmeMex(pBeamStart, pBeamEnd);
                                pData.VercialPipe = true;
                                pData.PointPro = pTopPoint;
                                pData.PointProNew = pBottomPoint;
                                pResult.Add(pData);
                            }
                        }
                    }
                }
                else if (pByFaces)
                {
                    // Face-based mode applies to any other element with a curve location. Pipes,
                    // ducts and cable trays use the edges of the face whose normal matches the
                    // view direction. Other classes get no edges, keep the CableTray default type
                    // and produce no data.
                    Curve pLocation = (pElement.Location as LocationCurve).Curve;
                    ObmeMex pLocationLine = new ObmeMex(pLocation.GetEndPoint(0), pLocation.GetEndPoint(1));
                    List<Curve> pCurves = new List<Curve>();
                    OperatorType pType = OperatorType.CableTray;
                    if (pElement is CableTray)
                    {
                        pCurves = GetFaceCurves(pElement, pDoc.ActiveView.ViewDirection);
                        pType = OperatorType.CableTray;
                    }
                    else if (pElement is Duct)
                    {
                        pCurves = GetFaceCurves(pElement, pDoc.ActiveView.ViewDirection);
                        pType = OperatorType.Duct;
                    }
                    else if (pElement is Pipe)
                    {
                        pCurves = GetFaceCurves(pElement, pDoc.ActiveView.ViewDirection);
                        pType = OperatorType.Pipe;
                    }
                    bool pIsRound = false;
                    XYZ pCenter = XYZ.Zero;
                    double pRadius = 0;
                    // An arc as the first edge marks a round section, and its centre and radius
                    // are kept.
                    if (pCurves.Count > 0 && pCurves[0] is Arc)
                    {
                        pIsRound = true;
                        Arc pArc = pCurves[0] as Arc;
                        pCenter = pArc.Center;
                        pRadius = pArc.Radius;
                    }
                    // The dimension line is the pick line unless IsParallel, with tolerance 0.1,
                    // finds it aligned with its horizontal or vertical component; in that case
                    // that component is used instead.
                    ObmeMex pDimLine = pPickLine;
                    if (pHorizontalLine.Line != null && pPickLine.IsParallel(pHorizontalLine.Line, 0.1))
                    {
                        pDimLine = pHorizontalLine;
                    }
                    else if (pVerticalLine.Line != null && pPickLine.IsParallel(pVerticalLine.Line, 0.1))
                    {
                        pDimLine = pVerticalLine;
                    }
                    if (pIsRound)
                    {
                        pCenter = ProjectOntoPlane(pCenter, pPlane);
                        // With rdoTwoPoint checked, a round section is kept only when the pick
                        // line passes within one radius of the projected centre; for example a
                        // radius of 0.25 ft and a distance of 0.3 ft reject it. Both stored points
                        // are the centre.
                        if (!pForm.rdoTwoPoint.Checked || !Transfer.Utils.Geometry.LessThan(pRadius, pPickLine.GetDistance(pCenter)))
                        {
                            SectionDimData pData = new SectionDimData();
                            pData.Element = pElement;
                            pData.Type = pType;
                            pData.Line = pDimLine;
                            pData.LocationLine = pLocationLine;
                            pData.VercialPipe = true;
                            pData.PointPro = pCenter;
                            pData.PointProNew = pCenter;
                            pResult.Add(pData);
                        }
                    }
                    else
                    {
                        // With rdoTwoPoint checked, a rectangular section is kept when at least
                        // one of its projected edges crosses the pick line.
                        bool pIsCrossed = false;
                        foreach (Curve pEdge in pCurves)
                        {
                            ObmeMex pEdgeLine = new ObmeMex(ProjectOntoPlane(pEdge.GetEndPoint(0), pPlane), ProjectOntoPlane(pEdge.GetEndPoint(1), pPlane));
                            if (pPickLine.IntersectionPoint(pEdgeLine.Line) != null)
                            {
                                pIsCrossed = true;
                                break;
                            }
                        }
                        if (!pForm.rdoTwoPoint.Checked || pIsCrossed)
                        {
                            List<XYZ> pPoints = new List<XYZ>();
                            // Edge start points are projected onto the pick line and sorted by
                            // PointSort; the first and last become PointPro and PointProNew, the
                            // section's extent along the pick.
                            foreach (Curve pEdge in pCurves)
                            {
                                pPoints.Add(pPickLine.GetProject(pEdge.GetEndPoint(0)));
                            }
                            pPoints.Sort(new PointSort());
                            if (pPoints.Count > 0)
                            {
                                SectionDimData pData = new SectionDimData();
                                pData.Element = pElement;
                                pData.Line = pDimLine;
                                pData.Type = pType;
                                pData.LocationLine = pLocationLine;
                                pData.VercialPipe = true;
                                pData.PointPro = pPoints[0];
                                pData.PointProNew = pPoints[pPoints.Count - 1];
                                pResult.Add(pData);
                            }
                        }
                    }
                }
                else
                {
                    // In location-line mode the element's location line is projected onto the
                    // plane. Its crossing with the pick line becomes the dimension point, or the
                    // midpoint of the projected line when there is no crossing.
                    ObmeMex pElementLine = GetProjectedLocationLine(pElement, pPlane);
                    XYZ pCrossPoint = pPickLine.IntersectionPoint(pElementLine.Line);
                    if (!pForm.rdoTwoPoint.Checked || pCrossPoint != null)
                    {
                        if (pCrossPoint == null)
                        {
                            XYZ pLineStart = pElementLine.Line.GetEndPoint(0);
                            XYZ pLineEnd = pElementLine.Line.GetEndPoint(1);
                            pCrossPoint = (pLineStart + pLineEnd) / 2;
                        }
                        // The width comes from GetElementWidth, and the two side points lie half
                        // of it either side of the crossing, perpendicular to the run in the view
                        // plane; a width of 1 ft puts them 0.5 ft each way.
                        double pWidth = GetElementWidth(pElement, pDoc, pPlane);
                        XYZ pCrossDir = pElementLine.Line.Direction.CrossProduct(pDoc.ActiveView.ViewDirection).Normalize();
                        XYZ pLeftPoint = pCrossPoint + pCrossDir * pWidth / 2;
                        XYZ pRightPoint = pCrossPoint - pCrossDir * pWidth / 2;
                        ObmeMex pDimLine = new ObmeMex(pLeftPoint, pRightPoint);
                        // Runs parallel to the view's right direction (tolerance 0.0001) share
                        // pUpDimLine, and all other runs share pRightDimLine. The first run of
                        // each kind sets the shared line from its own points.
                        if (pElementLine.IsParallel(Line.CreateBound(pCrossPoint, pCrossPoint + pDoc.ActiveView.RightDirection), 0.0001))
                        {
                            if (pUpDimLine == null)
                            {
                                pUpDimLine = pDimLine;
                            }
                            else
                            {
                                pDimLine = pUpDimLine;
                            }
                        }
                        else if (pRightDimLine == null)
                        {
                            pRightDimLine = pDimLine;
                        }
                        else
                        {
                            pDimLine = pRightDimLine;
                        }
                        // Type defaults to CableTray; only Duct and Pipe override it.
                        OperatorType pType = OperatorType.CableTray;
                        if (pElement is CableTray)
                        {
                            pType = OperatorType.CableTray;
                        }
                        else if (pElement is Duct)
                        {
                            pType = OperatorType.Duct;
                        }
                        else if (pElement is Pipe)
                        {
                            pType = OperatorType.Pipe;
                        }
                        // Pipes are dimensioned at their centre crossing, while ducts and cable
                        // trays record their two side points.
                        if (pElement is Pipe)
                        {
                            SectionDimData pData = new SectionDimData();
                            pData.Element = pElement;
                            pData.VercialPipe = false;
                            pData.Line = pDimLine;
                            pData.LocationLine = pElementLine;
                            pData.PointPro = pCrossPoint;
                            pData.PointProNew = pCrossPoint;
                            pData.Type = pType;
                            pResult.Add(pData);
                        }
                        else
                        {
                            SectionDimData pData = new SectionDimData();
                            pData.Element = pElement;
                            pData.VercialPipe = false;
                            pData.Line = pDimLine;
                            pData.LocationLine = pElementLine;
                            pData.PointPro = pLeftPoint;
                            pData.PointProNew = pRightPoint;
                            pData.Type = pType;
                            pResult.Add(pData);
                        }
                    }
                }
            }
            return pResult;
        }

        /// <summary>
        /// 通过镜像求点在平面上的投影
        /// </summary>
        public static XYZ ProjectByReflection(XYZ pPoint, Plane pPlane)
        {
            // Mirrors the point through the plane and averages the two points, which gives the
            // foot of the perpendicular. For example plane Z = 0 and point (1, 2, 4) give the
            // mirror (1, 2, -4) and the result (1, 2, 0).
            XYZ pMirrorPoint = Transform.CreateReflection(pPlane).OfPoint(pPoint);
            pMirrorPoint = (pPoint + pMirrorPoint) * 0.5;
            return pMirrorPoint;
        }

        /// <summary>
        /// 获取构件定位线在平面上的投影线
        /// </summary>
        private static ObmeMex GetProjectedLocationLine(Element pElement, Plane pPlane)
        {
            ObmeMex pObmeMex = null;
            // Any exception while reading the location curve (an element without a LocationCurve
            // throws here) or while building the ObmeMex is swallowed, and null is returned, so
            // callers have to handle null.
            try
            {
                Curve pCurve = (pElement.Location as LocationCurve).Curve;
                XYZ pStart = ProjectOntoPlane(pCurve.GetEndPoint(0), pPlane);
                XYZ pEnd = ProjectOntoPlane(pCurve.GetEndPoint(1), pPlane);
                pObmeMex = new ObmeMex(pStart, pEnd);
            }
            catch
            {
            }
            return pObmeMex;
        }

        /// <summary>
        /// 收集当前视图中与剖切线相交的管道、风管、桥架、轴网和墙体
        /// </summary>
        public static IList<MarkState> CollectElementsAlongLine(Document pDoc, XYZ pStartPoint, XYZ pEndPoint, Plane pPlane, FormQuickLocate pForm)
        {
            ElementClassFilter pPipeFilter = new ElementClassFilter(typeof(Pipe));
            ElementClassFilter pDuctFilter = new ElementClassFilter(typeof(Duct));
            ElementClassFilter pCableTrayFilter = new ElementClassFilter(typeof(CableTray));
            ElementClassFilter pGridFilter = new ElementClassFilter(typeof(Grid));
            ElementClassFilter pWallFilter = new ElementClassFilter(typeof(Wall));
            LogicalOrFilter pOrFilter = new LogicalOrFilter(new List<ElementFilter> { pPipeFilter, pDuctFilter, pCableTrayFilter, pGridFilter, pWallFilter });
            // Only pipes, ducts, cable trays, grids and walls that the collector returns for the
            // active view are considered.
            List<Element> pElements = new FilteredElementCollector(pDoc, pDoc.ActiveView.Id).WherePasses(pOrFilter).ToElements().ToList();
            List<ElemAndDoc> pElemAndDocs = new List<ElemAndDoc>();
            foreach (Element pElement in pElements)
            {
                // Each element is wrapped with the host document and a null LinkDoc, so the
                // link-transform step below does not apply to elements gathered here.
                ElemAndDoc pElemAndDoc = new ElemAndDoc();
                pElemAndDoc.elem = pElement;
                pElemAndDoc.Doc = pDoc;
                pElemAndDoc.LinkDoc = null;
                pElemAndDocs.Add(pElemAndDoc);
            }
            bool pIsLinked = false;
            OperatorType pType = OperatorType.Undefined;
            IList<MarkState> pMarkStates = new List<MarkState>();
            foreach (ElemAndDoc pElemAndDoc in pElemAndDocs)
            {
                Curve pCurve = null;
                Element pElement = pElemAndDoc.elem;
                // IsLinked of the element's own document is stored on each MarkState through
                // SetIsReversed; CreateMark and CreateMarks copy that value into
                // BaseMark.IsLinkedElement.
                pIsLinked = pElement.Document.IsLinked;
                if (pElement is Pipe)
                {
                    // Elements hidden in the active view are skipped, for each of the five
                    // classes.
                    if (pElement.IsHidden(pDoc.ActiveView))
                    {
                        continue;
                    }
                    pType = OperatorType.Pipe;
                    pCurve = (pElement.Location as LocationCurve).Curve;
                }
                else if (pElement is Duct)
                {
                    if (pElement.IsHidden(pDoc.ActiveView))
                    {
                        continue;
                    }
                    pType = OperatorType.Duct;
                    pCurve = (pElement.Location as LocationCurve).Curve;
                }
                else if (pElement is CableTray)
                {
                    if (pElement.IsHidden(pDoc.ActiveView))
                    {
                        continue;
                    }
                    pType = OperatorType.CableTray;
                    pCurve = (pElement.Location as LocationCurve).Curve;
                }
                else if (pElement is Grid)
                {
                    if (pElement.IsHidden(pDoc.ActiveView))
                    {
                        continue;
                    }
                    pType = OperatorType.Grid;
                    pCurve = (pElement as Grid).Curve;
                }
                else if (pElement is Wall)
                {
                    if (pElement.IsHidden(pDoc.ActiveView))
                    {
                        continue;
                    }
                    pType = OperatorType.Wall;
                    pCurve = (pElement.Location as LocationCurve).Curve;
                }
                if (pIsLinked && pElemAndDoc.LinkDoc != null)
                {
                    Transform pTransform = pElemAndDoc.LinkDoc.Transform;
                    pCurve = pCurve.CreateTransformed(pTransform);
                }
                // The pick line is rebuilt from the same inputs for each element, so every element
                // is tested against the pick projected onto pPlane.
                ObmeMex pPickLine = new ObmeMex(ProjectOntoPlane(pStartPoint, pPlane), ProjectOntoPlane(pEndPoint, pPlane));
                // Vertical runs, whose curve is parallel to Z, are handed to AddElementSection,
                // which measures their cross section; everything else is treated as a line in the
                // section plane.
                if (RevitElementExtension.IsParallelTo(pCurve.GetEndPoint(1) - pCurve.GetEndPoint(0), XYZ.BasisZ))
                {
                    AddElementSection(ref pMarkStates, pElemAndDoc, pIsLinked, pPickLine, pType, pDoc, pForm);
                }
                else
                {
                    XYZ pStart = ProjectOntoPlane(pCurve.GetEndPoint(0), pPlane);
                    XYZ pEnd = ProjectOntoPlane(pCurve.GetEndPoint(1), pPlane);
                    // Projected lengths under 1 mm (feet times 304.8) are skipped, which also
                    // drops runs seen end-on after projection.
                    if (pStart.DistanceTo(pEnd) * 304.8 >= 1)
                    {
                        ObmeMex pObmeMex = new ObmeMex(pStart, pEnd);
                        // Unlike the vertical path, these states are kept only when the pick line
                        // crosses them, whatever the rdoTwoPoint setting.
                        if (pObmeMex.Line != null && pPickLine.IntersectionPoint(pObmeMex.Line) != null)
                        {
                            MarkState pMarkState = new MarkState();
                            // IsPlaced false marks a state measured from its line rather than from
                            // stored points; CreateMarks and GetFirstDim branch on this flag.
                            pMarkState.SetIsPlaced(false);
                            pMarkState.SetElement(pElement);
                            pMarkState.SetLine(pObmeMex);
                            pMarkState.SetOperatorType(pType);
                            pMarkState.SetIsReversed(pIsLinked);
                            pMarkStates.Add(pMarkState);
                        }
                    }
                }
            }
            return pMarkStates;
        }

        /// <summary>
        /// 添加竖向构件的剖面标记
        /// </summary>
        public static bool AddElementSection(ref IList<MarkState> pMarkStates, ElemAndDoc pElemAndDoc, bool pIsLinked, ObmeMex pPickLine, OperatorType pType, Document pDoc, FormQuickLocate pForm)
        {
            // Only pipes, ducts and cable trays have their upward-facing face read; grids and
            // walls get no edges.
            Element pElement = pElemAndDoc.elem;
            List<Curve> pCurves = new List<Curve>();
            if (pElement is CableTray)
            {
                pCurves = GetFaceCurves(pElement, XYZ.BasisZ);
            }
            else if (pElement is Duct)
            {
                pCurves = GetFaceCurves(pElement, XYZ.BasisZ);
            }
            else if (pElement is Pipe)
            {
                pCurves = GetFaceCurves(pElement, XYZ.BasisZ);
            }
            Curve pCurve;
            if (pElement is Grid)
            {
                pCurve = (pElement as Grid).Curve;
            }
            else
            {
                pCurve = (pElement.Location as LocationCurve).Curve;
            }
            // IsPlaced is later set from this flag, which records whether the element's curve is
            // vertical.
            bool pIsVertical = RevitElementExtension.IsParallelTo(pCurve.GetEndPoint(1) - pCurve.GetEndPoint(0), XYZ.BasisZ);
            List<Curve> pEdges = new List<Curve>();
            // For a linked element, each edge is moved by the link transform when LinkDoc is set;
            // without a LinkDoc, a linked element ends up with no edges.
            if (pIsLinked)
            {
                foreach (Curve pEdge in pCurves)
                {
                    if (pElemAndDoc.LinkDoc != null)
                    {
                        Transform pTransform = pElemAndDoc.LinkDoc.Transform;
                        pEdges.Add(pEdge.CreateTransformed(pTransform));
                    }
                }
            }
            else
            {
                pEdges.AddRange(pCurves);
            }
            bool pIsRound = false;
            XYZ pCenter = XYZ.Zero;
            double pRadius = 0;
            double pElevation = 0;
            if (pEdges.Count > 0)
            {
                // The first edge's start height is taken as the face elevation, and an arc there
                // marks a round section; with no edges the elevation stays 0.
                pElevation = pEdges[0].GetEndPoint(0).Z;
                if (pEdges[0] is Arc)
                {
                    pIsRound = true;
                    Arc pArc = pEdges[0] as Arc;
                    pCenter = pArc.Center;
                    pRadius = pArc.Radius;
                }
            }
            // The pick line is moved to the face elevation, so intersection tests happen in the
            // face's own plane, while the original pick height is kept for the point produced in
            // the round case.
            double pPickElevation = pPickLine.StartPoint.Z;
            pPickLine = new ObmeMex(new XYZ(pPickLine.StartPoint.X, pPickLine.StartPoint.Y, pElevation), new XYZ(pPickLine.EndPoint.X, pPickLine.EndPoint.Y, pElevation));
            if (pIsRound)
            {
                XYZ pProject = pPickLine.GetProject(pCenter);
                // With rdoTwoPoint checked, a round section is rejected (false) when its centre is
                // farther from the pick line than its radius. Otherwise one point is stored: the
                // centre's projection onto the pick line, at the pick height.
                if (pForm.rdoTwoPoint.Checked && Transfer.Utils.Geometry.LessThan(pRadius, pPickLine.GetDistance(pCenter)))
                {
                    return false;
                }
                List<XYZ> pPoints = new List<XYZ>();
                pPoints.Add(new XYZ(pProject.X, pProject.Y, pPickElevation));
                MarkState pMarkState = new MarkState();
                pMarkState.SetIsPlaced(pIsVertical);
                pMarkState.SetElement(pElement);
                pMarkState.SetOperatorType(pType);
                pMarkState.SetPoints(pPoints);
                pMarkState.SetIsReversed(pIsLinked);
                pMarkStates.Add(pMarkState);
            }
            else
            {
                // With rdoTwoPoint checked, a polygonal section needs an edge that crosses the
                // pick line. The start points of the edges are projected onto the pick line and
                // sorted by PointSort, and the first and last are stored. With no edges and the
                // option unchecked, the state is still added, with an empty point list.
                bool pIsCrossed = false;
                foreach (Curve pEdge in pEdges)
                {
                    if (pPickLine.IntersectionPoint(pEdge) != null)
                    {
                        pIsCrossed = true;
                        break;
                    }
                }
                if (pForm.rdoTwoPoint.Checked && !pIsCrossed)
                {
                    return false;
                }
                List<XYZ> pProjects = new List<XYZ>();
                foreach (Curve pEdge in pEdges)
                {
                    pProjects.Add(pPickLine.GetProject(pEdge.GetEndPoint(0)));
                }
                pProjects.Sort(new PointSort());
                List<XYZ> pPoints = new List<XYZ>();
                if (pProjects.Count > 0)
                {
                    pPoints.Add(pProjects[0]);
                    pPoints.Add(pProjects[pProjects.Count - 1]);
                }
                MarkState pMarkState = new MarkState();
                pMarkState.SetIsPlaced(pIsVertical);
                pMarkState.SetElement(pElement);
                pMarkState.SetOperatorType(pType);
                pMarkState.SetPoints(pPoints);
                pMarkState.SetIsReversed(pIsLinked);
                pMarkStates.Add(pMarkState);
            }
            // Returns true whenever a state was added, and false only for the two rdoTwoPoint
            // rejections.
            return true;
        }

        /// <summary>
        /// 获取构件中法向与给定方向一致的平面的边线
        /// </summary>
        private static List<Curve> GetFaceCurves(Element pElement, XYZ pNormal)
        {
            List<Curve> pCurves = new List<Curve>();
            PlanarFace pFace = null;
            // Every solid is scanned. Within a solid, the first planar face whose unit normal is
            // within 0.1 of pNormal is taken and the rest of that solid skipped, and a matching
            // face in a later solid replaces it. No match gives an empty list.
            foreach (Solid pSolid in GetSolids(pElement))
            {
                foreach (PlanarFace pPlanarFace in GetPlanarFaces(pSolid))
                {
                    if (pPlanarFace.FaceNormal.Normalize().IsAlmostEqualTo(pNormal.Normalize(), 0.1))
                    {
                        pFace = pPlanarFace;
                        break;
                    }
                }
            }
            if (pFace == null)
            {
                return pCurves;
            }
            // All loops of the chosen face are flattened, so a face with holes contributes its
            // inner edges as well.
            pCurves.AddRange(FlattenCurveLoops(pFace.GetEdgesAsCurveLoops().ToList()));
            return pCurves;
        }

        /// <summary>
        /// 把曲线环展开成曲线列表
        /// </summary>
        public static List<Curve> FlattenCurveLoops(List<CurveLoop> pCurveLoops)
        {
            // Loops and curves keep their order, and an empty input gives an empty list.
            List<Curve> pCurves = new List<Curve>();
            foreach (CurveLoop pCurveLoop in pCurveLoops)
            {
                pCurves.AddRange(pCurveLoop.Cast<Curve>().ToList());
            }
            return pCurves;
        }

        /// <summary>
        /// 获取面的所有边线
        /// </summary>
        public static List<Curve> GetFaceEdges(Face pFace)
        {
            // Same flattening as FlattenCurveLoops, starting from a Face; curves come back in loop
            // order.
            List<Curve> pCurves = new List<Curve>();
            foreach (CurveLoop pCurveLoop in pFace.GetEdgesAsCurveLoops())
            {
                foreach (Curve pCurve in pCurveLoop)
                {
                    pCurves.Add(pCurve);
                }
            }
            return pCurves;
        }

        /// <summary>
        /// 获取构件的所有实体
        /// </summary>
        public static List<Solid> GetSolids(Element pElement)
        {
            List<Solid> pSolids = new List<Solid>();
            // A default Options object is used, with no view set.
            Options pOptions = new Options();
            CollectSolids(pElement.get_Geometry(pOptions), ref pSolids, null);
            return pSolids;
        }

        /// <summary>
        /// 递归收集几何中的实体
        /// </summary>
        public static void CollectSolids(GeometryElement pGeometry, ref List<Solid> pSolids, Transform pTransform = null)
        {
            foreach (GeometryObject pObject in pGeometry)
            {
                // Solids at the top level are kept as they are, and solids inside instances are
                // transformed into model space; curves, meshes and other objects are skipped.
                if (pObject is Solid)
                {
                    Solid pSolid = pObject as Solid;
                    if (pTransform != null)
                    {
                        pSolid = SolidUtils.CreateTransformed(pSolid, pTransform);
                    }
                    pSolids.Add(pSolid);
                }
                else if (pObject is GeometryInstance)
                {
                    GeometryInstance pInstance = pObject as GeometryInstance;
                    // For nested instances the outer transform is applied after the inner one
                    // (outer times inner), so symbol geometry two levels down still lands in model
                    // coordinates.
                    Transform pInstanceTransform = pInstance.Transform;
                    if (pTransform != null)
                    {
                        pInstanceTransform = pTransform.Multiply(pInstanceTransform);
                    }
                    CollectSolids(pInstance.SymbolGeometry, ref pSolids, pInstanceTransform);
                }
            }
        }

        /// <summary>
        /// 获取实体的所有平面
        /// </summary>
        public static List<PlanarFace> GetPlanarFaces(Solid pSolid)
        {
            List<PlanarFace> pFaces = new List<PlanarFace>();
            foreach (Face pFace in pSolid.Faces)
            {
                // Curved faces are skipped; callers detect round sections from arc edges on a
                // planar face.
                if (pFace is PlanarFace)
                {
                    pFaces.Add(pFace as PlanarFace);
                }
            }
            return pFaces;
        }

        /// <summary>
        /// 求点在平面上的投影点
        /// </summary>
        public static XYZ ProjectOntoPlane(XYZ pPoint, Plane pPlane)
        {
            // A null plane gives a null point.
            if (pPlane == null)
            {
                return null;
            }
            XYZ pOrigin = pPlane.Origin;
            XYZ pNormal = pPlane.Normal;
            // This is the expanded form of p - ((p - o) · n / |n|²) n, so the normal need not be
            // unit length. Example: origin (0, 0, 0), normal (0, 0, 2) and point (3, 4, 5) give
            // |n|² = 4 and the result (3, 4, 0). A zero normal divides by zero and yields NaN
            // coordinates.
            double pLengthSquared = pNormal.X * pNormal.X + pNormal.Y * pNormal.Y + pNormal.Z * pNormal.Z;
            double pX = (pNormal.X * pNormal.Y * pOrigin.Y + pNormal.Y * pNormal.Y * pPoint.X - pNormal.X * pNormal.Y * pPoint.Y + pNormal.X * pNormal.Z * pOrigin.Z + pNormal.Z * pNormal.Z * pPoint.X - pNormal.X * pNormal.Z * pPoint.Z + pNormal.X * pNormal.X * pOrigin.X) / pLengthSquared;
            double pY = (pNormal.Y * pNormal.Z * pOrigin.Z + pNormal.Z * pNormal.Z * pPoint.Y - pNormal.Y * pNormal.Z * pPoint.Z + pNormal.Y * pNormal.X * pOrigin.X + pNormal.X * pNormal.X * pPoint.Y - pNormal.X * pNormal.Y * pPoint.X + pNormal.Y * pNormal.Y * pOrigin.Y) / pLengthSquared;
            double pZ = (pNormal.X * pOrigin.X * pNormal.Z + pNormal.X * pNormal.X * pPoint.Z - pNormal.X * pPoint.X * pNormal.Z + pNormal.Y * pOrigin.Y * pNormal.Z + pNormal.Y * pNormal.Y * pPoint.Z - pNormal.Y * pPoint.Y * pNormal.Z + pNormal.Z * pNormal.Z * pOrigin.Z) / pLengthSquared;
            return new XYZ(pX, pY, pZ);
        }

        /// <summary>
        /// 按标注线方向对剖面数据分组
        /// </summary>
        public static List<List<SectionDimData>> GroupParallelSections(List<SectionDimData> pSectionDimDatas)
        {
            List<List<SectionDimData>> pSectionDimDatasList = new List<List<SectionDimData>>();
            List<SectionDimData> pAddedDatas = new List<SectionDimData>();
            // Each entry not yet grouped starts a group and pulls in later entries whose dimension
            // line is parallel to its own within 0.0001. Entries with VercialPipe set can start a
            // group but are never pulled into one. Walls and grids that share pRightDimLine
            // therefore end up in one group.
            for (int i = 0; i < pSectionDimDatas.Count; i++)
            {
                if (pAddedDatas.Contains(pSectionDimDatas[i]) == false)
                {
                    List<SectionDimData> pSortTmpDatas = new List<SectionDimData>();
                    pSortTmpDatas.Add(pSectionDimDatas[i]);
                    pAddedDatas.Add(pSectionDimDatas[i]);
                    for (int u = i + 1; u < pSectionDimDatas.Count; u++)
                    {
                        if (!pSectionDimDatas[u].VercialPipe && pSectionDimDatas[i].Line.IsParallel(pSectionDimDatas[u].Line.Line, 0.0001))
                        {
                            pSortTmpDatas.Add(pSectionDimDatas[u]);
                            pAddedDatas.Add(pSectionDimDatas[u]);
                        }
                    }
                    pSectionDimDatasList.Add(pSortTmpDatas);
                }
            }
            return pSectionDimDatasList;
        }

        /// <summary>
        /// 给图表的方法进行排序
        /// </summary>
        public static IList<IList<MarkState>> GroupParallelMarks(IList<MarkState> pMarkStates)
        {
            IList<IList<MarkState>> pMarkStatesList = new List<IList<MarkState>>();
            IList<MarkState> pAddedMarkStates = new List<MarkState>();
            // The first placed state collects every later placed state regardless of geometry. A
            // line-based state collects later line-based states parallel to it within 0.2 degrees,
            // expressed in radians (about 0.0035).
            for (int i = 0; i < pMarkStates.Count; i++)
            {
                if (pAddedMarkStates.Contains(pMarkStates[i]) == false)
                {
                    IList<MarkState> pSortTmpPoints = new List<MarkState>();
                    pSortTmpPoints.Add(pMarkStates[i]);
                    pAddedMarkStates.Add(pMarkStates[i]);
                    for (int u = i + 1; u < pMarkStates.Count; u++)
                    {
                        if (pMarkStates[i].GetIsPlaced())
                        {
                            if (pMarkStates[u].GetIsPlaced())
                            {
                                pSortTmpPoints.Add(pMarkStates[u]);
                                pAddedMarkStates.Add(pMarkStates[u]);
                            }
                        }
                        else
                        {
                            if (pMarkStates[u].GetIsPlaced() == false)
                            {
                                if (pMarkStates[i].GetLine().IsParallel(pMarkStates[u].GetLine().Line, 0.2 * Math.PI / 180.0))
                                {
                                    pSortTmpPoints.Add(pMarkStates[u]);
                                    pAddedMarkStates.Add(pMarkStates[u]);
                                }
                            }
                        }
                    }

                    pMarkStatesList.Add(pSortTmpPoints);
                }
            }
            return pMarkStatesList;
        }

        /// <summary>
        /// 根据与视点的距离对标记进行排序
        /// </summary>
        public static void SortByDistance(IList<MarkState> pMarkStates, XYZ pViewDir)
        {
            double pValue = 0;
            MarkState pMarkState = null;
            // In-place exchange sort, ascending by ProjectedDistanceMm. Both distances are
            // recomputed at each comparison, and equal distances are not swapped. Example:
            // distances 300, 100, 200 become 100, 200, 300.
            for (int i = 0; i < pMarkStates.Count - 1; i++)
            {
                for (int u = i + 1; u < pMarkStates.Count; u++)
                {
                    double pValue1 = ProjectedDistanceMm(pMarkStates[i].GetLine(), pViewDir);
                    pValue = ProjectedDistanceMm(pMarkStates[u].GetLine(), pViewDir);
                    if (pValue1 > pValue)
                    {
                        pMarkState = pMarkStates[i];
                        pMarkStates[i] = pMarkStates[u];
                        pMarkStates[u] = pMarkState;
                    }
                }
            }
        }

        // 计算点的距离
        public static double ProjectedDistanceMm(ObmeMex pObmeMex, XYZ pViewDir)
        {
            // Distance from pViewDir, taken as a point, to the point GetProject returns for it,
            // converted from feet to millimetres by 304.8; 2 ft gives 609.6 mm.
            return pObmeMex.GetProject(pViewDir).DistanceTo(pViewDir) * 304.8;
        }

        /// <summary>
        /// 获取第一标记端点
        /// </summary>
        public static double GetFirstDim(MarkState pMarkState, XYZ pViewDir)
        {
            // The result is the distance in millimetres from pViewDir, taken as a point, to the
            // near edge of the state's section.
            XYZ pXYZ = null;
            double pAreaWidth = 0;
            XYZ pBasePoint = XYZ.Zero;
            if (!pMarkState.GetIsPlaced())
            {
                // 获取单个方向的坐标点
                ObmeMex pObmeMex = pMarkState.GetLine();
                pObmeMex.MakeUnBound();
                pBasePoint = pObmeMex.GetProject(pViewDir);
            }
            else if (pMarkState.GetIsPlaced() && pMarkState.GetPoints().Count > 1)
            {
                // A placed state uses the midpoint of its first two stored points; a placed state
                // with fewer than two points keeps XYZ.Zero as its base.
                pBasePoint = (pMarkState.GetPoints()[0] + pMarkState.GetPoints()[1]) / 2;
            }
            // As in CreateMarks, the near edge lies half the width from the base toward pViewDir.
            // Example: a base 10 ft away and a duct width of 1 ft put the edge 9.5 ft away, giving
            // 9.5 × 304.8 = 2895.6 mm.
            XYZ pDirXYZ = pBasePoint.Subtract(pViewDir).Normalize();
            switch (pMarkState.GetOperatorType())
            {
                case OperatorType.Wall:
                    pAreaWidth = (pMarkState.GetElement() as Wall).Width;
                    pXYZ = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                    break;
                case OperatorType.Grid:
                    pXYZ = pBasePoint;
                    break;
                case OperatorType.Pipe:
                    // Pipe size comes from HYPiping's GetWeightOrDiameter, whereas CreateMark and
                    // CreateMarks give pipes no width.
                    pAreaWidth = new HYPiping<Pipe>(pMarkState.GetElement() as Pipe).GetWeightOrDiameter();
                    pXYZ = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                    break;
                case OperatorType.Duct:
                    pAreaWidth = BradaDor.getDuctWidth(pMarkState.GetElement() as Duct);
                    pXYZ = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                    break;
                case OperatorType.CableTray:
                    pAreaWidth = (pMarkState.GetElement() as CableTray).Width;
                    pXYZ = pBasePoint.Add(pAreaWidth / 2 * -pDirXYZ);
                    break;
                default:
                    break;
            }

            return pViewDir.DistanceTo(pXYZ) * 304.8;
        }

        /// <summary>
        /// 获取两向量的角度
        /// </summary>
        private static double GetAngle(Line pLine1, Line pLine2)
        {
            try
            {
                // The angle about Z from pLine1 to pLine2 is converted from radians to degrees.
                double pAngle = pLine1.Direction.AngleOnPlaneTo(pLine2.Direction, XYZ.BasisZ) * 180 / Math.PI;
                // Values within 0.001 of 360 or of 180 are folded to their small difference, so
                // opposite directions count as aligned. After that, anything strictly between 0
                // and 5 or between 355 and 360 becomes 0. Example: 180.0004 becomes 0.0004 and
                // then 0, while 178 stays 178.
                if (Math.Abs(360 - pAngle) < 0.001)
                {
                    pAngle = Math.Abs(pAngle - 360);
                }
                if (Math.Abs(180 - pAngle) < 0.001)
                {
                    pAngle = Math.Abs(pAngle - 180);
                }
                if (pAngle > 0 && pAngle < 5 || (pAngle < 360 && pAngle > 355))
                {
                    pAngle = 0;
                }

                return pAngle;
            }
            catch (Exception)
            {
                // Any exception, such as one raised by a null line, gives 0.
                return 0;
            }
        }

        /// <summary>
        /// 在element 上设置信息
        /// </summary>
        public static void SaveLabelMap(Element pElement, IDictionary<string, string> pDictionary, bool pInsert = true)
        {
            // The schema is looked up by a GUID held in a resource string. On first use it is
            // built with public read and write access, a vendor id and a single string-to-string
            // map field, all named from resources.
            Schema pSchema = Schema.Lookup(new System.Guid(ResourceStrings.StringLookup.GetString(11216)));
            if (pSchema == null)
            {
                SchemaBuilder pSchemaBuilder = new SchemaBuilder(new System.Guid(ResourceStrings.StringLookup.GetString(11216)));
                pSchemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                pSchemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                pSchemaBuilder.SetVendorId(ResourceStrings.StringLookup.GetString(11292));
                pSchemaBuilder.AddMapField(ResourceStrings.StringLookup.GetString(11304), typeof(string), typeof(string));
                pSchemaBuilder.SetSchemaName(ResourceStrings.StringLookup.GetString(11328));
                pSchema = pSchemaBuilder.Finish();
            }
            // An element without a valid entity of this schema gets a new, empty Entity.
            Entity pEntity = pElement.GetEntity(pSchema);
            if (pEntity == null || pEntity.Schema == null)
            {
                pEntity = new Entity(pSchema);
            }
            Field pField = pSchema.GetField(ResourceStrings.StringLookup.GetString(11304));
            if (pField != null && pEntity != null)
            {
                // With pInsert set and a non-empty stored map, the stored map's first value and
                // pDictionary's first value are joined with a resource separator. The joined text
                // is written back into pDictionary under its own first key, so the caller's
                // dictionary is changed, and pDictionary needs at least one key on this path.
                if (pInsert)
                {
                    IDictionary<string, string> value = pEntity.Get<IDictionary<string, string>>(pField);
                    if (value != null && value.Count > 0)
                    {
                        //获取字典第一个元素
                        string declareKey = value.Keys.FirstOrDefault();
                        string declareValue = value[declareKey];

                        //获取新的元素
                        string strKey = pDictionary.Keys.FirstOrDefault();
                        string strValue = pDictionary[strKey];

                        String newValue = String.Join(ResourceStrings.StringLookup.GetString(1116), declareValue, strValue);

                        //将旧值替代掉
                        pDictionary[strKey] = newValue;
                    }
                }
            }
            // The whole stored map is then replaced by pDictionary, so stored keys that
            // pDictionary lacks are lost. Like any change to an element, this needs an open
            // Transaction.
            pEntity.Set<IDictionary<string, string>>(pField, pDictionary);
            pElement.SetEntity(pEntity);
        }

        /// <summary>
        /// 获取点坐标字符串
        /// </summary>
        public static string FormatPoint(XYZ pXYZCoordinate)
        {
            // A null point gives an empty string; otherwise X, Y and Z, in Revit internal units,
            // are formatted with a pattern read from resources.
            string methodStr = string.Empty;
            if (pXYZCoordinate == null)
            {
                return methodStr;
            }
            return string.Format(ResourceStrings.StringLookup.GetString(11352), pXYZCoordinate.X, pXYZCoordinate.Y, pXYZCoordinate.Z);
        }

        #region 过滤重叠的标记
        /// <summary>
        /// 过滤重叠及被其它构件遮挡的标记
        /// </summary>
        public static void FilterOverlappingElements(IList<MarkState> pMarkStates, XYZ pViewDir, Document pDoc, int pMarkingLayoutMethod)
        {
            if (pMarkStates == null)
            {
                return;
            }

            //所有的网格轴线
            IList<MarkState> pGridMarkStates = pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Grid).ToList();
            //所有管道
            IList<MarkState> pPipeMarkStates = pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Pipe).ToList();
            //墙体
            IList<MarkState> pWallMarkStates = pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Wall).ToList();
            //风管
            IList<MarkState> pDuctMarkStates = pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Duct).ToList();
            //桥架
            IList<MarkState> pCableMarkStates = pMarkStates.Where(a => a.GetOperatorType() == OperatorType.CableTray).ToList();

            // Each type list is a snapshot taken before any removal. pDelMarkStates collects the
            // duplicates of one type at a time and is cleared before each later type.
            IList<MarkState> pDelMarkStates = new List<MarkState>();
            double pAreaWidth = 0;

            // 管道
            if (pPipeMarkStates.Count > 1)
            {
                // Among pipes, only line-based ones are compared. For each pair where the later
                // pipe's line lies on the earlier one's (IsLineOnLine), the later pipe is dropped,
                // so the first of any coincident set survives.
                for (int i = 0; i < pPipeMarkStates.Count; i++)
                {
                    if (!pPipeMarkStates[i].GetIsPlaced())
                    {
                        for (int o = i + 1; o < pPipeMarkStates.Count; o++)
                        {
                            if (!pPipeMarkStates[o].GetIsPlaced() && pPipeMarkStates[i].GetLine().IsLineOnLine(pPipeMarkStates[o].GetLine().Line) && !pDelMarkStates.Contains(pPipeMarkStates[o]))
                            {
                                pDelMarkStates.Add(pPipeMarkStates[o]);
                            }
                        }
                    }
                }
                foreach (var item in pDelMarkStates)
                {
                    // Removal looks up the same object reference in the live list before removing
                    // it.
                    pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a == item));
                }
            }

            // 网格
            if (pGridMarkStates.Count > 1)
            {
                // Grids are compared regardless of the placed flag, and walls below are too.
                pDelMarkStates.Clear();
                for (int i = 0; i < pGridMarkStates.Count; i++)
                {
                    for (int o = i + 1; o < pGridMarkStates.Count; o++)
                    {
                        if (pGridMarkStates[i].GetLine().IsLineOnLine(pGridMarkStates[o].GetLine().Line) && !pDelMarkStates.Contains(pGridMarkStates[o]))
                        {
                            pDelMarkStates.Add(pGridMarkStates[o]);
                        }
                    }
                }
                foreach (var item in pDelMarkStates)
                {
                    pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a == item));
                }
            }

            // 风管
            if (pDuctMarkStates.Count > 1)
            {
                // Ducts, and cable trays further down, follow the pipe rule: only line-based
                // states are compared, and the first of a coincident set is kept.
                pDelMarkStates.Clear();
                for (int i = 0; i < pDuctMarkStates.Count; i++)
                {
                    if (!pDuctMarkStates[i].GetIsPlaced())
                    {
                        for (int o = i + 1; o < pDuctMarkStates.Count; o++)
                        {
                            if (!pDuctMarkStates[o].GetIsPlaced() && pDuctMarkStates[i].GetLine().IsLineOnLine(pDuctMarkStates[o].GetLine().Line) && !pDelMarkStates.Contains(pDuctMarkStates[o]))
                            {
                                pDelMarkStates.Add(pDuctMarkStates[o]);
                            }
                        }
                    }
                }
                foreach (var item in pDelMarkStates)
                {
                    pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a == item));
                }
            }

            // 墙体
            if (pWallMarkStates.Count > 1)
            {
                pDelMarkStates.Clear();
                for (int i = 0; i < pWallMarkStates.Count; i++)
                {
                    for (int o = i + 1; o < pWallMarkStates.Count; o++)
                    {
                        if (pWallMarkStates[i].GetLine().IsLineOnLine(pWallMarkStates[o].GetLine().Line) && !pDelMarkStates.Contains(pWallMarkStates[o]))
                        {
                            pDelMarkStates.Add(pWallMarkStates[o]);
                        }
                    }
                }
                foreach (var item in pDelMarkStates)
                {
                    pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a == item));
                }
            }

            // 桥架
            if (pCableMarkStates.Count > 1)
            {
                pDelMarkStates.Clear();
                for (int i = 0; i < pCableMarkStates.Count; i++)
                {
                    if (!pCableMarkStates[i].GetIsPlaced())
                    {
                        for (int o = i + 1; o < pCableMarkStates.Count; o++)
                        {
                            if (!pCableMarkStates[o].GetIsPlaced() && pCableMarkStates[i].GetLine().IsLineOnLine(pCableMarkStates[o].GetLine().Line) && !pDelMarkStates.Contains(pCableMarkStates[o]))
                            {
                                pDelMarkStates.Add(pCableMarkStates[o]);
                            }
                        }
                    }
                }
                foreach (var item in pDelMarkStates)
                {
                    pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a == item));
                }
            }

            // 过滤墙体范围内的轴网
            if (pMarkingLayoutMethod == 0)
            {
                // Layout 0 also drops grids covered by a wall. A segment across the wall's
                // thickness runs through the midpoint of its stored line, along the direction from
                // pViewDir to the wall's projected point, and is tested against each remaining
                // grid line. Example: thickness 0.8 ft, midpoint (5, 5, 0) and direction (1, 0, 0)
                // give the segment from (4.6, 5, 0) to (5.4, 5, 0).
                foreach (MarkState pMarkState in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Wall).ToList())
                {
                    pAreaWidth = (pMarkState.GetElement() as Wall).Width;
                    ObmeMex pObmeMex = pMarkState.GetLine();
                    XYZ pSourcePoint = (pObmeMex.StartPoint + pObmeMex.EndPoint) / 2;
                    pObmeMex.MakeUnBound();
                    XYZ pMeasBasePoint = pObmeMex.GetProject(pViewDir).Subtract(pViewDir).Normalize();
                    XYZ pSpecialVptStart = pSourcePoint.Add(pAreaWidth / 2 * -pMeasBasePoint);
                    XYZ pSpecialVptEnd = pSourcePoint.Add(pAreaWidth / 2 * pMeasBasePoint);
                    ObmeMex pTS = new ObmeMex(pSpecialVptStart, pSpecialVptEnd);
                    // The inner lists are fresh snapshots of the live list, so removing during the
                    // loop is allowed; removal matches by element rather than by state.
                    foreach (MarkState pMarkState1 in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Grid).ToList())
                    {
                        if (pTS.IntersectionPoint(pMarkState1.GetLine().Line) != null)
                        {
                            // 判断是否相交
                            pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a.GetElement() == pMarkState1.GetElement()));
                        }
                    }
                }
            }

            // 风管
            foreach (MarkState pMarkState in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Duct).ToList())
            {
                // Each line-based duct builds the same cross segment from its width or diameter,
                // then removes grids, line-based pipes and other line-based ducts that the segment
                // crosses. The outer list is a snapshot, so a duct already removed by an earlier
                // duct still removes what its own segment crosses.
                if (!pMarkState.GetIsPlaced())
                {
                    pAreaWidth = BradaDor.GetDuctWidthorDiameter(pMarkState.GetElement() as Duct);
                    ObmeMex pObmeMex = pMarkState.GetLine();
                    XYZ pSourcePoint = (pObmeMex.StartPoint + pObmeMex.EndPoint) / 2;
                    pObmeMex.MakeUnBound();
                    XYZ pMeasBasePoint = pObmeMex.GetProject(pViewDir).Subtract(pViewDir).Normalize();
                    XYZ pSpecialVptStart = pSourcePoint.Add(pAreaWidth / 2 * -pMeasBasePoint);
                    XYZ pSpecialVptEnd = pSourcePoint.Add(pAreaWidth / 2 * pMeasBasePoint);
                    ObmeMex pTS = new ObmeMex(pSpecialVptStart, pSpecialVptEnd);

                    foreach (MarkState pMarkState1 in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Grid).ToList())
                    {
                        if (pTS.IntersectionPoint(pMarkState1.GetLine().Line) != null)
                        {
                            // 判断是否相交
                            pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a.GetElement() == pMarkState1.GetElement()));
                        }
                    }

                    foreach (MarkState pMarkState1 in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Pipe).ToList())
                    {
                        if (!pMarkState1.GetIsPlaced() && pTS.IntersectionPoint(pMarkState1.GetLine().Line) != null)
                        {
                            // 判断是否相交
                            pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a.GetElement() == pMarkState1.GetElement()));
                        }
                    }

                    // The duct's own entry is excluded by element, so its segment does not remove
                    // itself.
                    foreach (MarkState pMarkState1 in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Duct && a.GetElement() != pMarkState.GetElement()).ToList())
                    {
                        if (!pMarkState1.GetIsPlaced() && pTS.IntersectionPoint(pMarkState1.GetLine().Line) != null)
                        {
                            // 判断是否相交
                            pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a.GetElement() == pMarkState1.GetElement()));
                        }
                    }
                }
            }

            // 桥架
            foreach (MarkState pMarkState in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.CableTray).ToList())
            {
                // Cable trays do the same with CableTray.Width and also remove the ducts they
                // cross, so a tray removes a duct it overlaps, while a duct never removes a tray.
                CableTray pCableTray = pMarkState.GetElement() as CableTray;
                if (!pMarkState.GetIsPlaced())
                {
                    pAreaWidth = pCableTray.Width;
                    ObmeMex pObmeMex = pMarkState.GetLine();
                    XYZ pSourcePoint = (pObmeMex.StartPoint + pObmeMex.EndPoint) / 2;
                    pObmeMex.MakeUnBound();
                    XYZ pMeasBasePoint = pObmeMex.GetProject(pViewDir).Subtract(pViewDir).Normalize();
                    XYZ pSpecialVptStart = pSourcePoint.Add(pAreaWidth / 2 * -pMeasBasePoint);
                    XYZ pSpecialVptEnd = pSourcePoint.Add(pAreaWidth / 2 * pMeasBasePoint);
                    ObmeMex pTS = new ObmeMex(pSpecialVptStart, pSpecialVptEnd);

                    foreach (MarkState pMarkState1 in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Grid).ToList())
                    {
                        if (pTS.IntersectionPoint(pMarkState1.GetLine().Line) != null)
                        {
                            // 判断是否相交
                            pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a.GetElement() == pMarkState1.GetElement()));
                        }
                    }

                    foreach (MarkState pMarkState1 in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Pipe).ToList())
                    {
                        if (!pMarkState1.GetIsPlaced() && pTS.IntersectionPoint(pMarkState1.GetLine().Line) != null)
                        {
                            // 判断是否相交
                            pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a.GetElement() == pMarkState1.GetElement()));
                        }
                    }

                    foreach (MarkState pMarkState1 in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.Duct).ToList())
                    {
                        if (!pMarkState1.GetIsPlaced() && pTS.IntersectionPoint(pMarkState1.GetLine().Line) != null)
                        {
                            // 判断是否相交
                            pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a.GetElement() == pMarkState1.GetElement()));
                        }
                    }

                    // Other trays are matched by element, with this tray itself excluded.
                    foreach (MarkState pMarkState1 in pMarkStates.Where(a => a.GetOperatorType() == OperatorType.CableTray && a.GetElement() != pMarkState.GetElement()).ToList())
                    {
                        if (!pMarkState1.GetIsPlaced() && pTS.IntersectionPoint(pMarkState1.GetLine().Line) != null)
                        {
                            // 判断是否相交
                            pMarkStates.Remove(pMarkStates.FirstOrDefault(a => a.GetElement() == pMarkState1.GetElement()));
                        }
                    }
                }
            }
        }
        #endregion
    }
}
