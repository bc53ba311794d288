// Stand-in for AutoSuggestMode of the C1.Win.C1Input product: how suggestions are searched.
namespace C1.Win.C1Input
{
    /// <summary>
    /// Specifies how an item's text is matched against the typed text for suggestions.
    /// </summary>
    public enum AutoSuggestMode
    {
        /// <summary>
        /// The item's text starts with the typed text.
        /// </summary>
        None,
        /// <summary>
        /// The item's text contains the typed text anywhere.
        /// </summary>
        Contains
    }
}
