using System;
using System.Drawing;
using System.Windows.Forms;
using C1.DataFilter;
using C1.Framework;
using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View
{
	/// <summary>
	/// Thumb element is used to represent selected value for RangeSlider element.
	/// </summary>
	internal class ThumbElement : Element, IToolTipElement
	{
		#region Fields

		private RangeSliderElement _owner;
		private double _value;
		/// <summary>
		/// Set on a value change while the thumb is pressed. OnMouseUp raises ValueChanged only
		/// when this flag is set, then clears it.
		/// </summary>
		private bool _isValueChanged;

		/// <summary>
		/// Selects the drag offset used in OnMouseMove.
		/// </summary>
		private bool _isUpper;
		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="ThumbElement"/> class.
		/// </summary>
		public ThumbElement(bool upper = false)
		{
			_isUpper = upper;
			HitTestable = true;
			Style = new C1.Framework.Style { BackColor = Color.Black  };
		}
		#endregion

		#region Override methods

		public override void OnMouseMove(MouseEventArgs e)
		{
			var style = Owner.RenderStyle;
			var rtl = this.RightToLeft;
			if (this.IsPressed && e.Button == MouseButtons.Left)
			{
				// The mouse x is shifted back by 1.5 or 2.5 thumb widths, depending on the thumb
				// and the direction. With width 6, the lower thumb in left-to-right layout loses 9
				// and the upper loses 15. The owner then clamps the result.
				Position = e.X - style.Padding.Left - style.Margins.Left;
				int offset = 0;
				if (!rtl)
				{

					// The cast truncates: width 5 gives 12 and 7.
					offset = _isUpper ? (int)(2.5 * Width) : (int)(1.5 * Width);
				}
				else
				{
					offset = _isUpper ? (int)(1.5 * Width) : (int)(2.5 * Width);
				}
				Position -= offset;
				Owner.UpdateThumbValue(this);
				this.SetDirty();
			}
		}

		/// <summary>
		/// Empty on purpose, so the base hover-leave handling is skipped.
		/// </summary>
		public override void OnMouseLeaveHover(EventArgs e)
		{
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_isValueChanged)
				OnValueChanged();
			_isValueChanged = false;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the logical parent element.
		/// </summary>
		private RangeSliderElement Owner
		{
			get
			{
				// Looked up once and cached; a null result is looked up again on the next access.
				if (_owner == null)
					_owner = GetParentOfType(typeof(RangeSliderElement)) as RangeSliderElement;
				return _owner;
			}
		}

		/// <summary>
		/// Gets or sets the position of the element.
		/// </summary>
		public int Position
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the selected value for current thumb element.
		/// </summary>
		public double Value
		{
			get
			{
				return _value;
			}

			set
			{
				// Exact comparison, so only real changes raise events. While the thumb is pressed
				// it raises ValueChanging and leaves ValueChanged to mouse up, otherwise it raises
				// ValueChanged immediately.
				if (value != _value)
				{
					_value = value;
					_isValueChanged = IsPressed;

					if (IsPressed)
						OnValueChanging();
					else
						OnValueChanged();
				}
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs while user is changing value.
		/// </summary>
		public event EventHandler ValueChanging;

		/// <summary>
		/// Event handler for ValueChanging event.
		/// </summary>
		protected void OnValueChanging()
		{
			if (ValueChanging != null)
				ValueChanging(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when value changes.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Event handler for ValueChanged event.
		/// </summary>
		protected void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		#endregion

		#region Methods

		public void ApplyStyle(DataFilterTheme theme)
		{
			// The hot and pressed styles start from the base button style before the state
			// overrides are applied, so any unset state value keeps the normal button look.
			theme.Button.ApplyToStyle(this.Style);

			if (Style.Hot == null)
				Style.Hot = new C1.Framework.Style();
			theme.Button.ApplyToStyle(Style.Hot);
			theme.Button.Hot.ApplyToStyle(Style.Hot);

			if (Style.Pressed == null)
				Style.Pressed = new C1.Framework.Style();
			theme.Button.ApplyToStyle(Style.Pressed);
			theme.Button.Pressed.ApplyToStyle(Style.Pressed);

			SetDirty();
		}
		#endregion
		
		/// <summary>
		/// Value handed to BeforeTooltipShow; this default hands over null.
		/// </summary>
		public virtual object GetThumbValue()
		{
			return null;
		}

		public string ToolTipText
		{
			get
			{
				// Without a DataFilterView there is no tooltip. With one, an AccordionElement
				// ancestor is required, and the text is whatever the handler leaves in e.ToolTip.
				var view = (DataFilterView)this.GetParentOfType(typeof(DataFilterView));
				if (view != null)
				{
					var accordionElement = ((AccordionElement)this.GetParentOfType(typeof(AccordionElement)));

					var e = new BeforeTooltipShowEventArgs(accordionElement.Filter, GetThumbValue());
					view.RaiseBeforeTooltipShow(e);

					if (e.Cancel)
						return string.Empty;

					return e.ToolTip;
				}

				return string.Empty;
			}
		}
	}
}
