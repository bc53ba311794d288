/*
 * Edits one end of a date range as a text editor with a drop-down button docked on the right. A
 * click on the button opens a calendar popup; the calendar is built once and reused. When the
 * popup closes, DropDownClosed copies the popup's date into Value, and Value updates the text and
 * raises ValueChanged. IsUpper decides which of the filter's values limit the calendar, so the
 * lower editor and the upper editor cannot cross. ApplyStyle and ApplyTheme restyle the editor
 * states and the calendar, and UpdateStyle draws the arrow glyph in colors that match the button's
 * pressed or hot state.
 */
#nullable enable

using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Calendar;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;
using System.Globalization;

namespace C1.Win.DataFilter.View.FilterElements.DateRangeFilter
{
    /// <summary>
    /// Theme, UpdateStyle and ShowDropDown cast an ancestor to DataFilterView, so this element must
    /// sit inside one before it is styled or dropped down.
    /// </summary>
    internal class EditorElement : DockPanel
    {
        /// <summary>
        /// 2,000,000 ticks of 100 ns is 0.2 s.
        /// </summary>
        internal const long CLOSE_UP_INTERVAL = 2000000L;
        /// <summary>
        /// Starts at DateTime.MinValue and changes only through Value, which keeps the text and
        /// ValueChanged in step with it.
        /// </summary>
        private DateTime _value;
        private DateEditor _editor;
        private DropDownButtonElement _dropDownButton;
        private bool _droppedDown;
        private DropDownCalendarHost _dropDownHost;
        private C1.Win.DataFilter.DateRangeFilter _filter;
        /// <summary>
        /// UTC ticks of the last close. It stays 0 until the first close, so the first click on the
        /// button always opens the popup.
        /// </summary>
        private long _closeUpTick;

        public EditorElement(C1.Win.DataFilter.DateRangeFilter filter)
        {
            _filter = filter;
            Style = new Style();
            _editor = new DateEditor(this) { Style = new Style() { WordWrap = false } };
            _dropDownButton = new DropDownButtonElement(this) { Style = new Style(this) { Name = "DropDownButton", BackImageAlignment = ImageAlignment.Center, BackImageScaling = ImageScaling.None } };
            ButtonWidth = HDPIService.Scale(15);
            AddChild(_dropDownButton, DockStyle.Right);
            AddChild(_editor, DockStyle.Fill);

            _dropDownHost = new DropDownCalendarHost(this);
            // The text shows DateTime.MinValue as a short date at the start.
            UpdateEditor(Value);
        }

        public DateEditor Editor => _editor;
      
        /// <summary>
        /// Set by the owner to mark this as the upper editor; ShowDropDown reads it each time the
        /// popup opens.
        /// </summary>
        public bool IsUpper
        {
            get; set;
        }

        protected DataFilterTheme Theme => ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme;

        public int ButtonWidth
        {
            get { return _dropDownButton.Width; }
            set { _dropDownButton.Width = value; }
        }

