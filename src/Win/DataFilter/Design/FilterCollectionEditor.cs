/*
 * Collection editor for the Filters collection. It lets the user add one of five concrete filter
 * types and gives each new filter a localized header text when it is being edited on a
 * C1DataFilter.
 */
using System;
using System.ComponentModel.Design;
using C1.DataFilter;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Design
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class FilterCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
        public FilterCollectionEditor(Type type) : base(type) 
        {

        }

        protected override Type CreateCollectionItemType()
        {
            // Filter is the declared element type of the collection.
            return typeof(Filter);
        }

        protected override Type[] CreateNewItemTypes()
        {
            // These are the only concrete types offered when the user adds a new item.
            return new Type[] {
                typeof(BoolFilter),
                typeof(ChecklistFilter),
                typeof(RangeFilter),
                typeof(DateRangeFilter),
                typeof(CalendarFilter)
            };
        }

        protected override object CreateInstance(Type itemType)
        {
            var r = base.CreateInstance(itemType);
            Filter filter = r as Filter;
            // The default header is set only when there is an edit context whose instance is a
            // C1DataFilter, and the created object is a Filter.
            if (filter != null && Context != null)
            {
               if (Context.Instance is C1DataFilter)
               {
                   filter.HeaderText = Strings.DesignStrings.NewFilterHeaderText;
               }
            }
            return r;
        }
    }
}
