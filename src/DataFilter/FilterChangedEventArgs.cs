using System;

namespace C1.DataFilter
{
	/// <summary>
	/// Represents the event that occurs after value of a filter had changed.
	/// </summary>
	public class FilterChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Filter is the one that raised ValueChanged; any refiltering of the view happens after
		/// this event.
		/// </summary>
		public FilterChangedEventArgs(Filter filter)
		{
			Filter = filter;
		}

		/// <summary>
		/// Gets a filter the value of which had changed.
		/// </summary>
		public Filter Filter { get; }
	}
}
