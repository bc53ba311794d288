/*
 * Repeat button that lowers the owner's value by one Increment, then runs the base click handling.
 */
#nullable enable

using C1.Framework;

namespace C1.Win.DataFilter.View.FilterElements.RangeFilter
{
    internal class DownArrowButtonElement : ArrowButtonElement
    {
        public DownArrowButtonElement(EditorElement owner) : base(owner)
        {
        }

        protected override void OnClick()
        {
            Owner.DecValue();
            base.OnClick();
        }
    }
}
