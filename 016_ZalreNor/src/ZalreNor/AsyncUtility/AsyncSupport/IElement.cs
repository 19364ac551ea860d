/*
 * Elements interact pairwise with another IElement, returning an untyped object result.
 */
namespace ZalreNor.AsyncUtility.AsyncSupport
{
    public interface IElement
    {
        object Interactive(IElement anotherElement);
    }
}
