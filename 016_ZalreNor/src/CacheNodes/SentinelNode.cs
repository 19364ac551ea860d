namespace CacheNodes
{
    /// <summary>
    /// 哨兵节点：链表两端的空节点，不保存数据，只用于连接
    /// </summary>
    internal class SentinelNode<KEY, VALUE> : CacheNode<KEY, VALUE>
    {
    }
}
