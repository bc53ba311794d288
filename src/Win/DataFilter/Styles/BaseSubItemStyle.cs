using System.ComponentModel;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Provides access to the style attributes of a DataFilter style that has attribute of
    /// subitem style.
    /// </summary>
    public abstract class BaseSubItemStyle : BaseC1FrameworkStyle
    {
        internal BaseSubItemStyle(DataFilterThemeProvider provider, string name, params StyledPropertyInfo[] props)
            : base(provider, name, props)
        {
            StyledProperties.Add("ForeColor");
            StyledProperties.Add("BackColor");
            StyledProperties.Add("BorderColor");
        }

        /// <summary>
        /// Wraps a framework style that already exists, such as a parent's Hot or Pressed style, so
        /// changes here change what the parent uses.
        /// </summary>
        internal BaseSubItemStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
            : base(provider, style)
        {
            StyledProperties.Add("ForeColor");
            StyledProperties.Add("BackColor");
            StyledProperties.Add("BorderColor");
        }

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
            return !this.ForeColor.Equals(this.DefaultBaseSubItemStyle.ForeColor);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetForeColor()
        {
            this.ForeColor = this.DefaultBaseSubItemStyle.ForeColor;
        }

        #endregion ForeColor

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
            return !this.BackColor.Equals(this.DefaultBaseSubItemStyle.BackColor);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetBackColor()
        {
            this.BackColor = this.DefaultBaseSubItemStyle.BackColor;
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
            return !this.BorderColor.Equals(this.DefaultBaseSubItemStyle.BorderColor);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetBorderColor()
        {
            this.BorderColor = this.DefaultBaseSubItemStyle.BorderColor;
        }

        #endregion BorderColor

        /// <summary>
        /// The default theme's style of the same kind. It is null when DefaultStyle is not a
        /// BaseSubItemStyle.
        /// </summary>
        BaseSubItemStyle DefaultBaseSubItemStyle
        {
            get
            {
                return this.DefaultStyle as BaseSubItemStyle;
            }
        }

        internal C1.Framework.Style GetStyle() => Style;
    }

}
