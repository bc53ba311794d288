/*
 * Defines the data filter's theme as eight styles: common, header, filter caption, filter, editor,
 * button, check box and scroll bar. Each is stored as a styled property and created fresh in the
 * constructor. The provider builds the empty theme by seeding each of those styles from the shared
 * BaseThemeProperties categories and then setting borders, padding, word wrap and a few colors
 * itself. Each style reads its defaults back through the provider's DefaultTheme, and Clone copies
 * one theme into a new instance bound to the same provider.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Represents the theme of the <see cref="C1DataFilter"/> control.
    /// </summary>
    public class DataFilterTheme : BaseTheme
    {
        /// <summary>
        /// The StyledPropertyInfo names must match the strings used in the property getters and
        /// setters below. Each sub-style is built with the same provider, so its DefaultStyle
        /// resolves against that provider's default theme.
        /// </summary>
        internal DataFilterTheme(DataFilterThemeProvider provider) : base(provider, "DataFilterTheme", new StyledPropertyInfo("Common", typeof(DataFilterCommonStyle)), new StyledPropertyInfo("Header", typeof(DataFilterHeaderStyle)), new StyledPropertyInfo("FilterCaption", typeof(DataFilterCaptionStyle)), new StyledPropertyInfo("Filter", typeof(DataFilterFilterStyle)), new StyledPropertyInfo("Editor", typeof(DataFilterEditorStyle)), new StyledPropertyInfo("Button", typeof(DataFilterButtonStyle)), new StyledPropertyInfo("CheckBox", typeof(DataFilterCheckBoxStyle)), new StyledPropertyInfo("ScrollBar", typeof(DataFilterScrollBarStyle)))
        {
            this.Common = new DataFilterCommonStyle(provider);
            this.Header = new DataFilterHeaderStyle(provider);
            this.FilterCaption = new DataFilterCaptionStyle(provider);
            this.Filter = new DataFilterFilterStyle(provider);
            this.Editor = new DataFilterEditorStyle(provider);
            this.Button = new DataFilterButtonStyle(provider);
            this.CheckBox = new DataFilterCheckBoxStyle(provider);
            this.ScrollBar = new DataFilterScrollBarStyle(provider);
        }

        /// <summary>
        /// Gets the style that determines the general appearance of the control.
        /// </summary>
        [C1Description("DataFilterTheme.Common", "Gets DataFilterCommonStyle containing display attributes that determine the general appearance of the control on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCommonStyle Common
        {
            get { return (DataFilterCommonStyle)GetProperty("Common"); }
            // The setter is private, so the sub-style objects are fixed after construction;
            // callers change their values instead.
            private set { SetProperty("Common", value); }
        }

        /// <summary>
        /// The designer discovers these ShouldSerialize and Reset pairs by name: a style is written
        /// to designer code only when it is not at its default, and Reset restores it in place.
        /// </summary>
        protected bool ShouldSerializeCommon() => !this.Common.IsDefault;

        protected void ResetCommon() => this.Common.Reset();

        /// <summary>
        /// Gets the style that determines the appearance of the control header.
        /// </summary>
        [C1Description("DataFilterTheme.Header", "Gets DataFilterHeaderStyle containing display attributes that determine the general appearance of the control header on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterHeaderStyle Header
        {
            get { return (DataFilterHeaderStyle)GetProperty("Header"); }
            private set { SetProperty("Header", value); }
        }

        protected bool ShouldSerializeHeader() => !this.Header.IsDefault;

        protected void ResetHeader() => this.Header.Reset();

        /// <summary>
        /// Gets the style that determines the appearance of the filter captions.
        /// </summary>
        [C1Description("DataFilterTheme.FilterCaption", "Gets DataFilterCaptionStyle containing display attributes that determine the general appearance of the filter captions on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCaptionStyle FilterCaption
        {
            get { return (DataFilterCaptionStyle)GetProperty("FilterCaption"); }
            private set { SetProperty("FilterCaption", value); }
        }

        protected bool ShouldSerializeFilterCaption() => !this.FilterCaption.IsDefault;

        protected void ResetFilterCaption() => this.FilterCaption.Reset();

        /// <summary>
        /// Gets the style that determines the appearance of the filters.
        /// </summary>
        [C1Description("DataFilterTheme.Filter", "Gets DataFilterFilterStyle containing display attributes that determine the general appearance of the filters on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterFilterStyle Filter
        {
            get { return (DataFilterFilterStyle)GetProperty("Filter"); }
            private set { SetProperty("Filter", value); }
        }

        protected bool ShouldSerializeFilter() => !this.Filter.IsDefault;

        protected void ResetFilter() => this.Filter.Reset();

        /// <summary>
        /// Gets the style that determines the appearance of the editors.
        /// </summary>
        [C1Description("DataFilterTheme.Editor", "Gets DataFilterEditorStyle containing display attributes that determine the general appearance of the editros on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterEditorStyle Editor
        {
            get { return (DataFilterEditorStyle)GetProperty("Editor"); }
            private set { SetProperty("Editor", value); }
        }

        protected bool ShouldSerializeEditor() => !this.Editor.IsDefault;

        protected void ResetEditor() => this.Editor.Reset();

        /// <summary>
        /// Gets the style that determines the appearance of the buttons.
        /// </summary>
        [C1Description("DataFilterTheme.Button", "Gets or sets DataFilterButtonStyle containing display attributes that determine the general appearance of buttons on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterButtonStyle Button
        {
            get { return (DataFilterButtonStyle)GetProperty("Button"); }
            private set { SetProperty("Button", value); }
        }

        protected bool ShouldSerializeButton() => !this.Button.IsDefault;

        protected void ResetButton() => this.Button.Reset();

        /// <summary>
        /// Gets the style that determines the appearance of the check boxes.
        /// </summary>
        [C1Description("DataFilterTheme.CheckBox", "Gets or sets DataFilterCheckBoxStyle containing display attributes that determine the general appearance of the  check boxes on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCheckBoxStyle CheckBox
        {
            get { return (DataFilterCheckBoxStyle)GetProperty("CheckBox"); }
            private set { SetProperty("CheckBox", value); }
        }

        protected bool ShouldSerializeCheckBox() => !this.CheckBox.IsDefault;

        protected void ResetCheckBox() => this.CheckBox.Reset();

        /// <summary>
        /// Gets the style that determines the appearance of the scroll bars.
        /// </summary>
        [C1Description("DataFilterTheme.ScrollBar", "Gets or sets DataFilterScrollBarStyle containing display attributes that determine the general appearance of the scroll bars on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterScrollBarStyle ScrollBar
        {
            get { return (DataFilterScrollBarStyle)GetProperty("ScrollBar"); }
            private set { SetProperty("ScrollBar", value); }
        }

        protected bool ShouldSerializeScrollBar() => !this.ScrollBar.IsDefault;

        protected void ResetScrollBar() => this.ScrollBar.Reset();

        /// <summary>
        /// Resolves to the provider's default theme, the base that every nested style compares
        /// itself with.
        /// </summary>
        internal override BaseTheme DefaultTheme => ThemeProvider.DefaultTheme;

        /// <summary>
        /// Constructs a new theme first, which creates fresh sub-styles, and only then copies this
        /// theme's values into them. The clone shares the provider, so its defaults resolve to the
        /// same theme.
        /// </summary>
        internal override BaseTheme Clone()
        {
            DataFilterTheme theme = new DataFilterTheme((DataFilterThemeProvider)ThemeProvider);
            theme.Copy(this);
            return theme;
        }
    }

    // used only to set empty theme properties
    internal class DataFilterThemeProvider : BaseThemeProvider
    {
        /// <summary>
        /// Builds the empty theme from the shared theme categories Control, Header, Clickable,
        /// Label and Content. Each category is applied to a style's underlying Style, and single
        /// values are set after that call. EmptyTheme is assigned only once every style has been
        /// filled in.
        /// </summary>
        internal override void CreateEmptyTheme()
        {
            DataFilterTheme theme = new DataFilterTheme(this);

            // control style is the base style (it is the same as "Control" style in C1Themes)
            BaseThemeProperties.Instance.Control.ApplyToStyle(theme.Common.GetStyle(), false, false, false);
            // Common starts from Control and adds a border of 1.
            theme.Common.Border = 1;

            // apply common text style to header style and turn off wordwrap for header
            BaseThemeProperties.Instance.Header.ApplyToStyle(theme.Header.GetStyle(), false, false, false);
            // Header text stays on one line.
            theme.Header.WordWrap = false;

            // button style
            BaseThemeProperties.Instance.Clickable.ApplyToStyle(theme.Button.GetStyle(), true, true, false);
            theme.Button.Border = 1;
            // Button padding is Thickness(4, 2), the same value the check box gets below; the
            // filter uses 4 on each side through the four-argument form.
            theme.Button.Padding = new Thickness(4, 2);

            // checkBox style
            BaseThemeProperties.Instance.Label.ApplyToStyle(theme.CheckBox.GetStyle(), false, false, false);
            // The check box glyph and its checked, unchecked and indeterminate states are each
            // seeded from Content, with different flags for the state styles than for the glyph
            // itself.
            BaseThemeProperties.Instance.Content.ApplyToStyle(theme.CheckBox.Glyph.GetStyle(), false, false, false);
            BaseThemeProperties.Instance.Content.ApplyToStyle(theme.CheckBox.Glyph.Checked.GetStyle(), true, true, false);
            BaseThemeProperties.Instance.Content.ApplyToStyle(theme.CheckBox.Glyph.Unchecked.GetStyle(), true, true, false);
            BaseThemeProperties.Instance.Content.ApplyToStyle(theme.CheckBox.Glyph.Indeterminate.GetStyle(), true, true, false);
            theme.CheckBox.Padding = new Thickness(4, 2);

            //filter style
            BaseThemeProperties.Instance.Label.ApplyToStyle(theme.Filter.GetStyle(), false, false, false);
            theme.Filter.Padding = new Thickness(4, 4, 4, 4);

            //editor style
            BaseThemeProperties.Instance.Content.ApplyToStyle(theme.Editor.GetStyle(), true, true, true);
            // The editor gets border 1 and padding 2 on all four sides.
            theme.Editor.Border = 1;
            theme.Editor.Padding = new Thickness(2, 2, 2, 2);

            // The editor's drop-down arrow starts from Clickable, then gets a fixed RGB 68, 68, 68
            // fore color that is replaced by black when hot or pressed.
            BaseThemeProperties.Instance.Clickable.ApplyToStyle(theme.Editor.Arrow.GetStyle(), true, true, false);
            theme.Editor.Arrow.ForeColor = Color.FromArgb(68, 68, 68);
            theme.Editor.Arrow.Hot.ForeColor = Color.Black;
            theme.Editor.Arrow.Pressed.ForeColor = Color.Black;

            //filterCaption style
            BaseThemeProperties.Instance.Header.ApplyToStyle(theme.FilterCaption.GetStyle(), false, false, false);
            // Filter captions start from Header like the control header, with padding 3, 3, 3, 6
            // and no word wrap.
            theme.FilterCaption.Padding = new Thickness(3, 3, 3, 6);
            theme.FilterCaption.WordWrap = false;

            // The caption glyph and its expanded and collapsed states come from Content.
            BaseThemeProperties.Instance.Content.ApplyToStyle(theme.FilterCaption.Glyph.GetStyle(), false, false, false);
            BaseThemeProperties.Instance.Content.ApplyToStyle(theme.FilterCaption.Glyph.Expanded.GetStyle(), true, true, false);
            BaseThemeProperties.Instance.Content.ApplyToStyle(theme.FilterCaption.Glyph.Collapsed.GetStyle(), true, true, false);

            //scrollbar style
            theme.ScrollBar.BackColor = BaseThemeProperties.Instance.Control.Background.BackColor;
            // DataFilterScrollBarStyle.ApplyToScrollBar copies these two colors onto the page
            // buttons, since page buttons take the scroll bar style itself.
            theme.ScrollBar.BorderColor = BaseThemeProperties.Instance.Control.BorderColor;

            // Line buttons and their hot and pressed states all start from Header; the hot state
            // then gets a fixed RGB 166, 166, 166 fill.
            BaseThemeProperties.Instance.Header.ApplyToStyle(theme.ScrollBar.Buttons.GetStyle(), false, false, false);

            BaseThemeProperties.Instance.Header.ApplyToStyle(theme.ScrollBar.Buttons.Hot.GetStyle(), false, false, false);
            theme.ScrollBar.Buttons.Hot.BackColor = Color.FromArgb(166, 166, 166);

            BaseThemeProperties.Instance.Header.ApplyToStyle(theme.ScrollBar.Buttons.Pressed.GetStyle(), false, false, false);
            // Must follow the ApplyToStyle call above: the pressed fill is set to the border color
            // that call just gave the pressed style, so pressed buttons use one color for fill and
            // border.
            theme.ScrollBar.Buttons.Pressed.BackColor = theme.ScrollBar.Buttons.Pressed.BorderColor;


            // The thumb's normal state starts from Clickable, while its hot and pressed states
            // start from Header with the same hot fill and border-colored pressed fill as the
            // buttons.
            BaseThemeProperties.Instance.Clickable.ApplyToStyle(theme.ScrollBar.Thumb.GetStyle(), false, false, false);

            BaseThemeProperties.Instance.Header.ApplyToStyle(theme.ScrollBar.Thumb.Hot.GetStyle(), false, false, false);
            theme.ScrollBar.Thumb.Hot.BackColor = Color.FromArgb(166, 166, 166);

            BaseThemeProperties.Instance.Header.ApplyToStyle(theme.ScrollBar.Thumb.Pressed.GetStyle(), false, false, false);
            theme.ScrollBar.Thumb.Pressed.BackColor = theme.ScrollBar.Thumb.Pressed.BorderColor;

            // Assigned last, after every style has been filled in.
            this.EmptyTheme = theme;
        }
    }


}
