/*
 * Shows a tag as a row holding its text and a remove button, both styled from the shared theme
 * provider. Double-clicks and remove requests go to the parent when it is a TagEditorElement,
 * which updates its view model. UpdateStyle re-clones the tag style and refreshes the button's
 * style as well.
 */
namespace C1.Win.Input
{
	using System;
	using System.Windows.Forms;

	using C1.Framework;
	using C1.Win.Input.C1Resources;

	internal class TagElement : RowPanel
	{
		private Theme.MultiSelect.TagEditorThemeProvider _themeProvider;

		public TagElement(string text, Theme.MultiSelect.TagEditorThemeProvider themeProvider) : this(text, true, themeProvider) { }
		private TagTextElement _tagTextElement = null;
		private TagRemoveButtonElement _tagRemoveButtonElement = null;

		/// <summary>
		/// The text element is added before the button, so it comes first in the row. The button is
		/// hidden when showRemoveButton is false.
		/// </summary>
		public TagElement(string text, bool showRemoveButton, Theme.MultiSelect.TagEditorThemeProvider themeProvider)
		{
			_themeProvider = themeProvider;
			HitTestable = true;
			_tagTextElement = new TagTextElement(text);
			Children.Add(_tagTextElement);
			_tagRemoveButtonElement = new TagRemoveButtonElement(_themeProvider);
			Children.Add(_tagRemoveButtonElement);
			_tagRemoveButtonElement.Visible = showRemoveButton;
			UpdateStyle();
		}

		public bool ShowRemoveButton
		{
			set
			{
				_tagRemoveButtonElement.Visible = value;
			}
		}

		public string Text
		{
			get
			{
				return _tagTextElement.Text;
			}
			set
			{
				_tagTextElement.Text = value;
			}
		}

		private TagEditorElement Owner
		{
			get { return base.Parent as TagEditorElement; }
		}

		public override void OnDoubleClick(System.EventArgs e)
		{
			base.OnDoubleClick(e);

			var owner = Owner;
			if (owner != null)
			{
				owner.TagElementMouseDoubleClick(this);
			}
		}

		/// <summary>
		/// Does nothing when the tag has no TagEditorElement parent.
		/// </summary>
		public void RemoveTag()
		{
			var owner = Owner;

			if (owner != null)
				owner.RemoveTagFromViewModel(this);
		}

		private Theme.MultiSelect.TagEditorStyles Theme
		{
			get { return _themeProvider.CurrentTheme as Theme.MultiSelect.TagEditorStyles; }
		}

		internal void UpdateStyle()
		{
			Style = Theme.Clone(Theme.Tag.Style);
			_tagRemoveButtonElement.UpdateStyle();
		}
	}
}
