/*
 * Repeat button that raises the owner's value by one Increment, then runs the base click handling.
 */
#nullable enable


namespace C1.Win.DataFilter.View.FilterElements.RangeFilter
{
    internal class UpArrowButtonElement : ArrowButtonElement
    {
        public UpArrowButtonElement(EditorElement owner) : base(owner)
        {
        }

        protected override void OnClick()
        {
            Owner.IncValue();
            base.OnClick();
        }
    }
}
