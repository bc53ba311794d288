namespace C1.Framework
{
	/// <summary>
	/// An element that shows a tooltip while the mouse rests on it.
	/// </summary>
	public interface IToolTipElement
	{
		/// <summary>Gets the tooltip text; null or empty shows no tooltip.</summary>
		string ToolTipText { get; }
	}
}
