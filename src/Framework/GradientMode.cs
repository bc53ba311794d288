namespace C1.Framework
{
	/// <summary>
	/// Direction of a background gradient. The values match the theme's gradient modes, which
	/// are converted to this enum by a numeric cast.
	/// </summary>
	public enum GradientMode
	{
		/// <summary>No gradient; a solid background.</summary>
		None = 0,
		/// <summary>Left to right.</summary>
		Horizontal = 1,
		/// <summary>Top to bottom.</summary>
		Vertical = 2,
		/// <summary>Top-left to bottom-right.</summary>
		DiagonalDown = 3,
		/// <summary>Bottom-left to top-right.</summary>
		DiagonalUp = 4,
		/// <summary>From the center outwards.</summary>
		Radial = 5,
		/// <summary>The same as <see cref="Radial"/>.</summary>
		RadialGradient = 5
	}
}
