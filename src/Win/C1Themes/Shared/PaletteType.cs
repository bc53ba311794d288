/*
 * Palette choices numbered 2, 3, 5 and 6, so 0, the default value, names no member and 4 is
 * skipped.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum PaletteType
    {
		Office2007 = 2,
		Office2010,
		Office2016 = 5,
		Office2016Dark,
    }
}
