// Stands in for C1.Win.TreeView's SelectionModifier (another product), with the values the check list sets.
namespace C1.Win.TreeView
{
    /// <summary>
    /// How a click changes the selection of a multi-select tree view.
    /// </summary>
    public enum SelectionModifier
    {
        /// <summary>A click toggles the node.</summary>
        Normal,
        /// <summary>A click selects only the node; Ctrl+click toggles it, Shift+click selects a range.</summary>
        Expanded
    }
}
