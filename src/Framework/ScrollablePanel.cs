namespace C1.Framework
{
	/// <summary>
	/// The viewport of a <see cref="ScrollBarPanel"/>: it holds the scrolled content and clips
	/// it to its bounds.
	/// </summary>
	public class ScrollablePanel : BasePanel
	{
		/// <summary>Creates a viewport; its size is set by the scroll bar panel.</summary>
		public ScrollablePanel()
		{
			Size = System.Drawing.Size.Empty;
		}

		internal override bool ClipChildren => true;
	}
}
