using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Transfer.CrossDocument
{
    /// <summary>
    /// The rest of ElementSelector (no part held it): the grouping of pipes, ducts and their
    /// flexible kinds into connected runs.
    /// </summary>
    public partial class ElementSelector
    {
        /// <summary>
        /// As GetRelatedElementIdList for trays and conduits: each curve not yet reached starts a
        /// group holding it and everything its connectors reach; reached curves leave
        /// elementIdList, reached fittings leave the unhosted list.
        /// </summary>
        private void GetMEPCurveRelatedElementIdList(List<ElementId> elementIdList, ref List<List<ElementId>> allElementIdList, ref List<ElementId> unHostedParasticElementIdList)
        {
            for (int i = 0; i < elementIdList.Count; i++)
            {
                ElementId eId = elementIdList[i];
                List<ElementId> idList = new List<ElementId>();
                idList.Add(eId);
                FindConnected(m_sourceDocument.GetElement(eId), null, ref elementIdList, ref unHostedParasticElementIdList, ref idList);
                allElementIdList.Add(idList);
            }
        }

        private void FindConnected(Element element, Connector thisConnector, ref List<ElementId> elementIdList, ref List<ElementId> unHostedParasticElementIdList, ref List<ElementId> relatedIdList)
        {
            ConnectorManager connectorManager = element is MEPCurve ? ((MEPCurve)element).ConnectorManager : (element as FamilyInstance)?.MEPModel?.ConnectorManager;
            if (connectorManager == null)
                return;
            ConnectorSetIterator csi = connectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                Connector connector = csi.Current as Connector;
                if (thisConnector != null && Utils.Geometry.IsEqual(connector.Origin, thisConnector.Origin))
                    continue;

                ConnectorSetIterator csi1 = connector.AllRefs.ForwardIterator();
                while (csi1.MoveNext())
                {
                    Connector con = csi1.Current as Connector;
                    Element otherInstance = con.Owner;
                    if (!(otherInstance is MEPCurve || otherInstance is FamilyInstance)
                        || otherInstance.Id.IntegerValue == element.Id.IntegerValue
                        || relatedIdList.Contains(otherInstance.Id))
                        continue;

                    relatedIdList.Add(otherInstance.Id);
                    if (otherInstance is FamilyInstance)
                        RemoveElementId(otherInstance.Id, ref unHostedParasticElementIdList);
                    else
                        RemoveElementId(otherInstance.Id, ref elementIdList);
                    FindConnected(otherInstance, con, ref elementIdList, ref unHostedParasticElementIdList, ref relatedIdList);
                }
            }
        }
    }
}
