/*
 * Wraps a Style for the drop-down button or one of its state sub-styles, turns word wrap off and
 * derives the theme lookup Root from the style name. DefaultStyle maps each known state name to
 * the matching sub-style of the default theme's DropDownButton.
 */
using System;
using C1.Framework;

namespace C1.Win.Input.Theme.MultiSelect
{
    public class BaseDropDownButtonStyle : BaseContentStyle
	{
        #region ctor
        /// <summary>
        /// Field initializers run before the base constructor, so this prefix is already set when
        /// Init runs.
        /// </summary>
        private string c_root = "C1Input\\C1MultiSelect\\";
		internal BaseDropDownButtonStyle(string name) : base(name)
		{
			Init();
		}

        internal BaseDropDownButtonStyle(Style style) : base(style)
		{
			Init();
		}

        internal BaseDropDownButtonStyle(Style style, string name) : base(style, name)
		{
            Init();
        }

        private void Init()
        {
            Style.WordWrap = false;
            // Example: name DropDownButton\Hot gives Root
            // C1Input\C1MultiSelect\DropDownButton\Hot.
            Root = c_root + Name;
        }
        #endregion
        internal override BasePropStyle DefaultStyle
        {
            get
            {
                if (ThemeProvider == null) return null;
                DropDownButtonStyle globalStyle = ((MultiSelectStyles)ThemeProvider.DefaultTheme).DropDownButton;
                switch (Name)
                {
                    case "DropDownButton":
                        return globalStyle;
                    case "DropDownButton\\Hot":
                        return globalStyle.Hot;
                    case "DropDownButton\\Pressed":
                        return globalStyle.Pressed;
                    case "DropDownButton\\HotPressed":
                        return globalStyle.HotPressed;
                    case "DropDownButton\\Disabled":
                        return globalStyle.Disabled;
                    default:
                        // Only the five names above are accepted; with a provider set, any other
                        // Name throws here.
                        throw new Exception("Unknown style name!");
                }
            }
        }
    }
}
