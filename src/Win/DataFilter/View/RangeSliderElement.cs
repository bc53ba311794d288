/*
 * Draws a horizontal track with two thumbs and converts between each thumb's pixel Position and
 * its Value in [MinValue, MaxValue]. LowerValue and UpperValue clamp their input so lower never
 * exceeds upper, then convert it to a position. Mouse input goes the other way: UpdateThumbValue
 * clamps a position and converts it to a value. Both conversions honor RightToLeft by measuring
 * from the right end. Each thumb's ValueChanging and ValueChanged events are re-raised as the
 * slider's Lower/Upper events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View
{
	/// <summary>
	/// Represents the range track bar for selecting range.
	/// </summary>
	internal class RangeSliderElement : BasePanel
	{
		#region Fields

		ThumbElement _thumbLower;
		ThumbElement _thumbUpper;
		#endregion

		#region Ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="RangeSliderElement"/> class.
		/// </summary>
		public RangeSliderElement(ThumbElement lowerThumb, ThumbElement upperThumb)
		{
			_thumbLower = lowerThumb;
			// Thumbs are stored, hooked and added before the defaults below, because the
			// ThumbWidth and value setters write through to them.
			_thumbLower.ValueChanged += ThumbLower_ValueChanged;
			_thumbLower.ValueChanging += ThumbLower_ValueChanging;
			this.Children.Add(_thumbLower);

			_thumbUpper = upperThumb;
			_thumbUpper.ValueChanged += ThumbUpper_ValueChanged;
			_thumbUpper.ValueChanging += ThumbUpper_ValueChanging;
			this.Children.Add(_thumbUpper);

			HitTestable = true;
			LineWidth = 2;
			MaxValue = 100;
			// The range is set before LowerValue and UpperValue, because those setters clamp
			// against MinValue, MaxValue and the other thumb.
			MinValue = 0;
			ThumbHeight = 10;
			ThumbWidth = 3;
			LowerValue = MinValue;
			UpperValue = MaxValue;
			LineColor = Color.Gray;
		}
		#endregion

		void ThumbUpper_ValueChanging(object sender, EventArgs e)
		{
			OnUpperValueChanging();
		}

		void ThumbLower_ValueChanging(object sender, EventArgs e)
		{
			OnLowerValueChanging();
		}

		void ThumbUpper_ValueChanged(object sender, EventArgs e)
		{
			OnUpperValueChanged();
		}

		void ThumbLower_ValueChanged(object sender, EventArgs e)
		{
			OnLowerValueChanged();
		}
		
		#region Properties

		protected Win.DataFilter.Styles.DataFilterTheme Theme
		{
			get { return ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme; }
		}

		/// <summary>
		/// Size of the value range; the position/value conversions divide by it.
		/// </summary>
		private double RangeValue
		{
			get
			{
				return MaxValue - MinValue;
			}
		}

		/// <summary>
		/// Pixels available for thumb travel. For example, a 200-pixel slider with 6-pixel thumbs,
		/// 2+2 padding and no margins gives 200 - 12 - 4 = 184.
		/// </summary>
		private int RangeWidth
		{
			get
			{
				var style = RenderStyle;
				return this.Width - ThumbWidth * 2 - style.Padding.Width - style.Margins.Width;
			}
		}

		/// <summary>
		/// Gets or sets the width of the thumb elements.
		/// </summary>
		public int ThumbWidth
		{
			get { return _thumbLower.Width; }
			set
			{
				_thumbLower.Width = value;
				_thumbUpper.Width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the thumb elements.
		/// </summary>
		public int ThumbHeight
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the line width.
		/// </summary>
		public int LineWidth
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the maximum value for track bar.
		/// </summary>
		public double MaxValue
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the minimum value for track bar.
		/// </summary>
		public double MinValue
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the currently selected lower value.
		/// </summary>
		public double LowerValue
		{
			get
			{
				return _thumbLower.Value;
			}

			set
			{
				// Clamps the value to [MinValue, UpperValue]; with upper at 40, setting 55 stores
				// 40. The thumb's Value setter raises the change events, and then the position is
				// recomputed.
				if (value > UpperValue)
					_thumbLower.Value = UpperValue;
				else if (value < MinValue)
					_thumbLower.Value = MinValue;
				else
					_thumbLower.Value = value;
				UpdateThumbPosition(_thumbLower);
			}
		}

		/// <summary>
		/// Gets or sets the currently selected upper value.
		/// </summary>
		public double UpperValue
		{
			get
			{
				return _thumbUpper.Value;
			}

			set
			{
				// Clamps the value to [LowerValue, MaxValue]; with lower at 30 and max 100,
				// setting 10 stores 30 and setting 150 stores 100.
				if (value < LowerValue)
					_thumbUpper.Value = LowerValue;
				else if (value > MaxValue)
					_thumbUpper.Value = MaxValue;
				else
					_thumbUpper.Value = value;
				UpdateThumbPosition(_thumbUpper);
			}
		}

		/// <summary>
		/// Gets or sets the color for line.
		/// </summary>
		public Color LineColor
		{
			get;
			set;
		}
		#endregion

		#region Events

		/// <summary>
		/// ThumbElement.Value decides which event fires. Changing fires while a thumb is pressed,
		/// and Changed fires on mouse release, or at once when the value is set without a press.
		/// </summary>
		public event EventHandler UpperValueChanging;

		protected void OnUpperValueChanging()
		{
			if (UpperValueChanging != null)
				UpperValueChanging(this, EventArgs.Empty);
		}

		public event EventHandler UpperValueChanged;

		protected void OnUpperValueChanged()
		{
			if (UpperValueChanged != null)
				UpperValueChanged(this, EventArgs.Empty);
		}

		public event EventHandler LowerValueChanging;

		protected void OnLowerValueChanging()
		{
			if (LowerValueChanging != null)
				LowerValueChanging(this, EventArgs.Empty);
		}

		public event EventHandler LowerValueChanged;

		protected void OnLowerValueChanged()
		{
			if (LowerValueChanged != null)
				LowerValueChanged(this, EventArgs.Empty);
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// A press inside the track band moves the nearer thumb to the click. The band is the line
		/// rectangle grown 2 pixels up and down. The click x is converted into track coordinates,
		/// and ties go to the lower thumb; thumbs at 40 and 60 with a click at 50 pick the lower
		/// one.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			Rectangle r = GetLineBounds();
			r.Y -= 2; r.Height += 4; //make selection area higher

			if (r.Contains(e.Location))
			{
				var style = RenderStyle;

				var x = e.X - style.Padding.Left - style.Margins.Left - ThumbWidth;
				int xLower = Math.Abs(x - _thumbLower.Position);
				int xUpper = Math.Abs(x - _thumbUpper.Position);

				if (xLower <= xUpper)
					ActivateThumb(x, _thumbLower);
				else
					ActivateThumb(x, _thumbUpper);
			}
		}

		/// <summary>
		/// Runs only while dirty. With AutoSize the content width is kept and the height becomes
		/// ThumbHeight plus the style's insets; then both thumbs are placed and the dirty flag is
		/// cleared.
		/// </summary>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				if (AutoSize)
				{
					var style = RenderStyle;

					//calc the area required for element content
					Rectangle r = ContentBounds;
					r.Height = ThumbHeight;
					r = style.Inflate(r);
					this.SetSize(r.Size);
				}

				LayoutChildren(g);
				SetDirty(false);
			}
		}

		/// <summary>
		/// Computes the size of the content
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
			// Centers each thumb vertically; a height of 24 with 16-pixel thumbs gives y = 12 - 8
			// = 4. Each position is recomputed from the thumb's value, so a resize keeps the
			// values. The thumb is then placed at that position plus left padding, margin and half
			// a thumb width.
			var style = RenderStyle;

			var yThumb = this.Height / 2 - ThumbHeight / 2;

			_thumbLower.Height = ThumbHeight;
			_thumbLower.Layout(g);
			UpdateThumbPosition(_thumbLower);
			var thumbPosition = _thumbLower.Position + style.Padding.Left + style.Margins.Left + _thumbLower.Width / 2;
			Point loc = new Point(thumbPosition, yThumb);
			if (_thumbLower.Location != loc)
				_thumbLower.Location = loc;
			// Cleared here because setting the height and UpdateThumbPosition both mark the thumb
			// dirty.
			_thumbLower.SetDirty(false);

			_thumbUpper.Height = ThumbHeight;
			_thumbUpper.Layout(g);
			UpdateThumbPosition(_thumbUpper);
			thumbPosition = _thumbUpper.Position + style.Padding.Left + style.Margins.Left + _thumbUpper.Width / 2;
			loc = new Point(thumbPosition, yThumb);
			if (_thumbUpper.Location != loc)
				_thumbUpper.Location = loc;
			_thumbUpper.SetDirty(false);
		}

		public override void RenderContent(Graphics g, Rectangle r)
		{
			base.RenderContent(g, r);
			Rectangle lineBounds = GetLineBounds();

			using (SolidBrush brush = new SolidBrush(this.LineColor))
			{
				g.FillRectangle(brush, lineBounds);
			}
		}

		/// <summary>
		/// Takes the line color from the theme's button border and sets the thumbs to 16 by 6
		/// pixels, replacing the constructor's 10 by 3, before styling each thumb.
		/// </summary>
		public void ApplyStyle(DataFilterTheme theme)
		{
			LineColor = theme.Button.BorderColor;
			ThumbHeight = 16;
			ThumbWidth = 6;

			_thumbLower.ApplyStyle(theme);
			_thumbUpper.ApplyStyle(theme);
			SetDirty();
		}

		/// <summary>
		/// Activate thumb element and update position.
		/// </summary>
		private void ActivateThumb(int position, ThumbElement thumb)
		{
			// The thumb is marked pressed before its value is assigned, so it raises ValueChanging
			// now and leaves ValueChanged to mouse up. It then becomes the view's captured element
			// for the drag that follows.
			XView view = (XView)HostControl;

			thumb.IsHot = true;
			thumb.IsPressed = true;

			thumb.Position = position;
			this.UpdateThumbValue(thumb);

			thumb.SetDirty();
			view.CapturedElement = thumb;
		}

		/// <summary>
		/// Computes the selected value from the position of the thumb.
		/// </summary>
		public void UpdateThumbValue(ThumbElement thumb)
		{
			// Clamps the position to [0, RangeWidth] and stops the thumbs from crossing. In
			// left-to-right layout the lower thumb may not pass the upper one to the right; in
			// RightToLeft the checks are mirrored.
			bool rtl = this.RightToLeft;

			if (thumb.Position < 0)
				thumb.Position = 0;
			if (thumb.Position > RangeWidth)
				thumb.Position = RangeWidth;

			if (thumb == _thumbLower)
			{
				if (_thumbLower.Position >= _thumbUpper.Position && !rtl)
					_thumbLower.Position = _thumbUpper.Position;
				if (_thumbLower.Position <= _thumbUpper.Position && rtl)
					_thumbLower.Position = _thumbUpper.Position;
			}
			else
			{
				if (_thumbUpper.Position <= _thumbLower.Position && !rtl)
					_thumbUpper.Position = _thumbLower.Position;
				if (_thumbUpper.Position >= _thumbLower.Position && rtl)
					_thumbUpper.Position = _thumbLower.Position;
			}

			// Position is converted to value through coef, in pixels per unit. RangeWidth 184 over
			// 0..100 gives 1.84, so position 92 yields 50. In RightToLeft, position 46 yields (184
			// - 46) / 1.84 = 75.
			double coef = RangeWidth / RangeValue;

			if (rtl)
				thumb.Value = ((RangeWidth - thumb.Position) / coef) + MinValue;
			else
				thumb.Value = (thumb.Position / coef) + MinValue;
		}

		/// <summary>
		/// Computes the thumb position from the selected value.
		/// </summary>
		private void UpdateThumbPosition(ThumbElement thumb)
		{
			// Inverse of UpdateThumbValue, truncated to whole pixels, followed by a shift of half
			// a thumb width outward. The lower thumb moves left and the upper right in
			// left-to-right, mirrored in RightToLeft. For example, value 50 at coef 1.84 gives 92,
			// and a 6-pixel lower thumb ends at 89.
			bool rtl = this.RightToLeft;
			double coef = RangeWidth / RangeValue;
			int direction = 0;
			if (rtl)
			{
				thumb.Position = RangeWidth - (int)((thumb.Value - MinValue) * coef);
				direction = thumb == _thumbUpper ? -1 : 1;
			}
			else
			{
				thumb.Position = (int)((thumb.Value - MinValue) * coef);
				direction = thumb == _thumbLower ? -1 : 1;
			}

			thumb.Position += (thumb.Width / 2) * direction;
			thumb.SetDirty();
		}

		/// <summary>
		/// Gets the rectangle of the line between thumb elements.
		/// </summary>
		private Rectangle GetLineBounds()
		{
			// Track rectangle in host-view coordinates: it starts after left padding and margin,
			// spans the inner width, and is LineWidth tall around the vertical middle. A height of
			// 24 with line width 2 gives a y offset of 11.
			XView view = (XView)this.HostControl;
			var bounds = view.GetBounds(this);
			var style = RenderStyle;

			var x = bounds.X + style.Padding.Left + style.Margins.Left;
			var y = bounds.Y + (this.Height / 2) - (LineWidth / 2);
			var width = this.Width - style.Padding.Width - style.Margins.Width;
			var height = LineWidth;

			return new Rectangle(x, y, width, height);
		}
		#endregion
	}
}
