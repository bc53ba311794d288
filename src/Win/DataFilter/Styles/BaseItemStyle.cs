using System.ComponentModel;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Provides access to the style attributes of a DataFilter style that has attribute of
    /// subitem style. That is try to work with the description in next MSDN article:
    /// http://msdn.microsoft.com/en-us/library/1wc498ka(v=vs.80).aspx
    /// </summary>
    public abstract class BaseItemStyle : BaseSubItemStyle
    {
        internal BaseItemStyle(DataFilterThemeProvider provider, string name)
            : base(provider, name, new StyledPropertyInfo("Hot", typeof(BaseSubItemStyle)), new StyledPropertyInfo("Pressed", typeof(BaseSubItemStyle)))
        {
            StyledProperties.Add("Padding");
            StyledProperties.Add("Margins");

            // Each Hot and Pressed framework style is named after this style plus a suffix, so
            // each state has its own named style.
            Style.Hot = new Style(Name + ".Hot");
            Style.Pressed = new Style(Name + ".Pressed"); 
        }

        #region Padding

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get { return Style.Padding; }
            set { Style.Padding = value; }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializePadding()
        {
            return !this.Padding.Equals(this.DefaultBaseItemStyle.Padding);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetPadding()
        {
            this.Padding = this.DefaultBaseItemStyle.Padding;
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
            get { return Style.Margins; }
            set { Style.Margins = value; }
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected bool ShouldSerializeMargins()
        {
            return !this.Margins.Equals(this.DefaultBaseItemStyle.Margins);
        }

        /// <summary>
        /// This method is meant to be used internally.
        /// </summary>
        protected void ResetMargins()
        {
            this.Margins = this.DefaultBaseItemStyle.Margins;
        }

        #endregion Margins

        #region Hot

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseSubItemStyle Hot
        {
            get { return (BaseSubItemStyle)GetProperty("Hot"); }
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
        public BaseSubItemStyle Pressed
        {
            get { return (BaseSubItemStyle)GetProperty("Pressed"); }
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

        /// <summary>
        /// The default theme's style of the same kind. It is null when DefaultStyle is not a
        /// BaseItemStyle, and then the comparisons and resets above fail.
        /// </summary>
        BaseItemStyle DefaultBaseItemStyle
        {
            get
            {
                return this.DefaultStyle as BaseItemStyle;
            }
        }
    }
}
