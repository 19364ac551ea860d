/*
 * Builds a graph of column-foot profile parts, edits it, and derives profile loops and center-line
 * curves from it. The constructor turns the parts into nodes where parts meet, using the inherited
 * InitData. Depending on the edge-editing flag, it then detaches parts that run from a node whose
 * point counts as moved to one that does not. Each node's Tag holds a Boolean string that IsValid
 * reads back, and that flag decides which parts count as ends, which get reshaped and which get
 * shown. GetLength, ResetLength and SetChecked work on the stored graph, and
 * GetEdgeLoopsByEdgeList builds its working copy from that graph on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using NorvaDor;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Curve = Autodesk.Revit.DB.Curve;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;

namespace AlnoVia.StructurePoleSuit
{
    /// <summary>
    /// 柱脚轮廓搜索器
    /// </summary>
    public class ColumnLoopSearcher : BaseColumnLoopSearcher
    {
        /// <summary>
        /// Graph built by the constructor and kept for the searcher's lifetime. Every public query
        /// and setter walks it, and GetSelect2DNodeList reads poles and tags from it to build its
        /// working copy.
        /// </summary>
        List<Structure2DNode> m_NodeList;
        /// <summary>
        /// 根据边界线段获取轮廓
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="partList"></param>
        /// <param name="isSearchEdgeLoops"></param>
        /// <param name="selecetBoxMin"></param>
        /// <param name="selecetBoxMax"></param>
        /// <param name="pointTag"></param>
        /// <param name="bIsEdgeComponentEditing"></param>
        public ColumnLoopSearcher( ExternalCommandData commandData,
                                                           List<ColumnProfilePart> partList,
                                                           bool isSearchEdgeLoops,
                                                           XYZ selecetBoxMin = null,
                                                           XYZ selecetBoxMax = null,
                                                           Dictionary<XYZ, bool> pointTag = null,
                                                           bool  bIsEdgeComponentEditing = false )
            : base(commandData, isSearchEdgeLoops, selecetBoxMin, selecetBoxMax, pointTag)
        {
            m_NodeList = new List<Structure2DNode>();
            m_Revit = commandData;
            m_IsSearchEdgeLoops = isSearchEdgeLoops;

            // List<T> is not covariant, so a List<ColumnProfilePart> cannot be passed where a
            // List<Structure2DPole> is expected. The parts are therefore copied into a base-typed
            // list first.
            List<Structure2DPole> selectList = new List<Structure2DPole>();
            foreach (var pole in partList)
            {
                selectList.Add(pole);
            }
            // InitData fills m_NodeList from the parts. Both adjustment methods below need the
            // filled list, so this call must come first.
            InitData(selectList, ref m_NodeList);

            // Both modes detach parts that run from a moved node to an unmoved one. Editing mode
            // keeps parts that join two unmoved nodes, while the normal mode removes them.
            if( true == bIsEdgeComponentEditing )
            {
                AdjustPolesByMoveNodeEditing( ref m_NodeList );
            }
            else
            {
                AdjustPolesByMoveNode( ref m_NodeList );
            }

        }

        /// <summary>
        /// 通过边线获取轮廓数据
        /// </summary>
        /// <param name="profileEdgeLoop"></param>
        /// <param name="showCenterCurve"></param>
        /// <param name="hideCenterCurve"></param>
        public void GetEdgeLoopsByEdgeList(ref List<List<Curve>>              profileEdgeLoop, 
                                                                        ref List<KeyValuePair<string, Curve>> showCenterCurve, 
                                                                        ref List<KeyValuePair<string, Curve>> hideCenterCurve)
        {
            // Works on a rebuilt node list instead of m_NodeList. AmendEndNodes moves end-node
            // positions between the two TrimAllNode calls. DealOneNodeLink then fills both curve
            // lists from the result, and GetProfileCurves adds the loops.
            List<Structure2DNode> tempNodes = GetSelect2DNodeList();

            TrimAllNode( ref tempNodes );
            AmendEndNodes( ref tempNodes );
            TrimAllNode( ref tempNodes );
            DealOneNodeLink(tempNodes, ref showCenterCurve, ref hideCenterCurve);
            GetProfileCurves(tempNodes,ref profileEdgeLoop);
        }

        public List<ColumnProfilePart> GetCurrentEndPartList()
        {
            // End parts of the stored graph, chosen by the rules in GetEndPartList.
            return GetEndPartList( m_NodeList );
        }

        /// <summary>
        /// Matches ids by IntegerValue and returns the ExtendLength of the first pole found. It
        /// returns 0 when no pole carries the id, so a missing id looks the same as a stored length
        /// of 0.
        /// </summary>
        public double GetLength( ElementId componentId )
        {
            foreach (var node in m_NodeList)
            {
                XYZ pos = node.Position;
                foreach (var pole in node.PoleList)
                {
                    if( pole.ComponentId.IntegerValue == componentId.IntegerValue )
                    {
                        return ((ColumnProfilePart)pole).ExtendLength;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Every pole in every node that carries the id is updated, not only the first one. An
        /// unknown id changes nothing.
        /// </summary>
        public void ResetLength(ElementId componentId, double newLength)
        {
            foreach (var node in m_NodeList)
            {
                XYZ pos = node.Position;
                foreach (var pole in node.PoleList)
                {
                    if (pole.ComponentId.IntegerValue == componentId.IntegerValue)
                    {
                        ((ColumnProfilePart)pole).ExtendLength = newLength;
                    }
                }
            }
        }

        /// <summary>
        /// Checked is read by GetSelect2DNodeList, which removes unchecked parts from the working
        /// copy when their far node is found.
        /// </summary>
        public void SetChecked(ElementId componentId, bool isChecked)
        {
            foreach (var node in m_NodeList)
            {
                XYZ pos = node.Position;
                foreach (var pole in node.PoleList)
                {
                    if (pole.ComponentId.IntegerValue == componentId.IntegerValue)
                    {
                        ((ColumnProfilePart)pole).Checked = isChecked;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a working copy of the graph. Each distinct pole is copied once, InitData rebuilds
        /// the nodes from the copies, and each new node takes the Tag of the stored node at the
        /// same position. Unchecked poles are then cut out.
        /// </summary>
        private List<Structure2DNode> GetSelect2DNodeList()
        {
            List<Structure2DPole> poleList = new List<Structure2DPole>();
            foreach (var node in m_NodeList)
            {
                foreach (var pole in node.PoleList)
                {
                    ColumnProfilePart tempPart = (ColumnProfilePart)pole;
                    ColumnProfilePart temp = new ColumnProfilePart( tempPart );
                    
                    // The copy is compared by SameAs against the stored part. This way a pole met
                    // again under a second node is not copied twice.
                    if (poleList.FindIndex(p => p.SameAs(tempPart)) <= -1)
                    {
                        poleList.Add(temp);
                    }
                }
            }

            //初始化节点数据
            List<Structure2DNode> nodeList = new List<Structure2DNode>();
            InitData( poleList, ref nodeList );

            for( int i = 0; i < nodeList.Count; i++ )
            {
                Structure2DNode node = nodeList[i];
                XYZ pos = node.Position;
                // A node with no stored counterpart gets the tag "1". Convert.ToBoolean does not
                // accept "1", so IsValid reads such nodes as false.
                Structure2DNode invalidNode = FindNodeByPos(m_NodeList, pos);
                if( null == invalidNode )
                {
                    node.Tag = "1";
                }
                else
                {
                    node.Tag = invalidNode.Tag;
                }

                for (int j = 0; j < node.PoleList.Count; j++)
                {
                    Structure2DPole pole = node.PoleList[j];
                    // An unchecked pole is removed from both of its nodes, and j steps back
                    // because RemoveEdge shifts the later poles down. If the far node cannot be
                    // found, the pole stays.
                    if (((ColumnProfilePart) pole).Checked == false)
                    {
                        Structure2DNode otherNode = FindNodeByPos(nodeList, pole.CurOutNodePosition(pos));
                        if( null != otherNode )
                        {
                            List<int> connectPoleIndexs = otherNode.FindLinkPoleWithOtherNode( pos );
                            otherNode.RemoveSortEdges(connectPoleIndexs);
                            node.RemoveEdge(j);
                            j--;
                        }
                    }
                }
            }

            // Drops nodes left with no poles. The i-- keeps RemoveAt from causing the next node to
            // be skipped.
            for (int i = 0; i < nodeList.Count; i++)
            {
                if( 0 == nodeList[i].PoleList.Count )
                {
                    nodeList.RemoveAt(i);
                    i--;
                }
            }

            return nodeList;
        }

        /// <summary>
        /// 调整柱之间端部节点数据
        /// </summary>
        /// <param name="nodes"></param>
        private void AdjustPolesByMoveNodeEditing(ref List<Structure2DNode> nodes)
        {
            
            // Tag stores IsPointMove for the node's position as "True" or "False", and IsValid
            // parses it back. Every node is tagged before any pair is compared.
            foreach (var node in nodes)
            {
                node.Tag = IsPointMove(node.Position).ToString();
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                Structure2DNode currentNode = nodes[i];
                XYZ pos = currentNode.Position;
                bool isValid = IsValid(currentNode);
                for (int j = 0; j < currentNode.PoleList.Count; j++)
                {
                    Structure2DPole pole = currentNode.PoleList[j];
                    Structure2DNode subNode = FindNodeByPos( nodes, pole.CurOutNodePosition(pos));
                    // A pole whose far end has no node is removed from this node, and j steps back
                    // to stay on the shifted list.
                    if (null == subNode)
                    {
                        currentNode.RemoveEdge(j);
                        j--;
                        continue;
                    }

                    // Only one case goes on past these checks: this node is moved and the far node
                    // is not. Pairs in the same state, and poles from an unmoved node to a moved
                    // one, are left unchanged.
                    bool valid = IsValid(subNode);
                    if (isValid == true && valid == true)
                    {
                        continue;
                    }

                    if (isValid == false && valid == false)
                    {
                        continue;
                    }

                    if (valid == true)
                    {
                        continue;
                    }

                    // Detaches the pole from the far node, resets its end at this node's position,
                    // and gives it a new node of its own at its new far end. Example: node A is
                    // True, node B is False, and pole P runs from A to B. P leaves B's list,
                    // ResetEndWithCurve(A, false) is applied, and a node holding only P is
                    // appended. The outer loop later visits appended nodes too.
                    ColumnProfilePart part = pole as ColumnProfilePart;
                    List<int> connectPoleIndexs = subNode.FindLinkPoleWithOtherNode(pos);
                    subNode.RemoveSortEdges(connectPoleIndexs);
                    part.ResetEndWithCurve(pos, false);

                    List<Structure2DPole> poleList = new List<Structure2DPole>();
                    poleList.Add(part);
                    Structure2DNode newNode = new Structure2DNode(part.CurOutNodePosition(pos), poleList);
                    nodes.Add(newNode);

                }
            }

            // Nodes emptied by RemoveSortEdges or RemoveEdge are dropped. The i-- keeps RemoveAt
            // from causing the next node to be skipped.
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].PoleList.Count == 0)
                {
                    nodes.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// 调整柱之间端部节点数据
        /// </summary>
        /// <param name="nodes"></param>
        private void AdjustPolesByMoveNode(ref List<Structure2DNode> nodes)
        {
            // Same tagging and pass as the editing variant, except for how a pole between two
            // unmoved nodes is handled.
            foreach (var node in nodes)
            {
                node.Tag = IsPointMove(node.Position).ToString();
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                Structure2DNode currentNode = nodes[i];
                XYZ pos = currentNode.Position;
                bool isValid = IsValid(currentNode);
                for (int j = 0; j < currentNode.PoleList.Count; j++)
                {
                    Structure2DPole pole = currentNode.PoleList[j];
                    Structure2DNode subNode = FindNodeByPos( nodes ,pole.CurOutNodePosition(pos));
                    if (null == subNode)
                    {
                        currentNode.RemoveEdge(j);
                        j--;
                        continue;
                    }

                    bool valid = IsValid(subNode);
                    // A pole between two unmoved nodes is removed here. When the outer loop
                    // reaches the far node, both ends again read false, so its side of the pole is
                    // removed as well.
                    if (isValid == false && valid == false)
                    {
                        currentNode.RemoveEdge(j);
                        j--;
                        continue;
                    }

                    if (isValid == true && valid == true)
                    {
                        continue;
                    }

                    // A pole from an unmoved node to a moved one is skipped here. It is handled
                    // during the moved node's own turn, in the detaching branch below.
                    if( isValid == false )
                    {
                        continue;
                    }

                    // Same detaching as in the editing variant. The new one-pole node is appended,
                    // so later iterations of the outer loop also visit it.
                    ColumnProfilePart part = pole as ColumnProfilePart;
                    List<int> connectPoleIndexs = subNode.FindLinkPoleWithOtherNode(pos);
                    subNode.RemoveSortEdges(connectPoleIndexs);
                    part.ResetEndWithCurve(pos, false);

                    List<Structure2DPole> poleList = new List<Structure2DPole>();
                    poleList.Add(part);
                    Structure2DNode newNode = new Structure2DNode(part.CurOutNodePosition(pos), poleList);
                    nodes.Add(newNode);

                }
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].PoleList.Count == 0)
                {
                    nodes.RemoveAt(i);
                    i--;
                }
            }
        }

        public List<ColumnProfilePart> GetCurrentAllPartList()
        {
            // Delegates to the inherited overload, passing the stored graph.
            return GetCurrentAllPartList(m_NodeList);
        }

        /// <summary>
        /// End parts are poles with at least one end at a node that holds a single pole. Poles
        /// whose two ends are both marked moved are left out. Poles whose far node cannot be found
        /// are skipped.
        /// </summary>
        private List<ColumnProfilePart> GetEndPartList(List<Structure2DNode> nodes)
        {
            List<ColumnProfilePart> result = new List<ColumnProfilePart>();

            // A lone pole gives two one-pole nodes, and then only the pole seen from a moved end
            // is taken. Example: node0 is True and node1 is False, so node0's pole is returned. If
            // both are True or both are False, the list is empty.
            if (nodes.Count == 2 && nodes[0].PoleList.Count == 1 && nodes[1].PoleList.Count == 1)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    Structure2DNode node = nodes[i];
                    XYZ pos = node.Position;
                    // Checks both nodes on every pass, whatever i is, so a pair where both ends
                    // are moved gives nothing.
                    if( IsValid(nodes[0]) && IsValid(nodes[1] ) )
                    {
                        continue;
                    }

                    if( false == IsValid( node ) )
                    {
                        continue;
                    }

                    Structure2DPole pole = node.PoleList[0];
                    ColumnProfilePart temp = pole as ColumnProfilePart;

                    if (result.FindIndex(p => p.SameAs(temp)) <= -1)
                    {
                        result.Add(temp);
                    }
                }

                return result;
            }

            foreach (var node in nodes)
            {
                XYZ pos = node.Position;
                foreach (var pole in node.PoleList)
                {
                    ColumnProfilePart temp = pole as ColumnProfilePart;
                    Structure2DNode subNode = FindNodeByPos( nodes, pole.CurOutNodePosition( pos ) );
                    if( null == subNode )
                    {
                        continue;
                    }

                    // A pole between two nodes that each hold more than one pole is interior and
                    // is never an end part.
                    if (node.PoleList.Count > 1 && subNode.PoleList.Count > 1)
                    {
                        continue;
                    }

                    // A pole can be reached from both of its nodes, so SameAs keeps it from being
                    // added twice.
                    if ( result.FindIndex(p => p.SameAs(temp)) <= -1)
                    {
                        if( true == IsValid(node)  && true == IsValid(subNode) )
                        {
                            continue;
                        }

                        result.Add(temp);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// For each end pole, chosen by the same rules as GetEndPartList, where the near node is
        /// moved and the far node is not: the pole is reset at the moved end and the far node is
        /// moved to the pole's new far end.
        /// </summary>
        private void AmendEndNodes( ref List<Structure2DNode> nodes)
        {
            if (nodes.Count == 2 && nodes[0].PoleList.Count == 1 && nodes[1].PoleList.Count == 1)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    Structure2DNode node = nodes[i];
                    Structure2DNode otherNode = null;
                    if( 0 == i)
                    {
                        otherNode = nodes[1];
                    }
                    else
                    {
                        otherNode = nodes[0];
                    }
                    ColumnProfilePart pole = node.PoleList[0] as ColumnProfilePart;
                    XYZ pos = node.Position;
                    if (IsValid(otherNode) && IsValid(node))
                    {
                        continue;
                    }

                    if( false == IsValid(node) )
                    {
                        continue;
                    }

                    pole.ResetEndWithCurve(pos, false);
                    // Only the far node's Position changes, and the node keeps its pole list. In
                    // the general case, later FindNodeByPos lookups in the same pass see the new
                    // position.
                    otherNode.Position = pole.CurOutNodePosition(pos);
                }

                return;
            }

            // General case: poles whose far node is missing, or whose two nodes both hold several
            // poles, are left alone.
            foreach (var node in nodes)
            {
                XYZ pos = node.Position;
                foreach (var pole in node.PoleList)
                {
                    Structure2DNode subNode = FindNodeByPos(nodes, pole.CurOutNodePosition(pos));
                    if (null == subNode)
                    {
                        continue;
                    }

                    if (node.PoleList.Count > 1 && subNode.PoleList.Count > 1)
                    {
                        continue;
                    }

                    // Moving happens only from a moved node toward an unmoved one, so each end
                    // pole is reshaped at most from its moved side.
                    bool isValid = IsValid(node);
                    bool othernodeValid = IsValid(subNode);
                    if (isValid && othernodeValid)
                    {
                        continue;
                    }

                    if( false == isValid )
                    {
                        continue;
                    }

                    ColumnProfilePart part = pole as ColumnProfilePart;
                    part.ResetEndWithCurve(pos, false);
                    subNode.Position = part.CurOutNodePosition(pos);
                }
            }
        }

        /// <summary>
        /// Any tag that Convert.ToBoolean cannot parse, such as "1", gives false instead of an
        /// exception. So does a null tag.
        /// </summary>
        private bool IsValid(Structure2DNode node)
        {
            bool result = false;
            try
            {
                result = Convert.ToBoolean( node.Tag );
            }
            catch (Exception)
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// Every part that is not an end part, matched by Number, goes to hideCenterCurve as its
        /// axis curve. An end part goes to showCenterCurve through GetPositiveSideCurve only when
        /// both of its side lines report _ZeroLength. Otherwise its axis curve goes to
        /// hideCenterCurve. Each entry is keyed by the part's Number as a string.
        /// </summary>
        private void DealOneNodeLink( List<Structure2DNode>       currentAllPartLists, 
                                      ref List<KeyValuePair<string, Curve>> showCenterCurve,
                                      ref List<KeyValuePair<string, Curve>> hideCenterCurve )
        {           
            List<ColumnProfilePart> currentPartList = GetCurrentAllPartList(currentAllPartLists);
            List<ColumnProfilePart> EndPartList = GetEndPartList(currentAllPartLists);
            List<ColumnProfilePart> showVirtualLineList = new List<ColumnProfilePart>();

            foreach (var part in currentPartList)
            {
                if (EndPartList.FindIndex(p => p.Number == part.Number) < 0)
                {
                    showVirtualLineList.Add(part);
                }
            }

            foreach (var part in EndPartList)
            {
                bool isDispayExtentCurve = true;
                // Either side line being anything other than _ZeroLength is enough to hide the end
                // part's curve.
                if (part.IsValidSideLineOfPositive() != Structure2DPole._tagSideLineValidType._ZeroLength
                    || part.IsValidSideLineOfNegative() != Structure2DPole._tagSideLineValidType._ZeroLength)
                {
                    isDispayExtentCurve = false;
                }

                if (isDispayExtentCurve)
                {
                    KeyValuePair<string, Curve> profileCurve = GetPositiveSideCurve(part);
                    showCenterCurve.Add(profileCurve);
                }
                else
                {
                    KeyValuePair<string, Curve> profileCurve = GetCenterCurve(part);
                    hideCenterCurve.Add(profileCurve);
                }
            }

            foreach (var part in showVirtualLineList)
            {
                KeyValuePair<string, Curve> profileCurve = GetCenterCurve(part);
                hideCenterCurve.Add(profileCurve);
            }
        }

        /// <summary>
        /// Axis curve from StartPoint to EndPoint with the part's own bulge. The inherited GetCurve
        /// builds the curve from these.
        /// </summary>
        private KeyValuePair<string, Curve> GetCenterCurve(ColumnProfilePart part)
        {
            double bulge = part.Bulge;
            XYZ startPoint = part.StartPoint;
            XYZ endPoint = part.EndPoint;
            return new KeyValuePair<string, Curve>(part.Number.ToString(), GetCurve(startPoint, endPoint, bulge));
        }

        /// <summary>
        /// When the axis length equals both side-line lengths, the axis endpoints are used.
        /// Otherwise the endpoints of the shorter side line are projected onto the axis: the
        /// positive side only if it is strictly shorter, the negative side otherwise. Example: axis
        /// 10, positive 8, negative 9 uses the positive feet, while positive 9, negative 9 uses the
        /// negative ones.
        /// </summary>
        private KeyValuePair<string, Curve> GetPositiveSideCurve(ColumnProfilePart part)
        {
            double bulge = part.Bulge;
            XYZ startPoint = part.StartPoint;
            XYZ endPoint = part.EndPoint;
            double polelen = part.Length();
            double poleplen = part.PositiveSideLineLength();
            double poleMlen = part.NegativeSideLineLength();
            if (!Geometry.IsEqual(polelen, poleplen) || !Geometry.IsEqual(polelen, poleMlen))
            {
                if (Geometry.LessThan(poleplen, poleMlen))
                {
                    startPoint = part.CalculateFootPointOnAxis(part.PositiveStartPoint);
                    endPoint = part.CalculateFootPointOnAxis(part.PositiveEndPoint);
                }
                else
                {
                    startPoint = part.CalculateFootPointOnAxis(part.NegativeStartPoint);
                    endPoint = part.CalculateFootPointOnAxis(part.NegativeEndPoint);
                }
                // For arc parts, the bulge is recomputed for the shortened endpoints around the
                // same Center, keeping the sign of the original bulge, with zero counted as
                // non-negative. Straight parts get a bulge of 0.
                if (part.IsArcPole)
                    bulge = Geometry.GetBulge(startPoint, endPoint, part.Center, Geometry.Greaterthan_Or_Equal(part.Bulge, 0));
                else
                    bulge = 0;
            }

            return new KeyValuePair<string, Curve>(part.Number.ToString(), GetCurve(startPoint, endPoint, bulge));
        }
    }
}
