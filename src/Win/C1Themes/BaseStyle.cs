/*
 * Base for theme-aware style objects whose styled properties are listed by name and accessed by
 * reflection. A style can reset itself from its DefaultStyle, copy from a prototype, push its
 * values into another object, and report whether every property is still at its default. Each of
 * these operations recurses into nested BaseStyle properties found through GetPropertiesByType.
 * Theme loading wraps the theme object in a C1ThemeProxy, and subclasses override LoadTheme to
 * read their own values from it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Base class for styles that have default values for all properties
    /// and can load themselves from the theme.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class BaseStyle : StyledPropertyCollection
    {
        #region Fields

        #endregion

        #region Ctors

        /// <summary>
        /// Creates instance of the BaseStyle class.
        /// </summary>
        /// <param name="provider">Bound theme provider.</param>
        /// <param name="props">List of styeled properties.</param>
        internal BaseStyle(BaseThemeProvider provider, params StyledPropertyInfo[] props)
            : base(props)
        {
            // The collection keeps this object as its owner so that Add can check each name
            // against this object's runtime type.
            ThemeProvider = provider;
            StyledProperties = new StyledPropertiesCollection(this);
        }

        #endregion

        #region Public/protected properties

        /// <summary>
        /// The name of the style.
        /// </summary>
        [Browsable(false)]
        public virtual string Name
        {
            get;
            protected internal set;
        }

        /// <summary>
        /// Method that defines whether the Name property should be serialized or not.
        /// </summary>
        /// <returns>false.</returns>
        protected bool ShouldSerializeName()
        {
            // Name is never written by the designer serializer.
            return false;
        }

        #endregion

        #region Internal properties

        internal abstract BaseStyle DefaultStyle
        {
            get;
        }

        internal StyledPropertiesCollection StyledProperties
        {
            get;
            private set;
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
            // Reset relies on Copy, so only styled properties and nested styles of a matching
            // runtime type are restored.
            Copy(DefaultStyle);
        }

        internal void ApplyTheme(object newTheme)
        {
            // A null theme or a disposed style leaves everything unchanged.
            if (newTheme == null || IsDisposed)
                return;

            C1.Win.C1Themes.Shared.C1ThemeProxy tp = new C1.Win.C1Themes.Shared.C1ThemeProxy(newTheme);
            if (tp != null)
                LoadTheme(tp);
        }

        internal virtual void SetFont(System.Drawing.Font font)
        {
            // SetFont only recurses here; subclasses decide whether their own properties receive
            // the font.
            BaseStyle[] styles = this.GetPropertiesByType<BaseStyle>();
            foreach (var style in styles)
                style.SetFont(font);
        }

        internal virtual void LoadTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
        {
            BaseStyle[] styles = this.GetPropertiesByType<BaseStyle>();
            foreach (var style in styles)
                style.LoadTheme(tp);
        }

        /// <summary>
        /// Copies every styled property by name, but only when both types expose a public property
        /// with that name and the identical property type. Nested styles are then copied pair by
        /// pair, only when both runtime types are equal and both have the same number of nested
        /// styles. A null prototype throws NullReferenceException at GetType.
        /// </summary>
        internal virtual void Copy(object prototype)
        {
            Type thisType = GetType();
            Type prototypeType = prototype.GetType();
            foreach (var prop in StyledProperties)
            {
                PropertyInfo thisPropInfo = thisType.GetProperty(prop);
                PropertyInfo protPropInfo = prototypeType.GetProperty(prop);
                if (thisPropInfo != null && protPropInfo != null && thisPropInfo.PropertyType == protPropInfo.PropertyType)
                    thisPropInfo.SetValue(this, protPropInfo.GetValue(prototype, null), null);
            }

            if (thisType == prototypeType)
            {
                BaseStyle[] thisStyles = this.GetPropertiesByType<BaseStyle>();
                BaseStyle[] protStyles = ((BaseStyle)prototype).GetPropertiesByType<BaseStyle>();
                if (thisStyles != null && protStyles != null && thisStyles.Length == protStyles.Length)
                {
                    for (int i = 0; i < thisStyles.Length; i++)
                        thisStyles[i].Copy(protStyles[i]);
                }
            }
        }

        /// <summary>
        /// The mirror image of Copy: values flow from this object into dst. It follows the same
        /// name, type and nested-count matching rules.
        /// </summary>
        internal virtual void ApplyToStyle(object dst)
        {
            Type thisType = GetType();
            Type dstType = dst.GetType();
            foreach (var prop in StyledProperties)
            {
                PropertyInfo thisPropInfo = thisType.GetProperty(prop);
                PropertyInfo dstPropInfo = dstType.GetProperty(prop);
                if (thisPropInfo != null && dstPropInfo != null && thisPropInfo.PropertyType == dstPropInfo.PropertyType)
                    dstPropInfo.SetValue(dst, thisPropInfo.GetValue(this, null), null);
            }

            if (thisType == dstType)
            {
                BaseStyle[] dstStyles = ((BaseStyle)dst).GetPropertiesByType<BaseStyle>();
                BaseStyle[] thisStyles = this.GetPropertiesByType<BaseStyle>();
                if (dstStyles != null && thisStyles != null && dstStyles.Length == thisStyles.Length)
                {
                    for (int i = 0; i < dstStyles.Length; i++)
                        dstStyles[i].Copy(thisStyles[i]);
                }
            }
        }

        #endregion

        #region Serialization stuff

        [Browsable(false)]
        internal virtual bool IsDefault
        {
            get
            {
                bool isDefault = true;
                Type type = GetType();
                foreach (var propName in StyledProperties)
                {
                    // For each styled property, it looks for a ShouldSerialize<Name> method of any
                    // visibility. A property without such a method counts as default. Because of
                    // the short-circuit &&, methods are no longer invoked once any property
                    // reports that it should be serialized.
                    MethodInfo shouldSerializeMethod = type.GetMethod("ShouldSerialize" + propName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (shouldSerializeMethod != null)
                        isDefault = isDefault && !(bool)shouldSerializeMethod.Invoke(this, null);
                }

                // The style is default only if every nested style is default too.
                var styles = this.GetPropertiesByType<BaseStyle>();
                foreach (var si in styles)
                    isDefault = isDefault && si.IsDefault;

                return isDefault;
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
            return this.Name;
        }
        
        #endregion

        /// <summary>
        /// The new Add hides List&lt;string&gt;.Add, so the duplicate and existence checks run only
        /// for calls made through a StyledPropertiesCollection reference.
        /// </summary>
        internal class StyledPropertiesCollection : List<string>
        {
            private BaseStyle _owner;
            public StyledPropertiesCollection(BaseStyle owner) { _owner = owner; }

            public new void Add(string item)
            {
                // Duplicates are rejected with ArgumentException, and so is a name that has no
                // public property on the owner's runtime type.
                if (Contains(item))
                    throw new System.ArgumentException("An item with this name is already in the collection.");

                Type t = _owner.GetType();
                PropertyInfo pi = t.GetProperty(item);
                if (pi == null)
                    throw new System.ArgumentException("The style does not contain a property with this name.");

                base.Add(item);
            }
        }
    }
}
