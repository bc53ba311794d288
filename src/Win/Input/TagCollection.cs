namespace C1.Win.Input
{
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;

    /// <summary>
    /// The tags of a tag editor, held as text.
    /// </summary>
    public class TagCollection : Collection<string>, INotifyCollectionChanged
    {
        internal TagCollection()
        {
        }

        /// <summary>
        /// Occurs when a tag is added, removed or replaced, or the whole collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Adds the text of a value as a tag.
        /// </summary>
        public void Add(object tag)
        {
            base.Add(tag?.ToString());
        }

        /// <summary>
        /// Removes the first tag with the text of a value.
        /// </summary>
        public bool Remove(object tag)
        {
            return base.Remove(tag?.ToString());
        }

        /// <summary>
        /// Replaces all tags with the texts of the given values.
        /// </summary>
        public void Reset(IEnumerable tags)
        {
            Items.Clear();
            foreach (var tag in tags)
                Items.Add(tag?.ToString());
            OnCollectionReset();
        }

        /// <summary>
        /// Returns the tags as an array.
        /// </summary>
        public string[] ToArray()
        {
            return Items.ToArray();
        }

        internal void OnCollectionReset()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void InsertItem(int index, string item)
        {
            base.InsertItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        protected override void SetItem(int index, string item)
        {
            var oldItem = this[index];
            base.SetItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnCollectionReset();
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }
    }
}
