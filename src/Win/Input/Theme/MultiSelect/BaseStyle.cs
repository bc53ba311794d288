/*
 * Provides the shared base for the MultiSelect style wrappers, plus static helpers that read theme
 * values. Each wrapper holds one Style object, the theme provider used to find defaults, and a
 * Root path under which its theme values live; subclasses supply applying, merging, resetting and
 * default checks. The helpers turn theme entries into a Font, a Thickness, or the settings of a
 * BackgroundBrushProvider.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes.Shared;
using GradientMode = C1.Framework.GradientMode;
using C1.Win.C1Themes.Shared.Utils;
using Point = System.Drawing.Point;

namespace C1.Win.Input.Theme.MultiSelect
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class BaseStyle
    {
        private BaseThemeProvider _themeProvider;
        /// <summary>
        /// Wrapped style; the Style-taking constructors keep the caller's object, so edits through
        /// this wrapper change that shared style.
        /// </summary>
        private Style _style;

        #region abstract members
        internal abstract void ApplyTheme(C1ThemeProxy tp);
        internal abstract bool IsDefault { get; }
        internal abstract void Reset();
        internal abstract void Merge(Style style);
        #endregion

        #region constructors
        internal BaseStyle(string name)
        {
            this._style = new Style(name);
        }

        internal BaseStyle(Style style)
        {
            this._style = style;
        }

        internal BaseStyle(Style style, string name)
        {
            this._style = style;
            // Renames the passed style itself, not a copy.
            this._style.Name = name;
        }
        #endregion

        #region Properties
        [Browsable(false)]
        public string Name
        {
            get { return this._style.Name; }
            internal set { this._style.Name = value; }
        }

        internal Style Style
        {
            get { return _style; }
        }

        internal BaseThemeProvider ThemeProvider
        {
            get { return _themeProvider; }
            set { _themeProvider = value; }
        }

        internal string Root { get; set; }
        #endregion

        #region Helpers
        /// <summary>
        /// Returns the whole font when the theme defines one at fontPath, null when it doesn't and
        /// there is no default, otherwise a font built from sub-keys that each fall back to the
        /// default font. Example: a 9pt Bold default with only \Size set to 12 in the theme gives a
        /// 12pt Bold font of the default's family.
        /// </summary>
        internal static Font GetThemedFont(C1ThemeProxy tp, string fontPath, Font defaultFont)
        {
            Font result;
            if (tp.HasValue(fontPath))
                result = tp.GetFont(fontPath, defaultFont);
            else if (defaultFont == null)
                return null;
            else
            {
                double size = tp.GetDouble(fontPath + "\\Size", defaultFont.Size);
                string name = tp.GetString(fontPath + "\\Name", defaultFont.Name);

                // Starts from Regular and ORs in each flag that the theme, or failing that the
                // default font, turns on.
                FontStyle style = FontStyle.Regular;
                if (tp.GetBool(fontPath + "\\Bold", defaultFont.Bold))
                    style |= FontStyle.Bold;
                if (tp.GetBool(fontPath + "\\Italic", defaultFont.Italic))
                    style |= FontStyle.Italic;
                if (tp.GetBool(fontPath + "\\Underline", defaultFont.Underline))
                    style |= FontStyle.Underline;
                if (tp.GetBool(fontPath + "\\Strikeout", defaultFont.Strikeout))
                    style |= FontStyle.Strikeout;

                result = new Font(new FontFamily(name), (float)size, style);
            }

            return result;
        }

        internal static C1.Framework.Thickness GetThickness(C1ThemeProxy tp, string path, C1.Framework.Thickness defaultValue)
        {
            // The proxy works with WinForms Padding, so the value is converted in side by side and
            // the result converted back.
            System.Windows.Forms.Padding result = tp.GetThickness(path,
                new System.Windows.Forms.Padding(defaultValue.Left, defaultValue.Top, defaultValue.Right, defaultValue.Bottom));
            return new Thickness(result.Left, result.Top, result.Right, result.Bottom);
        }

        internal static void ApplyBrush(BackgroundBrushProvider bbProvider, C1ThemeProxy themeProxy, string path)
        {
            ThemeBrushBase brush = ThemeBrushHelper.CreateThemeBrush(themeProxy, path, null);
            // Every setting is first put back to a neutral value so nothing from a previously
            // applied brush survives into the new one.
            bbProvider.BackColor = Color.Transparent;
            bbProvider.GradientColor = Color.Transparent;
            bbProvider.GradientMode = GradientMode.None;
            bbProvider.InterpolationColors = null;
            bbProvider.Blend = null;
            bbProvider.Center = new Point(50, 50);
            bbProvider.GammaCorrection = true;

            if (brush is ThemeSolidBrush)
            {
                ThemeSolidBrush sb = (ThemeSolidBrush)brush;
                // Solid brushes set only BackColor; the gradient color stays transparent and the
                // mode stays None.
                bbProvider.BackColor = sb.Color;
            }
            else if (brush is ThemeTwoColorLinearBrush)
            {
                var tclb = (ThemeTwoColorLinearBrush)brush;
                // Turns the theme angle into a GradientMode value through a cast.
                bbProvider.GradientMode = (GradientMode)Utils.AngleToGradientMode(tclb.Angle);
                bbProvider.GammaCorrection = tclb.GammaCorrection;
                bbProvider.BackColor = tclb.StartColor;
                bbProvider.GradientColor = tclb.EndColor;
                bbProvider.Blend = tclb.Blend;
            }
            else if (brush is ThemeTwoColorRadialBrush)
            {
                var tcrb = (ThemeTwoColorRadialBrush)brush;
                bbProvider.Center = tcrb.Center;
                // Radial brushes take their center from the brush instead of an angle; otherwise
                // the center stays at (50, 50).
                bbProvider.GradientMode = GradientMode.Radial;
                bbProvider.BackColor = tcrb.CenterColor;
                bbProvider.GradientColor = tcrb.SurroundColor;
                bbProvider.Blend = tcrb.Blend;
            }
            else if (brush is ThemeMultiColorLinearBrush)
            {
                ThemeMultiColorLinearBrush tmlb = (ThemeMultiColorLinearBrush)brush;
                bbProvider.GradientMode = (GradientMode)Utils.AngleToGradientMode(tmlb.Angle);
                bbProvider.GammaCorrection = tmlb.GammaCorrection;
                // Multi-color brushes set InterpolationColors instead of BackColor and
                // GradientColor, which stay transparent.
                bbProvider.InterpolationColors = tmlb.InterpolationColors;
            }
            else if (brush is ThemeMultiColorRadialBrush)
            {
                ThemeMultiColorRadialBrush tmrb = (ThemeMultiColorRadialBrush)brush;
                bbProvider.Center = tmrb.Center;
                bbProvider.GradientMode = GradientMode.Radial;
                bbProvider.InterpolationColors = tmrb.InterpolationColors;
            }
            else
                bbProvider.BackColor = Color.White;
        }
        #endregion
    }
}
