/*
 * Image set choices, with Classic at 0 as the default through Original at 6.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ImageSetEnum
    {
		Classic,
		XP,
		XP2,
		XP3,
		Adobe,
		OsX,
		Original,
    }
}
