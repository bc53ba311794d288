// Stand-in for C1.CollectionView's FilterExpression (another product): a condition on a source item.
namespace C1.CollectionView
{
    /// <summary>
    /// A condition that a source item of a collection view passes or not.
    /// </summary>
    public abstract class FilterExpression
    {
        internal abstract bool Matches(object item);
    }
}
