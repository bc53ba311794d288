namespace C1.Framework
{
	/// <summary>
	/// Radii of the rounded corners of an element's background and border, in pixels.
	/// </summary>
	public struct Corners
	{
		/// <summary>Creates corners with the same radius.</summary>
		public Corners(int all) : this(all, all, all, all) { }

		/// <summary>Creates corners from their four radii.</summary>
		public Corners(int leftTop, int rightTop, int rightBottom, int leftBottom)
		{
			LeftTop = leftTop;
			RightTop = rightTop;
			RightBottom = rightBottom;
			LeftBottom = leftBottom;
		}

		/// <summary>Gets the radius of the top-left corner.</summary>
		public int LeftTop { get; }
		/// <summary>Gets the radius of the top-right corner.</summary>
		public int RightTop { get; }
		/// <summary>Gets the radius of the bottom-right corner.</summary>
		public int RightBottom { get; }
		/// <summary>Gets the radius of the bottom-left corner.</summary>
		public int LeftBottom { get; }

		internal bool IsEmpty => LeftTop == 0 && RightTop == 0 && RightBottom == 0 && LeftBottom == 0;

		/// <summary>Corners with the same radius.</summary>
		public static explicit operator Corners(int all) => new Corners(all);

		public static bool operator ==(Corners a, Corners b) => a.LeftTop == b.LeftTop && a.RightTop == b.RightTop && a.RightBottom == b.RightBottom && a.LeftBottom == b.LeftBottom;
		public static bool operator !=(Corners a, Corners b) => !(a == b);

		public override bool Equals(object obj) => obj is Corners && this == (Corners)obj;
		public override int GetHashCode() => LeftTop ^ (RightTop << 8) ^ (RightBottom << 16) ^ (LeftBottom << 24);
	}
}
