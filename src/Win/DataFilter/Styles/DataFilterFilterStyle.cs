using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Represents the style of the filters in the <see cref="C1DataFilter"/> control.
    /// </summary>
    public class DataFilterFilterStyle : BaseTextElementStyle
    {
        /// <summary>
        /// The filter style has no sub-styles. Its defaults come from the default theme's Filter
        /// part.
        /// </summary>
        internal DataFilterFilterStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterFilterStyle")
        {
            this.Root = "C1DataFilter\\C1DataFilter\\Filter";
        }

        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).Filter;
    }
}
