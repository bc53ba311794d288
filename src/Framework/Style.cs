using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

namespace C1.Framework
{
	/// <summary>
	/// Visual attributes of an element: background, border, spacing, text and image, with
	/// sub-styles for the hot, pressed, hot-pressed and disabled states. A value not set in a
	/// state style falls back to the base style; an unset font or fore colour falls back to the
	/// parent element.
	/// </summary>
	public class Style : IDisposable
	{
		#region Fields

		private Dictionary<string, object> _values = new Dictionary<string, object>();
		private BackgroundBrushProvider _background = new BackgroundBrushProvider();
		private Style _hot, _pressed, _hotPressed, _disabled;

		/// <summary>The element whose UpdateStyle may change this style when it is drawn.</summary>
		internal readonly Element Owner;

		/// <summary>For a style resolved for drawing: the element whose parents supply an unset font or fore colour.</summary>
		internal Element Inherit;

		#endregion

		#region Ctors

		/// <summary>Creates an empty style.</summary>
		public Style() { }

		/// <summary>Creates an empty style with a name.</summary>
		public Style(string name) { Name = name; }

		/// <summary>
		/// Creates a style owned by <paramref name="owner"/>: each time an element is drawn with
		/// it, the owner's UpdateStyle gets a copy to change.
		/// </summary>
		public Style(Element owner) { Owner = owner; }

		#endregion

		#region Events

		/// <summary>Occurs when a property of this style changes.</summary>
		public event EventHandler StyleChanged;

		/// <summary>Occurs when a property of this style or of one of its state styles changes.</summary>
		internal event EventHandler Changed;

