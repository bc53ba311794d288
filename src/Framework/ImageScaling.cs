namespace C1.Framework
{
	/// <summary>
	/// Sizes an element's back image.
	/// </summary>
	public enum ImageScaling
	{
		/// <summary>The image keeps its own size.</summary>
		None,
		/// <summary>The image is scaled to the content area, keeping its proportions.</summary>
		Stretch,
		/// <summary>The image keeps its own size, and an auto-sized element takes the image size.</summary>
		AutoSize
	}
}