        public DateTime Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Assigning the date already held does nothing: the text is not rewritten and no
                // event is raised.
                if (_value != value)
                {
                    _value = value;
                    UpdateEditor(value);
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// The calendar is made on first drop-down and reused after. Settings are applied again
        /// each time it opens.
        /// </summary>
        public bool IsDroppedDown
        {
            get { return _droppedDown; }
            set
            {
                if (_droppedDown != value)
                {
                    _droppedDown = value;
                    if (value)
                    {
                        if (_dropDownHost.Calendar == null)
                        {
                            _dropDownHost.Calendar = InitializeCalendar();
                        }
                        UpdateCalendarSettings();
                        ShowDropDown();
                    }
                    else
                        _dropDownHost.Close();
                }
            }
        }

        /// <summary>
        /// True while the hosted text control has keyboard focus.
        /// </summary>
        public bool EditorFocused => _editor.Control.Focused;

        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            Color backColor, innerColor, borderColor;
            // Colors are looked up on every style request, but only the DropDownButton style uses
            // them; every other style goes to the base.
            GetArrowStyle(targetElement, out backColor, out borderColor, out innerColor);
            if (ds.Name == "DropDownButton")
            {
                var dfv = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                ds.BackImage = dfv.GetImage(Glyphs.SpinArrowDown, backColor, borderColor, innerColor);
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }

        /// <summary>
        /// Needs the calendar to exist already, which IsDroppedDown ensures by creating it first.
        /// </summary>
        private void UpdateCalendarSettings()
        {
            var c = _dropDownHost.Calendar!;
            c.FirstDayOfWeek =  _filter.CalendarSettings.FirstDayOfWeek;
            c.Calendar = _filter.CalendarSettings.Calendar;
            c.CurrentCulture = _filter.CalendarSettings.CurrentCulture;
            c.CalendarWeekRule = _filter.CalendarSettings.CalendarWeekRule;
            c.ShowToday = _filter.CalendarSettings.ShowToday;
            c.ShowArrowButtons = _filter.CalendarSettings.ShowArrowButtons;
            c.ShowWeekNumbers = _filter.CalendarSettings.ShowWeekNumbers;
            c.VerticalOrientationLayout = _filter.CalendarSettings.VerticalOrientationLayout;
        }

        public void UpdateEditor(DateTime value)
        {
           // Uses the current culture's short date pattern, so the time of day is never shown.
           _editor.Text = value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
        }

        private void ShowDropDown()
        {
            
            // The upper editor may not go below the lower value, and the lower editor may not go
            // above the upper value.
            if (IsUpper) //Upper
            {
                _dropDownHost.Calendar!.MaxDate = _filter.Maximum;
                _dropDownHost.Calendar!.MinDate = _filter.LowerValue;
            }
            else
            {
                _dropDownHost.Calendar!.MaxDate = _filter.UpperValue;
                _dropDownHost.Calendar!.MinDate = _filter.Minimum;
            }

            // Set after the bounds, so the calendar opens on the editor's current date.
            _dropDownHost.CurrentDate = Value;
       
            XView host = (XView)this.HostControl;
            Rectangle bounds = host.GetBounds(this);
            var isRtl = RightToLeft;
            var dr = isRtl ? ToolStripDropDownDirection.BelowLeft : ToolStripDropDownDirection.BelowRight;
            Point position = bounds.Location;
            // In right-to-left layout the popup is anchored at the right edge and opens leftward.
            if (isRtl)
                position.X = bounds.Right;
            // The popup's top is the element's bottom in the host's coordinates; an element at y
            // 40 that is 20 high opens the popup at y 60.
            position.Y += bounds.Height;
            var size = _dropDownHost.Calendar.PreferredSize;
            _dropDownHost.Show(this.HostControl, position, dr);
        }

        public void ClickDropDown()
        {
            if (IsDroppedDown)
            {
                IsDroppedDown = false;
            }
            else
            {
                // A click within 0.2 s after close is ignored, so the click that closes the popup
                // by focus loss does not reopen it at once.
                if (DateTime.UtcNow.Ticks - _closeUpTick > CLOSE_UP_INTERVAL)
                    IsDroppedDown = true;                
            }
        }

        /// <summary>
        /// Called when the popup has closed.
        /// </summary>
        public void DropDownClosed()
        {
            // Commits the popup's date, which was already restored to the opening date if the pick
            // was cancelled.
            Value = _dropDownHost.CurrentDate;
            // Runs even when the date is unchanged, because the Value setter skips the text update
            // for an equal date.
            UpdateEditor(Value);
            // This closes the host only if IsDroppedDown still holds true; otherwise it just
            // leaves the flag false.
            IsDroppedDown = false;
            // Stamps the close time that ClickDropDown checks before reopening.
            _closeUpTick = System.DateTime.UtcNow.Ticks;
        }

        private C1CalendarView InitializeCalendar()
        {
            // Builds the runtime key that the calendar constructor requires.
            var pl = new C1.Util.Licensing.ProductLicense();
            pl.ProductCode = "30"; 
            pl.ProductGuid = new Guid("0A9103BA-F328-4cc4-AE25-372A2CE88FB5");
            string key = pl.RuntimeKey;

            // Allows one selected day; week numbers start off and UpdateCalendarSettings later
            // applies the filter's own choice.
            var calendar = new C1.Win.Calendar.C1CalendarView(key)
            {
                AutoSize = true,
                MaxSelectionCount = 1,
                ShowWeekNumbers = false
            };
            // The calendar's font matches the editor text.
            calendar.Font = Element.GetFont(_editor);
            // Themed when created, because ApplyTheme leaves a calendar that does not exist yet
            // untouched.
            calendar.ThemeChanged(Theme.ThemeProvider.InnerTheme);
            return calendar;
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            theme.Editor.ApplyToStyle(Style);
            // Each state style is created if missing, then gets the base editor style with that
            // state's overrides on top, so it inherits everything the base style sets.
            if (Style.Hot == null)
                Style.Hot = new Style();
            theme.Editor.ApplyToStyle(Style.Hot);
            theme.Editor.Hot.ApplyToStyle(Style.Hot);

            if (Style.Pressed == null)
                Style.Pressed = new Style();
            theme.Editor.ApplyToStyle(Style.Pressed);
            theme.Editor.Selected.ApplyToStyle(Style.Pressed);

            if (Style.HotPressed == null)
                Style.HotPressed = new Style();
            theme.Editor.ApplyToStyle(Style.HotPressed);
            theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);

            // Marks the element dirty so it is laid out again with the new styles.
            SetDirty(true);
        }

        /// <summary>
        /// The calendar is themed only if it has been created; InitializeCalendar themes it when it
        /// is made.
        /// </summary>
        public void ApplyTheme(BaseThemeProvider provider) 
        {
            var c = _dropDownHost?.Calendar;
            if (c != null)
            {
                 // Takes the font from the editor again, the same way InitializeCalendar does.
                 c.Font = Element.GetFont(_editor);
                 c.ThemeChanged(provider.InnerTheme);
            }
           
        }

        private void GetArrowStyle(Element arrow, out Color backColor, out Color borderColor, out Color innerColor)
        {
            Style style;
            // The pressed style wins over the hot style; the plain arrow style is used when
            // neither applies.
            if (arrow.IsPressed)
                style = Theme.Editor.Arrow.Pressed.GetStyle();
            else if (arrow.IsHot)
                style = Theme.Editor.Arrow.Hot.GetStyle();
            else
                style = Theme.Editor.Arrow.GetStyle();
            backColor = style.BackColor;
            borderColor = style.BorderColor;
            innerColor = style.ForeColor;
        }

        public event EventHandler? ValueChanged;
        /// <summary>
        /// Raised only from the Value setter, after the text has been updated.
        /// </summary>
        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
