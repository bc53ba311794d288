using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
	/// <summary>
	/// A background: a solid colour, a two-colour linear or radial gradient, or a gradient of
	/// several colours.
	/// </summary>
	public class BackgroundBrushProvider : IBrushProvider
	{
		/// <summary>Gets or sets the solid colour, or the start (centre) colour of a gradient.</summary>
		public Color BackColor { get; set; }

		/// <summary>Gets or sets the end (surround) colour of a gradient.</summary>
		public Color GradientColor { get; set; }

		/// <summary>Gets or sets the direction of the gradient.</summary>
		public GradientMode GradientMode { get; set; }

		/// <summary>Gets or sets the colours of a gradient of several colours; null for two colours.</summary>
		public ColorBlend InterpolationColors { get; set; }

		/// <summary>Gets or sets the blend of a two-colour gradient.</summary>
		public Blend Blend { get; set; }

		/// <summary>Gets or sets the centre of a radial gradient, in percent of the area.</summary>
		public Point Center { get; set; } = new Point(50, 50);

		/// <summary>Gets or sets whether a linear gradient is gamma corrected.</summary>
		public bool GammaCorrection { get; set; } = true;

		/// <summary>Gets a brush given explicitly, which is used instead of the colours; null by default.</summary>
		public Brush Brush { get; set; }

		/// <summary>Creates a copy of this background.</summary>
		public BackgroundBrushProvider Clone() => (BackgroundBrushProvider)MemberwiseClone();

		internal bool IsSet => !BackColor.IsEmpty || GradientMode != GradientMode.None || InterpolationColors != null;

		/// <summary>
		/// Creates a brush that fills <paramref name="r"/>, or null when nothing is drawn.
		/// </summary>
		internal Brush CreateBrush(Rectangle r)
		{
			bool gradient = GradientMode != GradientMode.None || InterpolationColors != null;
			if (!gradient || r.Width <= 0 || r.Height <= 0)
				return BackColor.A > 0 ? new SolidBrush(BackColor) : null;
			if (GradientMode == GradientMode.Radial)
			{
				var path = new GraphicsPath();
				path.AddEllipse(r);
				var pb = new PathGradientBrush(path)
				{
					CenterPoint = new PointF(r.X + r.Width * Center.X / 100f, r.Y + r.Height * Center.Y / 100f),
					CenterColor = BackColor,
					SurroundColors = new[] { GradientColor }
				};
				if (InterpolationColors != null)
					pb.InterpolationColors = InterpolationColors;
				else if (Blend != null)
					pb.Blend = Blend;
				return pb;
			}
			float angle = GradientMode == GradientMode.Vertical ? 90 : GradientMode == GradientMode.DiagonalDown ? 45 : GradientMode == GradientMode.DiagonalUp ? 315 : 0;
			var lb = new LinearGradientBrush(r, BackColor, GradientColor, angle) { GammaCorrection = GammaCorrection };
			if (InterpolationColors != null)
				lb.InterpolationColors = InterpolationColors;
			else if (Blend != null)
				lb.Blend = Blend;
			return lb;
		}
	}
}
