/*
 * Supplies themes for the tag editor. EmptyTheme builds a new TagEditorStyles from system colors
 * and the default font on every read. It sets Common, Tag and RemoveButton together with their
 * Hot, Pressed and Disabled states. The CurrentTheme setter either falls back to those defaults or
 * installs a new TagEditorStyles built from the given one. In the second case it moves the
 * PropertyChanged subscription from the old theme to the new one.
 */
namespace C1.Win.Input.Theme.MultiSelect
{
    internal class TagEditorThemeProvider : BaseThemeProvider
    {
        public override BaseTheme EmptyTheme
        {
            get
            {
                // A separate object on each read, so changing one empty theme never affects
                // another.
                var es = new TagEditorStyles(this);
                // Font, Margins and Padding are set before Hot and Disabled. The Hot and Disabled
                // setters merge the given state and then copy these normal-state values into it.
                es.Common = new TagEditorCommonStyle("Common")
                {
                    BackColor = System.Drawing.SystemColors.Window,
                    Border = 1,
                    BorderColor = System.Drawing.SystemColors.ActiveBorder,
                    ForeColor = System.Drawing.SystemColors.ControlText,
                    Font = System.Drawing.SystemFonts.DefaultFont,
                    Margins = C1.Framework.Thickness.Empty,
                    Padding = new C1.Framework.Thickness(1),
                    Hot = new BaseTagEditorCommonStyle("Common\\Hot")
                    {
                        BackColor = System.Drawing.SystemColors.Window,
                        Border = 1,
                        BorderColor = System.Drawing.SystemColors.ActiveBorder,
                        ForeColor = System.Drawing.SystemColors.ControlText
                    },
                    Disabled = new BaseTagEditorCommonStyle("Common\\Disabled")
                    {
                        BackColor = System.Drawing.SystemColors.Control,
                        Border = 1,
                        BorderColor = System.Drawing.SystemColors.InactiveBorder,
                        ForeColor = System.Drawing.SystemColors.InactiveCaptionText
                    }
                };
                // Tag is the only element with a Pressed state. Common and Tag use Window as the
                // back color in their normal and hot states and Control when disabled.
                es.Tag = new TagStyle("Tag")
                {
                    BackColor = System.Drawing.SystemColors.Window,
                    Border = 1,
                    BorderColor = System.Drawing.SystemColors.ActiveBorder,
                    ForeColor = System.Drawing.SystemColors.ControlText,
                    Corners = 0,
                    Margins = new C1.Framework.Thickness(1, 1, 2, 2),
                    Padding = new C1.Framework.Thickness(4, 1, 2, 1),
                    Hot = new BaseTagStyle("Tag\\Hot")
                    {
                        BackColor = System.Drawing.SystemColors.Window,
                        Border = 1,
                        BorderColor = System.Drawing.SystemColors.ActiveBorder,
                        ForeColor = System.Drawing.SystemColors.ControlText
                    },
                    Pressed = new BaseTagStyle("Tag\\Pressed")
                    {
                        BackColor = System.Drawing.SystemColors.Window,
                        Border = 1,
                        BorderColor = System.Drawing.SystemColors.ActiveBorder,
                        ForeColor = System.Drawing.SystemColors.ControlText
                    },
                    Disabled = new BaseTagStyle("Tag\\Disabled")
                    {
                        BackColor = System.Drawing.SystemColors.Control,
                        Border = 1,
                        BorderColor = System.Drawing.SystemColors.InactiveBorder,
                        ForeColor = System.Drawing.SystemColors.InactiveCaptionText
                    }
                };
                // Stays transparent in every state, with an empty border thickness and no image.
                // Image set to null also keeps ShouldSerializeImage false.
                es.RemoveButton = new RemoveButtonStyle("RemoveButton")
                {
                    BackColor = System.Drawing.Color.Transparent,
                    Border = C1.Framework.Thickness.Empty,
                    BorderColor = System.Drawing.SystemColors.ActiveBorder,
                    ForeColor = System.Drawing.SystemColors.ControlText,
                    Margins = new C1.Framework.Thickness(3,1,1,1),
                    Padding = C1.Framework.Thickness.Empty,
                    Corners = 0,
                    Image = null,
                    Hot = new BaseRemoveButtonStyle("RemoveButton\\Hot")
                    {
                        BackColor = System.Drawing.Color.Transparent,
                        Border = C1.Framework.Thickness.Empty,
                        BorderColor = System.Drawing.SystemColors.ActiveBorder,
                        ForeColor = System.Drawing.SystemColors.ControlText
                    },
                    Disabled = new BaseRemoveButtonStyle("RemoveButton\\Disabled")
                    {
                        BackColor = System.Drawing.Color.Transparent,
                        Border = C1.Framework.Thickness.Empty,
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
                // Null or any other type resets DefaultTheme to a newly built empty theme.
                if (!(value is TagEditorStyles es))
                {
                    DefaultTheme = EmptyTheme;
                    // The nested assignment passes a TagEditorStyles, so it runs the branch below.
                    // A current theme that already reports default is kept.
                    if (!CurrentTheme.IsDefault)
                        CurrentTheme = DefaultTheme;
                    return;
                }
                // Assigning the instance already held does nothing, so no rebuild and no event.
                if (CurrentTheme == es)
                    return;
                // Unhooking first stops the replaced theme from still raising this provider's
                // change handler.
                if (CurrentTheme != null)
                    CurrentTheme.PropertyChanged -= OnPropertyChanged;
                // The constructor's CloneProperties merges Common, Tag and RemoveButton from es.
                // The installed theme is therefore a separate object bound to this provider.
                base.CurrentTheme = new TagEditorStyles(es, this);
                CurrentTheme.PropertyChanged += OnPropertyChanged;
                // Raised once after the swap, under the name TagEditorStyles.
                OnPropertyChanged("TagEditorStyles");
            }
        }
    }
}
