using System.ComponentModel;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;
using C1.Framework;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Provides access to the style attributes of a DataFilter style that has
    /// checkboxes elements.
    /// </summary>
    public class DataFilterCheckBoxStyle : BaseTextElementStyle
    {
        #region C1 DataFilterCheckBoxStyle

        internal DataFilterCheckBoxStyle(DataFilterThemeProvider provider)
            : base(provider, "DataFilterCheckBoxStyle", new StyledPropertyInfo("Glyph", typeof(DataFilterCheckBoxGlyphStyle)))
        {
            this.Root = @"C1DataFilter\C1DataFilter\CheckBox";

            // The glyph style is built with the provider alone, unlike the button states, which
            // wrap framework styles made here.
            this.Glyph = new DataFilterCheckBoxGlyphStyle(provider);
        }

        #region Glyph

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the glyph on the screen.
        /// </summary>
        [C1Description("Style.Glyph", "Gets style containing display attributes that determine the general appearance of the glyph on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCheckBoxGlyphStyle Glyph
        {
            get { return (DataFilterCheckBoxGlyphStyle)GetProperty("Glyph"); }
            internal set { SetProperty("Glyph", value); }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializeGlyph()
        {
            return !this.Glyph.IsDefault;
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetGlyph()
        {
            this.Glyph.Reset();
        }

        #endregion Glyph

        #endregion C1 DataFilterCheckBoxStyle

        /// <summary>
        /// Compares with the default theme's CheckBox style when deciding what to serialize or
        /// reset.
        /// </summary>
        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox;
    }
}
