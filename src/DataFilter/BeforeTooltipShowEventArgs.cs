/*
 * Cancelable event data pairing a filter with a value, plus a ToolTip string that handlers can
 * set.
 */
using System.ComponentModel;

namespace C1.DataFilter
{
	public class BeforeTooltipShowEventArgs : CancelEventArgs
	{
		public object Value { get; private set; } = string.Empty;

		public string ToolTip { get; set; } = string.Empty;

		internal BeforeTooltipShowEventArgs(Filter filter, object value)
		{
			Value = value;
			Filter = filter;
		}

		public Filter Filter { get; private set; }
	}
}
