// Stands in for C1.Win.TreeView's C1TreeViewNodeStylesEventHandler (another product).
namespace C1.Win.TreeView
{
    /// <summary>
    /// Handles <see cref="C1TreeView.ApplyNodeStyles"/>.
    /// </summary>
    public delegate void C1TreeViewNodeStylesEventHandler(object sender, C1TreeViewNodeStylesEventArgs e);
}
