/*
 * Describes the tag editor's Common element as a normal state that holds Hot and Disabled
 * sub-styles. Font, Padding and Margins are kept the same in all three states. Their setters write
 * the normal state and copy the value to both sub-styles, and UpdateHotStyle and
 * UpdateDisabledStyle repeat the copy when a whole state is replaced. Serialization defaults come
 * from the Common entry of the provider's default theme. ApplyTheme and Merge handle the
 * sub-states before the shared values, so the normal state's values win.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Input.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.Input.Theme.MultiSelect
{
    /// <summary>
    /// Represents the style for Common element.
    /// </summary>
    public class TagEditorCommonStyle : BaseTagEditorCommonStyle
    {
        /// <summary>
        /// Creates new sub-styles named from this style's name, then copies the shared values into
        /// them.
        /// </summary>
        internal TagEditorCommonStyle(string name) : base(name)
        {
            Style.Hot = new C1.Framework.Style(Name + @"\Hot");
            Style.Disabled = new C1.Framework.Style(Name + @"\Disabled");
            Init();
        }
        /// <summary>
        /// Wraps a stored style without renaming its sub-styles. Reads of TagEditorStyles.Common go
        /// through this constructor.
        /// </summary>
        internal TagEditorCommonStyle(C1.Framework.Style style) : base(style)
        {

        }

        /// <summary>
        /// Style.Hot and Style.Disabled must already exist, because they are renamed here to match
        /// the given name.
        /// </summary>
        internal TagEditorCommonStyle(C1.Framework.Style style, string name) : base(style, name)
        {
            Style.Hot.Name = Name + @"\Hot";
            Style.Disabled.Name = Name + @"\Disabled";
        }


        void Init()
        {
            UpdateHotStyle();
            UpdateDisabledStyle();
        }

        /// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		[C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Font Font
        {
            get
            {
                return Style.Font;
            }
            set
            {
                // Skips the write and both copies when the font is unchanged.
                if (Style.Font != value)
                {
                    Style.Font = value;
                    Style.Hot.Font = Style.Font;
                    Style.Disabled.Font = Style.Font;
                }
            }
        }

        /// <summary>
        /// Handles a null font on either side. A null font is serialized only when the default is
        /// not null: null against a default font gives true, and null against null gives false.
        /// </summary>
        internal bool ShouldSerializeFont()
        {
            if (Font == null)
                return DefaultTagEditorCommonStyle.Font != null;
            return !Font.Equals(DefaultTagEditorCommonStyle.Font);
        }

        internal void ResetFont()
        {
            Font = DefaultTagEditorCommonStyle.Font;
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
            return !Padding.Equals(DefaultTagEditorCommonStyle.Padding);
        }
        internal void ResetPadding()
        {
            Padding = DefaultTagEditorCommonStyle.Padding;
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
            return !Margins.Equals(DefaultTagEditorCommonStyle.Margins);
        }
        internal void ResetMargins()
        {
            Margins = DefaultTagEditorCommonStyle.Margins;
        }

        /// <summary>
        /// Gets or sets the style to be used when the element is hot.
        /// </summary>
        [C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseTagEditorCommonStyle Hot
        {
            get
            {
                // Each read returns a new wrapper around Style.Hot. The fixed name Common\Hot
                // selects the hot default.
                return new BaseTagEditorCommonStyle(Style.Hot, @"Common\Hot") { ThemeProvider = ThemeProvider };
            }
            set
            {
                // The merged font, padding and margins are overwritten right after by the normal
                // state's values.
                Hot?.Merge(value.Style);
                UpdateHotStyle();
            }
        }

        internal bool ShouldSerializeHot()
        {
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
        public BaseTagEditorCommonStyle Disabled
        {
            get
            {
                // A new wrapper around Style.Disabled on each read, named so it resolves the
                // disabled default.
                return new BaseTagEditorCommonStyle(Style.Disabled, @"Common\Disabled") { ThemeProvider = ThemeProvider };
            }
            set
            {
                // As with Hot, the normal state's font, padding and margins replace those merged
                // in.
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
        /// <summary>
        /// Unlike the remove button, vertical alignment is not copied here, only the three shared
        /// values.
        /// </summary>
        void UpdateHotStyle()
        {
            Style.Hot.Font = Style.Font;
            Style.Hot.Padding = Style.Padding;
            Style.Hot.Margins = Style.Margins;
        }

        void UpdateDisabledStyle()
        {
            Style.Disabled.Font = Style.Font;
            Style.Disabled.Padding = Style.Padding;
            Style.Disabled.Margins = Style.Margins;
        }
        /// <summary>
        /// Null when no ThemeProvider is set. The ShouldSerialize and Reset helpers depend on it.
        /// </summary>
        private TagEditorCommonStyle DefaultTagEditorCommonStyle
        {
            get { return (TagEditorCommonStyle)DefaultStyle; }
        }

        /// <summary>
        /// Always the default theme's Common entry, whatever name this wrapper has.
        /// </summary>
        internal override BasePropStyle DefaultStyle
        {
            get { return ThemeProvider == null ? null : ((TagEditorStyles)ThemeProvider.DefaultTheme).Common; }
        }

        internal override bool IsDefault
        {
            // True only when the base properties, the three shared values and both sub-states
            // match their defaults.
            get { return base.IsDefault && !ShouldSerializeMargins() && !ShouldSerializePadding() && !ShouldSerializeFont() && !ShouldSerializeHot() && !ShouldSerializeDisabled(); }
        }

        /// <summary>
        /// The font is assigned as it is, with no copy. The shared values come after the sub-states
        /// so they override what the sub-states merged.
        /// </summary>
        internal override void Merge(C1.Framework.Style style)
        {
            base.Merge(style);
            Hot.Merge(style.Hot);
            Disabled.Merge(style.Disabled);
            Font = style.Font;
            Margins = style.Margins;
            Padding = style.Padding;
        }

        /// <summary>
        /// The font is read through GetThemedFont and the thicknesses through GetThickness, each
        /// under this style's Root with the default theme's value as fallback. The shared part is
        /// skipped when there is no default style.
        /// </summary>
        internal override void ApplyTheme(C1ThemeProxy tp)
        {
            base.ApplyTheme(tp);
            Hot.ApplyTheme(tp);
            Disabled.ApplyTheme(tp);
            var defStyle = DefaultTagEditorCommonStyle;
            if (defStyle != null)
            {
                Font = BaseStyle.GetThemedFont(tp, Root + @"\Font", defStyle.Font);
                Margins = BaseStyle.GetThickness(tp, Root + @"\Margins", defStyle.Margins);
                Padding = BaseStyle.GetThickness(tp, Root + @"\Padding", defStyle.Padding);
            }
        }

    }
}
