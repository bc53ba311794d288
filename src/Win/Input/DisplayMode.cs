namespace C1.Win.Input
{
    /// <summary>
    /// Specifies how a tag editor shows its tags.
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// Each tag is shown as a separate tag element.
        /// </summary>
        Tag,
        /// <summary>
        /// The tags are shown as text, joined by the separator.
        /// </summary>
        Text
    }
}
