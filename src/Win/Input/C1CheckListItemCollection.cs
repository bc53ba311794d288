using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using C1.Win.TreeView;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents the items of a <see cref="C1CheckList"/>: a live view of the nodes of its list, item i over node i.
    /// </summary>
    public class C1CheckListItemCollection : IEnumerable<C1CheckListItem>, INotifyCollectionChanged
    {
        private readonly C1CheckList _owner;

        internal C1CheckListItemCollection(C1CheckList owner)
        {
            _owner = owner;
            Nodes.CollectionChanged += Nodes_CollectionChanged;
        }

        private ObservableCollection<C1TreeNode> Nodes
        {
            get { return _owner.TreeView.Nodes; }
        }

        /// <summary>
        /// Occurs when items are added or removed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public int Count
        {
            get { return Nodes.Count; }
        }

        /// <summary>
        /// Gets the item at the specified index.
        /// </summary>
        public C1CheckListItem this[int index]
        {
            get { return new C1CheckListItem(Nodes[index]); }
        }

        /// <summary>
        /// Adds an item at the end of the list.
        /// </summary>
        public void Add(C1CheckListItem item)
        {
            Nodes.Add(item.Node);
        }

        /// <summary>
        /// Adds items at the end of the list.
        /// </summary>
        public void AddRange(IEnumerable<C1CheckListItem> items)
        {
            foreach (C1CheckListItem item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Inserts an item at the specified index.
        /// </summary>
        public void Insert(int index, C1CheckListItem item)
        {
            Nodes.Insert(index, item.Node);
        }

        /// <summary>
        /// Removes an item; returns false when it is not in the list.
        /// </summary>
        public bool Remove(C1CheckListItem item)
        {
            return item != null && Nodes.Remove(item.Node);
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        public void RemoveAt(int index)
        {
            Nodes.RemoveAt(index);
        }

        /// <summary>
        /// Removes all items.
        /// </summary>
        public void Clear()
        {
            Nodes.Clear();
        }

        /// <summary>
        /// Determines whether an item is in the list.
        /// </summary>
        public bool Contains(C1CheckListItem item)
        {
            return item != null && Nodes.Contains(item.Node);
        }

        /// <summary>
        /// Returns the index of an item, or -1.
        /// </summary>
        public int IndexOf(C1CheckListItem item)
        {
            return item == null ? -1 : Nodes.IndexOf(item.Node);
        }

        /// <summary>
        /// Tells the listeners that the items were rebuilt.
        /// </summary>
        internal void OnCollectionReset()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void Nodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems.Count == 1)
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(e.Action, new C1CheckListItem((C1TreeNode)e.NewItems[0]), e.NewStartingIndex));
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems.Count == 1)
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(e.Action, new C1CheckListItem((C1TreeNode)e.OldItems[0]), e.OldStartingIndex));
            }
            else
            {
                OnCollectionReset();
            }
        }

        /// <summary>
        /// Returns an enumerator over the items.
        /// </summary>
        public IEnumerator<C1CheckListItem> GetEnumerator()
        {
            foreach (C1TreeNode node in Nodes)
            {
                yield return new C1CheckListItem(node);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
