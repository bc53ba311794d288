using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// A node of the element tree an <see cref="XView"/> lays out, draws and sends input to.
	/// Its location is relative to its parent; its bounds hold margins, border, padding and
	/// content, in that order from the outside.
	/// </summary>
	public class Element
	{
		#region Nested types

		/// <summary>
		/// Layout flags of an element.
		/// </summary>
		[Flags]
		public enum ElementFlags
		{
			/// <summary>No flag.</summary>
			None = 0,
			/// <summary>The width follows the content.</summary>
			AutoWidth = 1,
			/// <summary>The height follows the content.</summary>
			AutoHeight = 2,
			/// <summary>The element sits in a row that sizes its height.</summary>
			HostedByRow = 4
		}

		#endregion

		#region Fields

		private static Graphics s_measureGraphics;

		private Element _parent;
		private ElementList _children;
		private Style _style;
		private ElementFlags _flags = ElementFlags.AutoWidth | ElementFlags.AutoHeight;
		private bool _dirty = true, _visible = true, _enabled = true, _hot, _pressed;
		private bool? _rightToLeft;
		private Point _location;
		private Size _size;

		/// <summary>The view this element is the root of.</summary>
		internal XView RootOf;

		#endregion

		#region Tree

		/// <summary>Gets the parent element, or null.</summary>
		public Element Parent { get { return _parent; } internal set { _parent = value; } }

		/// <summary>Gets the child elements, in layout and drawing order.</summary>
		public ElementList Children => _children ?? (_children = new ElementList(this));

		/// <summary>Gets whether the element has children.</summary>
		public bool HasChildren => _children != null && _children.Count > 0;

		/// <summary>Gets the view that hosts the tree this element belongs to, or null.</summary>
		internal XView View
		{
			get
			{
				Element e = this;
				while (e._parent != null)
					e = e._parent;
				return e.RootOf;
			}
		}

		/// <summary>Gets the control (an <see cref="XView"/>) that hosts the tree, or null.</summary>
		public Control HostControl => View;

		/// <summary>Returns the nearest ancestor that is a <paramref name="type"/>, or null.</summary>
		public Element GetParentOfType(Type type)
		{
			for (Element e = _parent; e != null; e = e._parent)
				if (type.IsInstanceOfType(e))
					return e;
			return null;
		}

		/// <summary>Tells the element and its descendants that the tree joined or left a view.</summary>
		internal virtual void Attach(XView view, bool attach)
		{
			if (_children != null)
				foreach (Element e in _children)
					e.Attach(view, attach);
		}

		internal void ForEach(Action<Element> action)
		{
			action(this);
			if (_children != null)
				foreach (Element e in _children)
					e.ForEach(action);
		}

		#endregion

		#region Style and state

		/// <summary>Gets or sets the element's own style; null draws nothing of its own.</summary>
		public Style Style
		{
			get { return _style; }
			set
			{
				if (_style == value)
					return;
				if (_style != null)
					_style.Changed -= Style_Changed;
				_style = value;
				if (value != null)
					value.Changed += Style_Changed;
				OnStyleChanged(true);
			}
		}

		private void Style_Changed(object sender, EventArgs e) => OnStyleChanged(true);

		/// <summary>
		/// Marks the element for layout and tells it, and with <paramref name="descendants"/> its
		/// descendants, that the style they are drawn with may have changed.
		/// </summary>
		private void OnStyleChanged(bool descendants)
		{
			SetDirty(true);
			if (descendants)
				ForEach(e => e.OnRenderStyleChanged());
			else
				OnRenderStyleChanged();
		}

		/// <summary>Called when the style the element is drawn with may have changed.</summary>
		internal virtual void OnRenderStyleChanged() { }

		/// <summary>
		/// Gets the style the element is laid out and drawn with: its style with the state style
		/// (Disabled, HotPressed, Pressed or Hot) over it; never null.
		/// </summary>
		public Style RenderStyle
		{
			get
			{
				var r = new DynamicStyle { Inherit = this };
				Style s = _style;
				if (s != null)
				{
					r.Name = s.Name;
					r.CopyValues(s);
					Style state = !IsEnabled ? s.Disabled
						: _hot && _pressed ? s.HotPressed ?? s.Pressed
						: _pressed ? s.Pressed
						: _hot ? s.Hot : null;
					if (state != null)
						r.CopyValues(state);
					if (s.Owner != null)
						s.Owner.UpdateStyle(r, this);
				}
				return r;
			}
		}

		/// <summary>
		/// Lets the owner of a style created with <see cref="Style(Element)"/> change the style
		/// <paramref name="targetElement"/> is drawn with. Returns true when it did.
		/// </summary>
		protected virtual bool UpdateStyle(DynamicStyle ds, Element targetElement) => false;

		internal static Font GetInheritedFont(Element e) => e._parent != null ? e._parent.RenderStyle.Font : e.View?.Font ?? Control.DefaultFont;

		internal static Color GetInheritedForeColor(Element e) => e._parent != null ? e._parent.RenderStyle.ForeColor : e.View?.ForeColor ?? SystemColors.ControlText;

		/// <summary>Returns the font an element draws with.</summary>
		public static Font GetFont(Element e) => e.RenderStyle.Font;

		/// <summary>Returns the text colour an element draws with.</summary>
		public static Color GetForeColor(Element e) => e.RenderStyle.ForeColor;

		/// <summary>Returns the colour behind an element: its own background or, where that is transparent, its parents'.</summary>
		public static Color GetBackColor(Element e)
		{
			for (; e != null; e = e._parent)
			{
				Color c = e.RenderStyle.BackColor;
				if (c.A > 0)
					return c;
				if (e._parent == null && e.View != null)
					return e.View.BackColor;
			}
			return SystemColors.Window;
		}

		/// <summary>Gets or sets whether the element is shown; hidden elements take no space.</summary>
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible == value)
					return;
				_visible = value;
				SetDirty(true);
				View?.SyncControls();
			}
		}

		/// <summary>Gets whether the element and all its parents are shown.</summary>
		public bool IsVisible => _visible && (_parent == null || _parent.IsVisible);

		/// <summary>Gets or sets whether the element takes input; a disabled element draws with the Disabled style.</summary>
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					OnStyleChanged(true);
				}
			}
		}

		/// <summary>Gets whether the element and all its parents are enabled.</summary>
		public bool IsEnabled => _enabled && (_parent == null || _parent.IsEnabled);

		/// <summary>Gets or sets whether the element receives mouse input, hover and tooltips.</summary>
		public bool HitTestable { get; set; }

		/// <summary>Gets or sets whether the element can take the keyboard focus.</summary>
		public bool Focusable { get; set; }

		/// <summary>Gets or sets whether the mouse is over the element.</summary>
		public bool IsHot
		{
			get { return _hot; }
			set { if (_hot != value) { _hot = value; OnStyleChanged(false); } }
		}

		/// <summary>Gets or sets whether the element is pressed.</summary>
		public bool IsPressed
		{
			get { return _pressed; }
			set { if (_pressed != value) { _pressed = value; OnStyleChanged(false); } }
		}

		/// <summary>Gets or sets whether the element lays out right to left; unset, it follows its parent.</summary>
		public bool RightToLeft
		{
			get { return _rightToLeft ?? (_parent != null && _parent.RightToLeft); }
			set { if (RightToLeft != value || _rightToLeft == null) { _rightToLeft = value; SetDirty(true); } }
		}

		#endregion

		#region Geometry

		/// <summary>Gets or sets the position relative to the parent's top-left corner.</summary>
		public Point Location
		{
			get { return _location; }
			set
			{
				if (_location != value)
				{
					_location = value;
					View?.ElementInvalidated();
				}
			}
		}

		/// <summary>Gets or sets a fixed size; the element no longer sizes itself to its content.</summary>
		public Size Size
		{
			get { return _size; }
			set
			{
				_flags &= ~(ElementFlags.AutoWidth | ElementFlags.AutoHeight);
				SetSize(value);
			}
		}

		/// <summary>Gets or sets a fixed width; the width no longer follows the content.</summary>
		public int Width
		{
			get { return _size.Width; }
			set { _flags &= ~ElementFlags.AutoWidth; SetSize(value, _size.Height); }
		}

		/// <summary>Gets or sets a fixed height; the height no longer follows the content.</summary>
		public int Height
		{
			get { return _size.Height; }
			set { _flags &= ~ElementFlags.AutoHeight; SetSize(_size.Width, value); }
		}

		/// <summary>Gets the left edge, relative to the parent.</summary>
		public int Left => _location.X;

		/// <summary>Gets the top edge, relative to the parent.</summary>
		public int Top => _location.Y;

		/// <summary>Gets the bounds, relative to the parent.</summary>
		public Rectangle Bounds => new Rectangle(_location, _size);

		/// <summary>Gets the area inside margins, border and padding, in the element's own coordinates.</summary>
		public Rectangle ContentBounds => RenderStyle.Insets.Deflate(new Rectangle(Point.Empty, _size));

		/// <summary>Sets the size as laid out, keeping the auto-size flags.</summary>
		public void SetSize(Size size)
		{
			if (_size != size)
			{
				_size = size;
				SetDirty(true);
			}
		}

		/// <summary>Sets the size as laid out, keeping the auto-size flags.</summary>
		public void SetSize(int width, int height) => SetSize(new Size(width, height));

		/// <summary>
		/// Places the element and gives it a size; when the size changes, the element lays out
		/// its content again for that size, keeping its auto-size flags.
		/// </summary>
		public void SetBounds(Graphics g, Rectangle bounds)
		{
			Location = bounds.Location;
			if (_size == bounds.Size)
				return;
			ElementFlags auto = _flags & (ElementFlags.AutoWidth | ElementFlags.AutoHeight);
			_flags &= ~auto;
			SetSize(bounds.Size);
			Layout(g);
			_flags |= auto;
		}

		/// <summary>Gets whether the element sizes itself to its content in both directions.</summary>
		public bool AutoSize => AutoWidth && AutoHeight;

		/// <summary>Gets whether the width follows the content.</summary>
		public bool AutoWidth => (_flags & ElementFlags.AutoWidth) != 0;

		/// <summary>Gets whether the height follows the content.</summary>
		public bool AutoHeight => (_flags & ElementFlags.AutoHeight) != 0;

		/// <summary>Sets or clears flags and marks the element for layout.</summary>
		public void SetFlags(ElementFlags flags, bool value) => SetFlags(flags, value, true);

		/// <summary>Sets or clears flags; marks the element for layout only when <paramref name="setDirty"/> is true.</summary>
		public void SetFlags(ElementFlags flags, bool value, bool setDirty)
		{
			_flags = value ? _flags | flags : _flags & ~flags;
			if (setDirty)
				SetDirty(true);
		}

		#endregion

		#region Layout

		/// <summary>Gets whether the element needs layout.</summary>
		public bool IsDirty => _dirty;

		/// <summary>Marks the element and its ancestors for layout and repaints the view.</summary>
		public void SetDirty() => SetDirty(true);

		/// <summary>
		/// With true, marks the element and its ancestors for layout and repaints the view; with
		/// false, clears the element's own mark after it was laid out.
		/// </summary>
		public void SetDirty(bool dirty)
		{
			_dirty = dirty;
			if (!dirty)
				return;
			Element e = this;
			for (; e._parent != null; e = e._parent)
				e._parent._dirty = true;
			e.RootOf?.ElementDirtied(this);
		}

		/// <summary>
		/// Measures and arranges the element when it is marked for layout: an auto-sized element
		/// takes the size of its content plus its style's padding, border and margins.
		/// </summary>
		public virtual void Layout(Graphics g)
		{
			if (!_dirty)
				return;
			if (AutoWidth || AutoHeight)
			{
				Size s = RenderStyle.Inflate(MeasureContent(g));
				SetSize(AutoWidth ? s.Width : _size.Width, AutoHeight ? s.Height : _size.Height);
			}
			SetDirty(false);
		}

		/// <summary>Lays the element out at once, outside of painting.</summary>
		public void Layout()
		{
			XView view = View;
			if (view != null)
				view.LayoutNow(this);
			else
				Layout(MeasureGraphics);
		}

		internal static Graphics MeasureGraphics => s_measureGraphics ?? (s_measureGraphics = Graphics.FromImage(new Bitmap(1, 1)));

		/// <summary>Returns the size of the element's own content: its back image by default.</summary>
		internal virtual Size MeasureContent(Graphics g)
		{
			Image img = RenderStyle.BackImage;
			return img != null ? img.Size : Size.Empty;
		}

		#endregion

		#region Painting

		/// <summary>Repaints the element's area in the view.</summary>
		public void Invalidate()
		{
			XView view = View;
			if (view != null)
				view.ElementInvalidated(view.GetBounds(this));
		}

		/// <summary>
		/// Draws the element's content into <paramref name="r"/> (view coordinates), after its
		/// background, border and back image and before its children.
		/// </summary>
		public virtual void RenderContent(Graphics g, Rectangle r) { }

		/// <summary>Whether children are clipped to the element's bounds.</summary>
		internal virtual bool ClipChildren => false;

		/// <summary>Draws the element and its children; <paramref name="origin"/> is the parent's position in the view.</summary>
		internal void Paint(Graphics g, Point origin, Rectangle clip)
		{
			if (!_visible)
				return;
			var bounds = new Rectangle(origin.X + _location.X, origin.Y + _location.Y, _size.Width, _size.Height);
			if (!ClipChildren && !bounds.IntersectsWith(clip) && !HasChildren)
				return;
			Style s = RenderStyle;
			Rectangle outer = s.Margins.Deflate(bounds);
			if (outer.Width > 0 && outer.Height > 0)
				PaintFrame(g, s, outer);
			Rectangle content = s.Padding.Deflate(s.Border.Deflate(outer));
			if (s.BackImage != null)
				DrawImage(g, s.BackImage, content, s.BackImageAlignment == ImageAlignment.Stretch || s.BackImageScaling == ImageScaling.Stretch);
			RenderContent(g, content);
			if (!HasChildren)
				return;
			GraphicsState state = null;
			if (ClipChildren)
			{
				state = g.Save();
				g.IntersectClip(bounds);
			}
			foreach (Element child in _children)
				child.Paint(g, bounds.Location, clip);
			if (state != null)
				g.Restore(state);
		}

		private static void PaintFrame(Graphics g, Style s, Rectangle r)
		{
			Corners c = s.Corners;
			using (GraphicsPath path = c.IsEmpty ? null : RoundRect(r, c))
			{
				using (Brush b = s.BackBrush == null ? s.BackBrushProvider.CreateBrush(r) : null)
				{
					Brush fill = s.BackBrush ?? b;
					if (fill != null)
					{
						if (path != null)
							g.FillPath(fill, path);
						else
							g.FillRectangle(fill, r);
					}
				}
				Thickness t = s.Border;
				Color bc = s.BorderColor;
				if (t == Thickness.Empty || bc.A == 0)
					return;
				if (path != null)
				{
					using (var pen = new Pen(bc, t.Left) { Alignment = PenAlignment.Inset })
						g.DrawPath(pen, path);
					return;
				}
				using (var b = new SolidBrush(bc))
				{
					g.FillRectangle(b, r.X, r.Y, t.Left, r.Height);
					g.FillRectangle(b, r.Right - t.Right, r.Y, t.Right, r.Height);
					g.FillRectangle(b, r.X, r.Y, r.Width, t.Top);
					g.FillRectangle(b, r.X, r.Bottom - t.Bottom, r.Width, t.Bottom);
				}
			}
		}

		private static GraphicsPath RoundRect(Rectangle r, Corners c)
		{
			var p = new GraphicsPath();
			Action<int, int, int, float> arc = (x, y, d, start) =>
			{
				if (d > 0)
					p.AddArc(x, y, d, d, start, 90);
				else
					p.AddLine(x, y, x, y);
			};
			int lt = Math.Min(c.LeftTop * 2, Math.Min(r.Width, r.Height)), rt = Math.Min(c.RightTop * 2, Math.Min(r.Width, r.Height));
			int rb = Math.Min(c.RightBottom * 2, Math.Min(r.Width, r.Height)), lb = Math.Min(c.LeftBottom * 2, Math.Min(r.Width, r.Height));
			arc(r.X, r.Y, lt, 180);
			arc(r.Right - rt - (rt > 0 ? 1 : 0), r.Y, rt, 270);
			arc(r.Right - rb - (rb > 0 ? 1 : 0), r.Bottom - rb - (rb > 0 ? 1 : 0), rb, 0);
			arc(r.X, r.Bottom - lb - (lb > 0 ? 1 : 0), lb, 90);
			p.CloseFigure();
			return p;
		}

		/// <summary>Draws an image centred in <paramref name="r"/>, or scaled into it.</summary>
		internal static void DrawImage(Graphics g, Image img, Rectangle r, bool stretch)
		{
			Size s = img.Size;
			if (stretch && s.Width > 0 && s.Height > 0)
			{
				float k = Math.Min((float)r.Width / s.Width, (float)r.Height / s.Height);
				s = new Size((int)(s.Width * k), (int)(s.Height * k));
			}
			g.DrawImage(img, new Rectangle(r.X + (r.Width - s.Width) / 2, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height));
		}

		#endregion

		#region Hit testing and coordinates

		/// <summary>
		/// Returns the deepest visible, enabled, hit-testable element at <paramref name="p"/>
		/// (in this element's coordinates): a child, this element, or null.
		/// </summary>
		public Element HitTest(Point p)
		{
			if (!_visible || !_enabled)
				return null;
			if (_children != null)
				for (int i = _children.Count - 1; i >= 0; i--)
				{
					Element c = _children[i];
					if (c._visible && c.Bounds.Contains(p))
					{
						Element hit = c.HitTest(new Point(p.X - c._location.X, p.Y - c._location.Y));
						if (hit != null)
							return hit;
					}
				}
			return HitTestable ? this : null;
		}

		/// <summary>Converts a screen point to this element's coordinates.</summary>
		public Point PointToClient(Point screenPoint)
		{
			XView view = View;
			if (view == null)
				return screenPoint;
			Point p = view.PointToClient(screenPoint);
			Point o = view.GetBounds(this).Location;
			return new Point(p.X - o.X, p.Y - o.Y);
		}

		#endregion

		#region Input

		/// <summary>Called on a mouse press over the element; the left button presses it and captures the mouse.</summary>
		public virtual void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			IsPressed = true;
			XView view = View;
			if (view != null)
				view.CapturedElement = this;
		}

		/// <summary>Called when the mouse button is released; the element is no longer pressed and releases the mouse.</summary>
		public virtual void OnMouseUp(MouseEventArgs e)
		{
			IsPressed = false;
			XView view = View;
			if (view != null && view.CapturedElement == this)
				view.CapturedElement = null;
		}

		/// <summary>Called when the mouse moves over the element, or anywhere while it holds the mouse.</summary>
		public virtual void OnMouseMove(MouseEventArgs e) { }

		/// <summary>Called on a mouse wheel turn; returns true when handled, otherwise the parent gets it.</summary>
		public virtual bool OnMouseWheel(MouseEventArgs e) => false;

		/// <summary>Called when the mouse comes over the element; it becomes hot.</summary>
		public virtual void OnMouseEnterHover(EventArgs e) => IsHot = true;

		/// <summary>Called when the mouse leaves the element; it is no longer hot.</summary>
		public virtual void OnMouseLeaveHover(EventArgs e) => IsHot = false;

		/// <summary>Called on a double click on the element.</summary>
		public virtual void OnDoubleClick(EventArgs e) { }

		/// <summary>Called when the element gets the keyboard focus.</summary>
		public virtual void OnGotFocus(EventArgs e) => View?.SetFocused(this, false);

		/// <summary>Called when the element loses the keyboard focus.</summary>
		public virtual void OnLostFocus(EventArgs e)
		{
			XView view = View;
			if (view != null && view.FocusedElement == this)
				view.SetFocused(null, false);
		}

		/// <summary>Called on a key press while the element has the focus; Tab moves the focus to the next element.</summary>
		public virtual void OnKeyDown(KeyEventArgs e) => View?.ProcessElementKey(this, e);

		#endregion
	}
}
