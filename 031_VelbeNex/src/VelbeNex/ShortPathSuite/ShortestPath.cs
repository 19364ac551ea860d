/*
 * Finds the cheapest route between two points over an UndirectGraph with a Dijkstra-style search.
 * RouteShortestPath maps both points to vertices, and CalculateShortestPath labels every reachable
 * vertex with its distance from the start. The visited flags are then reset so that
 * BuildShortestPath can reuse them while walking back from the end along edges whose weights match
 * the labels. The edges found are walked forward to produce the route's Revit element ids and
 * vertex points. Weights and visited flags live on the graph's vertices and are changed in place.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using static VelbeNex.PathUtilities.ApproximateEquality;

namespace VelbeNex.ShortPathSuite
{
    public class ShortestPath
    {
        private UndirectGraph ungs;
        public ShortestPath(UndirectGraph unGraph)
        {
            ungs = unGraph;
        }
        // 计算最短路径
        public RouteResult RouteShortestPath(XYZ ptFrom, XYZ ptTo, out List<ElementId> lstEdge, out List<XYZ> lstVertex)
        {
            lstEdge = new List<ElementId>();
            lstVertex = new List<XYZ>();
            Vertex startVertex = ungs.GetVertexByPoint(ptFrom);
            Vertex endVertex = ungs.GetVertexByPoint(ptTo);

            if (startVertex == null || endVertex == null)
            {
                return RouteResult.eInvalidVertex;
            }

            CalculateShortestPath(startVertex);

            // A weight still equal to double.MaxValue means no relaxation ever reached the end
            // vertex.
            if (IsEqual(endVertex.Weight, double.MaxValue))
            {
                return RouteResult.eUnconnected;
            }

            // From here Visited marks the vertices already used by the walk back.
            ungs.ResetVertexVisited();

            List<Edge> lstEdgeEle = new List<Edge>();
            bool isOK = BuildShortestPath(endVertex, startVertex, lstEdgeEle);
            if (!isOK)
            {
                return RouteResult.eUnconnected;
            }

            // The edges run from start to end, so the far side of each edge from the previous
            // vertex is the next vertex.
            lstVertex.Add(startVertex.Point);
            Vertex prevVertex = startVertex;
            foreach (Edge edge in lstEdgeEle)
            {
                lstEdge.Add(edge.ElementID);
                long mapVertexID = edge.GetMapVertex(prevVertex.ID);
                Vertex curVertex = ungs.GetVertexByID(mapVertexID);
                if (curVertex != null)
                {
                    lstVertex.Add(curVertex.Point);
                    prevVertex = curVertex;
                }
            }

            return RouteResult.eOK;
        }

        // 计算最短路径
        private void CalculateShortestPath(Vertex startVertex)
        {
            // The start vertex gets weight 0 so it is picked first. Each round takes the unvisited
            // vertex with the lowest weight and relaxes its neighbours: with the current vertex at
            // 4 and an edge of weight 3, a neighbour at 9 drops to 7. The loop ends when no
            // unvisited vertex has a weight below double.MaxValue.
            startVertex.Weight = 0;
            Vertex curVertex = GetMinWeightVertex();
            while (curVertex != null)
            {
                foreach (long edgeID in curVertex.EdgeList)
                {
                    Edge edge = ungs.GetEdgeByID(edgeID);
                    if (edge != null)
                    {
                        long nVertexID = edge.GetMapVertex(curVertex.ID);
                        Vertex vertex = ungs.GetVertexByID(nVertexID);
                        if (vertex != null)
                        {
                            double total = curVertex.Weight + edge.Weight;
                            if (curVertex.Weight + edge.Weight < vertex.Weight)
                            {
                                vertex.Weight = total;
                            }
                        }
                    }
                }
                curVertex.Visited = true;
                curVertex = GetMinWeightVertex();
            }
        }


        //寻找未被访问的权值最小的顶点。
        private Vertex GetMinWeightVertex()
        {
            // The strict comparison means a vertex still at double.MaxValue is never returned, and
            // on ties the first vertex enumerated wins.
            double dWeight = double.MaxValue;
            Vertex nextVertex = null;
            var vertexEnumerator = ungs.VertexEnumerator();
            while (vertexEnumerator.MoveNext())
            {
                var item = vertexEnumerator.Current;
                if (!item.Visited)
                {
                    if (item.Weight < dWeight)
                    {
                        dWeight = item.Weight;
                        nextVertex = item;
                    }
                }
            }
            return nextVertex;
        }

        //构建最短路径。
        private bool BuildShortestPath(Vertex endVertex, Vertex startVertex, List<Edge> lstEdge)
        {
            // Walks back one step per call: it looks for an unvisited neighbour whose weight plus
            // the connecting edge weight equals this vertex's weight within IsEqual's tolerance,
            // prepends that edge and recurses. With the end at 7, a neighbour at 4 over an edge of
            // weight 3 matches. It returns false when no neighbour matches.
            if (endVertex == null || startVertex == null)
            {
                return false;
            }

            Vertex prevVertex = null;
            foreach (long edgeID in endVertex.EdgeList)
            {
                Edge edge = ungs.GetEdgeByID(edgeID);
                if (edge == null)
                {
                    continue;
                }

                long nVertexID = edge.GetMapVertex(endVertex.ID);
                Vertex vertex = ungs.GetVertexByID(nVertexID);

                if (vertex == null)
                {
                    continue;
                }
                if (IsEqual(vertex.Weight, double.MaxValue))
                {
                    continue;
                }
                if (vertex.Visited)
                {
                    continue;
                }
                // Reaching the start ends the walk once the weight check holds.
                if (vertex.Equals(startVertex) && IsEqual(endVertex.Weight, vertex.Weight + edge.Weight))
                {
                    lstEdge.Insert(0, edge);
                    return true;
                }
                if (IsEqual(endVertex.Weight, vertex.Weight + edge.Weight))
                {
                    // Marking the chosen vertex keeps later steps from walking back onto it.
                    vertex.Visited = true;
                    prevVertex = vertex;
                    lstEdge.Insert(0, edge);
                    break;
                }
            }
            if (prevVertex != null)
            {
                return BuildShortestPath(prevVertex, startVertex, lstEdge);
            }
            return false;
        }
    }
}
