/*
 * Supplies a category attribute whose name is translated through C1Localizer's category table,
 * keeping the given name when no translation exists.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace C1.Util.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    class C1CategoryAttribute : CategoryAttribute
    {
        public C1CategoryAttribute(string name) : base(name)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            // The first lookup fills every C1Localizer table for the current UI culture.
            string s = C1Localizer.GetStringCategory(value);
            return s != null ? s : value;
		}
    }
}
