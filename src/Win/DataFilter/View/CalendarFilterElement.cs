/*
 * Hosts a calendar view control that edits a CalendarFilter. At creation, and on each matching
 * PropertyChanged notification, it copies the filter's date limits, selected dates, selection
 * limit and calendar settings onto the control. Selections made by the user flow back the other
 * way, through the control's SelectionChanged handler. During layout the element's height follows
 * the hosted control, and focus given to the element is passed on to the control's first child
 * control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.C1Themes;
using C1.Win.Calendar;

namespace C1.Win.DataFilter.View
{
	internal class CalendarFilterElement : ControlHostElement, IFilterWithTheme, IFocusContainer
	{
		#region Fields

		private CalendarFilter _filter;

		private C1CalendarView _calendar;
		#endregion

		#region Ctor

		public CalendarFilterElement(CalendarFilter filter)
		{
			_filter = filter;
			_filter.PropertyChanged += Filter_PropertyChanged;
			_filter.CalendarSettings.PropertyChanged += CalendarSettings_PropertyChanged;

			// The calendar is created only after _filter is set, because InitializeCalendar reads
			// every initial setting from it.
			this.Control = _calendar = InitializeCalendar();
			this.Style = new C1.Framework.Style();
			this.HitTestable = true;
			this.Focusable = true;
		}

		/// <summary>
		/// Maps each settings property name to the matching control property. Unlisted names change
		/// nothing, so a new setting needs a case here as well as in InitializeCalendar.
		/// </summary>
		void CalendarSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "FirstDayOfWeek":
					_calendar.FirstDayOfWeek = _filter.CalendarSettings.FirstDayOfWeek;
					break;
				case "Calendar":
					_calendar.Calendar = _filter.CalendarSettings.Calendar;
					break;
				case "CurrentCulture":
					_calendar.CurrentCulture = _filter.CalendarSettings.CurrentCulture;
					break;
				case "CalendarWeekRule":
					_calendar.CalendarWeekRule = _filter.CalendarSettings.CalendarWeekRule;
					break;
				case "ShowToday":
					_calendar.ShowToday = _filter.CalendarSettings.ShowToday;
					break;
				case "ShowArrowButtons":
					_calendar.ShowArrowButtons = _filter.CalendarSettings.ShowArrowButtons;
					break;
				case "ShowWeekNumbers":
					_calendar.ShowWeekNumbers = _filter.CalendarSettings.ShowWeekNumbers;
					break;
				case "VerticalOrientationLayout":
					_calendar.VerticalOrientationLayout = _filter.CalendarSettings.VerticalOrientationLayout;
					break;
			}
		}


		void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "MaxDate":
					_calendar.MaxDate = _filter.MaxDate;
					break;
				case "MinDate":
					_calendar.MinDate = _filter.MinDate;
					break;
				case "SelectedDates":
					_calendar.SelectedDates = _filter.SelectedDates;
					break;
				case "MaxSelectionCount":
					_calendar.MaxSelectionCount = _filter.MaxSelectionCount;
					break;
			}
		}

		/// <summary>
		/// Copies the user's selection into the filter.
		/// </summary>
		void Calendar_SelectionChanged(object sender, System.EventArgs e)
		{
			_filter.SelectedDates = _calendar.SelectedDates;
		}
		#endregion

		/// <summary>
		/// Gives the control the element's resolved font, applies the provider's inner theme, and
		/// then sets the theme's common border to zero thickness.
		/// </summary>
		public void ApplyTheme(C1.Win.C1Themes.BaseThemeProvider provider)
		{
			_calendar.Font = Element.GetFont(this);

			_calendar.ThemeChanged(provider.InnerTheme);
			 _calendar.Theme.Common.Border = new Thickness(0);
		}

		/// <summary>
		/// Creates the control with a runtime key from a product license object, copies every
		/// initial value from the filter and its CalendarSettings, and hooks SelectionChanged so
		/// selections reach the filter.
		/// </summary>
		private C1CalendarView InitializeCalendar()
		{
			var product = new ProductLicense();
			product.ProductCode = "30";
			product.ProductGuid = new System.Guid("0A9103BA-F328-4cc4-AE25-372A2CE88FB5");

			var runtimeKey = product.RuntimeKey;

			var c = new C1CalendarView(runtimeKey)
			{
				MaxDate = _filter.MaxDate,
				MinDate = _filter.MinDate,
				SelectedDates = _filter.SelectedDates,
				MaxSelectionCount = _filter.MaxSelectionCount,
				FirstDayOfWeek = _filter.CalendarSettings.FirstDayOfWeek,
				Calendar = _filter.CalendarSettings.Calendar,
				CurrentCulture = _filter.CalendarSettings.CurrentCulture,
				CalendarWeekRule = _filter.CalendarSettings.CalendarWeekRule,
				ShowToday = _filter.CalendarSettings.ShowToday,
				ShowArrowButtons = _filter.CalendarSettings.ShowArrowButtons,
				ShowWeekNumbers = _filter.CalendarSettings.ShowWeekNumbers,
				VerticalOrientationLayout = _filter.CalendarSettings.VerticalOrientationLayout
			};

			c.SelectionChanged += Calendar_SelectionChanged;
			return c;
		}

		/// <summary>
		/// Moves keyboard focus from the host element into the control's first child control, which
		/// must exist.
		/// </summary>
		public override void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus(e);
			_calendar.Controls[0].Focus();
		}

		/// <summary>
		/// Height is recomputed only while the element is dirty: the control height plus vertical
		/// padding and margins. For example, a 180-pixel calendar with 4+4 padding and 2+2 margins
		/// gives 192.
		/// </summary>
		public override void Layout(System.Drawing.Graphics g)
		{
			if (IsDirty)
			{
				Height = _calendar.Height + Style.Padding.Height + Style.Margins.Height;
			}

			base.Layout(g);
		}

		public List<Element> GetFocusableElements()
		{
			return new List<Element>() { this };
		}
	}
}
