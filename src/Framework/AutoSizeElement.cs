namespace C1.Framework
{
	/// <summary>
	/// How an <see cref="XView"/> sizes its root element against its client area.
	/// </summary>
	public enum AutoSizeElement
	{
		/// <summary>The root keeps the size it has or measures.</summary>
		None,
		/// <summary>The root is given the client size as a fixed size in both directions.</summary>
		Both,
		/// <summary>The root is given the client size, as with Both; a control that auto-sizes
		/// sizes itself to the root's content.</summary>
		NormalWithoutStretch
	}
}
