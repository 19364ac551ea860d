/*
 * Sorts the elements of a source Revit document into per-kind lists for later copying, and reports
 * which categories are present. GetTransformElementsIdList clears every list and collects all
 * non-type elements. It skips those without a category, location, geometry or type, optionally
 * keeps only checked categories, and passes the rest through CategoryRuleFilter. That filter files
 * family instances by host and hosting behaviour, and other elements by exact runtime type.
 * GetGeneralElementsIdList and GetManualCopyEntitiesList then hand out those shared lists, so a
 * collection pass must run first. Cable trays and conduits are grouped with everything reachable
 * through their connectors, and the elements reached are removed from the lists they were filed
 * in.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Transfer.Utils;

namespace Transfer.CrossDocument
{
    public partial class ElementSelector
    {
        /// <summary>
        /// Set by each collection pass and read by GetRelatedElementIdList to resolve ids, so a
        /// pass must run before the general lists are requested.
        /// </summary>
        Document m_sourceDocument = null;
        /// <summary>
        /// Only used to create the geometry options that test whether an element has geometry.
        /// </summary>
        ExternalCommandData m_commandData;

        /// <summary>
        /// Holds ids of unhosted family instances and of instances whose hosting value matches no
        /// list. Instances reached by a connector walk are removed from it, so they are copied with
        /// their connected group and not also on their own.
        /// </summary>
        List<ElementId> m_unHostedParasticElementIdList = new List<ElementId>();
        List<ElementId> m_railingElementIdList = new List<ElementId>();
        List<ElementId> m_stairsElementIdList = new List<ElementId>();
        List<ElementId> m_textElementIdList = new List<ElementId>();

        List<ElementId> m_dimensionsElementIdList = new List<ElementId>();
        List<ElementId> m_groupsElementIdList = new List<ElementId>();
        List<ElementId> m_linksElementIdList = new List<ElementId>();
        List<ElementId> m_openingsElementIdList = new List<ElementId>();

        List<ElementId> m_wallsElementIdList = new List<ElementId>();
        List<ElementId> m_ceilingsElementIdList = new List<ElementId>();
        List<ElementId> m_floorsElementIdList = new List<ElementId>();

        List<ElementId> m_roomsElementIdList = new List<ElementId>();
        List<ElementId> m_roomTagsElementIdList = new List<ElementId>();

        List<ElementId> m_spacesElementIdList = new List<ElementId>();
        List<ElementId> m_spacesTagsElementIdList = new List<ElementId>();

        List<ElementId> m_zonesElementIdList = new List<ElementId>();

        List<ElementId> m_tagsElementIdList = new List<ElementId>();

        List<ElementId> m_areaElementIdList = new List<ElementId>();
        List<ElementId> m_areaTagsElementIdList = new List<ElementId>();

        List<ElementId> m_pipesElementIdList = new List<ElementId>();
        List<ElementId> m_flexPipesElementIdList = new List<ElementId>();

        List<ElementId> m_ductsElementIdList = new List<ElementId>();
        List<ElementId> m_flexDuctsElementIdList = new List<ElementId>();

        /// <summary>
        /// Consumed by GetRelatedElementIdList, which also removes any tray or conduit reached from
        /// an earlier entry so that it does not start a group of its own.
        /// </summary>
        List<ElementId> m_cableTraysIdList = new List<ElementId>();
        List<ElementId> m_conduitsIdList = new List<ElementId>();

        /// <summary>
        /// These hold instances rather than ids and are handed out as the same list objects, so the
        /// next collection pass clears what a caller received.
        /// </summary>
        List<FamilyInstance> m_baseOnWallmainElements = new List<FamilyInstance>();
        List<FamilyInstance> m_baseOnCeilingmainElements = new List<FamilyInstance>();
        List<FamilyInstance> m_baseOnSurfacemainElements = new List<FamilyInstance>();
        List<Element> m_wiresElementsList = new List<Element>();

        /// <summary>
        /// Names are matched with string.CompareTo equal to 0. Besides category names, the presence
        /// of "Recurring" or "table" switches the door and window rule in FamilyInstanceFilter.
        /// </summary>
        List<string> m_checkedCategoryNameList = new List<string>();
        /// <summary>
        /// Replaces the list object itself. GetAllTypeNames clears whatever list is held here, so
        /// names should be set after that call.
        /// </summary>
        public List<string> CheckedCategoryNames
        {
            set { m_checkedCategoryNameList = value; }
        }

        /// <summary>
        /// No document is known until GetAllTypeNames or GetTransformElementsIdList is called.
        /// </summary>
        public ElementSelector(ExternalCommandData cmdData)
        {
            m_commandData = cmdData;
        }
        // 获取项目中所有的族类型
        public List<string> GetAllTypeNames(Document sourceDocument)
        {
            // Clearing the checked names makes hasCopyRule false for this pass, so doors and
            // windows are filed as wall-based rather than rejected.
            m_sourceDocument = sourceDocument;
            m_checkedCategoryNameList.Clear();
            List<string> result = new List<string>();

            // With getAll set, every category filter is bypassed and the distinct category names
            // are gathered. The per-kind lists are filled as a side effect.
            GetTransformElementsIdList(sourceDocument, true, ref result);
            return result;
        }
        // 获取需要复制构件的选项
        public void GetTransformElementsIdList(Document sourceDocument, bool getAll)
        {
            // The private overload needs a ref list. Category names are only gathered when getAll
            // is true, so this one is discarded.
            List<string> dummyList = new List<string>();

            GetTransformElementsIdList(sourceDocument, getAll, ref dummyList);
        }
        /// <summary>
        /// Returns false for an empty list, so with no checked names no copy rule applies.
        /// </summary>
        public bool FindCopyTypeByName(string findName)
        {
            if(m_checkedCategoryNameList.FindIndex(a => a.CompareTo(findName) == 0) < 0)
            {
                return false;
            }
            return true;
        }
        private void GetTransformElementsIdList(Document sourceDocument, bool getAll, ref List<string> allTypeNames)
        {
            m_sourceDocument = sourceDocument;
            // Without this reset, repeated passes would append duplicate ids to every list.
            ClearAllElements();
            // The rule is on when either of the two names is checked.
            bool hasCopyRule = true;
            if (!FindCopyTypeByName("Recurring") && !FindCopyTypeByName("table"))
            {
                hasCopyRule = false;
            }
            // The options are only used to test get_Geometry for null, never to read the geometry.
            Autodesk.Revit.DB.Options options = m_commandData.Application.Application.Create.NewGeometryOptions();

            FilteredElementCollector collector = new FilteredElementCollector(m_sourceDocument);
            // Element types are excluded here. FamilySymbol and Level instances are dropped just
            // below.
            collector.WhereElementIsNotElementType();

            ICollection<Element> elements = collector.ToElements();
            foreach (Element element in elements)
            {
                if (element is FamilySymbol || (element is Autodesk.Revit.DB.Level))
                    continue;

                // An element is skipped if it has no category, no location, no geometry under
                // these options or no valid type id. For example, an element whose GetTypeId is
                // InvalidElementId never reaches the filters.
                if (null == element.Category || null == element.Location || null == element.get_Geometry(options)
                    || (null == element.GetTypeId()) || (ElementId.InvalidElementId == element.GetTypeId()))
                {
                    continue;
                }
                string categoryName = element.Category.Name;

                if (!getAll)
                {
                    // In a filtered pass, an element whose category name is not among the checked
                    // names is neither recorded nor counted.
                    if (m_checkedCategoryNameList.FindIndex(name => name.CompareTo(categoryName) == 0) < 0)
                        continue;
                }
                // CategoryRuleFilter records the element into a list as it decides. A false result
                // only means nothing was recorded and the category is not reported.
                if (!CategoryRuleFilter(hasCopyRule, element))
                    continue;

                if (getAll)
                {
                    // Names are kept distinct. Two walls and a floor yield one "Walls"-style entry
                    // and one floor entry, in first-seen order.
                    if (allTypeNames.FindIndex(name => name.CompareTo(categoryName) == 0) < 0)
                    {
                        allTypeNames.Add(element.Category.Name);
                    }
                }
            }
        }
        // 获取普通可复制图元的id表
        public void GetGeneralElementsIdList(ref List<List<ElementId>> generalElementsIdList)
        {
            // Appends to the caller's list without clearing it. Each entry is one of this
            // selector's own lists, so later changes to those lists show through.
            generalElementsIdList.Add(m_wallsElementIdList);
            generalElementsIdList.Add(m_ceilingsElementIdList);
            generalElementsIdList.Add(m_floorsElementIdList);

            generalElementsIdList.Add(m_railingElementIdList);
            generalElementsIdList.Add(m_stairsElementIdList);

            generalElementsIdList.Add(m_groupsElementIdList);
            generalElementsIdList.Add(m_linksElementIdList);
            generalElementsIdList.Add(m_openingsElementIdList);

            generalElementsIdList.Add(m_textElementIdList);

            generalElementsIdList.Add(m_roomsElementIdList);
            generalElementsIdList.Add(m_roomTagsElementIdList);

            generalElementsIdList.Add(m_spacesElementIdList);
            generalElementsIdList.Add(m_spacesTagsElementIdList);

            generalElementsIdList.Add(m_zonesElementIdList);
            generalElementsIdList.Add(m_tagsElementIdList);

            generalElementsIdList.Add(m_areaElementIdList);
            generalElementsIdList.Add(m_areaTagsElementIdList);

            generalElementsIdList.Add(m_dimensionsElementIdList);

            // Pipes and ducts go through GetMEPCurveRelatedElementIdList with the same unhosted
            // list, so connected instances can be taken out of it before it is added.
            GetMEPCurveRelatedElementIdList(m_pipesElementIdList, ref generalElementsIdList, ref m_unHostedParasticElementIdList);
            GetMEPCurveRelatedElementIdList(m_flexPipesElementIdList, ref generalElementsIdList, ref m_unHostedParasticElementIdList);

            GetMEPCurveRelatedElementIdList(m_ductsElementIdList, ref generalElementsIdList, ref m_unHostedParasticElementIdList);
            GetMEPCurveRelatedElementIdList(m_flexDuctsElementIdList, ref generalElementsIdList, ref m_unHostedParasticElementIdList);

            // Each remaining cable tray, then each conduit, becomes its own group entry in the
            // caller's list.
            GetRelatedElementIdList(m_cableTraysIdList, ref generalElementsIdList, ref m_unHostedParasticElementIdList);
            GetRelatedElementIdList(m_conduitsIdList, ref generalElementsIdList, ref m_unHostedParasticElementIdList);

            // Added last, after the connector walks have removed every instance they reached.
            generalElementsIdList.Add(m_unHostedParasticElementIdList);
        }

        /// <summary>
        /// Builds one group per tray or conduit, starting with the element itself and adding
        /// everything reachable through its connectors. For trays [A, B] joined by fitting F, i = 0
        /// gives group [A, F, B]. F leaves the unhosted list and B leaves elementIdList, so the
        /// count drops to 1 and B starts no group.
        /// </summary>
        private void GetRelatedElementIdList(List<ElementId> elementIdList, ref List<List<ElementId>> allElementIdList, ref List<ElementId> unHostedParasticElementIdList)
        {
            Document document = m_sourceDocument;

            for (int i = 0; i < elementIdList.Count; i++)
            {
                ElementId eId = elementIdList[i];
                // Only CableTray and Conduit ids are filed into these lists by AllFilter, so the
                // cast targets their common base.
                CableTrayConduitBase curve = document.GetElement(eId) as CableTrayConduitBase;

                List<ElementId> idList = new List<ElementId>();
                idList.Add(eId);

                ConnectorSetIterator csi = curve.ConnectorManager.Connectors.ForwardIterator();
                while (csi.MoveNext())
                {
                    Connector connector = csi.Current as Connector;
                    // Starting from each of the element's own connectors in turn, the walk skips
                    // that connector's origin and explores the others. A two-ended tray is
                    // therefore explored from both ends.
                    FindOtherConnector(curve, connector, ref elementIdList, ref unHostedParasticElementIdList, ref idList);
                }
                // Added even when nothing is connected, giving a group of one.
                allElementIdList.Add(idList);
            }
        }

        /// <summary>
        /// Walks outward from thisConnector: connectors at the same origin as the entry point are
        /// skipped so the walk does not turn back the way it came, and every owner found through
        /// AllRefs that is not yet in relatedIdList is added to it and then walked from its own
        /// connector.
        /// </summary>
        private void FindOtherConnector(CableTrayConduitBase curve, Connector thisConnector, ref List<ElementId> elementIdList, ref List<ElementId> unHostedParasticElementIdList, ref List<ElementId> relatedIdList)
        {
            ConnectorSetIterator csi = curve.ConnectorManager.Connectors.ForwardIterator();

            while (csi.MoveNext())
            {
                Connector connector = csi.Current as Connector;
                // Compared by position, not by identity, so any connector sharing the entry
                // point's origin is treated as the way back.
                if (Utils.Geometry.IsEqual(connector.Origin, thisConnector.Origin))
                    continue;

                ConnectorSetIterator csi1 = connector.AllRefs.ForwardIterator();
                while (csi1.MoveNext())
                {
                    Connector con = csi1.Current as Connector;
                    Element otherInstance = con.Owner;

                    // AllRefs can lead back to the element being walked, which would otherwise be
                    // added to its own group.
                    if (otherInstance.Id.IntegerValue == curve.Id.IntegerValue)
                        continue;

                    // relatedIdList doubles as the visited set. Without this check, a loop of
                    // connected elements would recurse forever.
                    if (relatedIdList.Exists(aId => aId.IntegerValue == otherInstance.Id.IntegerValue))
                        continue;

                    relatedIdList.Add(otherInstance.Id);

                    // Only an owner whose runtime type is exactly FamilyInstance is treated as a
                    // fitting. Any other owner is removed from the tray or conduit list passed in
                    // and walked as a curve.
                    if (otherInstance.GetType()==typeof(FamilyInstance))
                    {
                        // Removing it from the unhosted list keeps a fitting from being copied
                        // both in its group and on its own.
                        RemoveElementId(otherInstance.Id, ref unHostedParasticElementIdList);
                        FindOtherConnector(otherInstance as FamilyInstance, con, ref elementIdList, ref unHostedParasticElementIdList, ref relatedIdList);
                    }
                    else
                    {
                        RemoveElementId(otherInstance.Id, ref elementIdList);
                        FindOtherConnector(otherInstance as CableTrayConduitBase, con, ref elementIdList, ref unHostedParasticElementIdList, ref relatedIdList);
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as the curve overload, except that connectors come from the instance's
        /// MEPModel. It shares relatedIdList with the caller so the visited set spans the whole
        /// group.
        /// </summary>
        private void FindOtherConnector(FamilyInstance family, Connector thisConnector, ref List<ElementId> elementIdList, ref List<ElementId> unHostedParasticElementIdList, ref List<ElementId> relatedIdList)
        {
            ConnectorSetIterator csi = family.MEPModel.ConnectorManager.Connectors.ForwardIterator();

            while (csi.MoveNext())
            {
                Connector connector = csi.Current as Connector;
                if (Utils.Geometry.IsEqual(connector.Origin, thisConnector.Origin))
                    continue;

                ConnectorSetIterator csi1 = connector.AllRefs.ForwardIterator();
                while (csi1.MoveNext())
                {
                    Connector con = csi1.Current as Connector;
                    Element otherInstance = con.Owner;

                    // Skips references that lead back to this instance.
                    if (otherInstance.Id.IntegerValue == family.Id.IntegerValue)
                        continue;

                    if (relatedIdList.Exists(aId => aId.IntegerValue == otherInstance.Id.IntegerValue))
                        continue;

                    relatedIdList.Add(otherInstance.Id);

                    if (otherInstance.GetType() == typeof(FamilyInstance))
                    {
                        RemoveElementId(otherInstance.Id, ref unHostedParasticElementIdList);
                        FindOtherConnector(otherInstance as FamilyInstance, con, ref elementIdList, ref unHostedParasticElementIdList, ref relatedIdList);
                    }
                    else
                    {
                        RemoveElementId(otherInstance.Id, ref elementIdList);
                        FindOtherConnector(otherInstance as CableTrayConduitBase, con, ref elementIdList, ref unHostedParasticElementIdList, ref relatedIdList);
                    }
                }
            }
        }

        /// <summary>
        /// Matches by integer id value and removes only the first match. An absent id leaves the
        /// list unchanged.
        /// </summary>
        private void RemoveElementId(ElementId id, ref List<ElementId> elementIdList)
        {
            int index = elementIdList.FindIndex(aId => aId.IntegerValue == id.IntegerValue);
            if (index != -1)
            {
                elementIdList.RemoveAt(index);
            }
        }

        // 获取需要手动复制的可复制图元表
        public void GetManualCopyEntitiesList(ref List<FamilyInstance> baseOnWallParasticElements,
            ref List<FamilyInstance> baseOnCeilingParasticElements,
            ref List<FamilyInstance> baseOnSurfaceParasticElements,
            ref List<Element> wiresList)
        {
            // Hands out references to the selector's own lists, not copies. The next collection
            // pass clears them in the caller's hands too.
            baseOnWallParasticElements = m_baseOnWallmainElements;
            baseOnCeilingParasticElements = m_baseOnCeilingmainElements;
            baseOnSurfaceParasticElements = m_baseOnSurfacemainElements;
            wiresList = m_wiresElementsList;
        }
        /// <summary>
        /// Dispatches on exact runtime type, so only plain FamilyInstance objects take the hosting
        /// rules. Everything else must match one of the types in AllFilter.
        /// </summary>
        private bool CategoryRuleFilter(bool hasCopyRule, Element element)
        {
            if (element.GetType() == typeof(FamilyInstance))
            {
                if (!FamilyInstanceFilter(hasCopyRule, element as FamilyInstance))
                    return false;
            }
            else
            {
                if (!AllFilter(element))
                    return false;
            }
            return true;
        }
        private bool FamilyInstanceFilter(bool hasCopyRule, FamilyInstance instance)
        {
            // Checked before the category test, so an unhosted door or window lands in the
            // unhosted list whatever the copy rule.
            if (null == instance.Host)
            {
                m_unHostedParasticElementIdList.Add(instance.Id);
                return true;
            }

            // Doors, windows and a category named "specialEquipment" are filed as wall-based only
            // when the copy rule is off. With the rule on they are recorded nowhere and return
            // false.
            if (instance.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors
                        || instance.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows
                        || instance.Category.Name.CompareTo("specialEquipment") == 0)
            {
                if (!hasCopyRule)
                {
                    m_baseOnWallmainElements.Add(instance);
                    return true;
                }
                return false;
            }

            // Read from the family, not the instance. A family without this parameter is rejected
            // and recorded nowhere.
            Parameter placementParameter = instance.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
            if (null == placementParameter)
                return false;

            int placementSetting = placementParameter.AsInteger();
            // Values 1, 3 and 5 go to the wall, ceiling and surface lists, while 0 and every other
            // value go to the unhosted list. For example, a value of 2 is filed as unhosted and
            // still returns true.
            if (placementSetting == 0)
            {
                m_unHostedParasticElementIdList.Add(instance.Id);
            }
            else if (placementSetting == 1)
            {
                m_baseOnWallmainElements.Add(instance);
            }
            else if (placementSetting == 3)
            {
                m_baseOnCeilingmainElements.Add(instance);
            }
            else if (placementSetting == 5)
            {
                m_baseOnSurfacemainElements.Add(instance);
            }
            else
            {
                m_unHostedParasticElementIdList.Add(instance.Id);
            }

            return true;
        }
        /// <summary>
        /// Matches exact runtime types only, so a subclass of a listed type falls through to false.
        /// Wires are kept as elements rather than ids because they are returned through
        /// GetManualCopyEntitiesList.
        /// </summary>
        private bool AllFilter(Element element)
        {
            if (element.GetType() == typeof(Railing))
            {
                m_railingElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(Stairs))
            {
                m_stairsElementIdList.Add(element.Id);
            }

            else if (element.GetType() == typeof(Dimension))
            {
                m_dimensionsElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(Group))
            {
                m_groupsElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(RevitLinkInstance))
            {
                m_linksElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(Opening))
            {
                m_openingsElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(TextNote))
            {
                m_textElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(Wall))
            {
                m_wallsElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(Ceiling))
            {
                m_ceilingsElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(Floor))
            {
                m_floorsElementIdList.Add(element.Id);
            }

            else if (element.GetType() == typeof(Room))
            {
                m_roomsElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(RoomTag))
            {
                m_roomTagsElementIdList.Add(element.Id);
            }

            else if (element.GetType() == typeof(Space))
            {
                m_spacesElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(SpaceTag))
            {
                m_spacesTagsElementIdList.Add(element.Id);
            }

            else if (element.GetType() == typeof(Zone))
            {
                m_zonesElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(IndependentTag))
            {
                m_tagsElementIdList.Add(element.Id);
            }

            else if (element.GetType() == typeof(Area))
            {
                m_areaElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(AreaTag))
            {
                m_areaTagsElementIdList.Add(element.Id);
            }

            else if (element.GetType() == typeof(Pipe))
            {
                m_pipesElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(FlexPipe))
            {
                m_flexPipesElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(Autodesk.Revit.DB.Mechanical.Duct))
            {
                m_ductsElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(Autodesk.Revit.DB.Mechanical.FlexDuct))
            {
                m_flexDuctsElementIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(CableTray))
            {
                m_cableTraysIdList.Add(element.Id);
            }
            else if (element.GetType() == typeof(Conduit))
            {
                m_conduitsIdList.Add(element.Id);
            }
           else if (element.GetType() == typeof(Autodesk.Revit.DB.Electrical.Wire))
            {
                // Wires never enter the general id lists and reach callers only through
                // GetManualCopyEntitiesList.
                m_wiresElementsList.Add(element);
            }
            else
            {
                // Unmatched types are recorded nowhere, and their category is not reported by
                // GetAllTypeNames.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Every collected list is reset here, but the checked category names are kept, so a
        /// selection survives between passes.
        /// </summary>
        private void ClearAllElements()
        {
            m_wallsElementIdList.Clear();
            m_ceilingsElementIdList.Clear();
            m_floorsElementIdList.Clear();

            m_unHostedParasticElementIdList.Clear();
            m_railingElementIdList.Clear();
            m_stairsElementIdList.Clear();

            m_dimensionsElementIdList.Clear();
            m_groupsElementIdList.Clear();
            m_linksElementIdList.Clear();
            m_openingsElementIdList.Clear();

            m_textElementIdList.Clear();

            m_roomsElementIdList.Clear();
            m_roomTagsElementIdList.Clear();

            m_spacesElementIdList.Clear();
            m_spacesTagsElementIdList.Clear();

            m_zonesElementIdList.Clear();
            m_tagsElementIdList.Clear();

            m_areaElementIdList.Clear();
            m_areaTagsElementIdList.Clear();

            m_pipesElementIdList.Clear();
            m_flexPipesElementIdList.Clear();

            m_ductsElementIdList.Clear();
            m_flexDuctsElementIdList.Clear();

            m_cableTraysIdList.Clear();
            m_conduitsIdList.Clear();

            m_baseOnWallmainElements.Clear();
            m_baseOnCeilingmainElements.Clear();
            m_baseOnSurfacemainElements.Clear();
            m_wiresElementsList.Clear();
        }
    }
}
