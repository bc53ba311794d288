using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// A scroll bar made of elements: line buttons at both ends, page areas before and after the
	/// thumb, and the thumb, which can be dragged. Parts without a style draw like system scroll
	/// bar parts.
	/// </summary>
	public class ScrollBarElement : BasePanel
	{
		#region Parts

		/// <summary>A line button or page area: each click, repeated while held, moves the value by a step.</summary>
		private class StepButton : RepeatButtonElement
		{
			private readonly int _step;
			private readonly ScrollButton _arrow;

			public StepButton(int step, ScrollButton arrow)
			{
				_step = step;
				_arrow = arrow;
			}

			private ScrollBarElement Bar => (ScrollBarElement)Parent;

			protected override void OnClick()
			{
				int step = Math.Abs(_step) == 1 ? Bar.SmallChange : Bar.LargeChange;
				Bar.Value += Math.Sign(_step) * step;
				base.OnClick();
			}

			public override void RenderContent(Graphics g, Rectangle r)
			{
				if (Style == null && Math.Abs(_step) == 1 && r.Width > 0 && r.Height > 0)
					ControlPaint.DrawScrollButton(g, r, _arrow, IsPressed ? ButtonState.Pushed : ButtonState.Normal);
			}
		}

		/// <summary>The thumb, which drags the value.</summary>
		private class ThumbElement : Element
		{
			private int _startPos, _startValue;

			public ThumbElement() { HitTestable = true; }

			private ScrollBarElement Bar => (ScrollBarElement)Parent;

			public override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				_startPos = Bar.Vertical ? e.Y : e.X;
				_startValue = Bar.Value;
			}

			public override void OnMouseMove(MouseEventArgs e)
			{
				if (!IsPressed)
					return;
				ScrollBarElement bar = Bar;
				int track = bar.TrackLength - (bar.Vertical ? Height : Width);
				if (track > 0)
					bar.Value = _startValue + ((bar.Vertical ? e.Y : e.X) - _startPos) * (bar.Maximum - bar.LargeChange) / track;
			}

			public override void RenderContent(Graphics g, Rectangle r)
			{
				if (Style == null && r.Width > 0 && r.Height > 0)
					ControlPaint.DrawButton(g, r, ButtonState.Normal);
			}
		}

		#endregion

		private int _value, _maximum, _largeChange = 1;

		/// <summary>Creates a vertical or a horizontal scroll bar.</summary>
		public ScrollBarElement(bool vertical)
		{
			Vertical = vertical;
			LineUpButton = new StepButton(-1, vertical ? ScrollButton.Up : ScrollButton.Left);
			PageUpButton = new StepButton(-2, 0);
			Thumb = new ThumbElement();
			PageDownButton = new StepButton(2, 0);
			LineDownButton = new StepButton(1, vertical ? ScrollButton.Down : ScrollButton.Right);
			Children.Add(PageUpButton);
			Children.Add(PageDownButton);
			Children.Add(LineUpButton);
			Children.Add(LineDownButton);
			Children.Add(Thumb);
			// The bar places and sizes its parts; a part laid out again (hot, or restyled) keeps that size.
			foreach (Element e in Children)
				e.Size = Size.Empty;
		}

		/// <summary>Gets whether the bar is vertical.</summary>
		public bool Vertical { get; }

		/// <summary>Gets the button that scrolls one line back (up or left).</summary>
		public Element LineUpButton { get; }

		/// <summary>Gets the button that scrolls one line forward (down or right).</summary>
		public Element LineDownButton { get; }

		/// <summary>Gets the area before the thumb, which scrolls a page back.</summary>
		public Element PageUpButton { get; }

		/// <summary>Gets the area after the thumb, which scrolls a page forward.</summary>
		public Element PageDownButton { get; }

		/// <summary>Gets the thumb.</summary>
		public Element Thumb { get; }

		/// <summary>Gets the scale of the screen resolution against 96 DPI.</summary>
		public float ZoomFactor => HDPIService.ZoomFactor;

		/// <summary>Gets or sets the size of the whole scrolled content.</summary>
		public int Maximum { get { return _maximum; } set { if (_maximum != value) { _maximum = value; Value = _value; SetDirty(true); } } }

		/// <summary>Gets or sets the size of the visible part of the content.</summary>
		public int LargeChange { get { return _largeChange; } set { value = Math.Max(1, value); if (_largeChange != value) { _largeChange = value; Value = _value; SetDirty(true); } } }

		/// <summary>Gets or sets the step of a line button.</summary>
		public int SmallChange { get; set; } = 16;

		/// <summary>Gets or sets the position, from 0 to Maximum - LargeChange.</summary>
		public int Value
		{
			get { return _value; }
			set
			{
				value = Math.Max(0, Math.Min(value, _maximum - _largeChange));
				if (_value == value)
					return;
				_value = value;
				SetDirty(true);
				ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>Occurs when Value changes.</summary>
		public event EventHandler ValueChanged;

		private int TrackLength
		{
			get
			{
				Rectangle r = ContentBounds;
				return Vertical ? r.Height - 2 * r.Width : r.Width - 2 * r.Height;
			}
		}

		public override void RenderContent(Graphics g, Rectangle r)
		{
			if (Style == null)
				using (var b = new SolidBrush(SystemColors.ScrollBar))
					g.FillRectangle(b, r);
		}

		protected override void LayoutChildren(Graphics g)
		{
			Rectangle r = ContentBounds;
			int button = Vertical ? r.Width : r.Height, track = TrackLength;
			int thumb = _maximum <= 0 ? track : Math.Min(track, Math.Max(button / 2 + 4, track * _largeChange / _maximum));
			int range = _maximum - _largeChange, at = range > 0 ? (track - thumb) * _value / range : 0;
			Func<int, int, Rectangle> part = (start, length) => Vertical
				? new Rectangle(r.X, r.Y + start, r.Width, length)
				: RightToLeft ? new Rectangle(r.Right - start - length, r.Y, length, r.Height) : new Rectangle(r.X + start, r.Y, length, r.Height);
			LineUpButton.SetBounds(g, part(0, button));
			PageUpButton.SetBounds(g, part(button, at));
			Thumb.SetBounds(g, part(button + at, thumb));
			PageDownButton.SetBounds(g, part(button + at + thumb, track - at - thumb));
			LineDownButton.SetBounds(g, part(button + track, button));
			foreach (Element e in Children)
				if (e.IsDirty)
					e.Layout(g);
		}
	}
}
