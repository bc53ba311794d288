/*
 * Turns a date slider thumb position into a date by adding Value days to the filter's Minimum, so
 * a Value of 3 gives three days after Minimum.
 */
using C1.Win.DataFilter.View.FilterElements.RangeFilter;

namespace C1.Win.DataFilter.View
{
    internal class DateThumbElement : ThumbElement
    {
        private DateRangeFilter _filter;
        public DateThumbElement(DateRangeFilter filter, bool upper = false) : base(upper)
        {
            _filter = filter;
        }
        public override object GetThumbValue()
        {
            return _filter.Minimum.AddDays(Value);
        }
    }
}
