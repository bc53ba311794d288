namespace C1.Win.Input
{
    /// <summary>
    /// Specifies how items of a <see cref="C1CheckList"/> are selected.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>
        /// Only one item can be selected.
        /// </summary>
        Single,

        /// <summary>
        /// Any number of items can be selected; a click toggles an item.
        /// </summary>
        Multiple,

        /// <summary>
        /// Any number of items can be selected; a click selects only the item, Ctrl+click toggles it and Shift+click selects a range.
        /// </summary>
        Extended
    }
}
