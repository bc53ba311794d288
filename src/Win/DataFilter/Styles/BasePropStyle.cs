using System.ComponentModel;
using C1.Framework;
using C1.Win.DataFilter.Localization;
using C1.Win.C1Themes;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Provides access to the style attributes of a DataFilter style that has attribute of
    /// property style.
    /// </summary>
    public abstract class BasePropStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// The styled property names must match the public property names below, since they are
        /// registered as strings.
        /// </summary>
        internal BasePropStyle(DataFilterThemeProvider provider, string name, params StyledPropertyInfo[] props)
            : base(provider, name, props)
        {
            StyledProperties.Add("Padding");
            StyledProperties.Add("Margins");
            StyledProperties.Add("BackColor");
            StyledProperties.Add("Border");
            StyledProperties.Add("BorderColor");
        }

        #region Padding

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get { return this.Style.Padding; }
            set { this.Style.Padding = value; }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializePadding()
        {
            return !this.Padding.Equals(this.DefaultBasePropStyle.Padding);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetPadding()
        {
            this.Padding = this.DefaultBasePropStyle.Padding;
        }

        #endregion Padding

        #region Margins

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get { return this.Style.Margins; }
            set { this.Style.Margins = value; }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializeMargins()
        {
            return !this.Margins.Equals(this.DefaultBasePropStyle.Margins);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetMargins()
        {
            this.Margins = this.DefaultBasePropStyle.Margins;
        }

        #endregion Margins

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
            return !this.BackColor.Equals(this.DefaultBasePropStyle.BackColor);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetBackColor()
        {
            this.BackColor = this.DefaultBasePropStyle.BackColor;
        }

        #endregion BackColor

        #region Border

        /// <summary>
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Border
        {
            get { return this.Style.Border; }
            set { this.Style.Border = value; }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializeBorder()
        {
            return !this.Border.Equals(this.DefaultBasePropStyle.Border);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetBorder()
        {
            this.Border = this.DefaultBasePropStyle.Border;
        }

        #endregion Border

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
            return !this.BorderColor.Equals(this.DefaultBasePropStyle.BorderColor);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetBorderColor()
        {
            this.BorderColor = this.DefaultBasePropStyle.BorderColor;
        }

        #endregion BorderColor

        /// <summary>
        /// The default theme's style of the same kind. It is null when DefaultStyle is not a
        /// BasePropStyle.
        /// </summary>
        BasePropStyle DefaultBasePropStyle
        {
            get
            {
                return this.DefaultStyle as BasePropStyle;
            }
        }

        internal C1.Framework.Style GetStyle() => Style;
    }
}
