/*
 * Walks a connected Revit MEP network outward from one start element by following connector links,
 * and records the path as a tree of ElementNode objects. In that tree, Next holds the main run,
 * SubElementNode holds side branches, and each child points back through Preview. A caller either
 * builds the object around an element or node, or builds it around a UIDocument and then calls
 * PickFirstElement or PickFirstNearElement to choose the start. DoSearch then runs MainAction,
 * which recurses through doSearchNode; each neighbour found by getConnectorAimIfConnected is
 * checked by doAddElems against the optional type filter and recorded in listResultElement.
 * Reaching any element a second time aborts the walk, which DoSearch reports as false, and
 * GetListRoot and GetAllElement read the finished tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    /// <summary>
    /// listResultElement lives as long as the instance and is never emptied, so a second search on
    /// the same object fails as soon as it meets an element recorded by the first; use a fresh
    /// instance for each search.
    /// </summary>
    public class SearchBranch
    {
        /// <summary>
        /// 搜索结果
        /// </summary>
        private List<Element> listResultElement;
        /// <summary>
        /// 搜索到的构件类型，如搜到符合条件的构件则不再继续搜索，添加的时候应保证搜索类型无继承关系
        /// </summary>
        private List<ElementType> listSearchElementType;
        /// <summary>
        /// 构件本身
        /// </summary>
        private Element m_elementIn;
        /// <summary>
        /// 链表的起始节点
        /// </summary>
        private ElementNode m_nodeRoot;
        /// <summary>
        /// 是否使用筛选器
        /// </summary>
        private bool blnUserChooseFilter;

        /// <summary>
        /// Only the UIDocument constructors set these three (the two-argument AllelementUI also
        /// sets the last two); element-based instances leave m_uiDoc null, which is how the pick
        /// methods detect that no UI document is available.
        /// </summary>
        private UIDocument m_uiDoc;
        private Document Doc;
        private Autodesk.Revit.UI.Selection.Selection rvtSelection;
        /// <summary>
        /// Uses the given node as the ready-made root and leaves the filter off, so doAddElems
        /// accepts every connected neighbour; equipment nodes are kept but not walked past.
        /// </summary>
        public SearchBranch(ElementNode elemNode)
        {
            listResultElement = new List<Element>();
            listSearchElementType = new List<ElementType>();
            m_nodeRoot = elemNode;
            m_elementIn = elemNode.Element;

        }

        /// <summary>
        /// 类构造函数
        /// </summary>
        /// <param name="elemNode">输入的构件节点</param>
        /// <param name="searchType">设定搜索的拓扑树构件类型</param>
        public SearchBranch(ElementNode elemNode, List<ElementType> searchType)
        {
            listResultElement = new List<Element>();
            listSearchElementType = new List<ElementType>();
            m_nodeRoot = elemNode;
            m_elementIn = elemNode.Element;
            // The field now refers to the caller's list object; blnUserChooseFilter stays false
            // here, so doAddElems ignores this list and it only decides, through the Equiment
            // check in doSearchNode, whether the walk continues past equipment.
            listSearchElementType = searchType;
        }


        /// <summary>
        /// 类构造函数
        /// </summary>
        /// <param name="uiDoc">当前UIDocument实例</param>
        public SearchBranch(UIDocument uiDoc)
        {
            // No start element is set here; PickFirstElement or PickFirstNearElement must run
            // before DoSearch(), which otherwise throws because m_elementIn is null.
            listResultElement = new List<Element>();
            listSearchElementType = new List<ElementType>();
            m_uiDoc = uiDoc;
            Doc = uiDoc.Document;
            rvtSelection = uiDoc.Selection;
        }

        /// <summary>
        /// 生成 搜索某类构件树枝
        /// </summary>
        /// <param name="uiDoc">当前UIDocument实例</param>
        /// <param name="searchType">搜索构件的类型</param>
        public SearchBranch(ElementType searchType, UIDocument uiDoc)
        {
            listResultElement = new List<Element>();
            listSearchElementType = new List<ElementType>();
            m_uiDoc = uiDoc;
            Doc = uiDoc.Document;
            rvtSelection = uiDoc.Selection;
            blnUserChooseFilter = true;
            // FamilyInstance is always allowed beside the requested type, so nodes classified as
            // FamilyInstance keep a branch going; RvtTypeConvert then widens Duct or Pipe to
            // include its flexible variant.
            listSearchElementType.Add(ElementType.FamilyInstance);
            RvtTypeConvert(searchType);
        }

        /// <summary>
        /// 生成 搜索2个类构件树枝
        /// </summary>
        /// <param name="uiDoc">当前UIDocument实例</param>
        /// <param name="searchType1">搜索构件的类型</param>
        /// <param name="searchType2">搜索构件的类型</param>
        public SearchBranch(ElementType searchType1, ElementType searchType2, UIDocument uiDoc)
        {
            listResultElement = new List<Element>();
            listSearchElementType = new List<ElementType>();
            m_uiDoc = uiDoc;
            Doc = uiDoc.Document;
            rvtSelection = uiDoc.Selection;
            blnUserChooseFilter = true;
            listSearchElementType.Add(ElementType.FamilyInstance);
            // Example: with Pipe and Duct the list becomes FamilyInstance, Pipe, FlexPipe, Duct,
            // FlexDuct; passing Pipe and FlexPipe adds the pair twice, which only duplicates
            // entries that are checked by equality.
            RvtTypeConvert(searchType1);
            RvtTypeConvert(searchType2);


        }

        /// <summary>
        /// 选择一个构件，并获取离它最近点作为搜索起始节点
        /// </summary>
        /// <param name="selectionFilter">筛选器</param>
        /// <param name="tip">备注</param>
        public void PickFirstElement(ISelectionFilter selectionFilter, string tip)
        {
            // Only instances built from a UIDocument can pick; otherwise STR_Error_SearchBranch_1
            // is thrown.
            if (m_uiDoc != null)
            {
                // PickObject blocks until the user picks an element that passes selectionFilter; a
                // cancelled pick surfaces as an exception that is not caught here.
                Reference reference = rvtSelection.PickObject(ObjectType.Element, selectionFilter, tip);
                //选定构件
                Element elem = Doc.GetElement(reference);
                //点击处点
                XYZ pick_Point = reference.GlobalPoint;
                //赋值构件
                m_elementIn = elem;
                //生成构件节点
                ElementNode elementNode = new ElementNode(elem);
                //遍历构件的ConnectorManager
                ConnectorSetIterator iterator = elementNode.GetCSI();
                //距离最近的ConnectorManager构件
                Connector targetConnector = null;
                // The start value of 10000 (Revit internal units) acts as a limit: a connector
                // farther than that from the click is never chosen, and if none is closer,
                // targetConnector stays null. Example: connectors at 0.5 and 2.0 from the click
                // give the 0.5 one.
                double value = 10000d;
                double tempDis = -1;
                while (iterator.MoveNext())
                {
                    Connector pConnector = iterator.Current as Connector;
                    if (pConnector != null)
                    {
                        tempDis = pick_Point.DistanceTo(pConnector.Origin);
                        if (tempDis < value)
                        {
                            value = tempDis;
                            targetConnector = pConnector;
                        }
                    }
                }
                // The temporary elementNode only served to enumerate connectors; the root is
                // rebuilt with the chosen connector in the same argument position where
                // doSearchNode passes the connector a neighbour was reached through.
                m_nodeRoot = new ElementNode(elem, targetConnector);
            }
            else
            {
                throw new Exception(Properties.Resources.STR_Error_SearchBranch_1);
            }

        }
        /// <summary>
        /// 选择一个构件，并获取离它最远点作为搜索起始节点
        /// </summary>
        /// <param name="selectionFilter">筛选器</param>
        /// <param name="tip">备注</param>
        public void PickFirstNearElement(ISelectionFilter selectionFilter, string tip)
        {
            if (m_uiDoc != null)
            {
                Reference reference = rvtSelection.PickObject(ObjectType.Element, selectionFilter, tip);
                //选定构件
                Element elem = Doc.GetElement(reference);
                //点击处点
                XYZ pick_Point = reference.GlobalPoint;
                //赋值构件
                m_elementIn = elem;
                //生成构件节点
                ElementNode elementNode = new ElementNode(elem);
                //遍历构件的ConnectorManager
                ConnectorSetIterator iterator = elementNode.GetCSI();
                //距离最远的ConnectorManager构件
                Connector targetConnector = null;
                // Unlike PickFirstElement this keeps the largest distance, so connectors at 0.5
                // and 2.0 give the 2.0 one; because it starts at 0 with a strict comparison, a
                // connector lying exactly at the click point is never selected.
                double value = 0d;
                double tempDis = -1;
                while (iterator.MoveNext())
                {
                    Connector pConnector = iterator.Current as Connector;
                    if (pConnector != null)
                    {
                        tempDis = pick_Point.DistanceTo(pConnector.Origin);
                        if (tempDis > value)
                        {
                            value = tempDis;
                            targetConnector = pConnector;
                        }
                    }
                }
                m_nodeRoot = new ElementNode(elem, targetConnector);
            }
            else
            {
                throw new Exception(Properties.Resources.STR_Error_SearchBranch_1);
            }

        }

        /// <summary>
        /// 类构造函数
        /// </summary>
        /// <param name="elem">节点构件</param>
        public SearchBranch(Element elem)
        {
            // No filter and no root node; MainAction builds the root from elem at search time, and
            // the pick methods throw because m_uiDoc stays null.
            listResultElement = new List<Element>();
            listSearchElementType = new List<ElementType>();
            m_elementIn = elem;
        }



        /// <summary>
        /// 类构造函数
        /// <param name="elem">节点构件</param>
        /// <param name="searchType">设定搜索的拓扑树构件类型</param>
        /// </summary>
        public SearchBranch(Element elem, ElementType searchType)
        {
            listResultElement = new List<Element>();
            listSearchElementType = new List<ElementType>();
            m_elementIn = elem;
            blnUserChooseFilter = true;
            listSearchElementType.Add(ElementType.FamilyInstance);
            RvtTypeConvert(searchType);
        }
        /// <summary>
        /// 类构造函数
        /// </summary>
        /// <param name="elem">节点构件</param>
        /// <param name="searchType1">设定搜索的拓扑树构件类型</param>
        /// <param name="searchType2">设定搜索的拓扑树构件类型</param>
        public SearchBranch(Element elem, ElementType searchType1, ElementType searchType2)
        {
            listResultElement = new List<Element>();
            listSearchElementType = new List<ElementType>();
            m_elementIn = elem;
            blnUserChooseFilter = true;
            listSearchElementType.Add(ElementType.FamilyInstance);
            RvtTypeConvert(searchType1);
            RvtTypeConvert(searchType2);

        }
        /// <summary>
        /// 类构造函数
        /// </summary>
        /// <param name="elem">节点构件</param>
        /// <param name="searchType1">设定搜索的拓扑树构件类型</param>
        /// <param name="searchType2">设定搜索的拓扑树构件类型</param>
        /// <param name="searchType3">设定搜索的拓扑树构件类型</param>
        public SearchBranch(Element elem, ElementType searchType1, ElementType searchType2, ElementType searchType3)
        {
            listResultElement = new List<Element>();
            listSearchElementType = new List<ElementType>();
            m_elementIn = elem;
            blnUserChooseFilter = true;
            listSearchElementType.Add(ElementType.FamilyInstance);
            RvtTypeConvert(searchType1);
            RvtTypeConvert(searchType2);
            RvtTypeConvert(searchType3);

        }
        /// <summary>
        /// 类构造函数
        /// </summary>
        /// <param name="elem">节点构件</param>
        /// <param name="searchType">设定搜索的拓扑树构件类型</param>
        public SearchBranch(Element elem, List<ElementType> searchType)
        {
            listResultElement = new List<Element>();
            listSearchElementType = new List<ElementType>();
            m_elementIn = elem;
            blnUserChooseFilter = true;
            // Unlike the other filtered constructors, the list is used as given: FamilyInstance is
            // not added and Pipe or Duct is not paired with its flexible variant, so the list must
            // name every type that should keep a branch going; the field also shares the caller's
            // list object.
            listSearchElementType = searchType;
        }

        /// <summary>
        /// 搜索拓扑树-链表
        /// </summary>
        /// <returns>搜索是否成功</returns>
        public bool DoSearch()
        {
            // A missing start element is reported by exception, while any failure inside the walk,
            // including the duplicate check in doAddElems, becomes false; the tree and result list
            // keep whatever was built before the failure.
            if (m_elementIn == null)
            {
                throw new Exception(Properties.Resources.STR_Error_SearchBranch_1);
            }
            else
            {
                try
                {
                    MainAction();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// 搜索拓扑树-链表
        /// </summary>
        /// <returns>搜索是否成功</returns>
        public bool DoSearch(ElementNode Node)
        {
            // Node must be non-null because its Element is read before the check; it replaces any
            // earlier root, but listResultElement keeps its earlier entries.
            m_elementIn = Node.Element;
            m_nodeRoot = Node;
            if (m_elementIn == null)
            {
                throw new Exception(Properties.Resources.STR_Error_SearchBranch_1);
            }
            else
            {
                try
                {
                    MainAction();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 将Revit构件ElementType转换为Autodesk.Revit.DB.ElementType,因为风管还有细分类型，因此这里加载处理
        /// </summary>
        /// <param name="d">ElementType定义类型</param>
        private void RvtTypeConvert(ElementType d)
        {
            // Example: Duct gives Duct and FlexDuct, FlexPipe gives Pipe and FlexPipe, and any
            // other type, such as Equiment, is added alone.
            if (ElementType.Duct == d || ElementType.FlexDuct == d)
            {
                listSearchElementType.Add(ElementType.Duct);
                listSearchElementType.Add(ElementType.FlexDuct);
            }
            else if (ElementType.Pipe == d || ElementType.FlexPipe == d)
            {
                listSearchElementType.Add(ElementType.Pipe);
                listSearchElementType.Add(ElementType.FlexPipe);
            }
            else
            {
                listSearchElementType.Add(d);
            }
        }

        /// <summary>
        /// 开始处理 构建Node表
        /// </summary>
        private void MainAction()
        {
            // Element-based constructors leave m_nodeRoot null, so the root is built here; the
            // root element itself never passes through doAddElems, so it is not in
            // listResultElement and the duplicate check does not cover it.
            if (m_nodeRoot == null)
            {
                m_nodeRoot = new ElementNode(m_elementIn);
            }
            doSearchNode(m_nodeRoot);
        }

        /// <summary>
        /// 向ResultElements中添加构件元素，仅过滤性过滤，不做本身的重复过滤
        /// </summary>
        /// <param name="eType">被过滤构件元素</param>
        /// <returns>构件已存在时返回true，否则添加并返回false</returns>
        private bool doAddResultElem(Element eType)
        {

            // Elements are compared by ElementId in a linear scan, so recording n elements costs
            // on the order of n² comparisons; true means the element was already present and
            // nothing was added.
            foreach (Element item in listResultElement)
            {
                if (item.Id == eType.Id)
                {
                    return true;
                }
            }
            listResultElement.Add(eType);
            return false;
        }

        /// <summary>
        /// 递归树搜索
        /// </summary>
        /// <param name="d">ElementNode类型</param>
        private void doSearchNode(ElementNode d)
        {
            // An equipment node is reached only after its parent has linked and recorded it;
            // unless Equiment is searched for, the walk stops here and the node's links are
            // emptied so the tree ends at it. With the filter on and Equiment unlisted, doAddElems
            // has already rejected such nodes, so this mostly matters with the filter off or for
            // an equipment root.
            if (d.Type == ElementType.Equiment && !listSearchElementType.Contains(ElementType.Equiment))
            {
                d.Next = null;
                if (d.SubElementNode != null)
                {
                    d.SubElementNode.Clear();
                }
                if (d.SubConnectors != null)
                {
                    d.SubConnectors.Clear();
                }
                return;
            }

            //检查无效的ConnectorOut
            else if (d.ConnectorOut == null)
            {
                //检查是否已经无连接件，如存在未处理连接件，则进入subelement
                if (d.SubConnectors != null)
                {
                    //检查子连接件是否存在内嵌关系

                    foreach (var item in d.SubConnectors)
                    {
                        // With no outgoing connector the node acts as a branching point: each side
                        // connector linked to another element yields a child node, and accepted
                        // children are appended to SubElementNode.
                        Connector iter = getConnectorAimIfConnected(item);
                        if (iter != null)
                        {
                            ElementNode nodde = new ElementNode(iter.Owner, iter);
                            if (doAddElems(nodde))
                            {
                                d.SubElementNode.Add(nodde);
                            }
                        }
                    }

                    // Children are walked depth-first only after all have been collected; Preview
                    // is set before recursing so each child can reach its parent.
                    foreach (var item in d.SubElementNode)
                    {
                        item.Preview = d;
                        doSearchNode(item);
                    }
                }
            }

            else
            {
                // The main run is followed and fully walked before this node's side connectors are
                // examined, so the Next chain is built before any SubElementNode branch here.
                Connector nextConnector = getConnectorAimIfConnected(d.ConnectorOut);
                //检查下一件下是否存在
                if (nextConnector != null)
                {
                    ElementNode nodde = new ElementNode(nextConnector.Owner, nextConnector);
                    // A rejected node is neither linked nor walked. With a filter on, any part
                    // whose type is not in listSearchElementType ends this branch. This node's own
                    // sub connectors are still turned into branches below.
                    if (doAddElems(nodde))
                    {
                        d.Next = nodde;
                        nodde.Preview = d;
                        doSearchNode(nodde);
                    }
                    // Side branches here are handled the same way as for a node without
                    // ConnectorOut. Because every add goes through the duplicate check, an element
                    // reachable both from the main run and from a side connector, as in a closed
                    // loop, makes doAddElems throw and the whole search fail.
                    if (d.SubConnectors != null)
                    {
                        foreach (var item in d.SubConnectors)
                        {
                            Connector iter = getConnectorAimIfConnected(item);
                            if (iter != null)
                            {
                                ElementNode nodde1 = new ElementNode(iter.Owner, iter);
                                if (doAddElems(nodde1))
                                {
                                    d.SubElementNode.Add(nodde1);
                                }
                            }
                        }

                        foreach (var item in d.SubElementNode)
                        {
                            item.Preview = d;
                            doSearchNode(item);
                        }
                    }
                }
                else if (d.SubConnectors != null)
                {
                    // An unconnected outgoing connector ends the main run, but the side connectors
                    // are still expanded.
                    foreach (var item in d.SubConnectors)
                    {
                        Connector iter = getConnectorAimIfConnected(item);
                        if (iter != null)
                        {
                            ElementNode nodde2 = new ElementNode(iter.Owner, iter);
                            if (doAddElems(nodde2))
                            {
                                d.SubElementNode.Add(nodde2);
                            }
                        }
                    }

                    foreach (var item in d.SubElementNode)
                    {
                        item.Preview = d;
                        doSearchNode(item);
                    }
                }

            }
        }
        /// <summary>
        /// 过滤类型，如符合设定类型则添加
        /// </summary>
        /// <param name="eleType">被过滤元素类型</param>
        /// <returns>是否添加成功</returns>
        private bool doAddElems(ElementNode eleType)
        {
            //遍历链表，如重复添加则抛出异常
            //添加合适的元素
            ElementType tp = eleType.Type;
            // With the filter off every node passes; with it on, the node's Type must equal an
            // entry of listSearchElementType. Example: the list FamilyInstance, Pipe, FlexPipe
            // accepts a Pipe node and rejects a Duct node, which then ends that branch.
            bool blnChecked = false;
            if (!blnUserChooseFilter)
            {
                blnChecked = true;
            }
            else
            {
                foreach (ElementType item in listSearchElementType)
                {

                    if (tp == item)
                    {
                        blnChecked = true;
                        break;
                    }

                }
            }

            if (blnChecked)
            {
                // Only accepted nodes are recorded; a second visit to the same element throws
                // STR_Error_SearchBranch_3, which unwinds the recursion up to DoSearch. Rejected
                // nodes are never recorded, so meeting them again causes no error.
                if (doAddResultElem(eleType.Element))
                {
                    throw new System.Exception(Properties.Resources.STR_Error_SearchBranch_3);
                }
            }
            return blnChecked;
        }
        /// <summary>
        /// 如果连接件存在连接，则返回连接件
        /// </summary>
        /// <param name="connectorIn">输入的Connector</param>
        /// <returns>有连接的连接件</returns>
        private Connector getConnectorAimIfConnected(Connector connectorIn)
        {
            // Stays null for a null or unconnected connector, or when no suitable partner is
            // found.
            Connector returnCon = null;
            if (connectorIn != null)
            {
                if (connectorIn.IsConnected)
                {

                    // AllRefs is scanned for connectors of other elements, compared by owner
                    // UniqueId, and only End, Curve or Physical connectors count, so logical and
                    // other kinds are not followed; the first match wins and any further partners
                    // are ignored.
                    ConnectorSetIterator allref = connectorIn.AllRefs.ForwardIterator();
                    while (allref.MoveNext())
                    {
                        Connector tempTemp = allref.Current as Connector;
                        if (tempTemp != null && tempTemp.Owner.UniqueId != connectorIn.Owner.UniqueId)
                        {
                            //存在连接
                            if (tempTemp.ConnectorType == ConnectorType.End || tempTemp.ConnectorType == ConnectorType.Curve
                                || tempTemp.ConnectorType == ConnectorType.Physical)
                            {
                                returnCon = tempTemp;
                                break;
                            }
                        }
                    }
                }
            }
            return returnCon;
        }

        /// <summary>
        /// 获取树的根节点
        /// </summary>
        /// <returns>树的根节点</returns>
        public ElementNode GetListRoot()
        {

            // Null until a node has been supplied by a constructor, a pick or DoSearch(Node), or
            // until MainAction has built one.
            return m_nodeRoot;
        }

        /// <summary>
        /// 获取节点构件
        /// </summary>
        /// <returns>构件</returns>
        public Element GetElementIn()
        {

            return m_elementIn;
        }

        /// <summary>
        /// 生成TreeView
        /// </summary>
        /// <returns>空值</returns>
        private System.Windows.Forms.TreeView AllelementUI()
        {
            // The walk only shows message boxes and selects an element; the returned TreeView is
            // always null.
            AddNodeElementToTree(m_nodeRoot);

            return null;
        }

        /// <summary>
        /// 2022-08-27增加，测试所有构件选中功能
        /// </summary>
        private System.Windows.Forms.TreeView AllelementUI(Autodesk.Revit.UI.Selection.Selection selection, Document PDoc)
        {
            // Replaces the selection and document used by AddNodeElementToTree before walking.
            rvtSelection = selection;
            Doc = PDoc;
            AddNodeElementToTree(m_nodeRoot);
            // Shows how many nodes have been visited; because iTest is never reset, a second call
            // shows a running total.
            System.Windows.Forms.MessageBox.Show(iTest.ToString());
            return null;
        }

        /// <summary>
        /// Shared across calls and never reset, so only the first node visited over the instance's
        /// lifetime is added to the selection.
        /// </summary>
        int iTest = 0;
        /// <summary>
        /// 2022-08-27增加，测试所有构件选中功能
        /// </summary>
        private void AddNodeElementToTree(ElementNode d)
        {
            // Visits the node, then its whole Next chain, then its SubElementNode children. Each
            // node shows a message box and calls Doc.Regenerate, so Doc and rvtSelection must be
            // set, which only the UIDocument constructors or the two-argument AllelementUI do.
            if (d == null)
            {
                return;
            }

            System.Windows.Forms.MessageBox.Show(d.Type.ToString());
            iTest = iTest + 1;
            if (iTest == 1)
            {
                Assist.RevitVersionFuncs.AddToSelection(rvtSelection, d.Element);
            }
            Doc.Regenerate();
            AddNodeElementToTree(d.Next);
            if (d.SubElementNode != null)
            {
                foreach (var item in d.SubElementNode)
                {
                    AddNodeElementToTree(item);
                }
            }
        }
        /// <summary>
        /// 返回树的所有表面构件集合
        /// </summary>
        public void GetAllElement(ElementNode en, ref List<MEPCurve> listElement)
        {
            // Appends to listElement without clearing it, so the list must already exist, and
            // reusing it across calls yields repeats; order is node, Next chain, then side
            // branches.
            if (en == null) { return; }
            Element element = en.Element;
            // FlexPipe and FlexDuct are separate Revit classes rather than subclasses of Pipe or
            // Duct, so flexible segments and fittings are left out even when they are in the tree.
            if (element is Conduit || element is CableTray || element is Pipe || element is Autodesk.Revit.DB.Mechanical.Duct)
            {
                listElement.Add((MEPCurve)element);
            }
            GetAllElement(en.Next, ref listElement);
            if (en.SubElementNode != null)
            {
                foreach (var item in en.SubElementNode)
                {
                    GetAllElement(item, ref listElement);
                }
            }
        }
    }





}
