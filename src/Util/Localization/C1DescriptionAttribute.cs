using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
    /// <summary>
    /// Sets descriptive details about a property or an event, with the appropriate
    /// attempt to localize using the C1Localizer class.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
	class C1DescriptionAttribute : DescriptionAttribute
	{
        private string _key;

        /// <summary>
        /// Sets description and tries to localize using C1Localizer with given key.
        /// </summary>
        /// <param name="key">Key to be used in hastable defined in C1Localizer.</param>
        public C1DescriptionAttribute(string key)
        {
            _key = key;
            // Without a separate description, the key itself is the fallback text.
            DescriptionValue = key;
        }

        /// <summary>
        /// Sets description and tries to localize using C1Localizer with given key.
        /// </summary>
        /// <param name="key">Key to be used in hastable defined in C1Localizer.</param>
        /// <param name="description">Value to be used as a description if lookup fails.</param>
        public C1DescriptionAttribute(string key, string description)
        {
            _key = key;
            DescriptionValue = description;
        }

		/// <summary>
		/// Description. Will be taken from hashtable first time, needed
		/// for correct work of setting the text at design time.
		/// It returns value from hashtable if possibles, else it returns
		/// current culture value.
		/// </summary>
		public override string Description 
		{
			get 
			{
				// The lookup runs at most once because _key is cleared afterwards. A missing
				// translation keeps the fallback for good.
				if (_key != null) 
				{
                    string s = C1Localizer.GetStringDescription(_key);
                    if (s != null) DescriptionValue = s;
					_key = null;
				}
				return base.Description;
			}
		}
    }
}
