/*
 * Exposes a wrapped Style's background color, border thickness and border color as
 * designer-visible properties. Each property is paired with a ShouldSerialize and Reset method
 * that compare against, or copy from, the DefaultStyle a subclass supplies. ApplyTheme fills the
 * same values from a theme proxy under this style's Root path, and Merge copies them from another
 * Style. IsDefault is true only when none of the three differs from the default.
 */
using C1.Framework;
using C1.Win.C1Themes.Shared;
using C1.Win.Input.Localization;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Input.Theme.MultiSelect
{
    /// <summary>
    /// Abstract class used as a base class for all element style options classes.
    /// </summary>
    public abstract class BasePropStyle : BaseStyle
    {
        internal BasePropStyle(string name)
            : base(name)
        {
        }

        internal BasePropStyle(Style style)
            : base(style)
        {
        }

        internal BasePropStyle(Style style, string name)
            : base(style, name)
        {
        }

        /// <summary>
        /// Serves as the baseline for serialization checks, resets and theme fallbacks; ApplyTheme
        /// does nothing when it is null.
        /// </summary>
        internal abstract BasePropStyle DefaultStyle { get; }

        #region ** Style properties

        /// <summary>
        /// Gets or sets the <see cref="Color"/>, used to paint the background.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        public virtual Color BackColor
        {
            get { return Style.BackColor; }
            set { Style.BackColor = value; }
        }

        /// <summary>
        /// Follows the ShouldSerializeX and ResetX naming pattern of the Windows Forms designer,
        /// and returns true only when the value differs from the default style's.
        /// </summary>
        internal bool ShouldSerializeBackColor()
        {
            return !BackColor.Equals(DefaultStyle.BackColor);
        }

        internal void ResetBackColor()
        {
            BackColor = DefaultStyle.BackColor;
        }

        /// <summary>
        /// Gets or sets the <see cref="Thickness"/> of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Border
        {
            get { return Style.Border; }
            set { Style.Border = value; }
        }

        internal bool ShouldSerializeBorder()
        {
            return !Border.Equals(DefaultStyle.Border);
        }

        internal void ResetBorder()
        {
            Border = DefaultStyle.Border;
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/>, used to draw the border around the element.
        /// </summary>
        [C1Description("Style.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color BorderColor
        {
            get { return Style.BorderColor; }
            set { Style.BorderColor = value; }
        }

        internal bool ShouldSerializeBorderColor()
        {
            return !BorderColor.Equals(DefaultStyle.BorderColor);
        }

        internal void ResetBorderColor()
        {
            BorderColor = DefaultStyle.BorderColor;
        }

        #endregion

        #region Implementation

        internal override void ApplyTheme(C1ThemeProxy tp)
        {
            BasePropStyle defaultStyle = DefaultStyle;

            if (defaultStyle != null)
            {
                // The default style's value is passed as the fallback for each theme read. The
                // background goes through BackBrushProvider as a brush rather than through
                // BackColor.
                Border = GetThickness(tp, Root + @"\Border", defaultStyle.Border);
                BorderColor = tp.GetColor(Root + @"\BorderColor", defaultStyle.BorderColor);
                ApplyBrush(Style.BackBrushProvider, tp, Root + @"\Background");
            }
        }

        internal override void Merge(Style style)
        {
            Border = style.Border;
            BackColor = style.BackColor;
            // Copies the back brush as well as BackColor.
            Style.BackBrush = style.BackBrush;
            BorderColor = style.BorderColor;
        }

        internal override bool IsDefault
        {
            get
            {
                return
                    !ShouldSerializeBackColor() &&
                    !ShouldSerializeBorder() &&
                    !ShouldSerializeBorderColor();
            }
        }

        internal override void Reset()
        {
            // Does nothing for a style whose Name is empty; otherwise it merges the default
            // style's values back in.
            if (Name == "")
                return;

            Merge(DefaultStyle.Style);
        }

        #endregion
    }
}
