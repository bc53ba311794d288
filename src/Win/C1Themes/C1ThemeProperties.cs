/*
 * Provides built-in style templates for common element roles: control, header, content, highlight,
 * clickable and label. Each template bundles a background brush, border and fore colors, padding
 * and margins, and optional hot, pressed and hot-pressed sub-templates. A single shared
 * BaseThemeProperties instance creates each template on first access and then returns the same
 * object. StyleTemplate.ApplyToStyle copies these values into a C1.Framework.Style and creates
 * missing state sub-styles when asked.
 */
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// One shared instance whose templates are built on first access and cached for all later
    /// callers.
    /// </summary>
    internal class BaseThemeProperties
    {
        #region Singleton

        private StyleTemplate _control;
        private StyleTemplate _header;
        private StyleTemplate _content;
        private StyleTemplate _highlight;
        private StyleTemplate _clickable;
        private StyleTemplate _text;
        
        static BaseThemeProperties _instance;
        /// <summary>
        /// The protected constructor keeps outside code from creating instances; access goes
        /// through Instance.
        /// </summary>
        protected BaseThemeProperties() { }

        /// <summary>
        /// Gets BaseThemeProperties instance.
        /// </summary>
        public static BaseThemeProperties Instance
        {
            get
            {
                // The instance is created on the first read and reused afterwards.
                return _instance ?? (_instance = new BaseThemeProperties());
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Base style for controls.
        /// </summary>
        public StyleTemplate Control
        {
            get
            {
                if (_control == null)
                    _control = new StyleTemplate(GetSolidBackground(Color.FromArgb(240, 240, 240)), Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 0, 0);
                return _control;
            }
        }

        /// <summary>
        /// Style for static elements located in the form header.
        /// </summary>
        public StyleTemplate Header
        {
            get
            {
                if (_header == null)
                    _header = new StyleTemplate(null, Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 3, 0);
                return _header;
            }
        }

        /// <summary>
        /// Style for static elements located in the list box, tree view, list view, menu container, etc.
        /// </summary>
        public StyleTemplate Content
        {
            get
            {
                if (_content == null)
                    _content = new StyleTemplate(
                        GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(122, 122, 122), Color.FromArgb(0, 0, 0), 0, 0,
                        new StyleTemplate(GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(23, 23, 23), Color.FromArgb(0, 0, 0), 0, 0),
                        new StyleTemplate(GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0),
                        new StyleTemplate(GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0));
                return _content;
            }
        }

        /// <summary>
        /// Style for hilighted elements.
        /// </summary>
        public StyleTemplate Highlight
        {
            get
            {
                // The system colors are read once, on first access, and cached with the template.
                if (_highlight == null)
                    _highlight = new StyleTemplate(GetSolidBackground(SystemColors.Highlight), SystemColors.WindowFrame, SystemColors.HighlightText, 0, 0);
                return _highlight;
            }
        }

        /// <summary>
        /// Style for clickable elements, such as buttons, etc.
        /// </summary>
        public StyleTemplate Clickable
        {
            get
            {
                if (_clickable == null)
                    _clickable = new StyleTemplate(
                        GetSolidBackground(Color.FromArgb(225, 225, 225)), Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 0, 0,
                        new StyleTemplate(GetSolidBackground(Color.FromArgb(229, 241, 251)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0),
                        new StyleTemplate(GetSolidBackground(Color.FromArgb(225, 225, 225)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0),
                        new StyleTemplate(GetSolidBackground(Color.FromArgb(204, 228, 247)), Color.FromArgb(0, 84, 153), Color.FromArgb(0, 0, 0), 0, 0)
                        );
                return _clickable;
            }
        }

        /// <summary>
        /// Style for text elements, such as labels, etc.
        /// </summary>
        public StyleTemplate Label
        {
            get
            {
                // Backed by the _text field; it has a transparent background like Header, but no
                // padding.
                if (_text == null)
                    _text = new StyleTemplate(null, Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 0, 0);
                return _text;
            }
        }

        #endregion

        #region Implementations

        private static BackgroundBrushProvider GetSolidBackground(Color c)
        {
            // The brush provider has only BackColor set, so it describes a solid fill.
            return new BackgroundBrushProvider() { BackColor = c };
        }

        #endregion
    }

    /// <summary>
    /// Immutable after construction except for Background, whose setter is public; the state
    /// sub-templates are optional and may be null.
    /// </summary>
    internal class StyleTemplate
    {
        #region Fields

        private BackgroundBrushProvider _background;

        #endregion

        #region Ctors

        public StyleTemplate(BackgroundBrushProvider bbp, Color borderColor, Color foreColor, int padding, int margins, 
            StyleTemplate hot = null, StyleTemplate pressed = null, StyleTemplate hotPressed = null)
        {
            Background = bbp;
            BorderColor = borderColor;
            ForeColor = foreColor;
            Padding = padding;
            Margins = margins;

            Hot = hot;
            Pressed = pressed;
            HotPressed = hotPressed;
        }

        #endregion

        #region Properties

        public BackgroundBrushProvider Background 
        {
            get
            {
                // Each read returns _background.Clone() rather than the stored provider, or null
                // when there is no background.
                return _background == null ? null : _background.Clone();
            }
            set
            {
                _background = value;
            }
        }
        public Color BorderColor { get; private set; }
        public Color ForeColor { get; private set; }
        public int Padding { get; private set; }
        public int Margins { get; private set; }

        public StyleTemplate Hot { get; private set; }
        public StyleTemplate Pressed { get; private set; }
        public StyleTemplate HotPressed { get; private set; }
        #endregion

        #region Implementation

        public void ApplyToStyle(C1.Framework.Style style, bool applyHot = false, bool applyPressed = false, bool applyHotPressed = false)
        {
            // The background is applied first, and the border, fore color, padding and margins
            // always overwrite the target values.
            ApplyBackground(style, Background);

            style.BorderColor = BorderColor;
            style.ForeColor = ForeColor;
            style.Padding = Padding;
            style.Margins = Margins;

            // A state is applied only when its flag is set and the template defines it; a missing
            // sub-style is created first. The nested call uses the default flags, so states are
            // applied one level deep.
            if (applyHot && Hot != null)
            {
                if (style.Hot == null)
                    style.Hot = new Style();
                Hot.ApplyToStyle(style.Hot);
            }
            if (applyPressed && Pressed != null)
            {
                if (style.Pressed == null)
                    style.Pressed = new Style();
                Pressed.ApplyToStyle(style.Pressed);
            }
            if (applyHotPressed && HotPressed != null)
            {
                if (style.HotPressed == null)
                    style.HotPressed = new Style();
                HotPressed.ApplyToStyle(style.HotPressed);
            }
        }

        public static void ApplyBackground(Style style, BackgroundBrushProvider bbp)
        {
            if (style != null)
            {
                // With no brush provider, only BackColor is changed, to Transparent; the gradient
                // settings already on the style stay as they are.
                if (bbp != null)
                {
                    style.BackColor = bbp.BackColor;
                    style.GradientBlend = bbp.Blend;
                    style.BackBrush = bbp.Brush;
                    style.GradientCenter = bbp.Center;
                    style.GammaCorrection = bbp.GammaCorrection;
                    style.BackColor2 = bbp.GradientColor;
                    style.GradientMode = bbp.GradientMode;
                    style.GradientInterpolationColors = bbp.InterpolationColors;
                }
                else
                    style.BackColor = Color.Transparent;
            }
        }

        #endregion
    }
}
