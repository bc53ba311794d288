// Stands in for C1.Win.TreeView's CheckBoxStyle (another product), with the value the check list sets.
namespace C1.Win.TreeView
{
    /// <summary>
    /// The look of the node check boxes.
    /// </summary>
    public enum CheckBoxStyle
    {
        /// <summary>The system check box.</summary>
        CheckBox
    }
}
