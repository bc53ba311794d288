/*
 * Byte-sized tree style choices numbered from 0 for None through 8 for SimpleLeaf, as consecutive
 * values rather than separate bits.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TreeStyleFlags : byte
    {
		None,
		Lines,
		Symbols,
		ButtonBar,
		Leaf,
		Complete,
		Simple,
		CompleteLeaf,
		SimpleLeaf,
    }
}
