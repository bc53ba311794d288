/*
 * Styles a tag in the multi-select tag editor and keeps its Hot, Pressed and Disabled sub-styles
 * in step with its geometry. Setting Corners, Padding or Margins writes the base style and copies
 * the value to all three state styles. The Hot, Pressed and Disabled properties return a new
 * BaseTagStyle wrapper around the matching sub-style on every get. Changes made through these
 * wrappers therefore land in the shared Style. Theming and merging handle the state styles first
 * and then reassign the geometry so the copy runs again. Defaults, serialization checks and resets
 * compare against the Tag style of the provider's default theme.
 */
using System;
using System.ComponentModel;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using Alignment = C1.Framework.Alignment;
using C1.Win.Input.Localization;
using C1.Win.Input.Theme.MultiSelect;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// Describes properties appearance of tag.
	/// </summary>
	public class TagStyle : BaseTagStyle
	{
		/// <summary>
		/// Only this constructor creates the state sub-styles and runs init. The other two
		/// constructors take a style whose sub-styles already exist.
		/// </summary>
		internal TagStyle(string name) : base(name)
		{
			Style.Hot = new C1.Framework.Style(Name + @"\" + "Hot");
			Style.Pressed = new C1.Framework.Style(Name + @"\" + "Pressed");
			Style.Disabled = new C1.Framework.Style(Name + @"\" + "Disabled");
			init();
		}

		internal TagStyle(C1.Framework.Style style) : base(style)
		{
		}

		/// <summary>
		/// Renames the existing sub-styles after this style's Name, so Hot, Pressed and Disabled
		/// must be non-null on the style passed in.
		/// </summary>
		internal TagStyle(C1.Framework.Style style, string name) : base(style, name)
		{
			Style.Hot.Name = Name + @"\" + "Hot";
			Style.Pressed.Name = Name + @"\" + "Pressed";
			Style.Disabled.Name = Name + @"\" + "Disabled";
		}

		/// <summary>
		/// Alignment is set before the Update calls so that each state style copies Center.
		/// </summary>
		private void init()
		{
			if (Style != null)
				Style.VerticalAlignment = Alignment.Center;

			UpdateHotStyle();
			UpdatePressedStyle();
			UpdateDisabledStyle();
		}

		#region Public members

		/// <summary>
		/// Gets or sets the radii of the element corners.
		/// </summary>
		[C1Description("Style.Corners", "Gets or sets the radii of the element corners.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual int Corners
		{
			// Reports only the left-top radius, and the setter builds corners from a single int. A
			// style with unequal radii therefore reads as its left-top value.
			get
			{
				return Style.Corners.LeftTop;
			}
			set
			{
				C1.Framework.Corners corners = new C1.Framework.Corners(value);
				// Nothing is written or copied when the corners are unchanged.
				if (Style.Corners != corners)
				{
					Style.Corners = corners;

					Style.Hot.Corners = Style.Corners;
					Style.Pressed.Corners = Style.Corners;
					Style.Disabled.Corners = Style.Corners;
				}
			}
		}

		/// <summary>
		/// Needs a ThemeProvider, because DefaultTagStyle is null without one.
		/// </summary>
		internal bool ShouldSerializeCorners()
		{
			return !Corners.Equals(DefaultTagStyle.Corners);
		}

		internal void ResetCorners()
		{
			Corners = DefaultTagStyle.Corners;
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Padding
		{
			get
			{
				return Style.Padding;
			}
			set
			{
				if (Style.Padding != value)
				{
					Style.Padding = value;

					Style.Hot.Padding = Style.Padding;
					Style.Pressed.Padding = Style.Padding;
					Style.Disabled.Padding = Style.Padding;
				}
			}
		}

		internal bool ShouldSerializePadding()
		{
			return !Padding.Equals(DefaultTagStyle.Padding);
		}

		internal void ResetPadding()
		{
			Padding = DefaultTagStyle.Padding;
		}

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Margins
		{
			get
			{
				return Style.Margins;
			}
			set
			{
				if (Style.Margins != value)
				{
					Style.Margins = value;

					Style.Hot.Margins = Style.Margins;
					Style.Pressed.Margins = Style.Margins;
					Style.Disabled.Margins = Style.Margins;
				}
			}
		}

		internal bool ShouldSerializeMargins()
		{
			return !Margins.Equals(DefaultTagStyle.Margins);
		}

		internal void ResetMargins()
		{
			Margins = DefaultTagStyle.Margins;
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is hot.
		/// </summary>
		[C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseTagStyle Hot
		{
			// Each get builds a new wrapper named Tag\Hot, a name that BaseTagStyle.DefaultStyle
			// maps to the default theme's Hot style.
			get
			{
				var hotBaseStyle = new BaseTagStyle(Style.Hot, "Tag" + @"\" + "Hot");
				hotBaseStyle.ThemeProvider = ThemeProvider;
				return hotBaseStyle;
			}
			// The getter never returns null, so value's style is merged into the existing
			// sub-style rather than replacing it, and value must not be null. UpdateHotStyle then
			// restores the shared geometry.
			set
			{
				if (Hot != null)
					Hot.Merge(value.Style);

				UpdateHotStyle();
			}
		}

		/// <summary>
		/// Compares the wrapper against the default theme's Hot style through
		/// BaseTagStyle.IsDefault.
		/// </summary>
		internal bool ShouldSerializeHot()
		{
			return !Hot.IsDefault;
		}

		internal void ResetHot()
		{
			Hot.Reset();
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is pressed.
		/// </summary>
		[C1Description("Style.Pressed", "Gets or sets the style to be used when the element is pressed.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseTagStyle Pressed
		{
			get
			{
				var pressedStyle = new BaseTagStyle(Style.Pressed, "Tag" + @"\" + "Pressed");
				pressedStyle.ThemeProvider = ThemeProvider;
				return pressedStyle;
			}
			set
			{
				if (Pressed != null)
					Pressed.Merge(value.Style);

				UpdatePressedStyle();
			}
		}

		internal bool ShouldSerializePressed()
		{
			return !Pressed.IsDefault;
		}

		internal void ResetPressed()
		{
			Pressed.Reset();
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is disabled.
		/// </summary>
		[C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseTagStyle Disabled
		{
			get
			{
				var disabledBaseStyle = new BaseTagStyle(Style.Disabled, "Tag" + @"\" + "Disabled");
				disabledBaseStyle.ThemeProvider = ThemeProvider;
				return disabledBaseStyle;
			}
			set
			{
				if (Disabled != null)
					Disabled.Merge(value.Style);

				UpdateDisabledStyle();
			}
		}

		internal bool ShouldSerializeDisabled()
		{
			return !Disabled.IsDefault;
		}

		internal void ResetDisabled()
		{
			Disabled.Reset();
		}

		#endregion

		#region Private members

		/// <summary>
		/// Copies the four geometry values down. This must run after any change to the base style,
		/// or the hot tag would draw with stale corners or spacing.
		/// </summary>
		private void UpdateHotStyle()
		{
			Style.Hot.Corners = Style.Corners;
			Style.Hot.Padding = Style.Padding;
			Style.Hot.Margins = Style.Margins;
			Style.Hot.VerticalAlignment = Style.VerticalAlignment;
		}

		private void UpdatePressedStyle()
		{
			Style.Pressed.Corners = Style.Corners;
			Style.Pressed.Padding = Style.Padding;
			Style.Pressed.Margins = Style.Margins;
			Style.Pressed.VerticalAlignment = Style.VerticalAlignment;
		}

		private void UpdateDisabledStyle()
		{
			Style.Disabled.Corners = Style.Corners;
			Style.Disabled.Padding = Style.Padding;
			Style.Disabled.Margins = Style.Margins;
			Style.Disabled.VerticalAlignment = Style.VerticalAlignment;
		}

		private TagStyle DefaultTagStyle
		{
			get
			{
				return (TagStyle)DefaultStyle;
			}
		}

		/// <summary>
		/// State styles are themed first. Margins, Padding and Corners are then read from Root and
		/// fall back to the default theme, and their setters copy them down, overriding state-level
		/// values. For a style named Tag, corners come from
		/// C1Input\C1MultiSelect\C1TagEditor\Tag\Corners.
		/// </summary>
		internal override void ApplyTheme(C1ThemeProxy tp)
		{
			base.ApplyTheme(tp);

			Hot.ApplyTheme(tp);
			Pressed.ApplyTheme(tp);
			Disabled.ApplyTheme(tp);

			TagStyle defaultStyle = DefaultTagStyle;
			if (defaultStyle != null)
			{
				Margins = GetThickness(tp, Root + @"\" + "Margins", defaultStyle.Margins);
				Padding = GetThickness(tp, Root + @"\" + "Padding", defaultStyle.Padding);
				Corners = tp.GetInt(Root + @"\" + "Corners", defaultStyle.Corners);
			}
		}

		/// <summary>
		/// Corners are merged through their left-top radius only, because the Corners property
		/// holds a single int.
		/// </summary>
		internal override void Merge(C1.Framework.Style style)
		{
			base.Merge(style);

			Hot.Merge(style.Hot);
			Pressed.Merge(style.Pressed);
			Disabled.Merge(style.Disabled);

			Margins = style.Margins;
			Padding = style.Padding;
			Corners = style.Corners.LeftTop;
		}

		/// <summary>
		/// True only when the base values, the three geometry properties and all three state styles
		/// match the default theme.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					!ShouldSerializeMargins() &&
					!ShouldSerializePadding() &&
					!ShouldSerializeCorners() &&
					!ShouldSerializeHot() &&
					!ShouldSerializePressed() &&
					!ShouldSerializeDisabled();
			}
		}

		/// <summary>
		/// Unlike BaseTagStyle, this returns the default Tag style whatever the Name is.
		/// </summary>
		internal override BasePropStyle DefaultStyle
		{
			get
			{
				if (ThemeProvider == null)
					return null;

				return ((TagEditorStyles)ThemeProvider.DefaultTheme).Tag;
			}
		}
		#endregion
	}
}
