using System.ComponentModel;

namespace C1.DataFilter
{
	/// <summary>
	/// Represents the event that occurs before adding a filter item and could cancel adding.
	/// </summary>
	public class FilterAutoGeneratingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Filter starts as the generated filter. A handler may replace it, and the replacement is
		/// what gets added unless Cancel is set.
		/// </summary>
		public FilterAutoGeneratingEventArgs(PropertyDescriptor property, Filter filter)
		{
			Property = property;
			Filter = filter;
		}
		/// <summary>
		/// Get a property for which filter generates.
		/// </summary>
		public PropertyDescriptor Property { get; }

		/// <summary>
		/// Gets or sets a filter that will be added to Filters.
		/// </summary>
		public Filter Filter { get; set; }
	}
}
