/*
 * Describes theme backgrounds as solid, linear-gradient or radial-gradient brushes, and turns each
 * into a GDI+ Brush for a given rectangle. Each kind writes its settings into a ValuesStore as a
 * flat sequence of tokens and reads them back in the same order; subclasses call the base first,
 * so base settings always come before their own. ThemeBrushHelper caches the GDI+ brush built from
 * one theme brush, rebuilds it only when a rectangle-dependent brush gets a new rectangle, and can
 * instead hold a brush supplied from outside that it never disposes. Its static creators read a
 * brush from a C1ThemeProxy, choosing the older property-by-property layout or the direct layout
 * by comparing the proxy's FormatVersion with ThemeVersions.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;

using C1.Win.C1Themes.Shared.Utils;

namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// A single colour; it paints the same whatever the rectangle, so DependOnRect is false and a
	/// cached brush can serve any size.
	/// </summary>
	internal class ThemeSolidBrush : ThemeBrushBase
	{
		#region fields & properties

		/// <summary>
		/// Defaults to Transparent, so a brush made by the parameterless constructor paints
		/// nothing: GetBrush returns null for it.
		/// </summary>
		private Color _color = c_DefColor;

		#endregion

		//-----------------------------------------------------------------------------
		#region object model

		public ThemeSolidBrush()
		{
		}

		public ThemeSolidBrush(Color color)
		{
			_color = color;
		}

		#endregion

		//-----------------------------------------------------------------------------
		#region overrides

		protected override void EncodeValues(ValuesStore store)
		{
			// Writes exactly one token; DecodeValues reads back exactly one.
			store.Add(Utils.Utils.ColorToString(_color));
		}

		protected override bool DecodeValues(ValuesStore store)
		{
			// Fails if the store has no further token or the token does not parse as a colour;
			// because the field is passed as out, it is overwritten even when parsing fails.
			if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _color)) return false;
			return true;
		}

		/// <summary>
		/// A source of any other brush type is ignored and the colour stays as it was.
		/// </summary>
		public override void AssignFrom(ThemeBrushBase source)
		{
			ThemeSolidBrush srcBrush = source as ThemeSolidBrush;
			if (srcBrush != null)
			{
				_color = srcBrush._color;
			}
		}

		/// <summary>
		/// The rectangle is ignored; each call creates a new SolidBrush that the caller owns and
		/// must dispose, as ThemeBrushHelper does.
		/// </summary>
		public override Brush GetBrush(Rectangle brushRect)
		{
			// Empty or the named Transparent means "no background", so callers must handle a null
			// brush.
			if (_color.IsEmpty || _color == Color.Transparent) return null;
			return new SolidBrush(Color);
		}

		public override bool DependOnRect()
		{
			return false;
		}

		/// <summary>
		/// Hashes by ARGB, the same value Equals compares, so equal brushes always hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return _color.ToArgb();
		}

		/// <summary>
		/// Compares ARGB rather than Color ==, so Color.Red and Color.FromArgb(255, 255, 0, 0)
		/// count as equal even though Color == treats a named and an unnamed colour as different.
		/// </summary>
		public override bool Equals(object obj)
		{
			ThemeSolidBrush brush = obj as ThemeSolidBrush;
			return brush != null && _color.ToArgb() == brush._color.ToArgb();
		}

		#endregion

		#region public properties

		public Color Color
		{
			get { return _color; }
			set { _color = value; }
		}

		#endregion

		#region private fields

		private static readonly Color c_DefColor = Color.Transparent;

		#endregion
	}

	/// <summary>
	/// Base for gradients, whose shape is fixed by the rectangle, so a cached brush must be rebuilt
	/// when the rectangle changes.
	/// </summary>
	internal abstract class ThemeGradientBrush : ThemeBrushBase
	{
		public override bool DependOnRect()
		{
			return true;
		}

		#region ctors

		protected ThemeGradientBrush()
		{
		}

		#endregion
	}

	/// <summary>
	/// Holds the settings shared by the linear gradients; its tokens are gamma correction and then
	/// angle, and subclasses append theirs after these.
	/// </summary>
	internal abstract class ThemeLinearBrush : ThemeGradientBrush
	{
		#region fields & properties

		private bool _gammaCorrection = c_DefGammaCorrection;
		private float _angle = c_DefAngle;

		#endregion

		//-----------------------------------------------------------------------------
		#region overriides

		protected override void EncodeValues(ValuesStore store)
		{
			store.Add(Utils.Utils.BoolToString(_gammaCorrection));
			// Invariant culture keeps the decimal point fixed, so an angle such as 45.5 reads back
			// the same whatever the current locale.
			store.Add(_angle.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		protected override bool DecodeValues(ValuesStore store)
		{

			if (!store.Next() || !Utils.Utils.TryBoolFromString(store.Value, out _gammaCorrection)) return false;
			// Must stay second, matching the order EncodeValues writes; NumberStyles.Any also
			// accepts signs, exponents and surrounding spaces.
			if (!store.Next() || !Single.TryParse(store.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out _angle)) return false;

			return true;
		}

		/// <summary>
		/// Copies only when the source is linear; subclasses call this first and then copy their
		/// own fields.
		/// </summary>
		public override void AssignFrom(ThemeBrushBase source)
		{
			ThemeLinearBrush linearBrush = source as ThemeLinearBrush;
			if (linearBrush != null)
			{
				_gammaCorrection = linearBrush._gammaCorrection;
				_angle = linearBrush._angle;
			}
		}

		#endregion

		#region public properties

		public bool GammaCorrection
		{
			get { return _gammaCorrection; }
			set { _gammaCorrection = value; }
		}

		public float Angle
		{
			get { return _angle; }
			set { _angle = value; }
		}

		#endregion

		#region private consts

		private const bool c_DefGammaCorrection = true;
		private const float c_DefAngle = 0f;

		#endregion

		#region ctor

		protected ThemeLinearBrush()
		{
		}

		#endregion
	}

	/// <summary>
	/// A gradient between two colours, optionally reshaped by a Blend that sets how fast one colour
	/// gives way to the other.
	/// </summary>
	internal class ThemeTwoColorLinearBrush : ThemeLinearBrush
	{
		#region fields & properties

		private Color _startColor = c_DefStartColor;
		private Color _endColor = c_DefEndColor;
		/// <summary>
		/// Null means no Blend is applied, leaving the gradient's default even falloff.
		/// </summary>
		private Blend _blend;

		#endregion

		//-----------------------------------------------------------------------------
		#region overrides

		protected override void EncodeValues(ValuesStore store)
		{
			// The full token order is gamma, angle, start colour, end colour, blend: five tokens
			// that DecodeValues must consume in the same order.
			base.EncodeValues(store);

			store.Add(Utils.Utils.ColorToString(_startColor));
			store.Add(Utils.Utils.ColorToString(_endColor));
			store.Add(Utils.Utils.BlendToString(_blend));
		}

		protected override bool DecodeValues(ValuesStore store)
		{
			// If the base tokens fail, the own tokens are not read at all.
			if (!base.DecodeValues(store)) return false;

			if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _startColor)) return false;
			if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _endColor)) return false;
			if (!store.Next() || !Utils.Utils.TryBlendFromString(store.Value, out _blend)) return false;

			return true;
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);

			ThemeTwoColorLinearBrush twoColorBrush = source as ThemeTwoColorLinearBrush;
			if (twoColorBrush != null)
			{
				_startColor = twoColorBrush._startColor;
				_endColor = twoColorBrush._endColor;
				// Blend is a reference type, so both brushes now share the same Blend object;
				// changing its arrays affects both.
				_blend = twoColorBrush._blend;
			}
		}

		public override Brush GetBrush(Rectangle brushRect)
		{
			// A rectangle with zero width or height cannot span a gradient, so no brush is made.
			if (brushRect.Width == 0 || brushRect.Height == 0) return null;

			// The angle is in degrees, measured clockwise from the x-axis, across the rectangle.
			LinearGradientBrush brush = new LinearGradientBrush(brushRect, _startColor, _endColor, Angle);
			brush.GammaCorrection = GammaCorrection;
			if (_blend != null)
				brush.Blend = _blend;

			return brush;
		}

		public override int GetHashCode()
		{
			// (int) truncates the angle, so angles such as 45.2 and 45.9 hash alike. That is
			// allowed, since Equals still compares the exact value. Colours hash by ARGB value and
			// blends not at all, as Equals compares them by value.
			return (int)Angle ^ (GammaCorrection ? 1 : 0) ^ _startColor.ToArgb() ^ _endColor.ToArgb();
		}

		/// <summary>
		/// Angle is compared exactly as a float, while GetHashCode uses only its truncated integer
		/// part.
		/// </summary>
		public override bool Equals(object obj)
		{
			ThemeTwoColorLinearBrush brush = obj as ThemeTwoColorLinearBrush;
			return brush != null && GammaCorrection == brush.GammaCorrection && Angle == brush.Angle &&
				_startColor.ToArgb() == brush._startColor.ToArgb() && _endColor.ToArgb() == brush._endColor.ToArgb() &&
				Utils.Utils.IsBlendEqual(_blend, brush._blend);
		}

		#endregion

		#region public properties

		public Color StartColor
		{
			get { return _startColor; }
			set { _startColor = value; }
		}

		public Color EndColor
		{
			get { return _endColor; }
			set { _endColor = value; }
		}

		public Blend Blend
		{
			get { return _blend; }
			set { _blend = value; }
		}

		#endregion

		#region object model

		public ThemeTwoColorLinearBrush()
		{
		}

		#endregion

		#region private consts

		private static readonly Color c_DefStartColor = Color.Transparent;
		private static readonly Color c_DefEndColor = Color.Transparent;

		#endregion
	}

	/// <summary>
	/// A linear gradient through several colours at set positions, given as a ColorBlend.
	/// </summary>
	internal class ThemeMultiColorLinearBrush : ThemeLinearBrush
	{
		#region fields & properties

		private ColorBlend _interpolationColors;

		#endregion

		//-----------------------------------------------------------------------------
		#region overrides

		protected override void EncodeValues(ValuesStore store)
		{
			// Token order is gamma, angle, then the colour blend.
			base.EncodeValues(store);

			store.Add(Utils.Utils.ColorBlendToString(_interpolationColors));
		}

		protected override bool DecodeValues(ValuesStore store)
		{
			if (!base.DecodeValues(store)) return false;

			if (!store.Next() || !Utils.Utils.TryColorBlendFromString(store.Value, out _interpolationColors)) return false;

			return true;
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);

			ThemeMultiColorLinearBrush multiColorBrush = source as ThemeMultiColorLinearBrush;
			if (multiColorBrush != null)
			{
				// ColorBlend is a reference type, so the instance is shared, not copied.
				_interpolationColors = multiColorBrush._interpolationColors;
			}
		}

		public override Brush GetBrush(Rectangle brushRect)
		{
			if (brushRect.Width == 0 || brushRect.Height == 0) return null;

			// White and Black only satisfy the constructor; setting InterpolationColors replaces
			// them with the stored colours.
			LinearGradientBrush brush = new LinearGradientBrush(brushRect, Color.White, Color.Black, Angle);
			brush.GammaCorrection = GammaCorrection;
			brush.InterpolationColors = _interpolationColors;

			return brush;
		}

		public override int GetHashCode()
		{
			// The colour blend is left out of the hash; equal brushes still hash alike because
			// Equals checks it as well.
			return (GammaCorrection ? 1 : 0) ^ (int)Angle;
		}

		public override bool Equals(object obj)
		{
			ThemeMultiColorLinearBrush brush = obj as ThemeMultiColorLinearBrush;
			return brush != null && GammaCorrection == brush.GammaCorrection && Angle == brush.Angle &&
				Utils.Utils.IsColorBlendEqual(_interpolationColors, brush._interpolationColors);
		}

		#endregion

		#region public properties

		public ColorBlend InterpolationColors
		{
			get { return _interpolationColors; }
			set { _interpolationColors = value; }
		}

		#endregion

		#region object model
		public ThemeMultiColorLinearBrush()
		{
		}
		#endregion
	}

	/// <summary>
	/// Base for radial gradients, which fill an ellipse around the rectangle and fade out from a
	/// centre point.
	/// </summary>
	internal abstract class ThemeRadialBrush : ThemeBrushBase
	{
		#region fields & properties

		/// <summary>
		/// The centre is given in percent of the width and height, so the default (50, 50) is the
		/// middle.
		/// </summary>
		private Point _center = c_DefCenter;

		#endregion
		//-----------------------------------------------------------------------------

		#region protected

		protected PathGradientBrush CreateBrush(Rectangle brushRect)
		{
			PathGradientBrush brush;
			using (GraphicsPath path = new GraphicsPath())
			{
				// Grows each side by a quarter, so the ellipse reaches past the corners: a (0, 0,
				// 100, 40) rectangle becomes (-25, -10, 150, 60), and its corner (0, 0) lies at
				// (50/75)² + (20/30)² ≈ 0.89 < 1, inside the ellipse.
				brushRect.Inflate(brushRect.Width / 4, brushRect.Height / 4);
				path.AddEllipse(brushRect);

				// The brush is created while the path is still alive; only the brush is kept after
				// the using block.
				brush = new PathGradientBrush(path);
			}
			// Percentages are applied to the inflated rectangle: for (-25, -10, 150, 60), a centre
			// of (50, 50) gives (50, 20), the middle of the original rectangle, while (0, 0) gives
			// (-25, -10), outside it.
			brush.CenterPoint = new Point(brushRect.Left + (int)(_center.X * brushRect.Width / 100f), brushRect.Top + (int)(_center.Y * brushRect.Height / 100f));
			return brush;
		}

		#endregion

		#region overrides

		protected override void EncodeValues(ValuesStore store)
		{
			// Writes one token, the centre; subclasses append their own tokens after it.
			store.Add(Utils.Utils.PointToString(_center));
		}

		protected override bool DecodeValues(ValuesStore store)
		{
			if (!store.Next() || !Utils.Utils.TryPointFromString(store.Value, out _center)) return false;
			
			return true;
		}

		/// <summary>
		/// Copies only the centre, and only from another radial brush.
		/// </summary>
		public override void AssignFrom(ThemeBrushBase source)
		{
			ThemeRadialBrush radialBrush = source as ThemeRadialBrush;
			if (radialBrush != null)
			{
				_center = radialBrush._center;
			}
		}

		public override bool DependOnRect()
		{
			return true;
		}

		#endregion

		#region public properties

		public Point Center
		{
			get { return _center; }
			set { _center = value; }
		}

		#endregion

		#region private consts

		private static readonly Point c_DefCenter = new Point(50, 50);

		#endregion

		#region ctors

		protected ThemeRadialBrush()
		{
		}

		#endregion
	}

	/// <summary>
	/// A radial gradient from one centre colour out to one surround colour, optionally reshaped by
	/// a Blend.
	/// </summary>
	internal class ThemeTwoColorRadialBrush : ThemeRadialBrush
	{
		#region fields & properties

		private Color _centerColor = c_DefCenterColor;
		private Color _surroundColor = c_DefSurroundColor;
		private Blend _blend;

		#endregion
		//-----------------------------------------------------------------------------
		#region overrides

		protected override void EncodeValues(ValuesStore store)
		{
			// Token order is centre, centre colour, surround colour, blend.
			base.EncodeValues(store);

			store.Add(Utils.Utils.ColorToString(_centerColor));
			store.Add(Utils.Utils.ColorToString(_surroundColor));
			store.Add(Utils.Utils.BlendToString(_blend));
		}

		protected override bool DecodeValues(ValuesStore store)
		{
			if (!base.DecodeValues(store)) return false;

			if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _centerColor)) return false;
			if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _surroundColor)) return false;
			if (!store.Next() || !Utils.Utils.TryBlendFromString(store.Value, out _blend)) return false;

			return true;
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);

			ThemeTwoColorRadialBrush twoColorBrush = source as ThemeTwoColorRadialBrush;
			if (twoColorBrush != null)
			{
				_centerColor = twoColorBrush._centerColor;
				_surroundColor = twoColorBrush._surroundColor;
				// The Blend instance is shared with the source, not copied.
				_blend = twoColorBrush._blend;
			}
		}

		public override Brush GetBrush(Rectangle brushRect)
		{
			if (brushRect.Width == 0 || brushRect.Height == 0) return null;

			PathGradientBrush brush = CreateBrush(brushRect);
			brush.CenterColor = _centerColor;
			// A single-element array gives every point on the ellipse the same outer colour.
			brush.SurroundColors = new Color[] { _surroundColor };
			if (_blend != null)
				brush.Blend = _blend;

			return brush;
		}

		public override bool Equals(object obj)
		{
			ThemeTwoColorRadialBrush brush = obj as ThemeTwoColorRadialBrush;
			return brush != null && Center == brush.Center &&
				_centerColor.ToArgb() == brush._centerColor.ToArgb() && _surroundColor.ToArgb() == brush._surroundColor.ToArgb() &&		
				Utils.Utils.IsBlendEqual(_blend, brush._blend);
		}

		/// <summary>
		/// Uses the same fields Equals compares except the blend, so equal brushes hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return Center.X ^ Center.Y ^ _centerColor.ToArgb() ^ _surroundColor.ToArgb();
		}

		#endregion

		#region public properties

		public Color CenterColor
		{
			get { return _centerColor; }
			set { _centerColor = value; }
		}

		public Color SurroundColor
		{
			get { return _surroundColor; }
			set { _surroundColor = value; }
		}

		public Blend Blend
		{
			get { return _blend; }
			set { _blend = value; }
		}

		#endregion

		#region private consts

		private static readonly Color c_DefCenterColor = Color.Transparent;
		private static readonly Color c_DefSurroundColor = Color.Transparent;

		#endregion

		#region ctor
		public ThemeTwoColorRadialBrush()
		{
		}
		#endregion
	}

	/// <summary>
	/// A radial gradient through several colours, given as a ColorBlend, from the ellipse edge in
	/// to the centre point.
	/// </summary>
	internal class ThemeMultiColorRadialBrush : ThemeRadialBrush
	{
		#region fields & properties

		private ColorBlend _interpolationColors;

		#endregion
		//-----------------------------------------------------------------------------

		#region overrides

		protected override void EncodeValues(ValuesStore store)
		{
			base.EncodeValues(store);

			// Token order is centre, then the colour blend.
			store.Add(Utils.Utils.ColorBlendToString(_interpolationColors));
		}

		protected override bool DecodeValues(ValuesStore store)
		{
			if (!base.DecodeValues(store)) return false;

			if (!store.Next() || !Utils.Utils.TryColorBlendFromString(store.Value, out _interpolationColors)) return false;
			
			return true;
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);

			ThemeMultiColorRadialBrush multiColorBrush = source as ThemeMultiColorRadialBrush;
			if (multiColorBrush != null)
			{
				_interpolationColors = multiColorBrush._interpolationColors;
			}
		}

		public override Brush GetBrush(Rectangle brushRect)
		{
			if (brushRect.Width == 0 || brushRect.Height == 0) return null;

			PathGradientBrush brush = CreateBrush(brushRect);
			// The colour blend sets every colour, so no CenterColor or SurroundColors are set
			// here.
			brush.InterpolationColors = _interpolationColors;

			return brush;
		}

		public override bool Equals(object obj)
		{
			ThemeMultiColorRadialBrush brush = obj as ThemeMultiColorRadialBrush;
			return brush != null && Center == brush.Center && Utils.Utils.IsColorBlendEqual(_interpolationColors, brush._interpolationColors);
		}

		public override int GetHashCode()
		{
			// Only the centre is hashed; the colour blend is checked by Equals alone.
			return Center.X ^ Center.Y;
		}

		#endregion

		#region public properties

		public ColorBlend InterpolationColors
		{
			get { return _interpolationColors; }
			set { _interpolationColors = value; }
		}

		#endregion
		
		#region object model

		public ThemeMultiColorRadialBrush()
		{
		}

		#endregion

	}

	//-----------------------------------------------------------------------------

	internal class ThemeBrushHelper : IDisposable
	{
		#region members to read old themes

		/// <summary>
		/// Property names that are appended to a path when a theme in the older format is read, one
		/// value per property.
		/// </summary>
		private const string c_propBackColor = "BackColor";
		private const string c_propGradientMode = "GradientMode";
		private const string c_propBackColor2 = "BackColor2";
		private const string c_propBlend = "Blend";
		private const string c_propInterpolationColors = "InterpolationColors";
		private const string c_propGradientCenter = "GradientCenter";
		private const string c_propGammaCorrection = "GammaCorrection";
		private const string c_propBackImage = "BackImage";
		private const string c_propBackImageAlignment = "BackImageAlignment";
		private const string c_propBackImageScaling = "BackImageScaling";

		#endregion

		#region fields & properties

		/// <summary>
		/// The theme brush description that the cached GDI+ brush is built from.
		/// </summary>
		private ThemeBrushBase _themeBrush;

		/// <summary>
		/// The rectangle the cached brush was last built for; it matters only when the theme brush
		/// depends on the rectangle.
		/// </summary>
		private Rectangle _brushRect;
		private Brush _brush;
		/// <summary>
		/// True when _brush matches the current theme brush (or foreign brush) and may be returned
		/// without rebuilding.
		/// </summary>
		private bool _brushValid = false;

		#endregion
		//-----------------------------------------------------------------------------

		~ThemeBrushHelper()
		{
			// Disposes an owned brush if Dispose was never called; a foreign brush is left alone.
			DisposeBrush();
		}
		private void DisposeBrush()
		{
			if (_brush != null)
			{
				// A foreign brush belongs to whoever supplied it, so it is only let go, and the
				// flag is reset so the next brush built here is treated as owned.
				if (!_foreignBrush)
					_brush.Dispose();
				else
					_foreignBrush = false;
				_brush = null;
			}
		}

		//-----------------------------------------------------------------------------

		#region IDisposable implementation

		public void Dispose()
		{
			DisposeBrush();
		}

		#endregion

		//-----------------------------------------------------------------------------
		#region object model

		public Brush GetBrush(Rectangle brushRect)
		{
			// The cached brush is reused when there is no theme brush, when the theme brush
			// ignores the rectangle, or when the rectangle is the same; a foreign brush has a null
			// theme brush, so it is returned for any rectangle.
			if (_brushValid)
			{
				if (!(_themeBrush != null && _themeBrush.DependOnRect()) ||
					_brushRect == brushRect)
					return _brush;
			}

			// The brush built for the previous rectangle is disposed before it is replaced.
			DisposeBrush();
			// With no theme brush, a null result is cached, and later calls return null at once.
			if (_themeBrush == null)
				_brush = null;
			else
				_brush = _themeBrush.GetBrush(brushRect);

			// Stored so that the next call with the same rectangle hits the cache.
			_brushRect = brushRect;
			_brushValid = true;
			return _brush;
		}

		/// <summary>
		/// Convenience overload that builds the rectangle and uses the same cache.
		/// </summary>
		public Brush GetBrush(int x, int y, int width, int height)
		{
			return GetBrush(new Rectangle(x, y, width, height));
		}

		public ThemeBrushBase ThemeBrush
		{
			get { return _themeBrush; }
			set
			{
				// When IsBrushesEqual reports the new value equal to the current one, nothing
				// changes and the cached brush is kept.
				if (ThemeBrushBase.IsBrushesEqual(_themeBrush, value))
					return;
				
				// The brush built from the old theme brush no longer matches, so it is released
				// first.
				DisposeBrush();

				_themeBrush = value;

				// A null theme brush is valid at once with a null brush; any other value forces
				// the next GetBrush to build.
				_brushValid = (_themeBrush == null);

				// DisposeBrush resets this flag only when a brush was held, so it is cleared here
				// as well.
				_foreignBrush = false;
			}
		}

		private bool _foreignBrush = false;
		/// <summary>
		/// Returns the held brush only while it is foreign; an owned brush built from a theme brush
		/// is not exposed here.
		/// </summary>
		public Brush ForeignBrush
		{
			get
			{
				if (_foreignBrush) return _brush;
				return null;
			}
			set
			{
				if (value == null) throw new ArgumentNullException("Foreign brush cannot be null");
				// Clears the theme brush, which also disposes any owned brush, before the foreign
				// one takes its place.
				ThemeBrush = null;

				_brush = value;
				_foreignBrush = true;

				// Marked valid so GetBrush returns the foreign brush instead of building one.
				_brushValid = true;
			}
		}

		#endregion

		#region static member & creators

		/// <summary>
		/// Uses BackColor when present, otherwise the first colour of InterpolationColors,
		/// otherwise no brush.
		/// </summary>
		private static ThemeBrushBase BuildSolidBrush(C1ThemeProxy themeProxy, string path)
		{
			if (themeProxy.HasValue(path + c_propBackColor))
				return new ThemeSolidBrush()
				{
					Color = themeProxy.GetColor(path + c_propBackColor)
				};
			else if (themeProxy.HasValue(path + c_propInterpolationColors))
			{
				ColorBlend blend = themeProxy.GetColorBlend(path + c_propInterpolationColors);
				return blend != null && blend.Colors.Length > 0 ? new ThemeSolidBrush() { Color = blend.Colors[0] } : null;
			}
			else
				return null;
		}

		private static ThemeBrushBase CreateThemeBrush_1_0(C1ThemeProxy themeProxy, string path)
		{
			// Makes sure the property names are joined to the path after a separator, for example
			// "X" + "BackColor" becomes "X\\BackColor".
			if (!path.EndsWith("\\"))
				path += "\\";
			// A hidden gradient mode means the value is not used, so only a solid brush is read.
			if (themeProxy.IsHidden(path + c_propGradientMode))
			{
				return BuildSolidBrush(themeProxy, path);
			}
			GradientMode gradMode = themeProxy.GetEnum<GradientMode>(path + c_propGradientMode, GradientMode.None);
			if (gradMode == GradientMode.None)
			{
				return BuildSolidBrush(themeProxy, path);
			}
			// Read once and used by both the radial and the linear branches, both as a full colour
			// blend and as a source of two end colours.
			ColorBlend blend = themeProxy.GetColorBlend(path + c_propInterpolationColors, null);
			Blend blend1;
			Color color1, color2;
			bool gammaCorrection;
			float angle;
			if (gradMode == GradientMode.Radial)
			{
				// The multi-colour form is chosen only when InterpolationColors exists and is not
				// hidden; otherwise the two-colour form below is tried.
				if (blend != null && !themeProxy.IsHidden(path + c_propInterpolationColors)) // multi color radial brush
				{
					Point center = themeProxy.GetPoint(path + c_propGradientCenter, new Point(50, 50));
					return new ThemeMultiColorRadialBrush()
					{
						InterpolationColors = blend,
						Center = center,
					};
				}
				// Both BackColor and BackColor2 must be present; otherwise the first and last
				// colours of the blend are used, and without either there is no brush.
				if (themeProxy.HasValue(path + c_propBackColor) && themeProxy.HasValue(path + c_propBackColor2))
				{
					color1 = themeProxy.GetColor(path + c_propBackColor);
					color2 = themeProxy.GetColor(path + c_propBackColor2);
				}
				else if (blend != null)
				{
					color1 = blend.Colors[0];
					color2 = blend.Colors[blend.Colors.Length - 1];
				}
				else
					return null;
				// Blend is optional and stays null when absent.
				blend1 = themeProxy.GetBlend(path + c_propBlend, null);
				Point center1 = themeProxy.GetPoint(path + c_propGradientCenter, new Point(50, 50));
				return new ThemeTwoColorRadialBrush()
				{
					CenterColor = color1,
					SurroundColor = color2,
					Center = center1,
					Blend = blend1
				};
			}

			// Linear gradients follow the same choice as the radial ones; the angle comes from the
			// gradient mode and gamma correction defaults to true.
			if (blend != null && !themeProxy.IsHidden(path + c_propInterpolationColors))
			{
				angle = Utils.Utils.GradientModeToAngle(gradMode);
				gammaCorrection = themeProxy.GetBool(path + c_propGammaCorrection, true);

				return new ThemeMultiColorLinearBrush
				{
					Angle = angle,
					GammaCorrection = gammaCorrection,
					InterpolationColors = blend
				};
			}
			if (themeProxy.HasValue(path + c_propBackColor) && themeProxy.HasValue(path + c_propBackColor2))
			{
				color1 = themeProxy.GetColor(path + c_propBackColor);
				color2 = themeProxy.GetColor(path + c_propBackColor2);
			}
			else if (blend != null)
			{
				color1 = blend.Colors[0];
				color2 = blend.Colors[blend.Colors.Length - 1];
			}
			else
				return null;
			blend1 = themeProxy.GetBlend(path + c_propBlend, null);
			angle = Utils.Utils.GradientModeToAngle(gradMode);
			gammaCorrection = themeProxy.GetBool(path + c_propGammaCorrection, true);

			return new ThemeTwoColorLinearBrush
			{
				Angle = angle,
				Blend = blend1,
				StartColor = color1,
				EndColor = color2,
				GammaCorrection = gammaCorrection
			};
		}

		private static ThemeBrushBase CreateThemeBrush_1_1(C1ThemeProxy themeProxy, string path)
		{
			// The newer format stores the whole brush under the path itself, so a trailing
			// separator is removed.
			if (path.EndsWith("\\"))
				path = path.Substring(0, path.Length - 1);
			return themeProxy.GetBrush(path, null);
		}

		public static ThemeBrushBase CreateThemeBrush(C1ThemeProxy themeProxy, string path)
		{
			// Version compares part by part: formats 1.0 and earlier take the older path, while
			// 1.1 and 1.1.1 take the newer one.
			if (themeProxy.FormatVersion < ThemeVersions.NewBackgroundsFormatVersion)
				return CreateThemeBrush_1_0(themeProxy, path);
			else
				return CreateThemeBrush_1_1(themeProxy, path);
		}

		/// <summary>
		/// Replaces a missing brush with the given default.
		/// </summary>
		public static ThemeBrushBase CreateThemeBrush(C1ThemeProxy themeProxy, string path, ThemeBrushBase defaultValue)
		{
			ThemeBrushBase res = CreateThemeBrush(themeProxy, path);
			return res == null ? defaultValue : res;
		}

		/// <summary>
		/// Also treats a solid brush that is empty or the named Transparent as missing; gradients
		/// are returned even if all their colours are transparent.
		/// </summary>
		public static ThemeBrushBase CreateThemeBrushNoTransparentOrEmpty(C1ThemeProxy themeProxy, string path, ThemeBrushBase defaultValue)
		{
			ThemeBrushBase res = CreateThemeBrush(themeProxy, path);
			if (res == null)
				return defaultValue;
			ThemeSolidBrush solidBrush = res as ThemeSolidBrush;
			if (solidBrush == null)
				return res;
			return (solidBrush.Color == Color.Transparent || solidBrush.Color.IsEmpty) ? defaultValue : res;
		}

		#endregion

		#region object model

		public ThemeBrushHelper()
		{
		}

		#endregion
	}

	//-----------------------------------------------------------------------------

	internal static class ThemeVersions
	{
		// There are two kinds of versions: "Platform" version and "Theme" version
		// "Platform" version is currently 4.0 and corresponds to the whole framework version. Seldom it changes e.g add a brand new part to the framework. All versioning below refers only to the "Theme" version and can be seen as assembly version.
		// "Theme" version is 4-part ("Platform" version + 3-part actual assembly version).
		// Format version ("Theme" format) is 3-part version which serves to signal about new functionality which breaks backward compatibility with previous theme xml format.
		// Assembly version (3-part) serves as indicator of have new functionality been added to the current assembly. The difference of such version from previous is that it doesn't break backward compatibility with previous theme xml format.
		internal const string c_PlatformVersionPrefix = "4.0";

		/// <summary>
		/// Format 1.0 is paired with the assembly version below; c_Initial joins both with a space.
		/// </summary>
		internal const string c_InitialFormatVersion = "1.0";
		internal const string c_InitialAssemblyVersion = "4.0.20133.12";
		internal const string c_Initial = "1.0 4.0.20133.12";
		internal static readonly Version InitialFormatVersion = new Version(c_InitialFormatVersion);

		internal const string c_NewBackgroundsFormatVersion = "1.1";
		internal const string c_NewBackgroundsAssemblyVersion = "4.0.20141.20";
		internal const string c_NewBackgrounds = "1.1 4.0.20141.20";
		/// <summary>
		/// The threshold CreateThemeBrush uses to choose between the older and newer reading of
		/// backgrounds.
		/// </summary>
		internal static readonly Version NewBackgroundsFormatVersion = new Version(c_NewBackgroundsFormatVersion);

		internal const string c_NewRibbonFormatVersion = "1.1.1";
		internal const string c_NewRibbonAssemblyVersion = "4.0.20141.30";
		internal const string c_NewRibbon = "1.1.1 4.0.20141.30";
		/// <summary>
		/// As a Version, 1.1.1 compares greater than 1.1, so themes of this format are read through
		/// the newer brush path.
		/// </summary>
		internal static readonly Version NewRibbonFormatVersion = new Version(c_NewRibbonFormatVersion);

	}

	//-----------------------------------------------------------------------------
}
