/*
 * Implements a fixed-capacity least-recently-used cache, where each key maps to a node in a doubly
 * linked list framed by two sentinel nodes. Get and Set move the touched node next to the head
 * sentinel, so the node after the tail sentinel is the one evicted when a new key pushes the count
 * past capacity. Enumeration reads a lazily built key/value dictionary that Set and Remove
 * discard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CacheNodes;

namespace ZalreNor.Algorithm.LRUCache
{
    /// <summary>
    /// LRU缓存管理器
    /// </summary>
    public class LRUCacheManger<X, Y> : IEnumerable<KeyValuePair<X, Y>>
    {
        /// <summary>
        /// 缓存容器
        /// </summary>
        private Dictionary<X, CacheNode<X, Y>> buffer;

        /// <summary>
        /// 缓存容器（缓存数据部分）
        /// </summary>
        private Dictionary<X, Y> bufferCache;

        /// <summary>
        /// 缓存中元素个数
        /// </summary>
        private int elemCount;

        /// <summary>
        /// 缓存容器最大容量
        /// </summary>
        private int capacity;

        /// <summary>
        /// 头节点和尾节点（头节点是最新访问的，尾节点是最久没访问的）
        /// </summary>
        private CacheNode<X, Y> head, tail;


        /// <summary>
        /// 构造函数
        /// </summary>
        public LRUCacheManger(int inputCapacity)
        {
            // Capacities of one or less are rejected with ArgumentException, and capacity is fixed
            // after this point.
            if (inputCapacity <= 1)
                throw new ArgumentException();
            this.buffer = new Dictionary<X, CacheNode<X, Y>>();
            this.elemCount = 0;
            this.capacity = inputCapacity;
            // An empty list is the two sentinels linked to each other, so real nodes always sit
            // between them and splicing never meets a null neighbour.
            this.head = new SentinelNode<X, Y>();
            this.tail = new SentinelNode<X, Y>();
            this.head.SetPrev(this.tail);
            this.head.SetNext(null);
            this.tail.SetPrev(null);
            this.tail.SetNext(this.head);
        }

        /// <summary>
        /// 判断输入的Key对应的Value是否在缓存中
        /// </summary>
        public bool IfContainsKey(X inputKey)
        {
            return this.buffer.ContainsKey(inputKey);
        }

        /// <summary>
        /// 给输入的Key一个输出的Value
        /// </summary>
        public bool TryGet(X inputKey, out Y findValue)
        {
            findValue = default(Y);
            // Success goes through Get, so TryGet also marks the key as most recently used.
            if (this.IfContainsKey(inputKey) == false) return false;
            findValue = this.Get(inputKey);
            return true;
        }

        /// <summary>
        /// 获得Key的元素
        /// </summary>
        public Y Get(X inputKey)
        {
            if (this.IfContainsKey(inputKey) == false)
                throw new ArgumentException();
            CacheNode<X, Y> node = this.buffer[inputKey];
            // Promotion changes only list order, not values, so the enumeration snapshot is kept.
            this.MoveToHead(node);
            return node.GetValue();
        }

        /// <summary>
        /// 设置缓存值
        /// </summary>
        public void Set(X inputKey, Y inputValue)
        {
            // An existing key is promoted and overwritten in place, so the count is unchanged and
            // no eviction follows.
            if (this.IfContainsKey(inputKey))
            {
                CacheNode<X, Y> node = this.buffer[inputKey];
                this.MoveToHead(node);
                node.SetValue(inputValue);
            }
            else
            {
                CacheNode<X, Y> node = new CacheNode<X, Y>();
                node.SetKey(inputKey);
                node.SetValue(inputValue);
                this.AddNewNodeToHead(node);
                this.buffer.Add(inputKey, node);
                this.elemCount++;
                // With capacity 2, setting A, B then C raises the count to 3, and A, the node
                // after the tail sentinel, is unlinked and dropped from buffer, leaving 2.
                if (this.elemCount > this.capacity)
                {
                    CacheNode<X, Y> lastNode = this.RemoveLastNode();
                    this.RemoveNode(lastNode);
                }
            }

            // The snapshot is dropped here, and GetDictionary rebuilds it on the next enumeration;
            // enumerators already running keep the old dictionary object.
            this.bufferCache = null;
        }

        /// <summary>
        /// 删除缓存值
        /// </summary>
        public void Remove(X inputKey)
        {
            if (!this.IfContainsKey(inputKey)) return;
            CacheNode<X, Y> lastNode = this.buffer[inputKey];
            this.RemoveNode(lastNode);
            this.bufferCache = null;
        }

        /// <summary>
        /// 遍历出缓存中的值
        /// </summary>
        public IEnumerator<KeyValuePair<X, Y>> GetEnumerator()
        {
            return this.GetDictionary().GetEnumerator();
        }

        /// <summary>
        /// 遍历出缓存中的值
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetDictionary().GetEnumerator();
        }

        /// <summary>
        /// 把类型转化为了一个字典
        /// </summary>
        private Dictionary<X, Y> GetDictionary()
        {
            // Built from buffer rather than the list, so its order does not follow recency, and
            // enumerating promotes nothing.
            if (this.bufferCache == null)
                this.bufferCache = this.buffer.Select(t => new KeyValuePair<X, Y>(t.Key, t.Value.GetValue())).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            return this.bufferCache;
        }

        /// <summary>
        /// 从链式存储中删除某个节点
        /// </summary>
        private void RemoveNode(CacheNode<X, Y> node)
        {
            // These three steps together keep elemCount equal to buffer's count.
            this.RemoveNodeFromHead(node);
            this.buffer.Remove(node.GetKey());
            this.elemCount--;
        }

        /// <summary>
        /// 添加节点到链式头节点
        /// </summary>
        private void AddNewNodeToHead(CacheNode<X, Y> node)
        {
            // The node must already be detached, because its old neighbours are not updated here;
            // it goes between the head sentinel and the previous newest node, or the tail sentinel
            // when the list is empty.
            CacheNode<X, Y> nodeNext = this.head.GetPrev();
            this.head.SetPrev(node);
            node.SetNext(this.head);
            nodeNext.SetNext(node);
            node.SetPrev(nodeNext);
        }

        /// <summary>
        /// 移动某个节点到头节点（先把该节点从链中提出，然后把它放到链表头）
        /// </summary>
        private void MoveToHead(CacheNode<X, Y> node)
        {
            this.RemoveNodeFromHead(node);
            this.AddNewNodeToHead(node);
        }

        /// <summary>
        /// 从链式存储中删除某个节点的连接关系
        /// </summary>
        private void RemoveNodeFromHead(CacheNode<X, Y> node)
        {
            // The sentinels guarantee that both neighbours exist for any linked node, and the
            // node's links are cleared before AddNewNodeToHead reinserts it.
            CacheNode<X, Y> nodeNext = node.GetNext();
            CacheNode<X, Y> nodePre = node.GetPrev();
            node.SetNext(null);
            node.SetPrev(null);
            nodeNext.SetPrev(nodePre);
            nodePre.SetNext(nodeNext);
        }

        /// <summary>
        /// 得到尾节点
        /// </summary>
        private CacheNode<X, Y> RemoveLastNode()
        {
            // Returns the oldest node without unlinking it. On an empty list this would be the
            // head sentinel, but the only call comes after the count exceeds capacity.
            return this.tail.GetNext();
        }
    }
}
