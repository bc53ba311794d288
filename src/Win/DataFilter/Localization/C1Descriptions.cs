namespace C1.Win.DataFilter.Localization
{
    using System;
    using System.Globalization;
    using System.Resources;
    using System.Reflection;
    using Win.Localization;

    /// <summary>
    /// Extends original class and adds in resource manager for maintain localization.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1DescriptionAttribute : Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// Passing typeof(Strings) makes description keys resolve through the Strings resources.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description)
        {
        }
    }

    /// <summary>
    /// Extends original class and adds in resource manager for maintain localization.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1CategoryAttribute : Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// With only a name given, the category name is passed on without a separate key.
        /// </summary>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName)
        {
        }

        /// <summary>
        /// With a key given, the key is used for the resource lookup and categoryName is the text
        /// passed with it.
        /// </summary>
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(Strings), key, categoryName)
        {
        }
    }

    /// <summary>
    /// Provides access to the localizable strings.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public static class Strings
    {
        /// <summary>
        /// This stays null until a caller assigns a resource manager.
        /// </summary>
        static ResourceManager _rm;
        static CultureInfo _ci;
        /// <summary>
        /// Gets or sets the resource manager used for the localizable strings.
        /// </summary>
        /// <returns>Internal ResourceManager for the DLL Resources.</returns>
        public static ResourceManager ResourceManager
        {
            get { return _rm; }
            set { _rm = value; }
        }
        /// <summary>
        /// Gets the UI culture associated with current resource manager.
        /// </summary>
        /// <returns>Internal culture associated with current resource manager.</returns>
        public static CultureInfo UICulture
        {
            get
            {
                // The culture is read once on first access and then kept. Later changes to the
                // thread's UI culture are not picked up here.
                if (_ci == null)
                {
                    _ci = CultureInfo.CurrentUICulture;
                }
                return _ci;
            }
        }

        /// <summary>
        /// Provides access to the runtime localizable strings. 
        /// </summary>
        public static class RuntimeStrings
        {
            /// <summary>
            /// Search for a localized string similar to 'More'.
            /// </summary>
            public static string More
            {
                get
                {
                    // The running getter is passed to identify the string, so renaming a property
                    // changes what is looked up. The second argument is the English text used for
                    // the lookup.
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "More");
                }
            }
            /// <summary>
            /// Search for a localized string similar to 'Less'.
            /// </summary>
            public static string Less
            {
                get
                {
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Less");
                }
            }
            /// <summary>
            /// Search for a localized string similar to 'From'.
            /// </summary>
            public static string From
            {
                get
                {
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "From");
                }
            }
            /// <summary>
            /// Search for a localized string similar to 'To'.
            /// </summary>
            public static string To
            {
                get
                {
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "To");
                }
            }
            /// <summary>
            /// Search for a localized string similar to 'Select All'.
            /// </summary>
            public static string SelectAll
            {
                get
                {
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Select All");
                }
            }
            /// <summary>
            /// Search for a localized string similar to 'Unselect All'.
            /// </summary>
            public static string UnselectAll
            {
                get
                {
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unselect All");
                }
            }
            /// <summary>
            /// Search for a localized string similar to 'All'.
            /// </summary>
            public static string All
            {
                get
                {
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "All");
                }
            }
        }

        /// <summary>
        /// Provides access to the design-time localizable strings. 
        /// </summary>
        public static class DesignStrings
        {
            /// <summary>
            /// Search for a localized string similar to 'About {0}'.
            /// </summary>
            public static string StrAboutVerbCaption
            {
                get
                {
                    // The result holds a {0} placeholder, so the caller must format it with a
                    // value.
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About {0}");
                }
            }
            /// <summary>
            /// Search for a localized string similar to 'Edit filters'.
            /// </summary>
            public static string EditFilters
            {
                get
                {
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit filters");
                }
            }
            /// <summary>
            /// Search for a localized string similar to 'Generate filters'.
            /// </summary>
            public static string GenerateFilters
            {
                get
                {
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Generate filters");
                }
            }
            /// <summary>
            /// Search for a localized string similar to 'Remove filters'.
            /// </summary>
            public static string RemoveFilters
            {
                get
                {
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Remove filters");
                }
            }
            /// <summary>
            /// Search for a localized string similar to 'New filter'.
            /// </summary>
            public static string NewFilterHeaderText
            {
                get
                {
                    return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "New filter");
                }
            }
        }
    }
}
