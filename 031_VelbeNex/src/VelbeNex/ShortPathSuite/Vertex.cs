/*
 * Holds one graph vertex: an id, its point, a weight used as a running distance, a visited flag,
 * and the ids of the edges that touch it. Only Weight and Visited have setters, and the edge id
 * list is handed out by reference.
 */
using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace VelbeNex.ShortPathSuite
{
    /// <summary>
    /// 顶点类
    /// </summary>
    public class Vertex
    {
        private long m_id;
        private XYZ m_XYZ;
        private double m_dWeight;
        private bool m_bVisited;
        private List<long> m_lstEdges;

        public Vertex(long id, XYZ pt)
        {
            m_id = id;
            m_XYZ = pt;
            // The weight starts at the largest double, so any real distance found later is smaller
            // than it.
            m_dWeight = double.MaxValue;
            m_bVisited = false;
            m_lstEdges = new List<long>();
        }

        /// <summary>
        /// ID
        /// </summary>
        public long ID
        {
            get { return m_id; }
        }

        /// <summary>
        /// 点坐标
        /// </summary>
        public XYZ Point
        {
            get { return m_XYZ; }
        }

        /// <summary>
        /// 权重
        /// </summary>
        public double Weight
        {
            get { return m_dWeight; }
            set { m_dWeight = value; }
        }

        /// <summary>
        /// 访问状态
        /// </summary>
        public bool Visited
        {
            get { return m_bVisited; }
            set { m_bVisited = value; }
        }

        /// <summary>
        /// 包含的边
        /// </summary>
        public List<long> EdgeList
        {
            // Returns the live list rather than a copy, so UndirectGraph.AddEdge adds edge ids to
            // it directly.
            get { return m_lstEdges; }
        }

        public override bool Equals(object obj)
        {
            Vertex vert = obj as Vertex;
            if (null == vert)
            {
                return false;
            }

            // Equality depends only on ID, so two vertices with the same id are equal even if
            // their points differ.
            return (m_id == vert.ID);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
