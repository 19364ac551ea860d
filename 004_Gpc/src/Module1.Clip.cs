/*
 * Keeps polygons and triangle strips in unmanaged memory in the native gpc layout and clips them
 * through Clipper2. The contours are read into Clipper2 paths, the boolean operation or
 * triangulation runs there, and the result is written back into newly malloc'd arrays.
 * gpc_add_contour grows a polygon one contour at a time, and both the clip results and the
 * caller's own contours are built with it or with WriteVertexList. gpc_free_polygon and
 * gpc_free_tristrip release everything these allocate. Results are written over the result struct
 * without freeing what it held, so the struct passed in must be empty or already freed.
 */
using System.Collections.Generic;
using Clipper2Lib;
using Gpc;

/// <summary>
/// The clipper's entry points over the native structs: gpc_polygon is {int num_contours; int* hole;
/// gpc_vertex_list* contour} (24 bytes), gpc_vertex_list {int num_vertices; gpc_vertex* vertex}
/// (16), gpc_vertex {double x, y} (16), gpc_tristrip {int num_strips; gpc_vertex_list* strip} (16).
/// Clipping and triangulation are done by Clipper2 (even-odd fill, as the clipper treats holes).
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Precision passed to every Clipper2 call. Clipper2 scales and rounds coordinates to 8 decimal
    /// places, so detail finer than 1e-8 does not survive a clip.
    /// </summary>
    private const int ClipDecimalPlaces = 8;

    /// <summary>
    /// The arrays grow by one slot on each call. With 2 contours, 12 bytes of hole flags and 48
    /// bytes of headers are allocated, the old two are copied in, and the new contour goes to index
    /// 2.
    /// </summary>
    internal unsafe static void gpc_add_contour(gpc_polygon* polygon, XPoint2D[] points, int hole)
    {
        int count = *(int*)polygon;
        int* oldHole = *(int**)((byte*)polygon + 8);
        byte* oldContour = *(byte**)((byte*)polygon + 16);
        int* newHole = (int*)malloc((ulong)(4 * (count + 1)));
        byte* newContour = (byte*)malloc((ulong)(16 * (count + 1)));
        // Only the 16-byte headers are copied, as two 8-byte words each, so the new header array
        // now points at the same vertex buffers without duplicating them.
        for (int c = 0; c < count; c++)
        {
            newHole[c] = oldHole[c];
            *(long*)(newContour + 16 * c) = *(long*)(oldContour + 16 * c);
            *(long*)(newContour + 16 * c + 8) = *(long*)(oldContour + 16 * c + 8);
        }
        newHole[count] = hole;
        WriteVertexList(newContour + 16 * count, points);
        // Only the old flag and header arrays are freed here; their vertex buffers now belong to
        // the new headers and must stay alive.
        if (oldHole != null)
        {
            free(oldHole);
        }
        if (oldContour != null)
        {
            free(oldContour);
        }
        *(int*)polygon = count + 1;
        *(int**)((byte*)polygon + 8) = newHole;
        *(byte**)((byte*)polygon + 16) = newContour;
    }

    /// <summary>
    /// Frees each contour's vertex buffer, then the flag and header arrays, but not the struct
    /// itself. The struct is then zeroed, so a second call sees zero contours and null pointers and
    /// frees nothing.
    /// </summary>
    internal unsafe static void gpc_free_polygon(gpc_polygon* polygon)
    {
        if (polygon == null)
        {
            return;
        }
        int count = *(int*)polygon;
        byte* contour = *(byte**)((byte*)polygon + 16);
        for (int c = 0; c < count; c++)
        {
            void* vertex = *(void**)(contour + 16 * c + 8);
            if (vertex != null)
            {
                free(vertex);
            }
        }
        void* hole = *(void**)((byte*)polygon + 8);
        if (hole != null)
        {
            free(hole);
        }
        if (contour != null)
        {
            free(contour);
        }
        *(long*)polygon = 0L;
        *(long*)((byte*)polygon + 8) = 0L;
        *(long*)((byte*)polygon + 16) = 0L;
    }

    /// <summary>
    /// Same order as gpc_free_polygon: the strips' vertex buffers first, then the header array,
    /// then the struct is zeroed so the call can repeat safely.
    /// </summary>
    internal unsafe static void gpc_free_tristrip(gpc_tristrip* tristrip)
    {
        if (tristrip == null)
        {
            return;
        }
        int count = *(int*)tristrip;
        byte* strip = *(byte**)((byte*)tristrip + 8);
        for (int s = 0; s < count; s++)
        {
            void* vertex = *(void**)(strip + 16 * s + 8);
            if (vertex != null)
            {
                free(vertex);
            }
        }
        if (strip != null)
        {
            free(strip);
        }
        *(long*)tristrip = 0L;
        *(long*)((byte*)tristrip + 8) = 0L;
    }

    /// <summary>
    /// Asks Clipper2 for a PolyTree rather than flat paths, because that tree tells which output
    /// contours are holes. The result is zeroed and then filled contour by contour.
    /// </summary>
    internal unsafe static void gpc_polygon_clip(ClipOp op, gpc_polygon* subject, gpc_polygon* clip, gpc_polygon* result)
    {
        PolyTreeD tree = new PolyTreeD();
        // A null subject or clip polygon reads as an empty path set, so it acts as an empty area.
        Clipper.BooleanOp(ToClipType(op), ReadPaths(subject), ReadPaths(clip), tree, FillRule.EvenOdd, ClipDecimalPlaces);
        *(long*)result = 0L;
        *(long*)((byte*)result + 8) = 0L;
        *(long*)((byte*)result + 16) = 0L;
        AddTree(result, tree);
    }

    /// <summary>
    /// Flat paths are enough here, because the area is triangulated straight away and needs no hole
    /// flags.
    /// </summary>
    internal unsafe static void gpc_tristrip_clip(ClipOp op, gpc_polygon* subject, gpc_polygon* clip, gpc_tristrip* result)
    {
        PathsD clipped = Clipper.BooleanOp(ToClipType(op), ReadPaths(subject), ReadPaths(clip), FillRule.EvenOdd, ClipDecimalPlaces);
        WriteTriangles(clipped, result);
    }

    internal unsafe static void gpc_polygon_to_tristrip(gpc_polygon* polygon, gpc_tristrip* result)
    {
        // A union with an empty clip set resolves overlapping or even-odd contours into one clean
        // area before it is triangulated.
        PathsD union = Clipper.BooleanOp(ClipType.Union, ReadPaths(polygon), new PathsD(), FillRule.EvenOdd, ClipDecimalPlaces);
        WriteTriangles(union, result);
    }

    /// <summary>
    /// Any value outside the four named ones falls through to Union.
    /// </summary>
    private static ClipType ToClipType(ClipOp op)
    {
        switch (op)
        {
            case ClipOp.Difference:
                return ClipType.Difference;
            case ClipOp.Intersection:
                return ClipType.Intersection;
            case ClipOp.Xor:
                return ClipType.Xor;
            default:
                return ClipType.Union;
        }
    }

    /// <summary>
    /// Hole flags are not read; with the even-odd fill, nesting alone decides which contours are
    /// holes.
    /// </summary>
    private unsafe static PathsD ReadPaths(gpc_polygon* polygon)
    {
        PathsD paths = new PathsD();
        if (polygon == null)
        {
            return paths;
        }
        int count = *(int*)polygon;
        byte* contour = *(byte**)((byte*)polygon + 16);
        for (int c = 0; c < count; c++)
        {
            int numVertices = *(int*)(contour + 16 * c);
            double* vertex = *(double**)(contour + 16 * c + 8);
            PathD path = new PathD(numVertices);
            for (int v = 0; v < numVertices; v++)
            {
                path.Add(new PointD(vertex[2 * v], vertex[2 * v + 1]));
            }
            paths.Add(path);
        }
        return paths;
    }

    /// <summary>
    /// Depth-first: each contour is written before its children. An outer contour therefore comes
    /// before the holes inside it, and islands inside those holes follow them.
    /// </summary>
    private unsafe static void AddTree(gpc_polygon* result, PolyPathD node)
    {
        foreach (PolyPathD child in node)
        {
            XPoint2D[] points = new XPoint2D[child.Polygon.Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new XPoint2D(child.Polygon[i].x, child.Polygon[i].y);
            }
            gpc_add_contour(result, points, child.IsHole ? 1 : 0);
            AddTree(result, child);
        }
    }

    /// <summary> Each triangle of the area becomes one strip of three vertices. </summary>
    private unsafe static void WriteTriangles(PathsD area, gpc_tristrip* result)
    {
        List<PathD> triangles = new List<PathD>();
        if (area.Count > 0 && Clipper.Triangulate(area, ClipDecimalPlaces, out PathsD solution) == TriangulateResult.success)
        {
            triangles.AddRange(solution);
        }
        byte* strip = triangles.Count == 0 ? null : (byte*)malloc((ulong)(16 * triangles.Count));
        for (int s = 0; s < triangles.Count; s++)
        {
            XPoint2D[] points = new XPoint2D[triangles[s].Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new XPoint2D(triangles[s][i].x, triangles[s][i].y);
            }
            WriteVertexList(strip + 16 * s, points);
        }
        *(int*)result = triangles.Count;
        *(byte**)((byte*)result + 8) = strip;
    }

    /// <summary>
    /// The count is written as a 64-bit value over the 8-byte slot, which sets the int and clears
    /// the padding before the pointer. An empty point array leaves count 0 and a null vertex
    /// pointer; otherwise x and y take 16 bytes per vertex.
    /// </summary>
    private unsafe static void WriteVertexList(byte* list, XPoint2D[] points)
    {
        double* vertex = points.Length == 0 ? null : (double*)malloc((ulong)(16 * points.Length));
        for (int v = 0; v < points.Length; v++)
        {
            vertex[2 * v] = points[v].X;
            vertex[2 * v + 1] = points[v].Y;
        }
        *(long*)list = points.Length;
        *(double**)(list + 8) = vertex;
    }
}
