/*
 * Finds the walls that meet each column on the active view's level, keyed by the column's integer
 * element id. Inside one transaction it first places a room in every plan circuit that has none,
 * so that room boundaries exist everywhere. It then walks each room boundary in the active view,
 * and wherever a segment comes from a column, checks the segments just before and after it for
 * walls. The transaction is rolled back at the end, so the temporary rooms never persist.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using WelviVio.Revit;

namespace AlnoVia.Utils
{
    /// <summary>
    /// 根据柱子查找柱子边上墙
    /// </summary>
    public class FindWallsByColumnKit
    {
        private readonly UIApplication _uiApp;

        /// <summary>
        /// 当前文档
        /// </summary>
        protected Document m_document;

        public FindWallsByColumnKit(UIApplication uiApp)
        {
            _uiApp = uiApp;
            m_document = _uiApp.ActiveUIDocument.Document;
        }

        public Dictionary<int, List<Wall>> GetWallListByColumn()
        {
            var retDic = new Dictionary<int, List<Wall>>();
            FindWallListByColumn(ref retDic);
            return retDic;
        }

        private void FindWallListByColumn(ref Dictionary<int, List<Wall>> retDic)
        {
            // GenLevel is the active view's associated level, so the active view must have one for
            // the plan topology to be read.
            var genLevel = _uiApp.ActiveUIDocument.ActiveView.GenLevel;
            var topology = m_document.get_PlanTopology(genLevel);
            var trans = new Transaction(m_document);
            trans.Start("1");
            foreach (var circuit in topology.Circuits)
                if (!circuit.IsRoomLocated)
                    try
                    {
                        // A circuit that cannot take a room is skipped, and the loop moves on to
                        // the next.
                        m_document.Create.NewRoom(null, circuit);
                    }
                    catch (Exception)
                    {
                        continue;
                    }

            var tempVec = new List<Room>();
            getRoomCollectorByActiveView(ref tempVec);
            foreach (var room in tempVec)
            {
                var loops = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                foreach (var loop in loops)
                    for (var i = 0; i < loop.Count; i++)
                    {
                        var segment = loop[i];
                        // A segment counts as a column when its element is exactly a
                        // FamilyInstance in the Columns category whose family name does not
                        // contain "hywall"; the match is case-sensitive.
                        if (segment.GetElement(m_document) != null &&
                            segment.GetElement(m_document).GetType() == typeof(FamilyInstance) &&
                            (int)BuiltInCategory.OST_Columns == segment.GetElement(m_document).Category.Id.IntegerValue && (
                                segment.GetElement(m_document) as FamilyInstance).Symbol.Family.Name.IndexOf(
                                "hywall") == -1)
                        {
                            // The first time a column is met, it gets an entry only if at least
                            // one wall was found. A column whose first neighbours have no walls is
                            // treated as new again when it reappears in another room.
                            if (!retDic.ContainsKey(segment.GetElement(m_document).Id.IntegerValue))
                            {
                                var temp = new List<Wall>();
                                if (addToWallListWithBoundarySegmentsByColumnIndex(loop, i, ref temp))
                                    retDic.Add(segment.GetElement(m_document).Id.IntegerValue, temp);
                            }
                            else
                            {
                                // The list fetched here is the dictionary's own instance, so walls
                                // added to it show up in the result directly.
                                var temp = retDic[segment.GetElement(m_document).Id.IntegerValue];
                                addToWallListWithBoundarySegmentsByColumnIndex(loop, i, ref temp);
                            }
                        }
                    }
            }

            trans.RollBack();
        }

        private bool addToWallListWithBoundarySegmentsByColumnIndex(IList<BoundarySegment> boundarySegments,
            int columnIndex, ref List<Wall> wallList)
        {
            var hasAdd = false;
            var tempList = new List<BoundarySegment>();
            // Neighbours wrap around the closed loop: in a four-segment loop, index 0 takes
            // segments 3 and 1, and index 3 takes 2 and 0. With two segments both neighbours are
            // the same segment, and the id check below stops its wall being added twice.
            if (columnIndex == 0)
            {
                tempList.Add(boundarySegments[boundarySegments.Count - 1]);
                tempList.Add(boundarySegments[1]);
            }
            else if (columnIndex == boundarySegments.Count - 1)
            {
                tempList.Add(boundarySegments[columnIndex - 1]);
                tempList.Add(boundarySegments[0]);
            }
            else
            {
                tempList.Add(boundarySegments[columnIndex - 1]);
                tempList.Add(boundarySegments[columnIndex + 1]);
            }

            foreach (var bs in tempList)
                if (bs.GetElement(m_document) != null && bs.GetElement(m_document).GetType() == typeof(Wall))
                    if (wallList.FindIndex(x => x.Id.IntegerValue == (bs.GetElement(m_document) as Wall).Id.IntegerValue) ==
                        -1)
                    {
                        hasAdd = true;
                        wallList.Add(bs.GetElement(m_document) as Wall);
                    }

            return hasAdd;
        }

        private void getRoomCollectorByActiveView(ref List<Room> curCollection)
        {
            /* 
             * 本段代码得到活动视图中的房间集
             */

            var roomCollector = new FilteredElementCollector(m_document, _uiApp.ActiveUIDocument.ActiveView.Id).OfCategory(
                BuiltInCategory.OST_Rooms);

            // The collector is limited to elements in the active view, and only exact Room
            // instances are kept.
            foreach (var element in roomCollector.ToElements())
                if (element.GetType() != typeof(Room))
                    continue;
                else
                    curCollection.Add(element as Room);
        }
    }
}
