/*
 * Groups the tag editor's three element styles, Common, Tag and RemoveButton, into one theme. Each
 * property reads a named style from the theme and wraps it in a new typed object on every access.
 * Its setter stores the given style back under the same name. Copying, resetting and applying a
 * theme change all three with events switched off, then raise a single TagEditorStyles change.
 */
using System.ComponentModel;
using C1.Win.C1Themes.Shared;
using C1.Win.Input.Localization;
using System;
using C1.Framework;

namespace C1.Win.Input.Theme.MultiSelect
{
    /// <summary>
    /// The styles collection of C1TagEditor element.
    /// </summary>
    public class TagEditorStyles: BaseTheme
    {
        internal TagEditorStyles(TagEditorThemeProvider themeProvider) : base(themeProvider)
        {
        }

        /// <summary>
        /// After the base constructor, CloneProperties merges each element style from the prototype
        /// into this theme.
        /// </summary>
        public TagEditorStyles(TagEditorStyles prototype) : base(prototype)
        {

            CloneProperties(prototype);
        }

        internal TagEditorStyles(TagEditorStyles prototype, TagEditorThemeProvider provider) : base(prototype,
            provider)
        {

            CloneProperties(prototype);
        }

        #region Serializable styles

        /// <summary>
        /// Style contains display attributes that determine the appearance of C1TagEditor control on the screen.
        /// </summary>
        [C1Description("TagEditorStyles.Common", "Gets or sets style contains display attributes that determine the appearance of C1TagEditor control on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TagEditorCommonStyle Common
        {
            get
            {
                // Each read returns a new wrapper around the style stored as Common, with this
                // theme's provider attached.
                return new TagEditorCommonStyle(GetStyle("Common")) { ThemeProvider = ThemeProvider };
            }
            set
            {
                // Stores value's style under the name Common.
                SetStyle(value.Style, "Common");
            }
        }

        internal bool ShouldSerializeCommon()
        {
            return !Common.IsDefault;
        }
        internal void ResetCommon()
        {
            Common.Reset();
        }

        /// <summary>
        /// Style contains display attributes that determine the appearance of tag element on the screen.
        /// </summary>
        [C1Description("TagEditorStyles.Tag", "Gets or sets style contains display attributes that determine the appearance of tag element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TagStyle Tag
        {
            get
            {
                // A new wrapper around the style stored as Tag on each read.
                return new TagStyle(GetStyle("Tag")) { ThemeProvider = ThemeProvider };
            }
            set
            {
                SetStyle(value.Style, "Tag");
            }
        }

        internal bool ShouldSerializeTag()
        {
            return !Tag.IsDefault;
        }

        internal void ResetTag()
        {
            Tag.Reset();
        }

        /// <summary>
        /// Style contains display attributes that determine the appearance of RemoveButton element on the screen.
        /// </summary>
        [C1Description("TagEditorStyles.RemoveButton", "Gets or sets style contains display attributes that determine the appearance of RemoveButton element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RemoveButtonStyle RemoveButton
        {
            get
            {
                // A new wrapper around the style stored as RemoveButton on each read. It uses the
                // constructor that leaves sub-style names as they are.
                return new RemoveButtonStyle(GetStyle("RemoveButton")) { ThemeProvider = ThemeProvider };
            }
            set
            {
                SetStyle(value.Style, "RemoveButton");
            }
        }

        internal bool ShouldSerializeRemoveButton()
        {
            return !RemoveButton.IsDefault;
        }

        internal void ResetRemoveButton()
        {
            RemoveButton.Reset();
        }

        #endregion Serializable styles

        private void CloneProperties(TagEditorStyles prototype)
        {
            // Events stay off while the three merges run, so listeners get one notification
            // instead of one per changed value.
            FiresEvent = false;
            Common.Merge(prototype.Common.Style);
            Tag.Merge(prototype.Tag.Style);
            RemoveButton.Merge(prototype.RemoveButton.Style);
            FiresEvent = true;
            OnPropertyChanged(this, new PropertyChangedEventArgs("TagEditorStyles"));
        }

        internal override void SetFont(System.Drawing.Font font)
        {
            // The Common font setter also puts the font on the hot and disabled states.
            Common.Font = font;
        }

        #region overrides

        internal override bool IsDefault
        {
            // Default only when all three element styles report default.
            get { return Common.IsDefault && Tag.IsDefault && RemoveButton.IsDefault; }
        }

        /// <summary>
        /// Reset all styles to default
        /// </summary>
        [C1Description("Theme.Reset", "Reset all styles to default.")]
        public override void Reset()
        {
            // The same batch as CloneProperties: each element is reset silently, followed by one
            // change event.
            FiresEvent = false;
            Common.Reset();
            Tag.Reset();
            RemoveButton.Reset();
            FiresEvent = true;
            OnPropertyChanged(this, new PropertyChangedEventArgs("TagEditorStyles"));
        }

        internal override void ApplyTheme(C1ThemeProxy tp)
        {
            // Applies the theme to each element in turn, again batched into one change event.
            FiresEvent = false;
            Common.ApplyTheme(tp);
            Tag.ApplyTheme(tp);
            RemoveButton.ApplyTheme(tp);
            FiresEvent = true;
            OnPropertyChanged(this, new PropertyChangedEventArgs("TagEditorStyles"));
        }

        #endregion
    }


}
