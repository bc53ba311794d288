using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;
using C1.Framework;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Provides access to the style attributes of a DataFilter style that has buttons highlighted.
    /// </summary>
    public class DataFilterButtonHotStyle : BaseSubItemStyle
    {
        #region C1 DataFilterButtonHotStyle

        internal DataFilterButtonHotStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
            : base(provider, style)
        {
            this.Root = @"C1DataFilter\C1DataFilter\Button\Hot";
        }

        #endregion C1 DataFilterButtonHotStyle

        /// <summary>
        /// The default is the default theme's button Hot style.
        /// </summary>
        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).Button.Hot;
    }
}
