using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Holds a control's themes: the default theme built by <see cref="CreateEmptyTheme"/>, and
    /// the current theme, a copy of it that theme objects are applied to.
    /// </summary>
    internal abstract class BaseThemeProvider : IDisposable
    {
        #region Fields

        private BaseTheme _currentTheme;
        private Font _controlFont;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a value of the current theme changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void CurrentTheme_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        #endregion

        #region Themes

        /// <summary>
        /// Builds the baseline theme and publishes it through EmptyTheme.
        /// </summary>
        internal abstract void CreateEmptyTheme();

        /// <summary>
        /// Gets or sets the baseline theme built by CreateEmptyTheme.
        /// </summary>
        internal BaseTheme EmptyTheme { get; set; }

        /// <summary>
        /// Gets the theme that holds the default values; it is built on first use.
        /// </summary>
        public BaseTheme DefaultTheme
        {
            get
            {
                if (EmptyTheme == null)
                    CreateEmptyTheme();
                return EmptyTheme;
            }
        }

        /// <summary>
        /// Gets the theme the control is drawn with: a copy of the default theme, with the
        /// applied theme object's values over it.
        /// </summary>
        public BaseTheme CurrentTheme
        {
            get
            {
                if (_currentTheme == null)
                {
                    _currentTheme = DefaultTheme.Clone();
                    _currentTheme.PropertyChanged += CurrentTheme_PropertyChanged;
                }
                return _currentTheme;
            }
        }

        /// <summary>
        /// Gets or sets the control font, the base of the themed fonts.
        /// </summary>
        public Font ControlFont
        {
            get { return _controlFont; }
            set
            {
                _controlFont = value;
                DefaultTheme.SetFont(value);
                CurrentTheme.SetFont(value);
            }
        }

        /// <summary>
        /// Gets the theme object last applied, or null.
        /// </summary>
        public object InnerTheme { get; private set; }

        /// <summary>
        /// Applies a theme object, as a theme engine hands it to the control, to the current
        /// theme. Values of a theme applied before are dropped first; null only drops them.
        /// </summary>
        public void ApplyTheme(object theme)
        {
            if (InnerTheme != null)
                CurrentTheme.Reset();
            InnerTheme = theme;
            if (theme != null)
                CurrentTheme.ApplyTheme(theme);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the themes.
        /// </summary>
        public void Dispose()
        {
            if (_currentTheme != null)
            {
                _currentTheme.PropertyChanged -= CurrentTheme_PropertyChanged;
                _currentTheme.Dispose();
            }
            EmptyTheme?.Dispose();
        }

        #endregion
    }
}
