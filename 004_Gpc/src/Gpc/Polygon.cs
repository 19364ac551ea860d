using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Gpc
{
    /// <summary>
    /// The rest of Polygon: an empty native polygon, adding contours and reading them back.
    /// </summary>
    public sealed partial class Polygon
    {
        public unsafe Polygon()
        {
            mNativePolygon = (gpc_polygon*)Module1.@new(24uL);
            *(long*)mNativePolygon = 0L;
            *(long*)((byte*)mNativePolygon + 8) = 0L;
            *(long*)((byte*)mNativePolygon + 16) = 0L;
        }

        /// <summary> Adds a copy of the points as one contour, marked as a hole or not. </summary>
        public unsafe void AddContour(XPoint2D[] points, bool isHole)
        {
            ThrowIfDisposed();
            Module1.gpc_add_contour(mNativePolygon, points, isHole ? 1 : 0);
        }

        /// <summary> The contours of the given type, each as its list of vertices. </summary>
        public unsafe XPoint2DList[] ToXPolygon(ContourType contourType)
        {
            ThrowIfDisposed();
            List<XPoint2DList> result = new List<XPoint2DList>();
            int count = *(int*)mNativePolygon;
            int* hole = *(int**)((byte*)mNativePolygon + 8);
            byte* contour = *(byte**)((byte*)mNativePolygon + 16);
            for (int c = 0; c < count; c++)
            {
                bool isHole = hole != null && hole[c] != 0;
                if (isHole != (contourType == ContourType.Hole))
                {
                    continue;
                }
                int numVertices = *(int*)(contour + 16 * c);
                double* vertex = *(double**)(contour + 16 * c + 8);
                XPoint2D[] points = new XPoint2D[numVertices];
                for (int v = 0; v < numVertices; v++)
                {
                    points[v] = new XPoint2D(vertex[2 * v], vertex[2 * v + 1]);
                }
                result.Add(new XPoint2DList { Vertex = points });
            }
            return result.ToArray();
        }

        /// <summary> The contours of the given type as figures of a GraphicsPath. </summary>
        public GraphicsPath ToGraphicsPath(ContourType contourType, GraphicsPathType pathType)
        {
            GraphicsPath path = new GraphicsPath();
            foreach (XPoint2DList contour in ToXPolygon(contourType))
            {
                PointF[] points = new PointF[contour.Vertex.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = new PointF((float)contour.Vertex[i].X, (float)contour.Vertex[i].Y);
                }
                if (points.Length < 2)
                {
                    continue;
                }
                if (pathType == GraphicsPathType.Polygons)
                {
                    path.AddPolygon(points);
                }
                else
                {
                    path.StartFigure();
                    path.AddLines(points);
                }
            }
            return path;
        }
    }
}
