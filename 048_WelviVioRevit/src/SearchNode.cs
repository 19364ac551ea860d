/*
 * Builds a tree of MEP elements by walking outward from a start element through its connectors.
 * Each node sorts its usable connectors into an entry connector, a through connector and side
 * branches. SearchNext then finds the element beyond each one, first through the physical
 * connection and otherwise through a fallback (by default a position search in the host and linked
 * documents), and builds child nodes recursively. New nodes are registered in the shared
 * SearchSystem, so an element reached a second time is returned as its existing node flagged
 * IsLoop and is not expanded again. The finished tree can be written out as nested "Node"
 * XElements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using static WelviVio.Revit.RevitElementExtension;

namespace WelviVio.Revit
{

    /// <summary>
    /// One element in a traced network, with its connectors classified and links to the node it was
    /// reached from and the nodes reached from it.
    /// </summary>
    public class SearchNode
    {
        /// <summary>
        /// 找到之前建立的其他的節點，本節點與之前的節點重複
        /// </summary>
        public bool IsLoop { get; set; }
        public Element Element { get; set; }
        /// <summary>
        /// Falls back to InvalidElementId when no Element is set.
        /// </summary>
        public ElementId Id => Element?.Id ?? ElementId.InvalidElementId;

        /// <summary>
        /// Connector nearest the point the node was entered from: a pick point, or the origin of
        /// the previous element's connector.
        /// </summary>
        public Connector In { get; set; }
        /// <summary>
        /// Of the connectors other than In, the one with the largest GetAngleTo(In).
        /// </summary>
        public Connector Out { get; set; }
        /// <summary>
        /// Of the connectors left after In and Out, the one with the highest Flow.
        /// </summary>
        public Connector Side { get; set; }
        public Connector Side2 { get; set; }
        /// <summary>
        /// Filled only when there are more than four usable connectors.
        /// </summary>
        public List<Connector> SideOther = new List<Connector>();
        /// <summary>
        /// Counts only connectors that pass IsConnectorCanUsed, not every connector on the element.
        /// </summary>
        public int ConnectorCount { get; private set; }

        public IEnumerable<Connector> Connectors { get; private set; }
        /// <summary>
        /// Set by the parent in GetNextNode. It is used to refuse a link that points straight back
        /// to the parent.
        /// </summary>
        public SearchNode PreviousNode { get; set; }
        public SearchNode NextNode { get; set; }
        public SearchNode BranchNode { get; set; }
        public SearchNode Branch2Node { get; set; }
        public List<SearchNode> BranchSideNode = new List<SearchNode>();
        /// <summary>
        /// Shared registry for the whole search. It supplies SystemInfo for connector filtering,
        /// Filter for position searches, and GetNode/Add for loop detection.
        /// </summary>
        public SearchSystem System { get; set; }



        /// <summary>
        /// System must be assigned before CreateNode runs, because IsConnectorCanUsed reads
        /// System.SystemInfo.
        /// </summary>
        protected SearchNode(SearchSystem searchSystem)
        {
            IsLoop = false;
            System = searchSystem;
        }

        public SearchNode(SearchSystem searchSystem, Element element, XYZ pickPoint) : this(searchSystem)
        {
            Element = element;
            CreateNode(pickPoint);
        }

        public SearchNode(SearchSystem searchSystem, SelectedElement selectedElement) : this(searchSystem)
        {
            Element = selectedElement.Element;
            CreateNode(selectedElement.SelectedPoint);
        }

        /// <summary>
        /// Entering through a connector makes that connector's owner the element and its origin the
        /// entry point.
        /// </summary>
        public SearchNode(SearchSystem searchSystem, Connector connectorIn) : this(searchSystem)
        {
            Element = connectorIn.Owner;
            CreateNode(connectorIn.Origin);
        }

        /// <summary>
        /// Classifies Connectors into In, Out, Side, Side2 and SideOther in that order. It stops as
        /// soon as the count is used up, so any role not reached stays null or empty.
        /// </summary>
        private void CreateNode(XYZ o)
        {
            if (IsLoop) { Log.Info("找到迴圈，只建立其他連接；" + Element.GetMark()); return; }

            Connectors = Element.GetConnectors(IsConnectorCanUsed);
            ConnectorCount = Connectors.Count();
            Log.Info("找到的 IsConnectorCanUsed 数量："+ ConnectorCount);
            // With no usable connectors every role stays null, so SearchNext finds nothing from
            // this node.
            if (ConnectorCount == 0)
            {
                return;
            }

            In = Connectors.GetNearestConnector(o);

            // Equipment skips the angle and flow rules below and uses MechanicalEquipment instead.
            if (Element.IsMechanicalEquipment())
            {
                MechanicalEquipment(o, Element.GetMEPModel());
                return;
            }

            // With a single usable connector only In is set, and the node is a dead end.
            if (ConnectorCount < 2) return;

            // Example: usable connectors A, B, C, D with A nearest o. In is A, Out is whichever of
            // B, C, D has the largest angle to A, Side is the higher-Flow of the other two, and
            // Side2 is the last one.
            IEnumerable<Connector> connectors = Connectors.Except(In).OrderByDescending(c => c.GetAngleTo(In));
            Out = connectors.First();
            if (ConnectorCount < 3) return;
            connectors = connectors.Except(Out);
            connectors = connectors.OrderByDescending(c => c.Flow);
            Side = connectors.First();
            if (ConnectorCount < 4) return;
            // The second-highest Flow among the connectors left after In and Out.
            Side2 = connectors.ElementAt(1);
            if (ConnectorCount > 4)
            {
                SideOther = connectors.Except(In, Out, Side, Side2).ToList();
            }
        }

        /// <summary>
        /// A connector is usable only if it passes IsEndOrCurveOrPhysical and its system class
        /// matches the class of the search system.
        /// </summary>
        private bool IsConnectorCanUsed(Connector connector)
        {
            return connector.IsEndOrCurveOrPhysical() && connector.GetSystemClass() == System.SystemInfo.SystemClass;
        }

        /// <summary>
        /// Equipment with more than two usable connectors keeps only In, so the search stops there.
        /// With two, Out is the other connector and all side roles are cleared.
        /// </summary>
        private void MechanicalEquipment(XYZ o, MEPModel s)
        {
            if (ConnectorCount > 2) return;

            Out = Connectors.Except(In).FirstOrNull();
            Side = null;
            Side2 = null;
            SideOther.Clear();
        }




        public void SearchNext()
        {
            // Uses ByName when the node has no System.
            var searchSystemFilter = System == null ? SearchSystemFilter.ByName : System.Filter;
            Log.Info("搜尋下一個，篩選：" + searchSystemFilter.ToString());
            SearchNext(GetNextElementByPosition, searchSystemFilter);
        }

        /// <summary>
        /// Visits Out first, then Side, Side2 and SideOther. GetNextNode recurses before returning,
        /// so the whole run beyond Out is explored, and its nodes registered, before any branch is
        /// tried. That order decides which path first claims a shared element and which path sees
        /// it as a loop.
        /// </summary>
        public void SearchNext(Func<Connector, SearchSystemFilter, Element> searchNextElementWhenNoConnected, SearchSystemFilter searchSystemFilter)
        {
            Log.Info(string.Format("搜尋下一個：{0}，迴圈：{1}，篩選：{2}", Element.GetMark(), IsLoop, searchSystemFilter));

            NextNode = GetNextNode(Out, searchSystemFilter, searchNextElementWhenNoConnected);
            BranchNode = GetNextNode(Side, searchSystemFilter, searchNextElementWhenNoConnected);
            Branch2Node = GetNextNode(Side2, searchSystemFilter, searchNextElementWhenNoConnected);
            if (SideOther != null && SideOther.Count() > 0)
            {
                foreach (var c in SideOther)
                {
                    var tempNode = GetNextNode(c, searchSystemFilter, searchNextElementWhenNoConnected);
                    // Connectors that lead nowhere or back to the parent are dropped, not stored
                    // as null.
                    if (tempNode != null) BranchSideNode.Add(tempNode);
                }
            }

        }


        /// <summary>
        /// Returns null for a missing connector, an unresolved neighbour or the parent node. It
        /// returns the existing node when the neighbour was already visited, and otherwise a newly
        /// built and fully searched node.
        /// </summary>
        protected SearchNode GetNextNode(Connector connector, SearchSystemFilter searchSystemFilter, Func<Connector, SearchSystemFilter, Element> searchNextElementWhenNoConnected)
        {
            SearchNode node;
            if (connector == null)
            {
                Log.Warning("傳入的擴展件 IN 不可做搜尋");
                return null;
            }

            // The fallback is consulted only when the connector has no physical connection. A null
            // fallback limits the search to connected elements.
            var nextElem = GetNextElementByConnect(connector) ?? searchNextElementWhenNoConnected?.Invoke(connector, searchSystemFilter);
            if (nextElem == null)
            {
                Log.Warning("連接的另一端不可做搜尋");
                return null;
            }

            node = System.GetNode(nextElem);
            if (node != null)
            {


                // The parent's node is usually found through this node's In side. Returning null
                // keeps the parent from being marked as a loop.
                if (PreviousNode == node)
                {
                    Log.Warning("回檢到回到上一個節點了");
                    return null;
                }

                Log.Info("已存在節點，連接：" + node.Element.GetMark());
                // The existing node is shared as a child of two parents and is not searched again.
                node.IsLoop = true;
                return node;
            }

            // The new node is entered at this connector's origin, so its In becomes its connector
            // nearest this point.
            node = new SearchNode(System, nextElem, connector.Origin) { PreviousNode = this };
            // Registering before recursing lets descendants that reach this element again detect
            // the loop.
            System.Add(node);
            node.SearchNext(searchNextElementWhenNoConnected, searchSystemFilter);


            return node;
        }





        #region Get Next Element

        /// <summary>
        /// 取得連接於另一端的 Element
        /// </summary>
        public static Element GetNextElementByConnect(Connector connector)
        {


            Log.Info("尋找本接點的另一接點" + connector.Origin.ToString());
            // Returns the owner of the connected connector, or null when there is none.
            Connector nextConn = connector.GetConnectedConnector();
            return nextConn?.Owner;
        }


        /// <summary>
        /// 依位置尋找下一個 Element
        /// </summary>
        /// <param name="connector">起始連接器</param>
        public static Element GetNextElementByPosition(Connector connector, SearchSystemFilter searchSystemFilter = SearchSystemFilter.ByName)
        {
            if (connector == null) return null;
            var doc = connector.Owner.Document;
            var point = connector.Origin;



            // Searches the connector's own document first. Only when that finds nothing are linked
            // or host documents tried.
            return FindOnDocument(doc, point, connector, searchSystemFilter)
                ?? GetNextElementInOtherDocument(connector, searchSystemFilter);
        }

        /// <summary>
        /// Gathers curves and family instances near the point, excluding the starting element and
        /// keeping only the given system name. It then returns the owner of the nearest candidate
        /// connector. A connector must lie within half the search range: with tolerance T, one 0.4T
        /// away qualifies and one 0.6T away does not.
        /// </summary>
        public static Element GetElementByPoint(Document doc, XYZ point, string sysName, ElementId exceptId)
        {
            var offsetTol = PointEqualTol;

            var elements = doc.GetElements<MEPCurve>(point, offsetTol)
             .Where(o => o.Id != exceptId)
             .Where(o => o.GetSystemName() == sysName);

            var familyInstances = doc.GetElements<FamilyInstance>(point, offsetTol)
                .Where(o => o.Id != exceptId)
                .Where(o => o.HasConnectors())
                    .Where(o => o.ContainsSystemName(sysName));

            var external = elements.GetAllConnectors().Concat(familyInstances.GetAllConnectors());

            Connector connector;

            Log.Info("找到數量：" + external.Count());
            connector = external.Where(c => c.Origin.DistanceTo(point) < offsetTol / 2).GetNearestConnector(point);
            if (connector == null) { return null; } else { Log.Info("找到距離最接近的擴展件" + connector.Origin.ToString()); return connector.Owner; }

        }


        /// <summary>
        /// Same nearest-connector rule as the name overload, with no system filter. It serves
        /// SearchSystemFilter.None.
        /// </summary>
        public static Element GetElementByPoint(Document doc, XYZ point, ElementId exceptId)
        {
            var offsetTol = PointEqualTol;
            Log.Info("尋找本端下一個擴展件" );

            var mepCurves = doc.GetElements<MEPCurve>(point, offsetTol)
             .Where(o => o.Id != exceptId);

            var familyInstances = doc.GetElements<FamilyInstance>(point, offsetTol)
                .Where(o => o.Id != exceptId)
                .Where(o => o.HasConnectors());

            var external = mepCurves.GetAllConnectors().Concat(familyInstances.GetAllConnectors());

            Connector connector;

            Log.Info("找到數量：" + external.Count());
            connector = external.Where(c => c.Origin.DistanceTo(point) < offsetTol / 2).GetNearestConnector(point);
            if (connector == null) { return null; } else { Log.Info("找到距離最接近的擴展件" + connector.Origin.ToString()); return connector.Owner; }
        }

        /// <summary>
        /// Filters by system class on each connector rather than on the element. Family instances
        /// without matching connectors simply contribute nothing.
        /// </summary>
        public static Element GetElementByPoint(Document doc, XYZ point, MEPSystemClassification systemClass, ElementId exceptId)
        {
            var offsetTol = PointEqualTol;

            var elements = doc.GetElements<MEPCurve>(point, offsetTol)
                .Where(o => o.Id != exceptId)
                .SelectMany(o => GetAllConnectors(o, systemClass));

            var familyInstances = doc.GetElements<FamilyInstance>(point, offsetTol)
                .Where(o => o.Id != exceptId)
                .SelectMany(o => GetAllConnectors(o, systemClass));

            var external = elements.Concat(familyInstances);

            Connector connector;

            Log.Info("找到數量：" + external.Count());
            connector = external.Where(c => c.Origin.DistanceTo(point) < offsetTol / 2).GetNearestConnector(point);
            if (connector == null) { return null; } else { Log.Info("找到距離最接近的擴展件" + connector.Origin.ToString()); return connector.Owner; }
        }

        /// <summary>
        /// 傳回符合系統種類的管路接頭
        /// </summary>
        private static IEnumerable<Connector> GetAllConnectors(Element element, MEPSystemClassification systemClass)
        {
            // A null element yields an empty sequence.
            if (element == null) return Enumerable.Empty<Connector>();
            return element.GetConnectors().Where(o => o.GetSystemClass() == systemClass);
        }

        /// <summary>
        /// Dispatches on the filter to one GetElementByPoint overload. A filter value that matches
        /// no case returns null. The starting connector's owner is always excluded.
        /// </summary>
        private static Element FindOnDocument(Document doc, XYZ point, Connector connectorInLinkOrCurrentDocument, SearchSystemFilter searchSystemFilter = SearchSystemFilter.ByName)
        {

            Log.Info("FindOnDocument" + searchSystemFilter.ToString());
            Element result = null;

            switch (searchSystemFilter)
            {
                case SearchSystemFilter.None:
                    result = GetElementByPoint(doc, point, connectorInLinkOrCurrentDocument.Owner.Id);
                    break;
                case SearchSystemFilter.ByName:
                    result = GetElementByPoint(doc, point, connectorInLinkOrCurrentDocument.GetSystemName(), connectorInLinkOrCurrentDocument.Owner.Id);
                    break;
                case SearchSystemFilter.ByType:
                    result = GetElementByPoint(doc, point, connectorInLinkOrCurrentDocument.GetSystemClass(), connectorInLinkOrCurrentDocument.Owner.Id);
                    break;
                default:
                    break;
            }

            return result;
        }



        #endregion



        #region Element In LinkDocument

        /// <summary>
        /// 於其他文件尋找
        /// </summary>
        public static Element GetNextElementInOtherDocument(Connector connector, SearchSystemFilter searchSystemFilter)
        {
            if (connector == null) return null;
            var doc = connector.Owner.Document;
            var point = connector.Origin;


            // From the host document only links are searched. From a linked document, the host is
            // tried first and then the links.
            if (doc.Equals(RevitUtility.CurrentDocument))
            {
                return GetNextElementInLinkDocument(connector, searchSystemFilter);
            }
            else
            {
                return GetNextElementInCurrentDocument(connector, searchSystemFilter)
                       ?? GetNextElementInLinkDocument(connector, searchSystemFilter);
            }




        }

        /// <summary>
        /// 尋找聯集檔案中下一隻
        /// </summary>
        /// <param name="connector">本檔端點</param>
        public static Element GetNextElementInLinkDocument(Connector connector, SearchSystemFilter searchSystemFilter)
        {

            var linkedDocuments = RevitUtility.LinkedDocuments;

            if (linkedDocuments == null || !linkedDocuments.Any()) return null;

            Log.Info("聯集中找下一隻");


            //本專案所在的檔案點位修正值
            var currentDocPoint = connector.Origin;
            // Finds the link that holds the connector's own document. If there is one, the point
            // is shifted by that link transform's origin into host coordinates.
            var chuck = linkedDocuments.FirstOrDefault(o => o.Document != null && o.Document.Equals(connector.Owner.Document));

            if (chuck != null) { currentDocPoint = connector.Origin + chuck.Transform.Origin; }
            Log.Info("聯集檔的數量" + linkedDocuments.Count().ToString());

            // Tries every link whose region contains the host point, converting the point into
            // each link's coordinates. The first element found wins.
            var founds = linkedDocuments.Where(o => o.Document != null && o.ContainsPoint(currentDocPoint));

            if (!founds.Any()) return null;
            Log.Info("在聯集檔案包含此端點的的檔案找下一隻數量：" + founds.Count().ToString());
            foreach (var document in founds)
            {
                Log.Info("在聯集檔案中的檔案找下一隻：" + document.Document.PathName);
                var point = document.GetPointInDocument(currentDocPoint);
                Log.XYZ(point);
                var element = FindOnDocument(document.Document, point, connector, searchSystemFilter);
                Log.Element(element);
                if (element != null) return element;
            }



            return null;
        }
        /// <summary>
        /// Uses only the first link of the connector's document that contains its origin. Before
        /// searching, it calls CreateModelLineBox on the connector's document around the converted
        /// point.
        /// </summary>
        public static Element GetNextElementInLinkDocumentOld(Connector connectorInCurrentDocument, SearchSystemFilter searchSystemFilter = SearchSystemFilter.ByName)
        {
            Log.Info("找尋聯集檔案中的擴充件");
            var doc = connectorInCurrentDocument.Owner.Document;
            if (!doc.HasLinkDocuments()) return null;

            var linkedDocuments = RevitUtility.GetLinkedDocuments(doc);

            Log.Info("嘗試找到聯集檔案中的連接檔案");
            var linkDoc = linkedDocuments.FirstOrDefault(o => o.ContainsPoint(connectorInCurrentDocument.Origin));
            Log.Info("找到了");
            if (linkDoc == null) return null;
            Log.Info("轉換點");
            var point = linkDoc.GetPointInDocument(connectorInCurrentDocument.Origin);
            // Corners sit PointEqualTol below and above the point on each axis.
            XYZ p1 = new XYZ(point.X - PointEqualTol, point.Y - PointEqualTol, point.Z - PointEqualTol);
            XYZ p2 = new XYZ(point.X + PointEqualTol, point.Y + PointEqualTol, point.Z + PointEqualTol);

            //建立一個盒子，
            doc.CreateModelLineBox(p1, p2);

            return FindOnDocument(linkDoc.Document, point, connectorInCurrentDocument, searchSystemFilter);
        }

        /// <summary>
        /// 在本文件尋找
        /// </summary>
        /// <param name="connectorInLinkDocument">聯集文件端點</param>
        public static Element GetNextElementInCurrentDocument(Connector connectorInLinkDocument, SearchSystemFilter searchSystemFilter)
        {
            // Finds the link instance whose document contains the owner's id, then shifts the
            // origin by that instance's transform origin into host coordinates.
            var linkedElement = connectorInLinkDocument.Owner;
            var linkDoc = RevitUtility.CurrentDocument.GetElements<RevitLinkInstance>().FirstOrDefault(o => o.GetLinkDocument().Contains(linkedElement.Id));
            if (linkDoc == null) return null;
            var point = linkDoc.GetTransform().Origin + connectorInLinkDocument.Origin;
            return FindOnDocument(RevitUtility.CurrentDocument, point, connectorInLinkDocument, searchSystemFilter);
        }

        #endregion



        #region XElement I/O

        public XElement ToXElement()
        {
            XElement xe = new XElement("Node");
            Save(xe);
            return xe;
        }

        /// <summary>
        /// Never reset, so a node is written in full only once. A later ToXElement on it, such as
        /// from a second parent after a loop, yields an empty "Node" element.
        /// </summary>
        private bool IsSave = false;
        public void Save(XElement xe)
        {
            if (IsSave) return;
            xe.SetAttributeValue("Doc", Element.Document.PathName);
            xe.SetAttributeValue("Type", Element.GetType().ToString());
            xe.SetAttributeValue("Name", Element.Name);
            xe.SetAttributeValue("Id", Element.Id.IntegerValue);
            xe.SetAttributeValue("Mark", Element.GetMark());
            // IsLoop is written under the name IsEndNode.
            xe.SetAttributeValue("IsEndNode", IsLoop);
            IsSave = true;
            // Children are nested in the order Next, Branch, Branch2, then the side branches,
            // mirroring the SearchNext order.
            if (NextNode != null) xe.Add(NextNode.ToXElement());
            if (BranchNode != null) xe.Add(BranchNode.ToXElement());
            if (Branch2Node != null) xe.Add(Branch2Node.ToXElement());
            if (BranchSideNode.Count > 0)
            {
                foreach (var t in BranchSideNode)
                {
                    xe.Add(t.ToXElement());
                }
            }
        }

        #endregion



    }
}
