namespace C1.Framework
{
	/// <summary>
	/// Places content or children along one axis. Left and Top, and Right and Bottom, are the
	/// same value, so one enum serves both axes.
	/// </summary>
	public enum Alignment
	{
		/// <summary>At the near edge.</summary>
		Left = 0,
		/// <summary>At the near edge.</summary>
		Top = 0,
		/// <summary>In the middle.</summary>
		Center = 1,
		/// <summary>At the far edge.</summary>
		Right = 2,
		/// <summary>At the far edge.</summary>
		Bottom = 2,
		/// <summary>Across the whole available space.</summary>
		Stretch = 3
	}
}
