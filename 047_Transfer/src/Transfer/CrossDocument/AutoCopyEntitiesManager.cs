/*
 * Copies groups of element ids from a source document into the active document under a given
 * transform. It then removes doors, windows or wall openings hosted by the new walls when the
 * caller does not want them. Each group goes through CopyElements in its own transaction, and the
 * committed ids feed DeleteWindows_Doors_Openings_InWall. That method gathers the hosted elements
 * per wall with GetComponentsInWall and removes them all through DeleteComponents in one further
 * transaction. Both the copy and the delete steps read the active document from the stored command
 * data, so it must stay the same between them.
 */
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FailureHandling;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Transfer.CrossDocument
{
    /// <summary>
    /// 自动复制源文档的实体
    /// </summary>
    public class AutoCopyEntitiesManager
    {
        /// <summary>
        /// Command data given at construction; the active document is read from it at each call
        /// rather than cached.
        /// </summary>
        private ExternalCommandData _cmdData;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AutoCopyEntitiesManager(ExternalCommandData cmdData)
        {
            _cmdData = cmdData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Copy(Document sourceDoc, Transform transform, List<List<ElementId>> generalElements, 
            bool copyWindows, bool copyDoors, bool copyOpenings)
        {
            Document toDoc = _cmdData.Application.ActiveUIDocument.Document;
            foreach (List<ElementId> list in generalElements)
            {
                // Empty groups are skipped so no empty transaction is opened. The result of
                // CopyElements is not checked: a failed copy leaves newIds empty, and the delete
                // step then returns at once.
                if (list.Count != 0)
                {
                    List<ElementId> newIds = new List<ElementId>();
                    CopyElements(sourceDoc, list, toDoc, transform, ref newIds);
                    DeleteWindows_Doors_Openings_InWall(newIds, copyWindows, copyDoors, copyOpenings);
                }
            }
        }

        /// <summary>
        /// 复制图元
        /// </summary>
        /// <param name="sourceDoc"></param>
        /// <param name="idList"></param>
        /// <param name="toDoc"></param>
        /// <param name="sourceTransform"></param>
        /// <param name="newIds"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CopyElements(Document sourceDoc, List<ElementId> idList, Document toDoc, Transform sourceTransform, ref List<ElementId> newIds)
        {
            using (Transaction trans = new Transaction(toDoc, "跨文档复制"))
            {
                trans.Start();
                FailureHandlingOptions failureHandlingOptions;

                try
                {
                    // If the copy throws, the transaction is rolled back and false is returned
                    // before any id reaches newIds, so the caller's list stays empty.
                    ICollection<ElementId> newIdList
                            = RevitVersionFuncs.CopyElements(sourceDoc, idList, toDoc, sourceTransform);
                    newIds.AddRange(newIdList);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    trans.RollBack();

                    return false;
                }

                failureHandlingOptions = trans.GetFailureHandlingOptions();
                // The preprocessor removes every warning, so overlap or join warnings raised by
                // the copied elements do not stop the commit or prompt the user.
                failureHandlingOptions.SetFailuresPreprocessor(new FailureWarningSuppressor());
                trans.Commit(failureHandlingOptions);
            }
            return true;
        }
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteWindows_Doors_Openings_InWall(List<ElementId> idList, bool isCopyWindow, bool isCopyDoor, bool isCopyOpening)
        {
            if (idList.Count == 0)
            {
                return;
            }

            Document doc = _cmdData.Application.ActiveUIDocument.Document;
            // Only the first new element decides whether the group is treated as walls. The test
            // is an exact type match, so a group whose first element is not exactly a Wall is left
            // alone even if later elements are walls.
            if (doc.GetElement(idList[0]).GetType()!=typeof(Wall))
            {
                return;
            }

            List<ElementId> deleteElementIds = new List<ElementId>();
            foreach (ElementId id in idList)
            {
                Wall wall = doc.GetElement(id) as Wall;               
                // Ids in the group that are not walls are skipped.
                if (wall == null)
                {
                    continue;
                }
                // A false flag means that kind of hosted element is unwanted. For example,
                // copyDoors false with copyWindows true collects only the wall's doors. Openings
                // are looked up in two categories, straight and arc wall openings.
                if (!isCopyWindow)
                {
                    deleteElementIds.AddRange(GetComponentsInWall(doc, wall, typeof(FamilyInstance),BuiltInCategory.OST_Windows));
                }
                if (!isCopyDoor)
                {
                    deleteElementIds.AddRange(GetComponentsInWall(doc, wall, typeof(FamilyInstance),BuiltInCategory.OST_Doors));
                }
                if (!isCopyOpening)
                {
                    deleteElementIds.AddRange(GetComponentsInWall(doc, wall, typeof(Opening),BuiltInCategory.OST_SWallRectOpening));
                    deleteElementIds.AddRange(GetComponentsInWall(doc, wall, typeof(Opening),BuiltInCategory.OST_ArcWallRectOpening));
                }
            }
            // Ids gathered from every wall are deleted together, in a single transaction.
            DeleteComponents(doc,deleteElementIds);           
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteComponents(Document doc,List<ElementId> deleteElementIds) {
            // Returning early on an empty list avoids opening a transaction that would change
            // nothing.
            if (deleteElementIds.Count == 0)
            {
                return;
            }                
            using (Transaction trans = new Transaction(doc, "Deleter Windows Doors Openings"))
            {
                trans.Start();
                foreach (var id in deleteElementIds)
                {
                    // Each delete is tried on its own and its exception ignored, so one failing id
                    // does not stop the remaining deletes or the commit.
                    try
                    {
                        doc.Delete(id); 
                    }
                    catch (Exception){}                       
                }              
                trans.Commit();
            }
        }

        /// <summary>
        /// 获得所在墙内的构件ID
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="wall"></param>
        /// <param name="elementType">Family Instance/opening</param>
        /// <param name="bic">构件类别：门、窗、开口</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ElementId> GetComponentsInWall(Document doc, Wall wall, Type elementType, BuiltInCategory bic)
        {
            List<ElementId> elementIds = new List<ElementId>();

            // Every element of the given class and category in the whole document is collected,
            // then filtered by host below, so each call scans the full document for a single wall.
            ElementCategoryFilter elementCategoryFilter = new ElementCategoryFilter(bic);
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(doc);
            IList<Element> elementList = filteredElementCollector.OfClass(elementType).WherePasses
                   (elementCategoryFilter).ToElements();

            // The wall's id is read through its ID parameter so it can be compared with each
            // element's host id.
            ElementId wallId = wall.get_Parameter(BuiltInParameter.ID_PARAM).AsElementId();
            foreach (Element ele in elementList)
            {
                ElementId hostId = null;
                // Exact type comparison: family instances take the host id through the host's ID
                // parameter, openings through Host.Id, and anything else is skipped.
                if (ele.GetType() == typeof(FamilyInstance))
                {
                    hostId = (ele as FamilyInstance).Host.get_Parameter(BuiltInParameter.ID_PARAM).AsElementId();
                }
                else if (ele.GetType() == typeof(Opening))
                {
                    hostId = (ele as Opening).Host.Id;
                }
                else
                {
                    continue;
                }
                // An element is kept only when its host id equals this wall's id.
                if (wallId.Equals(hostId))
                {
                    elementIds.Add(ele.Id);
                }
            }

            return elementIds;
        }

    }
}
