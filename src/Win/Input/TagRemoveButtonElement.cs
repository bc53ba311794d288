/*
 * A remove button for a tag, whose image is tinted with theme colors and which asks its parent
 * TagElement to remove the tag.
 */
namespace C1.Win.Input
{
	using System.Windows.Forms;
	using System.Drawing;

	using C1.Framework;
	using C1.Win.Input.C1Resources;

	internal class TagRemoveButtonElement : ButtonElement
	{
		private ImageWorkerService _iws;
		private Theme.MultiSelect.TagEditorThemeProvider _themeProvider;

		public TagRemoveButtonElement(Theme.MultiSelect.TagEditorThemeProvider themeProvider)
		{
			_themeProvider = themeProvider;
			_iws = new ImageWorkerService();
			UpdateStyle();
		}

		private TagElement Owner
		{
			get { return base.Parent as TagElement; }
		}

		/// <summary>
		/// Removal happens on mouse down, not on release.
		/// </summary>
		public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);

			TagElement owner = Owner;
			if (owner != null)
			{
				owner.RemoveTag();
			}
		}

		private Theme.MultiSelect.TagEditorStyles Theme
		{
			get { return _themeProvider.CurrentTheme as Theme.MultiSelect.TagEditorStyles; }
		}

		internal void UpdateStyle()
		{
			Style = Theme.Clone(Theme.RemoveButton.Style);
			// With no theme image, the built-in RemoveButton image is tinted with each state's
			// fore color; otherwise the theme's own image is tinted the same way.
			if(Style.BackImage == null)
			{
				Style.BackImage = _iws.GetColoredImage("RemoveButton", Style.ForeColor);
				Style.Hot.BackImage = _iws.GetColoredImage("RemoveButton", Style.Hot.ForeColor);
				Style.Disabled.BackImage = _iws.GetColoredImage("RemoveButton", Style.Disabled.ForeColor);
			}
			else
			{
				Style.BackImage = _iws.GetColoredImage(Theme.RemoveButton.Image, Style.ForeColor);
				Style.Hot.BackImage = _iws.GetColoredImage(Theme.RemoveButton.Image, Style.Hot.ForeColor);
				Style.Disabled.BackImage = _iws.GetColoredImage(Theme.RemoveButton.Image, Style.Disabled.ForeColor);
			}

			// The button is sized to the normal-state image plus its margins and padding.
			Width = Style.BackImage.Width + Style.Margins.Width + Style.Padding.Width;
			Height = Style.BackImage.Height + Style.Margins.Height + Style.Padding.Height;
		}
	}
}
