/*
 * A text element styled with a clone of the current theme's tag style, which UpdateStyle re-reads
 * from the shared theme provider each time it is called.
 */
namespace C1.Win.Input
{
	using System.Windows.Forms;

	using C1.Framework;
	using C1.Win.Input.C1Resources;

	internal class HeaderFormatElement : TextElement
	{
		private Theme.MultiSelect.TagEditorThemeProvider _themeProvider;

		public HeaderFormatElement(string text, Theme.MultiSelect.TagEditorThemeProvider themeProvider) : base(text)
		{
			_themeProvider = themeProvider;
			UpdateStyle();
		}

		private Theme.MultiSelect.TagEditorStyles Theme
		{
			get { return _themeProvider.CurrentTheme as Theme.MultiSelect.TagEditorStyles; }
		}


		internal void UpdateStyle()
		{
			Style = Theme.Clone(Theme.Tag.Style);
		}
	}
}
