using C1.DataFilter;
using System.ComponentModel;

namespace C1.Win.DataFilter
{
    /// <summary>
    /// Makes the filter of a property: a <see cref="BoolFilter"/>, <see cref="RangeFilter"/>,
    /// <see cref="ChecklistFilter"/> or <see cref="DateRangeFilter"/>, headed by the property name and marked
    /// auto-generated. A bool filter applies only while checked, so a new one hides no row.
    /// </summary>
    internal class FilterInitializer : FilterInitializerBase
    {
        public FilterInitializer(PropertyDescriptor property)
            : base(property)
        {
        }

        protected override BoolFilterBase GetBoolFilter(PropertyDescriptor property)
        {
            return new BoolFilter(property.Name, true) { HeaderText = property.Name, DefaultValue = false, IgnoreDefault = false };
        }

        protected override RangeFilterBase GetRangeFilter(PropertyDescriptor property)
        {
            return new RangeFilter(property.Name, true) { HeaderText = property.Name };
        }

        protected override ChecklistFilterBase GetChecklistFilter(PropertyDescriptor property)
        {
            return new ChecklistFilter(property.Name, true) { HeaderText = property.Name };
        }

        protected override DateRangeFilterBase GetDateRangeFilter(PropertyDescriptor property)
        {
            return new DateRangeFilter(property.Name, true) { HeaderText = property.Name };
        }
    }
}
