// Stands in for C1.Win.TreeView's C1TreeViewNodeStylesEventArgs (another product).
using System;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Data of <see cref="C1TreeView.ApplyNodeStyles"/>: the node about to be drawn and a copy of
    /// the cell styles it will be drawn with, which a handler may change for this node alone.
    /// </summary>
    public class C1TreeViewNodeStylesEventArgs : EventArgs
    {
        internal C1TreeViewNodeStylesEventArgs(C1TreeNode node, TreeNodeCellStyles styles)
        {
            Node = node;
            Styles = styles;
        }

        /// <summary>
        /// Gets the node.
        /// </summary>
        public C1TreeNode Node { get; }

        /// <summary>
        /// Gets the cell styles of this node.
        /// </summary>
        public TreeNodeCellStyles Styles { get; }
    }
}
