namespace ZalreNor.ObjectPersistentSuit
{
    /// <summary> 对象持久化管理的基类 </summary>
    public abstract class BasePersistentManger
    {
    }
}
