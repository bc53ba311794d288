using System.ComponentModel;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
    ///<summary>
    /// Provides access to the style attributes of a DataFilter element that has text.
    /// </summary>
    public abstract class BaseTextElementStyle : BasePropStyle
    {
        internal BaseTextElementStyle(DataFilterThemeProvider provider, string name, params StyledPropertyInfo[] props)
            : base(provider, name, props)
        {
            StyledProperties.Add("Font");
            StyledProperties.Add("ForeColor");
        }

        #region Font

        /// <summary>
        /// Gets or sets text font of element.
        /// </summary>
        [C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Font Font
        {
            get { return this.Style.Font; }
            set { this.Style.Font = value; }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializeFont()
        {
            // A null font counts as different only when the default font is set, so two null fonts
            // are never serialized.
            if (this.Font == null)
                return this.DefaultBaseTextElementStyle.Font != null;
            return !this.Font.Equals(this.DefaultBaseTextElementStyle.Font);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetFont()
        {
            this.Font = this.DefaultBaseTextElementStyle.Font;
        }

        #endregion Font

        #region ForeColor

        /// <summary>
        /// Gets or sets the System.Drawing.Color used to draw the text.
        /// </summary>
        [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to draw the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color ForeColor
        {
            get { return this.Style.ForeColor; }
            set { this.Style.ForeColor = value; }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializeForeColor()
        {
            return !this.ForeColor.Equals(this.DefaultBaseTextElementStyle.ForeColor);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetForeColor()
        {
            this.ForeColor = this.DefaultBaseTextElementStyle.ForeColor;
        }

        #endregion ForeColor

        /// <summary>
        /// The default theme's style of the same kind. It is null when DefaultStyle is not a
        /// BaseTextElementStyle.
        /// </summary>
        BaseTextElementStyle DefaultBaseTextElementStyle
        {
            get
            {
                return this.DefaultStyle as BaseTextElementStyle;
            }
        }
    }
}
