using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using C1.Win.TreeView;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents the selected items of a <see cref="C1CheckList"/> in the order they were selected:
    /// the last item is the most recently selected one.
    /// </summary>
    public class C1CheckListSelectedItemCollection : IEnumerable<C1CheckListItem>, INotifyCollectionChanged, IDisposable
    {
        #region Private members

        private readonly C1CheckList _owner;
        private readonly List<C1CheckListItem> _items = new List<C1CheckListItem>();
        private readonly HashSet<C1TreeNode> _nodes = new HashSet<C1TreeNode>();
        private bool _findingItem = false;
        private bool _silent = false;

        #endregion

        #region Constructors

        internal C1CheckListSelectedItemCollection(C1CheckList owner)
        {
            _owner = owner;
            _owner.TreeView.SelectionChanged += TreeView_SelectionChanged;
            _owner.TreeView.Nodes.CollectionChanged += Nodes_CollectionChanged;
        }

        #endregion

        #region Properties and events

        /// <summary>
        /// Occurs when an item is added to or removed from the selection.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Gets the number of selected items.
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Gets the selected item at the specified index.
        /// </summary>
        public C1CheckListItem this[int index]
        {
            get { return _items[index]; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Selects items; items already selected keep their place.
        /// </summary>
        public void AddRange(IEnumerable<C1CheckListItem> items)
        {
            foreach (C1CheckListItem item in items.ToArray())
            {
                if (_nodes.Contains(item.Node))
                {
                    continue;
                }
                // A node already selected but not listed (found while typing) is taken as it is.
                if (item.Node.Selected)
                {
                    if (item.Node.ParentCollection != null)
                    {
                        Append(item);
                    }
                }
                else
                {
                    item.Node.Selected = true;
                }
            }
        }

        /// <summary>
        /// Unselects an item.
        /// </summary>
        public void Remove(C1CheckListItem item)
        {
            item.Node.Selected = false;
            // A node that left the list reports nothing, so it is dropped here.
            int index = _items.LastIndexOf(item);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        /// <summary>
        /// Unselects all items, reporting each one.
        /// </summary>
        public void Clear()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                if (i < _items.Count)
                {
                    Remove(_items[i]);
                }
            }
        }

        /// <summary>
        /// Unselects all items without reporting them.
        /// </summary>
        internal void ClearInternal()
        {
            _silent = true;
            foreach (C1CheckListItem item in _items)
            {
                item.Selected = false;
            }
            _silent = false;
            _items.Clear();
            _nodes.Clear();
        }

        /// <summary>
        /// From now on a node selected in the list only marks a found item and is not added to the selection.
        /// </summary>
        internal void EnableFindingItem()
        {
            _findingItem = true;
        }

        /// <summary>
        /// Nodes selected in the list join the selection again.
        /// </summary>
        internal void DisableFindingItem()
        {
            _findingItem = false;
        }

        /// <summary>
        /// Stops following the list.
        /// </summary>
        public void Dispose()
        {
            _owner.TreeView.SelectionChanged -= TreeView_SelectionChanged;
            _owner.TreeView.Nodes.CollectionChanged -= Nodes_CollectionChanged;
        }

        /// <summary>
        /// Returns an enumerator over the selected items.
        /// </summary>
        public IEnumerator<C1CheckListItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Implementation

        private void Append(C1CheckListItem item)
        {
            _items.Add(item);
            _nodes.Add(item.Node);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, _items.Count - 1));
            _owner.OnSelectionChanged(EventArgs.Empty);
        }

        private void RemoveAt(int index)
        {
            C1CheckListItem item = _items[index];
            _items.RemoveAt(index);
            _nodes.Remove(item.Node);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
            _owner.OnSelectionChanged(EventArgs.Empty);
        }

        private void TreeView_SelectionChanged(object sender, EventArgs e)
        {
            C1TreeNode node = (C1TreeNode)sender;
            if (_silent)
            {
                return;
            }
            if (node.Selected)
            {
                if (!_findingItem && !_nodes.Contains(node))
                {
                    Append(new C1CheckListItem(node));
                }
            }
            else if (_nodes.Contains(node))
            {
                RemoveAt(_items.LastIndexOf(new C1CheckListItem(node)));
            }
        }

        private void Nodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Items whose node left the list leave the selection; nodes that join it selected join it.
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                if (i < _items.Count && _items[i].Node.ParentCollection == null)
                {
                    RemoveAt(i);
                }
            }
            if (e.NewItems != null)
            {
                AddRange(e.NewItems.Cast<C1TreeNode>().Where(n => n.Selected).Select(n => new C1CheckListItem(n)));
            }
        }

        #endregion
    }
}
