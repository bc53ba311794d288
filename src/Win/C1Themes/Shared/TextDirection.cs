/*
 * Same three byte values as Flex_TextDirectionEnum: Normal is 0, Up is 1, Down is 2.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TextDirection : byte
    {
		Normal,
		Up,
		Down,
    }
}
