/*
 * Byte-sized text effect choices: Flat is 0 and the default, then Raised is 1 and Inset is 2.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TextEffectEnum : byte
    {
		Flat,
		Raised,
		Inset,
    }
}
