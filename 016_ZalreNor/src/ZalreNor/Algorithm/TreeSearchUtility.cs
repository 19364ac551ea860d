/*
 * Finds, for each item, the other items whose axis-aligned boxes overlap it: NearSearch does it in
 * 2D with a NetTopologySuite quadtree, NearSearchOctree in 3D with a bounds octree. Both insert
 * every item first and then query each one, returning a dictionary from item to overlapping items.
 */
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Index.Strtree;
using NetTopologySuite.Index.Quadtree;
using System.Timers;
using ZalreNor.Algorithm.Octree.Data;
using ZalreNor.Algorithm.Octree;
using Point = ZalreNor.Algorithm.Octree.Data.Point;
using System.Runtime.CompilerServices;

namespace ZalreNor.Algorithm
{
    public static class TreeSearchUtility
    {
        //四叉树

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<T, List<T>> NearSearch<T>(List<T> input) where T:AABBDATA
        {
            Quadtree<T> quadtree = new Quadtree<T>();
            foreach (var data in input)
            {
                quadtree.Insert(data.GetEnvelope(), data);
            }
            Dictionary<T, List<T>> dic = new Dictionary<T, List<T>>();
            foreach (var item in quadtree.QueryAll())
            {
                // Quadtree results are only candidates from nearby nodes, so the Where keeps true
                // envelope intersections, including the item itself.
                IList<T> r = quadtree.Query(item.GetEnvelope())
                    .Where(c => c.GetEnvelope().Intersects(item.GetEnvelope())).ToList();
                if (!dic.ContainsKey(item))
                {
                    dic.Add(item, new List<T>());
                }
                // An item that appears twice in the input is returned twice, so its list gets the
                // neighbours appended once per copy.
                dic[item].AddRange(r);
            }
            return dic;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<T,List<T>>NearSearchOctree<T>(List<T> input) where T:AABBDATAThreeD
        {
            Dictionary<T, List<T>> dic = new Dictionary<T, List<T>>();
            var octree = new BoundsOctree<T>(15f, Point.Zero, 1f, 1f);
            // Removing repeats keeps dic.Add below from throwing on a duplicate key.
            input = input.Distinct().ToList();
            foreach (var item in input)
            {
                octree.Add(item, item.GetBoundingBox());
            }
            foreach (var item in input)
            {
                var nears = new List<T>();
                octree.GetColliding(nears, item.GetBoundingBox());
                dic.Add(item, nears);
            }

            return dic;
        }

    }


}
