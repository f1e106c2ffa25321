namespace CymeVik.Common.Core
{
    /// <summary>
    /// One page of a sorted list: skip Start items, take at most MaxItems, sorted by
    /// SortExpression (descending when SortReversed).
    /// </summary>
    public class PagingParameters
    {
        public int MaxItems { get; set; }
        public int Start { get; set; }
        public string SortExpression { get; set; }
        public bool SortReversed { get; set; }
    }
}
