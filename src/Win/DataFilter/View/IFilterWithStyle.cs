using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View
{
    // Applies style for controls
    internal interface IFilterWithStyle
    {
        /// <summary>
        /// Applies a DataFilterTheme, unlike IFilterWithTheme, which takes a theme provider.
        /// </summary>
        void ApplyStyle(DataFilterTheme theme);
    }
}
