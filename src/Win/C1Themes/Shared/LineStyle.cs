/*
 * Line styles; Raised is 3 and Inset is 4 here, but they are 1 and 2 in Flex_TextEffectEnum.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum LineStyle
    {
		None,
		Single,
		Double,
		Raised,
		Inset,
    }
}
