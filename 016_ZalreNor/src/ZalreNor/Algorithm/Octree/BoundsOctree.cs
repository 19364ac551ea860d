/*
 * Stores objects with their boxes in a loose octree. Add pushes each object from the root down
 * into the deepest node whose loose bounds enclose it, and grows the root when none does. A node
 * holds up to NumObjectsAllowed objects before it splits into eight half-size children; objects
 * too big for any child stay in the parent. GetColliding descends only into nodes whose bounds
 * meet the query box.
 */
using System;
using System.Collections.Generic;
using ZalreNor.Algorithm.Octree.Data;

namespace ZalreNor.Algorithm.Octree
{
    /// <summary>
    /// 松散八叉树：按包围盒存放对象，查询与给定包围盒相交的对象；对象超出根节点时根节点加倍扩展
    /// </summary>
    public class BoundsOctree<T>
    {
        /// <summary>
        /// 单个节点在细分前最多存放的对象数
        /// </summary>
        private const int NumObjectsAllowed = 8;

        private Node m_rootNode;

        private readonly float m_minNodeSize;

        private readonly float m_looseness;

        /// <summary>
        /// 构造：初始世界尺寸、初始中心、最小节点尺寸、松散系数（限定在1到2之间）
        /// </summary>
        public BoundsOctree(float initialWorldSize, Point initialWorldPos, float minNodeSize, float looseness)
        {
            // The minimum node size never exceeds the initial world size.
            m_minNodeSize = System.Math.Min(minNodeSize, initialWorldSize);
            // Clamped, e.g. 0.5 becomes 1 and 3 becomes 2; each node's bounds are built from this
            // value times its BaseLength.
            m_looseness = System.Math.Min(System.Math.Max(looseness, 1f), 2f);
            m_rootNode = new Node(initialWorldSize, m_minNodeSize, m_looseness, initialWorldPos);
        }

        /// <summary>
        /// 添加对象
        /// </summary>
        public void Add(T obj, BoundingBox objBounds)
        {
            int growCount = 0;
            // Each failed add grows the root once toward the object and retries; more than 20
            // grows throw, and the tree stays grown.
            while (!m_rootNode.SubAdd(obj, objBounds))
            {
                Grow(objBounds.Center - m_rootNode.Center);
                if (++growCount > 20)
                {
                    throw new InvalidOperationException("The object's bounds are too far from the octree to be added.");
                }
            }
        }

        /// <summary>
        /// 将与给定包围盒相交的对象加入列表
        /// </summary>
        public void GetColliding(List<T> collidingWith, BoundingBox checkBounds)
        {
            // Results are appended, so a list reused across calls keeps its earlier entries.
            m_rootNode.GetColliding(checkBounds, collidingWith);
        }

        /// <summary>
        /// 根节点向对象所在方向加倍，原有对象重新放入
        /// </summary>
        private void Grow(Point direction)
        {
            float half = m_rootNode.BaseLength / 2f;
            // A zero component counts as positive. E.g. a root of base 10 at (0,0,0) and an object
            // toward (+,−,0) give a shift of (5,−5,5), so the new root has base 20 at (5,−5,5).
            Point shift = new Point(direction.X >= 0 ? half : -half, direction.Y >= 0 ? half : -half, direction.Z >= 0 ? half : -half);
            var objects = new List<KeyValuePair<T, BoundingBox>>();
            // Objects are gathered before the root is replaced, then added again from the new
            // root.
            m_rootNode.CollectAll(objects);
            m_rootNode = new Node(m_rootNode.BaseLength * 2f, m_minNodeSize, m_looseness, m_rootNode.Center + shift);
            foreach (var item in objects)
            {
                m_rootNode.SubAdd(item.Key, item.Value);
            }
        }

        private class Node
        {
            internal Point Center;
            internal float BaseLength;
            private readonly float m_minSize;
            private readonly float m_looseness;
            private readonly BoundingBox m_bounds;
            private readonly List<KeyValuePair<T, BoundingBox>> m_objects = new List<KeyValuePair<T, BoundingBox>>();
            private Node[] m_children;

            internal Node(float baseLength, float minSize, float looseness, Point center)
            {
                BaseLength = baseLength;
                m_minSize = minSize;
                m_looseness = looseness;
                Center = center;
                m_bounds = new BoundingBox(center, looseness * baseLength);
            }

            internal bool SubAdd(T obj, BoundingBox objBounds)
            {
                if (!m_bounds.Encapsulates(objBounds))
                {
                    return false;
                }
                // A leaf takes the object while it holds fewer than 8, or when halving would go
                // below the minimum size. E.g. with minSize 1 and BaseLength 1.5, half is 0.75, so
                // that node never splits and keeps any number of objects.
                if (m_children == null && (m_objects.Count < NumObjectsAllowed || BaseLength / 2f < m_minSize))
                {
                    m_objects.Add(new KeyValuePair<T, BoundingBox>(obj, objBounds));
                    return true;
                }
                if (m_children == null)
                {
                    Split();
                }
                // An object too big for its best child's loose bounds stays in this node.
                if (!m_children[BestFitChild(objBounds.Center)].SubAdd(obj, objBounds))
                {
                    m_objects.Add(new KeyValuePair<T, BoundingBox>(obj, objBounds));
                }
                return true;
            }

            internal void GetColliding(BoundingBox checkBounds, List<T> result)
            {
                if (!m_bounds.Intersects(checkBounds))
                {
                    return;
                }
                foreach (var item in m_objects)
                {
                    if (item.Value.Intersects(checkBounds))
                    {
                        result.Add(item.Key);
                    }
                }
                if (m_children != null)
                {
                    foreach (Node child in m_children)
                    {
                        child.GetColliding(checkBounds, result);
                    }
                }
            }

            internal void CollectAll(List<KeyValuePair<T, BoundingBox>> result)
            {
                result.AddRange(m_objects);
                if (m_children != null)
                {
                    foreach (Node child in m_children)
                    {
                        child.CollectAll(result);
                    }
                }
            }

            /// <summary>
            /// 分成八个子节点，能放入子节点的对象移入子节点
            /// </summary>
            private void Split()
            {
                float quarter = BaseLength / 4f;
                m_children = new Node[8];
                for (int i = 0; i < 8; i++)
                {
                    // Bit 0 picks +x, bit 1 picks +z and bit 2 picks −y, matching BestFitChild.
                    // E.g. for base 8 at the origin, child 7 sits at (2,−2,2).
                    Point offset = new Point((i & 1) == 0 ? -quarter : quarter, (i & 4) == 0 ? quarter : -quarter, (i & 2) == 0 ? -quarter : quarter);
                    m_children[i] = new Node(BaseLength / 2f, m_minSize, m_looseness, Center + offset);
                }
                var keep = new List<KeyValuePair<T, BoundingBox>>();
                foreach (var item in m_objects)
                {
                    // Moving an object into a child may split that child in turn; objects that fit
                    // no child stay here.
                    if (!m_children[BestFitChild(item.Value.Center)].SubAdd(item.Key, item.Value))
                    {
                        keep.Add(item);
                    }
                }
                m_objects.Clear();
                m_objects.AddRange(keep);
            }

            private int BestFitChild(Point objCenter)
            {
                // Ties go to child 0's side on each axis: lower x and z, higher y. E.g. centre
                // (0,0,0) and an object at (1,−1,3) give 1+4+2 = 7.
                return (objCenter.X <= Center.X ? 0 : 1) + (objCenter.Y >= Center.Y ? 0 : 4) + (objCenter.Z <= Center.Z ? 0 : 2);
            }
        }
    }
}
