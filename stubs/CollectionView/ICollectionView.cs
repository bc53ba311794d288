// Stand-in for C1.CollectionView's ICollectionView<T> (another product), with only the members the data filter calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    /// <summary>
    /// A view over a source list whose items are the source items that pass its filter.
    /// </summary>
    public interface ICollectionView<T> : IReadOnlyList<T>
    {
        /// <summary>
        /// Gets the filter in force, or null when the view is not filtered.
        /// </summary>
        FilterExpression GetFilterExpression();

        /// <summary>
        /// Gets whether the view can filter by the expression.
        /// </summary>
        bool CanFilter(FilterExpression expression);

        /// <summary>
        /// Keeps the source items that match the expression.
        /// </summary>
        Task FilterAsync(FilterExpression expression);

        /// <summary>
        /// Shows every source item again.
        /// </summary>
        Task RemoveFilterAsync();

        /// <summary>
        /// Adds a handler called after each filter or filter removal.
        /// </summary>
        void AttachFilterChanged(EventHandler handler);

        /// <summary>
        /// Removes a handler added by AttachFilterChanged.
        /// </summary>
        void DettachFilterChanged(EventHandler handler);
    }
}
