/*
 * Byte-sized set of text directions, where Normal is 0 and so also the default value.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TextDirectionEnum : byte
    {
		Normal,
		Up,
		Down,
    }
}
