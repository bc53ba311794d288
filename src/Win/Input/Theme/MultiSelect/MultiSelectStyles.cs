/*
 * Groups the MultiSelect control's visual styles: the drop-down button lives in this theme's style
 * collection, while the tag editor and check list styles are reached through the
 * MultiSelectThemeProvider. Reset and ApplyTheme update all three with events suppressed, then
 * raise one PropertyChanged named MultiSelectStyles.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Input.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
	public class MultiSelectStyles : BaseTheme
	{
		#region constructors
		internal MultiSelectStyles(MultiSelectThemeProvider themeProvider) : base(themeProvider)
		{
		}

        public MultiSelectStyles(MultiSelectStyles prototype) : base(prototype)
		{
			// This call picks the private MultiSelectStyles overload; it runs after the base
			// constructor cloned the collection, merges the prototype's button into the copy and
			// raises one change event.
			CloneProperties(prototype);
		}

        internal MultiSelectStyles(MultiSelectStyles prototype, MultiSelectThemeProvider provider) : base(prototype, provider)
		{
			CloneProperties(prototype);
		}
		#endregion

		#region properties
		[C1Description("MultiSelectStyles.DropDownButton", "Gets or sets style contains display attributes that determine the appearance of DropDownButton element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DropDownButtonStyle DropDownButton
		{
			// Each read wraps the stored style anew, so edits persist in the collection; the
			// setter stores a clone of the given style.
			get { return new DropDownButtonStyle(GetStyle("DropDownButton")) { ThemeProvider = ThemeProvider }; }
			set { SetStyle(value.Style, "DropDownButton"); }
		}
		internal bool ShouldSerializeDropDownButton()
		{
			return !DropDownButton.IsDefault;
		}
		internal void ResetDropDownButton()
		{
			DropDownButton.Reset();
		}

		[C1Description("MultiSelectStyles.TagEditor", "Gets or sets style contains display attributes that determine the appearance of TagEditor element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TagEditorStyles TagEditor
		{
			// Null when the tag editor provider or its current theme is missing, or when that
			// theme isn't TagEditorStyles.
			get { return TagEditorThemeProvider?.CurrentTheme as TagEditorStyles; }
			set { if (TagEditorThemeProvider != null) TagEditorThemeProvider.CurrentTheme = value; }
		}
		internal bool ShouldSerializeTagEditor()
		{
			return !TagEditor.IsDefault;
		}
		internal void ResetTagEditor()
		{
			TagEditor.Reset();
		}
		private TagEditorThemeProvider TagEditorThemeProvider
		{
			// The cast requires the provider to be a MultiSelectThemeProvider.
			get { return ((MultiSelectThemeProvider)ThemeProvider).TagEditorThemeProvider; }
		}

		[C1Description("MultiSelectStyles.CheckList", "Gets or sets style contains display attributes that determine the appearance of CheckList element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CheckListStyles CheckList
		{
			// Read-only: the check list styles belong to the C1CheckList on the provider, so they
			// are reset and serialized through that control.
			get { return CheckListInternal.Styles; }
		}
		internal bool ShouldSerializeCheckList()
		{
			return CheckListInternal.ShouldSerializeStylesInternal();
		}
		internal void ResetCheckList()
		{
			CheckListInternal.ResetStyles();
		}
		private C1CheckList CheckListInternal
		{
			get { return ((MultiSelectThemeProvider)ThemeProvider).CheckList; }
		}

        #endregion

        #region Helpers
        private void CloneProperties(MultiSelectStyles prototype)
		{
			FiresEvent = false;

			// Merge copies the prototype's button values into the stored style that the new
			// wrapper points to.
			DropDownButton.Merge(prototype.DropDownButton.Style);

			FiresEvent = true;
			OnPropertyChanged(this, new PropertyChangedEventArgs("MultiSelectStyles"));
		}
		#endregion

		#region methods
		internal override void SetFont(Font font)
		{
			// A null font leaves the check list font unchanged but is still passed on to the tag
			// editor.
			if (font != null)
				CheckList.Font = font;
			TagEditor?.SetFont(font);
		}

		internal override bool IsDefault
		{
			get
			{
				return DropDownButton.IsDefault 
                    && !ShouldSerializeCheckList() && TagEditor.IsDefault;
			}
		}

		[C1Description("Theme.Reset", "Reset all styles to default.")]
		public override void Reset()
		{
			FiresEvent = false;
			DropDownButton.Reset();
			TagEditor.Reset();
			ResetCheckList();
			FiresEvent = true;

			OnPropertyChanged(this, new PropertyChangedEventArgs("MultiSelectStyles"));
		}

		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			FiresEvent = false;
			DropDownButton.ApplyTheme(tp);
			TagEditorThemeProvider.ApplyTheme(tp);
			// The proxy themes the check list as a whole object instead of through a style
			// wrapper.
			tp.ApplyThemeToObject(CheckListInternal);
			FiresEvent = true;

			OnPropertyChanged(this, new PropertyChangedEventArgs("MultiSelectStyles"));
		}
		#endregion
	}
}
