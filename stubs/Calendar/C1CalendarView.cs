// Stand-in for C1.Win.Calendar.C1CalendarView (another product), with only the members the data filter calls:
// a month calendar built on C1.Framework (its Controls[0] is the XView that shows it). Days are picked by
// click (with MaxSelectionCount above 1 a click adds or removes the day) or by the arrow keys; PageUp and
// PageDown, or the arrow buttons, change the month. Days outside MinDate..MaxDate or the shown month cannot
// be picked. One month is shown, so VerticalOrientationLayout changes nothing; the stand-in has no month or
// year drop-down, so DropDownOpening and DropDownClosed never occur and FinishEdit has nothing to finish.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Calendar
{
    /// <summary>
    /// A month calendar whose days the user picks.
    /// </summary>
    public class C1CalendarView : Control
    {
        private readonly CalendarXView _view;
        private readonly ColumnPanel _root;
        private readonly GridPanel _header;
        private readonly GridPanel _days;
        private readonly TextElement _title;
        private readonly ButtonElement _previous, _next, _today;
        private readonly ButtonElement[] _dayButtons = new ButtonElement[42];
        private readonly TextElement[] _dayNames = new TextElement[7];
        private readonly TextElement[] _weekNumbers = new TextElement[6];
        private readonly Style _dayNameStyle = new Style { ForeColor = SystemColors.GrayText, HorizontalAlignment = Alignment.Center, VerticalAlignment = Alignment.Center };
        private List<DateTime> _selected = new List<DateTime>();
        private DateTime _month, _first, _minDate = DateTime.MinValue, _maxDate = DateTime.MaxValue;
        private DayOfWeek _firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        private System.Globalization.Calendar _calendar = CultureInfo.CurrentCulture.Calendar;
        private CultureInfo _culture = CultureInfo.CurrentCulture;
        private CalendarWeekRule _weekRule = CalendarWeekRule.FirstDay;
        private bool _showToday = true, _showArrowButtons = true, _showWeekNumbers;
        private int _maxSelectionCount = 1;
        private Size _preferredSize;

        /// <summary>
        /// Creates a calendar showing the current month.
        /// </summary>
        /// <param name="runtimeKey">The runtime licence key of the creating product.</param>
        public C1CalendarView(string runtimeKey)
        {
            Theme = new CalendarTheme();
            _root = new ColumnPanel { Style = Theme.Common };
            _header = new GridPanel { Style = new Style() };
            _previous = new ButtonElement { Style = new Style { BackImage = ImageWorkerService.GetImageFromResource("ArrowLeft.png"), Hot = Theme.Day.Hot } };
            _next = new ButtonElement { Style = new Style { BackImage = ImageWorkerService.GetImageFromResource("ArrowRight.png"), Hot = Theme.Day.Hot } };
            _title = new TextElement { Style = new Style { HorizontalAlignment = Alignment.Center, VerticalAlignment = Alignment.Center, WordWrap = false } };
            _previous.Click += (s, e) => ShowMonth(_month.AddMonths(-1));
            _next.Click += (s, e) => ShowMonth(_month.AddMonths(1));
            for (int i = 0; i < 3; i++)
                _header.Columns.Add();
            _header.Rows.Add();
            _header[0, 0].Element = _previous;
            _header[0, 1].Element = _title;
            _header[0, 2].Element = _next;
            _days = new GridPanel();
            for (int i = 0; i < 8; i++)
                _days.Columns.Add();
            for (int i = 0; i < 7; i++)
                _days.Rows.Add();
            for (int i = 0; i < 7; i++)
                _days[0, i + 1].Element = _dayNames[i] = new TextElement { Style = _dayNameStyle };
            for (int w = 0; w < 6; w++)
            {
                _days[w + 1, 0].Element = _weekNumbers[w] = new TextElement { Style = _dayNameStyle };
                for (int d = 0; d < 7; d++)
                {
                    int index = w * 7 + d;
                    var button = _dayButtons[index] = new ButtonElement();
                    button.Click += (s, e) => PickDay(_first.AddDays(index), true);
                    _days[w + 1, d + 1].Element = button;
                }
            }
            _today = new ButtonElement { Style = new Style { Padding = new Thickness(2), Hot = Theme.Day.Hot, Disabled = Theme.Day.Disabled } };
            _today.Click += (s, e) => PickDay(DateTime.Today, false);
            _root.Children.Add(_header);
            _root.Children.Add(_days);
            _root.Children.Add(_today);
            _view = new CalendarXView(this) { Dock = DockStyle.Fill, AutoSizeElement = AutoSizeElement.Both };
            Controls.Add(_view);
            _view.Element = _root;
            _month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Theme.Common.StyleChanged += (s, e) => UpdateSizes();
            ShowMonth(_month);
            UpdateSizes();
            Width = _preferredSize.Width;
        }

        #region Properties

        /// <summary>
        /// Gets the styles the calendar draws with.
        /// </summary>
        public CalendarTheme Theme { get; }

        /// <summary>
        /// Gets or sets the last day that can be picked.
        /// </summary>
        public DateTime MaxDate
        {
            get { return _maxDate; }
            set { _maxDate = value.Date; ShowMonth(_month); }
        }

        /// <summary>
        /// Gets or sets the first day that can be picked.
        /// </summary>
        public DateTime MinDate
        {
            get { return _minDate; }
            set { _minDate = value.Date; ShowMonth(_month); }
        }

        /// <summary>
        /// Gets or sets the picked days, in the order they were picked. Setting other days shows the month of
        /// the first and raises SelectionChanged; setting the same days does nothing.
        /// </summary>
        public DateTime[] SelectedDates
        {
            get { return _selected.ToArray(); }
            set
            {
                var dates = (value ?? new DateTime[0]).Select(d => d.Date).Distinct().Take(Math.Max(1, _maxSelectionCount)).ToList();
                if (dates.SequenceEqual(_selected))
                    return;
                _selected = dates;
                ShowMonth(dates.Count > 0 ? dates[0] : _month);
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets how many days can be picked at once.
        /// </summary>
        public int MaxSelectionCount
        {
            get { return _maxSelectionCount; }
            set { _maxSelectionCount = value; }
        }

        /// <summary>
        /// Gets or sets the day each week starts with.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set { _firstDayOfWeek = value; ShowMonth(_month); }
        }

        /// <summary>
        /// Gets or sets the calendar that numbers the weeks.
        /// </summary>
        public System.Globalization.Calendar Calendar
        {
            get { return _calendar; }
            set { _calendar = value ?? CultureInfo.CurrentCulture.Calendar; ShowMonth(_month); }
        }

        /// <summary>
        /// Gets or sets the culture that names the months and days.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return _culture; }
            set { _culture = value ?? CultureInfo.CurrentCulture; UpdateSizes(); ShowMonth(_month); }
        }

        /// <summary>
        /// Gets or sets the rule that decides the first week of the year.
        /// </summary>
        public CalendarWeekRule CalendarWeekRule
        {
            get { return _weekRule; }
            set { _weekRule = value; ShowMonth(_month); }
        }

        /// <summary>
        /// Gets or sets whether today's date is shown below the month; a click on it picks today.
        /// </summary>
        public bool ShowToday
        {
            get { return _showToday; }
            set { _showToday = value; UpdateSizes(); ShowMonth(_month); }
        }

        /// <summary>
        /// Gets or sets whether the buttons that show the previous and next month are shown.
        /// </summary>
        public bool ShowArrowButtons
        {
            get { return _showArrowButtons; }
            set { _showArrowButtons = value; ShowMonth(_month); }
        }

        /// <summary>
        /// Gets or sets whether the week numbers are shown.
        /// </summary>
        public bool ShowWeekNumbers
        {
            get { return _showWeekNumbers; }
            set { _showWeekNumbers = value; UpdateSizes(); ShowMonth(_month); }
        }

        /// <summary>
        /// Gets or sets whether months are laid out one below another; the stand-in shows one month.
        /// </summary>
        public bool VerticalOrientationLayout { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the picked days change.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Occurs before a month or year drop-down opens; the stand-in has none.
        /// </summary>
        public event EventHandler DropDownOpening { add { } remove { } }

        /// <summary>
        /// Occurs after a month or year drop-down closed; the stand-in has none.
        /// </summary>
        public event EventHandler DropDownClosed { add { } remove { } }

        #endregion

        #region Methods

        /// <summary>
        /// Ends an edit in progress; the stand-in edits nothing in place.
        /// </summary>
        public void FinishEdit()
        {
        }

        /// <summary>
        /// Takes the colours of a theme object; null brings the defaults back.
        /// </summary>
        public void ThemeChanged(object theme)
        {
            Theme.Load(theme);
            ShowMonth(_month);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            _root.Layout();
            Rectangle r = Rectangle.Empty;
            foreach (Element e in _root.Children)
                if (e.Visible)
                    r = r.IsEmpty ? e.Bounds : Rectangle.Union(r, e.Bounds);
            return Theme.Common.Inflate(new Size(Math.Max(r.Width, _days.Width), r.Height));
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateSizes();
        }

        protected override void OnAutoSizeChanged(EventArgs e)
        {
            base.OnAutoSizeChanged(e);
            UpdateSizes();
        }

        /// <summary>
        /// Sizes the cells to the font, then the calendar to its month.
        /// </summary>
        private void UpdateSizes()
        {
            string[] names = _culture.DateTimeFormat.ShortestDayNames;
            Size text = TextRenderer.MeasureText("00", Font);
            int width = Math.Max(text.Width, names.Max(n => TextRenderer.MeasureText(n, Font).Width));
            var cell = new Size(width + 8, text.Height + 6);
            foreach (Element e in _dayButtons.Concat<Element>(_dayNames).Concat(_weekNumbers).Concat(new Element[] { _previous, _next }))
                e.Size = cell;
            _title.Size = new Size(cell.Width * (_showWeekNumbers ? 6 : 5), cell.Height);
            _today.Visible = _showToday;
            _preferredSize = GetPreferredSize(Size.Empty);
            Size = _preferredSize;
        }

        /// <summary>
        /// Keeps the calendar as high as its month, and an auto-sized calendar as wide.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (!_preferredSize.IsEmpty)
            {
                height = _preferredSize.Height;
                if (AutoSize)
                    width = _preferredSize.Width;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>
        /// Shows the month of a date, kept within MinDate..MaxDate, and refreshes every day of it.
        /// </summary>
        private void ShowMonth(DateTime date)
        {
            if (_minDate <= _maxDate)
                date = date < _minDate ? _minDate : date > _maxDate ? _maxDate : date;
            date = date < new DateTime(1, 2, 1) ? new DateTime(1, 2, 1) : date > new DateTime(9999, 11, 1) ? new DateTime(9999, 11, 1) : date;
            _month = new DateTime(date.Year, date.Month, 1);
            _first = _month.AddDays(-(((int)_month.DayOfWeek - (int)_firstDayOfWeek + 7) % 7));
            DateTimeFormatInfo format = _culture.DateTimeFormat;
            _title.Text = _month.ToString(format.YearMonthPattern, _culture);
            _previous.Visible = _next.Visible = _showArrowButtons;
            for (int i = 0; i < 7; i++)
                _dayNames[i].Text = format.ShortestDayNames[((int)_firstDayOfWeek + i) % 7];
            for (int w = 0; w < 6; w++)
            {
                _weekNumbers[w].Visible = _showWeekNumbers;
                _weekNumbers[w].Text = _calendar.GetWeekOfYear(_first.AddDays(w * 7), _weekRule, _firstDayOfWeek).ToString(_culture);
            }
            for (int i = 0; i < 42; i++)
            {
                DateTime day = _first.AddDays(i);
                ButtonElement button = _dayButtons[i];
                button.Text = day.Day.ToString(_culture);
                button.Style = _selected.Contains(day) ? Theme.SelectedDay : Theme.Day;
                button.Enabled = day.Month == _month.Month && day >= _minDate && day <= _maxDate;
            }
            _today.Text = DateTime.Today.ToString(format.ShortDatePattern, _culture);
            _today.Enabled = DateTime.Today >= _minDate && DateTime.Today <= _maxDate;
            _root.SetDirty();
        }

        /// <summary>
        /// Picks a day: alone, or with <paramref name="toggle"/> and more than one day allowed, added to or
        /// removed from the picked days.
        /// </summary>
        private void PickDay(DateTime day, bool toggle)
        {
            if (day < _minDate || day > _maxDate)
                return;
            var dates = new List<DateTime>(_selected);
            if (!toggle || _maxSelectionCount <= 1)
                dates = new List<DateTime> { day };
            else if (!dates.Remove(day) && dates.Count < _maxSelectionCount)
                dates.Add(day);
            SelectedDates = dates.ToArray();
            ShowMonth(day);
        }

        /// <summary>
        /// Raises the calendar's MouseDown after its view handled the press.
        /// </summary>
        internal void RaiseMouseDown(MouseEventArgs e) => OnMouseDown(e);

        /// <summary>
        /// Raises the calendar's MouseUp after its view handled the release.
        /// </summary>
        internal void RaiseMouseUp(MouseEventArgs e) => OnMouseUp(e);

        /// <summary>
        /// Raises the calendar's KeyDown; unless a handler took it, an arrow key picks the day beside the
        /// picked one and PageUp or PageDown shows the previous or next month.
        /// </summary>
        internal void ProcessKey(KeyEventArgs e)
        {
            OnKeyDown(e);
            if (e.Handled)
                return;
            DateTime day = _selected.Count > 0 ? _selected[_selected.Count - 1] : _month;
            switch (e.KeyCode)
            {
                case Keys.Left: PickDay(day.AddDays(-1), false); break;
                case Keys.Right: PickDay(day.AddDays(1), false); break;
                case Keys.Up: PickDay(day.AddDays(-7), false); break;
                case Keys.Down: PickDay(day.AddDays(7), false); break;
                case Keys.PageUp: ShowMonth(_month.AddMonths(-1)); break;
                case Keys.PageDown: ShowMonth(_month.AddMonths(1)); break;
                default: return;
            }
            e.Handled = true;
        }

        #endregion
    }
}
