/*
 * Lets a control be told of a theme change, with the theme passed only as object.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal interface IC1ThemeControl
    {
		void ThemeChanged(object theme);
    }
}
