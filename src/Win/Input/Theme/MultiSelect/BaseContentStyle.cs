/*
 * Adds a themable text color to the MultiSelect style wrappers. ForeColor reads and writes the
 * wrapped Style, and serialization, reset, default checks, merging and theming compare or copy it
 * against the default style that a subclass supplies through DefaultStyle. ApplyTheme reads the
 * color from the theme under the subclass's Root path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes.Shared;
using C1.Win.Input.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
    public abstract class BaseContentStyle:BasePropStyle
    {
        #region ctor
        internal BaseContentStyle(string name) : base(name)
        {
        }
        internal BaseContentStyle(Style style) : base(style)
        {
        }

        internal BaseContentStyle(Style style, string name) : base(style, name)
        {
        }
        #endregion

        #region properties
        [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color ForeColor
        {
            get { return Style.ForeColor; }
            set { Style.ForeColor = value; }
        }
        /// <summary>
        /// True when the color differs from the default theme's; IsDefault folds this in, so a
        /// changed ForeColor makes the whole style non-default.
        /// </summary>
        internal bool ShouldSerializeForeColor()
        {
            return !ForeColor.Equals(DefaultContentStyle.ForeColor);
        }
        internal void ResetForeColor()
        {
            ForeColor = DefaultContentStyle.ForeColor;
        }
        private BaseContentStyle DefaultContentStyle
        {
            get
            {
                // The DefaultStyle overrides shown return drop-down button styles, which derive
                // from this class; a null default casts to null.
                return (BaseContentStyle)DefaultStyle;
            }
        }
        #endregion

        #region methods
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault && !ShouldSerializeForeColor();
            }
        }

        internal override void Merge(Style style)
        {
            base.Merge(style);
            ForeColor = style.ForeColor;
        }

        internal override void ApplyTheme(C1ThemeProxy tp)
        {
            base.ApplyTheme(tp);
            BaseContentStyle def = DefaultContentStyle;
            if (def != null)
            {
                // Example: with Root C1Input\C1MultiSelect\DropDownButton the color is read at
                // that path plus \ForeColor, with the default style's color passed as the
                // fallback.
                ForeColor = tp.GetColor(Root + "\\ForeColor", def.ForeColor);
            }
        }
        #endregion
    }
}
