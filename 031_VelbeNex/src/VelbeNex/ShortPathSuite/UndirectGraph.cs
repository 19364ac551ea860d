/*
 * Stores an undirected weighted graph whose vertices are points and whose edges are tagged with an
 * element id. AddEdge is the main way in: it maps each end point to a vertex, matching an existing
 * one within 0.001 or else creating a new one. It then records the new edge id on both vertices
 * and stores an edge weighted by the distance between the points. Lookups are linear searches by
 * id or by point. The Visited flags on the vertices are shared traversal state, which
 * ResetVertexVisited clears.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.ShortPathSuite
{
    /// <summary>
    /// 无向图
    /// </summary>
    public class UndirectGraph
    {
        /// <summary>
        /// 顶点列表
        /// </summary>
        public List<Vertex> Vertexs { get; private set; }

        /// <summary>
        /// Edges are kept in insertion order, and a vertex refers to them only by id through its
        /// EdgeList.
        /// </summary>
        private List<Edge> m_lstEdges;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UndirectGraph()
        {
            Vertexs = new List<Vertex>();
            m_lstEdges = new List<Edge>();
        }

        /// <summary>
        /// Copies the entries into new lists, so later adds do not change the caller's lists, while
        /// the vertex and edge objects themselves are shared.
        /// </summary>
        public UndirectGraph(List<Vertex> lstVertexs,List<Edge> lstEdges)
        {
            Vertexs = new List<Vertex>();
            m_lstEdges = new List<Edge>();
            foreach(Vertex vert in lstVertexs)
            {
                Vertexs.Add(vert);
            }
            foreach(Edge edge in lstEdges)
            {
                m_lstEdges.Add(edge);
            }
        }

        /// <summary>
        /// 获得顶点
        /// </summary>
        private Vertex GetVertex(XYZ point)
        {
            // Uses the same 0.001 tolerance as GetVertexByPoint and GetVertexIDByPoint, so a
            // vertex created here is found by those lookups too.
            int index = Vertexs.FindIndex(a => a.Point.IsAlmostEqualTo(point,0.001));

            if (-1 == index)
            {
                Vertex vert=new Vertex(GetVertexNewID(), point);
                Vertexs.Add(vert);
                return vert;
            }

            return Vertexs[index];
        }

        /// <summary>
        /// 通过ID获得顶点
        /// </summary>
        public Vertex GetVertexByID(long id)
        {
            int index = Vertexs.FindIndex(a => a.ID == id);
            if (-1 == index)
            {
                return null;
            }
            return Vertexs[index];
        }

        /// <summary>
        /// 通过点获得顶点
        /// </summary>
        public Vertex GetVertexByPoint(XYZ pt)
        {
            int index = Vertexs.FindIndex(a => a.Point.IsAlmostEqualTo(pt, 0.001));
            if (-1 == index)
            {
                return null;
            }
            return Vertexs[index];
        }

        public long GetVertexIDByPoint(XYZ pt)
        {
            int index = Vertexs.FindIndex(a => a.Point.IsAlmostEqualTo(pt, 0.001));
            if (-1 == index)
            {
                return -1;
            }
            return Vertexs[index].ID;
        }

        /// <summary>
        /// 重置顶点访问状态
        /// </summary>
        public void ResetVertexVisited()
        {
            // Clears Visited on every vertex so that a new traversal starts with no vertex marked.
            foreach (Vertex vert in Vertexs)
            {
                vert.Visited = false;
            }
        }

        /// <summary>
        /// 顶点枚举器
        /// </summary>
        public List<Vertex>.Enumerator VertexEnumerator()
        {
            return Vertexs.GetEnumerator();
        }

        private long GetVertexNewID()
        {
            // Ids are 1-based and equal the count plus one, so they stay distinct only while
            // vertices are appended and none are removed.
            return Vertexs.Count + 1;
        }

        /// <summary>
        /// 添加边
        /// </summary>
        public void AddEdge(XYZ startPt, XYZ endPt, ElementId elementId)
        {
            // An edge for the same element between the same two points, in either direction, is
            // not added a second time.
            if (ExistEdge(startPt,endPt,elementId))
            {
                return;
            }

            long edgeID = GetEdgeNewID();

            Vertex vert_Start = GetVertex(startPt);
            if (null != vert_Start)
            {
                // If both points match the same vertex, this Contains check stops the edge id from
                // being listed twice on that vertex.
                if (!vert_Start.EdgeList.Contains(edgeID))
                {
                    vert_Start.EdgeList.Add(edgeID);
                }
            }

            Vertex vert_End = GetVertex(endPt);
            if (null != vert_End)
            {
                if (!vert_End.EdgeList.Contains(edgeID))
                {
                    vert_End.EdgeList.Add(edgeID);
                }
            }

            // The weight is the distance between the given points, not between the matched vertex
            // points, which may differ by up to the tolerance.
            double weight = startPt.DistanceTo(endPt);

            Edge edge = new Edge(edgeID, elementId, vert_Start.ID, vert_End.ID, weight);
            m_lstEdges.Add(edge);
        }

        /// <summary>
        /// 通过ID获得边
        /// </summary>
        public Edge GetEdgeByID(long id)
        {
            int index = m_lstEdges.FindIndex(a => a.ID == id);
            if (-1 == index)
            {
                return null;
            }

            return m_lstEdges[index];
        }

        /// <summary>
        /// 边枚举器
        /// </summary>
        public List<Edge>.Enumerator EdgeEnumerator()
        {
            return m_lstEdges.GetEnumerator();
        }

        private long GetEdgeNewID()
        {
            return m_lstEdges.Count + 1;
        }

        private bool ExistEdge(XYZ a,XYZ b,ElementId e)
        {
            long vertID1 = GetVertexIDByPoint(a);
            long vertID2 = GetVertexIDByPoint(b);

            if (-1 == vertID1 || -1 == vertID2)
            {
                return false;
            }

            // Direction is ignored, so a stored edge from A to B also matches a request from B to
            // A.
            int index = m_lstEdges.FindIndex(x => (x.ElementID==e)&&((x.FromID == vertID1 && x.ToID == vertID2)
                                            ||(x.FromID == vertID2 && x.ToID ==vertID1)));

            return !(-1 == index);
        }

    }
}
