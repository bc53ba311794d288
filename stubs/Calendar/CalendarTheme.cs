// Stand-in for the theme of C1.Win.Calendar.C1CalendarView (another product): the element styles the
// stand-in calendar draws with, their defaults, and the values a theme object gives them. A theme object is
// read by path: C1CalendarView\Common\..., C1CalendarView\Day\..., C1CalendarView\SelectedDay\... with the
// leaves BackColor, ForeColor and BorderColor; each Hot leaf colours the hovered day.
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes.Shared;
using Alignment = C1.Framework.Alignment;

namespace C1.Win.Calendar
{
    /// <summary>
    /// The styles of a <see cref="C1CalendarView"/>; the elements keep these instances, so changes show at once.
    /// </summary>
    public class CalendarTheme
    {
        internal CalendarTheme()
        {
            Reset();
        }

        /// <summary>
        /// Gets the style of the whole calendar: background, text colour, border and padding.
        /// </summary>
        public Style Common { get; } = new Style { HorizontalAlignment = Alignment.Center, ChildSpacing = new Size(0, 2) };

        /// <summary>
        /// Gets the style of a day; its Hot style colours the hovered day, its Disabled style the days
        /// that cannot be picked.
        /// </summary>
        public Style Day { get; } = new Style { Hot = new Style(), Disabled = new Style(), HorizontalAlignment = Alignment.Center, VerticalAlignment = Alignment.Center };

        /// <summary>
        /// Gets the style of a selected day.
        /// </summary>
        public Style SelectedDay { get; } = new Style { Hot = new Style(), HorizontalAlignment = Alignment.Center, VerticalAlignment = Alignment.Center };

        /// <summary>
        /// Sets the default values.
        /// </summary>
        internal void Reset()
        {
            Common.BackColor = SystemColors.Window;
            Common.ForeColor = SystemColors.WindowText;
            Common.BorderColor = SystemColors.ControlDark;
            Common.Border = new Thickness(1);
            Common.Padding = new Thickness(2);
            Day.BackColor = Color.Transparent;
            Day.ForeColor = SystemColors.WindowText;
            Day.Hot.BackColor = Color.FromArgb(229, 243, 255);
            Day.Disabled.ForeColor = SystemColors.GrayText;
            SelectedDay.BackColor = SystemColors.Highlight;
            SelectedDay.ForeColor = SystemColors.HighlightText;
            SelectedDay.Hot.BackColor = ControlPaint.Light(SystemColors.Highlight);
        }

        /// <summary>
        /// Takes the values a theme object has over the defaults; null keeps the defaults.
        /// </summary>
        internal void Load(object theme)
        {
            Reset();
            if (theme == null)
                return;
            var proxy = new C1ThemeProxy(theme);
            Load(proxy, @"C1CalendarView\Common\", Common);
            Load(proxy, @"C1CalendarView\Day\", Day);
            Load(proxy, @"C1CalendarView\SelectedDay\", SelectedDay);
            Common.BorderColor = proxy.GetColor(@"C1CalendarView\Common\BorderColor", Common.BorderColor);
        }

        private static void Load(C1ThemeProxy proxy, string path, Style style)
        {
            style.BackColor = proxy.GetColor(path + "BackColor", style.BackColor);
            style.ForeColor = proxy.GetColor(path + "ForeColor", style.ForeColor);
            if (style.Hot != null)
                style.Hot.BackColor = proxy.GetColor(path + @"Hot\BackColor", style.Hot.BackColor);
        }
    }
}
