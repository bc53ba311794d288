/*
 * Wraps a framework style as one state of the tag editor's remove button. Init turns word wrap off
 * and builds the theme key root from the name. DefaultStyle maps the name to the matching entry of
 * the provider's default theme. RemoveButtonStyle creates these wrappers for its Hot and Disabled
 * states, so Init runs again on each read of those properties.
 */
using C1.Framework;
namespace C1.Win.Input.Theme.MultiSelect
{
    /// <summary>
    /// <para>The style for Base RemoveButtonStyle element.</para>
    /// </summary>
    public class BaseRemoveButtonStyle: BaseContentStyle
    {
        private string c_root = @"C1Input\C1MultiSelect\C1TagEditor\";

        internal BaseRemoveButtonStyle(string name) : base(name)
        {
            Init();
        }

        internal BaseRemoveButtonStyle(C1.Framework.Style style) : base(style)
        {
            Init();
        }

        internal BaseRemoveButtonStyle(C1.Framework.Style style, string name) : base(style, name)
        {
            Init();
        }

        void Init()
        {
            Style.WordWrap = false;
            // Root depends on Name, so the name RemoveButton\Hot gives the key root
            // C1Input\C1MultiSelect\C1TagEditor\RemoveButton\Hot.
            Root = c_root + Name;
        }

        internal override BasePropStyle DefaultStyle
        {
            get
            {
                // Without a provider there is no default. Only the three names below are accepted,
                // and any other name throws.
                if (ThemeProvider == null)
                    return null;
                var ds = ((TagEditorStyles)ThemeProvider.DefaultTheme).RemoveButton;
                switch (Name)
                {
                    case "RemoveButton":
                        return ds;
                    case @"RemoveButton\Hot":
                        return ds.Hot;
                    case @"RemoveButton\Disabled":
                        return ds.Disabled;
                    default:
                        throw new System.Exception("Unknown style name!");
                }
            }
        }

    }
}
