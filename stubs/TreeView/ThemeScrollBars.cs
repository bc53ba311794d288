// Stands in for the scroll bar theming of C1.Win.TreeView's C1TreeView (another product): colours
// the tree view's scroll bars from a theme object.
using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes.Shared;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Applies a theme's scroll bar colours to the scroll bars of a tree view.
    /// </summary>
    public class ThemeScrollBars
    {
        private readonly ScrollBarElement[] _bars;

        internal ThemeScrollBars(params ScrollBarElement[] bars)
        {
            _bars = bars;
        }

        /// <summary>
        /// Colours the track by the theme's path\Background\BackColor and the thumb by
        /// path\Thumb\Default\Background\BackColor; a part the theme has no colour for keeps its look.
        /// </summary>
        public void ApplyScrollBarsStyle(object theme, string path)
        {
            var tp = new C1ThemeProxy(theme);
            foreach (ScrollBarElement bar in _bars)
            {
                bar.Style = GetStyle(tp, path + @"\Background\BackColor") ?? bar.Style;
                bar.Thumb.Style = GetStyle(tp, path + @"\Thumb\Default\Background\BackColor") ?? bar.Thumb.Style;
            }
        }

        /// <summary>
        /// Gives the scroll bars their system look back.
        /// </summary>
        public void ResetScrollBarsStyle()
        {
            foreach (ScrollBarElement bar in _bars)
            {
                bar.Style = null;
                bar.Thumb.Style = null;
            }
        }

        private static Style GetStyle(C1ThemeProxy tp, string key)
        {
            return tp.HasValue(key) ? new Style { BackColor = tp.GetColor(key) } : null;
        }
    }
}
