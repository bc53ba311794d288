/*
 * Ribbon background lightness: DarkGray is 0 and the default, LightGray is 1, and White is 2.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Ribbon_ThemeLightness
    {
		DarkGray,
		LightGray,
		White,
    }
}
