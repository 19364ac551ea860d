namespace ZalreNor.StringUtility.FuzzySearchSuite
{
    /// <summary>
    /// Search items expose only a read-only name through this contract.
    /// </summary>
    public interface ISearchItem
    {
        string ItemName { get; }
    }
}
