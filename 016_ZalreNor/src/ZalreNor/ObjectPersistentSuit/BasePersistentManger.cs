namespace ZalreNor.ObjectPersistentSuit
{
    /// <summary>
    /// 对象持久化管理器的基类。派生类（031 的 HYRevitObjectSerializeManger）只从它派生，
    /// 不调用任何成员，所以这里没有成员。
    /// </summary>
    public class BasePersistentManger
    {
    }
}
