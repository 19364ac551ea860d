/*
 * Builds closed profile loops from a 2D graph of nodes joined by poles. GetProfileCurves splits
 * the nodes into connected groups with the recursive FindLinkedNodes. For each group it gathers
 * the distinct ColumnProfilePart poles and turns their side lines, single-pole end caps and
 * variable cross-section lines into curves through AddCurveToProfile and GetCurve. The curves from
 * all groups are then combined and passed to GetFullFloorEdgeLoops. IsPointMove decides, from an
 * optional selection box and an optional per-point tag table, whether a point counts as moved; a
 * tag entry takes precedence over the box.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using VelbeNex.RevitObjectCompareUtility;
using NorvaDor;

namespace AlnoVia.StructurePoleSuit
{
    public class BaseColumnLoopSearcher : StructureLoopSearcher
    {
        protected XYZ m_SelecetBoxMin;
        protected XYZ m_SelecetBoxMax;
        /// <summary>
        /// Per-point overrides for IsPointMove; when supplied, the constructor rebuilds this
        /// dictionary keyed by XYZEqualityComparer.
        /// </summary>
        protected Dictionary<XYZ, bool> m_dicUsePointTag;

        public BaseColumnLoopSearcher(ExternalCommandData commandData, bool isSearchEdgeLoops, XYZ selecetBoxMin = null, XYZ selecetBoxMax = null, Dictionary<XYZ, bool> pointTag = null)
            : base(commandData, isSearchEdgeLoops)
        {
            m_SelecetBoxMin = selecetBoxMin;
            m_SelecetBoxMax = selecetBoxMax;
            m_dicUsePointTag = pointTag;
            if (m_dicUsePointTag != null)
            {
                // Copies the caller's entries into a new dictionary that compares keys with
                // XYZEqualityComparer, so the caller's dictionary is not kept; two keys that this
                // comparer treats as equal make Add throw ArgumentException.
                Dictionary<XYZ, bool> dictempe = m_dicUsePointTag;
                m_dicUsePointTag = new Dictionary<XYZ, bool>(new XYZEqualityComparer());
                foreach (KeyValuePair<XYZ, bool> item in dictempe)
                {
                    this.m_dicUsePointTag.Add(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// Returns the tag entry for pt if one exists; otherwise it tests whether pt lies inside
        /// the selection box in X and Y only, with Z ignored and points exactly on an edge counted
        /// as inside.
        /// </summary>
        protected bool IsPointMove(XYZ pt)
        {
            // With no complete box and no tags there is nothing to test against, so every point is
            // reported as unmoved.
            if (m_SelecetBoxMax == null || m_SelecetBoxMin == null)
            {
                if (this.m_dicUsePointTag == null || m_dicUsePointTag.Count == 0)
                {
                    return false;
                }
            }
            if (m_dicUsePointTag != null && m_dicUsePointTag.ContainsKey(pt))
            {
                return m_dicUsePointTag[pt];
            }
            // The tag table exists but has no entry for pt, and there is no box to fall back on.
            if (m_SelecetBoxMax == null || m_SelecetBoxMin == null)
            {
                return false;
            }
            // Example: with a box from (0,0) to (10,10), the point (5,12,3) passes both X checks
            // and the Y minimum check, then fails the Y maximum check and returns false.
            if (Geometry.LessThan(pt.X, m_SelecetBoxMin.X))
            { return false; }
            if (Geometry.LessThan(m_SelecetBoxMax.X, pt.X))
            { return false; }
            if (Geometry.LessThan(pt.Y, m_SelecetBoxMin.Y))
            { return false; }
            if (Geometry.LessThan(m_SelecetBoxMax.Y, pt.Y))
            { return false; }
            return true;
        }

        /// <summary>
        /// A bulge equal to zero gives a straight bound line. Otherwise the arc centre is derived
        /// from the bulge, and the arc is built through a computed midpoint. Any exception makes
        /// the method return null instead of throwing.
        /// </summary>
        protected Curve GetCurve(XYZ ptStart, XYZ ptEnd, double bugle)
        {
            try
            {
                Curve curve = null;
                if (Geometry.IsEqual(bugle, 0))
                {
                    curve = ptStart.HYGetBound(ptEnd);
                }
                else
                {
                    XYZ center = null;
                    // center is filled in through the ref argument and then used to place the
                    // arc's middle point about the Z axis.
                    Geometry.GetCenterWithBulge(ptStart, ptEnd, bugle, ref center);
                    XYZ ptTemp = Geometry.CalculatMidPoint(ptStart, ptEnd, center, XYZ.BasisZ);
                    curve = m_Revit.Application.Application.CreatHYArc(ptStart, ptEnd, ptTemp);
                }
                return curve;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Depth-first walk: for each pole on the current node, it looks in allSet for the node at
        /// the pole's other end. It recurses only into nodes whose position is not yet in
        /// selectSet, which stops cycles; recursion depth grows with the length of the chain.
        /// </summary>
        protected void FindLinkedNodes(List<Structure2DNode> allSet, Structure2DNode currentNode, ref List<Structure2DNode> selectSet)
        {
            XYZ ptOut = currentNode.Position;
            foreach (Structure2DPole column2dPart in currentNode.PoleList)
            {
                Structure2DNode nodeLink = this.FindNodeByPos(allSet, column2dPart.CurOutNodePosition(ptOut));
                if (nodeLink != null && selectSet.FindIndex(a => a.Position.Equals(nodeLink.Position)) == -1)
                {
                    selectSet.Add(nodeLink);
                    FindLinkedNodes(allSet, nodeLink, ref selectSet);
                }
            }
        }

        protected void GetProfileCurves(List<Structure2DNode> nodes, ref List<List<Curve>> profileEdgeLoop)
        {

            // Works on a copy so the caller's list is not emptied.
            List<Structure2DNode> nodelistNotDealt = new List<Structure2DNode>();
            nodelistNotDealt.AddRange(nodes);
            List<List<Structure2DNode>> nodelistConnect = new List<List<Structure2DNode>>();
            while (nodelistNotDealt.Count > 0)
            {
                Structure2DNode curNode = nodelistNotDealt[0];
                List<Structure2DNode> selectSet = new List<Structure2DNode>();
                selectSet.Add(curNode);
                // curNode is always in selectSet, so each pass removes at least one node and the
                // loop ends.
                FindLinkedNodes(nodelistNotDealt, curNode, ref selectSet);
                nodelistConnect.Add(selectSet);
                foreach (Structure2DNode node in selectSet)
                {
                    int index = nodelistNotDealt.FindIndex(a => a.Position.Equals(node.Position));
                    if (index != -1)
                    {
                        nodelistNotDealt.RemoveAt(index);
                    }
                }
            }
            // Curves from every connected group are merged into one list before loops are built
            // from them.
            List<Curve> profile = new List<Curve>();
            foreach (List<Structure2DNode> nodeList in nodelistConnect)
            {
                List<Curve> profileTemp = new List<Curve>();
                foreach (ColumnProfilePart item in GetCurrentAllPartList(nodeList))
                {
                    XYZ ptFinalStart = item.StartPoint;
                    XYZ ptFinalEnd = item.EndPoint;

                    //构造正向或负向异型牛腿附加线
                    if (item.IsValidSideLineOfPositive() == Structure2DPole._tagSideLineValidType._Valide)
                    {
                        AddCurveToProfile(item.PositiveStartPoint, item.PositiveEndPoint, item.Bulge, ref profileTemp);
                    }
                    if (item.IsValidSideLineOfNegative() == Structure2DPole._tagSideLineValidType._Valide)
                    {
                        AddCurveToProfile(item.NegativeStartPoint, item.NegativeEndPoint, item.Bulge, ref profileTemp);
                    }
                    //创建柱头部牛腿的柱部支线
                    Structure2DNode nodeStart = FindNodeByPos(nodeList, ptFinalStart);
                    // A node with a single pole is an open end, so a straight segment between the
                    // pole's positive and negative side points at that node closes the outline.
                    if (nodeStart != null && nodeStart.PoleList.Count == 1)
                    {
                        XYZ ptStart1 = item.CurPositiveStartPoint(nodeStart.Position);
                        XYZ ptStart2 = item.CurNegativeStartPoint(nodeStart.Position);
                        AddCurveToProfile(ptStart1, ptStart2, 0, ref profileTemp);
                    }
                    Structure2DNode nodeEnd = FindNodeByPos(nodeList, ptFinalEnd);
                    if (nodeEnd != null && nodeEnd.PoleList.Count == 1)
                    {
                        XYZ ptEnd1 = item.CurPositiveStartPoint(nodeEnd.Position);
                        XYZ ptEnd2 = item.CurNegativeStartPoint(nodeEnd.Position);
                        AddCurveToProfile(ptEnd1, ptEnd2, 0, ref profileTemp);
                    }

                    //构造竖直异型牛腿附加线
                    if (item.VariableCross_SectionInPositiveStart != null)
                    {
                        AddCurveToProfile(item.VariableCross_SectionInPositiveStart.StartPoint, item.VariableCross_SectionInPositiveStart.EndPoint, 0, ref profileTemp);
                    }
                    if (item.VariableCross_SectionInPositiveEnd != null)
                    {
                        AddCurveToProfile(item.VariableCross_SectionInPositiveEnd.StartPoint, item.VariableCross_SectionInPositiveEnd.EndPoint, 0, ref profileTemp);
                    }
                    if (item.VariableCross_SectionInNegativeStart != null)
                    {
                        AddCurveToProfile(item.VariableCross_SectionInNegativeStart.StartPoint, item.VariableCross_SectionInNegativeStart.EndPoint, 0, ref profileTemp);
                    }
                    if (item.VariableCross_SectionInNegativeEnd != null)
                    {
                        AddCurveToProfile(item.VariableCross_SectionInNegativeEnd.StartPoint, item.VariableCross_SectionInNegativeEnd.EndPoint, 0, ref profileTemp);
                    }
                }
                profile.AddRange(profileTemp);
            }
            // Replaces whatever the caller passed in with the loops built from the merged curves.
            profileEdgeLoop = GetFullFloorEdgeLoops(profile);
        }
        /// <summary>
        /// Collects each pole of each node once, using SameAs to skip poles that are shared by two
        /// nodes of the same group.
        /// </summary>
        protected List<ColumnProfilePart> GetCurrentAllPartList(List<Structure2DNode> nodeList)
        {
            List<ColumnProfilePart> listPart = new List<ColumnProfilePart>();
            foreach (Structure2DNode node in nodeList)
            {
                foreach (Structure2DPole pole in node.PoleList)
                {
                    ColumnProfilePart column2dPart = pole as ColumnProfilePart;
                    if (listPart.FindIndex(a => a.SameAs(column2dPart)) <= -1)
                    {
                        listPart.Add(column2dPart);
                    }
                }
            }
            return listPart;
        }

        /// <summary>
        /// GetCurve already returns null on failure, so a null curve can be added to profile;
        /// exceptions thrown here are swallowed and the curve is skipped.
        /// </summary>
        protected void AddCurveToProfile(XYZ ptStart, XYZ ptEnd, double bugle, ref List<Curve> profile)
        {
            try
            {
                Curve curve = GetCurve(ptStart, ptEnd, bugle);
                profile.Add(curve);
            }
            catch (Exception)
            {
            }
        }
    }
}
