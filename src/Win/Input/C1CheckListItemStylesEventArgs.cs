using System;
using C1.Win.TreeView;

namespace C1.Win.Input
{
    /// <summary>
    /// Provides data for the <see cref="C1CheckList.ApplyItemStyles"/> event: the item about to be drawn and
    /// the styles it will be drawn with, which a handler may change for this item alone.
    /// </summary>
    public class C1CheckListItemStylesEventArgs : EventArgs
    {
        private readonly C1TreeViewNodeStylesEventArgs _e;

        internal C1CheckListItemStylesEventArgs(C1TreeViewNodeStylesEventArgs e)
        {
            _e = e;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        public C1CheckListItem Item
        {
            get { return new C1CheckListItem(_e.Node); }
        }

        /// <summary>
        /// Gets the styles of the item in each state.
        /// </summary>
        public TreeNodeCellStyles Styles
        {
            get { return _e.Styles; }
        }
    }
}
