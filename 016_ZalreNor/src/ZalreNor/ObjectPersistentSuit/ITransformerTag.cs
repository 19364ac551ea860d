namespace ZalreNor.ObjectPersistentSuit
{
    /// <summary>
    /// Marks a class-information transformer, so TypeFinder and ObjectSerializeAttribute can find
    /// and hold one without knowing the class it transforms.
    /// </summary>
    public interface ITransformerTag
    {
    }
}
