using C1.Win.C1Themes;

namespace C1.Win.DataFilter.View
{
    // Applies theme for controls
    internal interface IFilterWithTheme
    {
        /// <summary>
        /// Applies a BaseThemeProvider, unlike IFilterWithStyle, which takes a DataFilterTheme.
        /// </summary>
        void ApplyTheme(BaseThemeProvider provider);
    }
}
