using System.ComponentModel;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Provides access to the style attributes of a DataFilter style that has attribute of
    /// subitem scroll style.
    /// </summary>
    public abstract class BaseScrollStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Both constructors register the same styled properties, so a style made from a name and
        /// one that wraps an existing framework style offer the same properties.
        /// </summary>
        internal BaseScrollStyle(DataFilterThemeProvider provider, string name, params StyledPropertyInfo[] props)
            : base(provider, name, props)
        {
            StyledProperties.Add("BackColor");
            StyledProperties.Add("BorderColor");
        }

        internal BaseScrollStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
            : base(provider, style)
        {
            StyledProperties.Add("BackColor");
            StyledProperties.Add("BorderColor");
        }

        #region BackColor

        /// <summary>
        /// Gets or sets the System.Drawing.Color used to paint the background.
        /// </summary>
        [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color BackColor
        {
            get { return this.Style.BackColor; }
            set { this.Style.BackColor = value; }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializeBackColor()
        {
            return !this.BackColor.Equals(this.DefaultBaseScrollStyle.BackColor);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetBackColor()
        {
            this.BackColor = this.DefaultBaseScrollStyle.BackColor;
        }

        #endregion BackColor

        #region BorderColor

        /// <summary>
        /// Gets or sets the System.Drawing.Color used to draw the border around the element.
        /// </summary>
        [C1Description("Style.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color BorderColor
        {
            get { return this.Style.BorderColor; }
            set { this.Style.BorderColor = value; }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializeBorderColor()
        {
            return !this.BorderColor.Equals(this.DefaultBaseScrollStyle.BorderColor);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetBorderColor()
        {
            this.BorderColor = this.DefaultBaseScrollStyle.BorderColor;
        }

        #endregion BorderColor

        /// <summary>
        /// The default theme's style of the same kind. It is null when DefaultStyle is not a
        /// BaseScrollStyle.
        /// </summary>
        BaseScrollStyle DefaultBaseScrollStyle
        {
            get
            {
                return this.DefaultStyle as BaseScrollStyle;
            }
        }

        /// <summary>
        /// Gives internal code the wrapped framework style, for example to apply it to a scroll bar
        /// panel.
        /// </summary>
        internal C1.Framework.Style GetStyle() => Style;
    }
}
