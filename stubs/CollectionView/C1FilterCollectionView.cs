// Stand-in for C1.CollectionView's C1FilterCollectionView<T> (another product): filters a source list on the
// caller's thread, so its tasks are complete when they are returned.
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace C1.CollectionView
{
    /// <summary>
    /// A bindable list of the source items that pass the filter. It raises ListChanged (Reset) and the
    /// filter-changed handlers after each filter or filter removal, and gives a grid the source's columns.
    /// </summary>
    public class C1FilterCollectionView<T> : BindingList<T>, ICollectionView<T>, ITypedList
    {
        private readonly IEnumerable _source;
        private FilterExpression _filter;
        private EventHandler _filterChanged;

        /// <summary>
        /// Creates an unfiltered view of the source.
        /// </summary>
        public C1FilterCollectionView(IEnumerable source)
        {
            _source = source;
            AllowNew = false;
            AllowRemove = false;
            Load();
        }

        /// <summary>
        /// Gets the filter in force, or null when the view is not filtered.
        /// </summary>
        public FilterExpression GetFilterExpression() => _filter;

        /// <summary>
        /// Gets whether the view can filter by the expression; it can by any but null.
        /// </summary>
        public bool CanFilter(FilterExpression expression) => expression != null;

        /// <summary>
        /// Keeps the source items that match the expression; null keeps them all.
        /// </summary>
        public Task FilterAsync(FilterExpression expression)
        {
            _filter = expression;
            Load();
            ResetBindings();
            _filterChanged?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows every source item again.
        /// </summary>
        public Task RemoveFilterAsync() => FilterAsync(null);

        /// <summary>
        /// Adds a handler called after each filter or filter removal.
        /// </summary>
        public void AttachFilterChanged(EventHandler handler) => _filterChanged += handler;

        /// <summary>
        /// Removes a handler added by AttachFilterChanged.
        /// </summary>
        public void DettachFilterChanged(EventHandler handler) => _filterChanged -= handler;

        /// <summary>
        /// Gets the properties of the source's items, so a grid keeps its columns when no item passes.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) => ListBindingHelper.GetListItemProperties(_source);

        /// <summary>
        /// Gets the list name; the view has none.
        /// </summary>
        public string GetListName(PropertyDescriptor[] listAccessors) => string.Empty;

        private void Load()
        {
            Items.Clear();
            foreach (T item in _source)
                if (_filter == null || _filter.Matches(item))
                    Items.Add(item);
        }
    }
}
