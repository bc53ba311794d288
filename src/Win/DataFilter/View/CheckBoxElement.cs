/*
 * Draws a check box, or a radio button when a subclass makes IsRadio true, whose glyph is an image
 * that the enclosing DataFilterView builds. The glyph kind and its three colors are chosen on
 * every paint from the check state and the pressed or hot state. ApplyStyle copies the theme's
 * check box style onto the element and its glyph style onto Children[0], then marks the element
 * for relayout. Check changes from the base are raised again as the public CheckedChanged event.
 * Theme and image lookups cast the nearest DataFilterView ancestor, so the element must sit inside
 * one before it paints or is styled.
 */
#nullable enable

using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using CheckState = System.Windows.Forms.CheckState;

namespace C1.Win.DataFilter.View
{
    internal class CheckBoxElement : CheckButtonElement
    {
        private readonly TextElement _textElement;

        /// <summary>
        /// When a subclass returns true, the checked and unchecked glyphs become radio glyphs; the
        /// indeterminate state keeps the check box glyph.
        /// </summary>
        public virtual bool IsRadio => false;

        public CheckBoxElement()
        {   
            HitTestable = true;
            CheckBoxIndex = 0;

            Style = new Style();
            // The glyph child gets its own Style so that ApplyStyle can write the theme's glyph
            // settings into it without changing the element's own Style.
            Children[0].Style = new Style();
   
            _textElement = GetTextElement(true);
            _textElement.Style = new Style() { FontPadding = true };
        }
       

        protected DataFilterTheme Theme => ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme;
      
        /// <summary>
        /// Colors are worked out again on each call, so a change in hot or pressed state shows on
        /// the next repaint with no cached image to clear.
        /// </summary>
        protected override Image GetCheckboxImage()
        {
            Glyphs glyphState;
            Color backColor,borderColor, innerColor;
            GetGlyphStyle(out glyphState, out backColor, out borderColor, out innerColor);
    
            var v = (DataFilterView)GetParentOfType(typeof(DataFilterView));
            return v.GetImage(glyphState, backColor, borderColor, innerColor);
        }


        public event EventHandler? CheckedChanged;

        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// FontPadding is set again here because the text element's style may have been replaced
        /// since construction.
        /// </summary>
        public virtual void ApplyStyle(DataFilterTheme theme)
        {
            theme.CheckBox.ApplyToStyle(Style);
            theme.CheckBox.Glyph.ApplyToStyle(Children[0].Style);
            Style.VerticalAlignment = Alignment.Center;
            _textElement.Style.FontPadding = true;
            SetDirty(true);
        }

        /// <summary>
        /// Pressed wins over hot, and hot wins over normal. For example, a checked box that is both
        /// pressed and hot gets the Checked.Pressed style and CheckBoxCheckedPressed. The style's
        /// ForeColor becomes the inner (mark) color.
        /// </summary>
        private void GetGlyphStyle(out Glyphs glyphState, out Color backColor, out Color borderColor, out Color innerColor)
        {
            Style style;
            switch (CheckState)
            {
                case CheckState.Checked:
                    if (IsPressed)
                    {
                        style = Theme.CheckBox.Glyph.Checked.Pressed.GetStyle();
                        glyphState = IsRadio ? Glyphs.RadioCheckedPressed : Glyphs.CheckBoxCheckedPressed;
                    }
                    else if (IsHot)
                    {
                        style = Theme.CheckBox.Glyph.Checked.Hot.GetStyle();
                        glyphState = IsRadio ? Glyphs.RadioCheckedHot : Glyphs.CheckBoxCheckedHot;
                    }
                    else
                    {
                        style = Theme.CheckBox.Glyph.Checked.GetStyle();
                        glyphState = IsRadio ? Glyphs.RadioChecked : Glyphs.CheckBoxChecked;
                    }
                    break;
                // Indeterminate has no radio variant, so IsRadio is not checked in this branch.
                case CheckState.Indeterminate:
                    if (IsPressed)
                    {
                        style = Theme.CheckBox.Glyph.Indeterminate.Pressed.GetStyle();
                        glyphState = Glyphs.CheckBoxIndeterminatePressed;
                    }
                    else if (IsHot)
                    {
                        style = Theme.CheckBox.Glyph.Indeterminate.Hot.GetStyle();
                        glyphState = Glyphs.CheckBoxIndeterminateHot;
                    }
                    else
                    {
                        style = Theme.CheckBox.Glyph.Indeterminate.GetStyle();
                        glyphState = Glyphs.CheckBoxIndeterminate;
                    }
                    break;
                // The default branch covers Unchecked and any other CheckState value.
                default:
                    if (IsPressed)
                    {
                        style = Theme.CheckBox.Glyph.Unchecked.Pressed.GetStyle();
                        glyphState = IsRadio ? Glyphs.RadioUncheckedPressed : Glyphs.CheckBoxUncheckedPressed;
                    }
                    else if (IsHot)
                    {
                        style = Theme.CheckBox.Glyph.Unchecked.Hot.GetStyle();
                        glyphState = IsRadio ? Glyphs.RadioUncheckedHot : Glyphs.CheckBoxUncheckedHot;
                    }
                    else
                    {
                        style = Theme.CheckBox.Glyph.Unchecked.GetStyle();
                        glyphState = IsRadio ? Glyphs.RadioUnchecked : Glyphs.CheckBoxUnchecked;
                    }
                    break;
            }
            backColor = style.BackColor;
            borderColor = style.BorderColor;
            innerColor = style.ForeColor;
        }
    }
}
