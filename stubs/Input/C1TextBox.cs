// Stand-in for C1TextBox of the C1.Win.C1Input product, which can't be had here: a WinForms
// TextBox with the members the tag editor calls. Its value is DBNull when the box is empty and
// DisplayFormat.EmptyAsNull is set; outside edit mode such a box shows DisplayFormat.NullText.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    /// <summary>
    /// A text box whose empty value can be null and that shows a text for null outside edit mode.
    /// </summary>
    public class C1TextBox : TextBox
    {
        private bool _nullTextShown;
        private bool _switching;
        private Color _foreColor;

        public C1TextBox()
        {
            DisplayFormat = new FormatInfo(this);
        }

        /// <summary>
        /// How the value is shown outside edit mode.
        /// </summary>
        public FormatInfo DisplayFormat { get; private set; }

        /// <summary>
        /// True while the box has the focus and is being edited.
        /// </summary>
        public bool EditMode
        {
            get { return Focused; }
        }

        /// <summary>
        /// The text, or DBNull when the box is empty and DisplayFormat.EmptyAsNull is set.
        /// </summary>
        public object Value
        {
            get
            {
                if (_nullTextShown || (DisplayFormat.EmptyAsNull && base.Text.Length == 0))
                    return DBNull.Value;
                return base.Text;
            }
        }

        /// <summary>
        /// The colour of the text while the box is disabled.
        /// </summary>
        public Color DisabledForeColor { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (_nullTextShown)
                    ShowNullText(false);
                base.Text = value;
                UpdateNullText();
            }
        }

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                _foreColor = value;
                base.ForeColor = Enabled || DisabledForeColor.IsEmpty ? value : DisabledForeColor;
            }
        }

        /// <summary>
        /// Takes a theme from a theme engine. This stand-in has no themed parts.
        /// </summary>
        public void ThemeChanged(object theme)
        {
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_switching)
                base.OnTextChanged(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            if (_nullTextShown)
                ShowNullText(false);
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            UpdateNullText();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            base.ForeColor = Enabled || DisabledForeColor.IsEmpty ? _foreColor : DisabledForeColor;
        }

        internal void UpdateNullText()
        {
            bool show = !Focused && DisplayFormat.EmptyAsNull && !string.IsNullOrEmpty(DisplayFormat.NullText)
                && (_nullTextShown || base.Text.Length == 0);
            if (show || _nullTextShown)
                ShowNullText(show);
        }

        private void ShowNullText(bool show)
        {
            _switching = true;
            _nullTextShown = show;
            base.Text = show ? DisplayFormat.NullText : string.Empty;
            _switching = false;
        }
    }
}
