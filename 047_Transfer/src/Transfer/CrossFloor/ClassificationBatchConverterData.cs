/*
 * Sorts Revit element ids into per-category lists and hands them back as a list of id groups for
 * batch transfer. Callers fill the public lists, then call GetGeneralElementsIdList. That method
 * adds most category lists unchanged as one group each. Pipes and ducts go through
 * ConvertPipeDuctMemberIds. Cable trays and conduits are split into connected runs by walking
 * their connectors through Doc. Fittings claimed by a run are removed from the shared general
 * family instance list before that list is added as the last group.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using Transfer.Utils;

namespace Transfer.CrossFloor
{
    /// <summary>
    /// 按照元素类别，分拣构件Id到对应集合。
    /// </summary>
    public partial class ClassificationBatchConverterData
    {
        /// <summary>
        /// Each of these six lists, like the wall, ceiling, floor and wire lists, is passed to the
        /// caller by GetGeneralElementsIdList as one group, in the order they are declared here.
        /// </summary>
        public List<ElementId> RailingGeneralElementsIdList { get; set; }
        public List<ElementId> StairsGeneralElementsIdList { get; set; }
        public List<ElementId> GroupGeneralElementsIdList { get; set; }
        public List<ElementId> RevitLinkInstanceGeneralElementsIdList { get; set; }
        public List<ElementId> OpeningGeneralElementsIdList { get; set; }
        public List<ElementId> TextNoteGeneralElementsIdList { get; set; }

        /// <summary>
        /// 墙体
        /// </summary>
        public List<ElementId> WallGeneralElementsIdList { get; set; }

        /// <summary>
        /// 天花板
        /// </summary>
        public List<ElementId> CeilingGeneralElementsIdList { get; set; }

        /// <summary>
        /// 楼板
        /// </summary>
        public List<ElementId> FloorGeneralElementsIdList { get; set; }


        /// <summary>
        /// 给排水管
        /// </summary>
        public List<ElementId> PipeGeneralElementsIdList { get; set; }

        /// <summary>
        /// 软管
        /// </summary>
        public List<ElementId> FlexPipeGeneralElementsIdList { get; set; }

        /// <summary>
        /// 风管
        /// </summary>
        public List<ElementId> DuctGeneralElementsIdList { get; set; }

        /// <summary>
        /// 软管
        /// </summary>
        public List<ElementId> FlexDuctGeneralElementsIdList { get; set; }

        /// <summary>
        /// 桥架
        /// </summary>
        public List<ElementId> CableTrayGeneralElementsIdList { get; set; }

        /// <summary>
        /// 导管
        /// </summary>
        public List<ElementId> ConduitGeneralElementsIdList { get; set; }

        /// <summary>
        /// 电线
        /// </summary>
        public List<ElementId> WiresList { get; set; }


        /// <summary>
        /// A backing field rather than an auto-property, because C# cannot pass a property by ref;
        /// the walks below take this list by ref and remove fittings from it.
        /// </summary>
        private List<ElementId> generalFamilyInstancesId;

        /// <summary>
        /// 该构件含有的通用构件的族实例
        /// </summary>
        public List<ElementId> GeneralFamilyInstancesId
        {
            // The getter returns the same list object the walks edit, so ids removed during
            // GetGeneralElementsIdList also disappear for anyone holding this reference.
            get { return generalFamilyInstancesId; }
            set { generalFamilyInstancesId = value; }
        }

        /// <summary>
        /// Added as a single group after the wire list.
        /// </summary>
        public List<ElementId> RoomsSpacesZonesAreasId { get; set; }


        /// <summary>
        /// Added as a single group after the rooms, spaces, zones and areas group.
        /// </summary>
        public List<ElementId> TagId { get; set; }


        /// <summary>
        /// 关联门窗
        /// </summary>
        public List<ElementId> DoorsWindowsId { get; set; }

        /// <summary>
        /// 收集附着到面的族实例
        /// </summary>
        public List<FamilyInstance> AttachedToSurfaceOfFamilyInstances { get; set; }


        /// <summary>
        /// This list, the ceiling list below and the surface list above hold FamilyInstance
        /// objects, not ids, and GetGeneralElementsIdList does not add them to its groups.
        /// </summary>
        public List<FamilyInstance> AttachedToWallOfFamilyInstances { get; set; }


        public List<FamilyInstance> AttachedToCeilingOfFamilyInstances { get; set; }


        /// <summary>
        /// 尺寸标注
        /// </summary>
        public List<ElementId> DimensionsId { get; set; }


        /// <summary>
        /// Used only to resolve cable tray and conduit ids to elements in ConvertMEPCurveMemberIds,
        /// so it must be the document those ids belong to.
        /// </summary>
        Document Doc;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="doc"></param>
        public ClassificationBatchConverterData(Document doc)
        {
            // Every list starts empty rather than null, so callers can Add at once and
            // GetGeneralElementsIdList adds no null group from a fresh object.
            Doc = doc;
            this.RailingGeneralElementsIdList = new List<ElementId>();
            this.StairsGeneralElementsIdList = new List<ElementId>();
            this.GroupGeneralElementsIdList = new List<ElementId>();
            this.RevitLinkInstanceGeneralElementsIdList = new List<ElementId>();
            this.OpeningGeneralElementsIdList = new List<ElementId>();
            this.TextNoteGeneralElementsIdList = new List<ElementId>();
            this.WallGeneralElementsIdList = new List<ElementId>();
            this.CeilingGeneralElementsIdList = new List<ElementId>();
            this.FloorGeneralElementsIdList = new List<ElementId>();
            this.PipeGeneralElementsIdList = new List<ElementId>();
            this.FlexPipeGeneralElementsIdList = new List<ElementId>();
            this.DuctGeneralElementsIdList = new List<ElementId>();
            this.FlexDuctGeneralElementsIdList = new List<ElementId>();
            this.CableTrayGeneralElementsIdList = new List<ElementId>();
            this.ConduitGeneralElementsIdList = new List<ElementId>();
            this.WiresList = new List<ElementId>();
            this.GeneralFamilyInstancesId = new List<ElementId>();
            this.RoomsSpacesZonesAreasId = new List<ElementId>();
            this.TagId = new List<ElementId>();
            this.DoorsWindowsId = new List<ElementId>();
            this.AttachedToSurfaceOfFamilyInstances = new List<FamilyInstance>();
            this.AttachedToWallOfFamilyInstances = new List<FamilyInstance>();
            this.AttachedToCeilingOfFamilyInstances = new List<FamilyInstance>();
            this.DimensionsId = new List<ElementId>();

        }

        /// <summary>
        /// The finalizer runs on the garbage collector's thread at an unspecified time. It only
        /// nulls this object's references, so lists handed out by GetGeneralElementsIdList keep
        /// their ids.
        /// </summary>
        ~ClassificationBatchConverterData()
        {
            this.RailingGeneralElementsIdList = null;
            this.StairsGeneralElementsIdList = null;
            this.GroupGeneralElementsIdList = null;
            this.RevitLinkInstanceGeneralElementsIdList = null;
            this.OpeningGeneralElementsIdList = null;
            this.TextNoteGeneralElementsIdList = null;
            this.WallGeneralElementsIdList = null;
            this.CeilingGeneralElementsIdList = null;
            this.FloorGeneralElementsIdList = null;
            this.PipeGeneralElementsIdList = null;
            this.FlexPipeGeneralElementsIdList = null;
            this.DuctGeneralElementsIdList = null;
            this.FlexDuctGeneralElementsIdList = null;
            this.CableTrayGeneralElementsIdList = null;
            this.ConduitGeneralElementsIdList = null;
            this.WiresList = null;
            this.GeneralFamilyInstancesId = null;
            this.RoomsSpacesZonesAreasId = null;
            this.TagId = null;
            this.DoorsWindowsId = null;
            this.AttachedToSurfaceOfFamilyInstances = null;
            this.AttachedToWallOfFamilyInstances = null;
            this.AttachedToCeilingOfFamilyInstances = null;
            this.DimensionsId = null;
        }


        /// <summary>
        /// 返回汇总的构件Id集合。
        /// </summary>
        /// <param name="generalElementsIdList"></param>
        public void GetGeneralElementsIdList(ref List<List<ElementId>> generalElementsIdList)
        {
            // Groups are appended in a fixed order: the fourteen category lists as they stand,
            // then groups built from pipes and ducts, then connected tray and conduit runs, then
            // leftover family instances. The caller's outer list must not be null, and it receives
            // these same list objects, not copies.
            generalElementsIdList.Add(RailingGeneralElementsIdList);
            generalElementsIdList.Add(StairsGeneralElementsIdList);
            generalElementsIdList.Add(GroupGeneralElementsIdList);
            generalElementsIdList.Add(RevitLinkInstanceGeneralElementsIdList);
            generalElementsIdList.Add(OpeningGeneralElementsIdList);
            generalElementsIdList.Add(TextNoteGeneralElementsIdList);
            generalElementsIdList.Add(WallGeneralElementsIdList);
            generalElementsIdList.Add(CeilingGeneralElementsIdList);
            generalElementsIdList.Add(FloorGeneralElementsIdList);
            generalElementsIdList.Add(WiresList);

            // These four lists follow the wire list as separate groups.
            generalElementsIdList.Add(RoomsSpacesZonesAreasId);
            generalElementsIdList.Add(TagId);
            generalElementsIdList.Add(DoorsWindowsId);
            generalElementsIdList.Add(DimensionsId);

            // Pipes, flexible pipes, ducts and flexible ducts go through ConvertPipeDuctMemberIds
            // with the same output list and the same general family instance field, passed by ref.
            ConvertPipeDuctMemberIds(PipeGeneralElementsIdList, ref generalElementsIdList, ref generalFamilyInstancesId);
            ConvertPipeDuctMemberIds(FlexPipeGeneralElementsIdList, ref generalElementsIdList, ref generalFamilyInstancesId);
            ConvertPipeDuctMemberIds(DuctGeneralElementsIdList, ref generalElementsIdList, ref generalFamilyInstancesId);
            ConvertPipeDuctMemberIds(FlexDuctGeneralElementsIdList, ref generalElementsIdList, ref generalFamilyInstancesId);
            // Cable trays and conduits are split into one group per connected run. Fittings met on
            // the way are removed from generalFamilyInstancesId.
            ConvertMEPCurveMemberIds(CableTrayGeneralElementsIdList, ref generalElementsIdList, ref generalFamilyInstancesId);
            ConvertMEPCurveMemberIds(ConduitGeneralElementsIdList, ref generalElementsIdList, ref generalFamilyInstancesId);

            // Added last, so it holds only the family instances that no earlier walk removed.
            generalElementsIdList.Add(GeneralFamilyInstancesId);
        }

        /// <summary>
        /// 按连接关系将桥架/线管及其连接的构件分组
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="e"></param>
        private void ConvertMEPCurveMemberIds(List<ElementId> a, ref List<List<ElementId>> b, ref List<ElementId> e)
        {
            // a.Count is read on each pass because the walk removes reached trays and conduits
            // from a. A segment already claimed by an earlier run then gets no group of its own.
            for (int i = 0; i < a.Count; i++)
            {
                ElementId member_ElementId = a[i];
                // Every id in a must resolve in Doc to a cable tray or conduit, because the
                // connector manager is read from the cast result without a check.
                Autodesk.Revit.DB.Electrical.CableTrayConduitBase cableTray_Conduit =
                    Doc.GetElement(member_ElementId) as Autodesk.Revit.DB.Electrical.CableTrayConduitBase;

                // The run's group starts with the segment itself. Every element reached through
                // connectors is added to it.
                List<ElementId> temp = new List<ElementId>();
                temp.Add(member_ElementId);
                // The walk starts once from each connector of the segment. Each start explores the
                // connectors not at that connector's point, so together the starts cover every
                // end.
                ConnectorSetIterator t_ConnectorSetIterator = cableTray_Conduit.ConnectorManager.Connectors.ForwardIterator();
                while (t_ConnectorSetIterator.MoveNext())
                {
                    Connector t_Connector = t_ConnectorSetIterator.Current as Connector;
                    // Argument order matters: a becomes the callee's b, e stays e, and temp
                    // becomes the callee's generalFamilyInstancesId, so the visited check in the
                    // callee is the run's own group.
                    RecursiveRetrieveLinkedElementsInSameThread(cableTray_Conduit, t_Connector, ref a, ref e, ref temp);
                }
                // Example: trays T1 and T2 joined by elbow F, with a = [T1, T2]. Pass 0 builds
                // [T1, F, T2], removes F from e and T2 from a, and the loop ends with one group.
                b.Add(temp);
            }
        }

        /// <summary>
        /// Walks outward from a tray or conduit that was entered at cableTray_Conduit_Connector.
        /// Here b is the tray and conduit input list, e is the general family instance list, and
        /// generalFamilyInstancesId is the current run's group.
        /// </summary>
        private void RecursiveRetrieveLinkedElementsInSameThread(Autodesk.Revit.DB.Electrical.CableTrayConduitBase cableTray_Conduit, Connector cableTray_Conduit_Connector, ref List<ElementId> b, ref List<ElementId> e, ref List<ElementId> generalFamilyInstancesId)
        {
            ConnectorSetIterator member_ConnectorSetIterator = cableTray_Conduit.ConnectorManager.Connectors.ForwardIterator();
            while (member_ConnectorSetIterator.MoveNext())
            {
                Connector member_Connector = member_ConnectorSetIterator.Current as Connector;
                // Connectors at the same point as the entry connector, as judged by
                // Geometry.IsEqual, are skipped so the walk does not turn back toward the element
                // it came from.
                if (!Geometry.IsEqual(member_Connector.Origin, cableTray_Conduit_Connector.Origin))
                {
                    // AllRefs gives the connectors joined to this one; each joined connector's
                    // Owner is the neighbouring element.
                    ConnectorSetIterator refs_ConnectorSetIterator = member_Connector.AllRefs.ForwardIterator();
                    while (refs_ConnectorSetIterator.MoveNext())
                    {
                        Connector refs_Connector = refs_ConnectorSetIterator.Current as Connector;
                        Element refs_Element = refs_Connector.Owner;
                        // AllRefs can list connectors owned by this same element, so those are
                        // skipped by comparing integer ids, and so are elements already in the
                        // group, so a ring of trays and fittings is walked once.
                        if (refs_Element.Id.IntegerValue != cableTray_Conduit.Id.IntegerValue && !generalFamilyInstancesId.Exists(aId => aId.IntegerValue == refs_Element.Id.IntegerValue))
                        {
                            // The element joins the group before the recursion, so a loop that
                            // leads back to it stops at the visited check.
                            generalFamilyInstancesId.Add(refs_Element.Id);
                            // The exact type is compared, so a subclass of FamilyInstance goes to
                            // the else branch and is treated as a tray or conduit.
                            if (refs_Element.GetType() == typeof(Autodesk.Revit.DB.FamilyInstance))
                            {
                                // Removing the fitting from e keeps it out of the final general
                                // family instance group, since it now sits in this run.
                                RemoveId(refs_Element.Id, ref e);
                                RecursiveRetrieveFamilyInstances(refs_Element as Autodesk.Revit.DB.FamilyInstance, refs_Connector, ref b, ref e, ref generalFamilyInstancesId);
                            }
                            else
                            {
                                // Removing the segment from the input list stops
                                // ConvertMEPCurveMemberIds from starting a separate group for it
                                // later.
                                RemoveId(refs_Element.Id, ref b);
                                // The walk continues from the connector through which this segment
                                // was reached, so that end is skipped on the next level.
                                RecursiveRetrieveLinkedElementsInSameThread(refs_Element as Autodesk.Revit.DB.Electrical.CableTrayConduitBase, refs_Connector, ref b, ref e, ref generalFamilyInstancesId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="t_FamilyInstance"></param>
        /// <param name="t_Connector"></param>
        /// <param name="b"></param>
        /// <param name="e"></param>
        /// <param name="generalFamilyInstancesId"></param>
        private void RecursiveRetrieveFamilyInstances(FamilyInstance t_FamilyInstance, Connector t_Connector, ref List<ElementId> b, ref List<ElementId> e, ref List<ElementId> generalFamilyInstancesId)
        {
            // Same walk for a fitting. Its connectors come from MEPModel.ConnectorManager, not
            // from the element itself.
            ConnectorSetIterator member_ConnectorSetIterator = t_FamilyInstance.MEPModel.ConnectorManager.Connectors.ForwardIterator();
            while (member_ConnectorSetIterator.MoveNext())
            {
                Connector member_Connector = member_ConnectorSetIterator.Current as Connector;
                // The entry connector's point is skipped so the walk does not go back to the
                // element that led here.
                if (!Geometry.IsEqual(member_Connector.Origin, t_Connector.Origin))
                {
                    ConnectorSetIterator refs_ConnectorSetIterator = member_Connector.AllRefs.ForwardIterator();
                    while (refs_ConnectorSetIterator.MoveNext())
                    {
                        Connector refs_Connector = refs_ConnectorSetIterator.Current as Connector;
                        Element refs_Element = refs_Connector.Owner;
                        // Self references and elements already in the group are skipped, as in the segment walk.
                        if (refs_Element.Id.IntegerValue != t_FamilyInstance.Id.IntegerValue && !generalFamilyInstancesId.Exists(aId => aId.IntegerValue == refs_Element.Id.IntegerValue))
                        {
                            // Marked as visited in the run's group before recursing, as in the
                            // segment walk.
                            generalFamilyInstancesId.Add(refs_Element.Id);
                            if (refs_Element.GetType() == typeof(Autodesk.Revit.DB.FamilyInstance))
                            {
                                // Fittings chained to fittings are taken out of the general list
                                // and walked in turn.
                                RemoveId(refs_Element.Id, ref e);
                                RecursiveRetrieveFamilyInstances(refs_Element as Autodesk.Revit.DB.FamilyInstance, refs_Connector, ref b, ref e, ref generalFamilyInstancesId);
                            }
                            else
                            {
                                // Segments reached through a fitting are claimed by this run and
                                // removed from the tray and conduit input list.
                                RemoveId(refs_Element.Id, ref b);
                                RecursiveRetrieveLinkedElementsInSameThread(refs_Element as Autodesk.Revit.DB.Electrical.CableTrayConduitBase, refs_Connector, ref b, ref e, ref generalFamilyInstancesId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 从集合中删除指定Id
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void RemoveId(ElementId a, ref List<ElementId> b)
        {
            // Matches by integer id value, and removes only the first match found.
            int t_Index = b.FindIndex(delegate (ElementId j)
             {
                 return j.IntegerValue == a.IntegerValue;
             });
            // An id that is not in the list is ignored. This is expected when a segment or fitting
            // was not in the source list.
            if (t_Index != -1)
            {
                b.RemoveAt(t_Index);
            }
        }
    }
}
