/*
 * Gives the tag editor's state styles a theme root of C1Input\C1MultiSelect\C1TagEditor\ plus the
 * style name, and maps that name to the matching style of the provider's default theme. Each
 * constructor runs Init after the base constructor, which turns off word wrap and sets Root.
 */
using System;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using System.Windows.Forms;
using C1.Win.Input.Theme.MultiSelect;

namespace C1.Win.Input.Theme.MultiSelect
{
	public class BaseTagStyle : BaseContentStyle
	{
		string c_root = @"C1Input\C1MultiSelect\C1TagEditor\";

		internal BaseTagStyle(string name) : base(name)
		{
			Init();
		}

		internal BaseTagStyle(C1.Framework.Style style) : base(style)
		{
			Init();
		}

		internal BaseTagStyle(C1.Framework.Style style, string name) : base(style, name)
		{
			Init();
		}

		private void Init()
		{
			Style.WordWrap = false;
			Root = c_root + Name;
		}

		internal override BasePropStyle DefaultStyle
		{
			get
			{
				if (ThemeProvider == null)
					return null;

				TagStyle defaultStyle = ((TagEditorStyles)ThemeProvider.DefaultTheme).Tag;
				switch (Name)
				{
					case "Tag":
						return defaultStyle;
					case "Tag\\Hot":
						return defaultStyle.Hot;
					case "Tag\\Pressed":
						return defaultStyle.Pressed;
					case "Tag\\Disabled":
						return defaultStyle.Disabled;
					default:
						// Any other name, including one that differs only in case, throws.
						throw new Exception("Unknown style name!");
				}
			}
		}

	}
}
