namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// Represents visual style for header elements.
	/// </summary>
	public class DataFilterHeaderStyle : BaseTextElementStyle
	{
		/// <summary>
		/// The array is empty, so the header has no nested styled properties. Only WordWrap is
		/// added below.
		/// </summary>
		internal DataFilterHeaderStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterHeaderStyle", new C1Themes.StyledPropertyInfo[]
		{
		})
		{
			Root = "C1DataFilter\\C1DataFilter\\Header";
			// WordWrap is registered by name because it is a plain value on the wrapped style, not
			// a nested style.
			this.StyledProperties.Add("WordWrap");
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
			// Serialization is decided by comparing with the default theme's Header.WordWrap,
			// which requires that node to be a DataFilterHeaderStyle.
			return !WordWrap.Equals(((DataFilterHeaderStyle)this.DefaultStyle).WordWrap);
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetWordWrap()
		{
			// This restores the default theme's value instead of a fixed constant.
			WordWrap = ((DataFilterHeaderStyle)this.DefaultStyle).WordWrap;
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).Header; }
		}
	}

	/// <summary>
	/// Represents visual style for editor elements.
	/// </summary>
	public class DataFilterEditorStyle : BaseTextElementStyle
	{
		/// <summary>
		/// Hot, Selected and HotSelected are registered as nested styled properties here, so the
		/// editor exposes its state styles under these names rather than through the base item
		/// style members.
		/// </summary>
		internal DataFilterEditorStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterEditorStyle", new C1Themes.StyledPropertyInfo[]
		{
			  new C1Themes.StyledPropertyInfo("Arrow", typeof(DataFilterArrowStyle)),
			  new C1Themes.StyledPropertyInfo("Hot", typeof(DataFilterEditorHotStyle)),
			  new C1Themes.StyledPropertyInfo("Selected", typeof(DataFilterEditorSelectedStyle)),
			  new C1Themes.StyledPropertyInfo("HotSelected", typeof(DataFilterEditorHotSelectedStyle)),
		})
		{
			Root = "C1DataFilter\\C1DataFilter\\Editor";

			// Three new framework styles are created before the wrappers. The editor's Selected
			// state is stored in Style.Pressed and HotSelected in Style.HotPressed, so the names
			// differ from the slots they occupy.
			Style.Hot = new C1.Framework.Style(Name + ".Hot");
			Style.Pressed = new C1.Framework.Style(Name + ".Selected");
			Style.HotPressed = new C1.Framework.Style(Name + ".HotSelected");

			// Arrow builds and owns its own Hot and Pressed styles, independent of the editor's
			// state styles.
			Arrow = new DataFilterArrowStyle(provider);
			// Each wrapper must be built after its slot has been assigned above, because it keeps
			// a reference to the style object passed in.
			Hot = new DataFilterEditorHotStyle(provider, Style.Hot);
			// Selected wraps the Pressed slot, so whatever draws the pressed state of the editor
			// uses these Selected attributes.
			Selected = new DataFilterEditorSelectedStyle(provider, Style.Pressed);
			HotSelected = new DataFilterEditorHotSelectedStyle(provider, Style.HotPressed);
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the arrow ellement on the screen when the cursor is over it.
		/// </summary>
		[Localization.C1Description("DataFilterEditorStyle.Arrow", "Gets style containing display attributes that determine the general appearance of the arrow ellement on the screen when the cursor is over it.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterArrowStyle Arrow
		{
			get { return (DataFilterArrowStyle)GetProperty("Arrow"); }
			internal set { this.SetProperty("Arrow", value); }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeArrow()
		{
			// The arrow is written by the designer only when it differs from the default theme's
			// Editor.Arrow.
			return !Arrow.IsDefault;
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetArrow()
		{
			Arrow.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it.
		/// </summary>
		[Localization.C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterEditorHotStyle Hot
		{
			get { return (DataFilterEditorHotStyle)GetProperty("Hot"); }
			internal set { this.SetProperty("Hot", value); }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeHot()
		{
			// This checks the nested Hot wrapper, whose default is Editor.Hot in the default
			// theme.
			return !Hot.IsDefault;
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetHot()
		{
			Hot.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the selected element on the screen.
		/// </summary>
		[Localization.C1Description("Style.Selected", "Gets style containing display attributes that determine the general appearance of the selected element on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterEditorSelectedStyle Selected
		{
			get { return (DataFilterEditorSelectedStyle)GetProperty("Selected"); }
			internal set { this.SetProperty("Selected", value); }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeSelected()
		{
			// This checks the nested Selected wrapper, whose default is Editor.Selected in the
			// default theme.
			return !Selected.IsDefault;
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetSelected()
		{
			Selected.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the selected element on the screen when the cursor is over it.
		/// </summary>
		[Localization.C1Description("Style.Selected", "Gets style containing display attributes that determine the general appearance of the selected element on the screen when the cursor is over it.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterEditorHotSelectedStyle HotSelected
		{
			get { return (DataFilterEditorHotSelectedStyle)GetProperty("HotSelected"); }
			internal set { this.SetProperty("HotSelected", value); }
		}

		/// <summary>
		/// Determines whether the user-default value should be persisted at design time.
		/// </summary>
		/// <returns>true if the user default should be preserved; otherwise, false.</returns>
		protected bool ShouldSerializeHotSelected()
		{
			// HotSelected compares against Editor.HotSelected in the default theme through its own
			// IsDefault.
			return !HotSelected.IsDefault;
		}

		/// <summary>
		/// Resets default value.
		/// </summary>
		protected void ResetHotSelected()
		{
			HotSelected.Reset();
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).Editor; }
		}
	}

	/// <summary>
	/// Represents visual style for editor in state when the cursor is over it.
	/// </summary>
	public class DataFilterEditorHotStyle : BaseSubItemStyle
	{
		/// <summary>
		/// This wraps the style object stored in the editor's Style.Hot slot.
		/// </summary>
		internal DataFilterEditorHotStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\Editor\\Hot";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).Editor.Hot; }
		}
	}

	/// <summary>
	/// Represents visual style for editor in state when the cursor is pressed down.
	/// </summary>
	public class DataFilterEditorSelectedStyle : BaseSubItemStyle
	{
		/// <summary>
		/// The style passed in is the editor's Style.Pressed object, although this class and its
		/// Root use the name Selected.
		/// </summary>
		internal DataFilterEditorSelectedStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\Editor\\Selected";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).Editor.Selected; }
		}
	}

	/// <summary>
	/// Represents visual style for editor in state when the cursor is pressed down and is over it.
	/// </summary>
	public class DataFilterEditorHotSelectedStyle : BaseSubItemStyle
	{
		/// <summary>
		/// The style passed in is the editor's Style.HotPressed object.
		/// </summary>
		internal DataFilterEditorHotSelectedStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\Editor\\HotSelected";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).Editor.HotSelected; }
		}
	}

	/// <summary>
	/// Represents visual style for editor arrow element.
	/// </summary>
	public class DataFilterArrowStyle : BaseItemStyle
	{
		internal DataFilterArrowStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterArrowStyle")
		{
			Root = "C1DataFilter\\C1DataFilter\\Editor\\Arrow";

			// Fresh Hot and Pressed styles are created before the wrappers, so the wrappers bind
			// to these arrow-specific objects.
			Style.Hot = new C1.Framework.Style(Name + ".Hot");
			Style.Pressed = new C1.Framework.Style(Name + ".Pressed");

			// The wrappers capture the objects assigned just above. Replacing the slots afterwards
			// would leave the wrappers pointing at the old styles.
			Hot = new DataFilterArrowHotStyle(provider, Style.Hot);
			Pressed = new DataFilterArrowPressedStyle(provider, Style.Pressed);
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).Editor.Arrow; }
		}
	}

	/// <summary>
	/// Represents visual style for editor arrow element in state when the cursor is over it.
	/// </summary>
	public class DataFilterArrowHotStyle : BaseSubItemStyle
	{
		internal DataFilterArrowHotStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\Editor\\Arrow\\Hot";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).Editor.Arrow.Hot; }
		}
	}

	/// <summary>
	/// Represents visual style for editor arrow element in state when the cursor is pressed down and is over it.
	/// </summary>
	public class DataFilterArrowPressedStyle : BaseSubItemStyle
	{
		internal DataFilterArrowPressedStyle(DataFilterThemeProvider provider, C1.Framework.Style style)
			: base(provider, style)
		{
			Root = "C1DataFilter\\C1DataFilter\\Editor\\Arrow\\Pressed";
		}

		internal override C1Themes.BaseStyle DefaultStyle
		{
			get { return ((DataFilterTheme)ThemeProvider.DefaultTheme).Editor.Arrow.Pressed; }
		}
	}
}
