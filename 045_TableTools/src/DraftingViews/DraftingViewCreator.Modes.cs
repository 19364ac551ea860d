namespace DraftingViews
{
    internal partial class DraftingViewCreator
    {
        /// <summary>
        /// What the drafting view is made for, which picks its name prefix (the rest of the class was
        /// not shipped; the kinds are those its constructors and callers name).
        /// </summary>
        public enum CreationMode
        {
            Default,
            Schedule,
            Legend,
            GraphPaperDirectory,
            Detail,
            Common,
            Statistics,
            Summary,
            Custom,
            CableTrench,
            RampExpanded,
            Grid,
            Table,
            OnlyUse,
            TransactionMode3,
            正视图
        }
    }
}
