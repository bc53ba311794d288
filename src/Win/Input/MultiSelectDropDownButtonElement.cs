/*
 * Builds the drop-down button of a multi-select element and passes its mouse presses on to that
 * element. Its style comes from the theme provider's current theme. UpdateStyles rebuilds the
 * style and tints one arrow image with each state's fore color, and HideBorder and ShowBorder then
 * zero or restore the borders. UpdateStyles runs in the constructor, so the provider needs a
 * current theme of the multi-select type before the button is created.
 */
namespace C1.Win.Input
{
    using C1.Framework;
    using C1.Win.Input.Theme.MultiSelect;
    using System.Drawing;
    using System.Windows.Forms;

    internal class MultiSelectDropDownButtonElement : ButtonElement
    {
        private ImageWorkerService _iws;
        private MultiSelectThemeProvider _themeProvider;

        public MultiSelectDropDownButtonElement(MultiSelectThemeProvider themeProvider)
        {
            _themeProvider = themeProvider;
            _iws = new ImageWorkerService();
            // This call must follow both field assignments, because UpdateStyles reads the
            // provider and the image service.
            UpdateStyles();
        }

        #region Helpers

        private MultiSelectElement Owner
        {
            // Null when the button's parent is not a MultiSelectElement, and mouse presses are
            // then not forwarded.
            get { return Parent as MultiSelectElement; }
        }

        #endregion

        #region Overrides

        public override void OnMouseDown(MouseEventArgs e)
        {
            // The base handler runs first, so the button handles its own press before the owner
            // reacts.
            base.OnMouseDown(e);
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.HandleDropDownButtonMouseDown();
            }
        }

        #endregion

        #region Style

        private MultiSelectStyles Theme
        {
            // Null when the current theme is of another type, and every style method here then
            // fails on its first Theme access.
            get { return _themeProvider.CurrentTheme as MultiSelectStyles; }
        }

        internal void UpdateStyles()
        {
            Style = Theme.Clone(Theme.DropDownButton.Style);
            // With no back image in the theme style, the built-in "DropDown" image is tinted.
            // Otherwise the theme's DropDownButton.Image is tinted, once per state with that
            // state's fore color.
            if (Style.BackImage == null)
            {
                Style.BackImage = _iws.GetColoredImage("DropDown", Style.ForeColor);
                Style.Hot.BackImage = _iws.GetColoredImage("DropDown", Style.Hot.ForeColor);
                Style.Pressed.BackImage = _iws.GetColoredImage("DropDown", Style.Pressed.ForeColor);
                Style.HotPressed.BackImage = _iws.GetColoredImage("DropDown", Style.HotPressed.ForeColor);
                Style.Disabled.BackImage = _iws.GetColoredImage("DropDown", Style.Disabled.ForeColor);
            }
            else
            {
                Style.BackImage = _iws.GetColoredImage(Theme.DropDownButton.Image, Style.ForeColor);
                Style.Hot.BackImage = _iws.GetColoredImage(Theme.DropDownButton.Image, Style.Hot.ForeColor);
                Style.Pressed.BackImage = _iws.GetColoredImage(Theme.DropDownButton.Image, Style.Pressed.ForeColor);
                Style.HotPressed.BackImage = _iws.GetColoredImage(Theme.DropDownButton.Image, Style.HotPressed.ForeColor);
                Style.Disabled.BackImage = _iws.GetColoredImage(Theme.DropDownButton.Image, Style.Disabled.ForeColor);
            }
        }

        internal void HideBorder()
        {
            Style.Border = 0;
            Style.Hot.Border = 0;
            Style.Pressed.Border = 0;
            Style.HotPressed.Border = 0;
            Style.Disabled.Border = 0;
        }

        internal void ShowBorder()
        {
            // The values come from the theme, not from the state before HideBorder, so a border
            // set directly on Style is replaced.
            Style.Border = Theme.DropDownButton.Border;
            Style.Hot.Border = Theme.DropDownButton.Hot.Border;
            Style.Pressed.Border = Theme.DropDownButton.Pressed.Border;
            Style.HotPressed.Border = Theme.DropDownButton.HotPressed.Border;
            Style.Disabled.Border = Theme.DropDownButton.Disabled.Border;
        }

        #endregion
    }
}
