/*
 * Supplies themes for the multi-select control, whose MultiSelectStyles holds the tag editor
 * styles and a drop-down button style. EmptyTheme builds new system-color defaults on every read
 * and takes the tag editor part from the separate TagEditorThemeProvider. The CurrentTheme setter
 * has two paths. It can reset to those defaults, which also clears the tag editor and check list
 * themes. Otherwise it installs a new MultiSelectStyles built from the given styles and moves the
 * PropertyChanged subscription onto it.
 */
namespace C1.Win.Input.Theme.MultiSelect
{
    internal class MultiSelectThemeProvider : BaseThemeProvider
    {
        #region Properties

        /// <summary>
        /// Assigned by the owner. EmptyTheme accepts null here, but the reset path of CurrentTheme
        /// calls it directly.
        /// </summary>
        public TagEditorThemeProvider TagEditorThemeProvider { get; set; }

        /// <summary>
        /// Assigned by the owner and called on the reset path of CurrentTheme without a null check.
        /// </summary>
        public C1CheckList CheckList { get; set; }

        public override BaseTheme EmptyTheme
        {
            get
            {
                // A new object on each read, so one caller's changes never reach the defaults
                // another read returns.
                var es = new MultiSelectStyles(this);
                // Null when no tag editor provider is set, because the conditional access yields
                // null and the cast passes it through.
                es.TagEditor = (TagEditorStyles)TagEditorThemeProvider?.EmptyTheme;
                // All four states share one border thickness. Only Disabled switches to inactive
                // border and caption colors, and only the normal state uses gray text.
                es.DropDownButton = new DropDownButtonStyle("DropDownButton")
                {
                    BackColor = System.Drawing.SystemColors.Control,
                    Border = new C1.Framework.Thickness(1, 0, 0, 0),
                    BorderColor = System.Drawing.SystemColors.ActiveBorder,
                    ForeColor = System.Drawing.Color.Gray,
                    Margins = C1.Framework.Thickness.Empty,
                    Padding = new C1.Framework.Thickness(2),
                    Corners = 0,
                    Image = null,
                    Hot = new BaseDropDownButtonStyle("DropDownButton\\Hot")
                    {
                        BackColor = System.Drawing.SystemColors.Control,
                        Border = new C1.Framework.Thickness(1, 0, 0, 0),
                        BorderColor = System.Drawing.SystemColors.ActiveBorder,
                        ForeColor = System.Drawing.SystemColors.ControlText
                    },
                    Pressed = new BaseDropDownButtonStyle("DropDownButton\\Pressed")
                    {
                        BackColor = System.Drawing.SystemColors.Control,
                        Border = new C1.Framework.Thickness(1, 0, 0, 0),
                        BorderColor = System.Drawing.SystemColors.ActiveBorder,
                        ForeColor = System.Drawing.SystemColors.ControlText
                    },
                    HotPressed = new BaseDropDownButtonStyle("DropDownButton\\HotPressed")
                    {
                        BackColor = System.Drawing.SystemColors.Control,
                        Border = new C1.Framework.Thickness(1, 0, 0, 0),
                        BorderColor = System.Drawing.SystemColors.ActiveBorder,
                        ForeColor = System.Drawing.SystemColors.ControlText
                    },
                    Disabled = new BaseDropDownButtonStyle("DropDownButton\\Disabled")
                    {
                        BackColor = System.Drawing.SystemColors.Control,
                        Border = new C1.Framework.Thickness(1, 0, 0, 0),
                        BorderColor = System.Drawing.SystemColors.InactiveBorder,
                        ForeColor = System.Drawing.SystemColors.InactiveCaptionText
                    }
                };
                return es;
            }
        }

        public override BaseTheme CurrentTheme
        {
            get
            {
                return base.CurrentTheme;
            }
            set
            {
                // Any value that is not MultiSelectStyles, null included, is handled as a return
                // to the built-in defaults.
                if (!(value is MultiSelectStyles es))
                {
                    DefaultTheme = EmptyTheme;
                    // The tag editor drops its themed defaults too, as the check list does below.
                    TagEditorThemeProvider.ApplyTheme(null);
                    CheckList.ThemeChanged(null);
                    // The nested assignment passes DefaultTheme, a MultiSelectStyles, so it takes
                    // the branch below. A current theme that already reports default is kept as
                    // is.
                    if (!CurrentTheme.IsDefault)
                        CurrentTheme = DefaultTheme;
                    return;
                }
                // Assigning the instance already held does nothing, so no new theme and no change
                // event.
                if (CurrentTheme == es)
                    return;
                // Unhooking first stops the replaced theme from still forwarding its changes to
                // this provider.
                if (CurrentTheme != null)
                    CurrentTheme.PropertyChanged -= OnPropertyChanged;
                // The stored theme is a new instance built from es and bound to this provider, not
                // es itself.
                base.CurrentTheme = new MultiSelectStyles(es, this);
                CurrentTheme.PropertyChanged += OnPropertyChanged;
                // Raised once after the swap, under the name MultiSelectStyles.
                OnPropertyChanged("MultiSelectStyles");
            }
        }

        #endregion Properties
    }
}
