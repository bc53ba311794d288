/*
 * Base for themes, which group style properties and child theme properties discovered through
 * GetPropertiesByType. Reset, Copy, SetFont and ApplyTheme each walk the styles first and then the
 * child themes, calling the matching BaseStyle or BaseTheme method on each. Copy pairs the members
 * by position and acts only between themes of the same runtime type. IsDefault looks only at the
 * theme's own styles.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Theme.
    /// Theme is a set of styles and child themes.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class BaseTheme : StyledPropertyCollection
    {
        #region Fields

        #endregion

        #region Ctors

        /// <summary>
        /// Name is fixed here and has a private setter, so a theme cannot be renamed afterwards.
        /// </summary>
        internal BaseTheme(BaseThemeProvider provider, string name, params StyledPropertyInfo[] props)
            : base(props)
        {
            Name = name;
            ThemeProvider = provider;
        }

        #endregion

        #region Public/protected properties

        /// <summary>
        /// The name of the theme.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get;
            private set;
        }

        #endregion

        #region Internal properties

        internal abstract BaseTheme DefaultTheme
        {
            get;
        }

        internal string Root
        {
            get;
            set;
        }

        internal BaseThemeProvider ThemeProvider
        {
            get;
            set;
        }

        #endregion

        #region Internal funcs

        internal void Reset()
        {
            // Resets by copying from DefaultTheme, so the Copy rules apply, including doing
            // nothing when the types differ.
            Copy(DefaultTheme);
        }

        #endregion

        #region Implementation funcs

        internal abstract BaseTheme Clone();

        [Browsable(false)]
        internal virtual bool IsDefault
        {
            get
            {
                bool def = true;

                // Child themes are not consulted; a theme whose only changes are in a child theme
                // still reports true.
                BaseStyle[] styles = this.GetPropertiesByType<BaseStyle>();
                if (styles != null)
                {
                    for (int i = 0; i < styles.Length; i++)
                        def &= styles[i].IsDefault;
                }
                return def;
            }
        }

        /// <summary>
        /// Styles are updated before child themes, and each child recurses through its own styles
        /// and children.
        /// </summary>
        internal virtual void SetFont(System.Drawing.Font font)
        {
            BaseStyle[] styles = this.GetPropertiesByType<BaseStyle>();
            foreach (var style in styles)
                style.SetFont(font);

            BaseTheme[] themes = this.GetPropertiesByType<BaseTheme>();
            foreach (BaseTheme t in themes)
                t.SetFont(font);
        }

        internal virtual void Copy(BaseTheme prototype)
        {
            // Nothing is copied when the runtime types differ. Styles and child themes are each
            // paired by index and copied only when both sides have equal counts.
            if (GetType() == prototype.GetType())
            {
                BaseStyle[] thisStyles = this.GetPropertiesByType<BaseStyle>();
                BaseStyle[] protStyles = prototype.GetPropertiesByType<BaseStyle>();
                if (thisStyles != null && protStyles != null && thisStyles.Length == protStyles.Length)
                {
                    for (int i = 0; i < thisStyles.Length; i++)
                        thisStyles[i].Copy(protStyles[i]);
                }

                BaseTheme[] thisChildThemes = this.GetPropertiesByType<BaseTheme>();
                BaseTheme[] protChildThemes = prototype.GetPropertiesByType<BaseTheme>();
                if (thisChildThemes != null && protChildThemes != null && thisChildThemes.Length == protChildThemes.Length)
                {
                    for (int i = 0; i < thisChildThemes.Length; i++)
                        thisChildThemes[i].Copy(protChildThemes[i]);
                }
            }
        }

        internal virtual void ApplyTheme(object newTheme)
        {
            // A disposed theme ignores the call. A null theme is still passed down, and each
            // BaseStyle.ApplyTheme ignores it.
            if (IsDisposed)
                return;

            BaseStyle[] styles = this.GetPropertiesByType<BaseStyle>();
            if (styles != null)
            {
                foreach (var style in styles)
                    style.ApplyTheme(newTheme);
            }

            BaseTheme[] childThemes = this.GetPropertiesByType<BaseTheme>();
            if (childThemes != null)
            {
                foreach (var theme in childThemes)
                    theme.ApplyTheme(newTheme);
            }
        }
        #endregion

        #region String overrides

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return Name;
        }
        
        #endregion
    }
}
