/*
 * Defines how the data filter paints its scroll bars as a tree of styles. A scroll bar style owns
 * a buttons style and a thumb style, and each of those owns a hot and a pressed style; each node
 * points to the matching node of the provider's default theme. Values are stored and read through
 * GetProperty and SetProperty under the names each constructor registers as StyledPropertyInfo.
 * ApplyToScrollBarPanel walks a horizontal and a vertical scroll bar and copies these styles onto
 * their page buttons, line buttons and thumb. It creates element styles and arrow images only for
 * elements that have none yet.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Represents the scrollbar style in the <see cref="C1DataFilter"/> control.
    /// </summary>
    public class DataFilterScrollBarStyle : BaseScrollStyle
    {
        /// <summary>
        /// Registers six styled properties: four arrow images and two nested styles. These names
        /// are the keys later used by SetStyledImage, GetStyledImage, GetProperty and SetProperty,
        /// so renaming one side alone breaks the lookup.
        /// </summary>
        internal DataFilterScrollBarStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterScrollBarStyle", new StyledPropertyInfo("ArrowUp", typeof(Image)), new StyledPropertyInfo("ArrowDown", typeof(Image)), new StyledPropertyInfo("ArrowLeft", typeof(Image)), new StyledPropertyInfo("ArrowRight", typeof(Image)), new StyledPropertyInfo("Buttons", typeof(DataFilterScrollButtonsStyle)), new StyledPropertyInfo("Thumb", typeof(DataFilterScrollThumbStyle)))
        {
            this.Root = "C1DataFilter\\ScrollBars";

            // Loads the four arrow bitmaps from resources under the names registered above;
            // ApplyToScrollBarButton later asks for them by the same names.
            this.SetStyledImage("ArrowUp", Win.ImageWorkerService.GetImageFromResource("ArrowUp.png"));
            this.SetStyledImage("ArrowDown", Win.ImageWorkerService.GetImageFromResource("ArrowDown.png"));
            this.SetStyledImage("ArrowLeft", Win.ImageWorkerService.GetImageFromResource("ArrowLeft.png"));
            this.SetStyledImage("ArrowRight", Win.ImageWorkerService.GetImageFromResource("ArrowRight.png"));

            // Each scroll bar style builds its own buttons and thumb sub-styles from the same
            // provider, so two scroll bar styles do not share nested style objects.
            this.Buttons = new DataFilterScrollButtonsStyle(provider);
            this.Thumb = new DataFilterScrollThumbStyle(provider);
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the scrollbar buttons on the screen.
        /// </summary>
        [C1Description("DataFilterScrollBarStyle.Buttons", "Gets style containing display attributes that determine the general appearance of the scrollbar buttons on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DataFilterScrollButtonsStyle Buttons
        {
            get
            {
                return (DataFilterScrollButtonsStyle)GetProperty("Buttons");
            }
            internal set
            {
                SetProperty("Buttons", value);
            }
        }

        /// <summary>
        /// The WinForms designer finds ShouldSerializeButtons and ResetButtons by name: Buttons is
        /// written to designer code only when it differs from its default, and a reset restores its
        /// values in place rather than replacing the object.
        /// </summary>
        protected bool ShouldSerializeButtons() => !this.Buttons.IsDefault;

        protected void ResetButtons() => this.Buttons.Reset();

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the scrollbar thumb on the screen.
        /// </summary>
        [C1Description("DataFilterScrollBarStyle.Buttons", "Gets style containing display attributes that determine the general appearance of the scrollbar buttons on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DataFilterScrollThumbStyle Thumb
        {
            get
            {
                return (DataFilterScrollThumbStyle)GetProperty("Thumb");
            }
            internal set
            {
                SetProperty("Thumb", value);
            }
        }

        protected bool ShouldSerializeThumb() => !this.Thumb.IsDefault;

        protected void ResetThumb() => this.Thumb.Reset();

        private DataFilterScrollBarStyle DefaultDataFilterScrollBarStyle => this.DefaultStyle as DataFilterScrollBarStyle;

        /// <summary>
        /// Prepares one line button. An element with no style gets a new one with border 1, whose
        /// background is the named arrow image built with the buttons' fore color for that state,
        /// centered and unscaled. Styles that already exist are kept, so their arrow images are not
        /// rebuilt on later calls; only the three ApplyToStyle calls at the end run every time.
        /// </summary>
        internal void ApplyToScrollBarButton(Element sbb, string imageName)
        {
            if (sbb.Style == null)
            {
                sbb.Style = new Style();
                sbb.Style.Border = 1;
                sbb.Style.BackImage = GetStyledImage(imageName, this.Buttons.ForeColor);
                sbb.Style.BackImageAlignment = ImageAlignment.Center;
                sbb.Style.BackImageScaling = ImageScaling.None;
            }

            // The hot and pressed states are checked separately, so an element whose base style
            // was set elsewhere still gets its missing state styles, with images colored from
            // Buttons.Hot or Buttons.Pressed.
            if (sbb.Style.Hot == null)
            {
                sbb.Style.Hot = new Style();
                sbb.Style.Hot.Border = 1;
                sbb.Style.Hot.BackImage = GetStyledImage(imageName, this.Buttons.Hot.ForeColor);
                sbb.Style.Hot.BackImageAlignment = ImageAlignment.Center;
                sbb.Style.Hot.BackImageScaling = ImageScaling.None;
            }

            if (sbb.Style.Pressed == null)
            {
                sbb.Style.Pressed = new Style();
                sbb.Style.Pressed.Border = 1;
                sbb.Style.Pressed.BackImage = GetStyledImage(imageName, this.Buttons.Pressed.ForeColor);
                sbb.Style.Pressed.BackImageAlignment = ImageAlignment.Center;
                sbb.Style.Pressed.BackImageScaling = ImageScaling.None;
            }

            // Runs after the null checks, so every state style exists here; the buttons style and
            // its hot and pressed styles then copy their current values onto the element's
            // matching styles.
            Buttons.ApplyToStyle(sbb.Style);
            Buttons.Hot.ApplyToStyle(sbb.Style.Hot);
            Buttons.Pressed.ApplyToStyle(sbb.Style.Pressed);
        }

        /// <summary>
        /// Styles one scroll bar in three steps: the page areas take this scroll bar style itself,
        /// the two line buttons take the buttons style with arrows for their direction, and the
        /// thumb takes the thumb style with its hot and pressed states. For example, a vertical bar
        /// gives its line-down button the image named ArrowDown and its line-up button ArrowUp,
        /// while a horizontal bar uses ArrowRight and ArrowLeft.
        /// </summary>
        internal void ApplyToScrollBar(ScrollBarElement sb, bool isVertical)
        {
            // apply style to pageDown and pageUp buttons
            if (sb.PageDownButton.Style == null)
            {
                sb.PageDownButton.Style = new Style();
                // The Thickness gets 1 then 0 for a vertical bar and 0 then 1 for a horizontal
                // one; this border is set only when the style is first created.
                sb.PageDownButton.Style.Border = new Thickness(isVertical ? 1 : 0, isVertical ? 0 : 1);
            }

            if (sb.PageUpButton.Style == null)
            {
                sb.PageUpButton.Style = new Style();
                sb.PageUpButton.Style.Border = new Thickness(isVertical ? 1 : 0, isVertical ? 0 : 1);
            }


            // Page buttons use this style's own values, such as the back and border colors the
            // empty theme copies from the control style.
            ApplyToStyle(sb.PageDownButton.Style);
            ApplyToStyle(sb.PageUpButton.Style);

            // apply style to lineDown and lineUp buttons
            ApplyToScrollBarButton(sb.LineDownButton, isVertical ? "ArrowDown" : "ArrowRight");
            ApplyToScrollBarButton(sb.LineUpButton, isVertical ? "ArrowUp" : "ArrowLeft");

            // apply style to thumb
            if (sb.Thumb.Style == null)
            {
                // The thumb gets border 1 on each state style it creates, but unlike the line
                // buttons it gets no image.
                sb.Thumb.Style = new Style();
                sb.Thumb.Style.Border = 1;
            }

            if (sb.Thumb.Style.Hot == null)
            {
                sb.Thumb.Style.Hot = new Style();
                sb.Thumb.Style.Hot.Border = 1;
            }

            if (sb.Thumb.Style.Pressed == null)
            {
                sb.Thumb.Style.Pressed = new Style();
                sb.Thumb.Style.Pressed.Border = 1;
            }

            // Copied on every call, so changes to the thumb style reach existing thumb element
            // styles whenever the panel is styled again.
            Thumb.ApplyToStyle(sb.Thumb.Style);
            Thumb.Hot.ApplyToStyle(sb.Thumb.Style.Hot);
            Thumb.Pressed.ApplyToStyle(sb.Thumb.Style.Pressed);
        }

        /// <summary>
        /// Horizontal first, then vertical; the flag decides the page button border and which arrow
        /// images each line button gets.
        /// </summary>
        internal void ApplyToScrollBarPanel(ScrollBarPanel sbp)
        {
            ApplyToScrollBar(sbp.ScrollBarHorizontal, false);
            ApplyToScrollBar(sbp.ScrollBarVertical, true);
        }

        /// <summary>
        /// Points at the scroll bar node of the provider's default theme. The nested styles below
        /// each point one level deeper, for example ScrollBar.Buttons.Hot, and IsDefault is judged
        /// against those values.
        /// </summary>
        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).ScrollBar;
    }

    /// <summary>
    /// Represents the style applied to the scrollbar buttons in the <see cref="C1DataFilter"/> control.
    /// </summary>
    public class DataFilterScrollButtonsStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Registers Hot and Pressed as styled properties. The Style's Hot and Pressed slots must
        /// be filled before the wrappers are made, because each wrapper is built on that Style
        /// object; values set through Hot or Pressed therefore land in this.Style.Hot and
        /// this.Style.Pressed.
        /// </summary>
        internal DataFilterScrollButtonsStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterScrollButtonsStyle", new StyledPropertyInfo("Hot", typeof(DataFilterScrollButtonsHotStyle)), new StyledPropertyInfo("Pressed", typeof(DataFilterScrollButtonsPressedStyle)))
        {
            this.Root = "C1DataFilter\\ScrollBars\\Buttons\\Default";

            // The state styles are named from this style's Name with .Hot or .Pressed appended.
            this.Style.Hot = new Style(this.Name + ".Hot");
            this.Style.Pressed = new Style(this.Name + ".Pressed");

            this.Hot = new DataFilterScrollButtonsHotStyle(provider, this.Style.Hot);
            this.Pressed = new DataFilterScrollButtonsPressedStyle(provider, this.Style.Pressed);
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterScrollButtonsHotStyle Hot
        {
            get { return (DataFilterScrollButtonsHotStyle)GetProperty("Hot"); }
            internal set { SetProperty("Hot", value); }
        }

        /// <summary>
        /// Hot and Pressed are serialized with their contents only when they differ from the
        /// default theme, and a reset restores them in place.
        /// </summary>
        protected bool ShouldSerializeHot() => !this.Hot.IsDefault;

        protected void ResetHot() => this.Hot.Reset();

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of pressed element on the screen.
        /// </summary>
        [C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterScrollButtonsPressedStyle Pressed
        {
            get { return (DataFilterScrollButtonsPressedStyle)GetProperty("Pressed"); }
            internal set { SetProperty("Pressed", value); }
        }

        protected bool ShouldSerializePressed() => !this.Pressed.IsDefault;

        protected void ResetPressed() => this.Pressed.Reset();

        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).ScrollBar.Buttons;
    }

    /// <summary>
    /// Represents the style applied to the hot element of scrollbar buttons in the <see cref="C1DataFilter"/> control.
    /// </summary>
    public class DataFilterScrollButtonsHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Takes an existing Style object from the parent instead of a name, so it edits the
        /// parent's hot state style rather than owning a separate one.
        /// </summary>
        internal DataFilterScrollButtonsHotStyle(DataFilterThemeProvider provider, Style style) : base(provider, style)
        {
            this.Root = "C1DataFilter\\ScrollBars\\Buttons\\Hot";
        }

        /// <summary>
        /// Resolves to the hot state of the default theme's scroll bar buttons.
        /// </summary>
        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).ScrollBar.Buttons.Hot;
    }

    /// <summary>
    /// Represents the style applied to the pressed element of scrollbar buttons in the <see cref="C1DataFilter"/> control.
    /// </summary>
    public class DataFilterScrollButtonsPressedStyle : BaseSubItemStyle
    {
        internal DataFilterScrollButtonsPressedStyle(DataFilterThemeProvider provider, Style style) : base(provider, style)
        {
            this.Root = "C1DataFilter\\ScrollBars\\Buttons\\Pressed";
        }

        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).ScrollBar.Buttons.Pressed;
    }

    /// <summary>
    /// Represents the scroll thumb element in the <see cref="C1DataFilter"/> control.
    /// </summary>
    public class DataFilterScrollThumbStyle : BaseScrollStyle
    {
        /// <summary>
        /// Built the same way as the buttons style. The state Styles are put on this.Style first
        /// and then wrapped by the thumb hot and pressed styles, whose Root paths sit under Thumb.
        /// </summary>
        internal DataFilterScrollThumbStyle(DataFilterThemeProvider provider) : base(provider, "DataFilterScrollThumbStyle", new StyledPropertyInfo("Hot", typeof(DataFilterScrollThumbHotStyle)), new StyledPropertyInfo("Pressed", typeof(DataFilterScrollThumbPressedStyle)))
        {
            this.Root = "C1DataFilter\\ScrollBars\\Thumb\\Default";

            this.Style.Hot = new Style(this.Name + ".Hot");
            this.Style.Pressed = new Style(this.Name + ".Pressed");

            this.Hot = new DataFilterScrollThumbHotStyle(provider, this.Style.Hot);
            this.Pressed = new DataFilterScrollThumbPressedStyle(provider, this.Style.Pressed);
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterScrollThumbHotStyle Hot
        {
            get { return (DataFilterScrollThumbHotStyle)GetProperty("Hot"); }
            internal set { SetProperty("Hot", value); }
        }

        protected bool ShouldSerializeHot() => !this.Hot.IsDefault;

        protected void ResetHot() => this.Hot.Reset();

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of pressed element on the screen
        /// </summary>
        [C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterScrollThumbPressedStyle Pressed
        {
            get { return (DataFilterScrollThumbPressedStyle)GetProperty("Pressed"); }
            internal set { SetProperty("Pressed", value); }
        }

        protected bool ShouldSerializePressed() => !this.Pressed.IsDefault;

        protected void ResetPressed() => this.Pressed.Reset();

        private DataFilterScrollThumbStyle DefaultDataFilterScrollThumbStyle => this.DefaultStyle as DataFilterScrollThumbStyle;

        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).ScrollBar.Thumb;
    }

    /// <summary>
    /// Represents the style applied to the hot element of scrollbar thumb in the <see cref="C1DataFilter"/> control.
    /// </summary>
    public class DataFilterScrollThumbHotStyle : BaseScrollStyle
    {
        /// <summary>
        /// Wraps the thumb's Style.Hot passed in by DataFilterScrollThumbStyle; its defaults come
        /// from ScrollBar.Thumb.Hot of the default theme.
        /// </summary>
        internal DataFilterScrollThumbHotStyle(DataFilterThemeProvider provider, Style style) : base(provider, style)
        {
            this.Root = "C1DataFilter\\ScrollBars\\Thumb\\Hot";
        }

        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).ScrollBar.Thumb.Hot;
    }

    /// <summary>
    /// Represents the style applied to the pressed element of scrollbar thumb in the <see cref="C1DataFilter"/> control.
    /// </summary>
    public class DataFilterScrollThumbPressedStyle : BaseScrollStyle
    {
        /// <summary>
        /// Wraps the thumb's Style.Pressed in the same way; its defaults come from
        /// ScrollBar.Thumb.Pressed.
        /// </summary>
        internal DataFilterScrollThumbPressedStyle(DataFilterThemeProvider provider, Style style) : base(provider, style)
        {
            this.Root = "C1DataFilter\\ScrollBars\\Thumb\\Pressed";
        }

        internal override BaseStyle DefaultStyle => ((DataFilterTheme)ThemeProvider.DefaultTheme).ScrollBar.Thumb.Pressed;
    }
}
