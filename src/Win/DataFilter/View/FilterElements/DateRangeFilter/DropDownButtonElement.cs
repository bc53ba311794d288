/*
 * Drop-down button that runs the normal button click and then asks the owning date editor to
 * toggle or open its calendar.
 */
#nullable enable

using C1.Framework;
using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View.FilterElements.DateRangeFilter
{
    internal class DropDownButtonElement : ButtonElement
    {
        private EditorElement _owner;

        public DropDownButtonElement(EditorElement editor)
        {
            _owner = editor;
        }

        protected override void OnClick()
        {
            base.OnClick();
            _owner.ClickDropDown();
        }
    }
}
