using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;
using C1.Framework;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Provides access to the style attributes of a DataFilter style that has button pressed elements.
    /// </summary>
    public class DataFilterButtonPressedStyle : BaseSubItemStyle
    {
        #region C1 DataFilterButtonPressedStyle

        internal DataFilterButtonPressedStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
            : base(provider, style)
        {
            this.Root = @"C1DataFilter\C1DataFilter\Button\Pressed";
        }

        #endregion C1 DataFilterButtonPressedStyle

        /// <summary>
        /// The default is the default theme's button Pressed style.
        /// </summary>
        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).Button.Pressed;
    }
}
