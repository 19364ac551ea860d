/*
 * Nodes and dissolves a list of lines by folding NetTopologySuite's Union over them. The resulting
 * pieces are returned as separate LineStrings, optionally after the original lines.
 */
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Operation.Union;
using ZalreNor.TopologySuite;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Polygonize;

namespace LineMerging
{
    static class LineMerger
    {
        internal static List<LineString> MergeLines(List<LineString> lines, bool keepOriginal = false)
        {
            List<LineString> result = new List<LineString>();
            // With keepOriginal, the input lines come first in the result, followed by the unioned
            // pieces.
            if (keepOriginal)
            {
                result.AddRange(lines);
            }

            if (lines == null || lines.Count == 0)
            {
                return result;
            }
            int index = 0;
            var geos = lines[index] as Geometry;
            // Union of lines splits them where they cross and dissolves overlaps. Example: two
            // lines crossing in an X come back as four pieces meeting at the crossing point.
            for (int i = index + 1; i < lines.Count; i++)
            {
                geos = geos.Union(lines[i]) as Geometry;
            }

            // A result that is neither a MultiLineString nor a LineString adds nothing.
            if (geos is MultiLineString)
            {
                foreach (var item in (geos as MultiLineString))
                {
                    if (item is LineString)
                    {
                        result.Add(item as LineString);
                    }

                }
            }

            else if (geos is LineString)
            {
                result.Add(geos as LineString);
            }
            return result;
        }
    }
}
