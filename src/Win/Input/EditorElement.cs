/*
 * Wraps a borderless C1 text box as the typing area of a tag editor, and passes tags, keys, clicks
 * and text changes to its parent when that parent is a TagEditorElement. In Tag mode, typing a
 * separator or pressing Enter turns the text into a tag, and Backspace on an empty box removes the
 * preceding tag. In Text mode, Enter asks the owner to rewrite the text around the caret. Each
 * text change raises AutoCompleting and may splice the suggested completion in at the caret, with
 * two flags guarding against re-entry. Styling comes from the shared theme provider.
 */
namespace C1.Win.Input
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;

	using C1.Framework;
	using C1.Win.Input.Internal;
	using C1.Win.Input.C1Resources;

	internal class EditorElement : ControlHostElement, IDisposable
	{
		private Theme.MultiSelect.TagEditorThemeProvider _themeProvider;

		public EditorElement(Theme.MultiSelect.TagEditorThemeProvider themeProvider)
		{
			_themeProvider = themeProvider;
			// The text box must exist before the handlers below are attached and before
			// UpdateStyles runs, because UpdateStyles writes the box's DisabledForeColor.
			Control = CreateC1TextBoxControl();
			var textBox = TextBox;
			if (textBox != null)
			{
				textBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
				textBox.MouseDown += new MouseEventHandler(TextBox_MouseDown);
				textBox.TextChanged += new EventHandler(TextBox_TextChanged);
				textBox.MouseEnter += new EventHandler(TextBox_MouseEnter);
				textBox.MouseLeave += new EventHandler(TextBox_MouseLeave);
			}
			UpdateStyles();
		}

		public EditorElement(string text, Theme.MultiSelect.TagEditorThemeProvider themeProvider) : this(themeProvider)
		{
			Text = text;
		}

		/// <summary>
		/// The getter returns the box's text only while it is being edited or holds a non-DBNull
		/// value. Otherwise it returns empty, so the placeholder shown through NullText is never
		/// read back as typed text.
		/// </summary>
		public string Text
		{
			get
			{
				var textBox = TextBox;
				if (textBox != null && (textBox.EditMode || textBox.Value != DBNull.Value))
					return textBox.Text;
				else
					return string.Empty;
			}
			set
			{
				var textBox = TextBox;
				if (textBox != null)
				{
					textBox.Text = value;
				}
			}
		}

		/// <summary>
		/// Falls back to Tag mode when the element is not parented by a TagEditorElement.
		/// </summary>
		private DisplayMode DisplayMode
		{
			get
			{
				var tagEditorElement = Owner;
				if (tagEditorElement != null)
				{
					return tagEditorElement.DisplayMode;
				}
				else
					return DisplayMode.Tag;
			}
		}

		private TagEditorElement Owner
		{
			get { return base.Parent as TagEditorElement; }
		}

		/// <summary>
		/// Is null without an owner, and then PlaceTagOnSeparator never matches.
		/// </summary>
		private string Separator
		{
			get
			{
				var tagEditorElement = Owner;
				if (tagEditorElement != null)
				{
					return tagEditorElement.Separator;
				}
				else
					return null;
			}
		}

		private C1TextBoxInternal TextBox
		{
			get { return Control as C1TextBoxInternal; }
		}

		/// <summary>
		/// _completing is true while TextChanged raises AutoCompleting and splices text in, so the
		/// TextChanged that the splice raises returns early. Backspace and Delete set
		/// _completingText so the change they cause is not auto-completed. Both flags are cleared
		/// at the end of each TextChanged.
		/// </summary>
		private bool _completing = false;
		private bool _completingText = false;

		public event AutoCompletingEventHandler AutoCompleting;

		/// <summary>
		/// Detaches the five handlers added in the constructor. Removing fresh delegates works
		/// because delegates compare equal by target and method.
		/// </summary>
		public void Dispose()
		{
			var textBox = TextBox;
			if (textBox != null)
			{
				textBox.KeyDown -= new KeyEventHandler(TextBox_KeyDown);
				textBox.MouseDown -= new MouseEventHandler(TextBox_MouseDown);
				textBox.TextChanged -= new EventHandler(TextBox_TextChanged);
				textBox.MouseEnter -= new EventHandler(TextBox_MouseEnter);
				textBox.MouseLeave -= new EventHandler(TextBox_MouseLeave);
			}
		}

		/// <summary>
		/// The box shows NullText while its value is DBNull. Because empty text is stored as null,
		/// this acts as the placeholder.
		/// </summary>
		public void UpdatePlaceholder(string text)
		{
			var textBox = TextBox;
			if (textBox != null)
			{
				var fi = textBox.DisplayFormat;
				if (fi != null)
				{
					fi.NullText = text;
				}
			}
		}

		/// <summary>
		/// Tag mode always keeps a single line, while Text mode goes multiline only when tagWrap is
		/// true.
		/// </summary>
		internal void UpdateTagWrap(bool tagWrap)
		{
			var textBox = TextBox;
			if (DisplayMode == DisplayMode.Tag)
			{
				textBox.Multiline = false;
			}
			else
			{
				textBox.Multiline = tagWrap;
			}
		}

		private void OnAutoCompleting(AutoCompletingEventArgs e)
		{
			if (AutoCompleting != null)
				AutoCompleting(this, e);
		}

		/// <summary>
		/// Returns true whenever an owner exists, whether or not the owner accepted the tag. The
		/// box is cleared only when the owner accepted it and the mode is Tag.
		/// </summary>
		private bool PlaceTagToViewModel(string text)
		{
			var tagEditorElement = Owner;
			if (tagEditorElement != null)
			{
				if (tagEditorElement.PlaceTagToViewModel(text))
				{
					if (DisplayMode == DisplayMode.Tag)
					{
						Clear();
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Example: with separator "," and text "red," the ending is ",", so "red" is placed. Text
		/// shorter than the separator, or no separator at all, returns false without placing
		/// anything.
		/// </summary>
		private bool PlaceTagOnSeparator(string text)
		{
			if (!string.IsNullOrEmpty(Separator) && text.Length >= this.Separator.Length)
			{
				var ending = text.Substring(text.Length - Separator.Length);

				if (Separator == ending)
				{
					return PlaceTagToViewModel(text.Substring(0, text.Length - Separator.Length));
				}
			}
			return false;
		}

		private void Clear()
		{
			var textBox = TextBox;
			if (textBox != null)
			{
				textBox.Clear();
			}
		}

		/// <summary>
		/// EmptyAsNull stores empty text as DBNull, which both the Text getter and the placeholder
		/// rely on.
		/// </summary>
		private C1TextBoxInternal CreateC1TextBoxControl()
		{
			var textbox = new C1TextBoxInternal() { BorderStyle = BorderStyle.None };
			textbox.DisplayFormat.EmptyAsNull = true;
			return textbox;
		}

		private void FindTextInDropDown(string text)
		{
			var tagEditorElement = Owner;
			if (tagEditorElement != null)
			{
				tagEditorElement.FindTextInDropDown(text);
			}
		}

		/// <summary>
		/// Without an owner the text comes back unchanged, so Enter in Text mode then does nothing.
		/// </summary>
		private string PlaceTagToText(string tagText, int position)
		{
			var tagEditorElement = Owner;
			if (tagEditorElement != null)
			{
				return tagEditorElement.PlaceTagToText(tagText, position);
			}
			return tagText;
		}

		/// <summary>
		/// Theme changes reach the base text box only through ThemeChangedInternal. It raises
		/// _allowThemeChanging for the length of one call, so a direct ThemeChanged call on this
		/// type is ignored.
		/// </summary>
		private class C1TextBoxInternal : C1.Win.C1Input.C1TextBox
		{
			private bool _allowThemeChanging = false;
			public void ThemeChangedInternal(object newTheme)
			{
				_allowThemeChanging = true;
				ThemeChanged(newTheme);
				_allowThemeChanging = false;
			}

			public void ThemeChanged(object newTheme)
			{
				if (_allowThemeChanging)
				{
					base.ThemeChanged(newTheme);
				}
			}
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Return:
					if (DisplayMode == DisplayMode.Text)
					{
						// Text mode: the owner rebuilds the text around the caret. If the text
						// changed, the caret moves just past the first separator at or after its
						// old spot, clamped to the text length. Example: with separator ", ", old
						// caret 1 and new text "a, b", IndexOf returns 1, so the caret lands at 3.
						string tagText = PlaceTagToText(Text, TextBox.SelectionStart);

						if (Text != tagText)
						{
							int position = TextBox.SelectionStart;

							Text = tagText;

							// The old caret may lie past the end of a shorter rewritten text, and
							// IndexOf throws for a start index beyond the length.
							if (position > tagText.Length)
								position = tagText.Length;

							int mindex = tagText.IndexOf(Separator, position);

							mindex += Separator.Length;

							TextBox.SelectionStart = mindex > tagText.Length ? tagText.Length : mindex;

							e.Handled = true;
						}
					}
					else
					{
						// In Tag mode, Enter is marked handled whenever an owner exists.
						e.Handled = PlaceTagToViewModel(Text);
					}
					break;
				case Keys.Back:
					// Backspace on an empty box in Tag mode deletes the tag before the editor
					// instead of editing text. In both modes, Backspace and Delete suppress
					// auto-completion for the change they cause.
					if (DisplayMode == DisplayMode.Tag)
					{
						e.Handled = RemoveTagOnBackspace();
					}
					_completingText = true;
					break;
				case Keys.Delete:
					_completingText = true;
					break;
				case Keys.Up:
					if (e.Alt)
					{
						HandleAltUp();
					}
					break;
				case Keys.Down:
					if (e.Alt)
					{
						HandleAltDown();
						// forced to find completion item in the dropdown using untrimmed editor text
						FindTextInDropDown(Text);
					}
					break;
			}

			// Each key, handled or not, is also forwarded to the owner.
			HandleKeyDown(e);
		}

		private void HandleKeyDown(KeyEventArgs e)
		{
			var tagEditorElement = Owner;
			if (tagEditorElement != null)
			{
				tagEditorElement.HandleKeyDown(e);
			}
		}

		private void HandleAltDown()
		{
			var tagEditorElement = Owner;
			if (tagEditorElement != null)
			{
				tagEditorElement.HandleAltDown();
			}
		}

		private void HandleAltUp()
		{
			var tagEditorElement = Owner;
			if (tagEditorElement != null)
			{
				tagEditorElement.HandleAltUp();
			}
		}

		private void TextBox_MouseDown(object sender, MouseEventArgs e)
		{
			TagEditorElement tagEditorElement = Owner;
			if (tagEditorElement != null)
			{
				tagEditorElement.OnEditorElementClicked(e);
			}

			Invalidate();
		}

		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			C1TextBoxInternal textbox = TextBox;
			string text = Text;
			string tagCandidate = string.Empty;

			// Tag mode first tries to turn a trailing separator into a tag, then uses the whole
			// text as the completion candidate. Text mode lets the owner process the new text and
			// takes as the candidate what GetTagCandidate returns for the text, separator and
			// selection.
			if (DisplayMode == DisplayMode.Tag)
			{
				PlaceTagOnSeparator(text);
				FindTextInDropDown(text);

				tagCandidate = text;
			}
			else
			{
				var tagEditorElement = Owner;
				if (tagEditorElement != null)
				{
					tagEditorElement.ProcessEditorTextChanged(text);
				}

				if (textbox != null)
				{
					tagCandidate = TextWorkerService.GetTagCandidate(text, Separator, textbox.SelectionStart, TextBox.SelectionLength);
				}
			}

			// The nested TextChanged raised by the splice below lands here and only resets the
			// flags.
			if (_completing)
			{
				this._completingText = false;
				this._completing = false;
				return;
			}

			_completing = true;

			var args = new AutoCompletingEventArgs(tagCandidate);
			OnAutoCompleting(args);

			string completeText = args.CompleteText;

			// Splices in at the caret only the part of the completion beyond the candidate, then
			// selects it so further typing replaces it. Example: text "ap", caret 2, candidate
			// "ap" and completion "apple" give "ap" + "ple" = "apple", with "ple" selected from 2
			// for length 3.
			if (textbox != null && !_completingText && !args.Cancel && !string.IsNullOrEmpty(completeText))
			{
				int selectionStart = textbox.SelectionStart;
				int selectionLength = completeText.Length - tagCandidate.Length;  // select the chars we inserted

				string newText = text.Substring(0, selectionStart) + completeText.Substring(tagCandidate.Length) + text.Substring(selectionStart);

				Text = newText;

				textbox.Select(selectionStart, selectionLength);
			}

			this._completingText = false;
			this._completing = false;
		}

		/// <summary>
		/// Mirrors the hosted box's hover state onto the element so that the Hot style applies.
		/// </summary>
		private void TextBox_MouseEnter(object sender, EventArgs e)
		{
			IsHot = true;
		}

		private void TextBox_MouseLeave(object sender, EventArgs e)
		{
			IsHot = false;
		}

		/// <summary>
		/// Returns true, which marks Backspace as handled, only when the box is empty and an owner
		/// exists.
		/// </summary>
		private bool RemoveTagOnBackspace()
		{
			var tagEditorElement = Owner;

			if (string.IsNullOrEmpty(Text) && tagEditorElement != null)
			{
				tagEditorElement.RemoveTagBeforeEditorFromViewModel();
				return true;
			}
			return false;
		}

		public override void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		/// <summary>
		/// Colors are forced to full opacity with FromArgb(255, ...). SettingFont is raised around
		/// the font assignment so that a nested ApplyStyle triggered by it skips the font step.
		/// </summary>
		public override void ApplyStyle()
		{
			var textBox = TextBox;

			if (textBox != null)
			{
				textBox.Enabled = IsEnabled;
				textBox.ForeColor = System.Drawing.Color.FromArgb(255, GetForeColor(this));
				textBox.BackColor = System.Drawing.Color.FromArgb(255, GetBackColor(this));
			}

			if (!SettingFont)
			{
				SettingFont = true;
				textBox.Font = GetFont(this);
				SettingFont = false;
			}
		}

		private Theme.MultiSelect.TagEditorStyles Theme
		{
			get { return _themeProvider.CurrentTheme as Theme.MultiSelect.TagEditorStyles; }
		}

		/// <summary>
		/// Starts from a clone of the theme's common style, then clears border and padding and sets
		/// a Thickness(3) margin in the normal, hot and disabled states alike.
		/// </summary>
		private Style GetStyle()
		{
			Style style = Theme.Clone(Theme.Common.Style);

			style.Border = Thickness.Empty;
			style.Padding = Thickness.Empty;
			style.Margins = new Thickness(3);

			style.Hot.Border = Thickness.Empty;
			style.Hot.Padding = Thickness.Empty;
			style.Hot.Margins = new Thickness(3);

			style.Disabled.Border = Thickness.Empty;
			style.Disabled.Padding = Thickness.Empty;
			style.Disabled.Margins = new Thickness(3);

			return style;
		}

		/// <summary>
		/// Rebuilds the element style from the current theme, then pushes the disabled state's fore
		/// color down to the hosted box.
		/// </summary>
		internal void UpdateStyles()
		{
			Style = GetStyle();

			var textbox = TextBox;
			if (textbox != null)
			{
				textbox.DisabledForeColor = Style.Disabled.ForeColor;
			}
		}


	}
}
