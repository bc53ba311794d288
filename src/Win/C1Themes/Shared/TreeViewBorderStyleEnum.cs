/*
 * Border choices; ColumnsHeaderOnly, not None, is 0 and so is the default value, with None at 1.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TreeViewBorderStyleEnum
    {
		ColumnsHeaderOnly,
		None,
		ColumnsLineOnly,
		Full,
    }
}
