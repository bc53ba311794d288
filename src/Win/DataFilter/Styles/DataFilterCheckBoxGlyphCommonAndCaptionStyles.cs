namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// Represents visual style for check box glyph.
	/// </summary>
	public class DataFilterCheckBoxGlyphStyle : C1Themes.BaseC1FrameworkStyle
	{
		/// <summary>
		/// The base class gets the three state sub-styles as styled properties, so they are stored
		/// through GetProperty and SetProperty under these exact names. A name here must match the
		/// string used by the matching property accessor below.
		/// </summary>
		internal DataFilterCheckBoxGlyphStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterCheckBoxGlyphStyle", new C1Themes.StyledPropertyInfo[]
		{
			  new C1Themes.StyledPropertyInfo("Checked", typeof(DataFilterCheckedGlyphStyle)),
			  new C1Themes.StyledPropertyInfo("Unchecked", typeof(DataFilterUncheckedGlyphStyle)),
			  new C1Themes.StyledPropertyInfo("Indeterminate", typeof(DataFilterIndeterminateGlyphStyle)),
		})
		{
			// Root is the path of this element in the theme tree. It mirrors the chain of
			// DataFilterTheme properties that DefaultStyle walks, so the two must change together.
			Root = "C1DataFilter\\C1DataFilter\\CheckBox\\Glyph";
			// Padding and Margins are plain values kept on the wrapped style, so they are
			// registered by name here rather than in the constructor array.
			this.StyledProperties.Add("Padding");
			this.StyledProperties.Add("Margins");

			// The state sub-styles are assigned after Root and the styled properties are set up.
			// Each one gets its own provider reference and builds its own Hot and Pressed
			// children.
			Checked = new DataFilterCheckedGlyphStyle(provider);
			Unchecked = new DataFilterUncheckedGlyphStyle(provider);
			Indeterminate = new DataFilterIndeterminateGlyphStyle(provider);
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[Localization.C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public C1.Framework.Thickness Padding
		{
			// The value lives on the wrapped framework style, not on this wrapper. Reading and
			// writing through it keeps the rendered look and the designer view in step.
			get { return this.Style.Padding; }
			set { this.Style.Padding = value; }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializePadding()
		{
			// This is serialized only when the value differs from the same element in the
			// provider's default theme. If that default node is not a
			// DataFilterCheckBoxGlyphStyle, the helper property returns null and this line throws.
			return !this.Padding.Equals(DefaultDataFilterCheckBoxGlyphStyle.Padding);
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetPadding()
		{
			// Reset copies the default theme's value rather than clearing it. After a reset,
			// ShouldSerializePadding returns false.
			this.Padding = DefaultDataFilterCheckBoxGlyphStyle.Padding;
		}

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[Localization.C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public C1.Framework.Thickness Margins
		{
			get { return this.Style.Margins; }
			set { this.Style.Margins = value; }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeMargins()
		{
			// Same rule as Padding: only a value that differs from the default theme's check box
			// glyph margins is written by the designer.
			return !this.Margins.Equals(DefaultDataFilterCheckBoxGlyphStyle.Margins);
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetMargins()
		{
			this.Margins = DefaultDataFilterCheckBoxGlyphStyle.Margins;
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of check box on the screen in checked state.
		/// </summary>
		[Localization.C1Description("DataFilterCheckBoxGlyphStyle.Checked", "Gets style containing display attributes that determine the general appearance of check box on the screen in checked state.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterCheckedGlyphStyle Checked
		{
			// The cast relies on the property being stored with the type declared in the
			// constructor's StyledPropertyInfo array.
			get { return (DataFilterCheckedGlyphStyle)GetProperty("Checked"); }
			// The setter is internal, so designer code can change the contents but not replace the
			// instance. DesignerSerializationVisibility.Content serializes the nested values in
			// place.
			internal set { this.SetProperty("Checked", value); }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeChecked()
		{
			// The nested style decides for itself whether it still matches the default theme, and
			// the designer writes it only when it does not.
			return !Checked.IsDefault;
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetChecked()
		{
			// Reset goes to the nested style, so its Hot and Pressed children are reset through
			// that style's own logic.
			Checked.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of check box on the screen in unchecked state.
		/// </summary>
		[Localization.C1Description("DataFilterCheckBoxGlyphStyle.Unchecked", "Gets style containing display attributes that determine the general appearance of check box on the screen in unchecked state.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterUncheckedGlyphStyle Unchecked
		{
			get { return (DataFilterUncheckedGlyphStyle)GetProperty("Unchecked"); }
			internal set { this.SetProperty("Unchecked", value); }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeUnchecked()
		{
			return !Unchecked.IsDefault;
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetUnchecked()
		{
			Unchecked.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of check box on the screen in Indeterminate state.
		/// </summary>
		[Localization.C1Description("DataFilterCheckBoxGlyphStyle.Indeterminate", "Gets style containing display attributes that determine the general appearance of check box on the screen in Indeterminate state.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterIndeterminateGlyphStyle Indeterminate
		{
			get { return (DataFilterIndeterminateGlyphStyle)GetProperty("Indeterminate"); }
			internal set { this.SetProperty("Indeterminate", value); }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeIndeterminate()
		{
			return !Indeterminate.IsDefault;
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetIndeterminate()
		{
			Indeterminate.Reset();
		}

		/// <summary>
		/// The "as" cast gives null instead of throwing when the default theme node has another
		/// type. Callers dereference the result without checking it.
		/// </summary>
		private DataFilterCheckBoxGlyphStyle DefaultDataFilterCheckBoxGlyphStyle
		{
			get { return DefaultStyle as DataFilterCheckBoxGlyphStyle; }
		}

		/// <summary>
		/// This exposes the wrapped framework style to other types in this assembly so they can
		/// read the resolved glyph attributes directly.
		/// </summary>
		internal C1.Framework.Style GetStyle()
		{
			return Style;
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			// The provider's default theme must be a DataFilterTheme, or this cast throws. Every
			// DefaultStyle override in this file relies on the same rule.
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox.Glyph; }
		}
	}

	/// <summary>
	/// Represents visual style for check box glyph in checked state.
	/// </summary>
	public class DataFilterCheckedGlyphStyle : BaseItemStyle
	{
		internal DataFilterCheckedGlyphStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterCheckedGlyphStyle")
		{
			// The path extends the parent glyph's Root by the state name. The Hot and Pressed
			// children extend it once more.
			Root = "C1DataFilter\\C1DataFilter\\CheckBox\\Glyph\\Checked";

			// The Hot wrapper is bound to the Style.Hot object that already exists on the base
			// style. Here, unlike the caption glyph styles, no new sub-style is created first.
			this.Hot = new DataFilterCheckedGlyphHotStyle(provider, this.Style.Hot);
			this.Pressed = new DataFilterCheckedGlyphPressedStyle(provider, this.Style.Pressed);
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox.Glyph.Checked; }
		}
	}

	/// <summary>
	/// Represents visual style for check box glyph in checked state when the cursor is over it.
	/// </summary>
	public class DataFilterCheckedGlyphHotStyle : BaseSubItemStyle
	{
		/// <summary>
		/// Sub-item styles do not own a style of their own. They wrap the Hot or Pressed style
		/// object handed in by their parent item style.
		/// </summary>
		internal DataFilterCheckedGlyphHotStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			// The Root path must match the DefaultStyle chain below so that reset and
			// serialization compare against the right default node.
			Root = "C1DataFilter\\C1DataFilter\\CheckBox\\Glyph\\Checked\\Hot";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox.Glyph.Checked.Hot; }
		}
	}

	/// <summary>
	/// Represents visual style for check box glyph in checked state when the cursor is pressed down.
	/// </summary>
	public class DataFilterCheckedGlyphPressedStyle : BaseSubItemStyle
	{
		internal DataFilterCheckedGlyphPressedStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\CheckBox\\Glyph\\Checked\\Pressed";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox.Glyph.Checked.Pressed; }
		}
	}

	/// <summary>
	/// Represents visual style for check box glyph in unchecked state.
	/// </summary>
	public class DataFilterUncheckedGlyphStyle : BaseItemStyle
	{
		internal DataFilterUncheckedGlyphStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterUncheckedGlyphStyle")
		{
			Root = "C1DataFilter\\C1DataFilter\\CheckBox\\Glyph\\Unchecked";

			// Like the checked state, this wraps the Hot and Pressed objects that already exist on
			// the base style instead of creating new ones.
			this.Hot = new DataFilterUncheckedGlyphHotStyle(provider, this.Style.Hot);
			this.Pressed = new DataFilterUncheckedGlyphPressedStyle(provider, this.Style.Pressed);
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox.Glyph.Unchecked; }
		}
	}

	/// <summary>
	/// Represents visual style for check box glyph in unchecked state when the cursor is over it.
	/// </summary>
	public class DataFilterUncheckedGlyphHotStyle : BaseSubItemStyle
	{
		internal DataFilterUncheckedGlyphHotStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\CheckBox\\Glyph\\Unchecked\\Hot";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox.Glyph.Unchecked.Hot; }
		}
	}

	/// <summary>
	/// Represents visual style for check box glyph in unchecked state when the cursor is pressed down.
	/// </summary>
	public class DataFilterUncheckedGlyphPressedStyle : BaseSubItemStyle
	{
		internal DataFilterUncheckedGlyphPressedStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\CheckBox\\Glyph\\Unchecked\\Pressed";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox.Glyph.Unchecked.Pressed; }
		}
	}

	/// <summary>
	/// Represents visual style for check box glyph in indeterminate state.
	/// </summary>
	public class DataFilterIndeterminateGlyphStyle : BaseItemStyle
	{
		internal DataFilterIndeterminateGlyphStyle(DataFilterThemeProvider provider)
			: base(provider, "DataFilterIndeterminateGlyphStyle")
		{
			Root = "C1DataFilter\\C1DataFilter\\CheckBox\\Glyph\\Indeterminate";

			// The indeterminate Hot and Pressed wrappers bind to the sub-styles already present on
			// this item's Style.
			this.Hot = new DataFilterIndeterminateGlyphHotStyle(provider, this.Style.Hot);
			this.Pressed = new DataFilterIndeterminateGlyphPressedStyle(provider, this.Style.Pressed);
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox.Glyph.Indeterminate; }
		}
	}

	/// <summary>
	/// Represents visual style for glyph in indeterminate state when the cursor is over it.
	/// </summary>
	public class DataFilterIndeterminateGlyphHotStyle : BaseSubItemStyle
	{
		internal DataFilterIndeterminateGlyphHotStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\CheckBox\\Glyph\\Indeterminate\\Hot";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox.Glyph.Indeterminate.Hot; }
		}
	}

	/// <summary>
	/// Represents visual style for check box glyph in indeterminate state when the cursor is pressed down.
	/// </summary>
	public class DataFilterIndeterminateGlyphPressedStyle : BaseSubItemStyle
	{
		internal DataFilterIndeterminateGlyphPressedStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\CheckBox\\Glyph\\Indeterminate\\Pressed";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).CheckBox.Glyph.Indeterminate.Pressed; }
		}
	}

	/// <summary>
	/// Represents visual style for common elements.
	/// </summary>
	public class DataFilterCommonStyle : BasePropStyle
	{
		/// <summary>
		/// The array is empty: common style adds no nested styled properties beyond those its base
		/// class defines.
		/// </summary>
		internal DataFilterCommonStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterCommonStyle", new C1Themes.StyledPropertyInfo[]
		{
		})
		{
			Root = "C1DataFilter\\C1DataFilter\\Common";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).Common; }
		}
	}

	/// <summary>
	/// Represents visual style for caption.
	/// </summary>
	public class DataFilterCaptionStyle : BaseTextElementStyle
	{
		/// <summary>
		/// Glyph is the only nested styled property. WordWrap is registered separately because it
		/// is a plain value on the wrapped style.
		/// </summary>
		internal DataFilterCaptionStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterCaptionStyle", new C1Themes.StyledPropertyInfo[]
		{
			  new C1Themes.StyledPropertyInfo("Glyph", typeof(DataFilterCaptionGlyphStyle)),
		})
		{
			Root = "C1DataFilter\\C1DataFilter\\FilterCaption";
			// The glyph style is set through the internal setter, so it is stored under the name
			// "Glyph" that GetProperty reads back.
			Glyph = new DataFilterCaptionGlyphStyle(provider);
			this.StyledProperties.Add("WordWrap");
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the glyph on the screen.
		/// </summary>
		[Localization.C1Description("Style.Glyph", "Gets style containing display attributes that determine the general appearance of the glyph on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterCaptionGlyphStyle Glyph
		{
			// The cast relies on the entry "Glyph" having been registered with type
			// DataFilterCaptionGlyphStyle in the constructor array.
			get { return (DataFilterCaptionGlyphStyle)GetProperty("Glyph"); }
			internal set { this.SetProperty("Glyph", value); }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeGlyph()
		{
			return !Glyph.IsDefault;
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetGlyph()
		{
			Glyph.Reset();
		}

		/// <summary>
		/// Gets or sets whether text should be allowed to wrap.
		/// </summary>
		[Localization.C1Description("Style.WordWrap", "Gets or sets whether text should be allowed to wrap.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public bool WordWrap
		{
			get { return this.Style.WordWrap; }
			set { this.Style.WordWrap = value; }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeWordWrap()
		{
			// WordWrap is compared with the default theme's FilterCaption value. A direct cast is
			// used, so a default node of another type throws here instead of yielding null.
			return !WordWrap.Equals(((DataFilterCaptionStyle)this.DefaultStyle).WordWrap);
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetWordWrap()
		{
			// Reset copies the default theme's WordWrap value, so the designer stops serializing
			// the property afterwards.
			WordWrap = ((DataFilterCaptionStyle)this.DefaultStyle).WordWrap;
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).FilterCaption; }
		}
	}

	/// <summary>
	/// Represents visual style for filter caption glyph.
	/// </summary>
	public class DataFilterCaptionGlyphStyle : C1Themes.BaseC1FrameworkStyle
	{
		/// <summary>
		/// Expanded and Collapsed are the two registered states. Their names must match the strings
		/// used in the accessors below.
		/// </summary>
		internal DataFilterCaptionGlyphStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterCaptionGlyphStyle", new C1Themes.StyledPropertyInfo[]
		{
			  new C1Themes.StyledPropertyInfo("Expanded", typeof(DataFilterExpandedGlyphStyle)),
			  new C1Themes.StyledPropertyInfo("Collapsed", typeof(DataFilterCollapsedGlyphStyle)),
		})
		{
			// The caption glyph sits under FilterCaption in the theme tree, matching the chain
			// FilterCaption.Glyph in DefaultStyle.
			Root = "C1DataFilter\\C1DataFilter\\FilterCaption\\Glyph";
			this.StyledProperties.Add("Padding");
			this.StyledProperties.Add("Margins");

			// Both state styles are created here so the Expanded and Collapsed getters never
			// return an unset value once construction finishes.
			Expanded = new DataFilterExpandedGlyphStyle(provider);
			Collapsed = new DataFilterCollapsedGlyphStyle(provider);
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[Localization.C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public C1.Framework.Thickness Padding
		{
			get { return this.Style.Padding; }
			set { this.Style.Padding = value; }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializePadding()
		{
			// This is serialized only when it differs from the default theme's caption glyph
			// padding. It throws if the default node is not a DataFilterCaptionGlyphStyle, because
			// the helper returns null.
			return !this.Padding.Equals(DefaultDataFilterCaptionGlyphStyle.Padding);
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetPadding()
		{
			this.Padding = DefaultDataFilterCaptionGlyphStyle.Padding;
		}

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[Localization.C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public C1.Framework.Thickness Margins
		{
			get { return this.Style.Margins; }
			set { this.Style.Margins = value; }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeMargins()
		{
			// The same default-theme comparison as Padding applies to margins.
			return !this.Margins.Equals(DefaultDataFilterCaptionGlyphStyle.Margins);
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetMargins()
		{
			this.Margins = DefaultDataFilterCaptionGlyphStyle.Margins;
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the glyph on the screen in expanded state.
		/// </summary>
		[Localization.C1Description("Style.Expanded", "Gets style containing display attributes that determine the general appearance of the glyph on the screen in expanded state.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterExpandedGlyphStyle Expanded
		{
			// This returns the instance stored by the constructor through the internal setter.
			get { return (DataFilterExpandedGlyphStyle)GetProperty("Expanded"); }
			internal set { this.SetProperty("Expanded", value); }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeExpanded()
		{
			return !Expanded.IsDefault;
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetExpanded()
		{
			Expanded.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the glyph on the screen in collapsed state.
		/// </summary>
		[Localization.C1Description("Style.Expanded", "Gets style containing display attributes that determine the general appearance of the glyph on the screen in collapsed state.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterCollapsedGlyphStyle Collapsed
		{
			get { return (DataFilterCollapsedGlyphStyle)GetProperty("Collapsed"); }
			internal set { this.SetProperty("Collapsed", value); }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeCollapsed()
		{
			return !Collapsed.IsDefault;
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetCollapsed()
		{
			Collapsed.Reset();
		}

		/// <summary>
		/// This yields null when the default theme's FilterCaption.Glyph is of another type.
		/// </summary>
		private DataFilterCaptionGlyphStyle DefaultDataFilterCaptionGlyphStyle
		{
			get { return DefaultStyle as DataFilterCaptionGlyphStyle; }
		}

		/// <summary>
		/// This gives assembly code direct access to the wrapped framework style for drawing the
		/// caption glyph.
		/// </summary>
		internal C1.Framework.Style GetStyle()
		{
			return Style;
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).FilterCaption.Glyph; }
		}
	}

	/// <summary>
	/// Represents visual style for filter caption glyph in expanded state.
	/// </summary>
	public class DataFilterExpandedGlyphStyle : BaseItemStyle
	{
		internal DataFilterExpandedGlyphStyle(DataFilterThemeProvider provider)
			: base(provider, "DataFilterExpandedGlyphStyle")
		{
			Root = "C1DataFilter\\C1DataFilter\\FilterCaption\\Glyph\\Expanded";

			// Style.Hot and Style.Pressed are replaced with fresh named styles before the wrappers
			// are built. The wrappers must receive these new objects, so the order of these lines
			// matters. For example, with Name "X" the new styles are named "X.Hot" and
			// "X.Pressed".
			Style.Hot = new C1.Framework.Style(Name + ".Hot");
			Style.Pressed = new C1.Framework.Style(Name + ".Pressed");

			// The wrappers hold references to the style objects assigned just above. If Style.Hot
			// were replaced later, the wrapper would no longer point at the style in use.
			this.Hot = new DataFilterExpandedGlyphHotStyle(provider, this.Style.Hot);
			this.Pressed = new DataFilterExpandedGlyphPressedStyle(provider, this.Style.Pressed);
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).FilterCaption.Glyph.Expanded; }
		}
	}

	/// <summary>
	/// Represents visual style for glyph in expanded state when pointer is over it.
	/// </summary>
	public class DataFilterExpandedGlyphHotStyle : BaseSubItemStyle
	{
		/// <summary>
		/// This wraps the Hot style object created by the expanded glyph style's constructor.
		/// </summary>
		internal DataFilterExpandedGlyphHotStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\FilterCaption\\Glyph\\Expanded\\Hot";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).FilterCaption.Glyph.Expanded.Hot; }
		}
	}

	/// <summary>
	/// Represents visual style for glyph in expanded state when pointer is pressed down.
	/// </summary>
	public class DataFilterExpandedGlyphPressedStyle : BaseSubItemStyle
	{
		internal DataFilterExpandedGlyphPressedStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\FilterCaption\\Glyph\\Expanded\\Pressed";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).FilterCaption.Glyph.Expanded.Pressed; }
		}
	}

	/// <summary>
	/// Represents visual style for filter caption glyph in collapsed state.
	/// </summary>
	public class DataFilterCollapsedGlyphStyle : BaseItemStyle
	{
		internal DataFilterCollapsedGlyphStyle(DataFilterThemeProvider provider)
			: base(provider, "DataFilterCollapsedGlyphStyle")
		{
			Root = "C1DataFilter\\C1DataFilter\\FilterCaption\\Glyph\\Collapsed";

			// As with the expanded state, new Hot and Pressed styles are created first so that the
			// wrappers built below bind to them.
			Style.Hot = new C1.Framework.Style(Name + ".Hot");
			Style.Pressed = new C1.Framework.Style(Name + ".Pressed");

			// The wrappers must be built after the assignments above, because they capture
			// whatever object Style.Hot and Style.Pressed hold at this moment.
			this.Hot = new DataFilterCollapsedGlyphHotStyle(provider, this.Style.Hot);
			this.Pressed = new DataFilterCollapsedGlyphPressedStyle(provider, this.Style.Pressed);
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).FilterCaption.Glyph.Collapsed; }
		}
	}

	/// <summary>
	/// Represents visual style for glyph in collapsed state when pointer is over it.
	/// </summary>
	public class DataFilterCollapsedGlyphHotStyle : BaseSubItemStyle
	{
		internal DataFilterCollapsedGlyphHotStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\FilterCaption\\Glyph\\Collapsed\\Hot";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).FilterCaption.Glyph.Collapsed.Hot; }
		}
	}

	/// <summary>
	/// Represents visual style for glyph in collapsed state when pointer is pressed down.
	/// </summary>
	public class DataFilterCollapsedGlyphPressedStyle : BaseSubItemStyle
	{
		internal DataFilterCollapsedGlyphPressedStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\FilterCaption\\Glyph\\Collapsed\\Pressed";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).FilterCaption.Glyph.Collapsed.Pressed; }
		}
	}
}
