namespace C1.DataFilter
{
	/// <summary>
	/// The kind of editors a range filter shows for its bounds.
	/// </summary>
	public enum EditorsType
	{
		/// <summary>
		/// Editors with up and down buttons.
		/// </summary>
		SpinEditor,
		/// <summary>
		/// Plain text boxes.
		/// </summary>
		TextBox
	}
}