		private void OnChanged()
		{
			StyleChanged?.Invoke(this, EventArgs.Empty);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		private void SubStyle_Changed(object sender, EventArgs e) => Changed?.Invoke(this, EventArgs.Empty);

		#endregion

		#region Storage

		private T Get<T>(T defaultValue, [CallerMemberName] string name = null)
		{
			object v;
			return _values.TryGetValue(name, out v) ? (T)v : defaultValue;
		}

		private void Set<T>(T value, [CallerMemberName] string name = null)
		{
			object v;
			if (_values.TryGetValue(name, out v) && Equals(v, value))
				return;
			_values[name] = value;
			OnChanged();
		}

		private void SetBackground(Action<BackgroundBrushProvider> set)
		{
			set(_background);
			OnChanged();
		}

		private void SetSubStyle(ref Style field, Style value)
		{
			if (field == value)
				return;
			if (field != null)
				field.Changed -= SubStyle_Changed;
			field = value;
			if (value != null)
				value.Changed += SubStyle_Changed;
			OnChanged();
		}

		/// <summary>
		/// Writes every value set in <paramref name="src"/> over this style's values, without
		/// raising events.
		/// </summary>
		internal void CopyValues(Style src)
		{
			foreach (var kv in src._values)
				_values[kv.Key] = kv.Value;
			if (src._background.IsSet || src._background.Brush != null)
				_background = src._background.Clone();
		}

		internal bool IsSet(string name) => _values.ContainsKey(name);

		#endregion

		#region Properties

		/// <summary>Gets or sets the name of the style.</summary>
		public string Name { get; set; }

		/// <summary>Gets or sets the style used while the element is under the mouse.</summary>
		public Style Hot { get { return _hot; } set { SetSubStyle(ref _hot, value); } }

		/// <summary>Gets or sets the style used while the element is pressed.</summary>
		public Style Pressed { get { return _pressed; } set { SetSubStyle(ref _pressed, value); } }

		/// <summary>Gets or sets the style used while the element is pressed and under the mouse.</summary>
		public Style HotPressed { get { return _hotPressed; } set { SetSubStyle(ref _hotPressed, value); } }

		/// <summary>Gets or sets the style used while the element is disabled.</summary>
		public Style Disabled { get { return _disabled; } set { SetSubStyle(ref _disabled, value); } }

		/// <summary>Gets the background description; its BackColor is this style's BackColor.</summary>
		public BackgroundBrushProvider BackBrushProvider => _background;

		/// <summary>Gets or sets the background colour; Transparent draws no background.</summary>
		public Color BackColor { get { return _background.BackColor; } set { if (_background.BackColor != value) SetBackground(b => b.BackColor = value); } }

		/// <summary>Gets or sets the second colour of a background gradient.</summary>
		public Color BackColor2 { get { return _background.GradientColor; } set { SetBackground(b => b.GradientColor = value); } }

		/// <summary>Gets or sets the direction of the background gradient.</summary>
		public GradientMode GradientMode { get { return _background.GradientMode; } set { SetBackground(b => b.GradientMode = value); } }

		/// <summary>Gets or sets the blend of a two-colour background gradient.</summary>
		public Blend GradientBlend { get { return _background.Blend; } set { SetBackground(b => b.Blend = value); } }

		/// <summary>Gets or sets the centre of a radial background gradient, in percent.</summary>
		public Point GradientCenter { get { return _background.Center; } set { SetBackground(b => b.Center = value); } }

		/// <summary>Gets or sets whether a linear background gradient is gamma corrected.</summary>
		public bool GammaCorrection { get { return _background.GammaCorrection; } set { SetBackground(b => b.GammaCorrection = value); } }

		/// <summary>Gets or sets the colours of a background gradient of several colours.</summary>
		public ColorBlend GradientInterpolationColors { get { return _background.InterpolationColors; } set { SetBackground(b => b.InterpolationColors = value); } }

		/// <summary>Gets or sets a brush that fills the background instead of the colours.</summary>
		public Brush BackBrush { get { return _background.Brush; } set { SetBackground(b => b.Brush = value); } }

		/// <summary>Gets or sets the text and glyph colour.</summary>
		public Color ForeColor
		{
			get
			{
				object v;
				if (_values.TryGetValue("ForeColor", out v))
					return (Color)v;
				return Inherit != null ? Element.GetInheritedForeColor(Inherit) : Color.Empty;
			}
			set { Set(value); }
		}

		/// <summary>Gets or sets the font.</summary>
		public Font Font
		{
			get
			{
				object v;
				if (_values.TryGetValue("Font", out v))
					return (Font)v;
				return Inherit != null ? Element.GetInheritedFont(Inherit) : null;
			}
			set { Set(value); }
		}

		/// <summary>Gets or sets the border colour.</summary>
		public Color BorderColor { get { return Get(Color.Empty); } set { Set(value); } }

		/// <summary>Gets or sets the space between the border and the content.</summary>
		public Thickness Padding { get { return Get(Thickness.Empty); } set { Set(value); } }

		/// <summary>Gets or sets the space outside the border, inside the element's bounds.</summary>
		public Thickness Margins { get { return Get(Thickness.Empty); } set { Set(value); } }

		/// <summary>Gets or sets the width of the border on each side.</summary>
		public Thickness Border { get { return Get(Thickness.Empty); } set { Set(value); } }

		/// <summary>Gets or sets the radii of rounded corners.</summary>
		public Corners Corners { get { return Get(default(Corners)); } set { Set(value); } }

		/// <summary>Gets or sets whether text wraps onto several lines.</summary>
		public bool WordWrap { get { return Get(true); } set { Set(value); } }

		/// <summary>Gets or sets whether text is measured and drawn with the font's side padding.</summary>
		public bool FontPadding { get { return Get(false); } set { Set(value); } }

		/// <summary>Gets or sets the horizontal alignment of the content or children.</summary>
		public Alignment HorizontalAlignment { get { return Get(Alignment.Left); } set { Set(value); } }

		/// <summary>Gets or sets the vertical alignment of the content or children.</summary>
		public Alignment VerticalAlignment { get { return Get(Alignment.Top); } set { Set(value); } }

		/// <summary>Gets or sets the gap between children: Width between columns, Height between rows.</summary>
		public Size ChildSpacing { get { return Get(Size.Empty); } set { Set(value); } }

		/// <summary>Gets or sets the image drawn over the background.</summary>
		public Image BackImage { get { return Get<Image>(null); } set { Set(value); } }

		/// <summary>Gets or sets the placement of the back image.</summary>
		public ImageAlignment BackImageAlignment { get { return Get(ImageAlignment.Center); } set { Set(value); } }

		/// <summary>Gets or sets the sizing of the back image.</summary>
		public ImageScaling BackImageScaling { get { return Get(ImageScaling.None); } set { Set(value); } }

		/// <summary>Gets or sets the placement of an image the element draws as its content, such as a check glyph.</summary>
		public ImageAlignment ImageAlignment { get { return Get(ImageAlignment.Center); } set { Set(value); } }

		#endregion

		#region Methods

		internal Thickness Insets => Thickness.Add(Thickness.Add(Margins, Border), Padding);

		/// <summary>Returns the outer rectangle of a content rectangle: adds padding, border and margins.</summary>
		public Rectangle Inflate(Rectangle content)
		{
			Thickness t = Insets;
			return new Rectangle(content.X - t.Left, content.Y - t.Top, content.Width + t.Width, content.Height + t.Height);
		}

		/// <summary>Returns the outer size of a content size: adds padding, border and margins.</summary>
		public Size Inflate(Size content)
		{
			Thickness t = Insets;
			return new Size(content.Width + t.Width, content.Height + t.Height);
		}

		/// <summary>Creates a deep copy of this style, state styles included.</summary>
		public Style Clone()
		{
			var s = new Style(Owner) { Name = Name };
			s.CopyValues(this);
			s._background = _background.Clone();
			s.Hot = _hot?.Clone();
			s.Pressed = _pressed?.Clone();
			s.HotPressed = _hotPressed?.Clone();
			s.Disabled = _disabled?.Clone();
			return s;
		}

		/// <summary>Releases the style: its handlers are dropped and an explicit brush is disposed.</summary>
		public void Dispose()
		{
			StyleChanged = null;
			Changed = null;
			_background.Brush?.Dispose();
			_background.Brush = null;
		}

		#endregion
	}
}
