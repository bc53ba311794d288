// Stands in for C1.Win.TreeView's C1TreeViewBorderStyle (another product), with the value the check list sets.
namespace C1.Win.TreeView
{
    /// <summary>
    /// The kind of border drawn with <see cref="TreeViewStyles.Border"/>.
    /// </summary>
    public enum C1TreeViewBorderStyle
    {
        /// <summary>A flat border in <see cref="TreeViewStyles.BorderColor"/>.</summary>
        FixedSingle
    }
}
