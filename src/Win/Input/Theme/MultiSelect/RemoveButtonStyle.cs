/*
 * Describes the remove button drawn on tags as a normal state that holds Hot and Disabled
 * sub-styles. Image, Corners, Padding and Margins are shared: each setter writes the normal state
 * and copies the value to both sub-styles. UpdateHotStyle and UpdateDisabledStyle repeat that
 * copy, plus vertical alignment, whenever a whole state is replaced. Serialization helpers compare
 * against the RemoveButton entry of the provider's default theme, so they need a ThemeProvider.
 * ApplyTheme and Merge fill the sub-states first and the shared values last, so the shared values
 * override what the sub-states received.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Input.Localization;
using C1.Win.C1Themes.Shared;
using Alignment = C1.Framework.Alignment;
using ImageAlignment = C1.Framework.ImageAlignment;
using ImageScaling = C1.Framework.ImageScaling;

namespace C1.Win.Input.Theme.MultiSelect
{
    /// <summary>
    /// <para>Represents the style for RemoveButtonStyle element.</para>
    /// </summary>
    public class RemoveButtonStyle : BaseRemoveButtonStyle
    {
        /// <summary>
        /// Creates new Hot and Disabled sub-styles named after this style, centers content
        /// vertically, and then lets init copy the shared values into them.
        /// </summary>
        internal RemoveButtonStyle(string name) : base(name)
        {
            Style.VerticalAlignment = Alignment.Center;
            Style.Hot = new C1.Framework.Style(Name + @"\Hot");
            Style.Disabled = new C1.Framework.Style(Name + @"\Disabled");
            init();
        }

        /// <summary>
        /// Wraps an existing style as it is and leaves sub-style names untouched.
        /// TagEditorStyles.RemoveButton returns its wrapper through this constructor.
        /// </summary>
        internal RemoveButtonStyle(C1.Framework.Style style) : base(style)
        {
        }

        /// <summary>
        /// Renames the existing sub-styles to follow the given name, so Style.Hot and
        /// Style.Disabled must already exist.
        /// </summary>
        internal RemoveButtonStyle(C1.Framework.Style style, string name) : base(style, name)
        {
            Style.Hot.Name = Name + @"\Hot";
            Style.Disabled.Name = Name + @"\Disabled";

        }

        void init()
        {
            // The element's image is the back image, so the stretch and scaling settings go on
            // every state.
            Style.BackImageAlignment = ImageAlignment.Stretch;
            Style.BackImageScaling = ImageScaling.None;

            Style.Hot.BackImageAlignment = ImageAlignment.Stretch;
            Style.Hot.BackImageScaling = ImageScaling.None;

            Style.Disabled.BackImageAlignment = ImageAlignment.Stretch;
            Style.Disabled.BackImageScaling = ImageScaling.None;

            // Copies the shared values, including the centered alignment, into the newly created
            // sub-styles.
            UpdateHotStyle();
            UpdateDisabledStyle();
        }

        /// <summary>
        /// Gets or sets the radii of the element corners.
        /// </summary>
        [C1Description("Style.Corners", "Gets or sets the radii of the element corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual int Corners
        {
            get
            {
                // Only the left-top radius is reported. A style whose four corners differ shows up
                // here as that one radius.
                return Style.Corners.LeftTop;
            }
            set
            {
                // The single int is turned into a Corners value. The comparison skips the write
                // and both copies when nothing changes.
                var cs = new Corners(value);
                if (Style.Corners != cs)
                {
                    Style.Corners = cs;
                    Style.Hot.Corners = Style.Corners;
                    Style.Disabled.Corners = Style.Corners;
                }
            }
        }
        /// <summary>
        /// Needs a ThemeProvider, because DefaultRemoveButtonStyle is null without one. The same
        /// holds for the other ShouldSerialize and Reset helpers below.
        /// </summary>
        internal bool ShouldSerializeCorners()
        {
            return !Corners.Equals(DefaultRemoveButtonStyle.Corners);
        }
        internal void ResetCorners()
        {
            Corners = DefaultRemoveButtonStyle.Corners;
        }

        /// <summary>
        /// Gets or sets the Image for the element.
        /// </summary>
        [C1Description("Style.Image", " Gets or sets the Image for the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Image Image
        {
            get
            {
                return Style.BackImage;
            }
            set
            {
                if (Style.BackImage != value)
                {
                    Style.BackImage = value;
                    Style.Hot.BackImage = Style.BackImage;
                    Style.Disabled.BackImage = Style.BackImage;
                }
            }
        }
        /// <summary>
        /// The image is compared with null, not with the default theme's image. Any image that is
        /// set gets serialized, and Reset clears it.
        /// </summary>
        internal bool ShouldSerializeImage()
        {
            return Image != null;
        }
        internal void ResetImage()
        {
            Image = null;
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
                    Style.Disabled.Padding = Style.Padding;
                }
            }
        }
        internal bool ShouldSerializePadding()
        {
            return !Padding.Equals(DefaultRemoveButtonStyle.Padding);
        }

        internal void ResetPadding()
        {
            Padding = DefaultRemoveButtonStyle.Padding;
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
                    Style.Disabled.Margins = Style.Margins;
                }
            }
        }
        internal bool ShouldSerializeMargins()
        {
            return !Margins.Equals(DefaultRemoveButtonStyle.Margins);
        }

        internal void ResetMargins()
        {
            Margins = DefaultRemoveButtonStyle.Margins;
        }

        /// <summary>
        /// Gets or sets the style to be used when the element is hot.
        /// </summary>
        [C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseRemoveButtonStyle Hot
        {
            get
            {
                // Each read returns a new wrapper around Style.Hot. Its name is fixed to
                // RemoveButton\Hot, so it resolves the hot default whatever this style is named.
                return new BaseRemoveButtonStyle(Style.Hot, @"RemoveButton\Hot") { ThemeProvider = ThemeProvider };
            }
            set
            {
                // Merges the incoming state first. UpdateHotStyle then puts back the normal
                // state's image, corners, padding, margins and alignment over whatever value
                // carried.
                Hot?.Merge(value.Style);
                UpdateHotStyle();
            }
        }

        internal bool ShouldSerializeHot()
        {
            // The wrapper's fixed name makes its DefaultStyle the default theme's
            // RemoveButton.Hot.
            return !Hot.IsDefault;
        }

        internal void ResetHot()
        {
            Hot.Reset();
        }

        /// <summary>
        /// Gets or sets the style to be used when the element is disabled.
        /// </summary>
        [C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseRemoveButtonStyle Disabled
        {
            get
            {
                // Like Hot, this is a new wrapper on each read. The name RemoveButton\Disabled
                // selects the disabled default.
                return new BaseRemoveButtonStyle(Style.Disabled, @"RemoveButton\Disabled") { ThemeProvider = ThemeProvider };
            }
            set
            {
                // As with Hot, the shared values of the normal state replace those merged in.
                Disabled?.Merge(value.Style);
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

        private void UpdateHotStyle()
        {
            // Keeps the hot state in step with the normal state's shared values. It runs during
            // construction and after the hot state is replaced.
            Style.Hot.BackImage = Style.BackImage;
            Style.Hot.Corners = Style.Corners;
            Style.Hot.Padding = Style.Padding;
            Style.Hot.Margins = Style.Margins;
            Style.Hot.VerticalAlignment = Style.VerticalAlignment;
        }

        private void UpdateDisabledStyle()
        {
            Style.Disabled.BackImage = Style.BackImage;
            Style.Disabled.Corners = Style.Corners;
            Style.Disabled.Padding = Style.Padding;
            Style.Disabled.Margins = Style.Margins;
            Style.Disabled.VerticalAlignment = Style.VerticalAlignment;
        }

        #region implementation

        /// <summary>
        /// The cast default is null whenever no ThemeProvider is set.
        /// </summary>
        private RemoveButtonStyle DefaultRemoveButtonStyle
        {
            get { return (RemoveButtonStyle)DefaultStyle; }
        }

        #endregion implementation

        /// <summary>
        /// Each sub-state reads its own theme keys first. Then the four shared values are read
        /// under this style's Root, for example Root + \Corners, with the default theme's values as
        /// fallback. Their setters copy them to Hot and Disabled. Without a default style only the
        /// per-state part is applied.
        /// </summary>
        internal override void ApplyTheme(C1ThemeProxy tp)
        {
            base.ApplyTheme(tp);
            Hot.ApplyTheme(tp);
            Disabled.ApplyTheme(tp);
            var defStyle = DefaultRemoveButtonStyle;
            if (defStyle != null)
            {
                Corners = tp.GetInt(Root + @"\Corners", defStyle.Corners);
                Image = tp.GetImage(Root + @"\Image", defStyle.Image);
                Margins = BaseStyle.GetThickness(tp, Root + @"\Margins", defStyle.Margins);
                Padding = BaseStyle.GetThickness(tp, Root + @"\Padding", defStyle.Padding);
            }
        }

        /// <summary>
        /// Same order as ApplyTheme: sub-states first, shared values last. The image is cloned, so
        /// this style holds its own Image object and not the source's.
        /// </summary>
        internal override void Merge(C1.Framework.Style style)
        {
            base.Merge(style);
            Hot.Merge(style.Hot);
            Disabled.Merge(style.Disabled);
            Corners = style.Corners.LeftTop;
            Image = (Image)style.BackImage?.Clone();
            Margins = style.Margins;
            Padding = style.Padding;
        }

        /// <summary>
        /// True only when the base properties, the four shared values and both sub-states all match
        /// their defaults.
        /// </summary>
        internal override bool IsDefault
        {
            get { return base.IsDefault && !ShouldSerializeMargins() && !ShouldSerializePadding() && !ShouldSerializeCorners() && !ShouldSerializeImage() && !ShouldSerializeHot() && !ShouldSerializeDisabled(); }
        }

        /// <summary>
        /// Unlike the name switch in the base class, this always returns the default theme's normal
        /// RemoveButton. This type's comparisons never use the Hot or Disabled defaults.
        /// </summary>
        internal override BasePropStyle DefaultStyle
        {
            get { return ThemeProvider == null ? null : ((TagEditorStyles)ThemeProvider.DefaultTheme).RemoveButton; }
        }
    }


}
