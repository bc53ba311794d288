using System.Drawing;

namespace C1.Framework
{
	/// <summary>
	/// Scales sizes given in pixels at 96 DPI to the screen resolution.
	/// </summary>
	public static class HDPIService
	{
		private static float s_zoom;

		/// <summary>Gets the screen resolution divided by 96 DPI.</summary>
		internal static float ZoomFactor
		{
			get
			{
				if (s_zoom == 0)
					using (Graphics g = Graphics.FromHwnd(System.IntPtr.Zero))
						s_zoom = g.DpiX / 96f;
				return s_zoom;
			}
		}

		/// <summary>Scales a length.</summary>
		public static int Scale(int value) => (int)(value * ZoomFactor + 0.5f);

		/// <summary>Scales a size.</summary>
		public static Size ScaleSize(Size size) => new Size(Scale(size.Width), Scale(size.Height));
	}
}
