// Stands in for C1.Win.TreeView's C1TreeViewSelectionMode (another product), with the values the check list sets.
namespace C1.Win.TreeView
{
    /// <summary>
    /// How many nodes of a tree view can be selected.
    /// </summary>
    public enum C1TreeViewSelectionMode
    {
        /// <summary>One node at a time.</summary>
        Single,
        /// <summary>Any number of nodes.</summary>
        MultiSelect
    }
}
