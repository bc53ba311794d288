/*
 * Wraps a framework style as one state of the tag editor's Common element. Init builds the theme
 * key root from the name, and DefaultStyle finds the same state in the provider's default theme.
 * TagEditorCommonStyle creates these wrappers around its Hot and Disabled sub-styles.
 */
using System;

namespace C1.Win.Input.Theme.MultiSelect
{
    /// <summary>
    /// <para>The style for Base Common element.</para>
    /// </summary>
    public class BaseTagEditorCommonStyle: BaseContentStyle
    {
        private string c_root = @"C1Input\C1MultiSelect\C1TagEditor\";

        internal BaseTagEditorCommonStyle(string name) : base(name)
        {
            Init();
        }

        internal BaseTagEditorCommonStyle(C1.Framework.Style style) : base(style)
        {
            Init();
        }

        internal BaseTagEditorCommonStyle(C1.Framework.Style style, string name) : base(style, name)
        {
            Init();
        }

        private void Init()
        {
            // The name Common\Hot gives the key root C1Input\C1MultiSelect\C1TagEditor\Common\Hot.
            Root = c_root + Name;
        }

        internal override BasePropStyle DefaultStyle
        {
            get
            {
                // Without a provider this returns null. Names other than the three cases throw
                // instead of falling back.
                if (ThemeProvider == null)
                    return null;
                var ds = ((TagEditorStyles)ThemeProvider.DefaultTheme).Common;
                switch (Name)
                {
                    case "Common":
                        return ds;
                    case @"Common\Hot":
                        return ds.Hot;
                    case @"Common\Disabled":
                        return ds.Disabled;
                    default:
                        throw new Exception("Unknown style name!");
                }
            }
        }


    }
}
