/*
 * Holds an undirected weighted edge between two vertex ids, together with its own id, a Revit
 * element id and a weight, all fixed at construction; Equals compares only the edge id.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ShortPathSuite
{
    public class Edge
    {
        private long nID;
        private ElementId eleID;
        private long nStartVertexId;
        private long nEndVertexID;
        private double dWeight;

        public Edge(long id, ElementId eleID, long startVertexId, long endVertexID, double weight)
        {
            this.nID = id;
            this.eleID = eleID;
            this.nStartVertexId = startVertexId;
            this.nEndVertexID = endVertexID;
            this.dWeight = weight;
        }

        public long ID => nID;
        public ElementId ElementID => eleID;
        public long FromID => nStartVertexId;
        public long ToID => nEndVertexID;
        public double Weight => dWeight;

        public override bool Equals(object obj)
        {
            Edge edge = obj as Edge;
            if (edge == null)
            {
                return false;
            }

            return nID == edge.ID;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Returns the opposite end of the edge: the end vertex when given the start vertex, and
        /// the start vertex otherwise. With start 1 and end 2, passing 1 gives 2 and passing 2
        /// gives 1, and an id that is not on the edge also gives 1.
        /// </summary>
        public long GetMapVertex(long vertexID)
        {
            if (vertexID == nStartVertexId)
            {
                return nEndVertexID;
            }
            return nStartVertexId;
        }
    }
}
