// Stand-in for C1.CollectionView's FilterBinaryExpression (another product): two conditions joined by And or Or.
namespace C1.CollectionView
{
    /// <summary>
    /// Two conditions joined by And or Or.
    /// </summary>
    public class FilterBinaryExpression : FilterExpression
    {
        private readonly FilterCombination _filterCombination;
        private readonly FilterExpression _left;
        private readonly FilterExpression _right;

        /// <summary>
        /// Joins the left and right conditions.
        /// </summary>
        public FilterBinaryExpression(FilterCombination filterCombination, FilterExpression left, FilterExpression right)
        {
            _filterCombination = filterCombination;
            _left = left;
            _right = right;
        }

        internal override bool Matches(object item)
        {
            if (_filterCombination == FilterCombination.And)
                return _left.Matches(item) && _right.Matches(item);
            return _left.Matches(item) || _right.Matches(item);
        }
    }
}
