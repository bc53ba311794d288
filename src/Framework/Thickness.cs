using System.Drawing;

namespace C1.Framework
{
	/// <summary>
	/// Widths of the four sides of a frame (margins, border or padding), in pixels.
	/// </summary>
	public struct Thickness
	{
		/// <summary>All four sides zero.</summary>
		public static readonly Thickness Empty = new Thickness(0);

		/// <summary>Creates a thickness with the same width on every side.</summary>
		public Thickness(int all) : this(all, all, all, all) { }

		/// <summary>Creates a thickness with <paramref name="horizontal"/> on the left and right and <paramref name="vertical"/> on the top and bottom.</summary>
		public Thickness(int horizontal, int vertical) : this(horizontal, vertical, horizontal, vertical) { }

		/// <summary>Creates a thickness from its four sides.</summary>
		public Thickness(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		/// <summary>Gets the left side.</summary>
		public int Left { get; }
		/// <summary>Gets the top side.</summary>
		public int Top { get; }
		/// <summary>Gets the right side.</summary>
		public int Right { get; }
		/// <summary>Gets the bottom side.</summary>
		public int Bottom { get; }
		/// <summary>Gets the sum of the left and right sides.</summary>
		public int Width => Left + Right;
		/// <summary>Gets the sum of the top and bottom sides.</summary>
		public int Height => Top + Bottom;

		/// <summary>A thickness with the same width on every side.</summary>
		public static implicit operator Thickness(int all) => new Thickness(all);

		public static bool operator ==(Thickness a, Thickness b) => a.Left == b.Left && a.Top == b.Top && a.Right == b.Right && a.Bottom == b.Bottom;
		public static bool operator !=(Thickness a, Thickness b) => !(a == b);

		internal static Thickness Add(Thickness a, Thickness b) => new Thickness(a.Left + b.Left, a.Top + b.Top, a.Right + b.Right, a.Bottom + b.Bottom);

		/// <summary>Shrinks a rectangle by this thickness.</summary>
		internal Rectangle Deflate(Rectangle r) => new Rectangle(r.X + Left, r.Y + Top, r.Width - Width, r.Height - Height);

		public override bool Equals(object obj) => obj is Thickness && this == (Thickness)obj;
		public override int GetHashCode() => Left ^ (Top << 8) ^ (Right << 16) ^ (Bottom << 24);
		public override string ToString() => string.Format("{0}, {1}, {2}, {3}", Left, Top, Right, Bottom);
	}
}
