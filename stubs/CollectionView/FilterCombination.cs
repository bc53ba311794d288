// Stand-in for C1.CollectionView's FilterCombination (another product), with the members the data filter uses.
namespace C1.CollectionView
{
    /// <summary>
    /// How two conditions are joined.
    /// </summary>
    public enum FilterCombination
    {
        /// <summary>Both conditions must hold.</summary>
        And,
        /// <summary>Either condition must hold.</summary>
        Or
    }
}
