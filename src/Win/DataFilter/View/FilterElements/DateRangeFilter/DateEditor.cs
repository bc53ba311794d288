/*
 * Text box for one date in a date range editor. It commits its text to the owning EditorElement's
 * Value when Enter is pressed or focus leaves, and F4 opens the owner's calendar drop-down.
 */
#nullable enable

using System;
using System.Windows.Forms;
using C1.Framework;
using System.Globalization;
using C1.Win.DataFilter.Styles;
using Key = System.Windows.Forms.Keys;

namespace C1.Win.DataFilter.View.FilterElements.DateRangeFilter
{
    internal class DateEditor : TextBoxElement
    {
        private EditorElement _owner;

        public DateEditor(EditorElement editor)
        {
            _owner = editor;
            Focusable = true;
            HitTestable = true;
        }

        public override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            // Passes focus on to the hosted WinForms control so that keystrokes reach the real
            // text box.
            Control.Focus();
        }

        public override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            SetValue();
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // KeyData includes modifier keys, so Shift+Enter or Alt+F4 do not match these cases.
            switch (e.KeyData)
            {
                case Key.Return:
                    SetValue();
                    break;
                case Key.F4:
                    _owner.IsDroppedDown = true;
                    break;
            }
        }

        /// <summary>
        /// Parses with the current culture. Text that does not parse, such as "31/31/2020", leaves
        /// the owner's Value unchanged, and the out variable's starting value is never used.
        /// </summary>
        private void SetValue()
        {
            var editorValue = _owner.Value;
            var culture = CultureInfo.CurrentCulture;
            var dateTimeStyles = DateTimeStyles.None;

            if (DateTime.TryParse(Text, culture, dateTimeStyles, out editorValue))
            {
                _owner.Value = editorValue;
            }
        }

        /// <summary>
        /// Text set while the box is not focused is reset to the current value when it does not
        /// parse as a date. Text being typed is kept until Enter or leaving commits it.
        /// </summary>
        public override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            DateTime result = _owner.Value;
            CultureInfo culture = CultureInfo.CurrentCulture;
            DateTimeStyles style = DateTimeStyles.None;

            if (!_owner.EditorFocused && !DateTime.TryParse(Text, culture, style, out result))
            {
                _owner.UpdateEditor(_owner.Value);
            }
        }

        protected override TextBox CreateTextBoxControl()
        {
            return new InnerTextBox();
        }
    }
}
