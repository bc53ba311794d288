/*
 * Extension methods on C1ThemeProxy turn the theme values stored under a path into drawing
 * objects. GetThemedFont returns the font stored at the path if there is one. Otherwise it builds
 * a font from the sub-values Size, Name, Bold, Italic, Underline and Strikeout, each falling back
 * to the matching property of a default font. ApplyBrush resolves the theme brush at a path and
 * copies its settings into a BackgroundBrushProvider, after first resetting that provider.
 */
using System.Drawing;

namespace C1.Win.C1Themes.Shared
{
    #region class C1ThemeProxyExtension

    static class C1ThemeProxyExtension
    {
        /// <summary>
        /// The result is null only when the path holds no font value and defaultFont is null.
        /// Example: a theme with just "\Bold" = true over a 9pt Arial Regular default yields 9pt
        /// Arial Bold.
        /// </summary>
        public static Font GetThemedFont(this C1ThemeProxy themeProxy, string fontPath, Font defaultFont)
        {
            Font font;
            if (themeProxy.HasValue(fontPath))
            {
                font = themeProxy.GetFont(fontPath, defaultFont);
            }
            else
            {
                // This guard is needed because every fallback below reads a property of
                // defaultFont.
                if (defaultFont == null)
                    return null;
                double size = themeProxy.GetDouble(fontPath + "\\Size", defaultFont.Size);
                string name = themeProxy.GetString(fontPath + "\\Name", defaultFont.Name);
                // Styles start from Regular and are OR-ed in one flag at a time, so any mix of the
                // four flags can result.
                FontStyle style = FontStyle.Regular;
                if (themeProxy.GetBool(fontPath + "\\Bold", defaultFont.Bold)) style |= FontStyle.Bold;
                if (themeProxy.GetBool(fontPath + "\\Italic", defaultFont.Italic)) style |= FontStyle.Italic;
                if (themeProxy.GetBool(fontPath + "\\Underline", defaultFont.Underline)) style |= FontStyle.Underline;
                if (themeProxy.GetBool(fontPath + "\\Strikeout", defaultFont.Strikeout)) style |= FontStyle.Strikeout;
                // A new Font is built in this branch, and the caller receives it.
                font = new Font(new FontFamily(name), (float)size, style);
            }
            return font;
        }


        public static void ApplyBrush(this C1ThemeProxy themeProxy, C1.Framework.BackgroundBrushProvider bbProvider, string path)
        {
            // Null is passed as the fallback brush. If the result matches none of the five brush
            // types, null included, control reaches the white default at the end.
            ThemeBrushBase brush = ThemeBrushHelper.CreateThemeBrush(themeProxy, path, null);
            // Every provider property is reset before any branch runs, so values left from an
            // earlier brush cannot carry over. Each branch then sets only the properties its brush
            // kind uses.
            bbProvider.BackColor = Color.Transparent;
            bbProvider.GradientColor = Color.Transparent;
            bbProvider.GradientMode = C1.Framework.GradientMode.None;
            bbProvider.InterpolationColors = null;
            bbProvider.Blend = null;
            bbProvider.Center = new Point(50, 50);
            bbProvider.GammaCorrection = true;
            ThemeSolidBrush solidBrush = brush as ThemeSolidBrush;
            if (solidBrush != null)
            {
                bbProvider.BackColor = solidBrush.Color;
                return;
            }
            ThemeTwoColorLinearBrush twoClrLBrush = brush as ThemeTwoColorLinearBrush;
            if (twoClrLBrush != null)
            {
                // The linear brush's angle is mapped to a provider gradient mode through the Utils
                // helper, then cast to the framework enum.
                bbProvider.GradientMode = (C1.Framework.GradientMode)Utils.Utils.AngleToGradientMode(twoClrLBrush.Angle);
                bbProvider.GammaCorrection = twoClrLBrush.GammaCorrection;
                bbProvider.BackColor = twoClrLBrush.StartColor;
                bbProvider.GradientColor = twoClrLBrush.EndColor;
                bbProvider.Blend = twoClrLBrush.Blend;
                return;
            }
            ThemeTwoColorRadialBrush twoClrRBrush = brush as ThemeTwoColorRadialBrush;
            if (twoClrRBrush != null)
            {
                bbProvider.Center = twoClrRBrush.Center;
                bbProvider.GradientMode = C1.Framework.GradientMode.RadialGradient;
                bbProvider.BackColor = twoClrRBrush.CenterColor;
                bbProvider.GradientColor = twoClrRBrush.SurroundColor;
                bbProvider.Blend = twoClrRBrush.Blend;
                return;
            }
            ThemeMultiColorLinearBrush mClrLBrush = brush as ThemeMultiColorLinearBrush;
            if (mClrLBrush != null)
            {
                bbProvider.GradientMode = (C1.Framework.GradientMode)Utils.Utils.AngleToGradientMode(mClrLBrush.Angle);
                bbProvider.GammaCorrection = mClrLBrush.GammaCorrection;
                // For multi-color brushes, the colors come only from InterpolationColors, and
                // BackColor and GradientColor stay Transparent from the reset.
                bbProvider.InterpolationColors = mClrLBrush.InterpolationColors;
                return;
            }
            ThemeMultiColorRadialBrush mClrRBrush = brush as ThemeMultiColorRadialBrush;
            if (mClrRBrush != null)
            {
                bbProvider.Center  = mClrRBrush.Center;
                bbProvider.GradientMode = C1.Framework.GradientMode.RadialGradient;
                bbProvider.InterpolationColors = mClrRBrush.InterpolationColors;
                return;
            }
            // Default: no brush, no color -> set BackColor to White
            bbProvider.BackColor = Color.White;
        }

    }

    #endregion class C1ThemeProxyExtension
}
