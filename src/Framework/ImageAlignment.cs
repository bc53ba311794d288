namespace C1.Framework
{
	/// <summary>
	/// Places an image inside an element's content area.
	/// </summary>
	public enum ImageAlignment
	{
		/// <summary>Centered.</summary>
		Center,
		/// <summary>Stretched over the whole area.</summary>
		Stretch
	}
}
