/*
 * Text box of the numeric spin editor. It commits its text to the owner's Value on Enter or lost
 * focus. While the owner's buttons are visible, the wheel and the Up and Down keys step the value.
 * Its inner text box filters key presses to digits, one decimal separator and a leading minus.
 */
#nullable enable

using System.Windows.Forms;
using C1.Framework;
using System.Globalization;
using Key = System.Windows.Forms.Keys;

namespace C1.Win.DataFilter.View.FilterElements.RangeFilter
{
    internal class NumericEditor : TextBoxElement
    {
        private EditorElement _owner;

        public NumericEditor(EditorElement editor)
        {
            _owner = editor;
            HitTestable = true;
            Focusable = true;
        }

        public override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            Control.Focus();
        }


        public override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            SetValue();
        }

        /// <summary>
        /// Any delta that is not positive decrements. Returning true marks the wheel as consumed
        /// only while the buttons are visible.
        /// </summary>
        public override bool OnMouseWheel(MouseEventArgs e)
        {
            if (_owner.ButtonsVisible)
            {
                if (e.Delta > 0)
                    _owner.IncValue();
                else
                    _owner.DecValue();
                return true;
            }
            return false;
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // KeyCode ignores modifiers, so Ctrl+Up steps the value just as Up does.
            switch (e.KeyCode)
            {
                case Key.Return:
                    SetValue();
                    e.Handled = true;
                    break;
                case Key.Up:
                    if (_owner.ButtonsVisible)
                    {
                        _owner.IncValue();
                        e.Handled = true;
                    }
                    break;
                case Key.Down:
                    if (_owner.ButtonsVisible) 
                    { 
                        _owner.DecValue();
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void SetValue()
        {
            double editorValue = _owner.Value;
            NumberStyles style = NumberStyles.Number;

            // NumberStyles.Number also accepts group separators and a leading or trailing sign, so
            // in an en-US culture "1,234.5" gives 1234.5. Text that does not parse leaves Value
            // unchanged.
            if (double.TryParse(Text, style, CultureInfo.CurrentCulture, out editorValue))
            {
                _owner.Value = editorValue;
            }
        }

        protected override System.Windows.Forms.TextBox CreateTextBoxControl()
        {
            return new NumericTextBox();
        }

        private class NumericTextBox : InnerTextBox
        {
            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                var d = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                bool hasDot = Text.Contains(d);
                bool isDot = e.KeyChar.ToString() == d;
                bool minus = e.KeyChar == '-';
                // A minus may be typed only with the caret at the start, and only when the text
                // has no minus yet or a selection will be replaced.
                bool minusPlace = SelectionStart == 0 && (!Text.Contains("-") || SelectionLength > 0);

                // Control characters such as Backspace always pass. For example, with text "12.5",
                // a typed "." is rejected because a separator is already present.
                if (!char.IsControl(e.KeyChar) && !char.IsNumber(e.KeyChar) && (!isDot || hasDot) && !(minus && minusPlace))
                    e.Handled = true;

                base.OnKeyPress(e);
            }
        }
    }
}
