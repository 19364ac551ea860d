/*
 * Holds one cache entry as a node of a doubly linked list: a key, a value and two neighbour links,
 * reached only through get and set methods that carry no logic of their own.
 */
namespace CacheNodes
{
    /// <summary>
    /// 关键字、数据、前节点、后节点
    /// </summary>
    internal class CacheNode<KEY, VALUE>
    {
        private KEY key;
        private VALUE value;
        /// <summary>
        /// In LRUCacheManger's list, next points toward the most recently used end and prev toward
        /// the least recently used end.
        /// </summary>
        private CacheNode<KEY, VALUE> next;
        private CacheNode<KEY, VALUE> prev;

        internal KEY GetKey()
        {
            return this.key;
        }

        internal void SetKey(KEY key)
        {
            this.key = key;
        }

        internal VALUE GetValue()
        {
            return this.value;
        }

        internal void SetValue(VALUE value)
        {
            this.value = value;
        }

        internal CacheNode<KEY, VALUE> GetNext()
        {
            return this.next;
        }

        internal void SetNext(CacheNode<KEY, VALUE> a)
        {
            this.next = a;
        }

        internal CacheNode<KEY, VALUE> GetPrev()
        {
            return this.prev;
        }

        internal void SetPrev(CacheNode<KEY, VALUE> a)
        {
            this.prev = a;
        }
    }
}
