using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace C1.DataFilter
{
    using System.ComponentModel;
    using C1.Win.DataFilter.Localization;

    /// <summary>
    /// Contains properties related to the DateTime calendar
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CalendarSettings : INotifyPropertyChanged
    {
        private DayOfWeek _firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        private System.Globalization.Calendar _calendar = CultureInfo.CurrentCulture.Calendar;
        private CultureInfo _currentCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// This default is fixed, unlike the culture-derived ones above, so it can be declared with
        /// a DefaultValue attribute.
        /// </summary>
        private CalendarWeekRule _calendarWeekRule = CalendarWeekRule.FirstDay;
        private bool _showToday = true;
        private bool _showArrowButtons = true;
        private bool _showWeekNumbers = false;
        private bool _verticalOrientationLayout = false;

        /// <summary>
        /// Every default comes from the field initializers, which read CultureInfo.CurrentCulture
        /// when the instance is built. The defaults therefore follow the culture of the thread that
        /// creates the instance.
        /// </summary>
        public CalendarSettings()
        {
        }

        /// <summary>
        /// Gets or sets the first day of the week as displayed in the month calendar. The default is the 
        /// first day of the week specified by the System.Globalization.DateTimeFormatInfo.FirstDayOfWeek property
        /// for the current thread's culture. 
        /// </summary>
        [C1Description("CalendarSettings.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar.")]
        public DayOfWeek FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set { SetField(ref _firstDayOfWeek, value); }
        }

        /// <summary>
        /// The designer finds ShouldSerialize and Reset methods by name. This default depends on
        /// the culture, so it cannot be a DefaultValue attribute. The value is written only when it
        /// differs from the current culture's first day.
        /// </summary>
        internal bool ShouldSerializeFirstDayOfWeek()
        {
            return !FirstDayOfWeek.Equals(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
        }

        internal void ResetFirstDayOfWeek()
        {
            FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        }
        /// <summary>
        /// Gets or set the System.Globalization.Calendar object that represents time in divisions of calendar.
        /// By default, it will be set to the calendar for the thread.
        /// </summary>
        [C1Description("CalendarSettings.Calendar", "Gets or set the System.Globalization.Calendar object that represents time in divisions of calendar.")]
        [Browsable(false)]
        public System.Globalization.Calendar Calendar
        {
            get { return _calendar; }
            set { SetField(ref _calendar, value); }
        }

        internal bool ShouldSerializeCalendar()
        {
            // Equals is called on the stored calendar, so Calendar must not be null when this
            // runs.
            return !Calendar.Equals(CultureInfo.CurrentCulture.Calendar);
        }

        internal void ResetCalendar()
        {
            Calendar = CultureInfo.CurrentCulture.Calendar;
        }

        /// <summary>
        /// Get or sets current culture for the calendar. The culture affects the currency symbol,
        /// calendar format, and date formatting. For East-Asian cultures, such as Japanese, Traditional Chinese,
        /// Korean numbers are automatically formatted using the East-Asian numbers.
        /// </summary>
        [C1Description("CalendarSettings.CurrentCulture", "Get or sets current culture for the calendar.")]
        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set { SetField(ref _currentCulture, value); }
        }

        internal bool ShouldSerializeCurrentCulture()
        {
            // The comparison uses the culture that is current at save time, not the one captured
            // at construction. If the thread culture changes in between, the captured value is
            // written out. The same holds for FirstDayOfWeek and Calendar.
            return !CurrentCulture.Equals(CultureInfo.CurrentCulture);
        }

        internal void ResetCurrentCulture()
        {
            CurrentCulture = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Get or sets current calendar week rule. Use the System.Globalization.CalendarWeekRule.FirstFullWeek value
        /// to ensure that the first week of January represents the first seven days of that month; use the
        /// System.Globalization.CalendarWeekRule.FirstFourDayWeek value if the rule is that the first week of the
        /// year has at least four full days; use the System.Globalization.CalendarWeekRule.FirstDay value to
        /// start with the first day of the year. The default rule is System. 
        /// Globalization.CalendarWeekRule.FirstDay.
        /// </summary>
        [C1Description("CalendarSettings.CalendarWeekRule", "Get or sets current calendar week rule.")]
        [DefaultValue(CalendarWeekRule.FirstDay)]
        public CalendarWeekRule CalendarWeekRule
        {
            get { return _calendarWeekRule; }
            set { SetField(ref _calendarWeekRule, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to display today date. Set it to true
        /// to display today date; otherwise sets it to false. The default is true.
        /// </summary>
        [C1Description("CalendarSettings.ShowToday", "Gets or sets a value that indicates whether to display today date.")]
        [DefaultValue(true)]
        public bool ShowToday
        {
            get { return _showToday; }
            set { SetField(ref _showToday, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the arrow buttons are shown.
        /// Set it to true to enable buttons navigating year/months.The default is true.
        /// </summary>
        [C1Description("CalendarSettings.ShowArrowButtons", "Gets or sets a value indicating whether the arrow buttons are shown.")]
        [DefaultValue(true)]
        public bool ShowArrowButtons
        {
            get { return _showArrowButtons; }
            set { SetField(ref _showArrowButtons, value); }
        }

        /// <summary>
        /// Indicates whether control displays week numbers. Set it to true to display
        /// week number. The default is false.
        /// </summary>
        [C1Description("CalendarSettings.ShowWeekNumbers", "Indicates whether control displays week numbers.")]
        [DefaultValue(false)]
        public bool ShowWeekNumbers
        {
            get { return _showWeekNumbers; }
            set { SetField(ref _showWeekNumbers, value); }
        }

        /// <summary>
        /// Gets or sets the value indicating whether positioned vertically of the month
        /// or layout horizontally. Set it to true to show months on horizontal orientation;
        /// otherwise sets it to false. The default is false.
        /// </summary>
        [C1Description("CalendarSettings.VerticalOrientationLayout", "Gets or sets the value indicating whether positioned vertically of the month.")]
        [DefaultValue(false)]
        public bool VerticalOrientationLayout
        {
            get { return _verticalOrientationLayout; }
            set { SetField(ref _verticalOrientationLayout, value); }
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurring when the property changed.
        /// </summary>
        /// <param name="propertyName">The name of property.</param>
        protected void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Nothing is raised when there are no subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises no event when the new value equals the old one by
        /// EqualityComparer&lt;T&gt;.Default. Callers use the result to run side effects only on a
        /// real change. CallerMemberName supplies the caller's own name, so call this directly from
        /// the property setter.
        /// </summary>
        internal bool SetField<T>(ref T field, T value, [CallerMemberName]string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}
