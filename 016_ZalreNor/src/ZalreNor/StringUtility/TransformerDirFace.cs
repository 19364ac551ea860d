/*
 * Two string coding contracts: one-way encoding, and an extension adding decoding.
 */
namespace ZalreNor.StringUtility
{
    public interface IEnCoder
    {
        string EnCode(string input);
    }

    public interface IStrCoder:IEnCoder
    {
        string DeCode(string input);
    }
}
