/*
 * Wraps the drop-down button's Style together with its Hot, Pressed, HotPressed and Disabled
 * sub-styles. Image, corner radius, padding and margins are layout values shared by the states:
 * each setter copies a changed value to every sub-style, and the Update helpers copy them again
 * after a state style is merged. The state properties return new wrappers over the shared
 * sub-styles, so edits made through them land in this style. Theming, merging and default checks
 * build on the base classes and use the default theme's DropDownButton as the reference.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes.Shared;
using ImageAlignment = C1.Framework.ImageAlignment;
using ImageScaling = C1.Framework.ImageScaling;
using C1.Win.Input.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
    public class DropDownButtonStyle : BaseDropDownButtonStyle
    {
        #region ctor
        internal DropDownButtonStyle(string name) : base(name)
        {
            // Only this constructor creates the four state sub-styles; the Style-taking
            // constructors use the sub-styles the passed style already has.
            Style.Hot = new Style(Name + "\\Hot");
            Style.Pressed = new Style(Name + "\\Pressed");
            Style.HotPressed = new Style(Name + "\\HotPressed");
            Style.Disabled = new Style(Name + "\\Disabled");
            init();
        }

        internal DropDownButtonStyle(Style style) : base(style)
		{
		}

        internal DropDownButtonStyle(Style style, string name) : base(style, name)
		{
			// Renames the existing sub-styles to follow the parent name, e.g. parent
			// DropDownButton gives DropDownButton\Hot.
			Style.Hot.Name = Name + "\\Hot";
			Style.Pressed.Name = Name + "\\Pressed";
			Style.HotPressed.Name = Name + "\\HotPressed";
			Style.Disabled.Name = Name + "\\Disabled";
		}
        #endregion

        #region Helpers
        private void init()
		{
			// Every state image is centered and stretched, and the Update calls then copy the
			// shared layout values into each state.
			Style.BackImageAlignment = ImageAlignment.Center;
			Style.BackImageScaling = ImageScaling.Stretch;

			Style.Hot.BackImageAlignment = ImageAlignment.Center;
			Style.Hot.BackImageScaling = ImageScaling.Stretch;

			Style.Pressed.BackImageAlignment = ImageAlignment.Center;
			Style.Pressed.BackImageScaling = ImageScaling.Stretch;

			Style.HotPressed.BackImageAlignment = ImageAlignment.Center;
			Style.HotPressed.BackImageScaling = ImageScaling.Stretch;

			Style.Disabled.BackImageAlignment = ImageAlignment.Center;
			Style.Disabled.BackImageScaling = ImageScaling.Stretch;

			UpdateHotStyle();
			UpdatePressedStyle();
			UpdateHotPressedStyle();
			UpdateDisabledStyle();
		}
        #endregion

        #region Properties
        [C1Description("Style.Corners", "Gets or sets the radii of the element corners.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual int Corners
		{
			// Only the left-top radius is reported; the setter builds the whole Corners value from
			// this one number.
			get { return Style.Corners.LeftTop; }
			set
			{
				C1.Framework.Corners corners = new C1.Framework.Corners(value);
				// The states are updated only when the value changes, so setting an equal value
				// leaves any differing state corners as they are.
				if (Style.Corners != corners)
				{
					Style.Corners = corners;
					Style.Hot.Corners = Style.Corners;
					Style.Pressed.Corners = Style.Corners;
					Style.HotPressed.Corners = Style.Corners;
					Style.Disabled.Corners = Style.Corners;
				}
			}
		}
		internal bool ShouldSerializeCorners()
		{
			return !Corners.Equals(DefaultDropDownButtonStyle.Corners);
		}
		internal void ResetCorners()
		{
			Corners = DefaultDropDownButtonStyle.Corners;
		}

        [C1Description("Style.Image", "Gets or sets the Image for the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Image Image
		{
			get { return Style.BackImage; }
			set
			{
				// Compared by reference; the same Image object is then shared by all five styles,
				// not copied.
				if (Style.BackImage != value)
				{
					Style.BackImage = value;
					Style.Hot.BackImage = Style.BackImage;
					Style.Pressed.BackImage = Style.BackImage;
					Style.HotPressed.BackImage = Style.BackImage;
					Style.Disabled.BackImage = Style.BackImage;
				}
			}
		}
		internal bool ShouldSerializeImage()
		{
			// Any image counts as non-default, even one equal to the default theme's.
			return Image != null;
		}
		internal void ResetImage()
		{
			// Resets to no image rather than to the default theme's image.
			Image = null;
		}

        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual C1.Framework.Thickness Padding
		{
			get { return Style.Padding; }
			set
			{
				if (Style.Padding != value)
				{
					Style.Padding = value;
					Style.Hot.Padding = Style.Padding;
					Style.Pressed.Padding = Style.Padding;
					Style.HotPressed.Padding = Style.Padding;
					Style.Disabled.Padding = Style.Padding;
				}
			}
		}
		internal bool ShouldSerializePadding()
		{
			return !Padding.Equals(DefaultDropDownButtonStyle.Padding);
		}
		internal void ResetPadding()
		{
			Padding = DefaultDropDownButtonStyle.Padding;
		}

        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual C1.Framework.Thickness Margins
		{
			get { return Style.Margins; }
			set
			{
				if (Style.Margins != value)
				{
					Style.Margins = value;
					Style.Hot.Margins = Style.Margins;
					Style.Pressed.Margins = Style.Margins;
					Style.HotPressed.Margins = Style.Margins;
					Style.Disabled.Margins = Style.Margins;
				}
			}
		}
		internal bool ShouldSerializeMargins()
		{
			return !Margins.Equals(DefaultDropDownButtonStyle.Margins);
		}
		internal void ResetMargins()
		{
			Margins = DefaultDropDownButtonStyle.Margins;
		}

        [C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseDropDownButtonStyle Hot
		{
			// A new wrapper is made on every read, but it wraps Style.Hot itself, so changes
			// through it persist; the fixed name also selects the Hot default and theme Root.
			get { return new BaseDropDownButtonStyle(Style.Hot, "DropDownButton\\Hot") { ThemeProvider = ThemeProvider }; }
			// The wrapper is never null here, so the incoming style is always merged into
			// Style.Hot before the shared layout values are copied back over it.
			set { if (Hot != null) Hot.Merge(value.Style); UpdateHotStyle(); }
		}
		internal bool ShouldSerializeHot()
		{
			return !Hot.IsDefault;
		}
		internal void ResetHot()
		{
			Hot.Reset();
		}

        [C1Description("Style.Pressed", "Gets or sets the style to be used when the element is pressed.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseDropDownButtonStyle Pressed
		{
			get { return new BaseDropDownButtonStyle(Style.Pressed, "DropDownButton\\Pressed") { ThemeProvider = ThemeProvider }; }
			set { if (Pressed != null) Pressed.Merge(value.Style); UpdatePressedStyle(); }
		}
		internal bool ShouldSerializePressed()
		{
			return !Pressed.IsDefault;
		}
		internal void ResetPressed()
		{
			Pressed.Reset();
		}

        [C1Description("Style.HotPressed", "Gets or sets the style to be used when the element is " +
			" hot and pressed.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseDropDownButtonStyle HotPressed
		{
			get { return new BaseDropDownButtonStyle(Style.HotPressed, "DropDownButton\\HotPressed") { ThemeProvider = ThemeProvider }; }
			set { if (HotPressed != null) HotPressed.Merge(value.Style); UpdateHotPressedStyle(); }
		}
		internal bool ShouldSerializeHotPressed()
		{
			return !HotPressed.IsDefault;
		}
		internal void ResetHotPressed()
		{
			HotPressed.Reset();
		}

        [C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseDropDownButtonStyle Disabled
		{
			get { return new BaseDropDownButtonStyle(Style.Disabled, "DropDownButton\\Disabled") { ThemeProvider = ThemeProvider }; }
			set { if (Disabled != null) Disabled.Merge(value.Style); UpdateDisabledStyle(); }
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

        #region Helpers
        /// <summary>
        /// Overwrites the Hot layout values from the main style, so an assigned Hot style can't
        /// keep its own image, corners, padding or margins.
        /// </summary>
        private void UpdateHotStyle()
		{
			Style.Hot.BackImage = Style.BackImage;
			Style.Hot.Corners = Style.Corners;
			Style.Hot.Padding = Style.Padding;
			Style.Hot.Margins = Style.Margins;
		}

		private void UpdatePressedStyle()
		{
			Style.Pressed.BackImage = Style.BackImage;
			Style.Pressed.Corners = Style.Corners;
			Style.Pressed.Padding = Style.Padding;
			Style.Pressed.Margins = Style.Margins;
		}

		private void UpdateHotPressedStyle()
		{
			Style.HotPressed.BackImage = Style.BackImage;
			Style.HotPressed.Corners = Style.Corners;
			Style.HotPressed.Padding = Style.Padding;
			Style.HotPressed.Margins = Style.Margins;
		}

		private void UpdateDisabledStyle()
		{
			Style.Disabled.BackImage = Style.BackImage;
			Style.Disabled.Corners = Style.Corners;
			Style.Disabled.Padding = Style.Padding;
			Style.Disabled.Margins = Style.Margins;
		}

		private DropDownButtonStyle DefaultDropDownButtonStyle
		{
			get
			{
				return (DropDownButtonStyle)DefaultStyle;
			}
		}
        #endregion

        #region methods
        internal override void ApplyTheme(C1ThemeProxy tp)
		{
			// The base reads ForeColor for this style, then each state wrapper reads its own
			// values under its own Root before the shared layout values are applied.
			base.ApplyTheme(tp);

			Hot.ApplyTheme(tp);
			Pressed.ApplyTheme(tp);
			HotPressed.ApplyTheme(tp);
			Disabled.ApplyTheme(tp);

			DropDownButtonStyle def = DefaultDropDownButtonStyle;
			if (def != null)
			{
				// Corner radius, image, margins and padding are read once for the button; the
				// setters push any changed value to every state.
				Corners = tp.GetInt(Root + "\\Corners", def.Corners);
				Image = tp.GetImage(Root + "\\Image", def.Image);
				Margins = GetThickness(tp, Root + "\\Margins", def.Margins);
				Padding = GetThickness(tp, Root + "\\Padding", def.Padding);
			}
		}

		internal override void Merge(Style style)
		{
			base.Merge(style);

            // Merging through a state wrapper writes straight into this style's matching
            // sub-style.
            Hot.Merge(style.Hot);
            Pressed.Merge(style.Pressed);
            HotPressed.Merge(style.HotPressed);
            Disabled.Merge(style.Disabled);

            // The incoming radius is reduced to its left-top value, and the image is cloned so
            // this style doesn't share the source's Image object; a null image stays null.
            Corners = style.Corners.LeftTop;
			Image = (Image)style.BackImage?.Clone();
			Margins = style.Margins;
			Padding = style.Padding;
		}

		internal override bool IsDefault
		{
			get
			{
				// Every layout value and each state sub-style must match the default theme for the
				// button to count as default.
				return base.IsDefault
					&& !ShouldSerializeMargins() && !ShouldSerializePadding()
					&& !ShouldSerializeCorners() && !ShouldSerializeImage()
					&& !ShouldSerializeHot() && !ShouldSerializePressed() && !ShouldSerializeHotPressed() && !ShouldSerializeDisabled()
					;
			}
		}

        internal override BasePropStyle DefaultStyle
        {
            get
            {
                // Unlike the base override this ignores Name, so this button wrapper always
                // compares against the default theme's DropDownButton.
                return ThemeProvider == null ? null : ((MultiSelectStyles)ThemeProvider.DefaultTheme).DropDownButton;
            }
        }
        #endregion
    }
}
