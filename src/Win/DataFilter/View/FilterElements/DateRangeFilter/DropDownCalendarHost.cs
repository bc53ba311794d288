/*
 * Tool-strip drop-down hosting a calendar view that picks a date for an EditorElement. Each
 * selection is pushed at once to the owner's text through UpdateEditor. The drop-down closes as
 * ItemClicked on Enter, or on a left click that changed the selection and was released over the
 * element where it was pressed. Closing for any other reason restores CurrentDate to the date
 * saved when it opened. The owner's DropDownClosed is called in every case. While the calendar's
 * own inner drop-down is open, attempts to close are cancelled.
 */
#nullable enable

using System;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Calendar;
using C1.Util.Licensing;

namespace C1.Win.DataFilter.View.FilterElements.DateRangeFilter
{
    internal class DropDownCalendarHost : ToolStripDropDown
    {
        private C1CalendarView? _calendar;
        private EditorElement _owner;
        private ToolStripControlHost? _host;

        private DateTime _prevDate;
        private DateTime _currentDate;
        private bool _selectionChanged = false;
        private bool _mouseDown = false;
        private Element? _capturedElement = null;
        private bool _dropDownOpened = false;

        public DropDownCalendarHost(EditorElement owner)
        {
            _owner = owner;
            AutoClose = true;
            AutoSize = true;
            Margin = Padding.Empty;
            Padding = Padding.Empty;
        }

        /// <summary>
        /// The setter moves all six event handlers from the old calendar to the new one, then
        /// rebuilds the single hosted item. Assigning the same instance does nothing.
        /// </summary>
        public C1CalendarView? Calendar
        {
            get { return _calendar; }
            set
            {
                if (_calendar != value)
                {
                    if (_calendar != null)
                    {
                        _calendar.SelectionChanged -= new EventHandler(Calendar_SelectionChanged);
                        _calendar.MouseDown -= new MouseEventHandler(Calendar_MouseDown);
                        _calendar.MouseUp -= new MouseEventHandler(Calendar_MouseUp);
                        _calendar.KeyDown -= new KeyEventHandler(Calendar_KeyDown);
                        _calendar.DropDownOpening -= new EventHandler(Calendar_DropDownOpening);
                        _calendar.DropDownClosed -= new EventHandler(Calendar_DropDownClosed);
                    }
                    _calendar = value;
                    if (_calendar != null)
                    {
                        _calendar.SelectionChanged += new EventHandler(Calendar_SelectionChanged);
                        _calendar.MouseDown += new MouseEventHandler(Calendar_MouseDown);
                        _calendar.MouseUp += new MouseEventHandler(Calendar_MouseUp);
                        _calendar.KeyDown += new KeyEventHandler(Calendar_KeyDown);
                        _calendar.DropDownOpening += new EventHandler(Calendar_DropDownOpening);
                        _calendar.DropDownClosed += new EventHandler(Calendar_DropDownClosed);
                    }
                    _host = new ToolStripControlHost(_calendar) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, AutoToolTip = false };
                    Items.Clear();
                    Items.Add(_host);
                }
            }
        }

        private void Calendar_DropDownClosed(object? sender, EventArgs e)
        {
            _dropDownOpened = false;
            // When the calendar's inner drop-down closes and this host does not hold focus, the
            // host closes as well. Because the reason is not ItemClicked, the date is reverted.
            if (!this.Focused)
                Close(ToolStripDropDownCloseReason.AppFocusChange);
        }

        private void Calendar_DropDownOpening(object? sender, EventArgs e)
        {
            _dropDownOpened = true;
        }

        public DateTime CurrentDate
        {
            get { return _currentDate; }
            set 
            {
                // An equal value does not resync the calendar selection; OnOpened resyncs it
                // regardless.
                if (_currentDate != value)
                {
                    _currentDate = value;
                    UpdateSelectedDay(value);
                }
            }
        }

        private void UpdateSelectedDay(DateTime value)
        {
           Calendar!.SelectedDates =  new System.DateTime[] { value };
        }

        /// <summary>
        /// Treats the calendar's first child control as its XView. The mouse handlers use it to
        /// compare the captured element with the hovered one.
        /// </summary>
        private XView XView => (XView)_calendar!.Controls[0];

        private void Calendar_KeyDown(object? sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Return:
                    Close(ToolStripDropDownCloseReason.ItemClicked);
                    break;
                case Keys.Escape:
                case Keys.F4:
                    Close(ToolStripDropDownCloseReason.Keyboard);
                    break;
            }
        }

        private void Calendar_MouseUp(object? sender, MouseEventArgs e)
        {
            // Requires a left press, a selection change during that press, and release over the
            // element captured at press time. A drag that ends elsewhere, or a click on a
            // navigation part that does not change the date, keeps the drop-down open.
            if (_mouseDown && _selectionChanged && _capturedElement == XView.HoveredElement)
                Close(ToolStripDropDownCloseReason.ItemClicked);
            _selectionChanged = false;
            _mouseDown = false;
        }

        private void Calendar_MouseDown(object? sender, MouseEventArgs e)
        {
            _selectionChanged = false;
            if (e.Button == MouseButtons.Left)
            {
                _mouseDown = true;
                _capturedElement = XView.CapturedElement;
            }
        }

        private void Calendar_SelectionChanged(object? sender, EventArgs e)
        {
            // The flag is cleared first and set only during a mouse press, so keyboard navigation
            // updates the editor text without closing the drop-down.
            _selectionChanged = false;
            if (_calendar!.SelectedDates.Length > 0)
            {
                if (_mouseDown)
                {
                    _selectionChanged = true;
                }
                // Writes the field rather than the property so that SelectedDates is not assigned
                // again from inside its own change event.
                _currentDate = _calendar.SelectedDates[0];
                _owner.UpdateEditor(_currentDate);
            }
        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            // Saves the date to restore if the drop-down closes by Escape, F4, losing focus or any
            // reason other than ItemClicked.
            _prevDate = CurrentDate;
            UpdateSelectedDay(CurrentDate);
            XView.Focus();
        }

        protected override void OnClosing(ToolStripDropDownClosingEventArgs e)
        {
            // Keeps the host open while the calendar's own drop-down (for example a month or year
            // picker) is showing.
            if (_dropDownOpened)
                e.Cancel = true;
            base.OnClosing(e);
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            // Finishes the calendar's pending edit before the close is processed and before the
            // owner is notified.
            _calendar!.FinishEdit();
            base.OnClosed(e);
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
                _currentDate = _prevDate;
            _owner.DropDownClosed();
        }
    }
}
