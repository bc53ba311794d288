/*
 * Group tab styles; here Office2007 is 1, while in WeekTabStyle it is 0.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum GroupTabStyle
    {
		FullWidth,
		Office2007,
		Office2016,
    }
}
