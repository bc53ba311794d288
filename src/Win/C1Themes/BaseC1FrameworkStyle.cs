/*
 * Wraps a C1.Framework.Style so it can take part in the theme system as a BaseStyle. Every change
 * raised by the wrapped Style is forwarded as a PropertyChanged notification, unless this object
 * has already been disposed. LoadTheme first lets the base class load nested styles. It then reads
 * each styled property from the theme proxy under the Root path, but only while that property
 * still equals the DefaultStyle value, so values changed by the user are kept. The static helpers
 * convert between style wrappers, brush providers and thickness types for use by other style
 * classes.
 */
using System;
using C1.Framework;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Base class for styles.
    /// </summary>
    public abstract class BaseC1FrameworkStyle : BaseStyle
    {
        #region Fields.

        /// <summary>
        /// True when the Style was passed in by the caller rather than created here; Dispose then
        /// only unsubscribes and leaves disposal of the Style to its owner.
        /// </summary>
        private bool _externalStyle = false;

        #endregion

        #region Ctors

        /// <summary>
        /// Creates instance of the BaseC1FrameworkStyle class.
        /// </summary>
        /// <param name="provider">Bound theme provider.</param>
        /// <param name="name">Style name.</param>
        /// <param name="props">The list of styled properties.</param>
        internal BaseC1FrameworkStyle(BaseThemeProvider provider, string name, params StyledPropertyInfo[] props)
            : base(provider, props)
        {
            // The Style created here is owned by this object and is disposed with it; subscribing
            // means any change to it raises PropertyChanged on this wrapper.
            Style = new C1.Framework.Style(name);
            Style.StyleChanged += new EventHandler(Style_StyleChanged);
        }

        /// <summary>
        /// Creates instance of the BaseC1FrameworkStyle class.
        /// </summary>
        /// <param name="provider">Bound theme provider.</param>
        /// <param name="style">Initial style.</param>
        /// <param name="props">The list of styled properties.</param>
        internal BaseC1FrameworkStyle(BaseThemeProvider provider, C1.Framework.Style style, params StyledPropertyInfo[] props)
            : base(provider, props)
        {
            Style = style;
            Style.StyleChanged += new EventHandler(Style_StyleChanged);
            // Marks the Style as supplied by the caller, so Dispose detaches the handler but does
            // not dispose the shared Style.
            _externalStyle = true;
        }

        #endregion

        #region Public/protected properties

        /// <summary>
        /// The name of the style.
        /// </summary>
        public override string Name
        {
            get
            {
                // The name lives on the wrapped Style, so renaming through either object changes
                // both, and the same name is used as the property name in forwarded change events.
                return Style.Name;
            }
            protected internal set
            {
                Style.Name = value;
            }
        }
        
        /// <summary>
        /// Actual style is stored here.
        /// </summary>
        internal C1.Framework.Style Style
        {
            get;
            private set;
        }

        #endregion

        #region Public/protected methods

        /// <summary>
        /// Accepts either a raw Style or a wrapper and returns the underlying Style; anything else,
        /// including null, yields null.
        /// </summary>
        internal static C1.Framework.Style TryConvertToStyle(object obj)
        {
            C1.Framework.Style c1FrameworkStyle = obj as C1.Framework.Style;
            if (c1FrameworkStyle != null)
                return c1FrameworkStyle;

            BaseC1FrameworkStyle c1BaseStyle = obj as BaseC1FrameworkStyle;
            if (c1BaseStyle != null)
                return c1BaseStyle.Style;

            return null;
        }

        internal static void CopyBrush(IBrushProvider dstProvider, IBrushProvider srcProvider)
        {
            // Both providers must be BackgroundBrushProvider instances, otherwise these casts
            // throw InvalidCastException; the copy is field by field, ending with BackColor.
            var dst = (BackgroundBrushProvider)dstProvider;
            var src = (BackgroundBrushProvider)srcProvider;

            dst.Blend = src.Blend;
            dst.Center = src.Center;
            dst.GammaCorrection = src.GammaCorrection;
            dst.GradientColor = src.GradientColor;
            dst.GradientMode = src.GradientMode;
            dst.InterpolationColors = src.InterpolationColors;
            dst.BackColor = src.BackColor;
        }

        internal static C1.Framework.Thickness GetThickness(C1.Win.C1Themes.Shared.C1ThemeProxy tp, string path, C1.Framework.Thickness defaultValue)
        {
            // Converts the Thickness to a Padding so the proxy can use it as the fallback, then
            // converts back; e.g. Thickness(1,2,3,4) becomes Padding(1,2,3,4), and it comes back
            // unchanged when the theme has no value at that path.
            System.Windows.Forms.Padding t = tp.GetThickness(path, new System.Windows.Forms.Padding(defaultValue.Left, defaultValue.Top, defaultValue.Right, defaultValue.Bottom));
            return new C1.Framework.Thickness(t.Left, t.Top, t.Right, t.Bottom);
        }

        #endregion

        #region Event handlers

        private void Style_StyleChanged(object sender, EventArgs e)
        {
            // Once disposed, changes are no longer reported. The event carries the style Name, not
            // the name of the property that changed.
            if (!IsDisposed)
                OnPropertyChanged(this, new PropertyChangedEventArgs(this.Name));
        }

        #endregion

        #region Internal funcs

        internal override void SetFont(Font font)
        {
            // The base call pushes the font into nested styles first; the wrapped Style receives
            // it only if "Font" is one of this style's styled properties.
            base.SetFont(font);
            if (StyledProperties.Contains("Font"))
                Style.Font = font;
            
        }

        internal override void LoadTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
        {
            // With a null proxy nothing is loaded, not even nested styles.
            if (tp != null)
            {
                base.LoadTheme(tp);

                // If the default style is not a BaseC1FrameworkStyle, only nested styles are
                // themed and none of the properties below are.
                BaseC1FrameworkStyle ds = DefaultStyle as BaseC1FrameworkStyle;
                if (ds != null)
                {
                    foreach (string propName in StyledProperties)
                    {
                        switch (propName)
                        {
                            case "Padding":
                                // Each case follows the same rule: read Root + "\\<Property>" from
                                // the theme only when the current value still equals the default's
                                // value, using the current value as the fallback.
                                if (Style.Padding == ds.Style.Padding)
                                    Style.Padding = GetThickness(tp, Root + "\\Padding", Style.Padding);
                                break;
                            case "Margins":
                                if (Style.Margins == ds.Style.Margins)
                                    Style.Margins = GetThickness(tp, Root + "\\Margins", Style.Margins);
                                break;
                            case "Font":
                                if (Style.Font == ds.Style.Font)
                                    Style.Font = tp.GetMergedFont(Root + "\\Font", ThemeProvider.ControlFont);
                                break;
                            case "BackColor":
                                if (Style.BackColor == ds.Style.BackColor)
                                {
                                    // The background brush settings are applied from the
                                    // Background node before BackColor is read from its own node.
                                    C1ThemeProxyExtension.ApplyBrush(tp, Style.BackBrushProvider, Root + "\\Background");
                                    Style.BackColor = tp.GetColor(Root + "\\BackColor", Style.BackColor);
                                }
                                break;
                            case "ForeColor":
                                if (Style.ForeColor == ds.Style.ForeColor)
                                    Style.ForeColor = tp.GetColor(Root + "\\ForeColor", Style.ForeColor);
                                break;
                            case "Border":
                                if (Style.Border == ds.Style.Border)
                                    Style.Border = GetThickness(tp, Root + "\\Border", Style.Border);
                                break;
                            case "BorderColor":
                                if (Style.BorderColor == ds.Style.BorderColor)
                                    Style.BorderColor = tp.GetColor(Root + "\\BorderColor", Style.BorderColor);
                                break;
                            case "WordWrap":
                                if (Style.WordWrap == ds.Style.WordWrap)
                                    Style.WordWrap = tp.GetBool(Root + "\\WordWrap", Style.WordWrap);
                                break;
                            case "Corners":
                                // Corners is read without a fallback, so it is set only when the
                                // theme actually holds a value; the integer is cast directly to
                                // the Corners enum.
                                if (Style.Corners == ds.Style.Corners && tp.HasValue(Root + "\\Corners"))
                                    Style.Corners = (C1.Framework.Corners)tp.GetInt(Root + "\\Corners");
                                break;
                        }
                    }
                }
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Performs the object cleanup.
        /// </summary>
        /// <param name="disposing">Indicates if managed resources should be released.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Style != null)
                {
                    // The handler is detached in every case; only a Style created by this object
                    // is disposed.
                    Style.StyleChanged -= new EventHandler(Style_StyleChanged);
                    if (!_externalStyle)
                        Style.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
