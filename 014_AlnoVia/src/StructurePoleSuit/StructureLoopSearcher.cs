/*
 * Turns curves into poles and finds closed edge loops around them, and trims the side lines of
 * poles where they meet at shared nodes. The public methods wrap each curve as a Pole2D and pass
 * the list to the TopologySearch searcher, which does the loop search. The protected methods work
 * on Structure2DPole and Structure2DNode objects. InitData groups poles into nodes by endpoint.
 * TrimAllNode trims every node, then merges node pairs joined by a pole whose side lines are not
 * both zero-length, and trims each merged node again. Trimming moves pole side-line start points
 * in place, so nodes and poles are changed rather than copied.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using NorvaDor;
using TopologySearch;
using VelbeNex.RevitObjectCompareUtility;

namespace AlnoVia.StructurePoleSuit
{
    public class StructureLoopSearcher
    {
        #region 属性

        /// <summary>
        /// Command data whose Application is used to build arcs and intersect side lines, and which
        /// is handed to the TopologySearch searcher.
        /// </summary>
        protected ExternalCommandData m_Revit;
        protected bool m_IsSearchEdgeLoops;

        #endregion

        #region 构造函数
        public StructureLoopSearcher(ExternalCommandData commandData, bool isSearchEdgeLoops)
        {
            m_Revit = commandData;
            m_IsSearchEdgeLoops = isSearchEdgeLoops;
        }
        #endregion

        #region 接口

        /// <summary>
        /// Returns only the first loop found for the curves, or an empty list when none is found.
        /// For example, if two loops are found, the second is dropped.
        /// </summary>
        public List<Autodesk.Revit.DB.Curve> GetEdgeLoopsByEdgeList(List<Curve> curveList)
        {
             List<List<Autodesk.Revit.DB.Curve>> edgeListList = new List<List<Curve>>();
             edgeListList = GetFullFloorEdgeLoops(curveList);
             if(edgeListList.Count>0)
             {
                return edgeListList[0];
             }
             return new List<Curve>();
        }

        /// <summary>
        /// Each curve becomes a Pole2D with an invalid element id and the two zero arguments. The
        /// search then runs with an angle tolerance of 0.001 for outside edge locations, and the
        /// loops come back as lists of curves.
        /// </summary>
        public List<List<Autodesk.Revit.DB.Curve>> GetFullFloorEdgeLoops(List<Autodesk.Revit.DB.Curve> edgeList)
        {
            List<List<Autodesk.Revit.DB.Curve>> returnCurveList = new List<List<Curve>>();

            List<Pole2D> testList = new List<Pole2D>();
            foreach(Autodesk.Revit.DB.Curve theTheoryAxis in edgeList)
            {
                Pole2D thePole =  Pole2D.TransformWallToStructure2DPole(theTheoryAxis,ElementId.InvalidElementId,0,0);
                testList.Add(thePole);
            }

            double tmpAngle = 0.001;
            TopologySearch.StructureLoopSearcher.SearchEdgeLocation thePosition = TopologySearch.StructureLoopSearcher.SearchEdgeLocation.SEL_Outside;
            TopologySearch.StructureLoopSearcher structLoop = new TopologySearch.StructureLoopSearcher(m_Revit, tmpAngle);
            returnCurveList = structLoop.GetFullFloorEdgeLoops(testList,thePosition);
            return returnCurveList;
        }
       
        #endregion
        #region 过程函数

        protected void InitData(List<Structure2DPole> poleList, ref List<Structure2DNode> theNodes)
        {
            // Positions are matched with XYZEqualityComparer, so endpoints it treats as equal
            // share one node.
            Dictionary<XYZ, Structure2DNode> theNodesByPosition = new Dictionary<XYZ, Structure2DNode>(new XYZEqualityComparer());
            // Each pole is registered at both its start and end point, so it belongs to exactly
            // two node entries. For example, poles (0,0)-(1,0) and (1,0)-(1,1) give three nodes,
            // and the node at (1,0) holds both poles.
            foreach (Structure2DPole theSingle in poleList)
            {
                XYZ theSinglePos = theSingle.StartPoint;
                if ( false == theNodesByPosition.ContainsKey(theSinglePos))
                {
                    List<Structure2DPole> newPoleList = new List<Structure2DPole>();
                    newPoleList.Add(theSingle);
                    Structure2DNode nodeSingle = new Structure2DNode(theSinglePos, newPoleList);
                    theNodesByPosition.Add(theSinglePos, nodeSingle);
                }
                else
                {
                    Structure2DNode nodeSingle = theNodesByPosition[theSinglePos];
                    nodeSingle.AddPole(theSingle);
                }

                theSinglePos = theSingle.EndPoint;
                if (false == theNodesByPosition.ContainsKey(theSinglePos))
                {
                    List<Structure2DPole> newPoleList = new List<Structure2DPole>();
                    newPoleList.Add(theSingle);
                    Structure2DNode nodeSingle = new Structure2DNode(theSinglePos, newPoleList);
                    theNodesByPosition.Add(theSinglePos, nodeSingle);
                }
                else
                {
                    Structure2DNode nodeSingle = theNodesByPosition[theSinglePos];
                    nodeSingle.AddPole(theSingle);
                }
            }

            // The nodes are appended to the list passed in, which is not cleared first. Each node
            // sorts its poles anticlockwise before it is added, as the trimming code expects.
            foreach (KeyValuePair<XYZ, Structure2DNode> aSingle in theNodesByPosition)
            {
                aSingle.Value.AnticlockwiseSortElements();
                theNodes.Add(aSingle.Value);
            }
        }

        /// <summary>
        /// Trims the side lines of each pair of poles that are next to each other in anticlockwise
        /// order around the node.
        /// </summary>
        protected void TrimOneNode(Structure2DNode node)
        {
            int thePoleCount = node.PoleList.Count;
            // A lone pole has no neighbour to trim against.
            if (1 == thePoleCount )
            {
                return;
            }
            node.AnticlockwiseSortElements();
            List<Structure2DPole> thePoleList = node.PoleList;
            for (int index = 0; index < thePoleCount; index++)
            {
                int pos1 = index;
                int pos2 = index + 1;
                // The last pole pairs with the first one so the ring closes. With three poles the
                // pairs are (0,1), (1,2) and (2,0).
                if (index == (thePoleCount - 1))
                {
                    pos2 = 0;
                }
                Structure2DPole pole1 = thePoleList[pos1];
                Structure2DPole pole2 = thePoleList[pos2];
                double angle1 = 0.0;
                double angle2 = 0.0;
                pole1.GetAngle(node.Position, ref angle1);
                pole2.GetAngle(node.Position, ref angle2);
                // When the angle between the two poles is π within 0.0001, they run straight
                // through the node and their side lines cannot be intersected, so the width step
                // is handled instead.
                if (Geometry.IsEqual(Geometry.BetweenTheAngles(angle1, angle2, true), Math.PI, 0.0001))
                {
                    OperateVariableCross_SectionPoleSideline(node.Position,ref pole1, ref pole2);
                }
                else
                {
                    TrimPoleSideline(node.Position,ref pole1, ref pole2);
                }
            }
        }

        /// <summary>
        /// Trims every node first. Then, whenever a node has a pole whose side lines are not both
        /// zero-length, it replaces that node and the node at the pole's far end with a single
        /// merged node.
        /// </summary>
        protected void TrimAllNode(ref List<Structure2DNode> theNodes)
        {
            foreach (Structure2DNode theNode in theNodes)
            {
                TrimOneNode(theNode);
            }
            for (int index = 0; index < theNodes.Count; index++)
            {
                Structure2DNode curNode = theNodes[index];
                XYZ curPos = curNode.Position;
                foreach (Structure2DPole curPole in curNode.PoleList)
                {
                    Structure2DNode tarNode = null;
                    Structure2DPole._tagSideLineValidType tarNegativeSideLineValid = curPole.IsValidSideLineOfPositive();
                    Structure2DPole._tagSideLineValidType tarPositiveSideLineValid = curPole.IsValidSideLineOfNegative();
                    if (Structure2DPole._tagSideLineValidType._ZeroLength != tarNegativeSideLineValid
                        || Structure2DPole._tagSideLineValidType._ZeroLength != tarPositiveSideLineValid)
                    {
                        // Looks up the node at the pole's other end within a tolerance of 0.0001.
                        // A result of -1 means no node sits there.
                        int tarNodeIndex = FindNodeIndexByPos(theNodes, curPole.CurOutNodePosition(curPos));
                        if (-1 != tarNodeIndex)
                        {
                            tarNode = theNodes[tarNodeIndex];
                            if (null != tarNode)
                            {
                                // The merged node is appended at the end and both source nodes are
                                // removed. Index is stepped back so the loop continues with
                                // whatever node has moved into this slot. The break is needed
                                // because curNode is no longer in the list.
                                theNodes.Add(Merge2ndRetrimNodes(curNode, tarNode));
                                theNodes.RemoveAt(tarNodeIndex);
                                theNodes.RemoveAt(index);
                                --index;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the positive or negative side line of a pole, starting from its end at
        /// nodePosition. Returns null when the side line's start and end points coincide, or when a
        /// straight line cannot be built.
        /// </summary>
        protected Curve GetPoleSideLineByNodePosition(Structure2DPole pole, XYZ nodePosition, bool isPositive)
        {
            Curve theSideLine = null;
            if (isPositive)
            {
                XYZ tarStartPoint = pole.CurPositiveStartPoint(nodePosition);
                XYZ tarEndPoint = pole.CurPositiveEndPoint(nodePosition);
                if (tarStartPoint.IsAlmostEqualTo(tarEndPoint))
                {
                    return theSideLine;
                }
                if (pole.IsArcPole)
                {
                    XYZ theCenter = pole.Center;
                    // An arc side line passes through a third point worked out from the pole's
                    // center in the XY plane, so it follows the pole's curvature.
                    XYZ midPos = Geometry.CalculatMidPoint(tarStartPoint, tarEndPoint, theCenter, XYZ.BasisZ);
                    theSideLine = RevitDocumentExtension.CreatHYArc(m_Revit.Application.Application, tarStartPoint, tarEndPoint, midPos);
                }
                else
                {
                    try
                    {
                        // A failure here becomes a null return, which callers read as "no side
                        // line".
                        theSideLine = ObmeMexEx.HYGetBound(tarStartPoint, tarEndPoint);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
            else
            {
                XYZ tarStartPoint = pole.CurNegativeStartPoint(nodePosition);
                XYZ tarEndPoint = pole.CurNegativeEndPoint(nodePosition);
                if (tarStartPoint.IsAlmostEqualTo(tarEndPoint))
                {
                    return theSideLine;
                }
                if (pole.IsArcPole)
                {
                    XYZ theCenter = pole.Center;
                    XYZ midPos = Geometry.CalculatMidPoint(tarStartPoint, tarEndPoint, theCenter, XYZ.BasisZ);
                    theSideLine = RevitDocumentExtension.CreatHYArc(m_Revit.Application.Application, tarStartPoint, tarEndPoint, midPos);
                }
                else
                {
                    try
                    {
                        theSideLine = ObmeMexEx.HYGetBound(tarStartPoint, tarEndPoint);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
            return theSideLine;
        }
        /// <summary>
        /// Records a step edge from pole1's negative start point to pole2's positive start point on
        /// only the narrower pole. The wider pole's step is cleared.
        /// </summary>
        protected void OperateVariableCross_SectionPoleSideline(XYZ position ,ref Structure2DPole pole1, ref Structure2DPole pole2)
        {
            //处理渐变截面的突变截面
            XYZ p1 = pole1.CurNegativeStartPoint(position);
            XYZ p2 = pole2.CurPositiveStartPoint(position);
            if (p1.IsAlmostEqualTo(p2))
            {
                return;
            }
            // Full width is the sum of the two half widths. For example, with 0.1+0.1=0.2 against
            // 0.15+0.15=0.3, dim1 is smaller, so pole2 gets the edge and pole1 is cleared.
            double dim1 = pole1.NegativeHalfWidth + pole1.PositiveHalfWidth;
            double dim2 = pole2.NegativeHalfWidth + pole2.PositiveHalfWidth;
            if (Geometry.LessThan(dim1, dim2))
            {
                pole1.SetCurVariableCross_SectionInNegativeStartPoint(position, null);
                pole2.SetCurVariableCross_SectionInPositiveStartPoint(position, new Edge(p1, p2, 0.0));
            }
            else
            {
                pole1.SetCurVariableCross_SectionInNegativeStartPoint(position, new Edge(p1, p2, 0.0));
                pole2.SetCurVariableCross_SectionInPositiveStartPoint(position, null);
            }
        }

        /// <summary>
        /// Meets pole1's negative side line with pole2's positive side line at their intersection
        /// next to the node.
        /// </summary>
        protected void TrimPoleSideline(XYZ position, ref Structure2DPole pole1, ref Structure2DPole pole2)
        {
            Curve tarPole1SideLine = GetPoleSideLineByNodePosition(pole1, position, false);
            Curve tarPole2SideLine = GetPoleSideLineByNodePosition(pole2, position, true);
            // If either side line is degenerate, both poles are left untouched.
            if (null == tarPole1SideLine || null == tarPole2SideLine)
            {
                return;
            }

            XYZ planarIntersection = Geometry.IntersectWithTwoCurves(tarPole1SideLine, tarPole2SideLine, position, true, true, m_Revit.Application.Application);
            if (null != planarIntersection)
            {
                // Both side lines now start at the shared corner, so any step edge left from
                // earlier at this node is removed.
                pole1.SetCurNegativeStartPoint(position, planarIntersection);
                pole2.SetCurPositiveStartPoint(position, planarIntersection);
                pole1.SetCurVariableCross_SectionInNegativeStartPoint(position, null);
                pole2.SetCurVariableCross_SectionInPositiveStartPoint(position, null);
            }
            else
            {
                // If the side lines do not intersect, the two poles are joined with a step edge
                // instead.
                OperateVariableCross_SectionPoleSideline(position,ref pole1, ref pole2);
            }
        }

        /// <summary>
        /// Merges two nodes into one at a new position. First it drops the poles that join the two
        /// nodes to each other. Then it moves every remaining pole end from its old node to newPos
        /// and trims the merged node.
        /// </summary>
        protected Structure2DNode Merge2ndRetrimNodes(Structure2DNode node1, Structure2DNode node2)
        {
            List<int> pole1Index = node1.FindLinkPoleWithOtherNode(node2.Position);
            node1.RemoveSortEdges(pole1Index);
            List<int> pole2Index = node2.FindLinkPoleWithOtherNode(node1.Position);
            node2.RemoveSortEdges(pole2Index);

            XYZ newPos = Geometry.CalculatMidPoint(node1.Position, node2.Position);
            List<Structure2DPole> newPoleList = new List<Structure2DPole>();
            foreach (Structure2DPole aPole in node1.PoleList)
            {
                // A pole whose far end already lies at newPos would shrink to zero length, so it
                // is left out.
                if (aPole.CurOutNodePosition(node1.Position).IsAlmostEqualTo(newPos))
                {
                    continue;
                }
                aPole.SetCurInNodePosition(node1.Position, newPos);
                newPoleList.Add(aPole);
            }
            foreach (Structure2DPole aPole in node2.PoleList)
            {
                if (aPole.CurOutNodePosition(node2.Position).IsAlmostEqualTo(newPos))
                {
                    continue;
                }
                aPole.SetCurInNodePosition(node2.Position, newPos);
                newPoleList.Add(aPole);
            }
            Structure2DNode returnNode = new Structure2DNode(newPos, newPoleList);
            // The merged node keeps node1's Tag, and node2's Tag is dropped.
            returnNode.Tag = node1.Tag;
            TrimOneNode(returnNode);
            return returnNode;
        }

        /// <summary>
        /// Returns the first node within 0.0001 of pos, or null if none is.
        /// </summary>
        protected Structure2DNode FindNodeByPos(List<Structure2DNode> theNodes, XYZ pos)
        {
            foreach (Structure2DNode nodeSingle in theNodes)
            {
                if (pos.IsAlmostEqualTo(nodeSingle.Position, 0.0001))
                {
                    return nodeSingle;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as FindNodeByPos but returns the index, or -1 if no node is found, so
        /// callers can remove the node from the list.
        /// </summary>
        protected int FindNodeIndexByPos(List<Structure2DNode> theNodes, XYZ pos)
        {
            for (int index = 0; index < theNodes.Count; index++)
            {
                if (pos.IsAlmostEqualTo(theNodes[index].Position, 0.0001))
                {
                    return index;
                }
            }
            return -1;
        }
        #endregion
    }
}
