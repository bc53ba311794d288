namespace C1.DataFilter
{
	/// <summary>
	/// How a checklist filter lays out its items.
	/// </summary>
	public enum LayoutType
	{
		/// <summary>
		/// Items flow into as many columns as the width holds.
		/// </summary>
		Flow,
		/// <summary>
		/// Items stand in one column.
		/// </summary>
		List
	}
}
