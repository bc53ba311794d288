/*
 * The thumb reports its raw Value rounded to the filter's Digits decimal places, so 2.346 with
 * Digits 2 gives 2.35.
 */
using C1.Win.DataFilter.View.FilterElements.RangeFilter;
using System;

namespace C1.Win.DataFilter.View
{
    internal class DoubleThumbElement : ThumbElement
    {
        private RangeFilter _filter;
        public DoubleThumbElement(RangeFilter filter, bool upper = false) : base(upper)
        {
            _filter = filter;
        }
        public override object GetThumbValue()
        {
            return Math.Round(Value, _filter.Digits);
        }                      
    }  
}
