namespace C1.DataFilter
{
	/// <summary>
	/// How many items of a checklist filter can be selected.
	/// </summary>
	public enum SelectionMode
	{
		/// <summary>
		/// One item at a time.
		/// </summary>
		Single,
		/// <summary>
		/// Any number of items.
		/// </summary>
		Multiple
	}
}
