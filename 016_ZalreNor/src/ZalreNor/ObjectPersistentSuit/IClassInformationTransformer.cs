/*
 * Converts instances of reference type X to strings and back.
 */
namespace ZalreNor.ObjectPersistentSuit
{
    public interface IClassInformationTransformer<X> : ITransformerTag where X : class
    {
        string TransformClassToString(X input);

        X TransformStringToClass(string input);
    }
}
