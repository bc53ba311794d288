using System.ComponentModel;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;
using C1.Framework;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Provides access to the style attributes of a DataFilter style that has
    /// button elements.
    /// </summary>
    public class DataFilterButtonStyle : BaseTextElementStyle
    {
        #region C1 DataFilterButtonStyle

        internal DataFilterButtonStyle(DataFilterThemeProvider provider)
            : base(provider, "DataFilterButtonStyle", new StyledPropertyInfo("Hot", typeof(DataFilterButtonHotStyle)), new StyledPropertyInfo("Pressed", typeof(DataFilterButtonPressedStyle)))
        {
            this.Root = @"C1DataFilter\C1DataFilter\Button";

            // Fresh framework state styles are made first, and the typed wrappers are then built
            // around them, so setting Hot.BackColor writes into Style.Hot.
            Style.Hot = new Style(Name + ".Hot");
            Style.Pressed = new Style(Name + ".Pressed");

            this.Hot = new DataFilterButtonHotStyle(provider, Style.Hot);
            this.Pressed = new DataFilterButtonPressedStyle(provider, Style.Pressed);
        }

        #region Hot

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot","Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterButtonHotStyle Hot
        {
            get { return (DataFilterButtonHotStyle)GetProperty("Hot"); }
            internal set { SetProperty("Hot", value); }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializeHot()
        {
            return !this.Hot.IsDefault;
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetHot()
        {
            this.Hot.Reset();
        }

        #endregion Hot

        #region Pressed

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of pressed element on the screen.
        /// </summary>
        [C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterButtonPressedStyle Pressed
        {
            get { return (DataFilterButtonPressedStyle)GetProperty("Pressed"); }
            internal set { SetProperty("Pressed", value); }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializePressed()
        {
            return !this.Pressed.IsDefault;
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetPressed()
        {
            this.Pressed.Reset();
        }

        #endregion Pressed

        #endregion C1 DataFilterButtonStyle

        /// <summary>
        /// Compares with the default theme's Button style when deciding what to serialize or reset.
        /// </summary>
        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).Button;
    }
}
