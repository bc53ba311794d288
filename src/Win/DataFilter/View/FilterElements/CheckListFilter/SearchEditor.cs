/*
 * Search box element that hosts an InnerTextBox, re-raises its text changes through its own
 * TextChanged event, and forwards focus to the hosted control. ApplyStyle builds its normal, hot,
 * pressed and hot-pressed looks from the theme's Editor styles.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
{
    internal class SearchEditor : TextBoxElement
    {
        public SearchEditor()
        {
            Focusable = true;
            HitTestable = true;
        }

        public event EventHandler TextChanged;

        public override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            TextChanged?.Invoke(this, e);
        }

        protected override TextBox CreateTextBoxControl()
        {
            return new InnerTextBox();
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // This moves keyboard focus into the hosted TextBox so that typing reaches it.
            Control.Focus();
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            // Each state style is created non-wrapping only when it is missing, so styles set
            // earlier are kept and updated on later calls.
            if (Style == null) Style = new Style
                {
                    WordWrap = false
                };
            theme.Editor.ApplyToStyle(Style);

            if (Style.Hot == null) Style.Hot = new Style
                {
                    WordWrap = false
                };
            // Each state gets the base Editor style first and then its own overlay applied after
            // it: Hot takes Editor.Hot, Pressed takes Editor.Selected, and HotPressed takes
            // Editor.HotSelected.
            theme.Editor.ApplyToStyle(Style.Hot);
            theme.Editor.Hot.ApplyToStyle(Style.Hot);

            if (Style.Pressed == null) Style.Pressed = new Style
                {
                    WordWrap = false
                };
            theme.Editor.ApplyToStyle(Style.Pressed);
            theme.Editor.Selected.ApplyToStyle(Style.Pressed);

            if (Style.HotPressed == null) Style.HotPressed = new Style
                {
                    WordWrap = false
                };
            theme.Editor.ApplyToStyle(Style.HotPressed);
            theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);
            
            // Marks the element dirty so the next layout picks up the new styles.
            SetDirty(true);
        }
    }
}
