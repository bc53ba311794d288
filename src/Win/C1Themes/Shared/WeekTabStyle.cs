/*
 * Week tab styles: Office2007 is 0 and the default, and Office2016 is 1.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum WeekTabStyle
    {
		Office2007,
		Office2016,
    }
}
